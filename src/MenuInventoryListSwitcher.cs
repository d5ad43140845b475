using UnityEngine;

/// <summary>
/// Switches the inventory list between the stock items and the fragments: the objects that belong
/// to one content only (tabs, title) are shown for that content.
/// </summary>
public class MenuInventoryListSwitcher : MonoBehaviour
{
	public enum ContentType
	{
		INVENTORY,
		FRAGMENT,
	}

	[SerializeField]
	private GameObject[] m_inventory_objects;
	[SerializeField]
	private GameObject[] m_fragment_objects;

	private ContentType m_type;

	public ContentType Type
	{
		get { return m_type; }
		set
		{
			m_type = value;
			foreach (var obj in m_inventory_objects)
			{
				obj.SetActive(value == ContentType.INVENTORY);
			}
			foreach (var obj in m_fragment_objects)
			{
				obj.SetActive(value == ContentType.FRAGMENT);
			}
		}
	}
}
