using UnityEngine;

namespace Dalmeria.Arrow.Utility.Effect
{
	/// <summary>
	/// The game's own particle field on an effect: its ParticleSystems move only while it is not
	/// paused.
	/// </summary>
	public class ParticleField : MonoBehaviour
	{
		private bool m_pause = false;

		public void SetPause( bool pause )
		{
			m_pause = pause;
			foreach ( ParticleSystem particle_system in GetComponents<ParticleSystem>() )
			{
				if ( pause ) { particle_system.Pause(); } else { particle_system.Play(); }
			}
		}

		public bool IsPause()
		{
			return m_pause;
		}
	}
}
