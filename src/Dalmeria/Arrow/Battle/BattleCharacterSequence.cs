/*
 * Defines the per-state sequences a BattleCharacter runs in battle: stopping under ailments,
 * winning or losing, running in at the start, leaving at the end, attack and skill motions, back
 * and front steps, boss counters and stone stop. Each sequence is a SeqBase with Init, Update and
 * Exit hooks and a static Factory that returns a new instance. The sequences move the character by
 * writing its Speed, MoveFront, Front, Gravity and move-target fields. They hand control back
 * through animator triggers or a ChangeSeqStateRequest call. Timed sequences count down with
 * BattleObjectManager.DeltaTime, and Update relies on the timers and targets that Init sets. The
 * file ends with a permission table that answers which actions may run in the FW state.
 */
using UnityEngine;

using static GameParameter;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Effect;


namespace Dalmeria.Arrow.Battle
{
	// 操作キャラクター.
	public partial class BattleCharacter
	{
		public partial class BattleSeqComStun : SeqBase
		{
			/// <summary>
			/// Polls the stun state on each call. While IsStun() is false, every call clears the
			/// stop type and sets "t_stun_end" again, and this repeats until the sequence is left.
			/// </summary>
			public override void Update()
			{
				if (!m_character.IsStun()) {
					m_character.AilmentStopType = StatusAilmentStopType.NONE;
					m_character.CharacterAnimator.SetTrigger("t_stun_end");
				}
			}
		}
		
		/// <summary>
		/// Holds the character still for a duration that depends on the kind of stop ailment, and
		/// restarts that duration if the ailment kind changes partway through.
		/// </summary>
		public class BattleSeqComStop : SeqBase
		{
			GameObject m_effect;
			/// <summary>
			/// The m_sa_stop_type value that setup last read. Update compares the live field
			/// against it to detect a newly applied stop ailment.
			/// </summary>
			StatusAilmentStopType m_prev_sa_stop_type;
			/// <summary>
			/// Time left before the stop ends, reduced by BattleObjectManager.DeltaTime on each
			/// Update.
			/// </summary>
			float m_timer;
			
			public BattleSeqComStop(BattleCharacter player, SeqState seq_state, SeqType seq_type)
				: base(player, seq_state, seq_type)
			{
			}
	
			/// <summary>
			/// Returns a new instance on each call. Every sequence class below repeats this static
			/// signature, so each can be created through the same shape of call.
			/// </summary>
			public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
			{
				return new BattleSeqComStop(character, seq_state, seq_type);
			}
			
			public override void Init()
			{
				//Speed
				m_character.Speed = 0.0f;
				// An airborne character gets a jump start with zero value and CharaDamageGravity,
				// so it comes down under gravity instead of staying frozen mid-air. The win, lose
				// and end-out sequences use the same branch.
				if (!m_character.GroundHit) {
					m_character.JumpStart(true, 0.0f , false);
					m_character.Gravity = BattleSystemManager.CharaDamageGravity;
				}

				m_character.PlaySECommon("CMN_STATE_FRZ_ON");

				// Clearing the field first keeps setup from deleting an effect left over from an
				// earlier use of this instance.
				m_effect = null;
				setup();
			}
			
			/// <summary>
			/// Clears the stop type whether or not the timer ran out, so leaving this sequence by
			/// any route releases movement.
			/// </summary>
			public override void Exit()
			{
				//移動制御を止める.
				m_character.AilmentStopType = StatusAilmentStopType.NONE;
			
				m_character.PlaySECommon("CMN_STATE_FRZ_OFF");
			}
			
			public override void Update()
			{
				// A new stop ailment arriving mid-stop, for example ICE followed by CAPTURE, makes
				// setup restart the timer at CaptureStopTime instead of finishing the remaining
				// ice time.
				if (m_character.m_sa_stop_type != m_prev_sa_stop_type) {
					setup();
				}

				//時間を止める.
				m_timer -= BattleObjectManager.DeltaTime;
				// Once the timer is at or below zero, this branch runs on every Update until the
				// sequence changes, and the trigger is set each time.
				if (m_timer <= 0.0f) {
					//移動制御を止める.
					m_character.AilmentStopType = StatusAilmentStopType.NONE;
					//Animation
					m_character.CharacterAnimator.SetTrigger("t_stop_end");
				}
			}

			/// <summary>
			/// Chooses the stop duration from the stop type. ICE uses IceStopTime and CAPTURE uses
			/// CaptureStopTime. Every other value, NONE included, falls to StoneStopTime.
			/// </summary>
			private void setup()
			{
				if (m_effect != null) {
					EffectManager.DeleteEffect(m_effect);
					m_effect = null;
				}

				// The duration is chosen from the AilmentStopType property, while the value
				// remembered below comes from the m_sa_stop_type field that Update compares
				// against.
				switch (m_character.AilmentStopType) {
				case StatusAilmentStopType.ICE:
					m_timer = BattleSystemManager.IceStopTime;
					break;
				case StatusAilmentStopType.CAPTURE:
					m_timer = BattleSystemManager.CaptureStopTime;
					break;
				default:
					m_timer = BattleSystemManager.StoneStopTime;
					break;
				}
					
				m_prev_sa_stop_type = m_character.m_sa_stop_type;
			}
		}

		/// <summary>
		/// Victory sequence. Init stops horizontal movement and brings an airborne winner down to
		/// the ground.
		/// </summary>
		public class BattleSeqComWin : SeqBase
		{
			int m_position_idx;

			public BattleSeqComWin(BattleCharacter player, SeqState seq_state, SeqType seq_type)
				: base(player, seq_state, seq_type)
			{
			}
			
			public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
			{
				return new BattleSeqComWin(character, seq_state, seq_type);
			}
			
			public override void Init()
			{
				BattleSystemManager bsm = BattleSystemManager.GetInstance();

				// 立ち位置が間違っていた場合は修正.
				m_character.Speed = 0.0f;

				// 空中で勝利してしまった場合の対応.
				if (!m_character.GroundHit) {
					m_character.JumpStart(true, 0.0f, false);
					m_character.Gravity = BattleSystemManager.CharaDamageGravity;
				}

				if (bsm.IsReplay()) {
					return;
				}

				if (m_character.ObjAttr != BattleObject.ObjectAttr.PLAYER) {
					return;
				}
			}

			public override void Exit()
			{
			}
			
			public override void Update()
			{
				if (BattleSystemManager.GetInstance().IsReplay()) {
					return;
				}

				if (m_character.ObjAttr != BattleObject.ObjectAttr.PLAYER) {
					return;
				}
			}
		}

		/// <summary>
		/// Variant of the victory sequence with the same ground handling in Init and no work per
		/// frame.
		/// </summary>
		public class BattleSeqComWinFw : SeqBase
		{
			public BattleSeqComWinFw(BattleCharacter player, SeqState seq_state, SeqType seq_type)
				: base(player, seq_state, seq_type)
			{
			}
			
			public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
			{
				return new BattleSeqComWinFw(character, seq_state, seq_type);
			}

			public override void Init()
			{
				// 立ち位置が間違っていた場合は修正.
				m_character.Speed = 0.0f;
				if (!m_character.GroundHit) {
					m_character.JumpStart(true, 0.0f , false);
					m_character.Gravity = BattleSystemManager.CharaDamageGravity;
				}
			}
			
			public override void Exit()
			{
			}
			
			public override void Update()
			{
			}
		}

		/// <summary>
		/// Defeat sequence. Init zeroes speed and drops an airborne character the same way the
		/// victory sequences do, and it does nothing per frame.
		/// </summary>
		public class BattleSeqComLose : SeqBase
		{
			public BattleSeqComLose(BattleCharacter player, SeqState seq_state, SeqType seq_type)
				: base(player, seq_state, seq_type)
			{
			}
			
			public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
			{
				return new BattleSeqComLose(character, seq_state, seq_type);
			}
			
			public override void Init()
			{
				// 立ち位置が間違っていた場合は修正.
				m_character.Speed = 0.0f;
				if (!m_character.GroundHit) {
					m_character.JumpStart(true, 0.0f , false);
					m_character.Gravity = BattleSystemManager.CharaDamageGravity;
				}
			}
			
			public override void Exit()
			{
			}
			
			public override void Update()
			{
			}
		}

		/// <summary>
		/// Runs the character from its start position to its battle line when the battle opens. It
		/// uses a faster move profile that Exit puts back.
		/// </summary>
		public class BattleSeqComStartIn : SeqBase
		{
			public BattleSeqComStartIn(BattleCharacter player, SeqState seq_state, SeqType seq_type)
				: base(player, seq_state, seq_type)
			{
			}
			
			public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
			{
				return new BattleSeqComStartIn(character, seq_state, seq_type);
			}

			public override void Init()
			{
				float target_z;
				if (BattleSystemManager.GetInstance().IsBoss()) {
					if (m_character.GetMyParty().IsBattleAreaEnemy()) {
						target_z = m_character.m_start_pos.z - BattleSystemManager.BossStageStartInTargetePosZ;
					} else {
						target_z = m_character.m_start_pos.z + BattleSystemManager.BossStageStartInTargetePosZ;
					}
				} else {
					target_z = BattleSystemManager.AreaForeFrontOffset(m_character.AreaType) +
						BattleSystemManager.StartInTargetPosZ;
					if (m_character.GetMyParty().IsBattleAreaEnemy()) {
						//なし
					} else {
						target_z = -target_z;
					}
				}
				if (m_character.GetMyParty().IsBattleAreaEnemy()) {
					m_character.MoveFront = Vector3.back;
				} else {
					m_character.MoveFront = Vector3.forward;
				}

				// 敵の前衛の初期位置を取得.
				BattleCharacter enemy_character =
					m_character.GetEnemyParty().GetForeFrontOrderNoCharacter();
				
				// 移動位置を設定.
				Vector3 pos_ofs = Vector3.zero;
				// In boss battles the offset stays zero, so the target is m_start_end_pos itself.
				if (BattleSystemManager.GetInstance().IsBoss()) {
					// 何もしない.
				} else {
				// The offset is the gap between the opposing front-order character's area and
				// FRONT. If AreaForeFrontOffset gave 2 for FRONT and 5 for BACK, a BACK opponent
				// would shift the target by 3 on z. A FRONT opponent leaves the offset at zero.
				if(enemy_character.AreaType==CharacterParam.AreaType.MIDDLE){
						pos_ofs.z=BattleSystemManager.AreaForeFrontOffset(CharacterParam.AreaType.MIDDLE)
								-BattleSystemManager.AreaForeFrontOffset(CharacterParam.AreaType.FRONT);	
				}else if(enemy_character.AreaType==CharacterParam.AreaType.BACK){
						pos_ofs.z=BattleSystemManager.AreaForeFrontOffset(CharacterParam.AreaType.BACK)
								-BattleSystemManager.AreaForeFrontOffset(CharacterParam.AreaType.FRONT);	
				}
					if (m_character.GetMyParty().IsBattleAreaEnemy()) {
						pos_ofs.z = -pos_ofs.z;
					}
				}
				// moveToTargetUpdate reads this target in Update.
				m_character.MoveTargetPosition = m_character.m_start_end_pos + pos_ofs;
				// Doubles the acceleration and top speed that Exit restores. Exit uses 0.29999998
				// and 3.0, which are exactly half of these.
				m_character.m_move_target_speed_acc = 0.59999996f;
				m_character.m_move_target_speed_max = 6.0f;
				
				// 移動エフェクト
				BattleEffectSmokeRun.CreateEffectSmokeRun(m_character, false);

				// Stays true only while this sequence is active. Exit clears it.
				m_character.m_start_in = true;
			}
			
			public override void Exit()
			{
				m_character.m_move_target_speed_acc = 0.29999998f;
				m_character.m_move_target_speed_max = 3.0f;

				m_character.m_start_in = false;

				// Only boss battles zero Speed and the animator "speed" float here. Other battles
				// keep whatever values the move left.
				if (BattleSystemManager.GetInstance().IsBoss()) {
					m_character.Speed = 0.0f;
					m_character.CharacterAnimator.SetFloat("speed", 0.0f);
				}
				// Runs after the move profile is restored and m_start_in is cleared, first setting
				// the base position and then choosing the attack target.
				m_character.SetBattleBasePos();

				m_character.setAttackTarget();
			}
			
			/// <summary>
			/// Advances the move first, then checks Speed. Any non-zero speed, in either sign,
			/// keeps the run going. Once Speed is exactly zero, "t_start_in_end" is set on this and
			/// every later Update.
			/// </summary>
			public override void Update()
			{
				m_character.moveToTargetUpdate();
				if (Mathf.Abs(m_character.Speed) > 0.0f) {
					return;
				}
				
				// Animation.
				m_character.CharacterAnimator.SetTrigger("t_start_in_end");
			}
		}
		
		/// <summary>
		/// Moves the character toward m_move_target_pos after the battle. An airborne character
		/// waits until it lands. The facing is blended back to the party's forward direction over
		/// ANGLE_ADJUST_TIME.
		/// </summary>
		public class BattleSeqComEndOut : SeqBase
		{
            public BattleSeqComEndOut(BattleCharacter player, SeqState seq_state, SeqType seq_type)
				: base(player, seq_state, seq_type)
			{
			}
			
			public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
			{
				return new BattleSeqComEndOut(character, seq_state, seq_type);
			}
			/// <summary>
			/// Seconds over which Front is blended back to the party's forward direction.
			/// </summary>
			const float ANGLE_ADJUST_TIME = 0.5f;

			/// <summary>
			/// True once the move toward the target has begun. It is false while an airborne
			/// character waits to land.
			/// </summary>
			bool m_end_out_start;
			float m_timer;

			public override void Init()
			{
				// Speed
				m_character.Speed = 0.0f;

				// 着地位置がずれていた場合は修正.
				if (!m_character.GroundHit) {
					m_character.JumpStart(true, 0.0f, false);
					m_character.Gravity = BattleSystemManager.CharaDamageGravity;
					m_end_out_start = false;
				} else {
					// Same fast profile as the run-in. MoveFront points from the current local
					// position to the target, y included. A target equal to the current position
					// gives a zero vector from normalized.
					m_character.m_move_target_speed_acc = 0.59999996f;
					m_character.m_move_target_speed_max = 6.0f;
					m_character.MoveFront = (m_character.m_move_target_pos - m_character.transform.localPosition).normalized;
					m_end_out_start = true;
				}

				// タイマー初期化.
				m_timer = 0.0f;

				// 移動エフェクト
				BattleEffectSmokeRun.CreateEffectSmokeRun(m_character, false);
			}
			
			/// <summary>
			/// Snaps both the move and facing directions to the party's forward axis. The next
			/// sequence then starts aligned even if the blend in Update had not finished.
			/// </summary>
			public override void Exit()
			{
				// 移動方向を前に向ける.
				if (m_character.GetMyParty().IsBattleAreaEnemy()) {
					m_character.MoveFront = Vector3.back;
					m_character.Front = Vector3.back;
				} else {
					m_character.MoveFront = Vector3.forward;
					m_character.Front = Vector3.forward;
				}
			}
			
			public override void Update()
			{
				// 着地したら移動開始.
				if (m_end_out_start) {
					m_character.moveToTargetUpdate();
				} else if (m_character.GroundHit) {
					m_character.m_move_target_speed_acc = 0.59999996f;
					m_character.m_move_target_speed_max = 6.0f;
					m_character.MoveFront = (m_character.m_move_target_pos - m_character.transform.localPosition).normalized;
					m_end_out_start = true;
				}

				// キャラクターの向きを前に戻す.
				Vector3 front;
				if (m_character.GetMyParty().IsBattleAreaEnemy()) {
					front = Vector3.back;
				} else {
					front = Vector3.forward;
				}
				// Clamping at ANGLE_ADJUST_TIME caps the blend ratio at 1, so after 0.5 s Front
				// equals the forward vector.
				m_timer += BattleObjectManager.DeltaTime;
				if (m_timer > ANGLE_ADJUST_TIME) {
					m_timer = ANGLE_ADJUST_TIME;
				}
				// Each component is blended with LerpAngle, which treats it as an angle in
				// degrees, from the current Front rather than from a fixed start. For example, at
				// 0.1 s the ratio is 0.2, so a z of -1 heading to 1 becomes -0.6 that frame, and
				// later frames move a growing share of what remains.
				m_character.Front = new Vector3(
					Mathf.LerpAngle(m_character.Front.x, front.x, m_timer / ANGLE_ADJUST_TIME),
					Mathf.LerpAngle(m_character.Front.y, front.y, m_timer / ANGLE_ADJUST_TIME),
					Mathf.LerpAngle(m_character.Front.z, front.z, m_timer / ANGLE_ADJUST_TIME));
			}
		}
		
		/// <summary>
		/// Attack sequence. It only chooses the multi-stage motion count from the character
		/// setting, and the animation drives everything after that.
		/// </summary>
		public class BattleSeqComAttack : SeqBase
		{
			public BattleSeqComAttack(BattleCharacter player, SeqState seq_state, SeqType seq_type)
                : base(player, seq_state, seq_type)
			{
			}
			
			public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
			{
				return new BattleSeqComAttack(character, seq_state, seq_type);
			}

			public override void Init()
			{
				// attack_motion_num comes from m_chara_setting.
				m_character.SetMultiAnimeProgressNo(m_character.m_chara_setting.attack_motion_num);
			}

			public override void Exit()
			{
			}

			public override void Update()
			{
			}
        }

        /// <summary>
        /// Active-skill sequence, set up the same way as the attack but using active_motion_num.
        /// </summary>
        public class BattleSeqComActive : SeqBase
        {
			public BattleSeqComActive(BattleCharacter player, SeqState seq_state, SeqType seq_type)
                : base(player, seq_state, seq_type)
            {
            }

			public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
			{
                return new BattleSeqComActive(character, seq_state, seq_type);
			}

            public override void Init()
            {
                m_character.SetMultiAnimeProgressNo(m_character.m_chara_setting.active_motion_num);
            }

            public override void Exit()
            {
            }

            public override void Update()
            {
            }
        }

        /// <summary>
        /// Passive skill 1 uses slot 0 of passive_motion_num. Passive 2 to 5 below use slots 1 to
        /// 4, so the array must hold at least as many entries as the highest passive sequence used.
        /// </summary>
        public class BattleSeqComPassive001 : SeqBase
        {
			public BattleSeqComPassive001(BattleCharacter player, SeqState seq_state, SeqType seq_type)
                : base(player, seq_state, seq_type)
            {
            }

			public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
			{
                return new BattleSeqComPassive001(character, seq_state, seq_type);
			}

            public override void Init()
            {
                m_character.SetMultiAnimeProgressNo(m_character.m_chara_setting.passive_motion_num[0]);
            }

            public override void Exit()
            {
            }

            public override void Update()
            {
            }
        }

        /// <summary>
        /// Passive skill 2, using slot 1.
        /// </summary>
        public class BattleSeqComPassive002 : SeqBase
        {
			public BattleSeqComPassive002(BattleCharacter player, SeqState seq_state, SeqType seq_type)
                : base(player, seq_state, seq_type)
            {
            }

			public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
			{
                return new BattleSeqComPassive002(character, seq_state, seq_type);
			}

            public override void Init()
            {
                m_character.SetMultiAnimeProgressNo(m_character.m_chara_setting.passive_motion_num[1]);
            }

            public override void Exit()
            {
            }

            public override void Update()
            {
            }
        }

        /// <summary>
        /// Passive skill 3, using slot 2.
        /// </summary>
        public class BattleSeqComPassive003 : SeqBase
        {
			public BattleSeqComPassive003(BattleCharacter player, SeqState seq_state, SeqType seq_type)
                : base(player, seq_state, seq_type)
            {
            }

			public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
			{
                return new BattleSeqComPassive003(character, seq_state, seq_type);
			}

            public override void Init()
            {
                m_character.SetMultiAnimeProgressNo(m_character.m_chara_setting.passive_motion_num[2]);
            }

            public override void Exit()
            {
            }

            public override void Update()
            {
            }
        }

        /// <summary>
        /// Passive skill 4, using slot 3.
        /// </summary>
        public class BattleSeqComPassive004 : SeqBase
        {
			public BattleSeqComPassive004(BattleCharacter player, SeqState seq_state, SeqType seq_type)
                : base(player, seq_state, seq_type)
            {
            }

			public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
			{
                return new BattleSeqComPassive004(character, seq_state, seq_type);
			}

            public override void Init()
            {
                m_character.SetMultiAnimeProgressNo(m_character.m_chara_setting.passive_motion_num[3]);
            }

            public override void Exit()
            {
            }

            public override void Update()
            {
            }
        }

        /// <summary>
        /// Passive skill 5, using slot 4.
        /// </summary>
        public class BattleSeqComPassive005 : SeqBase
        {
			public BattleSeqComPassive005(BattleCharacter player, SeqState seq_state, SeqType seq_type)
                : base(player, seq_state, seq_type)
            {
            }

			public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
			{
                return new BattleSeqComPassive005(character, seq_state, seq_type);
			}

            public override void Init()
            {
                m_character.SetMultiAnimeProgressNo(m_character.m_chara_setting.passive_motion_num[4]);
            }

            public override void Exit()
            {
            }

            public override void Update()
            {
            }
        }

        /// <summary>
        /// Hops backward to BackStepTargetPos in sub-states: WAIT for the wind-up, JUMP for the
        /// arc, LAND until the animation ends, then END.
        /// </summary>
        public class BattleSeqComBackStep : SeqBase
        {
			public BattleSeqComBackStep(BattleCharacter player, SeqState seq_state, SeqType seq_type)
                : base(player, seq_state, seq_type)
            {
            }

			public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
			{
                return new BattleSeqComBackStep(character, seq_state, seq_type);
			}

			enum MotionSeq
			{
				WAIT,
				JUMP,
				LAND,
				END,
				NUM
			}
			/// <summary>
			/// Not reset in Init. A new instance starts from the default value, WAIT.
			/// </summary>
			MotionSeq mot_seq;

            /// <summary>
            /// Time left until the peak of the arc, set to half the flight time. The character
            /// rises while it is positive and descends after.
            /// </summary>
            float dy;
            /// <summary>
            /// Flight time left, computed as horizontal distance divided by speed.
            /// </summary>
            float time;
			/// <summary>
			/// Ensures SetBackSetpLanding is called once per back step, whichever landing check
			/// fires first.
			/// </summary>
			bool already_land_flag;

            public override void Init()
            {
                m_character.SetMultiAnimeProgressNo(0);

				already_land_flag = false;

                m_character.JumpStart(false, false);
                // Faces away from the target, so MoveFront = -Front in WAIT points the move at the
                // target.
                m_character.Front = (m_character.transform.localPosition - m_character.BackStepTargetPos).normalized;

				m_character.AtTargetEnable = false;
            }

            public override void Exit()
            {
				// An Animator trigger that nothing consumes stays set, so it is cleared here to
				// keep it from carrying into the next sequence.
				m_character.m_animator.ResetTrigger("t_change_immediate");
            }

            public override void Update()
            {
				switch (mot_seq) {
    			case MotionSeq.WAIT:
                    // The jump begins once IsCurrentAnimationProgress(0.3f) reports true.
                    if (m_character.IsCurrentAnimationProgress(0.3f)) {
                        mot_seq = MotionSeq.JUMP;
                        m_character.SetMultiAnimeProgressNextImmediate();
                        {
							m_character.MoveFront = -m_character.Front;
							m_character.Speed = m_character.BackStepSpeed;
	                        // tは距離/移動速度
	                        Vector3 pos = m_character.transform.localPosition;
	                        Vector3 target_pos = m_character.BackStepTargetPos;
	                        pos.y = 0.0f;
	                        target_pos.y = 0.0f;
	                        // Distance is measured on the xz plane. For example, 3 units at a
	                        // BackStepSpeed of 6 gives a time of 0.5 s and a dy of 0.25 s of rise.
	                        float move_dist = Vector3.Distance(pos, target_pos);
	                        time = move_dist / m_character.Speed;
	                        dy = time * 0.5f;
						}
                    }
					break;
    			case MotionSeq.JUMP:
                    Vector3 pos2 = m_character.transform.localPosition;
                    dy -= BattleObjectManager.DeltaTime;
                    time -= BattleObjectManager.DeltaTime;
                    DebugLog.Use9539("time:" + time, DebugLog.Level.INFO);

					// 着地する時間の調整.
					if (!already_land_flag && time <= 0.13f) {
						m_character.SetBackSetpLanding();
						already_land_flag = true;
					}
	
                    // Height changes by a fixed 0.025 per Update, not per second, so the peak
                    // depends on how many updates fit in the rise. For example, 15 updates give
                    // 0.375. Height never goes below zero.
                    float ofs = 0.025f;

                    if (dy <= 0.0f) {
                        pos2.y -= ofs;
                        if (pos2.y < 0.0f) {
                            pos2.y = 0.0f;
                        }
                    } else {
                        pos2.y += ofs;
                    }

                    m_character.transform.localPosition = pos2;

                    // This distance includes the current height, unlike the xz distance used to
                    // compute time.
                    float dist = Vector3.Distance(m_character.transform.localPosition, m_character.BackStepTargetPos);

                    // The step ends when the character is within 0.15 of the target, or once it is
                    // past the peak and back at height zero. Either way the character is snapped
                    // onto the target at y = 0 and stopped.
                    if (dist < 0.150 || ((dy < 0.0f) && (pos2.y == 0.0f))) {
                        // 終了.
                        Vector3 pos3 = m_character.BackStepTargetPos;
                        pos3.y = 0.0f;
                        m_character.transform.localPosition = pos3;

                        m_character.MoveFront = m_character.Front;
                        m_character.Speed = 0.0f;

						// 着地エフェクトの再生.
						if (!already_land_flag) {
							m_character.SetBackSetpLanding();
						}

                        mot_seq = MotionSeq.LAND;
                    }
                    break;
                case MotionSeq.LAND:
                    // LAND waits for the current animation to finish. END does nothing further.
                    if (m_character.IsCurrentAnimationEnd()) {
                        mot_seq = MotionSeq.END;
                    }
                    break;
                default:
                    break;
                }

            }
		}


		/// <summary>
		/// ボスC攻撃判定成功用シーケンス.
		/// </summary>
		public class BattleSeqComCounterBoss : SeqBase
		{
			/// <summary>
			/// サブステート.
			/// </summary>
			enum SubSeqType {
				/// <summary>
				/// スタート演出実行.
				/// </summary>
				START,
				/// <summary>
				/// 入力待ち.
				/// </summary>
				INPUT_WAIT,
				/// <summary>
				/// 負け演出待ち.
				/// </summary>
				LOSE_WAIT,
				/// <summary>
				/// シーケンス終了.
				/// </summary>
				END,
			}

			/// <summary>
			/// ステート.
			/// </summary>
			SubSeqType m_state;

			/// <summary>
			/// コンストラクタ.
			/// </summary>
			/// <param name="player">キャラクターインスタンス</param>
			/// <param name="seq_state">バトルステート</param>
			/// <param name="seq_type">シーケンスステート</param>
			public BattleSeqComCounterBoss(BattleCharacter player, SeqState seq_state, SeqType seq_type)
				: base(player, seq_state, seq_type)
			{
			}

			/// <summary>
			/// インスタンス生成.
			/// </summary>
			/// <param name="character">キャラクターインスタンス</param>
			/// <param name="seq_state">バトルステート</param>
			/// <param name="seq_type">シーケンスステート</param>
			/// <returns>本インスタンス</returns>
			public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
			{
				return new BattleSeqComCounterBoss(character, seq_state, seq_type);
			}

			/// <summary>
			/// 初期化処理.
			/// </summary>
			public override void Init()
			{
				// サブステート初期化.
				m_state = SubSeqType.START;
			}

			/// <summary>
			/// 終了処理.
			/// </summary>
			public override void Exit()
			{
			}

			/// <summary>
			/// 更新処理.
			/// </summary>
			public override void Update()
			{
				// START checks each frame whether the boss action has begun. Until it has, the
				// result is still checked, so a result that arrives first skips the
				// "t_counter_boss_2_start" trigger.
				switch (m_state) {
				case SubSeqType.START:
					// バトルマネージャ終了判定.
					if (BattleSystemManager.GetInstance().IsCounterChanceStartBossAction()) {
						// 演出開始.
						m_character.CharacterAnimator.SetTrigger("t_counter_boss_2_start");
						m_state = SubSeqType.INPUT_WAIT;
					} else {
						// 判定.
						resultCheck();
					}
					break;
				case SubSeqType.INPUT_WAIT:
					// 判定.
					resultCheck();
					break;
				// After a success, the sequence waits here for the boss counter to finish. It then
				// ends the active act for this character's side, resets the active-skill state and
				// sets "t_counter_boss_lose_end".
				case SubSeqType.LOSE_WAIT:
					// バトルマネージャ終了判定.
					if (BattleSystemManager.GetInstance().IsCounterChanceBossEnd()) {
						// 演出終了.
						BattleSystemManager.GetInstance().EndActiveAct(m_character.IsEnemy());
						m_character.SetActiveSkillState(false,false,true);
						m_character.CharacterAnimator.SetTrigger("t_counter_boss_lose_end");
						m_state = SubSeqType.END;
					}
					break;
				case SubSeqType.END:
					break;
				}
			}

			/// <summary>
			/// 結果判定.
			/// </summary>
			private void resultCheck()
			{
				// With neither success nor failure reported, the state is left unchanged and the
				// check repeats on the next Update. Success leads to LOSE_WAIT, and failure starts
				// the active motion and goes straight to END.
				if (BattleSystemManager.GetInstance().IsCounterChanceAttackSuccess()) {
					// 攻撃時間内で入力成功.
					m_character.CharacterAnimator.SetTrigger("t_counter_boss_lose");
					m_character.UseSPCounterChanceLoseActiveSkill();

					m_state = SubSeqType.LOSE_WAIT;
				} else if (BattleSystemManager.GetInstance().IsCounterChanceAttackFailed()) {
					// 攻撃時間内で入力失敗.
					m_character.CharacterAnimator.SetTrigger("t_counter_active_start");
					BattleEffectChargeSkill.CreateEffectChargeSkill(m_character, BattleEffectChargeSkill.EffectType.ACTIVE);

					m_state = SubSeqType.END;
				}
			}
		}

		/// <summary>
		/// プレイヤーTストップシーケンス.
		/// </summary>
		public class BattleSeqComCounterPlayer : SeqBase
		{
			/// <summary>
			/// コンストラクタ.
			/// </summary>
			/// <param name="player">キャラクターインスタンス</param>
			/// <param name="seq_state">バトルステート</param>
			/// <param name="seq_type">シーケンスステート</param>
			public BattleSeqComCounterPlayer(BattleCharacter player, SeqState seq_state, SeqType seq_type)
				: base(player, seq_state, seq_type)
			{
			}

			/// <summary>
			/// インスタンス生成.
			/// </summary>
			/// <param name="character">キャラクターインスタンス</param>
			/// <param name="seq_state">バトルステート</param>
			/// <param name="seq_type">シーケンスステート</param>
			/// <returns>本インスタンス</returns>
			public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
			{
				return new BattleSeqComCounterPlayer(character, seq_state, seq_type);
			}

			/// <summary>
			/// 初期化処理.
			/// </summary>
			public override void Init()
			{
			}

			/// <summary>
			/// 終了処理.
			/// </summary>
			public override void Exit()
			{
			}

			/// <summary>
			/// 更新処理.
			/// </summary>
			public override void Update()
			{
				// While IsCounterChanceCutinEnd is true, every Update sets the trigger and creates
				// another charge effect. Nothing here leaves the state.
				if (BattleSystemManager.GetInstance().IsCounterChanceCutinEnd()) {
					m_character.CharacterAnimator.SetTrigger("t_counter_active_start");
					BattleEffectChargeSkill.CreateEffectChargeSkill(m_character, BattleEffectChargeSkill.EffectType.ACTIVE);
				}
			}
		}

		/// <summary>
		/// Jumps forward to FrontStepTargetPos over FrontStepTime, moving along an eased path on
		/// the ground plane and then waiting for landing.
		/// </summary>
		public class BattleSeqComFrontStep : SeqBase
		{
			enum SubSeqType
			{
				MOVE,
				LANDING,
				END
			}
			SubSeqType m_sub_seq_type;
			float m_timer;
			/// <summary>
			/// Position when the step began, used as the start point of the eased path.
			/// </summary>
			Vector3 m_start_pos;
	
			public BattleSeqComFrontStep(BattleCharacter player, SeqState seq_state, SeqType seq_type)
				: base(player, seq_state, seq_type)
			{
			}
			
			public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
			{
				return new BattleSeqComFrontStep(character, seq_state, seq_type);
			}
			
			public override void Init()
			{
				// Only the horizontal part of the direction sets the facing.
				Vector3 move_vector = m_character.FrontStepTargetPos - m_character.transform.localPosition;
				move_vector.y = 0.0f;
				m_start_pos = m_character.transform.localPosition;
				m_character.Front = move_vector.normalized;
				m_character.MoveFront = m_character.Front;
				// The jump speed scales with the step time, and gravity is its negative divided by
				// half the step time times VSyncCount. For example, a FrontStepJumpSpeed of 2, a
				// FrontStepTime of 0.5 and a VSyncCount of 1 give a jump speed of 1 and a gravity
				// of -1 / 0.25 = -4.
				m_character.m_jump_speed = BattleSystemManager.FrontStepJumpSpeed * m_character.FrontStepTime;
				// n = v/t * x
				// 時間が伸びたことで、重力が減衰してしまっていたため修正
				m_character.Gravity = -m_character.m_jump_speed / ((m_character.FrontStepTime / 2.0f) * BattleObjectManager.VSyncCount);
				
				m_timer = 0f;
				m_sub_seq_type = SubSeqType.MOVE;

				m_character.JumpStart(true, true);
			}
			
			public override void Exit()
			{
				// Boss battles keep their existing base position. Other battles record the new one
				// after the step.
				if (!BattleSystemManager.GetInstance().IsBoss()) {
					m_character.SetBattleBasePos();
				}
				m_character.Speed = 0.0f;
				m_character.CharacterAnimator.SetFloat("speed", 0.0f);
			}
			
			public override void Update()
			{
				switch (m_sub_seq_type) {
				case SubSeqType.MOVE:
				float timer_ratio;
				{
					// When the ratio reaches 1 it is clamped, and the state switches to LANDING in
					// the same frame after the final position is applied.
					m_timer += BattleObjectManager.DeltaTime;
					timer_ratio = m_timer / m_character.FrontStepTime;
					if (timer_ratio >= 1.0f) {
						timer_ratio = 1.0f;
						m_sub_seq_type = SubSeqType.LANDING;
					}
					// SmoothStep eases the x and z positions from the start to the target. Speed
					// is the length of this frame's step divided by DeltaTime, so the move covers
					// exactly that step.
					Vector3 move_pos = new Vector3(
						Mathf.SmoothStep(m_start_pos.x, m_character.FrontStepTargetPos.x, timer_ratio),
						0.0f,
						Mathf.SmoothStep(m_start_pos.z, m_character.FrontStepTargetPos.z, timer_ratio));
					Vector3 move_vector = move_pos - m_character.transform.localPosition;
					move_vector.y = 0.0f;
					m_character.Front = move_vector.normalized;
					m_character.MoveFront = m_character.Front;
					m_character.Speed = move_vector.magnitude / BattleObjectManager.DeltaTime;
				}
					
				float animation_speed;
				{
					// -(x-0.5)^2+0.25の値が一番早くなるようにmotionを調整.
					float val = timer_ratio - 0.5f;
					// Peaks at r = 0.5 as 5 × (0.25 − (r − 0.5)²), then is clamped to the range 0
					// to 1. For example, r = 0.2 gives 0.8, and any r between about 0.28 and 0.72
					// gives 1.
					animation_speed = (-val*val + 0.25f) * 5.0f;
					if (animation_speed < 0.0f) {
						animation_speed = 0.0f;
					} else if (animation_speed > 1.0f) {
						animation_speed = 1.0f;
					}
					m_character.CharacterAnimator.SetFloat("speed", animation_speed);
				}
					
					break;
					
				case SubSeqType.LANDING:
					// Horizontal motion stops while waiting for GroundHit, which sets the end
					// trigger once.
					m_character.Speed = 0.0f;
					if (m_character.GroundHit){
						m_character.m_animator.SetTrigger("t_front_step_end");
						m_sub_seq_type = SubSeqType.END;
					}
					break;
					
				case SubSeqType.END:
					break;
				}
			}
		}


        /// <summary>
        /// Demo act sequence with empty hooks. It exists so the state can be created through the
        /// common Factory shape.
        /// </summary>
        public class BattleSeqComDemoAct001 : SeqBase
        {
			public BattleSeqComDemoAct001(BattleCharacter player, SeqState seq_state, SeqType seq_type)
                : base(player, seq_state, seq_type)
            {
            }

			public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
			{
                return new BattleSeqComDemoAct001(character, seq_state, seq_type);
			}

			public override void Init()
			{
			}
			
			public override void Exit()
			{
			}
			
			public override void Update()
			{
            }
        }


        /// <summary>
        /// Second demo act sequence, also with empty hooks.
        /// </summary>
        public class BattleSeqComDemoAct002 : SeqBase
        {
			public BattleSeqComDemoAct002(BattleCharacter player, SeqState seq_state, SeqType seq_type)
                : base(player, seq_state, seq_type)
            {
            }

			public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
			{
                return new BattleSeqComDemoAct002(character, seq_state, seq_type);
			}

			public override void Init()
			{
			}
			
			public override void Exit()
			{
			}
			
			public override void Update()
			{
            }
        }


		// 石化停止シーケンス.
		public class BattleSeqComStoneStop : SeqBase
		{
			float m_timer;
			bool m_end;

			// コンストラクタ.
			public BattleSeqComStoneStop(BattleCharacter player, SeqState seq_state, SeqType seq_type)
				: base(player, seq_state, seq_type)
			{
			}

			/// <summary>
			/// インスタンス生成.
			/// </summary>
			/// <param name="character">キャラクターインスタンス</param>
			/// <param name="seq_state">バトルステート</param>
			/// <param name="seq_type">シーケンスステート</param>
			/// <returns>本インスタンス</returns>
			public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
			{
				return new BattleSeqComStoneStop(character, seq_state, seq_type);
			}

			public override void Init()
			{
				// The stone stop always uses StoneStopTime, whatever the stop type.
				m_timer = BattleSystemManager.StoneStopTime;

				// 時間を止める.
				m_character.m_animator.speed = 0.0f;

				m_character.Ailment = BattleCharacter.AilmentID.Stone;

				m_end = false;

				m_character.PlaySECommon("CMN_STATE_PET_ON");

			}

			/// <summary>
			/// Restores the animator speed and plays the release effect whenever the sequence is
			/// left, including before the timer runs out.
			/// </summary>
			public override void Exit()
			{
				// 時間を戻す.
				m_character.m_animator.speed = 1.0f;

				// 石化解除エフェクト.
				EffectManager.CreateEffect("EF_BT_COM_STONE_END", m_character.gameObject, true, "B_COM", m_character.EffectManagementType);
			}

			public override void Update()
			{
				if (m_end) {
					return;
				}

				m_timer -= BattleObjectManager.DeltaTime;
				// On expiry, animation, movement control and the ailment are all reset before the
				// request to go back to the FW state.
				if (m_timer <= 0.0f) {
					// 時間を戻す.
					m_character.m_animator.speed = 1.0f;

					// 移動制御を止める.
					m_character.AilmentStopType = StatusAilmentStopType.NONE;

					m_character.Ailment = BattleCharacter.AilmentID.None;

					m_character.ChangeSeqStateRequest(SeqState.FW);

					m_character.PlaySECommon("CMN_STATE_PET_OFF");
				}
			}
		}


        /// <summary>
        /// Permission answers for the FW state. Every query returns true except the apparent-death
        /// passive skill.
        /// </summary>
        public class SeqPermissionSettingFw : SeqPermissionSetting
        {
			public SeqPermissionSettingFw()
            {
            }

			public static SeqPermissionSetting Factory()
			{
			    return new SeqPermissionSettingFw();
			}

			public override bool IsExecutableAttack()
			{
			    return true;
			}

			public override bool IsExecutablePassiveSkill()
			{
			    return true;
			}

			/// <summary>
			/// The only action refused in FW.
			/// </summary>
			public override bool IsExecutableApparentDeathPassiveSkill()
			{
			    return false;
			}

			public override bool IsExecutableActiveSkill()
			{
			    return true;
			}

			public override bool IsExecutableWin()
			{
			    return true;
			}

			public override bool IsExecutableLose()
			{
			    return true;
			}

			public override bool IsExecutableBodyPush()
			{
			    return true;
			}

			public override bool IsExecutableUpdateFrontLine()
			{
				return true;
			}
		}
	}
}
