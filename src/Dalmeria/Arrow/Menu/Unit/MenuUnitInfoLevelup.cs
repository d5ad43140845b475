/*
 * Plays a level-up animation with a growth caption, then destroys its own GameObject.
 * StartAnimation sets the text, activates the object, fires the trigger and arms the timer that
 * Update advances until m_finish_time seconds pass.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Dalmeria.Arrow.Menu.Common;


namespace Dalmeria.Arrow.Menu.Unit {
	public class MenuUnitInfoLevelup : MonoBehaviour {
		
		[SerializeField]
		private Animator m_animator_levelup;
		[SerializeField]
		private Text m_text_growup_info;

		private bool m_is_start;
		private float m_start_timer;
		[SerializeField]
		private float m_finish_time = 2.0f;
		
		public void StartAnimation( string name, float val ) {
			
			if( m_animator_levelup == null  ) {
				return;
			}
			
			if( m_text_growup_info == null  ) {
				return;
			}

			m_text_growup_info.text = name;	
			
			// The value is appended only when positive: a name with 3.5 reads "name 3.5".
			if( val > 0.0f ) {
				m_text_growup_info.text += " " + val;
			}
			
			this.gameObject.SetActive( true );
			
			m_animator_levelup.SetTrigger("LevelUp");
			
			m_start_timer = 0.0f;
			m_is_start = true;
		}
		
		
		
		private void Update() {
			
			if( m_is_start == false ) {
				return;
			}
			
			// The timer uses scaled deltaTime, so pausing time delays destruction.
			m_start_timer += Time.deltaTime;
			
			if( m_start_timer < m_finish_time ) {
				return;
			}
			
			GameObject.Destroy( this.gameObject );
		}
		
	}
}
