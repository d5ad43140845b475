/*
 * Shows a sell-confirmation dialog for a list of items and carries out the sale. Instantiate(Arg)
 * stores the Arg and builds one ShopSellItem row per item, with the total income and the money
 * before and after. It then places the dialog under the front UI root, replacing any earlier one.
 * OnOk sends the items to the "shop/sell" endpoint once. On success it updates ShopMain and the
 * local item counts and records OK; on error it records CANCEL. Both paths start the exit
 * animation, OnCancel records CLOSE, and OnDestroy reports Result to the OnFinished listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using Dalmeria.Arrow.Utility.Linq.ForEach;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Menu.Shop
{
	public class ShopSell : MonoBehaviour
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
			private string m_frame_type = "ShopSell";
			[SerializeField]
			private bool m_is_cancelable = true;

			/// <summary>
			/// Parallel to m_item_list: entry i is how many of ItemList[i] to sell, and every loop
			/// here reads both lists by the same index.
			/// </summary>
			[SerializeField]
			private List<int> m_item_count;

			[SerializeField]
			private List<GameConstParameter.ItemDataType> m_item_list;

			[SerializeField]
			private OnFinishedEvent m_on_finished = new OnFinishedEvent();

			/// <summary>
			/// Used only by the sale's success handler, which calls SetJsonCommonData and
			/// UpdateUserInfo on it. The item-list constructor leaves it null unless one is passed.
			/// </summary>
			[SerializeField]
			private ShopMain m_main;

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

			public List<GameConstParameter.ItemDataType> ItemList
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
			public List<int> ItemNum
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

			public ShopMain ScriptShopMain
			{
				get
				{
					return m_main;
				}
				set
				{
					m_main = value;
				}
			}
			/// <summary>
			/// Sets only the message and leaves both item lists null, while Instantiate(Arg) builds
			/// its rows from ItemList.Count.
			/// </summary>
			public Arg(string message)
			{
				Message = message;
			}

			/// <summary>
			/// Leaves Message null, so setArg keeps the prefab's own message text.
			/// </summary>
			public Arg(List<GameConstParameter.ItemDataType> sell_item_list, List<int> item_num , ShopMain scmain = null)
			{
				ItemList = sell_item_list;
				ItemNum = item_num;
				ScriptShopMain = scmain;
			}

			public Arg AddOnFinished(UnityAction<ResultType> call)
			{
				OnFinished.AddListener(call);
				return this;
			}
		}
		private const string m_prefab_dir = "Menu/Shop/";

		/// <summary>
		/// This default is what OnDestroy reports if no handler has set Result.
		/// </summary>
		[SerializeField]
		private ResultType m_result = ResultType.CANCEL;
		public string Message
		{
			get
			{
				return m_arg.Message;
			}
		}
		public bool IsCancelable
		{
			get
			{
				return m_arg.IsCancelable;
			}

			set
			{
				m_arg.IsCancelable = value;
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
		public bool IsFrameDisplay
		{
			get
			{
				return m_is_frame_display;
			}

			set
			{
				m_is_frame_display = value;
			}
		}
		public bool IsTextDisplay
		{
			get
			{
				return m_is_text_display;
			}

			set
			{
				m_is_text_display = value;
			}
		}

		public Transform WindowResize
		{
			get
			{
				return m_window_trans;
			}

			set
			{
				m_window_trans = value;
			}
		}
		public Transform SellPanel
		{
			get
			{
				return m_sell_panel;
			}

			set
			{
				m_sell_panel = value;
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

		private ShopSell()
		{
		}

		[SerializeField]
		private Arg m_arg;

		[SerializeField]
		private bool m_is_frame_display;

		[SerializeField]
		private bool m_is_text_display;

		/// <summary>
		/// Not serialized, so every new dialog starts with no sale sent.
		/// </summary>
		private bool m_is_sent;

		[SerializeField]
		private Animator m_animator;

		[SerializeField]
		private Text m_message_text;

		[SerializeField]
		private Transform m_item_list_panel;

		[SerializeField]
		private Text m_income_num;

		[SerializeField]
		private Text m_money_diff;

		[SerializeField]
		private Transform m_window_trans;

		[SerializeField]
		private Transform m_sell_panel;

		[SerializeField]
		private GameObject m_loading_indicator_prefab;

		public static ShopSell Instantiate(Arg arg)
		{
			string prefabName = m_prefab_dir + arg.FrameType;
			ShopSell ssframe
			= ((GameObject)Instantiate(Resources.Load(prefabName))).GetComponent<ShopSell>();

			// 引数渡し
			ssframe.setArg(arg);

			// StartCoroutine runs a coroutine up to its first yield at once, and
			// procSyncGetSellItem has none before yield break. The item rows and totals are
			// therefore built before Instantiate returns.
			ssframe.StartCoroutine(ssframe.procSyncGetSellItem());

			// 子オブジェクトとして配置
			GameObject parent = ResidentUI2D.GetFrontGameObject();
			if (parent)
			{
				// Destroy(x) binds to the static Destroy(ShopSell), which removes each earlier
				// dialog's GameObject. The new dialog is not a child yet, so it is not removed.
				parent.GetComponentsInChildren<ShopSell>().ForEach(x => Destroy(x));

				ssframe.transform.SetParent(parent.transform, false);
			}

			return ssframe;
		}
		/// <summary>
		/// Loads the same prefab without setArg or item rows, so m_arg is whatever the prefab
		/// serialized.
		/// </summary>
		public static ShopSell Instantiate()
		{
			string prefabName = "Menu/Shop/ShopSell";
			ShopSell ssframe
			= ((GameObject)Instantiate(Resources.Load(prefabName))).GetComponent<ShopSell>();

			// 子オブジェクトとして配置
			GameObject parent = ResidentUI2D.GetFrontGameObject();
			if (parent)
			{
				parent.GetComponentsInChildren<ShopSell>().ForEach(x => Destroy(x));

				ssframe.transform.SetParent(parent.transform, false);
			}

			return ssframe;
		}
		private IEnumerator<object> procSyncGetSellItem()
		{
			SetShopSellItemData();
			yield break;
		}

		private IEnumerator<object> procSyncShopSell()
		{
			// The loading indicator is parented to the front UI root when there is one, and placed
			// 80 units below its origin.
			GameObject indicator = Instantiate(m_loading_indicator_prefab) as GameObject;

			GameObject ui_2d_front = ResidentUI2D.GetFrontGameObject();
			if(ui_2d_front)
			{
				indicator.transform.SetParent(ui_2d_front.transform,false);
			}

			indicator.transform.localPosition = new Vector3(0, -80);
			indicator.SetActive(true);

			ApiArrowShopSellSend.JSONData jsonsend = new ApiArrowShopSellSend.JSONData();
			ApiArrowShopSellReceive.JSONData jreceieve = new ApiArrowShopSellReceive.JSONData();

			jsonsend.sellItems = new List<ApiArrowShopSellSend.JSONDataSellItems>();
			// Item ids are held as strings and parsed here; a non-numeric Id makes int.Parse throw
			// before any request is sent.
			for (int i=0;i< m_arg.ItemList.Count; i++)
			{
				ApiArrowShopSellSend.JSONDataSellItems data = new ApiArrowShopSellSend.JSONDataSellItems();
				data.id = int.Parse(m_arg.ItemList[i].Id);
				data.num = m_arg.ItemNum[i];

				jsonsend.sellItems.Add(data);

			}

			// jreceieve is the object the reply is read into; the success handler gets the reply
			// back through y.Responce.
			HTTPConnection http
			 = HTTPConnection.Run("shop/sell"
							   , jsonsend
							   , jreceieve
				);

			http.OnSuccess.AddListener
			(
			   y =>
			   {

				   var responce
					= y.Responce as ApiArrowShopSellReceive.JSONData;

				   m_arg.ScriptShopMain.SetJsonCommonData(responce.ToJSONObject(),http);
				   m_arg.ScriptShopMain.UpdateUserInfo();

				   var cGameParameter
				   = GameParameter.GetInstance();

				   // Mirrors the sale locally by subtracting each sold count; for example, selling
				   // 3 of item 101 calls AddItem(101, -3).
				   for (int i=0;i<jsonsend.sellItems.Count;i++)
				   {
					   cGameParameter.AddItem(jsonsend.sellItems[i].id, -jsonsend.sellItems[i].num);
				   }

				   DebugLog.Use9528("ShopSell: OnSuccess", DebugLog.Level.INFO);

				   // Result is set before startFadeout, so OnDestroy later reports OK.
				   Result = ResultType.OK;
				   CommonSE.PlaySell();
				   startFadeout();


			   }
			);

			http.OnError.AddListener
			(
			   x =>
			   {
				   DebugLog.Use9528("ShopSell: OnError", DebugLog.Level.INFO);
				   // An error records CANCEL, so listeners can tell a failed sale from a
				   // successful one by Result.
				   Result = ResultType.CANCEL;
				   startFadeout();

			   }
			);
			Destroy(indicator);
			yield break;
		}
		/// <summary>
		/// Builds one row per item under m_item_list_panel and sums Sell times count. For example,
		/// Sell 20 × 3 plus Sell 5 × 2 gives 70, and with 1000 money the diff reads "1000→1070".
		/// </summary>
		public void SetShopSellItemData()
		{
			int item_count = m_arg.ItemList.Count;

			int totalGetMoney = 0;
			for(int i=0;i< item_count; i++)
			{
				ShopSellItem item_data 
				= ShopSellItem.Instantiate(new ShopSellItem.Arg(m_arg.ItemList[i], m_arg.ItemNum[i]));

				// Names are padded to two digits, ItemData_00, ItemData_01 and so on, and grow to
				// three digits at item 100.
				item_data.gameObject.name = "ItemData_" + i.ToString("00");
				item_data.gameObject.transform.SetParent(m_item_list_panel, false);

				totalGetMoney += (m_arg.ItemList[i].Sell* m_arg.ItemNum[i]);
			}
			m_income_num.text = totalGetMoney.ToString();

			int now_have_money 
			= GameParameter.GetInstance().UserInfo.Money;

			m_money_diff.text = now_have_money.ToString() + "→" + (now_have_money + totalGetMoney).ToString();
		}

		/// <summary>
		/// Removes the dialog's whole GameObject. Instantiate uses this overload to clear earlier
		/// dialogs.
		/// </summary>
		public static void Destroy(ShopSell arg)
		{
			Destroy(arg.gameObject);
		}

		public void Awake()
		{
			IsFrameDisplay = true;
			IsTextDisplay = false;

		}

		public void OnDestroy()
		{
			// 終了を知らせる
			OnFinished.Invoke(Result);
			IsFrameDisplay = false;
		}

		private void Update()
		{
			if (IsFrameDisplay && IsTextDisplay)
			{
			}
		}

		public void OnOpenEnd()
		{
			IsTextDisplay = true;
		}

		public void OnCloseEnd()
		{
			Destroy(this);
		}

		public void OnOk()
		{
			// The sale starts on the first press only, so pressing OK again while it is sent or
			// the dialog closes sends nothing more.
			if (!m_is_sent)
			{
				m_is_sent = true;
				StartCoroutine(procSyncShopSell());
			}
		}

		/// <summary>
		/// Records CLOSE rather than CANCEL and ignores IsCancelable; like OnOk's animation-driven
		/// close, it waits for OnOpenEnd.
		/// </summary>
		public void OnCancel()
		{
			if (IsTextDisplay)
			{
				CommonSE.PlayCancel();

				Result = ResultType.CLOSE;
				startFadeout();
			}
		}

		private void setArg(Arg arg)
		{
			m_arg = arg;

			// Only a non-empty Message overwrites the label; otherwise the prefab's text stays.
			if (m_message_text && !string.IsNullOrEmpty(Message))
			{
				m_message_text.text = Message;
			}

		}

		/// <summary>
		/// Clearing IsTextDisplay blocks OnCancel during the exit animation, while m_is_sent guards
		/// OnOk separately.
		/// </summary>
		private void startFadeout()
		{
			m_animator.SetBool("Exit", true);
			IsTextDisplay = false;

		}
	}
}
