using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;

/// <summary>
/// Shows one equipment item (name, stock, status); from it the item can be created (create window)
/// and, for an empty unit slot, equipped.
/// </summary>
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(MenuInventoryDisplayWindowSwitcher))]
public class MenuInventoryDisplayWindow : MonoBehaviour
{
	public class OnEndEvent : UnityEvent {}
	public class OnCreatedEvent : UnityEvent {}
	public class OnEquippedEvent : UnityEvent {}

	private const string CREATE_WINDOW_PREFAB_PATH = "Menu/Inventory/Prefabs/MenuInventoryCreateWindow";

	[SerializeField]
	private CharIcon m_icon;
	[SerializeField]
	private Text m_name_text;
	[SerializeField]
	private Text m_count_text;
	[SerializeField]
	private Text m_status_text;

	private int m_icon_id;
	private int m_unit_id;
	private int m_equip_index;
	private MenuInventoryCreateWindow m_create_window;

	public OnEndEvent EndEvent { get; private set; }
	public OnCreatedEvent CreatedEvent { get; private set; }
	public OnEquippedEvent EquippedEvent { get; private set; }

	MenuInventoryDisplayWindow()
	{
		EndEvent = EndEvent ?? new OnEndEvent();
		CreatedEvent = CreatedEvent ?? new OnCreatedEvent();
		EquippedEvent = EquippedEvent ?? new OnEquippedEvent();
	}

	public int IconId
	{
		get { return m_icon_id; }
		set
		{
			m_icon_id = value;
			m_icon.IconId = value;
			m_name_text.text = MenuInventoryDataUtility.GetName(value);
			m_count_text.text = MenuInventoryDataUtility.GetStockCount(value).ToString();
			m_status_text.text = MenuInventoryDataUtility.GetStatusText(value);
		}
	}

	public MenuInventoryDisplayWindowSwitcher.ContentType Type
	{
		get { return GetComponent<MenuInventoryDisplayWindowSwitcher>().Type; }
		set { GetComponent<MenuInventoryDisplayWindowSwitcher>().Type = value; }
	}

	/// <summary>
	/// The unit and its equipment slot the shown item is for.
	/// </summary>
	public void SetUnitEquipInfo(int unit_id, int equip_index)
	{
		m_unit_id = unit_id;
		m_equip_index = equip_index;
	}

	public void Open()
	{
		GetComponent<Animator>().SetBool("Opened", true);
	}

	public void Close()
	{
		GetComponent<Animator>().SetBool("Opened", false);
	}

	public void OnCloseButton()
	{
		CommonSE.PlayCancel();
		Close();
	}

	/// <summary>
	/// Equipping needs the item in stock; the owner of the window sends the equipment change.
	/// </summary>
	public void OnEquipButton()
	{
		if (MenuInventoryDataUtility.GetStockCount(m_icon_id) <= 0)
		{
			CommonSE.PlayError();
			return;
		}
		CommonSE.PlayOK();
		EquippedEvent.Invoke();
		Close();
	}

	public void OnCreateButton()
	{
		CommonSE.PlayOK();
		if (m_create_window == null)
		{
			var obj = Instantiate(Resources.Load(CREATE_WINDOW_PREFAB_PATH)) as GameObject;
			obj.GetComponent<RectTransform>().SetParent(ResidentUI2D.GetFrontGameObject().transform, false);
			m_create_window = obj.GetComponent<MenuInventoryCreateWindow>();
			m_create_window.Created.AddListener(onCreated);
		}
		m_create_window.gameObject.SetActive(true);
		m_create_window.ProductId = m_icon_id;
		m_create_window.Open();
	}

	/// <summary>
	/// Animation event at the end of the close animation.
	/// </summary>
	public void OnCloseEnd()
	{
		gameObject.SetActive(false);
		EndEvent.Invoke();
	}

	void OnDestroy()
	{
		if (m_create_window != null)
		{
			Destroy(m_create_window.gameObject);
		}
	}

	private void onCreated(MenuInventoryDataUtility.Recipe recipe)
	{
		IconId = m_icon_id;
		CreatedEvent.Invoke();
	}
}
