// Prefab contents the engine stand-in's blank prefabs lack, as the prefab assets hold them: Home's pull-down menu
// icons (named after the content each boots), the web page window's page and title key per page type, the
// resident UI's canvas and scaler (the page is sized by it), the mission rows' currency icons (one per currency type) and the loading
// indicator's component with its loading image prefab.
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

			// the resident UI (where the web page window goes) is a canvas with its scaler, which the page is sized by
			GameObject resident = (GameObject)Resources.Load("Other/ResidentUI2D", load_type);
			resident.GetComponent<Canvas>();
			resident.GetComponent<CanvasScaler>();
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

			Sprite[] currencies = Sprites("Menu/Mission/Currency", CURRENCY_TYPES);
			foreach (string path in new string[] { "Menu/Mission/Prefabs/MenuMission", "Menu/Mission/Prefabs/MenuMissionManager" })
			{
				GameObject row = (GameObject)Get(((GameObject)Resources.Load(path, load_type)).GetComponent<MenuMissionManager>(), "m_row_prefab");
				GameObject element = (GameObject)Get(row.GetComponent<MenuMissionReward>(), "m_reward_element_prefab");
				Set(element.GetComponent<MenuMissionRewardElement>(), "m_currency_sprites", currencies);
			}
			GameObject result = (GameObject)Resources.Load("Menu/Mission/Prefabs/MenuMissionResultRewardWindow", load_type);
			GameObject result_element = (GameObject)Get(result.GetComponent<MenuMissionResultRewardWindow>(), "m_reward_element_prefab");
			Set(result_element.GetComponent<MenuMissionRewardElement>(), "m_currency_sprites", currencies);

			// the loading image is a prefab of its own (not a part of the indicator, which copies it when it wakes)
			LoadingIndicator indicator = ((GameObject)Resources.Load("Other/LoadingIndicator", load_type)).GetComponent<LoadingIndicator>();
			((GameObject)Get(indicator, "m_loading_image_prefab")).transform.SetParent(null, false);
		}
	}
}
