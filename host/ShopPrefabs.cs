// Prefab contents the engine stand-in's blank prefabs lack, as the prefab assets hold them: Home's gacha and shop
// contents hold their screens; the arrays
// and numbers the shop, gem shop, exchange and gacha screens index (currency icon by pay type, refresh
// coin by shop kind, the confirm dialog's two bonus rows, the roulette's twelve slots and its speeds,
// the new character screen's rank sprites, the user info window's and server rows' VIP level badges for
// VIP 0-15, the server rows' status colours (full, recommended, upcoming)); the gacha lineup's slots and the
// gem shop age dialog's age buttons.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Menu.Exchange;
using Dalmeria.Arrow.Menu.PurchaseShop;
using Dalmeria.Arrow.Menu.Shop;

namespace Arrow.Host
{
	public static class ShopPrefabs
	{
		private const int LINEUP_MAIN = 2;
		private const int LINEUP_SUB = 1;

		/// <summary>
		/// Fills the loaded (cached) prefabs, as the game loads them (Resources.Load(path)) and as the
		/// host's open does (as a GameObject); call after EngineHost.Reset.
		/// </summary>
		public static void Wire()
		{
			wire(typeof(UnityEngine.Object));
			wire(typeof(GameObject));
		}

		private static void wire(Type load_type)
		{
			s_load_type = load_type;
			ShopBuy buy = component<ShopBuy>("Menu/Shop/ShopBuy");
			GameObject[] price_images = new GameObject[7];
			for (int i = 0; i < price_images.Length; i++)
			{
				price_images[i] = child(buy.gameObject, "PriceImage" + (i + 1));
			}
			set(buy, "m_price_image", price_images);

			Sprite[] coins = new Sprite[7];
			for (int i = 0; i < coins.Length; i++)
			{
				coins[i] = Resources.Load<Sprite>("Menu/Shop/RefreshCoin" + (i + 1));
			}
			set(component<ShopRefresh>("Menu/Shop/ShopRefresh"), "m_refresh_coin", coins);

			MenuPurchaseShopWindow gem_shop = component<MenuPurchaseShopWindow>("Menu/PurchaseShop/Prefabs/MenuPurchaseShopWindow");
			GameObject dialog = (GameObject)get(gem_shop.ProductList, "m_cofirm_dialog_prefab");
			dialog.SetActive(false);
			MenuPurchaseConfirmDialog confirm = dialog.GetComponent<MenuPurchaseConfirmDialog>();
			set(confirm, "m_bonus_labels", PrefabParts.Parts<Text>(dialog, "BonusLabel1", "BonusLabel2"));
			set(confirm, "m_bonus_nums", PrefabParts.Parts<Text>(dialog, "BonusNum1", "BonusNum2"));

			MenuExchangeWindow exchange = component<MenuExchangeWindow>("Menu/Exchange/Prefabs/MenuExchangeWindow");
			MenuExchangeCoinIcons roulette = (MenuExchangeCoinIcons)get(exchange, "m_roulette");
			Vector2[] slots = new Vector2[12];
			for (int i = 0; i < slots.Length; i++)
			{
				float angle = (float)(Math.PI * 2 * i / slots.Length);
				slots[i] = new Vector2((float)Math.Sin(angle) * 200f, (float)Math.Cos(angle) * 200f);
			}
			set(roulette, "m_radius", 200f);
			set(roulette, "m_icon_pos", slots);
			set(roulette, "v_0", 30f);
			set(roulette, "v_1", 10f);
			set(roulette, "t_0", 0.5f);
			set(roulette, "t_1", 0.5f);
			set(roulette, "t_2", 0.5f);
			set(roulette, "t_3", 0.5f);
			set(roulette, "t_4", 0.5f);

			Sprite[] ranks = new Sprite[6];
			for (int i = 0; i < ranks.Length; i++)
			{
				ranks[i] = Resources.Load<Sprite>("Menu/Gacha/Rank" + (i + 1));
			}
			set(component<MenuGachaUnlockCharaRoot>("Menu/Gacha/Prefabs/MenuGachaUnlockCharaRoot"), "m_rank_sprites", ranks);
			// Home's gacha content holds its screen (the coin chest: no Arg).
			component<Dalmeria.Arrow.Menu.Gacha.MenuGacha>("Menu/Gacha/Prefabs/MenuGacha");
			// the lineup's slots: as many as a chest's lineup lists
			MenuGachaDetail lineup = component<MenuGachaDetail>("Menu/Gacha/Prefabs/MenuGachaDetail");
			lineup.m_main_items = PrefabParts.Parts<CharIcon>(lineup.gameObject, PrefabParts.Names("Main", LINEUP_MAIN));
			lineup.m_sub_items = PrefabParts.Parts<CharIcon>(lineup.gameObject, PrefabParts.Names("Sub", LINEUP_SUB));
			// the gem shop's age dialog: a button an age bracket, each named as the dialog reads it
			PrefabParts.Parts<Button>(component<MenuPurchaseAgeVerificationDialog>("Menu/PurchaseShop/Prefabs/MenuPurchaseAgeVerificationDialog").gameObject, "LowTeenButton", "HighTeenButton", "AdlutButton");

			Sprite[] vips = new Sprite[16];
			for (int i = 0; i < vips.Length; i++)
			{
				vips[i] = Resources.Load<Sprite>("Menu/UserInfo/Vip" + i);
			}
			set(component<MenuUserInfo>("Menu/UserInfo/Prefabs/UserInfoWindow"), "m_vip_sprites", vips);
			MenuUserInfoOptionServerWindow servers = component<MenuUserInfoOptionServerWindow>("Menu/UserInfo/Prefabs/MenuUserInfoOptionServerWindow");
			foreach (MenuUserInfoOptionServerRow row in new MenuUserInfoOptionServerRow[] { component<MenuUserInfoOptionServerRow>("Menu/UserInfo/Prefabs/MenuUserInfoOptionServerListContent"), (MenuUserInfoOptionServerRow)get(servers, "m_current_server") })
			{
				set(row, "m_vip_sprites", vips);
				set(row, "m_server_color", new Color[] { Color.red, Color.green, Color.white });
			}
		}

		private static Type s_load_type;

		private static T component<T>(string path) where T : Component
		{
			return ((GameObject)Resources.Load(path, s_load_type)).GetComponent<T>();
		}

		/// <summary>The named part (found again when the prefab is filled again).</summary>
		private static GameObject child(GameObject parent, string name)
		{
			return PrefabParts.Part(parent, name);
		}

		private static FieldInfo field(object target, string name)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo info = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (info != null)
				{
					return info;
				}
			}
			throw new MissingFieldException(target.GetType().Name, name);
		}

		private static object get(object target, string name)
		{
			return field(target, name).GetValue(target);
		}

		private static void set(object target, string name, object value)
		{
			field(target, name).SetValue(target, value);
		}
	}
}
