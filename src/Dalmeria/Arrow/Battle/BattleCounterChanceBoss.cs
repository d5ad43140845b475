/*
 * Runs the boss counter-chance sequence as a state machine that onUpdate advances once per tick.
 * CreateCounterChance loads the prefab under the HUD canvas, and onAwake builds hidden start,
 * success and tap children. StartCounterChance must then be called: it stops the battle timer,
 * starts the sky fade and the opening animation, and enters START_CAMER. The sequence waits for
 * the opening animation and for the sky to be fully shown, then runs a tap challenge; success goes
 * through a knock-back wait and a success animation, while a timeout skips straight to the exit.
 * Both paths fade out the sky, wait for it to deactivate, re-enable the timer and reach END. While
 * the tutorial is incomplete, ADV steps are inserted, and a timeout sends the player back to
 * retry.
 */
namespace Dalmeria.Arrow.Battle
{
    using Dalmeria.Arrow.Menu.Tutorial;
    using Dalmeria.Arrow.Utility.Audio;
    using Dalmeria.Arrow.Utility.Effect;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class BattleCounterChanceBoss : BattleObject
    {
        /// <summary>
        /// ADV ids played only on the tutorial branch: two explanations and a failure message.
        /// </summary>
        private const string ADV_ID_EXPLANATION1 = "199048";
        private const string ADV_ID_EXPLANATION2 = "199052";
        private const string ADV_ID_FAILED = "199053";
        private BattleCharacter m_character;
        /// <summary>
        /// Set only on a timeout outside the tutorial; IsFailed reports it.
        /// </summary>
        private bool m_failed;
        [SerializeField]
        private GameObject m_radial_lines;
        [SerializeField]
        private GameObject m_start_prefab;
        private BattleCounterChanceSimpleAnimation m_start;
        [SerializeField]
        private GameObject m_success_prefab;
        private BattleCounterChanceSimpleAnimation m_cc_success;
        /// <summary>
        /// Set during COUNTER once the remaining tap time falls to
        /// CounterChanceBossActStartTapRestTime or below; this class never clears it.
        /// </summary>
        private bool m_start_boss_action;
        /// <summary>
        /// Stays at NONE, which onUpdate ignores, until StartCounterChance sets START_CAMER.
        /// </summary>
        private SeqType m_seq_type;
        [SerializeField]
        private GameObject m_tap_prefab;
        private BattleCounterChanceTap m_tap;
        /// <summary>
        /// One countdown reused by WAIT_TAP for the start delay and by KNOCK_BACK_WAIT for the
        /// knock-back delay.
        /// </summary>
        private float m_timer;
        /// <summary>
        /// True when the VITAL_SPOT_CHANCE tutorial is incomplete at Awake; it selects the tutorial
        /// branch for the whole sequence.
        /// </summary>
        private bool m_tutorail;
        private BattleCharacter m_boss_character;
        private bool m_success;
        private const string PATH = "Battle/Prefabs/BattleCounterChanceBoss";

        public static BattleCounterChanceBoss CreateCounterChance(BattleCharacter boss_character)
        {
            // The prefab must exist at PATH in Resources with this component on its root.
            GameObject gameObject = (GameObject) Instantiate(Resources.Load(PATH));
            BattleCounterChanceBoss component = gameObject.GetComponent<BattleCounterChanceBoss>();
            component.m_boss_character = boss_character;
            component.PauseLevel = 267;
            gameObject.name = gameObject.name.Replace("(Clone)", string.Empty);
            gameObject.transform.SetParent(BattleHud.GetInstance().HudRootCanvas.transform);
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.transform.localEulerAngles = Vector3.zero;
            gameObject.transform.localScale = Vector3.one;
            RectTransform transform = gameObject.GetComponent<RectTransform>();
            // Zero offsets make the rect's edges sit on its anchors.
            transform.offsetMin = new Vector2(0f, 0f);
            transform.offsetMax = new Vector2(0f, 0f);
            // Takes the adventure manager's sibling index; when both share the HUD canvas, this
            // puts the object just before it in draw order.
            gameObject.transform.SetSiblingIndex(BattleSystemManager.GetInstance().adventure_manager.transform.GetSiblingIndex());
            return component;
        }

        public void DeleteCounterChance()
        {
            Destroy(base.gameObject);
        }

        public bool IsEnd() => 
            (this.m_seq_type == SeqType.END);

        public bool IsFailed() => 
            this.m_failed;

        public bool IsStartBossAction() => 
            this.m_start_boss_action;

        public bool IsSuccess() => 
            this.m_success;

        protected override void onAwake()
        {
            // The tutorial state is read once, so completing it during the sequence does not
            // change the branch.
            if (!TutorialManager.IsComplete(TutorialManager.Id.VITAL_SPOT_CHANCE))
            {
                this.m_tutorail = true;
            }
            // Each of the three prefabs becomes a hidden child at the local origin: m_start and
            // m_cc_success are shown by StartAnimation, and m_tap by StartTap.
            GameObject obj2 = (GameObject) Instantiate(this.m_start_prefab);
            obj2.name = obj2.name.Replace("(Clone)", string.Empty);
            obj2.transform.SetParent(base.transform);
            obj2.transform.localPosition = Vector3.zero;
            obj2.transform.localEulerAngles = Vector3.zero;
            obj2.transform.localScale = Vector3.one;
            obj2.SetActive(false);
            this.m_start = obj2.GetComponent<BattleCounterChanceSimpleAnimation>();
            obj2 = (GameObject) Instantiate(this.m_success_prefab);
            obj2.name = obj2.name.Replace("(Clone)", string.Empty);
            obj2.transform.SetParent(base.transform);
            obj2.transform.localPosition = Vector3.zero;
            obj2.transform.localEulerAngles = Vector3.zero;
            obj2.transform.localScale = Vector3.one;
            obj2.SetActive(false);
            this.m_cc_success = obj2.GetComponent<BattleCounterChanceSimpleAnimation>();
            obj2 = (GameObject) Instantiate(this.m_tap_prefab);
            obj2.name = obj2.name.Replace("(Clone)", string.Empty);
            obj2.transform.SetParent(base.transform);
            obj2.transform.localPosition = Vector3.zero;
            obj2.transform.localEulerAngles = Vector3.zero;
            obj2.transform.localScale = Vector3.one;
            obj2.SetActive(false);
            this.m_tap = obj2.GetComponent<BattleCounterChanceTap>();
        }

        protected override void onDestroy()
        {
        }

        protected override void onUpdate()
        {
            switch (this.m_seq_type)
            {
                // Aims the battle camera at the boss in BOSS_COUNTER mode and pauses it during the
                // opening animation; this step lasts one update.
                case SeqType.START_CAMER:
                    BattleSystemManager.GetInstance().battle_camera.CounterChanceCameraTarget = this.m_boss_character.gameObject;
                    BattleSystemManager.GetInstance().battle_camera.SetCameraMode(BattleCamera.CAMERA_MODE.BOSS_COUNTER);
                    BattleSystemManager.GetInstance().battle_camera.SetPause(true);
                    this.m_seq_type = SeqType.START_WAIT;
                    break;

                case SeqType.START_WAIT:
                    // The camera resumes when the opening animation ends. Outside the tutorial the
                    // timer is zeroed, so WAIT_TAP proceeds as soon as the sky is fully shown.
                    if (this.m_start.IsEnd())
                    {
                        BattleSystemManager.GetInstance().battle_camera.SetPause(false);
                        AudioManager.PlayBank("CMN_SE", "CMN_COUNTER_CAMERA_02", 0f);
                        if (this.m_tutorail)
                        {
                            BattleSystemManager.GetInstance().PlayADV(ADV_ID_EXPLANATION1, "S", BattleSystemManager.StateID.NONE, 0f, false);
                            this.m_seq_type = SeqType.TUTORIAL_EXPLANATION1;
                        }
                        else
                        {
                            this.m_timer = 0f;
                            this.m_seq_type = SeqType.WAIT_TAP;
                        }
                    }
                    break;

                case SeqType.WAIT_TAP:
                    this.m_timer -= BattleObjectManager.DeltaTime;
                    // Requires both the delay to run out and the sky to reach full alpha, so the
                    // tap never starts while the sky is still fading in.
                    if ((this.m_timer <= 0f) && BattleSystemManager.GetInstance().battle_camera.CounterAttackSky.IsFullDisp())
                    {
                        if (this.m_tutorail)
                        {
                            // In the tutorial the camera pauses, and the tap starts with one star
                            // and no running timer, waiting for a first tap.
                            BattleSystemManager.GetInstance().battle_camera.SetPause(true);
                            this.m_tap.StartTap(BattleSystemManager.CounterChanceBossTapTime, false, true);
                            this.m_tap.SetStarNum(1);
                            this.m_seq_type = SeqType.TUTORIAL_FIRST_TAP_WAIT;
                        }
                        else
                        {
                            // Outside the tutorial the countdown and the stars start together.
                            this.m_tap.StartTap(BattleSystemManager.CounterChanceBossTapTime, true, true);
                            this.m_seq_type = SeqType.COUNTER;
                        }
                    }
                    break;

                case SeqType.COUNTER:
                    // The tap counts as ended once its remaining time reaches zero; while time
                    // remains, success is checked before the boss-action threshold.
                    if (!this.m_tap.IsEnd())
                    {
                        if (this.m_tap.IsTapSuccess())
                        {
                            this.m_success = true;
                            this.m_radial_lines.transform.SetParent(BattleSystemManager.GetInstance().battle_camera.main_camera.transform);
                            this.m_radial_lines.transform.localPosition = new Vector3(0f, 0f, 1f);
                            this.m_radial_lines.transform.localEulerAngles = Vector3.zero;
                            this.m_radial_lines.transform.localScale = Vector3.one;
                            this.m_radial_lines.SetActive(true);
                            this.m_tap.EndTap();
                            // The knock-back delay reuses m_timer.
                            this.m_timer = BattleSystemManager.CounterChanceBossKnockBackTime;
                            // The tutorial paused the camera when the tap started, so it is
                            // released here and the tutorial is reported complete.
                            if (this.m_tutorail)
                            {
                                BattleSystemManager.GetInstance().battle_camera.SetPause(false);
                            }
                            if (this.m_tutorail)
                            {
                                TutorialManager.SendComplete(TutorialManager.Id.VITAL_SPOT_CHANCE);
                            }
                            this.m_seq_type = SeqType.KNOCK_BACK_WAIT;
                        }
                        else if (this.m_tap.GetRestTime() <= BattleSystemManager.CounterChanceBossActStartTapRestTime)
                        {
                            this.m_start_boss_action = true;
                        }
                    }
                    else
                    {
                        if (this.m_tutorail)
                        {
                            // A tutorial timeout is not a failure: the tap gets 0.1 of rest time
                            // with its countdown stopped, so IsEnd stays false and COUNTER resumes
                            // after the failure ADV.
                            this.m_tap.SetRestTime(0.1f);
                            this.m_tap.StopTimer();
                            BattleSystemManager.GetInstance().PlayADV(ADV_ID_FAILED, "S", BattleSystemManager.StateID.NONE, 0f, false);
                            this.m_seq_type = SeqType.TUTORIAL_FAILED;
                            break;
                        }
                        // A timeout outside the tutorial fades out the sky and restores the boss
                        // camera and HUD, skipping the success steps.
                        this.m_failed = true;
                        BattleSystemManager.GetInstance().battle_camera.CounterAttackSky.ActEnd(0f);
                        this.m_tap.EndTap();
                        BattleSystemManager.GetInstance().battle_camera.SetCameraMode(BattleCamera.CAMERA_MODE.BOSS_BATTLE);
                        BattleHud.GetInstance().SetLayoutDispOn();
                        this.m_seq_type = SeqType.WAIT_BACK_OFF;
                    }
                    break;

                case SeqType.KNOCK_BACK_WAIT:
                    this.m_timer -= BattleObjectManager.DeltaTime;
                    if (this.m_timer <= 0f)
                    {
                        // When the delay runs out, the success animation starts and the radial
                        // lines go back under this object, hidden.
                        this.m_cc_success.StartAnimation();
                        this.m_radial_lines.transform.SetParent(base.transform);
                        this.m_radial_lines.SetActive(false);
                        AudioManager.PlayBank("CMN_SE", "CMN_COUNTER_SUCCESS_UI", 0f);
                        this.m_seq_type = SeqType.SUCCESS;
                    }
                    break;

                case SeqType.SUCCESS:
                    if (this.m_cc_success.IsEnd())
                    {
                        // The same exit as the failure path, reached once the success animation
                        // ends.
                        BattleSystemManager.GetInstance().battle_camera.CounterAttackSky.ActEnd(0f);
                        BattleSystemManager.GetInstance().battle_camera.SetCameraMode(BattleCamera.CAMERA_MODE.BOSS_BATTLE);
                        BattleHud.GetInstance().SetLayoutDispOn();
                        this.m_seq_type = SeqType.WAIT_BACK_OFF;
                    }
                    break;

                case SeqType.WAIT_BACK_OFF:
                    // Waits until the sky's fade-out has deactivated it, then calls
                    // SetActiveSkillState on the boss. Success also turns on the counter-chance
                    // lightning, and the battle timer is re-enabled before END.
                    if (!BattleSystemManager.GetInstance().battle_camera.CounterAttackSky.IsActive())
                    {
                        this.m_boss_character.SetActiveSkillState(false, true, true);
                        if (this.m_success)
                        {
                            BattleHud.GetInstance().SetCounterChanceLightning(true);
                        }
                        BattleSystemManager.GetInstance().TimerEnable = true;
                        this.m_seq_type = SeqType.END;
                    }
                    break;

                case SeqType.TUTORIAL_EXPLANATION1:
                    if (!BattleSystemManager.GetInstance().IsAdvPlaying())
                    {
                        // After the first explanation, the tap waits CounterChanceTapStartWaitTime
                        // before it starts.
                        BattleHud.GetInstance().SetLayoutDispWaveOnly();
                        this.m_timer = BattleSystemManager.CounterChanceTapStartWaitTime;
                        this.m_seq_type = SeqType.WAIT_TAP;
                    }
                    break;

                case SeqType.TUTORIAL_FIRST_TAP_WAIT:
                    // The first tap on the single star triggers the second explanation.
                    if (this.m_tap.IsTaped())
                    {
                        BattleSystemManager.GetInstance().PlayADV(ADV_ID_EXPLANATION2, "S", BattleSystemManager.StateID.NONE, 0f, false);
                        this.m_seq_type = SeqType.TUTORIAL_EXPLANATION2;
                    }
                    break;

                case SeqType.TUTORIAL_EXPLANATION2:
                    if (!BattleSystemManager.GetInstance().IsAdvPlaying())
                    {
                        // Releases the camera, shows all stars and starts the countdown, joining
                        // the normal COUNTER step.
                        BattleHud.GetInstance().SetLayoutDispWaveOnly();
                        BattleSystemManager.GetInstance().battle_camera.SetPause(false);
                        this.m_tap.SetStarMax();
                        this.m_tap.StartTimer();
                        this.m_seq_type = SeqType.COUNTER;
                    }
                    break;

                case SeqType.TUTORIAL_FAILED:
                    if (!BattleSystemManager.GetInstance().IsAdvPlaying())
                    {
                        // Pauses the camera again and resumes COUNTER with the frozen 0.1 rest
                        // time.
                        BattleHud.GetInstance().SetLayoutDispWaveOnly();
                        BattleSystemManager.GetInstance().battle_camera.SetPause(true);
                        this.m_seq_type = SeqType.COUNTER;
                    }
                    break;
            }
        }

        public void StartCounterChance()
        {
            // Stops the battle timer, which WAIT_BACK_OFF turns back on.
            BattleSystemManager.GetInstance().TimerEnable = false;
            BattleHud.GetInstance().SetLayoutDispWaveOnly();
            this.m_start.StartAnimation();
            BattleSystemManager.GetInstance().battle_camera.CounterAttackSky.ActStart(0f);
            // Moves the boss object to layer 9 through SetLayerAllLevels and passes 10 + PlayerNo
            // as the effect management type.
            BattleSystemManager.SetLayerAllLevels(this.m_boss_character.gameObject, 9);
            BattleSystemManager.SetEffectLayer(9, (EffectPlayer.ManagementType) (10 + this.m_boss_character.PlayerNo));
            this.m_seq_type = SeqType.START_CAMER;
        }

        private enum SeqType
        {
            NONE,
            START_CAMER,
            START_WAIT,
            WAIT_TAP,
            COUNTER,
            KNOCK_BACK_WAIT,
            SUCCESS,
            WAIT_BACK_OFF,
            TUTORIAL_EXPLANATION1,
            TUTORIAL_FIRST_TAP_WAIT,
            TUTORIAL_EXPLANATION2,
            TUTORIAL_FAILED,
            END,
            NUM
        }
    }
}
