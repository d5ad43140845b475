/*
 * Draws the battle auto button. IsAuto and IsLocked redraw only when their value actually changes.
 * UpdateView shows the sprite for the current mode, makes it the button's target graphic, and
 * disables the button while locked; Start draws the initial state.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Network;

namespace Dalmeria.Arrow.Battle.Hud
{
	public class AutoButton : MonoBehaviour
	{
		[SerializeField] private GameObject[] m_sprites_obj;

		private bool m_is_auto = false;
		private bool m_is_locked = false;
		[SerializeField] private Button m_button;

		public bool IsAuto {
			get { return m_is_auto; }
			set {
				if( m_is_auto == value ) {
					return;
				}
				m_is_auto = value;
				UpdateView();
			}
		}

		public bool IsLocked {
			get {
				return m_is_locked;
			}
			set {
				if( m_is_locked == value ) {
					return;
				}
				m_is_locked = value;

				UpdateView();
			}
		}

		private void Start()
		{
			UpdateView();
		}

		// viewを更新します
		private void UpdateView()
		{
			// Index 0 is shown when auto is off and index 1 when it is on; both need an Image
			// component.
			m_sprites_obj[0].SetActive( !m_is_auto );
			m_sprites_obj[1].SetActive( m_is_auto );
			m_button.targetGraphic = ( m_is_auto ? m_sprites_obj[1] : m_sprites_obj[0] ).GetComponent< Image >();
			// Interactability is set on this object's own Button, found with GetComponent, not on
			// m_button.
			GetComponent< Button > ().interactable = !m_is_locked;
		}
	}
}
