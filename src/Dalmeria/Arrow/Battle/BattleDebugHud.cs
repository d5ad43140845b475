/*
 * A debug HUD component whose Start hides the assigned debug UI object, so the panel starts out
 * inactive in battle.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Effect;

namespace Dalmeria.Arrow.Battle
{
	public class BattleDebugHud : MonoBehaviour
	{
		[SerializeField] private GameObject m_debug_ui_gobj = null;
		[SerializeField] private UnityEngine.UI.Image m_debug_buff_switch_image = null;

		private static Color s_debug_buff_switch_color_on = new Color(140f/255f, 205f/255f, 1f);
		private static Color s_debug_buff_switch_color_off = new Color(70f/255f, 100f/255f, 128f/255f);

		private void Start()
		{
			// m_debug_ui_gobj must be assigned in the inspector, or this call throws.
			m_debug_ui_gobj.SetActive(false);
		}

	}
}
