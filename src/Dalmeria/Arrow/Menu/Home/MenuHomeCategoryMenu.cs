/*
 * Switches a menu entry between a normal child object and a highlight child object.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Menu.Home
{
	/// <summary>
	/// 出撃, 機体, キャラクター.
	/// </summary>
	public partial class MenuHomeCategoryMenu : MonoBehaviour
	{
		/// <summary>
		/// 通常.
		/// </summary>
		[SerializeField]
		private GameObject	m_normal	= null;
		public void Awake()
		{

			// Reads the current state and writes it back, so the two children start out as exact
			// opposites.
			Highlight	= Highlight;
		}
		/// <summary>
		/// ハイライト.
		/// </summary>
		[SerializeField]
		private GameObject	m_highlight	= null;


		/// <summary>
		/// ハイライト.
		/// </summary>
		public bool Highlight
		{
			get
			{
				bool	result	= false;

				if ( this.m_normal != null )
				{
					result	= !this.m_normal.activeSelf;
				}
		
				// When both children are set, the highlight object's state decides the result.
				if ( this.m_highlight != null )
				{
					result	= this.m_highlight.activeSelf;
				}
				
				return result;
			}
			
			set
			{
				if ( this.m_normal != null )
				{
					this.m_normal.SetActive( !value );
				}
		
				if ( this.m_highlight != null )
				{
					this.m_highlight.SetActive( value );
				}
			}
		}
	}
}
