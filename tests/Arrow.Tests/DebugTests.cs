/*
 * Exercises the debug boot scene and the debug tools against the engine host, with a new device
 * for each test instance. The constructor routes engine log lines into m_log and forgets the
 * cached save data, so the next access reads it again from files. Dispose points the data path at
 * a new temporary folder and loads the save data there. Tests load DebugOptionScene directly, look
 * up UI objects by name and press them. They then check scene changes, the server URL that
 * requests use, the debug login window's result, the receipt and transaction log across restarts,
 * and the small test components. The log lines collected in m_log let tests check server requests,
 * exceptions and tracking output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Dalmeria.Arrow.DebugOptionScene;
using Dalmeria.Arrow.Sdk;
using Dalmeria.Arrow.Utility.Account;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Arrow.Tests
{
	/// <summary>
	/// The debug boot scene and debug login, the purchase receipt log and install tracking,
	/// the test components; the debug scene is started from the host's scene table as --scene starts it.
	/// </summary>
	public class DebugTests : IDisposable
	{
		/// <summary>
		/// Filled by the host's log handler. xUnit creates a new instance for each test, so entries
		/// never carry over between tests.
		/// </summary>
		private readonly List<string> m_log = new List<string>();

		public DebugTests()
		{
			TestWorld.NewDevice("debug");
			// The handler is set before any scene loads, so every log line a test produces ends up
			// in m_log.
			EngineHost.LogHandler = x => m_log.Add(x);
			restart();
		}

		/// <summary>Leaves the save data the process would have had: defaults, in Japanese.</summary>
		public void Dispose()
		{
			EngineHost.LogHandler = null;
			// A new random temporary folder means the save data loaded next starts from defaults
			// instead of from whatever the test wrote.
			EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "arrow-debug-" + Guid.NewGuid().ToString("N"));
			restart();
			// After the restart this reads the save data again, now from the new empty folder.
			SaveData.GetInstance();
		}

		/// <summary>A new start of the program: the save data and receipt log are read again from the files.</summary>
		private static void restart()
		{
			TestWorld.ForgetSaveData();
		}

		private static T find<T>(string name) where T : Component
		{
			// Single throws when no object, or more than one object, has that name, so a renamed
			// or duplicated UI object fails the test at the lookup.
			return UnityEngine.Object.FindObjectsOfType<T>().Single(x => x.name == name);
		}

		private static void bootDebugScene()
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene("DebugOptionScene");
			// Two frames let the scene's scripts start before a test looks at its UI.
			EngineHost.RunFrames(2);
		}

		// ---- jobs ----

		[Fact]
		public void DebugSceneCountsDownThenStartsSplash()
		{
			bootDebugScene();
			RectTransform bar = find<RectTransform>("ProgressBar");
			Assert.True(bar.gameObject.activeInHierarchy);
			// The countdown is already running: after two frames the bar's scale is just below
			// full, between 0.9 and 0.99.
			Assert.InRange(bar.localScale.x, 0.9f, 0.99f);
			// No resident manager exists yet; the options test sees one appear only after the
			// cover is tapped.
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<ResidentManager>());

			// When the countdown ends, the scene changes to Splash on its own within 100 frames;
			// one more frame lets the splash manager appear.
			Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveScene == "Splash", 100));
			EngineHost.RunFrame();
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<Dalmeria.Arrow.Menu.Splash.MenuSplashManager>());
		}

		[Fact]
		public void TapOpensTheOptionsAndThePickedServerTakesTheNextRequests()
		{
			var server = new GameServerStandIn();
			// The server is given m_log, and the planner request line asserted below is read from
			// it.
			TestWorld.StartServer(server, Path.Combine(AppContext.BaseDirectory, "ServerData"), m_log);
			try
			{
				bootDebugScene();
				// Tapping the cover opens the options and hides the cover, and a single resident
				// manager with its own event system appears.
				find<Button>("Cover").onClick.Invoke();
				EngineHost.RunFrames(3);
				Assert.Single(UnityEngine.Object.FindObjectsOfType<ResidentManager>());
				Assert.False(UnityEngine.Object.FindObjectOfType<DebugOptionSceneManager>().Cover.gameObject.activeSelf);
				// the scene's EventSystem went; the resident UI brings its own
				Assert.Single(UnityEngine.Object.FindObjectsOfType<UnityEngine.EventSystems.EventSystem>());

				// the options show the server in use (not a preset: the custom entry) and take a pick
				Assert.True(find<Toggle>("ApiUrl2").isOn);
				// The custom entry's input field holds RomInfo.ServerURL, the server in use before
				// any pick.
				Assert.Equal(RomInfo.ServerURL, find<InputField>("ApiUrlInput").text);
				find<Toggle>("ApiUrl3").isOn = true;
				// The toggles act as a group: turning ApiUrl3 on turns ApiUrl2 off.
				Assert.False(find<Toggle>("ApiUrl2").isOn);

				// stays after the tap's wait, and the picked server is used after the change to Splash
				EngineHost.RunFrames(120);
				// No automatic change happens within these 120 frames after the tap; the scene
				// leaves only when StartSplash is pressed.
				Assert.Equal("DebugOptionScene", EngineHost.ActiveScene);
				find<Button>("StartSplash").onClick.Invoke();
				EngineHost.RunFrames(2);
				Assert.Equal("Splash", EngineHost.ActiveScene);
				// ApiUrl now holds the picked preset's address instead of RomInfo.ServerURL.
				Assert.Equal("http://game-server.example/planner/", HTTPManager.ApiUrl);
				// a one-word command: the stand-in names it with the path segment before it, the picked server's
				HTTPConnection http = HTTPManager.Run("issue");
				// The request completes over several frames, so the test waits up to 300 frames.
				Assert.True(EngineHost.RunUntil(() => http.IsComplete, 300));
				Assert.True(http.IsSuccess);
				Assert.Contains(m_log, x => x.StartsWith("[server] planner/issue "));
			}
			finally
			{
				// Stopping the server and clearing ServerUrl in finally keeps later tests away
				// from this server even when an assert fails.
				server.Stop();
				EngineHost.ServerUrl = null;
			}
		}

		[Fact]
		public void DebugLoginOffersTheSavedUserAndReturnsTheIdTyped()
		{
			TestWorld.Boot();
			// The saved user id becomes the login window's starting text.
			SaveData.GetInstance().UserId = 1234;
			var results = new List<long>();
			DebugLoginWindow window = DebugLoginWindow.Instantiate();
			window.OnFinished.AddListener(results.Add);
			EngineHost.RunFrame();
			InputField field = window.transform.Find("m_input_field").GetComponent<InputField>();
			// The window is parented under the resident UI's front layer.
			Assert.Same(ResidentUI2D.GetFrontGameObject().transform, window.transform.parent);
			Assert.Equal("1234", field.text);

			// The calls follow the window's life: the open end allows input, OnChange checks the
			// typed text, and OnOk takes it. The result reaches OnFinished after the close ends
			// and a frame runs.
			window.OnOpenEnd();
			field.text = "5678";
			window.OnChange();
			window.OnOk();
			window.OnCloseEnd();
			EngineHost.RunFrame();
			Assert.Equal(new[] { 5678L }, results);
		}

		[Fact]
		public void PrototypeTitleCyclesItsSettingsThenStartsTheBattleWithItsScenarios()
		{
			// These battle debug settings are static, so they are reset to -1 to keep values from
			// other tests from shifting the cycles below.
			Dalmeria.Arrow.Battle.BattleSystemManager.debug_start_wave_set = -1;
			Dalmeria.Arrow.Battle.BattleSystemManager.debug_model_type = -1;
			UnityEngine.SceneManagement.SceneManager.LoadScene("ProtoTitle");
			EngineHost.RunFrames(2);
			var waves = new List<string>();
			// Each press is followed by a read of the label, so five presses show the wave going 0
			// to 3 and wrapping back to 0 on the fifth.
			for (int i = 0; i < 5; i++)
			{
				find<Button>("StartWave").onClick.Invoke();
				waves.Add(find<Text>("StartWave").text);
			}
			Assert.Equal(new[] { "StartWave:0", "StartWave:1", "StartWave:2", "StartWave:3", "StartWave:0" }, waves);
			// Two presses reach Proto and a third reaches Reduction, so the model label moves one
			// setting per press.
			find<Button>("ModelSelect").onClick.Invoke();
			find<Button>("ModelSelect").onClick.Invoke();
			Assert.Equal("Model:Proto", find<Text>("ModelSelect").text);
			find<Button>("ModelSelect").onClick.Invoke();
			Assert.Equal("Model:Reduction", find<Text>("ModelSelect").text);

			// the battle's adventure manager reads the resident scenario the title set up
			find<Button>("Battle").onClick.Invoke();
			EngineHost.RunFrames(2);
			Assert.Equal("Battle", EngineHost.ActiveScene);
			// IsReady confirms the adventure manager found the scenario, and no logged line may
			// mention an exception during the change.
			Assert.True(UnityEngine.Object.FindObjectOfType<AdventureManager>().IsReady());
			Assert.DoesNotContain(m_log, x => x.Contains("Exception"));
		}

		[Fact]
		public void ReceiptLogSurvivesARestartUntilCleared()
		{
			TestWorld.Boot();
			PurchaseLogManager log = PurchaseLogManager.GetInstance();
			Assert.False(log.IsManaged());
			log.SetTransactionID("GPA.1234");
			log.Log("{\"orderId\":\"GPA.1234\"}", "c2lnbg==");
			// A transaction id plus a logged receipt make the log managed while the process keeps
			// running.
			Assert.True(log.IsManaged());

			// the receipt itself is kept in plog.dat by the store plugin
			restart();
			log = PurchaseLogManager.GetInstance();
			// After a restart the transaction id is read back, but the log is not managed until
			// plog.dat exists. Writing that file alone makes it managed, and its text becomes the
			// receipt.
			Assert.Equal("GPA.1234", log.GetTransactionID());
			Assert.False(log.IsManaged());
			FileIO.WriteFileString("plog.dat", "receipt");
			Assert.True(log.IsManaged());
			Assert.Equal("receipt", log.GetReceipt());

			log.Clear();
			restart();
			// Clear followed by a restart leaves an empty transaction id and removes both tlog.dat
			// and plog.dat.
			Assert.Equal(string.Empty, PurchaseLogManager.GetInstance().GetTransactionID());
			Assert.False(FileIO.IsExistFile("tlog.dat") || FileIO.IsExistFile("plog.dat"));
		}

		[Fact]
		public void TestComponentsPlayTheirMessageRotateChildrenAndCycleLayouts()
		{
			TestWorld.Boot();
			var player = new GameObject("Play").AddComponent<MessageBoxAndToastTestPlay>();
			var input = new GameObject("Input").AddComponent<InputField>();
			input.text = "テスト";
			// m_message is private, so reflection points the player at an input field holding the
			// text; OnClick then opens a MessageBox showing it.
			typeof(MessageBoxAndToastTestPlay).GetField("m_message", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(player, input);
			player.OnClick();
			Assert.Equal("テスト", UnityEngine.Object.FindObjectOfType<MessageBox>().Message);

			var sort = new GameObject("Sort").AddComponent<TestSort>();
			new GameObject("A").transform.SetParent(sort.transform);
			new GameObject("B").transform.SetParent(sort.transform);
			// The children are added as A then B; after 62 frames TestSort has put B first.
			EngineHost.RunFrames(62);
			Assert.Equal("B", sort.transform.GetChild(0).name);
		}

		[Fact]
		public void TestLayoutChangeMovesTheCharactersThroughThreeLayouts()
		{
			var layout = new GameObject("Layout");
			// The object starts inactive, so every field is set before the component's start-up
			// code runs on activation.
			layout.SetActive(false);
			TestLayoutChange test = layout.AddComponent<TestLayoutChange>();
			test.type_far = new GameObject("Far");
			test.type_far_camera_perspective = new GameObject("FarPerspective");
			test.type_far_camera_ortho = new GameObject("FarOrtho");
			test.type_near = new GameObject("Near");
			test.characters1 = new[] { new GameObject("Chara1") };
			// Only characters1 holds an object; the empty arrays for the second group leave
			// nothing else to move.
			test.characters2 = new GameObject[0];
			test.pos_far_perspective_characters1 = new[] { new GameObject("PosFarPerspective") };
			test.pos_far_ortho_characters1 = new[] { new GameObject("PosFarOrtho") };
			test.pos_near_perspective_characters1 = new[] { new GameObject("PosNear") };
			test.pos_far_perspective_characters2 = test.pos_far_ortho_characters2 = test.pos_near_perspective_characters2 = new GameObject[0];
			layout.SetActive(true);
			EngineHost.RunFrame();

			var parents = new List<string>();
			// The parent is read before each click, so four clicks record far perspective, far
			// ortho, near, and then far perspective again.
			for (int i = 0; i < 4; i++)
			{
				parents.Add(test.characters1[0].transform.parent.name);
				test.OnPointerClick(null);
			}
			Assert.Equal(new[] { "PosFarPerspective", "PosFarOrtho", "PosNear", "PosFarPerspective" }, parents);
			// After the fourth click the layout is back at far perspective, so the near layout is
			// inactive.
			Assert.False(test.type_near.activeSelf);
		}

		// ---- rules ----

		[Theory]
		[InlineData("StartTitle", "Title")]
		public void StartButtonsStartTheirScene(string button, string scene)
		{
			bootDebugScene();
			// The cover is tapped first so the options are open when the start button is pressed;
			// the scene changes within two frames.
			find<Button>("Cover").onClick.Invoke();
			find<Button>(button).onClick.Invoke();
			EngineHost.RunFrames(2);
			Assert.Equal(scene, EngineHost.ActiveScene);
		}

		[Theory]
		[InlineData("SaveDataClear", "option", true)]
		[InlineData("MasterDataClear", "cp.dat", true)]
		[InlineData("AssetBundleDataClear", "cl.dat", true)]
		[InlineData("MasterDataClear", "option", false)]
		public void ClearButtonsFollowTheFilesTheyClear(string button, string file, bool cleared)
		{
			// The file is written before the scene boots, so it already exists when the scene sets
			// each clear button's state.
			FileIO.WriteFileString(file, "{}");
			bootDebugScene();
			Button clear = find<Button>(button);
			// A button is enabled only when its own file exists. MasterDataClear does not act on
			// the option file, so in the last row it is disabled and the file survives the click.
			Assert.Equal(cleared, clear.interactable);
			clear.onClick.Invoke();
			EngineHost.RunFrame();

			Assert.Equal(!cleared, FileIO.IsExistFile(file));
			// After the click the button is disabled, whether or not it cleared anything.
			Assert.False(clear.interactable);
		}

		[Fact]
		public void FpsCheckBoxShowsTheCounterState()
		{
			bootDebugScene();
			// On a new device the box starts checked, matching the counter's state.
			Assert.True(find<Toggle>("DebugFpsCheckBox").isOn);
		}

		[Theory]
		[InlineData("", false)]
		[InlineData("0", false)]
		[InlineData("4294967295", true)]
		public void DebugLoginTakesOnlyAPositiveId(string text, bool ok)
		{
			DebugLoginWindow window = DebugLoginWindow.Instantiate();
			EngineHost.RunFrame();
			window.transform.Find("m_input_field").GetComponent<InputField>().text = text;
			window.OnChange();
			// OK is enabled only for a positive id: empty text and 0 are refused, while
			// 4294967295, above the signed 32-bit range, is accepted as a long.
			Assert.Equal(ok, window.transform.Find("m_ok_button").GetComponent<Button>().interactable);
		}

		[Fact]
		public void DebugLoginCancelAndButtonsBeforeTheOpenEndGiveNoId()
		{
			var results = new List<long>();
			DebugLoginWindow window = DebugLoginWindow.Instantiate();
			window.OnFinished.AddListener(results.Add);
			EngineHost.RunFrame();
			window.OnOk();
			// OK before OnOpenEnd is ignored, and Result stays -1.
			Assert.Equal(-1L, window.Result);
			window.OnOpenEnd();
			// Cancel after the open end sets the result to -1 and a later OK does not replace it,
			// so a single -1 reaches OnFinished after the close.
			window.OnCancel();
			window.OnOk();
			window.OnCloseEnd();
			EngineHost.RunFrame();
			Assert.Equal(new[] { -1L }, results);
		}

		[Theory]
		[InlineData("¥1,200", "1200")]
		[InlineData("free", "0")]
		public void PaymentTrackingSendsTheDigitsOfThePriceInYen(string price, string sent)
		{
			PartytrackController.SendPaymentEvent("gem_100", price);
			// The price text is cut down to its digits, so ¥1,200 sends 1200 and text with no
			// digits sends 0, as one unit in JPY.
			Assert.Contains("Partytrack payment: gem_100 x1 " + sent + " JPY", m_log);
		}
	}
}
