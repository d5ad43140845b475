/*
 * Adds ForEach extensions to any IEnumerable that run each item through an action in enumeration
 * order, optionally passing a zero-based index.
 */
using System;
using System.Collections.Generic;

namespace Dalmeria.Arrow.Utility.Linq.ForEach
{
	public static class AppendEnumerable
	{
		/// <summary>
		/// Only walks the sequence so its side effects run, for example to force a lazy Select; the
		/// items themselves are discarded.
		/// </summary>
		public static void ForEach<TSource>(this IEnumerable<TSource> source)
		{
			var enumerator = source.GetEnumerator();
			while (enumerator.MoveNext()) { }
		}

		public static void ForEach<TSource>(this IEnumerable<TSource> source, Action<TSource> action)
		{
			foreach (var item in source) {
				action(item);
			}
		}
		public static void ForEach<TSource>(this IEnumerable<TSource> source, Action<TSource, int> action)
		{
			// The index starts at 0 and rises by one per item, so the third item gets 2.
			var counter = 0;

			foreach (var item in source) {
				action(item, counter++);
			}
		}
	}
}
