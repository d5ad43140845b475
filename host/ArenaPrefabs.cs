// Prefab contents the engine stand-in's blank prefabs lack, as the prefab assets hold them: Home's arena and grand
// arena contents (Menu/Arena/Prefabs/MenuArena, Menu/GroundArena/Prefabs/MenuGroundArena) hold the arena manager
// (the grand arena one set to its grand arena type); the purchase confirmations' texts (keys with the price);
// the ranking screen (also as Home's ranking content) holds no window until one opens; the ranking window's texts of its thirteen tabs, its pictures
// of the top three ranks (also on its rows), of a row (the player's own row), its row prefab (the plate) and of a rank gone up or down; the grand
// arena defense team's three team-number pictures and five member icons; a history round's five icons a side;
// the dig screens' pictures of the two results (win, lose) and two rewards (coin, experience), the raid screen's
// three opponent slots (each with its can-raid and raided marks) and their costs; the crusade
// opponent window's five unit icons with their HP and SP gauges.
// The rival boards (of the arena top and the grand arena matching panel) and their rival card with its guild, wins
// and power keys; the dig defense screen's three missions (cave data 1-3, each pointing back at the screen); a dig
// log round's five unit slots a side.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Arena;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Menu.Crusade;
using Dalmeria.Arrow.Menu.Dig;
using Dalmeria.Arrow.Menu.Ranking;

namespace Arrow.Host
{
	public static class ArenaPrefabs
	{
		private const int TEAM_MEMBERS = 5;
		private const int DIG_ENEMIES = 3;
		private const int DIG_MISSIONS = 3;

		/// <summary>
		/// Fills the loaded (cached) prefabs, as the game loads them (Resources.Load(path)) and as the
		/// host's open does (as a GameObject); call after EngineHost.Reset.
		/// </summary>
		public static void Wire()
		{
			wire(typeof(UnityEngine.Object));
			wire(typeof(GameObject));
		}

		private static void wire(Type load_type)
		{
			((GameObject)Resources.Load("Menu/Arena/Prefabs/MenuArena", load_type)).GetComponent<MenuArena>();
			MenuArena grand = ((GameObject)Resources.Load("Menu/GroundArena/Prefabs/MenuGroundArena", load_type)).GetComponent<MenuArena>();
			set(grand, "m_arg", new MenuArena.Arg(MenuArena.Arg.MenuDispType.GRAND_ARENA));

			GameObject reset = (GameObject)Resources.Load("Menu/Arena/Prefabs/MenuArenaResetConfirm", load_type);
			reset.GetComponent<MenuArenaResetConfirm>();
			reset.transform.Find("m_help_text").GetComponent<Text>().text = "ARENA_RESET_CONFIRM";
			reset.transform.Find("m_reset_count_text").GetComponent<Text>().text = "ARENA_RESET_COUNT";
			GameObject cool_down = (GameObject)Resources.Load("Menu/Arena/Prefabs/MenuArenaCoolDownResetConfirm", load_type);
			cool_down.GetComponent<MenuArenaCoolDownResetConfirm>();
			cool_down.transform.Find("m_help_text").GetComponent<Text>().text = "ARENA_COOLDOWN_RESET_CONFIRM";

			// The arena top's and the grand arena matching panel's rival boards are the board asset, whose rival card holds its label keys.
			GameObject card = (GameObject)Resources.Load("Menu/Arena/Prefabs/MenuArenaVsPartyInfo", load_type);
			MenuArenaVsPartyInfo card_info = card.GetComponent<MenuArenaVsPartyInfo>();
			((Text)get(card_info, "m_guild_name_text")).text = "ARENA_VS_PARTY_GUILD";
			((Text)get(card_info, "m_win_text")).text = "ARENA_VS_PARTY_WIN";
			((Text)get(card_info, "m_power_text")).text = "ARENA_VS_PARTY_POWER";
			GameObject board = (GameObject)Resources.Load("Menu/Arena/Prefabs/MenuArenaVsPartyBoard", load_type);
			set(board.GetComponent<MenuArenaVsPartyBoard>(), "m_partyinfo_dlg_prefab", card);
			set(((GameObject)Resources.Load("Menu/Arena/Prefabs/MenuArenaTop", load_type)).GetComponent<MenuArenaTop>(), "m_vs_party_board_prefab", board);
			set(((GameObject)Resources.Load("Menu/Arena/Prefabs/MenuGrandArenaMatchingPanel", load_type)).GetComponent<MenuGrandArenaMatchingPanel>(), "m_vs_party_board_prefab", board);

			GameObject top = (GameObject)Resources.Load("Menu/Arena/Prefabs/MenuGrandArenaTop", load_type);
			GameObject team = (GameObject)get(top.GetComponent<MenuGrandArenaTop>(), "m_defense_team_prefab");
			MenuGrandArenaDefenseTeam defense = team.GetComponent<MenuGrandArenaDefenseTeam>();
			set(defense, "m_team_num_list", sprites("Menu/Arena/Textures/TeamNum", MenuGrandArenaTop.TEAM_NUM));
			set(defense, "m_team_member_list", new System.Collections.Generic.List<CharIcon>(icons(team, "Member")));

			GameObject history = (GameObject)Resources.Load("Menu/Arena/Prefabs/MenuArenaHistory", load_type);
			GameObject round = (GameObject)get(history.GetComponent<MenuArenaHistory>(), "m_participant_prefab");
			MenuArenaHistoryBoardParticipant participant = round.GetComponent<MenuArenaHistoryBoardParticipant>();
			set(participant, "m_self_unit_icons", icons(round, "Self"));
			set(participant, "m_rival_unit_icons", icons(round, "Rival"));

			// The ranking screen's own prefab and Home's ranking content (Menu/Ranking/Prefabs/MenuRanking) hold it.
			foreach (string path in new string[] { "Menu/Ranking/MenuRanking", "Menu/Ranking/Prefabs/MenuRanking" })
			{
				MenuRankingManager ranking = ((GameObject)Resources.Load(path, load_type)).GetComponent<MenuRankingManager>();
				Component blank_window = (Component)get(ranking, "m_window");
				if (blank_window != null)
				{
					UnityEngine.Object.DestroyImmediate(blank_window.gameObject);
					set(ranking, "m_window", null);
				}
			}
			MenuRankingWindow window = ((GameObject)Resources.Load("Menu/Ranking/MenuRankingWindow", load_type)).GetComponent<MenuRankingWindow>();
			FieldInfo tabs_field = field(window, "m_tabs_text");
			Type tab_type = tabs_field.FieldType.GetElementType();
			Array tabs = Array.CreateInstance(tab_type, Enum.GetValues(typeof(MenuRankingWindow.TabType)).Length);
			for (int i = 0; i < tabs.Length; i++)
			{
				object tab = Activator.CreateInstance(tab_type);
				string key = "RANKING_TAB_" + (MenuRankingWindow.TabType)i;
				tab_type.GetField("window_title").SetValue(tab, key + "_TITLE");
				tab_type.GetField("tab_info_title").SetValue(tab, key + "_INFO_TITLE");
				tab_type.GetField("tab_info_explanation").SetValue(tab, key + "_INFO");
				tab_type.GetField("value_name").SetValue(tab, key + "_VALUE");
				tab_type.GetField("my_value_name").SetValue(tab, key + "_MY_VALUE");
				tabs.SetValue(tab, i);
			}
			tabs_field.SetValue(window, tabs);
			set(window, "m_ranking_list", sprites("Menu/Ranking/Textures/Rank", 3));
			set(window, "m_transition_list", sprites("Menu/Ranking/Textures/Transition", 2));
			MenuRankingInfoPlate plate = ((GameObject)Resources.Load("Menu/Ranking/MenuRankingInfoPlate", load_type)).GetComponent<MenuRankingInfoPlate>();
			set(plate, "m_ranking_list", sprites("Menu/Ranking/Textures/Rank", 3));
			set(plate, "m_plate_sprite_list", sprites("Menu/Ranking/Textures/Plate", 2));
			// The window's row prefab is the plate asset, not a blank row of its own (whose Awake would move it to the front).
			Component blank_plate = (Component)get(window, "m_info_plate_prefab");
			if (blank_plate != plate)
			{
				UnityEngine.Object.DestroyImmediate(blank_plate.gameObject);
				set(window, "m_info_plate_prefab", plate);
			}

			GameObject reward = (GameObject)Resources.Load("Menu/Dig/Prefabs/DigResultReward", load_type);
			set(reward.GetComponent<MenuDigMissionResult>(), "m_prize_image", objects(reward, "Prize", 2));
			GameObject log = (GameObject)Resources.Load("Menu/Dig/Prefabs/LogContainer", load_type);
			MenuDigLogInformation log_info = log.GetComponent<MenuDigLogInformation>();
			set(log_info, "m_result_image", objects(log, "Result", 2));
			set(log_info, "m_reward_obj", objects(log, "Reward", 2));
			GameObject search = (GameObject)Resources.Load("Menu/Dig/Prefabs/DigSubjugation", load_type);
			MenuDigEnemySearch search_component = search.GetComponent<MenuDigEnemySearch>();
			GameObject[] slots = objects(search, "Enemy", DIG_ENEMIES);
			foreach (GameObject slot in slots)
			{
				slot.transform.Find("Subjugation");
				slot.transform.Find("SubdueCompletion");
			}
			set(search_component, "m_strike_success", slots);
			Text[] costs = new Text[DIG_ENEMIES];
			for (int i = 0; i < costs.Length; i++)
			{
				costs[i] = search.transform.Find("Cost" + i).GetComponent<Text>();
			}
			set(search_component, "m_used_stamina", costs);
			GameObject explorer = (GameObject)Resources.Load("Menu/Dig/Prefabs/DigExplorer", load_type);
			MenuDigExp exp = explorer.GetComponent<MenuDigExp>();
			Type mission_type = typeof(MenuDigExp).Assembly.GetType("Dalmeria.Arrow.Menu.Dig.MenuDigMissionPanel");
			for (int i = 0; i < DIG_MISSIONS; i++)
			{
				Transform mission = explorer.transform.Find("Mission" + i);
				Component panel = mission.GetComponent(mission_type);
				field(panel, "m_mission_order").SetValue(panel, i + 1);
				// The panel points back at the screen (not at a blank one of its own).
				UnityEngine.Object.DestroyImmediate(mission.Find("m_exp_script").gameObject);
				set(panel, "m_exp_script", exp);
			}
			GameObject crusade = (GameObject)Resources.Load("Menu/Crusade/Prefabs/EnemyInfoWindow", load_type);
			MenuCrusadeEnemyInfoWindow enemy_info = crusade.GetComponent<MenuCrusadeEnemyInfoWindow>();
			set(enemy_info, "m_enemy_unit_icons", icons(crusade, "Unit"));
			set(enemy_info, "m_gauge_hp", objects(crusade, "Hp", TEAM_MEMBERS));
			set(enemy_info, "m_gauge_sp", objects(crusade, "Sp", TEAM_MEMBERS));
			GameObject detail = (GameObject)Resources.Load("Menu/Dig/Prefabs/DigLogDetail", load_type);
			set(detail.GetComponent<MenuDigLogDetail>(), "m_result_image", objects(detail, "Result", 2));
			GameObject round_info = (GameObject)Resources.Load("Menu/Dig/Prefabs/DigLogDetailInfo", load_type);
			logRoundSide(round_info, "Challenger", "m_challenger_obj", "m_attack_unit");
			logRoundSide(round_info, "Deffence", "m_deffence_obj", "m_deffence_unit");
		}

		/// <summary>
		/// A side's five unit slots of a dig log round (name0..name4), each with its icon and HP and skill bars.
		/// </summary>
		private static void logRoundSide(GameObject prefab, string name, string slot_field, string unit_prefix)
		{
			GameObject[] slots = objects(prefab, name, TEAM_MEMBERS);
			CharIcon[] icons = new CharIcon[slots.Length];
			GameObject[] hp = new GameObject[slots.Length];
			GameObject[] skill = new GameObject[slots.Length];
			for (int i = 0; i < slots.Length; i++)
			{
				icons[i] = slots[i].transform.Find("Icon").GetComponent<CharIcon>();
				hp[i] = slots[i].transform.Find("Hp").gameObject;
				skill[i] = slots[i].transform.Find("Skill").gameObject;
			}
			MenuDigLogDetailItem round = prefab.GetComponent<MenuDigLogDetailItem>();
			set(round, slot_field, slots);
			set(round, unit_prefix + "_icon", icons);
			set(round, unit_prefix + "_hp", hp);
			set(round, unit_prefix + "_skill", skill);
		}

		/// <summary>
		/// The pictures path0..path(n-1).
		/// </summary>
		private static System.Collections.Generic.List<Sprite> sprites(string path, int n)
		{
			var list = new System.Collections.Generic.List<Sprite>();
			for (int i = 0; i < n; i++)
			{
				list.Add(Resources.Load<Sprite>(path + i));
			}
			return list;
		}

		/// <summary>
		/// The prefab's children name0..name(n-1).
		/// </summary>
		private static GameObject[] objects(GameObject prefab, string name, int n)
		{
			GameObject[] list = new GameObject[n];
			for (int i = 0; i < n; i++)
			{
				list[i] = prefab.transform.Find(name + i).gameObject;
			}
			return list;
		}

		/// <summary>
		/// The prefab's five icon children (name0..name4).
		/// </summary>
		private static CharIcon[] icons(GameObject prefab, string name)
		{
			CharIcon[] list = new CharIcon[TEAM_MEMBERS];
			for (int i = 0; i < list.Length; i++)
			{
				list[i] = prefab.transform.Find(name + i).GetComponent<CharIcon>();
			}
			return list;
		}

		private static FieldInfo field(object target, string name)
		{
			return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		}

		private static object get(object target, string name)
		{
			return field(target, name).GetValue(target);
		}

		private static void set(object target, string name, object value)
		{
			field(target, name).SetValue(target, value);
		}
	}
}
