/*
 * Builds one row of the dig battle log, showing a single battle between an attacker and a
 * defender. Instantiate loads the row prefab under a parent, and the caller then fills each side
 * with SetChallengerData and SetDeffenceData. Each side shows one of its win or lose markers, its
 * avatar, level and name, and a fixed set of unit slots. Slots beyond the side's unit count are
 * hidden, and filled slots get an icon, a level and HP and skill bars scaled along x.
 */
using UnityEngine;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Battle;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Menu.Dig
{
    public class MenuDigLogDetailItem : MonoBehaviour
    {
        [SerializeField]
        private Text m_battle_text;

        [SerializeField]
        private GameObject[] m_challenger_obj;
        [SerializeField]
        private GameObject[] m_deffence_obj;
        [SerializeField]
        private CharIcon[] m_attack_unit_icon;
        [SerializeField]
        private GameObject[] m_attack_unit_hp;
        [SerializeField]
        private GameObject[] m_attack_unit_skill;

        [SerializeField]
        private CharIcon[] m_deffence_unit_icon;
        [SerializeField]
        private GameObject[] m_deffence_unit_hp;
        [SerializeField]
        private GameObject[] m_deffence_unit_skill;

        [SerializeField]
        private GameObject m_deffence_win_obj;
        [SerializeField]
        private GameObject m_deffence_lose_obj;
        [SerializeField]
        private GameObject m_attack_win_obj;
        [SerializeField]
        private GameObject m_attack_lose_obj;

        [SerializeField]
        private AvatarIcon m_attack_avatour;
        [SerializeField]
        private Text m_attack_level;
        [SerializeField]
        private Text m_attack_name;

        [SerializeField]
        private AvatarIcon m_deffence_avatour;
        [SerializeField]
        private Text m_deffence_level;
        [SerializeField]
        private Text m_deffence_name;

        /// <summary>
        /// Uses worldPositionStays false, so the row takes its layout from the parent container.
        /// The row stays empty until the setters are called.
        /// </summary>
        public static MenuDigLogDetailItem Instantiate(Transform parent)
        {
            string path = "Menu/Dig/Prefabs/DigLogDetailInfo";
            GameObject obj = Instantiate(Resources.Load(path)) as GameObject;
            MenuDigLogDetailItem script = obj.GetComponent<MenuDigLogDetailItem>();
            script.GetComponent<RectTransform>().SetParent(parent, false);


            return script;
        }

        /// <summary>
        /// Exactly one of the win and lose objects ends up active. The avatar and level references
        /// are optional and skipped when unassigned, while the name text is always written.
        /// </summary>
        public void SetChallengerData(ApiArrowCaveLogDetailReceive.JSONDataLogDetailsAttack attack, bool win = false)
        {
            m_attack_win_obj.SetActive(win);
            m_attack_lose_obj.SetActive(!win);

            if (m_attack_avatour != null)
            {
                m_attack_avatour.IconId = attack.avatar;
            }

            if (m_attack_level != null)
            {
                m_attack_level.text = attack.level.ToString();
            }
            m_attack_name.text = attack.name;

            // Hides the slots from units.Count upward. For example, 2 units with 3 slots hides
            // only slot 2. Every unit array is indexed by unit position, so each one needs at
            // least units.Count entries.
            for (int i = attack.units.Count; i < m_challenger_obj.Length; i++)
            {
                m_challenger_obj[i].SetActive(false);
            }
            for (int i = 0; i < attack.units.Count; i++)
            {
                m_attack_unit_icon[i].SetIcon(attack.units[i].id);
                m_attack_unit_icon[i].Lv = attack.units[i].level;
                // Only the x scale changes. A hitPointRate of 75 gives a bar width of 0.75, and
                // the height and depth stay 1.
                m_attack_unit_hp[i].transform.localScale = new Vector3(attack.units[i].hitPointRate / 100f, 1.0f, 1.0f);
                // The x scale is skillPoint divided by SP_MAX and then by 100.
                m_attack_unit_skill[i].transform.localScale = new Vector3(attack.units[i].skillPoint / (float)BattleCharaParam.SP_MAX / 100.0f, 1.0f, 1.0f);
            }

        }

        /// <summary>
        /// battle_no is put into the localized round caption. Here win defaults to true, while the
        /// challenger default is false.
        /// </summary>
        public void SetDeffenceData(ApiArrowCaveLogDetailReceive.JSONDataLogDetailsDefense deffence, int battle_no,bool win = true)
        {
            m_battle_text.text = LocalizeTable.GetText("DIG_DIFENCE_BATTLE_ROUND_NUMBER", battle_no);
            m_deffence_win_obj.SetActive(win);
            m_deffence_lose_obj.SetActive(!win);
            if (m_deffence_avatour != null)
            {
                m_deffence_avatour.IconId = deffence.avatar;
            }

            if (m_deffence_level != null)
            {
                m_deffence_level.text = deffence.level.ToString();
            }
            m_deffence_name.text = deffence.name;
            // Defender slots past the unit count are hidden in the same way as the attacker's.
            for (int i = deffence.units.Count; i < m_challenger_obj.Length; i++)
            {
                m_deffence_obj[i].SetActive(false);
            }
            for (int i = 0; i < deffence.units.Count; i++)
            {
                m_deffence_unit_icon[i].SetIcon(deffence.units[i].id);
                m_deffence_unit_icon[i].Lv = deffence.units[i].level;
                m_deffence_unit_hp[i].transform.localScale = new Vector3(deffence.units[i].hitPointRate / 100f, 1.0f, 1.0f);
                m_deffence_unit_skill[i].transform.localScale = new Vector3(deffence.units[i].skillPoint / (float)BattleCharaParam.SP_MAX / 100.0f, 1.0f, 1.0f);
            }
        }
    }
}
