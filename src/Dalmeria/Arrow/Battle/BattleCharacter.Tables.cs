/*
 * Holds the static lookup tables that every part of BattleCharacter shares. There are factories
 * that create a character's sequence objects and their permission settings, precomputed Animator
 * hashes for sequence states and animator states, and a mapping from sequence positions to
 * AnimatorStateID values. All of it is built in static field initializers, so each
 * Animator.StringToHash call runs once when the class is initialized rather than per character or
 * per frame. Several tables are parallel arrays whose meaning depends only on position, so entries
 * must be added, removed or reordered together with the partner table. The rest are shared
 * counters and dictionaries that start at zero and null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dalmeria.Arrow.Battle
{
    public partial class BattleCharacter : BattleGameObject
    {
        /// <summary>
        /// Holds 63 factories, one per slot, that create the sequence objects a character can run.
        /// s_seq_permission_setting_factory_list below also has 63 entries, and its first 23 slots
        /// name the same states in the same order (Fw with SeqPermissionSettingFw, Walk with
        /// SeqPermissionSettingWalk, through Passive005). That makes the two lists read as
        /// parallel, so keep their positions in step when editing either one.
        /// BattleSeqSraTeleport.Factory fills both slot 36 and slot 37. Removing either entry would
        /// shift every later slot down by one and pair each later sequence with the wrong
        /// permission setting.
        /// </summary>
        private static CharacterSeqFactory[] s_character_seq_factory_list = new CharacterSeqFactory[]
        {
            BattleCharacter.BattleSeqComFw.Factory,
            BattleCharacter.BattleSeqComWalk.Factory,
            BattleCharacter.BattleSeqComDamage.Factory,
            BattleCharacter.BattleSeqComDamageKB.Factory,
            BattleCharacter.BattleSeqComDamageBlow.Factory,
            BattleCharacter.BattleSeqComBound.Factory,
            BattleCharacter.BattleSeqComDown.Factory,
            BattleCharacter.BattleSeqComStand.Factory,
            BattleCharacter.BattleSeqComDeath.Factory,
            BattleCharacter.BattleSeqComStun.Factory,
            BattleCharacter.BattleSeqComStop.Factory,
            BattleCharacter.BattleSeqComWin.Factory,
            BattleCharacter.BattleSeqComWinFw.Factory,
            BattleCharacter.BattleSeqComLose.Factory,
            BattleCharacter.BattleSeqComStartIn.Factory,
            BattleCharacter.BattleSeqComEndOut.Factory,
            BattleCharacter.BattleSeqComAttack.Factory,
            BattleCharacter.BattleSeqComActive.Factory,
            BattleCharacter.BattleSeqComPassive001.Factory,
            BattleCharacter.BattleSeqComPassive002.Factory,
            BattleCharacter.BattleSeqComPassive003.Factory,
            BattleCharacter.BattleSeqComPassive004.Factory,
            BattleCharacter.BattleSeqComPassive005.Factory,
            BattleCharacter.BattleSeqSruPassive001.Factory,
            BattleCharacter.BattleSeqSruPassive002.Factory,
            BattleCharacter.BattleSeqIkiPassive001.Factory,
            BattleCharacter.BattleSeqComBackStep.Factory,
            BattleCharacter.BattleSeqIkiPassive003.Factory,
            BattleCharacter.BattleSeqIkiDeath.Factory,
            BattleCharacter.BattleSeqComDamageAnotherDimension.Factory,
            BattleCharacter.BattleSeqIkiPassive002.Factory,
			BattleCharacter.BattleSeqCsoActive.Factory,
			BattleCharacter.BattleSeqJabPassive001.Factory,
			BattleCharacter.BattleSeqIorActive.Factory,
			BattleCharacter.BattleSeqCsoPassive001.Factory,
			BattleCharacter.BattleSeqComKurumadaBlow.Factory,
			BattleCharacter.BattleSeqSraTeleport.Factory,
			BattleCharacter.BattleSeqSraTeleport.Factory,
			BattleCharacter.BattleSeqComCounterBoss.Factory,
			BattleCharacter.BattleSeqComCounterPlayer.Factory,
			BattleCharacter.BattleSeqMirPassive001.Factory,
			BattleCharacter.BattleSeqComKurumadaFinish.Factory,
			BattleCharacter.BattleSeqZakoPassiveInvincilbe.Factory,
			BattleCharacter.BattleSeqZb1StartIn.Factory,
			BattleCharacter.BattleSeqBphActive.Factory,
			BattleCharacter.BattleSeqMrnPassive001.Factory,
			BattleCharacter.BattleSeqMrnActive.Factory,
			BattleCharacter.BattleSeqBswPassive002.Factory,
			BattleCharacter.BattleSeqJabActive.Factory,
			BattleCharacter.BattleSeqBanPassive001.Factory,
			BattleCharacter.BattleSeqComFrontStep.Factory,
			BattleCharacter.BattleSeqBadActive.Factory,
			BattleCharacter.BattleSeqGekActive.Factory,
			BattleCharacter.BattleSeqComDemoAct001.Factory,
			BattleCharacter.BattleSeqComDemoAct002.Factory,
			BattleCharacter.BattleSeqComStoneStop.Factory,
			BattleCharacter.BattleSeqArgPassive002.Factory,
			BattleCharacter.BattleSeqAstActive.Factory,
			BattleCharacter.BattleSeqAstPassive002.Factory,
			BattleCharacter.BattleSeqGekPassive002.Factory,
			BattleCharacter.BattleSeqIosActive.Factory,
			BattleCharacter.BattleSeqIrgActive.Factory,
			BattleCharacter.BattleSeqIrgPassive001.Factory
        };

        /// <summary>
        /// Holds permission-setting factories, 63 entries matched slot for slot with the sequence
        /// factory list. Unlike that list, many slots share one factory.
        /// SeqPermissionSettingAllFalse fills slots such as 23, 24, 27, 32 and 36. Every
        /// character-specific Active sequence from slot 31 on (Cso, Ior, Bph, Mrn, Jab, Bad, Gek,
        /// Ast, Ios, Irg) uses SeqPermissionSettingActive. For example, slot 28 pairs
        /// BattleSeqIkiDeath with SeqPermissionSettingDeath, slot 29 pairs
        /// BattleSeqComDamageAnotherDimension with SeqPermissionSettingDamageBlow, and slot 43
        /// pairs BattleSeqZb1StartIn with SeqPermissionSettingStartIn.
        /// </summary>
        private static SeqPermissionSettingFactory[] s_seq_permission_setting_factory_list = new SeqPermissionSettingFactory[]
        {
            BattleCharacter.SeqPermissionSettingFw.Factory,
            BattleCharacter.SeqPermissionSettingWalk.Factory,
            BattleCharacter.SeqPermissionSettingDamage.Factory,
            BattleCharacter.SeqPermissionSettingDamageKB.Factory,
            BattleCharacter.SeqPermissionSettingDamageBlow.Factory,
            BattleCharacter.SeqPermissionSettingBound.Factory,
            BattleCharacter.SeqPermissionSettingDown.Factory,
            BattleCharacter.SeqPermissionSettingStand.Factory,
            BattleCharacter.SeqPermissionSettingDeath.Factory,
            BattleCharacter.SeqPermissionSettingStun.Factory,
            BattleCharacter.SeqPermissionSettingStop.Factory,
            BattleCharacter.SeqPermissionSettingWin.Factory,
            BattleCharacter.SeqPermissionSettingWinFw.Factory,
            BattleCharacter.SeqPermissionSettingLose.Factory,
            BattleCharacter.SeqPermissionSettingStartIn.Factory,
            BattleCharacter.SeqPermissionSettingEndOut.Factory,
            BattleCharacter.SeqPermissionSettingAttack.Factory,
            BattleCharacter.SeqPermissionSettingActive.Factory,
            BattleCharacter.SeqPermissionSettingPassive001.Factory,
            BattleCharacter.SeqPermissionSettingPassive002.Factory,
            BattleCharacter.SeqPermissionSettingPassive003.Factory,
            BattleCharacter.SeqPermissionSettingPassive004.Factory,
            BattleCharacter.SeqPermissionSettingPassive005.Factory,
            BattleCharacter.SeqPermissionSettingAllFalse.Factory,
            BattleCharacter.SeqPermissionSettingAllFalse.Factory,
            BattleCharacter.SeqPermissionSettingActive.Factory,
            BattleCharacter.SeqPermissionSettingBackStep.Factory,
            BattleCharacter.SeqPermissionSettingAllFalse.Factory,
            BattleCharacter.SeqPermissionSettingDeath.Factory,
            BattleCharacter.SeqPermissionSettingDamageBlow.Factory,
            BattleCharacter.SeqPermissionSettingPassive003.Factory,
            BattleCharacter.SeqPermissionSettingActive.Factory,
            BattleCharacter.SeqPermissionSettingAllFalse.Factory,
            BattleCharacter.SeqPermissionSettingActive.Factory,
            BattleCharacter.SeqPermissionSettingPassive001.Factory,
            BattleCharacter.SeqPermissionSettingDamageBlow.Factory,
            BattleCharacter.SeqPermissionSettingAllFalse.Factory,
            BattleCharacter.SeqPermissionSettingAllFalse.Factory,
            BattleCharacter.SeqPermissionSettingActive.Factory,
			BattleCharacter.SeqPermissionSettingActive.Factory,
			BattleCharacter.SeqPermissionSettingPassive001.Factory,
			BattleCharacter.SeqPermissionSettingStartIn.Factory,
			BattleCharacter.SeqPermissionSettingPassive001.Factory,
			BattleCharacter.SeqPermissionSettingStartIn.Factory,
			BattleCharacter.SeqPermissionSettingActive.Factory,
			BattleCharacter.SeqPermissionSettingAllFalse.Factory,
			BattleCharacter.SeqPermissionSettingActive.Factory,
			BattleCharacter.SeqPermissionSettingAllFalse.Factory,
			BattleCharacter.SeqPermissionSettingActive.Factory,
			BattleCharacter.SeqPermissionSettingBanPassive001.Factory,
			BattleCharacter.SeqPermissionSettingFrontStep.Factory,
			BattleCharacter.SeqPermissionSettingActive.Factory,
			BattleCharacter.SeqPermissionSettingActive.Factory,
			BattleCharacter.SeqPermissionSettingDemoAct.Factory,
			BattleCharacter.SeqPermissionSettingDemoAct.Factory,
			BattleCharacter.SeqPermissionSettingStoneStop.Factory,
			BattleCharacter.SeqPermissionSettingAllFalse.Factory,
			BattleCharacter.SeqPermissionSettingActive.Factory,
			BattleCharacter.SeqPermissionSettingAllFalse.Factory,
			BattleCharacter.SeqPermissionSettingAllFalse.Factory,
			BattleCharacter.SeqPermissionSettingActive.Factory,
			BattleCharacter.SeqPermissionSettingActive.Factory,
			BattleCharacter.SeqPermissionSettingPassive001.Factory
        };

        /// <summary>
        /// Holds a point 20 units along +Z from the world origin, shared by every character because
        /// it is static. Vector3 is a struct, so each read returns a copy, and changing that copy's
        /// fields leaves this field as it was. Only an assignment to the field itself changes the
        /// value every character sees.
        /// </summary>
        private static Vector3 LOADING_POSITION = new Vector3(0f, 0f, 20f);

        /// <summary>
        /// This counter starts at zero and goes with s_sound_bank_use_dic on the next line. Both
        /// are static, so every BattleCharacter reads and writes the same two values, and they
        /// outlive any single character. At startup the count is zero and the dictionary is null,
        /// so a zero count matches the state where no dictionary exists yet.
        /// </summary>
        private static int s_sound_bank_dic_use_cnt = 0;
        /// <summary>
        /// Maps string keys to int values and is shared by all characters. It starts as null, so
        /// any read that can happen before it is assigned must check for null first.
        /// </summary>
        private static Dictionary<string, int> s_sound_bank_use_dic = null;

        /// <summary>
        /// Holds Animator hashes of 33 SeqState names, computed once at class initialization. Enum
        /// ToString returns the member name, so FW is hashed from the text FW. Renaming a SeqState
        /// member therefore changes its hash and the animator name it matches. The table pairs
        /// position for position with s_seq_to_animator_id_tbl, which also has 33 entries. Its
        /// positions are not the factory slots: from position 23 on they differ, with BACK_STEP
        /// here but BattleSeqSruPassive001 at slot 23 of the factory list.
        /// </summary>
        private static int[] s_seq_hash_tbl = new int[] {
            Animator.StringToHash(SeqState.FW.ToString()),
            Animator.StringToHash(SeqState.WALK.ToString()),
            Animator.StringToHash(SeqState.DAMAGE.ToString()),
            Animator.StringToHash(SeqState.DAMAGE_KB.ToString()),
            Animator.StringToHash(SeqState.DAMAGE_BLOW.ToString()),
            Animator.StringToHash(SeqState.BOUND.ToString()),
            Animator.StringToHash(SeqState.DOWN.ToString()),
            Animator.StringToHash(SeqState.STAND.ToString()),
            Animator.StringToHash(SeqState.DEATH.ToString()),
            Animator.StringToHash(SeqState.STUN.ToString()),
            Animator.StringToHash(SeqState.STOP.ToString()),
            Animator.StringToHash(SeqState.WIN.ToString()),
            Animator.StringToHash(SeqState.WIN_FW.ToString()),
            Animator.StringToHash(SeqState.LOSE.ToString()),
            Animator.StringToHash(SeqState.START_IN.ToString()),
            Animator.StringToHash(SeqState.END_OUT.ToString()),
            Animator.StringToHash(SeqState.ATTACK.ToString()),
            Animator.StringToHash(SeqState.ACTIVE.ToString()),
            Animator.StringToHash(SeqState.PASSIVE001.ToString()),
            Animator.StringToHash(SeqState.PASSIVE002.ToString()),
            Animator.StringToHash(SeqState.PASSIVE003.ToString()),
            Animator.StringToHash(SeqState.PASSIVE004.ToString()),
            Animator.StringToHash(SeqState.PASSIVE005.ToString()),
			Animator.StringToHash(SeqState.BACK_STEP.ToString()),
			Animator.StringToHash(SeqState.DAMAGE_ANOTHER_BLOW.ToString()),
			Animator.StringToHash(SeqState.KURUMADA_BLOW.ToString()),
			Animator.StringToHash(SeqState.COUNTER_BOSS.ToString()),
			Animator.StringToHash(SeqState.COUNTER_PLAYER.ToString()),
			Animator.StringToHash(SeqState.KURUMADA_FINISH.ToString()),
			Animator.StringToHash(SeqState.FRONT_STEP.ToString()),
			Animator.StringToHash(SeqState.DEMO_ACT001.ToString()),
			Animator.StringToHash(SeqState.DEMO_ACT002.ToString()),
			Animator.StringToHash(SeqState.STONE_STOP.ToString())
		};

        /// <summary>
        /// Gives the AnimatorStateID for the SeqState hashed at the same position in
        /// s_seq_hash_tbl. For example, position 0 pairs FW with Fw, position 8 pairs DEATH with
        /// Death_1, and position 16 pairs ATTACK with Attack001_00. Where several numbered animator
        /// states exist, the first one is listed: Death_1 rather than Death_2, Win_1 rather than
        /// Win_2. STONE_STOP, the last of the 33 positions, maps to AnimatorStateID.None. Adding a
        /// SeqState hash entry needs a matching entry here at the same position, or every later
        /// pairing shifts by one.
        /// </summary>
        private static AnimatorStateID[] s_seq_to_animator_id_tbl = new AnimatorStateID[] {
            AnimatorStateID.Fw,
            AnimatorStateID.Walk,
            AnimatorStateID.Damage,
            AnimatorStateID.DamageKB,
            AnimatorStateID.DamageBlow,
            AnimatorStateID.Bound,
            AnimatorStateID.Down,
            AnimatorStateID.Stand,
            AnimatorStateID.Death_1,
            AnimatorStateID.Stun,
            AnimatorStateID.Stop,
            AnimatorStateID.Win_1,
            AnimatorStateID.WinFw,
            AnimatorStateID.Lose,
            AnimatorStateID.StartIn,
            AnimatorStateID.EndOut,
            AnimatorStateID.Attack001_00,
            AnimatorStateID.Active001_00,
            AnimatorStateID.Passive001_00,
            AnimatorStateID.Passive002_00,
            AnimatorStateID.Passive003_00,
            AnimatorStateID.Passive004_00,
            AnimatorStateID.Passive005_00,
			AnimatorStateID.BackStep_00,
			AnimatorStateID.DamageAnotherBlow,
			AnimatorStateID.KurumadaBlow,
			AnimatorStateID.CounterBoss,
			AnimatorStateID.CounterPlayer,
			AnimatorStateID.KurumadaFinish,
			AnimatorStateID.FrontStep,
			AnimatorStateID.DemoAct001_00,
			AnimatorStateID.DemoAct002_00,
			AnimatorStateID.None
		};

        /// <summary>
        /// Holds Animator hashes of 81 bare AnimatorStateID names with no layer prefix, the form
        /// Unity compares against AnimatorStateInfo.shortNameHash. This table has its own order, so
        /// indexes from the sequence tables cannot be used on it. Death_2 follows Death_1 here,
        /// which puts Stun at position 10 instead of position 9 as in s_seq_to_animator_id_tbl.
        /// StartIn and EndOut also come before Win_1 here. The table runs in step with
        /// s_animator_layer_state_hash_tbl, which hashes the same 81 ids in the same order, so
        /// position i in both refers to one state.
        /// </summary>
        private static int[] s_animator_state_hash_tbl = new int[] {
            Animator.StringToHash(AnimatorStateID.Fw.ToString()),
            Animator.StringToHash(AnimatorStateID.Walk.ToString()),
            Animator.StringToHash(AnimatorStateID.Damage.ToString()),
            Animator.StringToHash(AnimatorStateID.DamageKB.ToString()),
            Animator.StringToHash(AnimatorStateID.DamageBlow.ToString()),
            Animator.StringToHash(AnimatorStateID.Bound.ToString()),
            Animator.StringToHash(AnimatorStateID.Down.ToString()),
            Animator.StringToHash(AnimatorStateID.Stand.ToString()),
            Animator.StringToHash(AnimatorStateID.Death_1.ToString()),
            Animator.StringToHash(AnimatorStateID.Death_2.ToString()),
            Animator.StringToHash(AnimatorStateID.Stun.ToString()),
            Animator.StringToHash(AnimatorStateID.Stop.ToString()),
            Animator.StringToHash(AnimatorStateID.StartIn.ToString()),
            Animator.StringToHash(AnimatorStateID.EndOut.ToString()),
            Animator.StringToHash(AnimatorStateID.Win_1.ToString()),
            Animator.StringToHash(AnimatorStateID.Win_2.ToString()),
            Animator.StringToHash(AnimatorStateID.WinFw.ToString()),
            Animator.StringToHash(AnimatorStateID.Lose.ToString()),
            Animator.StringToHash(AnimatorStateID.Attack001_00.ToString()),
            Animator.StringToHash(AnimatorStateID.Attack001_01.ToString()),
            Animator.StringToHash(AnimatorStateID.Attack001_02.ToString()),
            Animator.StringToHash(AnimatorStateID.Attack001_03.ToString()),
            Animator.StringToHash(AnimatorStateID.Active001_00.ToString()),
            Animator.StringToHash(AnimatorStateID.Active001_01.ToString()),
            Animator.StringToHash(AnimatorStateID.Active001_02.ToString()),
            Animator.StringToHash(AnimatorStateID.Active001_03.ToString()),
            Animator.StringToHash(AnimatorStateID.Passive001_00.ToString()),
            Animator.StringToHash(AnimatorStateID.Passive001_01.ToString()),
            Animator.StringToHash(AnimatorStateID.Passive001_02.ToString()),
            Animator.StringToHash(AnimatorStateID.Passive001_03.ToString()),
            Animator.StringToHash(AnimatorStateID.Passive002_00.ToString()),
            Animator.StringToHash(AnimatorStateID.Passive002_01.ToString()),
            Animator.StringToHash(AnimatorStateID.Passive002_02.ToString()),
            Animator.StringToHash(AnimatorStateID.Passive002_03.ToString()),
            Animator.StringToHash(AnimatorStateID.Passive003_00.ToString()),
            Animator.StringToHash(AnimatorStateID.Passive003_01.ToString()),
            Animator.StringToHash(AnimatorStateID.Passive003_02.ToString()),
            Animator.StringToHash(AnimatorStateID.Passive003_03.ToString()),
            Animator.StringToHash(AnimatorStateID.Passive004_00.ToString()),
            Animator.StringToHash(AnimatorStateID.Passive004_01.ToString()),
            Animator.StringToHash(AnimatorStateID.Passive004_02.ToString()),
            Animator.StringToHash(AnimatorStateID.Passive004_03.ToString()),
            Animator.StringToHash(AnimatorStateID.Passive005_00.ToString()),
            Animator.StringToHash(AnimatorStateID.Passive005_01.ToString()),
            Animator.StringToHash(AnimatorStateID.Passive005_02.ToString()),
            Animator.StringToHash(AnimatorStateID.Passive005_03.ToString()),
			Animator.StringToHash(AnimatorStateID.BackStep_00.ToString()),
			Animator.StringToHash(AnimatorStateID.BackStep_01.ToString()),
			Animator.StringToHash(AnimatorStateID.BackStep_02.ToString()),
			Animator.StringToHash(AnimatorStateID.DamageAnotherBlow.ToString()),
			Animator.StringToHash(AnimatorStateID.KurumadaBlow.ToString()),
            Animator.StringToHash(AnimatorStateID.CounterBoss.ToString()),
            Animator.StringToHash(AnimatorStateID.CounterPlayer.ToString()),
            Animator.StringToHash(AnimatorStateID.KurumadaFinish.ToString()),
			Animator.StringToHash(AnimatorStateID.Active001_04.ToString()),
			Animator.StringToHash(AnimatorStateID.Active001_05.ToString()),
			Animator.StringToHash(AnimatorStateID.FrontStep.ToString()),
			Animator.StringToHash(AnimatorStateID.DemoAct001_00.ToString()),
            Animator.StringToHash(AnimatorStateID.DemoAct001_01.ToString()),
            Animator.StringToHash(AnimatorStateID.DemoAct001_02.ToString()),
            Animator.StringToHash(AnimatorStateID.DemoAct001_03.ToString()),
            Animator.StringToHash(AnimatorStateID.DemoAct001_04.ToString()),
            Animator.StringToHash(AnimatorStateID.DemoAct001_05.ToString()),
            Animator.StringToHash(AnimatorStateID.DemoAct002_00.ToString()),
            Animator.StringToHash(AnimatorStateID.DemoAct002_01.ToString()),
            Animator.StringToHash(AnimatorStateID.DemoAct002_02.ToString()),
            Animator.StringToHash(AnimatorStateID.DemoAct002_03.ToString()),
            Animator.StringToHash(AnimatorStateID.DemoAct002_04.ToString()),
            Animator.StringToHash(AnimatorStateID.DemoAct002_05.ToString()),
            Animator.StringToHash(AnimatorStateID.KurumadaFinish2.ToString()),
            Animator.StringToHash(AnimatorStateID.CounterBoss2.ToString()),
            Animator.StringToHash(AnimatorStateID.CounterBossLose.ToString()),
            Animator.StringToHash(AnimatorStateID.DownDamageKB.ToString()),
			Animator.StringToHash(AnimatorStateID.Active001_06.ToString()),
			Animator.StringToHash(AnimatorStateID.Active001_07.ToString()),
			Animator.StringToHash(AnimatorStateID.DamageKB_Stun.ToString()),
			Animator.StringToHash(AnimatorStateID.DamageKB_Ret.ToString()),
			Animator.StringToHash(AnimatorStateID.KurumadaBlow_2.ToString()),
			Animator.StringToHash(AnimatorStateID.DeathBlow.ToString()),
			Animator.StringToHash(AnimatorStateID.DeathBound.ToString())
        };

        /// <summary>
        /// Holds hashes of the same 81 states written as Layer.State, the form Unity uses for
        /// AnimatorStateInfo.fullPathHash of a state placed directly on a layer. For example,
        /// position 0 hashes the text Common.Fw and position 18 hashes Attack.Attack001_00. The
        /// prefix names the layer holding each state: Common for movement, damage, death, step and
        /// Kurumada states, and Attack, Active, Passive or Demo for the others. CounterBoss,
        /// CounterPlayer, CounterBoss2 and CounterBossLose sit under Active. A wrong prefix gives a
        /// hash that never matches the playing state, so moving a state between layers in the
        /// controller means changing its prefix here.
        /// </summary>
        private static int[] s_animator_layer_state_hash_tbl = new int[] {
            Animator.StringToHash("Common."  + AnimatorStateID.Fw.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.Walk.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.Damage.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.DamageKB.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.DamageBlow.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.Bound.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.Down.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.Stand.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.Death_1.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.Death_2.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.Stun.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.Stop.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.StartIn.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.EndOut.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.Win_1.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.Win_2.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.WinFw.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.Lose.ToString()),
            Animator.StringToHash("Attack."  + AnimatorStateID.Attack001_00.ToString()),
            Animator.StringToHash("Attack."  + AnimatorStateID.Attack001_01.ToString()),
            Animator.StringToHash("Attack."  + AnimatorStateID.Attack001_02.ToString()),
            Animator.StringToHash("Attack."  + AnimatorStateID.Attack001_03.ToString()),
            Animator.StringToHash("Active." + AnimatorStateID.Active001_00.ToString()),
            Animator.StringToHash("Active." + AnimatorStateID.Active001_01.ToString()),
            Animator.StringToHash("Active." + AnimatorStateID.Active001_02.ToString()),
            Animator.StringToHash("Active." + AnimatorStateID.Active001_03.ToString()),
            Animator.StringToHash("Passive."  + AnimatorStateID.Passive001_00.ToString()),
            Animator.StringToHash("Passive."  + AnimatorStateID.Passive001_01.ToString()),
            Animator.StringToHash("Passive."  + AnimatorStateID.Passive001_02.ToString()),
            Animator.StringToHash("Passive."  + AnimatorStateID.Passive001_03.ToString()),
            Animator.StringToHash("Passive."  + AnimatorStateID.Passive002_00.ToString()),
            Animator.StringToHash("Passive."  + AnimatorStateID.Passive002_01.ToString()),
            Animator.StringToHash("Passive."  + AnimatorStateID.Passive002_02.ToString()),
            Animator.StringToHash("Passive."  + AnimatorStateID.Passive002_03.ToString()),
            Animator.StringToHash("Passive."  + AnimatorStateID.Passive003_00.ToString()),
            Animator.StringToHash("Passive."  + AnimatorStateID.Passive003_01.ToString()),
            Animator.StringToHash("Passive."  + AnimatorStateID.Passive003_02.ToString()),
            Animator.StringToHash("Passive."  + AnimatorStateID.Passive003_03.ToString()),
            Animator.StringToHash("Passive."  + AnimatorStateID.Passive004_00.ToString()),
            Animator.StringToHash("Passive."  + AnimatorStateID.Passive004_01.ToString()),
            Animator.StringToHash("Passive."  + AnimatorStateID.Passive004_02.ToString()),
            Animator.StringToHash("Passive."  + AnimatorStateID.Passive004_03.ToString()),
            Animator.StringToHash("Passive."  + AnimatorStateID.Passive005_00.ToString()),
            Animator.StringToHash("Passive."  + AnimatorStateID.Passive005_01.ToString()),
            Animator.StringToHash("Passive."  + AnimatorStateID.Passive005_02.ToString()),
            Animator.StringToHash("Passive."  + AnimatorStateID.Passive005_03.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.BackStep_00.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.BackStep_01.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.BackStep_02.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.DamageAnotherBlow.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.KurumadaBlow.ToString()),
            Animator.StringToHash("Active."  + AnimatorStateID.CounterBoss.ToString()),
            Animator.StringToHash("Active."  + AnimatorStateID.CounterPlayer.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.KurumadaFinish.ToString()),
            Animator.StringToHash("Active."  + AnimatorStateID.Active001_04.ToString()),
            Animator.StringToHash("Active."  + AnimatorStateID.Active001_05.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.FrontStep.ToString()),
            Animator.StringToHash("Demo."  + AnimatorStateID.DemoAct001_00.ToString()),
            Animator.StringToHash("Demo."  + AnimatorStateID.DemoAct001_01.ToString()),
            Animator.StringToHash("Demo."  + AnimatorStateID.DemoAct001_02.ToString()),
            Animator.StringToHash("Demo."  + AnimatorStateID.DemoAct001_03.ToString()),
            Animator.StringToHash("Demo."  + AnimatorStateID.DemoAct001_04.ToString()),
            Animator.StringToHash("Demo."  + AnimatorStateID.DemoAct001_05.ToString()),
            Animator.StringToHash("Demo."  + AnimatorStateID.DemoAct002_00.ToString()),
            Animator.StringToHash("Demo."  + AnimatorStateID.DemoAct002_01.ToString()),
            Animator.StringToHash("Demo."  + AnimatorStateID.DemoAct002_02.ToString()),
            Animator.StringToHash("Demo."  + AnimatorStateID.DemoAct002_03.ToString()),
            Animator.StringToHash("Demo."  + AnimatorStateID.DemoAct002_04.ToString()),
            Animator.StringToHash("Demo."  + AnimatorStateID.DemoAct002_05.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.KurumadaFinish2.ToString()),
            Animator.StringToHash("Active."  + AnimatorStateID.CounterBoss2.ToString()),
            Animator.StringToHash("Active."  + AnimatorStateID.CounterBossLose.ToString()),
            Animator.StringToHash("Common."  + AnimatorStateID.DownDamageKB.ToString()),
			Animator.StringToHash("Active."  + AnimatorStateID.Active001_06.ToString()),
			Animator.StringToHash("Active."  + AnimatorStateID.Active001_07.ToString()),
			Animator.StringToHash("Common."  + AnimatorStateID.DamageKB_Stun.ToString()),
			Animator.StringToHash("Common."  + AnimatorStateID.DamageKB_Ret.ToString()),
			Animator.StringToHash("Common."  + AnimatorStateID.KurumadaBlow_2.ToString()),
			Animator.StringToHash("Common."  + AnimatorStateID.DeathBlow.ToString()),
			Animator.StringToHash("Common."  + AnimatorStateID.DeathBound.ToString())
		};

        /// <summary>
        /// This dictionary's types, int keys to AnimatorStateID values, match the layer-qualified
        /// hashes in s_animator_layer_state_hash_tbl and the ids hashed into it. That lets it hold
        /// the reverse of that table, turning a full-path hash back into a state id. It starts as
        /// null and, being static, is one dictionary shared by every character. Any lookup that can
        /// run before it is assigned has to handle the null case.
        /// </summary>
        private static Dictionary<int, AnimatorStateID> s_animator_layer_state_hash_to_state_dic = null;
        /// <summary>
        /// This counter starts at zero next to the dictionary above and is static like it, so its
        /// value reflects use by every character together rather than by one. At startup the
        /// dictionary is null and this count is 0, so a zero count matches the dictionary not
        /// existing yet.
        /// </summary>
        private static int s_animator_layer_state_hash_to_state_dic_reference_cnt = 0;
    } // public class BattleCharacter : BattleGameObject
} // namespace Dalmeria.Arrow.Battle
