/*
 * Decides whether a bullet's collider may hit another receptor, and applies the hit once it is
 * decided. IsHit refuses body colliders, other bullet receptors, characters outside the hit target
 * list, and any hit past the bullet's total or per-target limits or inside its per-target
 * interval. HitDecided counts the hit, records it on the parent bullet and, when the total limit
 * is reached, disables or removes the bullet. Setup must run first, because both checks read the
 * parent bullet's parameters.
 */
namespace Dalmeria.Arrow.Battle
{
	using UnityEngine;

	/// <summary>
	/// 弾の当たり判定レセプター
	/// </summary>
	public class BattleBulletColliderReceptor : BattleColliderReceptor
	{
		public const int SORT_ID_ENEMY = 100000;												// 敵に対する優先度
		public const int SORT_ID_BULLET = 10000000;												// 弾に対する優先度

		private BattleBullet m_parent_bullet = null;

		private bool m_is_hit = false;
		private int m_hit_cnt = 0;
		/// <summary>
		/// Only these characters can be hit. Receptors set up from this one share the same array.
		/// </summary>
		private BattleCharacter[] m_hit_target_list = null;										// ヒット対象キャラクターリスト

		/// <summary>
		/// ヒットターゲットリスト
		/// </summary>
		public BattleCharacter[] HitTargetList
		{
			get { return m_hit_target_list; }
		}

		/// <summary>
		/// 発射元弾
		/// </summary>
		public BattleBullet ParentBullet
		{
			get { return m_parent_bullet; }
		}

		/// <summary>
		/// セットアップ
		/// </summary>
		public void Setup( BattleBullet parent, BattleObject.ObjectAttr target_attr, BattleCharacter[] hit_target_list )
		{
			m_parent_bullet				= parent;
			m_hit_target_list			= hit_target_list;

			BattleBullet.BulletParam bullet_param = parent.GetBulletParam();
			Param param					= new Param();
			param.atk_param				= bullet_param.atk_param;

			Setup( parent, param );

			this.PauseLevel				= 267;

			// Example: a bullet fired by enemy player 2 gets 10000000 + 2 + 100000 = 10100002. A
			// bullet with no parent character keeps 10000000.
			m_sort_id					= SORT_ID_BULLET;
			if( parent.ParentCharacter != null ) {
				// 一次のソートIDが弾のプレイヤーを記録
				m_sort_id				+= parent.ParentCharacter.PlayerNo;
				if( parent.ParentCharacter.IsEnemy() ) {
					// 二次のソートIDが弾が敵かを記録
					m_sort_id			+= SORT_ID_ENEMY;
				}
			}
		}

		/// <summary>
		/// セットアップ
		/// </summary>
		public void Setup( BattleBullet parent, BattleBulletColliderReceptor src_receptor )
		{
			m_parent_bullet				= parent;
			// Takes the source's array reference, sort ID and hit count, so the new receptor
			// continues under the same limits. m_is_hit and PauseLevel are not copied.
			m_hit_target_list			= src_receptor.m_hit_target_list;

			BattleBullet.BulletParam bullet_param = parent.GetBulletParam();
			Param param					= new Param();
			param.atk_param				= bullet_param.atk_param;

			Setup( parent, param );

			m_sort_id					= src_receptor.m_sort_id;

			m_hit_cnt					= src_receptor.m_hit_cnt;
		}

		/// <summary>
		/// ヒット判定が出ているかのチェック
		/// </summary>
		public override bool IsHit( BattleColliderReceptor o_receptor )
		{
			if( o_receptor.ColTypeBody == true ) {
				return false;
			}

			if( m_parent_bullet == null || m_parent_bullet.GetBulletParam() == null ) {
				return false;
			}
			if( m_is_hit == true ) {
				return false;
			}
			// ヒット可能回数をチェック
			if( m_parent_bullet.GetBulletParam().setting_data.multi_hit_num >= 0 ) {
				if( m_hit_cnt >= m_parent_bullet.GetBulletParam().setting_data.multi_hit_num ) {
					return false;
				}
			}

			if( o_receptor.GetComponent<BattleBulletColliderReceptor>() != null ) {
				return false;
			}

			// 個別ヒット数チェック
			HitInfo hit_info = getHitInfo( o_receptor );
			// Only a target that already has a record is checked against the per-target count and
			// the minimum time since its last hit. A target with no record passes this step.
			if( hit_info != null ) {
				if( hit_info.hit_cnt >= m_parent_bullet.GetBulletParam().setting_data.multi_hit_by_target_num ) {
					return false;
				}
				if( hit_info.PassedTime < m_parent_bullet.GetBulletParam().setting_data.multi_hit_int ) {
					return false;
				}
			}

			bool is_hit_target			= false;
			if( m_hit_target_list == null ) {
				return false;
			}
			for( int ii = 0; ii < m_hit_target_list.Length; ii++ ) {
				if( m_hit_target_list[ii] == o_receptor.ParentBattleObj ) {
					is_hit_target		= true;
					break;
				}
			}
			if( is_hit_target == false ) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// ヒットが確定した際を想定した宣言
		/// </summary>
		public override void HitDecided( BattleColliderReceptor o_receptor )
		{
			if( m_parent_bullet == null ) {
				return;
			}

			Collider col				= GetComponent<Collider>();
			bool is_end					= false;
			bool is_active				= true;

			m_parent_bullet.ParentCharacter.SetAttackHit();

			addHitInfo( o_receptor );

			m_hit_cnt++;
			// is_end is set only when a non-negative limit is reached, and is_active stays true
			// only in that case. A bullet that can still hit therefore leaves m_is_hit false and
			// can hit again in the same frame.
			if( m_parent_bullet.GetBulletParam().setting_data.multi_hit_num >= 0 ) {
				if( m_hit_cnt >= m_parent_bullet.GetBulletParam().setting_data.multi_hit_num ) {
					is_end				= true;
				}
				else {
					is_active			= false;
				}
			}
			else {
				is_active				= false;
			}

			m_parent_bullet.m_last_hit_obj = BattleCharacter.CastObject( o_receptor.ParentBattleObj );
			m_parent_bullet.m_last_hit_pos = m_parent_bullet.transform.position;

			m_parent_bullet.CreateLinkBulletFactorHit();

			if( is_end == true ) {
				// 消えないフラグがあれば無視
				if( m_parent_bullet.GetBulletParam().setting_data.hit_no_delete == true ) {
					Collider[] cols		= this.gameObject.GetComponents<Collider>();
					foreach( Collider col2 in cols ) {
						col2.enabled	= false;
					}
				}
				else {
					if( col != null ) {
						col.enabled		= false;
					}
					m_parent_bullet.CreateLinkBulletFactorHitDelete();
				
					if( Arrow.Utility.Effect.EffectManager.IsEffect( this.gameObject ) ) {
						Arrow.Utility.Effect.EffectManager.DeleteEffect( this.gameObject, false );
					}
					else {
						Object.Destroy( this.gameObject );
					}
				}
			}

			m_is_hit					= is_active;
		}

		/// <summary>
		/// LateUpdate
		/// </summary>
		protected override void onLateUpdate()
		{
			// Clears the block that the final hit sets, once per frame.
			m_is_hit					= false;
		}
	}
}
