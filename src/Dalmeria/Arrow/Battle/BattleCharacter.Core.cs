/*
 * Builds a battle character from master unit data and battle/start values, works out its battle
 * values, picks its targets and runs its frame-by-frame life. CreateBattleCharacter makes an
 * inactive object, and setup fills in its stats and skill levels and builds its parts before the
 * object is placed and switched on. Each frame, onUpdate chooses an active skill, a passive or a
 * normal attack. It then follows the animator, starting through createSeq the sequence of any new
 * animator state. Buff timers expire in updateStatusTimer, which then rebuilds the current values
 * from the original ones and remakes the attack and defence params from them.
 */
using System.Collections.Generic;
using UnityEngine;
using Dalmeria.Arrow.Utility.Effect;
using Dalmeria.Arrow.Utility.Audio;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// The character's own core: making it from its unit data, its properties, its battle values (attack,
	/// defence, buffs), target choice, barriers, and its per-frame life (sequence requests, status timers).
	/// </summary>
	public partial class BattleCharacter : BattleGameObject
	{
		// SPの自然回復なし、攻撃毎の加算（最大値に対する割合）
		private const float SP_ADD_ATTACK_PER_DEFAULT = 0.05f;

		/// <summary>
		/// Taken from the unit's BattlerType, clamped to the enum, and used as the position offset
		/// when the character is created.
		/// </summary>
		private GameParameter.CharacterParam.AreaType	m_area_type			= GameParameter.CharacterParam.AreaType.FRONT;
		/// <summary>
		/// The first of the current normal-attack targets, or null when none was found.
		/// </summary>
		private BattleCharacter							m_attack_target		= null;
		private bool									m_auto_mode			= false;
		/// <summary>
		/// Holds a manual press; onUpdate clears it once the active skill sequence starts.
		/// </summary>
		private bool									m_request_active_skill	= false;
		/// <summary>
		/// Set on the first frame and true only for battle-mode characters, so a menu character
		/// never picks an action.
		/// </summary>
		private bool									m_battle_ready		= false;
		/// <summary>
		/// Counts down each frame; attacks are allowed once it reaches zero, and it is reset only
		/// after an action was actually taken.
		/// </summary>
		private float									m_attack_wait_timer	= 0.0f;
		/// <summary>
		/// Starts at None so that the first real animator state counts as a change and starts its
		/// sequence.
		/// </summary>
		private AnimatorStateID							m_last_animator_state	= AnimatorStateID.None;

		// 通常攻撃の間隔（秒、速さ100で半分）
		private const float ATTACK_INTERVAL = 1.5f;

		// 術の数（通常攻撃、必殺技、パッシブ1-3：battle/start の skillParams の並び）と最初のパッシブの番号
		private const int SKILL_NUM = 5;
		/// <summary>
		/// Skill entries 0 and 1 are the normal attack and the active skill, so passive i sits at
		/// entry 2 + i.
		/// </summary>
		private const int SKILL_PASSIVE = 2;

		// 攻撃の番のうちパッシブを使う割合（この回数に1回）
		private const int PASSIVE_TURN = 3;

		/// <summary>
		/// Both arrays follow the skill order above; a level of -1 means no level was given for
		/// that entry.
		/// </summary>
		private BattleSkillParam[]	m_skill_params	= null;
		private int[]				m_skill_levels	= null;
		/// <summary>
		/// Counts actions taken, so that every PASSIVE_TURN-th action is a passive turn and
		/// passives take turns in order.
		/// </summary>
		private int					m_action_count	= 0;

		// シーケンスの種類（共通）
		private static Dictionary<SeqState, SeqType> s_com_seq_type_dic = null;

		// 使用中のサウンドバンク（全キャラ共通の参照数）
		private static Dictionary<string, int>			s_sound_bank_dic	= null;

		#region Create
		/// <summary>
		/// Makes a character for battle from its unit (master UnitData by unit id and evolve level), level,
		/// grown params, HP rate (percent, 0: full), starting SP and its skills' lists from battle/start (the
		/// first entry of each is the skill's level), as party member player_no of its side.
		/// </summary>
		public static BattleCharacter CreateBattleCharacter( int unit_id, int evolve_lv, int promote_lv, int level, List<int> grown_params, int hit_point_rate, int skill_point, int player_no, bool enemy, List<int>[] skill_params )
		{
			// The object stays inactive while components are added and set up, so their Awake and
			// OnEnable run only once the character is filled in and placed.
			GameObject obj = new GameObject( ( enemy ? "Enemy" : "Player" ) + player_no );
			obj.SetActive( false );
			BattleCharacter chara = obj.AddComponent<BattleCharacter>();
			chara.setup( InitMode.BATTLE, unit_id, evolve_lv, promote_lv, level, grown_params, hit_point_rate, skill_point, player_no, enemy, skill_params );
			// Reads the recorded death time for this side and slot from the manager.
			chara.DeadTime = BattleSystemManager.GetInstance().GetDeathTime( enemy, player_no );	// リプレイ：記録された死亡時刻
			// Slot 2 is centred: with a width of 1.5, slot 0 stands at x = -3. Enemies stand on +z
			// and players on -z, at the common distance plus their area's fore offset.
			chara.transform.position = new Vector3( ( player_no - 2 ) * BattleSystemManager.CommonPositioningWidth, 0.0f,
				( enemy ? 1.0f : -1.0f ) * ( BattleSystemManager.CommonPositioningDist + BattleSystemManager.AreaForeFrontOffset( chara.m_area_type ) ) );
			obj.SetActive( true );
			return chara;
		}

		/// <summary>
		/// Sets the character up from its unit (battle or menu mode) and makes its parts. Each skill's values
		/// are the master skill data's; its level the first entry of its list (none: -1, no skill power; a
		/// passive with no level is not usable).
		/// </summary>
		protected void setup( InitMode init_mode, int unit_id, int evolve_lv, int promote_lv, int level, List<int> grown_params, int hit_point_rate, int skill_point, int player_no, bool enemy, List<int>[] skill_params )
		{
			BattleCharacter chara = this;
			// With no matching master entry this is a blank unit, so the name is empty and every
			// base value counts as 0.
			GameConstParameter.UnitDataType unit_data = FindUnitData( unit_id, evolve_lv );
			chara.m_init_mode = init_mode;
			chara.m_player_no = player_no;
			chara.m_enemy = enemy;
			chara.ObjAttr = enemy ? BattleObject.ObjectAttr.ENEMY : BattleObject.ObjectAttr.PLAYER;
			chara.m_character_unit_id = unit_id;
			// The chara id is set to the unit id itself.
			chara.m_character_unit_chara_id = unit_id;
			chara.m_character_name = unit_data.Name;
			chara.m_unit_type = enemy ? UnitType.LESSER_ENEMY : UnitType.PLAYABLE;
			chara.m_data_name = ( enemy ? LESSER_ENEMY_UNIT_DATA_PREFIX : PLAYABLE_UNIT_DATA_PREFIX ) + unit_id;
			// Out-of-range BattlerType values are clamped into the enum; for example, a value
			// above BACK becomes BACK and a negative one becomes 0.
			chara.m_area_type = (GameParameter.CharacterParam.AreaType)Mathf.Clamp( unit_data.BattlerType, 0, (int)GameParameter.CharacterParam.AreaType.BACK );
			// Each slot gets its own effect management type, counted up from PLAYER_0 or ENEMY_0;
			// for example, player_no 2 gives PLAYER_0 + 2.
			chara.m_effect_management_type = ( enemy ? EffectPlayer.ManagementType.ENEMY_0 : EffectPlayer.ManagementType.PLAYER_0 ) + player_no;
			chara.m_effect_management_com_type = enemy ? EffectPlayer.ManagementType.ENEMY : EffectPlayer.ManagementType.PLAYER;
			chara.m_org_battle_chara_param = MakeBattleCharaParam( unit_data, level, promote_lv, evolve_lv, grown_params );
			chara.m_skill_params = new BattleSkillParam[SKILL_NUM];
			chara.m_skill_levels = new int[SKILL_NUM];
			for( int i = 0; i < SKILL_NUM; i++ ) {
				chara.m_skill_params[i] = BattleSkillParam.FromSkillData( unit_id, i );
				// A missing or empty list gives level -1, so that skill has no level.
				chara.m_skill_levels[i] = ( skill_params != null && skill_params[i] != null && skill_params[i].Count > 0 ) ? skill_params[i][0] : -1;
			}
			for( int i = 0; i < BattleCharaSetting.PASSIVE_NUM; i++ ) {
				// A passive is usable only when its list gave a level of 0 or more.
				chara.m_org_battle_chara_param.passive_skill_usable[i] = chara.m_skill_levels[SKILL_PASSIVE + i] >= 0;
			}
			// The current values start as a copy, so the original stays untouched and
			// updateCharaParam can always rebuild from it.
			chara.m_battle_chara_param = new BattleCharaParam( chara.m_org_battle_chara_param );
			// For example, max HP 2000 at rate 40 starts at 800 HP; a rate of 0 or below starts at
			// full HP.
			chara.hp = ( hit_point_rate > 0 ) ? chara.m_battle_chara_param.max_hp * hit_point_rate / 100.0f : chara.m_battle_chara_param.max_hp;
			// Starting SP is clamped into 0..SP_MAX.
			chara.sp = Mathf.Clamp( skill_point, 0, BattleCharaParam.SP_MAX );
			chara.setupParts();
		}

		/// <summary>
		/// The master unit data of unit_id at evolve_lv (the unit's first entry when that level is not listed).
		/// </summary>
		public static GameConstParameter.UnitDataType FindUnitData( int unit_id, int evolve_lv )
		{
			// The fallback has an empty name and empty arrays, so callers can read it without null
			// checks.
			GameConstParameter.UnitDataType found = new GameConstParameter.UnitDataType();
			found.UnitId = unit_id;
			found.Name = string.Empty;
			found.Base = new int[0];
			found.UnitSubType = new int[0];
			bool any = false;
			// With no parameter instance or no unit table, the blank fallback is returned.
			Dictionary<int, GameConstParameter.UnitDataType> table = ( GameConstParameter.GetInstance() != null ) ? GameConstParameter.GetInstance().UnitData : null;
			if( table == null ) {
				return found;
			}
			foreach( GameConstParameter.UnitDataType data in table.Values ) {
				if( data.UnitId != unit_id ) {
					continue;
				}
				// An exact evolve level returns at once; otherwise the first entry for the unit in
				// the table's enumeration order is kept.
				if( data.EvolveLv == evolve_lv ) {
					return data;
				}
				if( !any ) {
					found = data;
					any = true;
				}
			}
			return found;
		}

		/// <summary>
		/// Battle values from unit data: power/psy/speed are the base values grown by their rate (percent a
		/// level) plus the grown params; HP and the attack/defence values are the unit's "base" list
		/// (hp, atk_physics, atk_pk, def_physics, def_pk) plus what power (HP, physical attack/defence) and
		/// psy (PK attack/defence) give; speed gives the critical and avoid rates.
		/// </summary>
		public static BattleCharaParam MakeBattleCharaParam( GameConstParameter.UnitDataType unit_data, int level, int grade, int evo_rank, List<int> grown_params )
		{
			BattleCharaParam param = new BattleCharaParam();
			// Level is raised to at least 1, so the growth term is never negative.
			int lv = Mathf.Max( 1, level );
			param.level = lv;
			param.grade = grade;
			param.evo_rank = evo_rank;
			// For example, Power 50 with PowerRate 250 at level 11 gives 50 + 250 × 10 / 100 = 75,
			// plus the first grown param.
			param.base_power = unit_data.Power + unit_data.PowerRate * ( lv - 1 ) / 100.0f + grownParam( grown_params, 0 );
			param.base_psy = unit_data.Intellect + unit_data.IntellectRate * ( lv - 1 ) / 100.0f + grownParam( grown_params, 1 );
			param.base_speed = unit_data.Speed + unit_data.SpeedRate * ( lv - 1 ) / 100.0f + grownParam( grown_params, 2 );
			int[] b = unit_data.Base ?? new int[0];
			// For example, base HP 500 with power 75 gives 500 + 750 = 1250. A result under 1 is
			// raised to 1, so a blank unit still has HP.
			param.max_hp = baseParam( b, 0 ) + param.base_power * 10.0f;
			if( param.max_hp < 1.0f ) {
				param.max_hp = 1.0f;
			}
			param.atk_physics = baseParam( b, 1 ) + param.base_power;
			param.atk_pk = baseParam( b, 2 ) + param.base_psy;
			// Defence gets half of power or psy, while attack gets the full value.
			param.def_physics = baseParam( b, 3 ) + param.base_power / 2.0f;
			param.def_pk = baseParam( b, 4 ) + param.base_psy / 2.0f;
			// For example, speed 40 gives critical rates of 4 and an avoid rate of 2.
			param.atk_physics_critical_per = param.base_speed / 10.0f;
			param.atk_pk_critical_per = param.base_speed / 10.0f;
			param.avoid_per = param.base_speed / 20.0f;
			// UnitType is clamped into the attribute enum; the sub attributes are cast one by one
			// without any range check.
			param.chara_attr = (GameParameter.CharacterParam.CharaAttr)Mathf.Clamp( unit_data.UnitType, 0, (int)GameParameter.CharacterParam.CharaAttr.SPEED );
			int[] sub = unit_data.UnitSubType ?? new int[0];
			param.chara_sub_attr_list = new GameParameter.CharacterParam.CharaSubAttr[sub.Length];
			for( int i = 0; i < sub.Length; i++ ) {
				param.chara_sub_attr_list[i] = (GameParameter.CharacterParam.CharaSubAttr)sub[i];
			}
			return param;
		}

		/// <summary>
		/// A missing grown param counts as 0, so a null or short list only leaves out the growth.
		/// </summary>
		private static float grownParam( List<int> grown_params, int no )
		{
			return ( grown_params != null && no < grown_params.Count ) ? grown_params[no] : 0.0f;
		}

		private static float baseParam( int[] base_params, int no )
		{
			return ( no < base_params.Length ) ? base_params[no] : 0.0f;
		}

		// 設定・アニメーター・当たり判定・弾の部品（アニメーターとイベント受けはモデル（子）に）
		private void setupParts()
		{
			// An existing settings component on the object is reused; otherwise a default one is
			// added.
			m_chara_setting = GetComponent<BattleCharaSetting>() ?? gameObject.AddComponent<BattleCharaSetting>();
			m_model = new GameObject( "model" );
			m_model.transform.SetParent( transform, false );
			m_animator = m_model.AddComponent<Animator>();
			m_passive_atk_params = new BattleAtkParam[BattleCharaSetting.PASSIVE_NUM];
			// Empty passive select slots get default params, so every slot has an object to read
			// from.
			for( int i = 0; i < m_chara_setting.passive_target_select_param.Length; i++ ) {
				if( m_chara_setting.passive_target_select_param[i] == null ) {
					m_chara_setting.passive_target_select_param[i] = new BattleTargetSelectParam();
				}
			}
			GameObject hit = new GameObject( "hit_collider" );
			hit.transform.SetParent( transform, false );
			m_hit_collider = hit.AddComponent<Collider>();
			m_character_collider_receptor = hit.AddComponent<BattleCharacterColliderReceptor>();
			GameObject body = new GameObject( "body_collider" );
			body.transform.SetParent( transform, false );
			m_body_collider = body.AddComponent<Collider>();
			m_bullet_setting = GetComponent<BattleBulletSetting>() ?? gameObject.AddComponent<BattleBulletSetting>();
			// The bullet manager is built on the same object and the same bullet setting that its
			// bullets will use.
			m_bullet_create_manager = BattleBulletCreateManager.Create( gameObject, m_bullet_setting, BattleSystemManager.BATTLE_COM_EFFECT_IDENTIFIER, m_se_bank_name, this );
			// The defence params are built from the current values. Attack params are built only
			// in battle mode.
			m_def_param = new BattleDefParam( m_battle_chara_param );
			// a menu character has no battle around it to read its attack values' settings from
			if( m_init_mode == InitMode.BATTLE ) {
				createAtkParam();
			}
			// The collider receptor is set up once the attack and defence params exist.
			m_character_collider_receptor.Setup( this );
			// Animation events are received on the model, which carries the animator, and are
			// passed on to this character's bullet manager and effect types.
			BattleAniEventReceptor receptor = BattleAniEventReceptor.Create( m_animator, m_model );
			receptor.ParentCharacter = this;
			receptor.BulletManager = m_bullet_create_manager;
			receptor.EffectManagementType = m_effect_management_type;
			receptor.EffectManagementComType = m_effect_management_com_type;
			// Attacking stays off until onUpdate checks the attack wait, and passives start off.
			m_attack_enable = false;
			m_active_skill_enable = true;
			m_passive_skill_enable = false;
		}
		#endregion

		#region Properties
		public InitMode CharacterInitMode { get { return m_init_mode; } }
		public int PlayerNo { get { return m_player_no; } }
		public string CharacterName { get { return m_character_name; } }
		public int CharacterUnitID { get { return m_character_unit_id; } }
		public Animator CharacterAnimator { get { return m_animator; } }
		public EffectPlayer.ManagementType EffectManagementType { get { return m_effect_management_type; } }
		public GameParameter.CharacterParam.AreaType AreaType { get { return m_area_type; } }
		public bool IsLoaded() { return m_is_loaded; }

		// 現在のシーケンス（何も実行していなければIDLE）
		public SeqState SequenceState
		{
			// With no current sequence, the state reads IDLE.
			get { return ( m_current_seq_obj != null ) ? m_current_seq_obj.GetSeqState() : SeqState.IDLE; }
		}

		public StatusAilmentStopType AilmentStopType { get { return m_sa_stop_type; } set { m_sa_stop_type = value; } }
		public AilmentID Ailment { get { return m_ailment; } set { m_ailment = value; } }
		public float DeadTime { get { return m_dead_time; } set { m_dead_time = value; } }
		public BattleCharacter AttackTarget { get { return m_attack_target; } }
		public BattleCharacter LastAttackCharacter { get { return m_last_attack_character; } set { m_last_attack_character = value; } }
		public BattleAtkParam.AttackType LastAttackType { get { return m_last_attack_type; } set { m_last_attack_type = value; } }
		public bool AtTargetEnable { get { return m_at_target_enable; } set { m_at_target_enable = value; } }
		public bool FormationOutside { get { return m_formation_outside; } set { m_formation_outside = value; } }
		public bool CounterChanceActiveSkill { get { return m_counter_chance_active_skill; } set { m_counter_chance_active_skill = value; } }
		public bool AttackEnable { get { return m_attack_enable; } set { m_attack_enable = value; } }
		public bool PassiveSkillEnable { get { return m_passive_skill_enable; } set { m_passive_skill_enable = value; } }
		public bool ActiveSkillEnable { get { return m_active_skill_enable; } set { m_active_skill_enable = value; } }
		public bool AutoMode { get { return m_auto_mode; } set { m_auto_mode = value; } }
		public Vector3 BattleBasePos { get { return m_battle_base_pos; } set { m_battle_base_pos = value; } }
		public Vector3 BattleFrontLinePos { get { return m_battle_front_line_pos; } set { m_battle_front_line_pos = value; } }
		public bool BattleFrontLinePosUpdate { get { return m_battle_front_line_pos_update; } set { m_battle_front_line_pos_update = value; } }
		public Vector3 MoveTargetPosition { get { return m_move_target_pos; } set { m_move_target_pos = value; } }
		public float MoveTargetDist { get { return ( m_move_target_pos - transform.position ).magnitude; } }
		public float MoveTargetToleranceDist { get { return m_move_target_tolerance_dist; } }
		public Vector3 BackStepTargetPos { get { return m_back_step_target_pos; } set { m_back_step_target_pos = value; } }
		public float BackStepSpeed { get { return m_back_step_speed; } set { m_back_step_speed = value; } }
		public Vector3 FrontStepTargetPos { get { return m_front_step_target_pos; } set { m_front_step_target_pos = value; } }
		public float FrontStepTime { get { return m_front_step_time; } set { m_front_step_time = value; } }
		public Collider AttackCollider { get { return m_hit_collider; } }
		public Collider BodyCollider { get { return m_body_collider; } }
		public List<BattleCharacter> BodyPushCharacterList { get { return m_body_push_character_list; } }
		public int AudioHandelSE { get { return m_audio_handle_se; } set { m_audio_handle_se = value; } }
		public int AudioHandelVoice { get { return m_audio_handle_voice; } set { m_audio_handle_voice = value; } }
		public float ActiveSkillChargeScale { get { return m_active_skill_charge_scale; } }
		public float ActiveSkillChargeMaxTime { get { return m_chara_setting.active_skill_charge_max_time; } }
		public float ActiveSkillChargeRestTime { get { return m_active_skill_charge_rest_time; } }
		public float ChangeActSpeedPower { get { return m_change_act_speed_power; } set { m_change_act_speed_power = value; } }
		public BattleCharaSetting.AuraSize AuraSize { get { return m_chara_setting.aura_size; } }
		public BattleCharaSetting.AuraColor AuraColor { get { return m_chara_setting.aura_coloer; } }
		public bool DemoDamageLimit { get { return m_demo_damage_limit; } set { m_demo_damage_limit = value; } }
		public float DemoDamageLimitMinHP { get { return m_demo_damage_limit_min_hp; } set { m_demo_damage_limit_min_hp = value; } }
		public bool DemoDamageLimitActiveSkillThrough { get { return m_demo_damage_limit_active_skill_through; } set { m_demo_damage_limit_active_skill_through = value; } }
		public bool DemoDamageLimitActiveSkillInstantDeathDamage { get { return m_demo_damage_limit_active_skill_instant_death_damage; } set { m_demo_damage_limit_active_skill_instant_death_damage = value; } }
		public bool DemoNotAddSP { get { return m_demo_not_add_sp; } set { m_demo_not_add_sp = value; } }

		// 四つ身補正の強さ（基礎能力の合計）
		public float SaintPower
		{
			// Adds up the three current base abilities, so base-up changes made by
			// updateCharaParam do not affect it.
			get { return m_battle_chara_param.base_power + m_battle_chara_param.base_psy + m_battle_chara_param.base_speed; }
		}

		public static BattleCharacter CastObject( BattleObject obj )
		{
			return obj as BattleCharacter;
		}
		#endregion

		#region Params
		// バフ・デバフを反映した戦闘パラメータ
		private void updateCharaParam()
		{
			// Rebuilding from the original values each time keeps buffs from stacking on earlier
			// results.
			BattleCharaParam org = m_org_battle_chara_param;
			BattleCharaParam cur = new BattleCharaParam( org );
			cur.atk_physics = changed( org.atk_physics, CharaParamChangeStatus.BUFF_ATK_PHYSICS, CharaParamChangeStatus.DEBUFF_ATK_PHYSICS, CharaParamBaseUpStatus.ATK_PHYSICS );
			cur.atk_pk = changed( org.atk_pk, CharaParamChangeStatus.BUFF_ATK_PK, CharaParamChangeStatus.DEBUFF_ATK_PK, CharaParamBaseUpStatus.ATK_PK );
			cur.def_physics = changed( org.def_physics, CharaParamChangeStatus.BUFF_DEF_PHYSICS, CharaParamChangeStatus.DEBUFF_DEF_PHYSICS, CharaParamBaseUpStatus.DEF_PHYSICS );
			cur.def_pk = changed( org.def_pk, CharaParamChangeStatus.BUFF_DEF_PK, CharaParamChangeStatus.DEBUFF_DEF_PK, CharaParamBaseUpStatus.DEF_PK );
			cur.hit_per = changed( org.hit_per, CharaParamChangeStatus.BUFF_HIT_PER, CharaParamChangeStatus.DEBUFF_HIT_PER, CharaParamBaseUpStatus.HIT_PER );
			cur.avoid_per = changed( org.avoid_per, CharaParamChangeStatus.BUFF_AVOID_PER, CharaParamChangeStatus.DEBUFF_AVOID_PER, CharaParamBaseUpStatus.AVOID_PER );
			cur.atk_physics_critical_per = changed( org.atk_physics_critical_per, CharaParamChangeStatus.BUFF_PHYSICS_CRITICAL, CharaParamChangeStatus.DEBUFF_PHYSICS_CRITICAL, CharaParamBaseUpStatus.PHYSICS_CRITICAL );
			cur.atk_pk_critical_per = changed( org.atk_pk_critical_per, CharaParamChangeStatus.BUFF_PK_CRITICAL, CharaParamChangeStatus.DEBUFF_PK_CRITICAL, CharaParamBaseUpStatus.PK_CRITICAL );
			cur.life_steal_per = changed( org.life_steal_per, CharaParamChangeStatus.BUFF_LIFE_STEAL, CharaParamChangeStatus.DEBUFF_LIFE_STEAL, CharaParamBaseUpStatus.LIFE_STEAL_PER );
			// Max HP takes only its base-up; buffs do not change it.
			cur.max_hp = org.max_hp + m_chara_param_base_up_status[(int)CharaParamBaseUpStatus.MAXHP];
			// The resurrection count is carried over from the current values, because the original
			// ones do not track it.
			cur.resurrection_cnt = m_battle_chara_param.resurrection_cnt;
			m_battle_chara_param = cur;
		}

		/// <summary>
		/// A value with its buffs: the buff's fixed value less the debuff's, plus the base-up, then times
		/// (1 + buff rate - debuff rate), never below 0.
		/// </summary>
		private float changed( float value, CharaParamChangeStatus buff, CharaParamChangeStatus debuff, CharaParamBaseUpStatus base_up )
		{
			// For example, 100 with a fixed buff of 20, a debuff of 5 and a base-up of 10 gives
			// 125. A buff rate of 0.2 and a debuff rate of 0.1 then make it 125 × 1.1 = 137.5.
			float v = value + activeChange( buff ) - activeChange( debuff ) + m_chara_param_base_up_status[(int)base_up];
			float rate = 1.0f + activeAddChange( buff ) - activeAddChange( debuff );
			v *= rate;
			return ( v < 0.0f ) ? 0.0f : v;
		}

		private float activeChange( CharaParamChangeStatus type )
		{
			// A change counts only while its timer is non-zero; updateStatusTimer sets both the
			// timer and the value to 0 when it runs out.
			return ( m_chara_param_change_status_timer[(int)type] != 0.0f ) ? m_chara_param_change_status[(int)type] : 0.0f;
		}

		private float activeAddChange( CharaParamChangeStatus type )
		{
			return ( m_chara_param_add_change_status_timer[(int)type] != 0.0f ) ? m_chara_param_add_change_status[(int)type] : 0.0f;
		}

		// 攻撃パラメータの作成（通常攻撃・必殺技・パッシブ：術データと術レベルから）
		private void createAtkParam()
		{
			// All attack params read the current values, so they must be rebuilt after every stat
			// change.
			m_attack_atk_param = new BattleAtkParam( m_battle_chara_param, BattleAtkParam.AttackType.ATTACK, m_skill_params[0], m_skill_levels[0], BattleSkillParam.SkillNo.ATTACK );
			m_active_atk_param = new BattleAtkParam( m_battle_chara_param, BattleAtkParam.AttackType.ACTIVE, m_skill_params[1], m_skill_levels[1], BattleSkillParam.SkillNo.ACTIVE );
			// The array is made here if setupParts has not made it.
			if( m_passive_atk_params == null ) {
				m_passive_atk_params = new BattleAtkParam[BattleCharaSetting.PASSIVE_NUM];
			}
			for( int i = 0; i < m_passive_atk_params.Length; i++ ) {
				m_passive_atk_params[i] = new BattleAtkParam( m_battle_chara_param, BattleAtkParam.AttackType.PASSIVE, m_skill_params[SKILL_PASSIVE + i], m_skill_levels[SKILL_PASSIVE + i], BattleSkillParam.SkillNo.PASSIVE );
			}
		}

		private void createDefParam()
		{
			m_def_param = new BattleDefParam( m_battle_chara_param );
		}

		// 基礎能力上昇の確定（チュートリアル等で直接書き換えた後）
		public void SetCharaParamBaseUpStatus_post()
		{
			// The order matters: the current values are rebuilt first, because the attack and
			// defence params are made from them.
			updateCharaParam();
			createAtkParam();
			createDefParam();
		}

		// 攻撃時のSP加算
		private void addSPAttackCommon()
		{
			if( m_demo_not_add_sp ) {
				return;
			}
			// A configured rate above 0 wins; otherwise 5% is used. For example, with an SP_MAX of
			// 1000, each attack adds 50.
			float per = BattleSystemManager.SPAddAttackPer;
			AddSP( BattleCharaParam.SP_MAX * ( per > 0.0f ? per : SP_ADD_ATTACK_PER_DEFAULT ) );
		}

		// 状態をすべて戻す（戦闘開始・死亡時）
		private void resetStatus()
		{
			// Clears abnormal and enchant states and barriers, together with the ailment and its
			// stop type.
			ClearAbnormalState();
			ClearEnchantState();
			resetBarrier();
			m_sa_stop_type = StatusAilmentStopType.NONE;
			m_ailment = AilmentID.None;
		}

		// アニメーターのトリガーを消す
		private void animatorParamReset()
		{
			if( m_animator == null ) {
				return;
			}
			// Clears every action trigger, so a trigger set earlier cannot fire a stale animation
			// later.
			foreach( string trigger in new string[]{ "t_attack", "t_active", "t_passive", "t_death", "t_win", "t_lose", "t_stop", "t_damage", "t_change_immediate", "t_back_step_landing", "t_front_step" } ) {
				m_animator.ResetTrigger( trigger );
			}
		}

		// 勝利位置（最終ウェーブ以外は基準位置に戻る）
		private void SetWinPosition( bool last_wave )
		{
			// On the last wave the character keeps whatever move target it already has.
			if( !last_wave ) {
				m_move_target_pos = m_battle_base_pos;
			}
		}

		// 死亡時のドロップ（敵のみ、ウェーブのアイテム）
		private void deathItemDrop()
		{
			// Only enemies drop items, and m_item_drop makes sure each one drops just once.
			if( !m_enemy || m_item_drop ) {
				return;
			}
			m_item_drop = true;
			BattleSystemManager manager = BattleSystemManager.GetInstance();
			if( manager != null ) {
				manager.AddDropItem( this );
			}
		}
		#endregion

		#region Barrier
		/// <summary>
		/// A barrier skill may overwrite the barrier in place unless that barrier came from the same skill and
		/// effect of the same character (then it is refused). Remembers who set it.
		/// </summary>
		private bool checkUseBarrier( BattleSkillParam.SkillNo skill_no, BattleSkillParam.AttackEffect attack_effect, string efc_chr_name )
		{
			// The same skill, effect and setter are refused only while some barrier is still up;
			// once all four barrier counters have run out, the same barrier may be set again.
			if( m_barrier_skill_no == skill_no && m_barrier_skill_effect == attack_effect && m_barrier_effect_chara_name == efc_chr_name && isBarrier() ) {
				return false;
			}
			m_barrier_skill_no = skill_no;
			m_barrier_skill_effect = attack_effect;
			m_barrier_effect_chara_name = efc_chr_name;
			return true;
		}

		private bool isBarrier()
		{
			// Any one of the four barrier kinds being up counts.
			return m_damage_absorb_barrier_timer > 0.0f || m_damage_barrier_timer > 0.0f || m_reflection_barrier_cnt > 0 || m_invalid_abnormal_state_barrier_timer > 0.0f;
		}

		private void clearUseBarrierParam()
		{
			m_barrier_skill_no = BattleSkillParam.SkillNo.NONE;
			m_barrier_skill_effect = BattleSkillParam.AttackEffect.NONE;
			m_barrier_effect_chara_name = string.Empty;
		}

		private void resetBarrier()
		{
			m_damage_absorb_barrier_timer = 0.0f;
			m_damage_absorb_barrier_rest = 0.0f;
			m_damage_barrier_timer = 0.0f;
			m_damage_barrier_rest = 0.0f;
			m_invalid_abnormal_state_barrier_timer = 0.0f;
			m_reflection_barrier_cnt = 0;
			m_reflection_barrier_scale = 0.0f;
			clearUseBarrierParam();
		}
		#endregion

		#region Target
		/// <summary>
		/// The characters a select param picks out of the live characters: PLAYER is the side the actor plays
		/// against, ENEMY its own side, BOTH both; then the area; then NEAR/FAR by distance, HP_SMALL/HP_LARGE by
		/// HP, RANDOM by the battle random, ALL everyone; attack_num of them (none found: none, as CANCEL).
		/// ME and CURRENT are the actor itself.
		/// </summary>
		public List<BattleCharacter> SelectTargets( BattleTargetSelectParam select )
		{
			List<BattleCharacter> list = new List<BattleCharacter>();
			// A null param selects no one.
			if( select == null ) {
				return list;
			}
			// ME and CURRENT return the actor alone and ignore attack_num.
			if( select.target_type == BattleTargetSelectParam.TargetType.ME || select.target_type == BattleTargetSelectParam.TargetType.CURRENT ) {
				list.Add( this );
				return list;
			}
			BattleParty my_party = GetMyParty();
			BattleParty vs_party = GetEnemyParty();
			List<BattleCharacter> candidates = new List<BattleCharacter>();
			// The opposing side joins unless the param asks for ENEMY only, and the own side joins
			// unless it asks for PLAYER only.
			if( vs_party != null && select.target_obj_attr != BattleTargetSelectParam.TargetObjectAttr.ENEMY ) {
				candidates.AddRange( vs_party.GetLiveCharacters() );
			}
			if( my_party != null && select.target_obj_attr != BattleTargetSelectParam.TargetObjectAttr.PLAYER ) {
				candidates.AddRange( my_party.GetLiveCharacters() );
			}
			// Characters outside the requested area are dropped before sorting.
			candidates.RemoveAll( c => !BattleParty.IsInArea( c, select.target_area ) );
			Vector3 pos = transform.position;
			switch( select.target_select_type ) {
			case BattleTargetSelectParam.TargetSelectType.FAR:
				// FAR sorts by distance, farthest first. Squared distance is used, because it
				// gives the same order.
				candidates.Sort( ( a, b ) => ( b.transform.position - pos ).sqrMagnitude.CompareTo( ( a.transform.position - pos ).sqrMagnitude ) );
				break;
			case BattleTargetSelectParam.TargetSelectType.HP_SMALL:
				candidates.Sort( ( a, b ) => a.GetHP().CompareTo( b.GetHP() ) );
				break;
			case BattleTargetSelectParam.TargetSelectType.HP_LARGE:
				candidates.Sort( ( a, b ) => b.GetHP().CompareTo( a.GetHP() ) );
				break;
			case BattleTargetSelectParam.TargetSelectType.RANDOM:
			case BattleTargetSelectParam.TargetSelectType.RANDOM_NUM:
				// Shuffles from the last slot down, swapping each slot with one drawn from the
				// battle random range up to i + 1.
				for( int i = candidates.Count - 1; i > 0; i-- ) {
					int j = BattleSystemManager.GetRandomRange( 0, i + 1 );
					BattleCharacter t = candidates[i];
					candidates[i] = candidates[j];
					candidates[j] = t;
				}
				break;
			case BattleTargetSelectParam.TargetSelectType.ALL:
				// ALL returns every candidate and ignores attack_num.
				return candidates;
			default:
				// Any other select type, NEAR included, sorts nearest first.
				candidates.Sort( ( a, b ) => ( a.transform.position - pos ).sqrMagnitude.CompareTo( ( b.transform.position - pos ).sqrMagnitude ) );
				break;
			}
			// At least one target is taken; for example, attack_num 0 still picks the single best
			// candidate.
			int num = Mathf.Max( 1, select.attack_num );
			for( int i = 0; i < candidates.Count && list.Count < num; i++ ) {
				list.Add( candidates[i] );
			}
			return list;
		}

		// 通常攻撃の対象（挑発されていればその相手）
		private void setAttackTarget()
		{
			List<BattleCharacter> targets;
			// A provoker that is still alive becomes the only normal-attack target.
			if( m_provoke_character != null && !m_provoke_character.IsDeath() ) {
				targets = new List<BattleCharacter>{ m_provoke_character };
			} else {
				targets = SelectTargets( m_chara_setting.attack_target_select_param );
			}
			m_hit_target_param_attack.SetTargets( targets );
			// The first target in the list is the one kept as the attack target.
			m_attack_target = ( targets.Count > 0 ) ? targets[0] : null;
		}

		private void setActiveTarget()
		{
			m_hit_target_param_active.SetTargets( SelectTargets( m_chara_setting.active_target_select_param ) );
		}

		private void setPassiveTarget( int no )
		{
			// A passive number outside the hit target array is ignored.
			if( no < 0 || no >= m_hit_target_param_passive.Length ) {
				return;
			}
			m_hit_target_param_passive[no].SetTargets( SelectTargets( m_chara_setting.passive_target_select_param[no] ) );
		}

		// 目標位置への移動
		private void moveToTargetUpdate()
		{
			Vector3 to = m_move_target_pos - transform.position;
			// Within the tolerance the character stops where it is.
			if( to.magnitude <= m_move_target_tolerance_dist ) {
				Speed = 0;
				return;
			}
			// When the facing direction no longer points toward the target, the last step has
			// passed it, so the character is put exactly on the target.
			if( Vector3.Dot( MoveFront, to ) >= 0 ) {
				Front = to.normalized;
				MoveFront = to.normalized;
				AccSpeed( m_move_target_speed_acc, m_move_target_speed_max );
			} else {
				transform.position = m_move_target_pos;
				Speed = 0;
			}
		}
		#endregion

		#region Sound
		private void getSoundBankDic()
		{
			// The bank table is shared by all characters and made on first use.
			if( s_sound_bank_dic == null ) {
				s_sound_bank_dic = new Dictionary<string, int>();
			}
		}

		private bool isLoadedSoundBank( string bank_name )
		{
			return s_sound_bank_dic != null && s_sound_bank_dic.ContainsKey( bank_name );
		}

		private void addUseSoundBank( string bank_name )
		{
			getSoundBankDic();
			int cnt;
			// TryGetValue leaves the count at 0 for a new bank, so the first use stores 1.
			s_sound_bank_dic.TryGetValue( bank_name, out cnt );
			s_sound_bank_dic[bank_name] = cnt + 1;
		}
		#endregion

		#region Life
		public void SetAmbientColor( Color color )
		{
			// Nothing is tinted when the model has no material list.
			if( m_model_mat_list == null ) {
				return;
			}
			foreach( Material mat in m_model_mat_list ) {
				mat.color = color;
			}
		}

		// 必殺技ボタン（手動）：ゲージが足りないときの押下は残さない
		public void RequestActiveSkill()
		{
			// A press with the gauge short of full also clears any earlier pending request.
			m_request_active_skill = sp >= BattleCharaParam.SP_MAX;
		}

		/// <summary>
		/// The character's frame: it becomes loaded on its first frame (the parts are made at creation), then
		/// while the battle is in play it uses a requested (or, in auto mode, ready) active skill, else acts once
		/// its attack wait (ATTACK_INTERVAL, shorter with speed) is over: every PASSIVE_TURN-th action is a
		/// usable passive (in turn), the others normal attacks on its target. The sequence follows
		/// the animator: when the animator's state changes, the sequence of that state starts; the active
		/// skill's sequence uses the full gauge.
		/// </summary>
		protected override void onUpdate()
		{
			// The first frame only marks the character as loaded and, in battle mode, starts the
			// FW sequence; acting begins on the next frame.
			if( !m_is_loaded ) {
				m_is_loaded = true;
				m_battle_ready = m_init_mode == InitMode.BATTLE;
				m_end_start_in = true;
				if( m_battle_ready ) {
					changeSeq( SeqState.FW );
				}
				return;
			}
			BattleSystemManager manager = BattleSystemManager.GetInstance();
			if( m_attack_wait_timer > 0.0f ) {
				m_attack_wait_timer -= Time.deltaTime;
			}
			// Attacking is allowed from the frame on which the wait reaches zero.
			m_attack_enable = m_attack_wait_timer <= 0.0f;
			if( manager != null && manager.IsGame() && !IsDeath() && m_battle_ready ) {
				// An active skill takes priority over other actions. In auto mode a full gauge is
				// enough; otherwise a manual request is needed.
				if( ( m_request_active_skill || ( m_auto_mode && sp >= BattleCharaParam.SP_MAX ) ) && IsChangeSequenceActiveSkill() ) {
					m_request_active_skill = false;
					ChangeSequenceActiveSkill();
				} else if( changeSequenceAction() ) {
					// The wait restarts only after an action was taken, so a failed try is retried
					// on the next frame.
					m_attack_wait_timer = AttackInterval( m_battle_chara_param.base_speed );
				}
			}
			// The sequence follows the animator, not the other way round. A new animator state
			// whose sequence is not already running switches to that sequence.
			AnimatorStateID animator_state = GetCurrentAnimatorState();
			if( animator_state != m_last_animator_state ) {
				m_last_animator_state = animator_state;
				SeqState state = SeqStateOf( animator_state );
				if( state != SeqState.NONE && ( m_current_seq_obj == null || m_current_seq_obj.GetSeqState() != state ) ) {
					changeSeq( state );
					if( state == SeqState.ACTIVE ) {
						// The gauge is spent when the ACTIVE sequence actually starts, not when
						// the skill was asked for.
						UseSPActiveSkill();
					}
				}
			}
			// A requested state runs after the animator check, so it replaces anything the
			// animator started on the same frame.
			if( m_request_seq_state != SeqState.NONE ) {
				SeqState next = m_request_seq_state;
				m_request_seq_state = SeqState.NONE;
				changeSeq( next );
			}
			if( m_current_seq_obj != null ) {
				m_current_seq_obj.Update();
			}
			// Status timers tick every frame after loading, whether or not the battle is in play.
			updateStatusTimer( Time.deltaTime );
		}

		// 攻撃の番の行動（パッシブの番なら使えるパッシブを順に、なければ通常攻撃）
		private bool changeSequenceAction()
		{
			// Passive turns are action counts 2, 5, 8 and so on. The tried passives rotate with
			// count / 3; for example, count 5 tries passives 1, 2, 0, and a normal attack follows
			// only if none of them acts.
			m_passive_skill_enable = m_attack_enable && m_action_count % PASSIVE_TURN == PASSIVE_TURN - 1;
			bool acted = false;
			for( int i = 0; i < BattleCharaSetting.PASSIVE_NUM && !acted; i++ ) {
				acted = ChangeSequencePassiveSkill( ( m_action_count / PASSIVE_TURN + i ) % BattleCharaSetting.PASSIVE_NUM );
			}
			acted = acted || ChangeSequenceAttack();
			if( acted ) {
				m_action_count++;
			}
			return acted;
		}

		/// <summary>
		/// Seconds between normal attacks: ATTACK_INTERVAL at speed 0, halved at speed 100.
		/// </summary>
		public static float AttackInterval( float base_speed )
		{
			// For example, speed 100 gives 0.75 seconds and speed 50 gives 1.0. A negative speed
			// counts as 0 and gives 1.5.
			return ATTACK_INTERVAL * 100.0f / ( 100.0f + Mathf.Max( 0.0f, base_speed ) );
		}

		/// <summary>
		/// The sequence an animator state belongs to: the state a sequence starts with, or a numbered step of
		/// one (Attack001_02 → ATTACK, Death_2 → DEATH ...); NONE for a state of no sequence.
		/// </summary>
		public static SeqState SeqStateOf( AnimatorStateID state )
		{
			if( state == AnimatorStateID.None ) {
				return SeqState.NONE;
			}
			// The state table is checked first, so a sequence's exact start state wins over the
			// name prefixes.
			for( int i = 0; i < s_seq_to_animator_id_tbl.Length && i < (int)SeqState.NUM; i++ ) {
				if( s_seq_to_animator_id_tbl[i] == state ) {
					return (SeqState)i;
				}
			}
			string name = state.ToString();
			// Prefixes are checked in order, so a name matching an earlier prefix never reaches a
			// later one.
			if( name.StartsWith( "Attack" ) ) { return SeqState.ATTACK; }
			if( name.StartsWith( "Active" ) ) { return SeqState.ACTIVE; }
			// The digit after "Passive00" picks the passive; for example, Passive002 gives
			// PASSIVE001 + 1.
			if( name.StartsWith( "Passive00" ) ) { return (SeqState)( (int)SeqState.PASSIVE001 + ( name[9] - '1' ) ); }
			if( name.StartsWith( "Death" ) ) { return SeqState.DEATH; }
			if( name.StartsWith( "Win_" ) ) { return SeqState.WIN; }
			if( name.StartsWith( "BackStep" ) ) { return SeqState.BACK_STEP; }
			if( name.StartsWith( "DemoAct001" ) ) { return SeqState.DEMO_ACT001; }
			if( name.StartsWith( "DemoAct002" ) ) { return SeqState.DEMO_ACT002; }
			return SeqState.NONE;
		}

		// シーケンスの切り替え
		private void changeSeq( SeqState state )
		{
			if( m_current_seq_obj != null ) {
				m_current_seq_obj.Exit();
			}
			m_prev_seq_obj = m_current_seq_obj;
			// A state outside the enum range gets a hash of -1.
			m_current_seq_hash = ( state >= 0 && (int)state < (int)SeqState.NUM ) ? GetSeqHash( state ) : -1;
			m_current_seq_obj = createSeq( state );
		}

		/// <summary>
		/// Makes the sequence object of a state: the common one (COM_ + the state's name) from the factory table.
		/// </summary>
		private SeqBase createSeq( SeqState state )
		{
			// The type table is built once, on first use, by name: each state maps to the SeqType
			// called "COM_" plus its name, if there is one.
			if( s_com_seq_type_dic == null ) {
				s_com_seq_type_dic = new Dictionary<SeqState, SeqType>();
				for( SeqState s = SeqState.FW; s < SeqState.NUM; s++ ) {
					SeqType type;
					if( System.Enum.TryParse( "COM_" + s.ToString(), out type ) ) {
						s_com_seq_type_dic[s] = type;
					}
				}
			}
			SeqType seq_type;
			// A state with no common type, or a type beyond the factory list, gives no sequence,
			// and the character is then left with none running.
			if( !s_com_seq_type_dic.TryGetValue( state, out seq_type ) || (int)seq_type >= s_character_seq_factory_list.Length ) {
				return null;
			}
			SeqBase seq = s_character_seq_factory_list[(int)seq_type]( this, state, seq_type );
			// Init runs here, so every sequence returned is already set up.
			seq.Init();
			return seq;
		}

		// 状態異常・バフのタイマー
		private void updateStatusTimer( float dt )
		{
			bool changed_param = false;
			for( int i = 0; i < m_chara_param_change_status_timer.Length; i++ ) {
				if( m_chara_param_change_status_timer[i] > 0.0f ) {
					m_chara_param_change_status_timer[i] -= dt;
					// On expiry the value is cleared along with the timer, so activeChange stops
					// counting it.
					if( m_chara_param_change_status_timer[i] <= 0.0f ) {
						m_chara_param_change_status_timer[i] = 0.0f;
						m_chara_param_change_status[i] = 0.0f;
						changed_param = true;
					}
				}
				if( m_chara_param_add_change_status_timer[i] > 0.0f ) {
					m_chara_param_add_change_status_timer[i] -= dt;
					if( m_chara_param_add_change_status_timer[i] <= 0.0f ) {
						m_chara_param_add_change_status_timer[i] = 0.0f;
						m_chara_param_add_change_status[i] = 0.0f;
						changed_param = true;
					}
				}
			}
			// The rebuild happens at most once per frame, however many buffs ran out.
			if( changed_param ) {
				updateCharaParam();
				createAtkParam();
				createDefParam();
			}
			// These timers only count down here; nothing else happens when they reach zero.
			if( m_stun_timer > 0.0f ) { m_stun_timer -= dt; }
			if( m_confusion_timer > 0.0f ) { m_confusion_timer -= dt; }
			if( m_capture_timer > 0.0f ) { m_capture_timer -= dt; }
			if( m_silence_timer > 0.0f ) { m_silence_timer -= dt; }
			if( m_damage_absorb_barrier_timer > 0.0f ) { m_damage_absorb_barrier_timer -= dt; }
			if( m_damage_barrier_timer > 0.0f ) { m_damage_barrier_timer -= dt; }
			if( m_invalid_abnormal_state_barrier_timer > 0.0f ) { m_invalid_abnormal_state_barrier_timer -= dt; }
			// A permanent sustained damage keeps ticking after its timer runs out. Damage comes
			// each time the interval timer runs out; for example, an interval of 1.0 deals damage
			// once a second.
			if( m_sustained_damage_timer > 0.0f || m_sustained_damage_is_permanent ) {
				m_sustained_damage_timer -= dt;
				m_sustained_damage_int_timer -= dt;
				if( m_sustained_damage_int_timer <= 0.0f && !IsDeath() ) {
					m_sustained_damage_int_timer = BattleSystemManager.SustainedDamageInt;
					DecHP( m_sustained_damage );
				}
			}
		}
		#endregion
	}
}
