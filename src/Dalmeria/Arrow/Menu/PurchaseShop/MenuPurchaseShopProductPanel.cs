/*
 * Displays one gem product: assigning Product fills the name, gem count, price and monthly-term
 * texts from it.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.PurchaseShop {
	/// <summary>
	/// One product button in the gem shop list.
	/// </summary>
	public class MenuPurchaseShopProductPanel : MonoBehaviour {
		[SerializeField]
		private Text m_name_text = null;			// 商品名
		[SerializeField]
		private Text m_gem_text = null;				// ジェム数
		[SerializeField]
		private Text m_price_text = null;			// 価格
		[SerializeField]
		private Text m_term_text = null;			// 月額の日数

		private ProductType m_product;

		public ProductType Product {
			get { return m_product; }
			set {
				m_product = value;
				m_name_text.text = m_product.Name;
				m_gem_text.text = LocalizeTable.GetText("PURCHASE_SHOP_PRODUCT_DETAIL_QUANTITY", m_product.BaseGem);
				// The "#,0" format adds group separators, so 12000 becomes "12,000" under a
				// comma-grouping culture.
				m_price_text.text = m_product.Price.ToString("#,0");
				// The term text is hidden for products with Term 0, but it is still filled.
				m_term_text.gameObject.SetActive(m_product.Term > 0);
				m_term_text.text = LocalizeTable.GetText("PURCHASE_SHOP_PRODUCT_DETAIL_DAYLY", m_product.Term);
			}
		}
	}
}
