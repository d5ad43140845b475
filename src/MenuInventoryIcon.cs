using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Dalmeria.Arrow.Menu.Common;

/// <summary>
/// Reports presses and releases on an item's icon, with the icon's id.
/// </summary>
[RequireComponent(typeof(CharIcon))]
public class MenuInventoryIcon : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public class OnPointerDownEvent : UnityEvent<int> {}
	public class OnPointerUpEvent : UnityEvent<int, bool> {}

	private bool m_is_pressed;

	public OnPointerDownEvent PointerDown { get; private set; }
	/// <summary>
	/// The bool tells whether the release ends a press made on this icon (a click).
	/// </summary>
	public OnPointerUpEvent PointerUp { get; private set; }

	MenuInventoryIcon()
	{
		PointerDown = PointerDown ?? new OnPointerDownEvent();
		PointerUp = PointerUp ?? new OnPointerUpEvent();
	}

	public void OnPointerDown(PointerEventData data)
	{
		m_is_pressed = true;
		PointerDown.Invoke(GetComponent<CharIcon>().IconId);
	}

	public void OnPointerUp(PointerEventData data)
	{
		var is_clicked = m_is_pressed;
		m_is_pressed = false;
		PointerUp.Invoke(GetComponent<CharIcon>().IconId, is_clicked);
	}
}
