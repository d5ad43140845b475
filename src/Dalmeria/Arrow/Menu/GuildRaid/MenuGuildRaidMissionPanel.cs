/*
 * Creates and fills one quest-board panel for the guild raid menu. Instantiate loads the
 * QuestBoardItem prefab from Resources, runs Initialize (which only calls UpdateView) and then
 * parents the copy under the given transform. UpdateView can be called again later with new opened
 * and chaser flags to switch between the closed and open look.
 */
using UnityEngine;
using UnityEngine.UI;

using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.GuildRaid
{
    public class MenuGuildRaidMissionPanel : MonoBehaviour
    {
        [SerializeField]
        Text m_base_prize_text = null;
        [SerializeField]
        Text m_base_prize_num = null;
        [SerializeField]
        GameObject m_prize_image_base = null;
        [SerializeField]
        Text m_mission_info_text = null;
        [SerializeField]
        Text m_add_prize_text = null;
        [SerializeField]
        Text m_add_prize_num = null;
        [SerializeField]
        GameObject m_prize_image_add = null;
        [SerializeField]
        Text m_raid_open_text = null;
        [SerializeField]
        Image m_quest_image_color = null;   // 開放前ならグレーカラーに、敵が出たらクエストマーク
        [SerializeField]
        GameObject m_strile_mark_obj = null; // 敵が出た時表示

        public static MenuGuildRaidMissionPanel Instantiate(Transform parent, bool opened, bool chaser)
        {
            string prefabPath = "Menu/GuildRaid/Prefabs/QuestBoardItem";
            // Resources.Load returns an Object; the as cast gives null if the loaded asset is not
            // a GameObject.
            GameObject prefabGo = Object.Instantiate(Resources.Load(prefabPath)) as GameObject;
            MenuGuildRaidMissionPanel instance = prefabGo.GetComponent<MenuGuildRaidMissionPanel>();
            // The view is filled before the panel is parented; SetParent with false keeps the
            // prefab's local layout under the new parent.
            instance.Initialize(opened, chaser);
            instance.GetComponent<RectTransform>().SetParent(parent, false);
            return instance;
        }

        public void UpdateView(bool opened, bool chaser)
        {
            // Closed panels get a half-grey tint and open ones full white.
            if (opened == false)
            {
                // 開放前
                m_quest_image_color.color = new Color(0.5f, 0.5f, 0.5f);
            }
            else
            {
                // 開放後
                m_quest_image_color.color = new Color(1.0f, 1.0f, 1.0f);
            }
            // The open-condition text is shown only while closed, and the prize and mission fields
            // below only while open.
            m_raid_open_text.enabled = !opened;

            m_base_prize_text.enabled = opened;
            m_base_prize_num.enabled = opened;
            m_mission_info_text.enabled = opened;
            m_add_prize_text.enabled = opened;
            m_add_prize_num.enabled = opened;
            m_prize_image_base.SetActive(opened);
            m_prize_image_add.SetActive(opened);

            // The strike mark follows chaser alone, independent of opened.
            m_strile_mark_obj.SetActive(chaser);

            // 開放、リセット条件
            int num_open = 100;
            int num_reset = 200;
            // Both texts are filled on every call with fixed counts, whether or not they are
            // currently visible.
            m_raid_open_text.text = LocalizeTable.GetText("GUILD_RAID_BOARD_OPEN_EXP", num_open); 
            m_mission_info_text.text = LocalizeTable.GetText("GUILD_RAID_RESET_EXP", num_reset);
        }

        // インスタンス化したクラスに必要な引数を押し込む
        void Initialize(bool opened, bool chaser)
        {
            UpdateView(opened, chaser);
        }
    }
}
