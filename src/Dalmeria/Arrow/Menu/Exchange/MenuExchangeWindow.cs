/*
 * Exchanges gems for gold through shared/buyCoin, with apiId 0 for the status and 1 for an
 * exchange. Start requests the status, and every successful reply refreshes m_exchange and the
 * texts. OnExchange checks the remaining count and the gem balance, asks for confirmation in
 * MenuExchangeStartWindow, then sends the exchange. onExchanged spins the roulette and opens the
 * result window. m_is_busy blocks further exchanges and closing from confirmation until the
 * roulette ends or the request fails.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;

namespace Dalmeria.Arrow.Menu.Exchange
{
	/// <summary>
	/// Gems for gold (shared/buyCoin): shows the price and the exchanges left, asks (start window),
	/// spins the roulette to the server's rate and shows the result window.
	/// </summary>
	[RequireComponent(typeof(BaseWindow))]
	public class MenuExchangeWindow : MonoBehaviour
	{
		private const string m_prefab_path = "Menu/Exchange/Prefabs/MenuExchangeWindow";

		/// <summary>shared/buyCoin の apiId: 状態の取得</summary>
		public const int API_ID_STATUS = 0;
		/// <summary>shared/buyCoin の apiId: 交換</summary>
		public const int API_ID_EXCHANGE = 1;

		/// <summary>
		/// 引数（今は何も持たない; 呼び出し側は null を渡す）
		/// </summary>
		public class Arg
		{
		}

		[SerializeField]
		private Text m_gem_text;			// 1回に使うジェム
		[SerializeField]
		private Text m_coin_text;			// 1回で手に入るゴールド
		[SerializeField]
		private Text m_count_text;			// 交換回数 (buyNum/buyMax)
		[SerializeField]
		private MenuExchangeCoinIcons m_roulette;

		private ApiArrowSharedBuyCoinReceive.JSONDataExchange m_exchange;
		private bool m_is_busy;

		public ApiArrowSharedBuyCoinReceive.JSONDataExchange Exchange { get { return m_exchange; } }

		public static MenuExchangeWindow Instantiate(Arg arg)
		{
			var window = ((GameObject)Object.Instantiate(Resources.Load(m_prefab_path))).GetComponent<MenuExchangeWindow>();
			GameObject parent = ResidentUI2D.GetFrontGameObject();
			if (parent)
			{
				window.transform.SetParent(parent.transform, false);
			}
			return window;
		}

		/// <summary>
		/// 開いたら交換の状態を要求する
		/// </summary>
		private void Start()
		{
			// Sends num 0 with no callback, so the reply only updates the view.
			request(API_ID_STATUS, 0, null);
		}

		/// <summary>
		/// 交換ボタン (use_num 回)
		/// </summary>
		public void OnExchange(int use_num)
		{
			// m_exchange is null until the first status reply arrives, so the button does nothing
			// before then.
			if (m_is_busy || m_exchange == null)
			{
				return;
			}
			// 回数の上限
			if (m_exchange.buyNum + use_num > m_exchange.buyMax)
			{
				// For example, with buyNum 4 and buyMax 5, use_num 2 gives 6 > 5 and is refused,
				// while use_num 1 is allowed.
				CommonSE.PlayError();
				Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("EXCHANGE_LIMIT_NOTICE")));
				return;
			}
			// ジェム不足: ジェムショップへ
			if (GameParameter.GetInstance().UserInfo.Gem < m_exchange.buyGem * use_num)
			{
				// The price scales with the count: buyGem 50 with use_num 3 needs 150 gems. Busy
				// is not set yet, so the player can retry after buying.
				CommonSE.PlayError();
				var message = MessageBox.Instantiate(new MessageBox.Arg(LocalizeTable.GetText("EXCHANGE_NO_JEWEL_NOTICE")).SetFrameType("BasicYesNo").SetCancelable(false));
				message.OnFinished.AddListener(x =>
				{
					if (x == MessageBox.ResultType.YES)
					{
						PurchaseShop.MenuPurchaseShopWindow.Instantiate(null);
					}
				});
				return;
			}
			// Set before the confirmation opens, so repeated taps and OnClose are ignored while it
			// is up.
			m_is_busy = true;
			var start = MenuExchangeStartWindow.Instantiate(m_exchange.buyGem, use_num);
			start.OnFinished.AddListener(x =>
			{
				if (x == MenuExchangeStartWindow.ResultType.YES)
				{
					request(API_ID_EXCHANGE, use_num, onExchanged);
				}
				else
				{
					// Any answer other than YES clears busy, since no request is sent.
					m_is_busy = false;
				}
			});
		}

		/// <summary>
		/// 閉じるボタン
		/// </summary>
		public void OnClose()
		{
			if (m_is_busy)
			{
				return;
			}
			CommonSE.PlayCancel();
			GetComponent<BaseWindow>().OnClose();
		}

		private void request(int api_id, int num, System.Action<ApiArrowSharedBuyCoinReceive.JSONData, int> on_success)
		{
			var send = new ApiArrowSharedBuyCoinSend.JSONData();
			send.apiId = api_id;
			send.num = num;
			var receive = new ApiArrowSharedBuyCoinReceive.JSONData();
			HTTPConnection http = HTTPConnection.Run("shared/buyCoin", send, receive);
			http.OnSuccess.AddListener(x =>
			{
				// Skips the reply if the window was destroyed while waiting.
				if (!this)
				{
					return;
				}
				// The view is updated before the callback, so the new count is already shown when
				// the roulette starts.
				updateView(receive.exchange);
				if (on_success != null)
				{
					on_success(receive, num);
				}
			});
			// On error busy is cleared; on a successful exchange it stays set until the roulette
			// finishes.
			http.OnError.AddListener(x => m_is_busy = false);
		}

		private void updateView(ApiArrowSharedBuyCoinReceive.JSONDataExchange exchange)
		{
			if (exchange == null)
			{
				return;
			}
			// A reply without exchange data keeps the previous values and texts.
			m_exchange = exchange;
			// "#,0" adds group separators, e.g. 12000 becomes "12,000" in cultures that use a
			// comma.
			m_gem_text.text = exchange.buyGem.ToString("#,0");
			m_coin_text.text = exchange.money.ToString("#,0");
			m_count_text.text = exchange.buyNum + "/" + exchange.buyMax;
		}

		private void onExchanged(ApiArrowSharedBuyCoinReceive.JSONData data, int use_num)
		{
			m_roulette.SetCoinIcons(data);
			m_roulette.StartRoulette(() =>
			{
				// Busy is cleared only after the roulette finishes.
				m_is_busy = false;
				MenuExchangeResultWindow.Instantiate(data.items, GetCoinNum(data), use_num);
			});
		}

		/// <summary>
		/// 1回で手に入るゴールド（基本額 × 倍率%）
		/// </summary>
		public static int GetCoinNum(ApiArrowSharedBuyCoinReceive.JSONData data)
		{
			// Multiplies in long so the product cannot overflow int before the division. For
			// example, baseMoney 1500 at rate 150 gives 225000 / 100 = 2250, and 1001 at rate 33
			// gives 33033 / 100 = 330 after truncation.
			return (int)(((long)data.baseMoney * data.exchangeRate) / 100);
		}
	}
}
