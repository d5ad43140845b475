/*
 * Holds two localization text ids edited in the inspector: one for the explanation to show, and
 * one for when there is nothing to show. Both are exposed as read-write properties for the
 * sub-menu that references this list.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Menu.Home
{
	// ************************************
	// *   MenuHomeSubMenuExplanationListクラス
	// ************************************
	public class MenuHomeSubMenuExplanationList : MonoBehaviour
	{
		//  ******************************
		//  *         インスペクタ       *
		//  ******************************
		[ SerializeField ]
		private string m_valid_text_id;	// 表示すべき文章
		[ SerializeField ]
		private string m_empty_text_id;	// 表示する文章が無かった場合
		//  ******************************
		//  *         プロパティ         *
		//  ******************************
		// ***** 表示すべき文章  *****
		public string ValidTextId
		{
			get{ return( m_valid_text_id ); }
			set{ m_valid_text_id = value; }
		}
		// ***** 表示する文章が無かった場合 *****
		public string EmptyTextId
		{
			get{ return( m_empty_text_id ); }
			set{ m_empty_text_id = value; }
		}
	} // class MenuHomeSubMenuExplanationList
} // namespace
