// Plain stand-in for the game's web view: on a phone this wraps the native web view plugin;
// here no page is loaded or drawn. It keeps the URL and margins it was shown with, and no page
// ever sends a message.
using UnityEngine;
using Dalmeria.Arrow.Menu.EventInfo;

namespace Dalmeria.Arrow.Utility.UI
{
	/// <summary>
	/// Webページを画面の一部に重ねて表示する（端末のWebビュー）
	/// </summary>
	public class WebViewer : MonoBehaviour
	{
		/// <summary>表示中のURL</summary>
		[SerializeField]
		string m_url;

		/// <summary>画面端からの余白（ピクセル）: 左, 上, 右, 下</summary>
		[SerializeField]
		int[] m_margins = new int[4];

		/// <summary>表示中かどうか</summary>
		[SerializeField]
		bool m_is_active;

		/// <summary>
		/// 指定URLのページを、画面端から指定の余白をあけて表示する
		/// </summary>
		public void Show(string url, int left, int top, int right, int bottom)
		{
			m_url = url;
			m_margins = new int[] { left, top, right, bottom };
			m_is_active = true;
		}

		/// <summary>ページを閉じる。以後 IsActive は false</summary>
		public void Hide()
		{
			m_is_active = false;
		}

		/// <summary>表示中かどうか</summary>
		public bool IsActive()
		{
			return m_is_active;
		}

		/// <summary>
		/// ページから届いたメッセージを1件取り出す。なければ null
		/// （ページを読み込まないので届くことはない）
		/// </summary>
		public WebViewerMessage PollMessage()
		{
			return null;
		}

		/// <summary>ビューを閉じてオブジェクトごと破棄する</summary>
		public void Destroy()
		{
			Hide();
			GameObject.Destroy(gameObject);
		}
	}
}
