/*
 * Click forwarder for one avatar icon: OnClicked reads the IconId of the AvatarIcon on the same
 * object and raises ClickedEvent with it.
 */
using Dalmeria.Arrow.Menu.Common;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(AvatarIcon))]
public class MenuUserInfoAvatarIcon : MonoBehaviour
{
	#region Structure

	[System.Serializable]
	public class OnClickedEvent : UnityEvent<int>
	{   };  //呼び出し先処理.

	#endregion
	#region Member

	[SerializeField]
	private OnClickedEvent m_clicked_event = null;

	private AvatarIcon m_avatar_icon = null;

	#endregion

	#region Property

	public OnClickedEvent ClickedEvent
	{
		get { return m_clicked_event; }
		set { m_clicked_event = value; }
	}

	#endregion
	#region Constructor

	private MenuUserInfoAvatarIcon()
	{
		// Creating the event in the constructor lets callers add listeners right after
		// AddComponent, before Awake or Start.
		ClickedEvent = ClickedEvent ?? new OnClickedEvent();
	}

	#endregion
	#region Callback

	public void OnClicked()
	{
		int id = m_avatar_icon.IconId;
		ClickedEvent.Invoke(id);
	}

	#endregion

	#region UnityMessage

	private void Awake()
	{
	}

	private void Start()
	{
		// The AvatarIcon is looked up in Start, so OnClicked relies on Start having run.
		m_avatar_icon = m_avatar_icon ?? GetComponent<AvatarIcon>();
	}

	private void Update()
	{
	}

	#endregion
}
