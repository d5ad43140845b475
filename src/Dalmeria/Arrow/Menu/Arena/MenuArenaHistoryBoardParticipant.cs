/*
 * Builds one participant row of an arena battle record: the opponent's name, WIN/LOSE marks for
 * both sides, up to five unit icons per side and, in the grand arena, a round number. The static
 * Instantiate copies the prefab from an Arg, stores the Arg, and runs setup. Setup reads the
 * history entry at MyNo and, for the grand arena, the round at MyRound, swapping self and rival
 * data according to AttackSide. The two button handlers first write the selected entry and round
 * into the manager's shared info and GameParameter. The upload handler then opens a replay share
 * input, and the replay handler requests the replay from the server and loads the battle scene on
 * success. Destroying the row raises the Arg's finished event.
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
    /// MenuArenaステートの戦歴参加者ブロック
    /// </summary>
    public class MenuArenaHistoryBoardParticipant : MonoBehaviour
    {
        /// <summary>
        /// 戦歴ウィンドウ開いたときの初期化引数
        /// </summary>
        [System.Serializable]
        public class Arg
        {
            [SerializeField]
            private RectTransform m_parent = null;
            [SerializeField]
            private MenuArena m_manager_class = null;
            [SerializeField]
            private MenuArenaHistory m_parent_class = null;
            [SerializeField]
            private int m_my_no = 0;
            /// <summary>
            /// This is a zero-based round index into IsWinGrand, BattleUnitsGrand and WavesGrand.
            /// The five-argument constructor leaves it at 0.
            /// </summary>
            [SerializeField]
            private int m_my_round = 0;
            [SerializeField]
            private GameObject m_prefab = null;
            [SerializeField]
            private MenuArenaHistoryBoardParticipant.OnFinishedEvent m_on_finished = new MenuArenaHistoryBoardParticipant.OnFinishedEvent();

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
            /// 自分の番号」リプレイ番号にも使います
            /// </summary>
            /// <value>自分の戦歴データ番号</value>
            public int MyNo { get { return m_my_no; } private set { m_my_no = value; } }

            /// <summary>
            /// 対戦ラウンド番号
            /// </summary>
            public int MyRound { get { return m_my_round; } private set { m_my_round = value; } }

            /// <summary>
            /// 自分のプレハブ
            /// </summary>
            /// <value>自分のプレハブ</value>
            public GameObject PrefabGo { get { return m_prefab; } private set { m_prefab = value; } }

            /// <summary>
            /// 終了時の処理
            /// </summary>
            /// <value>終了時の処理</value>
            public MenuArenaHistoryBoardParticipant.OnFinishedEvent OnFinished { get { return m_on_finished; } set { m_on_finished = value; } }

    /// <summary>
    /// 終了時の処理追加
    /// </summary>
            /// <param name="call">終了時関数</param>
            public MenuArenaHistoryBoardParticipant.Arg AddOnFinished(UnityAction call)
            {
                // The method returns this so listeners can be chained onto the constructor call.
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
                // This form is for normal-arena rows. If it were used in the grand arena, MyRound
                // would stay 0 and every path would read the first round.
                Parent = parent;
                PrefabGo = prefabGo;
                ManagerClass = manClass;
                ParentClass = parentClass;
                MyNo = myNo;
            }
            
            /// <summary>
            /// コンストラクタ 英雄戦ラウンド版
            /// </summary>
            /// <param name="parent">戦歴ウィンドウ間をぶら下げる親</param>
            /// <param name="prefabGo">対応するプレハブ</param>
            /// <param name="manClass">管理クラス</param>
            /// <param name="parentClass">戦歴クラス</param>
            /// <param name="myNo">自分の戦歴データ番号</param>
            /// <param name="myRound">自分の戦歴ラウンド番号</param>
            public Arg(RectTransform parent, GameObject prefabGo, MenuArena manClass, MenuArenaHistory parentClass, int myNo, int myRound)
            {
                // This is the grand-arena form. myRound selects one round from the per-round
                // arrays, and the row displays it as myRound + 1.
                Parent = parent;
                PrefabGo = prefabGo;
                ManagerClass = manClass;
                ParentClass = parentClass;
                MyNo = myNo;
                MyRound = myRound;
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
        private MenuArenaHistoryBoardParticipant.Arg m_arg = null;

    /// <summary>
    /// 対応するリプレイアップロード手動プレハブを格納
    /// </summary>
        [SerializeField]
        private GameObject m_history_replay_upload_prefab = null;

    /// <summary>
    /// 何ラウンド目か表示する窓
    /// </summary>
        [SerializeField]
        private GameObject m_round = null;

    /// <summary>
    /// 何ラウンド目か表示する文字
    /// </summary>
        [SerializeField]
        private Text m_round_text = null;

    /// <summary>
    /// 自分の勝敗を表すWIN
    /// </summary>
        [SerializeField]
        private GameObject m_self_win_icon = null;

    /// <summary>
    /// 自分の勝敗を表すLOSE
    /// </summary>
        [SerializeField]
        private GameObject m_self_lose_icon = null;

    /// <summary>
    /// 自分の使ったユニットのアイコン
    /// </summary>
        [SerializeField]
        private CharIcon[] m_self_unit_icons = null;

    /// <summary>
    /// 相手の名前をしまうテキスト
    /// </summary>
        [SerializeField]
        private Text m_rival_name_text = null;

    /// <summary>
    /// 相手の勝敗を表すWIN
    /// </summary>
        [SerializeField]
        private GameObject m_rival_win_icon = null;

    /// <summary>
    /// 相手の勝敗を表すLOSE
    /// </summary>
        [SerializeField]
        private GameObject m_rival_lose_icon = null;

    /// <summary>
    /// 相手の使ったユニットのアイコン
    /// </summary>
        [SerializeField]
        private CharIcon[] m_rival_unit_icons = null;

    /// <summary>
    /// リプレイアップロード描くを表すウィンドウ
    /// </summary>
        [SerializeField]
        private GameObject m_write_button = null;

    /// <summary>
    /// リプレイを見る
    /// </summary>
        [SerializeField]
        private GameObject m_replay_button = null;

        #region  SharingFunction
    /// <summary>
    /// 戦績ウィンドウの上で名前をしまう
    /// </summary>
        public RectTransform Parent { get { return m_arg.Parent; } }
    /// <summary>
    /// 終了時処理の処理受け取りのアクセサ作り
    /// </summary>
        public MenuArenaHistoryBoardParticipant.OnFinishedEvent OnFinished { get { return m_arg.OnFinished; } set { m_arg.OnFinished = value; } }
    #endregion
    
    /// <summary>
    /// 引数を受け取る
    /// </summary>
        private void setArg(MenuArenaHistoryBoardParticipant.Arg arg)
        {
            // This must be called before setup, which reads every value through m_arg. The static
            // Instantiate keeps that order.
            m_arg = arg;
        }

    /// <summary>
    /// 初期化
    /// </summary>
        private void setup()
        {
            if (null != Parent)
            {
                // worldPositionStays false keeps the prefab's local layout under the new parent. A
                // null Parent leaves the row where Instantiate put it.
                transform.SetParent(Parent, false);
            }
            
            // 戦績取得
            MenuArena.InMenuShareInfo.InMenuHistoryInfo info = m_arg.ManagerClass.ShareInfo.HistoryInfo[m_arg.MyNo];

            // コンポーネント設定
            
            // 相手の名前テキストを設定
            string name = string.Empty;
            // When AttackSide is 1, the opponent's name is in Name. Any other value uses
            // NameAttack, which matches the self/rival swap of the unit lists further down.
            if( info.AttackSide == 1 ) name = info.Name;
            else name = info.NameAttack;
                
            m_rival_name_text.text = name;    
   
            // 勝敗はボタンを押した人目線で表記する
            bool isWin = false;
            // The grand arena uses only this round's flag, not a tally over all rounds, so each
            // round row shows its own result. MyRound must be a valid index into IsWinGrand.
            if( m_arg.ManagerClass.MenuType == MenuArena.Arg.MenuDispType.GRAND_ARENA ){
                
                if( info.AttackSide == 1 ){
                    isWin = info.IsWinGrand[m_arg.MyRound];
                }
                else{
                    // The flags are stored from one side's point of view, so the other side
                    // inverts them. For example, IsWinGrand[1] false with AttackSide 2 gives isWin
                    // true for round 2.
                    isWin = !info.IsWinGrand[m_arg.MyRound];
                }
            }
            else{
                
                if( info.AttackSide == 1 ){
                    // In the normal arena, the single IsWin flag is used, and it is inverted in
                    // the same way when AttackSide is not 1.
                    isWin = info.IsWin;
                }
                else{
                    isWin = !info.IsWin;
                }
            }
                 
            // 自分の勝敗をアイコン化
            if (isWin)
            {
                // 「WIN」表示
                m_self_win_icon.SetActive(true);
                // 「LOSE」消去
                m_self_lose_icon.SetActive(false);
                // 「WIN」消去
                m_rival_win_icon.SetActive(false);
                // 「LOSE」表示
                m_rival_lose_icon.SetActive(true);
            }
            else
            {
                // 「WIN」消去
                m_self_win_icon.SetActive(false);
                // 「LOSE」表示
                m_self_lose_icon.SetActive(true);
                // 「WIN」表示
                m_rival_win_icon.SetActive(true);
                // 「LOSE」消去
                m_rival_lose_icon.SetActive(false);
            }
            
            // 何ラウンド目
            if( m_arg.ManagerClass.MenuType == MenuArena.Arg.MenuDispType.GRAND_ARENA ){
                
                // MyRound is zero-based, so index 0 is shown as round 1. The number is passed as
                // the argument of the localized GARENA_BATTLE_ROUND_NUMBER text.
                int wave = m_arg.MyRound + 1;
                m_round_text.text = LocalizeTable.GetText("GARENA_BATTLE_ROUND_NUMBER",wave);
            }
            else{
                // 消去
                m_round.SetActive(false);
            }
            
            // Both arrays are always assigned together in the branches below. This keeps self and
            // rival on opposite lists of the same battle or round.
            MenuArena.InMenuShareInfo.InMenuBattleUnitInfo[] info_self;
            MenuArena.InMenuShareInfo.InMenuBattleUnitInfo[] info_rival;
            
            // ユニット情報
            // 英雄戦の場合は「BattleUnitsGrand」などの配列を参照する
            if( m_arg.ManagerClass.MenuType == MenuArena.Arg.MenuDispType.GRAND_ARENA ){
            
                // 通常ユニット情報
                if( info.AttackSide == 1 ){
                    // With AttackSide 1, the player's units are in BattleUnitsGrand and the
                    // opponent's are in WavesGrand for the chosen round. The else branch swaps the
                    // two.
                    info_self = info.BattleUnitsGrand[m_arg.MyRound];
                    info_rival = info.WavesGrand[m_arg.MyRound];
                }
                else{
                    info_self = info.WavesGrand[m_arg.MyRound];
                    info_rival = info.BattleUnitsGrand[m_arg.MyRound];
                }
            }
            else{
            
                // 通常ユニット情報
                if( info.AttackSide == 1 ){
                    // The normal arena follows the same rule with the non-grand lists: BattleUnits
                    // for the attacker and Waves for the defender.
                    info_self = info.BattleUnits;
                    info_rival = info.Waves;
                }
                else{
                    info_self = info.Waves;
                    info_rival = info.BattleUnits;
                }
            }
            
            // 五人分を表示
            for( int i = 0, iMax = info_self.Length; i < iMax; ++i ){
             	
		        // The icon id is looked up from the unit id together with its evolve and promote
		        // levels. The unit's level is then set on the icon separately.
		        int id = GameParameter.GetUnitIconID(info_self[i].UnitId,info_self[i].EvolveLv,info_self[i].PromoteLv);
                m_self_unit_icons[i].SetIcon(id);
		        m_self_unit_icons[i].Lv = info_self[i].Level;
			}
            
            // ユニット、足りないところは隠す
			for (int i = info_self.Length, iMax = 5; i < iMax; ++i)
			{
                // Slots from the unit count up to index 4 are hidden. With 3 units, slots 0 to 2
                // are filled and slots 3 and 4 are hidden. With 5 or more units this loop does not
                // run. The icon array must hold at least five entries, and at least as many as
                // there are units.
                m_self_unit_icons[i].gameObject.SetActive(false);
			}
            
            // 五人分を表示
            for( int i = 0, iMax = info_rival.Length; i < iMax; ++i ){
             	
		        // The rival side is filled the same way from info_rival.
		        int id = GameParameter.GetUnitIconID(info_rival[i].UnitId,info_rival[i].EvolveLv,info_rival[i].PromoteLv);
                m_rival_unit_icons[i].SetIcon(id);
		        m_rival_unit_icons[i].Lv = info_rival[i].Level;
			}
            
            // ユニット、足りないところは隠す
			for (int i = info_rival.Length, iMax = 5; i < iMax; ++i)
			{
                // The rival side hides its unused slots the same way, so 2 rival units leave slots
                // 2 to 4 hidden.
                m_rival_unit_icons[i].gameObject.SetActive(false);
			}
        }
        
        // リプレイ共有を作成する
        private void createHistoryReplayShare()
        {
            // リプレイ共有入力を作成する設定作り
            MenuArenaHistoryReplayShareInput.Arg arg = new MenuArenaHistoryReplayShareInput.Arg(m_arg.ManagerClass.PopupParent, m_history_replay_upload_prefab, m_arg.ManagerClass);
            
            // 表示するインスタンス
            MenuArenaHistoryReplayShareInput.Instantiate(arg);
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
        public static MenuArenaHistoryBoardParticipant Instantiate(MenuArenaHistoryBoardParticipant.Arg arg)
        {
            // Prefabを元に作成
            MenuArenaHistoryBoardParticipant win = Instantiate(arg.PrefabGo).GetComponent<MenuArenaHistoryBoardParticipant>();
            
            // 設定を受け取る
            win.setArg(arg);
            
            // 初期化する
            win.setup();
            
            // The returned row is already parented and fully populated.
            return win;
        }

    /// <summary>
    /// 作成した戦歴プレハブを削除
    /// </summary>
    /// <param name="arg">削除する戦歴プレハブのインスタンス</param>
        public static void Destroy(MenuArenaHistoryBoardParticipant arg)
        {
            // This destroys the whole GameObject, and Unity then calls OnDestroy on it, which
            // raises the finished event.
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
    /// 破棄
    /// </summary>
        public void OnDestroy()
        {
            // This invokes the event stored in the shared Arg, including listeners added through
            // AddOnFinished.
            OnFinished.Invoke();
        }

    /// <summary>
    /// この戦績ウィンドウが閉じるときの処理
    /// </summary>
        public void OnClose()
        {
            // Overload resolution picks this class's static
            // Destroy(MenuArenaHistoryBoardParticipant) over Object.Destroy, so the whole
            // GameObject is removed.
            Destroy(this);
        }

        /// <summary>
        /// リプレイアップロードボタンを押した時の処理
        /// </summary>
        public void OnReplayUploadButtonClicked(){
            
            // SE鳴らす
            MenuArena.PlayButtonSE_OK();
            
            // 選んでるナンバー保存
            m_arg.ManagerClass.ShareInfo.SelectedHistoryNo = m_arg.MyNo;
            // SelectWaveNum is written only for the grand arena. In the normal arena it keeps
            // whatever value it already had.
            if( m_arg.ManagerClass.MenuType == MenuArena.Arg.MenuDispType.GRAND_ARENA ){
                // リプレイ用に保存しておく
                GameParameter.GetInstance().SelectWaveNum = m_arg.MyRound;
            }
            
            // リプレイ共有を作成する
            createHistoryReplayShare();
        }
        
        /// <summary>
        /// リプレイを行うボタンを押した時の処理
        /// </summary>
        public void OnReplayButtonClicked(){
            
            // SE鳴らす
            MenuArena.PlayButtonSE_OK();
            
            // 選んでるナンバー保存
            m_arg.ManagerClass.ShareInfo.SelectedHistoryNo = m_arg.MyNo;
            // SelectedHistoryNo and SelectReplayNum both get MyNo. They are set before the request
            // starts, so they are already in place when the success listener changes scenes.
            GameParameter.GetInstance().SelectReplayNum = m_arg.MyNo;
            if( m_arg.ManagerClass.MenuType == MenuArena.Arg.MenuDispType.GRAND_ARENA ){
                
                // The grand arena also records the round as SelectWaveNum before its request
                // starts.
                GameParameter.GetInstance().SelectWaveNum = m_arg.MyRound;
                
                /// リプレイ適用前通信
                StartCoroutine( procSyncGrandArenaReplay());
            }
            else{
                /// リプレイ適用前通信
                StartCoroutine( procSyncArenaReplay() );
            }
        }
#endregion
    /// <summary>
    /// 通常闘技場通信
    /// </summary>
        private IEnumerator<object> procSyncArenaReplay()
        {
            ApiArrowArenaReplaySend.JSONData jsonsend = new ApiArrowArenaReplaySend.JSONData();
            ApiArrowArenaReplayReceive.JSONData jsonrec = new ApiArrowArenaReplayReceive.JSONData();
            // The request carries only the transaction id of the history entry at MyNo.
            jsonsend.transactionId = m_arg.ManagerClass.ShareInfo.HistoryInfo[m_arg.MyNo].TransactionId;
            
            HTTPConnection http = HTTPConnection.Run("arena/replay", jsonsend, jsonrec);
            // On success the battle system enters replay mode, Arena is recorded as the home
            // window, and the BattleArena scene is loaded.
            http.OnSuccess.AddListener((HTTPConnection y) => {
                    BattleSystemManager.SetReplayMode();
                    GameParameter.GetInstance().OpenHomeWindow = "Arena";
                    SceneManager.ChangeScene("BattleArena", null);
                });
            // On error the failure is only logged. No state changes, and the row stays open.
            http.OnError.AddListener((HTTPConnection x) => { DebugLog.Use9538("arena/replay OnError", DebugLog.Level.INFO); });
            // The coroutine ends on its first step. The request's outcome is handled entirely by
            // the listeners above.
            yield break;
        }

        /// <summary>
        /// 英雄戦通信
        /// </summary>
        private IEnumerator<object> procSyncGrandArenaReplay()
        {
            ApiArrowGrandArenaReplaySend.JSONData jsonsend = new ApiArrowGrandArenaReplaySend.JSONData();
            ApiArrowGrandArenaReplayReceive.JSONData jsonrec = new ApiArrowGrandArenaReplayReceive.JSONData();
            // This uses the same transaction-id lookup as the normal arena, but the request goes
            // to grandArena/replay.
            jsonsend.transactionId = m_arg.ManagerClass.ShareInfo.HistoryInfo[m_arg.MyNo].TransactionId;
            
            HTTPConnection http = HTTPConnection.Run("grandArena/replay", jsonsend, jsonrec);
            http.OnSuccess.AddListener((HTTPConnection y) => {
                    // This mirrors the normal-arena success path, but records GroundArena as the
                    // home window and loads BattleGrandArena.
                    BattleSystemManager.SetReplayMode();
                    GameParameter.GetInstance().OpenHomeWindow = "GroundArena";
                    SceneManager.ChangeScene("BattleGrandArena", null);
                });
            http.OnError.AddListener((HTTPConnection x) => { DebugLog.Use9538("grandArena/replay OnError", DebugLog.Level.INFO); });
            // As above, the coroutine does not wait for the connection.
            yield break;
        }
    }
}
