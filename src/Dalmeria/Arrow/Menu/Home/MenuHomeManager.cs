/*
 * Runs the home screen: it plays the home BGM, places the status, avatar and pulldown menu on the
 * front layer, fills the banner, and opens any screen another scene asked for. A static instance
 * lets other code reach the three layers, register hide requests and close the sub-menu. Each
 * frame Update merges all hide requests and switches the main view, pulldown menu and status with
 * avatar on or off. Clicking a category clones that sub-menu, sets up icon locks, badges and text,
 * and routes icon clicks to MenuHomeSceneBooter. Closing a sub-menu clears the highlight state at
 * once while the old copy fades out.
 */
using System.Collections.Generic;
using UnityEngine;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Home
{
	/// <summary>
	/// ホーム画面: ステータス, アバター, プルダウン・メニューを出し, カテゴリからサブメニューを開き,
	/// アイコンのコンテンツを起動する. コンテンツの画面隠蔽要求を受けて各部を隠す.
	/// </summary>
	public class MenuHomeManager : MonoBehaviour
	{
		/// <summary>
		/// 画面を置く階層.
		/// </summary>
		public enum TopNode
		{
			Back,
			Middle,
			Front,
		}

		/// <summary>
		/// 初回訪問の印 (OpenHomeWindow の "!" で始まる値は画面名ではない).
		/// </summary>
		private const string FIRST_VISIT = "!FirstVisitToHome";

		/// <summary>
		/// アイコン名 (コンテンツ名) ごとのバッジ.
		/// </summary>
		private static readonly Dictionary<string, GameParameter.UserInfoType.BadgeKind[]> s_badges = new Dictionary<string, GameParameter.UserInfoType.BadgeKind[]>()
		{
			{ "LoginBonus",		new GameParameter.UserInfoType.BadgeKind[]{ GameParameter.UserInfoType.BadgeKind.SignIn } },
			{ "PurchaseShop",	new GameParameter.UserInfoType.BadgeKind[]{ GameParameter.UserInfoType.BadgeKind.Sale } },
			{ "ChallengeQuest",	new GameParameter.UserInfoType.BadgeKind[]{ GameParameter.UserInfoType.BadgeKind.Events } },
			{ "Arena",			new GameParameter.UserInfoType.BadgeKind[]{ GameParameter.UserInfoType.BadgeKind.Arena } },
			{ "Gacha",			new GameParameter.UserInfoType.BadgeKind[]{ GameParameter.UserInfoType.BadgeKind.Chest } },
			{ "Dig",			new GameParameter.UserInfoType.BadgeKind[]{ GameParameter.UserInfoType.BadgeKind.Cave } },
			{ "Mail",			new GameParameter.UserInfoType.BadgeKind[]{ GameParameter.UserInfoType.BadgeKind.Mailbox } },
			{ "Mission",		new GameParameter.UserInfoType.BadgeKind[]{ GameParameter.UserInfoType.BadgeKind.Quest, GameParameter.UserInfoType.BadgeKind.Daily } },
			{ "Chat",			new GameParameter.UserInfoType.BadgeKind[]{ GameParameter.UserInfoType.BadgeKind.Chat } },
		};

		/// <summary>
		/// Set in Awake and cleared in OnDestroy only if still this, so the static helpers act on
		/// the home that woke up last.
		/// </summary>
		private static MenuHomeManager s_instance = null;

		[SerializeField]
		private RectTransform m_back_node = null;
		[SerializeField]
		private RectTransform m_middle_node = null;
		[SerializeField]
		private RectTransform m_front_node = null;
		/// <summary>メイン画面 (カテゴリ, バナー)</summary>
		[SerializeField]
		private GameObject m_main = null;
		[SerializeField]
		private MenuHomeBanner m_banner = null;
		/// <summary>カテゴリ (サブメニューと同じ並び)</summary>
		[SerializeField]
		private MenuHomeCategoryMenu[] m_category_menus = new MenuHomeCategoryMenu[0];
		/// <summary>サブメニューの元 (開くたびに複製する)</summary>
		[SerializeField]
		private MenuHomeSubMenu[] m_sub_menus = new MenuHomeSubMenu[0];

		private MenuHomeStatus m_status = null;
		private MenuHomeAvatar m_avatar = null;
		private MenuHomePulldownMenu m_pulldown_menu = null;
		private MenuHomeSubMenu m_sub_menu = null;
		/// <summary>
		/// Index of the category whose sub-menu is open, or -1 when none is open.
		/// </summary>
		private int m_sub_menu_index = -1;
		/// <summary>
		/// Each frame, Update combines these with OR, so the main view, pulldown menu or status
		/// stays hidden while any request asks for it.
		/// </summary>
		private List<MenuHomeHideRequest> m_hide_requests = new List<MenuHomeHideRequest>();

		/// <summary>開いているサブメニュー (無ければ null)</summary>
		public MenuHomeSubMenu SubMenu
		{
			get { return m_sub_menu; }
		}

		public static MenuHomeManager GetInstance()
		{
			return s_instance;
		}

		/// <summary>
		/// 画面を置く階層を返す (ホームが無ければ null).
		/// </summary>
		public static RectTransform GetTopNode(TopNode node)
		{
			if (s_instance == null)
			{
				return null;
			}
			switch (node)
			{
			case TopNode.Back:
				return s_instance.m_back_node;
			case TopNode.Front:
				return s_instance.m_front_node;
			// Any value other than Back or Front gives the middle layer.
			default:
				return s_instance.m_middle_node;
			}
		}

		/// <summary>
		/// 隠蔽要求を登録 (登録済みなら新しいフラグが次のフレームから効く). 返すハンドルは解除に使う.
		/// </summary>
		public static Object SetHideRequest(MenuHomeHideRequest request)
		{
			if (s_instance == null || request == null)
			{
				return null;
			}
			// Adding the same request twice keeps one entry; Update rereads its flags each frame.
			if (!s_instance.m_hide_requests.Contains(request))
			{
				s_instance.m_hide_requests.Add(request);
			}
			// The handle is the current home itself, so ClearHideRequest can tell a request made
			// to an earlier home.
			return s_instance;
		}

		/// <summary>
		/// 隠蔽要求を解除. 別のホームで受けた要求 (古いハンドル) は何もしない.
		/// </summary>
		public static void ClearHideRequest(MenuHomeHideRequest request, Object handle)
		{
			if (s_instance == null || handle != s_instance)
			{
				return;
			}
			s_instance.m_hide_requests.Remove(request);
		}

		/// <summary>
		/// コンテンツ開始: 開いているサブメニューを閉じる.
		/// </summary>
		public static void RequestStartingContents()
		{
			if (s_instance != null)
			{
				s_instance.CloseSubMenu();
			}
		}

		/// <summary>
		/// バッジが付いているか (アイコン名ごとの表).
		/// </summary>
		public static bool HasBadge(string name)
		{
			GameParameter.UserInfoType.BadgeKind[] kinds;
			if (!s_badges.TryGetValue(name, out kinds))
			{
				// Names missing from the table never show a badge.
				return false;
			}
			GameParameter.UserInfoType user_info = GameParameter.GetInstance().UserInfo;
			foreach (GameParameter.UserInfoType.BadgeKind kind in kinds)
			{
				// For "Mission" the answer is true if either the Quest or the Daily badge is set.
				if (user_info.GetBadge(kind))
				{
					return true;
				}
			}
			return false;
		}

		public void Awake()
		{
			s_instance = this;
		}

		public void OnDestroy()
		{
			Utility.Audio.AudioManager.StopBGM();
			Utility.Audio.AudioManager.ClearClipBGM("BGM_HOME");
			// A newer home that woke up in the meantime keeps its registration.
			if (s_instance == this)
			{
				s_instance = null;
			}
		}

		public void Start()
		{
			Utility.Audio.AudioManager.LoadClipBGM("BGM_HOME");
			Utility.Audio.AudioManager.PlayBGM("BGM_HOME", 0);
			m_status = MenuHomeStatus.Instantiate(new MenuHomeStatus.Arg());
			m_status.transform.SetParent(m_front_node, false);
			m_avatar = MenuHomeAvatar.Instantiate(new MenuHomeAvatar.Arg());
			m_avatar.transform.SetParent(m_front_node, false);
			m_pulldown_menu = MenuHomePulldownMenu.Instantiate(new MenuHomePulldownMenu.Arg());
			m_pulldown_menu.transform.SetParent(m_front_node, false);

			GameParameter param = GameParameter.GetInstance();
			if (m_banner != null)
			{
				List<MenuHomeBanner.Banner> banners = new List<MenuHomeBanner.Banner>();
				foreach (ApiArrowCommonReceive.JSONDataBanners banner in param.Banners)
				{
					if (banner != null)
					{
						// Null banners are skipped and a null option is passed as an empty string.
						banners.Add(new MenuHomeBanner.Banner(banner.url, banner.jump, banner.option ?? string.Empty));
					}
				}
				m_banner.Banners = banners.ToArray();
			}

			// 他の画面から指定された画面を開く.
			string window = param.OpenHomeWindow;
			// Cleared so the request is used once and later visits do not reopen the same screen.
			param.OpenHomeWindow = null;
			// Values starting with "!", such as FIRST_VISIT, are markers rather than screen names
			// and are not booted.
			if (!string.IsNullOrEmpty(window) && !window.StartsWith("!"))
			{
				MenuHomeSceneBooter.BootScene(window, false);
			}
		}

		/// <summary>
		/// 隠蔽要求を各部に反映する.
		/// </summary>
		public void Update()
		{
			bool hide_main = false;
			bool hide_pulldown_menu = false;
			bool hide_status = false;
			// Drops requests that now compare equal to null, so they stop affecting the flags.
			m_hide_requests.RemoveAll(x => x == null);
			foreach (MenuHomeHideRequest request in m_hide_requests)
			{
				hide_main |= request.HideMain;
				hide_pulldown_menu |= request.HidePulldownMenu;
				hide_status |= request.HideStatus;
			}
			// SetActive is called only when the active state differs from the wanted one, for
			// example when main is active and hide_main is true.
			if (m_main != null && m_main.activeSelf == hide_main)
			{
				m_main.SetActive(!hide_main);
			}
			if (m_pulldown_menu != null && m_pulldown_menu.gameObject.activeSelf == hide_pulldown_menu)
			{
				m_pulldown_menu.gameObject.SetActive(!hide_pulldown_menu);
			}
			if (m_status != null && m_status.gameObject.activeSelf == hide_status)
			{
				m_status.gameObject.SetActive(!hide_status);
				// The avatar follows the status flag; it has no separate flag.
				m_avatar.gameObject.SetActive(!hide_status);
			}
		}

		/// <summary>
		/// カテゴリのボタン: そのサブメニューを開く (開いていれば閉じる).
		/// </summary>
		public void OnCategory(int index)
		{
			// Tapping the open category again closes its sub-menu instead of reopening it.
			if (m_sub_menu != null && m_sub_menu_index == index)
			{
				CommonSE.PlayCancel();
				CloseSubMenu();
				return;
			}
			CloseSubMenu();
			if (index < 0 || m_sub_menus.Length <= index)
			{
				return;
			}
			CommonSE.PlaySelect();
			// The serialized sub-menu is only a template; each open makes a new copy under the
			// middle layer.
			GameObject instance = (GameObject)Object.Instantiate(m_sub_menus[index].gameObject);
			instance.transform.SetParent(m_middle_node, false);
			instance.SetActive(true);
			m_sub_menu = instance.GetComponent<MenuHomeSubMenu>();
			m_sub_menu_index = index;
			int badge_count = 0;
			foreach (MenuHomeIcon icon in instance.GetComponentsInChildren<MenuHomeIcon>())
			{
				// The icon's object name is the content name used for locks, badges and booting.
				icon.Lock = !MenuHomeSceneBooter.CanBootScene(icon.name);
				icon.Attention = HasBadge(icon.name);
				if (icon.Attention)
				{
					badge_count++;
				}
				MenuHomeIcon target = icon;
				// Captured so each icon's listener keeps this copy even after m_sub_menu is
				// cleared or replaced.
				MenuHomeSubMenu sub_menu = m_sub_menu;
				UnityEngine.UI.Button button = icon.GetComponent<UnityEngine.UI.Button>();
				if (button != null)
				{
					button.onClick.AddListener(() => sub_menu.OnClickButton(target));
				}
			}
			// 説明文: バッジの付いたアイコンがあればその知らせ, 無ければ空の文.
			MenuHomeSubMenuExplanationList list = m_sub_menu.ExplanationTextList;
			if (m_sub_menu.ExplanationText != null && list != null)
			{
				// With 2 badged icons the valid text is formatted with 2; with 0 the empty text is
				// used.
				m_sub_menu.ExplanationText.text = LocalizeTable.GetText(0 < badge_count ? list.ValidTextId : list.EmptyTextId, badge_count);
			}
			m_sub_menu.OnClick.AddListener(onClickIcon);
			m_sub_menu.OnFinished.AddListener(onSubMenuFinished);
			for (int i = 0; i < m_category_menus.Length; i++)
			{
				// Only the chosen category is highlighted.
				m_category_menus[i].Highlight = i == index;
			}
		}

		/// <summary>
		/// サブメニューを閉じ始める (閉じアニメーションの終わりで消える).
		/// </summary>
		public void CloseSubMenu()
		{
			if (m_sub_menu != null)
			{
				// Listeners are removed before the fade so the old copy's finish cannot clear a
				// sub-menu opened later.
				m_sub_menu.OnClick.RemoveListener(onClickIcon);
				m_sub_menu.OnFinished.RemoveListener(onSubMenuFinished);
				m_sub_menu.StartFadeout();
			}
			// Runs even with no sub-menu, so the state and highlights are reset immediately rather
			// than when the fade ends.
			onSubMenuFinished();
		}

		private void onSubMenuFinished()
		{
			m_sub_menu = null;
			m_sub_menu_index = -1;
			foreach (MenuHomeCategoryMenu category in m_category_menus)
			{
				category.Highlight = false;
			}
		}

		/// <summary>
		/// サブメニューのアイコン: アイコン名のコンテンツを起動する.
		/// </summary>
		private void onClickIcon(MenuHomeIcon icon)
		{
			// Plays the scene-change sound if the content starts and the error sound if it does
			// not.
			if (MenuHomeSceneBooter.BootScene(icon.name))
			{
				CommonSE.PlaySceneChange();
			}
			else
			{
				CommonSE.PlayError();
			}
		}
	}
}
