/*
 * Holds message strings in a list, in the order they are added.
 */
using System.Collections.Generic;

namespace Dalmeria.Arrow.Menu.EventInfo
{
	/// <summary>
	/// Webビューのページから届いたメッセージ（"Home/..." などの文字列を届いた順に持つ）
	/// </summary>
	public class WebViewerMessage
	{
		public List<string> msg_list = new List<string>();
	}
}
