/*
 * One selectable dig defense mission. Awake looks up the cave data entry whose Id matches
 * m_mission_order, shows its hours and keeps them for the notification. OnSelectMission compares
 * the number of running defenses with a limit that depends on VIP level. When the limit is not
 * reached it opens the teaming menu, and an OK result starts SetCaveDeffenceData. That coroutine
 * starts the defense, schedules a notification, refreshes the defense status and the cave status,
 * rebuilds the base manager's dig info list and asks the exp script to redraw.
 */
using Dalmeria.Arrow.Menu.Teaming;
using Dalmeria.Arrow.Sdk;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.Dig
{
    class MenuDigMissionPanel : MonoBehaviour
    {
        /// <summary>
        /// Sent as the mission id when the defense starts, and compared as text with CaveData Ids
        /// in Awake.
        /// </summary>
        public int m_mission_order = 0;
        [SerializeField]
        MenuDigExp m_exp_script;
        [SerializeField]
        Text m_mission_time;

        //ローカル
        double mission_hour;

        public void OnSelectMission()
        {
            int nLimit;

            // The value at index 6 of the unlock table is the VIP level compared below.
            int nVipLimit = GameConstParameter.GetInstance().VipUnlock.Unlocks[6];

            // At or above that level the larger DigDefenseMax applies; with a threshold of 3, VIP
            // 3 uses Max and VIP 2 uses Min.
            if(nVipLimit <= GameParameter.GetInstance().UserInfo.VipLevel ) {
                nLimit = GameConstParameter.GetInstance().GameInfo.DigDefenseMax;
            } else {
                nLimit = GameConstParameter.GetInstance().GameInfo.DigDefenseMin;
            }

            // At the limit, a user already at the VIP threshold gets no sound and no message.
            if (GameParameter.GetInstance().QuestInfo.CaveStatus.defenseState.Count >= nLimit )
            {
                if (nVipLimit > GameParameter.GetInstance().UserInfo.VipLevel)
                {
                    // The message is filled with the VIP threshold and the maximum defense count.
                    string msg = LocalizeTable.GetText("DIG_LIMIT_NUMBER_EXTENSION", nVipLimit, GameConstParameter.GetInstance().GameInfo.DigDefenseMax.ToString());
                    var arg = new MessageBox.Arg(msg)
                        .SetCancelable(false)
                        .SetFrameType("BasicOk");
                    MessageBox.Instantiate(arg);
                }
            }
            else
            {
                CommonSE.PlayOK();
                MenuTeamingManager sc = MenuTeamingManager.InstantiateDig(false, 0);
                sc.OnFinished.AddListener
                (
                    (MenuTeamingManager.ResultType result) =>
                    {
                        if (result == MenuTeamingManager.ResultType.OK)
                        {
                            // The units are read from QuestInfo.UnitsId when the teaming menu
                            // returns OK.
                            StartCoroutine(SetCaveDeffenceData(GameParameter.GetInstance().QuestInfo.UnitsId));
                        }
                    }
                );
            }
        }

        private IEnumerator SetCaveDeffenceData(List<int> units)
        {
            // Set only by a successful start; it decides whether the defense status is requested.
            bool connect = false;

            yield return m_exp_script.BaseManger.RequestCaveDefenseStart(
                                 m_mission_order,
                                 units,
                                 (bool success, ApiArrowCaveDefenseStartReceive.JSONData received) =>
                                 {
                                     if (success)
                                     {
                                         connect = true;
                                         // The notification time is now plus the mission's hours
                                         // taken in Awake, keyed by the new defense id.
                                         NotificationManager.AddRegistInfoDig(TimeHelper.GetNowTime().AddHours(mission_hour), received.defenseId.ToString());
                                     }
                                 }
                 );



            if (connect)
            {
                yield return m_exp_script.BaseManger.RequestCaveDefenseStatus(
                        (bool success, Arrow.Utility.Json.ApiArrowCaveDefenseStatusReceive.JSONData received) =>
                        {
                            if (success)
                            {
                                GameParameter.GetInstance().QuestInfo.CaveDefenseStatus = received;
                            }
                        }
                    );
            }
            else
            {
                // Waits one frame when the start failed.
                yield return null;
            }

            // The cave status is refreshed whether or not the start succeeded.
            yield return m_exp_script.BaseManger.RequestCaveStatus(
                        (bool success, ApiArrowCaveStatusReceive.JSONData received) =>
                        {
                            if (success)
                            {
                                GameParameter.GetInstance().QuestInfo.CaveStatus = received;
                                m_exp_script.CaveStatus = received;
                               
                                // Cleared before refilling so the dig info list holds exactly the
                                // received defenseState entries, in response order.
                                m_exp_script.BaseManger.ClearDigInfomation();

                                for (int i = 0; i < received.defenseState.Count; ++i)
                                {
                                    MenuDigBaseManger.DigInfo tmpinfo = new MenuDigBaseManger.DigInfo();
                                    // Each entry's kind is cast straight to ExplorerType.
                                    tmpinfo = tmpinfo.SetInfomation((MenuDigBaseManger.ExplorerType)(received.defenseState[i].kind),
                                                                      received.defenseState[i].countDownSec,
                                                                      received.defenseState[i].id, received.defenseState[i].unitId);

                                    m_exp_script.BaseManger.SetDigInfomation(tmpinfo);
                                }
                                m_exp_script.SetDigDeffenceState();
                            }
                        }
                );

        }

        private void Awake()
        {
            GameConstParameter game_const = GameConstParameter.GetInstance();
            GameConstParameter.CaveDataType data = new GameConstParameter.CaveDataType();

            // If CaveData is null or empty, data stays default-constructed; if no Id matches, the
            // loop ends holding the last entry.
            if ((game_const != null) && (game_const.CaveData != null))
            {
                foreach (KeyValuePair<int, GameConstParameter.CaveDataType> sets in game_const.CaveData)
                {
                    data = sets.Value;
                    // The match is done on text, so mission order 2 matches Id "2".
                    if (data.Id.CompareTo(m_mission_order.ToString()) == 0)
                    {
                        break;
                    }
                }
            }

            m_mission_time.text = LocalizeTable.GetText("DIG_TIME_HOURS",data.Hour);
            // Kept for the notification time in SetCaveDeffenceData.
            mission_hour = data.Hour;
        }

    }
}
