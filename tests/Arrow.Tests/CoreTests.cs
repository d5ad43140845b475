using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Effect;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Arrow.Tests
{
	/// <summary>
	/// Save data, touch input, fades and loading and the small helpers as the
	/// program joins them: a scene's CheckResident makes ResidentManager, which reads SaveData, runs
	/// CommonInput each frame and holds the scene fader. Then the rules those jobs rest on.
	/// </summary>
	public class CoreTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so this setup runs before every one.
		/// </summary>
		public CoreTests()
		{
			TestWorld.NewDevice("core");
			TestWorld.Boot();
		}

		/// <summary>Leaves the save data the process would have had: defaults, in Japanese.</summary>
		public void Dispose()
		{
			TimeHelper.SetBaseTime(0L);
			LocalizeInfo.SetLanguage(LocalizeInfo.Language.JP);
			// A new GUID-named folder means the save file this test wrote is not the one
			// SaveData.GetInstance reads next.
			EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "arrow-core-" + Guid.NewGuid().ToString("N"));
			TestWorld.ForgetSaveData();
			SaveData.GetInstance();
		}

		/// <summary>The program stops and starts again on the same device.</summary>
		private static void restart()
		{
			// The save instance is dropped so GetInstance reads the file again. JP is set before
			// Boot, so any other language afterwards must have come from the save data.
			EngineHost.Reset();
			TestWorld.ForgetSaveData();
			LocalizeInfo.SetLanguage(LocalizeInfo.Language.JP);
			TestWorld.Boot();
		}

		private static Touch finger(int id, float x, float y)
		{
			Touch touch = new Touch();
			touch.fingerId = id;
			touch.position = new Vector2(x, y);
			// Every touch is Moved, so the tests build gestures only from position changes between
			// frames.
			touch.phase = TouchPhase.Moved;
			return touch;
		}

		private static void setField(object target, string name, object value)
		{
			// Sets a private instance field by name. GetField returns null for an unknown name, so
			// a typo ends in NullReferenceException.
			target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
		}

		// ---- jobs ----

		[Fact]
		public void OptionsAndLanguageComeBackOnTheNextStart()
		{
			SaveData save = SaveData.GetInstance();
			save.AudioVolumeBgm = 0.5f;
			save.Language = LocalizeInfo.Language.KR;
			save.EveryTimeScenarioPlay = false;
			save.Notification[(int)SaveData.NotificationType.ArenaReward] = false;
			save.AddPlayedAdventureScenario("1-1", "start");
			save.SetBattleAutoModeDefault(GameParameter.StageIdType.ELITE, true);
			SaveData.Save();

			// Everything set above must come back from the file that SaveData.Save wrote.
			restart();
			save = SaveData.GetInstance();
			Assert.Equal(0.5f, save.AudioVolumeBgm);
			Assert.False(save.EveryTimeScenarioPlay);
			Assert.False(save.Notification[(int)SaveData.NotificationType.ArenaReward]);
			// DigFinished was never touched, so it keeps its default of true.
			Assert.True(save.Notification[(int)SaveData.NotificationType.DigFinished]);
			Assert.True(save.IsPlayedAdventureScenario("1-1", "start"));
			Assert.True(save.GetBattleAutoModeDefault(GameParameter.StageIdType.ELITE));
			Assert.Equal(LocalizeInfo.Language.KR, LocalizeInfo.GetLanguage());
			// The saved KR language must also drive LocalizeTable, not only SaveData.
			Assert.Equal("종료", LocalizeTable.GetText("SELECT_APPLICATION_QUIT"));

			// the saved BGM volume is in force: bank volume 0.8 times 0.5
			AudioManager.LoadClipBGM("BGM_HOME");
			AudioManager.PlayBGM("BGM_HOME");
			// Single also asserts that exactly one audio source is playing.
			AudioSource bgm = GameObject.Find("_AudioManagerTanzania").GetComponentsInChildren<AudioSource>().Single(x => x.isPlaying);
			Assert.Equal(0.4f, bgm.volume, 3);
		}

		[Fact]
		public void ATapIsPushedHeldThenPulled()
		{
			// One tap spans three frames: pushed on the first, held on the second, pulled on the
			// third. By the fourth frame nothing is reported.
			EngineHost.Tap(200, 300);
			EngineHost.RunFrame();
			Assert.True(CommonInput.IsPush(0));
			Assert.Equal(new Vector2(200, 300), CommonInput.GetPosition(0));
			EngineHost.RunFrame();
			Assert.True(CommonInput.IsInput(0));
			Assert.False(CommonInput.IsPush(0));
			EngineHost.RunFrame();
			Assert.True(CommonInput.IsPull(0));
			Assert.False(CommonInput.IsInput(0));
			EngineHost.RunFrame();
			Assert.False(CommonInput.IsPull(0));
		}

		[Fact]
		public void SceneChangeFadesToBlackLoadsThenFadesBackIn()
		{
			EngineHost.RegisterScene("Next", () => { });
			Assert.True(SceneManager.ChangeScene("Next"));
			// After three frames the fade is partway: the fader is active, the cover is
			// translucent and the scene has not loaded yet.
			EngineHost.RunFrames(3);
			GameObject fader = ResidentUI2D.GetFrontGameObject().transform.Find("SceneFaderObject").gameObject;
			// The cover RawImage is a private field of Fader, so it is read by reflection.
			RawImage cover = (RawImage)typeof(Fader).GetField("m_raw_image", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fader.GetComponent<Fader>());
			Assert.True(fader.activeSelf);
			Assert.InRange(cover.color.a, 0.1f, 0.9f);
			Assert.NotEqual("Next", EngineHost.ActiveScene);

			// The load happens while the cover is nearly opaque, and the fader then switches
			// itself off within 30 more frames.
			Assert.True(EngineHost.RunUntil(() => EngineHost.ActiveScene == "Next", 30));
			Assert.True(cover.color.a > 0.9f);
			Assert.True(EngineHost.RunUntil(() => !fader.activeSelf, 30));
			Assert.Equal(Color.black.r, cover.color.r);
		}

		[Fact]
		public void LoadingScreenAndIndicatorHoldTheirLoadingImage()
		{
			GameObject parent = ResidentUI2D.GetFrontGameObject();
			GameObject first = LoadingScreen.CreateInstance(parent);
			first.GetComponent<LoadingScreen>();
			Assert.Equal(1, first.transform.Find("m_loading_image_root").childCount);
			GameObject second = LoadingScreen.CreateInstance(parent);
			EngineHost.RunFrame();
			// A second CreateInstance removes the first, but only after a frame has run. The ==
			// null check uses the engine's equality for destroyed objects.
			Assert.True(first == null);
			Assert.Same(second, LoadingScreen.GetInstance());
			LoadingScreen.DestoryInstance();
			EngineHost.RunFrame();
			Assert.True(second == null);

			GameObject indicator = LoadingIndicator.Instantiate(parent.transform);
			Assert.Same(parent.transform, indicator.transform.parent);
			Assert.Equal("m_loading_image_prefab(Clone)", indicator.transform.GetChild(0).name);
		}

		[Fact]
		public void ServerClockAndTimeTextsFollowTheServerTime()
		{
			TimeHelper.SetBaseTime(1000000L);
			// 90 frames at 1/30 s each are 3 s, so the server clock reads 1000000 + 3.
			EngineHost.RunFrames(90);
			Assert.Equal(1000003L, TimeHelper.GetNowUnixTime());
			// 3725 s is 1 h 2 min 5 s, and the remaining-time text shows only hours and minutes.
			Assert.Equal("残り1時間2分", TimeHelper.CreateRemainTimeString(3725));
			Assert.Equal("2日前", TimeHelper.CreateLogTimeString(1000003L - 2 * 86400 - 5));
		}

		[Fact]
		public void KeyboardIsOneAtATimeWithADimUnderTheMainUi()
		{
			Assert.True(KeyboardHelper.StartInput("Arrow"));
			// A second StartInput is refused while the first is open.
			Assert.False(KeyboardHelper.StartInput("again"));
			Fader dim = ResidentUI2D.GetMainGameObject().GetComponentInChildren<Fader>();
			// Opening the keyboard puts a dimming Fader under the main UI with a target alpha of
			// 0.5.
			Assert.Equal(0.5f, dim.TargetAlpha);
			Assert.True(KeyboardHelper.IsInputDone());
			Assert.Equal("Arrow", KeyboardHelper.GetInput());

			KeyboardHelper.EndInput();
			Assert.False(KeyboardHelper.IsInputDone());
			// After EndInput the dim must be gone within 10 frames, and only then does a new
			// StartInput succeed.
			EngineHost.RunFrames(10);
			Assert.True(dim == null);
			Assert.True(KeyboardHelper.StartInput("next"));
			KeyboardHelper.EndInput();
		}

		[Fact]
		public void RadioButtonSelectsTheClickedButtonWithSoundAndEvent()
		{
			var buttons = new Button[3];
			var radio_object = new GameObject("Radio");
			// The object stays inactive until the private m_buttons field is set, so the
			// component's start-up code already sees the buttons.
			radio_object.SetActive(false);
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i] = new GameObject("Button" + i).AddComponent<Button>();
				buttons[i].gameObject.AddComponent<Animator>();
				buttons[i].transform.SetParent(radio_object.transform);
			}
			RadioButton radio = radio_object.AddComponent<RadioButton>();
			setField(radio, "m_buttons", buttons);
			radio_object.SetActive(true);
			var selected = new List<int>();
			radio.OnSelectedChanged.AddListener(selected.Add);
			EngineHost.RunFrame();

			buttons[2].onClick.Invoke();
			Assert.Equal(2, radio.Selected);
			Assert.Equal(new[] { 2 }, selected);
			// Only the clicked button's Animator gets Selected set to true, and the menu_select
			// sound plays.
			Assert.Equal(new[] { false, false, true }, buttons.Select(x => x.GetComponent<Animator>().GetBool("Selected")));
			Assert.Contains(GameObject.Find("_AudioManagerTanzania").GetComponentsInChildren<AudioSource>(), x => x.isPlaying && x.clip.name == "menu_select");

			// Index 3 is past the last of the three buttons, so the selection stays at 2.
			radio.Selected = 3;
			Assert.Equal(2, radio.Selected);
		}

		[Fact]
		public void EffectIsMadeAtItsNodeAndGoesWhenNothingPlays()
		{
			var settings = new GameObject("Settings").AddComponent<EffectSettings>();
			var data = new EffectSettings.EffectSettingData();
			data.name = "EF_TEST";
			data.effect_obj = new GameObject("EF_TEST");
			data.attach_node = "Hand";
			settings.AddData(data);
			EffectManager.SetEffectData(settings, "B_STG", false);
			var chara = new GameObject("Chara");
			new GameObject("Hand").transform.SetParent(chara.transform);

			GameObject kept = EffectManager.CreateEffect("EF_TEST", chara, false, "B_STG", EffectPlayer.ManagementType.DECORATION);
			GameObject gone = EffectManager.CreateEffect("EF_TEST", chara, true, "B_STG", EffectPlayer.ManagementType.DECORATION);
			// The effect is parented to the Hand child named by attach_node. An unknown effect
			// name gives null.
			Assert.Equal("Hand", gone.transform.parent.name);
			Assert.Null(EffectManager.CreateEffect("EF_NONE", chara, true, "B_STG", EffectPlayer.ManagementType.DECORATION));
			EngineHost.RunFrames(2);
			// With nothing playing, the auto-destroy effect is gone after two frames. The kept one
			// survives but reports itself stopped.
			Assert.True(gone == null);
			Assert.True(kept != null);
			Assert.True(EffectManager.IsEffectStoped(kept));
		}

		[Fact]
		public void TextureStorageSharesOneTextureBetweenBlocks()
		{
			new GameObject("TextureStorage").AddComponent<TextureStorageManager>();
			int storage_no = TextureStorageManager.CreateTextureStorage(TextureStorageManager.TexSize.TEX_SIZE_64, TextureStorageManager.TexSize.TEX_SIZE_128, TextureFormat.RGBA32);
			var infos = new List<TextureStorageManager.TextureRegistInfo>();
			for (int i = 0; i < 5; i++)
			{
				var texture = new Texture2D(64, 64, TextureFormat.RGBA32, false);
				texture.SetPixels(Enumerable.Repeat(new Color(i / 4f, 0f, 0f, 1f), 64 * 64).ToArray());
				infos.Add(TextureStorageManager.Regist(texture, true));
			}

			// A 128-pixel storage holds (128 / 64)^2 = 4 blocks of 64 pixels. The first four
			// textures share it at distinct offsets, each scaled by 64 / 128 = 0.5, and the fifth
			// goes to a new storage.
			Assert.All(infos.Take(4), x => Assert.Equal(storage_no, x.storage_no));
			Assert.Equal(4, infos.Take(4).Select(x => x.u_offset + "," + x.v_offset).Distinct().Count());
			Assert.Equal(0.5f, infos[0].u_scale);
			Assert.NotEqual(storage_no, infos[4].storage_no);
			TextureStorageManager.TextureRegistInfo third = infos[3];
			// This reads the pixel 10 texels into block 3 at row (v_offset * 128 + 10) and column
			// (u_offset * 128 + 10). Its red is 3 / 4 = 0.75.
			Color pixel = third.texture.GetPixels()[((int)(third.v_offset * 128) + 10) * 128 + (int)(third.u_offset * 128) + 10];
			Assert.Equal(0.75f, pixel.r, 3);
		}

		[Fact]
		public void FovConverterTurnsTheHorizontalFovIntoTheCamerasVertical()
		{
			var rig = new GameObject("Rig");
			var camera = new GameObject("Camera").AddComponent<Camera>();
			camera.transform.SetParent(rig.transform);
			rig.AddComponent<fovConverter>();
			// The rig's z scale carries the horizontal field of view, here 90 degrees.
			rig.transform.localScale = new Vector3(1f, 1f, 90f);
			EngineHost.RunFrame();

			// Vertical FOV = 2 atan(tan 45° × 640 / 1136), about 58.8 degrees. The converter must
			// map it back to 90.
			double expected = 2 * Math.Atan(Math.Tan(Math.PI / 4) * Screen.height / Screen.width) * 180 / Math.PI;
			Assert.Equal(expected, camera.fieldOfView, 2);
			Assert.Equal(90f, fovConverter.ConvV2HFieldOfView(camera.fieldOfView), 2);
		}

		// ---- save data rules ----

		[Fact]
		public void AFileWithoutSomeKeysKeepsTheDefaultsForThem()
		{
			// The file holds only a user id, a hash and one notification flag. Every other option
			// must keep its default.
			FileIO.WriteFileString(SaveData.OPTION_FILENAME, "{\"UserId\":5,\"UserHash\":\"abc\",\"Notification\":{\"GoldGacha\":false}}");
			restart();
			SaveData save = SaveData.GetInstance();

			Assert.True(save.IsValidUser);
			Assert.Equal(1.0f, save.AudioVolumeSe);
			Assert.True(save.EveryTimeScenarioPlay);
			Assert.Equal(LocalizeInfo.Language.JP, save.Language);
			Assert.False(save.Notification[(int)SaveData.NotificationType.GoldGacha]);
			Assert.True(save.Notification[(int)SaveData.NotificationType.RemoteNotice]);
		}

		[Fact]
		public void ACutOffFileStartsWithTheDefaultsAsNoFileDoes()
		{
			// This JSON is cut off mid-key, so the whole file is ignored: FirstBoot stays true
			// although the file said false.
			FileIO.WriteFileString(SaveData.OPTION_FILENAME, "{\"FirstBoot\":false,\"UserId\":5,\"Use");
			restart();
			SaveData save = SaveData.GetInstance();

			Assert.True(save.FirstBoot);
			Assert.False(save.IsValidUser);
			Assert.Equal(1.0f, save.AudioVolumeBgm);
		}

		[Fact]
		public void PlayedScenariosAreKeptPerStageRow()
		{
			SaveData save = SaveData.GetInstance();
			save.AddPlayedAdventureScenario("2-1", "start");
			save.AddPlayedAdventureScenario("2-1", "end");
			save.AddPlayedAdventureScenario("2-1", "end");
			save.AddPlayedAdventureScenario("3-1", "start");

			Assert.True(save.IsPlayedAdventureScenario("2-1", "end"));
			Assert.False(save.IsPlayedAdventureScenario("3-1", "end"));
			Assert.False(save.IsPlayedAdventureScenario("4-1", "start"));
			SaveData.Save();
			// Each stage row is saved once with its scenarios joined by colons, and the repeated
			// "end" is stored only once.
			Assert.Contains("\"2-1:start:end\"", FileIO.ReadFileString(SaveData.OPTION_FILENAME));
		}

		// ---- touch input rules ----

		[Theory]
		[InlineData(1f, 0f, CommonInput.DigitalCrossFlick.NULL)]
		[InlineData(-2f, 1f, CommonInput.DigitalCrossFlick.LEFT)]
		[InlineData(3f, 4f, CommonInput.DigitalCrossFlick.TOP)]
		[InlineData(0f, -2f, CommonInput.DigitalCrossFlick.BOTTOM)]
		[InlineData(2f, 2f, CommonInput.DigitalCrossFlick.RIGHT)]
		public void AMoveLongerThanTheThresholdInOneFrameIsAFlickSnappedToFourDirections(float dx, float dy, CommonInput.DigitalCrossFlick expected)
		{
			// Moves of length 1 are not flicks, and lengths from 2 up are. The longer axis chooses
			// the direction, a tie like (2, 2) gives RIGHT, and a rising y is TOP.
			EngineHost.SetTouches(finger(0, 100, 100));
			EngineHost.RunFrame();
			EngineHost.SetTouches(finger(0, 100 + dx, 100 + dy));
			EngineHost.RunFrame();

			Assert.Equal(expected, CommonInput.GetDigitalCrossFlick());
			Vector2 dir;
			float length;
			Assert.Equal(expected != CommonInput.DigitalCrossFlick.NULL, CommonInput.GetFlick(out dir, out length));
		}

		[Theory]
		[InlineData(-10f, 110f, false, true)]
		[InlineData(10f, 90f, true, false)]
		[InlineData(0f, 90f, true, false)]
		[InlineData(0f, 100.5f, false, false)]
		[InlineData(10f, 110f, false, false)]
		public void PinchNeedsTwoFingersMovingAgainstEachOther(float x0, float x1, bool pinch_in, bool pinch_out)
		{
			// The fingers start 100 apart. 120 apart is a pinch out, and 80 or 90 apart is a pinch
			// in. At 100.5 the change is too small, and at 100 both fingers moved the same way, so
			// neither counts.
			CommonInput.IsInputMulti = true;
			CommonInput.SetGestureState(CommonInput.GestureState.DETECT);
			EngineHost.SetTouches(finger(0, 0, 0), finger(1, 100, 0));
			EngineHost.RunFrame();
			EngineHost.SetTouches(finger(0, x0, 0), finger(1, x1, 0));
			EngineHost.RunFrame();

			float length;
			Assert.Equal(pinch_in, CommonInput.GetPinchIn(out length));
			Assert.Equal(pinch_out, CommonInput.GetPinchOut(out length));
		}

		[Fact]
		public void OnlyOneFingerCountsUntilMultiTouchIsOnAndPinchWaitsForDetect()
		{
			EngineHost.SetTouches(finger(0, 0, 0), finger(1, 100, 0));
			EngineHost.RunFrame();
			// Without IsInputMulti only finger 0 is read.
			Assert.False(CommonInput.IsInput(1));

			CommonInput.IsInputMulti = true;
			EngineHost.SetTouches(finger(0, -10, 0), finger(1, 110, 0));
			EngineHost.RunFrame();
			float length;
			Assert.True(CommonInput.IsInput(1));
			// With multi-touch on but no gesture state set to DETECT, even a widening pair is not
			// a pinch out.
			Assert.False(CommonInput.GetPinchOut(out length));
		}

		// ---- fade and loading rules ----

		[Fact]
		public void ANewFadeFirstFinishesThePendingCallbackAndFadeInHidesTheCover()
		{
			Fader fader = Fader.CreateFaderObject(null).GetComponent<Fader>();
			var calls = new List<string>();
			fader.FadeOut(() => calls.Add("out"), 1.0f);
			EngineHost.RunFrames(5);
			fader.TargetAlpha = 0.5f;
			// Starting FadeIn first runs the pending "out" callback and starts from TargetAlpha
			// 0.5. The 0.5 s fade-in takes 15 frames, within the 20 allowed.
			fader.FadeIn(() => calls.Add("in"), 0.5f);
			Assert.Equal(new[] { "out" }, calls);
			Assert.Equal(0.5f, fader.Color.a, 3);

			Assert.True(EngineHost.RunUntil(() => !fader.gameObject.activeSelf, 20));
			Assert.Equal(new[] { "out", "in" }, calls);
			fader.FadeOut((UnityEngine.Events.UnityAction)null, 0.5f);
			// FinishForce on a fade-out with no callback leaves the fader inactive.
			fader.FinishForce();
			Assert.False(fader.gameObject.activeSelf);
		}

		// ---- helper rules ----

		[Theory]
		[InlineData(125L, "2:05")]
		[InlineData(90061L, "25:01:01")]
		public void HhMmSsDropsTheHourUnderAnHourAndDoesNotWrapDays(long seconds, string expected)
		{
			// 90061 s is 25 h 1 min 1 s. Hours are not folded into days, and under an hour the
			// hour field is dropped, so 125 s gives 2:05.
			Assert.Equal(expected, TimeHelper.CreateHHMMSSTimeString(seconds));
		}

		[Fact]
		public void SeededRandomRepeatsAndStaysInRange()
		{
			var a = new MathRandom(42UL);
			var b = new MathRandom(42UL);
			// Equal seeds give equal sequences, and Range(3, 7) excludes 7. Fifty draws must hit
			// all four values 3 to 6, while the float Range stays within both ends.
			int[] first = Enumerable.Range(0, 50).Select(x => a.Range(3, 7)).ToArray();
			Assert.Equal(first, Enumerable.Range(0, 50).Select(x => b.Range(3, 7)).ToArray());
			Assert.All(first, x => Assert.InRange(x, 3, 6));
			Assert.Equal(4, first.Distinct().Count());
			Assert.InRange(a.Range(-1.0f, 1.0f), -1.0f, 1.0f);
		}

		[Fact]
		public void Utf16EscapesRoundTripAndUtf8KeepsAscii()
		{
			Assert.Equal("\\u3042\\u0041", StringHelper.EscapeUTF16("あA"));
			Assert.Equal("あA", StringHelper.UnEscapeUTF16("\\u3042\\u0041"));
			Assert.Equal("a\\xe38182", StringHelper.EscapeUTF8("aあ"));
		}

		[Fact]
		public void SetLayerReachesEveryChildAndNoMaterialGivesNull()
		{
			var root = new GameObject("Root");
			var child = new GameObject("Child");
			child.transform.SetParent(root.transform);
			new GameObject("Grandchild").transform.SetParent(child.transform);
			// SetLayer must reach the grandchild, not only direct children. SearchAllMaterials
			// gives null with no materials and one entry once the Image has a material.
			GraphicsUtility.SetLayer(root.transform, 5);

			Assert.All(root.GetComponentsInChildren<Transform>(), x => Assert.Equal(5, x.gameObject.layer));
			Assert.Null(GraphicsUtility.SearchAllMaterials(root));
			child.AddComponent<Image>().material = new Material();
			Assert.Single(GraphicsUtility.SearchAllMaterials(root));
		}
	}
}
