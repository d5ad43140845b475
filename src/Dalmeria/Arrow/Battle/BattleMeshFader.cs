/*
 * Fades a mesh's material alpha between out_alpha and in_alpha over frame units of
 * BattleObjectManager.DeltaTime. FadeIn and FadeOut only pick a state, and onUpdate moves m_timer
 * between 0 and frame and writes the blended alpha each tick.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Battle
{
	public class BattleMeshFader : BattleObject
	{
		public MeshRenderer mesh;
		public float frame = 1.0f;
		public float out_alpha	= 0f;
		public float in_alpha = 1.0f;

		enum State
		{
			OFF_WAIT,
			ON_WAIT,
			FADE_IN,
			FADE_OUT,
		};

		/// <summary>
		/// Starts as OFF_WAIT, the first member, so a new fader counts as hidden.
		/// </summary>
		private State m_state;
		private float m_timer;

		public void FadeIn()
		{
			if (m_state == State.FADE_IN || m_state == State.ON_WAIT)
				return;

			// Keeps frame positive, since onUpdate divides by it.
			if (frame <= 0f)
				frame = 1.0f;

			// Only a fully hidden fader restarts at zero; reversing a fade-out keeps m_timer, so
			// alpha continues from its current value.
			if( m_state == State.OFF_WAIT)
			{
				setAlpha(out_alpha);
				m_timer = 0f;
			}

			m_state = State.FADE_IN;

			gameObject.SetActive(true);
		}

		public void FadeOut()
		{
			if (m_state == State.FADE_OUT || m_state == State.OFF_WAIT)
				return;

			if (frame <= 0f)
				frame = 1.0f;

			if( m_state == State.ON_WAIT) {
				setAlpha(in_alpha);
				m_timer = frame;
			}

			m_state = State.FADE_OUT;

			gameObject.SetActive(true);
		}

		public bool IsFade(){
			return m_state == State.FADE_IN || m_state == State.FADE_OUT;
		}

		public void SetPauseLevel( int level )
		{
			PauseLevel = level;
		}

		protected override void onAwake()
		{
		}

		protected override void onUpdate()
		{
			switch (m_state) {
			case State.OFF_WAIT:
			case State.ON_WAIT:
				break;

			case State.FADE_IN:
				m_timer += BattleObjectManager.DeltaTime;
				if (m_timer >= frame) {
					m_timer = frame;
					m_state = State.ON_WAIT;
				}
				// With out_alpha 0, in_alpha 1, frame 1 and m_timer 0.25, alpha becomes 0.25.
				setAlpha (out_alpha + (in_alpha - out_alpha) * (m_timer / frame));
				break;

			case State.FADE_OUT:
				m_timer -= BattleObjectManager.DeltaTime;
				if (m_timer <= 0f) {
					m_timer = 0f;
					m_state = State.OFF_WAIT;
					// Hides the object only when the faded-out alpha is fully transparent.
					if( out_alpha <= 0f )
					{
						gameObject.SetActive (false);
					}
				}
				setAlpha (out_alpha + (in_alpha - out_alpha) * (m_timer / frame));
				break;
			}
		}

		private void setAlpha(float a) {
			Color color = mesh.material.color;
			mesh.material.color = new Color (color.r, color.g, color.b, a);
		}
	}
}
