// Prefab contents the engine stand-in's blank prefabs lack, as the prefab assets hold them: Home's pull-down menu
// icons (named after the content each boots), the web page window's page and title key per page type, a
// mission row's title text and button and its reward element's currency icons (one per currency type), and the
// loading indicator's component with its loading image (a prefab of its own).
using System;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.EventInfo;
using Dalmeria.Arrow.Menu.Home;
using Dalmeria.Arrow.Menu.Mission;
using Dalmeria.Arrow.Utility.Miscellaneous;
using static Arrow.Host.PrefabParts;

namespace Arrow.Host
{
	public static class HomePrefabs
	{
		private const int CURRENCY_TYPES = 8;

		/// <summary>Contents the pull-down menu boots.</summary>
		private static readonly string[] s_pulldown_icons = { "Mail", "Mission", "LoginBonus" };

		/// <summary>Page kinds (a page type's first word) that have a title of their own; the others are help pages.</summary>
		private static readonly string[] s_web_titles = { "INFORMATION", "MAINTENANCE", "CREDIT", "TERMS", "PRIVACY", "SETTLEMENT", "COMMERCIAL", "SUPPORT", "FAQ" };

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
			GameObject pulldown = (GameObject)Resources.Load("Menu/Home/Prefabs/MenuHomePulldownMenu", load_type);
			MenuHomeIcon[] icons = Parts<MenuHomeIcon>(pulldown, s_pulldown_icons);
			Array.ForEach(icons, x => { x.GetComponent<Image>(); x.GetComponent<Button>(); });
			Set(pulldown.GetComponent<MenuHomePulldownMenu>(), "m_icons", icons);

			EventInfoManager info = ((GameObject)Resources.Load("Menu/EventInfo/Prefabs/MenuEventInfo", load_type)).GetComponent<EventInfoManager>();
			info.m_url = new string[(int)EventInfoManager.WebType.NUM];
			info.m_text_id_title = new string[info.m_url.Length];
			for (int i = 0; i < info.m_url.Length; i++)
			{
				string name = ((EventInfoManager.WebType)i).ToString();
				string kind = name.Split('_')[0];
				info.m_url[i] = name.ToLowerInvariant() + ".html";
				info.m_text_id_title[i] = "WEB_TITLE_" + (Array.IndexOf(s_web_titles, kind) >= 0 ? kind : "HELP");
			}

			// a mission row carries its title and button; its reward element is a prefab of its own
			Sprite[] currencies = Sprites("Menu/Mission/Currency", CURRENCY_TYPES);
			foreach (string path in new string[] { "Menu/Mission/Prefabs/MenuMission", "Menu/Mission/Prefabs/MenuMissionManager" })
			{
				GameObject row = (GameObject)Get(((GameObject)Resources.Load(path, load_type)).GetComponent<MenuMissionManager>(), "m_row_prefab");
				row.GetComponent<Text>();
				row.GetComponent<Button>();
				rewardElement(row.GetComponent<MenuMissionReward>(), currencies);
			}
			rewardElement(((GameObject)Resources.Load("Menu/Mission/Prefabs/MenuMissionResultRewardWindow", load_type)).GetComponent<MenuMissionResultRewardWindow>(), currencies);

			// the loading image is a prefab of its own (not a part of the indicator, which copies it when it wakes)
			LoadingIndicator indicator = ((GameObject)Resources.Load("Other/LoadingIndicator", load_type)).GetComponent<LoadingIndicator>();
			((GameObject)Get(indicator, "m_loading_image_prefab")).transform.SetParent(null, false);
		}

		private static void rewardElement(Component owner, Sprite[] currencies)
		{
			GameObject element = (GameObject)Get(owner, "m_reward_element_prefab");
			element.transform.SetParent(null, false);
			Set(element.GetComponent<MenuMissionRewardElement>(), "m_currency_sprites", currencies);
		}
	}
}
