/*
 * Relays pointer presses and releases on a UI element to two events; the release event carries
 * whether the pointer ended near where it was pressed, letting listeners tell a tap from a drag.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Dalmeria.Arrow.Menu.Upgrade {
	public class MenuUpgradeInventoryOption : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
		public class OnPointerUpEventClass : UnityEvent<bool> {}
		public class OnPointerDownEventClass : UnityEvent {}

		private OnPointerUpEventClass m_on_pointer_up_event = new OnPointerUpEventClass ();
		private OnPointerDownEventClass m_on_pointer_down_event = new OnPointerDownEventClass ();

		public OnPointerUpEventClass OnPointerUpEvent {
			get { return m_on_pointer_up_event; }
			private set { m_on_pointer_up_event = value; }
		}

		public OnPointerDownEventClass OnPointerDownEvent {
			get { return m_on_pointer_down_event; }
			private set { m_on_pointer_down_event = value; }
		}

		public void OnPointerUp( PointerEventData event_data ) {
			// Tap radius scales with screen density: 15 pixels at 300 dpi, 30 at 600 dpi.
			float limit_length = 15.0f * Screen.dpi / 300.0f;
			// Compares squared lengths to skip a square root; at 300 dpi a 10-pixel move gives 100
			// < 225, a tap.
			bool is_tap = ( ( event_data.position - event_data.pressPosition ).sqrMagnitude < limit_length * limit_length );

			OnPointerUpEvent.Invoke( is_tap );
		}

		public void OnPointerDown( PointerEventData dummy ) {
			OnPointerDownEvent.Invoke();
		}

		void Awake() {

		}

		void Start () {
		
		}
		
		void Update () {
		
		}
	}
}
