/*
 * Fills the boss HP gauge and its localized percentage text from a 0 to 1 value.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.GuildRaid
{
	public class MenuGuildRaidHpGaugeCtrl : MonoBehaviour
	{
		[SerializeField]
		Image m_gauage_image;
		[SerializeField]
		Text m_gauage_text;

		public void SetBossGauge(float gauage)
		{
			m_gauage_image.fillAmount = gauage;

			// Truncates to a whole percent, e.g. 0.456 shows 45, and raises 0 to 1, so 0.004 shows
			// 1.
			int gauage_ceil = (int)(gauage * 100.0f);
			
			if(gauage_ceil == 0)
				gauage_ceil = 1;

			m_gauage_text.text = LocalizeTable.GetText("GUILD_RAID_BOSS_LAST_HP", gauage_ceil);
		}
	}
}
