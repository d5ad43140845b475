/*
 * Tints the build and base stage images white when active and half grey when inactive, so the raid
 * button reads as enabled or disabled.
 */
using UnityEngine;
using UnityEngine.UI;

using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.GuildRaid
{
	public class MenuGuildRaidButtonColor : MonoBehaviour
	{
		[SerializeField]
		Image m_build_image;
		[SerializeField]
		Image m_base_stage_image;

		public void SetButtonColor(bool active)
		{
			if (active)
			{
				SetPrivateEnableColor();
			}
			else
			{
				SetPrivateDisableColor();
			}
		}

		void SetPrivateEnableColor()
		{
			m_build_image.color = new Color(1.0f, 1.0f, 1.0f);
			m_base_stage_image.color = new Color(1.0f, 1.0f, 1.0f);
		}
		void SetPrivateDisableColor()
		{
			// The three-argument Color keeps alpha at 1, so only brightness is halved.
			m_build_image.color = new Color(0.5f, 0.5f, 0.5f);
			m_base_stage_image.color = new Color(0.5f, 0.5f, 0.5f);
		}
	}
}
