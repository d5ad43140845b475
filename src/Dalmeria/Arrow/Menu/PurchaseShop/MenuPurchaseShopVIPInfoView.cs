using UnityEngine;

namespace Dalmeria.Arrow.Menu.PurchaseShop
{
	/// <summary>
	/// The VIP level merits panel; the user info's VIP merit window holds one in its layout.
	/// </summary>
	public class MenuPurchaseShopVIPInfoView : MonoBehaviour
	{
	}
}
