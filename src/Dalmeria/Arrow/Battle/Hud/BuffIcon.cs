/*
 * Status icon on the battle HUD, driven by a small state machine over its animator. It enters IN
 * on awake and moves to LOOP once the animator reaches the duration-loop state. After
 * SetOutAnimation plays the out state, it moves to FINISH once the animator reaches that state.
 * Setting ID picks the sprite, and FuncState exposes the current state.
 */
using UnityEngine;
namespace Dalmeria.Arrow.Battle.Hud
{
	/***************************************************
	*	バフアイコンクラス
	***************************************************/
	public class BuffIcon : BattleObject
	{
		public enum State {
			/// <summary>
			/// NONE holds only until onAwake sets IN.
			/// </summary>
			NONE = -1,
			IN,				// 演出
			LOOP,			// ループ
			OUT,			// 演出
			FINISH,			// 終了
			NUM,			// 個数
		};

		// 	変数定義
		public Animator m_animator;
		public SpriteRenderer m_sprite_renderer;
		[SerializeField]
		private Sprite[] m_sprites;

		private BattleHudBuffIcons.BuffID m_id;
		private State m_state = State.NONE;

		/********************************************//**
		 * @brief IDの設定
		 * @param id バトル画面のバフ、デバフID
		 * @return なし
		 ***********************************************/
		public BattleHudBuffIcons.BuffID ID {
			get {
				return m_id;
			}
			set {
				m_id = value;
				// The BuffID value is used directly as the index, so m_sprites needs one sprite
				// per ID, in enum order.
				this.m_sprite_renderer.sprite = this.m_sprites [(int)m_id];
			}
		}

		/********************************************//**
		 * @brief ステートを取得
		 * @param なし
		 * @return ステート
		 ***********************************************/
		public State FuncState {
			get {
				return this.m_state;
			}
		}

		/********************************************//**
		 * @brief 消すアニメ設定
		 * @param なし
		 * @return なし
		 ***********************************************/
		public void SetOutAnimation()
		{
			// Plays the out state from time 0 on layer 0 and sets OUT from any state, so onUpdate
			// starts watching for it.
			m_animator.Play ("BattleHUD_State_DurationOut", 0, 0f);
			this.m_state = State.OUT;
		}

		protected override void onAwake()
		{
			base.onAwake();

			this.m_state = State.IN;
		}

		protected override void onUpdate()
		{
			base.onUpdate();

			// ステートによって、処理を変更
			switch ( this.m_state ) {
			// Only IN and OUT poll the animator; LOOP and FINISH need no work.
			case State.IN:
				// 演出アニメが終わっていたら、ループに設定
				if( this.isEndInAnimation () == true ) {
					this.m_state = State.LOOP;
				}
				break;
			case State.OUT:
				// 削除演出アニメが終わっていたら、終了に設定
				if( this.isEndOutAnimation () == true ) {
					this.m_state = State.FINISH;
				}
				break;
			}
		}

		/********************************************//**
		 * @brief 演出アニメが終わっているかを返す
		 * @param なし
		 * @return true(終了)、false(終了してない)
		 ***********************************************/
		private bool isEndInAnimation()
		{
			// 次のアニメがなかったら、現在のステートを見る、一応アニメの終了を判定
			AnimatorStateInfo animatorStateInfo = this.m_animator.GetNextAnimatorStateInfo( 0 );
			// A nameHash of 0 means no transition is in progress, so the current state is checked;
			// during a transition the destination state counts.
			if (animatorStateInfo.nameHash == 0) {
				animatorStateInfo = this.m_animator.GetCurrentAnimatorStateInfo (0);
			}

			// ループアニメだったら、演出アニメは終了している
			if (animatorStateInfo.nameHash == UnityEngine.Animator.StringToHash ("Base Layer.BattleHUD_State_DurationLoop")) {
				return true;
			}

			return false;
		}

		/********************************************//**
		 * @brief 削除アニメが終わっているかを返す
		 * @param なし
		 * @return true(終了)、false(終了してない)
		 ***********************************************/
		private bool isEndOutAnimation()
		{
			// 次のアニメがなかったら、現在のステートを見る、一応アニメの終了を判定
			AnimatorStateInfo animatorStateInfo = this.m_animator.GetNextAnimatorStateInfo( 0 );
			if (animatorStateInfo.nameHash == 0) {
				animatorStateInfo = this.m_animator.GetCurrentAnimatorStateInfo (0);
			}

			// 削除アニメだったら、削除演出アニメは終了している
			if (animatorStateInfo.nameHash == UnityEngine.Animator.StringToHash ("Base Layer.BattleHUD_State_DurationOut")) {
				return true;
			}

			return false;
		}
	}
}
