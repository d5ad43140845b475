// Prefab contents the engine stand-in's blank prefabs lack, as the prefab assets hold them: the user info screens
// (the profile window's three tab pages and tab buttons, the frame window's rows, the option window's radio
// buttons, a notification switch per notification kind, the team level-up's rows and unlock row templates, the
// VIP merit window's level badges) and the inventory's (the sell window's rarity stars, the craft window's recipe
// panel and history, the collection's list item backgrounds and category buttons, the list's tabs and its
// switcher, which is the list's own; the EXP item window's unit icon).
using System;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;
using static Arrow.Host.PrefabParts;

namespace Arrow.Host
{
	public static class UserInfoPrefabs
	{
		private const int FRAMES = 3;
		private const int VIP_LEVELS = 16;
		private const int CRAFT_MATERIALS = 3;
		private const int CRAFT_HISTORY = 5;
		private const int GRADES = 5;
		private const int COLLECTION_CATEGORIES = 13;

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
			s_load_type = load_type;
			GameObject profile = load("Menu/UserInfo/Prefabs/MenuUserInfoOptionProfileWindow");
			MenuUserInfoOptionProfileWindow profile_window = profile.GetComponent<MenuUserInfoOptionProfileWindow>();
			string[] tabs = Enum.GetNames(typeof(MenuUserInfoOptionProfileWindow.Type));
			Button[] tab_buttons = Parts<Button>(profile, Array.ConvertAll(tabs, x => "Tab" + x));
			Array.ForEach(tab_buttons, x => x.GetComponent<Animator>());
			Set(profile_window, "m_tab_buttons", tab_buttons);
			Set((RadioButton)Get(profile_window, "m_tab_switch_button"), "m_buttons", tab_buttons);
			Part(profile, tabs[0]).GetComponent<MenuUserInfoTeamNameEdit>();
			Part(profile, tabs[1]).GetComponent<MenuUserInfoAvatarEdit>();
			frameRows(Part(profile, tabs[2]).GetComponent<MenuUserInfoFrameWindow>());
			Set(profile_window, "m_contents", Array.ConvertAll(tabs, x => Part(profile, x)));
			frameRows(load("Menu/UserInfo/Prefabs/MenuUserInfoFrameWindow").GetComponent<MenuUserInfoFrameWindow>());

			MenuUserInfoOptionWindow option = load("Menu/UserInfo/Prefabs/MenuUserInfoOptionWindow").GetComponent<MenuUserInfoOptionWindow>();
			Radio((RadioButton)Get(option, "m_language_radio_button"), "JP", "TW", "KR");
			foreach (string name in new string[] { "m_bgm_radio_button", "m_se_radio_button", "m_voice_radio_button", "m_scenario_radio_button" })
			{
				Radio((RadioButton)Get(option, name), "Off", "On");
			}
			GameObject notification = load("Menu/UserInfo/Prefabs/MenuUserInfoOptionNotificationWindow");
			string[] kinds = Enum.GetNames(typeof(SaveData.NotificationType));
			Array.Resize(ref kinds, (int)SaveData.NotificationType.Size);
			RadioButton[] switches = Parts<RadioButton>(notification, kinds);
			Array.ForEach(switches, x => Radio(x, "Off", "On"));
			Set(notification.GetComponent<MenuUserInfoOptionNotificationWindow>(), "m_radio_buttons", switches);

			MenuUserInfoTeamLevelUp level_up = load("Menu/UserInfo/Prefabs/TeamLevelUpWindow").GetComponent<MenuUserInfoTeamLevelUp>();
			foreach (string name in new string[] { "m_stamina", "m_stamina_max", "m_saint_lv" })
			{
				Inline(level_up, name);
			}
			// the unlock rows' templates (inactive), with the label the code looks for by name
			unlockRow(level_up, "m_feature", "LabelTxtS");
			unlockRow(level_up, "m_chapter", "LabellTxtS");

			Sprite[] vips = new Sprite[VIP_LEVELS];
			for (int i = 0; i < vips.Length; i++)
			{
				vips[i] = Resources.Load<Sprite>("Menu/UserInfo/Vip" + i);
			}
			Set(load("Menu/UserInfo/Prefabs/MenuUserInfoVipMeritWindow").GetComponent<MenuUserInfoVipMeritWindow>(), "m_lv_sprites", vips);

			Inline(load("Menu/Inventory/Prefabs/MenuInventorySellWindow").GetComponent<MenuInventorySellWindow>(), "m_rarity_icon");

			MenuInventoryCreateWindow create = load("Menu/Inventory/Prefabs/MenuInventoryCreateWindow").GetComponent<MenuInventoryCreateWindow>();
			object recipe = Inline(create, "m_recipe_content");
			Set(recipe, "m_materials", Parts<MenuInventoryCreateMaterialIcon>(Part(create.gameObject, "m_recipe_content"), Names("Material", CRAFT_MATERIALS)));
			Set(create, "m_recipe_content", recipe);
			object history = Get(create, "m_history");
			CanvasGroup[] slots = Parts<CanvasGroup>(create.gameObject, Names("m_history/History", CRAFT_HISTORY));
			Array.ForEach(slots, x => x.GetComponent<CharIcon>());
			Set(history, "m_history", slots);
			Set(history, "m_transit", Parts<CanvasGroup>(create.gameObject, Names("m_history/Transit", CRAFT_HISTORY - 1)));
			Set(create, "m_history", history);

			MenuInventoryCollectionWindow collection = load("Menu/Inventory/Prefabs/MenuInventoryCollectionWindow").GetComponent<MenuInventoryCollectionWindow>();
			// the list item is a prefab of its own (not a part of the window)
			GameObject item = (GameObject)Get(collection, "m_list_item_prefab");
			item.transform.SetParent(null, false);
			CharIconBack back = (CharIconBack)Get(item.GetComponent<MenuInventoryCollectionWindowIcon>(), "m_icon_back");
			object backs = Get(back, "m_sprite");
			Set(backs, "saint", Sprites("Menu/Common/IconBackSaint", 1));
			Set(backs, "cosmo", Sprites("Menu/Common/IconBackCosmo", 1));
			Set(backs, "item", Sprites("Menu/Common/IconBackItem", GRADES));
			Set(backs, "fragment", Sprites("Menu/Common/IconBackFragment", GRADES));
			Set(back, "m_sprite", backs);
			Radio((RadioButton)Get(collection, "m_category_radio_button"), Names("Category", COLLECTION_CATEGORIES));

			GameObject list = load("Menu/Inventory/Prefabs/InventoryListWindow");
			MenuInventoryListWindow list_window = list.GetComponent<MenuInventoryListWindow>();
			RadioButton inventory_tabs = (RadioButton)Get(list_window, "m_inventory_tabs");
			RadioButton fragment_tabs = (RadioButton)Get(list_window, "m_fragment_tabs");
			Radio(inventory_tabs, "All", "Soul", "Equipment", "Blueprint", "Supplies");
			Radio(fragment_tabs, "All", "Equipment", "Blueprint");
			MenuInventoryListSwitcher switcher = list.GetComponent<MenuInventoryListSwitcher>();
			Set(switcher, "m_inventory_objects", new GameObject[] { inventory_tabs.gameObject });
			Set(switcher, "m_fragment_objects", new GameObject[] { fragment_tabs.gameObject });
			fragment_tabs.gameObject.SetActive(false);
			Set(list_window, "m_switcher", switcher);
			// the panel the detail window is put on
			Part(list, "DirectionBase");

			// the EXP item window's unit list icon: a unit icon with its button
			GameObject unit_icon = load("Menu/Inventory/Prefabs/MenuInventoryUseItemUnitIcon");
			unit_icon.GetComponent<CharIcon>();
			unit_icon.GetComponent<Button>();
		}

		private static Type s_load_type;

		private static GameObject load(string path)
		{
			return (GameObject)Resources.Load(path, s_load_type);
		}

		private static void frameRows(MenuUserInfoFrameWindow window)
		{
			Set(window, "m_rows", Parts<MenuUserInfoFrameListRow>(window.gameObject, Names("Frame", FRAMES)));
			((GameObject)Get(window, "m_conditions_window")).SetActive(false);
		}

		private static void unlockRow(MenuUserInfoTeamLevelUp window, string field, string label)
		{
			object row = Inline(window, field);
			GameObject root = (GameObject)Get(row, "root");
			Part(root, label).GetComponent<Text>();
			root.SetActive(false);
		}
	}
}
