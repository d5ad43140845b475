/*
 * Fills a window comparing the player with an opponent stage. Open always shows the window and
 * refreshes the player header from GameParameter's user info. It fills and shows the enemy section
 * only when a stage info is given, and otherwise hides that section. Close plays the common cancel
 * sound and deactivates the window.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Battle;

namespace Dalmeria.Arrow.Menu.Crusade
{
	public class MenuCrusadeEnemyInfoWindow : MonoBehaviour
	{
		public void Open(MenuCrusadeStageInfo info)
		{
			m_stage_info = info;

			this.gameObject.SetActive(true);
			SetupUserInfo();
			bool enemyActive = false;
			if (m_stage_info != null) {
				enemyActive = true;

				m_enemy_name_label.text = info.Name;
				m_enemy_avatar_icon.IconId = info.Avatar;
				m_enemy_avatar_icon.Level = info.Level;
				m_enemy_level_label.text = LocalizeTable.GetText("CRUSADE_INFO_LEVEL_LABEL", new object[] { info.Level });
				m_enemy_battle_point_label.text = LocalizeTable.GetText("CRUSADE_INFO_BATTLE_POINT_LABEL", new object[] { info.BattlePoint });

				// Hides every unit slot first, so slots beyond the current unit count don't keep
				// icons from a previous Open.
				foreach (var icon in m_enemy_unit_icons) {
					icon.gameObject.SetActive(false);
				}

				// Indexes the icon and gauge arrays in step with UnitInfo, so each of the three
				// arrays needs at least as many entries as the stage has units.
				for (int i = 0; i < info.UnitInfo.Count; ++i) {
					ApiArrowCrusadeStatusReceive.JSONDataCrusadeStagesWavesPvpStatus unit = info.UnitInfo[i];
					CharIcon unitIcon = m_enemy_unit_icons[i];
					GameObject gaugeHp = m_gauge_hp[i];
					GameObject gaugeSp = m_gauge_sp[i];

					unitIcon.IconId = GameParameter.GetUnitIconID(unit.id, unit.evolveLv, unit.promoteLv);
					unitIcon.Lv = unit.level;
					unitIcon.gameObject.SetActive(true);

					// The HP gauge is scaled on X by the percentage rate: hitPointRate 75 gives
					// 0.75 width.
					gaugeHp.transform.localScale = new Vector3(unit.hitPointRate / 100f, 1f, 1f);
					gaugeSp.transform.localScale = new Vector3(unit.skillPoint / BattleCharaParam.SP_MAX / 100f, 1f, 1f);
				}
			}

			// Set after the block, so a null info leaves the enemy section hidden.
			m_enemy_gameobject.SetActive(enemyActive);
		}

		public void SetupUserInfo()
		{
			GameParameter gameParameter = GameParameter.GetInstance();
			GameParameter.UserInfoType data = gameParameter.UserInfo;

			m_user_name_label.text = data.Nickname;
			m_user_avatar_icon.IconId = data.Avatar;
			m_user_avatar_icon.Level = data.TeamLevel;
			m_money_crusade_label.text = data.MoneyCrusade.ToString();
		}

		public void Close()
		{
			AudioManager.PlaySECommon("MENU_CANCEL", 0f);
			gameObject.SetActive(false);
		}

		[SerializeField]
		private AvatarIcon m_user_avatar_icon = null;
		[SerializeField]
		private Text m_user_name_label = null;
		[SerializeField]
		private Text m_money_crusade_label = null;

		[SerializeField]
		private GameObject m_enemy_gameobject = null;

		[SerializeField]
		private Text m_enemy_battle_point_label = null;
		[SerializeField]
		private Text m_enemy_level_label = null;
		[SerializeField]
		private Text m_enemy_name_label = null;
		[SerializeField]
		private Common.CharIcon[] m_enemy_unit_icons = null;
		[SerializeField]
		private GameObject[] m_gauge_hp = null;
		[SerializeField]
		private GameObject[] m_gauge_sp = null;

		[SerializeField]
		private AvatarIcon m_enemy_avatar_icon = null;

		private MenuCrusadeStageInfo m_stage_info = null;
	}
}
