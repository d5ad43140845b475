/*
 * Registers itself with SceneManager on Awake and unregisters on destroy. It passes a requested
 * next scene name and a completed scene name on to two UnityEvents that are set up in the
 * inspector. SceneChangeRequest and SceneChanged are the entry points that invoke those events.
 */
namespace Dalmeria.Arrow.Utility.Residence
{
	using UnityEngine;
	using UnityEngine.Events;

	public class SceneChangeEventListener : MonoBehaviour
	{
		[System.Serializable]
		public class OnSceneChangeRequestEvent : UnityEvent<string>{}
		[System.Serializable]
		public class OnSceneChangedEvent : UnityEvent<string>{}

		[SerializeField]
		private OnSceneChangeRequestEvent m_on_scene_change_request;
		[SerializeField]
		private OnSceneChangedEvent m_on_scene_changed;

		public OnSceneChangeRequestEvent OnSceneChangeRequest { get { return m_on_scene_change_request; } set { m_on_scene_change_request = value; }}
		public OnSceneChangedEvent OnSceneChanged { get { return m_on_scene_changed; } set { m_on_scene_changed = value; }}

		public void Awake()
		{
			SceneManager.RegisterSceneChangeEventListener( this );
		}

		public void OnDestroy()
		{
			SceneManager.UnregisterSceneChangeEventListener( this );
		}

		public void SceneChangeRequest( string next_scene_name )
		{
			m_on_scene_change_request.Invoke( next_scene_name );
		}

		public void SceneChanged( string scene_name )
		{
			m_on_scene_changed.Invoke( scene_name );
		}
	}
}
