/*
 * Creates a battle-history chat window whose only setup is attaching it under a parent. An Arg
 * built through chained setters supplies the parent, manager, owning history row, prefab and
 * finished listeners. The static Instantiate copies the prefab, stores the Arg and reparents the
 * copy. Destroying the window, through the static Destroy or OnClose, raises the Arg's finished
 * event.
 */
#define OLD_ANIME
#define OLD_FNC

using UnityEngine;
using UnityEngine.Events;
using Dalmeria.Arrow.Utility.Debug;
 
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Json;
 
 
using Dalmeria.Arrow.Battle;

namespace Dalmeria.Arrow.Menu.Arena
{
    /// <summary>
    /// MenuArenaステートの戦歴コメント
    /// </summary>
    public class MenuArenaHistoryChat : MonoBehaviour
    {
        /// <summary>
        /// 戦歴チャットウィンドウ開いたときの初期化引数
        /// </summary>
        [System.Serializable]
        public class Arg
        {
            [SerializeField]
            private RectTransform m_parent = null;
            [SerializeField]
            private MenuArena m_manager_class = null;
            /// <summary>
            /// This owner is a history row (MenuArenaHistoryBoard), whereas the row's own Arg
            /// points to MenuArenaHistory.
            /// </summary>
            [SerializeField]
            private MenuArenaHistoryBoard m_parent_class = null;
            [SerializeField]
            private GameObject m_prefab = null;
            /// <summary>
            /// The event is created up front, so AddOnFinished can add listeners without creating
            /// it first.
            /// </summary>
            [SerializeField]
            private MenuArenaHistoryChat.OnFinishedEvent m_on_finished = new MenuArenaHistoryChat.OnFinishedEvent();

            /// <summary>
            /// 戦歴ダイアログ間をぶら下げる親
            /// </summary>
            /// <value>戦歴ダイアログ間をぶら下げる親</value>
            public RectTransform Parent { get { return m_parent; } private set { m_parent = value; } }

            /// <summary>
            /// 管理クラス
            /// </summary>
            /// <value>管理クラス</value>
            public MenuArena ManagerClass { get { return m_manager_class; } private set { m_manager_class = value; } }

            /// <summary>
            /// 戦歴ウィンドウクラス
            /// </summary>
            /// <value>戦歴ウィンドウクラス</value>
            public MenuArenaHistoryBoard ParentClass { get { return m_parent_class; } private set { m_parent_class = value; } }

            /// <summary>
            /// 自分のプレハブ
            /// </summary>
            /// <value>自分のプレハブ</value>
            public GameObject PrefabGo { get { return m_prefab; } private set { m_prefab = value; } }

            /// <summary>
            /// 終了時の処理
            /// </summary>
            /// <value>終了時の処理</value>
            public MenuArenaHistoryChat.OnFinishedEvent OnFinished { get { return m_on_finished; } set { m_on_finished = value; } }

    /// <summary>
    /// 親設定
    /// </summary>
            /// <param name="parent">戦歴ダイアログ間をぶら下げる親</param>
            /// <returns>このインスタンス</returns>
            public MenuArenaHistoryChat.Arg SetParent(RectTransform parent)
            {
                // Each setter returns this so an Arg can be built in one expression, as in new
                // Arg().SetParent(p).SetManagerClass(m).SetPefab(go).AddOnFinished(cb).
                Parent = parent;
                return this;
            }

    /// <summary>
    /// 管理クラス設定
    /// </summary>
            /// <param name="manClass">管理クラス</param>
            /// <returns>このインスタンス</returns>
            public MenuArenaHistoryChat.Arg SetManagerClass(MenuArena manClass)
            {
                ManagerClass = manClass;
                return this;
            }
            
    /// <summary>
    /// 戦歴ウィンドウクラス設定
    /// </summary>
            /// <param name="parentClass">戦歴ウィンドウクラス</param>
            /// <returns>このインスタンス</returns>
            public MenuArenaHistoryChat.Arg SetParentClass(MenuArenaHistoryBoard parentClass)
            {
                ParentClass = parentClass;
                return this;
            }

    /// <summary>
    /// 対応するプレハブ設定
    /// </summary>
            /// <param name="prefabGo">対応するプレハブ</param>
            /// <returns>このインスタンス</returns>
            public MenuArenaHistoryChat.Arg SetPefab(GameObject prefabGo)
            {
                // The prefab must be set before the static Instantiate is called, because
                // Instantiate copies it.
                PrefabGo = prefabGo;
                return this;
            }

    /// <summary>
    /// 終了時の処理追加
    /// </summary>
            /// <param name="call">終了時関数</param>
            public MenuArenaHistoryChat.Arg AddOnFinished(UnityAction call)
            {
                OnFinished.AddListener(call);
                return this;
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
    /// 戦歴チャットウィンドウとして開いたときに飛ばしてもらう引数
    /// </summary>
        [SerializeField]
        private MenuArenaHistoryChat.Arg m_arg = null;

#region  SharingFunction
    /// <summary>
    /// 戦績ウィンドウの上で名前をしまう
    /// </summary>
        public RectTransform Parent { get { return m_arg.Parent; } }
    /// <summary>
    /// 終了時処理の処理受け取りのアクセサ作り
    /// </summary>
        public MenuArenaHistoryChat.OnFinishedEvent OnFinished { get { return m_arg.OnFinished; } set { m_arg.OnFinished = value; } }
#endregion
    
    /// <summary>
    /// 引数を受け取る
    /// </summary>
        private void setArg(MenuArenaHistoryChat.Arg arg)
        {
            // This must run before setup, which reads Parent through m_arg.
            m_arg = arg;
        }

    /// <summary>
    /// 初期化
    /// </summary>
        private void setup()
        {
            if (null != Parent)
            {
                // Reparenting is the whole of setup. worldPositionStays false keeps the prefab's
                // local layout, and a null Parent leaves the window where Instantiate placed it.
                transform.SetParent(Parent, false);
            }
        }

        //////////////////////////////////////////////////////////
        // 引数が必要な初期化
        //////////////////////////////////////////////////////////
        #region HR-Setting
    /// <summary>
    /// 戦歴チャットウィンドウを生成
    /// </summary>
    /// <param name="arg">戦歴ダイアログウィンドウ開いたときの初期化引数</param>
        /// <returns>戦歴ダイアログのクラスのインスタンス</returns>
        public static MenuArenaHistoryChat Instantiate(MenuArenaHistoryChat.Arg arg)
        {
            // Prefabを元に作成
            MenuArenaHistoryChat dialog = Instantiate(arg.PrefabGo).GetComponent<MenuArenaHistoryChat>();
            
            // 設定を受け取る
            dialog.setArg(arg);
            
            // 初期化する
            dialog.setup();
            
            // The window is returned already attached under Parent.
            return dialog;
        }

    /// <summary>
    /// 作成した戦歴ダイアログウィンドウを削除
    /// </summary>
    /// <param name="arg">削除する戦歴ダイアログウィンドウのインスタンス</param>
        public static void Destroy(MenuArenaHistoryChat arg)
        {
            // This destroys the whole GameObject, and Unity then calls OnDestroy on it.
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
    /// 破棄
    /// </summary>
        public void OnDestroy()
        {
            // This raises the listeners stored in the Arg's finished event.
            OnFinished.Invoke();
        }

    /// <summary>
    /// 閉じたフラグをセットする
    /// </summary>
        public void OnClose()
        {
            // Overload resolution picks this class's static Destroy(MenuArenaHistoryChat), so the
            // whole GameObject is removed rather than only this component.
            Destroy(this);
        }
        #endregion
    }
}
