using UnityEngine;
using UnityEngine.Events;
using Dalmeria.Arrow.Menu.Common;

/// <summary>
/// One icon of the inventory list: holds the item id and its owned count. The icon image is made
/// only once EnableIconInstantiate is set, so a long list fills in a little at a time.
/// </summary>
public class MenuInventoryIconManager : MonoBehaviour
{
	public class OnPointerDown : UnityEvent<int> {}

	[SerializeField]
	private CharIcon m_icon;

	private int m_icon_id;
	private bool m_enable_icon_instantiate;

	public OnPointerDown PointerDown { get; private set; }

	MenuInventoryIconManager()
	{
		PointerDown = PointerDown ?? new OnPointerDown();
	}

	public int IconId
	{
		get { return m_icon_id; }
		set
		{
			m_icon_id = value;
			OwnedCount = MenuInventoryDataUtility.GetStockCount(value);
			if (m_enable_icon_instantiate)
			{
				m_icon.IconId = value;
			}
		}
	}

	public int OwnedCount
	{
		set
		{
			m_icon.IsDisplayOwnedCount = true;
			m_icon.OwnedCount = value;
		}
	}

	public bool EnableIconInstantiate
	{
		set
		{
			m_enable_icon_instantiate = value;
			m_icon.gameObject.SetActive(value);
			if (value)
			{
				m_icon.IconId = m_icon_id;
			}
		}
	}

	void Awake()
	{
		// A press on the icon selects this entry.
		m_icon.GetComponent<MenuInventoryIcon>().PointerDown.AddListener(x => PointerDown.Invoke(m_icon_id));
	}
}
