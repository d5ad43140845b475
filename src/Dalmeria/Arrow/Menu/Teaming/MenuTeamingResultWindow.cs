/*
 * Lays out the front, center and rear position bars over a single row of equally spaced icons.
 * UpdateTeam takes the number of icons in each group and places the groups back to back. Each bar
 * starts after the groups before it and is stretched to cover its own icons. A group with zero
 * icons has its bar hidden instead. The remaining references are only exposed as read-only
 * properties; nothing here writes TotalPowerText.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Dalmeria.Arrow.Menu.Teaming
{
    public class MenuTeamingResultWindow : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] m_position_bar;

        [SerializeField]
        private GameObject m_regular_icon_container;

        [SerializeField]
        private GameObject m_effect_container;

        [SerializeField]
        private GameObject m_regular_icon_frame;

        [SerializeField]
        private GameObject m_icon_shifter;

        [SerializeField]
        private Text m_total_power_text;

        /// <summary>
        /// ICON_WIDTH plus ICON_SPACE is the pitch of one slot (157 + 11 = 168 with the defaults);
        /// both can be overridden in the inspector.
        /// </summary>
        [SerializeField]
        private int ICON_WIDTH = 157;

        [SerializeField]
        private int ICON_SPACE = 11;

        public GameObject RegularIconContainer
        {
            get { return m_regular_icon_container; }
        }

        public GameObject EffectContainer
        {
            get { return m_effect_container; }
        }

        public GameObject RegularIconFrame
        {
            get { return m_regular_icon_frame; }
        }

        public GameObject IconShifter
        {
            get { return m_icon_shifter; }
        }

        public Text TotalPowerText
        {
            get { return m_total_power_text; }
        }

        public void Awake()
        {

        }

        public void UpdateTeam(int f_len, int c_len, int r_len)
        {
            // Each bar is found at index (int)kind in m_position_bar, so the array order must
            // follow the Kind values. Example: lengths 2, 3, 0 put front at slot 0 with length 2,
            // center at slot 2 with length 3, and hide rear.
            setBarState(Kind.Front, 0, f_len);
            setBarState(Kind.Center, f_len, c_len);
            setBarState(Kind.Rear, f_len + c_len, r_len);
        }

        private void setBarActive(Kind kind, bool is_active = true)
        {
            m_position_bar[(int)kind].SetActive(is_active);
        }

        private void setBarPosition(Kind kind, int pos = 0)
        {
            RectTransform bar_rect = m_position_bar[(int)kind].GetComponent<RectTransform>();
            Vector3 tmp_pos = bar_rect.localPosition;
            // The bar moves toward negative x by whole slots: pos 2 gives -2 * 168 = -336 with the
            // default sizes.
            tmp_pos.x = -1 * pos * (ICON_WIDTH + ICON_SPACE);
            bar_rect.localPosition = tmp_pos;
        }

        private void setBarLength(Kind kind, int len = 1)
        {
            Vector2 bar_size = m_position_bar[(int)kind].GetComponent<RectTransform>().sizeDelta;
            // The width covers len icons and len-1 gaps: for len 3 it is 157 + 2 * 168 = 493.
            bar_size.x = ICON_WIDTH + ((len - 1) * (ICON_WIDTH + ICON_SPACE));
            m_position_bar[(int)kind].GetComponent<RectTransform>().sizeDelta = bar_size;
        }

        private void setBarState(Kind kind, int pos, int len)
        {
            // Zero-length groups return before position and length are touched, so setBarLength
            // only receives len of 1 or more from here.
            if (len == 0)
            {
                setBarActive(kind, false);
                return;
            }

            setBarActive(kind);
            setBarPosition(kind, pos);
            setBarLength(kind, len);

        }


    }

}
