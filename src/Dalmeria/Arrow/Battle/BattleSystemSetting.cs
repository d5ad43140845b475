using UnityEngine;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// Every public field here is serialized by Unity, so the initializers below are only the
	/// values a newly added component starts with. Once the component is saved in a scene or
	/// prefab, the stored inspector values win. Editing a default here does not change objects that
	/// already exist.
	/// </summary>
	public class BattleSystemSetting : MonoBehaviour
	{
		/// <summary>
		/// This field has no initializer, unlike active_hit_quake_intensity. A freshly added
		/// component therefore holds the enum's zero value until one is chosen in the inspector. It
		/// is set separately from blow_damage_quake_time.
		/// </summary>
		public BattleCamera.QuakeIntensity blow_damage_quake_intensity;

		/// <summary>
		/// Materials for abnormal state.
		/// </summary>
		public Material[] ailment_materials;

		/// <summary>
		/// Bonus time(sec)  for first wave start. 
		/// </summary>
		public float stage_start_set_max_width = 3;

		/// <summary>
		/// position Z Offset for first wave start.
		/// </summary>

		public float stage_start_offset_pos_z =0.8f;
		/// <summary>
		/// position z for stage in demo on stage start.
		/// </summary>
		public float start_in_base_pos_z = 6;
		/// <summary>
		/// position z for wave start in demo.
		/// </summary>
		public float start_in_target_pos_z = 1.4f;
		/// <summary>
		/// position x for wave start in demo (position z for area 0).
		/// </summary>
		public float[] start_in_end_pos_chara_int_x = new float[] { 0,3,1.9f,1.5f,1.3f };

		/// <summary>
		/// position x offset for wave start in demo (position x for area 0).
		/// </summary>
		public float start_in_end_pos_chara_center_x_offset = -0.2f;

		/// <summary>
		/// position z offset for wave start in demo (position x for area 0).
		/// </summary>
		public float start_in_end_pos_chara_z_offset = -0.2f;

		/// <summary>
		/// position Z Stage Depth
		/// </summary>
		public float stage_depth = 6;

		/// <summary>
		/// Area depth distance multiplier.
		/// </summary>
		public float[] area_fore_front_offset = new float[]{ 0f	,1.2f	,2.4f	};

		/// <summary>
		/// Distance from player on area positioning dist.
		/// </summary>
		public float positioning_dist = 2.8f;

		/// <summary>
		/// The width of position on area positioning.
		/// </summary>
		public float positioning_width = 1f;

		/// <summary>
		/// Permissible value of area position.
		/// </summary>
		public float positioning_permissible = 0.5f;

		/// <summary>
		/// boss start form setting of distance from the location of the boss (back).
		/// </summary>
		public float boss_stage_start_set_front_dist		= 2f;

		/// <summary>
		/// boss start form setting of distance from the location of the boss (middle).
		/// </summary>
		public float boss_stage_start_set_middle_dist		= 3f;

		/// <summary>
		/// boss start form setting of distance from the location of the boss (front).
		/// </summary>
		public float boss_stage_start_set_back_dist		= 4f;

		/// <summary>
		/// boss start form setting of camera angle from the back of the player.
		/// </summary>
		public float boss_stage_start_set_angle		= 150f;

		/// <summary>
		/// boss position z for stage in demo on stage start.
		/// </summary>
		public float boss_stage_start_in_base_pos_z = 5.5f;

		/// <summary>
		/// boss position z for wave start in demo.
		/// </summary>
		public float boss_stage_start_in_target_pos_z = 5f;

		/// <summary>
		/// position of the boss on the battle.
		/// </summary>
		public Vector3 boss_stage_boss_position = new Vector3(0,0,2.8f);

		/// <summary>
		/// Battle move limit x.
		/// </summary>
		public float battle_move_limit_x = 6;

		/// <summary>
		/// Battle move limit z.
		/// </summary>
		public float battle_move_limit_z = 4.5f;

		/// <summary>
		/// Battle back limit.
		/// </summary>
		public Vector3 position_back_target_pos = new Vector3(0f, 0, - 4.5f);

		/// <summary>
		/// Character Collider Size.
		/// </summary>
		public Vector3 chara_body_collider_size		= new Vector3(1.2f,1.6f,1.2f);

		/// <summary>
		/// Character Collider Center.
		/// </summary>
		public Vector3 chara_body_collider_center	= new Vector3(0f,0.8f,0f);

		/// <summary>
		/// Defines the minimum distance between characters.
		/// </summary>
		public float chara_body_keep_dist           = 1;

		/// <summary>
		/// Adjust speed for character position.
		/// </summary>
		public float chara_body_adjust_speed        = 0.5f;

		/// <summary>
		/// Adjust flow speed for character position.
		/// </summary>
		public float chara_body_adjust_flow_speed   = 2;

		/// <summary>
		/// chara walk speed.
		/// </summary>
		public float chara_walk_speed = 2;

		/// <summary>
		/// chara blow speed.
		/// </summary>
		public float chara_blow_speed = -1;

		/// <summary>
		/// Adding gravity to chara when taking damage.
		/// </summary>
		public float chara_damage_gravity = 1f;

		/// <summary>
		/// The movement width of the considered that does not return to the front.
		/// </summary>
		public float pos_return_adjust_dist			= 0.1f;

		/// <summary>
		/// The movement width of the considered that does not return to the front.(boss)
		/// </summary>
		public float pos_return_adjust_dist_boss			= 0.1f;

		/// <summary>
		/// The speed scale of returning to the front.
		/// </summary>
		public float pos_return_back_step_speed_ratio	= 1;

		/// <summary>
		/// Moving distance of approximation step per frame.
		/// </summary>
		public float front_step_dist_per_time		= 0.13f;

		/// <summary>
		/// Jump speed when starting approximation step.
		/// </summary>
		public float front_step_jump_speed	= -0.1f;

		/// <summary>
		/// Downward speed of effects (swing upward and flying downward) When you hit or Tap Double damage effects.
		/// </summary>
		public float damage_kb_speed = -10f;

		/// <summary>
		/// Downward deceleration of effects (swing upward and flying downward) When you hit or Tap Double damage effects.
		/// </summary>
		public float damage_kb_dec_speed = 1.5f;

		/// <summary>
		/// Stop time of effects (swing upward and flying downward) When you hit or Tap Double damage effects.
		/// </summary>
		public float damage_kb_stan_time = 1f;

		/// <summary>
		/// Increase rate of the SP by the number of attack rate enemy.
		/// </summary>
		public float sp_add_attack_per		= 0.08f;

		/// <summary>
		/// Increase rate of the SP by the number of critical attack rate enemy.
		/// </summary>
		public float sp_add_critical_attack_per		= 0.16f;

		/// <summary>
		/// Increase rate of the SP by the number of fell rate enemy.
		/// </summary>
		public float sp_add_enemy_kill_per	= 0.3f;

		/// <summary>
		/// Addition scale of damage with SP.
		/// </summary>
		public float sp_add_damage_scale			= 100f;


		/// <summary>
		/// Stage time.
		/// </summary>
		public float stage_time = 90f;

		/// <summary>
		/// Stun time.
		/// </summary>
		public float stun_time = 3f;

		/// <summary>
		/// Stone stop time.
		/// </summary>
		public float stone_stop_time = 3.0f;

		/// <summary>
		/// Ice stop time.
		/// </summary>
		public float ice_stop_time = 6f;

		/// <summary>
		/// Ice wait time.
		/// </summary>
		public float ice_wait_time = 5.0f;
		/// <summary>
		/// Ice material change time.
		/// </summary>
		public float ice_mat_change_time = 1f;

		/// <summary>
		/// Capture stop time.
		/// </summary>
		public float capture_stop_time = 3f;

		/// <summary>
		/// Sustained damage abnormal time.
		/// </summary>
		public float sustained_damage_time = 6f;

		/// <summary>
		/// Sustained damage abnormal interval.
		/// </summary>
		public float sustained_damage_int = 1f;

		/// <summary>
		/// Confusion abnormal time.
		/// </summary>
		public float confusion_time	= 6f;

		/// <summary>
		/// Capture abnormal time.
		/// </summary>
		public float capture_time = 6f;

		/// <summary>
		/// Silence abnormal time.
		/// </summary>
		public float silence_time = 6f;

		/// <summary>
		/// Slow abnormal time.
		/// </summary>
		public float slow_time = 6f;

		/// <summary>
		/// Rate of slow speeds.
		/// </summary>
		public float slow_power			= 0.5f;

		/// <summary>
		/// Haste abnormal time.
		/// </summary>
		public float haste_time = 6f;

		/// <summary>
		/// Rate of haste speeds.
		/// </summary>
		public float haste_power		= -0.5f;

		/// <summary>
		/// Damage absorb abnormal time.
		/// </summary>
		public float damage_absorb_time	= 6f;

		/// <summary>
		/// Damage absorb, invalid abnormal state time.
		/// </summary>
		public float damage_absorb_and_invalid_abnormal_state_time = 12f;

		/// <summary>
		/// Invalid abnormal state time.
		/// </summary>
		public float damage_and_invalid_abnormal_state_time = 12f;

		/// <summary>
		/// The number of times of dependence of abnormal recover by HP absorb skill.
		/// </summary>
		public float hp_absorb_action_limit_int	= 1f;

		/// <summary>
		/// Abnormal recovery dependent The ratio of the damage boost.
		/// </summary>
		public float damage_boost_less_hp_rest_per	= 0.3f;

		/// <summary>
		/// Abnormal recovery dependent Factor The number of abnormal recovery within the skill Damage is doubled Fixed.
		/// </summary>
		public float damage_boost_less_hp_damage_scale	= 3f;

		/// <summary>
		/// Critical to scale.
		/// </summary>
		public float physics_critical_per_scale = 1.1f;

		/// <summary>
		/// Critical ex to scale.
		/// </summary>
		public float physics_critical_ex_per_scale = 2.0f;

		/// <summary>
		/// Critical to scale.
		/// </summary>
		public float pk_critical_per_scale = 1.5f;

		/// <summary>
		/// Critical ex to scale.
		/// </summary>
		public float pk_critical_ex_per_scale = 2.0f;

		/// <summary>
		/// Critical damage scale.
		/// </summary>
		public float damage_critical_scale = 2f;

		/// <summary>
		/// Movement speed of balloons stating movement to next wave.
		/// </summary>
		public Vector3 move_next_wave_run_pos_offset = new Vector3(0f,0f,4f);

		/// <summary>
		/// Minimum time of balloons stating movement to next wave.
		/// </summary>
		public float move_next_wave_run_min_time = 5f;

		/// <summary>
		/// Offset of active skill effect position.
		/// </summary>
		public Vector3 active_skill_effect_offset = new Vector3(0f,1f,0f);

		/// <summary>
		/// Camera adjustment rate from character position to camera when using active skill effect.
		/// </summary>
		public float active_skill_effect_camera_adjust = 0.5f;

		/// <summary>
		/// Offset of counter_chance effect position.
		/// </summary>
		public Vector3 counter_chance_effect_offset = new Vector3(0f,1f,0f);

		/// <summary>
		/// Camera adjustment rate from character position to camera when using counter_chance effect.
		/// </summary>
		public float counter_chance_effect_camera_adjust = 0.5f;

		/// <summary>
		/// Voice play rate at normal attack.
		/// </summary>
		public float normal_voice_per = 0.2f;

		/// <summary>
		/// start voice play time after camera change.
		/// </summary>
		public float start_voice_timing_time = 1f;

		/// <summary>
		/// counter chance boss taps ignore character tap.
		/// </summary>
		public float	counter_chance_boss_tap_time		= 3f;

		/// <summary>
		/// counter chance attack timing wait time(when character tap succeded).
		/// </summary>
		public float	counter_chance_attck_chance_time	= 0.5f;

		/// <summary>
		/// counter chance boss knock back wait time.
		/// </summary>
		public float	counter_chance_boss_knock_back_time	= 0.5f;

		/// <summary>
		/// counter chance tap effect start wait time after boss start action.
		/// </summary>
		public float	counter_chance_tap_start_wait_time	= 0.5f;

		/// <summary>
		/// counter chance tap chance fail wait time.
		/// </summary>
		public float counter_chance_boss_act_start_tap_rest_time = 1.5f;

		/// <summary>
		/// counter chance effect star random position.
		/// </summary>
		public int counter_chance_boss_star_pos_rand = 40;

		/// <summary>
		/// pan(left-right) scale in battle.
		/// </summary>
		public float pan_dist = 5;

		/// <summary>
		/// Scale(CameraQuakeIntensity) of camera quake.
		/// </summary>
		public float [] quake_intensity_scale_tbl = new float []{0.1f,0.3f,0.5f};

		/// <summary>
		/// direction decrement scale of camera quake.
		/// </summary>
		public float quake_dir_dec_scale = 0.1f;

		/// <summary>
		/// Active skill hit quake scale.
		/// </summary>
		public BattleCamera.QuakeIntensity active_hit_quake_intensity = BattleCamera.QuakeIntensity.MIDDLE;

		/// <summary>
		/// Active skill hit quake time.
		/// </summary>
		public float active_hit_quake_time = 0.5f;

		/// <summary>
		/// Blow damage abnormal quake time.
		/// </summary>
		public float blow_damage_quake_time = 0.5f;

		/// <summary>
		/// The wait time before starting the next wave balloon move.
		/// </summary>
		public float wave_move_balloon_normal_start_wait_time = 1.0f;

		/// <summary>
		/// The wait time before starting the next boss wave balloon move.
		/// </summary>
		public float wave_move_balloon_boss_start_wait_time	= 0.5f;

		/// <summary>
		/// The waiting time before the move by time when next wave balloon on.
		/// </summary>
		public float wave_move_balloon_boss_time			= 1.0f;

		/// <summary>
		/// Wait time until send battle complete after a battle outcome.
		/// </summary>
		public float send_battle_end_start_wait_time = 3f;

		/// <summary>
		/// The result time of victory.
		/// </summary>
		public float result_wait_time = 1.5f;

		/// <summary>
		/// The result time of victory(boss).
		/// </summary>
		public float result_wait_time_boss = 2;

		/// <summary>
		/// The result time of lose.
		/// </summary>
		public float result_wait_time_lose = 2.5f;

		/// <summary>
		/// The result time of lose(boss).
		/// </summary>
		public float result_wait_time_boss_lose = 2.5f;

		/// <summary>
		/// The wait time before the next wave camera transitions.
		/// </summary>
		public float next_wave_camera_change_delay = 0.5f;

		/// <summary>
		/// Width adjust value of B position camera normal battle.
		/// </summary>
		public float normal_camera_B_width_adjust = 2;


		/// <summary>
		/// result Zako position.
		/// </summary>
		public Vector3[] result_chr_pos_zako_win = new Vector3[]{
			new Vector3(0,0,0),
			new Vector3(-2,0,2.8f),
			new Vector3(-1,0,1.4f),
			new Vector3(-1,0,-1.4f),
			new Vector3(-2,0,-2.8f),
		};
		/// <summary>
		/// The resulting Zako rotation.
		/// </summary>
		public Vector3[] result_chr_rot_zako_win = new Vector3[]{
			new Vector3(0,90,0),
			new Vector3(0,90,0),
			new Vector3(0,90,0),
			new Vector3(0,90,0),
			new Vector3(0,90,0),
		};

		/// <summary>
		/// result Zako position.
		/// </summary>
		public Vector3[] result_chr_pos_boss_win = new Vector3[]{
			new Vector3(0,0,0),
			new Vector3(-2,0,2.8f),
			new Vector3(-1,0,1.4f),
			new Vector3(-1,0,-1.4f),
			new Vector3(-2,0,-2.8f),
		};
		/// <summary>
		/// The resulting Zako rotation.
		/// </summary>
		public Vector3[] result_chr_rot_boss_win = new Vector3[]{
			new Vector3(0,90,0),
			new Vector3(0,90,0),
			new Vector3(0,90,0),
			new Vector3(0,90,0),
			new Vector3(0,90,0),
		};

		/// <summary>
		/// The resulting boss position.
		/// </summary>
		public Vector3 result_boss_pos_boss_lose = new Vector3(0,0,0);
		/// <summary>
		/// The resulting boss rotation.
		/// </summary>
		public Vector3 result_boss_rot_boss_lose = new Vector3(0,0,0);

		/// <summary>
		/// AdvTutorialCBPartB delay value for escape process.
		/// </summary>
		public float adv_b_and_d_start_delay_sec = 2;

        /// <summary>
        /// The camera vec to light vector information.
        /// </summary>
        [System.Serializable]
        public class CameraVecToLightVecInfo
        {
            /// <summary>
            /// Marked Serializable so the camera_vec_to_light_vec_info entries show up and are
            /// saved in the inspector. A bool field defaults to false, so every entry starts
            /// switched off until enabled in the inspector.
            /// </summary>
            public bool enable;
            /// <summary>
            /// Entries start with no offset. The initializer runs whenever Unity builds a fresh
            /// instance, including when it fills array slots during serialization.
            /// </summary>
            public Vector3 offset = Vector3.zero;
        }

        /// <summary>
        /// The array starts with 12 slots, and in C# each slot begins as null. Unity's serializer
        /// does not store null for a Serializable class; it saves a default instance instead, so
        /// after the first save each slot holds enable false and a zero offset. The length can be
        /// changed in the inspector, and the saved length then replaces 12.
        /// </summary>
        [SerializeField]
        public CameraVecToLightVecInfo[] camera_vec_to_light_vec_info = new CameraVecToLightVecInfo[12];


		/// <summary>
		/// drop item min jump speed
		/// </summary>
		public	float	drop_item_jump_speed_min		= 0.4f;

		/// <summary>
		/// drop item max jump speed
		/// </summary>
		public	float	drop_item_jump_speed_max		= 0.5f;

		/// <summary>
		/// drop item jump gravity
		/// </summary>
		public	float	drop_item_jump_gravity			= 0.04f;

		/// <summary>
		/// drop item min jump move speed
		/// </summary>
		public	float	drop_item_jump_move_speed_min	= 1.0f;

		/// <summary>
		/// drop item max jump move speed
		/// </summary>
		public	float	drop_item_jump_move_speed_max	= 1.5f;

		/// <summary>
		/// drop item jump bound limit speed
		/// </summary>
		public	float	drop_item_jump_bound_limit_speed	= 0.1f;

		/// <summary>
		/// drop item jump bound speed decrement scale
		/// </summary>
		public	float	drop_item_jump_bound_speed_dec_scale	= 0.65f;

		/// <summary>
		/// drop item absorb time
		/// </summary>
		public	float	drop_item_absorb_time			= 0.5f;


		/// <summary>
		/// skill reaction value scale.
		/// </summary>
		public	float	skill_reaction_scale			= 1.2f;

		/// <summary>
		/// skill reaction parcent table num.
		/// </summary>
		public	int		skill_reaction_per_tbl_num		= 16;

		/// <summary>
		/// skill reaction parcent max.
		/// </summary>
		public	float	skill_reaction_per_max			= 100;

		/// <summary>
		/// skill reaction parcent min.
		/// </summary>
		public	float	skill_reaction_per_min			= 30;

		/// <summary>
		/// skill reaction parcent table.
		/// </summary>
		public	float []	skill_reaction_per_tbl		= new float []{
			100,
			70,
			56.67f,
			49.17f,
			44.37f,
			41.03f,
			38.58f,
			36.71f,
			35.23f,
			34.03f,
			33.04f,
			32.2f,
			31.49f,
			30.88f,
			30.35f,
			30,
		};

		/// <summary>
		/// Boss SP value in trial version.
		/// </summary>
		public float	tutorial_1_1_boss_sp			= 90.0f;	
	}
}
