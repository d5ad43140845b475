/*
 * Acts as the inspector-facing front of a character battle icon: it keeps every display setting in
 * its own serialized fields and forwards each one to a CharBattleIconSlave that it instantiates
 * from a Resources prefab at Awake. Until the slave exists, setters only store values. Start then
 * pushes them all across, hides this object's own Image and retargets a Button on the same object
 * to the slave's icon image. The gauge, animator and skill-charge accessors pass through to the
 * slave and return null before it is created. It also reports a fixed 163 by 255 preferred size to
 * UI layout.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Battle.Hud
{
    [RequireComponent(typeof(RectTransform)), RequireComponent(typeof(Image)), AddComponentMenu("UI/ProjectOrderMade/CharBattleIcon", 3001)]
    public class CharBattleIcon : MonoBehaviour, ILayoutElement
    {
        public enum EffectType : int
        {
            NONE = 0,
            GRAYSCALE	// グレースケール化
        }

        public enum SkillTagType : int
        {
            NORMAL = 0,
            CHARGE,
            RELEASE,
        }

        private const string PREFAB_PATH = "Battle/Hud/CharaIcon";

        #region public property
        public int IconId
        {
            get { return m_icon_id; }
            // Changing either id goes through SetIcon with the other id kept, so the full refresh
            // in SetIcon runs.
            set { SetIcon(value, m_icon_sub_id); }
        }
        public int IconSubId
        {
            get { return m_icon_sub_id; }
            set { SetIcon(m_icon_id, value); }
        }
        public bool IsDisplayLv
        {
            get { return m_is_display_lv; }
            set { setDisplayLv(value); }
        }
        public int Lv
        {
            get { return m_lv; }
            set { setLv(value); }
        }
        public bool IsDisplayRank
        {
            get { return m_is_display_rank; }
            set { setDisplayRank(value); }
        }
        public bool IsDisplayMercenary
        {
            get { return m_is_display_mercenary; }
            set { setDisplayMercenary(value); }
        }
        public bool IsDisplayEffective
        {
            get { return m_is_display_effective; }
            set { setDisplayEffective(value); }
        }
        /// <summary>
        /// Active means no effect: setting false applies GRAYSCALE, and setting true clears any
        /// effect back to NONE.
        /// </summary>
        public bool IsActive
        {
            get { return (m_effect == EffectType.NONE); }
            set { setEffect((value) ? EffectType.NONE : EffectType.GRAYSCALE); }
        }
        public EffectType Effect
        {
            get { return m_effect; }
            set { setEffect(value); }
        }
        public SkillTagType SkillTag
        {
            get { return m_skill_tag; }
            set { setSkillTag(value); }
        }
        public bool IsDisplayGauge
        {
            get { return m_is_display_gauge; }
            set { setDisplayGauge(value); }
        }
        public bool IsDisplayAttackUpIcon
        {
            get { return m_is_display_attack_up_icon; }
            set { setDisplayAttackUpIcon(value); }
        }

        public CharaStateGauge LifeGauge
        {
            get { return (m_slave != null)? m_slave.LifeGauge : null; }
        }

        public CharaStateGauge CosmoGauge
        {
            get { return (m_slave != null) ? m_slave.CosmoGauge : null; }
        }

        public Animator IconAnimator
        {
            get { return (m_slave != null) ? m_slave.IconAnimator : null; }
        }

        public CharBattleIconSkillCharge SkillCharge
        {
            get { return (m_slave != null) ? m_slave.SkillCharge : null; }
        }        
        #endregion

        #region public Function
        // アイコン設定
        public void SetIcon(int icon_id, int icon_sub_id)
        {
            // Stores the ids first so a later Start or OnValidate can reapply them even when the
            // slave does not exist yet.
            m_icon_id = icon_id;
            m_icon_sub_id = icon_sub_id;
            if (m_slave)
            {
                // After the slave changes its icon, every stored flag, the effect and the skill
                // tag are pushed again so the slave's state matches this component's fields.
                m_slave.SetIcon(IconId, IconSubId);

                setDisplayLv(IsDisplayLv);
                setDisplayRank(IsDisplayRank);
                setDisplayMercenary(IsDisplayMercenary);
                setDisplayEffective(IsDisplayEffective);
                setDisplayGauge(IsDisplayGauge);
                setEffect(Effect);
                setSkillTag(SkillTag);
                setDisplayAttackUpIcon(IsDisplayAttackUpIcon);
            }
        }
        #endregion

        #region MonoBehaviour function
        public void Awake()
        {
            createSlave();
        }

        public void Start()
        {
            transferToSlave();
        }

        /// <summary>
        /// Runs when inspector values change; it reapplies the icon, level and effect so edits show
        /// on an existing slave, and does nothing before Awake has created one.
        /// </summary>
        public void OnValidate()
        {
            if (m_slave)
            {
                SetIcon(IconId, IconSubId);

                setLv(Lv);
                setEffect(Effect);
            }
        }
        #endregion

        #region ILayoutElement
        /// <summary>
        /// 親の残りサイズに合わせて、自動でサイズを伸ばす
        /// </summary>
        public float flexibleHeight { get { return -1; } }
        /// <summary>
        /// 親の残りサイズに合わせて、自動でサイズを伸ばす
        /// </summary>
        public float flexibleWidth { get { return -1; } }
        /// <summary>
        /// flexibleなサイズ決定時の優先順
        /// </summary>
        public int layoutPriority { get { return 0; } }
        /// <summary>
        /// 最低立幅
        /// </summary>
        public float minHeight { get { return -1; } }
        /// <summary>
        /// 最低横幅
        /// </summary>
        public float minWidth { get { return -1; } }
        /// <summary>
        /// 高さ
        /// </summary>
        public float preferredHeight { get { return 255; } }
        /// <summary>
        /// 横幅
        /// </summary>
        public float preferredWidth { get { return 163; } }
        /// <summary>
        /// Nothing to calculate, because the layout values above are constants; -1 leaves the min
        /// and flexible sizes unset.
        /// </summary>
        public void CalculateLayoutInputHorizontal()
        {
        }
        public void CalculateLayoutInputVertical()
        {
        }
        #endregion

        #region private function
        // バトルアイコンの作成
        private void createSlave()
        {
            // Loads the prefab at PREFAB_PATH, instantiates it and takes its CharBattleIconSlave;
            // parenting with worldPositionStays false keeps the prefab's local layout under this
            // transform.
            this.m_slave = ((GameObject)GameObject.Instantiate(Resources.Load(PREFAB_PATH))).GetComponent<CharBattleIconSlave>();
            this.m_slave.transform.SetParent(this.transform, false);
        }

        private void transferToSlave()
        {
            // SetIcon already resends the flags, effect and skill tag; the level is not part of
            // that set, so it is sent here.
            this.SetIcon(IconId, IconSubId);
            this.setLv(this.Lv);
            this.setEffect(this.Effect);
            Image img = this.GetComponent<Image>();
            // The slave draws the icon, so this placeholder Image is hidden and only the slave's
            // image shows.
            img.enabled = false;

            Button btn = GetComponent<Button>();
            // Only a Button that targeted this Image is redirected, so its transitions tint the
            // visible slave icon instead of the hidden one.
            if (btn && btn.targetGraphic == img)
            {
                btn.targetGraphic = this.m_slave.IconImage;
            }
        }

        private void setDisplayLv(bool is_display_lv)
        {
            m_is_display_lv = is_display_lv;
            if (m_slave)
            {
                // Combined with the slave's current flag, so this can hide the Lv image but cannot
                // show it again once the slave has it hidden; the rank, mercenary, effective and
                // gauge setters follow the same rule.
                m_slave.IsDisplayLv = this.IsDisplayLv && m_slave.IsDisplayLv;
            }
        }

        private void setLv(int lv)
        {
            this.m_lv = lv;
            if (m_slave)
            {
                m_slave.Lv = this.Lv;
            }
        }

        private void setDisplayRank(bool is_display_rank)
        {
            m_is_display_rank = is_display_rank;
            if (m_slave)
            {
                m_slave.IsDisplayRank = this.IsDisplayRank && m_slave.IsDisplayRank;
            }
        }

        private void setDisplayMercenary(bool is_display)
        {
            m_is_display_mercenary = is_display;
            if(m_slave)
            {
                m_slave.IsDisplayMercenary = this.IsDisplayMercenary && m_slave.IsDisplayMercenary;
            }
        }

        private void setDisplayEffective(bool is_display)
        {
            m_is_display_effective = is_display;
            if (m_slave)
            {
                m_slave.IsDisplayEffective = this.IsDisplayEffective && m_slave.IsDisplayEffective;
            }
        }

        private void setEffect(EffectType effect)
        {
            m_effect = effect;
            if(m_slave)
            {
                // The enum value is passed as an index into the slave's effect material table:
                // NONE picks element 0 and GRAYSCALE picks element 1.
                m_slave.Effect = (int)this.Effect;
            }
        }
        private void setSkillTag(SkillTagType skill_tag)
        {
            m_skill_tag = skill_tag;
            if (m_slave)
            {
                // Passed as an index into the slave's skill tag images; an index outside that
                // table falls back to 0.
                m_slave.SkillTag = (int)this.SkillTag;
            }
        }
        private void setDisplayGauge(bool is_disp)
        {
            m_is_display_gauge = is_disp;
            if (m_slave)
            {
                m_slave.IsDisplayGauge = this.IsDisplayGauge && m_slave.IsDisplayGauge;
            }
        }
        private void setDisplayAttackUpIcon(bool is_disp)
        {
            m_is_display_attack_up_icon = is_disp;
            if (m_slave)
            {
                // Unlike the other display flags, this one is copied directly, so it can turn the
                // icon back on.
                m_slave.IsDisplayAttackUpIcon = this.IsDisplayAttackUpIcon;
            }
        }

        #endregion

        #region protected property
        // アイコンＩＤ
        [SerializeField]
        private int m_icon_id = 10000101;

        // アイコン枝番ＩＤ
        [SerializeField]
        private int m_icon_sub_id;

        // Lvを表示するか
        [SerializeField]
        private bool m_is_display_lv = true;

        // Lv
        [SerializeField]
        private int m_lv = 1;

        // 主従表示するか
        [SerializeField]
        private bool m_is_display_rank = true;

        // 傭兵表示するか
        [SerializeField]
        private bool m_is_display_mercenary;

        // 相性アイコン表示するか
        [SerializeField]
        private bool m_is_display_effective;

        // エフェクトスキン
        [SerializeField]
        private EffectType m_effect;

        // スキルタグ
        [SerializeField]
        private SkillTagType m_skill_tag;

        // ゲージを表示するか
        [SerializeField]
        private bool m_is_display_gauge;

        // 攻撃力UPアイコン表示
        [SerializeField]
        private bool m_is_display_attack_up_icon;

        // バトルアイコンの実体
        [HideInInspector]
        [SerializeField]
        private CharBattleIconSlave m_slave;

        #endregion
    }
}
