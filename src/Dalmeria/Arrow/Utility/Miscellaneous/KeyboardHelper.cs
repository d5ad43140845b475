/*
 * Manages one on-screen keyboard session in static state. StartInput opens the keyboard and shows
 * a Fader overlay, callers poll IsInputDone and read GetInput, and EndInput fades the overlay and
 * ends the session. StartInput refuses while a keyboard is open, and EndInput does nothing without
 * one.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Residence;
namespace Dalmeria.Arrow.Utility.Miscellaneous
{
	public static class KeyboardHelper
	{
		private static TouchScreenKeyboard s_keyboard;
		private static bool s_is_button_disable;
		private static Fader s_fader;

		public static bool StartInput(string msg, bool is_button_disable = true)
		{
			if (s_keyboard != null) {
				DebugLog.System("StartInput:Keyboard Started", DebugLog.Level.INFO);
				return false;
			}

			s_is_button_disable = is_button_disable;

			// A new overlay object is created for each session under the main UI object.
			var fader_object = Fader.CreateFaderObject(ResidentUI2D.GetMainGameObject());
			s_fader = fader_object.GetComponent<Fader>();
			s_fader.TargetAlpha = 0.5f;
			s_fader.FadeIn(fade_time: 0.25f);

			// テキストエリアにデフォルトテキストを入力
			s_keyboard = TouchScreenKeyboard.Open(msg);

			return true;
		}

		public static void EndInput()
		{
			if (s_keyboard == null) {
				DebugLog.System("EndInput:Keyboard Ended", DebugLog.Level.INFO);
				return;
			}

			// Capturing the current fader lets the callback tell whether another StartInput
			// replaced s_fader before this fade ended. If it did not, callbackFadeOut clears
			// s_fader. If it did, the callback destroys only its own overlay and leaves the new
			// one in place.
			var fader = s_fader;
			s_fader.FadeOut(new UnityAction(() => {
				if (s_fader == fader) {
					callbackFadeOut();
				}
				else if (fader != null) {
					UnityEngine.Object.Destroy(fader.gameObject);
				}
			}), 0.25f);
			// Clearing here makes GetInput return empty afterwards, so the text must be read
			// before EndInput.
			s_keyboard = null;
		}

		public static bool IsInputDone()
		{
			if (s_keyboard == null) {
				return false;
			}

			// Done, closed and canceled all return true, so IsInputDone does not tell a canceled
			// entry apart from a finished one.
			if ((s_keyboard.done) ||
				(!s_keyboard.active) ||
				s_keyboard.wasCanceled
				) {
				return true;
			}
			return false;
		}
		public static string GetInput()
		{
			if (s_keyboard == null) {
				return string.Empty;
			}
			return s_keyboard.text;
		}

		private static void callbackFadeOut()
		{
			if (s_fader != null) {
				UnityEngine.Object.Destroy(s_fader.gameObject);
				s_fader = null;
			}
		}
	}
}
