/*
 * Holds a volume value tied to a slider and signals changes. SetVolume sets the value and the
 * slider quietly, while assigning Volume stores the value and raises OnValueChanged. The sound
 * window listens to that event to save and apply the volume.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MenuUserInfoOptionSoundVolumeGauge : MonoBehaviour
{
	public class OnValueChangedEvent : UnityEngine.Events.UnityEvent
	{
	}
	
	[SerializeField]
	private Slider m_slider;

	private float m_volume;

	private RectTransform m_rect_transform;
	
	public float Volume
	{
		get { return m_volume; }
		set {
			m_volume = value;
			this.OnValueChanged.Invoke();
		}
	}

	public OnValueChangedEvent OnValueChanged { get; private set; }

	/// <summary>
	/// Raises no OnValueChanged, so loading saved values does not write them back.
	/// </summary>
	public void SetVolume(float vol)
	{
		this.m_volume	= vol;
		this.m_slider.value	= vol;
	}

	private void Awake()
	{
		m_rect_transform	= this.gameObject.GetComponent<RectTransform>();
		// Created in Awake so the event exists before other components' Start adds listeners.
		OnValueChanged = OnValueChanged ?? new OnValueChangedEvent();
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
