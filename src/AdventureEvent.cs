/*
 * Lets an animation report the end of a named event to the manager as "objectName:eventName", then
 * fires that event's End trigger.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AdventureEvent : MonoBehaviour {

	[SerializeField]
	public AdventureManager m_manager;

	public enum EventType
	{
		Base = 0,
		BackEffect = 1,
		FrontEffect = 2,
		TopEffect = 3,
	}
	public EventType m_type;

	//アニメーション側からイベント終了を通達するための関数
	private void OnEventEnd(string event_name)
	{
		m_manager.OnEventEnd(gameObject.name + ":" + event_name);
		GetComponent<Animator>().SetTrigger(event_name + "End");
	}
}
