/*
 * Builds one row of the sell dialog. Instantiate(Arg) loads the row prefab from Resources, stores
 * the Arg, and fills in the localized item name, the "×N" count and a CharIcon holding the item id
 * and owned count. The row is not parented here; ShopSell.SetShopSellItemData attaches it to its
 * list panel. Nothing in this class changes Result, so OnDestroy reports CANCEL to the OnFinished
 * listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using Dalmeria.Arrow.Utility.Linq.ForEach;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Menu.Shop
{
	public class ShopSellItem : MonoBehaviour
	{
		public enum ResultType
		{
			OK,
			CLOSE,
			CANCEL
		}

		[Serializable]
		public class OnFinishedEvent : UnityEvent<ResultType>
		{
		}

		[Serializable]
		public class Arg
		{
			[SerializeField]
			private string m_message;
			[SerializeField]
			private string m_frame_type = "ShopSellItem";
			[SerializeField]
			private bool m_is_cancelable = true;

			[SerializeField]
			private int m_item_count;

			/// <summary>
			/// A single item, whose Id drives both the localized name key and the icon.
			/// </summary>
			[SerializeField]
			private GameConstParameter.ItemDataType m_item_list;

			[SerializeField]
			private OnFinishedEvent m_on_finished = new OnFinishedEvent();

			public string Message
			{
				get
				{
					return m_message;
				}

				private set
				{
					m_message = value;
				}
			}
			public string FrameType
			{
				get
				{
					return m_frame_type;
				}

				private set
				{
					m_frame_type = value;
				}
			}
			public bool IsCancelable
			{
				get
				{
					return m_is_cancelable;
				}

				set
				{
					m_is_cancelable = value;
				}
			}

			public GameConstParameter.ItemDataType Item
			{
				get
				{
					return m_item_list;
				}

				set
				{
					m_item_list = value;
				}
			}
			public int ItemNum
			{
				get
				{
					return m_item_count;
				}

				set
				{
					m_item_count = value;
				}
			}
			public OnFinishedEvent OnFinished
			{
				get
				{
					return m_on_finished;
				}

				set
				{
					m_on_finished = value;
				}
			}

			/// <summary>
			/// The count is taken as given; the row shows it both as text and as the icon's
			/// OwnedCount.
			/// </summary>
			public Arg(GameConstParameter.ItemDataType sell_item, int item_num)
			{
				Item = sell_item;
				ItemNum = item_num;
			}

			public Arg AddOnFinished(UnityAction<ResultType> call)
			{
				OnFinished.AddListener(call);
				return this;
			}
		}

		private ShopSellItem()
		{
		}
		private const string m_prefab_dir = "Menu/Shop/";

		[SerializeField]
		private ResultType m_result = ResultType.CANCEL;
		public string Message
		{
			get
			{
				return m_arg.Message;
			}
		}
		public OnFinishedEvent OnFinished
		{
			get
			{
				return m_arg.OnFinished;
			}

			set
			{
				m_arg.OnFinished = value;
			}
		}
		public ResultType Result
		{
			get
			{
				return m_result;
			}

			private set
			{
				m_result = value;
			}
		}

		[SerializeField]
		private Arg m_arg;

		[SerializeField]
		private Text m_item_text;

		[SerializeField]
		private Text m_count_text;

		[SerializeField]
		private GameObject m_set_icon;
		

		public static ShopSellItem Instantiate(Arg arg)
		{
			string prefabName = m_prefab_dir + arg.FrameType;
			ShopSellItem itemData
			= ((GameObject)Instantiate(Resources.Load(prefabName))).GetComponent<ShopSellItem>();

			// 引数渡し
			itemData.setArg(arg);

			// The name key is "ITEMNAME_TXT_" followed by the item's Id. With ItemNum 3 the count
			// label reads "×3".
			itemData.m_item_text.text = LocalizeTable.GetText("ITEMNAME_TXT_" + arg.Item.Id);
			itemData.m_count_text.text = "×" + arg.ItemNum.ToString();

			CharIcon item_icon 
				= itemData.m_set_icon.GetComponent<CharIcon>();

			// OwnedCount is set before SetIcon, and the icon id is the string Id parsed to an int.
			item_icon.OwnedCount = arg.ItemNum;
			item_icon.SetIcon(int.Parse(arg.Item.Id),0);
			return itemData;
		}

		/// <summary>
		/// Loads the row prefab with no Arg and no text, leaving m_arg as the prefab serialized it.
		/// </summary>
		public static ShopSellItem Instantiate()
		{
			string prefabName = "Menu/Shop/ShopSellItem";
			ShopSellItem itemData
			= ((GameObject)Instantiate(Resources.Load(prefabName))).GetComponent<ShopSellItem>();

			return itemData;
		}

		/// <summary>
		/// This overload takes a ShopSell and destroys that object's GameObject.
		/// </summary>
		public static void Destroy(ShopSell arg)
		{
			Destroy(arg.gameObject);
		}

		public void OnDestroy()
		{
			// 終了を知らせる
			OnFinished.Invoke(Result);
		}

		private void Update()
		{
		}
		
		/// <summary>
		/// Destroy(gameObject) goes to Object.Destroy, since this class's static Destroy accepts
		/// only a ShopSell.
		/// </summary>
		public void OnCloseEnd()
		{
			Destroy(gameObject);
		}



		private void setArg(Arg arg)
		{
			m_arg = arg;
		}
	}
}
