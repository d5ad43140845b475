// Replacement of the Boomlagoon JSON library, written from the calls the game's code makes.

using System.Collections.Generic;

namespace Boomlagoon.JSON
{
	public static class Extensions
	{
		/// <summary>
		/// Removes and returns the last item of the list.
		/// </summary>
		public static T Pop<T>(this List<T> list)
		{
			int last = list.Count - 1;
			T item = list[last];
			list.RemoveAt(last);
			return item;
		}
	}
}
