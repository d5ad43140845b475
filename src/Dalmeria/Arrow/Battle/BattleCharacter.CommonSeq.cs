/*
 * Per-state behaviour classes for a battle character, each deriving from SeqBase and holding the
 * owning character in m_character. Every class has a static Factory that builds it for a
 * character, state and type, and overrides some of the Init, Update and Exit hooks. They drive the
 * character by writing Speed, Gravity, MoveFront and Front, starting jumps and setting animator
 * triggers and bools. Most multi-step classes keep a small sub-state that advances once a
 * condition holds, such as a ground hit, an animation end or a timer running out, and then sits in
 * an idle final case. Several Init methods raise Gravity or Speed, or spawn effects, and the
 * matching Exit sets them back to zero or deletes them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalmeria.Arrow.Battle
{
    public partial class BattleCharacter : BattleGameObject
    {
        //--------------------------------------------------
        //	追尾（空中）
        //--------------------------------------------------
        public partial class BattleSeqMrnActive : BattleCharacter.SeqBase
        {
            /// <summary>
            /// Steps of the airborne sequence, visited by Update in declaration order from STANDBY
            /// to RETURN; NUM is never assigned by Update.
            /// </summary>
            enum MotionSeq
            {
                STANDBY,
                WAIT,
                JUMP,
                HOVER,
                FALL,
                LANDING,
                RETURN,

                NUM
            }

            /// <summary>
            /// Per-frame step of the jump–hover–fall–land sequence kept in mot_seq. Each case waits
            /// for its condition, moves the multi-animation on to its next clip at once, sets the
            /// motion for the next phase, and then advances mot_seq. Only one transition can happen
            /// per call.
            /// </summary>
            public override void Update()
            {
                // Scales per-frame deceleration to a 30-frames-per-second base, e.g. DeltaTime
                // 1/60 gives adj 0.5, so each frame at 60 fps removes half of dec_speed and the
                // loss per second stays the same.
                float adj = 30f * BattleObjectManager.DeltaTime;

                switch (mot_seq)
                {
                    case MotionSeq.STANDBY:
                        if (m_character.IsCurrentAnimationEnd())
                        {
                            m_character.SetMultiAnimeProgressNextImmediate();
                            mot_seq = MotionSeq.WAIT;
                        }
                        break;

                    case MotionSeq.WAIT:
                        if (m_character.IsCurrentAnimationEnd())
                        {
                            m_character.SetMultiAnimeProgressNextImmediate();

                            // Moving against the gravity vector makes the jump speed carry the
                            // character upward.
                            m_character.MoveFront = -(m_character.GravityVec);
                            m_character.Speed = jmp_speed;
                            m_character.JumpStart(true, false);

                            mot_seq = MotionSeq.JUMP;
                        }
                        break;

                    case MotionSeq.JUMP:
                        // Speed drains by dec_speed * adj each frame and is clamped at zero, so
                        // the rise slows to a stop and never turns into a downward move before
                        // HOVER begins.
                        m_character.Speed -= (dec_speed * adj);

                        if (m_character.Speed < 0)
                        {
                            m_character.Speed = 0;
                        }

                        if (m_character.IsCurrentAnimationEnd())
                        {
                            m_character.SetMultiAnimeProgressNextImmediate();

                            // Forced to zero even if the deceleration had not finished, so the
                            // hover starts fully still.
                            m_character.Speed = 0;

                            mot_seq = MotionSeq.HOVER;
                        }
                        break;

                    case MotionSeq.HOVER:
                        if (m_character.IsCurrentAnimationEnd())
                        {
                            m_character.SetMultiAnimeProgressNextImmediate();

                            // The fall reuses jmp_speed, now pointed along gravity.
                            m_character.MoveFront = m_character.GravityVec;
                            m_character.Speed = jmp_speed;

                            mot_seq = MotionSeq.FALL;
                            // Target flag is switched off as the fall begins and is not switched
                            // back on in this sequence.
                            m_character.AtTargetEnable = false;
                        }
                        break;

                    case MotionSeq.FALL:
                        // Either a reported ground hit or a world height at or below zero ends the
                        // fall, so y = 0 acts as the floor even when GroundHit is not set.
                        if (m_character.GroundHit
                            || m_character.transform.position.y <= 0.0f
                          )
                        {
                            m_character.SetMultiAnimeProgressNextImmediate();

                            // Motion direction goes back to the facing direction with no speed, so
                            // any later move heads forward rather than down.
                            m_character.MoveFront = m_character.Front;
                            m_character.Speed = 0;

                            mot_seq = MotionSeq.LANDING;
                        }
                        break;

                    case MotionSeq.LANDING:
                        if (m_character.IsCurrentAnimationEnd())
                        {
                            m_character.SetMultiAnimeProgressNextImmediate();

                            mot_seq = MotionSeq.RETURN;
                        }
                        break;

                    // Final state: nothing else happens here until the character's sequence is
                    // changed from outside this class.
                    case MotionSeq.RETURN:
                        break;
                }
            }
        }

        //--------------------------------------------------
        //	移動
        //--------------------------------------------------
        public class BattleSeqComFw : BattleCharacter.SeqBase
        {
            /// <summary>
            /// Together with m_fore_front_move, selects the neighbour-handling branch in
            /// updateNormalStage; Init clears both, and while both are false the same-side sidestep
            /// branch runs.
            /// </summary>
            bool m_adjust_move;
            bool m_fore_front_move;
            /// <summary>
            /// Set once a front or back step has been requested; it then blocks all further
            /// movement and step requests from this state until Init clears it.
            /// </summary>
            bool m_change_step;
            Vector3 m_fore_front_vec = Vector3.forward;
            BattleCharacter m_fore_front_chara;

            public BattleSeqComFw(BattleCharacter character, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
                : base(character, seq_state, seq_type)
            {
            }

            /// <summary>
            /// Builds a new instance bound to the given character; every class below follows the
            /// same pattern.
            /// </summary>
            public static SeqBase Factory(BattleCharacter character, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
            {
                return new BattleSeqComFw(character, seq_state, seq_type);
            }

            /// <summary>
            /// Clears the flags on entry so that a step request left from an earlier run does not
            /// freeze movement.
            /// </summary>
            public override void Init()
            {
                m_adjust_move = false;
                m_fore_front_move = false;
                m_change_step = false;
                m_fore_front_chara = null;
                m_fore_front_vec = Vector3.forward;
            }

            /// <summary>
            /// Stops the character and zeroes the animator speed parameter so the walk blend does
            /// not carry over into the next state.
            /// </summary>
            public override void Exit()
            {
                m_character.Speed = 0f;

                m_character.CharacterAnimator.SetFloat("speed", 0);
            }

            public override void Update()
            {
                // Nothing moves until both parties exist and report loaded.
                if (m_character.GetEnemyParty() == null || m_character.GetEnemyParty().IsLoaded() == false 
                    || m_character.GetMyParty() == null || m_character.GetMyParty().IsLoaded() == false)
                {
                    return;
                }

                // Boss stages only handle the base-position return and facing. Normal stages run
                // full movement, but only until a step has been requested. In boss mode the
                // m_change_step check happens inside updateRetBasePosition.
                if ( BattleSystemManager.GetInstance().IsBoss() )
                {
                    updateBossStage();
                }
                else if ( !m_change_step )
                {
                    updateNormalStage();

                }
            }

            /// <summary>
            /// Handles a pending front-line position. When line positioning is on and an update is
            /// flagged, it starts a front step if the target lies ahead or a back step if it lies
            /// behind. It then clears the request so it fires only once and sets m_change_step so
            /// this state stops moving.
            /// </summary>
            void updateLinePositioning()
            {
                // 配置位置が有効
                if(m_character.m_line_positioning)
                {
                    // 配置前進位置の更新指示あり
                    if( m_character.BattleFrontLinePosUpdate )
                    {
                        // 前に進む
                        Vector3 base_vec = m_character.BattleFrontLinePos - m_character.transform.localPosition;

                        // A dot product of zero or more means the target is ahead or exactly to
                        // the side of Front; both cases count as forward.
                        if ( Vector3.Dot( base_vec, m_character.Front ) >= 0.0f)
                        {
                            // Step parameter grows with the distance, e.g. an offset of length 2
                            // passes 2 * FrontStepDistPerTime.
                            m_character.ChangeSequenceFrontStep(m_character.BattleFrontLinePos, BattleSystemManager.FrontStepDistPerTime * base_vec.magnitude );
                        }
                        // 後ろに戻る
                        else
                        {
                            m_character.ChangeSequenceBackStep(m_character.transform.localPosition, m_character.BattleFrontLinePos, BattleSystemManager.PosReturnBackStepSpeedRatio );
                        }

                        // Consumes the request; without this the next entry into this state would
                        // issue the same step again.
                        m_character.ClearBattleFrontPos();
                        m_change_step = true;
                    }
                }
            }

            /// <summary>
            /// Walks the character back to BattleBasePos when IsNeedAdjustPosition reports drift,
            /// using the same ahead/behind choice as updateLinePositioning. It is skipped once a
            /// step was already requested, so this state issues at most one step between Init
            /// calls.
            /// </summary>
            void updateRetBasePosition()
            {
                if( m_change_step == false
                   && m_character.m_line_positioning
                   && m_character.IsNeedAdjustPosition() )
                {
                    Vector3 base_vec = m_character.BattleBasePos - m_character.transform.localPosition;

                    // 改めて前に戻る
                    if ( Vector3.Dot( base_vec, m_character.Front ) >= 0.0f)
                    {
                        m_character.ChangeSequenceFrontStep( m_character.BattleBasePos, BattleSystemManager.FrontStepDistPerTime * base_vec.magnitude );
                    }
                    // 前に進みすぎたので、後ろに下がって戻る
                    else
                    {
                        m_character.ChangeSequenceBackStep( m_character.transform.localPosition, m_character.BattleBasePos, BattleSystemManager.PosReturnBackStepSpeedRatio );
                    }
                    m_change_step = true;
                }
            }

            /// <summary>
            /// Normal-stage movement. It first runs the two step checks and returns if either
            /// started a step. It then decays Speed and builds a move vector from MoveFront and
            /// Speed, adjusts it for nearby bodies and feeds the result into the flow and base
            /// position. Last, it updates the animator speed and turns the character toward its
            /// target.
            /// </summary>
            void updateNormalStage()
            {
                //  前方整列
                updateLinePositioning();
                updateRetBasePosition();

                //  遷移シーケンスがある場合は、動かない
                if ( m_change_step )
                {
                    return;
                }
                // With max at zero, spd is simply Speed. A positive speed loses 0.1 per call down
                // to zero, e.g. 0.25 → 0.15 → 0.05 → 0, and any negative speed becomes 0 at once.
                // The decay is per call, not scaled by DeltaTime.
                float max = 0f; // 最大速度
                float spd = m_character.Speed - max;
                if (spd > 0f)
                {
                    spd -= 0.1f;
                    if (spd < 0f)
                    {
                        spd = 0f;
                    }
                }
                else
                {
                    spd = 0f;
                }
                m_character.Speed = max + spd;
                List<BattleCharacter> body_chara_list = m_character.BodyPushCharacterList;
                Collider body_col = m_character.BodyCollider;
                Collider body_col2;
                Collider attack_col = m_character.AttackCollider;
                Bounds bounds;
                Bounds bounds2 = body_col.bounds;
                // Length of the body collider's half-extents, used as the body radius in the
                // stage-edge tests below.
                float magnitude = bounds2.extents.magnitude;

                Vector3 move_vec = m_character.MoveFront * m_character.Speed;

                // Neighbour handling runs only when some character is in the body-push list;
                // otherwise move_vec stays MoveFront * Speed.
                if ( body_chara_list.Count > 0 )
                {
                    bool is_r_dead = false;
                    bool is_l_dead = false;

                    //  舞台境界線に引っかかっている場合には該当の方向を無視する
                    if( m_character.transform.position.x + magnitude >= BattleSystemManager.StageDepthMax )
                    {
                        is_r_dead = true;
                    }
                    if( m_character.transform.position.x - magnitude <= BattleSystemManager.StageDepthMin )
                    {
                        is_l_dead = true;
                    }

                    // 前線移動している
                    if (m_fore_front_move || m_adjust_move )
                    {
                        foreach (BattleCharacter character in body_chara_list)
                        {
                            body_col2 = character.BodyCollider;
                            bounds = body_col2.bounds;

                            Vector3 to_chara = character.transform.position - m_character.transform.position;
                            float dot = Vector3.Dot(m_character.MoveFront, to_chara);
                            // A neighbour counts as close when its centre lies within
                            // CharaBodyKeepDist of this character's centre.
                            if ((to_chara.magnitude - BattleSystemManager.CharaBodyKeepDist) <= 0.0f )
                            {
                                // The z axis is only cancelled for close neighbours in front of
                                // the movement direction. It is cancelled when the neighbour's z
                                // direction is opposite (e.g. 1 × -1 < 0) or its z component is
                                // smaller in size than this character's.
                                if ( dot >= 0.0f )
                                {
                                    // 自身が進もうとしている方向と、解析対象のキャラが進もうとしている方向が異なっているか、
                                    // 若しくは向かってくる方向に速度がある場合
                                    if ((m_character.MoveFront.z * character.MoveFront.z) < 0.0f 
                                        || Mathf.Abs( character.MoveFront.z ) - Mathf.Abs ( m_character.MoveFront.z ) < 0)
                                    {
                                        move_vec.z = 0.0f;
                                    }
                                }

                                // 自身が進もうとしている方向と、解析対象のキャラが進もうとしている方向が異なっているか、
                                // 若しくは向かってくる方向に速度がある場合
                                if ((m_character.MoveFront.x * character.MoveFront.x) < 0.0f
                                    || Mathf.Abs(character.MoveFront.x) - Mathf.Abs(m_character.MoveFront.x) < 0)
                                {
                                    move_vec.x = 0.0f;
                                }
                            }
                        }
                    }
                    // 周りに合わせて整列している
                    else
                    {
                        // Alignment branch: only close characters with the same ObjAttr push this
                        // character sideways.
                        foreach (BattleCharacter character in body_chara_list)
                        {
                            // 異なる陣営は無視する
                            if ( character.ObjAttr != m_character.ObjAttr )
                            {
                                continue;
                            }

                            body_col2 = character.BodyCollider;
                            bounds = body_col2.bounds;

                            Vector3 to_chara = character.transform.position - m_character.transform.position;
                            float dot = Vector3.Dot(m_character.MoveFront, to_chara);
                            if ((to_chara.magnitude - BattleSystemManager.CharaBodyKeepDist) <= 0.0f )
                            {
                                // A close ally at or to the left (to_chara.x ≤ 0) pushes toward
                                // +x, and one to the right pushes toward -x. Each close ally adds
                                // CharaBodyAdjustSpeed, so two allies on the left give twice the
                                // push. A +x push applies only at local x ≥ 0 and a -x push only
                                // at local x ≤ 0, so at exactly 0 either can apply.
                                if ( to_chara.x <= 0)
                                {
                                    if ( !is_r_dead )
                                    {
                                        // 画面外では調整しない
                                        if ( m_character.transform.localPosition.x >= 0 )
                                        {
                                            move_vec.x += BattleSystemManager.CharaBodyAdjustSpeed;
                                        }
                                    }
                                }
                                 else
                                {
                                    if ( !is_l_dead)
                                    {
                                        // 画面外では調整しない
                                        if ( m_character.transform.localPosition.x <= 0 )
                                        {
                                            move_vec.x -= BattleSystemManager.CharaBodyAdjustSpeed;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Normalizing a zero vector gives zero, so this runs only when some movement
                // remains. The direction is set at the fixed flow speed with the vector length as
                // the third argument, and the base position is moved one frame of flow ahead.
                if (move_vec.normalized.magnitude > 0)
                {
                    m_character.SetFlow(move_vec.normalized, BattleSystemManager.CharaBodyAdjustFlowSpeed, move_vec.magnitude);

                    m_character.SetBattleBasePos(m_character.transform.localPosition + (m_character.FlowDir * m_character.FlowSpeed * BattleObjectManager.DeltaTime));
                }

                // Also runs on frames with no new move vector, so the base position keeps
                // following a flow that is still active.
                if (m_character.IsFlow() )
                {
                    m_character.SetBattleBasePos( m_character.transform.localPosition + (m_character.FlowDir * m_character.FlowSpeed * BattleObjectManager.DeltaTime) );
                }

                // Animator speed comes from the character's MoveVec, not from the local move_vec
                // computed above.
                m_character.CharacterAnimator.SetFloat("speed", m_character.MoveVec.magnitude);

                // 常に相手を見る
                if (m_character.AttackTarget != null)
                {
                    Vector3 target_pos = m_character.AttackTarget.transform.position;
                    // The target point is flattened to the character's own height so LookAt only
                    // turns it around the vertical axis.
                    m_character.transform.LookAt(new Vector3(target_pos.x, m_character.transform.position.y, target_pos.z));
                }
            }

            /// <summary>
            /// Boss-stage movement: there is no line positioning, speed decay or neighbour push,
            /// only the base-position return and turning toward the target.
            /// </summary>
            void updateBossStage()
            {
                //  前方整列
                updateRetBasePosition();

                //  遷移シーケンスがある場合は、動かない
                if ( m_change_step )
                {
                    return;
                }

                // 常に相手を見る
                if (m_character.AttackTarget != null)
                {
                    Vector3 target_pos = m_character.AttackTarget.transform.position;
                    m_character.transform.LookAt(new Vector3(target_pos.x, m_character.transform.position.y, target_pos.z));
                }
            }


        }

        //--------------------------------------------------
        //	移動
        //--------------------------------------------------
        public class BattleSeqComWalk : BattleCharacter.SeqBase
        {
            /// <summary>
            /// Every hook is empty, so this state changes nothing on the character.
            /// </summary>
            public BattleSeqComWalk(BattleCharacter player, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
                : base(player, seq_state, seq_type)
            {
            }

            public static SeqBase Factory(BattleCharacter character, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
            {
                return new BattleSeqComWalk(character, seq_state, seq_type);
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
        //--------------------------------------------------
        //	ダメージ
        //--------------------------------------------------
        public class BattleSeqComDamage : BattleCharacter.SeqBase
        {
            /// <summary>
            /// GROUND_HIT_WAIT waits for an airborne character to land; END_WAIT only waits while
            /// the triggered damage animation plays out.
            /// </summary>
            enum SubState
            {
                GROUND_HIT_WAIT,
                END_WAIT,
            }
            SubState m_sub_state;

            public BattleSeqComDamage(BattleCharacter player, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
                : base(player, seq_state, seq_type)
            {
            }

            public static SeqBase Factory(BattleCharacter character, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
            {
                return new BattleSeqComDamage(character, seq_state, seq_type);
            }

            /// <summary>
            /// Stops the character. On the ground it fires the stun or damage-end trigger at once.
            /// In the air it starts a fall under damage gravity and leaves the trigger for the
            /// landing frame in Update.
            /// </summary>
            public override void Init()
            {
                m_character.Speed = 0;

                if (m_character.GroundHit)
                {
                    // A stunned character with no hp left gets the damage-end trigger, not the
                    // stun one.
                    if (m_character.IsStun() && m_character.hp > 0)
                    {
                        m_character.CharacterAnimator.SetTrigger("t_stun");
                    }
                    else
                    {
                        m_character.CharacterAnimator.SetTrigger("t_damage_end");
                    }
                    m_sub_state = SubState.END_WAIT;
                }
                else
                {
                    //  空中でのけ反り
                    m_character.JumpStart(true, 0f, false);
                    m_character.Gravity = BattleSystemManager.CharaDamageGravity;
                    m_sub_state = SubState.GROUND_HIT_WAIT;
                }
            }
            /// <summary>
            /// Clears the gravity that the airborne branch of Init may have set.
            /// </summary>
            public override void Exit()
            {
                m_character.Gravity = 0;
            }
            /// <summary>
            /// On landing, repeats the same stun-or-end choice as Init and moves to END_WAIT, so
            /// the trigger fires once.
            /// </summary>
            public override void Update()
            {
                switch (m_sub_state)
                {
                    case SubState.GROUND_HIT_WAIT:
                        //  地面に付いたので、着地状態を行なったのちに地上のけぞりの終了待ちにもっていく
                        if (m_character.GroundHit)
                        {
                            if (m_character.IsStun() && m_character.hp > 0)
                            {
                                m_character.CharacterAnimator.SetTrigger("t_stun");
                            }
                            else
                            {
                                m_character.CharacterAnimator.SetTrigger("t_damage_end");
                            }
                            m_sub_state = SubState.END_WAIT;
                        }
                        break;
                    case SubState.END_WAIT:
                        break;
                }
            }
        }

        //--------------------------------------------------
        //	ダメージノックバック
        //--------------------------------------------------
        public class BattleSeqComDamageKB : BattleCharacter.SeqBase
        {
            /// <summary>
            /// KB_1 is a normal knockback and DOWN_KB a knockback that starts from the down
            /// animation. KB_Stan is the timed wait after sliding stops, and End is idle.
            /// </summary>
            enum SubState
            {
                KB_1,
                KB_Stan,
                DOWN_KB,
                End,
            }
            SubState m_sub_state;
            /// <summary>
            /// Countdown in seconds for KB_Stan, loaded from DamageKBDecStanTime.
            /// </summary>
            float m_timer;
            /// <summary>
            /// Smoke effect parented to the character; Exit deletes it when it is set.
            /// </summary>
            GameObject m_effect_smoke_obj;

            public BattleSeqComDamageKB(BattleCharacter player, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
                : base(player, seq_state, seq_type)
            {
            }

            public static SeqBase Factory(BattleCharacter character, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
            {
                return new BattleSeqComDamageKB(character, seq_state, seq_type);
            }

            public override void Init()
            {
                //  相手陣営は画面手前から
                if (m_character.GetMyParty().IsBattleAreaEnemy())
                {
                    m_character.MoveFront = Vector3.back;
                    m_character.Front = Vector3.back;
                }
                //  味方陣営は画面奥から
                else
                {
                    m_character.MoveFront = Vector3.forward;
                    m_character.Front = Vector3.forward;
                }
                m_character.Speed = BattleSystemManager.DamageKBSpeed;

                // In the air it launches under damage gravity with no smoke yet, and Update adds
                // the smoke on the first grounded frame. On the ground the smoke starts at once
                // and follows the character as its child.
                if (!m_character.GroundHit)
                {
                    m_character.JumpStart(true, 0f, false);

                    m_character.Gravity = BattleSystemManager.CharaDamageGravity;
                    m_effect_smoke_obj = null;
                }
                else
                {
                    m_effect_smoke_obj = Utility.Effect.EffectManager.CreateEffect("EF_BT_COM_SMOKE_KNOCKBACK", null, true, "B_STG", Utility.Effect.EffectPlayer.ManagementType.DECORATION);
                    m_effect_smoke_obj.transform.SetParent(m_character.transform, false);
                }

                //  最初からダウンノックバック
                if (m_character.IsCurrentAnimatorState(BattleCharacter.AnimatorStateID.DownDamageKB))
                {
                    m_character.m_animator.SetBool("b_down", true);
                    m_sub_state = SubState.DOWN_KB;
                }
                else
                {
                    m_sub_state = SubState.KB_1;
                }

                // Clears leftover triggers so an earlier knockback cannot end or stun this one
                // early.
                m_character.CharacterAnimator.ResetTrigger("t_damage_kb_stun");
                m_character.CharacterAnimator.ResetTrigger("t_damage_kb_end");
            }
            /// <summary>
            /// Removes the smoke and stops the character. On non-boss stages the base position is
            /// moved to where the slide ended, so later movement does not pull the character back.
            /// It also clears the down flag.
            /// </summary>
            public override void Exit()
            {
                if (m_effect_smoke_obj != null)
                {
                    Utility.Effect.EffectManager.DeleteEffect(m_effect_smoke_obj, true);
                    m_effect_smoke_obj = null;
                }

                m_character.Gravity = 0;
                m_character.Speed = 0;

                if (BattleSystemManager.GetInstance().IsBoss() == false)
                {
                    m_character.SetBattleBasePos(m_character.transform.localPosition);
                }

                m_character.m_animator.SetBool("b_down", false);
            }
            public override void Update()
            {
                switch (m_sub_state)
                {
                    case SubState.KB_1:
                    case SubState.DOWN_KB:
                        //  移動速度を減速していく
                        m_character.DecSpeed(BattleSystemManager.DamageKBDecSpeed);

                        //  ぶっ飛び中に地面に着いたのでスタンの終了待ちにもっていく
                        if (m_character.GroundHit && m_character.Speed == 0)
                        {
                            m_timer = BattleSystemManager.DamageKBDecStanTime;
                            // Only a standing knockback plays the stun animation; a down knockback
                            // goes straight to the timer.
                            if (m_sub_state == SubState.KB_1)
                            {
                                m_character.CharacterAnimator.SetTrigger("t_damage_kb_stun");
                            }
                            m_sub_state = SubState.KB_Stan;
                        }
                        else if (m_character.GroundHit && m_effect_smoke_obj == null)
                        {
                            m_effect_smoke_obj = Utility.Effect.EffectManager.CreateEffect("EF_BT_COM_SMOKE_KNOCKBACK", null, true, "B_STG", Utility.Effect.EffectPlayer.ManagementType.DECORATION);
                            m_effect_smoke_obj.transform.SetParent(m_character.transform, false);
                        }
                        break;
                    case SubState.KB_Stan:

                        // Counts down in seconds, e.g. a stan time of 0.5 at 60 fps lasts about 30
                        // frames before the end trigger fires.
                        m_timer -= BattleObjectManager.DeltaTime;
                        if (m_timer <= 0f)
                        {
                            m_character.CharacterAnimator.SetTrigger("t_damage_kb_end");
                            m_sub_state = SubState.End;
                        }
                        break;
                    case SubState.End:
                        break;
                }
            }
        }

        //--------------------------------------------------
        //	ダメージ吹き飛ばし
        //--------------------------------------------------
        public class BattleSeqComDamageBlow : BattleCharacter.SeqBase
        {
            public BattleSeqComDamageBlow(BattleCharacter player, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
                : base(player, seq_state, seq_type)
            {
            }

            public static SeqBase Factory(BattleCharacter character, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
            {
                return new BattleSeqComDamageBlow(character, seq_state, seq_type);
            }

            /// <summary>
            /// Sets blow speed. On the ground it triggers the bound animation at once; in the air
            /// it starts a fall under damage gravity.
            /// </summary>
            public override void Init()
            {
                m_character.Speed = BattleSystemManager.CharaBlowSpeed;
                if (m_character.GroundHit)
                {
                    m_character.CharacterAnimator.SetTrigger("t_bound");
                }
                else
                {
                    m_character.JumpStart(true, 0,  false);
                    m_character.Gravity = BattleSystemManager.CharaDamageGravity;
                }
            }
            public override void Exit()
            {
                m_character.Speed = 0f;
                m_character.Gravity = 0;
            }
            public override void Update()
            {
                // The bound trigger is set again on every grounded frame for as long as this state
                // lasts.
                if (m_character.GroundHit )
                {
                    m_character.CharacterAnimator.SetTrigger("t_bound");
                }
            }
        }

        //--------------------------------------------------
        //	ダメージ吹き飛ばし
        //--------------------------------------------------
        public class BattleSeqComDamageAnotherDimension : BattleCharacter.SeqBase
        {
            /// <summary>
            /// 0 while waiting to land, 1 after the landing effects have run.
            /// </summary>
            int m_state;

            public BattleSeqComDamageAnotherDimension(BattleCharacter player, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
                : base(player, seq_state, seq_type)
            {
            }

            public static SeqBase Factory(BattleCharacter character, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
            {
                return new BattleSeqComDamageAnotherDimension(character, seq_state, seq_type);
            }

            public override void Init()
            {
                m_character.JumpStart(true, 1,  false);
                // Gravity and jump speed are fixed values here rather than the BattleSystemManager
                // settings used by the other damage states.
                m_character.Gravity = 0.025f;
                m_character.m_jump_speed = -0.05f;

                // The effect is placed at the character's position once and not parented, so it
                // stays where it spawned.
                var obj = Utility.Effect.EffectManager.CreateEffect("EF_BT_COM_MOYA", null, true, "B_COM", Utility.Effect.EffectPlayer.ManagementType.DECORATION);
                obj.transform.position = m_character.transform.position;

                // The character is flagged outside the formation before the opposing party's
                // near-target update runs for it.
                m_character.FormationOutside = true;
                //  前方押しだし用相手選択を行なう
                m_character.GetMyParty().VSParty.UpdateVSForeFrontNearTarget(m_character);

                m_state = 0;
            }
            public override void Exit()
            {
                m_character.Speed = 0f;
                m_character.Gravity = 0;
            }
            public override void Update()
            {
                switch (m_state)
                {
                    case 0:
                        // On landing: bound trigger, smoke at ground height under the character, a
                        // fresh attack target, then state 1, so this runs once.
                        if (m_character.GroundHit)
                        {
                            m_character.CharacterAnimator.SetTrigger("t_bound");

                            //  煙
                            Vector3 pos;
                            var smoke_obj = Utility.Effect.EffectManager.CreateEffect("EF_BT_COM_SMOKE_DOWN", null, true, "B_STG", Utility.Effect.EffectPlayer.ManagementType.DECORATION);
                            pos = m_character.transform.position;
                            pos.y = 0f;
                            smoke_obj.transform.position = pos;

                            m_character.UpdateAttackTarget();

                            m_state++;
                        }
                        break;

                    case 1:

                        break;
                }
            }
        }

        //--------------------------------------------------
        //	突きあげ
        //--------------------------------------------------
        public class BattleSeqComKurumadaBlow : BattleCharacter.SeqBase
        {
            /// <summary>
            /// Transform captured in Init and restored in Exit.
            /// </summary>
            Vector3 m_save_position;
            Vector3 m_save_rotation;
            /// <summary>
            /// Countdowns in seconds for two delayed sound effects.
            /// </summary>
            float m_groundhit_se_timer;
            float m_coll_se_timer;

            public BattleSeqComKurumadaBlow(BattleCharacter player, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
                : base(player, seq_state, seq_type)
            {
            }

            public static SeqBase Factory(BattleCharacter character, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
            {
                return new BattleSeqComKurumadaBlow(character, seq_state, seq_type);
            }

            public override void Init()
            {
                m_save_position = new Vector3(m_character.transform.position.x, m_character.transform.position.y, m_character.transform.position.z);
                m_save_rotation = new Vector3(m_character.transform.eulerAngles.x, m_character.transform.eulerAngles.y, m_character.transform.eulerAngles.z);

                // Pins the character to a fixed spot with zero rotation; Update reapplies both
                // every frame so no other motion can shift it.
                m_character.transform.position = new Vector3(1.28f, 0f, -1.5f);
                m_character.transform.eulerAngles = new Vector3(0f, 0f, 0f);

                m_character.Speed = 0f;
                m_character.Gravity = 0f;

                m_character.PlaySECommon("CMN_HIT_KURUMADA_UPPER");

                // Counted from Init with DeltaTime: the ground-strike sound plays after 3 seconds
                // and the down-collision sound after 4.7. Each timer stops counting once it
                // crosses zero, so each plays once.
                m_groundhit_se_timer = 3f;
                m_coll_se_timer = 4.7f;
            }
            /// <summary>
            /// Puts the character back where it stood before the sequence.
            /// </summary>
            public override void Exit()
            {
                m_character.transform.position = m_save_position;
                m_character.transform.eulerAngles = m_save_rotation;
            }
            public override void Update()
            {
                m_character.transform.position = new Vector3(1.28f, 0f, -1.5f);
                m_character.transform.eulerAngles = new Vector3(0f, 0f, 0f);

                if (m_groundhit_se_timer > 0)
                {
                    m_groundhit_se_timer -= BattleObjectManager.DeltaTime;
                    if (m_groundhit_se_timer <= 0f)
                    {
                        m_character.PlaySECommon("CMN_GROUND_STRIKE");
                    }
                }
                if (m_coll_se_timer > 0)
                {
                    m_coll_se_timer -= BattleObjectManager.DeltaTime;
                    if (m_coll_se_timer <= 0f)
                    {
                        m_character.PlaySECommon("CMN_DOWN_COLL");
                    }
                }
            }
        }

        //--------------------------------------------------
        //	とどめ
        //--------------------------------------------------
        public class BattleSeqComKurumadaFinish : BattleCharacter.SeqBase
        {
            Vector3 m_save_position;
            Vector3 m_save_rotation;

            public BattleSeqComKurumadaFinish(BattleCharacter player, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
                : base(player, seq_state, seq_type)
            {
            }

            public static SeqBase Factory(BattleCharacter character, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
            {
                return new BattleSeqComKurumadaFinish(character, seq_state, seq_type);
            }

            public override void Init()
            {
                // Same pin-and-restore pattern as BattleSeqComKurumadaBlow, but at the origin and
                // with no delayed sounds.
                m_save_position = new Vector3(m_character.transform.position.x, m_character.transform.position.y, m_character.transform.position.z);
                m_save_rotation = new Vector3(m_character.transform.eulerAngles.x, m_character.transform.eulerAngles.y, m_character.transform.eulerAngles.z);

                m_character.transform.position = new Vector3(0f, 0f, 0f);
                m_character.transform.eulerAngles = new Vector3(0f, 0f, 0f);

                m_character.Speed = 0f;
                m_character.Gravity = 0f;

                m_character.PlaySECommon("CMN_HIT_KURUMADA_UPPER");
            }
            public override void Exit()
            {
                m_character.transform.position = m_save_position;
                m_character.transform.eulerAngles = m_save_rotation;
            }
            public override void Update()
            {
                m_character.transform.position = new Vector3(0f, 0f, 0f);
                m_character.transform.eulerAngles = new Vector3(0f, 0f, 0f);
            }
        }

        //--------------------------------------------------
        //	着地傾向
        //--------------------------------------------------
        public class BattleSeqComBound : BattleCharacter.SeqBase
        {
            public BattleSeqComBound(BattleCharacter player, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
                : base(player, seq_state, seq_type)
            {
            }

            public static SeqBase Factory(BattleCharacter character, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
            {
                return new BattleSeqComBound(character, seq_state, seq_type);
            }

            /// <summary>
            /// Shakes the camera vertically and plays the landing sound once on entry; the
            /// per-frame and exit hooks do nothing.
            /// </summary>
            public override void Init()
            {
                BattleSystemManager.GetInstance().SetQuake(BattleSystemManager.BlowDamageQuakeIntensity
                                                         , global::Dalmeria.Arrow.Battle.BattleCamera.QuakeDir.VERTICAL
                                                         , BattleSystemManager.BlowDamageQuakeTime, true);

                m_character.PlaySECommon("CMN_DOWN_LAND");
            }
            public override void Exit()
            {
            }
            public override void Update()
            {
            }
        }

        //--------------------------------------------------
        //	ダウン
        //--------------------------------------------------
        public class BattleSeqComDown : BattleCharacter.SeqBase
        {
            public BattleSeqComDown(BattleCharacter player, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
                : base(player, seq_state, seq_type)
            {
            }

            public static SeqBase Factory(BattleCharacter character, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
            {
                return new BattleSeqComDown(character, seq_state, seq_type);
            }

            /// <summary>
            /// The down animator flag stays set for the whole state and Exit clears it.
            /// </summary>
            public override void Init()
            {
                m_character.m_animator.SetBool("b_down", true);
                m_character.Speed = 0f;
            }
            public override void Exit()
            {
                m_character.m_animator.SetBool("b_down", false);
            }
            public override void Update()
            {
            }
        }

        //--------------------------------------------------
        //	立ち状態
        //--------------------------------------------------
        public class BattleSeqComStand : BattleCharacter.SeqBase
        {
            public BattleSeqComStand(BattleCharacter player, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
                : base(player, seq_state, seq_type)
            {
            }

            public static SeqBase Factory(BattleCharacter character, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
            {
                return new BattleSeqComStand(character, seq_state, seq_type);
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

        //--------------------------------------------------
        //	死亡
        //--------------------------------------------------
        public class BattleSeqComDeath : BattleCharacter.SeqBase
        {
            /// <summary>
            /// m_timer delays the fallback collision sound, m_se makes that sound play once,
            /// m_state tracks whether Dead is set, and m_blow marks a pending bounce.
            /// </summary>
            float m_timer;
            bool m_se;
            int m_state;
            bool m_blow;

            public BattleSeqComDeath(BattleCharacter player, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
                : base(player, seq_state, seq_type)
            {
            }

            public static SeqBase Factory(BattleCharacter character, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
            {
                return new BattleSeqComDeath(character, seq_state, seq_type);
            }

            public override void Init()
            {
                m_character.Speed = 0;

                //  専用の音声か死亡時の音声を鳴らす
                m_character.PlayVoice(VOICE_DATA_PREFIX + m_character.CharacterName + "_KURUMADA_00", true);
                if (m_character.AudioHandelVoice == -1)
                {
                    m_character.PlayVoice(VOICE_DATA_PREFIX + m_character.CharacterName + "_DAMAGE_00", true);
                }


                // The animator's death-blow flag decides whether the character is launched and
                // falls under damage gravity.
                if (m_character.m_animator.GetBool("b_death_blow"))
                {
                    m_blow = true;
                    m_character.JumpStart(true, 0, false);
                    m_character.Gravity = BattleSystemManager.CharaDamageGravity;
                }
                else
                {
                    m_blow = false;
                }

                m_timer = 0.2f;
                m_se = false;
                m_state = 0;
            }
            public override void Exit()
            {
            }
            public override void Update()
            {
                //  地面に着いたらバウンド
                if (m_blow && m_character.GroundHit ) 
                {
                    m_character.CharacterAnimator.SetTrigger("t_bound");
                    m_blow = false;
                }

                //  ステートチェック。死亡演出にて、断末魔をおこなうまでは死にキャラにしない
                switch(m_state)
                {
                    case 0:
                        // Ailment becomes Dead only when the animator reaches Death_2; state 1
                        // then stops all further checks.
                        if (m_character.Ailment != BattleCharacter.AilmentID.Dead)
                        {
                            if ( m_character.IsCurrentAnimatorState(BattleCharacter.AnimatorStateID.Death_2) )
                            {
                                m_character.Ailment = BattleCharacter.AilmentID.Dead;
                                m_state = 1;
                            }
                        }

                        //  タイミングが遅い場合があるので、ここで鳴らしておく
                        if (m_se == false)
                        {
                            // The sound plays after 0.2 seconds or when Dead is set, whichever
                            // comes first. Both happen in the same call, so a death reached at 0.1
                            // seconds still plays it then.
                            m_timer -= BattleObjectManager.DeltaTime;
                            if (m_timer <= 0f || m_state == 1)
                            {
                                m_character.PlaySECommon("CMN_DOWN_COLL");
                                m_se = true;
                            }
                        }

                        break;

                    case 1:
                        break;
                }
            }
        }

        //--------------------------------------------------
        //	スタン状態
        //--------------------------------------------------
        public partial class BattleSeqComStun : BattleCharacter.SeqBase
        {
            public BattleSeqComStun(BattleCharacter player, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
                : base(player, seq_state, seq_type)
            {
            }

            public static SeqBase Factory(BattleCharacter character, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type)
            {
                return new BattleSeqComStun(character, seq_state, seq_type);
            }

            /// <summary>
            /// Stops the character, drops it under damage gravity if it is airborne, and creates
            /// the stun effect for it.
            /// </summary>
            public override void Init()
            {
                m_character.Speed = 0;

                //  空中に浮いている場合は、落下させる
                if (!m_character.GroundHit)
                {
                    m_character.JumpStart(true, 0f, false);
                    m_character.Gravity = BattleSystemManager.CharaDamageGravity;
                }

                //  スタンエフェクトを生成
                BattleEffectStateStun.CreateEffectStateStun(m_character);
            }

            public override void Exit()
            {
            }
        }

    }
}
