/*
 * Shows the player's own units as clickable boards so that one can be chosen to send as a
 * mercenary, and reports the choice through OnFinished. Instantiate clones the prefab, stores the
 * Arg and then runs setup. Setup attaches the panel to its parent and asks the MenuGuild manager
 * to fetch the unit list, using the raid fetch when RaidFlag is set. In the fetch callback it
 * builds one board for each entry in the shared MyUnitList. Clicking a board records its mercenary
 * and destroys the panel, while closing destroys it with no selection. OnDestroy then invokes
 * OnFinished with the selection, so listeners receive null when nothing was picked.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.Guild
{
    /// <summary>
    /// 援軍に出す傭兵を一覧から選ぶクラス
    /// </summary>
    public class MenuGuildTopMercenaryMySelect : MonoBehaviour
    {
        //-----------------------
        #region 引数class
        /// <summary>
        /// 引数class
        /// </summary>
        [System.Serializable]
        public class Arg
        {
            [SerializeField]
            private RectTransform m_parent;

            [SerializeField]
            private MenuGuild m_manager_class;

            [SerializeField]
            private GameObject m_prefab;

            /// <summary>
            /// Chooses which manager call setup uses to fetch the unit list: false uses
            /// StartGetMyUnitListForMercenary and true uses StartRadeGetMyUnitListForMercenary.
            /// </summary>
            [SerializeField]
            private bool m_raid_flag;

            /// <summary>
            /// 終了時に呼ばれるdelegate
            /// </summary>
            [SerializeField]
            private OnFinishedEvent m_on_finished = new OnFinishedEvent();

            /// <summary>
            /// The finish event is not a parameter here; listeners are attached afterwards through
            /// AddOnFinished or the OnFinished setter.
            /// </summary>
            public Arg(RectTransform parent, GameObject prefabGo, MenuGuild manClass, bool raidFlag)
            {
                Parent = parent;
                PrefabGo = prefabGo;
                ManagerClass = manClass;
                RaidFlag = raidFlag;
            }

            /// <summary>
            /// When this is null, setup skips SetParent and the panel keeps whatever parent
            /// Instantiate gave it.
            /// </summary>
            public RectTransform Parent { get { return m_parent; } private set { m_parent = value; } }

            public MenuGuild ManagerClass { get { return m_manager_class; } private set { m_manager_class = value; } }

            public GameObject PrefabGo { get { return m_prefab; } private set { m_prefab = value; } }

            public OnFinishedEvent OnFinished { get { return m_on_finished; } set { m_on_finished = value; } }

            public bool RaidFlag { get { return m_raid_flag; } set { m_raid_flag = value; } }

            /// <summary>
            /// Returns the same Arg so that listener registration can be chained onto the
            /// constructor call before it is passed to Instantiate.
            /// </summary>
            public Arg AddOnFinished(UnityAction<MercenaryInfo> call)
            {
                OnFinished.AddListener(call);
                return this;
            }
        }
        #endregion
        #region UnityAction
        /// <summary>
        /// 終了時に呼ばれるdelegate
        /// 運営クラスに引数として渡される
        /// </summary>
        [System.Serializable]
        public class OnFinishedEvent : UnityEvent<MercenaryInfo> { }
        #endregion
        #region member
        //----------------- serialize --------------------
        #region 参照

        [SerializeField]
        private RectTransform m_board_parent = null;

        /// <summary>
        /// Cloned once for each unit entry and placed under m_board_parent. It must carry both a
        /// Button and a MenuGuildTopMercenaryMySelectBoard for the click wiring in setup.
        /// </summary>
        [SerializeField]
        private GameObject m_board_prefab = null;

        #endregion
        #region 引数
        /// <summary>
        /// 引数class
        /// </summary>
        [SerializeField]
        private Arg m_arg;
        #endregion

        //----------------- non serialize --------------------
        /// <summary>
        /// 選択した傭兵
        /// </summary>
        private MercenaryInfo m_selected_mercenary = null;
        #endregion

        #region property

        /// <summary>
        /// 親
        /// </summary>
        public RectTransform Parent
        {
            get
            {
                // Every property reads through m_arg, so these are only meaningful after setArg
                // has run. Instantiate calls setArg before setup for this reason.
                return m_arg.Parent;
            }
        }

        /// <summary>
        /// 終了時に呼ばれるdelegate
        /// </summary>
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
        /// 共有情報
        /// </summary>
        private MenuGuild.InMenuShareInfo ShareInfo
        {
            get
            {
                // Setup reads MyUnitList from this shared info inside the fetch callback, so it
                // reads the list as it stands when the manager reports completion.
                return m_arg.ManagerClass.ShareInfo;
            }
        }

        #endregion

        #region private function

        /// <summary>
        /// 引数をセット
        /// </summary>
        /// <param name="arg"></param>
        private void setArg(Arg arg)
        {
            // Replaces the Arg serialized on the prefab with the caller's Arg. This must happen
            // before setup, which reads the parent, flag and manager from it.
            m_arg = arg;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void setup()
        {
            // 親を指定
            if (null != Parent)
            {
                // 親を設定
                this.transform.SetParent(Parent, false);
            }

            // 自軍の傭兵配置フラグに応じて取得先を変える
            if (!m_arg.RaidFlag)
            {
                // 傭兵一覧を取得完了した後に作成
                m_arg.ManagerClass.StartGetMyUnitListForMercenary((bool result) =>
                {
                    // 情報数のイベント作成
                    foreach (MercenaryInfo info in ShareInfo.MyUnitList)
                    {
                        // ボードインスタンス作成
                        MenuGuildTopMercenaryMySelectBoard board = MenuGuildTopMercenaryMySelectBoard.Instantiate(
                            new MenuGuildTopMercenaryMySelectBoard.Arg(m_board_parent, m_board_prefab, info)
                        );

                        // ボタン
                        Button button = board.GetComponent<Button>();

                        // 防衛中フラグ
                        board.IsDefending = info.IsDispatched;

                        // クリック時に呼ぶdelegate
                        button.onClick.AddListener(() =>
                        {
                            // The board is declared inside the loop, so each listener captures its
                            // own board and reports that board's object.
                            UnitButtonOnClick(board.gameObject);
                        });
                    }
                });
            }
            else
            {
                // ※レイド用
                // 傭兵一覧を取得完了した後に作成
                m_arg.ManagerClass.StartRadeGetMyUnitListForMercenary((bool result) =>
                {
                    // 情報数のイベント作成
                    foreach (MercenaryInfo info in ShareInfo.MyUnitList)
                    {
                        // ボードインスタンス作成
                        MenuGuildTopMercenaryMySelectBoard board = MenuGuildTopMercenaryMySelectBoard.Instantiate(
                            new MenuGuildTopMercenaryMySelectBoard.Arg(m_board_parent, m_board_prefab, info)
                        );

                        // ボタン
                        Button button = board.GetComponent<Button>();

                        // 防衛中フラグ
                        board.IsDefending = info.IsDispatched;

                        // クリック時に呼ぶdelegate
                        button.onClick.AddListener(() =>
                        {
                            // Boards are built and wired exactly as in the normal branch. Only the
                            // manager fetch method differs.
                            UnitButtonOnClick(board.gameObject);
                        });
                    }
                });
            }
        }

        #endregion

        #region public function

        /// <summary>
        /// インスタンス作成
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        public static MenuGuildTopMercenaryMySelect Instantiate(Arg arg)
        {
            // インスタンス作成
            MenuGuildTopMercenaryMySelect result =
                UnityEngine.GameObject.Instantiate(arg.PrefabGo).GetComponent<MenuGuildTopMercenaryMySelect>();

            // 引数をセット
            result.setArg(arg);

            // 初期化
            result.setup();

            // Boards are created in the manager's fetch callback, so they may not all exist yet
            // when this returns.
            return result;
        }

        /// <summary>
        /// インスタンス破棄
        /// </summary>
        /// <param name="arg"></param>
        public static void Destroy(MenuGuildTopMercenaryMySelect arg)
        {
            // Unity destroys the object at the end of the frame, and OnDestroy then fires
            // OnFinished. Listeners therefore hear the result after this call has returned.
            UnityEngine.GameObject.Destroy(arg.gameObject);
        }

        /// <summary>
        /// 消去時
        /// </summary>
        public void OnDestroy()
        {
            // 終了時に呼ばれるdelegate呼び出し
            OnFinished.Invoke(m_selected_mercenary);
        }

        /// <summary>
        /// 破棄ボタンを押した時
        /// </summary>
        public void OnClose()
        {
            // Unlike OnCloseButtonClicked, this path skips the SetButtonDelay check and the cancel
            // sound. The selection stays unchanged, which is null unless a board was clicked.
            Destroy(this);
        }

        /// <summary>
        /// 戻る時
        /// </summary>
        public void OnCloseButtonClicked()
        {
            // 操作可能か
            if (!m_arg.ManagerClass.SetButtonDelay())
            {
                // When the manager refuses the input, the panel stays open and no sound plays.
                return;
            }

            // キャンセル音を鳴らす
            MenuGuild.PlayButtonSE_Cancel();

            // 自身を破棄
            UnityEngine.GameObject.Destroy(this.gameObject);
        }

        /// <summary>
        /// ユニットアイコン(ボタン)を押した時
        /// </summary>
        /// <param name="sender"></param>
        private void UnitButtonOnClick(GameObject sender)
        {
            // 操作可能か
            if (!m_arg.ManagerClass.SetButtonDelay())
            {
                // A refused click leaves the selection unchanged and keeps the panel open, so the
                // board can be pressed again later.
                return;
            }

            // 決定音を鳴らす
            MenuGuild.PlayButtonSE_OK();

            // ボードのコンポーネントだった場合、傭兵を設定
            var board = sender.GetComponent<MenuGuildTopMercenaryMySelectBoard>();
            // When the sender has no board component, the panel still closes and OnFinished
            // reports null, which looks the same as a cancel to listeners.
            if (board != null)
            {
                // 傭兵を設定
                m_selected_mercenary = board.Mercenary;
            }

            // 自身を破棄
            UnityEngine.GameObject.Destroy(this.gameObject);
        }

        #endregion
    }
}
