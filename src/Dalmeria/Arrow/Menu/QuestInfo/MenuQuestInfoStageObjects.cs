/*
 * Shows the stage pips of the current group: element 0 of m_stage_list is the group's final icon,
 * and the rest are small pips. SetStageObject lights pips up to the cleared count and hides pips
 * beyond the group size. It picks the final icon's sprite from whether the whole group is cleared
 * and whether the group ends in a boss.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Menu.QuestInfo
{
    /// <summary>
    /// クエストステージ数表示オブジェクト
    /// </summary>
    public class MenuQuestInfoStageObjects : MonoBehaviour
    {
        [SerializeField] private GameObject[] m_stage_list;
        [SerializeField] private Sprite m_active_small_stage_img;
        [SerializeField] private Sprite m_inactive_small_stage_img;
        [SerializeField] private Sprite m_active_boss_stage_img;
        [SerializeField] private Sprite m_active_notboss_stage_img;
        [SerializeField] private Sprite m_inactive_boss_stage_img;

        public void Awake()
        {
        }

        /// <summary>
        /// Pip i, for i of 1 or more, is shown when i is below total_stage_num and uses the active
        /// sprite when i is at most active_stage_num. Example: total 3 and active 2 show pips 1 and
        /// 2 as active, hide the rest, and give element 0 the inactive boss sprite. With active 3,
        /// element 0 gets the active boss or non-boss sprite instead. Element 0 is always shown, so
        /// the list must not be empty.
        /// </summary>
        public void SetStageObject(int active_stage_num ,int total_stage_num , bool is_boss )
        {
            for (int i = 1; i < this.m_stage_list.Length; i++)
            {
                if (i < total_stage_num)
                {
                    this.m_stage_list[i].SetActive(true);

                    if (i <= active_stage_num )
                    {
                        this.m_stage_list[i].GetComponent<UnityEngine.UI.Image>().sprite = this.m_active_small_stage_img;
                    }
                    else
                    {
                        this.m_stage_list[i].GetComponent<UnityEngine.UI.Image>().sprite = this.m_inactive_small_stage_img;
                    }
                }
                else
                {
                    this.m_stage_list[i].SetActive(false);
                }

            }

            this.m_stage_list[0].SetActive(true);
            if (active_stage_num == total_stage_num)
            {
                if (is_boss)
                {
                    this.m_stage_list[0].GetComponent<UnityEngine.UI.Image>().sprite = this.m_active_boss_stage_img;
                }
                else
                {
                    this.m_stage_list[0].GetComponent<UnityEngine.UI.Image>().sprite = this.m_active_notboss_stage_img;
                }
            }
            else
            {
                this.m_stage_list[0].GetComponent<UnityEngine.UI.Image>().sprite = this.m_inactive_boss_stage_img;
            }
        }
    }
}
