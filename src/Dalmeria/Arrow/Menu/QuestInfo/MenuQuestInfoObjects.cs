/*
 * Fills the quest information panel from the shared quest state in
 * GameParameter.GetInstance().QuestInfo and the master data in GameConstParameter. SetQuestObjects
 * first resets visibility through initPlotObjects. It then uses the play mode and stage type to
 * show the story objects, the elite chance counter, and either the clear-rank view alone or the
 * skip-ticket panel. Title, title number and abstract are set by separate calls that build
 * localization keys from area and stage, and SetTitleNumber also drives the stage pips. When a
 * skip finishes in elite mode, the chance count is lowered locally, the elite status is fetched
 * from the server, and the skip panel and chance text are then refreshed.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Linq;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Json;


namespace Dalmeria.Arrow.Menu.QuestInfo
{
    /// <summary>
    /// クエスト情報タブ
    /// </summary>
    public class MenuQuestInfoObjects : MonoBehaviour
    {
        [SerializeField] private UnityEngine.UI.Text m_title_number_text = null;
        [SerializeField] private UnityEngine.UI.Text m_title_text = null;
        [SerializeField] private Dalmeria.Arrow.Utility.UI.LocalizeImage m_title_image = null;
        [SerializeField] private UnityEngine.UI.Text m_abstract_text = null;

        [SerializeField] private GameObject m_chance_text_parent = null;
        [SerializeField] private UnityEngine.UI.Text m_chance_text = null;
        [SerializeField] private GameObject m_chance_text_effect_prefab = null;

        [SerializeField] private GameObject m_ADV_objects = null;
        [SerializeField] private GameObject m_skip_mode_panel = null;
        [SerializeField] private Material m_gray_scale_material = null;

        [SerializeField] private GameObject m_stage_objects_prefab = null;

        [SerializeField] private GameObject m_chance_button = null;
        [SerializeField] private GameObject m_next_button = null;

        [SerializeField] private GameObject m_stamina = null;

        /// <summary>
        /// Created on the first StartBuyChanceEffect call and reused by later calls.
        /// </summary>
        private GameObject m_effect_obj = null;
        /// <summary>
        /// Instantiated once by SetTitleNumber under m_stamina and reused by later calls.
        /// </summary>
        private GameObject m_stage_objects = null;
        /// <summary>
        /// Set only in SetQuestObjects, when the current stage has three stars.
        /// </summary>
        private UnityAction<MenuQuestInfoSkipTicket.ResultType> m_skip_finished_action = null;

        public void Awake ()
        {

        }

        /// <summary>
        /// Acts only in elite mode. The chance text shows the remaining chances against
        /// GameInfo.QuestHardChanceMax, and exactly one of the two buttons is visible: the chance
        /// button when no chances remain, the next button otherwise.
        /// </summary>
        public void UpdateChanceParam()
        {
            GameParameter.QuestInfoType qi = GameParameter.GetInstance().QuestInfo;
            GameConstParameter.GameInfoType gi = GameConstParameter.GetInstance().GameInfo;


            if(qi.PlayMode == (int)GameConstParameter.GameModeType.QUEST_ELITE)
            {
                this.m_chance_text.transform.gameObject.SetActive(true);
                this.m_chance_text.text = LocalizeTable.GetText("QUEST_INFO_CHANCE_NUM",this.NowChanceNum,gi.QuestHardChanceMax);
                m_chance_button.SetActive(NowChanceNum == 0);
                m_next_button.SetActive(NowChanceNum > 0);
            }
        }

        /// <summary>
        /// Puts the panel into its default state before the mode-specific steps turn parts back on:
        /// chance text, story objects, skip panel and chance button hidden, next button shown.
        /// </summary>
        private void initPlotObjects()
        {
            this.m_chance_text.transform.gameObject.SetActive(false);
            this.m_ADV_objects.SetActive(false);
            this.m_skip_mode_panel.SetActive(false);

            this.m_chance_button.SetActive(false);
            this.m_next_button.SetActive(true);
        }

        /// <summary>
        /// クエストランク表示
        /// </summary>
        public void SetQuestObjects()
        {
            // QuestInfo.QuestId must be a valid index into CampaignData; that entry's StageType
            // decides both the story-object branch and the clear-rank branch below.
            GameParameter.QuestInfoType qi = GameParameter.GetInstance().QuestInfo;

            // The skip-ticket and clear-rank components are both taken from m_skip_mode_panel.
            MenuQuestInfoSkipTicket skip = this.m_skip_mode_panel.GetComponent<MenuQuestInfoSkipTicket>();

            // Must run first, because the steps below only switch parts on; without it the skip
            // panel and buttons would keep the visibility set for the previous quest.
            initPlotObjects();

            if (qi.PlayMode == (int)GameConstParameter.GameModeType.QUEST_NORMAL)
            {
                var campaign_data = GameConstParameter.GetInstance().CampaignData;
                // Normal-mode quests of the story stage type show the story objects and refresh
                // their icons; other normal quests hide them.
                if (campaign_data[(int)qi.QuestId].StageType == (int)CampaignMasterGeneratedEnums.ADVTYPE.ADV)
                {
                    this.m_ADV_objects.transform.gameObject.SetActive(true);
                    this.m_ADV_objects.GetComponent<MenuQuestInfoADVInfo>().SetIconState();
                } 
                else 
                {
                    this.m_ADV_objects.transform.gameObject.SetActive(false);
                }
            }
            else if (qi.PlayMode == (int)GameConstParameter.GameModeType.QUEST_ELITE)
            {
                this.UpdateChanceParam();
            }

            // A stage type of zero initializes the clear-rank view and returns before any skip
            // handling, so the skip panel stays hidden from initPlotObjects.
            int field_category = GameConstParameter.GetInstance().CampaignData[(int)qi.QuestId].StageType;
            if (field_category == 0)
            {
                this.m_skip_mode_panel.GetComponent<MenuQuestInfoClearRank>().Init();
                return;
            } else
            {
                MenuQuestInfoClearRank clearRank = this.m_skip_mode_panel.GetComponent<MenuQuestInfoClearRank>();
                // Records the current stamina as the baseline that the skip panel's Update
                // compares against, and recomputes its buttons.
                skip.UpdateParam();
                // Skipping is offered only for stages cleared with three stars; otherwise the
                // panel is shown with both skip buttons disabled.
                if (qi.NowStageData.star == 3)
                {
                    this.m_skip_mode_panel.transform.gameObject.SetActive(true);
                    // The listener is kept in a field and replaced on each call, so only one
                    // handler reacts to a skip.
                    if (this.m_skip_finished_action != null)
                    {
                        skip.OnFinished.RemoveListener(this.m_skip_finished_action);
                    }
                    // The closure captures qi and skip from this call and reacts only to
                    // ResultType.SKIP.
                    this.m_skip_finished_action = (MenuQuestInfoSkipTicket.ResultType x) =>
                        {
                            if (x == MenuQuestInfoSkipTicket.ResultType.SKIP)
                            {
                                if (qi.PlayMode == (int)GameConstParameter.GameModeType.QUEST_ELITE)
                                {
                                    // The chance count is lowered at once by the tickets used. The
                                    // elite status is then reloaded from the server before the
                                    // panel is redrawn, and if that request fails the redraw
                                    // callback is not run.
                                    this.NowChanceNum -= skip.UsedTicketNum;
                                    StartCoroutine(this.updateEliteQuestStatus(() =>
                                    {
                                        skip.UpdateParam();
                                        this.UpdateChanceParam();
                                    }));
                                }
                                else
                                {
                                    // Outside elite mode no server request is made;
                                    // UpdateChanceParam changes nothing here because it acts only
                                    // in elite mode.
                                    skip.UpdateParam();
                                    this.UpdateChanceParam();
                                }
                            }
                        };
                    skip.OnFinished.AddListener(this.m_skip_finished_action);
                    clearRank.SetClearRank();
                }
                else
                {
                    skip.SetUnclearState();
                    clearRank.SetUnclearState();
                }
            }
        }

        /// <summary>
        /// ダンジョンのランク設定
        /// </summary>
        public void SetDungeonObjects()
        {
            // Dungeons use the default panel state and show only an initialized clear-rank view,
            // with no skip panel.
            initPlotObjects();
            this.m_skip_mode_panel.GetComponent<MenuQuestInfoClearRank>().Init();
        }

        /// <summary>
        /// タイトル数字を適用する。
        /// </summary>
        /// <param name="area">エリア</param>
        public void SetTitleNumber( int area )
        {
            // Challenge and limit-break modes use only a localized label; the other modes compute
            // an area-group number and the stage pips from quest master data.
            var qi = GameParameter.GetInstance().QuestInfo;

            if (qi.PlayMode == (int)GameConstParameter.GameModeType.CHALLENGE || qi.PlayMode == (int)GameConstParameter.GameModeType.LIMIT_BREAK)
            {
                var dungeon_title = string.Empty;

                switch (qi.PlayMode)
                {
                    case (int)GameConstParameter.GameModeType.CHALLENGE:
                        // For example, area 7 gives the key WEEKLY_DUNGEON_TITLE_4 followed by
                        // 007.
                        dungeon_title = "WEEKLY_DUNGEON_TITLE_4" + area.ToString("D3");
                        break;

                    case (int)GameConstParameter.GameModeType.LIMIT_BREAK:
                        dungeon_title = "WEEKLY_LIMIT_TITLE_5" + area.ToString("D3");
                        break;
                }


                this.m_title_number_text.text = LocalizeTable.GetText(dungeon_title);
            }
            else
            {
                // True when the current stage already has at least one star; when false, the
                // current stage is not counted among the cleared pips.
                bool isFirstApear = qi.NowStageData.star > 0;
                int visualized_area = 1;
                int visualized_stage = 0;
                int continuous_stage = 0;
                int quest_id = 0;
                int stage = 0;

                bool is_boss = false;


                var const_param = GameConstParameter.GetInstance();

                // Walks the area's quest ids in order up to the current one. Each STAGE_NORMAL
                // stage before it closes a group, so visualized_area becomes the group number, and
                // both counters cover the current group's stages up to and including the current
                // one. Example: area 3, 100302 of type STAGE_NORMAL, current 100304. After 100302
                // the counters reset and the area becomes 2; 100303 and 100304 then bring both
                // counts to 2, giving the title 3-2.
                for (int i = 1; i < 99; i++)
                {
                    continuous_stage++;
                    visualized_stage++;

                    if (qi.PlayMode == (int)GameConstParameter.GameModeType.QUEST_NORMAL)
                    {
                        // Normal ids are 100000 plus area times 100 plus the stage, so area 3
                        // stage 1 is 100301; elite ids use 200000 instead. The bound of 99 keeps
                        // the stage within two digits.
                        quest_id = 100000 + area * 100 + i;
                        stage = const_param.QuestNormalData[quest_id].StageType;
                    }
                    else
                    {
                        quest_id = 200000 + area * 100 + i;
                        stage = const_param.QuestEliteData[quest_id].StageType;
                    }

                    if (quest_id == qi.QuestId)
                    {
                        if (!isFirstApear)
                        {
                            visualized_stage--;
                        }
                        break;
                    }

                    if (stage == (int)Dalmeria.Arrow.Utility.Miscellaneous.CampaignMasterGeneratedEnums.STAGETYPE.STAGE_NORMAL)
                    {
                        // stage == 1 はボス表示の為、ここでカウント
                        visualized_area++;
                        visualized_stage = 0;
                        continuous_stage = 0;
                    }
                }

                // The title shows the area and the group within it, not the raw stage number.
                this.m_title_number_text.text = area.ToString() + "-" + visualized_area.ToString();

                // Scans forward from the current quest, adding one for each stage that is not
                // STAGE_NORMAL, and stops at the STAGE_NORMAL stage that closes the group. The
                // current stage was already counted above, so continuous_stage ends as the group
                // size including its closing stage. In the example, 100304 adds one to reach 3,
                // and 100305, if STAGE_NORMAL, stops the scan.
                while (true)
                {
                    if (qi.PlayMode == (int)GameConstParameter.GameModeType.QUEST_NORMAL)
                    {
                        stage = const_param.QuestNormalData[quest_id].StageType;
                        // is_boss is recomputed on each pass, so it ends up describing the closing
                        // stage: whether its last wave with a positive first enemy entry is marked
                        // as a boss. In elite mode it stays false.
                        is_boss = const_param.QuestNormalData[quest_id].Waves.LastOrDefault(x => 0 < x.Enemies[0]).Boss == (int)Dalmeria.Arrow.Utility.Miscellaneous.CampaignMasterGeneratedEnums.BOSSTYPE.BOSS;
                    }
                    else
                    {
                        stage = const_param.QuestEliteData[quest_id].StageType;
                    }

                    if (stage == (int)Dalmeria.Arrow.Utility.Miscellaneous.CampaignMasterGeneratedEnums.STAGETYPE.STAGE_NORMAL)
                    {
                        break;
                    }

                    continuous_stage++;
                    quest_id++;
                }

                // The pip object is created once and parented to m_stamina without keeping its
                // world position.
                if (this.m_stage_objects == null)
                {
                    this.m_stage_objects = GameObject.Instantiate(this.m_stage_objects_prefab) as GameObject;
                    this.m_stage_objects.GetComponent<RectTransform>().SetParent(m_stamina.transform, false);
                }

                this.m_stage_objects.SetActive(true);
                // Passes the cleared count, the group size and the boss flag;
                // MenuQuestInfoStageObjects lights the final icon only when the first two are
                // equal.
                this.m_stage_objects.GetComponent<MenuQuestInfoStageObjects>().SetStageObject(visualized_stage, continuous_stage, is_boss);
            }
        }

        /// <summary>
        /// タイトル名を適用する。
        /// </summary>
        /// <param name="area">エリア</param>
        /// <param name="stage">ステージ</param>
        public void SetTitle( int area,int stage )
        {
            // Defaults to the text title; challenge and limit-break switch to an image. Modes that
            // match neither branch leave the text's previous content in place.
            this.m_title_image.gameObject.SetActive(false);
            this.m_title_text.gameObject.SetActive(true);

            var title = string.Empty;
            var qi = GameParameter.GetInstance().QuestInfo;

            if (qi.PlayMode == (int)GameConstParameter.GameModeType.CHALLENGE || qi.PlayMode == (int)GameConstParameter.GameModeType.LIMIT_BREAK)
            {
                this.m_title_image.gameObject.SetActive(true);
                this.m_title_text.gameObject.SetActive(false);

                // The last two digits of the quest id pick the image, so a quest id ending in 12
                // loads the sprite whose name ends in _12@jp.
                var file_name = qi.QuestId % 100;
                var path = "ChallengeQuest_TXT_DESIGN_FONT_CHALLENGE_DIFFICULTY_" + file_name.ToString("D2") + "@jp";

                this.m_title_image.SetSprite("Menu/ChallengeQuest/Textures/AssetBundle", path, true);
            }
            else if (qi.PlayMode == (int)GameConstParameter.GameModeType.QUEST_NORMAL || qi.PlayMode == (int)GameConstParameter.GameModeType.QUEST_ELITE)
            {
                // For example, area 3 stage 5 gives QUEST_AREA_003_STAGE_05_TITLE.
                title = "QUEST_AREA_" + area.ToString("D3") + "_STAGE_" + stage.ToString("D2") + "_TITLE";
                this.m_title_text.text = LocalizeTable.GetText(title);
            }

        }

        /// <summary>
        /// 概要を適用する。
        /// </summary>
        /// <param name="area">エリア</param>
        /// <param name="stage">ステージ</param>
        public void SetAbstruct( int area , int stage )
        {
            var abstruct = string.Empty;
            var qi = GameParameter.GetInstance().QuestInfo;

            // Normal and elite share one key pattern built from area and stage; challenge and
            // limit-break build their keys from the area only. Any other mode leaves the key
            // empty.
            switch (qi.PlayMode)
            {
                case (int)GameConstParameter.GameModeType.QUEST_NORMAL:
                case (int)GameConstParameter.GameModeType.QUEST_ELITE:
                    {
                        abstruct = "QUEST_AREA_" + area.ToString("D3") + "_STAGE_" + stage.ToString("D2") + "_ABSTRACT";
                        break;
                    }
                case (int)GameConstParameter.GameModeType.CHALLENGE:
                    {
                        abstruct = "WEEKLY_DUNGEON_DISP_4" + area.ToString("D3");
                        break;
                    }
                case (int)GameConstParameter.GameModeType.LIMIT_BREAK:
                    {
                        abstruct = "WEEKLY_LIMIT_DISP_5" + area.ToString("D3");
                        break;
                    }
            }

            this.m_abstract_text.text = LocalizeTable.GetText(abstruct);
        }
        
        /// <summary>
        /// チャンス購入エフェクトを開始する。
        /// </summary>
        public IEnumerator StartBuyChanceEffect()
        {
            // Must be run with StartCoroutine. The first call creates the effect under
            // m_chance_text_parent. Later calls switch the existing object off and wait one frame
            // before switching it back on, so it is disabled and re-enabled rather than replaced.
            if (this.m_effect_obj == null)
            {
                this.m_effect_obj = GameObject.Instantiate(this.m_chance_text_effect_prefab) as GameObject;
                this.m_effect_obj.GetComponent<RectTransform>().SetParent(m_chance_text_parent.transform, false);
            }
            else
            {
                this.m_effect_obj.SetActive( false );
                yield return 0;
            }
            this.m_effect_obj.SetActive( true );

            this.m_effect_obj.GetComponent<Animator>().SetBool("FlagActive", true);

            yield break;
        }


        /// <summary>
        /// Reads and writes the current stage's chance count in the shared QuestInfo.
        /// MenuQuestInfoSkipTicket.NowChanceNum exposes the same value, so a change here is seen by
        /// the skip panel on its next recompute.
        /// </summary>
        public int NowChanceNum
        {
            get
            {
                GameParameter.QuestInfoType qi = GameParameter.GetInstance().QuestInfo;
                return qi.NowStageData.chance.num;
            }
            set
            { 
                GameParameter.QuestInfoType qi = GameParameter.GetInstance().QuestInfo;
                qi.NowStageData.chance.num = value;
            }
        }

        /// <summary>
        /// Requests quest/status for the elite kind and polls once per frame until the call
        /// completes. On error it logs and stops without calling ev; on success it replaces
        /// QuestInfo.QuestEliteAreaData with the response and then calls ev.
        /// </summary>
        private IEnumerator updateEliteQuestStatus(UnityAction ev)
        {
            GameParameter.QuestInfoType qi = GameParameter.GetInstance().QuestInfo;

            var json_send = new ApiArrowQuestStatusSend.JSONData();
            var json_recv = new ApiArrowQuestStatusReceive.JSONData();

            json_send.kind = (int)GameConstParameter.GameModeType.QUEST_ELITE;
            var http_recv = Dalmeria.Arrow.Utility.Network.HTTPConnection.Run("quest/status", json_send, json_recv);
            while ( !(http_recv.IsComplete) )
            {
                yield return null;
            }

            if( http_recv.IsError  )
            {
                Debug.LogError("quest/status error");
                yield break;
            }
            qi.QuestEliteAreaData = json_recv;

            ev.Invoke();
            yield break;
        }
    }
}
