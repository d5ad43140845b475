// Part of the engine stand-in (stubs/UnityEngine): touch input from EngineHost; there is no keyboard.
namespace UnityEngine
{
	/// <summary>Touches are what the host set (EngineHost.SetTouches / Tap).</summary>
	public static class Input
	{
		private static bool s_multi_touch_enabled = true;

		public static bool multiTouchEnabled { get { return s_multi_touch_enabled; } set { s_multi_touch_enabled = value; } }

		public static Touch[] touches
		{
			get
			{
				Touch[] all = EngineHost.Touches;
				if (!s_multi_touch_enabled && all.Length > 1)
				{
					return new Touch[] { all[0] };
				}
				return (Touch[])all.Clone();
			}
		}

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		/// <summary>No keys exist here (a phone's back button is never pressed).</summary>
		public static bool GetKeyUp(KeyCode key)
		{
			return EngineHost.KeyUp == key;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return false;
		}
	}

	/// <summary>One finger on the screen.</summary>
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	/// <summary>Keys (only the ones the game names).</summary>
	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	/// <summary>
	/// The on-screen keyboard. Nobody types here: Open gives a keyboard already done with its
	/// starting text, as if the player confirmed it unchanged.
	/// </summary>
	public class TouchScreenKeyboard
	{
		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get; private set; }
		public bool wasCanceled { get; private set; }

		public static TouchScreenKeyboard Open(string text)
		{
			TouchScreenKeyboard keyboard = new TouchScreenKeyboard();
			keyboard.text = text ?? "";
			keyboard.done = true;
			return keyboard;
		}
	}
}
