/*
 * Shows one recipe material's icon, stock and the amount needed for the chosen number of crafts,
 * and marks the stock red when it falls short. Setting Stock, Required or CreateCount redraws both
 * texts, and a click reports the material's id.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Dalmeria.Arrow.Menu.Common;

/// <summary>
/// One material of a recipe: the stock left against what the chosen number of crafts needs.
/// </summary>
public class MenuInventoryCreateMaterialIcon : MonoBehaviour
{
	public class OnClickedEvent : UnityEvent<int> {}

	[SerializeField]
	private CharIcon m_icon;
	[SerializeField]
	private Text m_stock_text;
	[SerializeField]
	private Text m_required_text;

	private int m_id;
	private int m_stock;
	private int m_required;
	/// <summary>
	/// Starts at 1, so setting Required alone shows the need for a single craft until CreateCount
	/// is set.
	/// </summary>
	private int m_create_count = 1;

	public OnClickedEvent ClickedEvent { get; private set; }

	MenuInventoryCreateMaterialIcon()
	{
		ClickedEvent = ClickedEvent ?? new OnClickedEvent();
	}

	public int Id
	{
		set
		{
			m_id = value;
			m_icon.IconId = value;
		}
	}

	public bool Active
	{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	public int Stock
	{
		get { return m_stock; }
		set
		{
			m_stock = value;
			refresh();
		}
	}

	/// <summary>
	/// Needed for one craft.
	/// </summary>
	public int Required
	{
		get { return m_required; }
		set
		{
			m_required = value;
			refresh();
		}
	}

	public int CreateCount
	{
		set
		{
			m_create_count = value;
			refresh();
		}
	}

	public void OnClick()
	{
		ClickedEvent.Invoke(m_id);
	}

	private void refresh()
	{
		// The need scales with the number of crafts: Required 3 and CreateCount 4 show 12, and a
		// stock of 10 turns red.
		var required = m_required * m_create_count;
		m_stock_text.text = m_stock.ToString();
		m_required_text.text = required.ToString();
		m_stock_text.color = m_stock < required ? Color.red : Color.white;
	}
}
