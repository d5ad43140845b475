/*
 * Makes one enemy or character icon that opens a details window when tapped. SetParameter builds
 * the CharIcon id from a unit record and keeps the record. OnIcon then creates the window from a
 * prefab, places it under the resident UI's Middle object, offsets it from this icon's local
 * position and fills it through MenuQuestInfoEnemyInfo. OffIcon and CloseInfoWindow destroy the
 * window, the latter only when one is open.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.Menu.QuestInfo
{
    public class MenuQuestInfoEnemyIcon : MonoBehaviour
    {
        #region InspectorParameters
        //この数値にウィンドウを移動
        [SerializeField]
        Vector2 m_window_pos;
        //ウィンドウプレファブの指定
        [SerializeField]
        GameObject m_info_window_prefab = null;
        #endregion

        #region Classes

        #endregion

        #region Instances

        #endregion

        #region NormalFields
        //インフォウインドウインスタンス保持用
        GameObject m_info_window = null;
        //boss判定
        bool m_is_boss;
        /// <summary>
        /// The record shown by the info window; either SetParameter overload sets it.
        /// </summary>
        GameConstParameter.EnemyDataType m_unit_type;
        #endregion

        #region SharedFields

        #endregion

        #region PrivateFields

        #endregion
        //////////////////////////////////////////////////
        #region PublicProperty
        //is_boss は Boss である
        public bool IsBoss { set { m_is_boss = value; } }

        #endregion
        //////////////////////////////////////////////////
        #region PrivateProperty

        #endregion
        //////////////////////////////////////////////////
        #region UNITYMessages
        // Use this for initialization
        public void Awake()
        {
            // Awake runs during Instantiate, so an IsBoss value assigned by the creator afterwards
            // is kept.
            m_is_boss = false;
        }
        #endregion
		//////////////////////////////////////////////////
		#region PublicMethods
        public void OnIcon()
        {
            // Each icon has at most one window: an open one is destroyed before the new one is
            // made.
            if (m_info_window != null)
            {
                OffIcon();
            }

            //プレハブからインスタンス化
            m_info_window = Instantiate(m_info_window_prefab) as GameObject;

            //親子付け
            var residence_root = ResidentUI2D.GetMainGameObject();
            // Without a resident root the window stays at the scene root but is still positioned
            // and filled.
            if (residence_root)
            {
                var stageCard = residence_root.GetComponent<RectTransform>();
                var middle = stageCard.FindChild("Middle").GetComponent<RectTransform>();
                m_info_window.GetComponent<RectTransform>().SetParent(middle, false);
            }

            //相対位置指定
            var para = base.gameObject.transform.localPosition;
            // The window goes to the icon's local position plus the offset, applied in the
            // window's parent space. Example: an icon at (120, -40) with offset (0, 200) puts the
            // window at (120, 160).
            var vec = new Vector2(para.x + m_window_pos.x, para.y + m_window_pos.y);
            m_info_window.transform.localPosition = vec;

            //ウィンドウに情報を受け渡し
            m_info_window.GetComponent<MenuQuestInfoEnemyInfo>().SetEnemyInfo(m_unit_type, m_is_boss);
        }
        //アイコン消失
        public void OffIcon()
        {
            Destroy(m_info_window);
            m_info_window = null;
        }
        //ID 各種 を与え、情報作成
        public void SetParameter(GameConstParameter.EnemyDataType unit)
        {
            // Packs kind, promote level, unit id and evolve level into one number. Example: kind
            // 2, promote 1, unit 35 and evolve 3 give 20000000 + 100000 + 3500 + 3 = 20103503.
            int id = (unit.UnitKind * 10000000) + unit.PromoteLv * 100000 + (unit.UnitId * 100) + unit.EvolveLv;
            gameObject.GetComponent<CharIcon>().IconId = id;
            gameObject.GetComponent<CharIcon>().Lv = unit.Level;
            m_unit_type = unit;
        }

        public void SetParameter(int unit_id, int evolve_lv, int promote_lv, int level)
        {
            // Keeps the last three digits of the unit id (1035 becomes 35) and always uses the
            // character kind.
            int id_only = unit_id % 1000;
            int id = ((int)GameConstParameter.UnitKindCode.CHARACTER * 10000000) + promote_lv * 100000 + (id_only * 100) + evolve_lv;
            gameObject.GetComponent<CharIcon>().IconId = id;
            gameObject.GetComponent<CharIcon>().Lv = level;

            // Builds a matching character record so the info window can also be opened for this
            // icon.
            GameConstParameter.EnemyDataType unit = new GameConstParameter.EnemyDataType();
            unit.UnitKind = (int)GameConstParameter.UnitKindCode.CHARACTER;
            unit.PromoteLv = promote_lv;
            unit.EvolveLv = evolve_lv;
            unit.Level = level;
            unit.UnitId = unit_id % 1000;
            m_unit_type = unit;
        }

        //ウィンドウ消去関数
        public void CloseInfoWindow()
        {
            if (m_info_window == null)
            {
                return;
            }

            Destroy(m_info_window);
            m_info_window = null;
        }
		#endregion
		//////////////////////////////////////////////////
		#region PrivateMethods

        #endregion
    }
}
