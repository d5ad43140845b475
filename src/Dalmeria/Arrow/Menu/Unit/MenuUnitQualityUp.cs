/*
 * Shows the result popup after a unit's grade or rank goes up. The static Instantiate loads a
 * prefab for the given QualityUpType, finds the skill slot (if any) unlocked at the new grade, and
 * hands the Arg to setArg, which parents the view and fills the icons, stat texts and skill panel.
 * Start hides the panels and swaps the home music for a jingle. Update reveals the panels once
 * WaitTime real seconds have passed and plays a sound effect once. OnClickOk destroys the popup,
 * opens the item-return popup when both gain lists are set, and restores the home music.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Menu.Common;
using System;
namespace Dalmeria.Arrow.Menu.Unit
{
    /// <summary>
    /// Used only through the static Instantiate, which must call setArg before the first Update
    /// because Update reads m_arg every frame.
    /// </summary>
    public class MenuUnitQualityUp : MonoBehaviour
    {
        //=============================================================

        [System.Serializable]
        public class Arg
        {
            [SerializeField] private RectTransform m_parent;
            [SerializeField] private QualityUpType m_quality_up_type;
            [SerializeField] private int m_unit_id;
            [SerializeField] private int m_level_old;
            [SerializeField] private int m_level_new;
            [SerializeField] private List<float> m_value_old = new List<float>();
            [SerializeField] private List<float> m_value_new = new List<float>();
            [SerializeField] private List<float> m_value_grow = new List<float>();
            [SerializeField] private float m_wait_time;
            [SerializeField] private List<int> m_gain_item_id;
            [SerializeField] private List<int> m_gain_item_num;

            /// <summary>
            /// The lists are kept as references, not copied, so later changes by the caller show
            /// through. Gain lists default to null, and Destroy opens the item-return popup only
            /// when both are non-null.
            /// </summary>
            public Arg(RectTransform parent, QualityUpType quality_type,
                       int unit_id, int level_old, int level_new,
                       List<float> value_old, List<float> value_new, List<float> value_grow,
                       float wait_time, List<int> gain_item_id = null, List<int> gain_item_num = null)
            {
                Parent = parent;
                m_quality_up_type = quality_type;
                m_unit_id         = unit_id;
                m_level_old       = level_old;
                m_level_new       = level_new;
                m_value_old       = value_old;
                m_value_new       = value_new;
                m_value_grow      = value_grow;
                m_wait_time       = wait_time;
                m_gain_item_id    = gain_item_id;
                m_gain_item_num   = gain_item_num;
            }

            public RectTransform              Parent          { get { return m_parent; }          private set { m_parent = value; } }
            public QualityUpType      QualityUpType { get { return m_quality_up_type; } private set { m_quality_up_type = value; } }
            public int                        UnitId          { get { return m_unit_id; }         private set { m_unit_id = value; } }
            public int                        LevelOld        { get { return m_level_old; }       private set { m_level_old = value; } }
            public int                        LevelNew        { get { return m_level_new; }       private set { m_level_new = value; } }
            public List<float>                ValueOld        { get { return m_value_old; }       private set { m_value_old = value; } }
            public List<float>                ValueNew        { get { return m_value_new; }       private set { m_value_new = value; } }
            public List<float>                ValueGrow       { get { return m_value_grow; }      private set { m_value_grow = value; } }
            public float                      WaitTime        { get { return m_wait_time; }       private set { m_wait_time = value; } }
            public List<int>                  GainItemId      { get { return m_gain_item_id; }    private set { m_gain_item_id = value; } }
            public List<int>                  GainItemNum     { get { return m_gain_item_num; }   private set { m_gain_item_num = value; } }
        }

        /// <summary>
        /// NUM sits after the real types and counts them. Instantiate loads a prefab only for GRADE
        /// and RANK.
        /// </summary>
        public enum QualityUpType
        {
            GRADE,
            RANK,
            NUM,
        };
        //=============================================================

        private const string PREFAB_PATH_GRADE = "Menu/Unit/Prefabs/MenuUnitQualityUp";
        /// <summary>
        /// Rank-ups use the evolution prefab. Grade-ups use the quality-up prefab above.
        /// </summary>
        private const string PREFAB_PATH_RANK  = "Menu/Unit/Prefabs/MenuUnitEvolution";

        /// <summary>
        /// The setInfo loops index m_text_value_old, m_text_value_new and m_text_value_grow from 0
        /// to ITEM_NUM - 1, so every array set in the prefab needs at least ITEM_NUM entries,
        /// though entries may be null.
        /// </summary>
        public static int ITEM_NUM = 3;

        [SerializeField] public CharIcon m_chara_icon_old;
        [SerializeField] public CharIcon m_chara_icon_new;
        [SerializeField] public Text[] m_text_value_old = new Text[ITEM_NUM];
        [SerializeField] public Text[] m_text_value_new = new Text[ITEM_NUM];
        [SerializeField] public Text[] m_text_value_grow = new Text[ITEM_NUM];
        [SerializeField] public GameObject m_skill_info;
        [SerializeField] public Text m_text_skill_name;
        [SerializeField] public Text m_text_skill_abstruct;
        [SerializeField] public CharIcon m_chara_icon_skill;
        [SerializeField] public GameObject m_main_panel;
        [SerializeField] public GameObject m_backboard_black;

        /// <summary>
        /// Set by setArg right after instantiation. Awake runs inside Object.Instantiate, before
        /// setArg, so Awake cannot use it.
        /// </summary>
        private Arg            m_arg;
        /// <summary>
        /// Real time since startup is used, so the reveal delay ignores Time.timeScale.
        /// </summary>
        private float          m_start_time;
        /// <summary>
        /// Keeps the level-up sound effect to a single play per popup.
        /// </summary>
        private bool           m_flag_se;
        //=============================================================

        static public MenuUnitQualityUp Instantiate(Arg arg)
        {
            GameObject go   = null;
            int        skill_index = -1;

            switch (arg.QualityUpType)
            {
                case QualityUpType.GRADE:
                {
                    // Checks skill slots 0 to 4 and takes the first whose unlock grade equals the
                    // new grade exactly. For example, if slot 2 unlocks at grade 3 and LevelNew is
                    // 3, skill_index becomes 2. A grade that matches no slot leaves -1, which
                    // hides the skill panel.
                    for (int i = 0; i < 5; ++i)
                    {
                        int skill_level = MenuUnitListManager.GetSkillUnlockGrade(i);
                        if (arg.LevelNew == skill_level)
                        {
                            skill_index = i;
                            break;
                        }
                    }

                    go = (GameObject)Instantiate(Resources.Load<UnityEngine.Object>(PREFAB_PATH_GRADE));
                }
                break;
                case QualityUpType.RANK:
                {
                    go = (GameObject)Instantiate(Resources.Load<UnityEngine.Object>(PREFAB_PATH_RANK));
                }
                break;
            }

            // setArg runs in the same frame as instantiation, so the texts and icons are filled
            // before Start and Update run.
            var mqu = go.GetComponent<MenuUnitQualityUp>();
            mqu.setArg(arg, skill_index);
            return mqu;
        }

        public void Awake()
        {
        }

        public void Start()
        {
            // Marks the start of the delay that Update measures against WaitTime.
            m_start_time = Time.realtimeSinceStartup;

            // Both panels start hidden and are shown by Update after the delay.
            if(m_backboard_black != null)
            {
                if(m_backboard_black.activeSelf == true)
                {
                    m_backboard_black.SetActive(false);
                }
            }

           if(m_main_panel != null)
            {
                if(m_main_panel.activeSelf == true)
                {
                    m_main_panel.SetActive(false);
                }
            }

            m_flag_se = false;

            //---------------
            AudioManager.StopBGM(0.0f);
            // The home clip is cleared before the jingle loads. Destroy reverses these steps in
            // the opposite direction.
            AudioManager.ClearClipBGM("BGM_HOME");
            AudioManager.LoadClipBGM("JINGLE_SAINT_RANK_UP");
            AudioManager.PlayBGM("JINGLE_SAINT_RANK_UP", 0.0f);
        }
        public void Update()
        {
            // With WaitTime 1.5, the panels appear on the first frame more than 1.5 real seconds
            // after Start. With WaitTime 0 or less, they appear on the first frame.
            if ( (Time.realtimeSinceStartup - m_start_time) > m_arg.WaitTime)
            {
                if (m_backboard_black != null)
                {
                    m_backboard_black.SetActive(true);
                }
                if (m_main_panel != null)
                {
                    if(m_main_panel.activeSelf == false)
                    {
                        m_main_panel.SetActive(true);
                    }
                }

                //---------------
                if(m_flag_se == false)
                {
                    // The flag is set before playing, so later frames skip this block.
                    m_flag_se = true;
                    AudioManager.PlaySECommon("MENU_SAINT_LEVEL_UP", 0.0f);
                }
            }
        }
        /// <summary>
        /// Object.Destroy only takes effect at the end of the frame, so the code after it can still
        /// read m_arg. The return popup is attached to the same Parent.
        /// </summary>
        public void Destroy()
        {   

            Destroy(this.gameObject);

            if ((m_arg.GainItemId != null) && (m_arg.GainItemNum != null))
            {
                MenuUnitPromoteReturn.Instantiate(new MenuUnitPromoteReturn.Arg(m_arg.Parent, m_arg.GainItemId, m_arg.GainItemNum));
            }

            //---------------
            AudioManager.StopBGM(0.0f);
            AudioManager.ClearClipBGM("JINGLE_SAINT_RANK_UP");
            AudioManager.LoadClipBGM("BGM_HOME");
            AudioManager.PlayBGM("BGM_HOME", 0.0f);
        }

        /// <summary>
        /// The confirm sound is played after Destroy has already switched the music back to the
        /// home track.
        /// </summary>
        public void OnClickOk()
        {
            Destroy();
            AudioManager.PlaySECommon("MENU_NORMAL_DESIDE", 0.0f);

        }

        /// <summary>
        /// Unity's bool conversion of Parent is false for both null and destroyed objects. Passing
        /// false to SetParent keeps the prefab's local layout instead of its world position.
        /// </summary>
        private void setArg(Arg arg, int skill_index)
        {
            m_arg = arg;

            if (m_arg.Parent)
            {
                this.transform.SetParent(m_arg.Parent, false);
            }

            switch (m_arg.QualityUpType)
            {
                case QualityUpType.GRADE:
                {
                    setInfoGrade(m_arg.UnitId, m_arg.LevelOld, m_arg.LevelNew,
                                 m_arg.ValueOld, m_arg.ValueNew, skill_index);

                } break;
                // Any type other than GRADE uses the rank layout.
                case QualityUpType.RANK:
                default:
                {
                    setInfoRank(m_arg.UnitId, m_arg.LevelOld, m_arg.LevelNew,
                                m_arg.ValueOld, m_arg.ValueNew, m_arg.ValueGrow);

                } break;
            }
        }

        /// <summary>
        /// Icons take the old and new grade and the unit's current rank. If no unit info is found,
        /// the method returns early and the prefab's default texts stay. Missing list entries show
        /// "0". For example, with two old values, the third old text reads "0". No grow text is
        /// written here.
        /// </summary>
        public void setInfoGrade(int unit_id, int level_old, int level_new, List<float> value_list_old, List<float> value_list_new, int skill_index)
        {
            var info = MenuUnitListManager.GetInstance().GetUnitInfo(unit_id);
            
            if (info == null)
            {
                return;
            }
            if (m_chara_icon_old != null)
            {
                MenuUnitListManager.SetUnitIconUnlocked(m_chara_icon_old, level_old, unit_id, info.Rank, info.Level);
            }
            if (m_chara_icon_new != null)
            {
                MenuUnitListManager.SetUnitIconUnlocked(m_chara_icon_new, level_new, unit_id, info.Rank, info.Level);
            }

            for (int i = 0; i < ITEM_NUM; ++i)
            {
                if (m_text_value_old[i] != null)
                {
                    float v = 0.0f;

                    if (value_list_old.Count > i)
                    {
                        v = value_list_old[i];
                    }
                    m_text_value_old[i].text = v.ToString();
                }
                if (m_text_value_new[i] != null)
                {
                    float v = 0.0f;

                    if (value_list_new.Count > i)
                    {
                        v = value_list_new[i];
                    }
                    m_text_value_new[i].text = v.ToString();
                }
            }

            //スキルがアンロックされる場合にスキル情報設定
            bool is_skill_info = false;
            // Only runs when Instantiate found a skill slot unlocked at the new grade.
            if (skill_index >= 0)
            {
                if (m_chara_icon_skill != null)
                {
                    MenuUnitListManager.SetSkillIcon(m_chara_icon_skill, unit_id, skill_index, true);
                }

                if (m_text_skill_name != null)
                {
                    // The unit number and skill index are each zero-padded to three digits. If
                    // CalcUnitNo gives 12 and skill_index is 2, the key is "SKILL_NAME_10012002".
                    string text_id = string.Format("SKILL_NAME_10{0:000}{1:000}", MenuUnitListManager.CalcUnitNo(unit_id), skill_index);
                    m_text_skill_name.text = LocalizeTable.GetText(text_id);
                }

                if (m_text_skill_abstruct != null)
                {
                    int skill_id = MenuUnitListManager.CalcSkillId(unit_id, skill_index);
                    // The skill description key uses the computed skill id rather than the padded
                    // number used for the name.
                    m_text_skill_abstruct.text = LocalizeTable.GetText("SKILL_ABSTRACT_" + skill_id);
                }

                is_skill_info = true;
            }

            // SetActive is called only when the state differs, so the panel is hidden whenever no
            // skill unlocks.
            if(m_skill_info != null)
            {
                if (m_skill_info.activeSelf != is_skill_info)
                {
                    m_skill_info.SetActive(is_skill_info);
                }
            }
        }

        /// <summary>
        /// Opposite of setInfoGrade: the icons keep the unit's current grade and take the old and
        /// new rank in the rank position. It returns early when the unit info is missing.
        /// </summary>
        public void setInfoRank(int unit_id, int level_old, int level_new, List<float> value_list_old, List<float> value_list_new, List<float> value_list_grow)
        {
            var info = MenuUnitListManager.GetInstance().GetUnitInfo(unit_id);

            if (info == null)
            {
                return;
            }
            if (m_chara_icon_old != null)
            {
                MenuUnitListManager.SetUnitIconUnlocked(m_chara_icon_old, info.Grade, unit_id, level_old, info.Level);
            }
            if (m_chara_icon_new != null)
            {
                MenuUnitListManager.SetUnitIconUnlocked(m_chara_icon_new, info.Grade, unit_id, level_new, info.Level);
            }


            for (int i = 0; i < ITEM_NUM; ++i)
            {
                if (m_text_value_old[i] != null)
                {
                    float v = 0.0f;

                    if (value_list_old.Count > i)
                    {
                        v = value_list_old[i];
                    }
                    m_text_value_old[i].text = v.ToString();
                }
                if (m_text_value_new[i] != null)
                {
                    float v = 0.0f;

                    if (value_list_new.Count > i)
                    {
                        v = value_list_new[i];
                    }
                    m_text_value_new[i].text = v.ToString();
                }

                if (m_text_value_grow[i] != null)
                {
                    float v = 0.0f;

                    if (value_list_grow.Count > i)
                    {
                        v = value_list_grow[i];
                    }
                    // Growth is shown in brackets. A value of 25 reads "(+25)", and a missing
                    // entry reads "(+0)".
                    m_text_value_grow[i].text = "(+" + v.ToString() + ")";
                }
            }

            //ランク上昇ではスキル情報を明示的に非表示にしておいて、予期せぬ表示バグを防ぐ
            if (m_skill_info != null)
            {
                if (m_skill_info.activeSelf == true)
                {
                    m_skill_info.SetActive(false);
                }
            }
        }
    }
}
