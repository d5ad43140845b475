using UnityEngine;
using Dalmeria.Arrow.Utility.Asset;

namespace Dalmeria.Arrow.Menu.Unit
{
	/// <summary>
	/// 聖衣一覧 (Home's unit content, Menu/Unit/Prefabs/MenuUnit): a row per unit of the unit list, owned ones first,
	/// then those the soul stones unlock, then the locked ones; the card images the unit info shows stay loaded
	/// while it is open.
	/// </summary>
	public class MenuUnitManager : MonoBehaviour
	{
		private const string PREFAB_PATH_ITEM = "Menu/Unit/Prefabs/MenuUnitListItem";

		public void Start()
		{
			AssetCacheManager.RequestLoad(AssetCacheManager.GroupID.NONE, MenuUnitListManager.ASSET_BUNDLE_NAME_CARD_IMAGE);
			// The list is made again from the user's units and items as they are now.
			MenuUnitListManager.Destroy();
			MenuUnitListManager list = MenuUnitListManager.GetInstance();
			for (int i = 0; i < list.GetCountUnlocked(); i++)
			{
				addItem(MenuUnitListItem.LockType.LOCK_TYPE_UNLOCKED, list.GetUnitInfoUnlocked(i));
			}
			for (int i = 0; i < list.GetCountUnlockable(); i++)
			{
				addItem(MenuUnitListItem.LockType.LOCK_TYPE_UNLOCKABLE, list.GetUnitInfoUnlockable(i));
			}
			for (int i = 0; i < list.GetCountLocked(); i++)
			{
				addItem(MenuUnitListItem.LockType.LOCK_TYPE_LOCKED, list.GetUnitInfoLocked(i));
			}
		}

		/// <summary>
		/// A row whose unit was just unlocked (its reveal has ended) becomes an owned unit's row.
		/// </summary>
		public void Update()
		{
			MenuUnitListManager list = MenuUnitListManager.GetInstance();
			for (int i = 0; i < list.GetCountUnlocked(); i++)
			{
				MenuUnitListManager.UnitInfo unit_info = list.GetUnitInfoUnlocked(i);
				MenuUnitListItem item = unit_info.ObjectListItem.GetComponent<MenuUnitListItem>();
				if (item.FlagUnlock)
				{
					item.FlagUnlock = false;
					item.SetupUnitInfo(MenuUnitListItem.LockType.LOCK_TYPE_UNLOCKED, unit_info.UnitId);
				}
			}
		}

		public void OnDestroy()
		{
			AssetCacheManager.RequestUnload(AssetCacheManager.GroupID.NONE, MenuUnitListManager.ASSET_BUNDLE_NAME_CARD_IMAGE);
		}

		private void addItem(MenuUnitListItem.LockType lock_type, MenuUnitListManager.UnitInfo unit_info)
		{
			GameObject obj = (GameObject)Object.Instantiate(Resources.Load(PREFAB_PATH_ITEM));
			obj.name = "ListItem_" + unit_info.UnitId;
			obj.transform.SetParent(transform, false);
			unit_info.ObjectListItem = obj;
			MenuUnitListItem item = obj.GetComponent<MenuUnitListItem>();
			item.SetParentObject(gameObject);
			item.SetupUnitInfo(lock_type, unit_info.UnitId);
		}
	}
}
