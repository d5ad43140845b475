namespace Dalmeria.Arrow.Utility.Residence
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using Dalmeria.Arrow.Utility.Miscellaneous;
	using Dalmeria.Arrow.Plugin;

	/// <summary>
	/// Resident scene changer: tells the listeners, fades out, calls the caller back, loads the
	/// scene through the engine, then tells the listeners again and fades in.
	/// </summary>
	public class SceneManager : MonoBehaviour
	{
		private const float FADE_TIME = 0.3f;

		static private SceneManager s_scene_manager = null;
		static private List< SceneChangeEventListener > s_listener_list = new List< SceneChangeEventListener >();

		private string m_scene_name = string.Empty;
		private bool m_is_changing = false;
		private GameObject m_fader_obj;

		/// <summary>
		/// シーン変更(フェードあり)
		/// </summary>
		static public bool ChangeScene( string scene_name )
		{
			return ChangeScene( scene_name, null, null, true );
		}

		static public bool ChangeScene( string scene_name, GameObject target )
		{
			return ChangeScene( scene_name, target, null, true );
		}

		static public bool ChangeScene( string scene_name, GameObject target, string method )
		{
			return ChangeScene( scene_name, target, method, true );
		}

		/// <summary>
		/// Returns false, and changes nothing, while no manager exists or another change is
		/// running. The target's method is called right before the old scene is unloaded.
		/// </summary>
		static public bool ChangeScene( string scene_name, GameObject target, string method, bool is_fade )
		{
			if ( s_scene_manager == null || s_scene_manager.m_is_changing ) { return false; }

			s_scene_manager.m_is_changing = true;
			s_scene_manager.StartCoroutine( s_scene_manager.changeScene( scene_name, target, method, is_fade ) );
			return true;
		}

		/// <summary>
		/// 現在のシーン名
		/// </summary>
		static public string GetSceneName()
		{
			if ( s_scene_manager == null ) { return string.Empty; }
			return s_scene_manager.m_scene_name;
		}

		static public void RegisterSceneChangeEventListener( SceneChangeEventListener listener )
		{
			if ( !s_listener_list.Contains( listener ) )
			{
				s_listener_list.Add( listener );
			}
		}

		static public void UnregisterSceneChangeEventListener( SceneChangeEventListener listener )
		{
			s_listener_list.Remove( listener );
		}

		void Awake()
		{
			s_scene_manager = this;
			m_scene_name = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		}

		private IEnumerator changeScene( string scene_name, GameObject target, string method, bool is_fade )
		{
			// Copies, because a listener may unregister itself while it is called.
			foreach ( var listener in s_listener_list.ToArray() )
			{
				if ( listener != null ) { listener.SceneChangeRequest( scene_name ); }
			}

			if ( is_fade )
			{
				bool is_faded = false;
				getFader().FadeOut( () => { is_faded = true; }, FADE_TIME );
				while ( !is_faded ) { yield return null; }
			}

			if ( target != null && !string.IsNullOrEmpty( method ) )
			{
				target.SendMessage( method, SendMessageOptions.DontRequireReceiver );
			}

			UnityEngine.SceneManagement.SceneManager.LoadScene( scene_name );
			// The engine builds the new scene at the start of the next frame.
			yield return null;

			m_scene_name = scene_name;
			m_is_changing = false;
			NativeAccessor.UpdateOnChangeScene();

			foreach ( var listener in s_listener_list.ToArray() )
			{
				if ( listener != null ) { listener.SceneChanged( scene_name ); }
			}

			if ( is_fade )
			{
				getFader().FadeIn( (UnityEngine.Events.UnityAction)null, FADE_TIME );
			}
		}

		/// <summary>
		/// The fader lives under the resident front UI, so it outlasts the scene change.
		/// </summary>
		private Fader getFader()
		{
			if ( m_fader_obj == null )
			{
				m_fader_obj = Fader.CreateFaderObject( ResidentUI2D.GetFrontGameObject() );
				m_fader_obj.name = "SceneFaderObject";
			}
			var fader = m_fader_obj.GetComponent<Fader>();
			fader.Color = Color.black;
			return fader;
		}
	}
}
