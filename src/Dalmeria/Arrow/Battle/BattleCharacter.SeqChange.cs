/*
 * Picks battle targets by the extreme value of one stat, resets per-battle flags, and drives the
 * animator-based sequence changes of a battle character. Each "IsChangeSequence..." check sees
 * whether a transition such as attack, passive skill, active skill, win, lose, damage, stun or
 * stone stop may start. The matching "ChangeSequence..." method calls that check and, only when it
 * passes, sets animator triggers and integers, targets, flags and collision. Most of these checks
 * ask the current sequence object last, so it can refuse a transition that the character's own
 * flags would allow. The animator integers "play_motion_no" and "use_motion_num" are shared by the
 * attack, passive and active paths, and each path rewrites them before its trigger fires.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Debug;

namespace Dalmeria.Arrow.Battle
{
	public partial class BattleCharacter : BattleGameObject
	{
		//================================================
		//ターゲット取得
		//================================================
		//戦闘ステータスが一番小さいキャラクターを取得（自分を除く）
		public BattleCharacter GetMostBasePowerSmallCharacter( BattleCharacter[] characters ){
			
			// Linear scan that keeps the character with the strictly lowest base_power, skipping
			// this character. Because the test is strict, ties keep the earlier index: with
			// this=5, A=3, B=3 the result is A. Returns null for an empty array or one that holds
			// only this character.
			BattleCharacter ret = null;
			
			float s = float.MaxValue;
			
			for(int i=0; i<characters.Length; i++ ){
				
				if( this == characters[i] ){
					continue;
				}
				
				if( characters[i].GetBattleCharaParam().base_power < s ){
					s = characters[i].GetBattleCharaParam().base_power;
					ret = characters[i];
				}
				
			}
			
			return ret;
			
		}
		
		//戦闘ステータスが一番小さいキャラクターを取得（自分を含む）
		public BattleCharacter GetMostBasePowerSmallCharacterIncludeMyself( BattleCharacter[] characters ){
			
			// Same scan as GetMostBasePowerSmallCharacter, but this character may be the result,
			// so null is returned only for an empty array.
			BattleCharacter ret = null;
			
			float s = float.MaxValue;
			
			for(int i=0; i<characters.Length; i++ ){
				
				if( characters[i].GetBattleCharaParam().base_power < s ){
					s = characters[i].GetBattleCharaParam().base_power;
					ret = characters[i];
				}
				
			}
			
			return ret;
			
		}
		
		//戦闘ステータスが一番大きいキャラクターを取得（自分を除く）
		public BattleCharacter GetMostBasePowerLargeCharacter( BattleCharacter[] characters ){
			
			// Starts from float.MinValue so the first candidate's finite base_power replaces it. A
			// strict greater-than keeps the earliest of equal maxima, and this character is
			// skipped.
			BattleCharacter ret = null;
			
			float l = float.MinValue;
			
			for(int i=0; i<characters.Length; i++ ){
				
				if( this == characters[i] ){
					continue;
				}
				
				if( characters[i].GetBattleCharaParam().base_power > l ){
					l = characters[i].GetBattleCharaParam().base_power;
					ret = characters[i];
				}
			
			}
			
			return ret;
			
		}
		
		//戦闘ステータスが一番大きいキャラクターを取得（自分を含む）
		public BattleCharacter GetMostBasePowerLargeCharacterIncludeMyself( BattleCharacter[] characters ){
			
			// Largest base_power including this character; ties keep the earlier index.
			BattleCharacter ret = null;
			
			float l = float.MinValue;
			
			for(int i=0; i<characters.Length; i++ ){
				
				if( characters[i].GetBattleCharaParam().base_power > l ){
					l = characters[i].GetBattleCharaParam().base_power;
					ret = characters[i];
				}
			
			}
			
			return ret;
			
		}
		
		//戦法ステータスが一番小さいキャラクターを取得（自分を除く）
		public BattleCharacter GetMostBasePsySmallCharacter( BattleCharacter[] characters ){
			
			// Same lowest-value scan as the base_power version, applied to base_psy and skipping
			// this character.
			BattleCharacter ret = null;
			
			float s = float.MaxValue;
			
			for(int i=0; i<characters.Length; i++ ){
				
				if( this == characters[i] ){
					continue;
				}
				
				if( characters[i].GetBattleCharaParam().base_psy < s ){
					s = characters[i].GetBattleCharaParam().base_psy;
					ret = characters[i];
				}
				
			}
			
			return ret;
			
		}
		
		//戦法ステータスが一番小さいキャラクターを取得（自分を含む）
		public BattleCharacter GetMostBasePsySmallCharacterIncludeMyself( BattleCharacter[] characters ){
			
			// Lowest base_psy including this character.
			BattleCharacter ret = null;
			
			float s = float.MaxValue;
			
			for(int i=0; i<characters.Length; i++ ){
				
				if( characters[i].GetBattleCharaParam().base_psy < s ){
					s = characters[i].GetBattleCharaParam().base_psy;
					ret = characters[i];
				}
				
			}
			
			return ret;
			
		}
		
		//戦法ステータスが一番大きいキャラクターを取得（自分を除く）
		public BattleCharacter GetMostBasePsyLargeCharacter( BattleCharacter[] characters ){
			
			// Highest base_psy, skipping this character; ties keep the earlier index.
			BattleCharacter ret = null;
			
			float l = float.MinValue;
			
			for(int i=0; i<characters.Length; i++ ){
				
				if( this == characters[i] ){
					continue;
				}
				
				if( characters[i].GetBattleCharaParam().base_psy > l ){
					l = characters[i].GetBattleCharaParam().base_psy;
					ret = characters[i];
				}
			
			}
			
			return ret;
			
		}
		
		//戦法ステータスが一番大きいキャラクターを取得（自分を含む）
		public BattleCharacter GetMostBasePsyLargeCharacterIncludeMyself( BattleCharacter[] characters ){
			
			// Highest base_psy including this character.
			BattleCharacter ret = null;
			
			float l = float.MinValue;
			
			for(int i=0; i<characters.Length; i++ ){
				
				if( characters[i].GetBattleCharaParam().base_psy > l ){
					l = characters[i].GetBattleCharaParam().base_psy;
					ret = characters[i];
				}
			
			}
			
			return ret;
			
		}
		
		//特殊ステータスが一番小さいキャラクターを取得（自分を除く）
		public BattleCharacter GetMostBaseSpeedSmallCharacter( BattleCharacter[] characters ){
			
			// Lowest base_speed, skipping this character; ties keep the earlier index.
			BattleCharacter ret = null;
			
			float s = float.MaxValue;
			
			for(int i=0; i<characters.Length; i++ ){
				
				if( this == characters[i] ){
					continue;
				}
				
				if( characters[i].GetBattleCharaParam().base_speed < s ){
					s = characters[i].GetBattleCharaParam().base_speed;
					ret = characters[i];
				}
				
			}
			
			return ret;
			
		}
		
		//特殊ステータスが一番小さいキャラクターを取得（自分を含む）
		public BattleCharacter GetMostBaseSpeedSmallCharacterIncludeMyself( BattleCharacter[] characters ){
			
			// Lowest base_speed including this character.
			BattleCharacter ret = null;
			
			float s = float.MaxValue;
			
			for(int i=0; i<characters.Length; i++ ){
				
				if( characters[i].GetBattleCharaParam().base_speed < s ){
					s = characters[i].GetBattleCharaParam().base_speed;
					ret = characters[i];
				}
				
			}
			
			return ret;
			
		}
		
		//特殊ステータスが一番大きいキャラクターを取得（自分を除く）
		public BattleCharacter GetMostBaseSpeedLargeCharacter( BattleCharacter[] characters ){
			
			// Highest base_speed, skipping this character.
			BattleCharacter ret = null;
			
			float l = float.MinValue;
			
			for(int i=0; i<characters.Length; i++ ){
				
				if( this == characters[i] ){
					continue;
				}
				
				if( characters[i].GetBattleCharaParam().base_speed > l ){
					l = characters[i].GetBattleCharaParam().base_speed;
					ret = characters[i];
				}
			
			}
			
			return ret;
			
		}
		
		//特殊ステータスが一番大きいキャラクターを取得（自分を含む）
		public BattleCharacter GetMostBaseSpeedLargeCharacterIncludeMyself( BattleCharacter[] characters ){
			
			// Highest base_speed including this character.
			BattleCharacter ret = null;
			
			float l = float.MinValue;
			
			for(int i=0; i<characters.Length; i++ ){
				
				if( characters[i].GetBattleCharaParam().base_speed > l ){
					l = characters[i].GetBattleCharaParam().base_speed;
					ret = characters[i];
				}
			
			}
			
			return ret;
			
		}
		
		//特定のサブ属性を持ったキャラクターのみで構成された配列を作る
		public static BattleCharacter[] GetHaveSubAttrCharacters( BattleCharacter[] characters, GameParameter.CharacterParam.CharaSubAttr sub_attr ){
			
			// The scratch array is sized to the input as an upper bound on matches. c counts the
			// matches and is the next free slot, so matches are packed at the front in their
			// original order.
			BattleCharacter[] tmp = new BattleCharacter[characters.Length];
			
			int c = 0;
			
			for(int i=0; i<characters.Length; i++ ){
							
				if( characters[i].IsHaveSubAttr(sub_attr) ){
					tmp[c] = characters[i];
					c++;
				}
				
			}
			
			// Copies the c matches into an exact-size array. No match gives an empty array, not
			// null.
			BattleCharacter[] ret = new BattleCharacter[c];
			
			for(int i=0; i<c; i++ ){
							
				ret[i] = tmp[i];
			
			}
			
			return ret;
			
		}
		
		//================================================
		//戦闘開始時にリセットされる項目
		//================================================
		public void StateReset(){
			
			// Animator parameters are reset before the "Fw" state is played directly, so old
			// triggers or integers cannot move the character out of it at once.
			animatorParamReset();
			m_animator.Play( "Fw" );
			
			m_win = false;
			m_lose = false;
			m_start_in = false;
			
			m_apparent_death = false;
			
			// Both hashes go back to -1, and no sequence is requested or held, so sequence
			// tracking for the new battle starts from nothing.
			m_current_seq_hash = -1;
			m_current_anime_hash = -1;
			
			m_request_seq_state = SeqState.NONE;
			
			m_current_seq_obj = null;
			
			m_body_hit_player = false;
			m_body_hit_vs = false;
			
			m_attack_hit = false;
			
			m_line_positioning = false;
			
			m_formation_outside = false;
			
			m_remove_attack_target = false;
			
			m_end_start_in = false;
			
			
			// SetCollision re-enables only m_hit_collider. Child colliders that ChangeSequenceWin
			// or ChangeSequenceLose disabled are not turned back on here.
			resetStatus();
			SetCollision( true );
			
		}
		
		//蘇生中フラグを立てる
		public void SetStartResurrection(){
			
			// True death blocks resurrection. Only an apparently dead character is marked as
			// resurrecting, and its hit collider comes back only when m_resulection_stamina is
			// zero or more.
			if ( IsDeath() ) { return; }
			
			if( m_apparent_death ){
				
				m_resurrecting = true;
				
				if( m_resulection_stamina >= 0 ){
					SetCollision( true );
				}
				
			}
			
		}
		
		//蘇生完了
		public void SetResurrection(){
			
			// Clears both apparent-death and resurrecting flags unless truly dead. Unlike
			// SetStartResurrection it does not require apparent death and does not touch
			// collision.
			if ( IsDeath() ) { return; }
			
			m_apparent_death = false;
			m_resurrecting = false;
			
		}
		
		//とりあえず当たり判定切り替えとく
		public void SetCollision( bool on ){
			
			// Only the single hit collider is toggled. Other colliders under the object keep their
			// state.
			m_hit_collider.enabled = on;
			
		}
		
		//デバッグ用
		public void SetDisp( bool on ){
			
			// The parameterless GetComponentsInChildren skips children on inactive GameObjects, so
			// their renderers are not switched.
			Renderer[] renders =  this.GetComponentsInChildren<Renderer>();
			
			foreach(Renderer render in renders){
				
				render.enabled = on;
				
			}
			
		}
		
		
		//必殺発動コマンド発動終了時にリセットされる項目
		//アクティブスキルが発動している間はレイヤーをCactorModelに切り替える仕様になりました。
		public void SetActiveSkillState( bool on, bool layer_change = false, bool invincible = true ) {
			// && binds tighter than ||, so this is three alternatives: a player with player demos
			// enabled, an enemy with enemy demos enabled, or an enemy during the boss
			// counter-chance act. Turning the state off does not restore PauseLevel.
			if( on ) {
				if( !IsEnemy() && BattleSystemManager.GetInstance().PlayerActiveDemoEnable || IsEnemy() && BattleSystemManager.GetInstance().EnemyActiveDemoEnable || (IsEnemy() && BattleSystemManager.GetInstance().IsCounterChanceBossAct()) ) {
					PauseLevel = 267;
				}
				
				m_active_skill = true;
				// The use timer restarts each time the skill state turns on.
				m_active_skill_use_timer = 0f;
				
				if( layer_change ) {
					BattleSystemManager.SetLayerAllLevels( this.gameObject, 9 );	//アクティブスキル実行時レイヤー
				}
				
				// Invincibility is a flag plus a disabled hit collider. The damage checks below
				// read the flag through IsActiveSkillActorInvincible.
				if( invincible ) {
					m_active_skill_actor_invincible = true;
					SetCollision(false);
				}
			}
			else {
				m_active_skill = false;
				
				if( layer_change ) {
					BattleSystemManager.SetLayerAllLevels( this.gameObject, 0 );
				}
				
				// Collision is re-enabled when the state turns off even if it was not disabled on
				// entry.
				SetCollision(true);
				
				m_active_skill_actor_invincible = false;
			}
			
		}
		
		//カメラからの移動制限を考えず、とにかく実行キャラのレイヤーに設定する
		public void SetNormalLayer() {
			
			// Sets layer 0 directly, bypassing the layer_change logic of SetActiveSkillState.
			BattleSystemManager.SetLayerAllLevels( this.gameObject, 0 );
			
		}
		
		//戦闘中の戻り位置をセット
		public void SetBattleBasePos(){
			
			// Uses localPosition, so the stored base position is in parent space.
			Vector3 pos = transform.localPosition;
			
			SetBattleBasePos( pos );
			
		}
		public void SetBattleBasePos( Vector3 set_pos ){
			
			// Flattened to the ground and clamped to the battle area on each axis. If
			// BattleMoveLimitX were 10, an x of 12 would be stored as 10 and -12 as -10.
			set_pos.y = 0f;
			
			set_pos.x = Mathf.Clamp( set_pos.x, -BattleSystemManager.BattleMoveLimitX, BattleSystemManager.BattleMoveLimitX );
			
			set_pos.z = Mathf.Clamp( set_pos.z, -BattleSystemManager.BattleMoveLimitZ, BattleSystemManager.BattleMoveLimitZ );
			
			BattleBasePos = set_pos;
			
		}
		
		//========================================================
		//前列フィールド位置
		//========================================================
		public void SetBattleFrontLinePos( Vector3 set_pos ){
			
			// Same flatten and clamp as SetBattleBasePos, stored as the front-line position.
			set_pos.y = 0f;
			
			set_pos.x = Mathf.Clamp( set_pos.x, -BattleSystemManager.BattleMoveLimitX, BattleSystemManager.BattleMoveLimitX );
			
			set_pos.z = Mathf.Clamp( set_pos.z, -BattleSystemManager.BattleMoveLimitZ, BattleSystemManager.BattleMoveLimitZ );
			
			BattleFrontLinePos = set_pos;
			
		}
		//更新可能フラグ解除
		public void ClearBattleFrontPos(){
			
			// Clears only the update flag; BattleFrontLinePos keeps its last value.
			m_battle_front_line_pos_update = false;
			
		}
		
		//========================================================
		//Stateシーケンス
		//========================================================
		//ステートリクエスト（スクリプトで使用
		public void ChangeSeqStateRequest( BattleCharacter.SeqState seq_state ){
			
			// Only records the request; nothing switches here. Any request other than START_IN
			// also clears m_start_in.
			m_request_seq_state = seq_state;
			
			if( seq_state != SeqState.START_IN )	{	m_start_in = false;	}
			
		}
		
		//ステート切り替え
		public void ChangeAnimatorState( BattleCharacter.AnimatorStateID state_id ){
			
			// A zero-length CrossFade switches to the target state at once, without blending.
			m_animator.CrossFade( GetAnimatorStateHash( state_id ), 0f );
			
		}
		public void ChangeAnimatorState( BattleCharacter.SeqState state_id ){
			
			// Maps the sequence state to its animator state first, then switches the same way.
			m_animator.CrossFade( GetAnimatorStateHash( GetAnimatorState(state_id) ), 0f );
			
		}
		
		//======================================
		//アニメーションセット
		//======================================
		//マルチアニメーションのループ番号を設定
		public void SetMultiAnimeProgressNo( int num ){
			
			// "play_motion_no" is the same integer the attack, passive and active paths set to
			// their first motion.
			m_animator.SetInteger( "play_motion_no", num );
			
		}
		
		//マルチアニメーションのループ番号を次に設定
		public void SetMultiAnimeProgressNext(){
			
			// Read-modify-write on the animator integer, with no upper bound applied here.
			int num = m_animator.GetInteger("play_motion_no");
			
			m_animator.SetInteger( "play_motion_no", num + 1 );
			
		}
		
		//マルチアニメーションのループ切り替えトリガー
		public void SetMultiAnimeImmediateTrigger(){
			
			m_animator.SetTrigger( "t_change_immediate" );
			
		}
		
		//マルチアニメーションのループ番号を次に設定して即切り替えトリガー
		public void SetMultiAnimeProgressNextImmediate(){
			
			// Advances the motion number and fires the immediate-change trigger together, so the
			// transition uses the new number.
			int num = m_animator.GetInteger("play_motion_no");
			
			m_animator.SetInteger( "play_motion_no", num + 1 );
			m_animator.SetTrigger( "t_change_immediate" );
			
		}
		
		//アニメーションの終了をチェック
		public bool IsCurrentAnimationEnd(){
			
			// During a transition the next state's info is used. Outside one, Unity returns an
			// empty struct with nameHash 0, so the current state is read instead. normalizedTime
			// of 1 or more means at least one full play, and on a looping state it keeps growing.
			// Only layer 0 is checked.
			AnimatorStateInfo state = CharacterAnimator.GetNextAnimatorStateInfo(0);
			
			if( state.nameHash == 0 ){
				
				state = CharacterAnimator.GetCurrentAnimatorStateInfo(0);
				
			}
			
			if( state.normalizedTime >= 1.0f ){
				return true;
			}
			
			return false;
			
		}
		
		//途中フレーム経過をチェック
		public bool IsCurrentAnimationProgress( float frame ){
			
			// frame is compared with normalized time, not a frame count; 0.5 means the state is at
			// least half played.
			AnimatorStateInfo state = CharacterAnimator.GetNextAnimatorStateInfo(0);
			
			if( state.nameHash == 0 ){
				
				state = CharacterAnimator.GetCurrentAnimatorStateInfo(0);
				
			}
			
			if( state.normalizedTime >= frame ){
				return true;
			}
			
			return false;
			
		}
		
		//途中フレーム経過の時間を返す
		public float IsCurrentAnimationProgressTime(){
			
			// Returns the raw normalized time of the next or current state on layer 0, chosen as
			// in IsCurrentAnimationEnd.
			AnimatorStateInfo state = CharacterAnimator.GetNextAnimatorStateInfo(0);
			
			if( state.nameHash == 0 ){
				
				state = CharacterAnimator.GetCurrentAnimatorStateInfo(0);
				
			}
			return state.normalizedTime;
			
		}
		
		//ライティングのいじり
		public void SetLightSetting( Vector4 vec ) {
			// No-op without a model. Only the first SkinnedMeshRenderer found is changed, and
			// Renderer.material gives that renderer its own material instance.
			if( m_model == null )   {   return; }
			SkinnedMeshRenderer skin = m_model.GetComponentInChildren<SkinnedMeshRenderer>();
			
			if( skin != null )  {
				skin.material.SetVector( "_LitDir", vec );
			}
		}
		
		public int GetSequenceIntParam( int no ){
			// Reads the parameter for whichever sequence state is current.
			return GetSequenceIntParam( SequenceState, no );
		}
		
		public float GetSequenceFloatParam( int no ){
			return GetSequenceFloatParam( SequenceState, no );
		}
		
		public int GetSequenceIntParam( BattleCharacter.SeqState seq_state, int no ){
			
			// Bounds checks on the sequence index, then on the parameter index. Out of range logs
			// an error and returns 0 instead of throwing. Example: with 5 seq_param entries and a
			// state that casts to 7, the first check fires.
			if( m_chara_setting.seq_param.Length <= (int)seq_state ){
				
				DebugLog.System( "BattleCharacter::GetSequenceIntParam() SeqParam Error", DebugLog.Level.ERROR );
				
				return 0;
				
			}
			
			if( m_chara_setting.seq_param[ (int)seq_state ].int_param.Length <= no ){
				
				DebugLog.System( "BattleCharacter::GetSequenceIntParam() SeqState:" + seq_state.ToString() + " IntParam Error", DebugLog.Level.ERROR );
				
				return 0;
				
			}
			
			return m_chara_setting.seq_param[ (int)seq_state ].int_param[ no ];
			
		}
		
		/// <summary>
		/// Same two bounds checks as the int version, over float_param, returning 0.0f on failure.
		/// </summary>
		public float GetSequenceFloatParam( BattleCharacter.SeqState seq_state, int no ){
			
			if( m_chara_setting.seq_param.Length <= (int)seq_state ){
				
				DebugLog.System( "BattleCharacter::GetSequenceFloatParam() SeqParam Error", DebugLog.Level.ERROR );
				
				return 0.0f;
				
			}
			
			if( m_chara_setting.seq_param[ (int)seq_state ].float_param.Length <= no ){
				
				DebugLog.System( "BattleCharacter::GetSequenceFloatParam() SeqState:" + seq_state.ToString() + " FroatParam Error", DebugLog.Level.ERROR );
				
				return 0.0f;
				
			}
			
			return m_chara_setting.seq_param[ (int)seq_state ].float_param[ no ];
			
		}
		
		//======================================
		//シーケンスを変えようとする
		//======================================
		//登場ステート
		public bool ChangeSequenceStartIn(){
			
			// Refuses when dead or already entering. Plays the START_IN animator state directly
			// instead of going through a trigger.
			if( IsDeath() || IsStartIn() ){	return false;	}
			
			ChangeAnimatorState( SeqState.START_IN );
			
			return true;
			
		}
				
		//攻撃ステート
		public bool IsChangeSequenceAttack(){
			
			// Cheap flag checks come first, and the current sequence object is asked only after
			// all of them pass.
			if( !AttackEnable ){
				return false;
			}
			
			if( GetEnemyParty().IsWipeOut() ){	return false;	}
			
			//カントリー待ちアクティブ発動時は発動しない
			if( m_active_skill || BattleSystemManager.GetInstance().IsActiveAct() ){	return false;	}
			
			if( IsDeath() || IsApparentDeath() || IsWin() || IsLose() || IsStartIn() || IsAbsorbActionLimit() || IsStun() ){ return false; }
			// An ailment stop blocks attacks unless it is CAPTURE. The passive and active checks
			// make no such exception.
			if( AilmentStopType != StatusAilmentStopType.NONE && AilmentStopType != StatusAilmentStopType.CAPTURE )	{	return false;	}
			
			if( m_current_seq_obj.IsExecutableAttack() ){
				return true;
			}
			
			return false;
			
		}
		
		public bool ChangeSequenceAttack(){
			
			// Silence blocks only attacks whose attribute is PK, and it is tested after the
			// general check. The steps then go in order: fire the trigger, set the motion count,
			// start from motion 1, re-pick a missing or dead target, clear hit records, add SP.
			if( IsChangeSequenceAttack() ){
				
				//サイレント状態なら発動しない
				if( IsSilence() && m_attack_atk_param.atk_attr == BattleSkillParam.AttackAttr.PK ) {
					return false;
				}
				
				m_animator.SetTrigger( "t_attack" );
				
				//使用するアニメーション番号を設定（これまでのアニメーションの場合は記述していないとなぜかデフォルトが2になってしまった
				m_animator.SetInteger( "use_motion_num", m_chara_setting.attack_motion_num );
				
				//先頭モーションに設定
				m_animator.SetInteger( "play_motion_no", 1 );
				
				if( AttackTarget == null || AttackTarget.IsDeath() ){
					setAttackTarget();
				}
				
				ClearAttackHit();
				addSPAttackCommon();
				
				return true;
				
			}
			
			return false;
			
		}
		
		//パッシブスキル
		public bool IsUsablePassiveSkill( int no ){
			
			// An index past the array returns false instead of throwing.
			if( no >= m_battle_chara_param.passive_skill_usable.Length ){ return false; }
			
			return m_battle_chara_param.passive_skill_usable[no];
			
		}
		
		public bool IsChangeSequencePassiveSkill( int no ){
			
			// Unlike the attack check, apparent death is not in the early-out list and confusion
			// is. An apparently dead character is then judged by the sequence object's separate
			// apparent-death test before the normal one.
			if( !PassiveSkillEnable ){
				return false;
			}
			
			if( GetEnemyParty().IsWipeOut() ){	return false;	}
			
			//カントリー待ちアクティブ発動時は発動しない
			if( m_active_skill || BattleSystemManager.GetInstance().IsActiveAct() ){	return false;	}
			
			if( IsDeath() || IsWin() || IsLose() || IsStartIn() || IsAbsorbActionLimit() || IsStun() || IsConfusion() ){ return false; }
			if( AilmentStopType != StatusAilmentStopType.NONE )	{	return false;	}
			
			if( !IsUsablePassiveSkill(no) )	{	return false;	}
			
			//死んだふりパッシブスキルはチェックを違うところから
			if( IsApparentDeath() && m_current_seq_obj.IsExecutableApparentDeathPassiveSkill() ){
				return true;
			}
			
			if( m_current_seq_obj.IsExecutablePassiveSkill() ){
				return true;
			}
			
			return false;
			
		}
		
		public bool ChangeSequencePassiveSkill( int no ){
			
			// Passive motions start at 0, while attack and active start at 1. "passive_no" picks
			// the motion set before "t_passive" fires, and the target is chosen before hit records
			// are cleared.
			if( IsChangeSequencePassiveSkill(no) ){
				
				//サイレント状態なら発動しない
				if( IsSilence() && m_passive_atk_params[no].atk_attr == BattleSkillParam.AttackAttr.PK ) {
					return false;
				}
				
				//使用するアニメーション番号を設定（これまでのアニメーションの場合は記述していないとなぜかデフォルトが2になってしまった
				m_animator.SetInteger( "use_motion_num", m_chara_setting.passive_motion_num[no] );
				
				//先頭モーションに設定
				m_animator.SetInteger( "play_motion_no", 0 );
				
				//使用モーションを設定
				m_animator.SetInteger( "passive_no", no );
				
				m_animator.SetTrigger( "t_passive" );
				
				//ターゲットを設定
				setPassiveTarget(no);
				
				ClearAttackHit();
				addSPAttackCommon();
				
				return true;
				
			}
			
			return false;
			
		}
		
		//アクティブスキル
		public bool IsUsableActiveSkill(){
			
			// Returns the stored flag as is.
			return m_battle_chara_param.active_skill_usable;
			
		}
		
		public bool IsChangeSequenceActiveSkill(){
			
			// Needs the start-in end flag, no wave-start scene, no counter-chance act on either
			// side, and IsActiveAct false when called with the negation of m_enemy.
			if( !ActiveSkillEnable ){
				return false;
			}
			
			if( GetEnemyParty().IsWipeOut() ){	return false;	}
			
			//演出に入って一定時間後から
			if( !m_end_start_in )	{	return false;	}
			
			//アクティブスキル発動時のウェーブ開始演出部分では発動しない
			if( BattleSystemManager.GetInstance().IsWaveStartAdv() ){	return false;	}
			
			//カウンターチャンス待ちの敵中にはSPが溜まっても発動しない
			if( BattleSystemManager.GetInstance().IsCounterChanceBossAct() || BattleSystemManager.GetInstance().IsCounterChancePlayerAct() ){	return false;	}
			
			//カントリー待ちアクティブ発動時は発動しない
			if( BattleSystemManager.GetInstance().IsActiveAct(!m_enemy) ){	return false;	}
			
			if( IsDeath() || IsApparentDeath() || IsWin() || IsLose() || IsStartIn() || IsAbsorbActionLimit() || IsStun() || IsConfusion() ){ return false; }
			if( AilmentStopType != StatusAilmentStopType.NONE )	{	return false;	}
			
			// SP must have reached SP_MAX; any lower value blocks the skill.
			if( sp < BattleCharaParam.SP_MAX )	{	return false;	}
			
			if( m_active_skill )	{	return false;	}
			
			if( !IsUsableActiveSkill() ) {	return false;	}
			
			//サイレント状態なら発動しない
			if( IsSilence() && m_active_atk_param.atk_attr == BattleSkillParam.AttackAttr.PK ) {
				return false;
			}
			
			if( m_current_seq_obj.IsExecutableActiveSkill() ){
				return true;
			}
			
			return false;
			
		}
		
		public bool ChangeSequenceActiveSkill(){
			
			// Sets up charge data, then picks one of three launches: boss counter chance, player
			// counter chance or a normal active skill. Each launch decides layer_change and
			// invincible, and SetActiveSkillState then applies them.
			if( IsChangeSequenceActiveSkill() ){
				
				//使用するアニメーション番号を設定（これまでのアニメーションの場合は記述していないとなぜかデフォルトが2になってしまった
				m_animator.SetInteger( "use_motion_num", m_chara_setting.active_motion_num );
				//先頭モーションに設定
				m_animator.SetInteger( "play_motion_no", 1 );
					
				//チャージスキルであるかどうか
				if( IsChargeActiveSkill() ) {
					m_animator.SetInteger( "active_charge_no", m_chara_setting.active_skill_charge_mtn_no );	//チャージ中のアニメーション番号を設定（0の場合デフォルト
					
					// The charge starts full with its timer not yet running. ActiveSkillChargeEnd
					// later turns the time used up into a power scale.
					m_active_skill_charge_rest_time = m_chara_setting.active_skill_charge_max_time;
					m_active_skill_charge_time_start = false;
				}
				else {
					m_animator.SetInteger( "active_charge_no", -1 );	//チャージ中のアニメーション番号を設定（0の場合デフォルト
					
					// A non-charge skill keeps no remaining charge time.
					m_active_skill_charge_rest_time = 0.0f;
					m_active_skill_charge_time_start = false;
				}
					
				bool layer_change = false;
				bool invincible = false;
				
				// An enemy in a boss battle whose opposing party has an SP-max member takes the
				// boss counter chance when one can run. It becomes invincible but stays on its
				// layer.
				if( IsEnemy() && BattleSystemManager.GetInstance().IsBoss() && GetEnemyParty().IsHaveSpMax() && BattleSystemManager.GetInstance().IsExecutableCounterChance() ){
					
					m_animator.SetTrigger( "t_counter_boss" );	//敵がアクティブスキルを使おうとカウンターチャンス中の敵の実行権利を所持チェック。持っていたらカウンターチャンス実行
					BattleSystemManager.GetInstance().StartCounterChanceBossActiveAct( m_player_no );
					
					layer_change = false;
					invincible = true;
				}
				else if( !IsEnemy() && IsAvailableCounterChanceActiveSkill() ){
					
					BattleSystemManager.GetInstance().StartCounterChancePlayerActiveAct( m_player_no );							//味方がカウンターチャンスを行わせようとする
					m_animator.SetTrigger( "t_counter_player" );
					
					CounterChanceActiveSkill = true;				//このアクティブスキルがカウンターチャンス行動かどうかのフラグを立てる
					ClearCounterChanceActiveSkill();				//カウンターチャンス用の情報をクリア
					
					layer_change = true;
					invincible = true;
				}
				else{
					
					//通常のアクティブスキル
					m_animator.SetTrigger( "t_active" );
					
					// The layer change happens only when StartActiveAct returns true, and
					// invincibility follows the same result.
					layer_change = BattleSystemManager.GetInstance().StartActiveAct( m_enemy, m_player_no );
					invincible = layer_change;
					
					//パーティクル再生生成
					BattleEffectChargeSkill.CreateEffectChargeSkill( this, BattleEffectChargeSkill.EffectType.ACTIVE );
				}
				
				//アクティブスキル中の状態へ
				SetActiveSkillState( true, layer_change, invincible );
				
				//ターゲットの設定
				setActiveTarget();
				
				//当たり判定初期化
				ClearAttackHit();
				
				BattleEffectCamPosBillboard.CreateEffectActiveSkill( this );
				
				//SE再生
				PlaySECommon( "CMN_CHARGE_SKILL_RELEASE" );
				
				//SPを加算
				addSPAttackCommon();
				
				return true;
				
			}
			return false;
		}
		
		//チャージスキルの威力を反映させ、チャージ状態を解除する
		public void ActiveSkillChargeEnd() {
			
			// Linear interpolation from base to max scale by the fraction of charge time used.
			// Example: base 1, max 2, max_time 3, rest 1 gives 1 + (1*2)/3 ≈ 1.667. A rest of 0
			// gives the max scale, and the full rest gives the base scale.
			m_active_skill_charge_scale = m_chara_setting.active_skill_charge_base_scale + ( ( (m_chara_setting.active_skill_charge_max_scale - m_chara_setting.active_skill_charge_base_scale) * (m_chara_setting.active_skill_charge_max_time - m_active_skill_charge_rest_time) ) / m_chara_setting.active_skill_charge_max_time );
			m_active_skill_charge_rest_time = 0.0f;
			m_animator.SetInteger( "active_charge_no", -1 );
			
		}
		
		//勝利ステート
		public bool IsChangeSequenceWin(){
			
			// A character using an active skill cannot enter the win state.
			if( IsDeath() || IsWin() || IsLose() || IsStartIn() || m_active_skill ){ return false; }
			
			if( m_current_seq_obj.IsExecutableWin() ){
				return true;
			}
			
			return false;
			
		}
		
		public bool ChangeSequenceWin( bool last_wave ){
			
			if( IsChangeSequenceWin() ){
				
				// Every child collider is disabled, including the hit collider, so the winner
				// takes no further hits.
				Collider[] colliders = this.gameObject.GetComponentsInChildren<Collider>();
				
				foreach(Collider collider in colliders){
					collider.enabled = false;
				}
				
				m_animator.SetTrigger( "t_win" );
				m_animator.SetBool( "b_win_last_wave", last_wave );			//継続フラグ設定
				
				m_win = true;
				
				//勝利位置の移動
				SetWinPosition( last_wave );
				
				return true;
			}
			
			return false;
			
		}
		
		public bool IsWinActEnd(){
			
			// Reads only the current state, not a transition target, and matches either of two win
			// state hashes.
			AnimatorStateInfo state = m_animator.GetCurrentAnimatorStateInfo(0);
			
			if ( state.nameHash == GetAnimatorLayerStateHash( AnimatorStateID.Win_2 )
				|| state.nameHash == GetAnimatorLayerStateHash( AnimatorStateID.WinFw )
				)	{
				return true;
			}
			
			return false;
			
		}
		
		//敗北ステート
		public bool IsChangeSequenceLose(){
			
			// Same guards as the win check, except that an active skill does not block losing.
			if( IsDeath() || IsWin() || IsLose() || IsStartIn() ){ return false; }
			
			if( m_current_seq_obj.IsExecutableLose() ){
				return true;
			}
			
			return false;
			
		}
		
		public bool ChangeSequenceLose(){
			
			if( IsChangeSequenceLose() ){
				
				// Every child collider is disabled before the lose trigger fires.
				Collider[] colliders = this.gameObject.GetComponentsInChildren<Collider>();
				
				foreach(Collider collider in colliders){
					collider.enabled = false;
				}
				
				m_animator.SetTrigger( "t_lose" );
				
				m_lose = true;
				
				return true;
				
			}
			
			return false;
			
		}
		
		//体押しステート
		public bool IsExecutableBodyPush(){
			
			// Decided entirely by the current sequence object.
			if( m_current_seq_obj.IsExecutableBodyPush() ){
				return true;
			}
			
			return false;
			
		}
		
		public bool IsExecutableUpdateFrontLine(){
			
			// Decided entirely by the current sequence object.
			if( m_current_seq_obj.IsExecutableUpdateFrontLine() ){
				
				return true;
				
			}
			
			return false;
			
		}
		
		//当たり and 弱ダメージステート
		public bool IsChangeSequenceDamage() {
			// Normal damage is refused while down or already blown away, as well as in end or
			// entry states.
			if( IsDown() || IsBlow() || IsDeath() || IsApparentDeath() || IsWin() || IsLose() || IsStartIn() ) { return false; }
			
			if( IsActiveSkillActorInvincible() ) {	return false;	}		//使用時に一発目ダメージを喰らうと不具合（連続攻撃時に前方に移動してしまう）
			
			return true;
			
		}
		
		public bool ChangeSequenceDamage() {
			if( IsChangeSequenceDamage() ) {
				
				m_animator.SetTrigger( "t_damage" );
				
				return true;
			}
			return false;
		}
		
		//強い吹き飛ばしステートに飛ばす
		public bool IsChangeSequenceDamageBlow() {
			// The strong blow is allowed while down, but not while stoned.
			if( IsDeath() || IsApparentDeath() || IsWin() || IsLose() || IsStartIn() || IsStone() ) { return false; }
			
			if( IsActiveSkillActorInvincible() ) {	return false;	}		//使用時に一発目ダメージを喰らうと不具合（連続攻撃時に前方に移動してしまう）
			
			return true;
			
		}
		
		public bool ChangeSequenceDamageBlow() {
			if( IsChangeSequenceDamageBlow() ) {
				
				m_animator.SetTrigger( "t_damage_blow" );
				
				return true;
			}
			return false;
		}
		
		//強い吹き飛ばし2ステートに飛ばす
		public bool IsChangeSequenceDamageAnotherBlow() {
			// Allowed while down or stoned; only the shared end, entry and invincibility guards
			// apply.
			if( IsDeath() || IsApparentDeath() || IsWin() || IsLose() || IsStartIn() ) { return false; }
			
			if( IsActiveSkillActorInvincible() ) {	return false;	}		//使用時に一発目ダメージを喰らうと不具合（連続攻撃時に前方に移動してしまう）
			
			return true;
			
		}
		
		public bool ChangeSequenceDamageAnotherBlow() {
			if( IsChangeSequenceDamageAnotherBlow() ) {
				
				// The character is lifted to a fixed height. Outside boss battles it is also moved
				// to a fixed depth of ±5.1, with the sign chosen by IsBattleAreaEnemy; in boss
				// battles z is kept.
				Vector3 pos = transform.position;
				
				pos.y = 7f;
				
				if( !BattleSystemManager.GetInstance().IsBoss() ){
					if( !GetMyParty().IsBattleAreaEnemy() ){
						pos.z = -5.1f;
					}
					else {
						pos.z = 5.1f;
					}
				}
				
				transform.position = pos;
				
				m_animator.SetTrigger( "t_damage_another_blow" );
				
				return true;
			}
			return false;
		}
		
		//強い吹き飛ばし2ステートジ真ブラウに飛ばす
		public bool IsChangeSequenceDamageJmnAnotherBlow() {
			if( IsDeath() || IsApparentDeath() || IsWin() || IsLose() || IsStartIn() || IsActiveSkillActorInvincible() ) { return false; }
			
			return true;
			
		}
		
		public bool ChangeSequenceDamageJmnAnotherBlow() {
			if( IsChangeSequenceDamageJmnAnotherBlow() ) {
				
				// Same lift as the other blow, but the depth is ±1.6 with the sign reversed
				// relative to it.
				Vector3 pos = transform.position;
				
				pos.y = 7f;
				
				if( !BattleSystemManager.GetInstance().IsBoss() ){
					if( !GetMyParty().IsBattleAreaEnemy() ){
						pos.z = 1.6f;
					}
					else {
						pos.z = -1.6f;
					}
				}
				
				transform.position = pos;
				
				m_animator.SetTrigger( "t_damage_another_blow" );
				
				// Outside boss battles the moved position also becomes the clamped base position
				// to return to.
				if( !BattleSystemManager.GetInstance().IsBoss() ){
					SetBattleBasePos();
				}
				
				return true;
			}
			return false;
		}
		
		//強い吹き飛ばし2ステートム〜ウーに飛ばす
		public bool IsChangeSequenceDamageMuuAnotherBlow() {
			if( IsDeath() || IsApparentDeath() || IsWin() || IsLose() || IsStartIn() || IsActiveSkillActorInvincible() ) { return false; }
			
			return true;
			
		}
		
		public bool ChangeSequenceDamageMuuAnotherBlow() {
			if( IsChangeSequenceDamageMuuAnotherBlow() ) {
				
				Vector3 pos = transform.position;
				// The depth comes from the middle area between the two parties rather than a fixed
				// value, and is applied only outside boss battles.
				Vector3 center = BattleHitTargetParam.GetAreaCenter( BattleTargetSelectParam.AreaType.MIDDLE, GetMyParty(), GetEnemyParty() );
				
				pos.y = 7f;
				
				if( !BattleSystemManager.GetInstance().IsBoss() ){
					pos.z = center.z;
				}
				
				transform.position = pos;
				m_animator.SetTrigger( "t_damage_another_blow" );
				
				if( !BattleSystemManager.GetInstance().IsBoss() ){
					SetBattleBasePos();
				}
				
				return true;
			}
			return false;
		}
		
		//ノックバック（吹き飛びの弱い奴
		public bool IsChangeSequenceDamageKnockBack() {
			// Knockback shares the end, entry and invincibility guards of the blows.
			if( IsDeath() || IsApparentDeath() || IsWin() || IsLose() || IsStartIn() || IsActiveSkillActorInvincible() ) { return false; }
			
			return true;
			
		}
		
		public bool ChangeSequenceDamageKnockBack() {
			if( IsChangeSequenceDamageKnockBack() ) {
				
				m_animator.SetTrigger( "t_damage_kb" );
				
				return true;
			}
			return false;
		}
		
		
		//================================================
		//リセット
		//================================================
		//状態異常をリセット
		public void ClearAbnormalState() {
			// Clears the ailment stop type and ID, then zeroes the ailment timers.
			AilmentStopType = StatusAilmentStopType.NONE;
			Ailment = AilmentID.None;
			
			//ステータスの時間関係（かかりつづけてしまうものをスタン時以外リセットする
			m_ice_wait_timer = 0.0f;
			if( m_sustained_damage_timer > 0.0f ) {			//先にタイマーが切れるとオーラが変着しなくなる
				m_sustained_damage_timer = float.MinValue;
			}
			
			m_stun_timer = 0.0f;
			if( m_confusion_timer > 0.0f ) {				//先にタイマーが切れるとオーラが変着しなくなる
				m_confusion_timer = float.MinValue;
			}
			
			m_capture_timer = 0.0f;
			// Only a negative speed change, a slowdown, has its timer cleared; a speed-up keeps
			// running.
			if( m_change_act_speed_power < 0.0f ) {
				m_change_act_speed_timer = 0.0f;
			}
			
			m_silence_timer = 0.0f;
		}
		
		//エンチャント状態をリセット
		public void ClearEnchantState() {
			// Clears both speed timer and power whatever their sign, unlike ClearAbnormalState.
			m_change_act_speed_timer = 0.0f;
			m_change_act_speed_power = 0.0f;
			
			//ステータス上昇するやつ
			for( int i=0; i<(int)CharaParamChangeStatus.NUM; i++ ){
				m_chara_param_change_status_timer[i] = 0.0f;
				m_chara_param_change_status[i] = 0.0f;
				
				m_chara_param_add_change_status_timer[i] = 0.0f;
				m_chara_param_add_change_status[i] = 0.0f;
			}
			
			for( int i=0; i<(int)CharaParamBaseUpStatus.NUM; i++ ){
				m_chara_param_base_up_status_chara[i] = 0.0f;
				m_chara_param_base_up_status[i] = 0.0f;
			}
			
			
			//HP吸収付きアクティブスキルに依る行動制限
			m_hp_absorb_sum = 0.0f;
			m_hp_absorb_action_limit_atk_character = null;
			m_hp_absorb_action_limit_atk_seq = SeqState.NONE;
			
			//アクティブスキルのHP吸収行動制限
			m_hp_absorb_limit_int_timer = 0.0f;
			m_hp_absorb_limit_power = 0.0f;
			
			m_available_counter_chance_active_skill = false;
			
			//バリアのリセット
			resetBarrier();
			
		}

		
		//======================================
		//シーケンスの遷移（即時割込・ステートが変わっても処理を継続しているもの
		//主に状態異常の付加などなど
		//======================================
		//痛いステートにしようと思ってみる
		public bool IsChangeSequenceDamageStan() {
			// Stun is added only on top of an existing stop ailment other than ICE, and never
			// while already in STUN.
			if( IsDeath() || IsApparentDeath() || IsWin() || IsLose() || IsStartIn() ) { return false; }
			
			if( IsActiveSkillActorInvincible() ) {	return false;	}		//使用時に一発目ダメージを喰らうと不具合（連続攻撃時に前方に移動してしまう）
			
			//表示上の状態異常がかかっていない or すでにスタン状態である状態なら付加しない
			if( AilmentStopType == StatusAilmentStopType.NONE
				|| AilmentStopType == StatusAilmentStopType.ICE
				|| SequenceState == SeqState.STUN ){
				return false;
			}
			
			return true;
			
		}
		
		public bool ChangeSequenceDamageStun( bool no_anime ) {
			
			if( IsChangeSequenceDamageStan() ) {
				
				m_ice_wait_timer = 0.0f;			//氷状態のアニメーションを許さない
				
				// SetStun runs even when no_anime is true, but then the method returns false. The
				// return value tells whether the trigger fired, not whether stun was applied.
				SetStun();
				
				if( !no_anime ) {
					m_animator.SetTrigger( "t_stun" );
					
					return true;
				}
				
			}
			return false;
		}
		
		/// <summary>
		/// Same gate as the stun check, with invincibility folded into the first test.
		/// </summary>
		public bool IsChangeSequenceDamageSgaPassive2() {
			if( IsDeath() || IsApparentDeath() || IsWin() || IsLose() || IsStartIn() || IsActiveSkillActorInvincible() ) { return false; }
			
			//表示上の状態異常がかかっていない or すでにスタン状態である状態なら付加しない
			if( AilmentStopType == StatusAilmentStopType.NONE
				|| AilmentStopType == StatusAilmentStopType.ICE
				|| SequenceState == SeqState.STUN ){
				return false;
			}
			
			return true;
			
		}
		
		public bool ChangeSequenceDamageSgaPassive2() {
			// Fires the stun animation without calling SetStun.
			if( IsChangeSequenceDamageSgaPassive2() ) {
				
				m_ice_wait_timer = 0.0f;			//氷状態のアニメーションを許さない
				
				m_animator.SetTrigger( "t_stun" );
				
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// No ailment condition, only the shared end, entry and invincibility guards.
		/// </summary>
		public bool IsChangeSequenceDamageJmnPassive2() {
			if( IsDeath() || IsApparentDeath() || IsWin() || IsLose() || IsStartIn() || IsActiveSkillActorInvincible() ) { return false; }
			
			return true;
			
		}
		
		//時止めの停止ステートに飛ばす
		public bool IsChangeSequenceStoneStop() {
			// Needs an existing stop ailment of any type, and a blown-away character is refused.
			if( IsBlow() || IsDeath() || IsApparentDeath() || IsWin() || IsLose() || IsStartIn() || IsActiveSkillActorInvincible() ) { return false; }
			
			//表示上の状態異常がかかっていない状態なら付加しない
			if( AilmentStopType == StatusAilmentStopType.NONE ){
				return false;
			}
			
			return true;
			
		}
		
		public bool ChangeSequenceStoneStop() {
			if( IsChangeSequenceStoneStop() ) {
				
				// Overwrites whatever stop type was there with STONE, then requests STONE_STOP,
				// which also clears m_start_in.
				AilmentStopType = StatusAilmentStopType.STONE;
				ChangeSeqStateRequest( SeqState.STONE_STOP );
				
				PlaySECommon( "SE_COM_HIT_00" );
				
				return true;
			}
			return false;
		}
		
	}
}
