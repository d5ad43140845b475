using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Arrow.Host;
using Boomlagoon.JSON;
using Dalmeria.Arrow.Menu.ResourceDownload;
using Dalmeria.Arrow.Menu.Title;
using Dalmeria.Arrow.Utility.Account;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Lib.JSON;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using GameServer;
using UnityEngine;
using Xunit;

namespace Arrow.Tests
{
	/// <summary>
	/// The way from Title to Home as the program joins it: the host's Title scene, the login, the resource
	/// download and the master data, against the game server stand-in's own data (a copy, so a test may
	/// change a reply). Then the rules they rest on.
	/// </summary>
	public class TitleTests : IDisposable
	{
		/// <summary>
		/// One server per test object, so tests never share a port or a log.
		/// </summary>
		private readonly GameServerStandIn m_server = new GameServerStandIn();
		/// <summary>
		/// Server log lines, added under a lock by the Log callback that StartServer sets, so every
		/// reader locks it too.
		/// </summary>
		private readonly List<string> m_log = new List<string>();
		/// <summary>
		/// Engine log lines that contain "Exception"; most tests end by asserting that this list is
		/// empty.
		/// </summary>
		private readonly List<string> m_errors = new List<string>();
		/// <summary>
		/// Engine log lines that start with "Partytrack"; start() does not clear this list, so its
		/// count builds up over a test's restarts.
		/// </summary>
		private readonly List<string> m_tracking = new List<string>();
		/// <summary>
		/// A new folder per test, so writeReply can change a reply without touching the default
		/// data or another test.
		/// </summary>
		private readonly string m_server_data = Path.Combine(Path.GetTempPath(), "arrow-title-server-" + Guid.NewGuid().ToString("N"));

		public TitleTests()
		{
			foreach (string file in Directory.GetFiles(GameServerStandIn.DefaultDataDir, "*.json", SearchOption.AllDirectories))
			{
				string copy = Path.Combine(m_server_data, Path.GetRelativePath(GameServerStandIn.DefaultDataDir, file));
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
			// The server is started before the device is reset; start() sets EngineHost.ServerUrl
			// again after its own reset.
			TestWorld.StartServer(m_server, m_server_data, m_log);
			TestWorld.NewDevice("title");
			// A line holding "Exception" counts as an error even when it starts with "Partytrack";
			// unlike m_log, these lists are filled without a lock.
			EngineHost.LogHandler = x => { if (x.Contains("Exception")) { m_errors.Add(x); } else if (x.StartsWith("Partytrack")) { m_tracking.Add(x); } };
		}

		public void Dispose()
		{
			// Stop clears the server URL, the log handler and the save data read so far; the reset
			// that follows clears the engine.
			TestWorld.Stop(m_server);
			EngineHost.Reset();
		}

		/// <summary>The program starts (again) on the same device and shows the title.</summary>
		private void start()
		{
			// The device folder is not changed here, so a later start reads what an earlier run
			// saved, as the second half of the first test expects.
			EngineHost.Reset();
			TestWorld.ForgetSaveData();
			// Cleared so that commands() and m_log indexes count only the requests made after this
			// start.
			m_log.Clear();
			EngineHost.ServerUrl = m_server.Url;
			Scenes.Register();
			// Scenes the flow can end in: any that the host's registration lacks gets an empty
			// builder, so loading it succeeds and ActiveScene can be checked; a scene that is
			// already registered is left as it is.
			foreach (string scene in new[] { "Home", "Battle", "BattleFirstTutorial" })
			{
				if (!Scenes.Has(scene))
				{
					EngineHost.RegisterScene(scene, () => { });
				}
			}
			UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
			// Two frames let the Title scene build its touch screen before the tests look for it.
			EngineHost.RunFrames(2);
		}

		/// <summary>A tap on the touch screen once its open animation has ended.</summary>
		private static void touch()
		{
			MenuTitleTouchScreen screen = UnityEngine.Object.FindObjectOfType<MenuTitleTouchScreen>();
			// The touch is only given after OnOpenEnd, as it is on a device once the open
			// animation ends.
			screen.OnOpenEnd();
			screen.OnTouchScreen();
			EngineHost.RunFrames(2);
		}

		/// <summary>The terms of use: open, the given button, and (OK) the close animation's end.</summary>
		private static void terms(bool ok)
		{
			MenuTitleAcceptableUsePolicy policy = UnityEngine.Object.FindObjectOfType<MenuTitleAcceptableUsePolicy>();
			policy.OnOpenEnd();
			if (ok)
			{
				// On OK the flow goes on only after OnCloseEnd, the end of the close animation; on
				// NG no close end is played.
				policy.OnOk();
				policy.OnCloseEnd();
			}
			else
			{
				policy.OnNg();
			}
		}

		/// <summary>Runs the download to its end and ends the progress bar's close animation.</summary>
		private static void finishDownload()
		{
			// Stays true once the bar's Open flag has been seen set, so the wait ends only when
			// the bar has opened and then begun to close.
			bool opened = false;
			Assert.True(EngineHost.RunUntil(() =>
			{
				MenuResourceDownloadProgressBar bar = UnityEngine.Object.FindObjectOfType<MenuResourceDownloadProgressBar>();
				Animator animator = bar != null ? bar.GetComponentInChildren<Animator>() : null;
				// Returns false until the bar and its animator exist.
				if (animator == null)
				{
					return false;
				}
				opened = opened || animator.GetBool("Open");
				// Example: Open read as false, false, true, true, false gives false, false, false,
				// false, true, so the wait ends on the fifth check.
				return opened && !animator.GetBool("Open");
			}, 1500), "the download did not end");
			// The download goes on only after the close animation's end, so that end is played
			// here.
			UnityEngine.Object.FindObjectOfType<MenuResourceDownloadProgressBar>().OnCloseEnd();
		}

		private string[] commands()
		{
			lock (m_log)
			{
				// The request name is the second word of a log line, so "[server] parameter/get
				// {...}" gives "parameter/get"; the lock matches the one the server's Log callback
				// takes.
				return m_log.Select(x => x.Split(' ')[1]).ToArray();
			}
		}

		private void writeReply(string command, string json)
		{
			// Command "user/info" is written to user/info.json in the test's folder; the folder
			// must already exist, which is why the battle test creates battle first.
			File.WriteAllText(Path.Combine(m_server_data, command + ".json"), json);
		}

		private static string tutorial(int v100, int v103)
		{
			// Reads the default data, not the test's copy, so earlier writeReply calls do not
			// affect it.
			JSONObject info = JSONObject.Parse(File.ReadAllText(Path.Combine(GameServerStandIn.DefaultDataDir, "user", "info.json")));
			JSONObject progress = info.GetObject("param").GetObject("tutorial");
			progress["v100"] = new JSONValue(v100);
			progress["v103"] = new JSONValue(v103);
			// Returns the whole user/info reply as text, with only param.tutorial.v100 and v103
			// changed, ready for writeReply.
			return info.ToString();
		}

		// ---- jobs ----

		[Fact]
		public void ATouchMakesANewUserAfterTheTermsLogsInReadsTheUserThenDownloads()
		{
			start();
			// A new device has no saved user, so the title shows an empty id.
			Assert.Equal(string.Empty, UnityEngine.Object.FindObjectOfType<MenuTitleTouchScreen>().UserId);
			touch();
			terms(true);
			// The download manager appears only after the login path has finished, so its presence
			// marks the end of the login.
			Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<MenuResourceDownloadManager>() != null, 300));

			Assert.Equal(new[] { "user/create", "login/check", "user/info" }, commands().Take(3));
			// m_log[1] is the login/check line; its body carries the key field.
			Assert.Contains("\"key\":\"key-1001\"", m_log[1]);
			Assert.Equal(1001L, GameParameter.GetInstance().AccountInfo.UserId);
			Assert.Equal(1, GameParameter.GetInstance().AccountInfo.WorldId);
			Assert.Equal("http://arrow-api.invalid/api/", HTTPManager.ApiUrl);
			Assert.Equal(60, GameParameter.GetInstance().UserLevelCap);
			GameParameter.UserInfoType user = GameParameter.GetInstance().UserInfo;
			Assert.Equal("Player1001", user.Nickname);
			Assert.Equal(new[] { 10000001, 10000002 }, user.Units.Keys.ToArray());
			Assert.Equal(5, user.Items[20020001].Num);
			// The title's touch screen is gone once the download has begun.
			Assert.Null(UnityEngine.Object.FindObjectOfType<MenuTitleTouchScreen>());
			Assert.Empty(m_errors);

			// the next start knows the user: its id on the title, no terms, no user/create
			start();
			Assert.Equal("1001", UnityEngine.Object.FindObjectOfType<MenuTitleTouchScreen>().UserId);
			touch();
			// Waits for two requests because the log was cleared by start().
			Assert.True(EngineHost.RunUntil(() => m_log.Count >= 2, 300));
			Assert.Equal(new[] { "login/check", "user/info" }, commands().Take(2));
		}

		[Fact]
		public void MasterDataFromParameterGetIsCachedInCpDatAndReadOnTheNextStart()
		{
			start();
			// The label is read before the touch so the test can show it changes after the
			// download.
			UnityEngine.UI.Text version = UnityEngine.Object.FindObjectOfType<MenuTitleRomVersion>().GetComponent<UnityEngine.UI.Text>();
			string before = version.text;
			touch();
			terms(true);
			finishDownload();
			// the version label shows the new master data version
			Assert.NotEqual(before, version.text);
			Assert.Equal(MenuTitleRomVersion.GetRomVersion(), version.text);
			GameConstParameter master = GameConstParameter.GetInstance();
			Assert.Contains("parameter/get", commands());
			Assert.True(master.IsValid);
			Assert.Equal(1, master.MaxVersion);
			Assert.Equal(new[] { 10000101, 10000201, 10000301 }, master.UnitData.Keys.OrderBy(x => x).ToArray());
			Assert.Equal("Iron Sword", master.ItemData[20010001].Name);
			Assert.Equal(360, master.GameInfo.StaminaRecoverySecond);
			// parameter/get's tables are written to the cp.dat cache.
			Assert.True(FileIO.IsExistFile(GameConstParameter.CACHE_FILE_NAME));
			// the screens see the user's level and stamina cap from the master data
			Assert.Equal(2, GameParameter.GetInstance().UserInfo.TeamLevel);
			Assert.Equal(62, GameParameter.GetInstance().UserInfo.StaminaMax);

			// After a restart the master data is valid straight away with 3 units, read from the
			// cache before any request is made.
			start();
			master = GameConstParameter.GetInstance();
			Assert.True(master.IsValid);
			Assert.Equal(3, master.UnitData.Count);
			touch();
			finishDownload();
			Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveScene == "Home", 300));
			Assert.Contains("parameter/version", commands());
			// With the cache current, only the version is asked for.
			Assert.DoesNotContain("parameter/get", commands());
			Assert.Empty(m_errors);
		}

		[Fact]
		public void RejectedTermsKeepTheTitle_ServerChangeOpensTheList_RestoreTakesTheAccountOverByPasscode()
		{
			start();
			touch();
			terms(false);
			EngineHost.RunFrames(5);
			MessageBox box = UnityEngine.Object.FindObjectOfType<MessageBox>();
			Assert.Equal(LocalizeTable.GetText("TITLE_ACCEPTABLE_USE_POLICY_REJECT_MESSAGE"), box.Message);
			// A rejected terms screen sends no request at all.
			Assert.Empty(m_log);

			start();
			MenuTitleTouchScreen screen = UnityEngine.Object.FindObjectOfType<MenuTitleTouchScreen>();
			screen.OnOpenEnd();
			screen.OnRestore();
			MenuTitleTakeOverPlanSelect plan = UnityEngine.Object.FindObjectOfType<MenuTitleTakeOverPlanSelect>();
			plan.OnCodeInput();
			// The code input window opens only after the plan window's close end.
			plan.GetComponent<BaseWindow>().OnCloseEnd();
			EngineHost.RunFrames(2);
			MenuTitleTakeOver input = UnityEngine.Object.FindObjectOfType<MenuTitleTakeOver>();
			input.GetComponentsInChildren<UnityEngine.UI.InputField>()[0].text = "TAKEOVER42";
			input.OnOk();
			input.GetComponent<BaseWindow>().OnCloseEnd();
			Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<MenuResourceDownloadManager>() != null, 300));

			Assert.Equal(new[] { "login/transfer", "login/check", "user/info" }, commands().Take(3));
			// m_log[0] is the login/transfer line, which carries the typed passcode.
			Assert.Contains("\"passcode\":\"TAKEOVER42\"", m_log[0]);
			// The account taken over is saved as the device's user.
			Assert.Equal(1001L, SaveData.GetInstance().UserId);
			Assert.Empty(m_errors);

			start();
			screen = UnityEngine.Object.FindObjectOfType<MenuTitleTouchScreen>();
			screen.OnOpenEnd();
			screen.OnServerChange();
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<MenuUserInfoOptionServerWindow>());
		}

		[Fact]
		public void TheLoginGivesTheWorld_AServerPickedInTheOptionsIsTheTitles_WhereATouchLogsInAgain()
		{
			start();
			touch();
			terms(true);
			finishDownload();
			Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveScene == "Home", 300));
			MenuUserInfoOptionWindow.Instantiate().OnServerSwitchButton();
			MenuUserInfoOptionServerWindow list = UnityEngine.Object.FindObjectOfType<MenuUserInfoOptionServerWindow>();
			list.OnOpenEnd();
			// The server rows arrive after the list opens, so the test waits for the row with id
			// 2.
			Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectsOfType<MenuUserInfoOptionServerRow>().Any(x => x.Id == 2), 300));
			UnityEngine.Object.FindObjectsOfType<MenuUserInfoOptionServerRow>().First(x => x.Id == 2).OnPointerClick(null);
			UnityEngine.Object.FindObjectOfType<MenuUserInfoOptionServerConfirmWindow>().OnOk();
			// Confirming the switch sends the program back to Title, where the touch screen must
			// exist again.
			Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveScene == "Title" && UnityEngine.Object.FindObjectOfType<MenuTitleTouchScreen>() != null, 300));
			Assert.Equal(LocalizeTable.GetText("TITLE_SERVER_NAME", 2), UnityEngine.Object.FindObjectOfType<MenuTitleTouchScreen>().ServerName);

			// the download's music ends its fade-out before the touch stops it again
			EngineHost.RunFrames(100);
			// Cleared so the two requests counted next are the new login's.
			m_log.Clear();
			touch();
			Assert.True(EngineHost.RunUntil(() => m_log.Count >= 2, 300));
			Assert.Equal(new[] { "login/check", "user/info" }, commands().Take(2));
			// The login on the picked server gives world 2, where the first login gave 1.
			Assert.Equal(2, GameParameter.GetInstance().AccountInfo.WorldId);
			Assert.Empty(m_errors);
		}

		[Theory]
		[InlineData(1, 1, "Home", null)]
		[InlineData(0, 0, "BattleFirstTutorial", null)]
		[InlineData(1, 0, "Battle", "battle/start")]
		public void TheDownloadEndsInTheSceneTheTutorialProgressCallsFor(int v100, int v103, string scene, string request)
		{
			// v100 and v103 in user/info pick the scene: 1,1 gives Home, 0,0 gives
			// BattleFirstTutorial, 1,0 gives Battle by way of battle/start.
			writeReply("user/info", tutorial(v100, v103));
			Directory.CreateDirectory(Path.Combine(m_server_data, "battle"));
			// The battle/start reply is empty lists with a transaction id, and only the Battle
			// case uses it.
			writeReply("battle/start", "{\"param\":{\"battleUnits\":[],\"waves\":[],\"wavesPvp\":[],\"grandArenaBattleUnits\":[],\"grandArenaWavesPvp\":[],\"bonusItems\":[],\"transactionId\":\"1\"}}");
			start();
			touch();
			terms(true);
			finishDownload();
			if (v100 == 0)
			{
				// before the first battle the download's own touch screen waits for a tap
				EngineHost.RunFrames(2);
				MenuResourceDownloadTouchScreen screen = UnityEngine.Object.FindObjectOfType<MenuResourceDownloadTouchScreen>();
				screen.OnOpenEnd();
				screen.OnTouchScreen();
			}
			Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveScene == scene, 300), "not in " + scene);
			if (request != null)
			{
				Assert.Contains(request, commands());
				// Only the Battle case checks the quest id, which is set by the battle/start path.
				Assert.Equal(100101L, GameParameter.GetInstance().QuestInfo.QuestId);
			}
		}

		[Fact]
		public void AFirstBootStartsInstallTrackingAtItsLogin_APurchaseLeftInTheReceiptLogIsResentThere()
		{
			start();
			// On a first boot, tracking does not start before the login.
			Assert.Empty(m_tracking);
			FileIO.WriteFileString("tlog.dat", "T-9");
			FileIO.WriteFileString("plog.dat", "receipt");
			touch();
			terms(true);
			// The resend counts as done once tlog.dat is deleted.
			Assert.True(EngineHost.RunUntil(() => !FileIO.IsExistFile("tlog.dat"), 300), "the receipt log was not cleared");
			// sale/commit comes third, right after the login.
			Assert.Equal(new[] { "user/create", "login/check", "sale/commit" }, commands().Take(3));
			Assert.EndsWith("{\"transactionId\":\"T-9\",\"receipt\":\"receipt\"}", m_log[2]);
			// Exactly one tracking line, reporting a start at the login.
			Assert.Equal(new[] { "Partytrack start: 0" }, m_tracking);

			// the next start: tracking starts with the program, not again at the login; nothing is left to resend
			start();
			touch();
			Assert.True(EngineHost.RunUntil(() => commands().Contains("user/info"), 300));
			Assert.Equal(new[] { "login/check", "user/info" }, commands().Take(2));
			// Two lines in all: the first boot's line, which start() does not clear, and one from
			// the program's start; a second start at the login would make three.
			Assert.Equal(2, m_tracking.Count);
		}

		[Fact]
		public void TheTouchScreensDebugLoginLogsInAsTheIdTyped()
		{
			// a debug server answers the account asked for
			writeReply("login/check", File.ReadAllText(Path.Combine(GameServerStandIn.DefaultDataDir, "login", "check.json")).Replace("1001", "5678"));
			start();
			MenuTitleTouchScreen screen = UnityEngine.Object.FindObjectOfType<MenuTitleTouchScreen>();
			screen.OnOpenEnd();
			// a debug build's button (the call itself is compiled out here)
			typeof(MenuTitleTouchScreen).GetMethod("OnDirectLogin").Invoke(screen, null);
			DebugLoginWindow window = UnityEngine.Object.FindObjectOfType<DebugLoginWindow>();
			// One frame after the window is made, before its open end is played.
			EngineHost.RunFrame();
			window.OnOpenEnd();
			window.transform.Find("m_input_field").GetComponent<UnityEngine.UI.InputField>().text = "5678";
			// OnChange takes the text typed into the field.
			window.OnChange();
			window.OnOk();
			window.OnCloseEnd();
			EngineHost.RunFrame();
			// the requests' header asks for the id typed
			Assert.Equal(5678L, GameParameter.GetInstance().AccountInfo.UserId);

			Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<MenuResourceDownloadManager>() != null, 300));
			Assert.Equal(new[] { "login/check", "user/info" }, commands().Take(2));
			// The id typed is also saved as the device's user after the login.
			Assert.Equal(5678L, SaveData.GetInstance().UserId);
			Assert.Empty(m_errors);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void TheBackKeyOnTheTitleOpensTheQuitDialog_OnlyYesQuits(bool yes)
		{
			start();
			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.RunFrames(2);
			MessageBox box = UnityEngine.Object.FindObjectOfType<MessageBox>();
			Assert.Equal(LocalizeTable.GetText("SELECT_MESSAGE_APPLICATION_QUIT"), box.Message);

			box.OnOpenEnd();
			if (yes) { box.OnYes(); } else { box.OnNo(); }
			box.OnCloseEnd();
			EngineHost.RunFrame();
			// The theory runs both answers: yes sets QuitRequested, and no leaves it false.
			Assert.Equal(yes, EngineHost.QuitRequested);
		}

		// ---- rules ----

		/// <summary>An update merges into cp.dat table by table: what it lacks stays cached.</summary>
		[Fact]
		public void MasterDataUpdateMergesIntoTheCacheAndTheCacheReadsBack()
		{
			start();
			// The cache holds unit_data at version 1 with unit 1, plus a shop_normal table that
			// the update will not carry.
			FileIO.WriteFileString(GameConstParameter.CACHE_FILE_NAME,
				"{\"version\":[{\"name\":\"unit_data\",\"version\":1}],\"parameter\":{\"unit_data\":{\"1\":{\"id\":\"1\",\"name\":\"A\",\"unitSubType\":[],\"base\":[]}}," +
				"\"shop_normal\":{\"5\":{\"id\":\"5\",\"itemId\":7}}}}");
			GameConstParameter master = GameConstParameter.GetInstance();
			master.UpdateMasterData(new JSONBufferedObject(
				"{\"version\":[{\"name\":\"unit_data\",\"version\":2}],\"parameter\":{\"unit_data\":{\"2\":{\"id\":\"2\",\"name\":\"B\",\"unitSubType\":[],\"base\":[]}}}}"));
			// The update runs over frames, so the test waits until it is valid and no longer
			// updating.
			Assert.True(EngineHost.RunUntil(() => master.IsValid && !master.IsUpdating, 300));
			Assert.Equal(2, master.MaxVersion);
			// A table the update carries is replaced whole: unit 1 is gone and only unit 2 is
			// left.
			Assert.Equal(new[] { 2 }, master.UnitData.Keys.ToArray());

			start();
			master = GameConstParameter.GetInstance();
			Assert.Equal(2, master.MaxVersion);
			Assert.Equal("B", master.UnitData[2].Name);
			// shop_normal, which the update lacked, is still read back from the cache after the
			// restart.
			Assert.Equal(7, master.ShopNormal[5].ItemId);
		}

		/// <summary>Only tables newer than the cached version are asked for; none: no parameter/get.</summary>
		[Theory]
		[InlineData(-1, "unit_data,item_data")]
		[InlineData(1, "unit_data")]
		[InlineData(2, null)]
		public void ParameterGetAsksOnlyForTablesNewerThanTheCache(int cached, string targets)
		{
			// -1 leaves no cache file at all.
			if (cached >= 0)
			{
				FileIO.WriteFileString(GameConstParameter.CACHE_FILE_NAME, "{\"version\":[{\"name\":\"item_data\",\"version\":" + cached + "}]}");
			}
			// The server offers unit_data at version 2 and item_data at version 1.
			writeReply("parameter/version", "{\"param\":{\"version\":[{\"name\":\"unit_data\",\"version\":2},{\"name\":\"item_data\",\"version\":1}]}}");
			start();
			touch();
			terms(true);
			finishDownload();
			string sent = m_log.FirstOrDefault(x => x.StartsWith("[server] parameter/get "));
			// The cases fit a comparison against the cache's highest version, not table by table:
			// with item_data cached at 2, unit_data at 2 is not asked for, although the cache
			// lacks it.
			if (targets == null)
			{
				Assert.Null(sent);
			}
			else
			{
				// Example: targets "unit_data,item_data" must end the request as
				// {"targets":["unit_data","item_data"]}.
				Assert.EndsWith("{\"targets\":[\"" + targets.Replace(",", "\",\"") + "\"]}", sent);
			}
		}

		/// <summary>Common data: what it carries replaces the user's values; a part it lacks leaves them.</summary>
		[Fact]
		public void CommonDataUpdatesTheUserAndLeavesWhatItLacks()
		{
			start();
			GameParameter game_parameter = GameParameter.GetInstance();
			// Values set before the update, to see which of them the common data keeps.
			game_parameter.UserInfo.Stamina = 30;
			game_parameter.UserInfo.SpecialShopKind = 4;
			// stamina and specialShop are empty objects, so they carry no values for those fields.
			ApiArrowCommonReceive.JSONData common = ApiArrowCommonReceive.JSONData.Parse(JSONObject.Parse(
				"{\"stamina\":{},\"staminaCave\":{},\"skip\":0,\"money\":10,\"moneyArena\":0,\"moneyGuild\":0,\"moneyCrusade\":0,\"moneyGroundArena\":0," +
				"\"buyGem\":2,\"freeGem\":3,\"vipPoint\":100,\"tickets\":[],\"specialShop\":{},\"monthlySec\":0," +
				"\"badge\":{\"signIn\":0,\"sale\":0,\"events\":0,\"arena\":0,\"chest\":0,\"cave\":0,\"mailbox\":1,\"quest\":0,\"daily\":0,\"chat\":0}," +
				"\"menu\":{},\"banners\":[],\"employUnits\":[],\"upEvents\":[],\"monthly\":0,\"effectKind\":0,\"userExp\":0}"));
			game_parameter.UpdateInfo(null, common);
			// A null common part must change nothing.
			game_parameter.UpdateInfo(null, null);

			GameParameter.UserInfoType user = game_parameter.UserInfo;
			// Stamina 30 and shop kind 4 stay; money becomes 10, and gem becomes 5, which is
			// buyGem 2 plus freeGem 3.
			Assert.Equal(new[] { 30, 10, 5, 4 }, new[] { user.Stamina, user.Money, user.Gem, user.SpecialShopKind });
			// The mailbox badge is 1 and the quest badge is 0 in the data.
			Assert.True(user.GetBadge(GameParameter.UserInfoType.BadgeKind.Mailbox));
			Assert.False(user.GetBadge(GameParameter.UserInfoType.BadgeKind.Quest));
		}

		/// <summary>Game info written for the cache reads back the same (enchantRequiredPoint is its own list).</summary>
		[Fact]
		public void GameInfoReadsBackWhatItWrites()
		{
			GameConstParameter.GameInfoType info = new GameConstParameter.GameInfoType().FromJSONObject(JSONObject.Parse(
				"{\"enchantCostGem\":[10,20],\"enchantRequiredPoint\":[5,15,45],\"buyStaminaPrices\":[50]}"));
			// The info is written out with ToJSONObject and read back into a new object.
			GameConstParameter.GameInfoType back = new GameConstParameter.GameInfoType().FromJSONObject(info.ToJSONObject());
			Assert.Equal(new[] { 5, 15, 45 }, back.EnchantRequiredPoint);
			Assert.Equal(new[] { 10, 20 }, back.EnchantCostGem);
		}
	}
}
