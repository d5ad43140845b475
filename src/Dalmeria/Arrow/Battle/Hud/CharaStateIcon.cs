/*
 * Drives one character's battle HUD icon from a BattleCharacter. Assigning Character runs
 * SetupCharacter, which caches the icon's life and cosmo gauges and sets its level and icon id.
 * From then on, Update copies HP and SP into those gauges each frame and plays animations when SP
 * crosses SP_MAX in either direction. It also sets the skill charge bar and tag, then calls
 * UpdateLowHP to blink the life gauge frame. Update reads m_prev_sp before overwriting it, so the
 * crossing checks compare this frame's SP with the previous frame's.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Battle.Hud
{
    /// <summary>
    /// キャラクターの状態を表すアイコン
    /// </summary>
    public class CharaStateIcon : MonoBehaviour
    {
        /// <summary>HPを点滅させる割合</summary>
        private const float LOW_LIFE_THRESHOLD = 0.3f;

        /// <summary>点滅の周期</summary>
        private const float BLINK_CYCLE = 0.25f;
        
        /// <summary>通常時の表情</summary>
        private const int FACE_NORMAL = 0;

        /// <summary>SP最大の時の表情</summary>
        private const int FACE_SP_MAX = 1;

        /// <summary>キャラクターアイコン</summary>
        public CharBattleIcon chara_icon;

        /// <summary>ライフ表示</summary>
        private CharaStateGauge m_life_gauge;

        /// <summary>コスモ表示</summary>
        private CharaStateGauge m_cosmo_gauge;

        /// <summary>キャラクター情報</summary>
        private BattleCharacter m_character;

        /// <summary>点滅タイマ</summary>
        private float m_blink_timer;

        /// <summary>１フレーム前のSP値</summary>
        private float m_prev_sp;

        /// <summary>キャラクター情報</summary>
        public BattleCharacter Character
        {
            set
            {
                // Only a new value triggers setup, so assigning the same character again does not
                // reset the icon's gauges, level or icon id.
                if( m_character != value )
                {
                    m_character = value;
                    // Setting null skips the setup body, so the gauges cached for the previous
                    // character stay in place; Update then does nothing because it checks
                    // Character first.
                    SetupCharacter();
                }
            }

            get { return m_character; }
        }

        /// <summary>初期化</summary>
        void Start()
        {
            // Start sets the icon's display flags: level hidden, rank shown, active. Update later
            // overwrites IsActive every frame from the death state.
            chara_icon.IsDisplayLv = false;
            chara_icon.IsDisplayRank = true;
            chara_icon.IsActive = true;
            chara_icon.Lv = 1;
        }

        /// <summary>更新</summary>
        void Update()
        {
            if( Character != null )
            {
                // Maxima and current values are copied every frame, so changes to HP, SP or their
                // maxima show up without calling SetupCharacter again.
                m_life_gauge.MaxValue = Character.GetMaxHP();
                m_cosmo_gauge.MaxValue = Character.GetMaxSP();
                m_life_gauge.Value = Character.GetHP();
                m_cosmo_gauge.Value = Character.GetSP();

                // A dead character's icon is shown inactive, and it becomes active again if
                // IsDeath turns false.
                chara_icon.IsActive = !Character.IsDeath();

                // SP が最大になった場合
                var cur_sp = Character.GetSP();

                // Fires only on the frame SP crosses SP_MAX upward. With m_prev_sp just below
                // SP_MAX and cur_sp at or above it, the max animation and the gauge-full sound
                // play once, and later frames at full SP do nothing. m_prev_sp starts at 0, so a
                // character whose SP is already full on its first updated frame also triggers
                // this.
                if( m_prev_sp < BattleCharaParam.SP_MAX && cur_sp >= BattleCharaParam.SP_MAX )
                {
                    chara_icon.IconAnimator.Play( "BattleHUD_ChargeSkills_Max" );
                    Utility.Audio.AudioManager.PlayBank( "CMN_SE", "CMN_SKILL_GAUGE_MAX", 0 );
                }
                else if( m_prev_sp >= BattleCharaParam.SP_MAX && cur_sp < BattleCharaParam.SP_MAX )
                {
                    // The reverse crossing, from full SP to below SP_MAX, plays the invoke
                    // animation without a sound.
                    chara_icon.IconAnimator.Play( "BattleHUD_ChargeSkills_Invoke" );
                }

                chara_icon.IsDisplayAttackUpIcon = Character.IsAvailableCounterChanceActiveSkill();

                // The Enable animator flag is rewritten every frame to match the sequence-change
                // skill check.
                if( Character.IsChangeSequenceActiveSkill() )
                {
                    chara_icon.IconAnimator.SetBool( "Enable", true );
                }
                else
                {
                    chara_icon.IconAnimator.SetBool( "Enable", false );
                }

                if( Character != null && Character.IsChargeActiveSkill() )
                {
                    // A charge skill has two states: still charging, which shows and fills the
                    // charge bar, and finished, which sets the CHARGE tag.
                    if( Character.IsChargeActiveSkillCharging() )
                    {
                        // チャージ中
                        if( !chara_icon.IconAnimator.GetBool( "Charge" ) )
                        {
                            // The Charge flag is set here only when it is not already true, and
                            // cleared below only when it is true, so the animator sees one change
                            // per transition.
                            chara_icon.IconAnimator.SetBool( "Charge", true );
                        }

                        chara_icon.SkillCharge.gameObject.SetActive( true );
                        chara_icon.SkillCharge.Max = Character.ActiveSkillChargeMaxTime;
                        // Now counts elapsed charge time. With ActiveSkillChargeMaxTime 5 and
                        // ActiveSkillChargeRestTime 2, Max is 5 and Now is 3.
                        chara_icon.SkillCharge.Now = Character.ActiveSkillChargeMaxTime - Character.ActiveSkillChargeRestTime;

                        {
                            chara_icon.SkillTag = CharBattleIcon.SkillTagType.RELEASE;
                        }
                    }
                    else
                    {
                        // チャージ完了
                        if( chara_icon.IconAnimator.GetBool( "Charge" ) )
                        {
                            chara_icon.IconAnimator.SetBool( "Charge", false );
                        }

                        // After charging ends, the charge bar keeps its active state and last
                        // values; only the no-charge branch below hides it.
                        chara_icon.SkillTag = CharBattleIcon.SkillTagType.CHARGE;
                    }
                }
                else
                {
                    // チャージなし
                    chara_icon.IconAnimator.SetBool( "Charge", false );

                    // Without a charge skill the charge bar is hidden; the charging branch turns it
                    // back on.
                    chara_icon.SkillCharge.gameObject.SetActive( false );
                    chara_icon.SkillTag = CharBattleIcon.SkillTagType.NORMAL;
                }

                // 更新用に覚えておく
                m_prev_sp = cur_sp;

                // UpdateLowHP runs after m_prev_sp is stored and reads Character directly, so it
                // relies on the null check at the top of Update.
                UpdateLowHP();
            }
        }

        /// <summary>HPの点滅制御</summary>
        private void UpdateLowHP()
        {
            // A dead character's frame color is left as it was at the moment of death.
            if( !Character.IsDeath() )
            {
                // HPが点滅する割合の場合
                var rate = Character.GetHP() / Character.GetMaxHP();
                // At or below 30% of max HP the frame blinks; above that it returns to plain
                // white.
                if( rate <= LOW_LIFE_THRESHOLD )
                {
                    // タイマを進行
                    m_blink_timer += Time.deltaTime;
                    if( m_blink_timer > BLINK_CYCLE )
                    {
                        // Subtracting one cycle instead of resetting to zero keeps the leftover
                        // time: a timer of 0.2 plus a 0.1 frame gives 0.3, which wraps to 0.05.
                        m_blink_timer -= BLINK_CYCLE;
                    }

                    // OnとOffの状態を返そう
                    bool flag_lit = m_blink_timer < BLINK_CYCLE / 2;
                    // The frame is lit with full alpha for the first half of each 0.25 s cycle
                    // (timer below 0.125). In the second half its alpha drops to
                    // LOW_LIFE_THRESHOLD, 0.3, so that constant doubles as the dim alpha.
                    Color light_color = new Color( 1, 1, 1, flag_lit ? 1 : LOW_LIFE_THRESHOLD );
                    m_life_gauge.frame_image.color = light_color;
                }
                else
                {
                    // HPが点滅しないので復帰
                    m_life_gauge.frame_image.color = Color.white;
                }
            }
        }

        /// <summary>キャラクター情報のセットアップ</summary>
        private void SetupCharacter()
        {
            if( Character != null )
            {
                BattleCharaParam param = Character.GetBattleCharaParam();

                // ゲージ
                m_life_gauge = chara_icon.LifeGauge;
                // The gauges are assigned only here, and Update writes to them every frame.
                m_cosmo_gauge = chara_icon.CosmoGauge;
                m_life_gauge.MaxValue = Character.GetMaxHP();
                m_cosmo_gauge.MaxValue = Character.GetMaxSP();

                // キャラクターアイコン
                chara_icon.Lv = param.level;
                // The icon id is looked up from the unit id together with evolution rank and
                // grade, so the same unit can show a different icon at another rank or grade.
                chara_icon.IconId = GameParameter.GetUnitIconID( Character.CharacterUnitID, param.evo_rank, param.grade );
            }
        }
    }
}
