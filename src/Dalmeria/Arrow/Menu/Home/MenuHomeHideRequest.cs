/*
 * Registers this component's hide flags for the main screen, the pulldown menu and the status
 * display with MenuHomeManager while it is enabled. It keeps the returned handle, so the request
 * can be cleared on disable.
 */
using System;
using UnityEngine;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Home
{
	/// <summary>
	/// ホーム・画面隠蔽要求.
	/// </summary>
	public partial class MenuHomeHideRequest : MonoBehaviour
	{
		/// <summary>
		/// 画面隠蔽要求へのハンドル.
		/// </summary>
		[HideInInspector]
		[SerializeField]
		private UnityEngine.Object	m_hide_handle	= null;

		/// <summary>
		/// メイン画面を隠すかどうか.
		/// </summary>
		[SerializeField]
		private bool	m_hide_main	= true;
		/// <summary>
		/// メイン画面を隠すかどうか.
		/// </summary>
		public bool		HideMain
		{
			get { return this.m_hide_main; }
			// Registers again on every change, so the new flag applies at once and the stored
			// handle is replaced.
			set { this.m_hide_main = value; this.m_hide_handle = MenuHomeManager.SetHideRequest( this ); }
		}
		
		/// <summary>
		/// プルダウン・メニューを隠すかどうか.
		/// </summary>
		[SerializeField]
		private bool	m_hide_pulldown_menu	= false;
		/// <summary>
		/// プルダウン・メニューを隠すかどうか.
		/// </summary>
		public bool		HidePulldownMenu
		{
			get { return this.m_hide_pulldown_menu; }
			set { this.m_hide_pulldown_menu = value; this.m_hide_handle = MenuHomeManager.SetHideRequest( this ); }
		}
		
		/// <summary>
		/// ステータスを隠すかどうか.
		/// </summary>
		[SerializeField]
		private bool	m_hide_status	= false;
		/// <summary>
		/// ステータスを隠すかどうか.
		/// </summary>
		public bool	HideStatus
		{
			get { return this.m_hide_status; }
			set { this.m_hide_status = value; this.m_hide_handle = MenuHomeManager.SetHideRequest( this ); }
		}

		/// <summary>
		/// 有効になった.
		/// </summary>
		public void OnEnable()
		{
			this.m_hide_handle	= MenuHomeManager.SetHideRequest( this );
			
			return;
		}

		/// <summary>
		/// 無効になった.
		/// </summary>
		public void OnDisable()
		{
			// Passes the handle from the latest registration and then forgets it.
			MenuHomeManager.ClearHideRequest( this, this.m_hide_handle );
			this.m_hide_handle	= null;
			
			return;
		}
		
		/// <summary>
		/// OnValidate.
		/// </summary>
		public void OnValidate()
		{
			// Registers again after an Inspector edit, but only when the object is not hidden from
			// the hierarchy.
			if ( ( this.hideFlags & HideFlags.HideInHierarchy ) == 0 )
			{
				this.m_hide_handle	= MenuHomeManager.SetHideRequest( this );
			}

			return;
		}
	}
}
