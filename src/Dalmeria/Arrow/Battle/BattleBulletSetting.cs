/*
 * A MonoBehaviour that stores a serialized list of bullet definitions. Each definition holds spawn
 * placement, collision, multi-hit rules, deletion triggers, a movement sequence type with its
 * SeqParam, and lists of linked bullets and sound events. The editing methods (AddData,
 * DeleteData, Clear, Copy) change the list only while the component is unbuilt. DataBuild indexes
 * the list by name into a dictionary and sets the built flag; after that, edits log a warning and
 * return, and GetBuildData serves name lookups. DestroyBuildData drops the index so editing works
 * again. Adding and copying go through copy constructors, so stored entries share no strings,
 * arrays or lists with their source.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// Only bullet_setting_data_list is serialized. The dictionary and the built flag are private
	/// fields without SerializeField, so a loaded instance starts unbuilt with no index.
	/// </summary>
	public class BattleBulletSetting : MonoBehaviour
	{
		/// <summary>
		/// NUM comes after the last real member, so its value (7) equals the number of placements
		/// before it.
		/// </summary>
		public enum PositionType
		{
			GET_NODE_POS = 0,
			ATTACH_NODE,
			WORLD,
			TARGET_NODE_POS,
			TARGET_ATTACH_NODE,
			ATTACH_FIX_ROTATION,
			TARGET_ATTACH_FIX_ROTATION,
			NUM,
		};

		/// <summary>
		/// NUM comes after POINT, so its value (7) equals the number of collision kinds before it.
		/// </summary>
		public enum CollisionType
		{
			NONE = 0,
			SPHERE,
			BOX,
			SINGLE,
			LINE,
			ALL,
			POINT,
			NUM,
		}

		/// <summary>
		/// Values are implicit from NORMAL = 0, so inserting a member anywhere but the end
		/// renumbers later members and changes how stored integers are read.
		/// </summary>
		public enum HitEffectType
		{
			NORMAL = 0,
			GENMAKEN,
			ACTIVE_QH,
			ACTIVE_QV,
			ACTIVE_QO,
			ACTIVE,
			NORMAL_XYZ,
			NORMAL_COPYBULLETROT,
			RAIKOUKEN//クリエイターズクエスト専用。青ゲージ専用。
		}

		/// <summary>
		/// Picks which SeqParamHelper class interprets a bullet's SeqParam; each helper below is
		/// labelled with its member. NO_SEQ has no helper. NUM is 17, the count of members before
		/// it.
		/// </summary>
		public enum SeqType
		{
			STRAIGHT = 0,
			STRAIGHT_TO_TARGET,
			LIFE,
			FALL,
			WATCH_ANIM_STATE,
			WATCH_ACTIVE,
			STRAIGHT_ROTATE_Y,
			STRAIGHT_TO_TARGET_ARC,
			ZB1_STONE_STATE,
			STRAIGHT_ARC,
			RAY_ATTACK,
			STRAIGHT_TO_TARGET_XYZ,
			SNAKE,
			PHOENIX,
			NO_SEQ,
			BARRIER,
			STRAIGHT_TO_TARGET_HIT_MOVE_STOP,
			NUM,
		}

		/// <summary>
		/// A generic parameter block shared by every sequence type. The meaning of the int, float
		/// and bool slots depends on seq_type and is given by the helper classes below.
		/// </summary>
		[Serializable]
		public class SeqParam
		{
			/// <summary>
			/// These constants size the slot arrays and mark where Copy stops padding, so they must
			/// match the array lengths.
			/// </summary>
			public const int INT_PARAM_NUM = 2;
			public const int FLOAT_PARAM_NUM = 2;
			public const int BOOL_PARAM_NUM = 2;

			public float life		= -1;
			public float speed		= 1;

			public bool move_rotation	= false;

			/// ---------------------------------------------------------------------------
			/// 弾消滅のエフェクトを持っている
			/// これがある弾が時間減算でDEATH状態になるとき、削除せずに強制ゲージ消滅エフェクトを再生させる。
			/// エフェクトの再生が終了したら弾削除処理を再開して削除する。
			/// ---------------------------------------------------------------------------
			public bool scratch_effect	= false;

			/// ---------------------------------------------------------------------------
			/// 発射前の待ち時間
			/// シーケンス開始直後同じバレット名にて弾を発射しても、blanck_secだけ発射が遅れる
			/// ---------------------------------------------------------------------------
			public float blank_sec		= 0.0f;

			/// <summary>
			/// The arrays always start at the constant lengths. Shown helpers read int_param[0] and
			/// float_param[0] and [1]; no helper reads bool_param.
			/// </summary>
			public int[] int_param		= new int[INT_PARAM_NUM];
			public float[] float_param	= new float[FLOAT_PARAM_NUM];
			public bool[] bool_param	= new bool[BOOL_PARAM_NUM];

			public SeqParam() {}
			public SeqParam( SeqParam src ) { Copy( src ); }

			/// <summary>
			/// Copies the scalars, then for each array copies the source entries and pads the rest
			/// with defaults. Example: a source float_param of {2.5} gives {2.5, 0}; a null source
			/// array gives all zeros.
			/// </summary>
			public void Copy( SeqParam src )
			{
				life = src.life;
				speed = src.speed;

				move_rotation = src.move_rotation;
				scratch_effect = src.scratch_effect;

				blank_sec	= src.blank_sec;

				// The same i carries from each copy loop into its padding loop, so padding starts
				// at the first index the source did not fill.
				int i;
				if( src.int_param != null )
				{
					for( i=0; i<src.int_param.Length; ++i ) { int_param[i] = src.int_param[i]; }
					for(		; i<INT_PARAM_NUM;    ++i ) { int_param[i] = 0; }
				}
				else
				{
					for( int j=0; j<INT_PARAM_NUM; ++j ) { int_param[j] = 0; }
				}

				if( src.float_param != null )
				{
					for( i=0; i<src.float_param.Length; ++i ) { float_param[i] = src.float_param[i]; }
					for(              ; i<FLOAT_PARAM_NUM;    ++i ) { float_param[i] = 0.0f; }
				}
				else
				{
					for( int j=0; j<FLOAT_PARAM_NUM; ++j ) { float_param[j] = 0.0f; }
				}

				if( src.bool_param != null )
				{
					for( i=0; i<src.bool_param.Length; ++i ) { bool_param[i] = src.bool_param[i]; }
					for(              ; i<BOOL_PARAM_NUM;    ++i ) { bool_param[i] = false; }
				}
				else
				{
					for( int j=0; j<BOOL_PARAM_NUM; ++j ) { bool_param[j] = false; }
				}
			}

			/// <summary>
			/// The copy constructor runs on a new instance whose arrays come fresh from the field
			/// initializers, so the duplicate shares no array with this one.
			/// </summary>
			public SeqParam Duplicate()
			{
				SeqParam param = new SeqParam( this );
				return param;
			}
		}

		/*シーケンスタイプ毎の補助クラス群
		====================================================================== */

		//STRAIGHT
		public class SeqParamHelperStraight
		{
			/// <summary>
			/// Each helper keeps a reference to the SeqParam it wraps, not a copy. Setting a
			/// property writes straight into that SeqParam, including one stored inside a
			/// BulletSettingData.
			/// </summary>
			private SeqParam m_param;
			public SeqParamHelperStraight( SeqParam param ) { m_param = param; }
			public float Life				{ get { return m_param.life; }				set { m_param.life = value; } }
			public float Speed				{ get { return m_param.speed; }				set { m_param.speed = value; } }
			public bool  MoveRotation		{ get { return m_param.move_rotation; }		set { m_param.move_rotation = value; } }
			public bool  ScratchEffect		{ get { return m_param.scratch_effect; }	set { m_param.scratch_effect = value; } }
		}
		//STRAIGHT_TO_TARGET
		public class SeqParamHelperStraightToTarget
		{
			private SeqParam m_param;
			public SeqParamHelperStraightToTarget( SeqParam param ) { m_param = param; }
			public float Life				{ get { return m_param.life; }				set { m_param.life = value; } }
			public float Speed				{ get { return m_param.speed; }				set { m_param.speed = value; } }
			public bool  MoveRotation		{ get { return m_param.move_rotation; }		set { m_param.move_rotation = value; } }
			public bool  ScratchEffect		{ get { return m_param.scratch_effect; }	set { m_param.scratch_effect = value; } }
		}

		//LIFE
		[Serializable]
		public class SeqParamHelperLife
		{
			private SeqParam m_param;
			public SeqParamHelperLife( SeqParam param ) { m_param = param; }
			public float Life				{ get { return m_param.life; }				set { m_param.life = value; } }
			public bool  MoveRotation		{ get { return m_param.move_rotation; }		set { m_param.move_rotation = value; } }
			public bool  ScratchEffect		{ get { return m_param.scratch_effect; }	set { m_param.scratch_effect = value; } }
		}

		//FALL
		public class SeqParamHelperFall
		{
			private SeqParam m_param;
			public SeqParamHelperFall( SeqParam param ) { m_param = param; }
			public float Life				{ get { return m_param.life; }				set { m_param.life = value; } }
			public float Speed				{ get { return m_param.speed; }				set { m_param.speed = value; } }
			/// <summary>
			/// For FALL, Gravity lives in float_param[0]. The arc helpers keep Gravity in
			/// float_param[1] and Ratio_Y in [0], so a slot must be read through the helper that
			/// matches seq_type.
			/// </summary>
			public float Gravity			{ get { return m_param.float_param[0]; }	set { m_param.float_param[0] = value; } }
			public bool  MoveRotation		{ get { return m_param.move_rotation; }		set { m_param.move_rotation = value; } }
		}

		//WATCH_ANIM_STATE
		public class SeqParamHelperWatchAnimState
		{
			private SeqParam m_param;
			public SeqParamHelperWatchAnimState( SeqParam param ) { m_param = param; }
			/// <summary>
			/// int_param[0] is also used as AnimetorStateType by the ZB1_STONE_STATE and PHOENIX
			/// helpers.
			/// </summary>
			public int AnimetorStateType	{ get { return m_param.int_param[0]; }		set { m_param.int_param[0] = value; } }
			public bool  MoveRotation		{ get { return m_param.move_rotation; }		set { m_param.move_rotation = value; } }
			public bool  ScratchEffect		{ get { return m_param.scratch_effect; }	set { m_param.scratch_effect = value; } }
		}

		//WATCH_ACTIVE
		public class SeqParamHelperWatchActive
		{
			private SeqParam m_param;
			public SeqParamHelperWatchActive( SeqParam param ) { m_param = param; }
			public float Life				{ get { return m_param.life; }				set { m_param.life = value; } }
			public float Speed				{ get { return m_param.speed; }				set { m_param.speed = value; } }
			public bool  MoveRotation		{ get { return m_param.move_rotation; }		set { m_param.move_rotation = value; } }
			public bool  ScratchEffect		{ get { return m_param.scratch_effect; }	set { m_param.scratch_effect = value; } }
		}

		//STRAIGHT_ROTATE_Y
		public class SeqParamHelperStraightRotateY
		{
			private SeqParam m_param;
			public SeqParamHelperStraightRotateY( SeqParam param ) { m_param = param; }
			public float Life				{ get { return m_param.life; }				set { m_param.life = value; } }
			public float Speed				{ get { return m_param.speed; }				set { m_param.speed = value; } }
			/// <summary>
			/// AddRotation shares float_param[0] with Gravity in the FALL helper and Angle in the
			/// XYZ helper.
			/// </summary>
			public float AddRotation		{ get { return m_param.float_param[0]; }	set { m_param.float_param[0] = value; } }
			public bool  MoveRotation		{ get { return m_param.move_rotation; }		set { m_param.move_rotation = value; } }
			public bool  ScratchEffect		{ get { return m_param.scratch_effect; }	set { m_param.scratch_effect = value; } }
		}

		//STRAIGHT_TO_TARGET_ARC
		public class SeqParamHelperStraightToTargetArc
		{
			private SeqParam m_param;
			public SeqParamHelperStraightToTargetArc( SeqParam param ) { m_param = param; }
			public float Life				{ get { return m_param.life; }				set { m_param.life = value; } }
			public float Speed				{ get { return m_param.speed; }				set { m_param.speed = value; } }
			/// <summary>
			/// Ratio_Y is float_param[0] and Gravity is float_param[1], the same layout as
			/// SeqParamHelperStraightArc.
			/// </summary>
			public float Ratio_Y			{ get { return m_param.float_param[0]; }	set { m_param.float_param[0] = value; } }
			public float Gravity			{ get { return m_param.float_param[1]; }	set { m_param.float_param[1] = value; } }
			public bool  MoveRotation		{ get { return m_param.move_rotation; }		set { m_param.move_rotation = value; } }
		}

		//ZB1_STONE_STATE
		public class SeqParamHelperZb1StoneState
		{
			private SeqParam m_param;
			public SeqParamHelperZb1StoneState( SeqParam param ) { m_param = param; }
			/// <summary>
			/// Exposes only int_param[0]; life, speed and the flags are left to other code.
			/// </summary>
			public int AnimetorStateType	{ get { return m_param.int_param[0]; }		set { m_param.int_param[0] = value; } }
		}

		//STRAIGHT_ARC
		public class SeqParamHelperStraightArc
		{
			private SeqParam m_param;
			public SeqParamHelperStraightArc( SeqParam param ) { m_param = param; }
			public float Life				{ get { return m_param.life; }				set { m_param.life = value; } }
			public float Speed				{ get { return m_param.speed; }				set { m_param.speed = value; } }
			public float Ratio_Y			{ get { return m_param.float_param[0]; }	set { m_param.float_param[0] = value; } }
			public float Gravity			{ get { return m_param.float_param[1]; }	set { m_param.float_param[1] = value; } }
			public bool  MoveRotation		{ get { return m_param.move_rotation; }		set { m_param.move_rotation = value; } }
		}

		//RAY_ATTACK
		public class SeqParamHelperRayAttack
		{
			private SeqParam m_param;
			public SeqParamHelperRayAttack( SeqParam param ) { m_param = param; }
			public float Life				{ get { return m_param.life; }				set { m_param.life = value; } }
			public bool  MoveRotation		{ get { return m_param.move_rotation; }		set { m_param.move_rotation = value; } }
		}

		//STRAIGHT_TO_TARGET_XYZ
		public class SeqParamHelperStraightToTargetXYZ
		{
			private SeqParam m_param;
			public SeqParamHelperStraightToTargetXYZ( SeqParam param ) { m_param = param; }
			public float Life				{ get { return m_param.life; }					set { m_param.life = value; } }
			public float Speed				{ get { return m_param.speed; }					set { m_param.speed = value; } }
			/// <summary>
			/// The sign of Angle also picks which bone supplies the Y offset, as described below.
			/// </summary>
			public float Angle				{ get { return m_param.float_param[0]; }		set { m_param.float_param[0] = value; } }
			//=========================================
			// Angle == 0.0f												の場合, RootNodeからのみのオフセットとし、
			// Angle >  0.0f : atk_param.UserData.HitEffectBone				からのオフセットを加える。
			// Angle <  0.0f : atk_param.DmgData.TargetUserData.HitEffectBone	からのオフセットを加える。
			//-----------------------------------------
			public float TargetOffsetY		{ get { return m_param.float_param[1]; }		set { m_param.float_param[1] = value; } }
			//=========================================
			public bool  MoveRotation		{ get { return m_param.move_rotation; }			set { m_param.move_rotation = value; } }
		}

		//SNAKE
		[Serializable]
		public class SeqParamHelperSnake
		{
			private SeqParam m_param;
			public SeqParamHelperSnake( SeqParam param ) { m_param = param; }
			public float Life			{ get { return m_param.life; }				set { m_param.life = value; } }
			public bool  MoveRotation	{ get { return m_param.move_rotation; }		set { m_param.move_rotation = value; } }
			public bool  ScratchEffect	{ get { return m_param.scratch_effect; }	set { m_param.scratch_effect = value; } }
		}

		//PHOENIX
		public class SeqParamHelperPhoenix
		{
			private SeqParam m_param;
			public SeqParamHelperPhoenix( SeqParam param ) { m_param = param; }
			public int AnimetorStateType	{ get { return m_param.int_param[0]; }		set { m_param.int_param[0] = value; } }
			public bool  MoveRotation		{ get { return m_param.move_rotation; }		set { m_param.move_rotation = value; } }
			public bool  ScratchEffect		{ get { return m_param.scratch_effect; }	set { m_param.scratch_effect = value; } }
		}

		//BARRIER
		public class SeqParamHelperBarrier
		{
			private SeqParam m_param;
			public SeqParamHelperBarrier( SeqParam param ) { m_param = param; }
			/// <summary>
			/// BARRIER exposes only Life; speed and the slot arrays are not named here.
			/// </summary>
			public float Life				{ get { return m_param.life; }				set { m_param.life = value; } }
		}


		//STRAIGHT_TO_TARGET_HIT_MOVE_STOP
		public class SeqParamHelperStraightToTargetHitMoveStop
		{
			private SeqParam m_param;
			public SeqParamHelperStraightToTargetHitMoveStop( SeqParam param ) { m_param = param; }
			public float Life				{ get { return m_param.life; }					set { m_param.life = value; } }
			public float Speed				{ get { return m_param.speed; }					set { m_param.speed = value; } }
			public bool  MoveRotation		{ get { return m_param.move_rotation; }			set { m_param.move_rotation = value; } }
			public bool  ScratchEffect		{ get { return m_param.scratch_effect; }		set { m_param.scratch_effect = value; } }
		}


		/// <summary>
		/// One named bullet definition. Names must be distinct and non-null before DataBuild,
		/// because Dictionary.Add throws on a duplicate or null key. Every new entry defaults to
		/// "BULLET", so two unrenamed entries collide.
		/// </summary>
		[Serializable]
		public class BulletSettingData
		{
			public string name = "BULLET";
			public string identifier = string.Empty;

			public string effect_name = string.Empty;
			public PositionType position_type = PositionType.GET_NODE_POS;
			public string attach_node = string.Empty;
			public bool ground_type = false;

			public Vector3 trans = Vector3.zero;
			public Vector3 rotate = Vector3.zero;
			public Vector3 scale = Vector3.one;

			//当たり判定
			public CollisionType collision_type = CollisionType.SPHERE;
			public Vector3 collision_size = Vector3.one;
			public string collision_attach_node = string.Empty;

			//マルチヒット
			public int multi_hit_num = 1;				//当たり判定発生回数
			public int multi_hit_by_target_num = 1;		//当たったターゲットに発生できる回数
			public float multi_hit_int = 0.16f;			//判定発生間隔

			//攻撃の属性を上書き
			public int overwrite_atk_effect_num = 0;	//0~overwrite_atk_effect_list.Count
			/// <summary>
			/// Starts with four NO_OVERWRITE entries. Copy always rebuilds the array at length 4,
			/// whatever the source length.
			/// </summary>
			public BattleSkillParam.AttackEffect[] overwrite_atk_effect_list = new BattleSkillParam.AttackEffect[]{ BattleSkillParam.AttackEffect.NO_OVERWRITE,BattleSkillParam.AttackEffect.NO_OVERWRITE,BattleSkillParam.AttackEffect.NO_OVERWRITE,BattleSkillParam.AttackEffect.NO_OVERWRITE }; //ヒット時にこの上限分属性を上書きする

			//ヒット時復帰
			public int recovery_rest_hit_target_num = 0;//ヒット時に残りのヒット判定の"終了"条件(multi_hit_by_target_num)を1減らす。

			//エフェクトの種類。一番軽いバレット物は"NORMAL"を。ＰＳ系はパフォーマンスのため最小限にする事。
			public HitEffectType hit_effect_type = HitEffectType.NORMAL;
			//ヒットの際に消さない
			public bool		hit_no_delete	= false;
			//親がダメージを受けた時に消す
			public bool		parent_damage_delete = false;
			public bool		parent_death_delete	= false;
			//HPが◯％以下になったらParentHP消滅（消滅タイプは行わない。消滅処理自体はparent_damage_deleteで行っている。）
			public float	parent_damage_delete_hp_per = -1f;
			//ヒット対象がダメージを受けた時に消す
			public bool		target_damage_delete = false;
			public bool		target_death_delete	= false;
			//HPが◯％以下になったらターゲットHP消滅（消滅タイプは行わない。消滅処理自体はtarget_damage_deleteで行っている。）
			public float	target_damage_delete_hp_per = -1f;

			//シーケンスタイプ
			public SeqType seq_type = SeqType.STRAIGHT;
			/// <summary>
			/// Has no initializer, so it may be null. Copy keeps null as null and duplicates
			/// anything else.
			/// </summary>
			public SeqParam seq_param;

			public List<BulletLink> bullet_link_list = new List<BulletLink>();
			public List<SeEvent> se_event_list = new List<SeEvent>();

			public BulletSettingData() {}
			public BulletSettingData( BulletSettingData src ) { Copy( src ); }

			/// <summary>
			/// Describes a follow-on bullet by name, the target mode it uses (link_type) and the
			/// event that fires it (link_factor), plus timing values.
			/// </summary>
			[Serializable]
			public class BulletLink
			{
				public string		name = string.Empty;

				public enum LinkType
				{
					NORMAL = 0,				//単発ヒットモード
					ALL_TARGET,				//連発ヒットモード
					TARGET_INHERITANCE,		//連発ヒット(TARGET情報を引き継ぐモード:戦部の突進跳ね返り用)

					ALL_LIVE_TARGET,
					SINGLE_TARGET,
					SINGLE_LIVE_TARGET,

					ALL_TARGET_TO_PLAYER,			//プレイヤーサイドの攻撃命令にて、出撃しているキャラ達を対象にリンク数用意してヒットモードを実施する。
					ALL_TARGET_TO_ENEMY,			//敵サイドの攻撃命令にて、出撃しているキャラ達を対象にリンク数用意してヒットモードを実施する。
					ALL_LIVE_TARGET_TO_PLAYER,			//プレイヤーサイドの攻撃命令にて、出撃しているキャラ達を対象にリンク数用意して生存キャラにヒットモードを実施する。
					ALL_LIVE_TARGET_TO_ENEMY,			//敵サイドの攻撃命令にて、出撃しているキャラ達を対象にリンク数用意して生存キャラにヒットモードを実施する。
					SINGLE_TARGET_TO_PLAYER,		//プレイヤーサイドの攻撃命令にて、出撃しているキャラ達を対象に単発でヒットモードを実施する。	対象誰一人として生存判定は行わない。
					SINGLE_TARGET_TO_ENEMY,			//敵サイドの攻撃命令にて、出撃しているキャラ達を対象に単発でヒットモードを実施する。	対象誰一人として生存判定は行わない。
					SINGLE_LIVE_TARGET_TO_PLAYER,	//プレイヤーサイドの攻撃命令にて、出撃しているキャラ達を対象に単発で生存キャラにヒットモードを実施する。
					SINGLE_LIVE_TARGET_TO_ENEMY,	//敵サイドの攻撃命令にて、出撃しているキャラ達を対象に単発で生存キャラにヒットモードを実施する。

					HIT_TARGET,				//単発ヒット時のターゲットが対象

					NUM
				};
				public LinkType		link_type = LinkType.NORMAL;

				/// <summary>
				/// Numbering is not the same as SeEvent.EventFactor: START_ACTIVE_CHARGE_SCALE sits
				/// at 10 here, so the HP-percent factors are 11 and 12 here but 10 and 11 there. A
				/// cast between the two enums therefore maps them wrongly.
				/// </summary>
				public enum LinkFactor
				{
					NONE = -1,
					ALL_DELETE = 0,				//ALL_DELETE
					NORAML_DELETE,				//ALL_DELETEを除く
					HIT_DELETE,					//2
					PARENT_DAMAGE_DELETE,
					PARENT_DEATH_DELETE,
					TARGET_DAMAGE_DELETE,
					TARGET_DEATH_DELETE,		//6
					START,						//7
					HIT,
					LANDING,
					START_ACTIVE_CHARGE_SCALE,
					PARENT_HP_PER_DELETE,		//11 //単発ヒットに対し有効。連発ヒットに及ぼす場合はその弾独自で判定を拾う必要あり。
					TARGET_HP_PER_DELETE,		//12	//単発ヒットに対し有効。連発ヒットに及ぼす場合はその弾独自で判定を拾う必要あり。
					NUM
				};

				/// <summary>
				/// These bounds cover ALL_DELETE through TARGET_DEATH_DELETE, values 0 to 6.
				/// </summary>
				private const LinkFactor LINK_FACTOR_1_DELETE_START = LinkFactor.ALL_DELETE;
				private const LinkFactor LINK_FACTOR_1_DELETE_END = LinkFactor.TARGET_DEATH_DELETE;

				public LinkFactor	link_factor = LinkFactor.NONE;
				public float		first_wait = 0.00f;				//手持ち剣モード用。開始〜発射までの間隔。
				public float		multi_int = 0.00f;				//手持ち剣モード用,連弾モード。発射間隔。

				public bool position_inheritance = false;	//親の位置情報を引き継ぐかどうか

				/// <summary>
				/// Returns true for 0 to 6 and for the two HP-percent factors (11, 12). It returns
				/// false for NONE (-1), START through START_ACTIVE_CHARGE_SCALE (7 to 10) and NUM.
				/// Example: HIT_DELETE (2) gives true; HIT (8) gives false.
				/// </summary>
				public static bool IsLinkFactorDelete( LinkFactor factor )
				{
					if( LINK_FACTOR_1_DELETE_START<=factor && factor<=LINK_FACTOR_1_DELETE_END ) { return true; }
					if( factor == LinkFactor.PARENT_HP_PER_DELETE ) { return true; }
					if( factor == LinkFactor.TARGET_HP_PER_DELETE ) { return true; }
					return false;
				}

				//TYPEにより使う
				public float		link_factor_sub_param = 0.00f;
				public float		link_factor_sub_param2 = 0.00f;


				public BulletLink() {}
				/// <summary>
				/// string.Copy throws ArgumentNullException on null, so src.name must not be null.
				/// </summary>
				public BulletLink( BulletLink src )
				{
					name		= string.Copy( src.name );
					link_type	= src.link_type;
					link_factor	= src.link_factor;
					first_wait	= src.first_wait;
					multi_int	= src.multi_int;
					position_inheritance = src.position_inheritance;
					link_factor_sub_param = src.link_factor_sub_param;
					link_factor_sub_param2 = src.link_factor_sub_param2;
				}
			}

			/// <summary>
			/// Names a sound bank and cue, the factor tied to it, and a delay.
			/// </summary>
			[Serializable]
			public class SeEvent
			{
				public string		bank_name = string.Empty;
				public string		cue_name = string.Empty;

				public enum EventFactor
				{
					NONE = -1,
					ALL_DELETE = 0,
					NORAML_DELETE,
					HIT_DELETE,					//2
					PARENT_DAMAGE_DELETE,
					PARENT_DEATH_DELETE,
					TARGET_DAMAGE_DELETE,
					TARGET_DEATH_DELETE,
					START,
					HIT,
					LANDING,
					PARENT_HP_PER_DELETE,		//10
					TARGET_HP_PER_DELETE,		//11
					NUM
				};

				/// <summary>
				/// These bounds cover ALL_DELETE through TARGET_DEATH_DELETE, values 0 to 6.
				/// </summary>
				private const EventFactor EVENT_FACTOR_1_DELETE_START = EventFactor.ALL_DELETE;
				private const EventFactor EVENT_FACTOR_1_DELETE_END = EventFactor.TARGET_DEATH_DELETE;

				public EventFactor	event_factor = EventFactor.NONE;
				public float		delay_time = 0.00f;			//再生タイミング,遅延再生時間

				public SeEvent() {}
				public SeEvent( SeEvent src )
				{
					bank_name	= string.Copy( src.bank_name );
					cue_name	= string.Copy( src.cue_name );
					event_factor= src.event_factor;
					delay_time	= src.delay_time;
				}

				/// <summary>
				/// Returns true for 0 to 6 and for PARENT_HP_PER_DELETE (10) and
				/// TARGET_HP_PER_DELETE (11). It returns false for NONE, START, HIT, LANDING and
				/// NUM. Example: LANDING (9) gives false.
				/// </summary>
				public static bool IsEventFactorDelete( EventFactor factor )
				{
					if( EVENT_FACTOR_1_DELETE_START<=factor && factor<=EVENT_FACTOR_1_DELETE_END ) { return true; }
					if( factor == EventFactor.PARENT_HP_PER_DELETE ) { return true; }
					if( factor == EventFactor.TARGET_HP_PER_DELETE ) { return true; }
					return false;
				}
			}

			/// <summary>
			/// A field-by-field deep copy. Strings go through string.Copy, so every copied string
			/// field in src must be non-null or ArgumentNullException is thrown. Vectors are value
			/// types, seq_param is duplicated, and the link and sound lists are refilled with new
			/// copies of each element.
			/// </summary>
			public void Copy( BulletSettingData src )
			{
				name				= string.Copy( src.name );
				identifier			= string.Copy( src.identifier );
				effect_name			= string.Copy( src.effect_name );

				position_type		= src.position_type;
				attach_node			= string.Copy( src.attach_node );
				ground_type			= src.ground_type;

				// Set writes the components into this instance's own vectors, leaving them
				// independent of src.
				trans.Set( src.trans.x, src.trans.y, src.trans.z );
				rotate.Set( src.rotate.x, src.rotate.y, src.rotate.z );
				scale.Set( src.scale.x, src.scale.y, src.scale.z );


				collision_type		= src.collision_type;
				collision_size		= src.collision_size;
				collision_attach_node = string.Copy( src.collision_attach_node );

				multi_hit_num			= src.multi_hit_num;
				multi_hit_by_target_num	= src.multi_hit_by_target_num;
				multi_hit_int			= src.multi_hit_int;

				overwrite_atk_effect_num = src.overwrite_atk_effect_num;
				// The same j carries from the copy loop to the padding loop. Example: a source
				// list of two effects gives [e0, e1, NO_OVERWRITE, NO_OVERWRITE]; a source of six
				// keeps only the first four.
				int j=0;
				overwrite_atk_effect_list = new BattleSkillParam.AttackEffect[4];
				for( ; j<src.overwrite_atk_effect_list.Length && j<4; ++j ) { overwrite_atk_effect_list[j] = src.overwrite_atk_effect_list[j]; }
				for( ; j<4;  ++j ) { overwrite_atk_effect_list[j] = BattleSkillParam.AttackEffect.NO_OVERWRITE; }

				recovery_rest_hit_target_num = src.recovery_rest_hit_target_num;//ヒット時に残りのヒット判定の"終了"条件(multi_hit_by_target_num)を1減らす。

				hit_effect_type			= src.hit_effect_type;
				hit_no_delete			= src.hit_no_delete;

				parent_damage_delete	= src.parent_damage_delete;
				parent_death_delete		= src.parent_death_delete;
				parent_damage_delete_hp_per	= src.parent_damage_delete_hp_per;

				target_damage_delete	= src.target_damage_delete;
				target_death_delete		= src.target_death_delete;
				target_damage_delete_hp_per	= src.target_damage_delete_hp_per;

				seq_type				= src.seq_type;
				if( src.seq_param != null ) { seq_param = src.seq_param.Duplicate(); }
				else { seq_param = null; }

				// The list is recreated if null, so Copy works even when it was nulled; it is then
				// cleared so no old links survive.
				if( bullet_link_list == null ) { bullet_link_list = new List<BulletLink>(); }
				bullet_link_list.Clear();
				if( src.bullet_link_list != null )
				{
					for( int i=0; i<src.bullet_link_list.Count; ++i )
					{
						BulletLink link = new BulletLink( src.bullet_link_list[i] );
						bullet_link_list.Add( link );
					}
				}

				// Same handling as the link list: ensure the list exists, clear it, then append
				// one copied SeEvent per source entry.
				if( se_event_list == null ) { se_event_list = new List<SeEvent>(); }
				se_event_list.Clear();
				if( src.se_event_list != null )
				{
					for( int i=0; i<src.se_event_list.Count; ++i )
					{
						SeEvent evt = new SeEvent( src.se_event_list[i] );
						se_event_list.Add( evt );
					}
				}
			}
		}

		/// <summary>
		/// The persistent store. It is hidden from the default inspector and serialized, so custom
		/// editor code is the way to view it.
		/// </summary>
		[SerializeField]
		[HideInInspector]
		public List<BulletSettingData> bullet_setting_data_list = new List<BulletSettingData>();

		/// <summary>
		/// True between DataBuild and DestroyBuildData. While set, the editing methods refuse to
		/// change the list, keeping it in step with the dictionary.
		/// </summary>
		private bool m_build = false;
		/// <summary>
		/// Name-to-entry index built by DataBuild. It holds the same objects as the list, not
		/// copies, and is null while unbuilt.
		/// </summary>
		private Dictionary<string, BulletSettingData> m_bullet_setting_data_dic;

		/// <summary>
		/// Builds a default entry with the given name. AddData then stores a copy of it, so the
		/// temporary object is not kept.
		/// </summary>
		public void AddDataEmpty( string name )
		{
			if( IsBuilded() ) { Debug.Log( "BattleBulletSetting.AddDataEmpty()::Warning! Data builded." ); return; }

			BulletSettingData data = new BulletSettingData();
			data.name = name;
			AddData( data );
		}

		/// <summary>
		/// Stores a copy, so later changes to the caller's object do not reach the list. Names are
		/// not checked here; duplicates only fail later in DataBuild.
		/// </summary>
		public void AddData( BulletSettingData data )
		{
			if( IsBuilded() ) { Debug.Log( "BattleBulletSetting.AddData()::Warning! Data builded." ); return; }

			BulletSettingData dup_data = new BulletSettingData( data );
			bullet_setting_data_list.Add( dup_data );
		}
		/// <summary>
		/// Returns false when built or when index is outside 0 to Count-1; otherwise removes that
		/// entry and later entries shift down by one.
		/// </summary>
		public bool DeleteData( int index )
		{
			if( IsBuilded() ) { Debug.Log( "BattleBulletSetting.DeleteData(int)::Warning! Data builded." ); return false; }

			if( 0 <= index && index < bullet_setting_data_list.Count )
			{
				bullet_setting_data_list.RemoveAt( index );
				return true;
			}
			return false;
		}
		/// <summary>
		/// Removes only the first entry whose name matches, using string.Compare, which is
		/// culture-sensitive and case-sensitive. It returns false when built or when no name
		/// matches.
		/// </summary>
		public bool DeleteData( string name )
		{
			if( IsBuilded() ) { Debug.Log( "BattleBulletSetting.DeleteData(string)::Warning! Data builded." ); return false; }

			for( int i=0; i<bullet_setting_data_list.Count; ++i )
			{
				if( string.Compare( name, bullet_setting_data_list[i].name )==0 )
				{
					return DeleteData( i );
				}
			}
			return false;
		}
		/// <summary>
		/// Empties the list only while unbuilt; after DataBuild it logs and does nothing.
		/// </summary>
		public void Clear()
		{
			if( IsBuilded() ) { Debug.Log( "BattleBulletSetting.Clear()::Warning! Data builded." ); return; }

			bullet_setting_data_list.Clear();
		}

		/// <summary>
		/// Returns the stored object itself, built or not, so changes to it also show through
		/// GetBuildData after a build. Out-of-range indexes return null.
		/// </summary>
		public BulletSettingData GetData( int index )
		{
			if( 0 <= index && index < bullet_setting_data_list.Count ) { return bullet_setting_data_list[index]; }
			return null;
		}

		/// <summary>
		/// When built it logs a warning but still searches the list linearly and returns the first
		/// name match, or null.
		/// </summary>
		public BulletSettingData GetData( string name )
		{
			if( IsBuilded() ) { Debug.Log( "BattleBulletSetting.GetData(string)::Warning! Data builded." ); }

			for( int i=0; i<bullet_setting_data_list.Count; ++i )
			{
				if( string.Compare( name, bullet_setting_data_list[i].name )==0 )
				{
					return bullet_setting_data_list[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Returns a new array of copied names in list order; changing it leaves the stored data
		/// untouched.
		/// </summary>
		public string[] GetNameList()
		{
			if( IsBuilded() ) { Debug.Log( "BattleBulletSetting.GetNameList()::Warning! Data builded." ); }

			string[] name_list = new string[bullet_setting_data_list.Count];
			for( int i=0; i<bullet_setting_data_list.Count; ++i )
			{
				name_list[i] = string.Copy( bullet_setting_data_list[i].name );
			}

			return name_list;
		}

		/// <summary>
		/// Clears this list and refills it through AddData, so each entry is deep-copied from src.
		/// It refuses while this instance is built; src being built does not matter.
		/// </summary>
		public void Copy( BattleBulletSetting src )
		{
			if( IsBuilded() ) { Debug.Log( "BattleBulletSetting.Copy()::Warning! Data builded." ); return; }

			bullet_setting_data_list.Clear();
			foreach( BattleBulletSetting.BulletSettingData data in src.bullet_setting_data_list )
			{
				AddData( data );
			}
		}

		public int Count { get { return bullet_setting_data_list.Count; } }



		public bool IsBuilded()
		{
			return m_build;
		}

		/// <summary>
		/// Does nothing if already built. Each list entry is added under its name, so a duplicate
		/// or null name throws before m_build is set, leaving the component unbuilt with a partial
		/// dictionary.
		/// </summary>
		public void DataBuild()
		{
			if( IsBuilded() ) { return; }

			m_bullet_setting_data_dic = new Dictionary<string, BulletSettingData>();
			for( int i=0; i<Count; ++i )
			{
				m_bullet_setting_data_dic.Add( bullet_setting_data_list[i].name, bullet_setting_data_list[i] );
			}

			m_build = true;
		}

		/// <summary>
		/// Clears and drops the index and resets the flag, allowing the editing methods again; it
		/// does nothing when unbuilt.
		/// </summary>
		public void DestroyBuildData()
		{
			if( IsBuilded() )
			{
				m_bullet_setting_data_dic.Clear();
				m_bullet_setting_data_dic = null;
				m_build = false;
			}
		}

		/// <summary>
		/// Returns null before DataBuild or when the name is absent. Example: after building with
		/// "A" and "B", "A" returns the list's own entry and "C" returns null. A null name throws
		/// from ContainsKey.
		/// </summary>
		public BulletSettingData GetBuildData( string name )
		{
			if( IsBuilded() == false )
			{
				return null;
			}

			if( m_bullet_setting_data_dic.ContainsKey( name )==false )
			{
				return null;
			}

			return m_bullet_setting_data_dic[ name ];
		}

	}
}
