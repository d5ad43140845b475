/*
 * Drives the game's start-up on the engine host and checks what it leaves behind. Each test resets
 * the host, registers the scene table, loads a scene and steps frames, then inspects the objects
 * found in the loaded world. The tests cover a single resident object with the shared managers,
 * pause and resume callbacks, the game's scene change with its named callback and listener events,
 * and the splash moving through its screens to the title. Resident objects and the base time are
 * shared process-wide, so every test begins with Boot or EngineHost.Reset.
 */
using System.Collections.Generic;
using System.Reflection;
using Arrow.Host;
using Dalmeria.Arrow.Menu.Splash;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using UnityEngine;
using Xunit;

namespace Arrow.Tests
{
	/// <summary>
	/// The program's start through the host's scene table: CheckResident, ResidentManager, the game's
	/// SceneManager, and the splash.
	/// </summary>
	public class BootTests
	{
		/// <summary>Records a method the scene change calls back by name.</summary>
		private class CallbackTarget : MonoBehaviour
		{
			/// <summary>
			/// Counts calls to OnChanging; the scene change reaches that private method only
			/// through its name string, so the test reads this count instead.
			/// </summary>
			public int m_called;

			void OnChanging()
			{
				m_called++;
			}
		}

		/// <summary>
		/// Reset comes first so objects and listeners from a previous test are gone before the
		/// scene table is registered again. Two frames then let the loaded scene's scripts run
		/// before anything is checked.
		/// </summary>
		private static void Boot(string scene)
		{
			EngineHost.Reset();
			Scenes.Register();
			UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
			EngineHost.RunFrames(2);
		}

		[Fact]
		public void CheckResidentCreatesOneResidentManagerWithTheSharedManagers()
		{
			Boot("Title");

			// FindObjectsOfType also returns objects kept across loads, so Single proves there is
			// exactly one resident manager in the whole world.
			ResidentManager[] managers = Object.FindObjectsOfType<ResidentManager>();
			Assert.Single(managers);
			GameObject resident = managers[0].gameObject;
			Assert.NotNull(resident.GetComponent<Dalmeria.Arrow.Utility.Residence.SceneManager>());
			Assert.NotNull(resident.GetComponent<Dalmeria.Arrow.Utility.Asset.AssetCacheManager>());
			Assert.NotNull(resident.GetComponent<Dalmeria.Arrow.Utility.Effect.EffectManager>());
			Assert.NotNull(resident.GetComponent<Dalmeria.Arrow.Utility.Network.HTTPManager>());
			Assert.NotNull(resident.GetComponent<LocalizeTable>());
			Assert.NotNull(resident.GetComponent<Dalmeria.Arrow.Sdk.NotificationManager>());
			Assert.NotNull(resident.GetComponent<Dalmeria.Arrow.Plugin.InAppPurchaseInternal>());
			Assert.NotNull(resident.GetComponent<GameParameter>());
			Assert.NotNull(resident.GetComponent<SmartBeat.SmartBeatBehaviour>());
			Assert.True(ResidentUI2D.IsExist());
			// No startup checker remains once the two frames have run.
			Assert.Empty(Object.FindObjectsOfType<CheckResident>());

			// the next scene's CheckResident finds the manager and makes no second one
			UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
			// Two more frames let the reloaded scene's checker run before the managers are counted
			// again.
			EngineHost.RunFrames(2);
			Assert.Single(Object.FindObjectsOfType<ResidentManager>());
			Assert.True(ResidentUI2D.IsExist());
		}

		[Fact]
		public void PauseListenersGetPauseThenResumeWithTheSecondsAway()
		{
			EngineHost.Reset();
			// After a bare reset no resident manager exists, so adding a pause listener fails and
			// returns false; after Boot the same call succeeds.
			Assert.False(ResidentManager.AddOnPause((p, s) => { }));
			Boot("Title");
			var calls = new List<string>();
			Assert.True(ResidentManager.AddOnPause((paused, seconds) => calls.Add(paused + " " + seconds)));

			// A fixed base time makes the seconds away predictable: the expected list reads 90
			// paused frames as 3 seconds, which is 30 frames per second of host time.
			TimeHelper.SetBaseTime(1000000L);
			try
			{
				EngineHost.SetPause(true);
				EngineHost.RunFrames(90);
				EngineHost.SetPause(false);
			}
			finally
			{
				// This sits in finally so a failing step does not leave the fixed base time behind
				// for later tests.
				TimeHelper.SetBaseTime(0L);
			}

			// The listener first sees the pause with 0 seconds, then the resume with the whole
			// seconds spent paused.
			Assert.Equal(new[] { "True 0", "False 3" }, calls);
		}

		[Fact]
		public void ChangeSceneCallsBackTellsListenersAndRefusesASecondChangeMeanwhile()
		{
			Boot("Title");
			Assert.Equal("Title", Dalmeria.Arrow.Utility.Residence.SceneManager.GetSceneName());
			// The listener sits on an object kept across loads, so it survives both the OPMovie
			// and the Title load and records both events.
			var keeper = new GameObject("Keeper");
			Object.DontDestroyOnLoad(keeper);
			var listener = keeper.AddComponent<SceneChangeEventListener>();
			var requested = new List<string>();
			var changed = new List<string>();
			listener.OnSceneChangeRequest.AddListener(requested.Add);
			listener.OnSceneChanged.AddListener(changed.Add);
			var target = new GameObject("Target").AddComponent<CallbackTarget>();

			Assert.True(Dalmeria.Arrow.Utility.Residence.SceneManager.ChangeScene("OPMovie", target.gameObject, "OnChanging"));
			// While the first change is still running, a second ChangeScene returns false and is
			// dropped. The Title that follows comes from OPMovie itself, not from this call.
			Assert.False(Dalmeria.Arrow.Utility.Residence.SceneManager.ChangeScene("Title"));
			// RunUntil waits up to 300 frames for both change events and returns false if they
			// never arrive.
			Assert.True(EngineHost.RunUntil(() => changed.Count == 2, 300));

			// OPMovie moves on to Title by itself
			Assert.Equal(1, target.m_called);
			Assert.Equal(new[] { "OPMovie", "Title" }, requested);
			Assert.Equal(new[] { "OPMovie", "Title" }, changed);
			Assert.Equal("Title", Dalmeria.Arrow.Utility.Residence.SceneManager.GetSceneName());
			// The game's own scene name and the host's active scene must agree at the end.
			Assert.Equal("Title", EngineHost.ActiveScene);
		}

		[Fact]
		public void SplashShowsCautionThenLogosATapSkipsALogoThenOPMovieAndTitle()
		{
			Boot("Splash");
			MenuSplashManager splash = Object.FindObjectOfType<MenuSplashManager>();
			// m_caution and m_logo are private, so reflection reads them to watch the caution
			// panel and the current logo sprite.
			var caution = (GameObject)typeof(MenuSplashManager).GetField("m_caution", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(splash);
			var logo = (UnityEngine.UI.Image)typeof(MenuSplashManager).GetField("m_logo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(splash);
			Assert.True(caution.activeSelf);
			Assert.StartsWith("GARRIREX", logo.sprite.name);

			// the caution goes after its fade in, stay and fade out; the first logo follows
			Assert.True(EngineHost.RunUntil(() => !caution.activeSelf, 200));
			// Ten frames after the caution is hidden, the first logo is still showing, so the tap
			// below lands while it is up.
			EngineHost.RunFrames(10);
			Assert.StartsWith("GARRIREX", logo.sprite.name);

			// A tap followed by three frames moves on to the second logo without waiting out the
			// first.
			EngineHost.Tap(100, 100);
			EngineHost.RunFrames(3);
			Assert.StartsWith("DORBETOR", logo.sprite.name);

			// After the logos the splash changes to OPMovie, which then moves on to Title within
			// another 200 frames.
			Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveScene == "OPMovie", 200));
			Assert.True(EngineHost.RunUntil(() => Dalmeria.Arrow.Utility.Residence.SceneManager.GetSceneName() == "Title", 200));
		}
	}
}
