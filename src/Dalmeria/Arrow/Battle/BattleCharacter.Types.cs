/*
 * Declares the nested types that drive a battle character: enums for unit kinds, ailments,
 * animator states, stat slots, and sequence states and types, plus the sequence framework and
 * three concrete sequences. A sequence is built through a factory delegate. The SeqBase
 * constructor then picks its permission setting from a static factory list indexed by the SeqType,
 * and every IsExecutable query forwards to that setting. Each concrete sequence resets a private
 * phase field and reads its float or int parameters from the character in Init. Update then
 * advances that phase machine once per frame using BattleObjectManager.DeltaTime and the current
 * animation's end state. Exit sets the character's speed to zero and points MoveFront back along
 * Front.
 */
using UnityEngine;
using Dalmeria.Arrow;
using Dalmeria.Arrow.Battle;
using Dalmeria.Arrow.Menu;
using Dalmeria.Arrow.Utility;
using Dalmeria.Arrow.Utility.Effect;
using UnityEngine.UI;


namespace Dalmeria.Arrow.Battle
{
    public partial class BattleCharacter : BattleGameObject
    {

        //==============================================================
        protected class CharacterSeqCatalogData
        {
            /// <summary>
            /// Binds one factory to the SeqState and SeqType it is registered under; the
            /// constructor only stores the three values and does not call the factory.
            /// </summary>
            public CharacterSeqFactory factory = null;
            public SeqState seq_state = SeqState.NONE;
            public SeqType seq_type = SeqType.COM_FW;
            //--------------------------------------------------------------
            public CharacterSeqCatalogData(CharacterSeqFactory _factory, SeqState _seq_state, SeqType _seq_type)
            {
                factory = _factory;
                seq_state = _seq_state;
                seq_type = _seq_type;
            }
        }

        //--------------------------------------------------------------
        public delegate SeqBase CharacterSeqFactory(BattleCharacter character, SeqState seq_state, SeqType seq_type);

        // @Note ステータス以上の種類を追加したら以下のenumにも種類を追加する.渡す扱い注意.
        //--------------------------------------------------------------
        public enum StatusAilmentStopType
        {
			/// <summary>
			/// The real kinds run from 0 to 3, so they can serve as array indices, while NONE at -1
			/// falls outside that range and has to be excluded before indexing.
			/// </summary>
			NONE = -1,
            STONE = 0,
            ICE,
            CAPTURE,
            STUN,
		}

        //--------------------------------------------------------------
        public enum UnitType
        {
            /// <summary>
            /// NUM counts only the real kinds: PLAYABLE is 0 and LESSER_ENEMY is 1, so NUM is 2,
            /// and NONE at -1 is not counted.
            /// </summary>
            NONE = -1,
            PLAYABLE = 0,
            LESSER_ENEMY,

		    NUM
        }

        //--------------------------------------------------------------
        public enum InitMode
        {
            BATTLE = 0,
            MENU
        }

        //--------------------------------------------------------------
        public enum AilmentID
        {
            /// <summary>
            /// None and NONE share the value 0, so either spelling compares equal. Dead through
            /// Poison take 1 to 4, and Num is 5, a count that includes None.
            /// </summary>
            None = 0,
            NONE = None,
            Dead,
            Stone,
            Ice,
            Poison,
            Num,
        }

        //--------------------------------------------------------------
        public enum AnimatorStateID
        {
            /// <summary>
            /// None at -1 sits outside the counted range. Fw is 0 and each later name takes the
            /// next value, so inserting a name anywhere shifts every state after it, along with any
            /// table indexed by these values.
            /// </summary>
            None = -1,
            Fw = 0,
            Walk,
            Damage,
            DamageKB,
            DamageBlow,
            Bound,
            Down,
            Stand,
            Death_1,
            Death_2,
            Stun,
            Stop,
            StartIn,
            EndOut,
            Win_1,
            Win_2,
            WinFw,
            Lose,
            Attack001_00,
            Attack001_01,
            Attack001_02,
            Attack001_03,
            Active001_00,
            Active001_01,
            Active001_02,
            Active001_03,
            Passive001_00,
            Passive001_01,
            Passive001_02,
            Passive001_03,
            Passive002_00,
            Passive002_01,
            Passive002_02,
            Passive002_03,
            Passive003_00,
            Passive003_01,
            Passive003_02,
            Passive003_03,
            Passive004_00,
            Passive004_01,
            Passive004_02,
            Passive004_03,
            Passive005_00,
            Passive005_01,
            Passive005_02,
            Passive005_03,
            BackStep_00,
            BackStep_01,
            BackStep_02,
            DamageAnotherBlow,
            KurumadaBlow,
            CounterBoss,
            CounterPlayer,
            KurumadaFinish,
            Active001_04,
            Active001_05,
            FrontStep,
            DemoAct001_00,
            DemoAct001_01,
            DemoAct001_02,
            DemoAct001_03,
            DemoAct001_04,
            DemoAct001_05,
            DemoAct002_00,
            DemoAct002_01,
            DemoAct002_02,
            DemoAct002_03,
            DemoAct002_04,
            DemoAct002_05,
            KurumadaFinish2,
            CounterBoss2,
            CounterBossLose,
            DownDamageKB,
            Active001_06,
            Active001_07,
            DamageKB_Stun,
            DamageKB_Ret,
            KurumadaBlow_2,
            DeathBlow,
            DeathBound,

            /// <summary>
            /// NUM counts every state from Fw onward, and MAX is an alias of the same value, so
            /// either can serve as an array length.
            /// </summary>
            NUM,
            MAX = NUM,
        }
        
        // ステータス変更キャラパラメータ
        public enum CharaParamBaseUpStatus
        {
            // 基礎能力上昇する
            ATK_PHYSICS = 0,        // 物理攻撃
            /// <summary>
            /// Each name takes the next integer after ATK_PHYSICS at 0, so LIFE_STEAL_PER is 18 and
            /// NUM is 19. The entries marked unused still occupy slots 14 to 16.
            /// </summary>
            ATK_PK,                 // 小宇宙攻撃
            DEF_PHYSICS,            // 物理防御
            DEF_PK,                 // 小宇宙防御
            ATK_SPEED,              // 攻撃速度
            HIT_PER,                // 命中率
            AVOID_PER,              // 回避率
            CROSS_BREAK,            // クロスブレイク
            ATK_PK_BREAK,           // 小宇宙ブレイク
            PHYSICS_CRITICAL,       // 強撃発生率
            PK_CRITICAL,            // 必殺発生率
            MAXHP,                  // 最大HP
            DAMAGE_RELIEF,          // ダメージ軽減
            DAMAGE_BONUS,           // ダメージ上昇
            POWER,                  // 【未使用】暴力が上がった値
            PSY,                    // 【未使用】痛覚が上がった値
            SPEED,                  // 【未使用】速度が上がった値
			COSMO_RECOVER_BONUS,    // 小宇宙の回復ボーナス
			LIFE_STEAL_PER,         // 生命奪取
			NUM,
        }

        // ステータス変更キャラパラメータ
        public enum CharaParamChangeStatus
        {
            // 能力アップ
            BUFF_ATK_PHYSICS = 0,        // 物理攻撃
            /// <summary>
            /// The buff block runs 0 to 12, and the debuff block repeats the same thirteen stats in
            /// the same order from 13 to 25. Each DEBUFF value is therefore its BUFF value plus 13,
            /// and NUM is 26; reordering one block without the other breaks that pairing.
            /// </summary>
            BUFF_ATK_PK,                 // 小宇宙攻撃
            BUFF_DEF_PHYSICS,            // 物理防御
            BUFF_DEF_PK,                 // 小宇宙防御
            BUFF_ATK_SPEED,              // 攻撃速度
            BUFF_HIT_PER,                // 命中率
            BUFF_AVOID_PER,              // 回避率
            BUFF_POWER,			// 【未使用】暴力が上がった値
            BUFF_PSY,           // 【未使用】痛覚が上がった値
            BUFF_SPEED,         // 【未使用】速度が上がった値
			BUFF_PHYSICS_CRITICAL,// 強撃発生率の上がった値
			BUFF_PK_CRITICAL,    // 必殺発生率の上がった値
            BUFF_LIFE_STEAL,      // 生命奪取が上がった値

            // 能力ダウン
            DEBUFF_ATK_PHYSICS,     // 物理攻撃
            DEBUFF_ATK_PK,          // 小宇宙攻撃
            DEBUFF_DEF_PHYSICS,     // 物理防御
            DEBUFF_DEF_PK,          // 小宇宙防御
            DEBUFF_ATK_SPEED,       // 攻撃速度
            DEBUFF_HIT_PER,         // 命中率
            DEBUFF_AVOID_PER,       // 回避率
            DEBUFF_POWER,			// 【未使用】暴力が下がった値
            DEBUFF_PSY,         // 【未使用】痛覚が下がった値
            DEBUFF_SPEED,       // 【未使用】速度が下がった値
			DEBUFF_PHYSICS_CRITICAL,// 強撃発生率の下がった値
			DEBUFF_PK_CRITICAL, // 必殺発生率の下がった値
            DEBUFF_LIFE_STEAL,  // ライフ奪取率の下がった値
			NUM,
        }
        #region Seq
        //--------------------------------------------------------------
        public enum SeqState
        {
            /// <summary>
            /// NONE at -1 means no sequence. FW through STONE_STOP run 0 to 32, so NUM is 33.
            /// </summary>
            NONE = -1,
            FW = 0,
            WALK,
            DAMAGE,
            DAMAGE_KB,
            DAMAGE_BLOW,
            BOUND,
            DOWN,
            STAND,
            DEATH,
            STUN,
            STOP,
            WIN,
            WIN_FW,
            LOSE,
            START_IN,
            END_OUT,
            ATTACK,
            ACTIVE,
            PASSIVE001,
            PASSIVE002,
            PASSIVE003,
            PASSIVE004,
            PASSIVE005,
            BACK_STEP,
            DAMAGE_ANOTHER_BLOW,
            KURUMADA_BLOW,
            COUNTER_BOSS,
            COUNTER_PLAYER,
            KURUMADA_FINISH,
            FRONT_STEP,
            DEMO_ACT001,
            DEMO_ACT002,
            STONE_STOP,

            NUM,
            /// <summary>
            /// IDLE is declared after NUM, so it gets 34 and falls outside any array sized by NUM.
            /// </summary>
            IDLE,
        }

        //--------------------------------------------------------------
        public enum SeqType
        {
            /// <summary>
            /// COM_FW to COM_PASSIVE005 take the same values as SeqState FW to PASSIVE005 (0 to
            /// 22). The later per-character values diverge from SeqState, so a cast between the two
            /// enums only lines up in that first range.
            /// </summary>
            COM_FW = 0,
            COM_WALK,
            COM_DAMAGE,
            COM_DAMAGE_KB,
            COM_DAMAGE_BLOW,
            COM_BOUND,
            COM_DOWN,
            COM_STAND,
            COM_DEATH,
            COM_STUN,
            COM_STOP,
            COM_WIN,
            COM_WIN_FW,
            COM_LOSE,
            COM_START_IN,
            COM_END_OUT,
            COM_ATTACK,
            COM_ACTIVE,
            COM_PASSIVE001,
            COM_PASSIVE002,
            COM_PASSIVE003,
            COM_PASSIVE004,
            COM_PASSIVE005,
            // 個別アクション
            SRU_PASSIVE001,
            SRU_PASSIVE002,
            IKI_PASSIVE001,
			COM_BACK_STEP,
            IKI_PASSIVE003,
            IKI_DEATH,
            COM_DAMAGE_ANOTHER_BLOW,
            IKI_PASSIVE002,
            CSO_ACTIVE,

            JAB_PASSIVE001,
            IOR_ACTIVE,
            CSO_PASSIVE001,
            COM_KURUMADA_BLOW,
            SRA_PASSIVE001,
            SRA_ACTIVE001,
            COM_COUNTER_BOSS,
            COM_COUNTER_PLAYER,
            MIR_PASSIVE001,
            COM_KURUMADA_FINISH,
			ZAKO_PASSIVE_INVINCIBLE,
            ZB1_START_IN,
            BPH_ACTIVE,
            MRN_PASSIVE001,
            MRN_ACTIVE,
            BSW_PASSIVE002,
            JAB_ACTIVE,
            BAN_PASSIVE001,
            COM_FRONT_STEP,
            BAD_ACTIVE,
            GEK_ACTIVE,
            COM_DEMO_ACT001,
            COM_DEMO_ACT002,
            COM_STONE_STOP,
            ARG_PASSIVE002,
            AST_ACTIVE,
            AST_PASSIVE002,
            GEK_PASSIVE002,
            IOS_ACTIVE,
            IRG_ACTIVE,
            IRG_PASSIVE001,

            /// <summary>
            /// SeqBase indexes the permission factory list by a SeqType cast to int, so that list
            /// needs an entry at the index of every type a sequence is created with.
            /// </summary>
            NUM,
        }
        #region PermissionSetting
        //--------------------------------------------------------------
        public abstract class SeqPermissionSetting
        {
            /// <summary>
            /// Each query reports whether the running sequence allows one kind of action; SeqBase
            /// holds one instance and forwards its same-named methods here.
            /// </summary>
            public abstract bool IsExecutableAttack();
            public abstract bool IsExecutablePassiveSkill();
            public abstract bool IsExecutableApparentDeathPassiveSkill();
            public abstract bool IsExecutableActiveSkill();
            public abstract bool IsExecutableWin();
            public abstract bool IsExecutableLose();
            public abstract bool IsExecutableBodyPush();
            public abstract bool IsExecutableUpdateFrontLine();
        }

        //--------------------------------------------------------------
        private delegate SeqPermissionSetting SeqPermissionSettingFactory();
        #endregion //PermissionSetting

		/// <summary>
		/// Base for one character action. It holds the owning character, the state and type it was
		/// created for, and a permission setting chosen by type only, so two sequences of the same
		/// SeqType share the same permission rules whatever their SeqState.
		/// </summary>
		public abstract class SeqBase
		{
			//--------------------------------------------------------------
			protected BattleCharacter m_character = null;
			/// <summary>
			/// m_seq_state is what GetSeqState reports, while m_seq_type is what selects the
			/// permission setting in the constructor.
			/// </summary>
			protected SeqState m_seq_state = SeqState.NONE;
			protected SeqType m_seq_type = SeqType.COM_FW;
            private SeqPermissionSetting m_permission_setting = null;

            //--------------------------------------------------------------
            public SeqBase
            (
                BattleCharacter character,
                SeqState seq_state,
                SeqType seq_type
            )
            {
                m_character = character;
                m_seq_state = seq_state;
                m_seq_type = seq_type;

                // The list is indexed by the type's int value and the delegate is called at once,
                // so each SeqBase gets its own setting object. An index past the list's end, or a
                // null entry, throws here before any subclass constructor body runs.
                m_permission_setting = s_seq_permission_setting_factory_list[(int)m_seq_type]();
            }
            //--------------------------------------------------------------
			public bool IsExecutableAttack()
			{
				// This and the seven methods below forward to the setting created in the
				// constructor; the field is private and assigned only there, so the same object
				// answers for the sequence's whole lifetime.
				return m_permission_setting.IsExecutableAttack();
			}
            //--------------------------------------------------------------
            public bool IsExecutablePassiveSkill()
            {
				return m_permission_setting.IsExecutablePassiveSkill();
			}
            //--------------------------------------------------------------
            public bool IsExecutableApparentDeathPassiveSkill()
            {
				return m_permission_setting.IsExecutableApparentDeathPassiveSkill();
			}
            //--------------------------------------------------------------
            public bool IsExecutableActiveSkill()
            {
				return m_permission_setting.IsExecutableActiveSkill();
			}
            //--------------------------------------------------------------
            public bool IsExecutableWin()
            {
				return m_permission_setting.IsExecutableWin();
			}
            //--------------------------------------------------------------
            public bool IsExecutableLose()
            {
				return m_permission_setting.IsExecutableLose();
			}
            //--------------------------------------------------------------
            public bool IsExecutableBodyPush()
            {
				return m_permission_setting.IsExecutableBodyPush();
			}
            //--------------------------------------------------------------
            public bool IsExecutableUpdateFrontLine()
            {
				return m_permission_setting.IsExecutableUpdateFrontLine();
			}
            //--------------------------------------------------------------
            public SeqState GetSeqState()
            {
                return m_seq_state;
            }
            //--------------------------------------------------------------
            public BattleCharacter Character { get { return m_character; } }
            //--------------------------------------------------------------
			public abstract void Init();
            //--------------------------------------------------------------
			public abstract void Exit();
            //--------------------------------------------------------------
			public abstract void Update();
		}
        #endregion //Seq


        #region Demo
        #region Seq
        #region SruPassive002
        /// <summary>
        /// Dash sequence. It waits for the first clip, then moves forward at a set speed for at
        /// least a set time and decelerates to a stop on landing. After that it either plays the
        /// next clip if the enemy party is wiped out, or hands off to a back step to where it
        /// started. Float parameters 0 to 3 are the move speed, the minimum move time, the
        /// deceleration and the back-step argument.
        /// </summary>
        public class BattleSeqSruPassive002 : BattleCharacter.SeqBase
        {
            /// <summary>
            /// The phases only move forward, STANDBY to ATTACK to LANDING to RETURN; NUM is never
            /// used as a phase.
            /// </summary>
            private enum MotionSeq
            {
                STANDBY = 0,
                ATTACK,
                LANDING,
                RETURN,
                NUM,
            }

            //--------------------------------------------------------------
            private MotionSeq mot_seq = MotionSeq.STANDBY;

            //--------------------------------------------------------------
            private Vector3 start_pos = Vector3.zero;

            //--------------------------------------------------------------
            private float mov_timer = 0.0f;
            private float mov_time = 0.0f;

            //--------------------------------------------------------------
            private float mov_speed = 0.0f;
            private float dec_speed = 0.0f;

            //--------------------------------------------------------------
            public BattleSeqSruPassive002
            (
                BattleCharacter player,
                SeqState seq_state,
                SeqType seq_type
            )
                : base(player, seq_state, seq_type)
            {
            }

            //--------------------------------------------------------------
            public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
            {
                return new BattleSeqSruPassive002(character, seq_state, seq_type);
            }


            //--------------------------------------------------------------
            public override void Init()
            {
                m_character.SetMultiAnimeProgressNo(0);
                mot_seq = MotionSeq.STANDBY;

                // The start position keeps x and z but has y set to zero, so the back-step target
                // lies at zero height below where the sequence began.
                start_pos = m_character.transform.localPosition;
                start_pos.y = 0.0f;

                // The parameters are read once here, so changes to the character's sequence
                // parameters after Init do not affect this run.
                mov_speed = m_character.GetSequenceFloatParam(0);
                mov_time = m_character.GetSequenceFloatParam(1);
                dec_speed = m_character.GetSequenceFloatParam(2);
            }

            //--------------------------------------------------------------
            public override void Exit()
            {
                // Exit stops the character and points its movement back along its facing, undoing
                // the Speed and MoveFront set in STANDBY whichever phase the sequence was left in.
                m_character.Speed = 0.0f;
                m_character.MoveFront = m_character.Front;
            }

            //--------------------------------------------------------------
            public override void Update()
            {
                // フレームレート処理依存の対応
                float anime_delta_speed = 30f * BattleObjectManager.DeltaTime;

                // anime_delta_speed scales per-frame steps to a 30 fps baseline: 30 times
                // DeltaTime is 1 at 30 fps and 0.5 at 60 fps. LANDING therefore loses the same
                // speed per second at any frame rate; with dec_speed 0.2 at 60 fps, each frame
                // removes 0.1, or 6 per second.
                switch (mot_seq)
                {
                    //--------------------------------------------------------------
                    case MotionSeq.STANDBY:
                        {
                            // When the opening clip ends, the sequence moves to the next clip,
                            // starts moving along the current facing at mov_speed, turns
                            // AtTargetEnable off and restarts the move timer.
                            if (m_character.IsCurrentAnimationEnd())
                            {
                                m_character.SetMultiAnimeProgressNextImmediate();

                                m_character.MoveFront = m_character.Front;
                                m_character.Speed = mov_speed;
                                m_character.AtTargetEnable = false;

                                mot_seq = MotionSeq.ATTACK;

                                mov_timer = 0.0f;
                            }
                        }
                        break;
                    //--------------------------------------------------------------
                    case MotionSeq.ATTACK:
                        {
                            mov_timer += BattleObjectManager.DeltaTime;

                            // Both conditions must hold, so the move lasts at least mov_time
                            // seconds and also lets its clip finish; whichever ends later decides
                            // when landing begins.
                            if (m_character.IsCurrentAnimationEnd() && mov_timer >= mov_time)
                            {
                                m_character.SetMultiAnimeProgressNextImmediate();

                                mot_seq = MotionSeq.LANDING;
                            }
                        }
                        break;
                    //--------------------------------------------------------------
                    case MotionSeq.LANDING:
                        {
                            m_character.Speed = m_character.Speed - (dec_speed * anime_delta_speed);

                            // The clamp keeps speed at or above zero however large the last
                            // deceleration step was, which also lets the exact "<= 0" test below
                            // succeed.
                            if (m_character.Speed < 0.0f)
                            {
                                m_character.Speed = 0.0f;
                            }

                            // Landing completes only once the clip has ended and the character has
                            // stopped. A null enemy party leaves is_enemy_wipe_out false, so the
                            // back-step branch is taken.
                            if (m_character.IsCurrentAnimationEnd() && (m_character.Speed <= 0.0f))
                            {
                                var is_enemy_wipe_out = false;
                                var enemy_party = m_character.GetEnemyParty();
                                if (enemy_party != null)
                                {
                                    is_enemy_wipe_out = enemy_party.IsWipeOut();
                                }

                                if (is_enemy_wipe_out)
                                {
                                    m_character.SetMultiAnimeProgressNextImmediate();
                                }
                                else
                                {
                                    // The back step runs from the current local position to
                                    // start_pos, with float parameter 3 as its third argument.
                                    m_character.ChangeSequenceBackStep(m_character.transform.localPosition, start_pos, m_character.GetSequenceFloatParam(3));
                                    m_character.Speed = 0.0f;
                                }

                                // Update does nothing in RETURN, so this sequence's own phase
                                // progression ends here in both branches.
                                mot_seq = MotionSeq.RETURN;
                            }
                        }
                        break;
                    //--------------------------------------------------------------
                    case MotionSeq.RETURN:
                        {
                        }
                        break;
                }
            }
        }
        #endregion //#region SruPassive002
        #region ZakoPassiveInvincilbe
        /// <summary>
        /// Timed sequence: it waits for the opening clip, advances to the next clip and holds it
        /// for float parameter 0 seconds, then plays the closing clip and idles in END. Integer
        /// parameter 0 is read into invincible_flag at Init.
        /// </summary>
        public class BattleSeqZakoPassiveInvincilbe : BattleCharacter.SeqBase
        {
            private enum MotionSeq
            {
                STANDBY = 0,
                INVINCIBLE,
                RETURN,
                END,
                NUM,
            }

            //--------------------------------------------------------------
            private MotionSeq mot_seq = MotionSeq.STANDBY;

            //--------------------------------------------------------------
            private float mov_timer = 0.0f;
            private float mov_time = 0.0f;

            //--------------------------------------------------------------
            private int invincible_flag  = 0;

            //--------------------------------------------------------------
            public BattleSeqZakoPassiveInvincilbe
            (
                BattleCharacter player,
                SeqState seq_state,
                SeqType seq_type
            )
                : base(player, seq_state, seq_type)
            {
            }

            //--------------------------------------------------------------
            public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
            {
                return new BattleSeqZakoPassiveInvincilbe(character, seq_state, seq_type);
            }

            //--------------------------------------------------------------
            public override void Init()
            {
                m_character.SetMultiAnimeProgressNo(0);
                mot_seq = MotionSeq.STANDBY;

                // Both parameters are cached once at Init, so later changes to the character's
                // parameters do not affect this run.
                mov_time = m_character.GetSequenceFloatParam(0);
                invincible_flag = m_character.GetSequenceIntParam(0);
            }

            //--------------------------------------------------------------
            public override void Exit()
            {
                // Exit sets speed to zero and realigns MoveFront with Front, as the dash sequence
                // does.
                m_character.Speed = 0.0f;
                m_character.MoveFront = m_character.Front;
            }

            //--------------------------------------------------------------
            public override void Update()
            {
                switch (mot_seq)
                {
                    //--------------------------------------------------------------
                    case MotionSeq.STANDBY:
                        {
                            if (m_character.IsCurrentAnimationEnd())
                            {
                                m_character.SetMultiAnimeProgressNextImmediate();

                                switch( invincible_flag )
                                {
                                    case 0:
                                        break;
                                    case 1:
                                        break;
                                }

                                mot_seq = MotionSeq.INVINCIBLE;

                                mov_timer = 0.0f;
                            }
                        }
                        break;
                    //--------------------------------------------------------------
                    case MotionSeq.INVINCIBLE:
                        {
                            mov_timer += BattleObjectManager.DeltaTime;

                            // Unlike STANDBY and RETURN, this phase ends on time alone and does
                            // not wait for the current clip. For example, mov_time 1.5 at 60 fps
                            // advances on about the 90th frame after STANDBY finished.
                            if (mov_timer >= mov_time)
                            {
                                m_character.SetMultiAnimeProgressNextImmediate();

                                mot_seq = MotionSeq.RETURN;
                            }
                        }
                        break;
                    //--------------------------------------------------------------
                    case MotionSeq.RETURN:
                        {
                            // The closing clip must finish before the next progress step; END then
                            // does nothing further.
                            if (m_character.IsCurrentAnimationEnd())
                            {
                                m_character.SetMultiAnimeProgressNextImmediate();
                                mot_seq = MotionSeq.END;
                            }
                        }
                        break;

                        //--------------------------------------------------------------
                    case MotionSeq.END:
                        {
                        }
                        break;
                }
            }
        }
        #endregion //#region ZakoPassiveInvincilbe
        #endregion //#region Seq
        #endregion //#region Demo

        #region Seq
        #region Zb1StartIn
        //--------------------------------------------------------------
        public class BattleSeqZb1StartIn : BattleCharacter.SeqBase
        {
            /// <summary>
            /// Entry sequence. MOVE runs toward a point computed in Init until the speed drops to
            /// zero. ATK_WAIT counts down float parameter 0 seconds while the animation is settled
            /// into its wait pose. ATK plays the attack clip, and END idles. In every phase, once
            /// the animator has left Passive001_00, the absence of a BattleBullet under the
            /// right-hand node sends the character to the damage sequence.
            /// </summary>
            private enum Phase
            {
                MOVE = 0,
                ATK_WAIT,
                ATK,
                END,
            }
            /// <summary>
            /// The offset is applied along z only, and its sign follows IsEnemy rather than the
            /// party's battle area.
            /// </summary>
            private const float MOVE_TARGET_OFFSET = 3; //! 目標＋距離まで移動する
            //--------------------------------------------------------------
            private Phase m_phase = Phase.MOVE;
            /// <summary>
            /// m_move_time is not a movement time here: it is the ATK_WAIT countdown, decremented
            /// each frame, and it may end below zero.
            /// </summary>
            private float m_move_time = 0.0f;
            /// <summary>
            /// m_hand_t is looked up by name once in Init, and Update searches its children for a
            /// BattleBullet every frame.
            /// </summary>
            private Transform m_hand_t = null;
            /// <summary>
            /// This latch stops the start-in animation handling once the wait clip has been
            /// reached.
            /// </summary>
            private bool m_anim_to_atk_wait = false;

            //--------------------------------------------------------------
            public BattleSeqZb1StartIn
            (
                BattleCharacter player,
                SeqState seq_state,
                SeqType seq_type
            )
                : base(player, seq_state, seq_type)
            {
            }

            //--------------------------------------------------------------
            public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
            {
                return new BattleSeqZb1StartIn(character, seq_state, seq_type);
            }

            //--------------------------------------------------------------
            public override void Init()
            {
                m_phase = Phase.MOVE;
                m_move_time = m_character.GetSequenceFloatParam(0);
                m_anim_to_atk_wait = false;

                float z = 0.0f;
                // On a boss stage, the target z is the start z minus BossStageStartInTargetePosZ
                // for an enemy-area party and plus it otherwise. Elsewhere it is the area's
                // fore-front offset plus StartInTargetPosZ, negated for the non-enemy-area party;
                // an offset of 2 and 5 give 7 or -7.
                if (BattleSystemManager.GetInstance().IsBoss())
                {
                    if (m_character.GetMyParty().IsBattleAreaEnemy())
                    {
                        z = (m_character.m_start_pos.z - BattleSystemManager.BossStageStartInTargetePosZ);
                    }
                    else
                    {
                        z = (m_character.m_start_pos.z + BattleSystemManager.BossStageStartInTargetePosZ);
                    }
                }
                else
                {
                    z = BattleSystemManager.AreaForeFrontOffset(m_character.AreaType) + BattleSystemManager.StartInTargetPosZ;

                    if (!m_character.GetMyParty().IsBattleAreaEnemy())
                    {
                        z = -z;
                    }
                }

                // The enemy-area party moves along -z and the other along +z, which matches the
                // sign chosen for the non-boss target.
                if (m_character.GetMyParty().IsBattleAreaEnemy())
                {
                    m_character.MoveFront = Vector3.back;
                }
                else
                {
                    m_character.MoveFront = Vector3.forward;
                }
                var mto = new Vector3(m_character.m_start_pos.x, m_character.m_start_pos.y, z);
                // 目標の近くに移動だけして攻撃しにくかったので, 位置を調整する
                // 出てくる人は MoveFront の逆向きにオフセットしてできるだけ自分の目標キャラには近づかないようにしたり, 出てくる人がめり込んだりしないように
                if (m_character.IsEnemy()) //!< この character は出てくる人
                {
                    // IsEnemy picks the sign, a separate test from IsBattleAreaEnemy above. For
                    // example, a target z of 7 becomes 4 when IsEnemy is false, and -7 becomes -4
                    // when it is true.
                    mto.z += MOVE_TARGET_OFFSET;
                }
                else
                {
                    mto.z -= MOVE_TARGET_OFFSET;
                }

                // The same point becomes both the move target and the battle base position. The
                // acceleration and speed cap set next are what moveToTargetUpdate passes to
                // AccSpeed, so they apply from the first Update.
                m_character.MoveTargetPosition = mto;
                m_character.SetBattleBasePos(m_character.MoveTargetPosition);
                m_character.m_move_target_speed_acc = 0.59999996f;
                m_character.m_move_target_speed_max = 6.0f;
                // Progress starts at clip 1, not 0, unlike the other sequences here.
                m_character.SetMultiAnimeProgressNo(1);
                BattleEffectSmokeRun.CreateEffectSmokeRun(m_character, false);
                m_hand_t = EffectManager.findNodeByName(m_character.transform, "RhandXR");
            }

            //--------------------------------------------------------------
            public override void Exit()
            {
                // Exit also clears m_start_in and zeroes the animator's speed parameter, which
                // moveToTargetUpdate otherwise keeps setting to the movement magnitude every
                // frame.
                m_character.Speed = 0.0f;
                m_character.MoveFront = m_character.Front;
            
                m_character.m_start_in = false;
                
                m_character.m_animator.SetFloat("speed", 0.0f);
            }

            //--------------------------------------------------------------
            private void updateAnimationStartInToAtkWait()
            {
                // This runs on the frame MOVE ends and on every ATK_WAIT frame, because the
                // animator needs frames to reach each state; after the latch is set it returns at
                // once.
                if (m_anim_to_atk_wait)
                {
                    return;
                }
                //! スタート時
                if (m_character.IsCurrentAnimatorState(AnimatorStateID.Passive001_00))
                {//! スタートインからスタンドに
                    m_character.SetMultiAnimeImmediateTrigger();
                }
                //! スタート時
                else if (m_character.IsCurrentAnimatorState(AnimatorStateID.Passive001_01))
                {//! スタンドから待機にする。
                    m_character.SetMultiAnimeProgressNextImmediate();
                    m_anim_to_atk_wait = true;
                }
            }

            //--------------------------------------------------------------
            protected void moveToTargetUpdate()
            {
                Vector3 to = m_character.m_move_target_pos - m_character.transform.position;
                float dist = to.magnitude;

                // Within m_move_target_tolerance_dist the character just stops. Beyond it, the dot
                // product of MoveFront and the offset tells whether the target is still ahead
                // (zero or more) or already passed.
                if (dist > m_character.m_move_target_tolerance_dist)
                {
                	float dot = Vector3.Dot(m_character.MoveFront, to);

                    if (dot >= 0)
                    {
                        // While the target is ahead, both facing and movement point straight at
                        // it, and speed grows by m_move_target_speed_acc up to
                        // m_move_target_speed_max through AccSpeed.
                        m_character.Front     = to.normalized;
                        m_character.MoveFront = to.normalized;

                        m_character.AccSpeed(m_character.m_move_target_speed_acc, m_character.m_move_target_speed_max);
                    }
                    else
                    {
                        // Once the target is passed, the character is placed exactly on it and
                        // stopped, so a large step cannot carry it back and forth across the
                        // point.
                        m_character.transform.position = new Vector3(m_character.m_move_target_pos.x,
                                                                     m_character.m_move_target_pos.y,
                                                                     m_character.m_move_target_pos.z);

                        m_character.Speed = 0;
                    }
                }
                else
                {
                    m_character.Speed = 0;
                }

                // The animator's speed parameter follows the length of the actual movement vector,
                // so it reaches zero when the character stops.
                m_character.m_animator.SetFloat("speed", m_character.MoveVec.magnitude);
            }

            //--------------------------------------------------------------
            public override void Update()
            {
                switch (m_phase)
                {
                    case Phase.MOVE:
                        {
                            moveToTargetUpdate();

                            // MOVE ends only when speed is exactly zero, which moveToTargetUpdate
                            // sets on arrival or after passing the target. m_start_in is cleared
                            // here, before Exit, and the attack target is refreshed once before
                            // the wait begins.
                            if (Mathf.Abs(m_character.Speed) <= 0)
                            {
                                updateAnimationStartInToAtkWait();
                                m_character.m_start_in = false;

                                m_character.UpdateCurrentAttackTarget();

                                m_phase = Phase.ATK_WAIT;
                            }
                        }
                        break;
                    case Phase.ATK_WAIT:
                        {
                            updateAnimationStartInToAtkWait();

                            m_move_time -= BattleObjectManager.DeltaTime;

                            // The countdown can also be cut short if the party fetched with the
                            // negation of IsEnemy() is wiped out; either way the next clip starts
                            // and ATK begins.
                            if (m_move_time <= 0 || BattleSystemManager.GetInstance().GetParty(!m_character.IsEnemy()).IsWipeOut() ) { 
                                m_character.SetMultiAnimeProgressNextImmediate();
                                m_phase = Phase.ATK; 
                            }
                        }
                        break;
                    case Phase.ATK:
                        {
                            // When the attack clip ends, progress advances once more and the phase
                            // machine stops in END.
                            if (m_character.IsCurrentAnimationEnd())
                            {
                                m_character.SetMultiAnimeProgressNextImmediate();
                                m_phase = Phase.END; 
                            }
                        }
                        break;
                    case Phase.END:
                        break;
                }
                // This check runs after the switch on every frame, END included, whenever the
                // animator is not in Passive001_00. If no BattleBullet is found under the hand
                // node, the phase is forced to END and the character changes to the damage
                // sequence.
                if (!m_character.IsCurrentAnimatorState(AnimatorStateID.Passive001_00))
                {
                    BattleBullet bul = m_hand_t.GetComponentInChildren<BattleBullet>();
                    if (bul == null)
                    {
                        m_phase = Phase.END;
                        m_character.ChangeSequenceDamage();
                    }
                }
            }
        }
        #endregion //#region Zb1StartIn
        #endregion //#region Seq

        #region HudBossNameData Section
        /// <summary>
        /// Holds the sprites for a boss name display: a base, the character name and EFFECT_NUM (3)
        /// effect sprites. The array is created at that length with null entries until they are
        /// assigned.
        /// </summary>
        public class HudBossNameData
        {
            public const int EFFECT_NUM = 3;

            //--------------------------------------------------------------
            public Sprite name_base = null;
            public Sprite name_chara = null;
            public Sprite[] name_base_effect = new Sprite[EFFECT_NUM];

            //--------------------------------------------------------------
            public HudBossNameData()
            {
            }
        }
        #endregion //#region HudBossNameData Section
    }
}
