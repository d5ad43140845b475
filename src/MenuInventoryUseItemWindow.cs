using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Miscellaneous;

/// <summary>
/// Uses an item that gives experience to a unit: the unit and the number of items are chosen, then
/// item/use is sent, the unit takes the level and experience of the reply and the used items leave the stock.
/// </summary>
[RequireComponent(typeof(Animator))]
public class MenuInventoryUseItemWindow : MonoBehaviour
{
	public class OnEndEvent : UnityEvent {}

	private const string UNIT_ICON_PREFAB_PATH = "Menu/Inventory/Prefabs/MenuInventoryUseItemUnitIcon";

	[SerializeField]
	private CharIcon m_icon;
	[SerializeField]
	private Text m_name_text;
	[SerializeField]
	private Text m_count_text;
	[SerializeField]
	private Text m_use_text;
	/// <summary>選べるユニット (アイコンのボタンで SelectUnit)</summary>
	[SerializeField]
	private Transform m_unit_list;

	private int m_icon_id;
	private int m_unit_id = -1;
	private int m_use_count = 1;

	public OnEndEvent EndEvent { get; private set; }

	MenuInventoryUseItemWindow()
	{
		EndEvent = EndEvent ?? new OnEndEvent();
	}

	public int IconId
	{
		get { return m_icon_id; }
		set
		{
			m_icon_id = value;
			m_unit_id = -1;
			m_icon.IconId = value;
			m_name_text.text = MenuInventoryDataUtility.GetName(value);
			UseCount = 1;
			createUnitList();
		}
	}

	/// <summary>
	/// Kept between 1 and the stock.
	/// </summary>
	public int UseCount
	{
		get { return m_use_count; }
		set
		{
			var stock = MenuInventoryDataUtility.GetStockCount(m_icon_id);
			m_use_count = Mathf.Clamp(value, 1, Mathf.Max(1, stock));
			m_count_text.text = stock.ToString();
			m_use_text.text = m_use_count.ToString();
		}
	}

	public void Open()
	{
		GetComponent<Animator>().SetBool("Opened", true);
	}

	/// <summary>
	/// A unit's button in the list.
	/// </summary>
	public void SelectUnit(int unit_id)
	{
		CommonSE.PlaySelect();
		m_unit_id = unit_id;
	}

	public void IncrementUseCount()
	{
		CommonSE.PlaySelect();
		UseCount++;
	}

	public void DecrementUseCount()
	{
		CommonSE.PlaySelect();
		UseCount--;
	}

	public void OnUseButton()
	{
		if (m_unit_id < 0 || MenuInventoryDataUtility.GetStockCount(m_icon_id) < m_use_count)
		{
			CommonSE.PlayError();
			return;
		}
		CommonSE.PlayOK();
		StartCoroutine(useItem());
	}

	public void OnCloseButton()
	{
		CommonSE.PlayCancel();
		GetComponent<Animator>().SetBool("Opened", false);
	}

	/// <summary>
	/// Animation event at the end of the close animation.
	/// </summary>
	public void OnCloseEnd()
	{
		EndEvent.Invoke();
	}

	private IEnumerator useItem()
	{
		var json_send = new ApiArrowItemUseSend.JSONData();
		var json_recv = new ApiArrowItemUseReceive.JSONData();
		json_send.itemId = m_icon_id;
		json_send.num = m_use_count;
		json_send.unitId = m_unit_id;

		var http_send_recv = HTTPConnection.Run("item/use", json_send, json_recv);
		while (http_send_recv.IsComplete == false)
		{
			yield return null;
		}

		if (http_send_recv.IsSuccess)
		{
			GameParameter.UserInfoType.UnitType unit = GameParameter.GetInstance().UserInfo.Units[m_unit_id];
			unit.Level = json_recv.nowLevel;
			unit.Exp = json_recv.nowExp;
			GameParameter.GetInstance().AddItem(m_icon_id, -m_use_count);
			UseCount = 1;
			createUnitList();
		}
		else
		{
			CommonSE.PlayError();
		}
	}

	/// <summary>
	/// 持っているユニットのアイコンを並べる (レベル付き)
	/// </summary>
	private void createUnitList()
	{
		foreach (Transform child in m_unit_list)
		{
			Destroy(child.gameObject);
		}
		foreach (var unit in GameParameter.GetInstance().UserInfo.Units)
		{
			var obj = (GameObject)Instantiate(Resources.Load(UNIT_ICON_PREFAB_PATH));
			obj.name = "Unit_" + unit.Key;
			obj.transform.SetParent(m_unit_list, false);
			var icon = obj.GetComponent<CharIcon>();
			icon.IconId = unit.Key;
			icon.Lv = unit.Value.Level;
			int unit_id = unit.Key;
			obj.GetComponent<Button>().onClick.AddListener(() => SelectUnit(unit_id));
		}
	}
}
