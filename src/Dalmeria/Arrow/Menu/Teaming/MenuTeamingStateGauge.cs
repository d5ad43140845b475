/*
 * Shows HP and SP as percentages on two filled Images: the setters map 0–100 to a fillAmount of
 * 0–1, and the getters map fillAmount back to an int.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Dalmeria.Arrow.Menu.Teaming
{
    public class MenuTeamingStateGauge : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_hp_gauge;

        [SerializeField]
        private GameObject m_sp_gauge;

        public void Awake()
        {

        }

        public void SetHpRate(int rate = 100)
        {
            m_hp_gauge.GetComponent<Image>().fillAmount = (float)rate / (float)100;
        }

        public void SetSpRate(int rate = 100)
        {
            m_sp_gauge.GetComponent<Image>().fillAmount = (float)rate / (float)100;
        }

        public int GetHpRate()
        {
            // The cast truncates toward zero rather than rounding, and Image keeps fillAmount
            // within 0–1, so a rate above 100 reads back as 100.
            return (int)(m_hp_gauge.GetComponent<Image>().fillAmount*100);
        }

        public int GetSpRate()
        {
            return (int)(m_sp_gauge.GetComponent<Image>().fillAmount*100);
        }
    }
}
