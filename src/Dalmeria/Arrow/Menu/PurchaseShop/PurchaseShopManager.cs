using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Dalmeria.Arrow.Plugin;
using Dalmeria.Arrow.Sdk;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;

namespace Dalmeria.Arrow.Menu.PurchaseShop {
	/// <summary>
	/// Gem shop requests: the product list (sale/info) and a purchase (age check, sale/begin,
	/// the store through InAppPurchaseInternal, then sale/commit or sale/cancel), kept in the
	/// receipt log (PurchaseLogManager) until it is committed or cancelled.
	/// </summary>
	public class PurchaseShopManager : MonoBehaviour {
		private const string m_age_dialog_path = "Menu/PurchaseShop/Prefabs/MenuPurchaseAgeVerificationDialog";
		private const string m_parent_dialog_path = "Menu/PurchaseShop/Prefabs/MenuPurchaseParentAgreementDialog";

		/// <summary>購入が保留になったか（ストアの承認待ち）</summary>
		public bool IsDeferred { get; private set; }

		public static PurchaseShopManager Instantiate() {
			var go = new GameObject("PurchaseShopManager");
			return go.AddComponent<PurchaseShopManager>();
		}

		/// <summary>
		/// 商品リストを要求する（callback: VIPポイント累計, 商品; 失敗時は null）
		/// </summary>
		public Coroutine RequestProducts(UnityAction<int, ICollection<ProductType>> callback) {
			return StartCoroutine(procProducts(callback));
		}

		/// <summary>
		/// 商品を購入する（callback: 購入できたか）
		/// </summary>
		public Coroutine RequestBuyProduct(ProductType product, UnityAction<bool> callback) {
			return StartCoroutine(procBuyProduct(product, callback));
		}

		private static int getOs() {
#if UNITY_IPHONE
			return 2;
#else
			return 1;
#endif
		}

		private IEnumerator procProducts(UnityAction<int, ICollection<ProductType>> callback) {
			var send = new ApiArrowSaleInfoSend.JSONData();
			send.os = getOs();
			var receive = new ApiArrowSaleInfoReceive.JSONData();
			HTTPConnection http = HTTPConnection.Run("sale/info", send, receive);
			while (!http.IsComplete) {
				yield return null;
			}
			if (!http.IsSuccess || receive.sales == null) {
				callback(0, null);
				yield break;
			}
			var products = new List<ProductType>();
			foreach (var sale in receive.sales) {
				if (sale != null) {
					products.Add(new ProductType(sale));
				}
			}
			callback(receive.accumulateVipPoint, products);
		}

		private IEnumerator procBuyProduct(ProductType product, UnityAction<bool> callback) {
			IsDeferred = false;

			//--年齢確認
			int age_kind = (int)MenuPurchaseAgeVerificationDialog.ResultType.INVALID;
			yield return StartCoroutine(verifyAge(x => age_kind = x));
			if (age_kind == (int)MenuPurchaseAgeVerificationDialog.ResultType.INVALID) {
				callback(false);
				yield break;
			}

			//--購入開始
			var begin_send = new ApiArrowSaleBeginSend.JSONData();
			begin_send.os = getOs();
			begin_send.saleId = product.SaleId;
			begin_send.eventId = product.EventId;
			begin_send.ageKind = age_kind;
			var begin_receive = new ApiArrowSaleBeginReceive.JSONData();
			HTTPConnection http = HTTPConnection.Run("sale/begin", begin_send, begin_receive);
			while (!http.IsComplete) {
				yield return null;
			}
			if (!http.IsSuccess) {
				callback(false);
				yield break;
			}
			string transaction_id = begin_receive.transactionId;
			PurchaseLogManager log = PurchaseLogManager.GetInstance();
			log.SetTransactionID(transaction_id);

			//--ストア
			bool is_answered = false;
			bool is_paid = false;
			InAppPurchaseInternal.RequestPurchase(product.ProductId, transaction_id, (paid, json, sign) => {
				is_paid = paid;
				is_answered = true;
			});
			while (!is_answered) {
				yield return null;
			}

			if (!is_paid) {
				//--支払われなかった: 取引を取り消す
				var cancel_send = new ApiArrowSaleCancelSend.JSONData();
				cancel_send.transactionId = transaction_id;
				http = HTTPConnection.Run("sale/cancel", cancel_send, new ApiArrowSaleCancelReceive.JSONData());
				while (!http.IsComplete) {
					yield return null;
				}
				log.Clear();
				callback(false);
				yield break;
			}

			//--購入確定
			var commit_send = new ApiArrowSaleCommitSend.JSONData();
			commit_send.transactionId = transaction_id;
			commit_send.receipt = log.GetReceipt();
			http = HTTPConnection.Run("sale/commit", commit_send, new ApiArrowSaleCommitReceive.JSONData());
			while (!http.IsComplete) {
				yield return null;
			}
			if (http.IsSuccess) {
				log.Clear();
				PartytrackController.SendPaymentEvent(product.ProductId, product.Price);
			}
			callback(http.IsSuccess);
		}

		/// <summary>
		/// ログイン時: 確定できずに残った購入 (tlog.dat とレシート) があれば sale/commit を送り直す
		/// </summary>
		public static void ResendPendingPurchase() {
			PurchaseLogManager log = PurchaseLogManager.GetInstance();
			if (!log.IsManaged()) {
				return;
			}
			var commit_send = new ApiArrowSaleCommitSend.JSONData();
			commit_send.transactionId = log.GetTransactionID();
			commit_send.receipt = log.GetReceipt();
			HTTPConnection.Run("sale/commit", commit_send, new ApiArrowSaleCommitReceive.JSONData()).OnSuccess.AddListener(x => log.Clear());
		}

		/// <summary>
		/// 年齢確認: 月に一度年齢区分を聞き（SaveData に月と区分を保存）、未成年は毎回保護者の同意を聞く
		/// </summary>
		private IEnumerator verifyAge(UnityAction<int> result) {
			SaveData save = SaveData.GetInstance();
			System.DateTime now = TimeHelper.GetNowTime();
			int month = now.Year * 100 + now.Month;
			int age_kind;
			if (save.AgeVerifyMonth == month) {
				age_kind = save.AgeVerifyIndex;
			}
			else {
				var age_dialog = ((GameObject)Instantiate(Resources.Load(m_age_dialog_path))).GetComponent<MenuPurchaseAgeVerificationDialog>();
				yield return age_dialog.Open();
				age_kind = (int)age_dialog.Result;
				age_dialog.Close();
				if (age_kind == (int)MenuPurchaseAgeVerificationDialog.ResultType.INVALID) {
					result(age_kind);
					yield break;
				}
				save.AgeVerifyMonth = month;
				save.AgeVerifyIndex = age_kind;
				SaveData.Save();
			}
			if (age_kind != (int)MenuPurchaseAgeVerificationDialog.ResultType.ADLUT) {
				var parent_dialog = ((GameObject)Instantiate(Resources.Load(m_parent_dialog_path))).GetComponent<MenuPurchaseParentAgreementDialog>();
				yield return parent_dialog.Open();
				bool agreed = parent_dialog.Result;
				parent_dialog.Close();
				if (!agreed) {
					age_kind = (int)MenuPurchaseAgeVerificationDialog.ResultType.INVALID;
				}
			}
			result(age_kind);
		}
	}
}
