#if ENABLE_CRIWARE_SOFDEC || ENABLE_CRIWARE_ADX2
using CriWare;
#endif


using UnityEngine;

using Dalmeria;
using Dalmeria.Arrow;
using Dalmeria.Arrow.Utility;
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Audio;


namespace Dalmeria.Arrow.Battle {
    #region class BattleCharacter
    /// <summary>
    /// class BattleCharacter
    /// </summary>
    public partial class BattleCharacter : BattleGameObject {
#region SE/VOICE
        // ロード
        private void preloadSound(string name) {
            AssetBundle ASB = AssetCacheManager.GetAssetBundle("Sound/" + m_chara_sound_data_name);
            if (ASB != null) {
                bool loaded = false;

                // ロードされていなければSEアセットのロード
                if (!isLoadedSoundBank(m_voice_bank_name)) {
                    // SBInfo読み込み
                    TextAsset loadObj = (TextAsset)Object.Instantiate(ASB.Load(CHARA_VOICE_JSON_NAME));
                    AudioManager.LoadBankInfo(loadObj.text);
                    // AudioClipのバンク読み込み
                    AudioManager.LoadClip(ASB, m_voice_bank_name);

                    Object.DestroyImmediate(loadObj);

                    loaded = true;
                }
                
                addUseSoundBank(m_voice_bank_name);

                if (m_load_se_data) {
                    // ロードされていなければSEアセットのロード
                    if (!isLoadedSoundBank(m_se_bank_name)) {
                        // SBInfo読み込み
                        TextAsset loadObj = (TextAsset)Object.Instantiate(ASB.Load(CHARA_SE_JSON_NAME));
                        AudioManager.LoadBankInfo(loadObj.text);
                        // AudioClipのバンク読み込み
                        AudioManager.LoadClip(ASB, m_se_bank_name);

                        Object.DestroyImmediate(loadObj);

                        loaded = true;
                    }

                    addUseSoundBank(m_se_bank_name);
                }

                if (loaded == false) {
                    AssetCacheManager.RequestUnload(AssetCacheManager.GroupID.CHARACTER, "Sound/" + m_chara_sound_data_name);
                    m_chara_sound_data_name = null;
                }
            }
        }
#endregion


        public Sprite GetCutinSprite() {
            return m_cutin_spr;
        }

        public void SetDemoMode(bool sts) {
            m_demo_mode = sts;
        }

        // 状態
        public bool IsInitialized() { return m_is_loaded; }
        public bool IsEnemy() { return m_enemy; }

        // 被ダメージ状態か // モーションがダメージ系かどうかをチェック
        public bool IsDamage() {
            AnimatorStateID animator_state;

            // 現状、DCCアニメーションではダメージを判定できないため
            // とりあえずアニメーターの状態のみで各ダメージ状態を判定する
            animator_state = GetCurrentAnimatorState();
            switch (animator_state) {
                case AnimatorStateID.Damage:
                case AnimatorStateID.DamageKB:
                case AnimatorStateID.DamageBlow:
                case AnimatorStateID.Bound:
                case AnimatorStateID.Down:
                case AnimatorStateID.Stun:
                case AnimatorStateID.Stop:
                case AnimatorStateID.DamageAnotherBlow:
                case AnimatorStateID.KurumadaBlow:
                case AnimatorStateID.KurumadaFinish:
                case AnimatorStateID.DownDamageKB:
                     return true;
                
            }
            return false;
        }

        public bool IsStartIn() { return m_start_in; }
        public bool IsDeath() { return m_death; }
        public bool IsApparentDeath() { return m_apparent_death; }
		public bool IsChangeApparentDeath()
		{
			if (BattleSystemManager.GetInstance().IsReplay() &&
				 DeadTime >= 0.0f &&
				 DeadTime <= BattleSystemManager.GetInstance().ElapsedTime
				 )
			{
				return false;
			}
			
			if (!IsApparentDeath() && 
				 m_battle_chara_param.resurrection_cnt < m_chara_setting.resurrection_stamina_list.Length)
			{
				// 必殺技を使えるなら!
				switch(m_chara_setting.resurrection_attack_type)
				{
					case BattleCharaSetting.AttackType.ACTIVE:
						{
							// 必殺技が使用可能か
							return this.IsUsableActiveSkill();
						}
					case BattleCharaSetting.AttackType.ATTACK:
						break;
					default:
						{
							// パッシブが使用可能か
							return this.IsUsablePassiveSkill((int)m_chara_setting.resurrection_attack_type-(int)BattleCharaSetting.AttackType.PASSIVE001);
						}
				}
			}
			return false;
		}
		
        public bool IsResurrecting() { return m_resurrecting; }
        
        // ダウン状態かのチェック
        public bool IsBlow() {
            if (SequenceState == SeqState.BOUND ||
                SequenceState == SeqState.DAMAGE_ANOTHER_BLOW ||
                SequenceState == SeqState.DAMAGE_BLOW) {
                return true;
            }

            return false;
        }
        
        // ダウン状態かのチェック
        public bool IsDown() {
            if (SequenceState == SeqState.DOWN) {
                return true;
            }
            
            return false;
        }
        
        // 勝利したか
        public bool IsWin() { return m_win; }

        // 敗北したか
        public bool IsLose() { return m_lose; }
        // 属性を持つかチェック
        public bool IsHaveSubAttr(GameParameter.CharacterParam.CharaSubAttr sub_attr) {
            for (int i = 0; i < m_battle_chara_param.chara_sub_attr_list.Length; ++i) {
                if (m_battle_chara_param.chara_sub_attr_list[i] == sub_attr) {
                    return true;
                }
            }

            return false;
        }
        // ポータルのサブイベントデータに存在するか
        public bool IsHavePortalSubEffect(
              out int outStatValue
            , GameConstParameter.PortalDataType.SUBATTREFFECT checkSubEfc
            )
        {
          outStatValue = 0;
          // ポータルモード以外はとばす
          if (BattleSystemManager.GetInstance().BattleSystemType != 
                BattleSystemManager.SystemType.PORTAL ) 
          {
            return false;
          }

          // プレイヤー以外はとばす
          if( ObjAttr != BattleObject.ObjectAttr.PLAYER )
          {
            return false;
          }

          bool resultCheck = false;
          int qId = (int)GameParameter.GetInstance().QuestInfo.QuestId;
          GameConstParameter.PortalDataType pData
                                  = GameConstParameter.GetInstance().PortalData[ qId ];
          // サブイベント属性チェック
          foreach ( GameConstParameter.PortalDataType.SubAttrEffectType f_subInfo in pData.FriendSub )
          {
            // 属性が不正ならとばす
            if ( f_subInfo.Type == -1 ) { continue;}
            // 属性が異なったら
            if ( IsHaveSubAttr( ( GameParameter.CharacterParam.CharaSubAttr )f_subInfo.Type ) == false ) { continue; }
            // エフェクトが異なったらとばす
            if ( f_subInfo.Effect != (int)checkSubEfc ) { continue; }
            // 値が正なら
            if ( f_subInfo.Stat >= 0 )
            {
               // -100して
               outStatValue += f_subInfo.Stat - 100;
            }
          
            resultCheck = true;
          }
          foreach ( GameConstParameter.PortalDataType.SubAttrEffectType e_subInfo in pData.EnemySub )
          {
            // 属性が不正ならとばす
            if ( e_subInfo.Type == -1 ) { continue;}
            // 属性が異なったら
            if ( IsHaveSubAttr( ( GameParameter.CharacterParam.CharaSubAttr )e_subInfo.Type ) == false ) { continue; }
            // エフェクトが異なったらとばす
            if ( e_subInfo.Effect != (int)checkSubEfc ) { continue; }
            // 値が正なら
            if ( e_subInfo.Stat >= 0 )
            {
               // -100して
               outStatValue += e_subInfo.Stat - 100;
            }
            resultCheck = true;
          }
          return resultCheck;
        }
        // 死亡時の攻撃を持つかチェック
        public bool IsHaveDeathAttack() {
            return (m_chara_setting.death_attack_type != BattleCharaSetting.AttackType.NONE) ? true : false;
        }

        // 悟空専用 ★
        public bool IsChargeActiveSkill() {
            if (m_chara_setting.active_skill_charge_mtn_no >= 0) {
                return true;
            }
            
            return false;
        }
        public bool IsChargeActiveSkillCharging() {
            if (IsChargeActiveSkill() && m_active_skill_charge_rest_time > 0 && !IsDeath() && !IsApparentDeath()) {
                return true;
            }
            
            return false;
        }
        public int ChargeActiveSkillChargeMotionNO() {
            return m_chara_setting.active_skill_charge_mtn_no;
        }

        // 物理無敵か
        public bool IsPhysicalInvincible() {
            if (GetBattleCharaParam().physics_invincible ||
                m_character_collider_receptor.Guard == BattleCharacterColliderReceptor.GuardType.PHYSICS_INVINCIBLE) {

                return true;
            }

            return false;
        }

        // プカプカ無敵か
        public bool IsPkInvincible() {
            if (GetBattleCharaParam().pk_invincible ||
                m_character_collider_receptor.Guard == BattleCharacterColliderReceptor.GuardType.PK_INVINCIBLE) {

                return true;
            }

            return false;
        }

        // 氷か ★
        public bool IsIce() {
            if (m_sa_stop_type == StatusAilmentStopType.ICE ||
                SequenceState == SeqState.STOP) {

                return true;
            }

            return false;
        }

        // 石化か
        public bool IsStone() {
			if (m_sa_stop_type == StatusAilmentStopType.STONE || SequenceState == SeqState.STONE_STOP)
			{

                return true;
            }

            return false;
        }

        // スタンしているか
        public bool IsStun() {
            return (m_stun_timer > 0.0f) ? true : false;
        }
        // 混乱しているか
        public bool IsConfusion() {
            return (m_confusion_timer > 0.0f) ? true : false;
        }
        // 捕獲しているか
        public bool IsCapture() {
            return (m_capture_timer > 0.0f) ? true : false;
        }
        // 減速しているかチェック
        public bool IsSlow() {
            return (m_change_act_speed_timer > 0.0f && m_change_act_speed_power < 0.0f) ? true : false;
        }

        // 増速しているかチェック
        public bool IsHaste() {
            return (m_change_act_speed_timer > 0.0f && m_change_act_speed_power > 0.0f) ? true : false;
        }

        // 行動速度が変更されているか
        public bool IsChangeActSpeed() {
            return (m_change_act_speed_timer > 0.0f) ? true : false;
        }
        
        // 沈黙しているか
        public bool IsSilence() {
            return (m_silence_timer > 0.0f) ? true : false;
        }

        // バフデバフされているかチェック
        public bool IsBuffDebuff(CharaParamChangeStatus type) {
            return (m_chara_param_change_status[(int)type] > 0.0f ||
                    m_chara_param_add_change_status[(int)type] > 0.0f) ? true : false;
        }

        // 攻撃者行動制限されているか
        public bool IsAbsorbActionLimit() {
            return (m_hp_absorb_action_limit_atk_character != null) ? true : false;
        }

        // 隊が倒されるとダメージアップするか
        public bool IsDamageBonusPartyDeathContinuation() {
            return (m_damage_bonus_party_death_continuation > 0.0f) ? true : false;
        }

        //反射バリアが機能中かチェック
        public bool IsRefrectionBarrier() {
            return (m_reflection_barrier_cnt > 0) ? true : false;
        }

        // カウンターチャンス必殺技を使用可能にする
        public void SetAvailableCounterChanceActiveSkill() {
            m_available_counter_chance_active_skill = true;
        }

        // カウンターチャンス必殺技を使用可能か?
        public bool IsAvailableCounterChanceActiveSkill() {
            return m_available_counter_chance_active_skill;
        }

        // カウンターチャンス必殺技使用可能状態を解除する
        public void ClearCounterChanceActiveSkill() {
            m_available_counter_chance_active_skill = false;
        }

        // 位置補正が必要か?
        public bool IsNeedAdjustPosition() {
            Vector3 dist = BattleBasePos - transform.localPosition;
            dist.y = 0.0f;

            float pos_return_adjust_dist;
            if (BattleSystemManager.GetInstance().IsBoss()) {
                pos_return_adjust_dist = BattleSystemManager.PosReturnAdjustDistBoss;
            } else {
                pos_return_adjust_dist = BattleSystemManager.PosReturnAdjustDist;
            }

            if (dist.magnitude > pos_return_adjust_dist) {
                return true;
            }

            return false;
        }

        // 必殺技発動者無敵中か
        public bool IsActiveSkillActorInvincible() {
            return m_active_skill_actor_invincible;
        }

        // 元のキャラクターの戦闘パラメータを取得
        public BattleCharaParam GetOriginalBattleCharaParam() {
            return m_org_battle_chara_param;
        }

        // 変更されたキャラクターの戦闘パラメータを取得
        public BattleCharaParam GetBattleCharaParam() {
            return m_battle_chara_param;
        }

        // 変更された戦闘パラメータの更新
        public void UpdateBattleAtkDefParam() {
            createAtkParam();
            createDefParam();
        }

        // ボス名HUD用のデータ取得
        public HudBossNameData GetHudBossNameData() {
            return m_hud_boss_name_data;
        }

        // 攻撃対象挑発ターゲット指定
        public void SetProvokeCharacter(BattleCharacter provoke_character) {
            m_provoke_character = provoke_character;
            UpdateAttackTarget();       // 攻撃時の攻撃対象の更新
        }

        // 残り蘇りスタミナ値
        public int GetRestResurectionStamina() {
            return (m_chara_setting.resurrection_stamina_list.Length - m_battle_chara_param.resurrection_cnt);
        }

        // 最大蘇りスタミナ値
        public int GetMaxResurectionStamina() {
            return m_chara_setting.resurrection_stamina_list.Length;
        }

        // 現在の蘇りスタミナ値
        public int GetResurectionStaminaVal() {
            return m_resulection_stamina;
        }

        // 現在の攻撃タイプの取得
        public BattleAtkParam.AttackType GetCurrentAttackType() {
            int dummy;
            return GetCurrentAttackType(out dummy);
        }

        // ステートのハッシュ値取得
        public static int GetSeqHash(SeqState seq_state) {
            return s_seq_hash_tbl[(int)seq_state];
        }

        public static int GetAnimatorStateHash(AnimatorStateID state_id) {
            if (state_id >= AnimatorStateID.MAX) {
                Dalmeria.Arrow.Utility.Debug.DebugLog.System("BattleCharacter::GetAnimatorStatHash() warning state_id", Dalmeria.Arrow.Utility.Debug.DebugLog.Level.WARNING);
                return 0;
            }

            return s_animator_state_hash_tbl[(int)state_id];
        }

        public static int GetAnimatorLayerStateHash(AnimatorStateID state_id) {
            if (state_id >= AnimatorStateID.MAX) {
                Dalmeria.Arrow.Utility.Debug.DebugLog.System("BattleCharacter::GetAnimatorLayerStateHash() warning state_id", Dalmeria.Arrow.Utility.Debug.DebugLog.Level.WARNING);
                return 0;
            }

            return s_animator_layer_state_hash_tbl[(int)state_id];
        }

        public static AnimatorStateID GetAnimatorState(SeqState seq_state) {
            return s_seq_to_animator_id_tbl[(int)seq_state];
        }

        // ステートのハッシュ値を変換してアニメーターステートを取得
        public static AnimatorStateID GetAnimatorState(int layerhash) {
            if (s_animator_layer_state_hash_to_state_dic != null && s_animator_layer_state_hash_to_state_dic.ContainsKey(layerhash)) {
                return s_animator_layer_state_hash_to_state_dic[layerhash];
            }

            return AnimatorStateID.None;
        }
#region ANIMATOR
        // AnimatorStateID状態のチェック
        public bool IsCurrentAnimatorState(AnimatorStateID state_id) {
            AnimatorStateInfo animator_state_info;

            animator_state_info = CharacterAnimator.GetNextAnimatorStateInfo(0);
            if (animator_state_info.nameHash == 0) {
                animator_state_info = CharacterAnimator.GetCurrentAnimatorStateInfo(0);
            }

            if (animator_state_info.nameHash == GetAnimatorLayerStateHash(state_id)) {
                return true;
            }
            
            return false;
        }

        // 現在のAnimatorStateIDを取得
        public AnimatorStateID GetCurrentAnimatorState() {
            AnimatorStateInfo animator_state_info;

            // ステートが更新されていない場合は↓のように対応しないとおかしくなる
            animator_state_info = CharacterAnimator.GetNextAnimatorStateInfo(0);
            if (animator_state_info.nameHash == 0) {
                animator_state_info = CharacterAnimator.GetCurrentAnimatorStateInfo(0);
            }
            return GetAnimatorState(animator_state_info.nameHash);
        }
#endregion
        // 現在の攻撃タイプの取得
        public BattleAtkParam.AttackType GetCurrentAttackType(out int atk_no) {
            BattleAtkParam.AttackType attack_type = BattleAtkParam.AttackType.NONE;
            atk_no = 0;
            // 死亡中は死亡攻撃
            if (IsDeath() && m_chara_setting.death_attack_type != BattleCharaSetting.AttackType.NONE) {
                switch (m_chara_setting.death_attack_type) {
                    case BattleCharaSetting.AttackType.ATTACK:
                        attack_type = BattleAtkParam.AttackType.ATTACK;
                        atk_no = 0;
                        break;
                    case BattleCharaSetting.AttackType.ACTIVE:
                        attack_type = BattleAtkParam.AttackType.ACTIVE;
                        atk_no = 0;
                        break;
                    case BattleCharaSetting.AttackType.PASSIVE001:
                    case BattleCharaSetting.AttackType.PASSIVE002:
                    case BattleCharaSetting.AttackType.PASSIVE003:
                    case BattleCharaSetting.AttackType.PASSIVE004:
                    case BattleCharaSetting.AttackType.PASSIVE005:
                        atk_no = (int)m_chara_setting.death_attack_type - (int)BattleCharaSetting.AttackType.PASSIVE001;
                        attack_type = BattleAtkParam.AttackType.PASSIVE;
                        break;
                }

                return attack_type;
            }

            if (m_current_seq_hash == GetSeqHash(SeqState.ACTIVE)) {
                attack_type = BattleAtkParam.AttackType.ACTIVE;
                atk_no = 0;
            } else if (m_current_seq_hash == GetSeqHash(SeqState.PASSIVE001)) {
                attack_type = BattleAtkParam.AttackType.PASSIVE;
                atk_no = 0;
            } else if (m_current_seq_hash == GetSeqHash(SeqState.PASSIVE002)) {
                attack_type = BattleAtkParam.AttackType.PASSIVE;
                atk_no = 1;
            } else if (m_current_seq_hash == GetSeqHash(SeqState.PASSIVE003)) {
                attack_type = BattleAtkParam.AttackType.PASSIVE;
                atk_no = 2;
            } else if (m_current_seq_hash == GetSeqHash(SeqState.PASSIVE004)) {
                attack_type = BattleAtkParam.AttackType.PASSIVE;
                atk_no = 3;
            } else if (m_current_seq_hash == GetSeqHash(SeqState.PASSIVE005)) {
                attack_type = BattleAtkParam.AttackType.PASSIVE;
                atk_no = 4;
            } else if (m_current_seq_hash == GetSeqHash(SeqState.ATTACK)) {
                attack_type = BattleAtkParam.AttackType.ATTACK;
                atk_no = 0;
            }
            
            return attack_type;
        }

        // 現在のを攻撃パラメータ取得
        public BattleAtkParam GetCurrentAttackParam() {
            int atk_no;
            BattleAtkParam.AttackType attack_type = GetCurrentAttackType(out atk_no);

            switch (attack_type) {
                case BattleAtkParam.AttackType.ATTACK:
                default:
                    return m_attack_atk_param;
                case BattleAtkParam.AttackType.ACTIVE:
                    return m_active_atk_param;
                case BattleAtkParam.AttackType.PASSIVE:
                    return m_passive_atk_params[atk_no];
            }
        }

        // 防御側パラメータ取得
        public BattleDefParam GetDefenceParam() {
            return m_def_param;
        }

        // ヒット対象パラメータ取得
		public BattleHitTargetParam GetHitTargetParam(BattleAtkParam.AttackType attack_type, int atk_no) {
            switch (attack_type) {
                case BattleAtkParam.AttackType.ATTACK:
                default:
                    return m_hit_target_param_attack;
                case BattleAtkParam.AttackType.ACTIVE:
                    return m_hit_target_param_active;
                case BattleAtkParam.AttackType.PASSIVE:
                    return m_hit_target_param_passive[atk_no];
            }
        }

        // ★現在の攻撃のヒット対象パラメータ取得
        public BattleHitTargetParam GetCurrentHitTargetParam() {
			int atk_no;
            BattleAtkParam.AttackType attack_type = GetCurrentAttackType(out atk_no);
            return GetHitTargetParam(attack_type, atk_no);
        }

        // 通常攻撃攻撃対象を更新
        public void UpdateAttackTarget() {
            setAttackTarget();
        }

        // 現在の攻撃攻撃対象を更新    
        public void UpdateCurrentAttackTarget() {
            int atk_no;
            BattleAtkParam.AttackType attack_type = GetCurrentAttackType(out atk_no);
            switch (attack_type) {
                case BattleAtkParam.AttackType.ATTACK:
                    setAttackTarget();
                    break;
                case BattleAtkParam.AttackType.ACTIVE:
                    setActiveTarget();
                    break;
                case BattleAtkParam.AttackType.PASSIVE:
                    setPassiveTarget(atk_no);
                    break;
            }
        }

        // 攻撃対象選択パラメータ取得
        public BattleTargetSelectParam GetTargetSelectParam(BattleAtkParam.AttackType attack_type, int atk_no) {
            switch (attack_type) {
                case BattleAtkParam.AttackType.ATTACK:
                default:
                    return m_chara_setting.attack_target_select_param;
                case BattleAtkParam.AttackType.ACTIVE:
                    return m_chara_setting.active_target_select_param;
                case BattleAtkParam.AttackType.PASSIVE:
                    return m_chara_setting.passive_target_select_param[atk_no];
            }
        }

        // 衝突キャラクター追加
        public void AddBodyPushCharacter(BattleCharacter character) {
            m_body_push_character_list.Add(character);

            if (IsEnemy() ^ character.IsEnemy()) {
                m_body_hit_vs = true;
            } else {
                m_body_hit_player = true;
            }
        }

        // 衝突キャラクタークリア
        public void ClearBodyPushCharacter() {
            m_body_push_character_list.Clear();

            m_body_hit_player = false;
            m_body_hit_vs = false;
        }

        // ボディヒットしたか
        public bool IsBodyHit(bool vs) {
            if (vs) {
                return m_body_hit_vs;
            }

            return m_body_hit_player;
        }

        // 攻撃あたったか
        public bool IsAttackHit() {
            return m_attack_hit;
        }

        // 攻撃あたっていない
        public void ClearAttackHit() {
            m_attack_hit = false;
        }
        
        // 攻撃アタッタ
        public void SetAttackHit() {
            m_attack_hit = true;
        }

        // 弾生成パラメータ管理クラス取得
        public BattleBulletCreateManager GetBulletCreateManager() {
            return m_bullet_create_manager;
        }

        // HPプラス
        public void AddHP(float add_hp) {
            hp += add_hp;
            if (hp > m_battle_chara_param.max_hp) {
                hp = m_battle_chara_param.max_hp;
            }
        }

        // HPマイナス
        public void DecHP(float dec_hp, bool is_critical=false) {
            if (BattleSystemManager.GetInstance().IsWaveFinished()) {
                return;
            }

            // 必殺技攻撃者無敵中はHPがゼロにならないように
            if (IsActiveSkillActorInvincible() && dec_hp >= hp) {
                dec_hp = hp-1.0f;
            }

            hp -= dec_hp;
            if (hp <= 0.0f) {
                hp = 0.0f;

                // リプレイ中は記録された死亡時刻より前には倒れない
                if (BattleSystemManager.GetInstance().IsReplay()) {
                    if (DeadTime < 0.0f || DeadTime > BattleSystemManager.GetInstance().ElapsedTime + 1.0f) {
                        if (DeadTime < 0.0f) {
                            Dalmeria.Arrow.Utility.Debug.DebugLog.ReleaseLog("DecHP No Die");
                        } else {
                            Dalmeria.Arrow.Utility.Debug.DebugLog.ReleaseLog("DecHP Die fast");
                        }
                        hp = 1.0f;
                    }
                }
            }

            // HUD総合数値子UI更新
            BattleHudNumeric.CreateDamage(this, (int)dec_hp, IsEnemy(), is_critical);
        }
        
		// HPセット
		public void SetHP(float set_hp)
		{
			hp = set_hp;
			if (hp < 0.0f)
			{
				hp = 0.0f;
			}
			else if (hp > m_battle_chara_param.max_hp)
			{
				hp = m_battle_chara_param.max_hp;
			}
        }
        
        // HPゲット
        public float GetHP() {
            return hp;
        }
        

        // 最大HPゲット
        public float GetMaxHP() {
            return m_battle_chara_param.max_hp;
        }

        // HP回復
        public void HealHP(float heal_hp) {
            if (IsDeath()) {
                return;
            }

            hp += heal_hp;
            if (hp > m_battle_chara_param.max_hp) {
                hp = m_battle_chara_param.max_hp;
            }

            // HUD総合数値子UI更新
            BattleHudNumeric.CreateHeal(this, (int)heal_hp, false);
        }

        // SPプラス
        public void AddSP(float add_sp) {
            if (DemoNotAddSP) {
                return;
            }

            sp += add_sp;
            if (sp > BattleCharaParam.SP_MAX) {
                sp = BattleCharaParam.SP_MAX;
            }
        }

        // SP使用
        public void UseSPActiveSkill() {
            UseSP(BattleCharaParam.SP_MAX);
        }
        
        // カウンターチャンスで必殺技を使った
        public void UseSPCounterChanceLoseActiveSkill() {
            UseSP(BattleCharaParam.SP_MAX / 2.0f);
        }

        public void UseSP(float use_sp) {
            sp -= use_sp;
            if (sp < 0.0f) {
                sp = 0.0f;
            }
        }
        
        // SPマイナス ★悟空
        public void DecSP(float dec_sp) {
            sp -= dec_sp;
            if (sp < 0.0f) {
                sp = 0.0f;
            }

            // HUD総合数値子UI更新
            BattleHudNumeric.CreateCosmo(this, -(int)dec_sp, false);
        }

        // SPセット
        public void SetSP(float set_sp) {
            sp = set_sp;
            if (sp < 0.0f) {
                sp = 0.0f;
            } else if (sp > BattleCharaParam.SP_MAX) {
                sp = BattleCharaParam.SP_MAX;
            }
        }

        // SPゲット
        public float GetSP() {
            return sp;
        }

        // 最大SPゲット
        public float GetMaxSP() {
            return BattleCharaParam.SP_MAX;
        }

        // SP回復
        public void HealSP(float heal_sp) {
            if (IsDeath()) {
                return;
            }

            sp += heal_sp;
            if (sp > BattleCharaParam.SP_MAX) {
                sp = BattleCharaParam.SP_MAX;
            }

            // HUD総合数値子UI更新
            BattleHudNumeric.CreateCosmo(this, (int)heal_sp, false);
        }

        // 復活スタミナ減らす
        public bool DecResulectionStamina() {
            m_resulection_stamina--;
            if (m_resulection_stamina <= 0) {
                return false;
            }

            return true;
        }

        // ダメージ吸収の使用
        public float UseDamageAbsorb(float damage) {
            float after_damage;
            float absorb;
            after_damage = damage - m_damage_absorb_barrier_rest;
            if (after_damage <= 0.0f) {
                absorb = damage;
                after_damage = 0.0f;
            } else {
                absorb = m_damage_absorb_barrier_rest;
            }

            // 減ったHP分HP回復
            HealHP(absorb);

            // ダメージバリア残量減らす
            m_damage_absorb_barrier_rest -= absorb;

            return after_damage;
        }

        // ダメージバリアの使用
        public float UseDamageBarrier(float damage) {
            float after_damage;

            after_damage = damage - m_damage_barrier_rest;
            if (after_damage <= 0.0f) {
                m_damage_barrier_rest -= damage;
                after_damage = 0.0f;
            } else {
                m_damage_barrier_rest = 0.0f;
            }

            return after_damage;
        }

        // HP吸収合計値加算
        public void AddHPAbsorbSum(float hp) {
            m_hp_absorb_sum += hp;
        }

        // 総ダメージ加算
        public void AddTotalDamage(float damage) {
            m_total_damage += damage;
        }

        // 総ダメージ取得
        public float GetTotalDamage() {
            return m_total_damage;
        }

        // 開始位置設定
        public void SetStartPosition(Vector3 start_pos, Vector3 start_end_pos) {
            m_start_pos.Set(start_pos.x, start_pos.y, start_pos.z);
            m_start_end_pos.Set(start_end_pos.x, start_end_pos.y, start_end_pos.z);
            // 位置と方向設定
            if (GetMyParty().IsBattleAreaEnemy()) {
                MoveFront = Vector3.back;
                Front = Vector3.back;
            } else {
                MoveFront = Vector3.forward;
                Front = Vector3.forward;
            }

            if (IsDeath()) {
                SetPosition(new Vector3(0, 0, m_start_pos.z));
                return;
            } else {
                SetPosition(new Vector3(m_start_pos.x, 0, m_start_pos.z));
            }

            // 戦闘開始位置（横位置のみのXZ平面）
            SetBattleBasePos();
        }

        // 位置設定
        public void SetPosition(Vector3 position) {
            transform.position = position;
            MoveTargetPosition = position;
        }

        // 位置ゲット
        public Vector3 GetPosition() {
            return transform.position;
        }

        // 自分パーティーゲット
        public BattleParty GetMyParty() {
            if (ObjAttr == BattleObject.ObjectAttr.PLAYER) {
                return BattleSystemManager.GetInstance().GetParty(false);
            } else {
                return BattleSystemManager.GetInstance().GetParty(true);
            }
        }

        // 相手パーティーゲット
        public BattleParty GetEnemyParty() {
            if (ObjAttr == BattleObject.ObjectAttr.PLAYER) {
                return BattleSystemManager.GetInstance().GetParty(true);
            } else {
                return BattleSystemManager.GetInstance().GetParty(false);
            }

        }

        // 一番近くにいるキャラクター取得
        public BattleCharacter GetMostNearCharacter(BattleCharacter[] characters) {
            BattleCharacter character = null;

            float most_near_distance = float.MaxValue;
            for (int i = 0; i < characters.Length; i++) {
                if (this == characters[i]) {
                    continue;
                }

                float distance = (transform.position - characters[i].transform.position).magnitude;
                if (distance < most_near_distance) {
                    most_near_distance = distance;
                    character = characters[i];
                }
            }

            return character;
        }

        // 一番近くにいるキャラクター取得（自分を含む）
        public BattleCharacter GetMostNearCharacterIncludeMyself(BattleCharacter[] characters) {
            BattleCharacter character = null;

            float most_near_distance = float.MaxValue;
            for (int i = 0; i < characters.Length; i++) {
                float distance = (transform.position - characters[i].transform.position).magnitude;
                if (distance < most_near_distance) {
                    most_near_distance = distance;
                    character = characters[i];
                }
            }

            return character;
        }

        // 一番遠くにいるキャラクター取得
        public BattleCharacter GetMostFarCharacter(BattleCharacter[] characters) {
            BattleCharacter character = null;

            float most_far_distance = float.MinValue;
            for (int i = 0; i < characters.Length; i++) {
                if (this == characters[i]) {
                    continue;
                }

                float distance = (transform.position - characters[i].transform.position).magnitude;
                if (distance > most_far_distance) {
                    most_far_distance = distance;
                    character = characters[i];
                }
            }

            return character;
        }

        // 一番遠くにいるキャラクター取得（自分を含む）
        public BattleCharacter GetMostFarCharacterIncludeMyself(BattleCharacter[] characters) {
            BattleCharacter character = null;

            float most_far_distance = float.MinValue;
            for (int i = 0; i < characters.Length; i++) {
                float distance = (transform.position - characters[i].transform.position).magnitude;
                if (distance > most_far_distance) {
                    most_far_distance = distance;
                    character = characters[i];
                }
            }

            return character;
        }

        // 一番弱いキャラクター取得
        public BattleCharacter GetMostWeakCharacter(BattleCharacter[] characters) {
            BattleCharacter character = null;

            float most_weak_power = float.MaxValue;
            for (int i = 0; i < characters.Length; i++) {
                if (this == characters[i]) {
                    continue;
                }

                if (characters[i].SaintPower < most_weak_power) {
                    most_weak_power = characters[i].SaintPower;
                    character = characters[i];
                }
            }

            return character;
        }

        // 一番弱いキャラクター取得（自分を含む）
        public BattleCharacter GetMostWeakCharacterIncludeMyself(BattleCharacter[] characters) {
            BattleCharacter character = null;

            float most_weak_power = float.MaxValue;
            for (int i = 0; i < characters.Length; i++) {
                if (characters[i].SaintPower < most_weak_power) {
                    most_weak_power = characters[i].SaintPower;
                    character = characters[i];
                }
            }

            return character;
        }

        // 一番強いキャラクター取得
        public BattleCharacter GetMostStrongCharacter(BattleCharacter[] characters) {
            BattleCharacter character = null;

            float most_strong_power = float.MinValue;
            for (int i = 0; i < characters.Length; i++) {
                if (this == characters[i]) {
                    continue;
                }

                if (characters[i].SaintPower > most_strong_power) {
                    most_strong_power = characters[i].SaintPower;
                    character = characters[i];
                }
            }

            return character;
        }

        // 一番強いキャラクター取得
        public BattleCharacter GetMostStrongCharacterIncludeMyself(BattleCharacter[] characters) {
            BattleCharacter character = null;

            float most_strong_power = float.MinValue;
            for (int i = 0; i < characters.Length; i++) {
                if (characters[i].SaintPower > most_strong_power) {
                    most_strong_power = characters[i].SaintPower;
                    character = characters[i];
                }
            }

            return character;
        }

        // 一番HPが低いキャラクター取得
        public BattleCharacter GetMostHpSmallCharacter(BattleCharacter[] characters) {
            BattleCharacter character = null;

            float most_hp_small = float.MaxValue;
            for (int i = 0; i < characters.Length; i++) {
                if (this == characters[i]) {
                    continue;
                }

                if (characters[i].GetHP() < most_hp_small) {
                    most_hp_small = characters[i].GetHP();
                    character = characters[i];
                }
            }

            return character;
        }

        // 一番HPが低いキャラクター取得（自分を含む）
        public BattleCharacter GetMostHpSmallCharacterIncludeMyself(BattleCharacter[] characters) {
            BattleCharacter character = null;

            float most_hp_small = float.MaxValue;
            for (int i = 0; i < characters.Length; i++) {
                if (characters[i].GetHP() < most_hp_small) {
                    most_hp_small = characters[i].GetHP();
                    character = characters[i];
                }
            }

            return character;
        }

        // 一番HPが高いキャラクター取得
        public BattleCharacter GetMostHpLargeCharacter(BattleCharacter[] characters) {
            BattleCharacter character = null;

            float most_hp_large = float.MinValue;
            for (int i = 0; i < characters.Length; i++) {
                if (this == characters[i]) {
                    continue;
                }

                if (characters[i].GetHP() > most_hp_large) {
                    most_hp_large = characters[i].GetHP();
                    character = characters[i];
                }
            }

            return character;
        }

        // 一番HPが高いキャラクター取得（自分を含む）
        public BattleCharacter GetMostHpLargeCharacterIncludeMyself(BattleCharacter[] characters) {
            BattleCharacter character = null;

            float most_hp_large = float.MinValue;
            for (int i = 0; i < characters.Length; i++) {
                if (characters[i].GetHP() > most_hp_large) {
                    most_hp_large = characters[i].GetHP();
                    character = characters[i];
                }
            }

            return character;
        }

        // 一番SPが低いキャラクター取得
        public BattleCharacter GetMostSpSmallCharacter(BattleCharacter[] characters) {
            BattleCharacter character = null;

            float most_sp_small = float.MaxValue;
            for (int i = 0; i < characters.Length; i++) {
                if (this == characters[i]) {
                    continue;
                }

                if (characters[i].GetSP() < most_sp_small) {
                    most_sp_small = characters[i].GetSP();
                    character = characters[i];
                }
            }

            return character;
        }

        // 一番SPが低いキャラクター取得（自分を含む）
        public BattleCharacter GetMostSpSmallCharacterIncludeMyself(BattleCharacter[] characters) {
            BattleCharacter character = null;

            float most_sp_small = float.MaxValue;
            for (int i = 0; i < characters.Length; i++) {
                if (characters[i].GetSP() < most_sp_small) {
                    most_sp_small = characters[i].GetSP();
                    character = characters[i];
                }
            }

            return character;
        }

        // 一番SPが高いキャラクター取得
        public BattleCharacter GetMostSpLargeCharacter(BattleCharacter[] characters) {
            BattleCharacter character = null;

            float most_sp_large = float.MinValue;
            for (int i = 0; i < characters.Length; i++) {
                if (this == characters[i]) {
                    continue;
                }

                if (characters[i].GetSP() > most_sp_large) {
                    most_sp_large = characters[i].GetSP();
                    character = characters[i];
                }
            }

            return character;
        }

        // 一番SPが高いキャラクター取得（自分を含む）
        public BattleCharacter GetMostSpLargeCharacterInckudeMyself(BattleCharacter[] characters) {
            BattleCharacter character = null;

            float most_sp_large = float.MinValue;
            for (int i = 0; i < characters.Length; i++) {
                if (characters[i].GetSP() > most_sp_large) {
                    most_sp_large = characters[i].GetSP();
                    character = characters[i];
                }
            }

            return character;
        }
    }
    #endregion
}

//* eof
