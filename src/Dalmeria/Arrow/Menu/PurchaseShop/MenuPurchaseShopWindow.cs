using UnityEngine;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.PurchaseShop {
	/// <summary>
	/// The gem shop window: lists the products when it opens; the list view runs the purchases.
	/// </summary>
	[RequireComponent(typeof(BaseWindow))]
	[RequireComponent(typeof(CanvasGroup))]
	public class MenuPurchaseShopWindow : MonoBehaviour {
		private const string m_prefab_path = "Menu/PurchaseShop/Prefabs/MenuPurchaseShopWindow";

		/// <summary>
		/// 引数（今は何も持たない; 呼び出し側は null を渡す）
		/// </summary>
		public class Arg {
		}

		[SerializeField]
		private MenuPurchaseShopProductListView m_product_list = null;

		public MenuPurchaseShopProductListView ProductList {
			get { return m_product_list; }
		}

		public static MenuPurchaseShopWindow Instantiate(Arg arg) {
			var window = ((GameObject)Object.Instantiate(Resources.Load(m_prefab_path))).GetComponent<MenuPurchaseShopWindow>();
			GameObject parent = ResidentUI2D.GetFrontGameObject();
			if (parent) {
				window.transform.SetParent(parent.transform, false);
			}
			return window;
		}

		private System.Collections.IEnumerator Start() {
			// The list view makes its shop manager in its own Start; the list is asked for after that.
			yield return null;
			yield return StartCoroutine(m_product_list.SetupProducts());
		}

		public void OnClose() {
			CommonSE.PlayCancel();
			GetComponent<BaseWindow>().OnClose();
		}
	}
}
