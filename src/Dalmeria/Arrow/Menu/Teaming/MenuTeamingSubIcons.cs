/*
 * Manages the scrolling list of sub icons. own and sup are the two content containers, one per
 * tab. front, center and rear are scroll rows, and ArrangeIcon parents icons into them by order 1
 * to 3. ChangeSubIcons points this object's ScrollRect at the container for the current tab and
 * activates it, so NowTab must be set first. CheckSelectedSubIcons marks a sub icon as selected
 * when any regular icon maps to the same unit index.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Teaming
{
    public class MenuTeamingSubIcons : MonoBehaviour
    {
        public GameObject own;
        public GameObject sup;
        public GameObject front;
        public GameObject center;
        public GameObject rear;

        private Tabs m_now_tab;

        private GameObject m_now_sub_icons;

        public Tabs NowTab
        {
            set { m_now_tab = value; }
        }

        public GameObject NowSubIcons
        {
            // Returns own for the own tab, otherwise sup.
            get
            {
                // The getter also caches its choice in m_now_sub_icons, and any tab other than
                // Tabs.Own selects sup.
                m_now_sub_icons = m_now_tab == Tabs.Own ? own : sup;
                return m_now_sub_icons;
            }
        }

        public void Awake()
        {
            initSubIconsActive();
            m_now_tab = Tabs.Own;
            ChangeSubIcons();
            // A horizontalNormalizedPosition of 0 scrolls each row to its left end.
            front.GetComponent<ScrollRect>().horizontalNormalizedPosition = 0;
            center.GetComponent<ScrollRect>().horizontalNormalizedPosition = 0;
            rear.GetComponent<ScrollRect>().horizontalNormalizedPosition = 0;

        }

        public void ArrangeIcon(GameObject icon, int order)
        {
            // Any order other than 1, 2 or 3 leaves the default, so the icon goes into front.
            GameObject sub_container_prefab = front;
            
            switch (order)
            {
                case 1:
                    sub_container_prefab = front;
                    break;
                case 2:
                    sub_container_prefab = center;
                    break;
                case 3:
                    sub_container_prefab = rear;
                    break;
            }
            // With worldPositionStays false, the icon keeps its local layout values instead of
            // keeping its world position.
            icon.GetComponent<RectTransform>().SetParent(sub_container_prefab.transform, false);
        }

        public void ChangeSubIcons()
        {
            ScrollRect scroll_rect = gameObject.GetComponent<ScrollRect>();
            scroll_rect.content = NowSubIcons.GetComponent<RectTransform>();
            // A verticalNormalizedPosition of 0 is the bottom of the scroll range.
            scroll_rect.verticalNormalizedPosition = 0;
            initSubIconsActive();
            NowSubIcons.transform.gameObject.SetActive(true);
        }

        /// <summary>
        /// Walks two levels, rows then their icons. Each grandchild needs both MenuTeamingSubIcon
        /// and CharIcon, and each direct child of regular_icons needs CharIcon. The cost is rows ×
        /// icons × regular icons.
        /// </summary>
        public void CheckSelectedSubIcons(GameObject regular_icons)
        {
            foreach (Transform child in NowSubIcons.transform)
            {
                foreach (Transform grand_child in child.transform)
                {
                    // Each icon is reset before matching, so it ends selected only if some regular
                    // icon matches in this pass; several matches just select it again.
                    grand_child.GetComponent<MenuTeamingSubIcon>().InitIconSelectedState();
                    foreach (Transform regular_icon in regular_icons.transform)
                    {
                        int regular_icon_unit_idnex = getUnitIndex(regular_icon.GetComponent<CharIcon>().IconId);
                        int sub_icon_unit_index = getUnitIndex(grand_child.GetComponent<CharIcon>().IconId);
                        if (regular_icon_unit_idnex == sub_icon_unit_index)
                        {
                            grand_child.GetComponent<MenuTeamingSubIcon>().SetIconSelectedState();
                        }
                    }
                }
            }
        }

        private int getUnitIndex(int icon_id)
        {
            // Keeps the hundreds to hundred-thousands digits: 1234567 / 100 = 12345, and 12345 %
            // 1000 = 345, so ids differing only outside those digits match; a negative id gives a
            // negative result.
            return (icon_id / 100) % 1000;
        }

        private void initSubIconsActive()
        {
        }
    }
}
