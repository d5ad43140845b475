using UnityEngine;
using System.Collections;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Menu.Dig;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Debug;
using Debug = UnityEngine.Debug;
using Dalmeria.Arrow.Utility.Miscellaneous;
using UnityEngine.UI;
#if (UNITY_EDITOR)
using Dalmeria.Arrow.Menu.Explorer;
#endif

namespace Dalmeria.Arrow.Menu.Dig {

    public class MenuDigLogInformation : MonoBehaviour {

        [SerializeField]
        GameObject m_reward_button;
        [SerializeField]
        GameObject[] m_result_image;
        [SerializeField]
        UnityEngine.UI.Text m_passed_timer;
        [SerializeField]
        UnityEngine.UI.Text m_striker_name;
        [SerializeField]
        AvatarIcon m_striker_avatar;
        [SerializeField]
        GameObject m_result_win_obj;
        [SerializeField]
        GameObject m_result_lose_obj;
        [SerializeField]
        GameObject[] m_reward_obj;
        [SerializeField]
        Text m_reward_value_text;

        long m_log_id;
        private bool m_reward_get = false;


        public static MenuDigLogInformation Instantiate(Transform parent)
        {
            string key = "Menu/Dig/Prefabs/" + "LogContainer";
            GameObject obj = Instantiate(Resources.Load(key)) as GameObject;
            MenuDigLogInformation script = obj.GetComponent<MenuDigLogInformation>();
            script.GetComponent<RectTransform>().SetParent(parent, false);
            return script;
        }

        private MenuDigBaseManger m_base_manager;
        public void SetLogStatus(ApiArrowCaveLogReceive.JSONDataLogs items, MenuDigBaseManger bmnager)
        {
            m_base_manager = bmnager;

            m_log_id = items.id;

            m_reward_get = false;
            m_reward_button.SetActive(items.reward == 1);

            m_result_image[items.result].SetActive(true);

            m_passed_timer.text = GetAsaltTimerString( items.endTime );
            m_striker_name.text = items.name;
            m_striker_avatar.IconId = items.avatar;
            m_striker_avatar.Level = items.level;

            if (items.result == 0)      // WIN
            {
                m_result_win_obj.SetActive(true);
                m_result_lose_obj.SetActive(false);
            }
            else
            {
                m_result_win_obj.SetActive(false);
                m_result_lose_obj.SetActive(true);
                m_reward_obj[items.kind].SetActive(true);
                int reward_value = items.kind == 0 ? items.moneyNum : items.expItemNum;
                m_reward_value_text.text = "× " + reward_value.ToString();
            }
        }

        public void OnGetReward()
        {
            if (!m_reward_get)
            {
                m_reward_get = true;
                CommonSE.PlayOK();
                StartCoroutine( SendStaminaGetData() );
            }
        }

        public void onDetail()
        {
            CommonSE.PlayOK();

            int attack = 1;
            if (m_result_win_obj.activeSelf)
            {
                attack = 0;
            }
            MenuDigLogDetail.Instansiate(m_base_manager,
                                         m_log_id,
                                         m_striker_avatar.IconId,
                                         m_striker_name.text,
                                         m_striker_avatar.Level,
                                         attack);
        }
        

        private string GetAsaltTimerString(int asalt_time)
        {
            string time = "";
            int num = 0;
            if (asalt_time < (60 * 60))
            {
                time = LocalizeTable.GetText("ARENA_HISTORY_BOARD_TIME_M");
                num = asalt_time / 60;
            }
            else if (asalt_time < (60 * 60 * 24))
            {
                time = LocalizeTable.GetText("ARENA_HISTORY_BOARD_TIME_H");
                num = asalt_time / (60 * 60);
            }
            else
            {
                time = LocalizeTable.GetText("ARENA_HISTORY_BOARD_TIME_D");
                num = asalt_time / (60 * 60 * 24);
            }
            return string.Format(time, num.ToString());
        }

        private IEnumerator SendStaminaGetData()
        {
            yield return m_base_manager.RequestCaveGetStamina(m_log_id,
                                                              (bool success, ApiArrowCaveGetStaminaReceive.JSONData received) =>
            {
                if ( success ){
                    m_reward_button.SetActive( false );
                    m_reward_get = false;
                }else {
                    DebugLog.Use9528("NetWorkError", DebugLog.Level.INFO);
                }
            });
        }
    }
}
