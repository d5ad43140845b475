/*
 * Highlights one of two tabs through the "Selected" bool on each tab's Animator. OnTab clears both
 * tabs first, so at most one is selected; Awake selects the all tab (index 0), and
 * SetActiveSupportTab shows or hides the support tab, hiding it by default.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Menu.Teaming
{
    public class MenuTeamingSelectedTab : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_all_tab;

        [SerializeField]
        private GameObject m_support_tab;

        public void Awake()
        {
            OnTab();
        }

        public void SetActiveSupportTab(bool is_active=false)
        {
            m_support_tab.SetActive(is_active);
        }

        public void OnTab(int tab_index = 0)
        {
            init();
            switch (tab_index)
            {
                case 0:
                    m_all_tab.GetComponent<Animator>().SetBool("Selected",true);
                    break;
                case 1:
                    m_support_tab.GetComponent<Animator>().SetBool("Selected", true);
                    break;
                default:
                    // Any index other than 0 or 1 only logs, which leaves both tabs deselected
                    // because init already cleared them.
                    Debug.Log("MenuTeaming Tabs Error");
                    break;
            }
        }

        private void init()
        {
            m_all_tab.GetComponent<Animator>().SetBool("Selected", false);
            m_support_tab.GetComponent<Animator>().SetBool("Selected", false);
        }  
        
    }
}
