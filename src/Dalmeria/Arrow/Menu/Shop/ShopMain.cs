/*
 * Runs the shop screen for one shop kind, taken from the Arg's shop name. Instantiate requests the
 * goods with shop/getShop. Every reply carrying shopItems goes through SetJsonCommonData, which
 * replaces m_items, rebuilds one row per item and colours unaffordable prices red, so m_items and
 * m_item_rows stay index-aligned. Pressing an item opens ShopBuy and refetches after an OK.
 * Selling opens ShopSell with the auto-sale items. Refreshing asks shop/list for the gem cost,
 * confirms through ShopRefresh and sends shop/refresh. Destroying the window always raises
 * OnFinished with CLOSE.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Boomlagoon.JSON;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Linq.ForEach;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;

namespace Dalmeria.Arrow.Menu.Shop
{
	/// <summary>
	/// The shop screen of one shop kind: lists the goods (shop/getShop), buys one (ShopBuy),
	/// sells the auto-sale items (ShopSell) and refreshes the goods (ShopRefresh, shop/refresh).
	/// </summary>
	[RequireComponent(typeof(BaseWindow))]
	public class ShopMain : MonoBehaviour
	{
		/// <summary>
		/// ショップ種別（サーバーの kind; リフレッシュ画像は kind-1 で引く）
		/// </summary>
		public enum ShopType
		{
			/// <summary>
			/// Each value is sent as the server's kind: BASE is 1 and the rest count up, so ARENA
			/// is 4, GUILD 5, CRUSADE 6 and GROUND 7.
			/// </summary>
			SHOP_TYPE_BASE = 1,
			SHOP_TYPE_WHIM,
			SHOP_TYPE_GOROUHOU,
			SHOP_TYPE_ARENA,
			SHOP_TYPE_GUILD,
			SHOP_TYPE_CRUSADE,
			SHOP_TYPE_GROUND,
		}

		/// <summary>
		/// CLOSE is the only result, and it is raised from OnDestroy.
		/// </summary>
		public enum ResultType
		{
			CLOSE,
		}

		[System.Serializable]
		public class OnFinishedEvent : UnityEvent<ResultType>
		{
		}

		/// <summary>
		/// 引数（メッセージ, ショップ名: "" / "Arena" / "GroundArena" / "Guild" / "Crusade"）
		/// </summary>
		public class Arg
		{
			public string Message { get; private set; }
			public string ShopName { get; private set; }

			public Arg(string message, string shop_name)
			{
				Message = message;
				ShopName = shop_name;
			}

			public ShopType Kind
			{
				get
				{
					// The match is exact and case-sensitive; any other name, null included, gives
					// the base shop.
					switch (ShopName)
					{
					case "Arena":
						return ShopType.SHOP_TYPE_ARENA;
					case "GroundArena":
						return ShopType.SHOP_TYPE_GROUND;
					case "Guild":
						return ShopType.SHOP_TYPE_GUILD;
					case "Crusade":
						return ShopType.SHOP_TYPE_CRUSADE;
					default:
						return ShopType.SHOP_TYPE_BASE;
					}
				}
			}
		}

		private const string m_prefab_path = "Menu/Shop/ShopMain";

		[SerializeField]
		private Text m_title_text;
		[SerializeField]
		private Text m_money_text;
		[SerializeField]
		private Text m_refresh_time_text;
		/// <summary>商品の行を並べる親</summary>
		[SerializeField]
		private Transform m_item_list;
		/// <summary>商品の行（Button とその Text）</summary>
		[SerializeField]
		private GameObject m_item_prefab;

		private Arg m_arg;
		private OnFinishedEvent m_on_finished = new OnFinishedEvent();
		private List<ApiArrowShopGetShopReceive.JSONDataShopItems> m_items = new List<ApiArrowShopGetShopReceive.JSONDataShopItems>();
		private List<GameObject> m_item_rows = new List<GameObject>();

		public OnFinishedEvent OnFinished { get { return m_on_finished; } }
		/// <summary>ショップ種別（引数なしなら基本のショップ）</summary>
		public ShopType Kind { get { return (m_arg != null) ? m_arg.Kind : ShopType.SHOP_TYPE_BASE; } }
		public List<ApiArrowShopGetShopReceive.JSONDataShopItems> Items { get { return m_items; } }

		public static ShopMain Instantiate(Arg arg)
		{
			// The argument is stored before RequestShop because the request reads Kind from it;
			// the request is sent before Start runs.
			ShopMain shop = ((GameObject)Object.Instantiate(Resources.Load(m_prefab_path))).GetComponent<ShopMain>();
			shop.m_arg = arg;
			GameObject parent = ResidentUI2D.GetFrontGameObject();
			if (parent)
			{
				shop.transform.SetParent(parent.transform, false);
			}
			shop.RequestShop();
			return shop;
		}

		private void Start()
		{
			m_item_prefab.SetActive(false);
			// The title key is built from the enum name, for example SHOP_TITLE_SHOP_TYPE_ARENA.
			m_title_text.text = LocalizeTable.GetText("SHOP_TITLE_" + Kind.ToString());
			UpdateUserInfo();
		}

		/// <summary>
		/// 商品リストを要求する (shop/getShop)
		/// </summary>
		public void RequestShop()
		{
			var send = new ApiArrowShopGetShopSend.JSONData();
			send.kind = (int)Kind;
			HTTPConnection http = HTTPConnection.Run("shop/getShop", send, new ApiArrowShopGetShopReceive.JSONData());
			http.OnSuccess.AddListener(x => SetJsonCommonData(x.ResponceJson, x));
		}

		/// <summary>
		/// 応答の商品リスト（あれば）を反映する。共通データは通信側で反映済み
		/// </summary>
		public void SetJsonCommonData(JSONObject jobj, HTTPConnection http)
		{
			// The connection's response JSON is preferred over the jobj argument; a reply without
			// shopItems, or one that fails to parse, leaves the current list untouched.
			JSONObject param = (http != null && http.ResponceJson != null) ? http.ResponceJson : jobj;
			if (param == null || !param.ContainsKey("shopItems"))
			{
				return;
			}
			ApiArrowShopGetShopReceive.JSONData data = ApiArrowShopGetShopReceive.ParseOne(param);
			if (data == null)
			{
				return;
			}
			m_items = data.shopItems;
			m_refresh_time_text.text = TimeHelper.CreateCalenderString(data.refreshTime, TimeHelper.CalenderType.MDHM);
			// Rows are rebuilt before colouring, since the colouring walks the new rows.
			updateItemList();
			UpdateShortageCostState();
		}

		/// <summary>
		/// ショップの通貨の所持数を表示する
		/// </summary>
		public void UpdateUserInfo()
		{
			// The currency shown follows the shop kind's pay code: GUILD maps to 4 and shows
			// MoneyGuild, while BASE, WHIM and GOROUHOU map to 2 and show Money.
			m_money_text.text = GetMoney(payOfKind(Kind)).ToString("#,0");
		}

		/// <summary>
		/// 所持数が足りない商品の価格を赤くする
		/// </summary>
		public void UpdateShortageCostState()
		{
			for (int i = 0; i < m_item_rows.Count && i < m_items.Count; i++)
			{
				Text text = m_item_rows[i].GetComponentInChildren<Text>();
				// Only a price above the holding counts as short: a price of 500 with 500 held
				// stays white.
				text.color = IsShortage(m_items[i]) ? new Color(1, 0, 0) : new Color(1, 1, 1);
			}
		}

		/// <summary>
		/// 支払い手段の所持数 (1:ジェム 2:コイン 3:アリーナ 4:ギルド 5:コスモ 7:グランドアリーナ)
		/// </summary>
		public static int GetMoney(int pay)
		{
			GameParameter.UserInfoType info = GameParameter.GetInstance().UserInfo;
			// Pay code 2 and any code not listed, such as 6, return Money.
			switch (pay)
			{
			case 1:
				return info.Gem;
			case 3:
				return info.MoneyArena;
			case 4:
				return info.MoneyGuild;
			case 5:
				return info.MoneyCrusade;
			case 7:
				return info.MoneyGrandArena;
			default:
				return info.Money;
			}
		}

		/// <summary>
		/// 所持数が価格に足りないか
		/// </summary>
		public static bool IsShortage(ApiArrowShopGetShopReceive.JSONDataShopItems item)
		{
			// Uses the item's own pay code, not the one of the shop kind.
			return item.price > GetMoney(item.pay);
		}

		private static int payOfKind(ShopType kind)
		{
			// The pay codes do not match the kind values: ARENA is kind 4 but pay 3.
			switch (kind)
			{
			case ShopType.SHOP_TYPE_ARENA:
				return 3;
			case ShopType.SHOP_TYPE_GUILD:
				return 4;
			case ShopType.SHOP_TYPE_CRUSADE:
				return 5;
			case ShopType.SHOP_TYPE_GROUND:
				return 7;
			default:
				return 2;
			}
		}

		private void updateItemList()
		{
			m_item_rows.ForEach(x => Destroy(x));
			m_item_rows.Clear();
			for (int i = 0; i < m_items.Count; i++)
			{
				var item = m_items[i];
				GameObject row = (GameObject)Object.Instantiate(m_item_prefab);
				// Rows are named by index zero-padded to two digits: Item_00, Item_01 and so on.
				row.name = "Item_" + i.ToString("00");
				row.transform.SetParent(m_item_list, false);
				row.SetActive(true);
				// A sold item shows only the sold-out text; otherwise item 10 with num 3 and price
				// 1500 shows its localized name, then " x3 : 1,500".
				row.GetComponentInChildren<Text>().text = (item.sold != 0)
					? LocalizeTable.GetText("SHOP_SOLD_OUT")
					: LocalizeTable.GetText("ITEMNAME_TXT_" + item.id) + " x" + item.num + " : " + item.price.ToString("#,0");
				// The for loop variable is shared by all iterations, so without this copy every
				// listener would use the final value of i, one past the last item.
				int index = i;
				row.GetComponent<Button>().onClick.AddListener(() => OnItem(index));
				m_item_rows.Add(row);
			}
		}

		/// <summary>
		/// 商品が押された: 売り切れでなければ購入画面を開き、購入後にリストを取り直す
		/// </summary>
		public void OnItem(int index)
		{
			var item = m_items[index];
			// Sold-out rows stay clickable but only play the error sound.
			if (item.sold != 0)
			{
				CommonSE.PlayError();
				return;
			}
			CommonSE.PlaySelect();
			var arg = new ShopBuy.Arg(LocalizeTable.GetText("SHOP_BUY_MESSAGE"), LocalizeTable.GetText("ITEMNAME_TXT_" + item.id), item, Kind, this);
			arg.AddOnFinished(x =>
			{
				// The list is fetched again only after a purchase, and only while this window
				// exists.
				if (x == ShopBuy.ResultType.OK && this)
				{
					RequestShop();
				}
			});
			ShopBuy.Instantiate(arg);
		}

		/// <summary>
		/// 売却ボタン: 自動売却のアイテム（ItemData.AutoSale）をすべて売る確認を開く
		/// </summary>
		public void OnSell()
		{
			var item_list = new List<GameConstParameter.ItemDataType>();
			var item_num = new List<int>();
			var item_data = GameConstParameter.GetInstance().ItemData;
			// Items are walked in key order, and only those held, known to ItemData and marked
			// AutoSale are kept; item_list and item_num stay index-aligned.
			foreach (var item in GameParameter.GetInstance().UserInfo.Items.OrderBy(x => x.Key))
			{
				GameConstParameter.ItemDataType data;
				if (item.Value.Num > 0 && item_data.TryGetValue(item.Key, out data) && data.AutoSale != 0)
				{
					item_list.Add(data);
					item_num.Add(item.Value.Num);
				}
			}
			// With nothing to sell, a toast explains it and no window opens.
			if (item_list.Count == 0)
			{
				CommonSE.PlayError();
				Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("SHOP_SELL_NO_ITEM")));
				return;
			}
			CommonSE.PlaySelect();
			ShopSell.Instantiate(new ShopSell.Arg(item_list, item_num, this).AddOnFinished(x =>
			{
				// After a sale only the money display is updated; the goods list is not fetched
				// again.
				if (x == ShopSell.ResultType.OK && this)
				{
					UpdateUserInfo();
				}
			}));
		}

		/// <summary>
		/// リフレッシュボタン: 費用のジェム (shop/list の refreshGem) を示して確認し, YES なら shop/refresh
		/// (ジェムが足りなければ購入と同じくジェムショップへの案内)
		/// </summary>
		public void OnRefresh()
		{
			CommonSE.PlaySelect();
			var send = new ApiArrowShopListSend.JSONData();
			send.kind = (int)Kind;
			var receive = new ApiArrowShopListReceive.JSONData();
			HTTPConnection.Run("shop/list", send, receive).OnSuccess.AddListener(x =>
			{
				// The refresh cost comes from the shop/list reply, not from the goods list.
				int cost = (int)receive.refreshGem;
				ShopRefresh.Instantiate(new ShopRefresh.Arg(Kind, cost).AddOnFinished(y =>
				{
					// Any answer other than YES, or a destroyed window, ends here with no request.
					if (y != ShopRefresh.ResultType.YES || !this)
					{
						return;
					}
					// Having exactly the cost is enough: 100 gems against a cost of 100 goes on to
					// the refresh.
					if (GameParameter.GetInstance().UserInfo.Gem < cost)
					{
						CommonSE.PlayError();
						var message = MessageBox.Instantiate(new MessageBox.Arg(LocalizeTable.GetText("EXCHANGE_NO_JEWEL_NOTICE")).SetFrameType("BasicYesNo").SetCancelable(false));
						message.OnFinished.AddListener(z =>
						{
							if (z == MessageBox.ResultType.YES)
							{
								PurchaseShop.MenuPurchaseShopWindow.Instantiate(null);
							}
						});
						return;
					}
					requestRefresh();
				}));
			});
		}

		private void requestRefresh()
		{
			var send = new ApiArrowShopRefreshSend.JSONData();
			send.kind = (int)Kind;
			HTTPConnection http = HTTPConnection.Run("shop/refresh", send, new ApiArrowShopRefreshReceive.JSONData());
			// The refresh reply is applied like a shop/getShop reply, then the money display is
			// redrawn.
			http.OnSuccess.AddListener(x =>
			{
				SetJsonCommonData(x.ResponceJson, x);
				UpdateUserInfo();
			});
		}

		/// <summary>
		/// 閉じるボタン
		/// </summary>
		public void OnClose()
		{
			CommonSE.PlayCancel();
			GetComponent<BaseWindow>().OnClose();
		}

		private void OnDestroy()
		{
			// Raised whenever the window is destroyed, whichever way it was closed.
			OnFinished.Invoke(ResultType.CLOSE);
		}
	}
}
