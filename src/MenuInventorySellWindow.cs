/*
 * Lets the player pick how many of one stocked item to sell, shows the unit price and total, and
 * sends the sale to the server. Setting InventoryId fills the labels and resets the count to 1;
 * the increment, decrement and maximize handlers keep the count between 1 and the stock. OnSell
 * records the choice in m_transaction and a coroutine posts it; on success, local stock drops and
 * the transaction is marked done. When the close animation ends, EndEvent fires, and SelledEvent
 * reports the item and count once, only if a sale completed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Network;


[RequireComponent(typeof(Animator))]
public class MenuInventorySellWindow : MonoBehaviour {
	// UI_PARAMETER
	[SerializeField]private CharIcon	m_icon;
	[SerializeField]private Text		m_name_text;
	[SerializeField]private Text		m_count_text;
	[SerializeField]private Text		m_price_text;
	[SerializeField]private Text		m_sell_text;
	[SerializeField]private Text		m_sum_text;
	[SerializeField]private RarityIcon m_rarity_icon;

	// IN_GAME_PARAMETER
	private Transaction	m_transaction;
	private int			m_sell_count;


	#region Constructor
	// private Constructor
	MenuInventorySellWindow()
	{
		//スクリプトから値を設定しないとnullになるので保険
		EndEvent = EndEvent ?? new OnEndEvent ();
		SelledEvent = SelledEvent ?? new OnSelledEvent ();
	}
	#endregion


	#region Events
	public OnEndEvent	EndEvent	{ get; private set; }
	public OnSelledEvent	SelledEvent	{ get; private set; }

	public class OnEndEvent : UnityEvent {}
	public class OnSelledEvent : UnityEvent<int, int> {}
	#endregion


	#region Public methods

	public int InventoryId
	{
		set
		{
			m_icon.IconId = value;
			int i = value;
			m_name_text.text = MenuInventoryDataUtility.GetName (i);
			m_count_text.text = MenuInventoryDataUtility.GetStockCount (i).ToString ();
			m_price_text.text = MenuInventoryDataUtility.GetSellingPriceString (i);
			m_rarity_icon.Rarity = MenuInventoryDataUtility.GetGrade (i);
			// A new item always starts at a count of 1; with a stock of 7, the label reads "1/7".
			SellCount = 1;
		}
		get { return m_icon.IconId; }
	}

	/// <summary>
	/// Open this window.
	/// </summary>
	public void Open()
	{
		var anim = GetComponent<Animator> ();
		// Each trigger stays set until consumed, so the opposite one is reset to keep a queued
		// Exit from firing after Enter.
		anim.SetTrigger ("Enter");
		anim.ResetTrigger ("Exit");
	}

	/// <summary>
	/// Handles under call.
	/// </summary>
	public void OnCancel()
	{
		Dalmeria.Arrow.Utility.Miscellaneous.CommonSE.PlayCancel ();
		Close ();
	}

	/// <summary>
	/// Close this window.
	/// </summary>
	public void Close()
	{
		var anim = GetComponent<Animator> ();
		anim.SetTrigger ("Exit");
		anim.ResetTrigger ("Enter");
	}

	/// <summary>
	/// Handles under call.
	/// </summary>
	public void OnOpenEnd()
	{
	}

	/// <summary>
	/// Handles under call.
	/// </summary>
	public void OnCloseEnd()
	{
		var anim = GetComponent<Animator> ();
		anim.ResetTrigger ("Exit");
		anim.ResetTrigger ("Enter");
		anim.SetTrigger ("IsExit");
		EndEvent.Invoke ();

		// is_done is cleared before SelledEvent fires, so each completed sale is reported only
		// once.
		if (m_transaction.is_done)
		{
			m_transaction.is_done = false;
			SelledEvent.Invoke (m_transaction.icon_id, m_transaction.sell_count);
		}
	}

	/// <summary>
	/// Handles under call.
	/// </summary>
	public void OnMaximize()
	{
		SellCount = Count;
		Dalmeria.Arrow.Utility.Miscellaneous.CommonSE.PlaySelect ();
	}

	/// <summary>
	/// Handles under call.
	/// </summary>
	public void OnIncrement()
	{
		// Keeps the count at or below the current stock; OnDecrement keeps it at 1 or more.
		if (SellCount < Count) {
			SellCount++;
			Dalmeria.Arrow.Utility.Miscellaneous.CommonSE.PlaySelect ();
		}
	}

	/// <summary>
	/// Handles under call.
	/// </summary>
	public void OnDecrement()
	{
		if (1 < SellCount) {
			SellCount--;
			Dalmeria.Arrow.Utility.Miscellaneous.CommonSE.PlaySelect ();
		}
	}

	/// <summary>
	/// Handles under call.
	/// </summary>
	public void OnSell()
	{
		// The item and count are copied now, so the request sends what was chosen at the moment of
		// the click.
		m_transaction.icon_id = InventoryId;
		m_transaction.sell_count = SellCount;
		m_transaction.is_done = false;

		StartCoroutine (updateServerParameter ());
	}

	public void OnRefresh()
	{
		var icon = m_icon.IconId;
		var stock = MenuInventoryDataUtility.GetStockCount (icon);
		// Sold out closes the window; otherwise the count is lowered if needed, so stock 3 with a
		// count of 5 becomes 3.
		if (stock <= 0) {
			Close ();
			return;
		}
		m_count_text.text = stock.ToString();
		SellCount = Math.Min (stock, SellCount);
	}
	#endregion


	#region Private properties
	private int Sum
	{
		// Unit price times the chosen count; 120 × 4 gives 480.
		get { return MenuInventoryDataUtility.GetSellingPrice (InventoryId) * m_sell_count; }
	}

	private int Count
	{
		get { return MenuInventoryDataUtility.GetStockCount (InventoryId); }
	}

	private int SellCount
	{
		get { return m_sell_count; }
		set
		{
			m_sell_count = value;
			m_sell_text.text = value.ToString () + "/" + Count;
			m_sum_text.text = Sum.ToString ();
		}
	}
	#endregion


	#region Private IEnumerator methods
	/// <summary>
	/// Updates the server parameter.
	/// </summary>
	/// <returns>The server parameter.</returns>
	IEnumerator updateServerParameter()
	{
		// A count of zero or less sends nothing.
		if (m_transaction.sell_count <= 0) {
			yield break;
		}
		ApiArrowItemSellSend.JSONData	json_send = new ApiArrowItemSellSend.JSONData ();
		ApiArrowItemSellReceive.JSONData	json_recv = new ApiArrowItemSellReceive.JSONData ();

		json_send.itemId = m_transaction.icon_id;
		json_send.num = m_transaction.sell_count;

		HTTPConnection	http_send_recv = HTTPConnection.Run ("item/sell", json_send, json_recv);

		// Polls once per frame until the HTTP call completes.
		while (!http_send_recv.IsComplete)
		{
			yield return null;
		}

		if (http_send_recv.IsSuccess) {
			Debug.Log (string.Format("data:{0}", json_recv));

			var	res = (ApiArrowItemSellReceive.JSONData)http_send_recv.Responce;


			// Lowers the local stock by SellCount once the server succeeds; the window closes
			// whether or not the sale succeeded.
			GameParameter.GetInstance ().UserInfo.Items [InventoryId].Num -= SellCount;
			m_transaction.is_done = true;
			Dalmeria.Arrow.Utility.Miscellaneous.CommonSE.PlaySell ();
		} else {
			Debug.LogError ("Item Sell error");
		}

		Close ();

		yield break;
	}
	#endregion


	#region MonoBehaviour event method
	void Awake()
	{
	}

	void Start()
	{
	}

	void Update()
	{
	}
	#endregion


	#region Private structs
	[Serializable]
	private struct RarityIcon
	{
		[SerializeField]private Image m_icon0;
		[SerializeField]private Image m_icon1;
		[SerializeField]private Image m_icon2;
		[SerializeField]private Image m_icon3;
		[SerializeField]private Image m_icon4;

		public int Rarity
		{
			set
			{
				// Activates the icons with an index of at most value, so Rarity 0 shows one icon,
				// 2 shows three, and 4 or more shows all five.
				for (int i = 0; i < Max; ++i)
				{
					this [i].gameObject.SetActive (i <= value);
				}
			}
		}
		public int Max { get { return 5; } }
		private Image this[int index]
		{
			get {
				switch (index) {
				case 0:
					return m_icon0;
				case 1:
					return m_icon1;
				case 2:
					return m_icon2;
				case 3:
					return m_icon3;
				case 4:
					return m_icon4;
				default:
					return m_icon0;
				}
			}
		}
	}

	private struct Transaction
	{
		public int icon_id;
		public int sell_count;
		public bool is_done;
	}
	#endregion
}
