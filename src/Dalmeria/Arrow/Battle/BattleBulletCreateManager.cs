/*
 * Creates bullets for one character, either from named settings or from values passed by the
 * caller, and fills each bullet's parameters from that character's current state. Create attaches
 * the component to a GameObject, stores the settings, effect identifier, bank name and character,
 * and marks it initialized; the create methods depend on these fields. CreateBullet looks a
 * setting up by name and uses the character's current hit target and attack parameters.
 * CreateSimpleBullet builds a one-off setting and passes it through CreateSystemBullet. Every path
 * goes through createBulletParam and then BattleBullet.CreateBullet with the owning character.
 */
namespace Dalmeria.Arrow.Battle
{
	using Arrow.Utility.Debug;
	using Arrow.Utility.Effect;
	using UnityEngine;

	/// <summary>
	/// 弾の生成を管理
	/// </summary>
	public class BattleBulletCreateManager : BattleObject
	{
		private float m_time_delta							= 0.0f;

		private BattleCharacter m_character					= null;
		private BattleBulletSetting m_bullet_setting		= null;

		private string m_identifier							= string.Empty;							// 弾に使う効果識別名
		private string m_bank_name							= string.Empty;							// 弾に使う効果バンク名
		private bool m_initialized							= false;
		private bool m_check_damage							= false;
		private bool m_check_death							= false;

		/// <summary>
		/// アイデンティファイアー
		/// </summary>
		public string Identifier
		{
			get { return m_identifier; }
		}

		/// <summary>
		/// パーティクル間に使うパンク名
		/// </summary>
		public string BankName
		{
			get { return m_bank_name; }
		}

		/// <summary>
		/// セットアップ
		/// </summary>
		public static BattleBulletCreateManager Create( GameObject parent, BattleBulletSetting bullet_setting, string identifier, string bank_name, BattleCharacter character )
		{
			BattleBulletCreateManager ret	= parent.AddComponent<BattleBulletCreateManager>();

			ret.m_identifier				= identifier;
			ret.m_bank_name					= bank_name;

			ret.m_character					= character;

			ret.m_bullet_setting				= bullet_setting;

			ret.m_initialized				= true;

			// This runs on every Create, so each new manager repeats the bullet sequence
			// initialization.
			BattleBullet.BattleBulletSeqInitialize();

			return ret;
		}

		/// <summary>
		/// セットアップチェック
		/// </summary>
		public bool IsInitialized()
		{
			return m_initialized;
		}

		/// <summary>
		/// 通常弾生成
		/// </summary>
		public void CreateBullet( string bullet_name )
		{
			BattleBulletSetting.BulletSettingData setting_data = m_bullet_setting.GetBuildData( bullet_name );
			if( setting_data == null ) {
				DebugLog.System( "BattleBulletCreateManager::CreateBullet() no bullet name", DebugLog.Level.WARNING );
				return;
			}

			BattleHitTargetParam hit_target_param = m_character.GetCurrentHitTargetParam();
			// Point bullets are created even without targets. Any other collision type is skipped
			// when there is no hit target parameter or its remaining target count is zero or less.
			if( setting_data.collision_type != BattleBulletSetting.CollisionType.POINT ) {
				if( hit_target_param == null || hit_target_param.RestTargetNum <= 0 ) {
					return;
				}
			}

			// The attack parameter is built new from the character's current one, so
			// createBulletParam writes its fields onto this new object.
			BattleBullet.BulletParam bullet_param = createBulletParam( setting_data, hit_target_param, new BattleAtkParam( m_character.GetCurrentAttackParam() ) );
			BattleBullet.CreateBullet( m_character, bullet_param, 0.0f );
		}

		/// <summary>
		/// シンプルな弾を生成
		/// </summary>
		public void CreateSimpleBullet( BattleCharacter target, BattleBulletSetting.PositionType position_type, string attach_node, BattleBulletSetting.CollisionType collision_type, Vector3 collision_size, int multi_hit_num, int multi_hit_by_target_num, float multi_hit_int, BattleBulletSetting.HitEffectType hit_effect_type, 
									float atk_power, BattleSkillParam.AttackAttr atk_attr, BattleSkillParam.AttackEffect[] atk_effect )
		{
			// BulletSettingのデータを作成
			BattleBulletSetting.BulletSettingData setting_data = new BattleBulletSetting.BulletSettingData();

			// Every simple bullet gets this fixed name. Its sequence type is LIFE with a default
			// SeqParam, and it has no collision attach node.
			setting_data.name						= "SystemSimpleBullet";
			setting_data.position_type				= position_type;
			setting_data.attach_node				= attach_node;
			setting_data.collision_type				= collision_type;
			setting_data.collision_size				= collision_size;
			setting_data.collision_attach_node		= string.Empty;
			setting_data.multi_hit_num				= multi_hit_num;
			setting_data.multi_hit_by_target_num	= multi_hit_by_target_num;
			setting_data.multi_hit_int				= multi_hit_int;
			setting_data.hit_effect_type			= hit_effect_type;
			setting_data.seq_type					= BattleBulletSetting.SeqType.LIFE;
			setting_data.seq_param					= new BattleBulletSetting.SeqParam();

			// 当たる対象を取得
			BattleHitTargetParam hit_target_param	= new BattleHitTargetParam( target );

			// attack_paramを作る
			BattleAtkParam atk_param				= new BattleAtkParam();
			atk_param.atk_power						= atk_power;
			atk_param.atk_scale						= 1.0f;
			atk_param.atk_attr						= atk_attr;
			atk_param.atk_effect					= atk_effect;
	
			CreateSystemBullet( target, setting_data, hit_target_param, atk_param );
		}

		/// <summary>
		/// 指定の設定で弾を生成
		/// </summary>
		public void CreateSystemBullet( BattleCharacter target, BattleBulletSetting.BulletSettingData setting_data, BattleHitTargetParam hit_target_param, BattleAtkParam atk_param )
		{
			// Unlike CreateBullet, this path makes no remaining-target check, whatever the
			// collision type.
			BattleBullet.BulletParam bullet_param = createBulletParam( setting_data, hit_target_param, atk_param );
			BattleBullet.CreateBullet( m_character, bullet_param, 0.0f );
		}

		/// <summary>
		/// BulletSettingを取得
		/// </summary>
		public BattleBulletSetting GetBulletSetting()
		{
			return m_bullet_setting;
		}

		/// <summary>
		/// 毎フレーム処理
		/// </summary>
		protected override void onUpdate()
		{
		}

		/// <summary>
		/// 毎フレーム最終処理
		/// </summary>
		protected override void onLateUpdate()
		{
		}

		private BattleBullet.BulletParam createBulletParam( BattleBulletSetting.BulletSettingData setting_data, BattleHitTargetParam hit_target_param, BattleAtkParam atk_param )
		{
			BattleBullet.BulletParam bullet_param	= new BattleBullet.BulletParam();

			bullet_param.manager					= this;
			bullet_param.setting_data				= setting_data;
			bullet_param.hit_target_param			= hit_target_param;
			bullet_param.identifier					= m_identifier;
			bullet_param.bank_name					= m_bank_name;
			if( m_character && m_character.IsEnemy() == true ) {
				// The effect management slot is the enemy or user base plus the player number. For
				// example, enemy player 1 maps to GAME_ENEMY0 + 1.
				bullet_param.management_type		= EffectPlayer.ManagementType.GAME_ENEMY0 + m_character.PlayerNo;
			}
			else {
				bullet_param.management_type		= EffectPlayer.ManagementType.GAME_USER0 + m_character.PlayerNo;
			}
			bullet_param.atk_param					= atk_param;
			// These fields are written onto the given atk_param. They record whether the character
			// is dead and its counter chance at the moment the bullet is created.
			bullet_param.atk_param.parent_death		= m_character.IsDeath();
			bullet_param.atk_param.counter_chance	= m_character.CounterChanceActiveSkill;
			// Only active-skill attacks carry the character's charge scale. Every other skill
			// number gets 1.
			if(bullet_param.atk_param.skill_no==BattleSkillParam.SkillNo.ACTIVE)
			{
				bullet_param.atk_param.active_charge_scale = m_character.ActiveSkillChargeScale;
			}else{
				bullet_param.atk_param.active_charge_scale = 1;
			}

			return bullet_param;
		}

	}
}
