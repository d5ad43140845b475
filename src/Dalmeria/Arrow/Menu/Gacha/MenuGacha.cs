/*
 * Runs the chest screen for one chest kind, which defaults to Coin. RequestInfo fetches
 * chest/info, keeps the entry of that kind and refreshes the prices, the free-draw countdown and
 * the 10-draw button. draw checks the 10-draw flag, the free state and the balance, sends
 * chest/drawLots and hands the drawn items to MenuGachaDemo. When the demo ends, m_is_busy clears
 * and the info is fetched again. If the player is short of currency, shortage offers the gold
 * exchange or the gem shop.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;

namespace Dalmeria.Arrow.Menu.Gacha
{
	/// <summary>
	/// The gacha (chest) screen of one chest kind: price and free draw (chest/info), the lineup
	/// (MenuGachaDetail), a draw of 1 or 10 (chest/drawLots) and its reveal (MenuGachaDemo).
	/// </summary>
	[RequireComponent(typeof(BaseWindow))]
	public class MenuGacha : MonoBehaviour
	{
		private const string m_prefab_path = "Menu/Gacha/Prefabs/MenuGacha";
		private const string m_detail_prefab_path = "Menu/Gacha/Prefabs/MenuGachaDetail";

		/// <summary>
		/// 宝箱の種類（サーバーの kind）
		/// </summary>
		public enum chestKind
		{
			/// <summary>
			/// These are the server's kind values. OnDetail subtracts 1 to get MenuGachaDetail's
			/// type, so Coin becomes 0.
			/// </summary>
			Coin = 1,
			Gem = 2,
			Vip = 3,
			Event = 4,
		}

		public class Arg
		{
			public chestKind Kind { get; private set; }
			public RectTransform Parent { get; private set; }

			public Arg()
			{
				// Defaults to the coin chest when no kind is set.
				Kind = chestKind.Coin;
			}

			public Arg SetKind(chestKind kind)
			{
				Kind = kind;
				return this;
			}

			public Arg SetParent(RectTransform parent)
			{
				Parent = parent;
				return this;
			}
		}

		[SerializeField]
		private Text m_price_text;			// 1回の価格
		[SerializeField]
		private Text m_price10_text;		// 10回の価格
		[SerializeField]
		private Text m_free_text;			// 無料開封までの時間
		[SerializeField]
		private GameObject m_draw10_button;

		private Arg m_arg;
		private ApiArrowChestInfoReceive.JSONDataChests m_chest;
		private bool m_is_busy;

		public chestKind Kind { get { return m_arg.Kind; } }
		public ApiArrowChestInfoReceive.JSONDataChests Chest { get { return m_chest; } }

		public static MenuGacha Instantiate(Arg arg)
		{
			var gacha = ((GameObject)Object.Instantiate(Resources.Load(m_prefab_path))).GetComponent<MenuGacha>();
			gacha.m_arg = arg;
			// An explicit parent wins; otherwise the front UI object is used, and if neither
			// exists the window stays at the root.
			Transform parent = (arg.Parent != null) ? (Transform)arg.Parent : (ResidentUI2D.GetFrontGameObject() ? ResidentUI2D.GetFrontGameObject().transform : null);
			if (parent != null)
			{
				gacha.transform.SetParent(parent, false);
			}
			return gacha;
		}

		/// <summary>
		/// 開いたら宝箱の情報を要求する（引数なしで開かれたらコインの宝箱）
		/// </summary>
		private void Start()
		{
			if (m_arg == null)
			{
				// Covers a window whose Arg was never set or was passed as null: it opens as the
				// coin chest.
				m_arg = new Arg();
			}
			RequestInfo();
		}

		/// <summary>
		/// 宝箱の情報を要求する (chest/info)
		/// </summary>
		public void RequestInfo()
		{
			var receive = new ApiArrowChestInfoReceive.JSONData();
			HTTPConnection http = HTTPConnection.Run("chest/info", new ApiArrowChestInfoSend.JSONData(), receive);
			http.OnSuccess.AddListener(x =>
			{
				// A destroyed window or a reply without chests leaves the view unchanged.
				if (!this || receive.chests == null)
				{
					return;
				}
				// If no entry matches, m_chest becomes null, so updateView skips and draw and
				// OnDetail do nothing.
				m_chest = receive.chests.FirstOrDefault(y => y != null && y.kind == (int)Kind);
				updateView();
			});
		}

		/// <summary>
		/// 無料で開封できるか（無料の宝箱でクールダウンが終わり、回数が残っている）
		/// </summary>
		public static bool IsFree(ApiArrowChestInfoReceive.JSONDataChests chest)
		{
			// All three conditions must hold. For example, pay 0 with coolDownSec 30 is not free.
			return chest.pay == 0 && chest.coolDownSec <= 0 && chest.num != 0;
		}

		/// <summary>
		/// 開封の価格（10回は1回毎の割引価格 × 10）
		/// </summary>
		public static int GetPrice(ApiArrowChestInfoReceive.JSONDataChests chest, bool is_ten)
		{
			// For example, priceDown 90 gives 900 for ten draws, while a single draw uses price.
			return is_ten ? chest.priceDown * 10 : chest.price;
		}

		/// <summary>
		/// 支払う通貨の所持数（コインの宝箱はゴールド、それ以外はジェム）
		/// </summary>
		public static int GetMoney(chestKind kind)
		{
			var info = GameParameter.GetInstance().UserInfo;
			// Only the coin chest uses gold; every other kind uses gems.
			return (kind == chestKind.Coin) ? info.Money : info.Gem;
		}

		/// <summary>
		/// 1回開封ボタン
		/// </summary>
		public void OnDraw1()
		{
			draw(false);
		}

		/// <summary>
		/// 10回開封ボタン
		/// </summary>
		public void OnDraw10()
		{
			draw(true);
		}

		/// <summary>
		/// 詳細（ラインナップ）ボタン
		/// </summary>
		public void OnDetail()
		{
			if (m_chest == null)
			{
				return;
			}
			CommonSE.PlaySelect();
			var detail = ((GameObject)Object.Instantiate(Resources.Load(m_detail_prefab_path))).GetComponent<MenuGachaDetail>();
			GameObject parent = ResidentUI2D.GetFrontGameObject();
			if (parent)
			{
				detail.transform.SetParent(parent.transform, false);
			}
			// For example, Gem (2) becomes 1.
			detail.ChestKind = (MenuGachaDetail.ChestKindType)((int)Kind - 1);
			var list = detail.gameObject.AddComponent<MenuGachaItemList>();
			// Missing icon data gives empty arrays rather than null.
			list.m_main_item = (m_chest.icons != null && m_chest.icons.main != null) ? m_chest.icons.main.ToArray() : new int[0];
			list.m_sub_item = (m_chest.icons != null && m_chest.icons.sub != null) ? m_chest.icons.sub.ToArray() : new int[0];
			detail.SetItemList(list);
		}

		/// <summary>
		/// 閉じるボタン
		/// </summary>
		public void OnClose()
		{
			CommonSE.PlayCancel();
			GetComponent<BaseWindow>().OnClose();
		}

		private void draw(bool is_ten)
		{
			if (m_is_busy || m_chest == null)
			{
				return;
			}
			// Ten draws are refused with the error sound when enable is 0, the same case in which
			// updateView hides the button.
			if (is_ten && m_chest.enable == 0)
			{
				CommonSE.PlayError();
				return;
			}
			// Only a single draw can be free; ten draws always check the price.
			bool is_free = !is_ten && IsFree(m_chest);
			if (!is_free && GetMoney(Kind) < GetPrice(m_chest, is_ten))
			{
				shortage();
				return;
			}
			CommonSE.PlayOK();
			m_is_busy = true;
			var send = new ApiArrowChestDrawLotsSend.JSONData();
			send.chestKind = (int)Kind;
			// chestNum 1 means ten draws and 0 means one; chestPay 0 marks a free draw.
			send.chestNum = is_ten ? 1 : 0;
			send.chestPay = is_free ? 0 : 1;
			var receive = new ApiArrowChestDrawLotsReceive.JSONData();
			HTTPConnection http = HTTPConnection.Run("chest/drawLots", send, receive);
			http.OnSuccess.AddListener(x =>
			{
				var arg = MenuGachaGetArg.Instantiate();
				arg.Mode = getMode(is_ten);
				// Passes the chest data from before the draw, since RequestInfo runs only after
				// the demo ends.
				arg.Responce = m_chest;
				// Null items are skipped. Each element carries the id, the count and the stone
				// count, and is flagged when the stone count is above 0.
				arg.Ids = receive.items.Where(y => y != null).Select(y => new MenuGachaGetArg.Element(y.id, y.num, y.saintChangeStone, y.saintChangeStone > 0)).ToArray();
				var demo = MenuGachaDemo.Instantiate(arg);
				demo.OnEnd.AddListener(() =>
				{
					// Busy clears when the demo ends, not when the reply arrives, so no new draw
					// can start during the reveal.
					m_is_busy = false;
					if (this)
					{
						RequestInfo();
					}
				});
			});
			// On error no demo opens, so busy is cleared here instead.
			http.OnError.AddListener(x => m_is_busy = false);
		}

		private MenuGachaGetArg.ModeType getMode(bool is_ten)
		{
			// Vip always uses Platinum6 whatever is_ten is; Gem and any unlisted kind use the Gold
			// modes.
			switch (Kind)
			{
			case chestKind.Coin:
				return is_ten ? MenuGachaGetArg.ModeType.Bronze10 : MenuGachaGetArg.ModeType.Bronze1;
			case chestKind.Vip:
				return MenuGachaGetArg.ModeType.Platinum6;
			case chestKind.Event:
				return is_ten ? MenuGachaGetArg.ModeType.Event10 : MenuGachaGetArg.ModeType.Event1;
			default:
				return is_ten ? MenuGachaGetArg.ModeType.Gold10 : MenuGachaGetArg.ModeType.Gold1;
			}
		}

		/// <summary>
		/// 通貨不足: ゴールドなら交換、ジェムならジェムショップへ
		/// </summary>
		private void shortage()
		{
			CommonSE.PlayError();
			bool is_coin = Kind == chestKind.Coin;
			// Coin chests offer the gold exchange and all other kinds the gem shop.
			string text = LocalizeTable.GetText(is_coin ? "GOLDRUSH_BUY_COIN" : "EXCHANGE_NO_JEWEL_NOTICE");
			var message = MessageBox.Instantiate(new MessageBox.Arg(text).SetFrameType("BasicYesNo").SetCancelable(false));
			message.OnFinished.AddListener(x =>
			{
				if (x != MessageBox.ResultType.YES)
				{
					return;
				}
				if (is_coin)
				{
					Exchange.MenuExchangeWindow.Instantiate(null);
				}
				else
				{
					PurchaseShop.MenuPurchaseShopWindow.Instantiate(null);
				}
			});
		}

		private void updateView()
		{
			if (m_chest == null)
			{
				return;
			}
			m_price_text.text = IsFree(m_chest) ? LocalizeTable.GetText("GACHA_FREE") : GetPrice(m_chest, false).ToString("#,0");
			m_price10_text.text = GetPrice(m_chest, true).ToString("#,0");
			// Empty once the cooldown is at or below 0.
			m_free_text.text = (m_chest.coolDownSec > 0) ? TimeHelper.CreateRemainTimeString(m_chest.coolDownSec) : string.Empty;
			m_draw10_button.SetActive(m_chest.enable != 0);
		}
	}
}
