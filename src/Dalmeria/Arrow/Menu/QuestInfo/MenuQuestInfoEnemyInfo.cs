/*
 * Fills the enemy details window opened from MenuQuestInfoEnemyIcon with a name, a level, an
 * optional BOSS label, a flavor text chosen by unit kind, and a CharIcon with the level overlay
 * turned off.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Menu.Common;

namespace Dalmeria.Arrow.Menu.QuestInfo
{
    public class MenuQuestInfoEnemyInfo : MonoBehaviour
    {
        #region InspectorParameters
        [SerializeField]
        GameObject m_icon;
        [SerializeField]
        GameObject m_name;
        [SerializeField]
        GameObject m_Lv;
        [SerializeField]
        GameObject m_boss;
        [SerializeField]
        GameObject m_abstract;
        #endregion

        #region Classes

        #endregion

        #region Instances

        #endregion

        #region NormalFields

        #endregion

        #region SharedFields

        #endregion

        #region PrivateFields

        #endregion
        //////////////////////////////////////////////////
        #region PublicProperty

        #endregion
        //////////////////////////////////////////////////
        #region PrivateProperty

        #endregion
        //////////////////////////////////////////////////
        #region UNITYMessages
        // Use this for initialization
        public void Awake()
        {
        }
		#endregion
		//////////////////////////////////////////////////
		#region PublicMethods
        public void SetEnemyInfo(GameConstParameter.EnemyDataType unit, bool is_boss = false)
        {

            // Base id with promote level 0 and evolve level 1, used for the name key and the unit
            // data lookup; the full id on the next line goes to the icon. Example: kind 2, unit
            // 35, promote 1 and evolve 3 give 20003501 and 20103503.
            int unit_id_only = 10000000 * unit.UnitKind + unit.UnitId * 100 + 1;
            int unit_id = 10000000 * unit.UnitKind + unit.PromoteLv * 100000 + unit.UnitId * 100 + unit.EvolveLv;
            var constdata = GameConstParameter.GetInstance().UnitData[unit_id_only];
            //名前作成
            GameParameter.UserInfoType userinfo = GameParameter.GetInstance().UserInfo;
            // With the example above the key is MASTER_UNIT_DATA_NAME_20003501.
            m_name.GetComponent<Text>().text = LocalizeTable.GetText("MASTER_UNIT_DATA_NAME_" + unit_id_only);

            //Lv
            m_Lv.GetComponent<Text>().text = "Lv : " + unit.Level;

            if (is_boss)
            {
                m_boss.GetComponent<Text>().text = "BOSS";
            }
            else
            {
                // A unit that is not a boss gets an empty label.
                m_boss.GetComponent<Text>().text = string.Empty;
            }

            // The flavor key uses the three-digit unit id, e.g. 35 gives CHARA_FLAVOR_035. Kinds
            // other than character and enemy leave the text as the prefab had it.
            if (unit.UnitKind == (int)GameConstParameter.UnitKindCode.CHARACTER)
            {
                m_abstract.GetComponent<Text>().text = LocalizeTable.GetText("CHARA_FLAVOR_" + unit.UnitId.ToString("D3"));
            }
            else if (unit.UnitKind == (int)GameConstParameter.UnitKindCode.ENEMY)
            {
                m_abstract.GetComponent<Text>().text = LocalizeTable.GetText("ENEMY_FLAVOR_" + unit.UnitId.ToString("D3"));
            }
            m_icon.GetComponent<CharIcon>().IconId = unit_id;
            m_icon.GetComponent<CharIcon>().IsDisplayLv = false;
        }
        #endregion
		//////////////////////////////////////////////////
		#region PrivateMethods

        #endregion
    }
}
