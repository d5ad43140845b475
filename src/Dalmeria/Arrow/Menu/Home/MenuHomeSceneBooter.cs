/*
 * Decides whether a home content may open, then opens it. CanBootScene gates event gacha on the
 * user's event chest flag and gates contents listed in s_unlocks on team level. It uses
 * GetUnlockLevel to read the level from the const unlock table, and any other name passes.
 * BootScene runs that check first and opens a few contents through their own Instantiate calls. It
 * opens every other content by loading a prefab by naming convention under the home's middle node.
 * Each successful open ends with MenuHomeManager.RequestStartingContents.
 */
using System.Collections.Generic;
using UnityEngine;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;

namespace Dalmeria.Arrow.Menu.Home
{
	/// <summary>
	/// ホームから各コンテンツ画面 (ホーム内シーン) を起動する.
	/// </summary>
	public static class MenuHomeSceneBooter
	{
		/// <summary>
		/// チームレベルで解放されるコンテンツと、その解放番号.
		/// </summary>
		private static readonly Dictionary<string, GameConstParameter.UserUnlockType.UserUnlockIndex> s_unlocks = new Dictionary<string, GameConstParameter.UserUnlockType.UserUnlockIndex>()
		{
			{ "Arena",			GameConstParameter.UserUnlockType.UserUnlockIndex.ARENA },
			{ "Exchange",		GameConstParameter.UserUnlockType.UserUnlockIndex.EXCHANGE },
			{ "Upgrade",		GameConstParameter.UserUnlockType.UserUnlockIndex.UPGRADE },
			{ "Crusade",		GameConstParameter.UserUnlockType.UserUnlockIndex.CRUSADE },
			{ "Guild",			GameConstParameter.UserUnlockType.UserUnlockIndex.GUILD },
			{ "Dig",			GameConstParameter.UserUnlockType.UserUnlockIndex.EXCAVATE },
			{ "ChallengeQuest",	GameConstParameter.UserUnlockType.UserUnlockIndex.LIMITED_QUEST },
			{ "GroundArena",	GameConstParameter.UserUnlockType.UserUnlockIndex.GROUND_ARENA },
		};

		/// <summary>
		/// 起動できるか. 解放レベルのあるコンテンツはチームレベルが届いていること
		/// (解放表に無いレベルは届かない扱い); イベントガチャは開催中であること.
		/// </summary>
		public static bool CanBootScene(string scene_name)
		{
			// Event gacha is checked before the unlock table: it opens only while EventChestEnable
			// is non-zero, whatever the team level.
			if (scene_name == "GachaEvent")
			{
				return 0 != GameParameter.GetInstance().UserInfo.EventChestEnable;
			}
			GameConstParameter.UserUnlockType.UserUnlockIndex index;
			if (!s_unlocks.TryGetValue(scene_name, out index))
			{
				// Names absent from the unlock table have no level gate at all.
				return true;
			}
			// A listed content whose index is missing from the const table gets int.MaxValue and
			// so never opens. For example, with unlock level 20, team level 19 fails and 20
			// passes.
			return GetUnlockLevel(scene_name) <= GameParameter.GetInstance().UserInfo.TeamLevel;
		}

		/// <summary>
		/// 解放レベル (解放表に無ければ int.MaxValue, レベル制限の無いコンテンツは 0).
		/// </summary>
		public static int GetUnlockLevel(string scene_name)
		{
			GameConstParameter.UserUnlockType.UserUnlockIndex index;
			if (!s_unlocks.TryGetValue(scene_name, out index))
			{
				// CanBootScene never reaches this branch for unlisted names, because it returns
				// true before calling here.
				return 0;
			}
			Dictionary<GameConstParameter.UserUnlockType.UserUnlockIndex, int> unlocks = GameConstParameter.GetInstance().UserUnlock.Unlocks;
			int level;
			// A missing const table is treated the same as a missing entry.
			if (unlocks == null || !unlocks.TryGetValue(index, out level))
			{
				return int.MaxValue;
			}
			return level;
		}

		public static bool BootScene(string scene_name)
		{
			return BootScene(scene_name, true);
		}

		/// <summary>
		/// コンテンツ画面を出す: ゴールド交換, ジェムショップ, スタミナ購入, ショップ, メール, 所持品, 発掘はそれぞれの Instantiate で;
		/// ほかはプレハブ (Menu/&lt;名前&gt;/Prefabs/Menu&lt;名前&gt;) をホームの中段に.
		/// 未解放なら出さずに false (show_lock_message のときは解放レベルをトーストで知らせる).
		/// </summary>
		public static bool BootScene(string scene_name, bool show_lock_message)
		{
			// Null or empty names fail without a toast.
			if (string.IsNullOrEmpty(scene_name))
			{
				return false;
			}
			if (!CanBootScene(scene_name))
			{
				if (show_lock_message)
				{
					// The text key is HOME_LOCK_CONTENTS_ followed by the unlock index's enum
					// name, so Arena gives HOME_LOCK_CONTENTS_ARENA. The unlock level is passed as
					// the format argument.
					Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("HOME_LOCK_CONTENTS_" + s_unlocks[scene_name], GetUnlockLevel(scene_name))));
				}
				return false;
			}
			// These contents have their own entry points and skip the prefab-path convention, but
			// each still calls RequestStartingContents.
			switch (scene_name)
			{
			case "Exchange":
				Dalmeria.Arrow.Menu.Exchange.MenuExchangeWindow.Instantiate(null);
				MenuHomeManager.RequestStartingContents();
				return true;
			case "PurchaseShop":
				Dalmeria.Arrow.Menu.PurchaseShop.MenuPurchaseShopWindow.Instantiate(null);
				MenuHomeManager.RequestStartingContents();
				return true;
			case "Stamina":
				Dalmeria.Arrow.Menu.Stamina.MenuStaminaWindow.Instantiate(() => { });
				MenuHomeManager.RequestStartingContents();
				return true;
			case "Shop":
				Dalmeria.Arrow.Menu.Shop.ShopMain.Instantiate(new Dalmeria.Arrow.Menu.Shop.ShopMain.Arg(string.Empty, scene_name));
				MenuHomeManager.RequestStartingContents();
				return true;
			case "Mail":
				Dalmeria.Arrow.Menu.Mail.MailBox.Instantiate();
				MenuHomeManager.RequestStartingContents();
				return true;
			case "Inventory":
				// Inventory is the only special case given a parent here, the home's middle node.
				MenuInventoryListWindow.Instantiate(new MenuInventoryListWindow.Arg().SetParent(MenuHomeManager.GetTopNode(MenuHomeManager.TopNode.Middle)).SetType(MenuInventoryListSwitcher.ContentType.INVENTORY));
				MenuHomeManager.RequestStartingContents();
				return true;
			case "Dig":
				Dalmeria.Arrow.Menu.Dig.MenuDigTopMenu.Instantiate(new Dalmeria.Arrow.Menu.Dig.MenuDigTopMenu.Arg());
				MenuHomeManager.RequestStartingContents();
				return true;
			}
			// For example, "Arena" loads Menu/Arena/Prefabs/MenuArena. A missing prefab returns
			// false, and RequestStartingContents is not called.
			Object prefab = Resources.Load("Menu/" + scene_name + "/Prefabs/Menu" + scene_name);
			if (prefab == null)
			{
				return false;
			}
			GameObject instance = (GameObject)Object.Instantiate(prefab);
			RectTransform parent = MenuHomeManager.GetTopNode(MenuHomeManager.TopNode.Middle);
			// Without a middle node the instance stays at the scene root.
			if (parent != null)
			{
				instance.transform.SetParent(parent, false);
			}
			MenuHomeManager.RequestStartingContents();
			return true;
		}
	}
}
