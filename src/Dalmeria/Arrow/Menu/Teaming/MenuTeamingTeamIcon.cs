/*
 * Marks the current team button with m_set and all others with m_reset. Awake labels each team
 * text with a localized round string for its 1-based number and highlights team 0, which matches
 * NowTeamIndex's default of 0. The NowTeamIndex setter only stores the index, while OnIcon stores
 * it and repaints the sprites.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Teaming
{
    public class MenuTeamingTeamIcon : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] m_team_buttons;

        [SerializeField]
        private GameObject [] m_team_texts;

        [SerializeField]
        private Sprite m_set;

        [SerializeField]
        private Sprite m_reset;

        private int m_now_team_index;
        public int NowTeamIndex
        {
            get { return m_now_team_index; }
            set { m_now_team_index = value; }
        }

        public void Awake()
        {
            init();
            setup();
            m_team_buttons[0].GetComponent<Image>().sprite = m_set;
        }

        public void OnIcon(int team_index=0)
        {
            m_now_team_index = team_index;
            init();
            // team_index must lie within m_team_buttons or this throws after the other sprites
            // have already been reset.
            m_team_buttons[team_index].GetComponent<Image>().sprite = m_set;
        }

        private void init()
        {
            for(int i = 0; i < m_team_buttons.Length; i++)
            {
                m_team_buttons[i].GetComponent<Image>().sprite = m_reset;
            }
        }

        private void setup()
        {
            for (int i = 0; i < m_team_texts.Length; i++)
            {
                // i + 1 is passed so the labels are numbered from 1.
                m_team_texts[i].GetComponent<Text>().text = LocalizeTable.GetText("DIG_DIFENCE_BATTLE_ROUND_NUMBER",(i+1));
            }
        }
    }
}
