/*
 * Builds one arena battle-history row. The static Instantiate copies the prefab named in an Arg,
 * hands the Arg to the new component, and then runs setup. Setup reparents the row and fills its
 * name, time, rank and WIN/LOSE marks and its avatar from the manager's shared history entry at
 * index MyNo. The component keeps a reference to the Arg instead of copying its fields, so
 * OnFinished on the row and on the Arg are the same event object. Removing the row through the
 * static Destroy or OnClose destroys its GameObject, and OnDestroy then raises that event.
 */
#define OLD_ANIME
#define OLD_FNC

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
 
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Battle;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.Menu.Arena
{
    /// <summary>
    /// MenuArenaステートの戦歴キャラアイコン1つ文のブロック
    /// </summary>
    public class MenuArenaHistoryBoard : MonoBehaviour
    {
        /// <summary>
        /// 戦歴ウィンドウ開いたときの初期化引数
        /// </summary>
        [System.Serializable]
        public class Arg
        {
            /// <summary>
            /// Arg is serializable, so these private fields can also hold values set on a prefab.
            /// When an Arg is built in code, the constructor fills them through the private
            /// setters.
            /// </summary>
            [SerializeField]
            private RectTransform m_parent = null;
            [SerializeField]
            private MenuArena m_manager_class = null;
            [SerializeField]
            private MenuArenaHistory m_parent_class = null;
            [SerializeField]
            private int m_my_no = 0;
            [SerializeField]
            private GameObject m_prefab = null;
            /// <summary>
            /// The event is created up front, so listeners can be added right after construction.
            /// The public OnFinished setter can replace the whole event object.
            /// </summary>
            [SerializeField]
            private MenuArenaHistoryBoard.OnFinishedEvent m_on_finished = new MenuArenaHistoryBoard.OnFinishedEvent();

            /// <summary>
            /// 戦歴ウィンドウ間をぶら下げる親
            /// </summary>
            /// <value>戦歴ウィンドウ間をぶら下げる親</value>
            public RectTransform Parent { get { return m_parent; } private set { m_parent = value; } }

            /// <summary>
            /// 管理クラス
            /// </summary>
            /// <value>管理クラス</value>
            public MenuArena ManagerClass { get { return m_manager_class; } private set { m_manager_class = value; } }

            /// <summary>
            /// 戦歴クラス
            /// </summary>
            /// <value>戦歴クラス</value>
            public MenuArenaHistory ParentClass { get { return m_parent_class; } private set { m_parent_class = value; } }

            /// <summary>
            /// 自分の番号
            /// </summary>
            /// <value>自分の番号</value>
            public int MyNo { get { return m_my_no; } private set { m_my_no = value; } }

            /// <summary>
            /// 自分のプレハブ
            /// </summary>
            /// <value>自分のプレハブ</value>
            public GameObject PrefabGo { get { return m_prefab; } private set { m_prefab = value; } }

            /// <summary>
            /// 終了時の処理
            /// </summary>
            /// <value>終了時の処理</value>
            public MenuArenaHistoryBoard.OnFinishedEvent OnFinished { get { return m_on_finished; } set { m_on_finished = value; } }

    /// <summary>
    /// 終了時の処理追加
    /// </summary>
            /// <param name="call">終了時関数</param>
            public MenuArenaHistoryBoard.Arg AddOnFinished(UnityAction call)
            {
                // The method returns this so a listener can be chained onto construction, as in
                // new Arg(parent, prefab, manager, history, 3).AddOnFinished(callback).
                OnFinished.AddListener(call);
                return this;
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="parent">戦歴ウィンドウ間をぶら下げる親</param>
            /// <param name="prefabGo">対応するプレハブ</param>
            /// <param name="manClass">管理クラス</param>
            /// <param name="parentClass">戦歴クラス</param>
            /// <param name="myNo">自分の戦歴データ番号</param>
            public Arg(RectTransform parent, GameObject prefabGo, MenuArena manClass, MenuArenaHistory parentClass, int myNo)
            {
                // The finished event is not a constructor parameter. It starts as the empty event
                // from the field initializer.
                Parent = parent;
                PrefabGo = prefabGo;
                ManagerClass = manClass;
                ParentClass = parentClass;
                MyNo = myNo;
            }
        }

    /// <summary>
    /// 終了時処理用のUnityエベントを継承した型
    /// UnityではジェネリックUnityEventは使えないので
    /// </summary>
        [System.Serializable]
        public class OnFinishedEvent : UnityEvent
        {
        }

    /// <summary>
    /// ウィンドウとして開いたときに飛ばしてもらう引数
    /// </summary>
        [SerializeField]
        private MenuArenaHistoryBoard.Arg m_arg = null;

    /// <summary>
    /// 対応するリプレイアップロード手動プレハブを格納
    /// </summary>
        [SerializeField]
        private GameObject m_history_replay_upload_prefab = null;
        
    /// <summary>
    /// 英雄戦のプレハブで勝敗の比較を行うので
    /// </summary>
        [SerializeField]
        GameObject m_grand_arena_history_prefab = null;
        
    /// <summary>
    /// 相手の名前をしまうテキスト
    /// </summary>
        [SerializeField]
        private Text m_name_text = null;

    /// <summary>
    /// 対戦経過時間をしまうテキスト
    /// </summary>
        [SerializeField]
        private Text m_elapsed_time_text = null;

    /// <summary>
    /// 対戦時の順位を表示するテキスト
    /// </summary>
        [SerializeField]
        private Text m_rank_text = null;

    /// <summary>
    /// 順位の上下量をしまうテキスト
    /// </summary>
        [SerializeField]
        private Text m_rank_up_down_text = null;

    /// <summary>
    /// 順位上げを表す矢印
    /// </summary>
        [SerializeField]
        private GameObject m_rank_up_icon = null;

    /// <summary>
    /// 順位下げを表す矢印
    /// </summary>
        [SerializeField]
        private GameObject m_rank_down_icon = null;

    /// <summary>
    /// 勝敗を表すWIN
    /// </summary>
        [SerializeField]
        private GameObject m_win_icon = null;

    /// <summary>
    /// 勝敗を表すLOSE
    /// </summary>
        [SerializeField]
        private GameObject m_lose_icon = null;

    /// <summary>
    /// 相手のアバターアイコン
    /// </summary>
        [SerializeField]
        AvatarIcon m_avatar_icon = null;

        #region  SharingFunction
    /// <summary>
    /// 戦績ウィンドウの上で名前をしまう
    /// </summary>
        public RectTransform Parent { get { return m_arg.Parent; } }
    /// <summary>
    /// 終了時処理の処理受け取りのアクセサ作り
    /// </summary>
        public MenuArenaHistoryBoard.OnFinishedEvent OnFinished { get { return m_arg.OnFinished; } set { m_arg.OnFinished = value; } }
    #endregion
    
    /// <summary>
    /// 引数を受け取る
    /// </summary>
        private void setArg(MenuArenaHistoryBoard.Arg arg)
        {
            // This must run before setup, because setup reads Parent, ManagerClass and MyNo
            // through m_arg. The static Instantiate keeps that order.
            m_arg = arg;
        }

    /// <summary>
    /// 初期化
    /// </summary>
        private void setup()
        {
            if (null != Parent)
            {
                // worldPositionStays false keeps the prefab's local layout values under the new
                // parent. With a null Parent, the row stays where Instantiate placed it.
                transform.SetParent(Parent, false);
            }
            
            // MyNo is used directly as an index into the manager's HistoryInfo, so it must be in
            // range for that list.
            MenuArena.InMenuShareInfo.InMenuHistoryInfo info = m_arg.ManagerClass.ShareInfo.HistoryInfo[m_arg.MyNo];
        
        // 勝敗とランクを文字列・アイコンに設定
        
        // デフォルトの値を取得
        int rank = 0;
        // Both branches below overwrite every one of these locals. The initial values only give
        // each local a definite value.
        int rankUpDown = 0;
        string name = string.Empty;
        int iconId = 0;
        int level = 0;
        bool isWin = false;
        
        // 攻めサイドが1なら通常
        if( info.AttackSide == 1 ){
            // Rank is read from info.Rank on either side. The change amount comes from
            // RankUpDownAttack in this branch and from RankUpDown in the other.
            rank = info.Rank;
            rankUpDown = info.RankUpDownAttack;
            name = info.Name;
            iconId = info.IconId;
            level = info.Level;
            isWin = info.IsWin;
        }
        else{
            // Any AttackSide other than 1 takes the opponent's name, icon and level from the
            // Attack-suffixed fields. It also inverts IsWin, so the mark reflects the local
            // player's side.
            rank = info.Rank;
            rankUpDown = info.RankUpDown;
            name = info.NameAttack;
            iconId = info.IconIdAttack;
            level = info.LevelAttack;
            isWin = !info.IsWin;
        }        
        
        // 英雄戦の場合は「IsWinGrand」を参照する
        if( m_arg.ManagerClass.MenuType == MenuArena.Arg.MenuDispType.GRAND_ARENA ){
            
            // 何勝したか数える
            int countWin = 0;
            // Each round entry adds to exactly one counter, so countWin plus countLose equals
            // IsWinGrand.Length. An empty array gives 0 against 0.
            int countLose = 0;
            
            for( int i = 0; i < info.IsWinGrand.Length; i++ ){
                if( info.IsWinGrand[i] == true ){
                    countWin++;
                }
                else{
                    countLose++;
                }
            }
                
            if( info.AttackSide == 1 ){
                // The grand-arena tally replaces the single-battle result chosen above. Ties go to
                // the side the true flags favour. For example, {true, false} gives 1 >= 1, so
                // isWin is true for AttackSide 1 and false otherwise. {true, false, false} gives 1
                // < 2, which reverses both outcomes.
                isWin = countWin >= countLose ? true : false;
            }
            else{
                isWin = countWin >= countLose ? false : true;
            }
        }
        
            // コンポーネント設定
            // 相手の名前テキストを設定
            m_name_text.text = name;
            
            // 対戦時間
            m_elapsed_time_text.text = TimeHelper.CreateLogTimeString(info.BattleStartTime);

            // 順位テキスト
            if (0 <= rankUpDown)
            {
                // ランキング保持
                m_rank_text.text = rank.ToString();
                // 順位を上げた量を表すテキスト
                m_rank_up_down_text.text = Mathf.Abs(rankUpDown).ToString();
                // 順位上げ表示
                m_rank_up_icon.SetActive(true);
                // 順位下げ消去
                m_rank_down_icon.SetActive(false);
            }
            else
            {
                // ランキング保持
                m_rank_text.text = rank.ToString();
                // 順位を下げた量を表すテキスト
                m_rank_up_down_text.text = Mathf.Abs(rankUpDown).ToString();
                // 順位上げ消去
                m_rank_up_icon.SetActive(false);
                // 順位下げ表示
                m_rank_down_icon.SetActive(true);
            }

            // 自分の勝敗をアイコン化
            if (isWin)
            {
                // 「WIN」表示
                m_win_icon.SetActive(true);
                // 「LOSE」消去
                m_lose_icon.SetActive(false);
            }
            else
            {
                // 「WIN」消去
                m_win_icon.SetActive(false);
                // 「LOSE」表示
                m_lose_icon.SetActive(true);
            }
            
            // アバターアイコンを設定 
            m_avatar_icon.IconId = iconId;
            // Icon id and level come from the same side as the name, so the avatar matches
            // m_name_text.
            m_avatar_icon.Level = level;               
        }
        
        private void createHistoryReplayShare()
        {
        }

        //////////////////////////////////////////////////////////
        // 引数が必要な初期化
        //////////////////////////////////////////////////////////
        #region HR-Setting
    /// <summary>
    /// 戦歴プレハブを管理クラスから生成
    /// </summary>
        /// <param name="arg">戦歴ウィンドウ開いたときの初期化引数</param>
        /// <returns>戦歴プレハブのクラスのインスタンス</returns>
        public static MenuArenaHistoryBoard Instantiate(MenuArenaHistoryBoard.Arg arg)
        {
            // Prefabを元に作成
            MenuArenaHistoryBoard history = Instantiate(arg.PrefabGo).GetComponent<MenuArenaHistoryBoard>();
            
            // 設定を受け取る
            history.setArg(arg);
            
            // 初期化する
            history.setup();
            
            // The returned row is already parented and populated. Callers remove it with the
            // static Destroy or with OnClose.
            return history;
        }

    /// <summary>
    /// 作成した戦歴プレハブを削除
    /// </summary>
    /// <param name="arg">削除する戦歴プレハブのインスタンス</param>
        public static void Destroy(MenuArenaHistoryBoard arg)
        {
            // This destroys the whole GameObject rather than only this component. Unity then calls
            // OnDestroy on it, which raises the finished event.
            Destroy(arg.gameObject);
        }
        #endregion

        //////////////////////////////////////////////////////////////
        // MonoBehaviour
        //
        // マネージャを参照する必要があり、その参照先は
        // FindObjectOfTypeを用いた処理に依存しているので
        // 生成、破棄は手動で行います。
        // ここでInstantiate、DestroyをするとStageが無い場合になること多くて
        //////////////////////////////////////////////////////////////
#region MonoBehaviour fanction

    /// <summary>
    /// 起動
    /// </summary>
        public void Awake()
        {
        }

    /// <summary>
    /// 更新
    /// </summary>
        public void Update()
        {
        }

    /// <summary>
    /// 破棄
    /// </summary>
        public void OnDestroy()
        {
            // This invokes the event stored in m_arg. That event holds the listeners added through
            // Arg.AddOnFinished or assigned through either OnFinished property.
            OnFinished.Invoke();
        }

    /// <summary>
    /// この戦績情報の時間が0になってこのウィンドウを閉じるときの処理
    /// </summary>
        public void OnClose()
        {
            // Overload resolution prefers this class's static Destroy(MenuArenaHistoryBoard) over
            // Object.Destroy. As a result, the whole GameObject is removed, not just this
            // component.
            Destroy(this);
        }

#endregion
    /// <summary>
    /// 通常闘技場通信
    /// </summary>
        private IEnumerator<object> procSyncArenaReplay()
        {
            ApiArrowArenaReplaySend.JSONData jsonsend = new ApiArrowArenaReplaySend.JSONData();
            ApiArrowArenaReplayReceive.JSONData jsonrec = new ApiArrowArenaReplayReceive.JSONData();
            // The request carries only the transaction id of the history entry at MyNo. The
            // receive object is handed to the connection to be filled.
            jsonsend.transactionId = m_arg.ManagerClass.ShareInfo.HistoryInfo[m_arg.MyNo].TransactionId;
            
            HTTPConnection http = HTTPConnection.Run("arena/replay", jsonsend, jsonrec);
            // The result is handled by listeners on the returned connection. On success, the
            // battle system is switched to replay mode, Arena is recorded as the home window to
            // reopen, and the BattleArena scene is loaded.
            http.OnSuccess.AddListener((HTTPConnection y) => {
                    BattleSystemManager.SetReplayMode();
                    GameParameter.GetInstance().OpenHomeWindow = "Arena";
                    SceneManager.ChangeScene("BattleArena", null);
                });
            // On error the failure is only logged at INFO level. No state changes, and the row
            // stays open.
            http.OnError.AddListener((HTTPConnection x) => { DebugLog.Use9538("arena/replay OnError", DebugLog.Level.INFO); });
            // The coroutine finishes on its first step and does not wait for the request. The
            // outcome is handled entirely by the listeners above.
            yield break;
        }

        /// <summary>
        /// 英雄戦通信
        /// </summary>
        private IEnumerator<object> procSyncGrandArenaReplay()
        {
            ApiArrowGrandArenaReplaySend.JSONData jsonsend = new ApiArrowGrandArenaReplaySend.JSONData();
            ApiArrowGrandArenaReplayReceive.JSONData jsonrec = new ApiArrowGrandArenaReplayReceive.JSONData();
            jsonsend.transactionId = m_arg.ManagerClass.ShareInfo.HistoryInfo[m_arg.MyNo].TransactionId;
            
            // This builds the same request shape as the normal arena but sends it to
            // grandArena/replay.
            HTTPConnection http = HTTPConnection.Run("grandArena/replay", jsonsend, jsonrec);
            http.OnSuccess.AddListener((HTTPConnection y) => {
                // On success this path only shows a toast. It does not change the scene or set
                // replay mode.
                Toast.Instantiate(new Toast.Arg("リプレイ実行予定(未実装)"));
                });
            http.OnError.AddListener((HTTPConnection x) => { DebugLog.Use9538("arena/replay OnError", DebugLog.Level.INFO); });
            yield break;
        }
    }
}
