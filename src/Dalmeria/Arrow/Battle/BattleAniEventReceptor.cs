/*
 * Receives animation events from a character model's Animator and turns them into effects,
 * bullets, sounds, voices, camera shakes and the end of a special attack. Create attaches the
 * component to the Animator's GameObject and stores the animator and model root; the owner then
 * fills in the parent character, bullet manager and effect identifier through the properties.
 * Handlers that play effects, bullets or sounds first require both stored references, many also
 * drop the event when the parent character is in party-menu mode, and CallEffect and the bullet
 * calls also drop it when the character is dead with no living party member. The UI-suffixed
 * methods forward to their plain counterparts, and OnDestroy clears the references so later events
 * do nothing.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Effect;

namespace Dalmeria.Arrow.Battle
{
    /// <summary>
    /// モデルのアニメーションイベント呼び出し用のクラス
    /// </summary>
    public class BattleAniEventReceptor : BattleObject
    {
		/// <summary>
		/// Set only by Create; isInisialized needs it non-null, so every guarded handler does
		/// nothing on a receptor added any other way or after OnDestroy.
		/// </summary>
		private Animator m_animator = null;                                                                                 //対象モデルのアニメーション
        /// <summary>
        /// Stored by Create alongside the animator and read only as the second half of the
        /// isInisialized check.
        /// </summary>
        private GameObject m_model_root = null;                                                                             //対象モデルのルートオブジェクト
        /// <summary>
        /// Passed to EffectManager.CreateEffect by CallEffect; all three effect calls also require
        /// it to have a non-empty value before any effect spawns, so effects stay off until it is
        /// assigned.
        /// </summary>
        private string m_effect_identifier = string.Empty;                                                                  //エフェクト管理オブジェクトの呼び出し識別子
        /// <summary>
        /// Passed with every effect created by CallEffect, CallEffectCommon and CallEffectStage.
        /// </summary>
        private EffectPlayer.ManagementType m_management_type;                                                              //エフェクトの削除方針（キャラ）
        private EffectPlayer.ManagementType m_management_com_type;                                                          //エフェクトの削除方針（共通）
        /// <summary>
        /// Target of CallBullet and CallActiveBullet; while it is null, bullet events are ignored.
        /// </summary>
        private BattleBulletCreateManager m_bullet_create_manager = null;                                                   //弾発射のためのオブジェクト生成マネージャー
        /// <summary>
        /// The handlers read this through ParentCharacter; where they check it for null, the menu
        /// and death guards are skipped when it is null.
        /// </summary>
        private BattleCharacter m_parent_character = null;                                                                  //親キャラクター

        /// <summary>
        /// エフェクト呼び出し時の識別子
        /// </summary>
        public string EffectIdentifier
        {
            get { return m_effect_identifier; }
            set { m_effect_identifier = value; }
        }
        /// <summary>
        /// エフェクトの削除方針
        /// </summary>
        public EffectPlayer.ManagementType EffectManagementType
        {
            get { return m_management_type; }
            set { m_management_type = value; }
        }
        /// <summary>
        /// 共通エフェクトの削除方針
        /// </summary>
        public EffectPlayer.ManagementType EffectManagementComType
        {
            get { return m_management_com_type; }
            set { m_management_com_type = value; }
        }
        /// <summary>
        /// 弾生成マネージャーの取得か設定
        /// </summary>
        public BattleBulletCreateManager BulletManager
        {
            get { return m_bullet_create_manager; }
            set { m_bullet_create_manager = value; }
        }
        /// <summary>
        /// 親キャラクターの取得か設定
        /// </summary>
        public BattleCharacter ParentCharacter
        {
            get { return m_parent_character; }
            set { m_parent_character = value; }
        }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="animator">Animatorコンポーネント</param>
        /// <param name="model_root">モデルのルートオブジェクト</param>
        /// <returns>自クラスのインスタンス</returns>
        public static BattleAniEventReceptor Create(Animator animator, GameObject model_root)
        {
            // Unity delivers animation events to components on the same GameObject as the
            // Animator, so the receptor is added there rather than on model_root; the remaining
            // properties are left for the caller to set afterwards.
            BattleAniEventReceptor receptor = animator.gameObject.AddComponent<BattleAniEventReceptor>();
            receptor.m_animator = animator;
            receptor.m_model_root = model_root;

            return receptor;
        }

        /// <summary>
        /// エフェクト生成呼び出し
        /// </summary>
        /// <param name="name">エフェクト名</param>
        public void CallEffect(string name)
        {
            if (isInisialized() == false)
            {
                return;
            }

            // A dead character whose party still has a living member keeps spawning effects; only
            // a fully wiped party suppresses them.
            if (ParentCharacter != null)
            {
                //リザルト表示中に死亡していた場合はエフェクトが出ないように
                if (ParentCharacter.IsDeath() == true && ParentCharacter.GetMyParty().LiveCharaNum <= 0)
                {
                    return;
                }

                //パーティメニューモードか？
                if (ParentCharacter.CharacterInitMode == BattleCharacter.InitMode.MENU)
                {
                    return;
                }
            }

            if (m_effect_identifier.Length > 0)
            {
                GameObject eff_obj = EffectManager.CreateEffect(name, gameObject, true, EffectIdentifier, EffectManagementType);
                if (eff_obj != null)
                {
                    EffectPlayer player = eff_obj.GetComponent<EffectPlayer>();
                    EffectSettings.EffectSettingData sd = player.SettingData;
                    // For effects whose setting is GET_POS_ONLY, the effect's own local rotation
                    // is turned by this object's world rotation so it faces along the model; other
                    // attach types keep the rotation EffectManager gave them.
                    if (sd.attach_type == EffectSettings.AttachType.GET_POS_ONLY)
                    {
                        eff_obj.transform.localRotation = gameObject.transform.rotation * eff_obj.transform.localRotation;
                    }
                }
            }
        }

        /// <summary>
        /// 共通エフェクト生成呼び出し
        /// </summary>
        /// <param name="name">エフェクト名</param>
        public void CallEffectCommon(string name)
        {
            if (isInisialized() == false)
            {
                return;
            }

            //メニューオブジェクト呼び出し？
            if (ParentCharacter != null && ParentCharacter.CharacterInitMode == BattleCharacter.InitMode.MENU)
            {
                return;
            }

            if (m_effect_identifier.Length > 0)
            {
                // Same gate as CallEffect but without the death check, and the effect is
                // registered under the fixed identifier B_COM instead of EffectIdentifier.
                GameObject eff_obj = EffectManager.CreateEffect(name, gameObject, true, "B_COM", EffectManagementType);
                if (eff_obj != null)
                {
                    EffectPlayer player = eff_obj.GetComponent<EffectPlayer>();
                    EffectSettings.EffectSettingData sd = player.SettingData;
                    if (sd.attach_type == EffectSettings.AttachType.GET_POS_ONLY)
                    {
                        eff_obj.transform.localRotation = gameObject.transform.rotation * eff_obj.transform.localRotation;
                    }
                }
            }
        }

        /// <summary>
        /// ステージ用エフェクト生成呼び出し
        /// </summary>
        /// <param name="name">エフェクト名</param>
        public void CallEffectStage(string name)
        {
            if (isInisialized() == false)
            {
                return;
            }

            //メニューオブジェクト呼び出し？
            if (ParentCharacter != null && ParentCharacter.CharacterInitMode == BattleCharacter.InitMode.MENU)
            {
                return;
            }

            //ステージエフェクトが無効なら出力しない
            BattleStageManager bsm = BattleSystemManager.GetInstance().stage_manager;
            // Stage effects are additionally gated by the stage manager's switch, read again on
            // every call.
            if (bsm.IsStageEffectEnable() == false)
            {
                return;
            }

            if (m_effect_identifier.Length > 0)
            {
                // Uses the fixed identifier B_STG; the rotation step below matches CallEffect.
                GameObject eff_obj = EffectManager.CreateEffect(name, gameObject, true, "B_STG", EffectManagementType);
                if (eff_obj != null)
                {
                    EffectPlayer player = eff_obj.GetComponent<EffectPlayer>();
                    EffectSettings.EffectSettingData sd = player.SettingData;
                    if (sd.attach_type == EffectSettings.AttachType.GET_POS_ONLY)
                    {
                        eff_obj.transform.localRotation = gameObject.transform.rotation * eff_obj.transform.localRotation;
                    }
                }
            }
        }

        /// <summary>
        /// UI用エフェクト生成呼び出し
        /// </summary>
        /// <param name="name">エフェクト名</param>
        public void CallEffectUI(string name)
        {
            // Forwards unchanged, so it obeys every guard of CallEffect.
            CallEffect(name);
        }

        /// <summary>
        /// UI用共通エフェクト生成呼び出し
        /// </summary>
        /// <param name="name">エフェクト名</param>
        public void CallEffectCommonUI(string name)
        {
            // Forwards unchanged, so it obeys every guard of CallEffectCommon.
            CallEffectCommon(name);
        }

        /// <summary>
        /// 通常攻撃用弾発射
        /// </summary>
        /// <param name="name">ボーン名</param>
        public void CallBullet(string name)
        {
            if (isInisialized() == false)
            {
                return;
            }

            // With a parent set, three guards apply: full-party death, menu mode, and an ACTIVE
            // current attack type; the last keeps normal-attack bullet events from firing while a
            // special attack is running.
            if (ParentCharacter != null)
            {
                //リザルト表示中に死亡していた場合は発生しないように
                if (ParentCharacter.IsDeath() == true && ParentCharacter.GetMyParty().LiveCharaNum <= 0)
                {
                    return;
                }

                //パーティメニューモードか？
                if (ParentCharacter.CharacterInitMode == BattleCharacter.InitMode.MENU)
                {
                    return;
                }

                //前モーションの攻撃タイプが必殺技中か？
                if (ParentCharacter.GetCurrentAttackType() == BattleAtkParam.AttackType.ACTIVE)
                {
                    return;
                }
            }

            if (m_bullet_create_manager != null)
            {
                m_bullet_create_manager.CreateBullet(name);
            }
        }

        /// <summary>
        /// 必殺技用弾発射
        /// </summary>
        /// <param name="name">ボーン名</param>
        public void CallActiveBullet(string name)
        {
            if (isInisialized() == false)
            {
                return;
            }

            // Same guards as CallBullet minus the ACTIVE attack-type check, so these events do
            // fire during special attacks; both create through the same manager with the bone
            // name.
            if (ParentCharacter != null)
            {
                //リザルト表示中に死亡していた場合は発生しないように
                if (ParentCharacter.IsDeath() == true && ParentCharacter.GetMyParty().LiveCharaNum <= 0)
                {
                    return;
                }

                //パーティメニューモードか？
                if (ParentCharacter.CharacterInitMode == BattleCharacter.InitMode.MENU)
                {
                    return;
                }
            }

            if (m_bullet_create_manager != null)
            {
                m_bullet_create_manager.CreateBullet(name);
            }
        }
        /// <summary>
        /// 通常攻撃用弾発射(Warning UI対策のダミーメソッド)
        /// </summary>
        /// <param name="name">ボーン名</param>
        public void CallBulletUI(string name)
        {
            // Forwards to CallBullet with all its guards.
            CallBullet(name);
        }
        /// <summary>
        /// 必殺技用弾発射(Warning UI対策のダミーメソッド)
        /// </summary>
        /// <param name="name">ボーン名</param>
        public void CallActiveBulletUI(string name)
        {
            // Forwards to CallActiveBullet with all its guards.
            CallActiveBullet(name);
        }

        /// <summary>
        /// 効果音発生
        /// </summary>
        /// <param name="name">cue名</param>
        public void CallSE(string name)
        {
            if (isInisialized() == false)
            {
                return;
            }

            // Hands the handle returned by AudioManager.PlaySE to the parent character's
            // AudioHandelSE; unlike the loop calls there is no menu-mode check.
            ParentCharacter.AudioHandelSE = AudioManager.PlaySE(name);
        }

        /// <summary>
        /// 効果音発生(共通キャラクター)
        /// </summary>
        /// <param name="cue_name">cue名</param>
        public void CallSECommon(string cue_name)
        {
            if (isInisialized() == false)
            {
                return;
            }

            // Plays from the common cue set through the parent; no menu-mode check here.
            ParentCharacter.PlaySECommon(cue_name);
        }
        /// <summary>
        /// 効果音発生(自キャラクターのbank)
        /// </summary>
        /// <param name="cue_name">cue名</param>
        public void CallSEBank(string cue_name)
        {
            if (isInisialized() == false)
            {
                return;
            }

            // Plays from the parent character's own bank; no menu-mode check here.
            ParentCharacter.PlaySE(cue_name);
        }

        /// <summary>
        /// ボイス発生(自キャラクターのbank)
        /// </summary>
        /// <param name="cue_name">cue名</param>
        public void CallVoiceBank(string cue_name)
        {
            if (isInisialized() == false)
            {
                return;
            }

            // 必殺技ボイス（キャラクター名+_ACTIVE）はボイス設定によらず常に再生
            string active_voice_name = "VO_B_" + ParentCharacter.CharacterName + "_ACTIVE";
            // Example: for CharacterName "X" the prefix is VO_B_X_ACTIVE, so a cue such as
            // VO_B_X_ACTIVE_01 skips this block and always plays, even in menu mode.
            if (cue_name.StartsWith(active_voice_name) == false)
            {
                //パーティメニューモードは無視する
                if (ParentCharacter != null && ParentCharacter.CharacterInitMode == BattleCharacter.InitMode.MENU)
                {
                    //何もしない
                }
                else
                {
                    //通常会話音声は確率で再生
                    if (BattleSystemManager.GetEffectRandomRange(0f, 1f) > BattleSystemManager.NormalVoicePer)
                    {
                        // The roll is drawn only outside menu mode: with NormalVoicePer 0.3, a
                        // roll of 0.5 returns here and the cue is dropped, while a roll of 0.2
                        // falls through to play.
                        return;
                    }
                }
            }

            // Reached for the character's ACTIVE voices, for every cue in menu mode, and for
            // normal cues that passed the roll.
            ParentCharacter.PlayVoice(cue_name, true);
        }

        /// <summary>
        /// ループ効果音発生 (共通キャラクター)
        /// </summary>
        /// <param name="cue_name">cue名</param>
        public void CallLoopSECommon(string cue_name)
        {
            if (isInisialized() == false)
            {
                return;
            }

            //メニューオブジェクト呼び出し？
            if (ParentCharacter != null && ParentCharacter.CharacterInitMode == BattleCharacter.InitMode.MENU)
            {
                return;
            }

            // Loop sounds are blocked in menu mode, unlike the one-shot SE calls above.
            ParentCharacter.PlayLoopSECommon(cue_name);
        }

        /// <summary>
        /// ループ効果音発生 (自キャラクター)
        /// </summary>
        /// <param name="cue_name">cue名</param>
        public void CallLoopSEBank(string cue_name)
        {
            if (isInisialized() == false)
            {
                return;
            }

            //メニューオブジェクト呼び出し？
            if (ParentCharacter != null && ParentCharacter.CharacterInitMode == BattleCharacter.InitMode.MENU)
            {
                return;
            }

            // Same as CallLoopSECommon but plays from the character's own bank.
            ParentCharacter.PlayLoopSE(cue_name);
        }

        /// <summary>
        /// SEループ再生停止
        /// </summary>
        public void StopLoopSE()
        {
            if (isInisialized() == false)
            {
                return;
            }

            // Stops the parent's loop without checking menu mode, so a stop event still takes
            // effect there.
            ParentCharacter.StopLoopSE();
        }

        /// <summary>
        /// 必殺技終了処理
        /// </summary>
        /// <param name="none">ダミー</param>
        public void CallActiveActEnd(int none)
        {
            //メニューオブジェクト呼び出しは禁止
            if (ParentCharacter != null && ParentCharacter.CharacterInitMode == BattleCharacter.InitMode.MENU)
            {
                return;
            }

            //Modelオブジェクトの親はBattleCharacterオブジェクト
            if (transform.parent != null)
            {
                // Takes the character from the parent transform rather than from ParentCharacter
                // and does not require isInisialized, so it works whenever the model sits directly
                // under a BattleCharacter.
                BattleCharacter bc = transform.parent.GetComponent<BattleCharacter>();
                if (bc != null)
                {
                    // The system is told which side's special attack ended, from IsEnemy, before
                    // the character's own skill state is cleared.
                    BattleSystemManager.GetInstance().EndActiveAct(bc.IsEnemy());

                    bc.SetActiveSkillState(false, false, true);
                }
            }
        }

        /// <summary>
        /// 縦揺れ無し、横揺れ開始
        /// </summary>
        public void CallQuakeActiveH()
        {
            //メニューオブジェクト呼び出しは禁止
            if (ParentCharacter != null && ParentCharacter.CharacterInitMode == BattleCharacter.InitMode.MENU)
            {
                return;
            }

            // All three quake calls share ActiveHitQuakeIntensity and ActiveHitQuakeTime and
            // differ only in direction; none of them checks isInisialized.
            BattleSystemManager.GetInstance().SetQuake(BattleSystemManager.ActiveHitQuakeIntensity, BattleCamera.QuakeDir.HORIZONTAL, BattleSystemManager.ActiveHitQuakeTime, true);
        }

        /// <summary>
        /// 横揺れ無し、縦揺れ開始
        /// </summary>
        public void CallQuakeActiveV()
        {
            //メニューオブジェクト呼び出しは禁止
            if (ParentCharacter != null && ParentCharacter.CharacterInitMode == BattleCharacter.InitMode.MENU)
            {
                return;
            }

            BattleSystemManager.GetInstance().SetQuake(BattleSystemManager.ActiveHitQuakeIntensity, BattleCamera.QuakeDir.VERTICAL, BattleSystemManager.ActiveHitQuakeTime, true);
        }

        /// <summary>
        /// 揺れ開始
        /// </summary>
        public void CallQuakeActive()
        {
            //メニューオブジェクト呼び出しは禁止
            if (ParentCharacter != null && ParentCharacter.CharacterInitMode == BattleCharacter.InitMode.MENU)
            {
                return;
            }

            BattleSystemManager.GetInstance().SetQuake(BattleSystemManager.ActiveHitQuakeIntensity, BattleCamera.QuakeDir.OMNI, BattleSystemManager.ActiveHitQuakeTime, true);
        }

        /// <summary>
        /// 揺れ停止
        /// </summary>
        public void CallQuakeStop()
        {
            //メニューオブジェクト呼び出しは禁止
            if (ParentCharacter != null && ParentCharacter.CharacterInitMode == BattleCharacter.InitMode.MENU)
            {
                return;
            }

            // Clears any running quake, whichever direction started it.
            BattleSystemManager.GetInstance().QuakeClear();
        }

        /// <summary>
        /// シーケンスシグナルメソッド
        /// </summary>
        /// <param name="signal_no">シグナル番号</param>
        public void CallSeqSignal(int signal_no)
        {
        }

        /// <summary>
        /// 初期化済み？
        /// </summary>
        /// <returns>初期化フラグ</returns>
        private bool isInisialized()
        {
            // The two references are set together only in Create and cleared together in
            // OnDestroy.
            if (m_animator != null && m_model_root != null)
            {
                return true;
            }

            return false;
        }

        void OnDestroy()
        {
            // Dropping these makes isInisialized return false, so later events become no-ops.
            m_animator = null;
            m_model_root = null;
            m_bullet_create_manager = null;
            m_parent_character = null;
        }
    }
}
