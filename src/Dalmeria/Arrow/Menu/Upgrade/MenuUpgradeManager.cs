using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;

namespace Dalmeria.Arrow.Menu.Upgrade
{
	/// <summary>
	/// アップグレード画面: the selected character (chosen from MenuUpgradeSaintList) with its equipment
	/// slots; an equipped accessory below its cap is upgraded with materials (MenuUpgradeInventoryList) or
	/// at once to its cap with gems (MenuUpgradeGemManager).
	/// </summary>
	public class MenuUpgradeManager : MonoBehaviour
	{
		/// <summary>Equipment slots of a unit.</summary>
		public const int EQUIP_NUM = 6;

		[SerializeField]
		private CharIcon m_char_icon;

		[SerializeField]
		private Text m_char_name;

		[SerializeField]
		private MenuUpgradeEquipmentIcon[] m_equipment_icons = new MenuUpgradeEquipmentIcon[EQUIP_NUM];

		[SerializeField]
		private GameObject[] m_select_equip_frames = new GameObject[EQUIP_NUM];

		private List<GameConstParameter.UnitDataType> m_unit_data_list = new List<GameConstParameter.UnitDataType>();
		private int m_select_char;
		private int m_select_equip = -1;
		private bool m_is_saint_select;

		/// <summary>
		/// The master data rows of the owned units (at their rank), in order-number order.
		/// </summary>
		public List<GameConstParameter.UnitDataType> UnitDataList
		{
			get { return m_unit_data_list; }
		}

		public int SelectChar
		{
			get { return m_select_char; }
			set { m_select_char = value; }
		}

		/// <summary>Selected slot (-1: none).</summary>
		public int SelectEquip
		{
			get { return m_select_equip; }
		}

		public bool IsSaintSelect
		{
			get { return m_is_saint_select; }
			set { m_is_saint_select = value; }
		}

		/// <summary>
		/// The owned unit id of the selected character.
		/// </summary>
		public int SelectUnitId
		{
			get { return getUnitId(m_select_char); }
		}

		public void Start()
		{
			GameParameter.UserInfoType user_info = GameParameter.GetInstance().UserInfo;
			Dictionary<int, GameConstParameter.UnitDataType> unit_data = GameConstParameter.GetInstance().UnitData;
			m_unit_data_list.Clear();
			foreach (KeyValuePair<int, GameParameter.UserInfoType.UnitType> pair in user_info.Units)
			{
				GameConstParameter.UnitDataType data;
				if (unit_data != null && unit_data.TryGetValue(GameParameter.GetUnitDataID(pair.Key, System.Math.Max(1, pair.Value.EvolveLv)), out data))
				{
					m_unit_data_list.Add(data);
				}
			}
			m_unit_data_list = m_unit_data_list.OrderBy(x => x.OrderNo).ToList();
			if (0 < m_unit_data_list.Count)
			{
				SetCharInfo(0);
			}
		}

		private int getUnitId(int index)
		{
			return GameParameter.ID_DIGIT_SECTION + int.Parse(m_unit_data_list[index].Id) / 100 % 1000;
		}

		/// <summary>
		/// The accessory in a slot of a unit (its grade's unit_equip row; 0 without one).
		/// </summary>
		public static int GetEquipItemId(int unit_id, int equip_no)
		{
			GameParameter.UserInfoType.UnitType unit;
			GameConstParameter.UnitEquipType equip;
			if (!GameParameter.GetInstance().UserInfo.Units.TryGetValue(unit_id, out unit)
				|| !GameConstParameter.GetInstance().UnitEquip.TryGetValue(GameParameter.GetUnitEquipID(unit_id, unit.PromoteLv), out equip)
				|| equip.Item == null || equip.Item.Length <= equip_no)
			{
				return 0;
			}
			return equip.Item[equip_no].Id;
		}

		/// <summary>
		/// A slot can be upgraded when it is equipped (level 1 and up) and its accessory is below its
		/// cap (MenuInventoryDataUtility.IsEnableUpgrade).
		/// </summary>
		public static bool IsUpgradable(int unit_id, int equip_no)
		{
			GameParameter.UserInfoType.UnitType unit;
			if (!GameParameter.GetInstance().UserInfo.Units.TryGetValue(unit_id, out unit) || unit.Equip.Length <= equip_no)
			{
				return false;
			}
			return 1 <= unit.Equip[equip_no] && GetEquipItemId(unit_id, equip_no) != 0 && MenuInventoryDataUtility.IsEnableUpgrade(unit_id, equip_no);
		}

		/// <summary>
		/// Whether the character at index has a slot to upgrade (its icon gets a frame in the list).
		/// </summary>
		public bool getIsEquipUpgradeChara(int index)
		{
			int unit_id = getUnitId(index);
			for (int i = 0; i < EQUIP_NUM; i++)
			{
				if (IsUpgradable(unit_id, i))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Shows the character at index and its equipment; the slot selection is cleared.
		/// </summary>
		public void SetCharInfo(int index)
		{
			m_select_char = index;
			m_select_equip = -1;
			int unit_id = getUnitId(index);
			GameParameter.UserInfoType.UnitType unit = GameParameter.GetInstance().UserInfo.Units[unit_id];
			m_char_icon.IconId = int.Parse(m_unit_data_list[index].Id);
			m_char_icon.Lv = unit.Level;
			m_char_name.text = Unit.MenuUnitListManager.GetUnitName(unit_id, unit.EvolveLv);
			for (int i = 0; i < m_equipment_icons.Length; i++)
			{
				CharIcon icon = m_equipment_icons[i].GetComponentInChildren<CharIcon>();
				icon.IconId = GetEquipItemId(unit_id, i);
				icon.Lv = (i < unit.Equip.Length) ? unit.Equip[i] : 0;
				icon.IsActive = i < unit.Equip.Length && 1 <= unit.Equip[i];
			}
			SetSelectEquipFrame();
		}

		/// <summary>
		/// Frames the selected slot.
		/// </summary>
		public void SetSelectEquipFrame()
		{
			for (int i = 0; i < m_select_equip_frames.Length; i++)
			{
				m_select_equip_frames[i].SetActive(i == m_select_equip);
			}
		}

		/// <summary>
		/// A slot's icon was pressed (icon_id: its accessory). Only an upgradable slot is selected.
		/// </summary>
		public void OnEquipmentSelect(int icon_id)
		{
			int unit_id = SelectUnitId;
			for (int i = 0; i < EQUIP_NUM; i++)
			{
				if (GetEquipItemId(unit_id, i) != icon_id || icon_id == 0)
				{
					continue;
				}
				if (!IsUpgradable(unit_id, i))
				{
					Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("UPGRADE_CANNOT_UPGRADE")));
					CommonSE.PlayError();
					return;
				}
				CommonSE.PlaySelect();
				m_select_equip = i;
				SetSelectEquipFrame();
				return;
			}
		}

		/// <summary>
		/// 素材で強化: opens the material list for the selected slot.
		/// </summary>
		public MenuUpgradeInventoryList OnUpgradeButton()
		{
			if (m_select_equip < 0)
			{
				return null;
			}
			CommonSE.PlayOK();
			MenuUpgradeInventoryList.Arg arg = new MenuUpgradeInventoryList.Arg()
				.SetParent(GetComponent<RectTransform>())
				.SetUnitId(SelectUnitId)
				.SetEquipNo(m_select_equip);
			arg.OnFinished.AddListener(refresh);
			return MenuUpgradeInventoryList.Instantiate(arg);
		}

		/// <summary>
		/// ジェムで強化: opens the gem window that takes the selected slot to its cap.
		/// </summary>
		public MenuUpgradeGemManager OnGemButton()
		{
			if (m_select_equip < 0)
			{
				return null;
			}
			CommonSE.PlayOK();
			MenuUpgradeGemManager.Arg arg = new MenuUpgradeGemManager.Arg(GetComponent<RectTransform>(), null, this, 0)
				.SetUnitId(SelectUnitId)
				.SetEquipNo(m_select_equip)
				.AddOnFinished(refresh);
			return MenuUpgradeGemManager.Instantiate(arg);
		}

		/// <summary>
		/// キャラ選択: the list of owned characters.
		/// </summary>
		public MenuUpgradeSaintList OnCharaSelectButton()
		{
			CommonSE.PlayOK();
			return MenuUpgradeSaintList.Instantiate(new MenuUpgradeSaintList.Arg(this));
		}

		public void OnClose()
		{
			CommonSE.PlayCancel();
			Destroy(gameObject);
		}

		private void refresh()
		{
			int select_equip = m_select_equip;
			SetCharInfo(m_select_char);
			m_select_equip = select_equip;
			SetSelectEquipFrame();
		}
	}
}
