/*
 * Crusade reward box icon. Setting ItemInfo or CanOpen re-runs updateView. CanSelect is true once
 * the icon has contents or can be opened. Open clears CanOpen, plays the box-opening animation and
 * returns a Coroutine that callers can yield on until that animation stops playing.
 */
using System.Collections;
using UnityEngine;

namespace Dalmeria.Arrow.Menu.Crusade
{
	public class MenuCrusadeItemIcon : MenuCrusadeIconBase
	{
		#region properties
		public bool CanSelect {
			get {
				return ItemInfo != null || CanOpen;
			}
		}
		public bool CanOpen {
			get {
				return m_can_open;
			}
			set {
				m_can_open = value;
				updateView();
			}
		}
		public MenuCrusadeItemInfo ItemInfo {
			get {
				return m_item_info;
			}
			set {
				m_item_info = value;
				updateView();
			}
		}
		#endregion properties


		#region public methods
		public Coroutine Open()
		{
			return StartCoroutine(open());
		}
		#endregion public methods


		#region private methods
		private IEnumerator open()
		{
			// Cleared before the animation starts, so a second Open cannot start while this one is
			// running.
			CanOpen = false;
			m_item_animator.Play("Crusade_GashaBox_MediumOpen");
			// Yields one frame at a time while the animation reports that it is playing; a null
			// animation ends the wait at once.
			while (m_item_animator.animation != null && m_item_animator.animation.isPlaying) {
				yield return null;
			}
		}
		#endregion private methods


		#region UI methods
		protected override void updateView()
		{
			base.updateView();
		}
		#endregion UI methods


		#region private members
		[SerializeField]
		private Animator m_item_animator;

		//表示情報
		private MenuCrusadeItemInfo m_item_info = null;

		//開ける条件
		private bool m_can_open = false;
		#endregion private members
	}
}
