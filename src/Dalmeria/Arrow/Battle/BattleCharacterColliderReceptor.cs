using UnityEngine;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// A character's defence collider: where a bullet's hit becomes damage (hit check, defence, critical,
	/// barriers, then HP, SP and death on the character; the one hit gains SPAddDamageScale SP for all of
	/// its max HP lost).
	/// </summary>
	public class BattleCharacterColliderReceptor : BattleColliderReceptor
	{
		// ガードタイプ（アニメーション毎）
		public enum GuardType
		{
			NONE,
			PHYSICS_INVINCIBLE,	// 物理無敵
			PK_INVINCIBLE,		// 厄無敵
		}

		private BattleCharacter		m_parent_character	= null;
		private GuardType			m_guard				= GuardType.NONE;

		public GuardType Guard
		{
			get { return m_guard; }
			set { m_guard = value; }
		}

		public BattleCharacter ParentCharacter
		{
			get { return m_parent_character; }
		}

		// キャラごとのセットアップ
		public void Setup( BattleCharacter parent )
		{
			BattleColliderReceptor.Param param = new BattleColliderReceptor.Param();
			param.def_param = parent.GetDefenceParam();
			this.Setup( parent, param );
			m_parent_character = parent;
			ColTypeDefense = true;
			this.PauseLevel = BattleSystemManager.PAUSE_LEVEL_NORAML;
			m_sort_id = parent.PlayerNo;
			if( parent.IsEnemy() ) {
				m_sort_id += BattleCharaBodyColliderReceptor.SORT_ID_ENEMY;
			}
		}

		// 攻撃側のみを受け付ける
		public override bool IsHit( BattleColliderReceptor o_receptor )
		{
			return o_receptor.ColTypeAttack && m_parent_character != null && !m_parent_character.IsDeath();
		}

		public override void HitDecided( BattleColliderReceptor o_receptor )
		{
			BattleBulletColliderReceptor bullet_receptor = o_receptor as BattleBulletColliderReceptor;
			if( bullet_receptor == null || bullet_receptor.ParentBullet == null ) {
				return;
			}
			BattleBullet.BulletParam bullet_param = bullet_receptor.ParentBullet.GetBulletParam();
			ReceiveAttack( bullet_receptor.ParentBullet.ParentCharacter, bullet_param.atk_param );
		}

		/// <summary>
		/// Applies one hit of atk_param from attacker to this character. Returns the damage dealt (0 on a miss).
		/// </summary>
		public float ReceiveAttack( BattleCharacter attacker, BattleAtkParam atk_param )
		{
			BattleCharacter chara = m_parent_character;
			if( chara == null || chara.IsDeath() || atk_param == null ) {
				return 0.0f;
			}
			// アニメーションによる無敵
			if( (m_guard == GuardType.PHYSICS_INVINCIBLE && atk_param.atk_attr == BattleSkillParam.AttackAttr.PHYSICS) ||
				(m_guard == GuardType.PK_INVINCIBLE && atk_param.atk_attr == BattleSkillParam.AttackAttr.PK) ) {
				return 0.0f;
			}
			BattleDefParam def_param = chara.GetDefenceParam();
			bool is_critical;
			float damage = CalcDamage( atk_param, def_param, BattleSystemManager.GetRandomRange( 0.0f, 100.0f ), BattleSystemManager.GetRandomRange( 0.0f, 255.0f ), out is_critical );
			// 演出用：必殺技で即死させる（チュートリアルで止めていた敵）
			if( chara.DemoDamageLimit && chara.DemoDamageLimitActiveSkillInstantDeathDamage && atk_param.skill_no == BattleSkillParam.SkillNo.ACTIVE ) {
				damage = chara.GetHP();
			}
			if( damage <= 0.0f ) {
				return 0.0f;
			}
			damage = chara.UseDamageBarrier( damage );
			damage = chara.UseDamageAbsorb( damage );
			// 演出用のダメージ制限（チュートリアル：HPを下限より減らさない、必殺技は通すこともある）
			if( chara.DemoDamageLimit && !( atk_param.skill_no == BattleSkillParam.SkillNo.ACTIVE && chara.DemoDamageLimitActiveSkillThrough ) ) {
				damage = Mathf.Min( damage, Mathf.Max( 0.0f, chara.GetHP() - chara.DemoDamageLimitMinHP ) );
			}
			if( damage <= 0.0f ) {
				return 0.0f;
			}
			chara.DecHP( damage, is_critical );
			chara.AddTotalDamage( damage );
			// 受けたダメージ（最大HPに対する割合）でSPが溜まる
			chara.AddSP( damage * BattleSystemManager.SPAddDamageScale / chara.GetMaxHP() );
			if( attacker != null && BattleSystemManager.GetInstance() != null ) {
				BattleSystemManager.GetInstance().AddGiveDamage( attacker, damage );
			}
			CallHitSE( atk_param.skill_no );
			if( chara.GetHP() <= 0.0f ) {
				chara.SetDeath( attacker, atk_param.atk_type, atk_param.skill_no, true );
			} else {
				chara.ChangeSequenceDamage();
			}
			return damage;
		}

		/// <summary>
		/// The damage of one hit. hit_roll (0-100) misses when it is at or above hit_per less the defender's
		/// avoid_per; crit_roll (0-255) is a critical below atk_critical_per. Defence (less def_through percent)
		/// reduces power by power * 100 / (100 + defence); a critical multiplies by DamageCriticalScale. At least 1.
		/// </summary>
		public static float CalcDamage( BattleAtkParam atk_param, BattleDefParam def_param, float hit_roll, float crit_roll, out bool is_critical )
		{
			is_critical = false;
			if( hit_roll >= atk_param.hit_per - def_param.avoid_per ) {
				return 0.0f;
			}
			float def = (atk_param.atk_attr == BattleSkillParam.AttackAttr.PHYSICS) ? def_param.def_physics : def_param.def_pk;
			def *= 1.0f - Mathf.Clamp( atk_param.def_through, 0.0f, 100.0f ) / 100.0f;
			if( def < 0.0f ) {
				def = 0.0f;
			}
			float damage = atk_param.Power * 100.0f / ( 100.0f + def );
			if( crit_roll < atk_param.atk_critical_per ) {
				is_critical = true;
				damage *= BattleSystemManager.DamageCriticalScale;
			}
			if( damage < 1.0f ) {
				damage = 1.0f;
			}
			return Mathf.Floor( damage );
		}

		// ヒットSE
		public void CallHitSE( BattleSkillParam.SkillNo skill_no )
		{
			if( m_parent_character == null ) {
				return;
			}
			if( skill_no == BattleSkillParam.SkillNo.ACTIVE ) {
				m_parent_character.PlaySECommon( "SE_HIT_ACTIVE" );
			} else {
				m_parent_character.PlaySECommon( "SE_HIT" );
			}
		}
	}
}
