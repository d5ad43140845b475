/*
 * Confirmation dialog for one shop product. Assigning Product fills the base, total, VIP point and
 * two bonus rows, and the OK or Cancel button ends the wait with Result set to true or false.
 */
using Dalmeria.Arrow.Utility.Audio;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.PurchaseShop {
	public class MenuPurchaseConfirmDialog : MenuPurchaseDialogBase<bool> {

		[SerializeField]
		private Text m_base_num_text;			// 基本有償数

		[SerializeField]
		private Text m_total_num_text;			// 総計

		[SerializeField]
		private Text m_vip_point_text;

		[SerializeField]
		private Text[] m_bonus_labels;			// ボーナス項目(増項目が欲しいときはここの数を増やす)

		[SerializeField]
		private Text[] m_bonus_nums;			// ボーナス数(増項目が欲しいときはここの数を増やす)


		private ProductType m_product;


		public MenuPurchaseConfirmDialog() {
			this.Result = false;
		}

		public void OKButtonOnClick() {
			this.Result = true;
			isEnd = true;
			AudioManager.PlaySECommon("MENU_NORMAL_DESIDE");
		}

		public void CancelButtonOnClick() {
			this.Result = false;
			isEnd = true;
			AudioManager.PlaySECommon("MENU_CANCEL");
		}


		public ProductType Product {
			set {
				// The view is rebuilt only when the new value differs by !=, so assigning the
				// product already held leaves the texts untouched.
				if (m_product != value) {
					m_product = value;
					updateView();
				}
			}
			get { return m_product; }
		}


		private void updateView() {
			clearBonusDetail();

			// A product with a Term grants BaseGem once plus BaseGem for each term. For example,
			// BaseGem 100, Term 30 and VipBonusGem 50 give a total of 100 + 3000 + 50 = 3150, and
			// the second bonus row shows 100.
			if (Product.Term > 0) {
				m_base_num_text.text = LocalizeTable.GetText("PURCHASE_SHOP_PRODUCT_DETAIL_QUANTITY", Product.BaseGem);
				m_total_num_text.text = LocalizeTable.GetText("PURCHASE_SHOP_PRODUCT_DETAIL_QUANTITY",
					Product.BaseGem + Product.Term * Product.BaseGem + Product.VipBonusGem);
				m_vip_point_text.text = LocalizeTable.GetText("PURCHASE_SHOP_PRODUCT_DETAIL_VIP_POINT_UNIT", Product.VipPoint);

				setBonusDetail(0, LocalizeTable.GetText("PURCHASE_SHOP_PRODUCT_DETAIL_VIP_BONUS"), Product.VipBonusGem);
				setBonusDetail(1, LocalizeTable.GetText("PURCHASE_SHOP_PRODUCT_DETAIL_DAYLY", Product.Term), Product.BaseGem);
			}
			else {
				// Otherwise the total is BaseGem + BonusGem + VipBonusGem, for example 100 + 20 +
				// 10 = 130.
				m_base_num_text.text = LocalizeTable.GetText("PURCHASE_SHOP_PRODUCT_DETAIL_QUANTITY", Product.BaseGem);
				m_total_num_text.text = LocalizeTable.GetText("PURCHASE_SHOP_PRODUCT_DETAIL_QUANTITY",
					Product.BaseGem + Product.BonusGem + Product.VipBonusGem);
				m_vip_point_text.text = LocalizeTable.GetText("PURCHASE_SHOP_PRODUCT_DETAIL_VIP_POINT_UNIT", Product.VipPoint);

				setBonusDetail(0, LocalizeTable.GetText("PURCHASE_SHOP_PRODUCT_DETAIL_BONUS"), Product.BonusGem);
				setBonusDetail(1, LocalizeTable.GetText("PURCHASE_SHOP_PRODUCT_DETAIL_VIP_BONUS"), Product.VipBonusGem);
			}
		}


		private void clearBonusDetail() {
			// Every label and number is blanked first, so rows beyond the two that updateView
			// fills stay empty. Both arrays need at least two entries for setBonusDetail.
			foreach (var item in m_bonus_labels) {
				item.text = string.Empty;
			}
			foreach (var item in m_bonus_nums) {
				item.text = string.Empty;
			}
		}


		private void setBonusDetail(int index, string text, int num) {
			m_bonus_labels[index].text = text;
			m_bonus_nums[index].text = LocalizeTable.GetText("PURCHASE_SHOP_PRODUCT_DETAIL_QUANTITY", num);
		}
	}
}
