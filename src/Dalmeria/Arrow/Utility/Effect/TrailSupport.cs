using UnityEngine;

namespace Dalmeria.Arrow.Utility.Effect
{
	/// <summary>
	/// The game's own trail lifetime: the trail lives life_time seconds (again and again with
	/// life_loop), then fades out over life_fade_time, and with life_auto_destruct its object is
	/// destroyed. Time does not pass while paused.
	/// </summary>
	public class TrailSupport : MonoBehaviour
	{
		public float life_time = 1.0f;
		public float life_fade_time = 0.5f;
		public bool life_loop = false;
		public bool life_auto_destruct = false;

		private float m_timer = 0.0f;
		private float m_trail_time = -1.0f;
		private bool m_pause = false;

		public void SetPause( bool pause )
		{
			m_pause = pause;
		}

		void Update()
		{
			if ( m_pause ) { return; }

			TrailRenderer trail = GetComponent<TrailRenderer>();
			if ( trail != null && m_trail_time < 0.0f )
			{
				m_trail_time = trail.time;
			}

			m_timer += Time.deltaTime;
			if ( m_timer < life_time ) { return; }

			if ( life_loop )
			{
				m_timer = 0.0f;
				return;
			}

			// フェードアウト: 残りの割合だけtrailを短くする
			float fade = life_fade_time <= 0.0f ? 0.0f : Mathf.Clamp01( 1.0f - ( m_timer - life_time ) / life_fade_time );
			if ( trail != null )
			{
				trail.time = m_trail_time * fade;
			}
			if ( fade <= 0.0f && life_auto_destruct )
			{
				Destroy( gameObject );
			}
		}
	}
}
