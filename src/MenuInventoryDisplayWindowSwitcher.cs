using UnityEngine;

/// <summary>
/// Shows the buttons of the inventory display window that fit where it was opened from: the
/// collection (create), a unit's equipment (view only) or an empty equipment slot (create and equip).
/// </summary>
public class MenuInventoryDisplayWindowSwitcher : MonoBehaviour
{
	public enum ContentType
	{
		InventoryCreate,
		UnitEquipmentView,
		UnitEquipmentSet,
	}

	[SerializeField]
	private GameObject m_create_button;
	[SerializeField]
	private GameObject m_equip_button;

	private ContentType m_type;

	public ContentType Type
	{
		get { return m_type; }
		set
		{
			m_type = value;
			m_create_button.SetActive(value != ContentType.UnitEquipmentView);
			m_equip_button.SetActive(value == ContentType.UnitEquipmentSet);
		}
	}
}
