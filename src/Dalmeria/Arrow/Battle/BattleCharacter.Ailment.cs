/*
 * Applies status ailments, stop states, barriers and death handling to a battle character, and
 * drives its step, exit and scripted transitions and its sound playback. Most ailment setters only
 * load a timer, and sometimes a power, from BattleSystemManager settings into character fields.
 * Transitions follow a check-then-act pattern: an IsChangeSequence method gates on death, win,
 * lose, start-in and similar flags, and the matching ChangeSequence method sets an Animator
 * trigger or bool only when that gate passes. onAwake builds a static state-hash lookup shared by
 * every character, and onStart sizes the hit-target buffers to the passive attack list.
 */
using System.Collections.Generic;

using UnityEngine;

using Dalmeria.Arrow.Battle;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Debug;

namespace Dalmeria.Arrow.Battle
{
    /// <summary>
    /// バトルキャラクタクラス
    /// </summary>
    public partial class BattleCharacter : BattleGameObject
    {
        /// <summary>
        /// Read-only accessors that let derived character classes reach the bullet creation manager
        /// and the character setting.
        /// </summary>
        protected BattleBulletCreateManager BulletCreateManager { get { return m_bullet_create_manager; } }
        protected BattleCharaSetting CharaSetting { get { return m_chara_setting; } }

        /// <summary>
        /// The first character to wake builds the shared hash-to-state dictionary and sets the
        /// reference count to 1; every later character only increments that count while the
        /// dictionary exists.
        /// </summary>
        protected override void onAwake()
        {
            getSoundBankDic();

            if (s_animator_layer_state_hash_to_state_dic == null)
            {
                s_animator_layer_state_hash_to_state_dic = new Dictionary<int, AnimatorStateID>();
                AnimatorStateID id;
                int key;
                // Maps each AnimatorStateID from 0 up to, but not including, NUM to the hash at
                // the same index of the table. Dictionary.Add throws if two states share a hash,
                // so the table entries must be distinct and at least NUM long.
                for (id = 0; id < AnimatorStateID.NUM; id++)
                {
                    key = s_animator_layer_state_hash_tbl[(int)id];
                    s_animator_layer_state_hash_to_state_dic.Add(key, id);
                }
                s_animator_layer_state_hash_to_state_dic_reference_cnt = 1;
            }
            else
            {
                s_animator_layer_state_hash_to_state_dic_reference_cnt++;
            }

            ObjType = BattleObject.ObjectType.CHARACTER;
        }

        /// <summary>
        /// Allocates one hit-target buffer for the normal attack, one for the active skill and one
        /// per entry of m_passive_atk_params. Passive index i therefore pairs with passive attack
        /// param i, and an empty param list gives an empty array.
        /// </summary>
        protected override void onStart()
        {
            m_hit_target_param_attack = new BattleHitTargetParam();
            m_hit_target_param_active = new BattleHitTargetParam();
            m_hit_target_param_passive = new BattleHitTargetParam[m_passive_atk_params.Length];
            for (int i = 0; i < m_hit_target_param_passive.Length; i++)
            {
                m_hit_target_param_passive[i] = new BattleHitTargetParam();
            }
        }

        /// <summary>
        /// アイススイングのSTOP、硬直のSTOPの状態の判定
        /// trueの場合は、遷移出来る
        /// falseは出来ないことを示す
        /// 戻り値としてキャラごとに
        /// </summary>
        /// <returns>アイススイングのSTOP、硬直のSTOPかどうかの判定</returns>
        public bool IsChangeSequenceIceStop()
        {
            // The same blocking set of death, apparent death, win, lose, start-in and active-skill
            // invincibility guards the capture and down checks too.
            if (IsDeath() || IsApparentDeath() || IsWin() || IsLose() || IsStartIn() || IsActiveSkillActorInvincible())
            {
                return false;
            }
            else if (AilmentStopType == StatusAilmentStopType.NONE || AilmentStopType == StatusAilmentStopType.ICE || m_ice_wait_timer > 0f)
            {
                // Returns true only when a stop type other than NONE and ICE is set and no ice
                // wait is running. Because a positive m_ice_wait_timer blocks it, the gate stays
                // closed for the whole wait.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Starts the ice wait only while the gate is open. A second call during the wait finds
        /// m_ice_wait_timer above zero and does nothing, so neither the timer nor the effect is
        /// created twice.
        /// </summary>
        public void SetIceStopWait()
        {
            if (IsChangeSequenceIceStop())
            {
                m_ice_wait_timer = BattleSystemManager.IceWaitTime;
                BattleEffectStateIce.CreateEffectStateIce(this);
            }
        }

        /// <summary>
        ///  アイススイングのSTOP攻撃を受けた際の遷移を行う
        /// </summary>
        /// <returns>遷移に成功したかどうか</returns>
        public bool ChangeSequenceIceStop()
        {
            if (IsChangeSequenceIceStop())
            {
                // Setting ICE before the trigger closes the gate, so repeated ice-stop hits fail
                // until the stop type changes again.
                AilmentStopType = StatusAilmentStopType.ICE;
                m_animator.SetTrigger("t_stop");
                return true;
            }
            return false;
        }

        /// <summary>
        /// キャプチャのSTOPの状態の判定
        /// trueの場合は、遷移出来る
        /// falseは出来ないことを示す
        /// 戻り値としてキャラごとに
        /// </summary>
        /// <returns>キャプチャのSTOPかどうかの判定</returns>
        public bool IsChangeSequenceCaptureStop()
        {
            if (IsDeath() || IsApparentDeath() || IsWin() || IsLose() || IsStartIn() || IsActiveSkillActorInvincible())
            {
                return false;
            }
            else if (AilmentStopType == StatusAilmentStopType.NONE || AilmentStopType == StatusAilmentStopType.ICE || SequenceState == SeqState.STUN)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        ///  キャプチャのSTOP攻撃を受けた際の遷移を行う
        /// </summary>
        /// <returns>遷移に成功したかどうか</returns>
        public bool ChangeSequenceCaptureStop()
        {
            if (IsChangeSequenceCaptureStop())
            {
                // The stop type, the Animator trigger and the capture timer are set together, so
                // the timer is always loaded from CaptureTime whenever the transition succeeds.
                AilmentStopType = StatusAilmentStopType.CAPTURE;
                m_animator.SetTrigger("t_stop");
                SetCapture();
                return true;
            }
            return false;
        }
        /// <summary>
        /// ダメージタイマーを設定
        /// </summary>
        public void SetSustainedDamage(float damage, bool isPermanent = false)
        {
            // Each call overwrites the timer and the damage instead of stacking them. The tick
            // timer starts at one frame's DeltaTime.
            m_sustained_damage_timer = BattleSystemManager.SustainedDamageTime;
            m_sustained_damage = damage;
            m_sustained_damage_int_timer = BattleObjectManager.DeltaTime;
            // This only ever turns the permanent flag on; passing false keeps an earlier true.
            if (isPermanent)
            {
                m_sustained_damage_is_permanent = true;
            }
            BattleEffectSustainedDamage.CreateEffectSustainedDamage(this);
        }

        /// <summary>
        /// スタン状態の設定
        /// </summary>
        public void SetStun()
        {
            // Restarts the stun at the full StunTime; repeated stuns do not add up.
            m_stun_timer = BattleSystemManager.StunTime;
        }

        /// <summary>
        /// 混乱状態の設定
        /// </summary>
        public void SetConfusion()
        {
            m_confusion_timer = BattleSystemManager.ConfusionTime;
            // Reselects the attack target as soon as confusion starts.
            setAttackTarget();
        }

        /// <summary>
        /// 捕獲専用硬直設定
        /// </summary>
        public void SetCapture()
        {
            m_capture_timer = BattleSystemManager.CaptureTime;
        }

        /// <summary>
        /// 行動速度ダウン状態の設定
        /// </summary>
        public void SetSlow()
        {
            m_change_act_speed_timer = BattleSystemManager.SlowTime;
            m_change_act_speed_power = BattleSystemManager.SlowPower;
            m_chara_param_change_status_timer[(int)CharaParamChangeStatus.DEBUFF_ATK_SPEED] = 0f;
            m_chara_param_change_status_timer[(int)CharaParamChangeStatus.BUFF_ATK_SPEED] = 0f;
        }

        /// <summary>
        /// 行動速度アップ状態の設定
        /// </summary>
        public void SetHaste()
        {
            m_change_act_speed_timer = BattleSystemManager.HasteTime;
            m_change_act_speed_power = BattleSystemManager.HastePower;
            m_chara_param_change_status_timer[(int)CharaParamChangeStatus.DEBUFF_ATK_SPEED] = 0f;
            m_chara_param_change_status_timer[(int)CharaParamChangeStatus.BUFF_ATK_SPEED] = 0f;
        }

        /// <summary>
        /// 行動速度ダウン状態の重ねがけ
        /// </summary>
        public void SetAddSlow()
        {
            // These stacking fields are separate from SetSlow's. Each call adds, so two calls
            // leave 2 × SlowTime and 2 × SlowPower.
            m_change_add_act_speed_timer += BattleSystemManager.SlowTime;
            m_change_add_act_speed_power += BattleSystemManager.SlowPower;
            m_chara_param_add_change_status_timer[(int)CharaParamChangeStatus.DEBUFF_ATK_SPEED] = 0f;
            m_chara_param_add_change_status_timer[(int)CharaParamChangeStatus.BUFF_ATK_SPEED] = 0f;
        }

        /// <summary>
        /// 行動速度アップ状態の重ねがけ
        /// </summary>
        public void SetAddHaste()
        {
            // Haste adds to the same stacking timer and power as SetAddSlow, so haste and slow
            // stacks combine in one value.
            m_change_add_act_speed_timer += BattleSystemManager.HasteTime;
            m_change_add_act_speed_power += BattleSystemManager.HastePower;
            m_chara_param_add_change_status_timer[(int)CharaParamChangeStatus.DEBUFF_ATK_SPEED] = 0f;
            m_chara_param_add_change_status_timer[(int)CharaParamChangeStatus.BUFF_ATK_SPEED] = 0f;
        }

        /// <summary>
        /// 超必以外出せない状態
        /// </summary>
        public void SetSilence()
        {
            m_silence_timer = BattleSystemManager.SilenceTime;
        }

        /// <summary>
        /// ダメージ加算状態設定
        /// </summary>
        /// <param name="bonus">ダメージ加算</param>
        /// <param name="time">加算状態継続時間</param>
        public void SetDamageBonus(float bonus, float time)
        {
            // Overwrites any earlier bonus and its duration.
            m_damage_bonus_timer = time;
            m_damage_bonus = bonus;
        }

        /// <summary>
        /// キャラクターパラメータの影響下状態の更新
        /// </summary>
        /// <param name="type">効果対象パラメータの種類</param>
        /// <param name="param">固定値</param>
        /// <param name="time">影響下時間</param>
        public void SetCharaParamChangeStatus(CharaParamChangeStatus type, float param, float time)
        {
            // For the two attack-speed types, param and time are ignored. SetHaste or SetSlow
            // zeroes both speed slots, and then this type's slot is set to the full fixed
            // duration.
            if (type == CharaParamChangeStatus.BUFF_ATK_SPEED) // 攻撃速度バフの場合
            {
                SetHaste();
                m_chara_param_change_status_timer[(int)type] = BattleSystemManager.HasteTime;
            }
            else if (type == CharaParamChangeStatus.DEBUFF_ATK_SPEED) // 攻撃速度デバフの場合
            {
                SetSlow();
                m_chara_param_change_status_timer[(int)type] = BattleSystemManager.SlowTime;
            }
            else
            {
                // The value is overwritten, not added.
                m_chara_param_change_status[(int)type] = param;
                if (time < 0f) // 時間無限
                {
                    // A negative time is stored as is and marks the effect as having no time
                    // limit.
                    m_chara_param_change_status_timer[(int)type] = time;
                }
                else if (m_chara_param_change_status_timer[(int)type] >= 0f && m_chara_param_change_status_timer[(int)type] < time) // 既にかかっていて、尚且つかかっている時間より継続時間の方が長い
                {
                    m_chara_param_change_status_timer[(int)type] = time;
                }
                // Derived character, attack and defence parameters are rebuilt in this order after
                // every change.
                updateCharaParam();
                createAtkParam();
                createDefParam();
            }
        }

        /// <summary>
        /// キャラクターパラメータの影響下状態の更新(倍率)
        /// </summary>
        /// <param name="type">効果対象パラメータの種類</param>
        /// <param name="param">倍率</param>
        /// <param name="time">影響下時間</param>
        public void SetCharaParamAddChangeStatus(CharaParamChangeStatus type, float param, float time)
        {
            // SetAddHaste first zeroes both attack-speed slots of the stacking timers, so the +=
            // below leaves this slot at exactly HasteTime, not a sum.
            if (type == CharaParamChangeStatus.BUFF_ATK_SPEED) // 攻撃速度バフの場合
            {
                SetAddHaste();
                m_chara_param_add_change_status_timer[(int)type] += BattleSystemManager.HasteTime;
            }
            else if (type == CharaParamChangeStatus.DEBUFF_ATK_SPEED) // 攻撃速度デバフの場合
            {
                SetAddSlow();
                m_chara_param_add_change_status_timer[(int)type] += BattleSystemManager.SlowTime;
            }
            else
            {
                // The value stacks by addition, but the timer below follows the same lengthen-only
                // rule as SetCharaParamChangeStatus instead of stacking.
                m_chara_param_add_change_status[(int)type] += param;
                if (time < 0f) // 時間無限
                {
                    m_chara_param_add_change_status_timer[(int)type] = time;
                }
                else if (m_chara_param_add_change_status_timer[(int)type] >= 0f && m_chara_param_add_change_status_timer[(int)type] < time) // 既にかかっていて、尚且つかかっている時間より継続時間の方が長い
                {
                    m_chara_param_add_change_status_timer[(int)type] = time;
                }
                updateCharaParam();
                createAtkParam();
                createDefParam();
            }
        }

        /// <summary>
        /// ダメージ吸収バリアを張る
        /// </summary>
        /// <param name="absorb">吸収倍率</param>
        /// <param name="efc_chr_name">エフェクトキャラクタ名(エフェクトを生成するときに参照される)</param>
        /// <param name="attack_effect">攻撃属性</param>
        /// <param name="skill_no">スキル番号</param>
        public bool SetDamageAbsorbBarrier(float absorb, string efc_chr_name, BattleSkillParam.AttackEffect attack_effect, BattleSkillParam.SkillNo skill_no)
        {
            // When checkUseBarrier refuses, false is returned and the existing barrier state is
            // left untouched.
            if (!checkUseBarrier(skill_no, attack_effect, efc_chr_name))
            {
                return false;
            }
            // resetBarrier runs before the new timer and amount are written, so the new barrier's
            // values are the last ones set.
            resetBarrier();
            m_damage_absorb_barrier_timer = BattleSystemManager.DamageAbsorbTime;
            m_damage_absorb_barrier_rest = absorb;
            BattleEffectHpAbsorb.CreateEffectHpAbsorb(this, efc_chr_name);
            return true;
        }

        /// <summary>
        /// ダメージ吸収バリア+異常状態無効化バリアを張る
        /// </summary>
        /// <param name="absorb">吸収倍率</param>
        /// <param name="efc_chr_name">エフェクトキャラクタ名(エフェクトを生成するときに参照される)</param>
        /// <param name="attack_effect">攻撃属性</param>
        /// <param name="skill_no">スキル番号</param>
        public bool SetDamageAbsorbAndInvalidAbnormalStateBarrier(float absorb, string efc_chr_name, BattleSkillParam.AttackEffect attack_effect, BattleSkillParam.SkillNo skill_no)
        {
            if (!checkUseBarrier(skill_no, attack_effect, efc_chr_name))
            {
                return false;
            }
            resetBarrier();
            // The chained assignment gives the absorb barrier and the ailment-immunity barrier the
            // same duration.
            m_damage_absorb_barrier_timer = m_invalid_abnormal_state_barrier_timer = BattleSystemManager.DamageAbsorbAndInvalidAbnormalStateTime;
            m_damage_absorb_barrier_rest = absorb;
            BattleEffectHpAbsorb.CreateEffectHpAbsorb(this, efc_chr_name);
            return true;
        }

        /// <summary>
        /// ダメージバリア+異常状態無効化バリアを張る
        /// </summary>
        /// <param name="defence">ダメージ軽減</param>
        /// <param name="efc_chr_name">エフェクトキャラクタ名(エフェクトを生成するときに参照される)</param>
        /// <param name="attack_effect">攻撃属性</param>
        /// <param name="skill_no">スキル番号</param>
        public bool SetDamageAndInvalidAbnormalStateBarrier(float defence, string efc_chr_name, BattleSkillParam.AttackEffect attack_effect, BattleSkillParam.SkillNo skill_no)
        {
            if (!checkUseBarrier(skill_no, attack_effect, efc_chr_name))
            {
                return false;
            }
            resetBarrier();
            m_damage_barrier_timer = m_invalid_abnormal_state_barrier_timer = BattleSystemManager.DamageAndInvalidAbnormalStateTime;
            // The reduction amount is stored in m_damage_barrier_rest, a field separate from the
            // absorb amount.
            m_damage_barrier_rest = defence;
            BattleEffectDamageBarrier.CreateEffectDamageBarrier(this, efc_chr_name);
            return true;
        }

        /// <summary>
        /// ダメージ反射バリアの設定
        /// </summary>
        /// <param name="cnt">ダメージ反射回数</param>
        /// <param name="scale">ダメージ反射倍率</param>
        /// <param name="attack_effect">攻撃属性</param>
        /// <param name="skill_no">スキル番号</param>
        public bool SetReflectionBarrier(int cnt, float scale, BattleSkillParam.AttackEffect attack_effect, BattleSkillParam.SkillNo skill_no)
        {
            // The effect name passed is empty, and this barrier creates no effect.
            if (!checkUseBarrier(skill_no, attack_effect, string.Empty))
            {
                return false;
            }
            resetBarrier();
            m_reflection_barrier_cnt = cnt;
            m_reflection_barrier_scale = scale;
            return true;
        }

        /// <summary>
        /// 反射バリアa発動回数を-1する
        /// 0になったらバリアを解除する
        /// </summary>
        public void UseReflectionBarrier()
        {
            // Does nothing once the count is 0 or below. For example, a count of 2 drops to 1 on
            // the first use; the second use reaches 0, clears the barrier use parameters and
            // zeroes the scale.
            if (m_reflection_barrier_cnt > 0)
            {
                m_reflection_barrier_cnt--;
                if (m_reflection_barrier_cnt <= 0)
                {
                    clearUseBarrierParam();
                    m_reflection_barrier_cnt = 0;
                    m_reflection_barrier_scale = 0f;
                }
            }
        }

        /// <summary>
        /// HP吸収非アクティブ化
        /// </summary>
        /// <param name="atk_character">HP吸収攻撃者</param>
        /// <param name="power">攻撃力 ダメージではなく。攻撃力が返ってくる</param>
        public void SetHpAbsorbActionLimit(BattleCharacter atk_character, float power)
        {
            // atk_character must be non-null because its current SequenceState is read. The
            // attacker's sequence is captured at this moment, and the tick timer starts at one
            // frame's DeltaTime.
            m_hp_absorb_action_limit_atk_character = atk_character;
            m_hp_absorb_action_limit_atk_seq = atk_character.SequenceState;
            m_hp_absorb_limit_int_timer = BattleObjectManager.DeltaTime;
            m_hp_absorb_limit_power = power;
        }

        /// <summary>
        /// キャラ死亡後のダメージ増加
        /// </summary>
        /// <param name="power">ダメージ上昇値</param>
        public void SetDamageBonusPartyDeathContinuation(float power)
        {
            // Accumulates with every call; nothing in this method resets it.
            m_damage_bonus_party_death_continuation += power;
        }

        /// <summary>
        /// Down状態の判定
        /// trueの場合は、遷移出来る
        /// falseは出来ないことを示す
        /// Down状態はあらゆる状態から任意に選択出来る
        /// 戻り値としてキャラごとに
        /// </summary>
        /// <returns>Down状態かどうかの判定</returns>
        public bool IsChangeSequenceDown()
        {
            // Down has no ailment condition beyond the common blocking flags.
            if (IsDeath() || IsApparentDeath() || IsWin() || IsLose() || IsStartIn() || IsActiveSkillActorInvincible())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        ///  Downモードへ遷移を行う
        /// </summary>
        /// <returns>遷移に成功したかどうか</returns>
        public bool ChangeSequenceDown()
        {
            if (IsChangeSequenceDown())
            {
                // シーケンスがIDLE、DOWN、DEATHは状態に関係なくダウン盾になるので、
                // ShieldModeをダウンに変更だけして他はシーケンスが復活したときにやる
                m_animator.SetBool("b_down", true);
                PlaySECommon("CMN_DOWN_COLL");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Death状態の判定
        /// trueの場合は、遷移出来る
        /// falseは出来ないことを示す
        /// 戻り値としてキャラごとに
        /// </summary>
        /// <returns>Death状態かどうかの判定</returns>
        public bool IsChangeSequenceDeath()
        {
            // Apparent death does not block this, so an apparently dead character can still go on
            // to real death. A finished wave also blocks the transition.
            if (IsDeath() || IsWin() || IsLose() || IsStartIn() || BattleSystemManager.GetInstance().IsWaveFinished())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        ///  Deathモードへ遷移を行う
        /// </summary>
        /// <returns>遷移に成功したかどうか</returns>
        public bool ChangeSequenceDeath()
        {
            if (IsChangeSequenceDeath())
            {
                // Before the death animation, the target for the configured death attack is
                // chosen.
                if (m_chara_setting.death_attack_type != BattleCharaSetting.AttackType.NONE)
                {
                    // 攻撃パラメータの設定
                    switch (m_chara_setting.death_attack_type)
                    {
                        case BattleCharaSetting.AttackType.ATTACK:
                            // The current target is kept unless it is missing or already dead.
                            if (null == AttackTarget || true == AttackTarget.IsDeath())
                            {
                                setAttackTarget();
                            }
                            break;
                        case BattleCharaSetting.AttackType.ACTIVE:
                            setActiveTarget();
                            break;
                        case BattleCharaSetting.AttackType.PASSIVE001:
                        case BattleCharaSetting.AttackType.PASSIVE002:
                        case BattleCharaSetting.AttackType.PASSIVE003:
                        case BattleCharaSetting.AttackType.PASSIVE004:
                        case BattleCharaSetting.AttackType.PASSIVE005:
                            // The passive slot is the enum value minus 2, so an enum value of 2
                            // selects slot 0. These enum values must sit exactly 2 above their
                            // slot.
                            int idx = (int)m_chara_setting.death_attack_type - 2;
                            setPassiveTarget(idx);
                            break;
                    }
                }
                // Animator parameters are reset first, so the death bool and trigger set below are
                // not combined with leftover values.
                animatorParamReset();
                
                // When GroundHit is false, the blown-away death variant is chosen.
                if (false == GroundHit)
                {
                    m_animator.SetBool("b_death_blow", true);
                }
                else
                {
                    m_animator.SetBool("b_death_blow", false);
                }
                m_animator.SetTrigger("t_death");
                // Status is reset and collision is turned off, so the dying character no longer
                // takes hits.
                resetStatus();
                SetCollision(false);

                // IsChangeApparentDeath decides between apparent death and real death.
                if (IsChangeApparentDeath()) // 死亡時の後始末
                {
                    if (m_chara_setting.resurrection_stamina_list.Length > 0)
                    {
                        // resurrection_cnt indexes the list and goes up after each apparent death.
                        // It must stay below the list length; for example, a list of two entries
                        // covers only the first two apparent deaths.
                        m_resulection_stamina = m_chara_setting.resurrection_stamina_list[m_battle_chara_param.resurrection_cnt];
                    }
                    else
                    {
                        // -1 marks that no resurrection stamina list is configured.
                        m_resulection_stamina = -1; // 蘇生時スタミナ管理配列がない場合は-1
                    }

                    m_battle_chara_param.resurrection_cnt++;
                    m_apparent_death = true;
                }
                else
                {
                    // 一定時間後に消すためタイマーをセット
                    m_death = true;
                    m_apparent_death = false;
                    // Real death starts a 2-second timer and drops items.
                    m_dead_cls_timer = 2.0f;

                    // 死亡時アイテムドロップ
                    deathItemDrop();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 死亡設定
        /// </summary>
        /// <param name="o_character">死亡元キャラクター</param>
        /// <param name="atk_type">攻撃タイプ</param>
        public bool SetDeath(BattleCharacter o_character, BattleAtkParam.AttackType atk_type, BattleSkillParam.SkillNo skill_no, bool finish_se)
        {
            // When the death transition is refused, nothing below runs: no SP, no last attacker
            // and no death time.
            if (!ChangeSequenceDeath())
            {
                return false;
            }

            // SPを増やす
            if (null != o_character)
            {
                // The killer gains SP_MAX × SPAddEnemyKillPer plus this character's sp_add_kill.
                // For example, 1000 × 0.1 + 50 gives 150.
                o_character.AddSP(BattleCharaParam.SP_MAX * BattleSystemManager.SPAddEnemyKillPer + GetBattleCharaParam().sp_add_kill);
            }

            LastAttackCharacter = o_character;
            LastAttackType = atk_type;

            // 死亡時間を記録する
            if (false == BattleSystemManager.GetInstance().IsReplay() && false == IsApparentDeath())
            {
                DeadTime = BattleSystemManager.GetInstance().ElapsedTime;
            }
            BattleSystemManager.GetInstance().SetDeathTime(IsEnemy(), PlayerNo, DeadTime);

            // 死亡時SE
            if (skill_no != BattleSkillParam.SkillNo.NONE)
            {
                // When a skill is given, its hit SE plays through the collider receptor.
                m_character_collider_receptor.CallHitSE(skill_no);
            }
            if (finish_se)
            {
                PlaySECommon("CMN_HIT_FINISH");
            }
            return true;
        }

        /// <summary>
        /// ステージ上から退場（画面外に移動開始）
        /// ※必ずIsEndOutArrivalTargetPosition()と組み合わせて使用すること
        /// </summary>
        /// <param name="target_pos">キャラクターが移動を終了する画面外の座標</param>
        /// <returns></returns>
        public bool ChangeSequenceEndOut(Vector3 target_pos)
        {
            if (IsDeath())
            {
                return false;
            }

            // The components are copied into the existing target vector before the exit trigger
            // fires.
            m_move_target_pos.Set(target_pos.x, target_pos.y, target_pos.z);
            m_animator.SetTrigger("t_end_out");
            return true;
        }

        /// <summary>
        /// ステージ上から退場（画面外への移動終了）
        /// </summary>
        /// <returns></returns>
        public bool IsEndOutArrivalTargetPosition()
        {
            if (IsDeath())
            {
                // A dead character reports arrival, so polling for its exit ends.
                return true;
            }

            if (SequenceState != SeqState.END_OUT)
            {
                return false;
            }

            // Arrival needs the END_OUT sequence, a distance within tolerance and a speed that is
            // effectively zero, all at once.
            if (MoveTargetDist > MoveTargetToleranceDist || Mathf.Abs(Speed) > float.Epsilon)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// BackStep遷移可否の判定
        /// </summary>
        /// <returns>遷移の可否 True:可能 False:不可</returns>
        public bool IsChangeSequenceBackStep()
        {
            SeqState cur_seq = SequenceState;
            // No back step is allowed while an active skill is running. Otherwise a back step is
            // allowed only from the attack, active, passive and FW sequences.
            if (true == m_active_skill)
            {
                return false;
            }

            switch (cur_seq)
            {
                case SeqState.ATTACK:
                case SeqState.ACTIVE:
                case SeqState.PASSIVE001:
                case SeqState.PASSIVE002:
                case SeqState.PASSIVE003:
                case SeqState.PASSIVE004:
                case SeqState.PASSIVE005:
                case SeqState.FW:
                    return true;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// BackStep遷移
        /// </summary>
        /// <param name="start_pos">BackStepの遷移前起点座標</param>
        /// <param name="ret_pos">BackStepの到達座標</param>
        /// <param name="ratio">BackStepの速度</param>
        /// <returns>遷移の可否 True:可能 False:不可</returns>
        public bool ChangeSequenceBackStep(Vector3 start_pos, Vector3 ret_pos, float ratio)
        {
            // Speed is the horizontal distance, with y dropped, times ratio, and a ratio of 0
            // counts as 1. For example, a start of (0,0,0) and a target of (3,5,4) give (3,0,4), a
            // magnitude of 5, and a speed of 5.
            Vector3 temp;
            temp = ret_pos - start_pos;
            temp.y = 0;
            if (0f == ratio)
            {
                ratio = 1.0f;
            }
            // Speed and target are written before the check, so they change even when the
            // transition is refused.
            BackStepSpeed = temp.magnitude * ratio;
            BackStepTargetPos = ret_pos;
            if (true == IsChangeSequenceBackStep())
            {
                m_animator.SetTrigger("t_back_step");
                // Clears any leftover landing trigger so the new back step cannot land at once.
                m_animator.ResetTrigger("t_back_step_landing");

                SetMultiAnimeImmediateTrigger();

                return true;
            }
            return false;
        }

        /// <summary>
        /// BackStep着地の遷移を行う
        /// </summary>
        /// <returns>遷移の可否 True:可能 False:不可</returns>
        public bool SetBackSetpLanding()
        {
            // Landing is triggered only while the character is in BACK_STEP.
            if (SeqState.BACK_STEP == SequenceState)
            {
                m_animator.SetTrigger("t_back_step_landing");
                return true;
            }
            return false;
        }

        /// <summary>
        /// FrontStep遷移可否の判定
        /// </summary>
        /// <returns>遷移の可否 True:可能 False:不可</returns>
        public bool IsChangeSequenceFrontStep()
        {
            SeqState cur_seq = SequenceState;
            // A front step is allowed only from IDLE and never during an active skill.
            if (true == m_active_skill)
            {
                return false;
            }
            switch (cur_seq)
            {

                case SeqState.IDLE:
                    return true;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// FrontStep遷移
        /// </summary>
        /// <param name="ret_pos">FrontStepの到達座標</param>
        /// <param name="time">FrontStepの時間</param>
        /// <returns>遷移の可否 True:可能 False:不可</returns>
        public bool ChangeSequenceFrontStep(Vector3 ret_pos, float time)
        {
            // A time of 0 is treated as 1. The target and time are stored even when the transition
            // is refused.
            if (0f == time)
            {
                time = 1.0f;
            }
            FrontStepTargetPos = ret_pos;
            FrontStepTime = time;
            if (true == IsChangeSequenceFrontStep())
            {
                m_animator.SetTrigger("t_front_step");
                return true;
            }
            return false;
        }

        /// <summary>
        ///     KurumadaBlowへ遷移を行う
        /// </summary>
        /// <returns>遷移に成功したかどうか</returns>
        public bool ChangeSequenceKurumadaBlow()
        {
            // These Kurumada transitions have no gate; each one fires its trigger and always
            // returns true.
            m_animator.SetTrigger("t_kurumada_blow");
            return true;
        }

        /// <summary>
        ///     KurumadaBlowへ遷移を行う(Kurumada敵キャラ用)
        /// </summary>
        /// <returns>遷移に成功したかどうか</returns>
        public bool ChangeSequenceKurumadaBlowEnd()
        {
            m_animator.SetTrigger("t_kurumada_blow_end");
            return true;
        }

        /// <summary>
        ///     KurumadaFinishへ遷移を行う
        /// </summary>
        /// <returns>遷移に成功したかどうか</returns>
        public bool ChangeSequenceKurumadaFinish()
        {
            m_animator.SetTrigger("t_kurumada_finish");
            return true;
        }

        /// <summary>
        ///     KurumadaFinishEndへ遷移を行う
        /// </summary>
        /// <returns>遷移に成功したかどうか</returns>
        public bool ChangeSequenceKurumadaFinishEnd()
        {
            m_animator.SetTrigger("t_kurumada_finish_end");
            return true;
        }

        /// <summary>
        ///     SEを鳴らす
        /// </summary>
        /// <param name="cue_name">サウンドキュー名(CRI上の名称)</param>
        public void PlaySECommon(string cue_name)
        {
            DebugLog.System("CallSECommon Stop HandleID : " + this.m_audio_handle_se, DebugLog.Level.INFO);

            // Plays from the fixed CMN_SE bank. The handle is overwritten without stopping the
            // previous SE, so overlapping SEs keep playing.
            m_audio_handle_se = AudioManager.PlayBank("CMN_SE", cue_name);

            //キャラクターの座標によって音位置を変更
            BattleSystemManager.SetPan(m_audio_handle_se, this.transform.position);

            DebugLog.System("CallSECommon Play HandleID : " + this.m_audio_handle_se, DebugLog.Level.INFO);
        }

        /// <summary>
        ///     SEを鳴らす
        /// </summary>
        /// <param name="cue_name">サウンドキュー名(CRI上の名称)</param>
        public void PlaySE(string cue_name)
        {
            DebugLog.System("CallSE Stop HandleID : " + this.m_audio_handle_se, DebugLog.Level.INFO);

            // Same as PlaySECommon, but uses this character's own SE bank.
            m_audio_handle_se = AudioManager.PlayBank(m_se_bank_name, cue_name);

            //キャラクターの座標によって音位置を変更
            BattleSystemManager.SetPan(m_audio_handle_se, this.transform.position);
            DebugLog.System("CallSE Play HandleID : " + this.m_audio_handle_se, DebugLog.Level.INFO);
        }

        /// <summary>
        ///     Voiceを鳴らす
        /// </summary>
        /// <param name="cue_name">サウンドキュー名(CRI上の名称)</param>
        public void PlayVoice(string cue_name, bool pan = true)
        {
            // 2018/08/30 ボイスはCMN_SEからは鳴らないので停止処理を追加
            DebugLog.System("CallVoice Stop HandleID : " + this.m_audio_handle_voice, DebugLog.Level.INFO);

            // The previous voice stops with no fade before the new one starts, so each character
            // has at most one voice tracked at a time.
            AudioManager.Stop(m_audio_handle_voice, 0);

            m_audio_handle_voice = AudioManager.PlayBank(m_voice_bank_name, cue_name);

            //キャラクターの座標によって音位置を変更
            if (pan) { BattleSystemManager.SetPan(m_audio_handle_voice, this.transform.position); }
            DebugLog.System("CallVoice Play HandleID : " + this.m_audio_handle_voice, DebugLog.Level.INFO);
        }

        /// <summary>
        ///     ループ再生するSEを鳴らす
        /// </summary>
        /// <param name="cue_name">サウンドキュー名(CRI上の名称)</param>
        public void PlayLoopSECommon(string cue_name)
        {
            // ループ再生するSEが再生中なら停止
            if (m_audio_handle_loop_se != AudioManager.INVALID_HANDLE)
            {
                DebugLog.System("CallSECommon Stop HandleID : " + this.m_audio_handle_se, DebugLog.Level.INFO);

                AudioManager.Stop(m_audio_handle_loop_se, 0.1f); //リリース付きの繋ぎ目の自然なSEのためリリース時間を変更する
            }

            m_audio_handle_loop_se = AudioManager.PlayBank("CMN_SE", cue_name);

            //キャラクターの座標によって音位置を変更
            BattleSystemManager.SetPan(m_audio_handle_loop_se, this.transform.position);
            DebugLog.System("CallSECommon Play HandleID : " + this.m_audio_handle_loop_se, DebugLog.Level.INFO);
        }

        /// <summary>
        ///     ループ再生するSEを鳴らす
        /// </summary>
        /// <param name="cue_name">サウンドキュー名(CRI上の名称)</param>
        public void PlayLoopSE(string cue_name)
        {
            // ループ再生するSEが再生中なら停止
            if (m_audio_handle_loop_se != AudioManager.INVALID_HANDLE)
            {
                DebugLog.System("CallSECommon Stop HandleID : " + this.m_audio_handle_se, DebugLog.Level.INFO);

                AudioManager.Stop(m_audio_handle_loop_se, 0.1f); //リリース付きの繋ぎ目の自然なSEのためリリース時間を変更する
            }

            // Same as PlayLoopSECommon, but uses this character's own SE bank.
            m_audio_handle_loop_se = AudioManager.PlayBank(m_se_bank_name, cue_name);

            //キャラクターの座標によって音位置を変更
            BattleSystemManager.SetPan(m_audio_handle_loop_se, this.transform.position);
            DebugLog.System("CallSE Play HandleID : " + this.m_audio_handle_loop_se, DebugLog.Level.INFO);
        }

        /// <summary>
        ///     ループ再生中のSEを停止
        /// </summary>
        public void StopLoopSE()
        {
            if (m_audio_handle_loop_se != AudioManager.INVALID_HANDLE)
            {
                DebugLog.System("CallSECommon Stop HandleID : " + this.m_audio_handle_se, DebugLog.Level.INFO);

                AudioManager.Stop(m_audio_handle_loop_se, 0.1f);
                // Resetting the handle stops later calls from stopping a loop that has already
                // ended.
                m_audio_handle_loop_se = AudioManager.INVALID_HANDLE;
            }
        }

        /// <summary>
        /// 戦闘開始用ボイス再生
        /// </summary>
        public void PlayStartVoice()
        {
            // The cue is the voice prefix plus the character name plus "_START_00", played without
            // positional panning.
            string cue_name = VOICE_DATA_PREFIX + m_character_name + "_START_00";
            //戦闘開始音声はステージ音声と重ならないようにパニング指定
            PlayVoice(cue_name, false);
        }
    }
}
