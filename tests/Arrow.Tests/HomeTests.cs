/*
 * Drives the Home scene and its shared UI pieces frame by frame through EngineHost. xUnit builds a
 * new class instance per test, so each test gets its own server and its own request and error
 * lists. BootHome loads Home, writes master data and GameParameter values (money, gems, stamina,
 * badges, banners, the window to reopen), then loads Home again so the scene starts from them.
 * Most tests begin there and then call handlers such as OnClick or OnOpenEnd directly, in place of
 * taps and animation events. Waits use RunUntil with frame limits, and m_requests shows which
 * server paths the client called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Arrow.Host;
using GameServer;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Menu.EventInfo;
using Dalmeria.Arrow.Menu.Home;
using Dalmeria.Arrow.Menu.Tutorial;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Lib.JSON;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using Xunit;

namespace Arrow.Tests
{
	/// <summary>
	/// The Home scene from the host's scene table (status, sub-menus and badges, banners, hide requests),
	/// the common icons, tutorial guidance and web pages.
	/// </summary>
	public class HomeTests : IDisposable
	{
		/// <summary>
		/// Filled by the log handler BootHome installs, with only lines containing "Exception";
		/// tests that assert it empty therefore fail on any logged exception.
		/// </summary>
		private readonly List<string> m_errors = new List<string>();
		/// <summary>
		/// The list handed to StartServer; tests search its entries for path text such as
		/// "shared/buyStamina" or "item/use", and the tutorial test reads it under a lock.
		/// </summary>
		private readonly List<string> m_requests = new List<string>();
		private readonly GameServerStandIn m_server = new GameServerStandIn();

		/// <summary>
		/// Because xUnit creates a new instance for every test, each test starts its own server
		/// with fresh lists, and Dispose stops it afterwards.
		/// </summary>
		public HomeTests()
		{
			// Server answers come from the ServerData folder under the test run's base directory.
			TestWorld.StartServer(m_server, System.IO.Path.Combine(AppContext.BaseDirectory, "ServerData"), m_requests);
		}

		public void Dispose()
		{
			TestWorld.Stop(m_server);
		}

		/// <summary>
		/// Home with the resident managers; master data unlocks Exchange at team level 1 and the Arena at 10,
		/// then the scene is loaded again, as the download's scene change does, so Home starts from what
		/// GameParameter holds.
		/// </summary>
		private MenuHomeManager BootHome(string open_window = null, GameParameter.UserInfoType.BadgeKind[] badges = null, params ApiArrowCommonReceive.JSONDataBanners[] banners)
		{
			// A fresh device for each boot; the log handler and server URL are set before the
			// first scene load, so that load already reports into m_errors.
			TestWorld.NewDevice("home");
			EngineHost.LogHandler = line => { if (line.Contains("Exception")) { m_errors.Add(line); } };
			EngineHost.ServerUrl = m_server.Url;
			// The first load and its two frames run Home's start-up before master data and user
			// values are written; the second load further down is what makes Home start from those
			// values.
			UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
			EngineHost.RunFrames(2);
			// These two unlock levels, 10 and 1, are what the lock tests rely on: Exchange must
			// boot and the Arena must stay locked.
			GameConstParameter.GetInstance().UpdateMasterData(new JSONBufferedObject(
				"{\"parameter\":{\"user_unlock\":{\"1\":{\"level\":10},\"3\":{\"level\":1}}}}"));
			GameParameter param = GameParameter.GetInstance();
			param.UserInfo.Money = 5000;
			// The free and bought gems are shown together: the status test expects the crystal
			// text "120", which is 100 + 20.
			param.UserInfo.FreeGem = 100;
			param.UserInfo.BuyGem = 20;
			param.UserInfo.Stamina = 30;
			// A null badges argument means no badges. Each given kind is switched on, and the
			// sub-menu and pull-down tests check the icons these mark.
			foreach (GameParameter.UserInfoType.BadgeKind kind in badges ?? new GameParameter.UserInfoType.BadgeKind[0])
			{
				param.UserInfo.SetBadge(kind, true);
			}
			// banners is a params array, so it is empty rather than null when no banners are
			// passed, and Home gets an empty list.
			param.Banners = banners.ToList();
			// Null means nothing to reopen; the reopen test checks that the value is null again
			// after Home has started.
			param.OpenHomeWindow = open_window;
			// Loading Home again makes it start from the values just written; three frames let its
			// start-up finish before the manager is returned.
			UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
			EngineHost.RunFrames(3);
			return MenuHomeManager.GetInstance();
		}

		/// <summary>
		/// Names of the Middle node's children in sibling order, for example { "Main",
		/// "MenuQuest(Clone)" } once the quest screen has opened, so tests can see which screens
		/// were added.
		/// </summary>
		private static string[] MiddleChildren()
		{
			RectTransform middle = MenuHomeManager.GetTopNode(MenuHomeManager.TopNode.Middle);
			List<string> names = new List<string>();
			for (int i = 0; i < middle.childCount; i++)
			{
				names.Add(middle.GetChild(i).name);
			}
			return names.ToArray();
		}

		[Fact]
		public void HomeShowsTheUserStatusAndItsButtonsBootTheScreensTheyName()
		{
			BootHome();
			// Single() also requires exactly one status bar.
			MenuHomeStatus status = Object.FindObjectsOfType<MenuHomeStatus>().Single();

			Assert.Equal("5000", status.MoneyText.text);
			Assert.Equal("120", status.CrystalText.text);
			Assert.Equal("30/" + GameParameter.GetInstance().UserInfo.StaminaMax, status.StaminaText.text);
			Assert.Contains(Object.FindObjectsOfType<AudioSource>(), x => x.isPlaying && x.clip.name == "bgm_home_loop");
			// The three handlers are called in a row; after two frames each named window must
			// exist exactly once, so all three coexist.
			status.OnMoney();
			status.OnCrystal();
			status.OnStamina();
			EngineHost.RunFrames(2);
			Assert.Single(Object.FindObjectsOfType<Dalmeria.Arrow.Menu.Exchange.MenuExchangeWindow>());
			Assert.Single(Object.FindObjectsOfType<Dalmeria.Arrow.Menu.PurchaseShop.MenuPurchaseShopWindow>());
			Assert.Single(Object.FindObjectsOfType<Dalmeria.Arrow.Menu.Stamina.MenuStaminaWindow>());
			Assert.Empty(m_errors);
		}

		/// <summary>
		/// Feeds a JSON fragment to GameConstParameter's non-public updateInfo by reflection. If
		/// that method were absent, GetMethod would return null and the call would throw
		/// NullReferenceException.
		/// </summary>
		private static void MasterData(string json)
		{
			typeof(GameConstParameter).GetMethod("updateInfo", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.Invoke(GameConstParameter.GetInstance(), new object[] { Boomlagoon.JSON.JSONObject.Parse(json) });
		}

		[Fact]
		public void TheStaminaButtonBuysStamina_AndItsHelperGoes()
		{
			BootHome();
			// One stamina purchase recovers 60, and its first price is 5 gems, well under the 120
			// gems BootHome gives.
			MasterData("{\"gameInfo\":{\"buyStaminaRecover\":60,\"buyStaminaPrices\":[5]}}");
			Object.FindObjectsOfType<MenuHomeStatus>().Single().OnStamina();
			// RunUntil polls frames up to the given limit, here 300, and returns whether the
			// condition held; the string is the failure message.
			Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<MessageBox>() != null, 300), "no dialog");
			MessageBox box = Object.FindObjectOfType<MessageBox>();
			// The dialog's animation events and its button are raised by hand in order: open end,
			// Yes, close end.
			box.OnOpenEnd();
			box.OnYes();
			box.OnCloseEnd();

			// Passes only once exactly two shared/buyStamina requests are logged and the stamina
			// window has closed; on timeout the message lists the logged errors.
			Assert.True(EngineHost.RunUntil(() => m_requests.Count(x => x.Contains("shared/buyStamina")) == 2 && Object.FindObjectOfType<Dalmeria.Arrow.Menu.Stamina.MenuStaminaWindow>() == null, 300), "not bought " + string.Join("\n", m_errors));
			Assert.Empty(m_errors);
		}

		/// <summary>Home's inventory icon opens the list; the item's detail (with its child windows) shows.</summary>
		private MenuInventoryDetailWindow OpenInventoryItem(int id)
		{
			BootHome();
			// Registers the item with a sell price of 10 and an effect value of 100.
			MasterData("{\"parameter\":{\"item_data\":{\"" + id + "\":{\"id\":\"" + id + "\",\"type\":2,\"sell\":10,\"effect\":{\"id\":1,\"value\":[100]},\"showFlg\":1}}}}");
			// Five in stock, so either a single sale or a single use leaves 4.
			GameParameter.GetInstance().AddItem(id, 5);
			// BootScene returns whether the named content could be opened; the list window lands
			// under the Middle node, where it is looked up next.
			Assert.True(MenuHomeSceneBooter.BootScene("Inventory"));
			MenuInventoryListWindow list = MenuHomeManager.GetTopNode(MenuHomeManager.TopNode.Middle).GetComponentInChildren<MenuInventoryListWindow>();
			// OnOpenEnd is the opening animation's end event, raised by hand; the list's icon
			// manager is awaited only after it.
			list.OnOpenEnd();
			Assert.True(EngineHost.RunUntil(() => list.GetComponentInChildren<MenuInventoryIconManager>() != null, 300), "no list");
			list.OnIconClicked(id);
			Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<MenuInventoryDetailWindow>() != null, 300), "no detail");
			MenuInventoryDetailWindow detail = Object.FindObjectOfType<MenuInventoryDetailWindow>();
			detail.OnOpenEnd();
			// Twenty frames let the detail window and its child windows finish setting up before
			// callers press its buttons.
			EngineHost.RunFrames(20);
			return detail;
		}

		[Fact]
		public void TheInventoryOpensFromHome_AndASaleUpdatesTheListAndTheDetail()
		{
			MenuInventoryDetailWindow detail = OpenInventoryItem(30010001);
			// The sell window opens, OnSell sends the sale, and stock is polled until it drops
			// from 5 to 4.
			detail.OnSellClicked();
			Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<MenuInventorySellWindow>() != null, 300), "no sell window");
			MenuInventorySellWindow sell = Object.FindObjectOfType<MenuInventorySellWindow>();
			sell.OnSell();
			Assert.True(EngineHost.RunUntil(() => MenuInventoryDataUtility.GetStockCount(30010001) == 4, 300), "not sold");
			// The sell window closes through its animation end event. Both the list icon and the
			// detail's count text must then show 4, so both views follow the sale.
			sell.OnCloseEnd();
			EngineHost.RunFrames(2);

			MenuInventoryListWindow list = Object.FindObjectOfType<MenuInventoryListWindow>();
			Assert.Equal(4, list.GetComponentInChildren<MenuInventoryIconManager>().GetComponentInChildren<CharIcon>().OwnedCount);
			Assert.Equal("4", detail.transform.Find("m_count_text").GetComponent<Text>().text);
			Assert.Empty(m_errors);
		}

		[Fact]
		public void AnExpItemIsUsedOnAUnitPickedFromItsList_AndTheUnitTakesTheReplysLevel()
		{
			MenuInventoryDetailWindow detail = OpenInventoryItem(30010002);
			// A level 5 unit with 120 exp is put straight into the user's units under id 10000101;
			// the use window lists it as the icon Unit_10000101.
			GameParameter.UserInfoType.UnitType unit = new GameParameter.UserInfoType.UnitType { Level = 5, Exp = 120, EvolveLv = 1 };
			GameParameter.GetInstance().UserInfo.Units[10000101] = unit;
			detail.OnInfoClicked();
			Assert.True(EngineHost.RunUntil(() => Object.FindObjectOfType<MenuInventoryUseItemWindow>() != null, 300), "no use window");
			MenuInventoryUseItemWindow use = Object.FindObjectOfType<MenuInventoryUseItemWindow>();
			// Picking the unit means invoking its icon's button click; OnUseButton then sends the
			// use.
			use.GetComponentsInChildren<CharIcon>().Single(x => x.name == "Unit_10000101").GetComponent<Button>().onClick.Invoke();
			use.OnUseButton();

			// Level and exp are awaited from the reply; the expected 220 equals the starting 120
			// plus the item's effect value of 100.
			Assert.True(EngineHost.RunUntil(() => unit.Level == 6, 300), "no level from the reply");
			Assert.Equal(220, unit.Exp);
			// Single() requires exactly one item/use request, and it must carry the picked unit's
			// id.
			Assert.Contains("\"unitId\":10000101", m_requests.Single(x => x.Contains("item/use")));
			Assert.Equal(4, MenuInventoryDataUtility.GetStockCount(30010002));
		}

		[Theory]
		[InlineData("Gacha", typeof(Dalmeria.Arrow.Menu.Gacha.MenuGacha))]
		[InlineData("Mission", typeof(Dalmeria.Arrow.Menu.Mission.MenuMissionManager))]
		[InlineData("Ranking", typeof(Dalmeria.Arrow.Menu.Ranking.MenuRankingManager))]
		[InlineData("LoginBonus", typeof(Dalmeria.Arrow.Menu.LoginBonus.MenuLoginBonusWindow))]
		public void AContentIconOpensTheContentsScreen(string content, Type screen)
		{
			// Each content name opens a screen named "Menu" + name + "(Clone)", for example
			// "MenuGacha(Clone)", which must carry the given component type.
			BootHome();
			Assert.True(MenuHomeSceneBooter.BootScene(content));
			RectTransform middle = MenuHomeManager.GetTopNode(MenuHomeManager.TopNode.Middle);
			// The new screen is the last child of Middle, since Main is already there from the
			// boot.
			GameObject opened = middle.GetChild(middle.childCount - 1).gameObject;
			Assert.Equal("Menu" + content + "(Clone)", opened.name);
			// GetType() == screen demands the exact type; a subclass would not match.
			Assert.Contains(opened.GetComponents<Component>(), c => c.GetType() == screen);
		}

		[Theory]
		[InlineData("Crusade", null)]
		[InlineData("Quest", "MenuQuest(Clone)")]
		[InlineData("!FirstVisitToHome", null)]
		public void HomeOpensTheWindowOtherScreensAskedForWhenItIsOpen(string window, string opened)
		{
			// Crusade and !FirstVisitToHome open nothing and leave only Main; Quest adds
			// MenuQuest(Clone). In all three cases OpenHomeWindow is null afterwards.
			BootHome(window);
			Assert.Equal(opened == null ? new[] { "Main" } : new[] { "Main", opened }, MiddleChildren());
			Assert.Null(GameParameter.GetInstance().OpenHomeWindow);
		}

		[Theory]
		[InlineData("Quest", 0, true)]
		[InlineData("Exchange", 0, true)]
		[InlineData("Arena", 0, false)]
		[InlineData("GroundArena", 0, false)]
		[InlineData("GachaEvent", 0, false)]
		[InlineData("GachaEvent", 1, true)]
		public void ContentsOpenByTheUnlockLevelsAndTheEventState(string scene, int event_chest, bool can_boot)
		{
			// Quest and Exchange can boot, while Arena and GroundArena cannot. GachaEvent follows
			// EventChestEnable: 0 blocks it and 1 allows it.
			BootHome();
			GameParameter.GetInstance().UserInfo.EventChestEnable = event_chest;
			Assert.Equal(can_boot, MenuHomeSceneBooter.CanBootScene(scene));
		}

		[Fact]
		public void ASubMenuMarksTheBadgedAndLockedIconsAndCountsTheBadges()
		{
			// Mailbox and Daily badges are set. In category 2 they mark the Mail and Mission
			// icons, and the notice text is formatted with 2, the number of marked icons. Category
			// 0 has no marked icon and uses the no-notice text with 0.
			MenuHomeManager home = BootHome(null, new[] { GameParameter.UserInfoType.BadgeKind.Mailbox, GameParameter.UserInfoType.BadgeKind.Daily });

			home.OnCategory(2);
			MenuHomeIcon[] icons = home.SubMenu.GetComponentsInChildren<MenuHomeIcon>();
			Assert.Equal(new[] { "Mail", "Mission" }, icons.Where(x => x.Attention).Select(x => x.name).ToArray());
			Assert.Equal(LocalizeTable.GetText("HOME_SUBMENU_NOTICE", 2), home.SubMenu.ExplanationText.text);

			// the arena (level 10) stays locked at level 1, and its icon boots nothing
			home.OnCategory(0);
			MenuHomeIcon arena = home.SubMenu.GetComponentsInChildren<MenuHomeIcon>().Single(x => x.name == "Arena");
			Assert.True(arena.Lock);
			Assert.False(home.SubMenu.GetComponentsInChildren<MenuHomeIcon>().Single(x => x.name == "Quest").Lock);
			Assert.Equal(LocalizeTable.GetText("HOME_SUBMENU_NO_NOTICE", 0), home.SubMenu.ExplanationText.text);
			// The locked icon's click must not add MenuArena(Clone), while the unlocked Quest
			// icon's click adds MenuQuest(Clone).
			arena.GetComponent<Button>().onClick.Invoke();
			Assert.DoesNotContain("MenuArena(Clone)", MiddleChildren());
			home.SubMenu.GetComponentsInChildren<MenuHomeIcon>().Single(x => x.name == "Quest").GetComponent<Button>().onClick.Invoke();
			Assert.Contains("MenuQuest(Clone)", MiddleChildren());
			Assert.Empty(m_errors);
		}

		[Fact]
		public void ThePullDownMenuMarksItsBadgedIconsAndAnIconBootsItsContent()
		{
			BootHome(null, new[] { GameParameter.UserInfoType.BadgeKind.Mailbox });
			MenuHomePulldownMenu pulldown = Object.FindObjectsOfType<MenuHomePulldownMenu>().Single();
			MenuHomeIcon[] icons = pulldown.GetComponentsInChildren<MenuHomeIcon>();
			// Only the Mailbox badge is set, so Mail alone is marked in the pull-down.
			Assert.Equal(new[] { "Mail" }, icons.Where(x => x.Attention).Select(x => x.name));

			pulldown.OnClickIcon(icons.Single(x => x.name == "Mission"));
			Assert.Contains("MenuMission(Clone)", MiddleChildren());
			Assert.Empty(m_errors);
		}

		[Fact]
		public void AClosedSubMenuGoesAtTheEndOfItsCloseAnimationAndLeavesTheNextOneOpen()
		{
			MenuHomeManager home = BootHome();
			// Category 2 is opened, closed, and category 0 opened in the same frame. After two
			// frames the closed menu has been destroyed, and SubMenu still refers to the second
			// one.
			home.OnCategory(2);
			MenuHomeSubMenu first = home.SubMenu;
			home.CloseSubMenu();
			home.OnCategory(0);
			MenuHomeSubMenu second = home.SubMenu;

			EngineHost.RunFrames(2);
			// Unity's overloaded == reports a destroyed object as null even though the C#
			// reference remains, which is why Assert.Null is not used.
			Assert.True(first == null);
			Assert.Same(second, home.SubMenu);
			Assert.Empty(m_errors);
		}

		private static ApiArrowCommonReceive.JSONDataBanners Banner(string jump, string option)
		{
			// Every banner shares the same image name; only jump and option differ.
			return new ApiArrowCommonReceive.JSONDataBanners { url = "banner_01", jump = jump, option = option };
		}

		[Fact]
		public void BannersGoWhereTheirDataSays()
		{
			// The five banners are clicked in the order listed, with OnAnimationEnd between
			// clicks, and each click is checked for its own target.
			BootHome(null, null,
				Banner("Home/Exchange", null),
				Banner("Home/Web", "%VIEW_URL%news?user=%USER_ID%"),
				Banner("Home/WebView", "[WEB_TITLE_BANNER]http://pages.invalid/event"),
				Banner("Home/Prefab", "EventNotice"),
				Banner("Title", null));
			MenuHomeBanner banner = Object.FindObjectsOfType<MenuHomeBanner>().Single();
			// Set after the boot and before the Web banner's click. %USER_ID% becomes 1001 and
			// %VIEW_URL% becomes HTTPManager.ViewUrl, giving ViewUrl + "news?user=1001".
			GameParameter.GetInstance().AccountInfo.UserId = 1001;

			banner.OnClick();
			Assert.Single(Object.FindObjectsOfType<Dalmeria.Arrow.Menu.Exchange.MenuExchangeWindow>());
			banner.OnAnimationEnd();
			banner.OnClick();
			Assert.Equal(Dalmeria.Arrow.Utility.Network.HTTPManager.ViewUrl + "news?user=1001", EngineHost.OpenedUrls.Last());
			banner.OnAnimationEnd();
			banner.OnClick();
			EngineHost.RunFrames(2);
			EventInfoManager page = Object.FindObjectsOfType<EventInfoManager>().Single();
			// A square-bracketed option prefix names a localize key: the page title is
			// WEB_TITLE_BANNER's text, and the page shows in an active WebViewer.
			Assert.Equal(LocalizeTable.GetText("WEB_TITLE_BANNER"), page.m_text_title.text);
			Assert.True(Object.FindObjectsOfType<WebViewer>().Single().IsActive());
			// a prefab from Home's bundle, loaded as the download loads the bundles
			Dalmeria.Arrow.Utility.Asset.AssetCacheManager.LoadFileInfoJson(null);
			Dalmeria.Arrow.Utility.Asset.AssetCacheManager.SetupCacheAll(Dalmeria.Arrow.Utility.Asset.AssetCacheManager.SetupCacheFlag.ON_MEMORY);
			EngineHost.RunFrames(5);
			banner.OnAnimationEnd();
			banner.OnClick();
			// The prefab named by the option is instantiated under ResidentUI2D's main object.
			Assert.Contains("EventNotice(Clone)", ResidentUI2D.GetMainGameObject().transform.Cast<Transform>().Select(x => x.name));
			banner.OnAnimationEnd();
			// The last banner jumps to the Title scene, which is active after twenty frames.
			banner.OnClick();
			EngineHost.RunFrames(20);
			Assert.Equal("Title", EngineHost.ActiveScene);
			Assert.Empty(m_errors);
		}

		[Theory]
		[InlineData("<Spring Event>page_a", "Spring Event")]
		[InlineData("[WEB_TITLE_BANNER]page_b", "お知らせ")]
		public void ABannersWebPageShowsTheBannersTitle(string option, string title)
		{
			// An angle-bracketed prefix is the title text itself: "<Spring Event>page_a" gives
			// "Spring Event". A square-bracketed prefix is a localize key, so the second case pins
			// WEB_TITLE_BANNER's localized text.
			BootHome(null, null, Banner("Home/WebView", option));
			Object.FindObjectsOfType<MenuHomeBanner>().Single().OnClick();
			EngineHost.RunFrames(2);
			Assert.Equal(title, Object.FindObjectsOfType<EventInfoManager>().Single().m_text_title.text);
		}

		[Fact]
		public void HideRequestsHideTheirPartsUntilTheyGo()
		{
			BootHome();
			GameObject main = MenuHomeManager.GetTopNode(MenuHomeManager.TopNode.Middle).Find("Main").gameObject;
			GameObject status = Object.FindObjectsOfType<MenuHomeStatus>().Single().gameObject;
			GameObject screen = new GameObject("Screen");
			// A new request with only HideStatus set hides both Main and the status bar after one
			// frame, so HideMain starts out true.
			MenuHomeHideRequest request = screen.AddComponent<MenuHomeHideRequest>();
			request.HideStatus = true;
			EngineHost.RunFrame();
			Assert.False(main.activeSelf);
			Assert.False(status.activeSelf);

			// Turning HideMain off shows Main on the next frame, while the status bar stays
			// hidden.
			request.HideMain = false;
			EngineHost.RunFrame();
			Assert.True(main.activeSelf);
			Assert.False(status.activeSelf);

			// Destroy takes effect at the end of the frame, so two frames pass before the status
			// bar must be visible again.
			Object.Destroy(screen);
			EngineHost.RunFrames(2);
			Assert.True(status.activeSelf);
		}
			[Fact]
		public void CommonIconsShowTheirIdsAndSceneStartPlacesItsScreen()
		{
			// Runs without BootHome: the engine is reset, scenes are registered and Title is
			// loaded, so no Home manager is involved.
			EngineHost.Reset();
			Scenes.Register();
			UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
			EngineHost.RunFrame();
			CharIcon icon = new GameObject("Icon").AddComponent<CharIcon>();
			// The icon's sprite name is the id followed by "_0"; an id of 0 hides the whole slave
			// object.
			icon.SetIcon(10002301);
			EngineHost.RunFrame();
			CharIconSlave slave = icon.GetComponentInChildren<CharIconSlave>();
			Assert.Equal("10002301_0", slave.IconImage.GetComponent<LocalizeImage>().SpriteName);
			// a unit shows its rank, an item has none
			Assert.True(slave.RankImage.gameObject.activeSelf);
			icon.SetIcon(20020001);
			Assert.False(slave.RankImage.gameObject.activeSelf);
			icon.SetIcon(0);
			Assert.False(slave.gameObject.activeSelf);

			GameObject start = new GameObject("SceneStart");
			// The object is inactive when SceneStart is added, so its start-up code cannot run
			// before the private m_prefab is set by reflection and the object is activated.
			start.SetActive(false);
			typeof(SceneStart).GetField("m_prefab", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.SetValue(start.AddComponent<SceneStart>(), Resources.Load("Menu/Quest/Prefabs/MenuQuest"));
			start.SetActive(true);
			EngineHost.RunFrame();
			// After one frame the prefab's clone sits under ResidentUI2D's main object, and the
			// SceneStart object has removed itself.
			Assert.Equal(Dalmeria.Arrow.Utility.Residence.ResidentUI2D.GetMainGameObject().transform, GameObject.Find("MenuQuest(Clone)").transform.parent);
			Assert.Null(GameObject.Find("SceneStart"));
		}

		[Fact]
		public void TheFrontmostWindowMonitorIsToldWhenItComesToTheFrontAndGoesBack()
		{
			EngineHost.Reset();
			List<string> calls = new List<string>();
			// Each window is built inactive under Root. Its monitor is marked as not a base window
			// through the private m_is_base_window, listeners are attached, and only then is it
			// activated, so the monitor's first checks already reach the listeners.
			GameObject root = new GameObject("Root");
			Func<string, GameObject> window = name =>
			{
				GameObject go = new GameObject(name);
				go.SetActive(false);
				go.transform.SetParent(root.transform, false);
				WindowHierarchyMonitor monitor = go.AddComponent<WindowHierarchyMonitor>();
				typeof(WindowHierarchyMonitor).GetField("m_is_base_window", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(monitor, false);
				monitor.OnFront.AddListener(() => calls.Add(name + " front"));
				monitor.OnBack.AddListener(() => calls.Add(name + " back"));
				go.SetActive(true);
				return go;
			};
			GameObject first = window("First");
			EngineHost.RunFrame();
			GameObject second = window("Second");
			EngineHost.RunFrame();
			// Adding the second window sends the first back; no front call is recorded for either
			// window.
			Assert.Equal(new[] { "First back" }, calls);

			// moved behind the first: the first comes to the front; gone: nothing changes for the first
			second.transform.SetSiblingIndex(0);
			EngineHost.RunFrame();
			Object.Destroy(second);
			EngineHost.RunFrame();
			Assert.Equal(new[] { "First back", "First front", "Second back" }, calls);
		}

		[Fact]
		public void ATutorialGuidesThroughItsButtonsInOrderThenSendsItsCompletion_AndTracksIt()
		{
			BootHome();
			List<string> tracking = new List<string>();
			// Replaces BootHome's handler: exception lines still go to m_errors, and lines with
			// the tracking prefix are collected separately.
			EngineHost.LogHandler = line => { if (line.Contains("Exception")) { m_errors.Add(line); } else if (line.StartsWith("Partytrack")) { tracking.Add(line); } };
			// With only v100 set to 1, BEGINNERS_BATTLE1_A counts as complete and USERNAME does
			// not.
			GameParameter.GetInstance().UserInfo.Tutorial = new ApiArrowUserInfoReceive.JSONDataTutorial { v100 = 1 };
			Assert.True(TutorialManager.IsComplete(TutorialManager.Id.BEGINNERS_BATTLE1_A));
			Assert.False(TutorialManager.IsComplete(TutorialManager.Id.USERNAME));
			Button first = new GameObject("First").AddComponent<Button>();
			Button second = new GameObject("Second").AddComponent<Button>();
			Button other = new GameObject("Other").AddComponent<Button>();
			int finished = 0;
			// The two target buttons form a route clicked in the given order. Disabling all
			// buttons makes any other button, such as Other, non-interactable until the tutorial
			// ends.
			TutorialManager manager = TutorialManager.Instantiate(new TutorialManager.Arg().AddTargetButton(first).AddTargetButton(second)
				.SetDiableAllButton(true).SetCompleteId(TutorialManager.Id.USERNAME));
			manager.OnFinished.AddListener(() => finished++);
			EngineHost.RunFrame();
			Assert.False(other.interactable);

			// A click out of order leaves RouteIndex at 0; first and then second finish the route
			// once and mark USERNAME complete.
			second.onClick.Invoke();
			Assert.Equal(0, manager.RouteIndex);
			first.onClick.Invoke();
			second.onClick.Invoke();
			Assert.Equal(1, finished);
			Assert.True(TutorialManager.IsComplete(TutorialManager.Id.USERNAME));
			// The completion goes out as a tutorial/pass request containing "106"; the list is
			// read under its lock.
			Assert.True(EngineHost.RunUntil(() => { lock (m_requests) { return m_requests.Any(x => x.Contains("tutorial/pass") && x.Contains("106")); } }, 300));
			// Exactly one tracking line is logged. Afterwards Other is interactable again, and
			// first no longer carries a TutorialButtonHack.
			Assert.Equal(new[] { "Partytrack event: 39791" }, tracking);
			Assert.True(other.interactable);
			Assert.Null(first.GetComponent<TutorialButtonHack>());

			// a button that must not end it (the caller ends it); none at all: it ends at once
			TutorialManager waiting = TutorialManager.Instantiate(new TutorialManager.Arg().SetTargetButton(first, false).SetCompleteId(TutorialManager.Id.EXCAVATE));
			EngineHost.RunFrame();
			first.onClick.Invoke();
			EngineHost.RunFrame();
			Assert.True(waiting != null);
			TutorialManager.Destroy(waiting);
			TutorialManager.Instantiate(new TutorialManager.Arg().SetCompleteId(TutorialManager.Id.GUILD));
			EngineHost.RunFrame();
			Assert.False(TutorialManager.IsComplete(TutorialManager.Id.EXCAVATE));
			Assert.True(TutorialManager.IsComplete(TutorialManager.Id.GUILD));
			Assert.Empty(m_errors);

			// a demo plays first (no scenario on the device: it ends at once), then the guidance goes on
			TutorialManager.Instantiate(new TutorialManager.Arg().SetDemoId("99045", "S").SetCompleteId(TutorialManager.Id.QUESTS));
			Assert.True(EngineHost.RunUntil(() => TutorialManager.IsComplete(TutorialManager.Id.QUESTS), 100));
			EngineHost.RunFrame();
			Assert.Empty(Object.FindObjectsOfType<AdventureManager>());
		}

		[Fact]
		public void ModelViewsShowTheUnitTheyLoadAndANewPreviewHidesTheOneBeforeItUntilItGoes()
		{
			EngineHost.Reset();
			EngineHost.LogHandler = line => { if (line.Contains("Exception")) { m_errors.Add(line); } };
			// CheckResident creates the resident managers without loading a scene.
			new GameObject("Scene").AddComponent<Dalmeria.Arrow.Utility.Residence.CheckResident>();
			EngineHost.RunFrame();
			MenuCommonModelChrRT first = MenuCommonModelChrRT.Instantiate(new MenuCommonModelChrRT.Arg(null, null));
			var loaded = new List<MenuCommonModelChrRT>();
			int finished = 0;
			// Creating a second preview stops the first from drawing. The second's load callback
			// collects it once its unit has loaded, and its finished callback is counted.
			MenuCommonModelChrRT second = MenuCommonModelChrRT.Instantiate(new MenuCommonModelChrRT.Arg(null, loaded.Add).AddOnFinished(() => finished++));
			Assert.False(first.GetDrawActive());
			// Unit 101 is loaded turned 90 degrees; the character hangs under ModelRootGo, and its
			// local y angle is compared to three decimal places.
			second.StartChrLoad(101, 90f, Vector3.zero);
			Assert.True(EngineHost.RunUntil(() => loaded.Count == 1, 30));
			Assert.Same(second.ModelRootGo.transform, second.BattleCharacterUI.transform.parent);
			Assert.Equal(90f, second.BattleCharacterUI.transform.localEulerAngles.y, 3);

			// the camera view: the unit shows from its Update, its mask camera renders one depth below
			var shown = new List<MenuCommonModelChr>();
			MenuCommonModelChr view = MenuCommonModelChr.Instantiate(new MenuCommonModelChr.Arg(second.transform, shown.Add));
			// The fourth argument, 5, is matched by a mask camera depth of 4; the shown callback
			// fires with this view within two frames.
			view.StartChrLoad(101, 0f, Vector3.one, 5, 0.25f);
			EngineHost.RunFrames(2);
			Assert.Equal(new[] { view }, shown);
			Assert.Equal(4f, view.transform.Find("m_mask_camera_go").GetComponent<Camera>().depth);
			Assert.Empty(m_errors);

			// Destroying the second preview lets the first draw again and fires the second's
			// finished callback exactly once.
			MenuCommonModelChrRT.Destroy(second);
			EngineHost.RunFrame();
			Assert.True(first.GetDrawActive());
			Assert.Equal(1, finished);
		}

		[Fact]
		public void TheTutorialOpeningLoadsItsSoundsShowsItsPartsAndEndsWhenItsWaitEnds()
		{
			EngineHost.Reset();
			EngineHost.LogHandler = line => { if (line.Contains("Exception")) { m_errors.Add(line); } };
			new GameObject("Scene").AddComponent<Dalmeria.Arrow.Utility.Residence.CheckResident>();
			EngineHost.RunFrame();
			TutorialOpening opening = ((GameObject)Object.Instantiate(Resources.Load("Menu/Tutorial/Prefabs/TutorialOpening"))).GetComponent<TutorialOpening>();
			GameObject frame = opening.transform.Find("Frame").gameObject;
			Animator animator = opening.GetComponentInChildren<Animator>(true);
			// Before loading ends, Frame is inactive and the animator is disabled; once IsLoaded
			// is true, the voice bundle must be in the asset cache.
			Assert.False(frame.activeSelf);
			Assert.False(animator.enabled);
			Assert.True(EngineHost.RunUntil(() => opening.IsLoaded, 30));
			Assert.True(Dalmeria.Arrow.Utility.Asset.AssetCacheManager.IsAssetBundle("Sound/JVO_C_01_00"));

			// Starting activates the frame and animator. Text appears only after OnOpenEnd, and
			// OnWaitEnd ends the opening and unloads the voice bundle.
			opening.StartTutorialOpening();
			Assert.True(frame.activeSelf);
			Assert.True(animator.enabled);
			Assert.False(opening.IsTextDisplay);
			opening.OnOpenEnd();
			Assert.True(opening.IsTextDisplay);
			opening.OnWaitEnd();
			Assert.True(opening.IsEnd);
			Assert.False(Dalmeria.Arrow.Utility.Asset.AssetCacheManager.IsAssetBundle("Sound/JVO_C_01_00"));
			Assert.Empty(m_errors);
		}

		[Theory]
		[InlineData(EventInfoManager.WebType.HELP, "help.html", "WEB_TITLE_HELP")]
		[InlineData(EventInfoManager.WebType.TERMS, "terms_jp.html", "WEB_TITLE_TERMS")]
		[InlineData(EventInfoManager.WebType.SUPPORT, "support_android.html", "WEB_TITLE_SUPPORT")]
		[InlineData(EventInfoManager.WebType.FAQ, "faq_android.html", "WEB_TITLE_FAQ")]
		[InlineData(EventInfoManager.WebType.MAINTENANCE, "maintenance_jp.html", "WEB_TITLE_MAINTENANCE")]
		public void AWebPageOpensItsPageFromTheViewUrlUnderItsTitle(EventInfoManager.WebType type, string page, string title)
		{
			BootHome();
			// Each type opens ViewUrl + "Information_jp/" + its page + "?region=jp", for example
			// HELP gives ViewUrl + "Information_jp/help.html?region=jp". StartsWith allows further
			// query text, and the title is the key's localized text.
			EventInfoManager.Instantiate(new EventInfoManager.Arg(type));
			EngineHost.RunFrames(2);

			WebViewer viewer = Object.FindObjectsOfType<WebViewer>().Single();
			Assert.True(viewer.IsActive());
			// m_url is private, so it is read by reflection.
			Assert.StartsWith(Dalmeria.Arrow.Utility.Network.HTTPManager.ViewUrl + "Information_jp/" + page + "?region=jp", (string)typeof(WebViewer).GetField("m_url", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(viewer));
			Assert.Equal(LocalizeTable.GetText(title), Object.FindObjectsOfType<EventInfoManager>().Single().m_text_title.text);
			// Close removes the manager within two frames.
			Object.FindObjectsOfType<EventInfoManager>().Single().Close();
			EngineHost.RunFrames(2);
			Assert.Empty(Object.FindObjectsOfType<EventInfoManager>());
			Assert.Empty(m_errors);
		}
	}
}
