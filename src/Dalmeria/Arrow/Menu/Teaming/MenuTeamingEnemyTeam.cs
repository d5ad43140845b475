/*
 * Displays an opposing team as icons built from a Resources prefab, each with a level, plus a
 * formatted team power. The parameterless UpdateObjects reads QuestInfo.EnemyIconInfo and
 * ChatEnemyTeamPower. UpdateObjects(int) reads one of three teams of the grand arena enemy
 * selected by GrandArenaEnemyUserIndex. Both destroy the container's current icons before adding
 * new ones, so repeated calls replace the display rather than stack it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Menu.Teaming
{
	public class MenuTeamingEnemyTeam : MonoBehaviour
	{
		/// <summary>
		/// Each icon is loaded through Resources.Load, so the prefab must sit under a Resources
		/// folder at this path.
		/// </summary>
		private const string m_prefab_path = "Menu/Teaming/Prefabs/MenuTeamingEnemyIcon";

		[SerializeField]
		private Text m_user_name_text;

		[SerializeField]
		private Text m_enemy_text;

		[SerializeField]
		private Text m_power_text;

		[SerializeField]
		private Sprite[] m_team_icon_sprites;
		
		[SerializeField]
		private GameObject m_icon_container;

		public void Awake()
		{
		}

		/// <summary>
		/// クエストシーン：挑戦者チーム出力用
		/// </summary>
		public void SetupObjects()
		{
			UpdateObjects();
		}
		
		/// <summary>
		/// ユーザー名　かきかえ
		/// </summary>
		/// <param name="name">Name.</param>
		public void SetUserName(string name)
		{
			m_user_name_text.text = name;
		}

		/// <summary>
		/// QuestInfo.EnemyIconInfoに対応
		/// </summary>
		public void UpdateObjects()
		{
			GameParameter.QuestInfoType quest_info = GameParameter.GetInstance().QuestInfo;

			// かたづけ
			foreach (Transform icon_transform in m_icon_container.transform)
			{
				// Destroy takes effect at the end of the frame, so the old icons still exist while
				// the new ones are added.
				Destroy(icon_transform.gameObject);
			}

			// こっからだ
			List<GameParameter.QuestInfoType.IconInfo> enemy_icon_info = quest_info.EnemyIconInfo;
			for (int i = 0; i < enemy_icon_info.Count; i++)
			{
				GameParameter.QuestInfoType.IconInfo icon_info = enemy_icon_info[i];

				GameObject icon = (GameObject)GameObject.Instantiate(Resources.Load(m_prefab_path));
				icon.GetComponent<Common.CharIcon>().IconId = icon_info.icon_id;
				icon.GetComponent<Common.CharIcon>().Lv = icon_info.level;
				// Passing false keeps the prefab's local layout instead of its world position.
				icon.GetComponent<RectTransform>().SetParent(m_icon_container.transform, false);
			}
			
			int power = quest_info.ChatEnemyTeamPower;
			// "#,0" groups thousands with no decimals, so 1234567 shows as 1,234,567.
			m_power_text.text = power.ToString("#,0");
		}

		/// <summary>
		/// グランドアリーナ：挑戦者チーム出力用
		/// </summary>
		/// <param name="team_index">Team index.</param>
		public void UpdateObjects(int team_index)
		{
			GameParameter.QuestInfoType qi = GameParameter.GetInstance().QuestInfo;

			int arena_enemy_index = GameParameter.GetInstance().QuestInfo.GrandArenaEnemyUserIndex;
			// Both the enemy index and team_index must be in range for arenaEnemies and its power
			// array.
			ApiArrowGrandArenaStatusReceive.JSONDataArenaEnemiesUnitIds unit_id_datas = qi.GrandArenaStatus.arenaEnemies[arena_enemy_index].unitIds;

			List<int> icon_ids = new List<int>();
			List<int> icon_lvs = new List<int>();

			// team_index 0, 1 and 2 select units0, units1 and units2; any other value leaves both
			// lists empty.
			if (team_index == 0)
			{
				for (int i = 0; i < unit_id_datas.units0.Count; i++)
				{
					ApiArrowGrandArenaStatusReceive.JSONDataArenaEnemiesUnitIdsUnits0 unit_data = unit_id_datas.units0[i];
					// The icon id is derived from the unit id, evolve level and promote level. The
					// level shown is the unit's own level.
					int icon_id = GameParameter.GetUnitIconID(unit_data.id, unit_data.evolveLv, unit_data.promoteLv);

					icon_ids.Add(icon_id);
					icon_lvs.Add(unit_data.level);
				}
			}

			if (team_index == 1)
			{
				for (int i = 0; i < unit_id_datas.units1.Count; i++)
				{
					ApiArrowGrandArenaStatusReceive.JSONDataArenaEnemiesUnitIdsUnits1 unit_data = unit_id_datas.units1[i];
					int icon_id = GameParameter.GetUnitIconID(unit_data.id, unit_data.evolveLv, unit_data.promoteLv);

					icon_ids.Add(icon_id);
					icon_lvs.Add(unit_data.level);
				}
			}

			if (team_index == 2)
			{
				for (int i = 0; i < unit_id_datas.units2.Count; i++)
				{
					ApiArrowGrandArenaStatusReceive.JSONDataArenaEnemiesUnitIdsUnits2 unit_data = unit_id_datas.units2[i];
					int icon_id = GameParameter.GetUnitIconID(unit_data.id, unit_data.evolveLv, unit_data.promoteLv);

					icon_ids.Add(icon_id);
					icon_lvs.Add(unit_data.level);
				}
			}

			// Power is read before the old icons are cleared, so an out-of-range team_index throws
			// while the previous display is still intact.
			int power = qi.GrandArenaStatus.arenaEnemies[arena_enemy_index].power[team_index];
			m_power_text.text = power.ToString("#,0");

			// かたづけ
			foreach (Transform icon_transform in m_icon_container.transform)
			{
				Destroy(icon_transform.gameObject);
			}

			// こっからだ
			for (int i = 0; i < icon_ids.Count; i++)
			{
				GameObject icon = (GameObject)GameObject.Instantiate(Resources.Load(m_prefab_path));
				icon.GetComponent<Common.CharIcon>().IconId = icon_ids[i];
				icon.GetComponent<RectTransform>().SetParent(m_icon_container.transform, false);
				icon.GetComponent<Common.CharIcon>().Lv = icon_lvs[i];
			}
			
		}
	}
}
