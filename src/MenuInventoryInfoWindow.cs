/*
 * Fills an item panel with the item's icon, name, stock count and status text when ItemId is set,
 * then opens and closes it through the Animator's Opened flag. The close animation's end event
 * raises EndEvent, and the window neither hides nor destroys itself, so the listener decides what
 * happens next.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;

/// <summary>
/// Shows what an item is: its name, stock and description.
/// </summary>
[RequireComponent(typeof(Animator))]
public class MenuInventoryInfoWindow : MonoBehaviour
{
	public class OnEndEvent : UnityEvent {}

	[SerializeField]
	private CharIcon m_icon;
	[SerializeField]
	private Text m_name_text;
	[SerializeField]
	private Text m_count_text;
	[SerializeField]
	private Text m_info_text;

	public OnEndEvent EndEvent { get; private set; }

	MenuInventoryInfoWindow()
	{
		EndEvent = EndEvent ?? new OnEndEvent();
	}

	public int ItemId
	{
		set
		{
			m_icon.IconId = value;
			m_name_text.text = MenuInventoryDataUtility.GetName(value);
			// The count is read only here, so ItemId must be set again to show a changed stock.
			m_count_text.text = MenuInventoryDataUtility.GetStockCount(value).ToString();
			m_info_text.text = MenuInventoryDataUtility.GetStatusText(value);
		}
	}

	public void Open()
	{
		GetComponent<Animator>().SetBool("Opened", true);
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
}
