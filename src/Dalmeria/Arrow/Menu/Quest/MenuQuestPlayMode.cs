/*
 * Shows two play-mode plates, normal and elite, and marks the selected one by swapping each
 * plate's sprite between a default and a selected image and by toggling an optional frame object
 * for each plate. Awake starts with the normal plate selected, and SetActiveMode later switches
 * between the story and extra modes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Quest
{
    public class MenuQuestPlayMode : MonoBehaviour
    {
        #region InspectorParameters
        [SerializeField]
        GameObject m_normal = null;
        [SerializeField]
        GameObject m_elite = null;
        #endregion

        //ST用とEX用のプレートフレーム
        [SerializeField]
        GameObject m_normal_frame = null;
        [SerializeField]
        GameObject m_elite_frame = null;
        //ST用待機中プレートイメージ
        [SerializeField]
        Sprite m_default_sprite = null;
        //ST用選択中プレートイメージ
        [SerializeField]
        Sprite m_select_sprite = null;

        // Use this for initialization
        public void Awake()
        {
            // Both plates stay visible in every state; only their sprites and frames show the
            // selection.
            m_normal.transform.gameObject.SetActive(true);
            m_elite.transform.gameObject.SetActive(true);
            m_normal.GetComponent<Image>().sprite = m_select_sprite;
            m_elite.GetComponent<Image>().sprite = m_default_sprite;
            //初期フレーム画像用
            if (m_normal_frame != null)
            {
                m_normal_frame.SetActive(true);
            }
            if (m_elite_frame != null)
            {
                m_elite_frame.SetActive(false);
            }
        }
        public void SetActiveMode(int now_mode = 0)
        {
            // Both plates are reset to the default sprite first, so only the case below leaves one
            // of them selected.
            m_normal.GetComponent<Image>().sprite = m_default_sprite;
            m_elite.GetComponent<Image>().sprite = m_default_sprite;

            switch (now_mode)
            {
                case (int)GameParameter.QuestInfoType.PlayModeType.ST_NORMAL:
                    m_normal.GetComponent<Image>().sprite = m_select_sprite;
                    // Frames may be left unassigned in the Inspector and are skipped when null.
                    if (m_normal_frame != null)
                    {
                        m_normal_frame.SetActive(true);
                    }
                    if (m_elite_frame != null)
                    {
                        m_elite_frame.SetActive(false);
                    }
                    break;
                case (int)GameParameter.QuestInfoType.PlayModeType.EX_NORMAL:
                    m_elite.GetComponent<Image>().sprite = m_select_sprite;
                    if (m_normal_frame != null)
                    {
                        m_normal_frame.SetActive(false);
                    }
                    if (m_elite_frame != null)
                    {
                        m_elite_frame.SetActive(true);
                    }
                    break;
                // For any other mode both plates keep the default sprite and the frames stay as
                // they were.
                default:
                    Debug.LogError("Error Play Mode");
                    break;
            }
        }
    }
}
