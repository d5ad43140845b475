/*
 * Controls the battle's shared state from one MonoBehaviour: random number streams, wave and stage
 * queries, the active-skill sequence, counter chances, layered pausing, audio and lighting. Active
 * skills are tracked by two counters, one per side. setActiveActSetting raises a counter, pauses
 * the world and lets only the acting character's effects run. EndActiveAct lowers it and undoes
 * all of this once both counters reach zero. Menu and story pauses each save the pause state they
 * find, in separate fields, and put it back when lifted. Most members are called through the
 * static instance that GetInstance returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dalmeria.Arrow.Utility;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Effect;
namespace Dalmeria.Arrow.Battle
{
    public partial class BattleSystemManager : MonoBehaviour
    {
        /// <summary>
        /// Read-only from outside; whether a player active skill plays its demo at all.
        /// StartActiveAct checks it before raising the player counter.
        /// </summary>
        public bool PlayerActiveDemoEnable
        {
            get
            {
                return this.m_player_active_demo_enable;
            }
        }

        /// <summary>
        /// Read-only; whether a player active skill demo also moves the camera and hides the other
        /// characters.
        /// </summary>
        public bool PlayerActiveDemoCameraEnable
        {
            get
            {
                return this.m_player_active_demo_camera_enable;
            }
        }

        /// <summary>
        /// Settable from outside, unlike the player flag; when false, StartActiveAct for an enemy
        /// only resets the enemy auto-mode timer and returns false.
        /// </summary>
        public bool EnemyActiveDemoEnable
        {
            get
            {
                return this.m_enemy_active_demo_enable;
            }

            set
            {
                this.m_enemy_active_demo_enable = value;
            }
        }

        /// <summary>
        /// Settable counterpart of PlayerActiveDemoCameraEnable for the enemy side.
        /// </summary>
        public bool EnemyActiveDemoCameraEnable
        {
            get
            {
                return this.m_enemy_active_demo_camera_enable;
            }

            set
            {
                this.m_enemy_active_demo_camera_enable = value;
            }
        }

        public static void SetRandomSeed(int seed)
        {
            // The seed is an int cast to ulong, so a negative seed becomes a large unsigned value,
            // as the cast defines.
            BattleSystemManager.s_random.RandomSeed = (ulong)seed;
            // Draws one value and throws it away right after seeding, so the first GetRandom a
            // caller sees is the second value of the seeded sequence.
            BattleSystemManager.GetRandom();
        }

        public static int GetRandom()
        {
            // Draws from s_random, the same generator the two GetRandomRange overloads use, so
            // every call here moves their sequence forward too.
            return BattleSystemManager.s_random.Range(0, int.MaxValue);
        }

        public static int GetRandomRange(int min, int max)
        {
            return BattleSystemManager.s_random.Range(min, max);
        }

        public static float GetRandomRange(float min, float max)
        {
            return BattleSystemManager.s_random.Range(min, max);
        }

        public static int GetEffectRandom()
        {
            // Effect randomness draws from s_effect_random rather than s_random, so these calls do
            // not advance the generator that SetRandomSeed seeds.
            return BattleSystemManager.s_effect_random.Range(0, int.MaxValue);
        }

        public static int GetEffectRandomRange(int min, int max)
        {
            return BattleSystemManager.s_effect_random.Range(min, max);
        }

        public static float GetEffectRandomRange(float min, float max)
        {
            return BattleSystemManager.s_effect_random.Range(min, max);
        }

        public static void SetLayerAllLevels(GameObject obj, int layer)
        {
            // Sets this object's layer first, then recurses into each direct child, so the whole
            // hierarchy under obj ends up on one layer, depth first.
            obj.layer = layer;
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                BattleSystemManager.SetLayerAllLevels(obj.transform.GetChild(i).gameObject, layer);
            }
        }

        public static void SetEffectLayer(int layer, EffectPlayer.ManagementType management_type)
        {
            // Passes straight to EffectManager; setActiveActSetting uses it to move the acting
            // character's effect group onto another layer.
            EffectManager.SetLayer(layer, management_type);
        }

        public static void SetReplayMode()
        {
            // Sets the static s_replay flag and nothing else on the instance.
            BattleSystemManager.s_replay = true;
        }

        public static BattleSystemManager GetInstance()
        {
            return BattleSystemManager.s_instance;
        }

        public bool IsDispStatusEffect()
        {
            // Reads the camera through the static instance, not through this object.
            BattleCamera battleCamera = BattleSystemManager.GetInstance().battle_camera;
            // Status effects are hidden during an active-skill camera or a boss counter camera and
            // shown in every other camera mode.
            if (battleCamera.CameraMode == BattleCamera.CAMERA_MODE.ACTIVE_SKILL || battleCamera.CameraMode == BattleCamera.CAMERA_MODE.BOSS_COUNTER)
            {
                return false;
            }

            return true;
        }

        public BattleParty GetParty(bool enemy)
        {
            // true selects the enemy party and false the player party; the active-skill code calls
            // this with a side flag throughout.
            if (enemy)
            {
                return this.m_enemy_party;
            }

            return this.m_party;
        }

        public IEnumerable<BattleCharacter> GetAllCharacters()
        {
            // Union is lazy and drops duplicates by default equality, so a character found in both
            // parties is yielded once.
            return this.m_party.GetCharacters().Union(this.m_enemy_party.GetCharacters());
        }

        public int[] GetEnemyUnitIdList(int no)
        {
            // Clamps the index into the table's range. With three entries, no = 5 becomes 2 and no
            // = -1 becomes 0.
            no = Mathf.Clamp(no, 0, this.m_enemy_unit_id_list_tbl.Length - 1);
            return this.m_enemy_unit_id_list_tbl[no];
        }

        public BattleStageParam.WaveType GetWaveType(int wave_no)
        {
            // Only the upper end is clamped. With three waves, wave_no = 5 reads the wave-2 entry,
            // while a negative index is not corrected.
            if (wave_no >= this.stage_param.wave_param_list.Length)
            {
                wave_no = this.stage_param.wave_param_list.Length - 1;
            }

            return this.stage_param.wave_param_list[wave_no].wave_type;
        }

        public void SetNextWave()
        {
            // Ignored while a wave change is already in progress or the pause menu is open, so
            // repeated calls do not restart the change.
            if (this.m_cur_state_id == BattleSystemManager.StateID.NEXT_WAVE || this.m_cur_state_id == BattleSystemManager.StateID.NEXT_WAVE_SEAMLESS || this.IsMenuPause())
            {
                return;
            }

            // Recovery for the wave change runs before the state changes.
            this.characterRecoveryMoveWave();
            BattleStageParam.WaveType waveType = this.stage_param.wave_param_list[this.wave_no].wave_type;
            // Reads the entry for the following wave, so the call expects a wave after the current
            // one.
            BattleStageParam.WaveType waveType2 = this.stage_param.wave_param_list[this.wave_no + 1].wave_type;
            // A seamless change happens only when both the current and the next wave are NORMAL.
            // NORMAL to BOSS, or any change from a non-NORMAL wave, goes through NEXT_WAVE.
            if (waveType == BattleStageParam.WaveType.NORMAL && waveType == waveType2)
            {
                this.setState(BattleSystemManager.StateID.NEXT_WAVE_SEAMLESS);
            }
            else
            {
                this.setState(BattleSystemManager.StateID.NEXT_WAVE);
            }

            // Hides the HUD's next button once the change has been requested.
            BattleHud.GetInstance().SetNextButton(false);
        }

        public bool IsAutoMode()
        {
            return this.m_auto_mode;
        }

        public bool IsBoss()
        {
            // Unlike GetWaveType, wave_no is used unclamped here.
            return (this.stage_param.wave_param_list[this.wave_no].wave_type != BattleStageParam.WaveType.BOSS) ? false : true;
        }

        public bool IsBoss(int no)
        {
            return (this.stage_param.wave_param_list[no].wave_type != BattleStageParam.WaveType.BOSS) ? false : true;
        }

        public bool IsGame()
        {
            // The finishing blow still counts as in game, so checks made during it act as in
            // normal play.
            return (this.m_cur_state_id != BattleSystemManager.StateID.GAME && this.m_cur_state_id != BattleSystemManager.StateID.FINISH_BLOW) ? false : true;
        }

        public bool IsReplay()
        {
            return this.m_replay;
        }

        public bool IsElite()
        {
            // All three stage checks classify m_quest_id through GameParameter, so a quest matches
            // at most one of them.
            return GameParameter.GetStageIdType(this.m_quest_id) == GameParameter.StageIdType.ELITE;
        }

        public bool IsDungeonType1()
        {
            return GameParameter.GetStageIdType(this.m_quest_id) == GameParameter.StageIdType.DUNGEON1;
        }

        public bool IsDungeonType2()
        {
            return GameParameter.GetStageIdType(this.m_quest_id) == GameParameter.StageIdType.DUNGEON2;
        }

        public bool IsOpeningTutorial()
        {
            return this.system_type == BattleSystemManager.SystemType.OP_TUTORIAL;
        }

        public bool IsTutorial()
        {
            // Tutorial state depends only on a tutorial manager instance existing, not on
            // system_type; IsOpeningTutorial checks system_type instead.
            return BattleTutorialManager.GetInstance() != null;
        }

        public bool IsLastWave()
        {
            // True for the final wave and beyond. With StageWaveMax = 3, wave_no 2 gives true and
            // wave_no 1 gives false.
            return (this.wave_no < this.StageWaveMax - 1) ? false : true;
        }

        public bool IsSetupLoadFinished()
        {
            return this.m_setup_load_finished;
        }

        public bool IsWaveStartAdv()
        {
            return this.m_wave_start_adv;
        }

        public bool IsAttackSide()
        {
            return this.m_attack_side;
        }

        public void StartOpeningTutorialBattle()
        {
            this.m_opening_tutorial_battle_start = true;
        }

        public void SetDeathTime(bool enemy, int player_no, float elapsed_time)
        {
            // Death times are recorded only in live battles and, in GetDeathTime, read back only
            // in replays.
            if (this.IsReplay())
            {
                return;
            }

            if (enemy)
            {
                // Enemy times are always kept per wave, indexed [wave_no][player_no].
                this.m_enemy_death_timing[this.wave_no][player_no] = elapsed_time;
            }
            else
            {
                BattleSystemManager.SystemType systemType = this.system_type;
                switch (systemType)
                {
                    case BattleSystemManager.SystemType.GRAND_ARENA:
                        {
                            // The grand arena keeps a row of player times for each wave.
                            this.m_player_death_timing[this.wave_no][player_no] = elapsed_time;
                            break;
                        }

                    default:
                        {
                            // In every other system type the player row for wave 0 is reused, so a
                            // later death of the same slot overwrites the earlier one.
                            this.m_player_death_timing[0][player_no] = elapsed_time;
                            break;
                        }
                }
            }
        }

        public float GetDeathTime(bool enemy, int player_no)
        {
            if (!this.IsReplay())
            {
                // -1 means no recorded time because the battle is live; in a replay the stored
                // value is returned.
                return -1f;
            }

            if (enemy)
            {
                return this.m_enemy_death_timing[this.wave_no][player_no];
            }
            else
            {
                BattleSystemManager.SystemType systemType = this.system_type;
                switch (systemType)
                {
                    case BattleSystemManager.SystemType.GRAND_ARENA:
                        {
                            return this.m_player_death_timing[this.wave_no][player_no];
                        }
                }

                return this.m_player_death_timing[0][player_no];
            }
        }

        public void SetAutoMode(bool on)
        {
            // The party gets the flag before the manager's own copy changes; only the player party
            // is told.
            this.m_party.SetAutoMode(on);
            this.m_auto_mode = on;
        }

        public float GetAutoModeIntTimer(bool enemy)
        {
            if (enemy)
            {
                return this.m_auto_mode_active_skill_int_timer_enemy;
            }

            return this.m_auto_mode_active_skill_int_timer;
        }

        public bool IsActiveAct()
        {
            // True while either side has an active act running, that is while either counter is
            // above zero.
            return (this.m_active_act <= 0 && this.m_active_act_enemy <= 0) ? false : true;
        }

        public bool IsActiveAct(bool enemy)
        {
            if (enemy)
            {
                return (this.m_active_act_enemy <= 0) ? false : true;
            }

            return (this.m_active_act <= 0) ? false : true;
        }

        public bool IsEnableActiveSkillScreen()
        {
            return this.battle_camera.ActiveSkillScreen.activeSelf;
        }

        public bool StartActiveAct(bool enemy, int player_no)
        {
            // An active skill started in the opening tutorial lifts any story pause first, so the
            // skill is not frozen by it.
            if (this.IsOpeningTutorial() && this.IsADVPause())
            {
                this.SetADVPause(false);
            }

            // With the demo turned off for the acting side, no active act begins. The side's
            // auto-mode timer is only reloaded from AutoModeActiveSkillInt, and false tells the
            // caller nothing started.
            if ((!enemy && !this.PlayerActiveDemoEnable) || (enemy && !this.EnemyActiveDemoEnable))
            {
                if (enemy)
                {
                    this.m_auto_mode_active_skill_int_timer_enemy = this.AutoModeActiveSkillInt;
                }
                else
                {
                    this.m_auto_mode_active_skill_int_timer = this.AutoModeActiveSkillInt;
                }

                return false;
            }

            // Raises the side's counter and pauses the world. It can return early when the other
            // side is acting, but the screen and camera steps below still run.
            this.setActiveActSetting(enemy, player_no, true);
            this.battle_camera.ActiveSkillScreen.SetActive(true);
            // The camera demo is a second, separate switch: without it the skill still pauses the
            // world and shows the overlay, but the camera and visibility stay unchanged.
            if ((!enemy && this.PlayerActiveDemoCameraEnable) || (enemy && this.EnemyActiveDemoCameraEnable))
            {
                this.battle_camera.SetActiveSkillCameraState(enemy, player_no, this.GetParty(enemy).GetCharacter(player_no).gameObject);
                this.battle_camera.SetCameraMode(BattleCamera.CAMERA_MODE.ACTIVE_SKILL);
                BattleCharacter character = this.GetParty(enemy).GetCharacter(player_no);
                // Pass 0 covers the player party from PLAYER_0, pass 1 the enemy party from
                // ENEMY_0.
                for (int i = 0; i < 2; i++)
                {
                    BattleCharacter[] array;
                    EffectPlayer.ManagementType managementType;
                    if (i == 0)
                    {
                        array = this.GetParty(false).GetCharacters();
                        managementType = EffectPlayer.ManagementType.PLAYER_0;
                    }
                    else
                    {
                        array = this.GetParty(true).GetCharacters();
                        managementType = EffectPlayer.ManagementType.ENEMY_0;
                    }

                    int num = 0;
                    while (num < array.Length)
                    {
                        // Every character except the actor is hidden along with its effect group,
                        // so only the actor's effects remain visible.
                        if (array[num] != character)
                        {
                            array[num].SetDisp(false);
                            EffectManager.SetManagementDisp(false, managementType);
                        }

                        num++;
                        // The management type moves forward for every character, the actor
                        // included, so slot N of a party always maps to base + N.
                        managementType++;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Undoes StartActiveAct's hiding. Each character on both sides is shown again and each
        /// effect group is reset with the same base + N mapping, whether or not it was hidden.
        /// </summary>
        public void RestoreCameraDemoActiveAct()
        {
            for (int i = 0; i < 2; i++)
            {
                BattleCharacter[] array;
                EffectPlayer.ManagementType managementType;
                if (i == 0)
                {
                    array = this.GetParty(false).GetCharacters();
                    managementType = EffectPlayer.ManagementType.PLAYER_0;
                }
                else
                {
                    array = this.GetParty(true).GetCharacters();
                    managementType = EffectPlayer.ManagementType.ENEMY_0;
                }

                for (int j = 0; j < array.Length; j++)
                {
                    array[j].SetDisp(true);
                    EffectManager.ResetManagementDisp(true, true, managementType);
                    managementType++;
                }
            }
        }

        public void StartCounterChanceBossActiveAct(int player_no)
        {
            // Runs before the counter chance object is set, so the IsCounterChanceBossAct checks
            // inside it see the state from before this call. layer_change is false, so the boss's
            // effects keep their layer, and no overlay is shown.
            this.setActiveActSetting(true, player_no, false);
            this.m_counter_chance_boss = this.GetParty(true).GetCharacter(player_no);
            // From here IsCounterChanceBossAct is true, which lets the player side start its own
            // active act while the boss act is counted.
            this.m_battle_counter_chance_boss = BattleCounterChanceBoss.CreateCounterChance(this.m_counter_chance_boss);
            this.m_battle_counter_chance_boss.StartCounterChance();
        }

        public void StartCounterChancePlayerActiveAct(int player_no)
        {
            // Like the boss version this raises the counter before the counter chance object
            // exists, but it does move the player's effect layer and shows the overlay.
            this.setActiveActSetting(false, player_no, true);
            this.battle_camera.ActiveSkillScreen.SetActive(true);
            this.m_counter_chance_player = this.GetParty(false).GetCharacter(player_no);
            this.m_battle_counter_chance_player = BattleCounterChancePlayer.CreateCounterChance(this.m_counter_chance_player);
            this.m_battle_counter_chance_player.StartCounterChance();
        }

        public void EndActiveAct(bool enemy)
        {
            BattleCharacter[] array;
            BattleCharacter[] characters = null;
            if (enemy)
            {
                // Ignored when this side has no act running, or when the player side is acting and
                // no boss counter chance is active.
                if ((!this.IsCounterChanceBossAct() && this.m_active_act > 0) || this.m_active_act_enemy <= 0)
                {
                    return;
                }

                this.m_active_act_enemy--;
                // Restoration waits until both counters are zero. With two player acts running,
                // the first call takes m_active_act from 2 to 1 and returns, and only the second
                // restores.
                if (this.m_active_act_enemy > 0 || this.m_active_act > 0)
                {
                    return;
                }

                array = this.m_enemy_party.GetCharacters();
                if (this.IsCounterChanceBossAct())
                {
                    // During a boss counter chance the other side's characters were also frozen,
                    // so they are restored as well.
                    characters = this.m_party.GetCharacters();
                }
            }
            else
            {
                if ((!this.IsCounterChancePlayerAct() && this.m_active_act_enemy > 0) || this.m_active_act <= 0)
                {
                    return;
                }

                this.m_active_act--;
                if (this.m_active_act > 0 || this.m_active_act_enemy > 0)
                {
                    return;
                }

                array = this.m_party.GetCharacters();
                if (this.IsCounterChancePlayerAct())
                {
                    characters = this.m_enemy_party.GetCharacters();
                }
            }

            // These offsets match the ones setActiveActSetting adds to player_no. An enemy in slot
            // 2 maps to management type 12, the group that was left unpaused and moved to another
            // layer.
            int num;
            int player_management;
            if (enemy)
            {
                num = 10;
                // Offsets are swapped for the other side's characters, which are only present
                // during a counter chance.
                player_management = 4;
            }
            else
            {
                num = 4;
                player_management = 10;
            }

            foreach (var character in array)
            {
                character.SetNormalLayer();
                character.PauseLevel = BattleSystemManager.PAUSE_LEVEL_NORAML;
                EffectManager.ResetLayer(0, (EffectPlayer.ManagementType)(num + character.PlayerNo));
            }

            if (characters != null)
            {
                foreach (var character in characters)
                {
                    character.SetNormalLayer();
                    character.PauseLevel = BattleSystemManager.PAUSE_LEVEL_NORAML;
                    EffectManager.ResetLayer(0, (EffectPlayer.ManagementType)(player_management + character.PlayerNo));
                }
            }

            // Lifts the world pause and all effect pause requests in one go, without checking what
            // pause level was in force before the act.
            BattleObjectManager.PauseRequest(false, 0);
            EffectManager.ResetPauseRequest();
            // A boss wave goes back to the boss battle camera, except in the opening tutorial or
            // when that mode is already set.
            if (this.IsBoss() && this.battle_camera.CameraMode != BattleCamera.CAMERA_MODE.BOSS_BATTLE && !BattleSystemManager.GetInstance().IsOpeningTutorial())
            {
                this.battle_camera.SetCameraMode(BattleCamera.CAMERA_MODE.BOSS_BATTLE);
            }

            this.battle_camera.ActiveSkillScreen.SetActive(false);
            if (enemy)
            {
                // Only the character reference is cleared here; the counter chance object stays in
                // place, so IsCounterChanceBossAct is unchanged by this call.
                this.m_counter_chance_boss = null;
            }
            else
            {
                this.m_counter_chance_player = null;
            }
        }

        private void setActiveActSetting(bool enemy, int player_no, bool layer_change = true)
        {
            if (enemy)
            {
                // One side cannot start an act while the other side's is running unless a counter
                // chance is active; in that case the counter is not raised.
                if (!this.IsCounterChanceBossAct() && this.m_active_act > 0)
                {
                    return;
                }

                this.m_active_act_enemy++;
                // Starting an act reloads the side's auto-mode interval timer, the same value
                // StartActiveAct uses when the demo is off.
                this.m_auto_mode_active_skill_int_timer_enemy = this.AutoModeActiveSkillInt;
            }
            else
            {
                if (!this.IsCounterChancePlayerAct() && this.m_active_act_enemy > 0)
                {
                    return;
                }

                this.m_active_act++;
                this.m_auto_mode_active_skill_int_timer = this.AutoModeActiveSkillInt;
            }

            // Only the first act to pause the world sets its level and pauses every effect group.
            // A later act would otherwise overwrite a pause already in force.
            if (!BattleObjectManager.IsPause())
            {
                BattleObjectManager.PauseRequest(true, BattleSystemManager.PAUSE_LEVEL_ACTIVE_SKILL_SYSTEM);
                for (int i = 0; i < (int)EffectPlayer.ManagementType.NUM; i++)
                {
                    EffectManager.ManagePauseRequest((EffectPlayer.ManagementType)i, true);
                }
            }
            else if (this.IsCounterChanceBossAct() || this.IsCounterChancePlayerAct())
            {
                for (int j = 0; j < (int)EffectPlayer.ManagementType.NUM; j++)
                {
                    EffectManager.ManagePauseRequest((EffectPlayer.ManagementType)j, true);
                }
            }

            // The acting character's effect group is then unpaused, so its effects play while the
            // world is frozen.
            if (enemy)
            {
                EffectManager.ManagePauseRequest((EffectPlayer.ManagementType)(10 + player_no), false);
            }
            else
            {
                EffectManager.ManagePauseRequest((EffectPlayer.ManagementType)(4 + player_no), false);
            }

            // The counter-chance boss passes false here, so its effect group keeps its layer.
            if (layer_change)
            {
                if (enemy)
                {
                    BattleSystemManager.SetEffectLayer(9, (EffectPlayer.ManagementType)(10 + player_no));
                }
                else
                {
                    BattleSystemManager.SetEffectLayer(9, (EffectPlayer.ManagementType)(4 + player_no));
                }
            }
        }

        public bool IsExecutableCounterChance()
        {
            // A counter chance needs manual play, a normal battle, no counter chance already
            // running on either side, and no counter-chance active skill available to the player
            // party.
            return !this.IsAutoMode() && this.system_type == BattleSystemManager.SystemType.NORMAL_BATTLE && !this.IsCounterChanceBossAct() && !this.IsCounterChancePlayerAct() && !this.m_party.IsAvailableCounterChanceActiveSkill();
        }

        public bool IsCounterChanceBossAct()
        {
            return (this.m_battle_counter_chance_boss != null) ? true : false;
        }

        public bool IsCounterChancePlayerAct()
        {
            return (this.m_battle_counter_chance_player != null) ? true : false;
        }

        public bool IsCounterChanceStartBossAction()
        {
            return this.IsCounterChanceBossAct() && this.m_battle_counter_chance_boss.IsStartBossAction();
        }

        public bool IsCounterChanceAttackSuccess()
        {
            return this.IsCounterChanceBossAct() && this.m_battle_counter_chance_boss.IsSuccess();
        }

        public bool IsCounterChanceAttackFailed()
        {
            return this.IsCounterChanceBossAct() && this.m_battle_counter_chance_boss.IsFailed();
        }

        public bool IsCounterChanceBossEnd()
        {
            // An absent boss counter chance counts as ended, so a wait on this ends at once when
            // none was started.
            return !this.IsCounterChanceBossAct() || this.m_battle_counter_chance_boss.IsEnd();
        }

        public bool IsCounterChanceCutinEnd()
        {
            return !this.IsCounterChancePlayerAct() || this.m_battle_counter_chance_player.IsEnd();
        }

        public bool IsBossStartWait()
        {
            return this.m_boss_start_wait;
        }

        public bool IsWaveFinished()
        {
            return (this.m_wave_finished == BattleSystemManager.WaveFinished.NONE) ? false : true;
        }

        public bool IsWin()
        {
            return this.m_wave_finished == BattleSystemManager.WaveFinished.WIN;
        }

        public bool IsLose()
        {
            return this.m_wave_finished == BattleSystemManager.WaveFinished.LOSE;
        }

        public void SetMenuPause(bool pause)
        {
            // XOR is false when the request matches the current state, so setting the same pause
            // twice does nothing and cannot overwrite the saved snapshot.
            if (!(pause ^ this.m_menu_pause))
            {
                return;
            }

            if (pause)
            {
                // The pre-pause level and each effect group's state are saved only if nothing is
                // paused yet. Pausing the menu during an active skill keeps the snapshot taken
                // earlier.
                if (!BattleObjectManager.IsPause())
                {
                    this.m_save_pause_level = BattleObjectManager.PrePauseLevel;
                    for (EffectPlayer.ManagementType managementType = EffectPlayer.ManagementType.STANDARD; managementType < EffectPlayer.ManagementType.MAX; managementType++)
                    {
                        this.m_save_effect_pause[(int)managementType] = EffectManager.IsManagePause(managementType);
                    }
                }

                // Pauses objects at the menu level and sends a pause request to every effect group
                // up to NUM.
                BattleObjectManager.PauseRequest(true, BattleSystemManager.PAUSE_LEVEL_PAUSE_MENU);
                for (int i = 0; i < (int)EffectPlayer.ManagementType.NUM; i++)
                {
                    EffectManager.ManagePauseRequest((EffectPlayer.ManagementType)i, true);
                }
            }
            else
            {
                // Unpausing goes back to the saved level when it is above zero and otherwise lifts
                // the pause fully, so a menu opened during a paused act gives control back to that
                // act's pause.
                if (this.m_save_pause_level > 0)
                {
                    BattleObjectManager.PauseRequest(true, this.m_save_pause_level);
                }
                else
                {
                    BattleObjectManager.PauseRequest(false, 0);
                }

                // Each effect group gets back the pause flag saved when the menu opened.
                for (EffectPlayer.ManagementType managementType = EffectPlayer.ManagementType.STANDARD; managementType < EffectPlayer.ManagementType.MAX; managementType++)
                {
                    EffectManager.ManagePauseRequest(managementType, this.m_save_effect_pause[(int)managementType]);
                }
            }

            // The camera is told before the flag is stored.
            this.battle_camera.SetMenuPause(pause);
            this.m_menu_pause = pause;
        }

        public bool IsMenuPause()
        {
            return this.m_menu_pause;
        }

        public void SetADVPause(bool pause)
        {
            // Same guard as SetMenuPause: only real changes go through.
            if (!(pause ^ this.m_adv_pause))
            {
                return;
            }

            if (pause)
            {
                if (!BattleObjectManager.IsPause())
                {
                    // The ADV pause keeps its own saved level and effect flags, apart from the
                    // menu's, so a menu and a story pause can overlap without overwriting each
                    // other's snapshot. Unlike the menu, the camera is not told.
                    this.m_save_adv_pause_level = BattleObjectManager.PrePauseLevel;
                    for (EffectPlayer.ManagementType managementType = EffectPlayer.ManagementType.STANDARD; managementType < EffectPlayer.ManagementType.MAX; managementType++)
                    {
                        this.m_save_effect_adv_pause[(int)managementType] = EffectManager.IsManagePause(managementType);
                    }
                }

                BattleObjectManager.PauseRequest(true, BattleSystemManager.PAUSE_LEVEL_ADV);
                for (int i = 0; i < (int)EffectPlayer.ManagementType.NUM; i++)
                {
                    EffectManager.ManagePauseRequest((EffectPlayer.ManagementType)i, true);
                }
            }
            else
            {
                if (this.m_save_adv_pause_level > 0)
                {
                    BattleObjectManager.PauseRequest(true, this.m_save_adv_pause_level);
                }
                else
                {
                    BattleObjectManager.PauseRequest(false, 0);
                }

                for (EffectPlayer.ManagementType managementType = EffectPlayer.ManagementType.STANDARD; managementType < EffectPlayer.ManagementType.MAX; managementType++)
                {
                    EffectManager.ManagePauseRequest(managementType, this.m_save_effect_adv_pause[(int)managementType]);
                }
            }

            this.m_adv_pause = pause;
        }

        public bool IsADVPause()
        {
            return this.m_adv_pause;
        }

        public void PlayADV(string demo_id, string sub_demo_id, BattleSystemManager.StateID next_state_id = BattleSystemManager.StateID.NONE, float start_delay = 0f, bool is_on_end_hud_disp = true)
        {
            // The adventure loop gets all arguments unchanged; next_state_id defaults to NONE and
            // start_delay to no delay.
            this.m_adventure_loop.AdvStart(demo_id, sub_demo_id, next_state_id, start_delay, is_on_end_hud_disp);
        }

        public bool IsAdvPlaying()
        {
            return this.m_adventure_loop.IsAdvPlaying();
        }

        public static void SetPan(int handle, Vector3 position)
        {
            // Does nothing without a live instance or with an invalid audio handle.
            if (BattleSystemManager.s_instance == null || handle == Utility.Audio.AudioManager.INVALID_HANDLE)
            {
                return;
            }

            Transform transform = BattleSystemManager.s_instance.battle_camera.main_camera.transform;
            Vector3 vector = position - transform.position;
            // Turns the offset from world space into the camera's local space, so x is the
            // sideways distance relative to the view.
            vector = Quaternion.Inverse(transform.rotation) * vector;
            // Sideways distance divided by PanDist, kept to [-1, 1]. With PanDist = 10, a local x
            // of 15 gives 1.5 and is capped to 1, and x = -4 gives -0.4.
            float num = vector.x / BattleSystemManager.PanDist;
            if (num > 1f)
            {
                num = 1f;
            }
            else if (num < -1f)
            {
                num = -1f;
            }

            Utility.Audio.AudioManager.SetPan(num, handle);
        }

        public void SetQuake(BattleCamera.QuakeIntensity intensity, BattleCamera.QuakeDir dir, float time = 0.5f, bool decay = true)
        {
            this.battle_camera.SetQuake(intensity, dir, time, decay);
        }

        public void QuakeClear()
        {
            this.battle_camera.QuakeClear();
        }

        public void SetCharacterLightVec(Vector3 vec)
        {
            // Each party is checked for null, so this can be called before both parties exist.
            if (this.m_party != null)
            {
                this.m_party.SetLightSetting(vec);
            }

            if (this.m_enemy_party != null)
            {
                this.m_enemy_party.SetLightSetting(vec);
            }
        }

        public void SetCharacterLightStage()
        {
            // Boss waves light both parties with CharaBSLightVec and all other waves with
            // CharaNSLightVec, based on the current wave.
            if (this.IsBoss())
            {
                if (this.m_party != null)
                {
                    this.m_party.SetLightSetting(this.CharaBSLightVec);
                }

                if (this.m_enemy_party != null)
                {
                    this.m_enemy_party.SetLightSetting(this.CharaBSLightVec);
                }
            }
            else
            {
                if (this.m_party != null)
                {
                    this.m_party.SetLightSetting(this.CharaNSLightVec);
                }

                if (this.m_enemy_party != null)
                {
                    this.m_enemy_party.SetLightSetting(this.CharaNSLightVec);
                }
            }
        }

        public void PlayBGM(BattleSystemManager.BGM_TYPE bgm_type)
        {
            // Any track started here is stopped at once, with no fade, before the next one begins.
            if (this.m_bgm_handle_id != Utility.Audio.AudioManager.INVALID_HANDLE)
            {
                Utility.Audio.AudioManager.StopBGM(0f);
            }

            switch (bgm_type)
            {
                // Any type other than BOSS or OP_TUTORIAL plays the normal battle track.
                default:
                    this.m_bgm_handle_id = Utility.Audio.AudioManager.PlayBGM(this.m_bgm_normal_clip_name, 0f);
                    break;
                case BattleSystemManager.BGM_TYPE.BOSS:
                    this.m_bgm_handle_id = Utility.Audio.AudioManager.PlayBGM(this.m_bgm_boss_clip_name, 0f);
                    break;
                case BattleSystemManager.BGM_TYPE.OP_TUTORIAL:
                    this.m_bgm_handle_id = Utility.Audio.AudioManager.PlayBGM(this.m_bgm_op_tutorial_clip_name, 0f);
                    break;
            }
        }

        public void StopBGM(float fade_time)
        {
            // Stops without checking the handle, then marks that no track is playing so PlayBGM
            // and SetForceSystemStop skip their stop.
            Utility.Audio.AudioManager.StopBGM(fade_time);
            this.m_bgm_handle_id = Utility.Audio.AudioManager.INVALID_HANDLE;
        }

        public void SetForceSystemStop()
        {
            if (this.m_bgm_handle_id != Utility.Audio.AudioManager.INVALID_HANDLE)
            {
                Utility.Audio.AudioManager.StopBGM(0f);
                this.m_bgm_handle_id = Utility.Audio.AudioManager.INVALID_HANDLE;
            }

            // Pauses objects at a level of 10000 and moves the state machine to NONE after the
            // music has stopped.
            BattleObjectManager.PauseRequest(true, 10000);
            this.setState(BattleSystemManager.StateID.NONE);
        }

        public void StartBossStartInName()
        {
            // Skipped when no boss name display object is assigned.
            if (this.m_start_in_name != null)
            {
                this.m_start_in_name.BossStartInNameStart();
            }
        }
    }
}
