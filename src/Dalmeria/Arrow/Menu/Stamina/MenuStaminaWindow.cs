/*
 * Sells one stamina recovery for gems through a coroutine that drives a chain of yes/no dialogs.
 * Instantiate builds a host object and starts mainProc. mainProc calls "shared/buyStamina" with
 * num 0 to learn today's buy count and limit, then asks the player, checks gems and then the
 * limit. It then calls the same endpoint with num 1, invokes onComplete and destroys itself.
 * OkCancelDialog wraps each MessageBox in a Coroutine that mainProc can yield on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;

namespace Dalmeria.Arrow.Menu.Stamina
{
	public class MenuStaminaWindow : MonoBehaviour
	{
		public static MenuStaminaWindow Instantiate(UnityAction onComplete)
		{
			GameObject instance = new GameObject("MenuStaminaWindow", typeof(RectTransform), typeof(MenuStaminaWindow));
			MenuStaminaWindow window = instance.GetComponent<MenuStaminaWindow>();
			window.StartCoroutine(window.mainProc(onComplete));
			return window;
		}

		private IEnumerator mainProc(UnityAction onComplete)
		{
			// FrontUI に所属させる
			Transform front_transform = ResidentUI2D.GetFrontGameObject().transform;
			// Passing false keeps the window's local layout under the front UI instead of its
			// world position.
			GetComponent<RectTransform>().SetParent(front_transform, false);

			GameConstParameter.GameInfoType game_info = GameConstParameter.GetInstance().GameInfo;
			GameParameter.UserInfoType user_info = GameParameter.GetInstance().UserInfo;

			OkCancelDialog dialog = OkCancelDialog.Instantiate();

			// Exits before any request when stamina is above 999; exactly 999 still proceeds.
			if (user_info.Stamina > 999)
			{
				MessageBox.Instantiate(new MessageBox.Arg(LocalizeTable.GetText("BUY_STAMINA_OVERFLOW")));
				yield break;
			}

			// STEP 1. 状況を確認
			ApiArrowSharedBuyStaminaSend.JSONData send_data = new ApiArrowSharedBuyStaminaSend.JSONData();
			ApiArrowSharedBuyStaminaReceive.JSONData recv_data = new ApiArrowSharedBuyStaminaReceive.JSONData();

			send_data.apiId = 0;
			send_data.num = 0;
			// num 0 only reads today's count and limit; the num 1 request below performs the
			// purchase.
			HTTPConnection http = HTTPConnection.Run("shared/buyStamina", send_data, recv_data);
			while (!http.IsComplete)
				yield return null;
			if (!http.IsSuccess)
				yield break;

			int today_buy_count = recv_data.buyNum;
			int max_buy_num = recv_data.buyMax;
			int stamina = game_info.BuyStaminaRecover;
			int price;

			// The price table is indexed by today's count and clamped to its last entry. With
			// three prices, a count of 5 uses the third price. The table must not be empty.
			if (today_buy_count >= game_info.BuyStaminaPrices.Length)
				price = game_info.BuyStaminaPrices[game_info.BuyStaminaPrices.Length - 1];
			else
				price = game_info.BuyStaminaPrices[today_buy_count];

			// STEP 2. 回復するかどうかを聞く
			yield return dialog.Open(LocalizeTable.GetText("BUY_STAMINA_QUERY", price, stamina, today_buy_count));
			if (!dialog.Result)
			{
				Destroy(gameObject);
				yield break;
			}

			// STEP 3. [Cond-NG] ジェムが足りない -> ジェム購入に促す
			if (user_info.Gem < price)
			{
				yield return dialog.Open(LocalizeTable.GetText("BUY_STAMINA_NOT_ENOUGH_GEM"));
				if (!dialog.Result)
				{
					Destroy(gameObject);
					yield break;
				}
				else
				{
					// Answering yes opens the purchase shop; either answer then destroys this
					// window.
					PurchaseShop.MenuPurchaseShopWindow.Instantiate(null);
				}
				Destroy(gameObject);
				yield break;
			}

			// STEP 4. [Cond-NG] 購入回数が上限に達している
			if (today_buy_count >= max_buy_num)
			{
				yield return dialog.Open(LocalizeTable.GetText("BUY_STAMINA_LIMIT_OVER_QUERY"));
				if (!dialog.Result)
				{
					Destroy(gameObject);
					yield break;
				}
				else
				{
					PurchaseShop.MenuPurchaseShopWindow.Instantiate(null);
				}
				Destroy(gameObject);
				yield break;
			}

			// STEP 5. 実際に 1 回復を行う
			send_data = new ApiArrowSharedBuyStaminaSend.JSONData();
			recv_data = new ApiArrowSharedBuyStaminaReceive.JSONData();

			send_data.apiId = 0;
			send_data.num = 1;
			// エンドポイントは共通で、パラメータに応じて挙動を変化させる。
			http = HTTPConnection.Run("shared/buyStamina", send_data, recv_data);
			while (!http.IsComplete)
				yield return null;

			// Runs after the second request completes, and before the host object is destroyed.
			onComplete();
			Destroy(gameObject);
		}

		/// <summary>
		/// はい／いいえ
		/// </summary>
		private class OkCancelDialog : MonoBehaviour
		{
			private OkCancelDialog()
			{
			}

			public bool Result { get; protected set; }
			public bool IsEnd { get; protected set; }

			public static OkCancelDialog Instantiate()
			{
				// HideAndDontSave keeps the helper object out of the hierarchy and out of saved
				// scenes.
				return new GameObject("OkCancelDialog", typeof(RectTransform), typeof(OkCancelDialog)) { hideFlags = HideFlags.HideAndDontSave }.GetComponent<OkCancelDialog>();
			}

			public Coroutine Open(string message)
			{
				// Returning the Coroutine lets the caller yield on it and read Result after the
				// box closes.
				return StartCoroutine(mainProc(message));
			}

			private IEnumerator mainProc(string message)
			{
				IsEnd = false;
				MessageBox message_box = MessageBox.Instantiate(new MessageBox.Arg(message).SetFrameType("BasicYesNo").SetCancelable(false));

				message_box.OnFinished.AddListener(delegate(MessageBox.ResultType result)
				{
					// Only a YES answer gives true; setting IsEnd releases the wait loop below.
					Result = (result == MessageBox.ResultType.YES);
					IsEnd = true;
				});

				while (!IsEnd)
					yield return null;
			}
		}
	}
}
