/*
 * Cup panel for battle results, built from a prefab in Resources. Instantiate sets the starting
 * state from the cup type: WIN shows the win panel in its waiting animation, LOSE shows the lose
 * panel with its icon animation, and GET_WIN hides both panels until Play reveals the win panel
 * with the win animation. Play does nothing for WIN and LOSE.
 */
using Dalmeria.Arrow.Utility.Audio;
using UnityEngine;

namespace Dalmeria.Arrow.Menu.Result
{
    public class MenuResultArenaCup : MonoBehaviour
    {
        private const string PATH = "Menu/Result/MenuResultArenaCup";

        public enum CupType
        {
            GET_WIN,
            WIN,
            LOSE,
        }

        [SerializeField] private Animator m_animator = null;
        [SerializeField] private GameObject m_panel_win = null;
        [SerializeField] private GameObject m_panel_lose = null;

        /// <summary>
        /// Set once in init and read by Play.
        /// </summary>
        private CupType m_cup_type;

        public static MenuResultArenaCup Instantiate( CupType cup_type )
        {
            MenuResultArenaCup a = ( ( GameObject ) GameObject.Instantiate( Resources.Load( PATH ) ) ).GetComponent<MenuResultArenaCup>();
            a.init( cup_type );
            return a;
        }

        public void Play()
        {

            if ( m_cup_type == CupType.GET_WIN ) 
            {
                m_panel_win.SetActive( true );
                m_animator.Play( "ResultBattle_Cup_win");
            }
        }

        /// <summary>
        /// Plays the trophy sound from the CMN_SE bank, passing 0 as the last argument.
        /// </summary>
        public void OnSeCallCupWin()
        {
            AudioManager.PlayBank( "CMN_SE", "BATTLE_RESULT_TROPHY", 0f );
        }

        private void Start()
        {
        }

        private void Update()
        {

        }


        private void init( CupType cup_type ) 
        {
            m_cup_type = cup_type;
            // Every case sets both panels, so neither keeps the state saved in the prefab.
            switch ( cup_type )
            {
                case CupType.GET_WIN:
                    m_panel_win.SetActive( false );
                    m_panel_lose.SetActive( false );
                    break;
                case CupType.WIN:
                    m_panel_win.SetActive( true );
                    m_panel_lose.SetActive( false );
                    m_animator.Play( "ResultBattle_Cup_win_wait");
                    break;
                case CupType.LOSE:
                    m_panel_lose.SetActive( true );
                    m_panel_win.SetActive( false );
                    m_animator.Play( "ResultLose_Icon" );
                    break;
            }
        }
    }
}
