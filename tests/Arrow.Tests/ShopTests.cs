/*
 * Drives the shop, gem shop, gacha, exchange, mail and mission screens through engine-host frames
 * against a local GameServerStandIn that logs every request it receives. The constructor writes a
 * small master-data cache, starts the server with its reply folder and boots the game, then sets
 * fixed user balances so that price and shortage checks have known numbers. Tests act by calling
 * screen handlers directly and then wait, one frame at a time and with a frame limit, for log
 * entries, screen objects or model values. Request parameters are read back by parsing the shared
 * log, and logged errors or tracking lines are collected through the host's log handler. Dispose
 * resets the store answer and stops the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Dalmeria.Arrow.Menu.Exchange;
using Dalmeria.Arrow.Menu.Gacha;
using Dalmeria.Arrow.Menu.Mail;
using Dalmeria.Arrow.Menu.Mission;
using Dalmeria.Arrow.Menu.PurchaseShop;
using Dalmeria.Arrow.Menu.Shop;
using Dalmeria.Arrow.Plugin;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Arrow.Tests
{
	/// <summary>
	/// Shops, gem shop, gacha, exchange, mail and missions, each opened as the game
	/// opens it, against the game server stand-in (replies in ServerData/shop, sale, chest, shared,
	/// mailbox, reward); the prefab contents the stand-in's blank prefabs lack come from the host's fill-ins.
	/// </summary>
	public class ShopTests : IDisposable
	{
		/// <summary>
		/// The master data: two auto-sale items selling at 100 and 50, one item excluded from
		/// auto-sale, one unit, and two missions. Mission 101 pays team exp plus 2 of item
		/// 20020001; mission 102 pays money. The repurchase count of 2 bounds monthly-card
		/// purchases.
		/// </summary>
		private const string c_master =
			"{\"version\":[{\"name\":\"parameter\",\"version\":3}],\"gameInfo\":{\"monthlyCardRepurchaseCount\":2},\"parameter\":{" +
			"\"item_data\":{\"20010001\":{\"id\":\"20010001\",\"autoSale\":1,\"sell\":100,\"soulId\":-1},\"20020001\":{\"id\":\"20020001\",\"autoSale\":1,\"sell\":50,\"soulId\":-1}," +
			"\"20030001\":{\"id\":\"20030001\",\"autoSale\":0,\"sell\":10,\"soulId\":-1}}," +
			"\"unit_data\":{\"10000201\":{\"unitType\":2,\"battlerType\":1}}," +
			"\"reward_mission\":{\"101\":{\"id\":\"101\",\"title\":\"M101\",\"resourceId\":\"20010001\",\"teamExp\":30,\"itemId\":20020001,\"itemNum\":2},\"102\":{\"id\":\"102\",\"title\":\"M102\",\"resourceId\":\"20010001\",\"moneyType\":2,\"moneyNum\":500}}}}";

		private readonly GameServerStandIn m_server = new GameServerStandIn();
		/// <summary>
		/// The same list is handed to the server, which appends one "[server] command param" line
		/// for each request.
		/// </summary>
		private readonly List<string> m_log = new List<string>();
		private readonly List<string> m_errors = new List<string>();
		private readonly List<string> m_tracking = new List<string>();

		public ShopTests()
		{
			TestWorld.NewDevice("shop");
			// Lines starting with "Error" count as failures, which many tests require to be empty;
			// "Partytrack" lines are kept for the purchase-tracking check; all other lines are
			// dropped.
			EngineHost.LogHandler = x => { if (x.StartsWith("Error")) { m_errors.Add(x); } else if (x.StartsWith("Partytrack")) { m_tracking.Add(x); } };
			InAppPurchaseInternal.AnswerPaid = false;
			// The cache is written before boot so that the game loads this master data instead of
			// the server's.
			FileIO.WriteFileString(GameConstParameter.CACHE_FILE_NAME, c_master);
			TestWorld.StartServer(m_server, Path.Combine(AppContext.BaseDirectory, "ServerData"), m_log);
			TestWorld.Boot();
			GameParameter.UserInfoType user = GameParameter.GetInstance().UserInfo;
			user.Money = 1000;
			user.BuyGem = 100;
			// With FreeGem 0, the gem total seen by the game is the 100 in BuyGem, which is the
			// value the gem-shop tests start from.
			user.FreeGem = 0;
			user.Monthly = 0;
			// A zero month means no age is on record, so every gem purchase goes through the age
			// dialog.
			SaveData.GetInstance().AgeVerifyMonth = 0;
		}

		public void Dispose()
		{
			InAppPurchaseInternal.AnswerPaid = false;
			TestWorld.Stop(m_server);
		}

		// ---- helpers ----

		/// <summary>The requests the server got for a command (the param sent, as printed).</summary>
		private List<string> sent(string command)
		{
			// Reads take the list's lock because the server may append entries while the list is
			// being filtered.
			lock (m_log)
			{
				return m_log.Where(x => x.StartsWith("[server] " + command + " ")).Select(x => x.Substring(("[server] " + command + " ").Length)).ToList();
			}
		}

		private bool waitSent(string command, int count = 1)
		{
			// Gives up after 300 frames and returns false rather than throwing, so callers decide
			// whether a timeout fails the test.
			return EngineHost.RunUntil(() => sent(command).Count >= count, 300);
		}

		/// <summary>How many requests of a command were sent: waits for them when some are expected.</summary>
		private int count(string command, int expected)
		{
			// When no request is expected there is nothing to wait for, but the ten frames below
			// still run so that a request sent late would be counted.
			if (expected > 0)
			{
				waitSent(command, expected);
			}
			EngineHost.RunFrames(10);
			return sent(command).Count;
		}

		private static T get<T>(object target, string field)
		{
			FieldInfo info = null;
			// The loop walks base types because GetField does not return private fields declared
			// in a base class, even with NonPublic set.
			for (Type t = target.GetType(); info == null && t != null; t = t.BaseType)
			{
				info = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			}
			return (T)info.GetValue(target);
		}

		private static T find<T>() where T : UnityEngine.Object
		{
			Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<T>() != null, 300), "no " + typeof(T).Name);
			return UnityEngine.Object.FindObjectOfType<T>();
		}

		private static void pressDialog(string button)
		{
			MessageBox box = find<MessageBox>();
			// Buttons are ignored before OnOpenEnd, so it is called first; the button handler is
			// then invoked by its public method name.
			box.OnOpenEnd();
			typeof(MessageBox).GetMethod(button).Invoke(box, null);
		}

		private ShopMain openShop(string name)
		{
			// An empty name opens the base shop and "Arena" opens the arena shop; the helper
			// returns only after the goods list has arrived.
			ShopMain shop = ShopMain.Instantiate(new ShopMain.Arg(string.Empty, name));
			Assert.True(EngineHost.RunUntil(() => shop.Items.Count > 0, 300));
			return shop;
		}

		// ---- shop ----

		[Fact]
		public void ShopListsTheGoods_BuyingOneSendsShopBuy_AndTheBalanceComesFromTheReply()
		{
			ShopMain shop = openShop("");
			// Opening the base shop sends getShop with kind 1.
			Assert.Equal("{\"kind\":1}", sent("shop/getShop")[0]);
			Assert.Equal(3, shop.Items.Count);

			shop.OnItem(0);
			ShopBuy buy = find<ShopBuy>();
			buy.OnOpenEnd();
			buy.OnOk();

			Assert.True(waitSent("shop/buy"));
			Assert.Equal("{\"kind\":1,\"orderNo\":1}", sent("shop/buy")[0]);
			Assert.True(EngineHost.RunUntil(() => buy.Result == ShopBuy.ResultType.OK, 300));
			// The new balance of 700 is read from the buy reply, not worked out on the client.
			Assert.Equal(700, GameParameter.GetInstance().UserInfo.Money);
			buy.OnCloseEnd();
			// Closing the buy screen makes the shop reload its list, which shows up as a second
			// getShop request.
			Assert.True(waitSent("shop/getShop", 2));
			Assert.Empty(m_errors);
		}

		[Fact]
		public void SellSendsTheAutoSaleItems_AndTakesThemFromTheInventory()
		{
			var items = GameParameter.GetInstance().UserInfo.Items;
			items[20010001] = new GameParameter.UserInfoType.ItemType { Num = 2 };
			items[20020001] = new GameParameter.UserInfoType.ItemType { Num = 1 };
			items[20030001] = new GameParameter.UserInfoType.ItemType { Num = 4 };
			ShopMain shop = openShop("");

			shop.OnSell();
			ShopSell sell = find<ShopSell>();
			// Only auto-sale items are sold: 2 × 100 + 1 × 50 = 250, and the preview shows 1000
			// going to 1250. Item 20030001, with autoSale 0, adds nothing.
			Assert.Equal("250", get<Text>(sell, "m_income_num").text);
			Assert.Equal("1000→1250", get<Text>(sell, "m_money_diff").text);
			sell.OnOk();

			Assert.True(waitSent("shop/sell"));
			Assert.Equal("{\"sellItems\":[{\"id\":20010001,\"num\":2},{\"id\":20020001,\"num\":1}]}", sent("shop/sell")[0]);
			Assert.True(EngineHost.RunUntil(() => sell.Result == ShopSell.ResultType.OK, 300));
			// The money after the sale comes from the sell reply (1500), not from the 1250
			// preview.
			Assert.Equal(1500, GameParameter.GetInstance().UserInfo.Money);
			Assert.Equal(new[] { 0, 0, 4 }, new[] { items[20010001].Num, items[20020001].Num, items[20030001].Num });
		}

		[Fact]
		public void SellPressedAgainWhileSentOrClosing_SendsTheSaleOnce()
		{
			GameParameter.GetInstance().UserInfo.Items[20010001] = new GameParameter.UserInfoType.ItemType { Num = 2 };
			ShopMain shop = openShop("");
			shop.OnSell();
			ShopSell sell = find<ShopSell>();
			// The second press lands while the request is in flight and the third after the reply;
			// both must be dropped.
			sell.OnOk();
			sell.OnOk();
			Assert.True(EngineHost.RunUntil(() => sell.Result == ShopSell.ResultType.OK, 300));
			sell.OnOk();
			// The wait for a second request is expected to time out, so its result is ignored.
			EngineHost.RunUntil(() => sent("shop/sell").Count > 1, 60);

			Assert.Single(sent("shop/sell"));
			Assert.Equal(0, GameParameter.GetInstance().UserInfo.Items[20010001].Num);
		}

		[Theory]
		[InlineData("OnOk", 100, 1)]
		[InlineData("OnCancel", 100, 0)]
		[InlineData("OnOk", 20, 0)]
		public void RefreshCostsTheGemsOfShopList_IsSentOnlyWhenConfirmedAndPaid_AndTheNewGoodsAreShown(string button, int gems, int requests)
		{
			GameParameter.GetInstance().UserInfo.BuyGem = gems;
			ShopMain shop = openShop("Arena");
			shop.OnRefresh();
			ShopRefresh refresh = find<ShopRefresh>();
			Assert.Equal("{\"kind\":4}", sent("shop/list")[0]);
			// The refresh costs 50 gems. With 100 gems, OK sends one request and Cancel sends
			// none; with 20 gems OK shows the shortage notice and sends nothing.
			Assert.Equal("× 50", get<Text>(refresh, "m_num_text").text);
			Assert.Equal(LocalizeTable.GetText("ARENA_SHOP_REFRESH_EXPLANATION"), get<Text>(refresh, "m_explanation_text").text);
			refresh.OnOpenEnd();
			typeof(ShopRefresh).GetMethod(button).Invoke(refresh, null);
			refresh.OnCloseEnd();

			Assert.Equal(requests, count("shop/refresh", requests));
			MessageBox shortage = UnityEngine.Object.FindObjectOfType<MessageBox>();
			Assert.Equal(gems < 50 ? LocalizeTable.GetText("EXCHANGE_NO_JEWEL_NOTICE") : null, shortage != null ? shortage.Message : null);
			if (requests > 0)
			{
				Assert.Equal("{\"kind\":4}", sent("shop/refresh")[0]);
				// After a refresh, the shop replaces its goods with the single item from the
				// refresh reply.
				Assert.True(EngineHost.RunUntil(() => shop.Items.Count == 1 && shop.Items[0].id == 20040001, 300));
			}
		}

		[Theory]
		[InlineData(2, 1001, true, null)]
		[InlineData(1, 101, true, null)]
		[InlineData(3, 1, false, "NETWORK_ERROR_FAIL_ARENA_MEDAL")]
		[InlineData(2, 1000, false, null)]
		public void ShopBuyChecksTheBalanceOfThePayType_ShortageOffersATopUpOrToasts(int pay, int price, bool dialog, string toast)
		{
			ShopMain shop = openShop("");
			var item = new ApiArrowShopGetShopReceive.JSONDataShopItems { id = 20010001, num = 1, pay = pay, price = price, orderNo = 9 };
			ShopBuy buy = ShopBuy.Instantiate(new ShopBuy.Arg("", "", item, ShopMain.ShopType.SHOP_TYPE_BASE, shop));
			buy.OnOpenEnd();
			buy.OnOk();
			// Pay type 2 is checked against Money 1000: 1001 is short and exactly 1000 buys, so an
			// equal balance is enough. Pay type 1 at 101 exceeds the 100 gems. Pay type 3 answers
			// a shortage with a toast instead of a dialog.
			bool shortage = dialog || toast != null;
			int buys = count("shop/buy", shortage ? 0 : 1);

			Assert.Equal(dialog, UnityEngine.Object.FindObjectOfType<MessageBox>() != null);
			Assert.Equal(toast != null ? LocalizeTable.GetText(toast) : null, UnityEngine.Object.FindObjectOfType<Toast>() != null ? UnityEngine.Object.FindObjectOfType<Toast>().Message : null);
			Assert.Equal(shortage ? 0 : 1, buys);
		}

		// ---- gem shop ----

		private MenuPurchaseShopWindow openGemShop()
		{
			MenuPurchaseShopWindow window = MenuPurchaseShopWindow.Instantiate(null);
			MenuPurchaseShopProductListView list = window.ProductList;
			// The window is ready once both normal product buttons exist; index 0 and index 1 are
			// the products used below.
			Assert.True(EngineHost.RunUntil(() => get<RectTransform>(list, "m_normal_products").childCount == 2, 300));
			return window;
		}

		/// <summary>Clicks a product and answers the confirm dialog, then the age dialogs.</summary>
		private void buy(MenuPurchaseShopWindow window, int index, string age_button, bool? parent_agree)
		{
			RectTransform products = get<RectTransform>(window.ProductList, "m_normal_products");
			// Product buttons react through their onClick listeners, so invoking the event follows
			// the same path as a tap.
			products.GetChild(index).GetComponent<Button>().onClick.Invoke();
			find<MenuPurchaseConfirmDialog>().OKButtonOnClick();
			if (age_button != null)
			{
				MenuPurchaseAgeVerificationDialog age = find<MenuPurchaseAgeVerificationDialog>();
				// "Close" dismisses the age dialog without giving an age; any other value names
				// the button to press.
				if (age_button == "Close")
				{
					age.CloseButtonOnClick();
				}
				else
				{
					age.ButtonOnClick(age.GetComponentsInChildren<Button>().Single(x => x.name == age_button).gameObject);
				}
			}
			// A null parent_agree means no guardian dialog is expected, so it is not looked for.
			if (parent_agree != null)
			{
				MenuPurchaseParentAgreementDialog parent = find<MenuPurchaseParentAgreementDialog>();
				if (parent_agree.Value)
				{
					parent.AgreeButtonOnClick();
				}
				else
				{
					parent.DisagreeButtonOnClick();
				}
			}
		}

		[Fact]
		public void GemShopPurchaseGoesToTheStore_WhichAnswersNotPaid_SoTheSaleIsCancelled()
		{
			MenuPurchaseShopWindow window = openGemShop();
			Assert.Equal("{\"os\":1}", sent("sale/info")[0]);
			Assert.Equal(120, window.ProductList.VIPPoint);
			bool completed = false;
			window.ProductList.BuyProduct_OnComplete.AddListener(() => completed = true);
			// the receipt log holds the transaction while the store is asked, and is cleared after the cancel
			string logged = null, path = Path.Combine(EngineHost.PersistentDataPath, "tlog.dat");
			Action<string> log = m_server.Log;
			// The server log hook is wrapped so that the receipt-log file is read at the moment
			// sale/cancel arrives, before the game deletes it; the wrapped hook still writes to
			// the test log.
			m_server.Log = x => { if (x.Contains("sale/cancel") && File.Exists(path)) { logged = File.ReadAllText(path); } log(x); };

			buy(window, 1, "AdlutButton", null);

			Assert.True(waitSent("sale/cancel"));
			Assert.Equal("T-0001", logged);
			// The adult button is sent as ageKind 2 in sale/begin.
			Assert.Equal("{\"os\":1,\"saleId\":1,\"eventId\":0,\"ageKind\":2}", sent("sale/begin")[0]);
			Assert.Equal("{\"transactionId\":\"T-0001\"}", sent("sale/cancel")[0]);
			// The window becomes interactable again once the cancelled sale has been handled, so
			// its state after the flow can be checked.
			Assert.True(EngineHost.RunUntil(() => window.GetComponent<CanvasGroup>().interactable, 300));
			Assert.Empty(sent("sale/commit"));
			Assert.False(FileIO.IsExistFile("tlog.dat"));
			Assert.False(completed);
			Assert.Equal(100, GameParameter.GetInstance().UserInfo.Gem);
			Assert.Empty(m_errors);
		}

		[Fact]
		public void WhenTheStoreAnswersPaid_TheSaleIsCommittedWithTheReceiptLogsReceipt_ThenTrackedAndTheLogCleared()
		{
			InAppPurchaseInternal.AnswerPaid = true;
			MenuPurchaseShopWindow window = openGemShop();
			bool completed = false;
			window.ProductList.BuyProduct_OnComplete.AddListener(() => completed = true);

			buy(window, 1, "AdlutButton", null);

			Assert.True(waitSent("sale/commit"));
			// The commit carries the transaction id from the receipt log together with the store
			// receipt, embedded as an escaped JSON string.
			Assert.StartsWith("{\"transactionId\":\"T-0001\",\"receipt\":\"{\\\"original_json\\\":", sent("sale/commit")[0]);
			// A successful purchase fires the completion event and reloads the sale info, giving
			// the second sale/info request.
			Assert.True(EngineHost.RunUntil(() => completed && sent("sale/info").Count == 2, 300));
			Assert.Equal(200, GameParameter.GetInstance().UserInfo.Gem);
			Assert.False(FileIO.IsExistFile("tlog.dat"));
			Assert.Equal(new[] { "Partytrack payment: gem_100 x1 200 JPY" }, m_tracking);
		}

		[Theory]
		[InlineData("Close", null, 0)]
		[InlineData("LowTeenButton", false, 0)]
		[InlineData("HighTeenButton", true, 1)]
		public void TheAgeCheckStopsAPurchaseUnlessAnAgeIsGiven_AndMinorsNeedAGuardian(string age_button, bool? parent_agree, int begins)
		{
			MenuPurchaseShopWindow window = openGemShop();
			buy(window, 1, age_button, parent_agree);

			// When a sale begins, the store answers not paid, so one sale/cancel per begin serves
			// as the count of purchases that went ahead.
			Assert.Equal(begins, count("sale/cancel", begins));
			Assert.Equal(begins, sent("sale/begin").Count);
			// an age given is kept for the month
			Assert.Equal(age_button != "Close", SaveData.GetInstance().AgeVerifyMonth != 0);
		}

		[Theory]
		[InlineData(2, 1)]
		[InlineData(3, 0)]
		public void AMonthlyCardCannotBeBoughtMoreThanTheRepurchaseCount(int monthly, int begins)
		{
			// The master allows 2 repurchases: a count of 2 still begins a sale, while 3 is
			// refused with a toast that shows the limit.
			GameParameter.GetInstance().UserInfo.Monthly = monthly;
			MenuPurchaseShopWindow window = openGemShop();
			RectTransform products = get<RectTransform>(window.ProductList, "m_normal_products");
			products.GetChild(0).GetComponent<Button>().onClick.Invoke();
			// When refused, no confirm dialog appears, so the dialog steps are only taken when a
			// sale is expected.
			if (begins > 0)
			{
				find<MenuPurchaseConfirmDialog>().OKButtonOnClick();
				MenuPurchaseAgeVerificationDialog age = find<MenuPurchaseAgeVerificationDialog>();
				age.ButtonOnClick(age.GetComponentsInChildren<Button>().Single(x => x.name == "AdlutButton").gameObject);
				Assert.True(waitSent("sale/cancel"));
			}
			EngineHost.RunFrames(10);

			Assert.Equal(begins, sent("sale/begin").Count);
			Toast toast = UnityEngine.Object.FindObjectOfType<Toast>();
			Assert.Equal(begins == 0 ? LocalizeTable.GetText("PURCHASE_SHOP_CARD_RESALE_ERROR", 2) : null, toast != null ? toast.Message : null);
		}

		// ---- gacha ----

		[Fact]
		public void GachaDrawSendsDrawLots_RevealsEachItem_ThenReloadsTheChest()
		{
			MenuGacha gacha = MenuGacha.Instantiate(new MenuGacha.Arg().SetKind(MenuGacha.chestKind.Coin));
			Assert.True(EngineHost.RunUntil(() => gacha.Chest != null, 300));
			gacha.OnDetail();
			MenuGachaDetail detail = find<MenuGachaDetail>();
			// The detail screen lists the main items first and then the sub items.
			Assert.Equal(new[] { 20010001, 20020001, 20030001 }, detail.m_main_items.Concat(detail.m_sub_items).Select(x => x.IconId));

			gacha.OnDraw1();
			Assert.True(waitSent("chest/drawLots"));
			// A single coin draw sends chestKind 1 with chestNum and chestPay both 0.
			Assert.Equal("{\"chestKind\":1,\"chestNum\":0,\"chestPay\":0}", sent("chest/drawLots")[0]);
			MenuGachaDemo demo = find<MenuGachaDemo>();
			// The reveal starts once the "open" animation reports its end; each OnNext then moves
			// to the next drawn item.
			demo.OnAnimationEnd("open");
			Assert.Equal(0, demo.Index);
			demo.OnNext();
			Assert.Equal(1, demo.Index);
			// a new character: its screen opens, and the reveal waits for it to close
			demo.OnNext();
			MenuGachaUnlockCharaRoot unlock = demo.Unlock;
			Assert.NotNull(unlock);
			// The unlock screen's name image gets the unit name id with the current "@jp" suffix;
			// its sprite is set across frames, so the test waits for it.
			Assert.True(EngineHost.RunUntil(() => get<LocalizeImage>(unlock, "m_name").SpriteName == "Gacha_TXT_MASTER_UNIT_DATA_NAME_10000201@jp", 300));
			Assert.EndsWith(LocalizeTable.GetText("MASTER_UNIT_DATA_NAME_10000201") + " x1\n", get<Text>(demo, "m_result_text").text);
			demo.OnNext();
			Assert.Equal(2, demo.Index);
			unlock.OnCloseEnd();
			// This last step, taken after the unlock screen has closed, ends the demo: the chest
			// is reloaded and the shared gacha argument is cleared.
			demo.OnNext();

			Assert.True(waitSent("chest/info", 2));
			Assert.Null(MenuGachaGetArg.GetInstance());
			Assert.Empty(m_errors);
		}

		[Theory]
		[InlineData(MenuGacha.chestKind.Coin, true, 0)]
		[InlineData(MenuGacha.chestKind.Gem, false, 0)]
		public void AGachaDrawIsFreeOrPaid_AndAShortageStopsIt(MenuGacha.chestKind kind, bool ten, int draws)
		{
			MenuGacha gacha = MenuGacha.Instantiate(new MenuGacha.Arg().SetKind(kind));
			Assert.True(EngineHost.RunUntil(() => gacha.Chest != null, 300));
			if (ten)
			{
				gacha.OnDraw10();
			}
			else
			{
				gacha.OnDraw1();
			}

			Assert.Equal(draws, count("chest/drawLots", draws));
			// With the boot balances neither draw goes through, and the shortage is reported by a
			// dialog, not by a request.
			Assert.Equal(draws == 0, UnityEngine.Object.FindObjectOfType<MessageBox>() != null);
		}

		// ---- exchange ----

		[Fact]
		public void ExchangeAsksThenSendsBuyCoin_SpinsToTheRate_AndShowsTheGold()
		{
			MenuExchangeWindow window = MenuExchangeWindow.Instantiate(null);
			Assert.True(EngineHost.RunUntil(() => window.Exchange != null, 300));
			// Opening the window fetches the exchange state through buyCoin with apiId 0 and num
			// 0.
			Assert.Equal("{\"apiId\":0,\"num\":0}", sent("shared/buyCoin")[0]);

			window.OnExchange(1);
			find<MenuExchangeStartWindow>().OnYes();

			Assert.True(waitSent("shared/buyCoin", 2));
			Assert.Equal("{\"apiId\":1,\"num\":1}", sent("shared/buyCoin")[1]);
			// The result only appears after the rate spin finishes, so the frame limit here is ten
			// times the usual one.
			Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<MenuExchangeResultWindow>() != null, 3000));
			MenuExchangeResultWindow result = UnityEngine.Object.FindObjectOfType<MenuExchangeResultWindow>();
			// The 1500 gold from the reply is shown with a thousands separator and added to the
			// 1000 held: 2500.
			Assert.Equal("1,500", get<Text>(result, "m_coin_num").text);
			Assert.Equal(2500, GameParameter.GetInstance().UserInfo.Money);
			Assert.Empty(m_errors);
		}

		[Theory]
		[InlineData(10, 1, 100, "EXCHANGE_LIMIT_NOTICE", false)]
		[InlineData(1, 9, 89, null, false)]
		[InlineData(1, 9, 90, null, true)]
		public void AnExchangeNeedsTurnsLeftAndEnoughGems(int buy_num, int use_num, int gem, string toast, bool starts)
		{
			MenuExchangeWindow window = MenuExchangeWindow.Instantiate(null);
			Assert.True(EngineHost.RunUntil(() => window.Exchange != null, 300));
			// buyNum is the number of exchanges already used; with 10 used and 1 more asked for,
			// the limit toast appears. With 1 used and 9 asked for, 89 gems is short and shows a
			// dialog, while 90 gems opens the start window.
			window.Exchange.buyNum = buy_num;
			GameParameter.GetInstance().UserInfo.BuyGem = gem;

			window.OnExchange(use_num);
			EngineHost.RunFrames(5);

			Assert.Equal(starts, UnityEngine.Object.FindObjectOfType<MenuExchangeStartWindow>() != null);
			Toast shown = UnityEngine.Object.FindObjectOfType<Toast>();
			Assert.Equal(toast != null ? LocalizeTable.GetText(toast) : null, shown != null ? shown.Message : null);
			Assert.Equal(toast == null && !starts, UnityEngine.Object.FindObjectOfType<MessageBox>() != null);
		}

		// ---- mail ----

		private MailBox openMail()
		{
			MailBox box = MailBox.Instantiate();
			Assert.True(EngineHost.RunUntil(() => box.Buttons.Count > 0, 300));
			return box;
		}

		[Fact]
		public void MailOpensAndIsRead_Protected_ThenAnOpenedBonusMailsAttachmentsAreReceivedAndDeleted()
		{
			MailBox box = openMail();
			// The mail list shows mail 2 before mail 1.
			Assert.Equal(new long[] { 2, 1 }, box.Buttons.Select(x => x.MailData.id).ToArray());

			box.Buttons[1].OnMailOpen();
			MailWindow window = find<MailWindow>();
			Assert.True(waitSent("mailbox/read"));
			Assert.Equal("{\"ids\":[1]}", sent("mailbox/read")[0]);
			// Opening an unread mail sends mailbox/read, and the mail's flag changes only after
			// the reply.
			Assert.True(EngineHost.RunUntil(() => box.Mails.First(x => x.id == 1).read == (int)MAIL_READ_FLAG.READ, 300));
			window.OnProtect(true);
			Assert.True(waitSent("mailbox/protectionOn"));
			// the read rebuilt the list: the new row shows the lock
			Assert.True(EngineHost.RunUntil(() => get<GameObject>(box.Buttons.First(x => x.MailData.id == 1), "m_lock_icon").activeSelf, 300));
			window.OnClose();
			// Both the window's close handler and the base window's close end are needed to remove
			// it before the next mail is opened.
			window.GetComponent<BaseWindow>().OnCloseEnd();

			box.OnTab((int)TAB_FLAG.BONUS);
			box.Buttons.First(x => x.MailData.id == 3).OnMailOpen();
			Assert.True(waitSent("mailbox/read", 2));
			// Two frames let the bonus mail window finish applying the read reply before its
			// receive button is pressed.
			EngineHost.RunFrames(2);
			find<MailWindow>().OnReceive();
			Assert.True(waitSent("mailbox/receipt"));
			Assert.Equal("{\"ids\":[3]}", sent("mailbox/receipt")[0]);
			MailItemWindow items = find<MailItemWindow>();
			Assert.Equal(new[] { "Money0", "Gem0", "Item0_0" }, get<GameObject>(items, "m_attached_panel").GetComponentsInChildren<MailItem>().Select(x => x.name).ToArray());
			// The money attachment brings the balance from 1000 to 1100.
			Assert.Equal(1100, GameParameter.GetInstance().UserInfo.Money);
			items.OnOk();

			Assert.True(waitSent("mailbox/del"));
			Assert.Equal("{\"ids\":[3]}", sent("mailbox/del")[0]);
			// After OK, the received mail is deleted, and the list rebuilt from the reply holds
			// only mail 4.
			Assert.True(EngineHost.RunUntil(() => box.Buttons.Count == 1 && box.Buttons[0].MailData.id == 4, 300));
			Assert.Empty(m_errors);
		}

		[Theory]
		[InlineData(1, 1)]
		[InlineData(2, 0)]
		public void AProtectedMailIsNotDeleted(long id, int deletes)
		{
			MailBox box = openMail();
			// Mail 1 can be deleted; mail 2 is protected, so no request is sent and a toast
			// explains why.
			box.MailDelete(id);

			Assert.Equal(deletes, count("mailbox/del", deletes));
			// With no delete expected the frame limit is 0, so the mail is only checked in its
			// current state.
			EngineHost.RunUntil(() => !box.Mails.Any(x => x.id == id), deletes > 0 ? 300 : 0);
			Assert.Equal(deletes == 0, box.Mails.Any(x => x.id == id));
			Toast toast = UnityEngine.Object.FindObjectOfType<Toast>();
			Assert.Equal(deletes == 0 ? LocalizeTable.GetText("MAIL_PROTECTED_NOT_DELETE") : null, toast != null ? toast.Message : null);
		}

		// ---- missions ----

		[Fact]
		public void MissionsShowProgress_AClearedOneIsClaimedWithReward_TheOtherIsNot()
		{
			MenuMissionManager missions = MenuMissionManager.Instantiate();
			Assert.True(EngineHost.RunUntil(() => missions.Entries.Count == 2, 300));
			// Items are cleared so that the item count after the claim equals the reward amount of
			// 2 from the master.
			GameParameter.GetInstance().UserInfo.Items.Clear();
			// every row is built, the gold reward's too; only the cleared one can be claimed
			Assert.Equal(new[] { true, false }, get<Transform>(missions, "m_list").Cast<Transform>().Select(x => x.GetComponent<Button>().interactable));

			missions.OnClaim(102);
			// Claiming mission 102, which is not cleared, sends nothing.
			Assert.Equal(0, count("reward/clear", 0));

			missions.OnClaim(101);
			Assert.True(waitSent("reward/clear"));
			Assert.Equal("{\"id\":101}", sent("reward/clear")[0]);
			MenuMissionResultRewardWindow result = find<MenuMissionResultRewardWindow>();
			// Mission 101 gives team exp and an item, and the result window builds one row for
			// each.
			Assert.Equal(2, get<GameObject>(result, "m_reward_container").transform.childCount);
			Assert.Equal(2, GameParameter.GetInstance().UserInfo.Items[20020001].Num);
			// Once the claim is done, the mission list is fetched again, giving the second
			// reward/mission request.
			Assert.True(waitSent("reward/mission", 2));
			Assert.Empty(m_errors);
		}

		[Fact]
		public void AfterTheQuestTutorial_TheRewardWindowsOkClosesIt()
		{
			// Setting the v108 tutorial flag is what makes OK close the reward window in this
			// test.
			GameParameter.GetInstance().UserInfo.Tutorial = new ApiArrowUserInfoReceive.JSONDataTutorial { v108 = 1 };
			MenuMissionManager missions = MenuMissionManager.Instantiate();
			Assert.True(EngineHost.RunUntil(() => missions.Entries.Count == 2, 300));
			missions.OnClaim(101);
			MenuMissionResultRewardWindow result = find<MenuMissionResultRewardWindow>();

			result.OnOk();
			EngineHost.RunFrames(2);
			// Unity's bool conversion of an object is false once it has been destroyed, so this
			// checks that the window is gone.
			Assert.False(result);
			Assert.Empty(m_errors);
		}
	}
}
