// Part of the engine stand-in (stubs/UnityEngine): UI controls (Selectable, Button, Toggle, InputField, Slider, Scrollbar) holding their values as data.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		private static Selectable s_selected;

		[SerializeField] private bool m_Interactable = true;
		[SerializeField] private Graphic m_TargetGraphic;

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public Graphic targetGraphic
		{
			get { return m_TargetGraphic; }
			set { m_TargetGraphic = value; }
		}

		/// <summary>Makes this the selected control (one at a time).</summary>
		public virtual void Select()
		{
			s_selected = this;
		}

		internal bool IsSelected()
		{
			return s_selected == this;
		}

		/// <summary>Interactable, and no enabled CanvasGroup above turns interaction off (as Unity checks).</summary>
		public bool IsInteractable()
		{
			if (!m_Interactable)
			{
				return false;
			}
			for (Transform t = transform; t != null; t = t.parent)
			{
				foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
				{
					if (!group.enabled)
					{
						continue;
					}
					if (!group.interactable)
					{
						return false;
					}
					if (group.ignoreParentGroups)
					{
						return true;
					}
				}
			}
			return true;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}

		/// <summary>A click: runs onClick when the button is active and interactable.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsLive() && IsInteractable())
			{
				m_OnClick.Invoke();
			}
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		[SerializeField] private bool m_IsOn;
		[SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();

		public ToggleEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		/// <summary>Setting a new value runs onValueChanged.</summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn != value)
				{
					m_IsOn = value;
					m_OnValueChanged.Invoke(value);
				}
			}
		}

		/// <summary>A click flips isOn when the toggle is active and interactable.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsLive() && IsInteractable())
			{
				isOn = !isOn;
			}
		}
	}

	public class InputField : Selectable
	{
		[SerializeField] private string m_Text = "";

		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}

		/// <summary>True while this field is the selected control.</summary>
		public bool isFocused
		{
			get { return IsSelected(); }
		}
	}

	public class Slider : Selectable
	{
		[SerializeField] private float m_Value;

		/// <summary>Value in the default 0 to 1 range.</summary>
		public float value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp01(value); }
		}
	}

	public class Scrollbar : Selectable
	{
		[SerializeField] private float m_Value;
		[SerializeField] private float m_Size = 0.2f;

		public float value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp01(value); }
		}

		public float size
		{
			get { return m_Size; }
			set { m_Size = Mathf.Clamp01(value); }
		}
	}
}
