/*
 * Copies a string to the Android system clipboard through Unity's Java bridge. The MonoBehaviour
 * lifecycle methods are empty, and all the work is done by the static methods.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Utility.Miscellaneous {
	public class Clipboard : MonoBehaviour {

		// Use this for initialization
		void Start() {

		}

		// Update is called once per frame
		void Update() {

		}

		public static void CopyToClipboard( string str)
		{
			copyToClipboard(str);
		}

		private static void copyToClipboard(string str)
		{
			AndroidJavaClass unity_class = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			// The current activity is read from UnityPlayer's static field and is then used both
			// to post the work and to reach the clipboard service.
			AndroidJavaObject activity   = unity_class.GetStatic<AndroidJavaObject>("currentActivity");

			// The clipboard work is posted to the activity's UI thread, so CopyToClipboard can
			// return before the clip is set.
			activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				var m_clipboard = activity.Call <AndroidJavaObject>("getSystemService", "clipboard");
				var m_clipboard_class = new AndroidJavaClass("android.content.ClipData");
				// newPlainText takes a label and the text; the label is left empty here.
				var m_content = m_clipboard_class.CallStatic<AndroidJavaObject>("newPlainText", string.Empty, str);
				m_clipboard.Call("setPrimaryClip", m_content);
			}));
		}
	}
}
