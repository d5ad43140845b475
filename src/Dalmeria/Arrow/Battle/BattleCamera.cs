/*
 * Holds the battle camera's mode and active-skill state as plain values set by other battle code,
 * and shakes the camera for quakes. SetQuake reads a scale from BattleSystemManager's intensity
 * table and starts a countdown. LateUpdate turns the remaining time into a random offset each
 * frame, and freezes while either pause flag is set. applyQuakeOffset moves the camera by the
 * change in offset only, so other movement of its local position is kept and clearing returns it
 * to its base.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// The battle camera: its mode (normal, boss, active skill, counter chance), the active-skill screen,
	/// the counter-attack sky and quakes. Quakes shake the camera about its base position while they last.
	/// </summary>
	public class BattleCamera : MonoBehaviour
	{
		// カメラモード（system_setting.camera_vec_to_light_vec_info の添字）
		public enum CAMERA_MODE
		{
			NORMAL,
			BOSS_START,		// ボス登場
			BOSS_BATTLE,	// ボス戦
			BOSS_COUNTER,	// ボスカウンターチャンス
			ACTIVE_SKILL,	// 必殺技
		}

		// 揺れの大きさ（system_setting.quake_intensity_scale_tbl の添字）
		public enum QuakeIntensity
		{
			SMALL,
			MIDDLE,
			LARGE,
		}

		// 揺れの方向
		public enum QuakeDir
		{
			HORIZONTAL,
			VERTICAL,
			OMNI,
		}

		/// <summary>
		/// If the Inspector leaves it empty, Awake fills it with the object's own Camera, or adds
		/// one.
		/// </summary>
		[SerializeField] public Camera					main_camera				= null;
		[SerializeField] private GameObject				m_active_skill_screen	= null;
		[SerializeField] private BattleCounterAttackSky	m_counter_attack_sky	= null;

		private CAMERA_MODE		m_camera_mode		= CAMERA_MODE.NORMAL;
		private GameObject		m_counter_chance_camera_target	= null;
		private GameObject		m_active_skill_target	= null;
		private bool			m_active_skill_enemy	= false;
		private int				m_active_skill_player_no	= 0;
		private bool			m_pause				= false;
		private bool			m_menu_pause		= false;

		private float			m_quake_time		= 0.0f;
		private float			m_quake_time_max	= 0.0f;
		private float			m_quake_scale		= 0.0f;
		private QuakeDir		m_quake_dir			= QuakeDir.OMNI;
		private bool			m_quake_decay		= true;
		private Vector3			m_quake_offset		= Vector3.zero;

		public CAMERA_MODE CameraMode
		{
			get { return m_camera_mode; }
		}

		public GameObject ActiveSkillScreen
		{
			get { return m_active_skill_screen; }
		}

		public BattleCounterAttackSky CounterAttackSky
		{
			get { return m_counter_attack_sky; }
		}

		public GameObject CounterChanceCameraTarget
		{
			get { return m_counter_chance_camera_target; }
			set { m_counter_chance_camera_target = value; }
		}

		private void Awake()
		{
			// The Camera fallback runs before the screen is made, so by the end of Awake both
			// references exist.
			if( main_camera == null ) {
				main_camera = GetComponent<Camera>();
				if( main_camera == null ) {
					main_camera = gameObject.AddComponent<Camera>();
				}
			}
			if( m_active_skill_screen == null ) {
				// The made-up screen hangs under this camera and starts hidden.
				m_active_skill_screen = new GameObject( "ActiveSkillScreen" );
				m_active_skill_screen.transform.SetParent( transform, false );
				m_active_skill_screen.SetActive( false );
			}
		}

		public void SetCameraMode( CAMERA_MODE mode )
		{
			m_camera_mode = mode;
		}

		// 必殺技カメラの対象
		public void SetActiveSkillCameraState( bool enemy, int player_no, GameObject target )
		{
			m_active_skill_enemy = enemy;
			m_active_skill_player_no = player_no;
			m_active_skill_target = target;
		}

		public void SetPause( bool pause )
		{
			m_pause = pause;
		}

		public void SetMenuPause( bool pause )
		{
			m_menu_pause = pause;
		}

		/// <summary>
		/// Shakes the camera for time seconds with the intensity's scale from the system setting.
		/// </summary>
		public void SetQuake( QuakeIntensity intensity, QuakeDir dir, float time, bool decay )
		{
			float[] tbl = BattleSystemManager.QuakeIntensityScaleTbl;
			// An intensity outside the table gives a scale of 0, so the timer runs but the camera
			// does not move.
			m_quake_scale = ( (int)intensity < tbl.Length ) ? tbl[(int)intensity] : 0.0f;
			m_quake_dir = dir;
			// A new quake replaces any running one outright; its offset is carried on by
			// applyQuakeOffset, so nothing jumps.
			m_quake_time = time;
			m_quake_time_max = time;
			m_quake_decay = decay;
		}

		public void QuakeClear()
		{
			// Zeroing the time stops LateUpdate, and the zero offset undoes whatever shift is
			// still applied.
			m_quake_time = 0.0f;
			applyQuakeOffset( Vector3.zero );
		}

		private void LateUpdate()
		{
			// While paused the timer is frozen and the last offset stays on the camera.
			if( m_pause || m_menu_pause || m_quake_time <= 0.0f ) {
				return;
			}
			m_quake_time -= Time.deltaTime;
			if( m_quake_time <= 0.0f ) {
				// The frame the time runs out removes the offset instead of shaking once more.
				QuakeClear();
				return;
			}
			float scale = m_quake_scale;
			if( m_quake_decay && m_quake_time_max > 0.0f ) {
				// Decay scales the shake by the time left. For example, scale 0.2 with 0.25 of 1.0
				// seconds left gives 0.05.
				scale *= m_quake_time / m_quake_time_max;
			}
			// Both axes are drawn every frame, whatever the direction, so the number of random
			// draws per frame is always two.
			float x = BattleSystemManager.GetEffectRandomRange( -scale, scale );
			float y = BattleSystemManager.GetEffectRandomRange( -scale, scale );
			Vector3 offset = Vector3.zero;
			// HORIZONTAL keeps x only, VERTICAL keeps y only, and OMNI keeps both.
			if( m_quake_dir != QuakeDir.VERTICAL ) {
				offset.x = x;
			}
			if( m_quake_dir != QuakeDir.HORIZONTAL ) {
				offset.y = y;
			}
			applyQuakeOffset( offset );
		}

		private void applyQuakeOffset( Vector3 offset )
		{
			if( main_camera == null ) {
				return;
			}
			// Only the difference is applied. Going from (0.1, 0) to (-0.05, 0.02) moves the
			// camera by (-0.15, 0.02), so it ends at its base plus the new offset.
			main_camera.transform.localPosition += offset - m_quake_offset;
			m_quake_offset = offset;
		}
	}
}
