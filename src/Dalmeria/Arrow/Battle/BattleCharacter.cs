using UnityEngine;
using System.Collections.Generic;
using Dalmeria.Arrow.Utility.Effect;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// バトルキャラクターの処理を記述するクラス.
	/// </summary>
	public partial class BattleCharacter : BattleGameObject
	{
		#region Public const
		/// <summary>
		/// PLAYABLE UNITのデータ名のプレフィックス.
		/// </summary>
		public const string PLAYABLE_UNIT_DATA_PREFIX = "CH";
		/// <summary>
		/// ENEMYのデータ名のプレフィックス.
		/// </summary>
		public const string LESSER_ENEMY_UNIT_DATA_PREFIX = "CZ";
		/// <summary>
		/// キャラクターのSEデータプレフィックス.
		/// </summary>
		public const string SE_DATA_PREFIX = "SE_";
		/// <summary>
		/// キャラクターのボイスデータプレフィックス.
		/// </summary>
		public const string VOICE_DATA_PREFIX = "VO_B_";
		/// <summary>
		/// キャラクターの言語データプレフィックス.
		/// </summary>
		public const string VOICE_LANGUAGE_JP_DATA_PREFIX = "J";
		/// <summary>
		/// キャラクターサウンドデータプレフィックス.
		/// </summary>
		public const string CHARA_SOUND_DATA_PREFIX = "SV_";
		/// <summary>
		/// キャラクターのSEデータ.
		/// </summary>
		public const string CHARA_SE_JSON_NAME = "se_json";
		/// <summary>
		/// キャラクターのボイスデータ.
		/// </summary>
		public const string CHARA_VOICE_JSON_NAME = "voice_json";
		/// <summary>
		/// HUD BOSS NAMEの基本データ名.
		/// </summary>
		public const string HUD_BOSS_NAME_BASE_DATA = "HUD_BOSS_NAME_BASE";		/// <summary>
		/// HUD BOSS NAMEの基本データ名.
		/// </summary>
		public const string HUD_BOSS_NAME_BASE_DATA_BASE = "NameBase";		/// <summary>
		/// HUD BOSS NAMEの基本データ名.
		/// </summary>
		public const string HUD_BOSS_NAME_BASE_DATA_EFFECT = "Ef";
		/// <summary>
		/// HUD BOSS NAMEのキャラ毎のデータ名.
		/// </summary>
		public const string HUD_BOSS_NAME_CHARA_DATA_NAME = "boss_name_";
		/// <summary>
		/// ドロップする最大数.
		/// </summary>
		private const int MAX_DROP_NUM = 10;
		#endregion	// Public const

		#region 書き出ししているパラメータ

		/// <summary>
		/// 現在のSP.
		/// </summary>
		public float sp = 0f;
		/// <summary>
		/// 現在のHP.
		/// </summary>
		public float hp = 1000f;

		/// <summary>
		/// Records how this character was initialised. The value is set elsewhere, and the field is
		/// protected so subclasses can branch on it.
		/// </summary>
		protected Dalmeria.Arrow.Battle.BattleCharacter.InitMode m_init_mode;
		#endregion
		/// <summary>
		/// The constructor is empty and every field starts from its declared default. Unity creates
		/// the component, so setup has to happen in separate initialisation calls and not here.
		/// </summary>
		public BattleCharacter()
		{
		}

		/// <summary>
		/// シーケンスカタログデータ.
		/// CharacterSeqCatalogDataが入ってる.
		/// </summary>
		protected Dictionary<int, CharacterSeqCatalogData> m_character_seq_catalog = null;

		#region Private field
		#region 状態系
		/// <summary>
		/// ロード中かどうか.
		/// </summary>
		private bool m_is_loading = false;
		/// <summary>
		/// ロード済みかどうか.
		/// </summary>
		private bool m_is_loaded = false;
		/// <summary>
		/// デモモードかどうか.
		/// </summary>
		private bool m_demo_mode = false;
		/// <summary>
		/// 戦闘開始時に登場するかどうか.
		/// </summary>
		private bool m_start_in = false;
		/// <summary>
		/// 死亡しているかどうか.
		/// </summary>
		private bool m_death = false;
		/// <summary>
		/// 生存勝利か.
		/// </summary>
		private bool m_win = false;
		/// <summary>
		/// 生存敗北か.
		/// </summary>
		private bool m_lose = false;
		/// <summary>
		/// 発動したのがアクティブか.
		/// </summary>
		private bool m_active_skill = false;
		/// <summary>
		/// 仮死状態かどうか.
		/// </summary>
		private bool m_apparent_death = false;
		/// <summary>
		/// 蘇生中かどうか.
		/// </summary>
		private bool m_resurrecting = false;
		/// <summary>
		/// 攻撃可能状態かどうか.
		/// </summary>
		private bool m_attack_enable = false;
		/// <summary>
		/// パッシブスキル発動可能かどうか.
		/// </summary>
		private bool m_passive_skill_enable = false;
		/// <summary>
		/// アクティブスキル発動可能かどうか.
		/// </summary>
		private bool m_active_skill_enable = false;
		/// <summary>
		/// 横並びポジショニングを行うか.
		/// </summary>
		private bool m_line_positioning = false;
		#endregion

		#region データ系
		/// <summary>
		/// ユニットタイプ.
		/// </summary>
		protected Dalmeria.Arrow.Battle.BattleCharacter.UnitType m_unit_type = BattleCharacter.UnitType.NONE;
		/// <summary>
		/// キャラクターユニットデータ名.
		/// </summary>
		protected string m_data_name = null;
		/// <summary>
		/// サウンドデータ名.
		/// </summary>
		protected string m_chara_sound_data_name = null;

		/// <summary>
		/// Set when the character's SE data should be loaded alongside the voice data. It is false
		/// by default, so SE data is skipped unless this flag is set.
		/// </summary>
		protected bool m_load_se_data = false;
		/// <summary>
		/// HUD BOSS NAMEの基本データ名.
		/// </summary>
		protected string m_hud_boss_name_base_data_name = null;
		/// <summary>
		/// Numbered form of the HUD boss name base data name. It is kept next to
		/// m_hud_boss_name_base_data_name and is null until it is assigned.
		/// </summary>
		protected string m_hud_boss_name_base_data_name_no = null;
		/// <summary>
		/// 名称.
		/// </summary>
		protected string m_character_name = null;
		/// <summary>
		/// プレイヤーの番号.
		/// 0 or 1.
		/// </summary>
		private int m_player_no = 0;
		/// <summary>
		/// 敵かどうか.
		/// </summary>
		private bool m_enemy = false;
		#endregion

		#region effect
		/// <summary>
		/// 通常攻撃エフェクト管理方法.
		/// </summary>
		protected EffectPlayer.ManagementType m_effect_management_com_type = EffectPlayer.ManagementType.NONE;
		/// <summary>
		/// スキルエフェクト管理方法.
		/// </summary>
		protected EffectPlayer.ManagementType m_effect_management_type = EffectPlayer.ManagementType.NONE;
		#endregion

		#region Obj
		/// <summary>
		/// モデルオブジェクト.
		/// </summary>
		private GameObject m_model = null;
		/// <summary>
		/// Animatorコンポーネント.
		/// </summary>
		private Animator m_animator = null;
		/// <summary>
		/// エフェクト設定オブジェクト.
		/// </summary>
		private GameObject m_effect_setting_obj = null;
		/// <summary>
		/// エフェクト設定.
		/// </summary>
		private EffectSettings m_effect_setting = null;
		/// <summary>
		/// 弾設定オブジェクト.
		/// </summary>
		private GameObject m_bullet_setting_obj = null;
		/// <summary>
		/// 弾設定.
		/// </summary>
		private BattleBulletSetting m_bullet_setting = null;
		/// <summary>
		/// 弾生成管理オブジェクト.
		/// </summary>
		private BattleBulletCreateManager m_bullet_create_manager = null;
		/// <summary>
		/// 判定レセプター.
		/// </summary>
		private BattleCharacterColliderReceptor m_character_collider_receptor = null;
		/// <summary>
		/// キャラクター設定オブジェクト.
		/// </summary>
		private GameObject m_chara_setting_obj = null;
		/// <summary>
		/// キャラクター設定.
		/// </summary>
		private BattleCharaSetting m_chara_setting = null;
		/// <summary>
		/// AI設定オブジェクト.
		/// </summary>
		private GameObject m_ai_setting_obj = null;
		/// <summary>
		/// AI設定.
		/// </summary>
		private BattleAISetting m_ai_setting = null;
		/// <summary>
		/// HUD BOSS NAMEの基本データ.
		/// </summary>
		private HudBossNameData m_hud_boss_name_data = null;
		/// <summary>
		/// モデルマテリアルリスト.
		/// </summary>
		private List<Material> m_model_mat_list = null;
		/// <summary>
		/// アクティブスキルカメラ.
		/// </summary>
		private AnimatorOverrideController m_active_skill_camera = null;
		#endregion

		#region Param
		/// <summary>
		/// 元のキャラクターパラメータ.
		/// </summary>
		private BattleCharaParam m_org_battle_chara_param = null;
		/// <summary>
		/// キャラクターパラメータ.
		/// </summary>
		private BattleCharaParam m_battle_chara_param = null;
		/// <summary>
		/// 攻撃時のアタックパラメータ.
		/// </summary>
		private BattleAtkParam m_attack_atk_param = null;
		/// <summary>
		/// パッシブ時のアタックパラメータ.
		/// </summary>
		private BattleAtkParam[] m_passive_atk_params = null;
		/// <summary>
		/// アクティブ時のアタックパラメータ.
		/// </summary>
		private BattleAtkParam m_active_atk_param = null;
		/// <summary>
		/// 防御時のディフェンスパラメータ.
		/// </summary>
		private BattleDefParam m_def_param = null;
		/// <summary>
		/// 攻撃時のヒットターゲットパラメータ.
		/// </summary>
		private BattleHitTargetParam m_hit_target_param_attack = null;
		/// <summary>
		/// アクティブ時のヒットターゲットパラメータ.
		/// </summary>
		private BattleHitTargetParam m_hit_target_param_active = null;
		/// <summary>
		/// パッシブ時のヒットターゲットパラメータ.
		/// </summary>
		private BattleHitTargetParam[] m_hit_target_param_passive = null;
		#endregion

		#region シーケンサ
		/// <summary>
		/// シーケンス待ちの状態.
		/// </summary>
		private BattleCharacter.SeqState m_request_seq_state = BattleCharacter.SeqState.NONE;
		/// <summary>
		/// 現在のシーケンスオブジェクト.
		/// </summary>
		protected BattleCharacter.SeqBase m_current_seq_obj = null;
		/// <summary>
		/// 現在のシーケンスハッシュ.
		/// </summary>
		protected int m_current_seq_hash = -1;
		/// <summary>
		/// 1つ前のシーケンスオブジェクト.
		/// </summary>
		protected BattleCharacter.SeqBase m_prev_seq_obj = null;
		/// <summary>
		/// 現在のアニメーションハッシュ.
		/// </summary>
		private int m_current_anime_hash = -1;
		#endregion

		#region Pos
		/// <summary>
		/// バトル開始位置座標.
		/// </summary>
		private Vector3 m_start_pos = Vector3.zero;
		/// <summary>
		/// 登場終了位置座標.
		/// </summary>
		private Vector3 m_start_end_pos = Vector3.zero;
		/// <summary>
		/// バトル位置座標.
		/// </summary>
		private Vector3 m_battle_base_pos = Vector3.zero;
		/// <summary>
		/// バトルフロントライン位置座標.
		/// </summary>
		private Vector3 m_battle_front_line_pos = Vector3.zero;
		/// <summary>
		/// バトル基準位置更新.
		/// </summary>
		private bool m_battle_base_pos_update = false;
		/// <summary>
		/// バトルフロント位置更新.
		/// </summary>
		private bool m_battle_front_line_pos_update = false;
		/// <summary>
		/// ポジショニング基準のキャラクター.
		/// </summary>
		private BattleCharacter m_positioning_reference_character = null;
		/// <summary>
		/// ポジショニングの距離.
		/// </summary>
		private float m_positioning_dist = 1f;
		/// <summary>
		/// ポジショニングの横幅.
		/// </summary>
		private float m_positioning_width = 1f;
		/// <summary>
		/// ポジショニングの許容幅.
		/// </summary>
		private float m_positioning_permissible = 1f;
		/// <summary>
		/// 移動目標座標.
		/// </summary>
		private Vector3 m_move_target_pos = Vector3.zero;
		/// <summary>
		/// 移動ターゲット判定距離.
		/// </summary>
		private float m_move_target_tolerance_dist = 0.1f;
		/// <summary>
		/// 移動ターゲットの最大速度.
		/// </summary>
		private float m_move_target_speed_max = 6f;
		/// <summary>
		/// 移動ターゲットの加速度.
		/// </summary>
		private float m_move_target_speed_acc = 0.59999996f;
		/// <summary>
		/// 後ろステップ目標地点.
		/// </summary>
		private Vector3 m_back_step_target_pos = Vector3.zero;
		/// <summary>
		/// 前ステップ目標地点.
		/// </summary>
		private Vector3 m_front_step_target_pos = Vector3.zero;
		/// <summary>
		/// 前ステップ時間.
		/// </summary>
		private float m_front_step_time = 0.5f;
		/// <summary>
		/// 後ろステップの速度.
		/// </summary>
		private float m_back_step_speed = 0f;
		#endregion

		#region 判定
		/// <summary>
		/// 自分ダメージ判定.
		/// </summary>
		private Collider m_hit_collider = null;
		/// <summary>
		/// 自分移動判定.
		/// </summary>
		private Collider m_body_collider = null;
		/// <summary>
		/// キャラクタープッシュ対象リスト.
		/// </summary>
		private List<BattleCharacter> m_body_push_character_list = new List<BattleCharacter>();
		/// <summary>
		/// プレイヤーの体とぶつかっているか.
		/// </summary>
		private bool m_body_hit_player = false;
		/// <summary>
		/// 敵の体とぶつかっているか.
		/// </summary>
		private bool m_body_hit_vs = false;
		/// <summary>
		/// 攻撃が当たったタイミング.
		/// </summary>
		private bool m_attack_hit = false;
		/// <summary>
		/// カウンターのチャンスを利用しているか.
		/// </summary>
		private bool m_counter_chance_active_skill = false;
		#endregion

		#region Hit Target
		/// <summary>
		/// AT_TARGETを使用できるか.
		/// </summary>
		private bool m_at_target_enable = true;
		/// <summary>
		/// AT_TARGETオブジェクト.
		/// </summary>
		private GameObject m_at_target = null;
		/// <summary>
		/// 最後に攻撃してきたキャラクター.
		/// </summary>
		private BattleCharacter m_last_attack_character = null;
		/// <summary>
		/// 前回の攻撃タイプ.
		/// </summary>
		private BattleAtkParam.AttackType m_last_attack_type = BattleAtkParam.AttackType.NONE;
		/// <summary>
		/// アイテムドロップしたか.
		/// </summary>
		private bool m_item_drop = false;
		#endregion

		#region Time
		/// <summary>
		/// 死亡時にオブジェクトを削除するタイマー.
		/// </summary>
		private float m_dead_cls_timer = 0f;
		/// <summary>
		/// アクティブスキル発動可能タイマー.
		/// </summary>
		private float m_active_skill_use_timer = 0f;
		/// <summary>
		/// 死亡する時間.
		/// </summary>
		private float m_dead_time = -1f;
		#endregion

		#region Hud
		/// <summary>
		/// ヒットポイントゲージ.
		/// </summary>
		private BattleHudLifeGauge m_life_gauge = null;
		/// <summary>
		/// Buff icon display for this character. It is null until it is assigned, so any code that
		/// uses it has to handle the null case.
		/// </summary>
		private Dalmeria.Arrow.Battle.Hud.BattleHudBuffIcons m_buff_icons = null;
		/// <summary>
		/// Resistance icon display for this character. It is null until it is assigned, like the
		/// life gauge and the buff icons.
		/// </summary>
		private BattleHudResIcons m_res_icons = null;
		/// <summary>
		/// アクティブスキル用のカットイン.
		/// </summary>
		private Sprite m_cutin_spr = null;
		/// <summary>
		/// Whether the HUD elements for this character are shown. It starts as true, so the HUD is
		/// visible unless something hides it.
		/// </summary>
		private bool m_is_hud_visible = true;
		#endregion

		#region Resulection
		/// <summary>
		/// 蘇生時スタミナ.
		/// </summary>
		private int m_resulection_stamina = 0;

		#endregion

		#region Barrier
		/// <summary>
		/// バリア発生源のスキル番号.
		/// </summary>
		private BattleSkillParam.SkillNo m_barrier_skill_no = BattleSkillParam.SkillNo.NONE;
		/// <summary>
		/// バリア発生源のエフェクトタイプ.
		/// </summary>
		private BattleSkillParam.AttackEffect m_barrier_skill_effect = BattleSkillParam.AttackEffect.NONE;
		/// <summary>
		/// バリア発生源のキャラクターのエフェクトID.
		/// </summary>
		private string m_barrier_effect_chara_name = string.Empty;
		#endregion

		#region Cameras
		/// <summary>
		/// トレースカメラ除外.
		/// </summary>
		private bool m_no_trace_camera = false;
		/// <summary>
		/// 陣形の外側か.
		/// </summary>
		private bool m_formation_outside = false;
		/// <summary>
		/// 攻撃対象から外したか.
		/// </summary>
		private bool m_remove_attack_target = false;
		/// <summary>
		/// 戦闘開始演出終了.
		/// </summary>
		private bool m_end_start_in = false;
		#endregion

		#region 誘惑対象
		/// <summary>
		/// 誘惑を受けてるキャラクター.
		/// </summary>
		private BattleCharacter m_provoke_character = null;
		#endregion
		#endregion

		#region アクティブスキル
		#region アクティブスキルチャージ
		/// <summary>
		/// アクティブスキルスケール.
		/// </summary>
		private float m_active_skill_charge_scale = 1.0f;
		/// <summary>
		/// エナジー発射時間タイム計算を開始.
		/// </summary>
		private bool m_active_skill_charge_time_start = false;
		/// <summary>
		/// エナジー発射時間残り時間.
		/// </summary>
		private float m_active_skill_charge_rest_time = 0f;
		#endregion

		#region 行動制限
		/// <summary>
		/// アクティブ発動中被ダメージ無効.
		/// </summary>
		private bool m_active_skill_actor_invincible = false;
		#endregion
		#endregion

		#region 状態異常
		#region バリア系
		/// <summary>
		/// 状態異常を無効化するタイマー.
		/// </summary>
		private float m_invalid_abnormal_state_barrier_timer = 0f;

		/// <summary>
		/// ダメージ吸収バリアタイマー.
		/// </summary>
		private float m_damage_absorb_barrier_timer = 0f;
		/// <summary>
		/// 残りダメージ吸収量.
		/// </summary>
		private float m_damage_absorb_barrier_rest = 0f;

		/// <summary>
		/// ダメージカットバリアタイマー.
		/// </summary>
		private float m_damage_barrier_timer = 0f;
		/// <summary>
		/// 残りダメージカット量.
		/// </summary>
		private float m_damage_barrier_rest = 0f;

		/// <summary>
		/// 状態異常中に状態異常を無効化するタイマー.
		/// </summary>
		private float m_ice_wait_timer = 0f;

		/// <summary>
		/// 継続ダメージタイマー.
		/// </summary>
		private float m_sustained_damage_timer = 0f;
		/// <summary>
		/// 継続ダメージ.
		/// </summary>
		private float m_sustained_damage = 0;
		/// <summary>
		/// 継続ダメージの表示タイマー.
		/// </summary>
		private float m_sustained_damage_int_timer = 0f;
		/// <summary>
		/// 継続ダメージが永続かどうか.
		/// </summary>
		private bool m_sustained_damage_is_permanent = false;

		/// <summary>
		/// 反射バリア枚数.
		/// </summary>
		private int m_reflection_barrier_cnt = 0;
		/// <summary>
		/// 反射バリアのスケール値.
		/// </summary>
		private float m_reflection_barrier_scale = 0f;
		#endregion

		#region 状態異常
		/// <summary>
		/// 状態異常オブジェクト.
		/// </summary>
		private GameObject m_stun_effect = null;

		/// <summary>
		/// スタン状態タイマー.
		/// </summary>
		private float m_stun_timer = 0f;
		/// <summary>
		/// 混乱状態タイマー.
		/// </summary>
		private float m_confusion_timer = 0f;
		/// <summary>
		/// 捕獲状態タイマー.
		/// </summary>
		private float m_capture_timer = 0f;

		/// <summary>
		/// 行動制御タイマー.
		/// </summary>
		private float m_change_act_speed_timer = 0f;
		/// <summary>
		/// 行動制御時の基準速度.
		/// </summary>
		private float m_change_act_speed_power = 0f;
		/// <summary>
		/// 行動制御時の行動時間.
		/// </summary>
		private float m_change_add_act_speed_timer = 0f;
		/// <summary>
		/// 行動制御時に期間限定で増減する行動速度.
		/// </summary>
		private float m_change_add_act_speed_power = 0f;

		/// <summary>
		/// 沈黙状態タイマー.
		/// </summary>
		private float m_silence_timer = 0f;

		/// <summary>
		/// ダメージボーナスタイマー.
		/// </summary>
		private float m_damage_bonus_timer = 0f;
		/// <summary>
		/// ダメージボーナス.
		/// </summary>
		private float m_damage_bonus = 0f;

		/// <summary>
		/// 現在までに吸収したHP総和.
		/// </summary>
		private float m_hp_absorb_sum = 0f;
		/// <summary>
		/// HP吸収を制限する対象キャラクター.
		/// </summary>
		private BattleCharacter m_hp_absorb_action_limit_atk_character = null;
		/// <summary>
		/// 回復吸収取得上限のウインドウを閉じるまでのタイマー.
		/// </summary>
		private float m_hp_absorb_limit_int_timer = 0f;
		/// <summary>
		/// 1対1毎の回復取得上限.
		/// </summary>
		private float m_hp_absorb_limit_power = 0f;
		/// <summary>
		/// HP吸収を制限する対象の攻撃シーケンス.
		/// </summary>
		private BattleCharacter.SeqState m_hp_absorb_action_limit_atk_seq = BattleCharacter.SeqState.NONE;
		/// <summary>
		/// 超必殺ダメージボーナス向上補正値.
		/// </summary>
		private float m_damage_bonus_base_up = 0f;
		/// <summary>
		/// 味方パーティキャラの死亡時に協力を発動させるバフ.
		/// </summary>
		private float m_damage_bonus_party_death_continuation = 0f;
		/// <summary>
		/// 捨て身カウンターが使えるかどうか.
		/// </summary>
		private bool m_available_counter_chance_active_skill = false;

		/// <summary>
		/// 状態異常のステータスを回復停止するタイプ.
		/// </summary>
		private BattleCharacter.StatusAilmentStopType m_sa_stop_type = BattleCharacter.StatusAilmentStopType.NONE;


		/// <summary>
		/// ステータス状態別タイマー.
		/// </summary>
		private float[] m_chara_param_change_status_timer = new float[(int)CharaParamChangeStatus.NUM];
		/// <summary>
		/// ステータス状態.
		/// </summary>
		private float[] m_chara_param_change_status = new float[(int)CharaParamChangeStatus.NUM];

		/// <summary>
		/// Per-slot timers for the additional stat changes, kept apart from
		/// m_chara_param_change_status_timer so both kinds of change can run on the same stat at
		/// once. The array has 26 slots, the same length as the two status arrays above it, so any
		/// index that is valid for one of these four arrays is valid for all of them.
		/// </summary>
		private float[] m_chara_param_add_change_status_timer = new float[(int)CharaParamChangeStatus.NUM];
		/// <summary>
		/// Per-slot amounts for the additional stat changes. Each entry pairs with the timer at the
		/// same index in m_chara_param_add_change_status_timer, so the two arrays must keep the
		/// same length of 26.
		/// </summary>
		private float[] m_chara_param_add_change_status = new float[(int)CharaParamChangeStatus.NUM];

		/// <summary>
		/// パッシブスキルが表示に関係無くキャラクターのパラメータを上昇させる時に使うフィールド.
		/// </summary>
		private float[] m_chara_param_base_up_status_chara = new float[(int)CharaParamBaseUpStatus.NUM];
		/// <summary>
		/// 基礎ステータス上昇値.
		/// </summary>
		private float[] m_chara_param_base_up_status = new float[(int)CharaParamBaseUpStatus.NUM];
		/// <summary>
		/// 状態異常.
		/// </summary>
		private BattleCharacter.AilmentID m_ailment = BattleCharacter.AilmentID.NONE;
		#endregion

		#region デモ用
		/// <summary>
		/// デモ用の最低HP.
		/// </summary>
		private float m_demo_damage_limit_min_hp = 1f;
		/// <summary>
		/// ゲームモードダメージ制限.
		/// </summary>
		private bool m_demo_damage_limit = false;
		/// <summary>
		/// ゲームモードダメージ制限アクティブスキル貫通ダメージ.
		/// </summary>
		private bool m_demo_damage_limit_active_skill_through = false;
		/// <summary>
		/// ゲームモードダメージ制限アクティブスキル瀕死ダメージ.
		/// </summary>
		private bool m_demo_damage_limit_active_skill_instant_death_damage = false;
		/// <summary>
		/// ゲームモードスペシャル無効.
		/// </summary>
		private bool m_demo_not_add_sp = false;
		/// <summary>
		/// ゲームモードHPゼロ無効.
		/// </summary>
		private bool m_demo_not_delete_death = false;
		#endregion
		#endregion

		/// <summary>
		/// Identifier used to pick this character's effects. It starts as an empty string rather
		/// than null, so string operations on it do not need a null check before it is set.
		/// </summary>
		protected string m_effect_identifier = string.Empty;
		/// <summary>
		/// Name of the sound bank that holds this character's SE. It starts as an empty string
		/// until a name is assigned.
		/// </summary>
		protected string m_se_bank_name = string.Empty;
		/// <summary>
		/// Name of the sound bank that holds this character's voice lines. It starts as an empty
		/// string until a name is assigned.
		/// </summary>
		protected string m_voice_bank_name = string.Empty;
		/// <summary>
		/// 戦闘中に受けた総ダメージ.
		/// </summary>
		private float m_total_damage = 0f;
		/// <summary>
		/// Random source owned by this character rather than shared, so draws made for this fighter
		/// do not change the sequence seen by other characters.
		/// </summary>
		private Dalmeria.Arrow.Utility.Miscellaneous.MathRandom m_random = new Dalmeria.Arrow.Utility.Miscellaneous.MathRandom();
		/// <summary>
		/// Unit id of the character. It defaults to 1, not 0, so a character that has not been
		/// assigned an id still carries a nonzero value.
		/// </summary>
		protected int m_character_unit_id = 1;
		/// <summary>
		/// Per-unit character id. Like m_character_unit_id, it defaults to 1.
		/// </summary>
		protected int m_character_unit_chara_id = 1;
		/// <summary>
		/// Handle of the one-shot SE currently playing. The value -1 means no sound is playing.
		/// </summary>
		private int m_audio_handle_se = Utility.Audio.AudioManager.INVALID_HANDLE;
		/// <summary>
		/// Handle of the looping SE. The value -1 means no loop is playing, so a loop that is
		/// started should be stopped through this handle.
		/// </summary>
		private int m_audio_handle_loop_se = Utility.Audio.AudioManager.INVALID_HANDLE;
		/// <summary>
		/// Handle of the voice line currently playing. The value -1 means no voice is playing.
		/// </summary>
		private int m_audio_handle_voice = Utility.Audio.AudioManager.INVALID_HANDLE;

	}
}
