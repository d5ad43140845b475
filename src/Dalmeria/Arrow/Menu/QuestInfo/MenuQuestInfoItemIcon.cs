/*
 * Makes an item icon that opens a details window when tapped, in the same way as the enemy icon.
 * OnIcon replaces any open window, parents the new one under the resident UI's Middle object,
 * offsets it from this icon and passes the item id to MenuQuestInfoItemInfo. SetParameter only
 * sets the displayed CharIcon, so ItemId has to be set separately for the window to show the right
 * item.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Menu.QuestInfo;
using Dalmeria.Arrow.Menu.Common;

namespace Dalmeria.Arrow.Menu.QuestInfo
{
    public class MenuQuestInfoItemIcon : MonoBehaviour
    {
        #region InspectorParameters
        //この数値にウィンドウを移動
        [SerializeField]
        Vector2 m_window_pos;
        //ウィンドウプレファブの指定
        [SerializeField]
        GameObject m_info_window_prefab;
        #endregion

        #region Classes

        #endregion

        #region Instances

        #endregion

        #region NormalFields
        //インフォウインドウインスタンス保持用
        GameObject m_info_window;
        //ID のみ
        int m_item_id;
        #endregion

        #region SharedFields

        #endregion

        #region PrivateFields

        #endregion
        //////////////////////////////////////////////////
        #region PublicProperty
        public int ItemId { set { m_item_id = value; } }
        #endregion
        //////////////////////////////////////////////////
        #region PrivateProperty

        #endregion
        //////////////////////////////////////////////////
        #region UNITYMessages

        #endregion
        //////////////////////////////////////////////////
        #region PublicMethods
        public void OnIcon()
        {
            // An open window is destroyed first, so each icon keeps at most one.
            if (m_info_window != null)
            {
                OffIcon();
            }
            //プレハブからインスタンス化
            m_info_window = Instantiate(m_info_window_prefab) as GameObject;

            //親子付け
            var residence_root = ResidentUI2D.GetMainGameObject();
            if (residence_root)
            {
                var stageCard = residence_root.GetComponent<RectTransform>();
                var middle = stageCard.FindChild("Middle").GetComponent<RectTransform>();
                m_info_window.GetComponent<RectTransform>().SetParent(middle, false);
            }

            //相対位置指定
            var para = base.gameObject.transform.localPosition;
            // The window sits at this icon's local position plus m_window_pos: for example, (50,
            // 0) with an offset of (0, 150) gives (50, 150).
            var vec = new Vector2(para.x + m_window_pos.x, para.y + m_window_pos.y);
            m_info_window.transform.localPosition = vec;

            //ウィンドウに情報を受け渡し
            m_info_window.GetComponent<MenuQuestInfoItemInfo>().SetItemInfo(m_item_id);
        }
        //アイコン消失
        public void OffIcon()
        {
            Destroy(m_info_window);
            m_info_window = null;
        }

        public void SetParameter(int id)
        {
            var icon = gameObject.GetComponent<CharIcon>();
            icon.IconId = id;
            // The owned-count overlay is hidden, and the id given here is not stored in m_item_id.
            icon.IsDisplayOwnedCount = false;
        }

        //ウィンドウ消去関数
        public void CloseInfoWindow()
        {
            // Returns at once when no window is open, unlike OffIcon.
            if (m_info_window == null)
            {
                return;
            }

            Destroy(m_info_window);
            m_info_window = null;
        }
        #endregion
    }
}
