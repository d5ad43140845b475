/*
 * Turns two server response shapes, crusade stage rewards and a lottery draw result, into one
 * reward model: the money amount, the crusade currency amount and a list of item ID/count pairs.
 * The two constructors copy the same fields in the same way.
 */
using System.Collections.Generic;
using Dalmeria.Arrow.Utility;
using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Menu.Crusade
{
	public class MenuCrusadeItemInfo
	{
		public class Item
		{
			public Item(int id, int num)
			{
				ID = id;
				Num = num;
			}
			public int ID { get; protected set; }
			public int Num { get; protected set; }
		}

		public int Money { get; protected set; }
		public int MoneyCrusade { get; protected set; }
		/// <summary>
		/// Backed by an array, so callers can read and count the items, but Add or Remove through
		/// this interface throws NotSupportedException.
		/// </summary>
		public ICollection<Item> Items {
			get {
				return m_items;
			}
		}

		private Item[] m_items;

		public MenuCrusadeItemInfo(ApiArrowCrusadeStatusReceive.JSONDataCrusadeRewards data)
		{
			Money = data.money;
			MoneyCrusade = data.moneyCrusade;
			// Sized from the response's item count, so an empty list gives an empty array, not
			// null.
			m_items = new Item[data.items.Count];
			for (int i = 0; i < m_items.Length; ++i) {
				var it = data.items[i];
				m_items[i] = new Item(it.id, it.num);
			}
		}
		public MenuCrusadeItemInfo(ApiArrowCrusadeDrawLotsReceive.JSONData data)
		{
			Money = data.money;
			MoneyCrusade = data.moneyCrusade;
			m_items = new Item[data.items.Count];
			for (int i = 0; i < m_items.Length; ++i) {
				var it = data.items[i];
				m_items[i] = new Item(it.id, it.num);
			}
		}
	}
}
