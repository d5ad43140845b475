/*
 * A bullet carries an attack or skill's hit from its character to its targets. CreateBullet makes
 * a bare GameObject and sets the bullet up from its BulletParam. onUpdate then holds it for its
 * start delay. On its first live frame, startBullet may snap it onto the target, adds a child
 * collider receptor aimed at the opposing side, and fires the START links. After that it moves
 * every frame until its life runs out or its receptor has gone. Link bullets reuse the parent's
 * manager and hit target param but get their own copy of the attack values.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Effect;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// A bullet: the hit body of an attack or skill. It starts at its character (or its target), moves to the
	/// target by its sequence, carries a collider receptor that hits the characters of its hit target list,
	/// fires its linked bullets on start/hit, and ends when its life runs out or its hits are used up.
	/// </summary>
	public class BattleBullet : BattleObject
	{
		/// <summary>
		/// What a bullet is made from.
		/// </summary>
		public class BulletParam
		{
			/// <summary>
			/// Supplies the bullet setting that link bullets are looked up in by name; with no
			/// manager, or no setting, no link bullet is ever made.
			/// </summary>
			public BattleBulletCreateManager				manager;
			public BattleBulletSetting.BulletSettingData	setting_data;
			/// <summary>
			/// Its first target is the one the bullet follows, and its whole target list goes to
			/// the receptor; link bullets share this same object.
			/// </summary>
			public BattleHitTargetParam						hit_target_param;
			public string									identifier;
			public string									bank_name;
			public EffectPlayer.ManagementType				management_type;
			public BattleAtkParam							atk_param;
		}

		// 寿命が無指定のときの寿命（秒）
		private const float DEFAULT_LIFE = 3.0f;

		/// <summary>
		/// Stays null until setup runs, and onUpdate does nothing while it is null.
		/// </summary>
		private BulletParam						m_param				= null;
		private BattleCharacter					m_parent_character	= null;
		private BattleBulletColliderReceptor	m_receptor			= null;
		private BattleCharacter					m_target			= null;
		/// <summary>
		/// The start delay in seconds, counted down in onUpdate before startBullet runs.
		/// </summary>
		private float							m_wait				= 0.0f;
		/// <summary>
		/// Counts down only after the bullet has started, so the start delay does not use up any of
		/// its life.
		/// </summary>
		private float							m_life				= DEFAULT_LIFE;
		private bool							m_started			= false;
		/// <summary>
		/// Set only when a receptor was made. Without it, a bullet that never had a receptor would
		/// look as if its hits were used up, because the receptor field is also null then.
		/// </summary>
		private bool							m_has_receptor		= false;

		// 最後に当たった対象と位置（リンク弾用）
		public BattleObject						m_last_hit_obj		= null;
		/// <summary>
		/// The start position for HIT and HIT_DELETE link bullets that inherit position.
		/// </summary>
		public Vector3							m_last_hit_pos		= Vector3.zero;

		public BattleCharacter ParentCharacter
		{
			get { return m_parent_character; }
		}

		public BulletParam GetBulletParam()
		{
			return m_param;
		}

		/// <summary>
		/// Makes a bullet of character's with bullet_param; it starts after delay seconds.
		/// </summary>
		public static BattleBullet CreateBullet( BattleCharacter character, BulletParam bullet_param, float delay )
		{
			// The object is named after its setting data, so each bullet in the hierarchy shows
			// which setting made it.
			GameObject obj = new GameObject( bullet_param.setting_data.name );
			BattleBullet bullet = obj.AddComponent<BattleBullet>();
			bullet.setup( character, bullet_param, delay );
			return bullet;
		}

		/// <summary>
		/// No shared state to set up: bullets keep everything per object.
		/// </summary>
		public static void BattleBulletSeqInitialize()
		{
		}

		private void setup( BattleCharacter character, BulletParam bullet_param, float delay )
		{
			m_parent_character = character;
			m_param = bullet_param;
			m_wait = delay;
			ObjType = ObjectType.EFFECT;
			if( character != null ) {
				// The bullet copies its character's pause level and starts at the character's
				// position plus the setting's offset; with no character it stays at the origin.
				PauseLevel = character.PauseLevel;
				transform.position = character.transform.position + bullet_param.setting_data.trans;
			}
			// Only the first target (index 0) is followed; with no hit target param the bullet has
			// no target and never moves.
			m_target = ( bullet_param.hit_target_param != null ) ? bullet_param.hit_target_param.GetTargetChara( 0 ) : null;
			BattleBulletSetting.SeqParam seq_param = bullet_param.setting_data.seq_param;
			// Only a positive seq life replaces the default, so a life of 0 still gives 3 seconds.
			if( seq_param != null && seq_param.life > 0.0f ) {
				m_life = seq_param.life;
			}
		}

		protected override void onUpdate()
		{
			if( m_param == null ) {
				return;
			}
			// The frame that brings the wait to zero or below still returns, so the bullet starts
			// on the next frame. For example, a delay of 0.05 with 0.033-second frames waits two
			// frames and starts on the third.
			if( m_wait > 0.0f ) {
				m_wait -= Time.deltaTime;
				return;
			}
			// Guards startBullet so the receptor and the START links are made once per bullet.
			if( !m_started ) {
				m_started = true;
				startBullet();
			}
			moveBullet();
			m_life -= Time.deltaTime;
			// Hitting either limit destroys the whole bullet object, together with its child
			// collision object.
			if( m_life <= 0.0f || isHitFinished() ) {
				Destroy( gameObject );
			}
		}

		// 判定の生成とリンク弾（開始）
		private void startBullet()
		{
			BattleBulletSetting.BulletSettingData data = m_param.setting_data;
			// Target-based position types and POINT collision put the bullet on the target at
			// start; if there is no target, it keeps its setup position.
			if( data.position_type == BattleBulletSetting.PositionType.TARGET_NODE_POS ||
				data.position_type == BattleBulletSetting.PositionType.TARGET_ATTACH_NODE ||
				data.position_type == BattleBulletSetting.PositionType.TARGET_ATTACH_FIX_ROTATION ||
				data.collision_type == BattleBulletSetting.CollisionType.POINT ) {
				if( m_target != null ) {
					transform.position = m_target.transform.position;
				}
			}
			// A receptor needs both a collision type and a hit target param; a bullet without one
			// never ends through isHitFinished and lives out its full life.
			if( data.collision_type != BattleBulletSetting.CollisionType.NONE && m_param.hit_target_param != null ) {
				GameObject col_obj = new GameObject( "collision" );
				col_obj.transform.SetParent( transform, false );
				col_obj.AddComponent<Collider>();
				m_receptor = col_obj.AddComponent<BattleBulletColliderReceptor>();
				// An enemy's bullets hit players. Any other bullet, including one with no parent
				// character, hits enemies.
				ObjectAttr target_attr = ( m_parent_character != null && m_parent_character.IsEnemy() ) ? ObjectAttr.PLAYER : ObjectAttr.ENEMY;
				m_receptor.Setup( this, target_attr, m_param.hit_target_param.GetTargets() );
				m_receptor.ColTypeAttack = true;
				m_has_receptor = true;
			}
			// The START links run after the receptor is made, so they fire whether or not this
			// bullet can hit.
			createLinkBullet( BattleBulletSetting.BulletSettingData.BulletLink.LinkFactor.START );
		}

		// ターゲットへ移動（移動する種類のみ）
		private void moveBullet()
		{
			// A bullet with no target stays where it started.
			if( m_target == null ) {
				return;
			}
			BattleBulletSetting.BulletSettingData data = m_param.setting_data;
			switch( data.seq_type ) {
			case BattleBulletSetting.SeqType.STRAIGHT:
			case BattleBulletSetting.SeqType.STRAIGHT_TO_TARGET:
			case BattleBulletSetting.SeqType.STRAIGHT_TO_TARGET_ARC:
			case BattleBulletSetting.SeqType.STRAIGHT_TO_TARGET_XYZ:
			case BattleBulletSetting.SeqType.STRAIGHT_TO_TARGET_HIT_MOVE_STOP:
			case BattleBulletSetting.SeqType.STRAIGHT_ARC:
				// With no seq param the speed is 1 unit per second. For example, speed 10 at 0.02
				// seconds a frame gives a step of 0.2; a target 0.15 away is then reached exactly
				// instead of being overshot.
				float speed = ( data.seq_param != null ) ? data.seq_param.speed : 1.0f;
				Vector3 to = m_target.transform.position - transform.position;
				float step = speed * Time.deltaTime;
				transform.position = ( to.magnitude <= step ) ? m_target.transform.position : transform.position + to.normalized * step;
				break;
			default:
				// Any other seq type keeps the bullet glued to the target every frame.
				transform.position = m_target.transform.position;
				break;
			}
		}

		// ヒット回数を使い切ったか
		private bool isHitFinished()
		{
			// 判定はヒット回数を使い切ると自分を消す
			return m_has_receptor && m_receptor == null;
		}

		// ヒット時のリンク弾
		public void CreateLinkBulletFactorHit()
		{
			createLinkBullet( BattleBulletSetting.BulletSettingData.BulletLink.LinkFactor.HIT );
		}

		// ヒットで消えるときのリンク弾
		public void CreateLinkBulletFactorHitDelete()
		{
			createLinkBullet( BattleBulletSetting.BulletSettingData.BulletLink.LinkFactor.HIT_DELETE );
		}

		private void createLinkBullet( BattleBulletSetting.BulletSettingData.BulletLink.LinkFactor factor )
		{
			// Both the manager and its bullet setting are needed to resolve link names.
			if( m_param.manager == null || m_param.manager.GetBulletSetting() == null ) {
				return;
			}
			foreach( BattleBulletSetting.BulletSettingData.BulletLink link in m_param.setting_data.bullet_link_list ) {
				// Only links whose factor matches the event fire, so one list can hold start, hit
				// and hit-delete links.
				if( link.link_factor != factor ) {
					continue;
				}
				// A link name with no build data is skipped instead of stopping the other links.
				BattleBulletSetting.BulletSettingData data = m_param.manager.GetBulletSetting().GetBuildData( link.name );
				if( data == null ) {
					continue;
				}
				BulletParam param = new BulletParam();
				param.manager = m_param.manager;
				param.setting_data = data;
				param.hit_target_param = m_param.hit_target_param;
				param.identifier = m_param.identifier;
				param.bank_name = m_param.bank_name;
				param.management_type = m_param.management_type;
				// The attack values are copied so each link bullet has its own, while the other
				// fields point at the same objects as the parent's.
				param.atk_param = new BattleAtkParam( m_param.atk_param );
				// The link's first_wait becomes the new bullet's start delay, and the parent
				// character stays the same, so its setup offset is measured from that character.
				BattleBullet bullet = CreateBullet( m_parent_character, param, link.first_wait );
				if( link.position_inheritance ) {
					// This overrides the character-based start position from setup. A START link
					// uses where this bullet is now; hit links use the last hit position.
					bullet.transform.position = ( factor == BattleBulletSetting.BulletSettingData.BulletLink.LinkFactor.START ) ? transform.position : m_last_hit_pos;
				}
			}
		}
	}
}
