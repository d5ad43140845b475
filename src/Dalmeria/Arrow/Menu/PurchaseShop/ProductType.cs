/*
 * Copies one sale entry from sale/info into a flat product record.
 */
using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Menu.PurchaseShop {
	/// <summary>
	/// One gem product on sale (from sale/info).
	/// </summary>
	public class ProductType {
		public int SaleId;
		public int EventId;
		public string ProductId;
		public string Name;
		public int Price;
		public int BaseGem;
		public int BonusGem;
		public int VipBonusGem;
		public int VipPoint;
		/// <summary>月額パックの日数（0は月額ではない）</summary>
		public int Term;
		public int OrderNo;
		/// <summary>おすすめ（イベント・パック付きの商品）</summary>
		public bool IsHot;

		public ProductType(ApiArrowSaleInfoReceive.JSONDataSales sale) {
			SaleId = sale.saleId;
			// EventId is 0 for a sale with no event.
			EventId = (sale.events != null) ? sale.events.id : 0;
			ProductId = sale.productId;
			Name = sale.name;
			Price = sale.price;
			// Without gem data the three gem counts stay 0.
			if (sale.gem != null) {
				BaseGem = sale.gem.baseGem;
				BonusGem = sale.gem.bonusGem;
				VipBonusGem = sale.gem.bonusGemVip;
			}
			VipPoint = sale.vipPoint;
			Term = sale.term;
			// OrderNo takes the sale's deals value.
			OrderNo = sale.deals;
			// A sale with an event or a pack is marked hot.
			IsHot = (sale.events != null) || (sale.pack != null);
		}
	}
}
