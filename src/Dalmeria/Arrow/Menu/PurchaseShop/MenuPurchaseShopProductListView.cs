/*
 * Shows the purchasable products in two lists, recommended and normal, and runs a purchase when a
 * panel is clicked. Start creates the PurchaseShopManager that every request goes through, and
 * OnDestroy destroys it, so SetupProducts and purchases need Start to have run first.
 * SetupProducts clears the lists, shows a loading indicator, and requests the products and VIP
 * points before rebuilding the panels. A click checks the monthly card limit; buyProduct then
 * locks the parent CanvasGroup, confirms through a dialog and buys. Afterwards it either reloads
 * the list or reports a deferred purchase.
 */
using Dalmeria.Arrow.Utility.Audio;
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.PurchaseShop {

	public class MenuPurchaseShopProductListView : MonoBehaviour {

		public int VIPPoint { get; protected set; }

		public UnityEvent BuyProduct_OnComplete;			// アイテム購入成功時のイベント
		public UnityEvent BuyProduct_OnDeferred;			// アイテム購入保留の時のイベント


		#region プロダクトのリストを取得時のイベント

		public UnityEvent Products_OnRecived;

		#endregion


		[SerializeField]
		private RectTransform m_hot_products = null;		// おすすめ課金アイテムのコンテナ
		[SerializeField]
		private RectTransform m_normal_products = null;		// ノーマル課金アイテムのコンテナ
		[SerializeField]
		private GameObject m_puroduct_panel_prefab = null;
		[SerializeField]
		private GameObject m_loading_indicator_prefab = null;
		[SerializeField]
		private GameObject m_cofirm_dialog_prefab = null;


		private PurchaseShopManager m_purchase_shop_manager;


		/// <summary>
		/// プロダクトのリストを作る(非同期)
		/// </summary>
		/// <returns>コルーチン</returns>
		public IEnumerator SetupProducts() {
			//--プロダクトのクリア
			clearProducts();

			//--リクエストの間ロード中アインジケータを表示する
			var indicator = Instantiate(m_loading_indicator_prefab) as GameObject;
			indicator.transform.SetParent(transform, false);
			indicator.SetActive(true);

			yield return m_purchase_shop_manager.RequestProducts((int vip_point, ICollection<ProductType> products) => {
				VIPPoint = vip_point;
				updateProducts(products);

				//イベント実行(メニューでチュートリアルに使用)
				Products_OnRecived.Invoke();

				// The indicator is hidden, not destroyed, so it stays as an inactive child;
				// clearProducts removes only product panels.
				indicator.SetActive(false);
			});
		}


		private void OnDestroy() {
			if (m_purchase_shop_manager != null) {
				Destroy(m_purchase_shop_manager.gameObject);
			}
		}


		private void Start() {
			m_purchase_shop_manager = PurchaseShopManager.Instantiate();
		}


		/// <summary>
		/// プロダクトのリストをすべて消す
		/// </summary>
		private void clearProducts() {
			// Destroy takes effect at the end of the frame, so childCount does not drop during the
			// loop and each child is visited once.
			for (int i = 0; i < m_hot_products.transform.childCount; i++) {
				Destroy(m_hot_products.transform.GetChild(i).gameObject);
			}
			for (int i = 0; i < m_normal_products.transform.childCount; i++) {
				Destroy(m_normal_products.transform.GetChild(i).gameObject);
			}
		}


		/// <summary>
		/// プロダクトのリストを更新する
		/// </summary>
		/// <param name="products">プロダクト</param>
		private void updateProducts(ICollection<ProductType> products) {
			if (products != null) {
				//--おすすめ
				foreach (var p in from p in products where p.IsHot == true orderby p.OrderNo select p) {
					addProductPanel(m_hot_products, p);
				}

				//--ノーマル
				foreach (var p in from p in products where p.IsHot == false orderby p.OrderNo select p) {
					addProductPanel(m_normal_products, p);
				}
			}
		}


		private void addProductPanel(Transform parent, ProductType product) {
			//--パネルの作成
			var go = (Instantiate(m_puroduct_panel_prefab) as GameObject);
			var panel = go.GetComponent<MenuPurchaseShopProductPanel>();
			var button = go.GetComponent<Button>();
			panel.Product = product;
			panel.transform.SetParent(parent, false);

			//--クリック操作を登録
			button.onClick.AddListener(() => {
				// The lambda captures this panel, so each button buys the product set on its own
				// panel.
				productPanelOnClick(panel);
			});
		}


		private void productPanelOnClick(MenuPurchaseShopProductPanel panel) {
			GameParameter.UserInfoType user_info = GameParameter.GetInstance().UserInfo;
			// A monthly card is refused once Monthly exceeds the repurchase count: with a count of
			// 3, Monthly 3 can still buy, while Monthly 4 gets the error toast. Products without a
			// Term skip the check.
			int repurchase_count = GameConstParameter.GetInstance().GameInfo.MonthlyCardRepurchaseCount;

			//--月額の検証
			//--再購入回数内か
			if (panel.Product.Term > 0 && user_info.Monthly > repurchase_count) {
				//--エラー
				var arg = new Toast.Arg(LocalizeTable.GetText("PURCHASE_SHOP_CARD_RESALE_ERROR",
					repurchase_count));
				Toast.Instantiate(arg);
			}

			else {
				//--購入実行
				StartCoroutine(buyProduct(panel.Product));
			}

			// The decide sound plays on both the refused path and the buying path.
			AudioManager.PlaySECommon("MENU_NORMAL_DESIDE");
		}
	

		private IEnumerator buyProduct(ProductType product) {
			//--ウィンドウをロックする
			GetComponentInParent<CanvasGroup>().interactable = false;

			//--確認ダイアログ表示
			var dialog = (Instantiate(m_cofirm_dialog_prefab) as GameObject).GetComponent<MenuPurchaseConfirmDialog>();
			dialog.Product = product;
			yield return dialog.Open();
			bool result = dialog.Result;
			// Result is read before Close. The CanvasGroup lock taken above has to be released on
			// each exit, and a cancel releases it right away.
			dialog.Close();

			if (!result) {
				//--ウィンドウのロック解除
				GetComponentInParent<CanvasGroup>().interactable = true;

				yield break;
			}

			//--購入実行
			yield return m_purchase_shop_manager.RequestBuyProduct(product, r => {
				// result still holds the dialog's true until this callback overwrites it with the
				// purchase outcome.
				result = r;
			});

			//--結果
			if (!result) {
				//--StoreKit購入保留時
				if (m_purchase_shop_manager.IsDeferred) {
					//--詳細はAppStoreで確認してください。
					var mb = MessageBox.Instantiate(new MessageBox.Arg(
						LocalizeTable.GetText("PURCHASE_SHOP_BUY_DEFERRED"))
						.SetFrameType("BasicOk")
						.SetCancelable(false));
					// On a deferred purchase the window stays locked; the only follow-up is the
					// event raised when the message box closes. A success raises
					// BuyProduct_OnComplete, reloads the list, and only then unlocks.
					mb.OnFinished.AddListener(x => {
						//--イベント実行(メニューでチュートリアルに使用)
						BuyProduct_OnDeferred.Invoke();
					});
				}
				else {
					//--ウィンドウのロック解除
					GetComponentInParent<CanvasGroup>().interactable = true;
				}

				yield break;
			}


			//--イベント実行(購入したことを通知)
			BuyProduct_OnComplete.Invoke();

			//--SE再生
			AudioManager.PlaySECommon("MENU_BUY");

			//--リクエスト再送
			yield return StartCoroutine(SetupProducts());

			//--ウィンドウのロック解除
			GetComponentInParent<CanvasGroup>().interactable = true;
		}
	}
}
