/*
 * Runs the game's resident services (localisation tables, the audio manager and the resident
 * dialog and toast UI) inside a headless engine host and checks their behaviour one frame at a
 * time. Each test gets a freshly reset host, a new temporary persistent-data folder, the Japanese
 * language and one frame run on a CheckResident object, so every service exists before the test
 * body starts. The helpers read state back from the running objects: which child AudioSources of
 * the audio manager are playing, and what text a named child Text shows. No test depends on
 * another, because the constructor rebuilds all of this state every time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using Xunit;

namespace Arrow.Tests
{
	/// <summary>
	/// Localisation, sound, dialogs and toasts as the program joins them: a scene's
	/// CheckResident makes ResidentManager, which creates LocalizeTable, AudioManager/DSM and the
	/// resident UI. Then the rules those jobs rest on.
	/// </summary>
	public class ServicesTests
	{
		public ServicesTests()
		{
			EngineHost.Reset();
			Arrow.Host.Scenes.Register();
			// The "N" format gives 32 hex digits with no hyphens, so each test instance writes to
			// its own folder and never sees save files left by an earlier test.
			EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "arrow-services-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(EngineHost.PersistentDataPath);
			LocalizeInfo.SetLanguage(LocalizeInfo.Language.JP);
			new GameObject("Scene").AddComponent<CheckResident>();
			// One frame is needed so CheckResident's frame-driven setup runs; without it the audio
			// manager object and the resident UI that the tests look up by name would not exist
			// yet.
			EngineHost.RunFrame();
		}

		private static List<AudioSource> playing()
		{
			// Inactive children are skipped by GetComponentsInChildren by default, and stopped or
			// paused sources are filtered out here, so the list holds exactly what is audible now.
			return GameObject.Find("_AudioManagerTanzania").GetComponentsInChildren<AudioSource>().Where(x => x.isPlaying).ToList();
		}

		private static string shown(Component screen, string child)
		{
			return screen.transform.Find(child).GetComponent<Text>().text;
		}

		/// <summary>The language switch as the option screen makes it.</summary>
		private static void switchLanguage(string code)
		{
			// Setting the code alone does nothing visible: Reflesh must follow so the table is
			// reloaded for the new code.
			LocalizeTable.UseCode = code;
			LocalizeTable.Reflesh();
		}

		// ---- jobs ----

		[Fact]
		public void TextsComeFromTheTableInTheChosenLanguage()
		{
			Assert.Equal("アプリを終了しますか？", LocalizeTable.GetText("SELECT_MESSAGE_APPLICATION_QUIT"));

			// Both the language setting and the table code are switched, because LocalizeText on a
			// new label reads the table that is loaded at that moment.
			LocalizeInfo.SetLanguage(LocalizeInfo.Language.KR);
			switchLanguage("KR");
			var label = new GameObject("Label").AddComponent<Text>();
			label.text = "SELECT_APPLICATION_QUIT";
			label.gameObject.AddComponent<LocalizeText>();
			// The frame lets LocalizeText run and replace the id in the label with the Korean
			// entry.
			EngineHost.RunFrame();

			Assert.Equal("종료", label.text);
			Assert.Equal("kr", LocalizeTable.UseCodeLower);
		}

		[Fact]
		public void SoundCallsStartAndStopSources()
		{
			CommonSE.PlayOK();
			AudioManager.LoadClipBGM("BGM_HOME");
			AudioManager.PlayBGM("BGM_HOME");

			// The BGM loop and the OK sound play at the same time on separate sources; the names
			// are sorted so the check does not depend on child order.
			Assert.Equal(new[] { "bgm_home_loop", "menu_normal_deside" }, playing().Select(x => x.clip.name).OrderBy(x => x));
			Assert.True(AudioManager.IsPlayingBGM());

			AudioManager.StopAll();
			Assert.Empty(playing());
			Assert.False(AudioManager.IsPlayingBGM());
		}

		[Fact]
		public void DialogReturnsTheButtonPressedAndToastGoesAway()
		{
			var results = new List<MessageBox.ResultType>();
			var box = MessageBox.Instantiate(new MessageBox.Arg("削除しますか？").SetFrameType("BasicYesNo").AddOnFinished(results.Add));
			// Dialogs are parented under the front layer of the resident 2D UI, so they draw above
			// the scene.
			Assert.Same(ResidentUI2D.GetFrontGameObject().transform, box.transform.parent);
			Assert.Equal("削除しますか？", shown(box, "m_message_text"));

			// The box only takes button presses after OnOpenEnd; then OnYes records the result and
			// OnCloseEnd starts teardown, which finishes on the next frame.
			box.OnOpenEnd();
			box.OnYes();
			box.OnCloseEnd();
			EngineHost.RunFrame();
			Assert.Equal(new[] { MessageBox.ResultType.YES }, results);
			// Unity's overloaded == reports a destroyed object as null, which is how the test sees
			// that the box is gone.
			Assert.True(box == null);

			var toast = Toast.Instantiate(new Toast.Arg("保存しました"));
			Assert.Equal("保存しました", shown(toast, "m_message_text"));
			// The toast is given its display time converted to frames at 30 per second, plus one
			// more frame, before it is expected to have removed itself.
			EngineHost.RunFrames((int)(toast.DisplayTime * 30) + 1);
			Assert.True(toast == null);
		}

		// ---- localisation rules ----

		[Theory]
		[InlineData("TIME_REMAIN", "残り3時間5分")]
		[InlineData("NO_SUCH_TEXT", "")]
		[InlineData(null, "")]
		public void GetTextFormatsArgumentsAndAnswersEmptyForUnknownIds(string id, string expected)
		{
			// The extra arguments are ignored when the id has no placeholders; an unknown id and a
			// null id both yield "" instead of throwing.
			Assert.Equal(expected, LocalizeTable.GetText(id, 3, 5, 0L));
		}

		[Theory]
		[InlineData("TW", "結束")]
		[InlineData("CN", "終了")]
		[InlineData("JPN", "종료")]
		public void LanguageWithoutTableFallsBackToJapaneseAndBadCodeKeepsTheTable(string code, string expected)
		{
			// Switching to KR first makes the result of a rejected code visible: with "JPN" the
			// Korean table is still in use, while a valid code without its own table loads the
			// Japanese one.
			switchLanguage("KR");
			switchLanguage(code);
			Assert.Equal(expected, LocalizeTable.GetText("SELECT_APPLICATION_QUIT"));
		}

		[Fact]
		public void LocalizeTextKeepsTextForUnknownIdButTextLocalizeEmptiesIt()
		{
			var kept = new GameObject("Kept").AddComponent<Text>();
			kept.text = "Lv.10";
			kept.gameObject.AddComponent<LocalizeText>();
			var emptied = new GameObject("Emptied").AddComponent<Text>();
			// textLocalize looks up the string immediately and writes the result, so an id missing
			// from the table leaves "" in the label; LocalizeText instead leaves the original text
			// untouched.
			emptied.textLocalize("Lv.10");
			EngineHost.RunFrame();

			Assert.Equal("Lv.10", kept.text);
			Assert.Equal("", emptied.text);
		}

		[Fact]
		public void LocalizeImageNamesFollowTheLanguageCode()
		{
			switchLanguage("TW");
			var image = new GameObject("Icon").AddComponent<LocalizeImage>();
			// The trailing "@jp" is rewritten with the lower-case current code, so
			// "Menu/Title/logo@jp" becomes "Menu/Title/logo@tw", and the loaded sprite carries the
			// last path segment as its name.
			image.SetSprite("", "Menu/Title/logo@jp");

			Assert.True(image.Localize);
			Assert.Equal("Menu/Title/logo@tw", image.LocalizedSpriteName);
			Assert.Equal("logo@tw", image.sprite.name);
		}

		// ---- sound rules ----

		[Fact]
		public void VoiceLimitTakesOverTheOldestSoundOfItsGroup()
		{
			var handles = new List<int>();
			// The frame between plays gives each sound a distinct start time, so "oldest" is well
			// defined when the group limit of four is hit and the fifth play takes over the first
			// slot.
			for (int i = 0; i < 5; i++)
			{
				handles.Add(AudioManager.PlaySECommon("MENU_SELECT"));
				EngineHost.RunFrame();
			}

			Assert.DoesNotContain(AudioManager.INVALID_HANDLE, handles);
			Assert.Equal(4, playing().Count);
			Assert.False(AudioManager.IsPlaying(handles[0]));
			Assert.True(handles.Skip(1).All(AudioManager.IsPlaying));
		}

		[Fact]
		public void RestartAllResumesThePausedSoundsAndLeavesStoppedOnesStopped()
		{
			AudioManager.LoadClipBGM("BGM_HOME");
			AudioManager.PlayBGM("BGM_HOME");
			// The sound effect is stopped before the pause, so the only playing source at that
			// point is the BGM.
			AudioManager.Stop(AudioManager.PlaySECommon("MENU_SELECT"));
			AudioSource bgm = playing().Single();

			AudioManager.PauseAll();
			Assert.Empty(playing());
			AudioManager.RestartAll();

			Assert.Equal(new[] { bgm }, playing());
		}

		[Fact]
		public void UnknownCueGetsNoHandleAndAnOldPlayIdMissesTheSoundNowInItsSlot()
		{
			Assert.Equal(AudioManager.INVALID_HANDLE, AudioManager.PlaySECommon("NO_SUCH_CUE"));

			int old_handle = AudioManager.PlaySECommon("MENU_CANCEL");
			AudioManager.Stop(old_handle);
			int new_handle = AudioManager.PlaySECommon("MENU_CANCEL");
			// Stopping with the old handle after the slot has been reused must leave the new sound
			// playing: the handle identifies one play, not only a slot.
			AudioManager.Stop(old_handle);

			Assert.NotEqual(old_handle, new_handle);
			Assert.True(AudioManager.IsPlaying(new_handle));
		}

		[Fact]
		public void VolumeIsBankTimesMasterTimesCategory()
		{
			AudioManager.LoadClipBGM("BGM_HOME");
			AudioManager.PlayBGM("BGM_HOME");
			AudioSource source = playing().Single();
			// The bank volume alone gives 0.8 at default category volumes.
			Assert.Equal(0.8f, source.volume, 3);

			AudioManager.SetVolume(AudioManager.CategoryType.BGM, 0.5f);
			AudioManager.SetVolume(AudioManager.CategoryType.MASTER, 2.0f);
			// A master of 2.0 still yields 0.8 × 0.5 = 0.4, so the master factor is held at 1 at
			// most.
			Assert.Equal(0.4f, source.volume, 3);
			AudioManager.SetVolume(AudioManager.CategoryType.MASTER, 0.5f);
			AudioManager.SetVolume(AudioManager.CategoryType.SE, 0.0f);
			// Master 0.5 gives 0.8 × 0.5 × 0.5 = 0.2; the SE category set to 0 does not affect a
			// BGM source.
			Assert.Equal(0.2f, source.volume, 3);
		}

		[Theory]
		[InlineData(0.0f, 30)]
		[InlineData(0.5f, 15)]
		public void LoopHeadBgmPlaysTwoSourcesAndFadesOutBeforeStopping(float fade_time, int fade_frames)
		{
			AudioManager.LoadClipBGM("BGM_TITLE");
			AudioManager.PlayBGM("BGM_TITLE");
			// A loop-head BGM uses two sources, a one-shot head and a looping body, so one source
			// reports loop false and the other true.
			Assert.Equal(new[] { false, true }, playing().Select(x => x.loop).OrderBy(x => x));

			// A zero fade stops through the bank's release time (1 s); a given fade time fades the slots.
			AudioManager.StopBGM(fade_time);
			// Two frames before the expected end both sources must still be playing at reduced
			// volume; three frames later both must be stopped. This brackets a fade of 30 frames
			// for the 1 s release time and 15 frames for a 0.5 s fade.
			EngineHost.RunFrames(fade_frames - 2);
			Assert.Equal(2, playing().Count);
			Assert.True(playing().All(x => x.volume < 0.8f));
			EngineHost.RunFrames(3);
			Assert.Empty(playing());
		}

		// ---- dialog and toast rules ----

		[Fact]
		public void ButtonsBeforeTheOpenEndAreIgnoredAndDestroyReportsCancel()
		{
			var results = new List<MessageBox.ResultType>();
			var box = MessageBox.Instantiate(new MessageBox.Arg("x").SetFrameType("BasicOk").AddOnFinished(results.Add));
			// The box has not reached its open end yet, so this press is dropped and no result is
			// recorded.
			box.OnOk();
			Assert.Empty(results);

			MessageBox.Destroy(box);
			EngineHost.RunFrame();
			// Destroying a box that got no answer still calls the finished callbacks once, with
			// CANCEL, on the following frame.
			Assert.Equal(new[] { MessageBox.ResultType.CANCEL }, results);
		}

		[Fact]
		public void NotCancelableDialogRefusesCancelButTakesNo()
		{
			var results = new List<MessageBox.ResultType>();
			var box = MessageBox.Instantiate(new MessageBox.Arg("x").SetFrameType("BasicYesNo").SetCancelable(false)
				.SetAutoFadeoutStart(false).AddOnFinished(results.Add));
			box.OnOpenEnd();
			box.OnCancel();
			box.OnNo();

			// Without the automatic fade-out the result comes at the press and the box stays.
			Assert.Equal(new[] { MessageBox.ResultType.NO }, results);
			Assert.True(box != null);
		}
	}
}
