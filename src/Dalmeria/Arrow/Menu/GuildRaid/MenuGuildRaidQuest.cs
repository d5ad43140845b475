/*
 * Shows one guild raid area's stage map: it loads stage state through the MenuGuild manager, hands
 * it to the info board and the stage objects, and reports back to the caller through OnFinished.
 * Instantiate creates the prefab, stores the Arg, then either reuses the cached stage data after a
 * battle (and shows a money result dialog) or requests it fresh. The loading screen stays up until
 * the info board's SetUp callback has wired the stage objects. Only then does Update show the
 * chaser marker and poll about once a second for the server's next update time. Stage data is
 * mirrored in m_stage_data and in the shared GameParameter QuestInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Json = Dalmeria.Arrow.Utility.Json;
using MP = Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Menu.Guild;
using Dalmeria.Arrow.Menu.EventInfo;
using Dalmeria.Arrow.Menu.Teaming;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.Menu.GuildRaid
{
    public class MenuGuildRaidQuest : MonoBehaviour
    {
        /// <summary>
        /// Filled by setArg; Awake runs inside Object.Instantiate when the prefab is active, before
        /// setArg, so at that point it still holds the prefab's serialized values.
        /// </summary>
        [SerializeField]
        private Arg m_arg = null;

        public RectTransform Parent
        {
            get
            {
                return m_arg.Parent;
            }
        }

        // インスタンス破棄のタイミング
        public OnFinishedEvent OnFinished
        {
            get
            {
                return m_arg.OnFinished;
            }
            set
            {
                m_arg.OnFinished = value;
            }
        }

        /// <summary>
        /// Write-only; text set here is replaced the next time updateChanceNum runs.
        /// </summary>
        public string ChallengeNum
        {
            set
            {
                m_challenge_text.text = value;
            }
        }

        // オブジェクト
        [SerializeField]
        private GameObject m_stage_objects = null;

        [SerializeField]
        private GameObject m_stage_info_borad = null;

        [SerializeField]
        private GameObject m_cut_in = null;

        // チェイサー出現
        [SerializeField]
        private GameObject m_chacer_obj = null;

        // チャレンジ回数
        [SerializeField]
        private Text m_challenge_text = null;

        // ローディング
        [SerializeField]
        private GameObject m_loading_screen = null;

        // タイトルテキスト
        [SerializeField]
        private Text m_title_text = null;

        // 背景画像
        [SerializeField]
        private GameObject m_back_ground = null;

        [SerializeField]
        private GameObject m_chance_text_effect_prefab = null;

        /// <summary>
        /// Set in updateStatus from whether the latest data lists any chasers.
        /// </summary>
        private bool m_chaser_appear_flag = false;

        /// <summary>
        /// Assigned only inside the info board's SetUp callback in setup, just before the loading
        /// screen is hidden.
        /// </summary>
        private MenuGuildRaidStages m_stage_objects_script;

        // このクエストが保持するステージ状態
        Json.ApiArrowRaidStageReceive.JSONData m_stage_data;

        // 現在いるステージ
        private int m_now_stage_index;

        // 受信タイマー(多重処理を防ぐ)
        private float m_timer = 1.0f;

        /// <summary>
        /// Elapsed seconds counted by the delay coroutine; reset to zero each time it starts.
        /// </summary>
        private float m_timer2 = 0.0f;

        // 現在いるステージ
        private int NowStage
        {
            get
            {
                // ** クライアント側で計算する場合 
                var stages = m_stage_data.stages;
                // Index of the first stage whose clear is 0, read from m_stage_data; clear values
                // 1, 1, 0 give 2, and -1 comes back when every stage is cleared.
                for(int i = 0; i < stages.Count; ++i)
                {
                    if(stages[i].clear == 0)
                    {
                        return i;
                    }
                }

                // *** チェイサーを出すステージを渡したくない時は-1を渡す
                return -1;
            }
        }

        public static MenuGuildRaidQuest Instantiate(Arg arg)
        {
            MenuGuildRaidQuest result = (UnityEngine.Object.Instantiate(arg.PrefabGo) as GameObject).GetComponent<MenuGuildRaidQuest>();
            // setArg must come before initialize, which reads the manager, area number and reset
            // count from m_arg.
            result.setArg(arg);
            // initialize may parent under arg.Parent, but the SetParent to the resident UI's
            // Middle child that follows replaces that parent.
            result.initialize();
            // ** 表示領域に合わせてサイズ変更
            result.GetComponent<RectTransform>().SetParent(ResidentUI2D.GetMainGameObject().transform.FindChild("Middle"), false);

            return result;
        }

        public void Awake()
        {
            // The shared loading prefab goes under m_loading_screen, which stays active until
            // setup's completion callback hides it; Update does nothing while it is shown.
            var loadingAsset = Resources.Load("Menu/Common/Prefabs/CMN_Loading");
            var loading = Instantiate(loadingAsset) as GameObject;

            loading.transform.SetParent(m_loading_screen.transform);

            m_loading_screen.SetActive(true);

            GameParameter.QuestInfoType quest_info = GameParameter.GetInstance().QuestInfo;         
            int area_no = m_arg.RaidAreaNo;

            // Reads m_arg as serialized in the prefab, since setArg runs later; setArg then sets
            // the sprite again for the passed area.
            m_back_ground.GetComponent<Image>().sprite = quest_info.GetRaidAssetBundleData[area_no].GetComponent<MenuGuildAssetBundleTexture>().MainBG;
        }

        public void OnDestroy()
        {
        }

        public void OnClose()
        {
            MenuGuild.PlayButtonSE_Cancel();

            // Destroy takes effect at the end of the frame, so the OnFinished call and the
            // QuestInfo reset below still run.
            Destroy(gameObject);

            OnFinished.Invoke(ResultType.RETURN);

            GameParameter.QuestInfoType quest_info = GameParameter.GetInstance().QuestInfo;

            // Clearing the shared data and the returned-from-battle flag makes the next
            // Instantiate request stage data instead of taking the post-battle path.
            quest_info.RaidStageData = null;
            quest_info.IsReturnedBattle = false;
        }

        public void OnRuleButtonClicked()
        {
            MenuGuild.PlayButtonSE_OK();

            EventInfoManager.Instantiate(new EventInfoManager.Arg(EventInfoManager.WebType.GUILDRAID, null, null));
        }

        public void OnBattleButton()
        {
            // ** dl部 ボタン連打防止
            if (!m_arg.ManagerClass.SetButtonDelay())
            {
                return;
            }

            MenuGuild.PlayButtonSE_OK();

            // ** デバッグ用　ここから　buttonEnableをかけていない為、５回おしても大丈夫な実装
            GameParameter.QuestInfoType quest_info = GameParameter.GetInstance().QuestInfo;
            // Saved so generateBattleResult can compute the guild money gained when this screen is
            // opened again after the battle.
            quest_info.BeforeMoneyGuild = GameParameter.GetInstance().UserInfo.MoneyGuild;

            // 受け取ったステージ情報の配列の要素数は常に9だとしてステージ配列のインデックス番号から得たステージIDに何センターを足した値が
            // IDとなる　例 stages配列の2番目のインデックスはステージ２　エリア0なので　1 + 0 + 300000
            quest_info.QuestId = quest_info.RaidStageData.stages[NowStage].id + m_arg.RaidAreaNo * 100 + 300000;

            // ** デバッグ用　ここまで
            // パーティー選択画面へ遷移
            // チーム情報取得失敗しても、ここはチーム情報無しで開けるはず
            var teamInstance = MenuTeamingManager.InstantiateRaid();
        }

        public void OnChaserButton()
        {
            // m_stage_objects_script is set only in setup's board callback, so this expects
            // loading to have finished.
            m_stage_objects_script.OnBeatChaserButton();
        }

        public void OnBuyChance()
        {
            var info_borad = m_stage_info_borad.GetComponent<MenuGuildRaidStageInfoBoard>();
            info_borad.OnBuyChance();
            // When the board reports BUY_CHANCE, a chance effect is spawned under the challenge
            // text and its animator flag switched on.
            info_borad.OnFinished.AddListener(result => { 
                if(result == MenuGuildRaidStageInfoBoard.ResultType.BUY_CHANCE)
                {
                    GameObject eff = Instantiate(m_chance_text_effect_prefab) as GameObject;
                    eff.GetComponent<RectTransform>().SetParent(m_challenge_text.transform, false);
                    eff.GetComponent<Animator>().SetBool("FlagActive", true);
                }
            });
        }

        public void Update()
        {
            // Nothing is refreshed while the loading screen is up, that is, before setup has
            // completed.
            if(!m_loading_screen.activeSelf)
            {
                if (m_stage_data != null && null != m_stage_data.chasers && m_stage_data.chasers.Count > 0)
                {
                    // With chasers present, the stage objects' UpdateTime decides whether the
                    // chaser marker is shown this frame.
                    bool result = m_stage_objects_script.UpdateTime();

                    // ** 未攻略の時に出す
                    m_chacer_obj.SetActive(result);
                }
                else
                {
                    m_chacer_obj.SetActive(false);
                }

                // timer() returns true about once a second; only then is the server's next update
                // time compared with now.
                if(timer())
                {
                    Json.ApiArrowRaidStageReceive.JSONData data = GameParameter.GetInstance().QuestInfo.RaidStageData;

                    if (data != null)
                    {
                        var endTime = data.updateRunDate;
                        var runTime = MP.TimeHelper.GetNowUnixTime();

                        // Until newly fetched data carries a later updateRunDate, this refetch is
                        // started again on every tick.
                        if (runTime >= endTime)
                        {
                            updateStageParameter();
                        }
                    }
                }
            }    
        }

        private void setArg(Arg arg)
        {
            m_arg = arg;

            GameParameter.QuestInfoType quest_info = GameParameter.GetInstance().QuestInfo;
            // Replaces the background chosen in Awake with the MainBG from QuestInfo's raid asset
            // data for the passed area.
            m_back_ground.GetComponent<Image>().sprite = quest_info.GetRaidAssetBundleData[m_arg.RaidAreaNo].GetComponent<MenuGuildAssetBundleTexture>().MainBG;
        }

        private void initialize()
        {
            // A null Parent leaves the object where it was created; Instantiate reparents it
            // afterwards in either case.
            if (null != Parent)
            {
                transform.SetParent(Parent, false);
            }

            // ** バトル中にアプデ中でアプリが強制終了した時にここが通る為 ** //
            GameParameter.QuestInfoType quest_info = GameParameter.GetInstance().QuestInfo;
            // After a battle the cached QuestInfo data is reused without a request, and
            // generateBattleResult then refreshes from the server.
            if (quest_info.IsReturnedBattle)
            {
                updateStatus(quest_info.RaidStageData);
                setup(delegate ()
                {
                    m_loading_screen.SetActive(false);
                });

                generateBattleResult();
            }
            else
            {
                // ** マネージャーからデータ受け取って更新
                m_arg.ManagerClass.StartGetRaidStageInfo(m_arg.RaidAreaNo, m_arg.ResetCount, delegate (bool result, Json.ApiArrowRaidStageReceive.JSONData received)
                {
                    // On failure nothing happens: the loading screen stays shown and Update stays
                    // idle.
                    if (result)
                    {
                        // Stored in the shared QuestInfo so OnBattleButton and a later return from
                        // battle read the same data.
                        quest_info.RaidStageData = received;
                        updateStatus(received);
                        setup(delegate ()
                        {
                            m_loading_screen.SetActive(false);
                        });
                    }
                });
            }
        }

        private void setup(System.Action ev)
        {
            GameParameter.QuestInfoType quest_info = GameParameter.GetInstance().QuestInfo;

            MenuGuildRaidStageInfoBoard info_borad = m_stage_info_borad.GetComponent<MenuGuildRaidStageInfoBoard>();
            // The stage objects are wired only after the board reports SetUp done, and ev (hiding
            // the loading screen) is called last, so by the time Update starts working
            // m_stage_objects_script is set.
            info_borad.SetUp(new MenuGuildRaidStageInfoBoard.Arg(m_arg.ManagerClass, m_arg.RaidAreaNo, m_stage_data), delegate ()
            {
                // ** ステージ情報をセットし終わってからInitialize
                m_stage_objects_script = m_stage_objects.GetComponent<MenuGuildRaidStages>();
                m_stage_objects_script.setUp(new MenuGuildRaidStages.Arg(m_arg.ManagerClass, m_arg.RaidAreaNo, m_stage_data));
                m_stage_objects_script.OnFinished.AddListener(result => 
                {
                    if (result == MenuGuildRaidStages.ResultType.RETURN)
                    {
                        OnClose();
                    }

                    // UPDATE is passed on to this screen's own listeners before stage data is
                    // fetched again.
                    if(result == MenuGuildRaidStages.ResultType.UPDATE)
                    {
                        OnFinished.Invoke(ResultType.UPDATE);
                        updateStageParameter();
                    }
                });

                ev();
            });

            info_borad.OnFinished.AddListener(result => 
            {
                if(result == MenuGuildRaidStageInfoBoard.ResultType.UPDATE)
                {
                    updateChanceNum();
                }
            });

            // The area number is padded to two digits, so area 3 reads key
            // GUILD_RAID_MAP_TITLE_03.
            m_title_text.text = LocalizeTable.GetText("GUILD_RAID_MAP_TITLE_" + m_arg.RaidAreaNo.ToString("D2"));
        }

        private void updateStageParameter()
        {
            m_arg.ManagerClass.StartGetRaidStageInfo(m_arg.RaidAreaNo, m_arg.ResetCount, delegate (bool result, Json.ApiArrowRaidStageReceive.JSONData received)
            {
                if (result)
                {
                    // A reset raid shows a toast and closes this screen once the toast's display
                    // time has passed; the received stage data is not applied.
                    if (received.raidReseted == 1)
                    {
                        Toast toast = Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("GUILD_RAID_DONE_RESET")));
                        StartCoroutine(delay(toast.DisplayTime));
                    }
                    else
                    {
                        // ** チェイサーが出ていなくてバトルから今戻ってきて、チェイサーが出現していたら
                        if (GameParameter.GetInstance().QuestInfo.IsReturnedBattle && 
                            !m_stage_objects_script.IsGeneratedChaser && received.chasers.Count > 0)
                        {
                            // The cut-in plays only when coming back from battle, the stage
                            // objects have not yet generated a chaser, and the new data lists
                            // chasers.
                            StartCoroutine(chacerInterrupt());
                        }

                        // ** ステージ更新
                        GameParameter.QuestInfoType quest_info = GameParameter.GetInstance().QuestInfo;
                        quest_info.RaidStageData = received;

                        // ** ステージ進捗度を設定
                        for (int i = 0; i < received.stages.Count; ++i)
                        {
                            var stage = received.stages[i];
                            // Progress is the integer percent of stages before the first one not
                            // cleared: with 9 stages and index 4 first uncleared, 4 * 100 / 9 =
                            // 44. If all are cleared the loop breaks nowhere and progress keeps
                            // its old value.
                            if(stage.clear != 1)
                            {
                                quest_info.RaidAreaSelect.progress = i * 100 / received.stages.Count;
                                break;
                            }
                        }

                        updateStatus(received);
                        // Both the stage objects and the board get the new data so that their
                        // images and buttons match it.
                        m_stage_objects_script.RaidStageReceive = m_stage_data;
                        m_stage_objects_script.UpdateStagesImage();

                        // ** テスト、設置する権威はお任せする
                        MenuGuildRaidStageInfoBoard info_borad = m_stage_info_borad.GetComponent<MenuGuildRaidStageInfoBoard>();
                        info_borad.RaidStageReceive = m_stage_data;
                        // SetUp runs again with an empty callback, since the stage objects were
                        // already set up in setup.
                        info_borad.SetUp(new MenuGuildRaidStageInfoBoard.Arg(m_arg.ManagerClass, m_arg.RaidAreaNo, m_stage_data), delegate () { });
                        info_borad.OnFinished.AddListener(board_result =>
                        {
                            if (board_result == MenuGuildRaidStageInfoBoard.ResultType.UPDATE)
                            {
                                updateChanceNum();
                            }
                        });
                    }
                }
            });
        }

        IEnumerator delay(float wait_time)
        {
            // ** 指定した時間を待つ
            m_timer2 = 0.0f;
            // Adds each frame's time to m_timer2 until wait_time seconds have passed, then closes
            // the screen.
            while (wait_time > m_timer2)
            {
                m_timer2 += Time.deltaTime;
                yield return null;
            }

            OnClose();

            yield break;
        }

        private bool timer()
        {
            // With 0.3 s frames the value goes 0.7, 0.4, 0.1, then -0.2, which returns true and
            // resets to 1.0; the overshoot is dropped, so ticks come after whole frames at or past
            // one second.
            m_timer -= Time.deltaTime;
            if(m_timer <= 0.0)
            {
                m_timer = 1.0f;
                return true;
            }

            return false;
        }

        // ** カットインが再生されている時だけを待つ専門のメソッド　独自で作るのもアリ、そん時はパーティクル再生しているかを聞けばいい
        private IEnumerator chacerInterrupt()
        {
            // activeSelf reads this object's own flag, which was just set true, so the coroutine
            // waits one frame and ends, leaving the cut-in active.
            m_cut_in.SetActive(true);
            // 再生されてたら待つ、されていなかったらすぐに終える
            if (m_cut_in.activeSelf)
            {
                yield return null;
            }

            yield break;
        }

        private void updateStatus(Json.ApiArrowRaidStageReceive.JSONData received)
        {
            // ** 最新が決まってから
            m_stage_data = received;
            // Expects a non-null chasers list; an empty one hides the chaser object.
            m_chaser_appear_flag = received.chasers.Count > 0;
            m_chacer_obj.SetActive(m_chaser_appear_flag);

            updateChanceNum();
        }

        private void updateChanceNum()
        {
            GameParameter.QuestInfoType raid_status = GameParameter.GetInstance().QuestInfo;
            // The count comes from the shared QuestInfo.RaidAreaSelect, not from the received
            // stage data.
            int num = raid_status.RaidAreaSelect.chance.num;
            m_challenge_text.text = LocalizeTable.GetText("GUILD_RAID_CHALLENGE_CHANCE", num);

            // ** MenuGuildQuestInfoBoardのボタンの表示非表示を正しい情報で更新したい　成功
            m_stage_info_borad.GetComponent<MenuGuildRaidStageInfoBoard>().UpdateActiveButton(num);
        }

        private void generateBattleResult()
        {
            GameParameter gp = GameParameter.GetInstance();

            // BeforeMoneyGuild is saved in OnBattleButton; 500 before and 650 now gives 150, which
            // the dialog shows, while zero or less skips the dialog.
            int difference = gp.UserInfo.MoneyGuild - gp.QuestInfo.BeforeMoneyGuild;

            // ** 経験値が入る戦闘があって帰ってきていたら
            if (difference > 0)
            {
                // ** 勝利フラグが存在している？　排除　今存在している
                // ** 変更、RaidStageBossResultResponseで取得済み。
                bool is_win = gp.ResultInfo.IsRaidWin;

                // Stage data is refreshed only after the dialog reports RETURN.
                MenuGuildRaidResutDialog crd = MenuGuildRaidResutDialog.Instantiate(gameObject.transform, difference, is_win);

                // ** 受け取ったらアップデートして値と、チャンス数を更新してもらう
                crd.OnFinished.AddListener(result => 
                {
                    if(result == MenuGuildRaidResutDialog.ResultType.RETURN)
                    {
                        updateStageParameter();
                    }
                });
            }
            else
            {
                updateStageParameter();
            }
        }

        // ** 構造体
        [System.Serializable]
        public class Arg
        {
            [SerializeField]
            RectTransform m_parent = null;
            [SerializeField]
            MenuGuild m_manager_class = null;
            [SerializeField]
            GameObject m_prefab = null;
            // ** ステージ状態
            [SerializeField]
            int m_raid_area = 0;
            [SerializeField]
            int m_reset_num = 0;

            /// <summary>
            /// Created together with the field so that listeners can be added right after
            /// construction.
            /// </summary>
            [SerializeField]
            OnFinishedEvent m_on_finished = new OnFinishedEvent();

            /// <summary>
            /// Holds the parent, prefab, manager, area number and reset count; the area and reset
            /// count go into every StartGetRaidStageInfo request.
            /// </summary>
            public Arg(RectTransform parent, GameObject prego, MenuGuild manClass, int raidArea, int resetNum)
            {
                Parent = parent;
                ManagerClass = manClass;
                RaidAreaNo = raidArea;
                PrefabGo = prego;
                ResetCount = resetNum;
            }

            #region プロパティ
            public RectTransform Parent
            {
                get
                {
                    return m_parent;
                }
                private set
                {
                    m_parent = value;
                }
            }

            public MenuGuild ManagerClass
            {
                get
                {
                    return m_manager_class;
                }
                private set
                {
                    m_manager_class = value;
                }
            }

            public GameObject PrefabGo
            {
                get
                {
                    return m_prefab;
                }
                private set
                {
                    m_prefab = value;
                }
            }

            public OnFinishedEvent OnFinished
            {
                get
                {
                    return m_on_finished;
                }
                set
                {
                    m_on_finished = value;
                }
            }

            public int RaidAreaNo
            {
                get
                {
                    return m_raid_area;
                }
                set
                {
                    m_raid_area = value;
                }
            }

            public int ResetCount
            {
                get
                {
                    return m_reset_num;
                }
                set
                {
                    m_reset_num = value;
                }
            }
            #endregion

            public Arg AddOnFinished(UnityEngine.Events.UnityAction call)
            {
                return this;
            }
        }

        // ** 限定のイベントタイプ
        [Serializable]
        public class OnFinishedEvent : UnityEngine.Events.UnityEvent<ResultType> { }

        // ** 戻り値タイプ
        public enum ResultType : int
        {
            /// <summary>
            /// RETURN is sent from OnClose; UPDATE is forwarded from the stage objects before stage
            /// data is fetched again.
            /// </summary>
            RETURN      = 0,
            UPDATE      = 1,

            /// <summary>
            /// Count of values, not a result.
            /// </summary>
            NUM
        }
    }
}
