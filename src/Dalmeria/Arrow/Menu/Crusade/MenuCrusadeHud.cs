/*
 * Exposes the crusade HUD's reset and difficulty buttons and their labels as read-only references,
 * so other code can wire and update them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.Crusade
{
	public class MenuCrusadeHud : MonoBehaviour
	{
		public Text ResetLabel {
			get {
				return m_reset_label;
			}
		}
		public Button ResetButton {
			get {
				return m_reset_button;
			}
		}
		public Button DifficalityButton {
			get {
				return m_difficality_button;
			}
		}
		public Text DifficalityLabel {
			get {
				return m_difficality_text;
			}
		}

		[SerializeField]
		private Text m_reset_label = null;
		[SerializeField]
		private Button m_reset_button = null;

		[SerializeField]
		private Button m_difficality_button = null;
		[SerializeField]
		private Text m_difficality_text = null;
	}
}
