/*
 * Drives one unit icon in the selectable list under the team rows. It stores ids and passes icon
 * id, level and mercenary display through to a CharIcon. Overlays are layered on top: a selection
 * check mark, team marks, state marks, a rental price board and an HP/SP gauge. A tap is reported
 * through OnFinished as ON_ICON or OFF_ICON, depending on m_is_selected, and the listener then
 * calls SetIconSelectedState or InitIconSelectedState. Overlays are moved to the last sibling so
 * the UI draws them above the icon.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Menu.Common;

namespace Dalmeria.Arrow.Menu.Teaming
{
    public class MenuTeamingSubIcon : MonoBehaviour
    {
        /// <summary>
        /// Written only by Awake and the two selected-state methods; OnIcon reads it to choose
        /// which result to raise.
        /// </summary>
        private bool m_is_selected = false;

        private int m_unit_id;
        private long m_user_id;

        private int m_world;

        [SerializeField]
        private GameObject m_icon;

        [SerializeField]
        private GameObject m_back_board;

        [SerializeField]
        private GameObject m_check_mark;

        [SerializeField]
        private GameObject m_states;

        [SerializeField]
        private GameObject m_down_mark;

        [SerializeField]
        private GameObject m_guard_mark;

        [SerializeField]
        private GameObject m_support_mark;

        [SerializeField]
        private GameObject m_level_ness_mark;

        [SerializeField]
        private GameObject m_advantage_mark;

        [SerializeField]
        private GameObject m_rental_mark;

        [SerializeField]
        private GameObject m_gauge;

        [SerializeField]
        private GameObject[] m_team_marks;

        [SerializeField]
        private Text m_user_name;

        [SerializeField]
        private Text m_rental_charges;

        private OnFinishedEvent m_on_finished = new OnFinishedEvent();
        
        /// <summary>
        /// The small scale is applied when a gauge or a rental board is shown; Awake applies the
        /// default scale.
        /// </summary>
        [SerializeField]
        private float m_icon_small_scale = 0.66f;

        [SerializeField]
        private float m_icon_default_scale = 0.77f;

        public OnFinishedEvent OnFinished
        {
            get { return m_on_finished; }
            set { m_on_finished = value; }
        }

        public bool IsSelected
        {
            get { return m_is_selected; }
        }

        public int UnitId
        {
            get { return m_unit_id; }
            set { m_unit_id = value; }
        }

        public long UserId
        {
            get { return m_user_id; }
            set { m_user_id = value; }
        }

        public int World
        {
            get { return m_world; }
            set { m_world = value; }
        }

        public int IconId
        {
            // Each property access looks up CharIcon on m_icon again, so m_icon must carry that
            // component.
            get { return m_icon.GetComponent<CharIcon>().IconId; }
            set
            {
                m_icon.GetComponent<CharIcon>().IconId = value;
            }
        }

        public int IconLv
        {
            get { return m_icon.GetComponent<CharIcon>().Lv; }
            set
            {
                m_icon.GetComponent<CharIcon>().Lv = value;
            }
        }

        public bool IsDisplayMercenary
        {
            get { return m_icon.GetComponent<CharIcon>().IsDisplayMercenary; }
            set
            {
                m_icon.GetComponent<CharIcon>().IsDisplayMercenary = value;
            }
        }

        [Serializable]
        public class OnFinishedEvent : UnityEvent<ResultType>
        {
            
        }

        public enum ResultType
        {
            ON_ICON = 0,
            OFF_ICON,
            NUM,
        }

        /// <summary>
        /// GAUGE and NUM have no case in SetUnitStates: passing them clears every mark and still
        /// disables the icon.
        /// </summary>
        public enum StateType
        {
            DOWN = 0,
            GUARD,
            SUPPORT,
            LEVEL_NESS,
            RENTAL,
            ADVANTAGE,
            GAUGE,
            NUM,
        }

        public void Awake()
        {
            // Awake resets every overlay, clears the team marks and the selection, and restores an
            // active icon at default scale, so a new instance starts with no marks.
            m_down_mark.SetActive(false);
            m_guard_mark.SetActive(false);
            m_rental_mark.SetActive(false);
            m_support_mark.SetActive(false);
            m_advantage_mark.SetActive(false);
            m_level_ness_mark.SetActive(false);
            m_back_board.SetActive(false);
            m_check_mark.SetActive(false);
            m_gauge.SetActive(false);
            ResetTeamMark();
            m_is_selected = false;
            setIconActive(true);
            setIconScale(m_icon_default_scale);
        }

        public void OnIcon()
        {
            // This only reports the tap; the selection state is changed by whichever listener
            // handles the result.
            if (m_is_selected)
            {
                OnFinished.Invoke(ResultType.OFF_ICON);
            }
            else
            {
                OnFinished.Invoke(ResultType.ON_ICON);
            }
        }

        public void InitIconSelectedState()
        {
            m_is_selected = false;
            m_check_mark.SetActive(false);
            setIconActive(true);
        }

        public void SetIconSelectedState()
        {
            m_is_selected = true;
            m_check_mark.transform.gameObject.SetActive(true);
            // Moving the check mark to the last sibling makes the UI draw it above the icon.
            m_check_mark.transform.SetAsLastSibling();
            // A selected icon is shown with CharIcon.IsActive false.
            setIconActive(false);
        }

        public void UpdateTeamMark(int team_index = 0)
        {
            m_states.transform.SetAsLastSibling();
            ResetTeamMark();
            // team_index must be 0–2, since ResetTeamMark assumes exactly three marks; any other
            // value either throws or leaves an extra mark unreset.
            m_team_marks[team_index].SetActive(true);
        }

        public void SetSupportUnitIcon(int index)
        {
            setIconScale(m_icon_small_scale);
            // index selects an entry in GameParameter's EmployUnits list; the icon is shrunk and
            // the name and price board are shown.
            ApiArrowCommonReceive.JSONDataEmployUnits support_unit = GameParameter.GetInstance().EmployUnits[index];
            m_back_board.SetActive(true);
            m_user_name.text = support_unit.name;

            // The "#,0" format gives thousands separators from the current culture and no
            // decimals, e.g. 12345 becomes "12,345" under a comma-grouping culture.
            m_rental_charges.text = support_unit.price.ToString("#,0");
			GameParameter.QuestInfoType quest_info = GameParameter.GetInstance().QuestInfo;
			// Either a quest PlayMode of 3 or a nonzero state on the employed unit replaces the
			// shown price with "0".
			if (quest_info.PlayMode == 3)
			{
				m_rental_charges.text = "0";
			}
			else if (support_unit.state != 0)
            {
                m_rental_charges.text = "0";
            }
        }

        public bool GetAdvantageState()
        {
            return m_advantage_mark.activeSelf;
        }

        public bool GetSupportState()
        {
            // A unit counts as support if the support or rental mark is shown, or if CharIcon is
            // displaying it as a mercenary.
            return m_support_mark.activeSelf || m_rental_mark.activeSelf || IsDisplayMercenary;
        }

        public void SetUnitStates(StateType st = StateType.NUM)
        {
            // ADVANTAGE is added on top of the other marks: it clears only the support mark, sets
            // the icon active, and returns before the Button is touched.
            if (st == StateType.ADVANTAGE)
            {
                m_states.transform.SetAsLastSibling();
                m_advantage_mark.SetActive(true);
                m_support_mark.SetActive(false);
                setIconActive(true);
                return;
            }

            m_states.transform.SetAsLastSibling();
            // Every other state clears all six state marks first, so at most one of them remains
            // shown.
            initUnitState();
            switch (st)
            {
                case StateType.DOWN:
                    m_down_mark.SetActive(true);
                    break;

                case StateType.GUARD:
                    m_guard_mark.SetActive(true);
                    break;

                case StateType.RENTAL:
                    m_rental_mark.SetActive(true);
                    break;

                case StateType.SUPPORT:
                    m_support_mark.SetActive(true);
                    break;

                case StateType.LEVEL_NESS:
                    m_level_ness_mark.SetActive(true);
                    break;

                default:
                    break;
            }

            // Every state except RENTAL disables both the icon and its Button. setIconEnable is
            // only ever called with false in this class, so the Button is not re-enabled here;
            // InitIconSelectedState and the ADVANTAGE branch only reset the icon's active flag.
            if(st != StateType.RENTAL){
                setIconEnable(false);
            }
            
        }

        public void SetButtonEnable()
        {
            // Only the down, guard, support and level-ness marks block the button; rental and
            // advantage do not.
            if (m_down_mark.activeSelf || m_guard_mark.activeSelf || m_support_mark.activeSelf || m_level_ness_mark.activeSelf)
            {
                setIconEnable(false);
            }
        }

        private void setIconEnable(bool is_enabled = true)
        {
            setIconActive(is_enabled);
            // Needs a Button on this same GameObject.
            gameObject.GetComponent<Button>().enabled = is_enabled;
        }

        private void setIconScale(float rate)
        {
            // Assigning a Vector2 to localScale sets the z scale to 0.
            Vector2 scale = new Vector2();
            scale.x = rate;
            scale.y = rate;
            m_icon.GetComponent<RectTransform>().localScale = scale;
        }

        public void SetUnitGauge(int hp_rate = 100, int sp_rate = 100)
        {
            // Gauge mode shrinks the icon and puts m_states on top before showing the gauge and
            // setting both rates.
            setIconScale(m_icon_small_scale);
            m_states.transform.SetAsLastSibling();
            m_gauge.SetActive(true);
            m_gauge.GetComponent<MenuTeamingStateGauge>().SetHpRate(hp_rate);
            m_gauge.GetComponent<MenuTeamingStateGauge>().SetSpRate(sp_rate);
        }

        public int GetHpRate()
        {
            return m_gauge.GetComponent<MenuTeamingStateGauge>().GetHpRate();
        }

        public int GetSpRate()
        {
            return m_gauge.GetComponent<MenuTeamingStateGauge>().GetSpRate();
        }

        public void ResetTeamMark()
        {
            // Exactly three team marks are used, so m_team_marks needs at least three entries.
            m_team_marks[0].SetActive(false);
            m_team_marks[1].SetActive(false);
            m_team_marks[2].SetActive(false);
        }

        private void initUnitState()
        {
            m_down_mark.SetActive(false);
            m_guard_mark.SetActive(false);
            m_rental_mark.SetActive(false);
            m_support_mark.SetActive(false);
            m_advantage_mark.SetActive(false);
            m_level_ness_mark.SetActive(false);
        }

        private void setIconActive(bool is_active)
        {
            CharIcon icon = m_icon.GetComponent<CharIcon>();
            icon.IsActive = is_active;
            icon.SetIcon(icon.IconId,0);
        }
    }
}
