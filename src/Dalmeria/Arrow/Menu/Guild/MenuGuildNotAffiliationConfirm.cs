/*
 * Shows one guild's details so the player can confirm a join. Instantiate loads the prefab, stores
 * the argument and fills the labels at once from the owner's ShareInfo. MyNo chooses the entry:
 * when it is zero or more it indexes GuildList, otherwise SearchFindGuild is used. The join button
 * sends the request through the owner and closes the dialog straight away. The owner's callback
 * later shows a toast and, after joining an open guild, closes the guild menu.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;

namespace Dalmeria.Arrow.Menu.Guild { 
	/// <summary>
	/// ギルド加入確認
	/// </summary>
	public class MenuGuildNotAffiliationConfirm : MonoBehaviour {

		/*----------------------------------------------- */
	#region 定数
		
		/// <summary>プレハブパス</summary>
		private const string PREFAB_PATH = "Menu/Guild/Prefabs/MenuGuildNotAffiliationConfirm";
	
    #endregion
    /*------------------------------------------------*/
    #region フィールド

    /// <summary>引数</summary>
    [SerializeField]
    private MenuGuildNotAffiliationConfirm.Arg m_arg;

    /// <summary>
    /// Labels filled once by setup; nothing refreshes them afterwards.
    /// </summary>
    [SerializeField]
    private Text m_confirm_guild_name_text;

    [SerializeField]
    private Text m_confirm_guild_id_text;  

    [SerializeField]
    private Text m_confirm_guild_member_text;

    [SerializeField]
    private Text m_confirm_guild_join_text;

    [SerializeField]
    private Text m_confirm_guild_info_text;

    /// <summary>
    /// Shown only for guilds whose join kind is REQUEST.
    /// </summary>
    [SerializeField]
    private GameObject m_confirm_guild_info_gameobject;

    /// <summary>
    /// Shows the guild icon with its level, count, rank and frame turned off.
    /// </summary>
    [SerializeField]
    private CharIcon m_confirm_guild_icon;

    #endregion
    /*------------------------------------------------*/
    #region プロパティ

    /// <summary>親</summary>
    public RectTransform Parent
    {
        // Comes from the argument. When it is null, setup leaves the clone at the scene root.
        get { return m_arg.Parent; }
    }

    /// <summary>終了通知</summary>
    public MenuGuildNotAffiliationConfirm.OnFinishedEvent OnFinished
    {
        // The listeners live on m_arg, so replacing the argument replaces them.
        get { return m_arg.OnFinished; }
        set { m_arg.OnFinished = value; }
    }

		#endregion
    /*------------------------------------------------*/
    #region 非公開メソッド

    /// <summary>
    /// 引数設定
    /// </summary>
    private void setArg(Arg arg)
    {
        // Only stores the argument. Parenting happens in setup, which Instantiate calls right
        // after.
        m_arg = arg;
    }

    /// <summary>
    /// 初期設定
    /// </summary>
    private void setup()
    {
        // 親をセット
        if (null != this.Parent)
        {
            this.transform.SetParent(this.Parent, false);
        }

        // マネージャークラスから情報の取得
        int no = m_arg.MyNo;
        // A MyNo of zero or more must be a valid index into the GuildList built by the last search
        // with ID 0. A negative MyNo uses SearchFindGuild instead.
        MenuGuildNotAffiliation.InMenuShareInfo.GuildListInfo info  = 
         (no >= 0) ? m_arg.ManagerClass.ShareInfo.GuildList[no] : m_arg.ManagerClass.ShareInfo.SearchFindGuild;

        // If there is no entry, the labels keep the prefab's text.
        if (info != null)
        {
            // ギルド名
            m_confirm_guild_name_text.text = LocalizeTable.GetText("GUILD_APPLICATION_GUILD_NAME", info.GuildName);

            // ギルドID
            m_confirm_guild_id_text.text = LocalizeTable.GetText("GUILD_APPLICATION_GUILD_ID", info.GuildId);

            // メンバー人数
            m_confirm_guild_member_text.text = LocalizeTable.GetText("GUILD_NOT_AFFILIATION_JOINBOARD_MEMBER", info.MemberNum);

            // 加入条件
            m_confirm_guild_join_text.text = LocalizeTable.GetText("GUILD_APPLICATION_USER_LEVEL", info.JoinLevel);

            // 説明文
            m_confirm_guild_info_text.text = info.Info;

            // ギルドアイコン
            m_confirm_guild_icon.IconId = info.GuildIconId;
            // Turns off the level, owned count, rank and frame so only the guild icon image shows.
            m_confirm_guild_icon.IsDisplayLv = false;
            m_confirm_guild_icon.IsDisplayOwnedCount = false;
            m_confirm_guild_icon.IsDisplayRank = false;
            m_confirm_guild_icon.FrameImage.enabled = false;

            // ギルド作成時のコメント
            bool flag = false;
            if (info.JoinKind == GuildJoinType.REQUEST)
            {
                flag = true;
            }

            // The extra info block shows only for REQUEST guilds and stays hidden for every other
            // join kind.
            m_confirm_guild_info_gameobject.SetActive(flag);
        }
    }

    #endregion
    /*------------------------------------------------*/
    #region 公開メソッド

    /// <summary>
    /// インスタンス生成
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    public static MenuGuildNotAffiliationConfirm Instantiate(MenuGuildNotAffiliationConfirm.Arg arg)
    {
        // setup runs synchronously here, so the labels are filled before the caller receives the
        // instance.
        MenuGuildNotAffiliationConfirm control = ((GameObject)GameObject.Instantiate(Resources.Load(PREFAB_PATH))).GetComponent<MenuGuildNotAffiliationConfirm>();
        control.setArg(arg);
        control.setup();
        return control;
    }

    /// <summary>
    /// インスタンス削除
    /// </summary>
    public static void Destroy(MenuGuildNotAffiliationConfirm arg)
    {
        GameObject.Destroy(arg.gameObject);
    }

    #endregion
    /*------------------------------------------------*/
    #region 内部イベント

    /// <summary>
    /// 起動時処理
    /// </summary>
    public void Awake()
    {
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
        // Runs the listeners added through Arg.AddOnFinished, whichever path destroyed the dialog.
        this.OnFinished.Invoke();
    }

    /// <summary>
    /// 閉じるボタン押下時処理
    /// </summary>
    public void OnClose()
    {
        // 破棄
        Destroy(this);
    }

    /// <summary>
    /// タイマーをセットする関数
    /// </summary>
    /// <param name="second">整数</param>
    /// <returns>≪時間, 分, 秒の配列≫入力された秒数を時間、分、秒に変換してくれる</returns>
    public int[] SetTimer(int second)
    {
        int[] result = new int[3];
        // Uses integer division: 3725 seconds gives 1 hour, then 125 / 60 = 2 minutes, then 3725 %
        // 60 = 5 seconds. FloorToInt therefore receives a whole number already.
        result[0] = Mathf.FloorToInt(second / (60 * 60));
        result[1] = Mathf.FloorToInt((second % (60 * 60)) / 60);
        result[2] = second % 60;
        return result;
    }

    /// <summary>
    /// OK確認ボタンクリック
    /// </summary>
    public void OnJoinButtonClicked()
    {
        // ＳＥ再生
        MenuGuild.PlayButtonSE_OK_Final();

        // ID取得
        int no = m_arg.MyNo;
        MenuGuildNotAffiliation.InMenuShareInfo.GuildListInfo info =
         (no >= 0) ? m_arg.ManagerClass.ShareInfo.GuildList[no] : m_arg.ManagerClass.ShareInfo.SearchFindGuild;
        // The entry is looked up again by MyNo, the same way as in setup. Only OPEN, REQUEST and
        // CLOSE send a request; any other kind just closes the dialog.
        if (info.JoinKind == GuildJoinType.OPEN)
        {
            m_arg.ManagerClass.StartGuildJoin(info.GuildId,
                (x, y) =>
                {
                    // 0なら何も処理をしない
                    if (x == 0) { }

                    // 1ならギルド加入完了のトーストを表示して閉じる
                    else if (x == 1)
                    {
                        string str = LocalizeTable.GetText("GUILD_NOT_AFFILIATION_JOINBOARD_JOIN_TOAST");
                        Toast.Instantiate(new Toast.Arg(str));

                        // A successful join into an open guild also closes the guild menu through
                        // the owner.
                        m_arg.ManagerClass.CloseGuildMenu();
                    }

                    // 2なら脱退関連の時間とトーストを表示
                    else
                    {
                        // str stays empty when y is 0 or less, so the toast is created with an
                        // empty string.
                        string str = string.Empty;

                        // 時間が0より大きければメッセージに時間を含める
                        if (y > 0)
                        {
                            int[] optTime = SetTimer(y);

                            // Each part is zero-padded to two digits, so 3725 seconds becomes
                            // "01:02:05".
                            string strTime = optTime[0].ToString("00") + ":" + optTime[1].ToString("00") + ":" + optTime[2].ToString("00");
                            str = LocalizeTable.GetText("GUILD_OPT_OUT_ERROR_MESSAGE", strTime);
                        }

                        Toast.Instantiate(new Toast.Arg(str));
                    }
                }
            );
        }
        else if (info.JoinKind == GuildJoinType.REQUEST ||
            info.JoinKind == GuildJoinType.CLOSE )
        {
            // REQUEST and CLOSE send the same join call, but on success they only show the
            // application toast and leave the menu open.
            m_arg.ManagerClass.StartGuildJoin(info.GuildId,
                (x, y) =>
                {
                    // 0なら何も処理をしない
                    if (x == 0) { }

                    // 1ならギルド申請完了のトーストを表示して閉じる
                    else if (x == 1)
                    {
                        string str = LocalizeTable.GetText("GUILD_NOT_AFFILIATION_JOINBOARD_REQUEST_TOAST");
                        Toast.Instantiate(new Toast.Arg(str));
                    }

                    // 2なら脱退関連の時間とトーストを表示
                    else
                    {
                        string str = string.Empty;

                        // 時間が0より大きければメッセージに時間を含める
                        if (y > 0)
                        {
                            int[] optTime = SetTimer(y);

                            string strTime = optTime[0].ToString("00") + ":" + optTime[1].ToString("00") + ":" + optTime[2].ToString("00");
                            str = LocalizeTable.GetText("GUILD_OPT_OUT_ERROR_MESSAGE", strTime);
                        }

                        Toast.Instantiate(new Toast.Arg(str));
                    }

                }
            );
        }

        // The dialog is destroyed without waiting for the reply. The callbacks above act through
        // the owner held in m_arg.
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// キャンセル確認
    /// </summary>
    public void OnJoinButtonCancel()
    {
        // ＳＥ再生
        MenuGuild.PlayButtonSE_Cancel();

        // Cancelling only removes the dialog; no request is sent.
        GameObject.Destroy(this.gameObject);
    }

    #endregion
	/* --------------------------------------------------- */
	#region 内包クラス

	/// <summary>
	/// 引数
	/// </summary>
    [System.Serializable]
	public class Arg
	{
        /* non public */
        #region パラメータを設定

		/**
		 * 自分の配列の順番
		 */
		[SerializeField]
		private int m_my_no = -1;

        /**
         * ギルドの管理クラス
         */
        [SerializeField]
        private MenuGuildNotAffiliation m_manager_class;

		/**
		 * 終了通知
		 */
		[SerializeField]
		private MenuGuildNotAffiliationConfirm.OnFinishedEvent m_on_finished = new MenuGuildNotAffiliationConfirm.OnFinishedEvent();

        /**
         * 親
         */
        [SerializeField]
        private RectTransform m_parent;

        #endregion
        #region パラメータの取得

        /**
         * 親
         */
        public RectTransform Parent
        {
            get { return m_parent; }
            private set { m_parent = value; }
        }

        /**
         * ギルドの管理クラス
         */
        public MenuGuildNotAffiliation ManagerClass
        {
            get { return m_manager_class; }
            private set { m_manager_class = value; }
        }

		/**
		 * 自分の配列の順番
		 */
		public int MyNo 
        {
			// The default of -1 selects the search result instead of a list entry.
			get{ return m_my_no;}
			set{ m_my_no = value;}
		}

        /**
         * 終了通知
         */
        public MenuGuildNotAffiliationConfirm.OnFinishedEvent OnFinished
        {
            get { return m_on_finished; }
            set { m_on_finished = value; }
        }

        #endregion
		/* public methods */
		#region パラメータ設定

        /** 
         * constructor
         */
        public Arg(RectTransform parent, MenuGuildNotAffiliation manClass, int my_no)
        {
            // Parent and owner can only be set here. MyNo can still be changed afterwards through
            // its public setter.
            this.Parent = parent;
            this.ManagerClass = manClass;
            this.MyNo = my_no;
        }

        /**
         * 終了通知登録用
         */
        public Arg AddOnFinished(UnityAction call) 
        {
            // Returns the same Arg so it can be chained after the constructor.
            this.OnFinished.AddListener(call);
            return this;
        }
			
		#endregion
}

        #endregion
    /*------------------------------------------------*/
    #region 内包クラス
    /// <summary>
    /// イベント通知のUnityEvent
    /// </summary>
    [System.Serializable]
    public class OnFinishedEvent : UnityEvent
    { }

        #endregion

  }
}
