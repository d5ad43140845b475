/*
 * Holds the battle manager's tunable state and exposes the battle system setting asset to the rest
 * of the battle code. Inspector-set references (settings, stage manager, camera, tutorial manager)
 * sit beside private fields that track the current wave, timers, pause levels, lighting, replay
 * and arena tallies, and per-side unit tables. Most static properties fetch
 * GetInstance().system_setting on every call and return one value from it. A few of them clamp an
 * index or fall back when no instance exists. Ambient color setters reapply lighting only when the
 * value really changes. The wave count depends on the system type, and the result wait times
 * depend on whether IsBoss reports a boss.
 */
using UnityEngine;
using System.Collections.Generic;

using Dalmeria.Arrow.Utility;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Debug;

using static GameParameter;


namespace Dalmeria.Arrow.Battle{
		// バトルシステム
public partial class BattleSystemManager : MonoBehaviour{

															//	バトルシステムの種類
	[SerializeField] private SystemType 		system_type							= SystemType.NORMAL;

															//	クエストＩＤ
	private long								m_quest_id							= 100101;
															//	ステージクリア時のスター数
	private int								m_stage_star;
															//	ステージＩＤ
	private string m_stage_id = "100101";

	/// <summary>
	/// Public const values are compiled into the code that uses them, so other assemblies only pick
	/// up a changed value after they are rebuilt.
	/// </summary>
	public const int							PLAYER_MAX							= 5;	//	プレイヤーの数
	/// <summary>
	/// BOSS_WAVE_NO also sets the length of m_wave_victory_or_defeat_list, so that array always has
	/// exactly 3 slots.
	/// </summary>
	public const int							BOSS_WAVE_NO						= 3;	//	ボスウェーブ

															//	アリーナ用のウェーブ数
	public const int ARENA_WAVE_NUM = 1;
															//	遠征討伐自動戦闘用のウェーブ
	public const int CRUSADE_WAVE_NUM = 1;

															// クエストに使用するパーティーの数
	public const int QUEST_PLAYER_PARTY_NUM = 1;
															// ランダムアリーナに使用するパーティーの数
	public const int ARENA_PLAYER_PARTY_NUM = 1;
															// 試練の遺跡に使用するパーティーの数
	public const int PORTAL_PLAYER_PARTY_NUM = 1;
															// グランドアリーナに使用するパーティーの数(先鋒、中堅、大将)
	public const int GRAND_ARENA_MATCH_NUM = 3;
															// グランドアリーナリプレイ用のウェーブ数
	public const int GRANDARENA_REPLAY_WAVE_NUM = 1;

													//	バトルシステムの設定
	[SerializeField] public BattleSystemSetting			system_setting						= null;
													//	バトルパラメータの設定
	[SerializeField] public BattleParamSetting		param_setting						= null;
													// ステージマネージャー
	[SerializeField] public BattleStageManager		stage_manager						= null;
													// アドベンチャーマネージャー
	[SerializeField] public AdventureManager		adventure_manager					= null;

													// ステージパラメータ
	[SerializeField] public BattleStageParam		stage_param							= null;
													// ウェーブ番号
	[SerializeField] public int						wave_no								= 0;
													// ウェーブの時間
	[SerializeField] public float					wave_time;
													// タイマー(これが０になったとき、終了)
	[SerializeField] public float					stage_timer;
	
													// 戦闘カメラ
	[SerializeField] public BattleCamera			battle_camera						= null;
													// 戦闘チュートリアルマネージャー
	[SerializeField] public BattleOpeningTutorialManager op_tutorial_manager			= null;

															// デバッグ：開始ウェーブ番号
	public int										debug_start_wave					= 0;
															// デバッグ：ステージの時間
	public float									debug_stage_time					= 180.0f;
					
	public const string								BATTLE_COM_EFFECT_IDENTIFIER		= "B_COM";
	public const string								BATTLE_STAGE_EFFECT_IDENTIFIER		= "B_STG";

					
	// セーブ時のシステムプロパティ
	private BattleSystemManager.StateID		m_prev_state_id				= BattleSystemManager.StateID.NONE;
	/// <summary>
	/// The two player demo flags and m_timer_enable start true, so player active-skill demos, their
	/// camera and the stage timer are on until something turns them off; the load flags start
	/// false.
	/// </summary>
	private bool	m_start_load				= false;
	private bool	m_setup_load_finished		= false;
	private bool	m_player_active_demo_enable	= true;
	private bool	m_player_active_demo_camera_enable	= true;
	private bool	m_timer_enable				= true;
	/// <summary>
	/// Starts at AudioManager.INVALID_HANDLE, so no BGM handle is held until one is assigned; test
	/// against that constant before using the handle.
	/// </summary>
	private int		m_bgm_handle_id				= Utility.Audio.AudioManager.INVALID_HANDLE;

	/// <summary>
	/// The bank name and resource path for the common sound effects are kept side by side as
	/// constants.
	/// </summary>
	private const string COMMON_SE_BANK_NAME	= "CMN_SE";
	private const string COMMON_SE_ASSET		= "Sound/CMN_SE";

	private bool	m_opening_tutorial_battle_start	= false;

	/// <summary>
	/// Per-side jagged tables for unit ids, battle character params, death timings and damage
	/// dealt. All of them start null, so both the outer and inner arrays must be allocated before
	/// any indexing.
	/// </summary>
	private int[][]					m_player_unit_id_list_tbl = null;
	private int[][]					m_enemy_unit_id_list_tbl = null;
	private BattleCharaParam[][]	m_player_battle_chara_param_list_tbl = null;
	private BattleCharaParam[][]	m_enemy_battle_chara_param_list_tbl = null;
	private float[][]				m_player_death_timing = null;
	private float[][]				m_enemy_death_timing = null;
	private float[][]				m_player_give_damage = null;
	private float[][]				m_enemy_give_damage = null;
	/// <summary>
	/// Has no initializer, so it stays null until an array is stored in it.
	/// </summary>
	private int[]					m_grand_arena_result;

	/// <summary>
	/// Reported read-only through UsePlayerUnitListTblNo; starts at 0.
	/// </summary>
	private int m_use_player_unit_list_tbl_no = 0;


	// ポーズレベル
	public			const	int		PAUSE_LEVEL_NORAML					= 256;
	/// <summary>
	/// Unlike the const levels around them, these three are static fields, so they can be
	/// reassigned at run time and are shared by every instance.
	/// PAUSE_LEVEL_NEXT_WAVE_SETUP_SEAMLESS and PAUSE_LEVEL_FINISH_BLOW_PAUSE_OBJ both start at
	/// 246.
	/// </summary>
	public static	 		int		PAUSE_LEVEL_NEXT_WAVE_SETUP_SEAMLESS= 246;
	public static	 		int		PAUSE_LEVEL_FINISH_BLOW_SYSTEM		= 247;
	public static	 		int		PAUSE_LEVEL_FINISH_BLOW_PAUSE_OBJ	= 246;
	public			const	int		PAUSE_LEVEL_ACTIVE_SKILL_SYSTEM		= 266;
	public			const	int		PAUSE_LEVEL_ACTIVE_SKILL_OBJ		= 267;
	public			const	int		PAUSE_LEVEL_SETUP					= 356;
	public			const	int		PAUSE_LEVEL_ADV						= 446;
	public			const	int		PAUSE_LEVEL_ADV_OBJ					= 447;
	public			const	int		PAUSE_LEVEL_PAUSE_MENU				= 456;

	// レイヤー
	public			const	int		NORMAL_LAYER						= 0;
	public			const	int		ACTIVE_SKILL_LAYER					= 9;


	// 描画設定
	private Color	m_stage_ambient_color				= Color.gray;
	/// <summary>
	/// Every stage ambient color starts gray and its matching enable flag below starts false, while
	/// the character ambient flag starts true.
	/// </summary>
	private Color	m_stage_ns_ambient_color			= Color.gray;
	private Color	m_stage_fs_ambient_color			= Color.gray;
	private Color	m_stage_bs_ambient_color			= Color.gray;
	private bool	m_chara_ambient_enable				= true;
	private bool	m_stage_ambient_enable				= false;
	private bool	m_stage_ns_ambient_enable			= false;
	private bool	m_stage_fs_ambient_enable			= false;
	private bool	m_stage_bs_ambient_enable			= false;
	private Color	m_chara_ambient_color				= Color.gray;
	/// <summary>
	/// Light positions start at the origin and light vectors at Vector3.one; the vectors are not
	/// normalized here.
	/// </summary>
	private Vector3	m_chara_ns_light_pos				= Vector3.zero;
	private Vector3	m_chara_ns_light_vec				= Vector3.one;
	private Vector3	m_chara_bs_light_pos				= Vector3.zero;
	private Vector3	m_chara_bs_light_vec				= Vector3.one;


	// 細かな挙動設定
	private bool			m_attack_side				= true;
	
	/// <summary>
	/// m_replay belongs to this instance, whereas s_replay further down is static and outlives any
	/// single manager.
	/// </summary>
	private	bool			m_replay					= false;
	private	bool			m_replay_pos_reversal		= false;
	/// <summary>
	/// Grand arena tallies start at 0 and are read back through GrandArenaWinCount and
	/// GrandArenaLoseCount.
	/// </summary>
	private	int				m_win_count					= 0;
	private	int				m_lose_count			 	= 0;

	/// <summary>
	/// Valid indices are 0 to 2, and every slot starts at 0.
	/// </summary>
	private int[]			m_wave_victory_or_defeat_list	= new int[BOSS_WAVE_NO];

	private BattleCounterChanceBoss		m_battle_counter_chance_boss;		// カウンターチャンス(ボス)
	private BattleCounterChancePlayer	m_battle_counter_chance_player;		// カウンターチャンス(プレイヤー)
	private BattleCharacter				m_counter_chance_player;			// カウンターチャンス中のプレイヤー
	private BattleCharacter				m_counter_chance_boss;				// カウンターチャンス中のボス

	private string			m_bgm_normal_clip_name;
	private string			m_bgm_boss_clip_name;
	private string			m_bgm_op_tutorial_clip_name;

	private	bool			m_auto_mode					= false;	// オートモード
	private	bool			m_wave_start_adv			= false;	// ウエーブスタートＡＤＶ

	private float			m_auto_mode_active_skill_int_timer		= 0.0f;		//	オートの必殺技使用タイマー（最初は使用しない）
	private float			m_auto_mode_active_skill_int_timer_enemy= 0.0f;		//	オートの必殺技使用タイマー（最初は使用しない）

	public float AutoModeActiveSkillInt {
		// Always returns a fixed 3.0f; unlike the static accessors below, it does not read
		// system_setting.
		get{ return 3.0f; }
	}

	public BattleSystemManager.SystemType	BattleSystemType {
		// Read-only view of the inspector-set system_type, which defaults to NORMAL.
		get { return system_type; }
	}

	private const float DEATH_TIMING_PARAM_SCALE = 1000.0f;

	// 現在の状態ID
	private StateID							m_cur_state_id;
	// 現在の状態オブジェクト
	private StateObj						m_cur_state_obj;
	// 全ての状態リスト
	private Dictionary<StateID, StateObj>	m_state_obj_dic						= null;
	// ADVパートループ（オブジェクトだけを保管しておく）
	private AdventurePartLoop				m_adventure_loop					= null;

	// パーティー
	private BattleParty						m_party								= null;
	private BattleParty						m_enemy_party						= null;

	// フェーダー
	private Fader							m_fader								= null;

	// ウェーブの番号
	public	int			StageWaveNo {
		// wave_no is also a public serialized field, so it can be read or written directly as
		// well; it starts at 0.
		get { return wave_no; }
	}

	// グランドアリーナ用
	public int GrandArenaWinCount
	{
		get { return m_win_count; }
	}
	public int GrandArenaLoseCount
	{
		get { return m_lose_count; }
	}

	// ウェーブの最大数
	public	int			StageWaveMax {
		// Only NORMAL, DUNGEON and OP_TUTORIAL take the count from stage_param.wave_param_list, so
		// stage_param must be set for those types. Every other type counts as a single wave.
		get{
			switch( system_type ){
				// NORMAL_BATTLE and ARCADE share NORMAL's value, so they land here too. For
				// example, a stage with 3 wave params gives 3, while ARENA falls to the default
				// and gives 1.
				case SystemType.NORMAL:
				case SystemType.DUNGEON:
				case SystemType.OP_TUTORIAL:
					return stage_param.wave_param_list.Length;
				default:
					return 1;
			}
		}
	}
	// ウェーブの時間
	public	float		WaveTime {
		get { return wave_time; }
		private set { wave_time = value; }
	}
	// ステージで使用するタイマー
	public	float		StageTimer {
		// Unlike WaveTime, StageTimer has a public setter, so outside code can move the countdown
		// directly, and ElapsedTime changes with it.
		get { return stage_timer; }
		set { stage_timer = value; }
	}
	// 経過時間
	public	float		ElapsedTime {
		// Derived from the countdown: with wave_time 180 and stage_timer 150 this gives 30, and it
		// grows as stage_timer runs down toward 0.
		get { return wave_time - stage_timer; }
	}

	// タイマー進行中
	public bool TimerEnable
	{
		get{ return m_timer_enable; }
		set{ m_timer_enable = value; }
	}

	// 行動中のアクティブスキルがあるか
	private int m_active_act = 0;
	/// <summary>
	/// Enemy-side count and demo flags. The two enemy demo flags start false, unlike the player
	/// ones, which start true.
	/// </summary>
	private int m_active_act_enemy = 0;
	private bool m_enemy_active_demo_enable;
	private bool m_enemy_active_demo_camera_enable;

	// 宝箱獲得数
	public int TreasureNum
	{
		// Auto-property with a public setter; starts at 0.
		get;
		set;
	}

	public long QuestID
	{
		get{ return m_quest_id; }
		// The protected setters on QuestID, StageID and StageStar limit writes to this class and
		// its subclasses. The quest and stage defaults hold the same digits, once as a long and
		// once as a string.
		protected set{ m_quest_id = value; }
	}
	
	// ステージ名
	public	string		StageID {
		get { return m_stage_id; }
		protected set { m_stage_id = value; }
	}

	// クリアステージ数（☆）
	public	int			StageStar {
		get { return m_stage_star; }
		protected set { m_stage_star = value; }
	}

	// 使用した形式
	public int			UsePlayerUnitListTblNo {
		get { return m_use_player_unit_list_tbl_no; }
	}

	// ポーズメニュー中か
	private bool	m_menu_pause				= false;
	/// <summary>
	/// m_save_pause_level has no initializer and reads 0 until it is set.
	/// </summary>
	private int		m_save_pause_level;

	// メインカメラ(これが戦闘で使われているカメラです)
	public	GameObject			MainCamera {
		// Dereferences battle_camera.main_camera on every read, so both must be assigned before
		// this property is used.
		get{ return battle_camera.main_camera.gameObject; }
	}


	// アドベンチャーのイベントをループさせる
	public BattleSystemManager.AdventurePartLoop			ADVPartLoop {
		get {return m_adventure_loop;}
	}
	
	// ＡＤＶ中
	private bool	m_adv_pause					= false;
	/// <summary>
	/// The ADV pause has its own flag and saved level, separate from the menu-pause pair above.
	/// </summary>
	private int		m_save_adv_pause_level;

	// 使用するランダムパーセンテージ
	private static MathRandom	s_random									= new MathRandom();
	/// <summary>
	/// Two separate static generators: drawing from s_effect_random does not advance s_random, and
	/// both are shared by every instance of the class.
	/// </summary>
	private static MathRandom	s_effect_random								= new MathRandom();

	// デバック
	public static int debug_start_wave_set = -1;
	/// <summary>
	/// Static debug values start at -1 and persist across manager instances.
	/// </summary>
	public static int debug_model_type = -1;

	// インスタンス
	private static BattleSystemManager s_instance = null;


	// 攻撃側か
	public bool	AttackSide {
		get { return m_attack_side; }
	}




		//	通信終了待ち
	private HTTPConnection				m_connection						= null;
	private HTTPConnection				m_connection_user_info				= null;
						//	ステージスタート用ボイスタイミング
	private float						m_wave_start_voice_timer;
	private int							m_old_team_level					= 1;

	private int							m_random_seed						= 0;		// 乱数シード


	// ボスカウンターチャンス中のキャラクター
	public BattleCharacter				CounterChancePlayer {
		get{ return m_counter_chance_player; }
	}

	/// <summary>
	/// Both counter-chance characters have no initializer, so these getters return null until the
	/// fields are assigned.
	/// </summary>
	public BattleCharacter				CounterChanceBoss {
		get{ return m_counter_chance_boss; }
	}

	// 描画設定
	public bool CharaAmbientEnable{
		get{ return m_chara_ambient_enable; }
		set{ m_chara_ambient_enable = value; }
	}

	public bool StageNSAmbientEnable{
		get{ return m_stage_ns_ambient_enable; }
		set{ m_stage_ns_ambient_enable = value; }
	}
	public bool StageFSAmbientEnable{
		get{ return m_stage_fs_ambient_enable; }
		set{ m_stage_fs_ambient_enable = value; }
	}
	public bool StageBSAmbientEnable{
		get{ return m_stage_bs_ambient_enable; }
		set{ m_stage_bs_ambient_enable = value; }
	}


	// 描画設定
	public Color CharaAmbientColor{
		get{ return m_chara_ambient_color; }
		set{
			// Calls applyCharaAmbientColor only when the color differs, so assigning the same
			// color repeatedly costs only the comparison.
			if( m_chara_ambient_color != value ){
				m_chara_ambient_color = value;
				applyCharaAmbientColor();
			}
		}
	}

	// 描画設定
	public Color StageNSAmbientColor{
		get{ return m_stage_ns_ambient_color; }
		set{
			if( m_stage_ns_ambient_color != value ){
				m_stage_ns_ambient_color = value;
				// All three stage color setters call the same applyStageAmbientColor, and each one
				// only does so on a real change.
				applyStageAmbientColor();
			}
		}
	}
	public Color StageFSAmbientColor{
		get{ return m_stage_fs_ambient_color; }
		set{
			if( m_stage_fs_ambient_color != value ){
				m_stage_fs_ambient_color = value;
				applyStageAmbientColor();
			}
		}
	}
	public Color StageBSAmbientColor{
		get{ return m_stage_bs_ambient_color; }
		set{
			if( m_stage_bs_ambient_color != value ){
				m_stage_bs_ambient_color = value;
				applyStageAmbientColor();
			}
		}
	}

	public Vector3 CharaNSLightPos {
		get{ return m_chara_ns_light_pos; }
		// The light position and vector setters only store the value; unlike the color setters,
		// they trigger no reapply.
		set{ m_chara_ns_light_pos = value; }
	}

	public Vector3 CharaNSLightVec {
		get{ return m_chara_ns_light_vec; }
		set{ m_chara_ns_light_vec = value; }
	}

	public Vector3 CharaBSLightPos {
		get{ return m_chara_bs_light_pos; }
		set{ m_chara_bs_light_pos = value; }
	}

	public Vector3 CharaBSLightVec {
		get{ return m_chara_bs_light_vec; }
		set{ m_chara_bs_light_vec = value; }
	}


	/// <summary>
	/// One flag per EffectPlayer.ManagementType entry, because NUM sets the length. Menu pause and
	/// ADV pause each have their own array.
	/// </summary>
	private bool[] m_save_effect_pause = new bool[ (int)Utility.Effect.EffectPlayer.ManagementType.NUM ];
	private bool[] m_save_effect_adv_pause = new bool[ (int)Utility.Effect.EffectPlayer.ManagementType.NUM ];

	private bool m_boss_start_wait = false;

	private bool m_finish_blow = false;

	private static bool		s_replay				= false;


	#region EnumClass
	
	// システムの型
	public enum	SystemType{
		/// <summary>
		/// NORMAL has value 0, so it is the default for an unassigned SystemType.
		/// </summary>
		NORMAL,
		DUNGEON,
		OP_TUTORIAL,
		ARENA,
		GRAND_ARENA,
		CRUSADE,
		RAID,
		CAVE,
		PORTAL,
		MOCK,
		/// <summary>
		/// NORMAL_BATTLE and ARCADE equal NORMAL, so they compare equal to it and cannot appear as
		/// extra case labels in a switch that already lists NORMAL.
		/// </summary>
		NORMAL_BATTLE	= NORMAL,	//	クエストバトル
		ARCADE			= NORMAL,
	}
	#endregion


	#region SPUpTutorial
	/// <summary>
	/// Reads the value through GetInstance on each call; nothing is cached here.
	/// </summary>
	public static float GetTutorial1_1BossSP()
	{
		return GetInstance().system_setting.tutorial_1_1_boss_sp;
	}
	#endregion

	#region WaveFinished

	/// <summary>
	/// Has no initializer, so it starts as WaveFinished.NONE (value 0).
	/// </summary>
	private WaveFinished m_wave_finished;

	#endregion

	#region StartIn
						//	オープニングの名前ポッ
	private BattleBossStartInName m_start_in_name = null;

	#endregion
	
	#region PositionSettings
	// ステージ用に設定設定値
	public static float StageStartSetMaxWidth{
		// Each static accessor in these regions fetches GetInstance().system_setting at call time
		// and returns one setting from it, so the values come from whatever instance GetInstance
		// yields at that moment.
		get{ return GetInstance().system_setting.stage_start_set_max_width; }
	}
	public static float StageStartOffsetPosZ{
		get{ return GetInstance().system_setting.stage_start_offset_pos_z; }
	}

	// スタートイン用座標設定
	public static float StartInBasePosZ{
		get{ return GetInstance().system_setting.start_in_base_pos_z; }
	}
	public static float StartInTargetPosZ{
		get{ return GetInstance().system_setting.start_in_target_pos_z; }
	}
	public static float StartInEndPosCharaIntX(int num) {
		// Takes a 1-based count and reads index num - 1. The length check runs first; for num
		// below 1, num - 1 is negative and passes it, so the second check returns 0. With a
		// 4-entry array, num 1 reads index 0, num 4 reads index 3, and num 5 or num 0 return 0.
		if (num - 1 >= GetInstance().system_setting.start_in_end_pos_chara_int_x.Length) {
			return 0;
		}
		if( num < 1 ){
			return 0;
		}
		return GetInstance().system_setting.start_in_end_pos_chara_int_x[num - 1];
	}
	public static float StartInEndPosCharaCenterXOffset{
		get{ return GetInstance().system_setting.start_in_end_pos_chara_center_x_offset; }
	}
	public static float StartInEndPosCharaZOffset{
		get{ return GetInstance().system_setting.start_in_end_pos_chara_z_offset; }
	}

	// ステージの深さ
	public static float StageDepth{
		get{ return GetInstance().system_setting.stage_depth; }
	}
	public static float StageDepthMax{
		// Depth is split evenly around zero: a stage_depth of 10 gives StageDepthMax 5 and
		// StageDepthMin -5.
		get{ return GetInstance().system_setting.stage_depth / 2; }
	}
	public static float StageDepthMin{
		get{ return -GetInstance().system_setting.stage_depth / 2 ; }
	}

	// エリアごとのオフセット設定
	public static float AreaForeFrontOffset( CharacterParam.AreaType area ) {
		// Areas at or past _MAX read the NONE entry instead of indexing beyond the table; any
		// other value indexes directly by its enum value.
		if (area >= CharacterParam.AreaType._MAX) {
			return GetInstance().system_setting.area_fore_front_offset[(int)CharacterParam.AreaType.NONE];
		}
		return GetInstance().system_setting.area_fore_front_offset[(int)area];
	}

	// ポジション決め用
	public static float CommonPositioningDist{
		get{ return GetInstance().system_setting.positioning_dist; }
	}
	public static float CommonPositioningWidth{
		get{ return GetInstance().system_setting.positioning_width; }
	}
	public static float CommonPositioningPermissible{
		get{ return GetInstance().system_setting.positioning_permissible; }
	}
	public static float BossStageFrontDist{
		get{ return GetInstance().system_setting.boss_stage_start_set_front_dist; }
	}
	public static float BossStageMiddleDist{
		get{ return GetInstance().system_setting.boss_stage_start_set_middle_dist; }
	}
	public static float BossStageBackDist{
		get{ return GetInstance().system_setting.boss_stage_start_set_back_dist; }
	}
	public static float BossStageStartSetAngle{
		get{ return GetInstance().system_setting.boss_stage_start_set_angle; }
	}
	public static float BossStageStartInBasePosZ{
		get{ return GetInstance().system_setting.boss_stage_start_in_base_pos_z; }
	}
	public static float BossStageStartInTargetePosZ{
		get{ return GetInstance().system_setting.boss_stage_start_in_target_pos_z; }
	}
	public static Vector3 BossStageBossPosition{
		get{ return GetInstance().system_setting.boss_stage_boss_position; }
	}

	// 移動制限
	public static float BattleMoveLimitX{
		get{ return GetInstance().system_setting.battle_move_limit_x; }
	}
	public static float BattleMoveLimitZ{
		get{ return GetInstance().system_setting.battle_move_limit_z; }
	}

	// ポジションを戻す用のポジション
	public static Vector3 PositionBackTargetPos{
		get{ return GetInstance().system_setting.position_back_target_pos; }
	}

	// キャラと壁のあたり判定用
	public static Vector3 CharaBodyColliderSize{
		get{
			// Like the camera-to-light helpers further down, these two collider accessors fall
			// back when GetInstance yields null: Vector3.one for size and Vector3.zero for center.
			if( GetInstance() == null ){
				return Vector3.one;
			}
			return GetInstance().system_setting.chara_body_collider_size;
		}
	}

	// キャラと壁のあたり判定用
	public static Vector3 CharaBodyColliderCenter{
		get{
			if( GetInstance() == null ){
				return Vector3.zero;
			}
			return GetInstance().system_setting.chara_body_collider_center;
		}
	}
	public static float CharaBodyKeepDist{
		get{ return GetInstance().system_setting.chara_body_keep_dist; }
	}
	public static float CharaBodyAdjustSpeed{
		get{ return GetInstance().system_setting.chara_body_adjust_speed; }
	}
	public static float CharaBodyAdjustFlowSpeed{
		get{ return GetInstance().system_setting.chara_body_adjust_flow_speed; }
	}
	public static float CharaWalkSpeed{
		get{ return GetInstance().system_setting.chara_walk_speed; }
	}
	public static float CharaBlowSpeed{
		get{ return GetInstance().system_setting.chara_blow_speed; }
	}
	public static float CharaDamageGravity{
		get{ return GetInstance().system_setting.chara_damage_gravity; }
	}
	public static float PosReturnAdjustDist{
		get{ return GetInstance().system_setting.pos_return_adjust_dist; }
	}
	public static float PosReturnAdjustDistBoss{
		get{ return GetInstance().system_setting.pos_return_adjust_dist_boss; }
	}
	public static float PosReturnBackStepSpeedRatio{
		get{ return GetInstance().system_setting.pos_return_back_step_speed_ratio; }
	}
	public static float FrontStepDistPerTime{
		get{ return GetInstance().system_setting.front_step_dist_per_time; }
	}
	public static float FrontStepJumpSpeed{
		get{ return GetInstance().system_setting.front_step_jump_speed; }
	}
	#endregion

	#region CharaSettings

	// ダメージノックバック
	public static float DamageKBSpeed{
		get{ return GetInstance().system_setting.damage_kb_speed; }
	}
	public static float DamageKBDecSpeed{
		get{ return GetInstance().system_setting.damage_kb_dec_speed; }
	}
	public static float DamageKBDecStanTime{
		get{ return GetInstance().system_setting.damage_kb_stan_time; }
	}

	// 通常攻撃ダメージ被ダメ成長時の補正値
	public static float SPAddAttackPer{
		get{ return GetInstance().system_setting.sp_add_attack_per; }
	}
	public static float SPAddCriticalAttackPer{
		get{ return GetInstance().system_setting.sp_add_critical_attack_per; }
	}
	public static float SPAddEnemyKillPer{
		get{ return GetInstance().system_setting.sp_add_enemy_kill_per; }
	}
	public static float SPAddDamageScale{
		get{ return GetInstance().system_setting.sp_add_damage_scale; }
	}

	// ステージ時間
	public static float StageSetTime{
		// Reads the configured stage time from system_setting; debug_stage_time above is a
		// separate inspector value that starts at 180.
		get{ return GetInstance().system_setting.stage_time; }
	}

	// 気絶時間
	public static float StunTime{
		get{ return GetInstance().system_setting.stun_time; }
	}
	// 石化時間
	public static float StoneStopTime{
		get{ return GetInstance().system_setting.stone_stop_time; }
	}
	// 氷結停止時間
	public static float IceStopTime{
		get{ return GetInstance().system_setting.ice_stop_time; }
	}
	// 氷結待ち時間
	public static float IceWaitTime{
		get{ return GetInstance().system_setting.ice_wait_time; }
	}
	// 氷結マテリアルに変更するまでの時間
	public static float IceMatChangetime{
		get{ return GetInstance().system_setting.ice_mat_change_time; }
	}
	// 移動不可時間
	public static float CaptureStopTime{
		get{ return GetInstance().system_setting.capture_stop_time; }
	}
	// 持続ダメージ時間
	public static float SustainedDamageTime{
		get{ return GetInstance().system_setting.sustained_damage_time; }
	}
	// 持続ダメージインターバル
	public static float SustainedDamageInt{
		get{ return GetInstance().system_setting.sustained_damage_int; }
	}
	// 混乱状態継続時間
	public static float ConfusionTime{
		get{ return GetInstance().system_setting.confusion_time; }
	}
	// 捕獲継続時間
	public static float CaptureTime{
		get{ return GetInstance().system_setting.capture_time; }
	}
	// サイレンス継続時間
	public static float SilenceTime{
		get{ return GetInstance().system_setting.silence_time; }
	}
	// スロウ継続時間
	public static float SlowTime{
		get{ return GetInstance().system_setting.slow_time; }
	}
	// スロウパワー
	public static float SlowPower{
		get{ return GetInstance().system_setting.slow_power; }
	}
	// ヘイスト継続時間
	public static float HasteTime{
		get{ return GetInstance().system_setting.haste_time; }
	}
	// ヘイストパワー
	public static float HastePower{
		get{ return GetInstance().system_setting.haste_power; }
	}
	// 与ダメ吸収継続時間
	public static float DamageAbsorbTime{
		get{ return GetInstance().system_setting.damage_absorb_time; }
	}
	// カウンター継続時間
	public static float DamageAbsorbAndInvalidAbnormalStateTime{
		get{ return GetInstance().system_setting.damage_absorb_and_invalid_abnormal_state_time; }
	}
	// ダメージアンドインバリット継続時間
	public static float DamageAndInvalidAbnormalStateTime{
		get{ return GetInstance().system_setting.damage_and_invalid_abnormal_state_time; }
	}
	// ＨＰ吸収発動間隔
	public static float HPAbsorbActionLimitInt{
		get{ return GetInstance().system_setting.hp_absorb_action_limit_int; }
	}
	// 与ダメージ増加のHP残り割合
	public static float DamageBoostLessHPRestPer{
		get{ return GetInstance().system_setting.damage_boost_less_hp_rest_per; }
	}
	// 与ダメージ増加のダメージスケール
	public static float DamageBoostLessHPDamageScale{
		get{ return GetInstance().system_setting.damage_boost_less_hp_damage_scale; }
	}
	// 打 クリ発生値 ダメージスケール
	public static float PhysicsCriticalPerScale{
		get{ return GetInstance().system_setting.physics_critical_per_scale; }
	}
	// 打 クリＥＸ発生値 ダメージスケール
	public static float PhysicsCriticaExPerlScale{
		get{ return GetInstance().system_setting.physics_critical_ex_per_scale; }
	}
	// 魔 クリ発生値 ダメージスケール
	public static float PkCriticalPerScale{
		get{ return GetInstance().system_setting.pk_critical_per_scale; }
	}
	// 魔 クリＥＸ発生値 ダメージスケール
	public static float PkCriticalExPerScale{
		get{ return GetInstance().system_setting.pk_critical_ex_per_scale; }
	}
	// クリティカル発生時のダメージ補正
	public static float DamageCriticalScale{
		get{ return GetInstance().system_setting.damage_critical_scale; }
	}
	#endregion

	#region RunMoveSettings
	// 次のウェーブへ移行するときに走って移動する位置のオフセット
	public static Vector3 MoveNextWaveRunPosOffset{
		get{ return GetInstance().system_setting.move_next_wave_run_pos_offset; }
	}

	// 次のウェーブへ移行するときに走って移動することになるまでの時間
	public static float MoveNextWaveRunMinTime{
		get{ return GetInstance().system_setting.move_next_wave_run_min_time; }
	}
	#endregion

	#region ActiveSkill
	// アクティブスキルのエフェクト表示位置のオフセット
	public static Vector3 ActiveSkillEffectOffset{
		get{ return GetInstance().system_setting.active_skill_effect_offset; }
	}

	// アクティブスキルのエフェクト表示のカメラ追加分
	public static float ActiveSkillEffectCameraAdjust{
		get{ return GetInstance().system_setting.active_skill_effect_camera_adjust; }
	}

	// アクティブスキルのエフェクト表示位置のオフセット
	public static Vector3 CounterChanceEffectOffset{
		get{ return GetInstance().system_setting.counter_chance_effect_offset; }
	}

	// アクティブスキルのエフェクト表示のカメラ追加分
	public static float CounterChanceEffectCameraAdjust{
		get{ return GetInstance().system_setting.counter_chance_effect_camera_adjust; }
	}
	#endregion

	#region VoiceSettings
	// 必殺技使用時のボイス確率
	public static float NormalVoicePer{
		get{ return GetInstance().system_setting.normal_voice_per; }
	}
	// ステージ開始時のボイス再生
	public static float StartVoiceTimingTime{
		get{ return GetInstance().system_setting.start_voice_timing_time; }
	}
	#endregion

	#region CounterChanceSetting
	// カウンターチャンス中のボスのタップ可能時間
	public static float CounterChanceBossTapTime{
		get{ return GetInstance().system_setting.counter_chance_boss_tap_time; }
	}
	// カウンターチャンス中のプレイヤーのタップ可能時間
	public static float CounterChanceAttackChanceTime{
		get{ return GetInstance().system_setting.counter_chance_attck_chance_time; }
	}
	// カウンターチャンス中の剛腕ボスのビンタ演出する為の時間
	public static float CounterChanceBossKnockBackTime{
		get{ return GetInstance().system_setting.counter_chance_boss_knock_back_time; }
	}
	// カウンターチャンス中の剛腕ボスのビンタ演出する為の時間
	public static float CounterChanceTapStartWaitTime{
		get{ return GetInstance().system_setting.counter_chance_tap_start_wait_time; }
	}
	// カウンターチャンス中の剛腕ボスがタップして消える時間
	public static float CounterChanceBossActStartTapRestTime{
		get{ return GetInstance().system_setting.counter_chance_boss_act_start_tap_rest_time; }
	}
	// カウンターチャンス中の出現するアニメーション
	public static int CounterChanceBossStarPosRand{
		get{ return GetInstance().system_setting.counter_chance_boss_star_pos_rand; }
	}
	#endregion

	#region CameraSettings
	// パン時の回転ベクトルまでの長さ
	public static float PanDist{
		get{ return GetInstance().system_setting.pan_dist; }
	}

	// 振動の大きさスケール
	public static float[] QuakeIntensityScaleTbl{
		get{
			return GetInstance().system_setting.quake_intensity_scale_tbl;
		}
	}

	// 振動の減衰スケール
	public static float QuakeDirDecScale{
		get{
			return GetInstance().system_setting.quake_dir_dec_scale;
		}
	}

	// アクティブスキル時に食らった時の振動の大きさ
	public static BattleCamera.QuakeIntensity ActiveHitQuakeIntensity{
		get{ return GetInstance().system_setting.active_hit_quake_intensity; }
	}

	// アクティブスキル時に食らった時の振動時間
	public static float ActiveHitQuakeTime{
		get{ return GetInstance().system_setting.active_hit_quake_time; }
	}

	// 吹き飛ばしダメージの時の振動の大きさ
	public static BattleCamera.QuakeIntensity BlowDamageQuakeIntensity{
		get{ return GetInstance().system_setting.blow_damage_quake_intensity; }
	}

	// 吹き飛ばしダメージの時の振動時間
	public static float BlowDamageQuakeTime{
		get{ return GetInstance().system_setting.blow_damage_quake_time; }
	}
	#endregion

	#region WaveMoveAndBossTime

	// ウェーブ移動時の雲通常時の開始までの待機時間
	public static float WaveMoveBalloonNormalStartWaitTime{
		get{ return GetInstance().system_setting.wave_move_balloon_normal_start_wait_time; }
	}
	
	// ウェーブ移動時の雲ボスの開始までの待機時間
	public static float WaveMoveBalloonBossStartWaitTime{
		get{ return GetInstance().system_setting.wave_move_balloon_boss_start_wait_time; }
	}

	// ボス表示時間
	public static float WaveMoveBalloonBossTime{
		get{ return GetInstance().system_setting.wave_move_balloon_boss_time; }
	}

	// サーバー情報送信
	public static float SendBattleEndStartWaitTime{
		get{ return GetInstance().system_setting.send_battle_end_start_wait_time; }
	}
	// バトル結果
	public static float ResultWaitTime{
		get{
			// Picks the boss wait time when IsBoss() returns true and the normal one otherwise.
			// LoseResultWaitTime below makes the same choice between the two lose timings.
			if( GetInstance().IsBoss() == true ){
				return GetInstance().system_setting.result_wait_time_boss;
			} else {
				return GetInstance().system_setting.result_wait_time;
			}
		}
	}
	// バトル結果（敗北時）
	public static float LoseResultWaitTime{
		get{
			if( GetInstance().IsBoss() == true ){
				return GetInstance().system_setting.result_wait_time_boss_lose;
			} else {
				return GetInstance().system_setting.result_wait_time_lose;
			}
		}
	}
	#endregion

	#region OpeningTutorailSettings
	public static float NextWaveCameraChangeDelay{
		get{ return GetInstance().system_setting.next_wave_camera_change_delay; }
	}
	public static float NormalCameraBWidthAdjust{
		get{ return GetInstance().system_setting.normal_camera_B_width_adjust; }
	}
	#endregion

	#region WavePwerDrop
	public static float DropItemJumpSpeedMin{
		get{ return GetInstance().system_setting.drop_item_jump_speed_min; }
	}
	public static float DropItemJumpSpeedMax{
		get{ return GetInstance().system_setting.drop_item_jump_speed_max; }
	}
	public static float DropItemJumpGravity{
		get{ return GetInstance().system_setting.drop_item_jump_gravity; }
	}
	public static float DropItemJumpMoveSpeedMin{
		get{ return GetInstance().system_setting.drop_item_jump_move_speed_min; }
	}
	public static float DropItemJumpMoveSpeedMax{
		get{ return GetInstance().system_setting.drop_item_jump_move_speed_max; }
	}
	public static float DropItemJumpBoundLimitSpeed{
		get{ return GetInstance().system_setting.drop_item_jump_bound_limit_speed; }
	}
	public static float DropItemJumpBoundSpeedDecScale{
		get{ return GetInstance().system_setting.drop_item_jump_bound_speed_dec_scale; }
	}
	public static float DropItemAbsorbTime{
		get{ return GetInstance().system_setting.drop_item_absorb_time; }
	}
	#endregion

	#region SkillReaction
	public static float GetSkillReactionPer(int level_diff) {
		// Clamps level_diff into the table: values of 0 or below read entry 0, and values at or
		// above skill_reaction_per_tbl_num read the last entry. With skill_reaction_per_tbl_num 5,
		// -2 reads index 0, 3 reads index 3 and 7 reads index 4. The upper bound comes from
		// skill_reaction_per_tbl_num, not from the array length, so the two have to agree.
		if (level_diff <= 0) {
			return GetInstance().system_setting.skill_reaction_per_tbl[0];
		}
		if (level_diff >= GetInstance().system_setting.skill_reaction_per_tbl_num) {
			return GetInstance().system_setting.skill_reaction_per_tbl[GetInstance().system_setting.skill_reaction_per_tbl_num - 1];
		}
		return GetInstance().system_setting.skill_reaction_per_tbl[level_diff];
	}
	#endregion

	#region Test_Data
	public static bool IsCameraVecToLightVecEnable(BattleCamera.CAMERA_MODE mode) {
		// Returns false when there is no instance, when mode is negative or when mode has no entry
		// in camera_vec_to_light_vec_info. Otherwise it returns that entry's enable flag.
		if (GetInstance() == null || mode < 0 || GetInstance().system_setting.camera_vec_to_light_vec_info.Length <= (int)mode) {
			return false;
		}
		return GetInstance().system_setting.camera_vec_to_light_vec_info[(int)mode].enable;
	}
	public static Vector3 GetCameraVecToLightVecOffset(BattleCamera.CAMERA_MODE mode) {
		// Uses the same bounds rules as the check above, but falls back to a zero offset instead
		// of false.
		if (GetInstance() == null || mode < 0 || GetInstance().system_setting.camera_vec_to_light_vec_info.Length <= (int)mode) {
			return Vector3.zero;
		}
		return GetInstance().system_setting.camera_vec_to_light_vec_info[(int)mode].offset;
	}
	#endregion

	#region WaveFinished

	// ウェーブの終了結果
	public enum WaveFinished {
		/// <summary>
		/// NONE is value 0 and so the default for any unassigned WaveFinished.
		/// </summary>
		NONE,					//							ウェーブ継続中
		WAIT_ENDING,			//	あり：	敗北もしくはタイマーになった				なし：	勝利した			（前もって状態を設定するのはウェーブ継続中しかない）
		BOSS_CHANCE,			//	あり：	仲間が倒されたので、ボスチャンス！			なし：	ボスチャンス終了
		FINISHED,				//	あり：	敗北したのでゲーム終了
		WIN,
		LOSE,
	}
	#endregion
}
}
