/*
 * Tests for the request layer: HTTPConnection.Run queues a command, the local server answers from
 * ServerData, and each test checks what the game does with the reply. Checks include the filled
 * reply object, common user data, the server clock, retries, and which dialog or toast appears.
 * Dialogs are answered by calling MessageBox's own handlers, and the results are read from the
 * engine host: the active scene, opened URLs and whether a quit was requested. The constructor
 * boots the whole resident setup once per test, and Dispose stops it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalmeria.Arrow.Menu.EventInfo;
using Dalmeria.Arrow.Utility.Json;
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
	/// Server requests and their error handling as the program joins them: CheckResident makes
	/// ResidentManager, which adds HTTPManager and GameParameter; requests go through the engine's WWW to
	/// the game server stand-in, which answers from tests/Arrow.Tests/ServerData.
	/// </summary>
	public class ServerRequestTests : IDisposable
	{
		/// <summary>
		/// The server for this test instance, stopped in Dispose.
		/// </summary>
		private readonly GameServerStandIn m_server = new GameServerStandIn();
		/// <summary>
		/// Every command the server receives is logged here, so tests can count requests and
		/// retries.
		/// </summary>
		private readonly List<string> m_log = new List<string>();

		public ServerRequestTests()
		{
			TestWorld.NewDevice("net");
			// master data of version 3 is on the device
			FileIO.WriteFileString(GameConstParameter.CACHE_FILE_NAME, "{\"version\":[{\"name\":\"parameter\",\"version\":3}]}");
			TestWorld.StartServer(m_server, Path.Combine(AppContext.BaseDirectory, "ServerData"), m_log);
			// Empty Title and Home scenes give the error paths somewhere to load, and the tests
			// then read the active scene by name.
			EngineHost.RegisterScene("Title", () => { });
			EngineHost.RegisterScene("Home", () => { });
			TestWorld.Boot();
		}

		public void Dispose()
		{
			TestWorld.Stop(m_server);
		}

		private static MessageBox waitDialog()
		{
			// Waits for any message box, then returns whichever one is found.
			Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<MessageBox>() != null, 300), "no dialog");
			return UnityEngine.Object.FindObjectOfType<MessageBox>();
		}

		/// <summary>Presses a dialog button as the prefab's button and animation events would.</summary>
		private static void press(MessageBox box, string button)
		{
			// OnOpenEnd comes first, as the open animation's event would, before a button handler
			// runs.
			box.OnOpenEnd();
			// Looks up the public handler by name, for example "OnOk" or "OnYes".
			typeof(MessageBox).GetMethod(button).Invoke(box, null);
			if (box.AutoFadeoutStart)
			{
				// OnCloseEnd runs only when the box started its own fade-out, ending the close as
				// the animation would.
				box.OnCloseEnd();
			}
		}

		// ---- jobs ----

		[Fact]
		public void ReplyLandsInTheCallersObject_CommonDataAndServerClockAreApplied()
		{
			var receive = new ApiArrowUserIssueReceive.JSONData();
			var calls = new List<string>();
			HTTPConnection first = HTTPConnection.Run("user/issue", new ApiArrowUserIssueSend.JSONData(), receive);
			// The second request has no send or receive object and is queued behind the first.
			HTTPConnection second = HTTPConnection.Run("user/issue");
			bool second_waited = false;
			first.OnSuccess.AddListener(x => calls.Add("success"));
			first.OnError.AddListener(x => calls.Add("error"));
			// When the first request completes, it records whether the second was still waiting.
			first.OnComplete.AddListener(x => { calls.Add("complete"); second_waited = second.IsReady; });

			Assert.True(EngineHost.RunUntil(() => second.IsComplete, 300));
			// The reply is parsed into the caller's own receive object.
			Assert.Equal("TAKEOVER42", receive.passcode);
			// Success fires before complete, and error never fires.
			Assert.Equal(new[] { "success", "complete" }, calls);
			Assert.True(second_waited);
			Assert.True(second.IsSuccess);
			GameParameter.UserInfoType user = GameParameter.GetInstance().UserInfo;
			// The money, gems and stamina come from the common data in the reply.
			Assert.Equal(new[] { 1234, 15, 42 }, new[] { user.Money, user.Gem, user.Stamina });
			Assert.True(user.GetBadge(GameParameter.UserInfoType.BadgeKind.Quest));
			// The clock follows the server's time, within a minute of 1500000000.
			Assert.InRange(TimeHelper.GetNowUnixTime(), 1500000000L, 1500000060L);
			// Both queued requests reached the server.
			Assert.Equal(2, m_log.Count(x => x.StartsWith("[server] user/issue")));
		}

		[Fact]
		public void FailedRequestIsRetriedThreeTimes_ThenTheGameGoesBackToTitle()
		{
			HTTPConnection http = HTTPConnection.Run("test/broken");
			for (int i = 0; i < 4; i++)
			{
				MessageBox box = waitDialog();
				// The first three failures offer a retry, and the fourth sends the game to the
				// title.
				Assert.Equal(LocalizeTable.GetText(i < 3 ? "NETWORK_ERROR_NETWORK_ERROR_RETRY" : "NETWORK_ERROR_NETWORK_ERROR_GOTO_TITLE"), box.Message);
				press(box, "OnOk");
				EngineHost.RunFrame();
			}

			Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveScene == "Title", 300));
			Assert.True(http.IsError);
			// Four requests: the first try and three retries.
			Assert.Equal(4, m_log.Count(x => x.StartsWith("[server] test/broken ")));
		}

		[Fact]
		public void NetworkErrorClearedByTheInterruptHook_IsASuccessWithNoHeaderToRead()
		{
			var errors = new List<string>();
			EngineHost.LogHandler = x => { if (x.Contains("Exception")) { errors.Add(x); } };
			HTTPConnection http = HTTPConnection.Run("test/broken");
			// The interrupt hook marks the network error as a success. Completing without a header
			// to read must not throw.
			http.OnInterruptError.AddListener((x, error) => error.Success());

			Assert.True(EngineHost.RunUntil(() => http.IsComplete, 300));
			Assert.True(http.IsSuccess);
			Assert.Empty(errors);
		}

		// ---- rules: setError / verifyWorldId / verifyVersion ----

		[Theory]
		[InlineData("test/auth", null, "NETWORK_ERROR_900", null, "Title", false)]
		[InlineData("test/world", null, "NETWORK_ERROR_CHANGE_WORLD_ID", null, "Title", false)]
		[InlineData("test/world", "world", null, null, null, true)]
		[InlineData("test/oldmaster", null, "NETWORK_ERROR_OLD_MASTER_DATA", null, "Title", false)]
		[InlineData("test/oldmaster", "old", null, null, null, true)]
		[InlineData("test/newpatch", null, null, null, null, true)]
		[InlineData("test/shortage", null, "NETWORK_ERROR_902", null, null, false)]
		[InlineData("test/info", null, null, "NETWORK_ERROR_903", null, true)]
		[InlineData("test/message", null, "NETWORK_ERROR_903", null, "Home", true)]
		public void ReplyShowsTheDialogOrToastTheCodePicks_ThenGoesWhereItSays(string command, string ignore, string dialog, string toast, string scene, bool success)
		{
			// a logged-in device's world
			GameParameter.GetInstance().AccountInfo.WorldId = 1;
			// The world id is 1 before the call. Only test/world changes it, to 7, when its error
			// is not ignored.
			HTTPConnection http = HTTPConnection.Run(command);
			if (ignore == "old")
			{
				http.IgnoreErrorOfOldDataAndOldResource();
			}
			if (ignore == "world")
			{
				http.IgnoreErrorOfChangeWorldId();
			}
			if (dialog != null)
			{
				MessageBox box = waitDialog();
				// The key must have localized text, so the comparison below cannot pass on two
				// empty strings.
				Assert.NotEqual(string.Empty, LocalizeTable.GetText(dialog));
				Assert.Equal(LocalizeTable.GetText(dialog), box.Message);
				press(box, "OnOk");
			}

			Assert.True(EngineHost.RunUntil(() => http.IsComplete, 300));
			Assert.Equal(success, http.IsSuccess);
			if (toast != null)
			{
				Assert.Equal(LocalizeTable.GetText(toast), UnityEngine.Object.FindObjectOfType<Toast>().Message);
			}
			EngineHost.RunFrames(30);
			// A null scene means no scene change is expected.
			Assert.Equal(scene ?? "", EngineHost.ActiveScene ?? "");
			// The message that goes Home also asks Home to open the shop window.
			Assert.Equal(scene == "Home" ? "Shop" : null, GameParameter.GetInstance().OpenHomeWindow);
			Assert.Equal(command == "test/world" ? 7 : 1, GameParameter.GetInstance().AccountInfo.WorldId);
		}

		[Theory]
		[InlineData("test/oldapp", "NETWORK_ERROR_OLD_APPLICATION_VERSION", "OnOk", "appupdate.php?region=jp", true)]
		[InlineData("test/maintenance", "NETWORK_ERROR_500", "OnNo", null, false)]
		[InlineData("test/maintenance", "NETWORK_ERROR_500", "OnYes", null, true)]
		[InlineData("test/ban", "BAN_ACCOUNT_MESSAGE", "OnNo", "appupdate.php?region=jp&official=1", false)]
		[InlineData("test/ban", "BAN_ACCOUNT_MESSAGE", "OnYes", null, true)]
		public void GateDialogsSendThePlayerToTheStoreTheInfoPageOrOut(string command, string dialog, string button, string url, bool quit)
		{
			HTTPConnection.Run(command);
			MessageBox box = waitDialog();
			Assert.Equal(LocalizeTable.GetText(dialog), box.Message);
			press(box, button);
			// Only declining the maintenance dialog opens the event info page.
			Assert.Equal(command == "test/maintenance" && button == "OnNo", UnityEngine.Object.FindObjectOfType<EventInfoManager>() != null);
			EngineHost.RunFrames(5);

			// Updating the app opens the store link, and declining the ban opens the official
			// page. Other answers open nothing.
			Assert.Equal(url != null ? new[] { url } : new string[0], EngineHost.OpenedUrls.ToArray());
			// Quitting follows the expected flag for each button.
			Assert.Equal(quit, EngineHost.QuitRequested);
		}
	}
}
