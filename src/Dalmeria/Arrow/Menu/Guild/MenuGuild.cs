/*
 * Runs the guild screen. It is built from a prefab, fetches the player's guild status, and shows
 * either a member top page or a not-affiliated page. It also wraps the guild and raid server
 * requests in Start* methods. Creation runs in this order: Instantiate (Awake creates ShareInfo
 * and the GuildManager), then setArg attaches the parent, then Start runs setup, which requests
 * the status and builds the first page. Most Start* methods show an input mask, call the matching
 * GuildManager request, copy the reply into the shared InMenuShareInfo, hide the mask and report
 * success to an optional callback. Some replies are also cached in GameParameter's QuestInfo.
 * Destroying the object fires OnFinished.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Json.Extension;

namespace Dalmeria.Arrow.Menu.Guild
{
    /// <summary>
    /// ギルド画面のメニューコンポーネント
    /// </summary>
    public class MenuGuild : MonoBehaviour
    {
        #region Const/static
        /// <summary>
        /// このクラスのPrefabのパス
        /// </summary>
        private const string PREFAB_PATH = "Menu/Guild/Prefabs/MenuGuild";

        #endregion

        #region Enum/Sub-Class
        /// <summary>
        /// 引数を表すクラス
        /// </summary>
        [Serializable]
        public class Arg
        {
            /// <summary>
            /// 表示タイプ
            /// </summary>
            public enum MenuDispType
            {
                /// <summary>
                /// ギルド情報画面表示
                /// </summary>
                GUILD_EDIT = 0,
            };

            #region members
            /// <summary>
            /// Parent that setArg attaches the menu to; when it is null the menu stays at the scene
            /// root.
            /// </summary>
            [SerializeField]
            private RectTransform m_parent = null;
            /// <summary>参照：MenuGuild.Parent</summary>
            public RectTransform Parent { get { return m_parent; } private set { m_parent = value; } }

            /// <summary>
            /// Display type; MenuDispType has a single value, GUILD_EDIT.
            /// </summary>
            [SerializeField]
            private MenuDispType m_menu_type = default(MenuDispType);
            /// <summary>参照：MenuGuild.MenuType</summary>
            public MenuDispType MenuType { get { return m_menu_type; } private set { m_menu_type = value; } }

            /// <summary>
            /// Starts as an empty event rather than null, so AddOnFinished and MenuGuild.OnFinished
            /// can add listeners without a null check.
            /// </summary>
            [SerializeField]
            private MenuGuild.OnFinishedEvent m_on_finished = new OnFinishedEvent();
            /// <summary>参照：MenuGuild.OnFinished</summary>
            public MenuGuild.OnFinishedEvent OnFinished { get { return m_on_finished; } set { m_on_finished = value; } }
            #endregion
            
            #region methods

            /// <summary>親設定</summary>
            public Arg SetParent(RectTransform parent)
            {
                // Each setter returns this so calls can be chained, e.g. new
                // Arg().SetParent(p).AddOnFinished(f), before the Arg is passed to Instantiate.
                this.Parent = parent;
                return this;
            }

            /// <summary>メニュータイプの設定</summary>
            public Arg SetMenuType(MenuDispType mtype)
            {
                this.MenuType = mtype;
                return this;
            }

            /// <summary>終了時に呼ばれる関数を登録</summary>
            public Arg AddOnFinished(UnityAction call)
            {
                // Listeners added here run from MenuGuild.OnDestroy, because MenuGuild.OnFinished
                // forwards to this same event.
                this.OnFinished.AddListener(call);
                return this;
            }
            #endregion
        }

        /// <summary>
        /// イベント登録用クラス
        /// </summary>
        [Serializable]
        public class OnFinishedEvent : UnityEvent
        {
            /// <summary>
            /// A named serializable UnityEvent type, so Arg can hold it as a serialized field and
            /// expose it through MenuGuild.OnFinished.
            /// </summary>
            public OnFinishedEvent()
                : base()
            {
            }
        }

        /// <summary>
        /// メニュー共有情報クラス
        /// </summary>
        public class InMenuShareInfo
        {
            /// <summary>
            /// Holds the data the guild pages share, filled by the Start* callbacks. MyInfo
            /// dereferences GuildData, so it throws while GuildData is null, and it returns null
            /// when the account's user ID is not among Members. The Cheer* values and
            /// GemCheerEnabled are read live from the game parameters on every access rather than
            /// stored.
            /// </summary>
            public InMenuShareInfo()
            {
                GuildData = null;
                // Arrays start empty rather than null, so readers can use Length before the first
                // request. A later reply may still replace them with null. MyUnitList gets no
                // initial value and stays null until a unit list request.
                GuildList = new GuildInfo[0];
                ApplicantList = new ApplicantInfo[0];
                MyMercenaryList = new MercenaryInfo[0];
                AllMercenaryList = new MercenaryInfo[0];
                SearchGuildId = 0;
                // Stays null until a guild status reply sets it.
                ApplyGuildDataList = null;
                GuildBuyGem = 0;
            }

            #region properties
            /// <summary>ギルドのステータス</summary>
            public GuildDetail GuildData { get; set; }

            /// <summary>ギルドリスト</summary>
            public GuildInfo[] GuildList { get; set; }

            /// <summary>申請者のリスト</summary>
            public ApplicantInfo[] ApplicantList { get; set; }

            /// <summary>指定ギルドID検索のID</summary>
            public int SearchGuildId { get; set; }

            /// <summary>応援可能数 所属団員に応援しても減らない</summary>
            public int TodayRespectCount { get; set; }
            /// <summary>最大応援可能数／今日</summary>
            public int MaxRespectCount { get; set; }
            /// <summary>毎日受け取れる応援パス報酬量</summary>
            public int RespectReward { get; set; }

            /// <summary>派遣中一覧</summary>
            public MercenaryInfo[] MyMercenaryList { get; set; }

            /// <summary>傭兵一覧(派遣開始画面)</summary>
            public MercenaryInfo[] AllMercenaryList { get; set; }

            /// <summary>派遣可能ユニット一覧</summary>
            public MercenaryInfo[] MyUnitList { get; set; }

            /// <summary>テンプレチェック用 ユーザーＩＤ</summary>
            public long MyUserId { get { return GameParameter.GetInstance().AccountInfo.UserId; } }
            /// <summary>テンプレチェック用 ギルドメンバデータ</summary>
            public GuildMemberInfo MyInfo { get { return GuildData.Members.FirstOrDefault(e => e.UserID == MyUserId); } }

            /// <summary>無料応援数</summary>
            public int CheerFreePay { get { return GameConstParameter.GetInstance().GameInfo.CheerFreePay; } }
            /// <summary>無料回復量</summary>
            public int CheerFreeRecover { get { return GameConstParameter.GetInstance().GameInfo.CheerFreeRecover; } }
            /// <summary>トール応援数</summary>
            public int CheerTollPay { get { return GameConstParameter.GetInstance().GameInfo.CheerTollPay; } }
            /// <summary>トール回復量</summary>
            public int CheerTollRecover { get { return GameConstParameter.GetInstance().GameInfo.CheerTollRecover; } }
            /// <summary>ジェム応援数</summary>
            public int CheerGemPay { get { return GameConstParameter.GetInstance().GameInfo.CheerGemPay; } }
            /// <summary>ジェム回復量</summary>
            public int CheerGemRecover { get { return GameConstParameter.GetInstance().GameInfo.CheerGemRecover; } }
            /// <summary>傭兵派遣最大数</summary>
            public int MercenaryMax { get; set; }
            /// <summary>ジェム応援権利</summary>
            public bool GemCheerEnabled { get { return GameParameter.GetInstance().UserInfo.VipLevel >= GameConstParameter.GetInstance().GameInfo.CheerGemLevel; } }

            /// <summary>最後に受け取った報酬</summary>
            public MercenaryReward MercenaryReward { get; set; }

            /// <summary>ギルド所属申請中のギルドリスト</summary>
            public List<GuildInfo> ApplyGuildDataList { get; set; }

            /// <summary>ギルド加入に必要なジェム</summary>
            public int GuildBuyGem { get; set; }
            #endregion
        }
        #endregion

        #region Unity Inspector params
        /// <summary>
        /// Serialized on the prefab, but Instantiate replaces it through setArg before Start runs.
        /// </summary>
        [SerializeField]
        private Arg m_arg = null;

        /// <summary>
        /// Shown or hidden through SetRetrunButtonActive.
        /// </summary>
        [SerializeField]
        private GameObject m_return_button_go = null;
        [SerializeField]
        private bool m_is_frame_display = false;
        [SerializeField]
        private bool m_is_text_display = false;

        /// <summary>
        /// Prefab handed to MenuGuildTop.Arg when the member top page is built.
        /// </summary>
        [SerializeField]
        private GameObject m_toppage_prefab = null;
        /// <summary>
        /// Container for whichever top page createOrUpdateTopPage builds.
        /// </summary>
        [SerializeField]
        private RectTransform m_page_parent = null;
        [SerializeField]
        private RectTransform m_dialog_parent = null;
        /// <summary>
        /// Input blocker. It is shown while a server request is pending and hidden again in the
        /// request's callback.
        /// </summary>
        [SerializeField]
        private GameObject m_inputmask_go = null;
        #endregion

        #region メンバ変数
        /// <summary>
        /// Button cool-down counter. At 0 a press is accepted; SetButtonDelay sets it to 2 and
        /// procSetButtonDelay counts it back to 0.
        /// </summary>
        private int m_set_button_delay_ct = 0;

        /// <summary>
        /// The two page references are mutually exclusive: createOrUpdateTopPage destroys one
        /// before it creates the other.
        /// </summary>
        private MenuGuildTop m_menu_guild_top = null;
        private MenuGuildNotAffiliation m_menu_guild_not_affiliation = null;

        /// <summary>ギルドのサーバー通信を行うコンポーネント</summary>
        private GuildManager m_server = null;
        #endregion

        /// <summary>
        /// Private, so outside code cannot write new MenuGuild(); instances come from the prefab
        /// through Instantiate.
        /// </summary>
        private MenuGuild()
        {
        }

        #region プロパティ
        /// <summary>
        /// Reads through m_arg, so it throws if no Arg has been set.
        /// </summary>
        public RectTransform Parent { get { return m_arg.Parent; } }
        public bool IsFrameDisplay
        {
            get { return m_is_frame_display; }
            set { m_is_frame_display = value; }
        }
        public bool IsTextDisplay
        {
            get { return m_is_text_display; }
            set { m_is_text_display = value; }
        }
        public RectTransform PageParent
        {
            get { return m_page_parent; }
            set { m_page_parent = value; }
        }
        public RectTransform DialogParent
        {
            get { return m_dialog_parent; }
            set { m_dialog_parent = value; }
        }

        /// <summary>終了時に呼ばれるイベント</summary>
        public OnFinishedEvent OnFinished
        {
            // Forwards to the Arg's event. Listeners attached to Arg before Instantiate and
            // listeners added here share one list.
            get { return m_arg.OnFinished; }
            set { m_arg.OnFinished = value; }
        }

        /// <summary>共有情報</summary>
        public InMenuShareInfo ShareInfo { get; protected set; }
        #endregion

        #region Instantiate/Destroy
        /// <summary>画面を開く</summary>
        public static MenuGuild Instantiate(Arg arg)
        {
            // ゲームオブジェクト生成
            GameObject obj = GameObject.Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
            // Awake has already run inside GameObject.Instantiate, so ShareInfo and m_server exist
            // before setArg is called. If the resource is not a GameObject, the as cast gives null
            // and this line throws.
            MenuGuild com = obj.GetComponent<MenuGuild>();
            // Runs before Start, which Unity calls later, so the parent is attached before setup
            // requests the guild status.
            com.setArg(arg);
            return com;
        }

        /// <summary>画面を閉じる</summary>
        public static void Destroy(MenuGuild arg)
        {
            // Inside this class, Destroy(x) with a MenuGuild argument resolves to this overload.
            // It removes the whole game object, not just the component.
            Destroy(arg.gameObject);
        }
        #endregion

        #region Unity標準メソッド
        /// <summary>
        /// Runs during Instantiate, before setArg. This is where every instance gets its frame and
        /// text flags, a fresh ShareInfo and its own GuildManager.
        /// </summary>
        public void Awake()
        {
            this.IsFrameDisplay = true;
            this.IsTextDisplay = false;
            this.ShareInfo = new InMenuShareInfo();

            // Each menu gets its own GuildManager instance, which OnDestroy destroys together with
            // its game object.
            m_server = GuildManager.Instantiate();
        }

        // Use this for initialization
        public void Start()
        {
            // Deferred to Start so the Arg from setArg is in place when the first request starts.
            this.setup();
        }

        // Update is called once per frame
        public void Update()
        {
        }

        /// <summary>
        /// Runs whichever path destroyed the object: OnCloseEnd, OnClose without an Animator, or
        /// the static Destroy.
        /// </summary>
        public void OnDestroy()
        {
            if (m_server != null)
            {
                // Object.Destroy on the manager's game object. The field is nulled so no later
                // callback path uses the destroyed manager through it.
                Destroy(m_server.gameObject);
                m_server = null;
            }

            this.IsFrameDisplay = false;

            // Notifies every OnFinished listener, including those registered through
            // Arg.AddOnFinished.
            this.OnFinished.Invoke();
        }
        #endregion

        #region 遷移コールバック
        public void OnClose()
        {
            // With an Animator, closing only starts the Exit transition and hides text; the object
            // is destroyed later by OnCloseEnd. Without one it is destroyed at once.
            Animator anim = base.gameObject.GetComponent<Animator>();
            if (anim)
            {
                anim.enabled = true;
                anim.SetBool("Exit", true);
                this.IsTextDisplay = false;
            }
            else
            {
                // Resolves to the static Destroy(MenuGuild), so the whole game object goes. Unity
                // destroys at frame end, so the QuestInfo lines below still run.
                Destroy(this);
                // Drops the cached raid area, mercenary info and guild status, so the next
                // StartGuildStatus and StartGetRaidArea calls fetch fresh data.
                GameParameter.QuestInfoType qi = GameParameter.GetInstance().QuestInfo;
                qi.RaidArea = null;
                qi.MerInfo = null;
                qi.GuildStatus = null;
            }
        }

        /// <summary>
        /// Unlike OnReturnButtonClicked, this skips the button cool-down and plays no sound.
        /// </summary>
        public void OnBackButtonClicked()
        {
            this.OnClose();
        }

        /// <summary>
        /// Text display is enabled only after this call; OnClose turns it off again.
        /// </summary>
        public void OnOpenEnd()
        {
            this.IsTextDisplay = true;
        }

        /// <summary>
        /// Destroys the game object, which runs OnDestroy and fires OnFinished.
        /// </summary>
        public void OnCloseEnd()
        {
            Destroy(this.gameObject);
        }

        /// <summary>
        /// A second press while the cool-down counter is above zero is ignored, so OnClose cannot
        /// be entered twice from quick taps.
        /// </summary>
        public void OnReturnButtonClicked()
        {
            // ボタンを押すディレイ間隔をチェック
            if (!this.SetButtonDelay())
            {
                return;
            }

            // オーサリング側である程度決まるキャンセルSE
            PlayButtonSE_Cancel();

            this.OnClose();
        }
        #endregion

        #region Server Access
        /// <summary>ギルドステータス取得開始</summary>
        /// <param name="on_complete">取得完了(成否）</param>
        public void StartGuildStatus(UnityAction<bool> on_complete = null)
        {
            // Raised before either branch so input stays blocked whether the data comes from the
            // cache or the server.
            m_inputmask_go.SetActive(true);
            GameParameter.QuestInfoType qi = GameParameter.GetInstance().QuestInfo;
            // When returning from a battle, the status cached in QuestInfo is reused and the
            // server is not called; if nothing was cached, it is asked for as on a first open.
            if (qi.IsReturnedBattle && qi.GuildStatus != null)
            {
                // The same six ShareInfo fields are filled in the cache branch and the server
                // branch, so either path leaves ShareInfo in the same state.
                GuildStatus data = qi.GuildStatus;
                ShareInfo.GuildData = data.GuildDetail;
                ShareInfo.ApplyGuildDataList = data.ApplyGuilds;
                ShareInfo.GuildBuyGem = data.GuildBuyGem;
                ShareInfo.TodayRespectCount = data.RespectNum;
                ShareInfo.MaxRespectCount = data.RespectMax;
                ShareInfo.RespectReward = data.RecieveMoney;
                this.createOrUpdateTopPage();
                m_inputmask_go.SetActive(false);
                if (on_complete != null)
                {
                    on_complete(data != null);
                }
            }
            else
            {
                m_server.RequestGuildStatus((GuildStatus status) =>
                {
                    // Only the first status received is cached; later requests update ShareInfo
                    // but leave the cached copy unchanged.
                    if (qi.GuildStatus == null)
                    {
                        qi.GuildStatus = status;
                    }
                    // A failed request gives a null status: the page is left as it is and
                    // on_complete hears false.
                    if (status != null)
                    {
                        ShareInfo.GuildData = status.GuildDetail;
                        ShareInfo.ApplyGuildDataList = status.ApplyGuilds;
                        ShareInfo.GuildBuyGem = status.GuildBuyGem;
                        ShareInfo.TodayRespectCount = status.RespectNum;
                        ShareInfo.MaxRespectCount = status.RespectMax;
                        ShareInfo.RespectReward = status.RecieveMoney;
                        this.createOrUpdateTopPage();
                    }
                    m_inputmask_go.SetActive(false);
                    if (on_complete != null)
                    {
                        on_complete(status != null);
                    }
                });
            }
        }

        /// <summary>指定ギルドID検索開始</summary>
        /// <param name="on_complete">検索完了(成否）</param>
        public void StartGuildSearch(int searchGuildId, UnityAction<bool> on_complete)
        {
            // GuildList takes the reply as is, so after a failed search it becomes null;
            // on_complete tells the caller which case happened.
            m_inputmask_go.SetActive(true);
            m_server.RequestGuildSearch(searchGuildId, (GuildInfo[] list) =>
            {
                ShareInfo.GuildList = list;
                m_inputmask_go.SetActive(false);
                if (on_complete != null)
                {
                    on_complete(list != null);
                }
            });
        }

        /// <summary>ギルド応援状態取得開始</summary>
        /// <param name="on_complete">取得完了(成否）</param>
        public void StartRespectState(UnityAction<bool> on_complete)
        {
            m_inputmask_go.SetActive(true);
            // Uses ShareInfo.GuildData.GuildId, so GuildData must be set, normally by
            // StartGuildStatus, before this and the other guild-ID requests are made.
            m_server.RequestRespectState(ShareInfo.GuildData.GuildId, (bool result, int todayRespectCount, int maxRespectCount, int respectReward) =>
            {
                ShareInfo.TodayRespectCount = todayRespectCount;
                ShareInfo.MaxRespectCount = maxRespectCount;
                ShareInfo.RespectReward = respectReward;
                m_inputmask_go.SetActive(false);
                if (on_complete != null)
                {
                    on_complete(result);
                }
            });
        }

        /// <summary>ギルド応援開始</summary>
        /// <param name="on_complete">処理結果(成否）</param>
        public void StartRespect(long targetUserId, int type, UnityAction<bool> on_complete)
        {
            m_inputmask_go.SetActive(true);
            m_server.RequestRespect(targetUserId, type, (int today_respect_count, int max_respect_count) =>
            {
                m_inputmask_go.SetActive(false);
                // A negative count marks failure. For example, a reply of (-1, 0) leaves both
                // stored counts unchanged and reports false.
                if (today_respect_count >= 0)
                {
                    ShareInfo.TodayRespectCount = today_respect_count;
                    ShareInfo.MaxRespectCount = max_respect_count;
                }
                if (on_complete != null)
                {
                    on_complete(today_respect_count >= 0);
                }
            });
        }

        /// <summary>派遣中マイ傭兵一覧取得開始</summary>
        /// <param name="on_complete">取得完了(成否）</param>
        public void StartGetMyMercenaryList(UnityAction<bool> on_complete)
        {
            m_inputmask_go.SetActive(true);
            // On failure (mercs null) the previous MercenaryMax and MyMercenaryList are kept.
            m_server.RequestMyMercenaryList(ShareInfo.GuildData.GuildId, (int merc_max, MercenaryInfo[] mercs) =>
            {
                m_inputmask_go.SetActive(false);
                if (mercs != null)
                {
                    ShareInfo.MercenaryMax = merc_max;
                    ShareInfo.MyMercenaryList = mercs;
                }
                if (on_complete != null)
                {
                    on_complete(mercs != null);
                }
            });
        }

        /// <summary>傭兵一覧取得開始</summary>
        /// <param name="on_complete">取得完了(成否）</param>
        public void StartGetAllMercenaryList(UnityAction<bool> on_complete)
        {
            m_inputmask_go.SetActive(true);
            // Overwrites AllMercenaryList with the reply even when it is null.
            m_server.RequestAllMercenaryList(ShareInfo.GuildData.GuildId, false, (MercenaryInfo[] mercs) =>
            {
                ShareInfo.AllMercenaryList = mercs;
                m_inputmask_go.SetActive(false);
                if (on_complete != null)
                {
                    on_complete(mercs != null);
                }
            });
        }

        /// <summary>派遣可能ユニット一覧取得開始</summary>
        /// <param name="on_complete">取得完了(成否）</param>
        public void StartGetMyUnitListForMercenary(UnityAction<bool> on_complete)
        {
            m_inputmask_go.SetActive(true);
            // MyUnitList becomes the reply, which may be null; success is reported as a non-null
            // reply.
            m_server.RequestMyUnitListForMercenary(ShareInfo.GuildData.GuildId, (MercenaryInfo[] mercs) =>
            {
                ShareInfo.MyUnitList = mercs;
                m_inputmask_go.SetActive(false);
                if (on_complete != null)
                {
                    on_complete(mercs != null);
                }
            });
        }

        /// <summary>傭兵派遣開始</summary>
        /// <param name="unit_id">ユニットID</param>
        /// <param name="on_complete">処理結果(成否）</param>
        public void StartSendMercenary(int unit_id, UnityAction<bool> on_complete)
        {
            m_inputmask_go.SetActive(true);
            // Same update rule as StartGetMyMercenaryList: the lists change only when the reply
            // holds a list.
            m_server.RequestSendMercenary(ShareInfo.GuildData.GuildId, unit_id, (int merc_max, MercenaryInfo[] mercs) =>
            {
                m_inputmask_go.SetActive(false);
                if (mercs != null)
                {
                    ShareInfo.MercenaryMax = merc_max;
                    ShareInfo.MyMercenaryList = mercs;
                }
                if (on_complete != null)
                {
                    on_complete(mercs != null);
                }
            });
        }

        /// <summary>傭兵報酬取得開始</summary>
        /// <param name="unit_id">ユニットID</param>
        /// <param name="on_complete">処理結果(成否）</param>
        public void StartRecallMercenary(int unit_id, UnityAction<bool> on_complete)
        {
            m_inputmask_go.SetActive(true);
            // All three fields are overwritten with the reply. Success is judged by the reward
            // alone, not by the list.
            m_server.RequestRecallMercenary(ShareInfo.GuildData.GuildId, unit_id, (MercenaryReward reward, int merc_max, MercenaryInfo[] mercs) =>
            {
                ShareInfo.MercenaryReward = reward;
                ShareInfo.MercenaryMax = merc_max;
                ShareInfo.MyMercenaryList = mercs;
                m_inputmask_go.SetActive(false);
                if (on_complete != null)
                {
                    on_complete(reward != null);
                }
            });
        }

        /// <summary>ギルド申請者一覧取得開始</summary>
        /// <param name="on_complete">処理結果(成否）</param>
        public void StartGetApplicantList(UnityAction<bool> on_complete)
        {
            m_inputmask_go.SetActive(true);
            m_server.RequestApplicantList(ShareInfo.GuildData.GuildId, (ApplicantInfo[] applicants) =>
            {
                // The pending-applicant count follows the list length, for example 3 applicants
                // give ApplyUserNum 3, and a failed request gives 0.
                ShareInfo.GuildData.ApplyUserNum = (applicants != null) ? applicants.Length : 0;
                ShareInfo.ApplicantList = applicants;
                m_inputmask_go.SetActive(false);
                if (on_complete != null)
                {
                    on_complete(applicants != null);
                }
            });
        }

        /// <summary>申請者許可開始</summary>
        /// <param name="applicant">申請者データ <see cref="ApplicantInfo"/></param>
        /// <param name="is_permit">true:許可　false:拒否</param>
        /// <param name="on_complete">処理結果(成否）</param>
        public void StartPermitApplicant(ApplicantInfo applicant, bool is_permit, UnityAction<bool> on_complete)
        {
            m_inputmask_go.SetActive(true);
            // member_num is not used. A rejection changes nothing locally; only a permit that
            // succeeds updates MemberMax and appends the new member.
            m_server.RequestPermitApplicant(ShareInfo.GuildData.GuildId, applicant, is_permit, (bool result, int member_num, int member_max, GuildMemberInfo new_member) =>
            {
                m_inputmask_go.SetActive(false);
                if (result && is_permit)
                {
                    ShareInfo.GuildData.MemberMax = member_max;
                    if (new_member != null)
                    {
                        ShareInfo.GuildData.Members.Add(new_member);
                    }
                }
                if (on_complete != null)
                {
                    on_complete(result);
                }
            });
        }

        /// <summary>役職変更開始</summary>
        /// <param name="member">メンバーデータ <see cref="GuildMemberInfo"/></param>
        /// <param name="new_role">変更後の役職 <see cref="GuildMemberRole"/></param>
        /// <param name="on_complete">処理結果(成否）</param>
        public void StartChangeRole(GuildMemberInfo member, GuildMemberRole new_role, UnityAction<bool> on_complete)
        {
            m_inputmask_go.SetActive(true);
            m_server.RequestChangeRole(ShareInfo.GuildData.GuildId, member, new_role, (int member_num, int member_max, GuildMemberInfo new_member) =>
            {
                m_inputmask_go.SetActive(false);
                // Members is changed only when member_num is positive; a negative member_num is
                // passed on to on_complete as failure.
                if (member_num > 0)
                {
                    ShareInfo.GuildData.MemberMax = member_max;
                    switch (new_role)
                    {
                        case GuildMemberRole.DISMISS:   // 追放
                            {
                                // A dismissed member is found by the UserID of the member argument
                                // and removed from the local list.
                                GuildMemberInfo old = ShareInfo.GuildData.Members.FirstOrDefault(e => e.UserID == member.UserID);
                                if (old != null)
                                {
                                    ShareInfo.GuildData.Members.Remove(old);
                                }
                                break;
                            }
                        case GuildMemberRole.GUILD_MASTER:  // ギルドマスター
                            {
                                // A master transfer is applied as two edits. If A is master and B
                                // is promoted, A becomes MEMBER and B becomes GUILD_MASTER. This
                                // branch dereferences new_member, so it needs a non-null reply.
                                GuildMemberInfo old = ShareInfo.GuildData.Members.FirstOrDefault(e => e.Role == GuildMemberRole.GUILD_MASTER);
                                if (old != null)
                                {
                                    old.Role = GuildMemberRole.MEMBER;
                                }
                                GuildMemberInfo newer = ShareInfo.GuildData.Members.FirstOrDefault(e => e.UserID == new_member.UserID);
                                if (newer != null)
                                {
                                    newer.Role = GuildMemberRole.GUILD_MASTER;
                                }
                                break;
                            }
                        default:    // 役職の入れ替え
                            {
                                // For other roles, the role the server returned is copied onto the
                                // matching local member.
                                GuildMemberInfo mem = ShareInfo.GuildData.Members.FirstOrDefault(e => e.UserID == new_member.UserID);
                                if (mem != null)
                                {
                                    mem.Role = new_member.Role;
                                }
                                break;
                            }
                    }
                }
                if (on_complete != null)
                {
                    on_complete(member_num >= 0);
                }
            });
        }

        /// <summary>ギルド設定開始</summary>
        /// <param name="message">ギルドひとことメッセージ</param>
        /// <param name="on_complete">処理結果(成否）</param>
        public void StartUpdateGuildMessage(string message, UnityAction<bool> on_complete)
        {
            // Builds a copy of the current settings and overrides only the message, so the other
            // settings are sent back unchanged.
            GuildInfo guild_info = new GuildInfo(ShareInfo.GuildData);
            guild_info.GuildMessage = message;
            this.startUpdateGuildSettings(guild_info, on_complete);
        }

        /// <summary>ギルド設定開始</summary>
        /// <param name="guild_icon">GuildIconId</param>
        /// <param name="country">CountryId</param>
        /// <param name="join_kind">JoinType</param>
        /// <param name="join_lebel">JoinLevel</param>
        /// <param name="on_complete">処理結果(成否）</param>
        public void StartUpdateGuildSettings(int guild_icon, int country, GuildJoinType join_kind, int join_lebel, UnityAction<bool> on_complete)
        {
            // Same copy-and-override approach as StartUpdateGuildMessage, but for icon, country,
            // join type and join level; the current message is kept.
            GuildInfo guild_info = new GuildInfo(ShareInfo.GuildData);
            guild_info.GuildIconId = guild_icon;
            guild_info.CountryId = country;
            guild_info.JoinType = join_kind;
            guild_info.JoinLevel = join_lebel;
            this.startUpdateGuildSettings(guild_info, on_complete);
        }

        /// <summary>ギルド設定開始</summary>
        /// <param name="on_complete">処理結果(成否）</param>
        private void startUpdateGuildSettings(GuildInfo guild_info, UnityAction<bool> on_complete)
        {
            m_inputmask_go.SetActive(true);
            // Shared by both public settings calls. A reply of null means failure and leaves
            // GuildData untouched.
            m_server.RequestEditGuildSettings(guild_info, (GuildInfo new_guild_info) =>
            {
                m_inputmask_go.SetActive(false);
                if (new_guild_info != null)
                {
                    // Copies back the five editable fields from the server's reply rather than the
                    // values sent, so GuildData matches what the server stored.
                    ShareInfo.GuildData.GuildMessage = new_guild_info.GuildMessage;
                    ShareInfo.GuildData.GuildIconId = new_guild_info.GuildIconId;
                    ShareInfo.GuildData.CountryId = new_guild_info.CountryId;
                    ShareInfo.GuildData.JoinType = new_guild_info.JoinType;
                    ShareInfo.GuildData.JoinLevel = new_guild_info.JoinLevel;
                    // Assumes the member top page exists, which holds only while GuildData was
                    // non-null when the page was built.
                    m_menu_guild_top.UpdateDisplay();
                }
                if (on_complete != null)
                {
                    on_complete(new_guild_info != null);
                }
            });
        }

        /// <summary>ギルド解散開始</summary>
        /// <param name="on_complete">処理結果(成否）</param>
        public void StartBreakGuild(UnityAction<bool> on_complete)
        {
            m_inputmask_go.SetActive(true);
            m_server.RequestBreakGuild(ShareInfo.GuildData.GuildId, (bool result) =>
            {
                m_inputmask_go.SetActive(false);
                if (result)
                {
                    // Replaces GuildData with an empty, non-null GuildDetail.
                    // createOrUpdateTopPage is not called, so the top page stays and is redrawn
                    // with the empty detail.
                    ShareInfo.GuildData = new GuildDetail();
                    m_menu_guild_top.UpdateDisplay();
                }
                if (on_complete != null)
                {
                    on_complete(result);
                }
            });
        }

        /// <summary>ギルドメール送信開始</summary>
        /// <param name="subject">メールタイトル</param>
        /// <param name="body">メール本文</param>
        /// <param name="on_complete">処理結果(成否）</param>
        public void StartSendGuildMail(string subject, string body, UnityAction<bool> on_complete)
        {
            m_inputmask_go.SetActive(true);
            // Changes no local state; only the result is passed on.
            m_server.RequestSendGuildMail(ShareInfo.GuildData.GuildId, subject, body, (bool result) =>
            {
                m_inputmask_go.SetActive(false);
                if (on_complete != null)
                {
                    on_complete(result);
                }
            });
        }

        /// <summary>ギルドメンバー一覧取得開始</summary>
        /// <param name="on_complete">処理結果（成否）</param>
        public void StartGetMemberList(UnityAction<bool> on_complete)
        {
            m_inputmask_go.SetActive(true);
            m_server.RequestGetMemberList(ShareInfo.GuildData.GuildId, (List<GuildMemberInfo> result) =>
            {
                m_inputmask_go.SetActive(false);
                if (result != null)
                {
                    ShareInfo.GuildData.Members = result;
                }
                else
                {
                    // On failure the current member list is emptied rather than left as it was.
                    ShareInfo.GuildData.Members.Clear();
                }
                if (on_complete != null)
                {
                    on_complete(result != null);
                }
            });
        }

        /// <summary>ギルド新生申請人数取得開始</summary>
        /// <param name="on_complete">処理結果(成否）</param>
        public void StartGetNewApplyNum(UnityAction<bool> on_complete)
        {
            // Runs without the input mask.
            m_server.RequestGetNewApplyNum(ShareInfo.GuildData.GuildId, (int result) =>
            {
                // A negative reply counts as failure and resets the count to 0. For example, -1
                // gives ApplyUserNum 0 and false, while 4 gives ApplyUserNum 4 and true.
                if (result >= 0)
                {
                    ShareInfo.GuildData.ApplyUserNum = result;
                }
                else
                {
                    ShareInfo.GuildData.ApplyUserNum = 0;
                }
                if (on_complete != null)
                {
                    on_complete(result >= 0);
                }
            });
        }

        /// <summary>ギルド脱退開始</summary>
        /// <param name="on_complete">処理結果(成否）</param>
        public void StartDrawal(UnityAction<bool> on_complete)
        {
            // Runs without the input mask. On success, like StartBreakGuild, it replaces GuildData
            // with an empty GuildDetail and redraws the top page.
            m_server.RequestDrawal(ShareInfo.GuildData.GuildId, (bool result) =>
            {
                if (result)
                {
                    ShareInfo.GuildData = new GuildDetail();
                    m_menu_guild_top.UpdateDisplay();
                }
                if (on_complete != null)
                {
                    on_complete(result);
                }
            });
        }

        /// <summary>レイド進捗状況取得開始</summary>
        /// <param name="on_complete">取得完了(成否)</param>
        public void StartGetRaidArea(UnityAction<bool, ApiArrowRaidAreaReceive.JSONData> on_complete)
        {
            m_inputmask_go.SetActive(true);
            m_server.RequestReceiveRaidArea((bool result, ApiArrowRaidAreaReceive.JSONData on_received, MercenaryInfo[] mercs) =>
            {
                if (result)
                {
                    GameParameter.QuestInfoType qi = GameParameter.GetInstance().QuestInfo;
                    // Only the first raid area and mercenary info received are cached in
                    // QuestInfo; OnClose without an Animator clears them.
                    if (qi.RaidArea == null)
                    {
                        qi.RaidArea = on_received;
                        qi.MerInfo = mercs;
                    }
                    // ShareInfo's mercenary list is refreshed on every successful reply, cached or
                    // not.
                    ShareInfo.AllMercenaryList = mercs;
                    m_inputmask_go.SetActive(false);
                }
                if (on_complete != null)
                {
                    on_complete(result, on_received);
                }
            });
        }

        /// <summary>レイド系統進捗状況取得開始</summary>
        /// <param name="on_complete">取得完了(成否)</param>
        public void StartGetRaidOpenArea(int area, UnityAction<bool, ApiArrowRaidOpenReceive.JSONData> on_complete)
        {
            m_inputmask_go.SetActive(true);
            // A pure pass-through: result and data go to on_complete and ShareInfo is not touched.
            m_server.RequestReceiveOpenArea( area, (bool result, ApiArrowRaidOpenReceive.JSONData on_received) =>
            {
                m_inputmask_go.SetActive(false);
                if (on_complete != null)
                {
                    on_complete(result, on_received);
                }
            });
        }

        /// <summary>レイドリセット系統進捗状況取得開始</summary>
        /// <param name="on_complete">取得完了(成否)</param>
        public void StartGetRaidResetArea(int area, UnityAction<bool, ApiArrowRaidResetReceive.JSONData> on_complete)
        {
            m_inputmask_go.SetActive(true);
            // Changes no ShareInfo data; result and data go to on_complete unchanged.
            m_server.RequestReceiveResetArea(area, (bool result, ApiArrowRaidResetReceive.JSONData on_received) =>
            {
                if (result)
                {
                    m_inputmask_go.SetActive(false);
                }
                if (on_complete != null)
                {
                    on_complete(result, on_received);
                }
            });
        }

        /// <summary>レイド攻略状況取得開始</summary>
        /// <param name="on_complete">取得完了(成否)</param>
        public void StartGetRaidStageInfo(int area, int reset, UnityAction<bool, ApiArrowRaidStageReceive.JSONData> on_complete)
        {
            m_inputmask_go.SetActive(true);
            // Changes no ShareInfo data; result and data go to on_complete unchanged.
            m_server.RequestReceiveStageInfo(area, reset, (bool result, ApiArrowRaidStageReceive.JSONData on_received) =>
            {
                if (result)
                {
                    m_inputmask_go.SetActive(false);
                }
                if (on_complete != null)
                {
                    on_complete(result, on_received);
                }
            });
        }

        /// <summary>傭兵の情報取得開始</summary>
        /// <param name="on_complete">取得完了(成否）</param>
        public void StartRadeGetMyMercenaryList(UnityAction<bool> on_complete)
        {
            m_inputmask_go.SetActive(true);
            // Raid counterpart of StartGetMyMercenaryList, with the same rule of keeping the old
            // lists when mercs is null.
            m_server.RequestRadeMyMercenaryList(ShareInfo.GuildData.GuildId, (int merc_max, MercenaryInfo[] mercs) =>
            {
                m_inputmask_go.SetActive(false);
                if (mercs != null)
                {
                    ShareInfo.MercenaryMax = merc_max;
                    ShareInfo.MyMercenaryList = mercs;
                }
                if (on_complete != null)
                {
                    on_complete(mercs != null);
                }
            });
        }

        /// <summary>派遣可能ユニット一覧取得開始</summary>
        /// <param name="on_complete">取得完了(成否）</param>
        public void StartRadeGetMyUnitListForMercenary(UnityAction<bool> on_complete)
        {
            m_inputmask_go.SetActive(true);
            // Raid counterpart of StartGetMyUnitListForMercenary; MyUnitList takes the reply even
            // when it is null.
            m_server.RequestRaidMyUnitListForMercenary(ShareInfo.GuildData.GuildId, (MercenaryInfo[] mercs) =>
            {
                ShareInfo.MyUnitList = mercs;
                m_inputmask_go.SetActive(false);
                if (on_complete != null)
                {
                    on_complete(mercs != null);
                }
            });
        }

        /// <summary>レイダー雇用の開始</summary>
        /// <param name="unit">ユニットID</param>
        /// <param name="on_complete">処理結果(成否）</param>
        public void StartGetRaidEmployEntry(int unit, UnityAction<bool> on_complete)
        {
            m_inputmask_go.SetActive(true);
            // Updates the lists like StartSendMercenary: only when the reply holds a list.
            m_server.RequestReceiveEmployEntry(ShareInfo.GuildData.GuildId, unit, (int merc_max, MercenaryInfo[] mercs) =>
            {
                m_inputmask_go.SetActive(false);
                if (mercs != null)
                {
                    ShareInfo.MercenaryMax = merc_max;
                    ShareInfo.MyMercenaryList = mercs;
                    m_inputmask_go.SetActive(false);
                }
                if (on_complete != null)
                {
                    on_complete(mercs != null);
                }
            });
        }

        /// <summary>レイダー雇用解除の開始</summary>
        /// <param name="unit">ユニットID</param>
        /// <param name="on_complete">処理結果(成否）</param>
        public void StartGetRaidEmployRelease(int unit, UnityAction<bool> on_complete)
        {
            m_inputmask_go.SetActive(true);
            // Mirrors StartRecallMercenary: all three fields are overwritten and success is judged
            // by the reward.
            m_server.RequestReceiveEmployRelease(ShareInfo.GuildData.GuildId, unit, (MercenaryReward reward, int merc_max, MercenaryInfo[] mercs) =>
            {
                ShareInfo.MercenaryReward = reward;
                ShareInfo.MercenaryMax = merc_max;
                ShareInfo.MyMercenaryList = mercs;
                m_inputmask_go.SetActive(false);
                if (on_complete != null)
                {
                    on_complete(reward != null);
                }
            });
        }

        /// <summary>レイドの攻撃開始</summary>
        /// <param name="on_received">処理結果(撃破数、撃破ボス数、報酬)</param>
        public void StartGetRadeAttack(int area, int order, int resetNum, UnityAction<bool, int, int, int> on_received)
        {
            m_inputmask_go.SetActive(true);
            // Only hides the mask and forwards the four values; ShareInfo is not changed.
            m_server.RequestReceiveRaidAttack(area, order, resetNum, (bool sucess, int kill_num, int before_num, int reward) =>
            {
                m_inputmask_go.SetActive(false);
                if (on_received != null)
                {
                    on_received(sucess, kill_num, before_num, reward);
                }
            });
        }

        #endregion

        #region Interface      
        /// <summary>戻るボタンの有効設定</summary>
        public void SetRetrunButtonActive(bool isActive)
        {
            // Shows or hides the return button's game object.
            m_return_button_go.SetActive(isActive);
        }

        /// <summary>ボタンのディレイを設定</summary>        
        public bool SetButtonDelay()
        {
            // Returns true and starts the cool-down only when none is running; callers must skip
            // their action on false.
            if (m_set_button_delay_ct == 0)
            {
                m_set_button_delay_ct = 2;
                // StartCoroutine runs the coroutine up to its first yield at once, so the counter
                // is already 1 when this returns and reaches 0 on the next frame.
                StartCoroutine(procSetButtonDelay());
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>ボタンのディレイを設定処理</summary>        
        public IEnumerator<object> procSetButtonDelay()
        {
            while (true)
            {
                // Trace from 2: this pass gives 1 and yields; the next frame gives 0 and ends,
                // making buttons usable again.
                m_set_button_delay_ct--;
                if (m_set_button_delay_ct <= 0)
                {
                    break;
                }
                yield return 0;
            }
        }

        #endregion

        #region ボタン音再生
        /// <summary>ボタンSE再生(OK)</summary>
        public static void PlayButtonSE_OK()
        {
            // The sound helpers are static, so pages can call them without a MenuGuild reference;
            // each forwards to the matching CommonSE call.
            CommonSE.PlayOK();
        }

        /// <summary>最終ボタンSE再生(OK)</summary>
        public static void PlayButtonSE_OK_Final()
        {
            CommonSE.PlaySceneChange();
        }

        /// <summary>ボタンSE再生(選択)</summary>
        public static void PlayButtonSE_Select()
        {
            CommonSE.PlaySelect();
        }

        /// <summary>ボタンSE再生(キャンセル)</summary>
        public static void PlayButtonSE_Cancel()
        {
            CommonSE.PlayCancel();
        }

        /// <summary>ボタンSE再生(エラー)</summary>
        public static void PlayButtonSE_Error()
        {
            CommonSE.PlayError();
        }
        #endregion

        #region Private member
        private void setArg(Arg arg)
        {
            // Replaces the Arg serialized on the prefab, so Parent, MenuType and OnFinished come
            // from the caller's Arg from here on.
            m_arg = arg;

            // 親のTransformをアタッチ
            if (null != this.Parent)
            {
                // With false, the menu keeps its local position, rotation and scale relative to
                // the new parent instead of its world placement.
                this.transform.SetParent(this.Parent, false);
            }
        }

        private void setup()
        {
            // 入力マスクを無効に戻す
            m_inputmask_go.SetActive(false);
            
            // The Animator stays off until createOrUpdateTopPage builds the first page and turns
            // it back on.
            Animator anim = base.gameObject.GetComponent<Animator>();
            if (anim)
            {
                anim.enabled = false;
            }

            // Cleared so the first status result creates the top page rather than calling
            // UpdateDisplay on an old one.
            this.m_menu_guild_top = null;
            this.StartGuildStatus();
        }

        /// <summary>
        /// A null GuildData selects the not-affiliated page and a non-null one selects the member
        /// top page. The other page is destroyed first, so only one exists at a time.
        /// </summary>
        private void createOrUpdateTopPage()
        {
            if (ShareInfo.GuildData == null)
            {
                // ギルド未所属ページ
                if (m_menu_guild_top != null)
                {
                    GameObject.Destroy(m_menu_guild_top.gameObject);
                    m_menu_guild_top = null;
                }
                if (m_menu_guild_not_affiliation == null)
                {
                    // Built once. Later calls with GuildData still null leave the existing page as
                    // it is.
                    m_menu_guild_not_affiliation = MenuGuildNotAffiliation.Instantiate(new MenuGuildNotAffiliation.Arg()
                        .SetParent(m_page_parent)
                        .SetMenuGuild(this));
                    // Turns the Animator on only when a page is first created. setup disabled it
                    // so nothing plays before a page exists.
                    Animator anim = base.gameObject.GetComponent<Animator>();
                    if (anim != null)
                    {
                        anim.enabled = true;
                    }
                }
            }
            else {
                // ギルド所属ページ
                if (m_menu_guild_not_affiliation != null)
                {
                    GameObject.Destroy(m_menu_guild_not_affiliation.gameObject);
                    m_menu_guild_not_affiliation = null;
                }
                if (m_menu_guild_top == null)
                {
                    m_menu_guild_top = MenuGuildTop.Instantiate(new MenuGuildTop.Arg(m_page_parent, m_toppage_prefab, this));
                    // When the top page finishes, the menu closes through OnClose.
                    m_menu_guild_top.OnFinished.AddListener(this.OnClose);
                    Animator anim = base.gameObject.GetComponent<Animator>();
                    if (anim != null)
                    {
                        anim.enabled = true;
                    }
                }
                else
                {
                    // A repeat status result refreshes the existing page instead of building a new
                    // one.
                    m_menu_guild_top.UpdateDisplay();
                }
            }
        }
        #endregion

        #region コルーチン
        /// <summary>同期ギルド削除処理</summary>
        private IEnumerator<object> procSyncGuildDelete(UnityAction<bool> callBackEv)
        {
            // Blocks input for 0.25 seconds, then calls callBackEv with true and unblocks.
            // callBackEv must not be null.
            this.m_inputmask_go.SetActive(true);
            yield return new WaitForSeconds(0.25f);

            callBackEv(true);

            this.m_inputmask_go.SetActive(false);
        }

        #endregion
    }
}
