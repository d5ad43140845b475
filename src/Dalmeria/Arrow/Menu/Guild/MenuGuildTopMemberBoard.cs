/*
 * Builds and drives one guild member card on the guild top screen. The static Instantiate clones
 * the prefab from an Arg, stores the Arg and runs setup, which parents the card and fills in the
 * title, name, level, avatar and the visibility of the cheer and manage buttons, using the member
 * and the manager's shared info. Every frame Update rewrites the last-login, seven-day point and
 * raid count labels. The DisplayType setter picks which one of those three labels is shown. A
 * cheer click asks the manager to enter its cheer state and then opens a MenuGuildTopMemberCheer
 * dialog or a toast, and destroying the card fires the Arg's OnFinished listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Menu.Guild;
using Dalmeria.Arrow.Menu.Exchange;
using Dalmeria.Arrow.Menu.PurchaseShop;
using Dalmeria.Arrow.Utility.UI;

namespace Dalmeria.Arrow.Menu.Guild
{
    /// <summary>
    /// ギルドTOPの主要メンバー（詳細）
    /// </summary>
    /// <remarks>
    /// 応援状態の管理は一旦メインクラスで行う（応援ボタンが有効時のみ溜まる）
    /// 状態はBoardに持たせて渡すという作りも考えられる
    /// </remarks>
    public class MenuGuildTopMemberBoard : MonoBehaviour
    {
        /// <summary>
        /// アーギュメント
        /// </summary>
        [Serializable]
        public class Arg
        {
            /// <summary>
            /// 親トランスフォーム
            /// </summary>
            [SerializeField]
            private RectTransform m_parent;
            /// <summary>
            /// Fills each property through its private setter; OnFinished keeps the empty event
            /// created by its field initializer.
            /// </summary>
            public Arg(RectTransform parent, GameObject prefabGo, MenuGuild manClass, GuildMemberInfo member_info)
            {
                Parent = parent;
                PrefabGo = prefabGo;
                ManagerClass = manClass;
                MemberInfo = member_info;
            }
            /// <summary>
            /// Parent may be null, in which case setup leaves the card wherever Instantiate put it.
            /// </summary>
            public RectTransform Parent { get { return m_parent; } private set { m_parent = value; } }

            /// <summary>
            /// 親クラス
            /// </summary>
            [SerializeField]
            private MenuGuild m_manager_class;
            public MenuGuild ManagerClass { get { return m_manager_class; } private set { m_manager_class = value; } }
            /// <summary>
            /// An auto-property is not serialized by Unity, so the member is known only when the
            /// Arg comes from this constructor.
            /// </summary>
            public GuildMemberInfo MemberInfo { get; private set; }
            /// <summary>
            /// プレハブGO
            /// </summary>
            [SerializeField]
            private GameObject m_prefab;
            public GameObject PrefabGo { get { return m_prefab; } private set { m_prefab = value; } }

            /// <summary>
            /// 終了イベント
            /// </summary>
            [SerializeField]
            private OnFinishedEvent m_on_finished = new OnFinishedEvent();
            /// <summary>
            /// Settable so a caller can swap the whole event; listeners added to the old instance
            /// are dropped with it.
            /// </summary>
            public OnFinishedEvent OnFinished { get { return m_on_finished; } set { m_on_finished = value; } }

            /// <summary>
            /// 終了イベント追加
            /// </summary>
            /// <param name="call"></param>
            /// <returns></returns>
            public Arg AddOnFinished(UnityEngine.Events.UnityAction call)
            {
                // Returns the same Arg so the call can be chained right after the constructor,
                // before the Arg is passed to Instantiate.
                OnFinished.AddListener(call);
                return this;
            }
        }

        /// <summary>
        /// 終了イベント
        /// </summary>
        [Serializable]
        public class OnFinishedEvent : UnityEngine.Events.UnityEvent
        {
        }

        /// <summary>
        /// アーギュメント
        /// </summary>
        [SerializeField]
        private Arg m_arg;

        [SerializeField]
        private GameObject m_cheer_prefab;      //!< 応援ダイアログのPrefab
        [SerializeField]
        private Text m_name_text;               //!< 名前テキスト
        [SerializeField]
        private Text m_level_text;              //!< レベルテキスト
        [SerializeField]
        private Text m_post_text;               //!< 肩書テキスト
        [SerializeField]
        private AvatarIcon m_avatar_icon;       //!< アバターアイコン
        [SerializeField]
        private Button m_cheer_button;          //!< 応援ボタン
        [SerializeField]
        private Button m_manage_button;         //!< 管理ボタン

        /// <summary>
        /// LastLugin値ラベル
        /// </summary>
        [SerializeField]
        private Text m_last_login_val_text; 
        
        /// <summary>
        /// 7日ポイント値ラベル
        /// </summary>
        [SerializeField]
        private Text m_point_7days_val_text;    
        
        /// <summary>
        /// RAID参加回数値ラベル
        /// </summary>
        [SerializeField]
        private Text m_raid_val_text;    
    
        /// <summary>
        /// 表示タイプ
        /// </summary>
        MenuGuildTopMember.SortKeyType m_display_type;

        /// <summary>
        /// 親RectTransform
        /// </summary>
        public RectTransform Parent { get { return m_arg.Parent; } }

        /// <summary>
        /// 終了時イベント
        /// </summary>
        public OnFinishedEvent OnFinished { get { return m_arg.OnFinished; } set { m_arg.OnFinished = value; } }

        /// <summary>
        /// 応援ボタンを参照
        /// </summary>
        /// <remarks>
        /// 応援状態にする際に使用
        /// </remarks>
        public Button CheerButton { get { return m_cheer_button; } }

        /// <summary>
        /// 管理ボタンを参照
        /// </summary>
        /// <remarks>
        /// 応援状態にする際に使用
        /// </remarks>
        public Button ManageButton { get { return m_manage_button; } }

        /// <summary>
        /// メンバー情報を取得
        /// </summary>
        /// <remarks>
        /// 応援の際に応援相手のUserIDが必要
        /// </remarks>
        public GuildMemberInfo MemberInfo { get { return m_arg.MemberInfo; } }

        /// <summary>
        /// 共有情報を取得
        /// </summary>
        MenuGuild.InMenuShareInfo ShareInfo { get { return m_arg.ManagerClass.ShareInfo; } }

        /// <summary>
        /// 表示切り替え
        /// </summary>
        public MenuGuildTopMember.SortKeyType DisplayType { 
            get { 
                return m_display_type;
            }
            set{
                // The field is written first because changeDisplay reads m_display_type rather
                // than the incoming value.
                m_display_type = value;
                changeDisplay();
            }
        }

        /// <summary>
        /// アーギュメント設定
        /// </summary>
        /// <param name="arg"></param>
        private void setArg(Arg arg)
        {
            m_arg = arg;
        }

        /// <summary>
        /// セットアップ
        /// </summary>
        private void setup()
        {
            // SetParent with worldPositionStays false keeps the prefab's local layout under the
            // new parent instead of its world position.
            if (null != Parent)
            {
                transform.SetParent(Parent, false);
            }

            GuildMemberInfo info = m_arg.MemberInfo;

            // Only master and sub-master get a title; any other role clears the text so nothing
            // from the prefab remains.
            if (info.Role == GuildMemberRole.GUILD_MASTER)
            {
                m_post_text.text = LocalizeTable.GetText("GUILD_TOP_MEMBER_POST_MASTER");
            }
            else if (info.Role == GuildMemberRole.SUB_MASTER)
            {
                m_post_text.text = LocalizeTable.GetText("GUILD_TOP_MEMBER_POST_SUBMASTER");
            }
            else
            {
                m_post_text.text = string.Empty;
            }

            // 各データセット
            m_name_text.text = info.Name;
            m_level_text.text = info.Level.ToString();
            m_avatar_icon.IconId = info.IconID;
            m_avatar_icon.Level = info.Level;

            // 応援ボタンは相手のレベルが自分より上ならば有効
            m_cheer_button.gameObject.SetActive(ShareInfo.MyInfo.Level < info.Level);

            // 管理ボタンは自分がマスターかつ、自分ではないならば有効
            bool is_manage_active = false;
            // Both conditions are needed: the viewer must be guild master and the card must not be
            // the viewer's own. A master looking at their own card, or a sub-master looking at
            // anyone, gets false.
            if (ShareInfo.MyInfo.Role == GuildMemberRole.GUILD_MASTER && MemberInfo.UserID != ShareInfo.MyInfo.UserID)
            {
                is_manage_active = true;
            }

            // 管理ボタンの表示を脱着
            if (m_manage_button.gameObject.activeSelf != is_manage_active)
            {
                // SetActive is called only when the wanted state differs from the current one, so
                // an unchanged button is left as it is.
                m_manage_button.gameObject.SetActive(is_manage_active);
            }
        }

        /// <summary>
        /// インスタンス作成
        /// </summary>
        /// <param name="arg"></param>
        public static MenuGuildTopMemberBoard Instantiate(Arg arg)
        {
            // Object.Instantiate clones the prefab, which must carry this component because the
            // GetComponent result is used directly.
            MenuGuildTopMemberBoard obj = ((GameObject)Instantiate(arg.PrefabGo)).GetComponent<MenuGuildTopMemberBoard>();

            // The Arg must be stored before setup, which reads Parent, MemberInfo and ShareInfo
            // through it.
            obj.setArg(arg);
            obj.setup();
            return obj;
        }

        /// <summary>
        /// インスタンス破棄
        /// </summary>
        /// <param name="arg"></param>
        public static void Destroy(MenuGuildTopMemberBoard arg)
        {
            // Destroys the whole GameObject, not just this component, and that in turn runs
            // OnDestroy.
            Destroy(arg.gameObject);
        }

        // Use this for initialization
        public void Awake()
        {

        }

        // Update is called once per frame
        public void Update()
        {
            // ラストログインの値を書き換え
            TimeSpan interval = TimeHelper.GetNowTime() - TimeHelper.GetTimeFromUnixTime(MemberInfo.LastLogin);

            // Labels are rewritten every frame so the elapsed time keeps advancing while the card
            // is open. The interval is shown in its largest nonzero unit: 1 day 3 hours shows the
            // day text with 1, 2 hours 30 minutes shows the hour text with 2, and 45 minutes shows
            // the minute text with 45. A LastLogin later than now leaves Days and Hours at zero or
            // below, so the minute branch runs.
            if (interval.Days > 0)   // x日前にオンライン
            {
                m_last_login_val_text.text = LocalizeTable.GetText("GUILD_MANAGE_MEMBER_TIMECARD_D", interval.Days);
            }
            else if (interval.Hours > 0)    // x時間前にオンライン
            {
                m_last_login_val_text.text = LocalizeTable.GetText("GUILD_MANAGE_MEMBER_TIMECARD_T", interval.Hours);
            }
            else                            // Y分前にオンライン（常にY分前は表示しておく）
            {
                m_last_login_val_text.text = LocalizeTable.GetText("GUILD_MANAGE_MEMBER_TIMECARD_M", interval.Minutes);
            }

            // 7日間ポイントの値を反映
            m_point_7days_val_text.text = LocalizeTable.GetText("GUILD_MANAGE_MEMBER_SCORE", MemberInfo.Point);

            // RAID参加回数の値を反映
            m_raid_val_text.text = LocalizeTable.GetText("GUILD_MANAGE_MEMBER_RAIDCOUNT", MemberInfo.RaidNum);
        }

        /// <summary>
        /// 終了時
        /// </summary>
        public void OnDestroy()
        {
            // Runs whenever the card is destroyed, whether through OnClose, the static Destroy or
            // the parent being torn down, so OnFinished listeners are reached on every route.
            OnFinished.Invoke();
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        public void OnClose()
        {
            // With a MenuGuildTopMemberBoard argument this resolves to the static Destroy above,
            // so the whole GameObject is removed.
            Destroy(this);
        }

        /// <summary>
        /// 応援ダイアログ表示
        /// </summary>
        public void OnCheerButtonClicked()
        {
            // When the manager's SetButtonDelay returns false, the click is dropped before any
            // sound or state change.
            if (!m_arg.ManagerClass.SetButtonDelay())
            {
                return;
            }

            MenuGuild.PlayButtonSE_OK();

            // 応援状態に変更し、成功ならば応援ダイアログ表示
            m_arg.ManagerClass.StartRespectState((bool result) =>
                {
                    // The callback's bool is not read, so the count check alone decides. With 2 of
                    // 3 cheers used today the dialog opens; with 3 of 3 a toast shows instead.
                    if (ShareInfo.TodayRespectCount < ShareInfo.MaxRespectCount)
                    {
                        // The dialog goes under the manager's DialogParent, not under this card,
                        // and is built from m_cheer_prefab with the same manager and member.
                        MenuGuildTopMemberCheer.Instantiate(new MenuGuildTopMemberCheer.Arg(m_arg.ManagerClass.DialogParent, m_cheer_prefab, m_arg.ManagerClass, m_arg.MemberInfo));
                    }
                    else
                    {
                        string message = LocalizeTable.GetText("GUILD_CHEER_COUNT_OVER");
                        Toast.Instantiate(new Toast.Arg(message));
                    }

                });
        }

        /// <summary>
        /// 図の表示を切り替え
        /// </summary>
        private void changeDisplay()
        {
            // Each known type leaves just one of the three value labels active; an unknown type
            // logs an error and leaves the labels as they were.
            switch (m_display_type)
            {
                case MenuGuildTopMember.SortKeyType.LAST_LOGIN:
                    m_last_login_val_text.gameObject.SetActive(true);
                    m_point_7days_val_text.gameObject.SetActive(false);
                    m_raid_val_text.gameObject.SetActive(false);
                    break;
                case MenuGuildTopMember.SortKeyType.GUILD_POINT:
                    m_last_login_val_text.gameObject.SetActive(false);
                    m_point_7days_val_text.gameObject.SetActive(true);
                    m_raid_val_text.gameObject.SetActive(false);
                    break;
                case MenuGuildTopMember.SortKeyType.RAID_NUM:
                    m_last_login_val_text.gameObject.SetActive(false);
                    m_point_7days_val_text.gameObject.SetActive(false);
                    m_raid_val_text.gameObject.SetActive(true);
                    break;
                default:
                    Utility.Debug.DebugLog.Output("不明な表示タイプ", Utility.Debug.DebugLog.UserID.USE9529, Utility.Debug.DebugLog.Level.ERROR);
                    break;
            }
        }
    }
}
