using System.Collections.Generic;
using UnityEngine;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Unit
{
	/// <summary>
	/// Popup after a grade-up that lists the items given back (one icon with its count per item).
	/// </summary>
	public class MenuUnitPromoteReturn : MonoBehaviour
	{
		private const string PREFAB_PATH = "Menu/Unit/Prefabs/MenuUnitPromoteReturn";
		private const string ICON_PREFAB_PATH = "Menu/Unit/Prefabs/MenuUnitPromoteReturnIcon";

		public class Arg
		{
			public Arg(RectTransform parent, List<int> item_id, List<int> item_num)
			{
				Parent = parent;
				ItemId = item_id;
				ItemNum = item_num;
			}

			public RectTransform Parent { get; private set; }
			public List<int> ItemId { get; private set; }
			public List<int> ItemNum { get; private set; }
		}

		[SerializeField]
		private Transform m_icon_container;

		public static MenuUnitPromoteReturn Instantiate(Arg arg)
		{
			GameObject obj = (GameObject)Object.Instantiate(Resources.Load(PREFAB_PATH));
			if (arg.Parent != null)
			{
				obj.GetComponent<RectTransform>().SetParent(arg.Parent, false);
			}
			MenuUnitPromoteReturn inst = obj.GetComponent<MenuUnitPromoteReturn>();
			// Items and counts pair by index; a count missing at the end drops its item.
			int count = Mathf.Min(arg.ItemId.Count, arg.ItemNum.Count);
			for (int i = 0; i < count; i++)
			{
				GameObject icon_obj = (GameObject)Object.Instantiate(Resources.Load(ICON_PREFAB_PATH));
				icon_obj.GetComponent<RectTransform>().SetParent(inst.m_icon_container, false);
				CharIcon icon = icon_obj.GetComponent<CharIcon>();
				icon.IconId = arg.ItemId[i];
				icon.IsDisplayOwnedCount = true;
				icon.OwnedCount = arg.ItemNum[i];
			}
			return inst;
		}

		public void OnClose()
		{
			CommonSE.PlayCancel();
			Destroy(gameObject);
		}
	}
}
