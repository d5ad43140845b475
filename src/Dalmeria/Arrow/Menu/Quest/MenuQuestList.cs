/*
 * Shows a quest list window with one area of normal or elite quests at a time, one row for each
 * group of stages that ends at a boss stage. The static Instantiate coroutine fetches quest status
 * for the opening mode, loads the prefab and fills the new window. Start then fetches any mode
 * still missing. Both paths store results in this window and in the shared QuestInfo. refreshRows
 * reads the adventure manager that OnOpenEnd creates on its first call. The area and tab callbacks
 * share m_is_able_refresh as a busy gate, which refreshRows reopens when it finishes.
 */
#region

using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Dalmeria.Arrow.Menu.Tutorial;
using Dalmeria.Arrow.Menu.QuestInfo;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;

#endregion

namespace Dalmeria.Arrow.Menu.Quest
{
    public class MenuQuestList : MonoBehaviour
    {
        /// <summary>
        /// Resources path of the window prefab, loaded asynchronously in Instantiate while the
        /// status request is in flight.
        /// </summary>
        private const string PREFAB_PATH = "Menu/Quest/Prefabs/MenuQuestList";
        /// <summary>
        /// This bundle is requested in Instantiate, waited on in refreshRows before rows are drawn,
        /// and unloaded in OnDestroy, so load and unload stay paired per window.
        /// </summary>
        private const string ASSET_BUNDLE_NAME = "Adventure/Images";

        [SerializeField]
        private Transform m_list;

        [SerializeField]
        private GameObject m_list_row;

        [SerializeField]
        private AreaInfo m_area_info;

        [SerializeField]
        private Scrollbar m_scroll_bar;

        [SerializeField]
        private ScrollRect m_scroll_rect;

        /// <summary>
        /// Status per mode, indexed by (int)mode. Start's callback treats index 0 as normal and
        /// index 1 as elite. A null slot means that mode has not arrived yet, and changeToNormal
        /// and changeToElite wait on it.
        /// </summary>
        private ApiArrowQuestStatusReceive.JSONData[] m_quest_status_data = new ApiArrowQuestStatusReceive.JSONData [2];

        private MenuQuestMode m_mode;
        /// <summary>
        /// Zero-based index into the current mode's areas list. Texts and localization keys show it
        /// plus one.
        /// </summary>
        private int m_area;
        /// <summary>
        /// Created on the first OnOpenEnd, or lazily by startADV. refreshRows hands its
        /// GetCharaAbbreviation to every row.
        /// </summary>
        private AdventureManager m_adv_manager = null;

        [SerializeField]
        private GameObject m_tab_normal;

        [SerializeField]
        private GameObject m_tab_elite;

        /// <summary>
        /// False until the first OnOpenEnd and reset by OnClose, so the next open builds the
        /// adventure window again.
        /// </summary>
        private bool m_is_open = false;
        /// <summary>
        /// Busy gate for the area and tab buttons. Each handler clears it before acting, and
        /// refreshRows sets it back at its very end.
        /// </summary>
        private bool m_is_able_refresh = true;

        /// <summary>
        /// Fired from OnCloseEnd once the close animation has finished.
        /// </summary>
        private OnClosedEvent m_on_closed_event = new OnClosedEvent();

        public OnClosedEvent OnClosed
        {
            get { return m_on_closed_event; }
            set { m_on_closed_event = value; }
        }


        #region "Data Class"

        public class OnClosedEvent : UnityEvent
        {
        }

        /// <summary>
        /// Counts for one list row: how many non-boss stages lead up to the row's boss stage, and
        /// how many stages in that group have at least one star.
        /// </summary>
        private struct StageInfo
        {
            public int small_stage_count;

            public int cleared_stage_count;

            public StageInfo(int small, int cleared)
            {
                this.small_stage_count = small;
                this.cleared_stage_count = cleared;
            }
        }

        /// <summary>
        /// Serialized group of the area header controls, so they can be wired in the inspector as
        /// one field.
        /// </summary>
        [System.Serializable]
        private struct AreaInfo
        {
            public GameObject m_prev_button;

            public GameObject m_next_button;

            public Text m_chaptor;

            public Text m_title;
        }

        #endregion

        #region "Constant/class 関連"

        /// <summary>
        /// Coroutine that yields the finished window as its last value. On an HTTP error it logs
        /// and ends without creating anything. The prefab load runs alongside the request but is
        /// only awaited after the response arrives. Kind is the mode plus one, so NORMAL sends 1
        /// and ELITE sends 2.
        /// </summary>
        public static IEnumerable Instantiate(
            Transform parent,
            MenuQuestMode mode = MenuQuestMode.NORMAL)
        {
            //------------------------------//
            // ダウンロードリクエスト
            //------------------------------//
            AssetCacheManager.RequestLoad(AssetCacheManager.GroupID.NONE, ASSET_BUNDLE_NAME);

            //------------------------------//
            // データ取得
            //------------------------------//
            var qi = GameParameter.GetInstance().QuestInfo;
            var json_send = new ApiArrowQuestStatusSend.JSONData();
            var json_recv = new ApiArrowQuestStatusReceive.JSONData();

            // プレハブ指定での Instantiateは通信が終わるまで待たす
            ResourceRequest load_req = Resources.LoadAsync(PREFAB_PATH);

            json_send.kind = (int)mode + 1; // quest/status:関連パネルの Kindは 1崎始まりなので 1を加算

            // Runs asynchronously. json_recv is filled by the connection and is read below once
            // IsComplete is true.
            var http_recv = HTTPConnection.Run("quest/status", json_send, json_recv);

            while (http_recv.IsComplete == false) { yield return null; }
            if (http_recv.IsError)
            {
                Debug.LogError("quest/status error");
                yield break;
            }
            Debug.Log("data:" + json_recv);

            // プレハブがロードしてしまうまで待つ
            while (load_req.isDone == false) { yield return null; }

            //------------------------------//
            // ウィンドウの生成と初期設定
            //------------------------------//
            var obj = Instantiate(load_req.asset) as GameObject;

            // 親を指定
            obj.GetComponent<Transform>().SetParent(parent, false);

            // Copies the response into the shared QuestInfo before the window reads it.
            // topAreaNormal and the selection checks read the normal data from there.
            qi.UnitsId = json_recv.unitIds;
            if (mode == MenuQuestMode.NORMAL)
            {
                qi.QuestNormalAreaData = json_recv;
            }
            else if (mode == MenuQuestMode.ELITE)
            {
                qi.QuestEliteAreaData = json_recv;
            }
            qi.SkipTicketNum = json_recv.skip;

            var window = obj.GetComponent<MenuQuestList>();

            // Only the opening mode's slot is filled here. Start fetches the other slot because
            // its entry is still null.
            var res = http_recv.Responce as ApiArrowQuestStatusReceive.JSONData;
            window.m_quest_status_data[(int)mode] = res;
            window.m_mode = mode;

            // 表示中のエリアを決定
            window.m_area = Enumerable.Count(res.areas) - 1;
            // After a battle the area is taken from the last stage id. For example, QuestId 100305
            // gives 305 / 100 = 3, so area index 2.
            if (qi.IsReturnedBattle && ! qi.IsTopStage)
            {
                long prev_stage = qi.QuestId;
                window.m_area = (int)((prev_stage % 100000) / 100) - 1;
            }
            // Records the chosen area as the remembered index for this mode, so a later tab switch
            // back returns here.
            window.setLastAreaIndex(window.m_mode, window.m_area);

            yield return window;
        }

        #endregion

        #region "UI callbacks"

        /// <summary>
        /// Moves one area forward and redraws. For example, with 3 areas and m_area at 2, Count 3
        /// &lt;= 3 stops the move.
        /// </summary>
        public void OnNextArea()
        {
            if (m_is_able_refresh == true)
            {
                m_is_able_refresh = false;

                // 次のエリアが有るかどうか
                if (m_quest_status_data[(int)m_mode].areas.Count <= m_area + 1)
                {
                    return;
                }

                // 次のエリアへ
                m_area++;

                // SE
                CommonSE.PlaySelect();

                // Areaの中身更新
                this.StartCoroutine(refreshRows(m_mode, m_area));

                // エリアを保存
                setLastAreaIndex(m_mode, m_area);
            }
        }

        /// <summary>
        /// Moves one area back and redraws. Index 0 is the first area, so there is nothing before
        /// it.
        /// </summary>
        public void OnPrevArea()
        {
            if (m_is_able_refresh == true)
            {
                m_is_able_refresh = false;

                // 前のエリアが有るかどうか
                if (m_area <= 0)
                {
                    return;
                }

                // 前のエリアへ
                m_area--;

                // SE
                CommonSE.PlaySelect();

                // Areaの中身更新
                this.StartCoroutine(refreshRows(m_mode, m_area));

                // エリアを保存
                setLastAreaIndex(m_mode, m_area);
            }
        }

        /// <summary>
        /// Switches to normal quests. Pressing the tab that is already active reopens the gate at
        /// once, because no refresh will run to do it.
        /// </summary>
        public void OnNormalMode()
        {
            if (m_is_able_refresh == true)
            {
                m_is_able_refresh = false;

                // SE
                CommonSE.PlaySelect();

                // 既にノーマルならなにもしない
                if (m_mode == MenuQuestMode.NORMAL)
                {
                    m_is_able_refresh = true;
                    return;
                }

                // 取得してからノーマルへ切り替える
                this.StartCoroutine(changeToNormal());
            }
        }

        /// <summary>
        /// Same flow as OnNormalMode, for the elite tab.
        /// </summary>
        public void OnEliteMode()
        {
            if (m_is_able_refresh == true)
            {
                m_is_able_refresh = false;

                // SE
                CommonSE.PlaySelect();

                // 既にエリートならなにもしない
                if (m_mode == MenuQuestMode.ELITE)
                {
                    m_is_able_refresh = true;
                    return;
                }

                // 取得してからエリートへ切り替える
                this.StartCoroutine(changeToElite());
            }
        }

        /// <summary>
        /// Lets BaseWindow run the close. OnClosed is raised later from OnCloseEnd.
        /// </summary>
        public void OnClose()
        {
            GetComponent<BaseWindow>().OnClose();

            m_is_open = false;
        }

        /// <summary>
        /// On the first open this creates the adventure window and draws the current area. On later
        /// calls only the tab highlight is refreshed.
        /// </summary>
        public void OnOpenEnd()
        {
            if (m_is_open == false)
            {
                /*
                 * 初回のみ ADVのウィンドウを生成しておく処理
                 */

                m_is_open = true;

                /* Window を生成する */
                m_adv_manager = AdventureManager.Instantiate(AdventureManager.Type.OUTLINE);

                /* 生成した Windowは常設UIの下の階層に入る */
                var main_go = ResidentUI2D.GetMainGameObject();
                // The adventure window is moved under the resident UI's "Middle" child as its last
                // sibling, but only when the resident main object exists.
                if (main_go)
                {
                    var main_rt = main_go.GetComponent<RectTransform>();
                    var parent = main_rt.FindChild("Middle").GetComponent<RectTransform>();

                    m_adv_manager.GetComponent<RectTransform>().SetParent(parent, false);
                    m_adv_manager.transform.SetAsLastSibling();
                }

                /* Area 内のクエストが登場する */
                this.StartCoroutine(refreshRows(m_mode, m_area));

                // リトライ時に情報出す
                if (GameParameter.GetInstance().QuestInfo.IsReturnedBattle == true &&
                    GameParameter.GetInstance().QuestInfo.IsRetry == true)
                {
                    // When returning from a battle marked as a retry, the quest info window is
                    // reopened. This follows QuestId, which onSelected set before the battle.
                    var window = MenuQuestInfoManager.InstantiateQuest();
                }

                // 直前に戦闘してきた場合はフラグを戻す
                GameParameter.GetInstance().QuestInfo.IsReturnedBattle = false;
            }
            else
            {
                // 編成タブのラベル色を更新
                if (m_mode == MenuQuestMode.NORMAL)
                {
                    m_tab_normal.GetComponent<Animator>().SetBool("Selected", true);
                    m_tab_elite.GetComponent<Animator>().SetBool("Selected", false);
                }
                else if (m_mode == MenuQuestMode.ELITE)
                {
                    m_tab_normal.GetComponent<Animator>().SetBool("Selected", false);
                    m_tab_elite.GetComponent<Animator>().SetBool("Selected", true);
                }
            }
        }

        public void OnCloseEnd()
        {
            OnClosed.Invoke();
        }

        #endregion

        #region "Unity Hooks"

        /// <summary>
        /// Both navigation buttons start hidden. refreshRows shows them once it knows the area
        /// bounds.
        /// </summary>
        private void Awake()
        {
            // 戻るボタン
            m_area_info.m_prev_button.SetActive(false);

            // 進むボタン
            m_area_info.m_next_button.SetActive(false);
        }

        /// <summary>
        /// Start runs after Instantiate has filled the opening mode, so this loop requests only the
        /// mode that is still null.
        /// </summary>
        private void Start()
        {
            // データが無ければ貰う
            for (int i = 0; i < 2; i++)
            {
                if (m_quest_status_data[i] == null)
                {
                    var json_send = new ApiArrowQuestStatusSend.JSONData();
                    var json_recv = new ApiArrowQuestStatusReceive.JSONData();
                    // Kind is i plus one, so index 0 asks for kind 1 (normal) and index 1 asks for
                    // kind 2 (elite).
                    json_send.kind = i + 1; // quest/status:関連パネルの Kindは 1崎始まりなので 1を加算

                    var http = HTTPConnection.Run("quest/status", json_send, json_recv);
                    {
                        // A copy of i for the callback, so each listener writes to its own slot
                        // and not to the loop variable's final value.
                        var mode = i;
                        http.OnSuccess.AddListener(y =>
                        {
                            var data = http.Responce as ApiArrowQuestStatusReceive.JSONData;
                            // Filling the slot releases changeToNormal or changeToElite if that
                            // coroutine is waiting on it.
                            m_quest_status_data[mode] = data;
                            // 戻り値のポインタが変わることが考えられるので
                            if (mode == 0)
                            {
                                GameParameter.GetInstance().QuestInfo.QuestNormalAreaData = data;
                                var x = Enumerable.Count(m_quest_status_data[mode].areas) - 1;
                                // Sets the remembered area for the fetched mode to its last area,
                                // so the first switch to that tab opens at the newest area.
                                this.setLastAreaIndex(MenuQuestMode.NORMAL, x);
                            }
                            else if (mode == 1)
                            {
                                GameParameter.GetInstance().QuestInfo.QuestEliteAreaData = data;
                                var x = Enumerable.Count(m_quest_status_data[mode].areas) - 1;
                                this.setLastAreaIndex(MenuQuestMode.ELITE, x);
                            }
                        });
                    }
                }
            }

            // 編成タブのラベル色を更新
            if (m_mode == MenuQuestMode.NORMAL)
            {
                m_tab_normal.GetComponent<Animator>().SetBool("Selected", true);
                m_tab_elite.GetComponent<Animator>().SetBool("Selected", false);
            }
            else if (m_mode == MenuQuestMode.ELITE)
            {
                m_tab_normal.GetComponent<Animator>().SetBool("Selected", false);
                m_tab_elite.GetComponent<Animator>().SetBool("Selected", true);
            }
        }

        private void Update()
        {
        }

        /// <summary>
        /// Destroys the adventure window this list owns and releases the bundle requested in
        /// Instantiate.
        /// </summary>
        private void OnDestroy()
        {
            if (m_adv_manager != null)
            {
                Destroy(m_adv_manager.gameObject);
                m_adv_manager = null;
            }

            // ダウンロードした情報を削除
            AssetCacheManager.RequestUnload(AssetCacheManager.GroupID.NONE, ASSET_BUNDLE_NAME);
        }

        #endregion

        #region "Privates"

        /* 最上段のステージ番号 */
        private int topAreaNormal
        {
            // Encodes the furthest normal stage as area * 100 + stage, both one-based. For
            // example, 4 areas with 6 stages in the last area gives 406.
            get
            {
                var qi = GameParameter.GetInstance().QuestInfo;
                int last_area = qi.QuestNormalAreaData.areas.Count;
                int last_stage = qi.QuestNormalAreaData.areas[last_area - 1].stages.Count;
                return last_area * 100 + last_stage;
            }
        }

        /// <summary>
        /// Handles a row tap. Elite stages are gated by normal progress. The stage id's area * 100
        /// + stage part is compared with topAreaNormal, and past that point the stage is refused.
        /// </summary>
        private void onSelected(
            int stage_id)
        {
            var qi = GameParameter.GetInstance().QuestInfo;

            // Stage ids use (mode + 1) * 100000 + area * 100 + stage. A leading 2 therefore marks
            // an elite stage.
            if (stage_id / 100000 == (int)MenuQuestMode.ELITE + 1)
            {
                // For the elite stage that matches the newest normal stage, play is allowed only
                // if that normal stage has at least one star. For example, elite 200406 checks
                // normal area 4, stage 6.
                if (stage_id % 100000 == topAreaNormal)
                {
                    int _tmp_last_stage = topAreaNormal / 100;
                    int _tmp_last_stage_num = topAreaNormal % 100;
                    if (qi.QuestNormalAreaData.areas[_tmp_last_stage - 1].stages[_tmp_last_stage_num - 1].star == 0)
                    {
                        MessageBox.Instantiate(new MessageBox.Arg(LocalizeTable.GetText("QUEST_MAP_HARD_ERR"))
                            .SetFrameType("BasicOk").SetCancelable(false));

                        return;
                    }
                }

                if (stage_id % 100000 > topAreaNormal)
                {
                    MessageBox.Instantiate(new MessageBox.Arg(LocalizeTable.GetText("QUEST_MAP_HARD_ERR"))
                            .SetFrameType("BasicOk").SetCancelable(false));

                    return;
                }
            }

            setLastAreaIndex(m_mode, m_area);
            // Stores the chosen stage in QuestInfo before the quest info window opens. The
            // battle-return handling in Instantiate and OnOpenEnd reads it later.
            qi.QuestId = stage_id;

            var menu = MenuQuestInfoManager.InstantiateQuest();
        }

        ////////////////////////////////////////
        private void setLastAreaIndex(MenuQuestMode mode, int area_index)
        {
            var qi = GameParameter.GetInstance().QuestInfo;

            if (mode == MenuQuestMode.NORMAL)
            {
                qi.LastQuestNormalAreaIndex = area_index;
            }
            else if (mode == MenuQuestMode.ELITE)
            {
                qi.LastQuestEliteAreaIndex = area_index;
            }
        }

        /// <summary>
        /// Returns the remembered area index for the mode, falling back to 1 when the mode is
        /// neither normal nor elite.
        /// </summary>
        private int getLastAreaIndex(MenuQuestMode mode)
        {
            var qi = GameParameter.GetInstance().QuestInfo;

            if (mode == MenuQuestMode.NORMAL)
            {
                return qi.LastQuestNormalAreaIndex;
            }
            else if (mode == MenuQuestMode.ELITE)
            {
                return qi.LastQuestEliteAreaIndex;
            }

            return 1;
        }

        /// <summary>
        /// Redraws the list for one area. It waits for the image bundle, updates the header, hides
        /// old rows for a frame, and groups stages into rows that end at boss stages. Rows are
        /// drawn newest first, one per frame. It then may start chapter adventures and tutorial
        /// focus, and finally reopens the refresh gate.
        /// </summary>
        private IEnumerator refreshRows(
            MenuQuestMode mode,
            int area)
        {
            // ダウンロードが終了するまで待つ
            while (true)
            {
                var dl_status = AssetCacheManager.GetAssetBundleDLStatus(ASSET_BUNDLE_NAME);
                // Any status other than DOWNLOADING ends the wait, so a finished download and an
                // idle state both let drawing go on.
                if (dl_status != AssetCacheManager.DLStatus.DOWNLOADING)
                {
                    break;
                }
                yield return null;
            }

            // 戻るボタン
            m_area_info.m_prev_button.SetActive((0 < area));

            // 進むボタン
            m_area_info.m_next_button.SetActive((area + 1 < Enumerable.Count(m_quest_status_data[(int)mode].areas)));

            // For example, area index 2 gives the key QUEST_AREA_003_TITLE_NO_CHAPTER and chapter
            // number 3.
            string title_id = string.Format("QUEST_AREA_{0:000}_TITLE_NO_CHAPTER", area + 1);
            m_area_info.m_title.text = LocalizeTable.GetText(title_id);
            m_area_info.m_chaptor.text = string.Format(LocalizeTable.GetText("QUEST_AREA_CHAPTER_NUM"), area + 1);

            // 消去（例外を防ぐため、一度全部消してから表示を行う)
            foreach (Transform child in m_list)
            {
                child.gameObject.SetActive(false);
            }
            // Waits one frame with every old row hidden before any row is reused.
            yield return null;

            var stages = m_quest_status_data[(int)mode].areas[area].stages;
            var stage_count = Enumerable.Count(stages);

            // エリア内のステージ一覧辞書作成
            var rows_dict = new Dictionary<int, StageInfo>();
            int small_stage_count = 0;
            int cleared_stage_count = 0;
            for (int stage = 0; stage < stage_count; stage++)
            {
                // For example, normal mode, area index 2 and stage index 4 give 100000 + 300 + 5 =
                // 100305.
                var stage_id =
                    (((int)mode + 1) * 100000 +
                    (area + 1) * 100 +
                    (stage + 1));

                // Counted before the boss check, so a cleared boss adds to its own group's cleared
                // count.
                cleared_stage_count += stages[stage].star > 0 ? 1 : 0;

                var data = GameConstParameter.GetInstance().CampaignData[stage_id];
                // Each boss stage closes a group. For example, N, N, B gives one row keyed by the
                // boss id with small count 2, and both counters start again from zero.
                if(data.StageType == (int)CampaignStageType.BOSS)
                {
                    rows_dict.Add(stage_id, new StageInfo(small_stage_count, cleared_stage_count));
                    small_stage_count = 0;
                    cleared_stage_count = 0;
                }
                else
                {
                    small_stage_count++;
                }
            }

            // ボスステージで終わっていなかったら、最後にボスステージを追加
            if (small_stage_count != 0)
            {
                var stage_id = (((int)mode + 1) * 100000 + (area + 1) * 100 + (stage_count));
                for (int stage = stage_count; ; stage++)
                {
                    var next_stage_id =
                        (((int)mode + 1) * 100000 +
                        (area + 1) * 100 +
                        (stage + 1));

                    var data = GameConstParameter.GetInstance().CampaignData[next_stage_id];
                    if (data.StageType == (int)CampaignStageType.BOSS)
                    {
                        rows_dict.Add(stage_id, new StageInfo(small_stage_count, cleared_stage_count));
                        small_stage_count = 0;
                        break;
                    }
                    else
                    {
                        small_stage_count++;
                    }
                }
            }

            // 辞書データを変換
            var rows = rows_dict.ToList();
            // Sorts by descending key, so the highest stage id is the top row.
            rows.Sort((y, x) => (x.Key - y.Key));

            // クエストパネル表示を更新
            int used_count = 0;
            int child_count = m_list.transform.childCount;

            bool top_stage_flag = true;
            foreach (var row in rows)
            {
                GameObject new_obj = null;

                // 使い回せるなら
                if (used_count < child_count)
                {
                    new_obj = m_list.GetChild(used_count).gameObject;
                    new_obj.SetActive(true);
                }
                else
                {
                    new_obj = Instantiate(m_list_row) as GameObject;
                    new_obj.GetComponent<Transform>().SetParent(m_list, false);
                }

                var row_component = new_obj.GetComponent<MenuQuestListRow>();
                row_component.Clear();
                row_component.OnSelected.AddListener(onSelected);
                var stage_id = row.Key;
                row_component.StageId = stage_id;
                row_component.SmallStageCount = row.Value.small_stage_count;
                row_component.ClearedStageCount = row.Value.cleared_stage_count;
                // The stage's star count is looked up from the last two digits of the key. For
                // example, key 100305 reads stages[4].
                row_component.ClearStarCount = stages[(stage_id % 100) - 1].star;
                // Counts down from the number of rows, so the top row gets the highest index and
                // the bottom row gets 1.
                row_component.StageIndex = Enumerable.Count(rows) - used_count;
                row_component.GetImageName = m_adv_manager.GetCharaAbbreviation;
                row_component.Refresh();
                used_count++;

                // In the last area the NEW icon goes only to the first row from the top with zero
                // stars, and later rows are left alone. In other areas the flag never clears, so
                // every row's icon is turned off.
                if (top_stage_flag == true)
                {
                    bool is_last_area = (area + 1 == Enumerable.Count(m_quest_status_data[(int)mode].areas));

                    if (is_last_area == true)
                    {
                        if (row_component.ClearStarCount == 0)
                        {
                            row_component.SetNewIcon(true);
                            top_stage_flag = false;
                        }
                    }
                    else
                    {
                        // NEWアイコンを消す
                        row_component.SetNewIcon(false);
                    }

                }

                // ノーマル/エリートでフレームの色を変えるよ
                row_component.SetPlateImage((int)mode + 1);

                yield return null;  // 表示飛ばし対策で、毎台ごとに表示切り替え

            }

            // Chapter adventures play only while the current mode is normal. The ids are built as
            // "1" + three-digit area + "00" for the start and "99" for the end. For example, area
            // index 2 gives 100300 and 100399.
            if (m_mode == MenuQuestMode.NORMAL)
            {
                // 最終エリアで最初にクリアしたステージを取得
                var areas = m_quest_status_data[(int)mode].areas;
                var top_stage = areas.Last().stages.FirstOrDefault(x => (0 < x.star));

                // エリアの最初のステージを途中離脱している場合、チャプター開始アドベンチャーを再生する
                string first_id = ((int)MenuQuestMode.NORMAL + 1).ToString() + (area + 1).ToString("D3") + "00";
                if (AdventureManager.IsPlayedOnce(first_id, AdventureSituation.TimingType.CHAPTER_START) == false)
                {
                    startADV(first_id, AdventureSituation.TimingType.CHAPTER_START);
                }

                // エリアの全てのステージをクリアした場合、チャプター終了アドベンチャーを再生する
                bool is_all_stage_cleared = areas[area].stages.All(x => (x.star != 0));
                // All stages of this area need a nonzero star count for the chapter end scene to
                // be considered.
                if (is_all_stage_cleared == true)
                {
                    string last_id = ((int)MenuQuestMode.NORMAL + 1).ToString() + (area + 1).ToString("D3") + "99";
                    if (AdventureManager.IsPlayedOnce(last_id, AdventureSituation.TimingType.CHAPTER_END) == false)
                    {
                        startADV(last_id, AdventureSituation.TimingType.CHAPTER_END);
                    }
                }
            }

            // チュートリアル
            if (TutorialManager.IsComplete(TutorialManager.Id.STORY_QUEST) == false)
            {
                foreach (Transform child in m_list)
                {
                    var row = child.gameObject.GetComponent<MenuQuestListRow>();
                    // With the story tutorial unfinished, the row for stage 100102 (normal, area
                    // 1, stage 2) becomes the tutorial target. Scrolling stays off so that row
                    // stays in view.
                    if (row.StageId == 100102)
                    {
                        row.SetTutorialTargetButton();
                        // チュートリアルが終わるまでスクロールは禁止
                        m_scroll_rect.enabled = false;
                        break;
                    }
                }
            }
            else
            {
                // チュートリアルが終わったらスクロールを戻す
                m_scroll_rect.enabled = true;
            }

            // スクロールバーの表示/非表示
            m_scroll_bar.gameObject.SetActive((m_scroll_bar.size < 0.99f));

            m_is_able_refresh = true;
        }


        /// <summary>
        /// Waits until Start's request has filled the normal slot, then restores that mode's
        /// remembered area and redraws. The gate stays closed until refreshRows reopens it.
        /// </summary>
        private IEnumerator changeToNormal()
        {
            // データを取得するまで待つ
            while(m_quest_status_data[(int)MenuQuestMode.NORMAL] == null)
            {
                yield return null;
            }

            // 情報更新
            m_mode = MenuQuestMode.NORMAL;
            var qi = GameParameter.GetInstance().QuestInfo;

            // 開いていたエリアを持ってくる
            m_area = getLastAreaIndex(MenuQuestMode.NORMAL);

            // 編成タブのラベル色を更新
            m_tab_normal.GetComponent<Animator>().SetBool("Selected", true);
            m_tab_elite.GetComponent<Animator>().SetBool("Selected", false);

            // 一覧更新
            this.StartCoroutine(refreshRows(m_mode, m_area));
        }

        /// <summary>
        /// Elite counterpart of changeToNormal, waiting on the elite slot filled by Start.
        /// </summary>
        private IEnumerator changeToElite()
        {
            // データを取得するまで待つ
            while (m_quest_status_data[(int)MenuQuestMode.ELITE] == null)
            {
                yield return null;
            }

            // 情報更新
            m_mode = MenuQuestMode.ELITE;
            var qi = GameParameter.GetInstance().QuestInfo;

            // 開いていたエリアを持ってくる
            m_area = getLastAreaIndex(MenuQuestMode.ELITE);

            // 編成タブのラベル色を更新
            m_tab_normal.GetComponent<Animator>().SetBool("Selected", false);
            m_tab_elite.GetComponent<Animator>().SetBool("Selected", true);

            // 一覧更新
            this.StartCoroutine(refreshRows(m_mode, m_area));
        }

        /// <summary>
        /// Closes the refresh gate and reopens it from the adventure window's EndEvent. It creates
        /// and parents the adventure window if needed, as OnOpenEnd does. Playback starts only when
        /// the manager has a scenario for the id.
        /// </summary>
        private void startADV(
            string quest_id,
            AdventureSituation.TimingType timing)
        {
            m_is_able_refresh = false;

            if (this.m_adv_manager == null)
            {
                /* Window を生成する */
                this.m_adv_manager = AdventureManager.Instantiate(AdventureManager.Type.OUTLINE);

                /* 生成した Windowは常設UIの下の階層に入る */
                var main_go = ResidentUI2D.GetMainGameObject();
                if (main_go)
                {
                    var main_rt = main_go.GetComponent<RectTransform>();
                    var parent = main_rt.FindChild("Middle").GetComponent<RectTransform>();

                    m_adv_manager.GetComponent<RectTransform>().SetParent(parent, false);
                    m_adv_manager.transform.SetAsLastSibling();
                }
            }

            // 再生終了処理
            this.m_adv_manager.EndEvent.AddListener(() =>
            {
                m_is_able_refresh = true;
            });

            if (m_adv_manager.HasScenario(quest_id) == true)
            {
                m_adv_manager.LoadCache(quest_id);
                m_adv_manager.StartPlay(quest_id, timing);
            }
        }

        /// <summary>
        /// Clears the adventure cache and hides the window before destroying it, then drops the
        /// reference so the manager can be created again later.
        /// </summary>
        private void disappearADVWindow()
        {
            if (m_adv_manager != null)
            {
                m_adv_manager.ClearCache();
                m_adv_manager.Disappear();
                Destroy(m_adv_manager.gameObject);
                m_adv_manager = null;
            }
        }

        #endregion
    }

}
