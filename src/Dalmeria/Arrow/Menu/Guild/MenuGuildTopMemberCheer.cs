/*
 * Shows the cheer dialog for one guild member and hands the chosen cheer to the manager.
 * Instantiate clones the prefab, stores the Arg and runs setup. Setup fills in the member's name,
 * level, title, last login and avatar, writes the stamina gain and cost for the free, coin and gem
 * panels from the manager's shared info, and shows the gem panel only when gem cheering is
 * enabled. A panel click is matched to its panel, checked against the player's coins or gems, and
 * passed to StartRespect as a cheer type. The dialog destroys itself when StartRespect calls back,
 * and destruction fires OnFinished.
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
    /// 応援
    /// </summary>
    public class MenuGuildTopMemberCheer : MonoBehaviour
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
            /// Fills each property through its private setter; OnFinished keeps the event made by
            /// its field initializer.
            /// </summary>
            public Arg(RectTransform parent, GameObject prefabGo, MenuGuild manClass, GuildMemberInfo member_info)
            {
                Parent = parent;
                PrefabGo = prefabGo;
                ManagerClass = manClass;
                MemberInfo = member_info;
            }
            public RectTransform Parent { get { return m_parent; } private set { m_parent = value; } }

            /// <summary>
            /// 親クラス
            /// </summary>
            [SerializeField]
            private MenuGuild m_manager_class;
            public MenuGuild ManagerClass { get { return m_manager_class; } private set { m_manager_class = value; } }
            /// <summary>
            /// Not serialized by Unity, so only the constructor supplies the member.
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
            /// Replacing the event discards any listeners already added through AddOnFinished.
            /// </summary>
            public OnFinishedEvent OnFinished { get { return m_on_finished; } set { m_on_finished = value; } }

            /// <summary>
            /// 終了イベント追加
            /// </summary>
            /// <param name="call"></param>
            /// <returns></returns>
            public Arg AddOnFinished(UnityEngine.Events.UnityAction call)
            {
                // Returns this Arg so listeners can be chained onto the constructor before
                // Instantiate.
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
        private Text m_user_name_text;              //!< 名前テキスト
        [SerializeField]
        private Text m_level_text;                  //!< レベルテキスト
        [SerializeField]
        private Text m_post_text;                   //!< 肩書テキスト
        [SerializeField]
        private Text m_last_login_text;             //!< ラストログインテキスト
        [SerializeField]
        private AvatarIcon m_avatar_icon;           //!< アバターアイコン
        [SerializeField]
        private GameObject m_free_panel;            //!< 無料応援パネル
        [SerializeField]
        private Text m_free_text;                   //!< 無料応援パネルの増加スタミナ量テキスト
        [SerializeField]
        private Text m_free_pay_text;               //!< 無料応援パネルの消費スタミナ量テキスト
        [SerializeField]
        private GameObject m_toll_panel;            //!< コイン応援パネル
        [SerializeField]
        private Text m_toll_text;                   //!< コイン応援パネルの増加スタミナ量テキスト
        [SerializeField]
        private Text m_toll_pay_text;               //!< コイン応援パネルの消費スタミナ量テキスト
        [SerializeField]
        private GameObject m_gem_panel;             //!< ジェム応援パネル
        [SerializeField]
        private Text m_gem_text;                    //!< ジェム応援パネルの増加スタミナ量テキスト
        [SerializeField]
        private Text m_gem_pay_text;                //!< ジェム応援パネルの消費スタミナ量テキスト

        /// <summary>
        /// 親RectTransform
        /// </summary>
        public RectTransform Parent { get { return m_arg.Parent; } }

        /// <summary>
        /// 終了時イベント
        /// </summary>
        public OnFinishedEvent OnFinished { get { return m_arg.OnFinished; } set { m_arg.OnFinished = value; } }

        /// <summary>
        /// 共有情報を取得
        /// </summary>
        MenuGuild.InMenuShareInfo ShareInfo { get { return m_arg.ManagerClass.ShareInfo; } }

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
            // worldPositionStays false keeps the prefab's local layout under the dialog parent.
            if (null != Parent)
            {
                transform.SetParent(Parent, false);
            }

            // ギルドメンバー
            m_user_name_text.text = m_arg.MemberInfo.Name;
            m_level_text.text = m_arg.MemberInfo.Level.ToString();
            // Roles other than the three listed leave the title text as it was in the prefab.
            switch (m_arg.MemberInfo.Role)
            {
                case GuildMemberRole.MEMBER:        // 通常メンバーならば役職名は空
                    m_post_text.text = string.Empty;
                    break;
                case GuildMemberRole.SUB_MASTER:    // サブマスターならば文字列をセット
                    m_post_text.text = LocalizeTable.GetText("GUILD_MANAGE_MEMBER_POST_SUBMASTER");
                    break;
                case GuildMemberRole.GUILD_MASTER:  // ギルドマスターならば文字列をセット
                    m_post_text.text = LocalizeTable.GetText("GUILD_MANAGE_MEMBER_POST_MASTER");
                    break;
            }
            // ラストログインのテキスト生成
            // ラストログインの値を書き換え
            TimeSpan interval = TimeHelper.GetNowTime() - TimeHelper.GetTimeFromUnixTime(m_arg.MemberInfo.LastLogin);
            // Computed once in setup, unlike the per-frame update on the card, so this text stays
            // fixed while the dialog is open. For example, 3 days 5 hours gives the day text with
            // 3, and 50 minutes gives the minute text with 50.
            if (interval.Days > 0)   // x日前にオンライン
            {
                m_last_login_text.text = LocalizeTable.GetText("GUILD_MANAGE_MEMBER_TIMECARD_D", interval.Days);
            }
            else if (interval.Hours > 0)    // x時間前にオンライン
            {
                m_last_login_text.text = LocalizeTable.GetText("GUILD_MANAGE_MEMBER_TIMECARD_T", interval.Hours);
            }
            else                            // Y分前にオンライン（常にY分前は表示しておく）
            {
                m_last_login_text.text = LocalizeTable.GetText("GUILD_MANAGE_MEMBER_TIMECARD_M", interval.Minutes);
            }

            // アイコン
            m_avatar_icon.IconId = m_arg.MemberInfo.IconID;
            m_avatar_icon.Level = m_arg.MemberInfo.Level;

            // Each panel shows the stamina it restores and what it costs; the free panel uses the
            // free-cost text, while coin and gem use the consume text.
            m_free_text.text = LocalizeTable.GetText("GUILD_CHEER_GET_STAMINA", ShareInfo.CheerFreeRecover);
            m_free_pay_text.text = LocalizeTable.GetText("GUILD_CHEER_COST_FREE", ShareInfo.CheerFreePay);
            m_toll_text.text = LocalizeTable.GetText("GUILD_CHEER_GET_STAMINA", ShareInfo.CheerTollRecover);
            m_toll_pay_text.text = LocalizeTable.GetText("GUILD_CHEER_COST_CONSUME", ShareInfo.CheerTollPay);
            m_gem_text.text = LocalizeTable.GetText("GUILD_CHEER_GET_STAMINA", ShareInfo.CheerGemRecover);
            m_gem_pay_text.text = LocalizeTable.GetText("GUILD_CHEER_COST_CONSUME", ShareInfo.CheerGemPay);

            // Only the gem panel's visibility depends on shared info; the free and coin panels
            // keep their prefab state.
            m_gem_panel.SetActive(ShareInfo.GemCheerEnabled);
        }

        /// <summary>
        /// インスタンス作成
        /// </summary>
        /// <param name="arg"></param>
        public static MenuGuildTopMemberCheer Instantiate(Arg arg)
        {
            // The prefab must hold this component, as the GetComponent result is used directly.
            MenuGuildTopMemberCheer obj = ((GameObject)Instantiate(arg.PrefabGo)).GetComponent<MenuGuildTopMemberCheer>();

            // setArg must come before setup, which reads everything through m_arg.
            obj.setArg(arg);
            obj.setup();
            return obj;
        }

        /// <summary>
        /// インスタンス破棄
        /// </summary>
        /// <param name="arg"></param>
        public static void Destroy(MenuGuildTopMemberCheer arg)
        {
            // Destroying the GameObject runs OnDestroy and so fires OnFinished.
            Destroy(arg.gameObject);
        }

        public void Awake()
        {
        }

        // Update is called once per frame
        public void Update()
        {
        }

        /// <summary>
        /// 終了時
        /// </summary>
        public void OnDestroy()
        {
            // Fires on every way out: the close button, OnClose, the StartRespect callback or the
            // parent being destroyed.
            OnFinished.Invoke();
        }

        /// <summary>
        /// 閉じるアクション
        /// </summary>
        public void OnClose()
        {
            // Same as OnCloseButtonClicked but without the cancel sound.
            Destroy(gameObject);
        }

        /// <summary>
        /// 閉じるボタンが押された時の処理
        /// </summary>
        public void OnCloseButtonClicked()
        {
            MenuGuild.PlayButtonSE_Cancel();
            Destroy(gameObject);
        }

        /// <summary>
        /// 応援ボタンが押された時の処理
        /// </summary>
        /// <param name="sender"></param>
        public void CheerButtonOnClick(GameObject sender)
        {
            // A false result from SetButtonDelay drops the click before the sound and before any
            // balance check.
            if (!m_arg.ManagerClass.SetButtonDelay())
            {
                return;
            }

            MenuGuild.PlayButtonSE_OK_Final();
            // The player's own coin and gem counts come from the global user info, not from the
            // guild shared info.
            var userInfo = GameParameter.GetInstance().UserInfo;

            // 自分のコインとジェムの数を確認した後、応援
            int cheerType = 0;
            // sender is compared by reference with the panel GameObjects, so each button must pass
            // its own panel as the click argument.
            if (sender == m_free_panel)
            {
                // 無料なので制約はない
                cheerType = 0;
            }
            else if(sender == m_toll_panel)
            {
                // コインなので、数を確認して、足りなければボタンを戻す
                // リトライ不要なのでタイプ1

                cheerType = 1;
                // For example, 90 coins against a cost of 100 opens the message box and returns
                // without cheering, leaving this dialog open; 100 against 100 passes.
                if(userInfo.Money < ShareInfo.CheerTollPay)
                {
                    // メッセージを表示させる
                    string message = LocalizeTable.GetText("GUILD_CHEER_NOT_ENOUGH_COIN");
                    var messageBox = MessageBox.Instantiate(new MessageBox.Arg(message).SetFrameType("BasicYesNo").SetCancelable(false));
                    // Only a YES result opens the exchange window; any other result does nothing
                    // here.
                    messageBox.OnFinished.AddListener((MessageBox.ResultType result) =>
                    {
                        if (result == MessageBox.ResultType.YES)    // 交換所に飛ぶ
                        {
                            MenuExchangeWindow.Instantiate(null);
                        }
                    });
                    return;
                }
            }
            else if(sender == m_gem_panel)
            {
                // ジェムなので、数を確認して、足りなければボタンを戻す
                // リトライ不要なのでタイプ2

                cheerType = 2;
                // Same check as for coins but against the gem cost; a shortfall offers the
                // purchase shop instead of the exchange window.
                if(userInfo.Gem < ShareInfo.CheerGemPay)
                {
                    string message = LocalizeTable.GetText("GUILD_CHEER_NOT_ENOUGH_GEM");
                    var messageBox = MessageBox.Instantiate(new MessageBox.Arg(message).SetFrameType("BasicYesNo").SetCancelable(false));
                    messageBox.OnFinished.AddListener((MessageBox.ResultType result) =>
                        {
                            if (result == MessageBox.ResultType.YES)    // ショップへ飛ぶ
                            {
                                MenuPurchaseShopWindow.Instantiate(null);
                            }
                        });
                    return;
                }
            }
            else
            {
                // A sender matching no panel logs an error and sends nothing to the manager.
                Utility.Debug.DebugLog.Output("不明な応援ボタン", Utility.Debug.DebugLog.UserID.USE9529, Utility.Debug.DebugLog.Level.ERROR);
                return;
            }
            // cheerType is 0 for free, 1 for coin and 2 for gem. The callback destroys the dialog
            // whatever bool it receives, which fires OnFinished through OnDestroy.
            m_arg.ManagerClass.StartRespect(m_arg.MemberInfo.UserID, cheerType, (bool result) =>
                {
                    // メイン側から本体を削除させてあげる
                    Destroy(gameObject);
                });
        }
    }
}
