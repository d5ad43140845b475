/*
 * Varies an Animator's playback speed smoothly over time using Perlin noise. An optional start
 * delay fires a restart trigger once.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.PropertyDrawer;

namespace Dalmeria.Arrow.Menu.Home
{
	/// <summary>
	/// 再生速度・にじりよる.
	/// </summary>
	[RequireComponent( typeof( Animator ) )]
	public partial class MenuHomeFireAnimationStagger : MonoBehaviour
	{
		/// <summary>
		/// 進行時間からパーリンノイズサンプル地点への大きさ.
		/// </summary>
		private const float PROGRESS_TIME_TO_PERLIN_NOISE_SAMPLE_POINT = 0.25f;
		
		/// <summary>
		/// 開始までの秒数.
		/// </summary>
		[SerializeField]
		private float m_delay_second	= 0.0f;
		
		/// <summary>
		/// 速度・範囲.
		/// </summary>
		[SerializeField]
		[MinMaxSlider( 0.1f, 4.0f )]
		private Vector2 m_speed_range	= new Vector2( 0.75f, 1.50f );
		
		/// <summary>
		/// 進行時間.
		/// </summary>
		[HideInInspector]
		[SerializeField]
		private float m_progress_time = 0.0f;

		/// <summary>
		/// アニメーター.
		/// </summary>
		[HideInInspector]
		[SerializeField]
		private Animator m_animator	= null;

		/// <summary>
		/// ランダムシード.
		/// </summary>
		[SerializeField]
		private float m_random_seed		= 0.0f;
	}

	/// <summary>
	/// 再生速度・にじりよる.
	/// </summary>
	public partial class MenuHomeFireAnimationStagger : MonoBehaviour
	{
		/// <summary>
		/// Awake.
		/// </summary>
		public void Awake()
		{
			this.m_animator	= this.GetComponent<Animator>();
			
			return;
		}

		/// <summary>
		/// 更新する.
		/// </summary>
		public void Update()
		{
			// A delay of zero or less means there is nothing to wait for.
			if ( this.m_delay_second <= 0 )
			{
				// 処理する必要なし.
			}
			else
			if ( this.m_delay_second < this.m_progress_time ) // 開始秒数に到達した.
			{
				// After the trigger fires, the delay is negated so this branch never runs again.
				this.m_animator.SetTrigger( "Restart" );
				
				// 以後, 処理を実施しない.
				this.m_delay_second	= -this.m_delay_second;
			}
			
			float sample			= Mathf.PerlinNoise( this.m_random_seed, this.m_progress_time * PROGRESS_TIME_TO_PERLIN_NOISE_SAMPLE_POINT );
			// Mathf.Lerp clamps the noise sample. With the default range, a sample of 0.5 gives a
			// speed of 1.125.
			float speed			= Mathf.Lerp( this.m_speed_range.x, this.m_speed_range.y, sample );

			this.m_animator.speed		= speed;
			
			this.m_progress_time		+= Time.deltaTime;
		}
	}
}
