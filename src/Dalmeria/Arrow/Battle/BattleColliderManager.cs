/*
 * Collects pairs of touching colliders reported by Unity trigger callbacks and resolves them
 * together in one batch. Each BattleColliderReceptor registers itself with the single
 * BattleColliderManager instance on awake. While not paused, it queues an (own, other) pair from
 * OnTriggerStay through AddHitEvent. AddHitEvent drops duplicates, folds a reversed pair into the
 * existing event, and keeps the queue ordered by the first receptor's SortID. Execute clears every
 * registered receptor's hit state, runs HitExecute for each queued pair so that a hit counts only
 * when both sides' IsHit agree, prunes stale hit history and empties the queue. The manager must
 * awake before the receptors, or they are never registered.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dalmeria.Arrow.Battle {
	//==============================================================================
	/*!
	@brief
		当たり判定マネージャクラス
	*/
	//==============================================================================
	public class BattleColliderManager : MonoBehaviour {

		/// <summary>
		/// One queued contact between two receptors. rev_func is set when the same pair was also
		/// reported with the roles swapped, so Execute runs the check from both sides.
		/// </summary>
		public class HitEvent {
			public BattleColliderReceptor hit_a;
			public BattleColliderReceptor hit_b;
			public bool			rev_func;

			public HitEvent( BattleColliderReceptor _hit_a, BattleColliderReceptor _hit_b ) {
				hit_a = _hit_a;
				hit_b = _hit_b;
			}

			/// <summary>
			/// Ordering key for the event queue, taken from the first receptor; SubSortID exposes
			/// the second receptor's value.
			/// </summary>
			public int	SortID		{ get { return hit_a.SortID;   } }
			public int	SubSortID	{ get { return hit_b.SortID;   } }
		}

		//対象コライダー
		private LinkedList<BattleColliderReceptor>	m_collider_list = new LinkedList<BattleColliderReceptor>();
		//ヒットイベント一覧
		private LinkedList<HitEvent>				m_hit_event_list = new LinkedList<HitEvent>();

		//=========================================================================
		/*!
		@brief
			インスタンスの取得
		*/
		//=========================================================================
		private static BattleColliderManager s_instance = null;
		/// <summary>
		/// Returns the instance set by the latest Awake, or null before any manager has awoken or
		/// after it is destroyed.
		/// </summary>
		public static BattleColliderManager GetInstance () {
			return s_instance;
		}

		//=========================================================================
		/*!
		@brief
			ヒットイベントの追加
		*/
		//=========================================================================
		public void AddHitEvent( BattleColliderReceptor hit_a, BattleColliderReceptor hit_b ) {
			HitEvent hit_event = new HitEvent( hit_a, hit_b );

			//重複しているものは登録しない
			if ( isAdded( hit_event ) ) {
				// Either the identical ordered pair is already queued, or the reversed pair was
				// found and marked rev_func, so nothing new is inserted.
				return;
			}

			//最後から順にまわしていき、最初に優先度の高くなった位置に挿入していく
			LinkedListNode<HitEvent> node = m_hit_event_list.Last;
			// Walks backwards past every event with a larger SortID and inserts after the first
			// one whose SortID is equal or smaller, so equal IDs keep arrival order. Example: with
			// queued IDs 1,3,3,5, a new 3 skips the 5 and lands after the second 3, giving
			// 1,3,3,3,5.
			while ( node != null ) {
				if ( hit_event.SortID < node.Value.SortID ) {
					node = node.Previous;
				} else {
					m_hit_event_list.AddAfter( node, hit_event );
					break;
				}
			}

			//No More Node
			if ( node == null ) {
				// Reached only when the queue is empty or every queued SortID is larger than the
				// new one; e.g. a new 0 added to 1,3,5 goes to the front.
				m_hit_event_list.AddFirst( hit_event );
			}
		}

		//=========================================================================
		/*!
		@brief
			実行
		*/
		//=========================================================================
		public void Execute() {
			//全ての判定情報をリセット
			for ( LinkedListNode<BattleColliderReceptor> node = m_collider_list.First; node != null; node = node.Next ) {
				// Clears the previous batch's flags first, so CurrentHitStatus reflects only hits
				// resolved in this call; receptors that never registered are not reset here.
				node.Value.SetHitState( false );
			}

			//主にオブジェクト->ステージ、オブジェクト->オブジェクトの順で判定を行う事を想定
			foreach ( HitEvent hit_event in m_hit_event_list ) {
				// Events run in ascending SortID of hit_a, so lower IDs are resolved first.
				if ( hit_event.hit_a != null ) {
					//ヒット実行
					hit_event.hit_a.HitExecute( hit_event.hit_b );
				}
				// For a pair reported from both sides, the check runs again with the roles
				// swapped, so a confirmed hit may call HitDecided on each receptor a second time
				// in this batch.
				if ( hit_event.rev_func && hit_event.hit_b != null ) {
					//ヒット実行
					hit_event.hit_b.HitExecute( hit_event.hit_a );
				}

				//対象が残っていない履歴を削除
				if ( hit_event.hit_a != null ) {
					// Pruning runs after both HitExecute calls and drops history entries whose
					// target is now null.
					hit_event.hit_a.CleanHitInfo();
				}
				if ( hit_event.hit_b != null ) {
					hit_event.hit_b.CleanHitInfo();
				}
			}

			//全て実行したらイベントをクリア
			m_hit_event_list.Clear();
		}

		//=========================================================================
		/*!
		@brief
			コライダーの追加
		*/
		//=========================================================================
		public void AddCollider( BattleColliderReceptor collider ) {
			// Null is ignored, but duplicates are not checked, so a receptor added twice is reset
			// twice and needs two removals.
			if ( collider == null ) {
				return;
			}
			m_collider_list.AddLast( collider );
		}

		//=========================================================================
		/*!
		@brief
			コライダーの削除
		*/
		//=========================================================================
		public void RemoveCollider( BattleColliderReceptor collider ) {
			if ( collider == null ) {
				return;
			}
			// Removes only the first matching node and does nothing when the receptor is not
			// registered.
			m_collider_list.Remove( collider );
		}

		//=========================================================================
		/*!
			MonoBehaviourイベント
		*/
		//=========================================================================
		//Awake
		void Awake() {
			// A later manager overwrites the instance; receptors that awoke before any manager
			// existed are never registered.
			s_instance = this;
		}

		//OnDestroy
		void OnDestroy() {
			//インスタンスならNULL化
			if ( s_instance == this ) {
				// Only the current instance clears the static, so destroying an older manager
				// leaves a newer one reachable.
				s_instance = null;
			}
		}

		//=========================================================================
		/*!
		@brief
			すでに追加済みかどうか
		*/
		//=========================================================================
		private bool isAdded( HitEvent hit_event ) {
			// Linear scan over the queue, so each AddHitEvent call costs time proportional to the
			// queue length. A reversed match also flags the existing event as rev_func, so this
			// check both tests and changes state.
			for ( LinkedListNode<HitEvent> node = m_hit_event_list.First; node != null; node = node.Next ) {
				if ( node.Value.hit_a == hit_event.hit_a && node.Value.hit_b == hit_event.hit_b ) {
					return true;
				} else if ( node.Value.hit_a == hit_event.hit_b && node.Value.hit_b == hit_event.hit_a ) {
					node.Value.rev_func = true;
					return true;
				}
			}
			return false;
		}
	}


	//==============================================================================
	/*!
	@brief
		当たり判定受信クラス
	*/
	//==============================================================================
	public class BattleColliderReceptor : BattleObject {
		/// <summary>
		/// Attack and defense parameters for the receptor; Setup substitutes an empty instance,
		/// whose fields stay null, when none is given.
		/// </summary>
		public class Param {
			public BattleAtkParam	atk_param;				//攻撃パラメータ
			public BattleDefParam	def_param;				//ダメージパラメータ
		}

		/// <summary>
		/// Per-target hit history that subclasses keep through addHitInfo. PassedTime is the
		/// CourseTime elapsed since the latest hit, e.g. 4.5 - 3.0 = 1.5.
		/// </summary>
		public class HitInfo {
			public BattleColliderReceptor		hit_target;			//ヒット対象
			public int							hit_cnt;			//ヒットカウント
			public float						last_hit_time;		//最終ヒット時間

			public float PassedTime { get { return BattleObjectManager.CourseTime-last_hit_time; } }
		}

		//コライダーパラメータ
		protected Param			m_param;
		//ソートID
		protected int	m_sort_id;
		//攻撃判定かどうか
		protected bool	m_col_type_attack;
		//防御判定かどうか
		protected bool	m_col_type_defense;
		//本体判定かどうか
		protected bool	m_col_type_body;
		//判定状態
		protected bool	m_current_hit_status;

		//ヒット情報リスト
		protected LinkedList<HitInfo>		m_hit_info_list = new LinkedList<HitInfo>();

		public Param ColliderParam { get { return m_param; } }
		public int SortID { get { return m_sort_id; } }
		public bool ColTypeAttack { get { return m_col_type_attack; } set { m_col_type_attack = value; } }
		public bool ColTypeDefense { get { return m_col_type_defense; } set { m_col_type_defense = value; } }
		public bool ColTypeBody { get { return m_col_type_body; } set { m_col_type_body = value; } }
		public bool CurrentHitStatus { get { return m_current_hit_status; } }

		//-----------------------------------------------------------------------
		/*!
		@brief
			セットアップ
		*/
		//-----------------------------------------------------------------------
		public void Setup( BattleObject parent, Param param ) {
			// parent must not be null, because its ObjAttr is read here and copied onto this
			// receptor.
			m_parent = parent;
			m_param = param;

			ObjAttr = parent.ObjAttr;

			if ( m_param == null ) {
				m_param = new Param();
			}
		}

		//-----------------------------------------------------------------------
		/*!
		@brief
			ヒット判定実行
		*/
		//-----------------------------------------------------------------------
			public virtual bool IsHit( BattleColliderReceptor o_receptor ) {
			// The base receptor never reports a hit, so HitExecute confirms nothing unless both
			// sides override this.
			return false;
		}

		//-----------------------------------------------------------------------
		/*!
		@brief
			ヒット結果
		*/
		//-----------------------------------------------------------------------
		public virtual void HitDecided( BattleColliderReceptor o_receptor ) {
		}

		//-----------------------------------------------------------------------
		/*!
		@brief
			ヒットの実行
		　（MEMO）疑似的に多重処理を行うため、片方のみやると双方向性の動作を担保出来ない可能性がある
		 */
		//-----------------------------------------------------------------------
		public void HitExecute( BattleColliderReceptor o_receptor ) {
			//双方向に判定を行う
			if ( o_receptor.IsHit( this ) && IsHit( o_receptor ) ) {
				//ヒット結果を返す
				HitDecided( o_receptor );
				// Both IsHit checks must pass before either side is notified. Each receptor then
				// gets HitDecided with the other as argument, and its hit flag stays true until
				// the next Execute reset.
				o_receptor.HitDecided( this );

				//ヒット状態を変更
				SetHitState( true );
				o_receptor.SetHitState( true );
			}
		}

		//-----------------------------------------------------------------------
		/*!
		@brief
			ヒット情報クリア
		*/
		//-----------------------------------------------------------------------
		public void CleanHitInfo() {
			LinkedListNode<HitInfo> node = m_hit_info_list.First;
			while ( node != null ) {
				//先に取っておく
				LinkedListNode<HitInfo> next = node.Next;

				//対象が存在しないなら削除
				if ( node.Value.hit_target == null ) {
					// The next node was saved before removal, because a removed node no longer
					// links into the list.
					m_hit_info_list.Remove( node );
				}

				node = next;
			}
		}

		//-----------------------------------------------------------------------
		/*!
		@brief
			ヒット状態の変更
		*/
		//-----------------------------------------------------------------------
		public void SetHitState( bool status ) {
			m_current_hit_status = status;
		}

		//=========================================================================
		/*!
		@brief
			MonoBehaviourイベント
		*/
		//=========================================================================
		protected override void onAwake() {
			//コライダーはシステム属性
			ObjType = ObjectType.SYSTEM;

			//コライダーマネージャに追加
			BattleColliderManager manager = BattleColliderManager.GetInstance();
			// Registration happens only if the manager already exists at this point.
			if ( manager != null ) {
				manager.AddCollider( this );
			}
		}

		//OnDestroy
		protected override void onDestroy() {
			//コライダーマネージャから削除
			BattleColliderManager manager = BattleColliderManager.GetInstance();
			if ( manager != null ) {
				manager.RemoveCollider( this );
			}
		}

		//=========================================================================
		/*!
		@brief
			ヒット情報追加
		*/
		//=========================================================================
		protected void addHitInfo( BattleColliderReceptor receptor ) {
			// An existing entry for the same target counts one more hit and refreshes its time; a
			// new entry starts at hit_cnt 1.
			foreach ( HitInfo hit_info in m_hit_info_list ) {
				if ( hit_info.hit_target == receptor ) {
					hit_info.hit_cnt++;
					hit_info.last_hit_time = BattleObjectManager.CourseTime;
					return;
				}
			}

			//見つからない場合は新規登録
			HitInfo info = new HitInfo();
			info.hit_target = receptor;
			info.last_hit_time = BattleObjectManager.CourseTime;
			info.hit_cnt++;
			m_hit_info_list.AddLast( info );
		}

		//=========================================================================
		/*!
		@brief
			最終ヒット情報時間取得
		*/
		//=========================================================================
		protected float lastHitTime( BattleColliderReceptor receptor ) {
			foreach ( HitInfo hit_info in m_hit_info_list ) {
				if ( hit_info.hit_target == receptor ) {
					return hit_info.last_hit_time;
				}
			}
			// -1 signals that no entry exists for the receptor.
			return -1;
		}

		//=========================================================================
		/*!
		@brief
			ヒット情報取得
		*/
		//=========================================================================
		protected HitInfo getHitInfo( BattleColliderReceptor receptor ) {
			foreach ( HitInfo hit_info in m_hit_info_list ) {
				if ( hit_info.hit_target == receptor ) {
					return hit_info;
				}
			}
			// Null when the receptor has no entry.
			return null;
		}

		//=========================================================================
		/*!
		@brief
			Triggerヒット判定
		*/
		//=========================================================================
		void OnTriggerStay( Collider collider ) {
			//ポーズ中の更新は行わない
			if ( BattleObjectManager.IsPause( BattleObjectManager.UpdateType.UPDATE, PauseLevel ) ) {
				// While paused, contacts are not queued, so Execute receives no events from this
				// receptor's own callbacks.
				return;
			}

			// Only objects carrying a receptor component take part; other colliders are ignored.
			BattleColliderReceptor collider_comp = collider.GetComponent<BattleColliderReceptor>();
			if ( collider_comp != null ) {
				// The pair is queued with this receptor first, so the event sorts by its SortID.
				// The other side's own callback may queue the reversed pair, which AddHitEvent
				// folds into rev_func.
				BattleColliderManager manager = BattleColliderManager.GetInstance();

				//ヒット情報に追加
				manager.AddHitEvent( this, collider_comp );
			}
		}
	}
}
