/*
 * Runs the guild screen for a player with no guild. Instantiate clones a Resources prefab and
 * parents it under the caller's transform. On Start, setup builds a fresh InMenuShareInfo, finds
 * the GuildManager object by name and opens the top page with this object as its owner. The pages
 * call the Start... request methods. Each one shows the input mask, sends the request through
 * GuildManager, copies the reply into ShareInfo and hides the mask before calling back. ShareInfo
 * is the state those pages share, so it exists only after Start. Closing plays an Exit animation
 * when an Animator is present, and destruction fires OnFinished.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;

namespace Dalmeria.Arrow.Menu.Guild
{
    /// <summary>
    /// ギルド加入
    /// </summary>
    public class MenuGuildNotAffiliation : MonoBehaviour
    {
        #region 定数

        /// <summary>プレハブパス</summary>
        private const string PREFAB_PATH = "Menu/Guild/Prefabs/MenuGuildNotAffiliation";

        #endregion
        #region フィールド

        /// <summary>引数</summary>
        [SerializeField]
        private MenuGuildNotAffiliation.Arg m_arg;
        
        /// <summary>フレーム表示中のみ</summary>
        [SerializeField]
        private bool m_is_frame_display;

        /// <summary>テキスト表示</summary>
		[SerializeField]
        private bool m_is_text_display;
        /// <summary>
        /// Prefab for the first page. setup passes it, together with m_page_parent and this object,
        /// to MenuGuildNotAffiliationTop, which builds that page under m_page_parent.
        /// </summary>
        [SerializeField]
        private GameObject m_toppage_prefab;

        /// <summary>親</summary>
        /// <remarks>変更を受けたときはこっちを使うこと</remarks>
		[SerializeField]
        private RectTransform m_page_parent;

        /// <summary>親</summary>
        /// <remarks>変更を受けたときはこっちを使うこと</remarks>
		[SerializeField]
        private RectTransform m_dialog_parent;

        /// <summary>インプットマスク</summary>
        [SerializeField]
        private GameObject m_inputmask_go;

        /// <summary>シェア用情報管理クラス</summary>
        private InMenuShareInfo m_in_menu_share_info;

        /// <summary>ギルドを管理するクラス</summary>
        [SerializeField]
        private GuildManager m_guild_manager;

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private MenuGuildNotAffiliation()
        {
        }

        #region プロパティ

        /// <summary>親</summary>
        public RectTransform Parent
        {
            // Comes from the argument that setArg stores. When it is null, setArg leaves the clone
            // at the scene root where Instantiate put it.
            get { return m_arg.Parent; }
        }

        /// <summary>フレーム表示中のみ</summary>
        public bool IsFrameDisplay
        {
            // Awake sets this true and OnDestroy sets it false again.
            get { return m_is_frame_display; }
            set { m_is_frame_display = value; }
        }

        /// <summary>テキスト表示</summary>
        public bool IsTextDisplay
        {
            // Stays false until the open animation calls OnOpenEnd. OnClose sets it false again
            // when it starts the Exit animation.
            get { return m_is_text_display; }
            set { m_is_text_display = value; }
        }

        /// <summary>親</summary>
        public RectTransform PageParent
        {
            get { return m_page_parent; }
            set { m_page_parent = value; }
        }

        /// <summary>親</summary>
        public RectTransform DialogParent
        {
            get { return m_dialog_parent; }
            set { m_dialog_parent = value; }
        }

        /// <summary>終了通知</summary>
        public MenuGuildNotAffiliation.OnFinishedEvent OnFinished
        {
            // The listeners live on m_arg, so when setArg replaces the argument, any listeners
            // registered on the earlier one go with it.
            get { return m_arg.OnFinished; }
            set { m_arg.OnFinished = value; }
        }

        /// <summary>シェア用情報管理クラス</summary>
        public InMenuShareInfo ShareInfo
        {
            // Null until setup runs in Start. The request callbacks and the confirm dialog both
            // dereference it.
            get { return m_in_menu_share_info; }
        }

        /// <summary>インプットマスク</summary>
        public GameObject InputMask
        {
            // The blocker that is active while a request is waiting for its reply. setup hides it
            // at start.
            get { return m_inputmask_go; }
        }

        #endregion
        /* ----------------------------------------------- */
        #region 公開メソッド

        /// <summary>
        /// インスタンス生成
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        public static MenuGuildNotAffiliation Instantiate(MenuGuildNotAffiliation.Arg arg)
        {
            // Awake runs inside GameObject.Instantiate, before setArg. Start, and with it setup,
            // runs later and sees the argument set here.
            MenuGuildNotAffiliation control = ((GameObject)GameObject.Instantiate(Resources.Load(PREFAB_PATH))).GetComponent<MenuGuildNotAffiliation>();
            control.setArg(arg);
            return control;
        }

        /// <summary>
        /// インスタンス削除
        /// </summary>
        public static void Destroy(MenuGuildNotAffiliation arg)
        {
            // Removes the whole GameObject, not just the component. The instance calls to
            // Destroy(this) resolve to this overload rather than the inherited one.
            GameObject.Destroy(arg.gameObject);
        }

        #endregion
        #region 内部イベント

        /// <summary>
        /// 起動時処理
        /// </summary>
        public void Awake() 
        {
            // Starting state: the frame counts as shown, but the text stays hidden until the open
            // motion ends.
            IsFrameDisplay = true;
            IsTextDisplay = false;
        }

        /// <summary>
        /// 開始処理
        /// </summary>
        public void Start() 
        {
            // setup is deferred to Start so that m_arg is already stored when it reads MenuGuild.
            this.setup();
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        public void Update() 
        {
        }

        /// <summary>
        /// 終了時処理
        /// </summary>
        public void OnDestroy() 
        {
            // フレームを非表示にする
            IsFrameDisplay = false;

            // Runs the listeners added through Arg.AddOnFinished, whichever path removed the
            // object.
            this.OnFinished.Invoke();
        }

        /// <summary>
        /// 閉じるボタン押下時処理
        /// </summary>
        public void OnClose()
        {
            // With an Animator, closing takes two steps: the Exit flag plays the close motion, and
            // OnCloseEnd, called when that motion ends, destroys the object. Without an Animator
            // the object goes at once.
            Animator animator = this.gameObject.GetComponent<Animator>();
            if(animator)
            {
                animator.SetBool("Exit", true);
                IsTextDisplay = false;
            }
            else
            {
                // 破棄
                Destroy(this);
            }

        }

        /// <summary>
        /// 開きモーションが終わってから呼ばれるイベント
        /// </summary>
        public void OnOpenEnd()
        {
            // Called from the open animation, so the text only appears once the window has
            // finished opening.
            IsTextDisplay = true;
        }

        /// <summary>
        /// 閉じモーションが終わってから呼ばれるイベント
        /// </summary>
        public void OnCloseEnd()
        {
            // 破棄
            Destroy(this);
        }

        /// <summary>
        /// ギルド情報の検索
        /// </summary>
        public void StartGuildSearch(int searchGuildId, UnityAction<bool> on_complete)
        {
            if (m_guild_manager != null)
            {
                // Blocks input until the reply arrives. The callback hides it again on every path.
                m_inputmask_go.SetActive(true);

                m_guild_manager.RequestGuildSearch(searchGuildId,
                    (GuildInfo[] list) =>
                    {
                        // No hits clear both result slots, whichever search mode was asked for,
                        // and on_complete then receives false.
                        if (list == null || list.Length == 0)
                        {
                            this.ShareInfo.GuildList = new InMenuShareInfo.GuildListInfo[0];
                            this.ShareInfo.SearchFindGuild = null;
                        }
                        else
                        {
                            // ギルド検索IDが0なら全件取得の設定
                            if (searchGuildId == 0)
                            {
                                // A search ID of 0 replaces GuildList with one entry per result.
                                // For example, 3 results give a 3-element array that the confirm
                                // dialog indexes by MyNo. SearchFindGuild is left untouched.
                                this.ShareInfo.GuildList = new InMenuShareInfo.GuildListInfo[list.Length];

                                for (int i = 0; i < list.Length; i++)
                                {
                                    this.ShareInfo.GuildList[i] = new InMenuShareInfo.GuildListInfo();
                                    this.ShareInfo.GuildList[i].GuildName       = list[i].GuildName;
                                    this.ShareInfo.GuildList[i].GuildId         = list[i].GuildId;
                                    this.ShareInfo.GuildList[i].Info            = list[i].GuildMessage;
                                    this.ShareInfo.GuildList[i].JoinKind        = list[i].JoinType;
                                    this.ShareInfo.GuildList[i].JoinLevel       = list[i].JoinLevel;
                                    this.ShareInfo.GuildList[i].CountryId       = list[i].CountryId;
                                    this.ShareInfo.GuildList[i].GuildIconId     = list[i].GuildIconId;
                                    this.ShareInfo.GuildList[i].MemberNum       = list[i].MemberNum;
                                }
                            }
                            // 検索時は1件のみ表示する
                            else
                            {
                                // Any other ID keeps only list[0], stored in SearchFindGuild,
                                // which the confirm dialog shows for a negative MyNo. Extra
                                // results are dropped and GuildList is not touched.
                                this.ShareInfo.SearchFindGuild = new InMenuShareInfo.GuildListInfo();
                                this.ShareInfo.SearchFindGuild.GuildName    = list[0].GuildName;
                                this.ShareInfo.SearchFindGuild.GuildId      = list[0].GuildId;
                                this.ShareInfo.SearchFindGuild.Info         = list[0].GuildMessage;
                                this.ShareInfo.SearchFindGuild.JoinKind     = list[0].JoinType;
                                this.ShareInfo.SearchFindGuild.JoinLevel    = list[0].JoinLevel;
                                this.ShareInfo.SearchFindGuild.CountryId    = list[0].CountryId;
                                this.ShareInfo.SearchFindGuild.GuildIconId  = list[0].GuildIconId;
                                this.ShareInfo.SearchFindGuild.MemberNum    = list[0].MemberNum;
                            }
                        }

                        m_inputmask_go.SetActive(false);

                        // Reports whether anything was found, not whether the request itself went
                        // through.
                        if (on_complete != null) on_complete(list != null && list.Length != 0);

                    }
                    
                );
            }
            else
            {
                // Without a GuildManager, no request is sent: the mask stays hidden, ShareInfo
                // stays as it is, and true is reported at once.
                on_complete(true);
            }
        }

        /// <summary>
        /// ギルド情報の取得
        /// </summary>
        public void StartGuildStatus(UnityAction<bool> on_complete)
        {
            // Needs both a GuildManager and the parent MenuGuild. If either is missing, it reports
            // true without sending a request.
            if ((m_guild_manager != null) && (m_arg.MenuGuild != null))
            {
                m_inputmask_go.SetActive(true);

                this.m_guild_manager.RequestGuildStatus((GuildStatus status) =>
                {
                    // A failed request gives a null status: ShareInfo is left as it is and
                    // on_complete hears false.
                    if (status == null)
                    {
                        m_inputmask_go.SetActive(false);
                        if (on_complete != null) on_complete(false);
                        return;
                    }

                    // The value from the reply overwrites the one setup copied from MenuGuild.
                    this.ShareInfo.GuildBuyGem = status.GuildBuyGem;

                    // Only the first pending application is kept, so RequestGuild is either null
                    // or a single guild.
                    if (status.ApplyGuilds == null || status.ApplyGuilds.Count == 0)
                    {
                        this.ShareInfo.RequestGuild = null;
                    }
                    else
                    {
                        GuildInfo info = status.ApplyGuilds[0];

                        this.ShareInfo.RequestGuild = new InMenuShareInfo.GuildListInfo();
                        this.ShareInfo.RequestGuild.GuildName = info.GuildName;
                        this.ShareInfo.RequestGuild.GuildId = info.GuildId;
                        this.ShareInfo.RequestGuild.Info = info.GuildMessage;
                        this.ShareInfo.RequestGuild.CountryId = info.CountryId;
                        this.ShareInfo.RequestGuild.GuildIconId = info.GuildIconId;
                        this.ShareInfo.RequestGuild.MemberNum = info.MemberNum;
                        this.ShareInfo.RequestGuild.JoinKind = info.JoinType;
                        this.ShareInfo.RequestGuild.JoinLevel = info.JoinLevel;
                    }

                    m_inputmask_go.SetActive(false);

                    // True here means the status arrived; an empty application list still counts
                    // as success.
                    if (on_complete != null) on_complete(true);
                }

                );
            }
            else
            {
                on_complete(true);
            }
        }

        /// <summary>
        /// ギルド加入
        /// </summary>
        public void StartGuildJoin(int guildId, UnityAction<int, int> on_complete)
        {
            if (m_guild_manager != null)
            {
                m_inputmask_go.SetActive(true);

                // x and y are passed through unchanged. The confirm dialog reads x as 0 for no
                // action, 1 for done, and any other value as a case whose toast includes y as a
                // wait in seconds when y is greater than 0.
                m_guild_manager.RequestGuildJoin(guildId,
                    (x, y) =>
                    {
                        // インプットマスク削除
                        m_inputmask_go.SetActive(false);

                        // コールバック発行
                        if(null != on_complete) on_complete(x, y);
                    }

                );
            }
            else
            {
                // Without a GuildManager it answers (1, 0), which the confirm dialog treats as a
                // completed join.
                on_complete(1, 0);
            }
        }

        /// <summary>
        /// ギルド加入申請取り消し
        /// </summary>
        public void StartGuildApplyCancel(int guildId, UnityAction<bool> on_complete)
        {
            if (m_guild_manager != null)
            {
                m_inputmask_go.SetActive(true);

                // Same pattern as the join request: the mask is shown until the reply, then the
                // result is passed on as is.
                m_guild_manager.RequestGuildApplyCancel(guildId,
                    (y) =>
                    {
                        // インプットマスク削除
                        m_inputmask_go.SetActive(false);

                        // コールバック発行
                        if (null != on_complete) on_complete(y);
                    }
                );
            }
            else
            {
                // Without a GuildManager it reports true without sending a request.
                on_complete(true);
            }
        }

        /// <summary>
        /// ギルド作成API
        /// </summary>
        public void StartGuildCreate(string message, int iconId, int countryId, UnityAction<bool> on_complete)
        {
            if (m_guild_manager != null)
            {
                m_inputmask_go.SetActive(true);

                // The name, icon and country values go to GuildManager exactly as given; the reply
                // only reaches the caller after the mask is hidden.
                m_guild_manager.RequestGuildCreate(message, iconId, countryId, 
                    (y) =>
                    {
                        // インプットマスク削除
                        m_inputmask_go.SetActive(false);

                        // コールバック発行
                        if (null != on_complete) on_complete(y);
                    }
                );
            }
            else
            {
                // Without a GuildManager it reports true without sending a request.
                on_complete(true);
            }
        }

        /// <summary>
        /// ギルドメニューを閉じる
        /// </summary>
        public void CloseGuildMenu()
        {
            // When this screen sits inside a MenuGuild, leaving goes through that menu's
            // back-button handling. Otherwise the screen closes itself through OnClose.
            if (m_arg.MenuGuild != null)
            {
                m_arg.MenuGuild.OnBackButtonClicked();
                return;
            }

            OnClose();
        }

        #endregion
        #region 非公開メソッド

        /// <summary>
        /// 引数設定
        /// </summary>
        private void setArg(MenuGuildNotAffiliation.Arg arg)
        {
            m_arg = arg;

            if (null != this.Parent)
            {
                // Passing false for worldPositionStays keeps the prefab's local layout under the
                // new parent.
                this.transform.SetParent(this.Parent, false);
            }
        }

        /// <summary>
        /// 初期設定
        /// </summary>
        private void setup()
        {
            m_inputmask_go.SetActive(false);

            // Each setup starts from fresh share data, so results from an earlier instance never
            // carry over.
            m_in_menu_share_info = new InMenuShareInfo();

            // Looks the manager up by GameObject name. The result replaces the serialized field,
            // and a null here makes every request method answer at once without sending a request.
            GameObject obj = GameObject.Find("GuildManager");
            m_guild_manager = (obj != null) ? obj.GetComponent<GuildManager>() : null;

            if (m_arg.MenuGuild != null)
            {
                // Seeds the gem value from the parent menu. StartGuildStatus may overwrite it
                // later.
                this.ShareInfo.GuildBuyGem = m_arg.MenuGuild.ShareInfo.GuildBuyGem;
            }

            // Created last, so the top page finds ShareInfo and the manager already in place.
            MenuGuildNotAffiliationTop.Instantiate(new MenuGuildNotAffiliationTop.Arg(m_page_parent, m_toppage_prefab, this));
        }

        #endregion
        /* ----------------------------------------------- */
        #region 内包クラス

        /// <summary>
        /// 引数
        /// </summary>
        [System.Serializable]
        public class Arg
        {
            /*----------------------------*/
            #region 列挙型

            public enum MenuDispType
            {
                /// <summary>ギルド未所属</summary>
                GUILD_NOT_AFFILIATION,
            }

            #endregion
            /*----------------------------*/
            #region フィールド

            /// <summary>親</summary>
            [SerializeField]
            private RectTransform m_parent;

            /// <summary>メニュー表示タイプ</summary>
            [SerializeField]
            private MenuGuildNotAffiliation.Arg.MenuDispType m_menu_type;

            /// <summary>終了通知</summary>
            [SerializeField]
            private MenuGuildNotAffiliation.OnFinishedEvent m_on_finished = new MenuGuildNotAffiliation.OnFinishedEvent();

            /// <summary>
            /// Optional. When it is null, setup copies no gem value, StartGuildStatus sends no
            /// request, and CloseGuildMenu falls back to OnClose.
            /// </summary>
            public MenuGuild MenuGuild { get; set; }

            #endregion
            /*----------------------------*/
            #region プロパティ

            /// <summary>親</summary>
            public RectTransform Parent
            {
                get { return m_parent; }
                private set { m_parent = value; }
            }

            /// <summary>メニュー表示タイプ</summary>
            public MenuGuildNotAffiliation.Arg.MenuDispType MenuType
            {
                get { return m_menu_type; }
                private set { m_menu_type = value; }
            }

            /// <summary>終了通知</summary>
            public MenuGuildNotAffiliation.OnFinishedEvent OnFinished
            {
                get { return m_on_finished; }
                set { m_on_finished = value; }
            }

            #endregion
            /*----------------------------*/
            #region セッター

            /// <summary>親</summary>
            public MenuGuildNotAffiliation.Arg SetParent(RectTransform parent)
            {
                // Each setter returns the same Arg so calls can be chained, for example
                // SetParent(p).SetMenuGuild(g).AddOnFinished(f).
                this.Parent = parent;
                return this;
            }

            /// <summary>メニュー表示タイプ</summary>
            public MenuGuildNotAffiliation.Arg SetMenuType(MenuGuildNotAffiliation.Arg.MenuDispType mtype)
            {
                this.MenuType = mtype;
                return this;
            }

            /// <summary>
            /// 終了通知登録用
            /// </summary>
            public MenuGuildNotAffiliation.Arg AddOnFinished(UnityAction call)
            {
                // Listeners added here run from OnDestroy on the screen that holds this argument.
                this.OnFinished.AddListener(call);
                return this;
            }
	        
	        /// <summary>ギルドメニュー</summary>
            public MenuGuildNotAffiliation.Arg SetMenuGuild(MenuGuild menu_guild)
            {
                this.MenuGuild = menu_guild;
                return this;
            }


            #endregion
        }

        /// <summary>
        /// イベント通知のUnityEvent
        /// </summary>
        [System.Serializable]
        public class OnFinishedEvent : UnityEvent
        { }

        /// <summary>
        /// シェア情報を管理するクラス
        /// （パラメータを設定）
        /// </summary>
        public class InMenuShareInfo
        {
            #region パラメータを設定

            /// <summary>ギルドをクラス</summary>
			public class GuildListInfo {

                #region フィールド

				// ギルド名称
				private string m_guild_name;
				
				// ギルドID
				private int m_guild_id;

				// メンバー人数
				private int m_member_num;
				
				// ギルド国ID
				private int m_country_id;
				
				// ギルドアイコン
				private int m_guild_icon_id;
				
                // 説明文
                private string m_info;

                // 加入の種類
               private GuildJoinType m_join_kind;

                // 加入条件
                private int m_join_level;

        		#endregion

                #region プロパティ

		        /**
		         * ギルド名称
		         */
		        public string GuildName
		        {
			        get{ return this.m_guild_name;}
			        set{this.m_guild_name = value;}
		        }

		        /**
		         * ギルドID
		         */
		        public int GuildId
		        {
			        get{ return this.m_guild_id;}
			        set{this.m_guild_id = value;}
		        }

		        /**
		         * メンバー人数
		         */
		        public int MemberNum
		        {
			        get{ return this.m_member_num;}
			        set{this.m_member_num = value;}
		        }

		        /**
		         * ギルド国ID
		         */
		        public int CountryId
		        {
			        get{ return this.m_country_id;}
			        set{this.m_country_id = value;}
		        }

		        /**
		         * ギルドアイコンID
		         */
		        public int GuildIconId
		        {
			        get{ return this.m_guild_icon_id;}
			        set{this.m_guild_icon_id = value;}
		        }

                /**
                 * 説明文
                 */
                public string Info
                {
                    get { return this.m_info; }
                    set { this.m_info = value; }
                }

                /**
                 * グループ加入種類
                 */
                public GuildJoinType JoinKind
                {
                    get { return this.m_join_kind; }
                    set { this.m_join_kind = value; }
                }

                /**
                 * 加入条件
                 */
                public int JoinLevel
                {
                    get { return this.m_join_level; }
                    set { this.m_join_level = value; }
                }

                #endregion

				/// <summary>
				/// Strings start empty rather than null and JoinKind starts as OPEN; the request
				/// callbacks then overwrite every field.
				/// </summary>
				public GuildListInfo() 
                {
                    this.GuildName = string.Empty;
                    this.GuildId = 0;
                    this.MemberNum = 0;
                    this.CountryId = 0;
                    this.GuildIconId = 0;
                    this.Info = string.Empty;
                    this.JoinKind = GuildJoinType.OPEN;
                    this.JoinLevel = 0;
                }
			}

		    /// <summary>
		    /// ギルドリスト
		    /// </summary>
		    private GuildListInfo[] m_guild_list;

		    /// <summary>
		    /// 購入のために必要なジェム
		    /// </summary>
		    private int m_guild_buy_gem;

		    /// <summary>
		    /// ギルド作成時の説明文
		    /// </summary>
		    private string m_establishment_guild_comment;
		
		    /// <summary>
		    /// ギルド作成時のアイコンID
		    /// </summary>
		    private int m_establishment_guild_icon_id;
		
		    /// <summary>
		    /// ギルド作成時の国ID
		    /// </summary>
		    private int m_establishment_country_icon_id;
		
		    /// <summary>
		    /// ギルド検索時に入力する検索ID
		    /// </summary>
		    private int m_search_guild_id;

            /// <summary>
            /// 検索時のギルド情報
            /// </summary>
            private GuildListInfo m_search_find_guild;

            /// <summary>
            /// 申請情報
            /// </summary>
            private GuildListInfo m_request_guild;

        #region パブリック変数

        /**
         * ギルドリスト
         */
        public GuildListInfo[] GuildList
        {
            // Starts null, not empty. Only a search that returns nothing sets it to an empty
            // array.
            get { return this.m_guild_list; }
            set { this.m_guild_list = value; }
        }

        /**
         * 購入のために必要なジェム
         */
        public int GuildBuyGem
        {
            get { return m_guild_buy_gem; }
            set { m_guild_buy_gem = value; }
        }

        /**
         * ギルド作成時の説明文
         */
        public string EstablishmentGuildComment
        {
            get { return m_establishment_guild_comment; }
            set { m_establishment_guild_comment = value; }
        }

        /**
         * ギルド作成時のアイコンID
         */
        public int EstablishmentGuildIconId
        {
            get { return m_establishment_guild_icon_id; }
            set { m_establishment_guild_icon_id = value; }
        }

        /**
         * ギルド作成時の国ID
         */
        public int EstablishmentCountryIconId
        {
            get { return m_establishment_country_icon_id; }
            set { m_establishment_country_icon_id = value; }
        }

        /**
         * ギルド検索時に入力する検索ID
         */
        public int SearchGuildId
        {
            get { return m_search_guild_id; }
            set { m_search_guild_id = value; }
        }

        /**
         * 検索時のギルド情報
         */
        public GuildListInfo SearchFindGuild
        {
            // Set by a search with a non-zero ID, and read by the confirm dialog when MyNo is
            // negative.
            get { return this.m_search_find_guild; }
            set { this.m_search_find_guild = value; }
        }

        /**
         * 申請情報
         * (0 or 1)
         */
        public GuildListInfo RequestGuild
        {
            // Filled by StartGuildStatus from the first pending application only.
            get { return this.m_request_guild; }
            set { this.m_request_guild = value; }
        }

            #endregion

			/// <summary>
			/// Everything starts empty or zero, except the creation icon and country IDs, which get
			/// fixed starting values.
			/// </summary>
			public InMenuShareInfo() {
				this.GuildList = null;
				this.GuildBuyGem = 0;
				this.EstablishmentGuildComment = string.Empty;
				this.EstablishmentGuildIconId = 20010001;
				this.EstablishmentCountryIconId = 1;
				this.SearchGuildId = 0;
                this.SearchFindGuild = null;
                this.RequestGuild = null;
			}

			#endregion
		}

        #endregion
    }
}
