// Prefab contents the engine stand-in's blank prefabs lack, as the prefab assets hold them: Home's upgrade
// content (Menu/Upgrade/Prefabs/MenuUpgrade, booted by Home's upgrade icon) holds the upgrade screen with its six
// equipment slots (each pointing back at the screen) and their selection frames; the team formation screen holds
// its own-unit list with the three rows (front, center, rear) in it, its three row bars and the grand arena's three
// team buttons; a unit icon of the formation's list holds its three team marks. Home's unit content
// (Menu/Unit/Prefabs/MenuUnit) holds the roster; the grade-up and rank-up popups hold their old and new value texts
// in their main panel, the rank-up popup its growth texts too. The unit info holds the places of its six equipment
// slots.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Teaming;
using Dalmeria.Arrow.Menu.Unit;
using Dalmeria.Arrow.Menu.Upgrade;

namespace Arrow.Host
{
	public static class UnitPrefabs
	{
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
			((GameObject)Resources.Load("Menu/Unit/Prefabs/MenuUnit", load_type)).GetComponent<MenuUnitManager>();
			foreach (string popup in new string[] { "Menu/Unit/Prefabs/MenuUnitQualityUp", "Menu/Unit/Prefabs/MenuUnitEvolution" })
			{
				MenuUnitQualityUp quality_up = ((GameObject)Resources.Load(popup, load_type)).GetComponent<MenuUnitQualityUp>();
				quality_up.m_text_value_old = texts(quality_up.m_main_panel, "ValueOld");
				quality_up.m_text_value_new = texts(quality_up.m_main_panel, "ValueNew");
				if (popup.EndsWith("Evolution"))
				{
					quality_up.m_text_value_grow = texts(quality_up.m_main_panel, "ValueGrow");
				}
			}
			GameObject upgrade = (GameObject)Resources.Load("Menu/Upgrade/Prefabs/MenuUpgrade", load_type);
			MenuUpgradeManager manager = upgrade.GetComponent<MenuUpgradeManager>();
			MenuUpgradeEquipmentIcon[] icons = new MenuUpgradeEquipmentIcon[MenuUpgradeManager.EQUIP_NUM];
			GameObject[] frames = new GameObject[MenuUpgradeManager.EQUIP_NUM];
			for (int i = 0; i < icons.Length; i++)
			{
				icons[i] = upgrade.transform.Find("Equip" + i).GetComponent<MenuUpgradeEquipmentIcon>();
				// The slot points back at the screen (not at a blank one of its own).
				icons[i].transform.Find("m_upgrade").SetParent(null, false);
				set(icons[i], "m_upgrade", manager);
				frames[i] = upgrade.transform.Find("SelectFrame" + i).gameObject;
			}
			set(manager, "m_equipment_icons", icons);
			set(manager, "m_select_equip_frames", frames);

			GameObject info = (GameObject)Resources.Load("Menu/Unit/Prefabs/MenuUnitInfoMain", load_type);
			RectTransform[] equip_roots = new RectTransform[MenuUnitInfoMain.EQUIP_NUM];
			for (int i = 0; i < equip_roots.Length; i++)
			{
				equip_roots[i] = info.transform.Find("EquipRoot" + i).GetComponent<RectTransform>();
			}
			set(info.GetComponent<MenuUnitInfoMain>(), "m_equip_root", equip_roots);

			GameObject teaming = (GameObject)Resources.Load("Menu/Teaming/Prefabs/MenuTeaming", load_type);
			MenuTeamingResultWindow result = (MenuTeamingResultWindow)get(teaming.GetComponent<MenuTeamingManager>(), "m_result_window");
			set(result, "m_position_bar", children(result.gameObject, "Bar", 3));
			MenuTeamingSubIcons sub_icons = (MenuTeamingSubIcons)get(teaming.GetComponent<MenuTeamingManager>(), "m_sub_icons");
			foreach (GameObject row in new GameObject[] { sub_icons.front, sub_icons.center, sub_icons.rear })
			{
				row.transform.SetParent(sub_icons.own.transform, false);
				PrefabParts.AddOnce<ScrollRect>(row);
			}
			MenuTeamingGrandArenaData grand_arena = teaming.GetComponent<MenuTeamingGrandArenaData>();
			GameObject team_icon = (GameObject)get(grand_arena, "m_team_icon_button");
			set(team_icon.GetComponent<MenuTeamingTeamIcon>(), "m_team_buttons", children(team_icon, "Team", 3));
			set(team_icon.GetComponent<MenuTeamingTeamIcon>(), "m_team_texts", children(team_icon, "TeamText", 3));

			GameObject sub_icon = (GameObject)Resources.Load("Menu/Teaming/Prefabs/MenuTeamingSubIcon", load_type);
			set(sub_icon.GetComponent<MenuTeamingSubIcon>(), "m_team_marks", children(sub_icon, "TeamMark", 3));
		}

		private static GameObject[] children(GameObject prefab, string name, int count)
		{
			GameObject[] list = new GameObject[count];
			for (int i = 0; i < count; i++)
			{
				list[i] = prefab.transform.Find(name + i).gameObject;
			}
			return list;
		}

		private static Text[] texts(GameObject panel, string name)
		{
			return Array.ConvertAll(children(panel, name, MenuUnitQualityUp.ITEM_NUM), x => PrefabParts.AddOnce<Text>(x));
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
