/*
 * Holds per-character battle configuration as a Unity component. It covers target selection and
 * executable areas for normal, active and passive attacks, motion counts, per-sequence and
 * per-animation parameters, aura look, active-skill charge scaling, death and resurrection
 * attacks, and collider size. Most fields are hidden from the inspector but still serialized. The
 * nested SequenceParam and AnimationParam classes have copy constructors, so a copy can be edited
 * apart from its source.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Battle
{
	// キャラクターセッティング
	public class BattleCharaSetting : MonoBehaviour
	{
		// 定義
		public const int PASSIVE_NUM = 3;				// パッシブ技の総数
		public const int MOTION_NUM_MIN = 1;     // キャラのモーション数(AnimationParamを拡張していくとき以外は変えない！)
		/// <summary>
		/// These bound the attack and passive motion counts, and attack_motion_num and
		/// passive_motion_num start at the minimum.
		/// </summary>
		public const int MOTION_NUM_MAX = 4;     // キャラのモーション数(AnimationParamを拡張していくとき以外は変えない！)
		public const int ACTIVE_MOTION_NUM_MIN = 1;      // キャラのアクティブスキルのモーション数
		public const int ACTIVE_MOTION_NUM_MAX = 7;      // キャラのアクティブスキルのモーション数

		// 攻撃タイプ
		public enum AttackType
		{
			ATTACK = 0,			// 攻撃
			ACTIVE,					// アクティブ
			/// <summary>
			/// ATTACK and ACTIVE come first, so PASSIVE001 has the value 2 and each later passive
			/// adds one.
			/// </summary>
			PASSIVE001,			// パッシブ001
			PASSIVE002,			// パッシブ002
			PASSIVE003,			// パッシブ003
			PASSIVE004,			// パッシブ004
			PASSIVE005,			// パッシブ005
			/// <summary>
			/// At -1 it lies outside the numbered attacks. death_attack_type and
			/// resurrection_attack_type default to it.
			/// </summary>
			NONE = -1,			// なし
		}

		// キャラ攻撃カテゴリ
		[SerializeField]
		[HideInInspector]
			public GameParameter.CharacterParam.AreaType	attack_executable_area;

		[SerializeField]
		[HideInInspector]
			public GameParameter.CharacterParam.AreaType	active_executable_area;

		[SerializeField]
		[HideInInspector]
		public BattleTargetSelectParam		attack_target_select_param = new BattleTargetSelectParam ();
		[SerializeField]
		[HideInInspector]
		public BattleTargetSelectParam		active_target_select_param = new BattleTargetSelectParam ();
		[SerializeField]
		[HideInInspector]
		public BattleTargetSelectParam[]	passive_target_select_param = new BattleTargetSelectParam[PASSIVE_NUM];

		[SerializeField]
		[HideInInspector]
		public BattleCharaSetting.SequenceParam[]	seq_param	= new BattleCharaSetting.SequenceParam[33];			// シーケンスごとのパラメータ
		[SerializeField]
		public BattleCharaSetting.AnimationParam[]	anime_param	= new BattleCharaSetting.AnimationParam[80];		// アニメーションごとのパラメータ

		[HideInInspector]
		public int							attack_motion_num			= MOTION_NUM_MIN;		// 攻撃ラッパーのモーション数
		[HideInInspector]
		public int							active_motion_num			= ACTIVE_MOTION_NUM_MIN;		// アクティブのモーション数
		[HideInInspector]
		public int[]						passive_motion_num			= new int[]{MOTION_NUM_MIN, MOTION_NUM_MIN, MOTION_NUM_MIN};	// パッシブのモーション数
		[SerializeField]
		[HideInInspector]
		public GameParameter.CharacterParam.AreaType[]	passive_executable_area = new GameParameter.CharacterParam.AreaType[PASSIVE_NUM];
		[HideInInspector]
		public BattleCharaSetting.AuraSize				aura_size;

		[HideInInspector]
		public int[]						resurrection_stamina_list = {};		// 復活時の体力リスト
		[HideInInspector]
		public AttackType					death_attack_type			= AttackType.NONE;					// 死亡時の攻撃
		[HideInInspector]
		public AttackType					resurrection_attack_type	= AttackType.NONE;											// 復活時の攻撃

		[HideInInspector]
		public Vector3						chara_collider_size	= new Vector3(0.5f, 1.6f, 0.5f);		// キャラクターのコライダーの初期サイズ
		
		// オーラの色
		public enum AuraColor
		{
			BLUE = 0,
			RED,
			PINK,
			ICE,
			GREEN,
			VIOLET,
			SILVER,
			DARK,
			GOLD,
			/// <summary>
			/// NUM equals the number of colours, 9, since BLUE starts at 0.
			/// </summary>
			NUM,
		}
		// オーラのサイズ
		public enum AuraSize
		{
			MEDIUM = 0,
			LARGE,
			/// <summary>
			/// NUM equals the number of sizes, 2.
			/// </summary>
			NUM,
		}		
		[HideInInspector]
		public AuraColor						aura_coloer	= AuraColor.RED;					// オーラの色

		// チャージインフォ
		[HideInInspector]
		public int								active_skill_charge_mtn_no = -1;		// チャージを出すモーションNo
		[HideInInspector]
		public float							active_skill_charge_max_time = 5.0f;		// MAXとなる最大時間
		[HideInInspector]
		public float							active_skill_charge_base_scale = 0.5f;		// 最小時のスケール
		[HideInInspector]
		public float							active_skill_charge_max_scale = 1.0f;		// MAX時のスケール

		[HideInInspector]
		public BattleCharacter.SeqState			start_in_seq_type = BattleCharacter.SeqState.START_IN;	// 登場時に実行するシーケンスを指定する
		/// <summary>
		/// シーケンスパラメータ
		/// </summary>
		[System.Serializable]
		public class SequenceParam
		{
			public BattleCharacter.SeqType seq_type;
			public int[] int_param = new int[]{};		// 整数入力パラメータ
			public float[] float_param = new float[]{};		// 小数入力パラメータ
			public bool no_trace_camera;				// カメラを追従させない
			
			public SequenceParam(){}
			
			/// <summary>
			/// Allocates new int and float arrays of the source's lengths and copies each element,
			/// so later edits to either object leave the other unchanged. A null source or a null
			/// source array throws.
			/// </summary>
			public SequenceParam( SequenceParam param )
			{
				seq_type = param.seq_type;
				
				int_param = new int[param.int_param.Length];
				for ( int i=0; i < int_param.Length; ++i )
				{
					int_param[i] = param.int_param[i];
				}

				float_param = new float[param.float_param.Length];
				for ( int i=0; i < float_param.Length; ++i )
				{
					float_param[i] = param.float_param[i];
				}
				
				no_trace_camera = param.no_trace_camera;
			}
		}
		
		/// <summary>
		/// アニメーションパラメータ
		/// </summary>
		[System.Serializable]
		public class AnimationParam
		{
			public BattleCharacterColliderReceptor.GuardType guard_type;	// ガードタイプ 
			
			public AnimationParam(){}
			
			public AnimationParam( AnimationParam param )
			{
				// guard_type is the only field, so copying it copies the whole parameter.
				guard_type = param.guard_type;
			}
		};
	}
}
