/*
 * An enemy icon with optional HP and skill bars. SetParam sets the icon and level, then scales
 * each bar to its percentage or hides the bar.
 */
using UnityEngine;

using Dalmeria.Arrow.Menu.Common;

namespace Dalmeria.Arrow.Menu.Dig {
    public class MenuDigSingleEnemy : MonoBehaviour {

        [SerializeField]
        GameObject m_hp_gauge;
        [SerializeField]
        GameObject m_skill_gauage;
        [SerializeField]
        CharIcon m_icon_obj;



        /// <summary>
        /// The default of -1 hides a bar; hp 75 gives an x-scale of 0.75. Values are not clamped,
        /// so anything over 100 stretches the bar past full width.
        /// </summary>
        public void SetParam(int icon_id, int level, float hp = -1, float skill = -1) {
            m_icon_obj.SetIcon(icon_id);
            m_icon_obj.Lv = level;
            bool sethp = false;
            if ( hp >= 0f ) { 
                sethp = true;
                m_hp_gauge.transform.localScale = new Vector3(hp / 100f, 1, 1);  //マジックナンバー：残りバー数

            }
            // Runs on both paths, so a negative value also hides a bar left visible by an earlier
            // call.
            m_hp_gauge.SetActive( sethp );
            bool setskill = false;
            if (skill >= 0f)
            {
                setskill = true;
                m_skill_gauage.transform.localScale = new Vector3(skill / 100f, 1, 1);  //マジックナンバー：残りバー数
            }
            m_skill_gauage.SetActive(setskill);
        }

        public static MenuDigSingleEnemy Instantiate(Transform parent)
        {
            string key = "Menu/Dig/Prefabs/" + "CharIcon";
            MenuDigSingleEnemy sc = ((GameObject)Instantiate(Resources.Load(key))).GetComponent<MenuDigSingleEnemy>();
            // The icon keeps its local layout under the parent.
            sc.GetComponent<RectTransform>().SetParent(parent, false);

            return sc;
        }
    }
}
