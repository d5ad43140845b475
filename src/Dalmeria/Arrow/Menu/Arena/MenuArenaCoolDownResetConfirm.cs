/*
 * Shows a confirmation panel for resetting the arena attack-right cooldown at a gem cost.
 * Instantiate clones the prefab held in an Arg, stores that Arg, reparents the clone under
 * Arg.Parent and fills the help text with the gem cost from the MenuArena's ShareInfo. Cancel
 * destroys the panel at once, while OK hands a one-shot bool event to
 * MenuArena.ResetCoolDownButtonClicked, and that event's listener destroys the panel. Destruction
 * runs OnDestroy, which invokes the Arg's OnFinished event, so callers hear of the panel closing
 * whichever button closed it.
 */
using System;
using UnityEngine;
using Dalmeria.Arrow.Utility.Miscellaneous;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.Arena
{
    /// <summary>
    /// アリーナ攻撃権回復時間のリセットの確認
    /// </summary>
    public class MenuArenaCoolDownResetConfirm : MonoBehaviour
    {
        //--------------------
        // 標準
        //--------------------

        #region "Arg(Start時に渡す引数)"

        /// <summary>
        /// アリーナ攻撃権回復時間のリセットの確認に渡す引数
        /// </summary>
        [Serializable]
        public class Arg
        {
            /// <summary>
            /// Backing fields are serialized, so the Arg can also be filled in the inspector as
            /// this component's m_arg.
            /// </summary>
            [SerializeField]
            private RectTransform m_parent;

            [SerializeField]
            private MenuArena m_manager_class;

            [SerializeField]
            private GameObject m_prefab;

            /// <summary>
            /// Created up front so AddOnFinished and OnDestroy's Invoke need no null check, unless
            /// the OnFinished setter is given null.
            /// </summary>
            [SerializeField]
            private OnFinishedEvent m_on_finished = new OnFinishedEvent();


            /// <summary>
            /// 引数の初期化
            /// </summary>
            /// <param name="parent">インスタンシエイト時の親</param>
            /// <param name="prefabGo">インスタンシエイト時に用いるプレハブ</param>
            /// <param name="manClass">MenuArena</param>
            public Arg(RectTransform parent, GameObject prefabGo, MenuArena manClass)
            {
                // The constructor leaves OnFinished as its fresh, empty event; listeners are added
                // afterwards through AddOnFinished.
                this.Parent = parent;
                this.PrefabGo = prefabGo;
                this.ManagerClass = manClass;
            }


            /// <summary>
            /// インスタンシエイト時の親
            /// </summary>
            public RectTransform Parent { get { return this.m_parent; } private set { this.m_parent = value; } }

            /// <summary>
            /// メインをつかさどるクラス
            /// </summary>
            public MenuArena ManagerClass { get { return this.m_manager_class; } private set { this.m_manager_class = value; } }

            /// <summary>
            /// インスタンシエイト時に用いるプレハブゲームオブジェクト
            /// </summary>
            public GameObject PrefabGo { get { return this.m_prefab; } private set { this.m_prefab = value; } }

            /// <summary>
            /// 終了イベント(終了時に実行される)
            /// </summary>
            public OnFinishedEvent OnFinished { get { return this.m_on_finished; } set { this.m_on_finished = value; } }


            /// <summary>
            /// OnFinishedにイベントを登録して、自分自身を返す
            /// </summary>
            public Arg AddOnFinished(UnityAction call)
            {
                // Returning this allows chaining, e.g. new Arg(parent, prefab,
                // manager).AddOnFinished(callback) passed straight into Instantiate.
                this.OnFinished.AddListener(call);
                return this;
            }
        }

        #endregion


        #region "Event(イベント)"

        //--------------------
        // Event(イベント)
        //--------------------
        /// <summary>
        /// 描画終了イベント
        /// </summary>
        [Serializable]
        public class OnFinishedEvent : UnityEvent { }

        /// <summary>
        /// サーバーからアリーナ攻撃権回復時間リセットのレスポンスが返ってきたイベント
        /// </summary>
        private class OnResetProcFinishEvent : UnityEvent<bool> { }

        #endregion


        /// <summary>
        /// 引数
        /// </summary>
        [SerializeField]
        MenuArenaCoolDownResetConfirm.Arg m_arg;


        /// <summary>
        /// helpテキスト
        /// </summary>
        [SerializeField]
        Text m_help_text;

        /// <summary>
        /// サーバーからアリーナ攻撃権リセットのレスポンスが返ってきた時のイベント格納用
        /// </summary>
        OnResetProcFinishEvent m_on_reset_proc_finished;


        //--------------------
        // プロパティ
        //--------------------

        /// <summary>
        /// 引数：インスタンシエイト時の親
        /// </summary>
        public RectTransform Parent
        {
            // Reads through m_arg, so it is only valid after setArg; Instantiate sets the Arg
            // before setup reads this.
            get { return this.m_arg.Parent; }
        }


        /// <summary>
        /// 引数：終了時のイベントを取得/設定する
        /// </summary>
        public OnFinishedEvent OnFinished
        {
            get { return this.m_arg.OnFinished; }
            set { this.m_arg.OnFinished = value; }
        }


        //--------------------
        // 独自
        //--------------------


        /// <summary>
        /// 引数を渡す
        /// </summary>
        /// <param name="arg">引数</param>
        void setArg(MenuArenaCoolDownResetConfirm.Arg arg)
        {
            this.m_arg = arg;
        }


        /// <summary>
        /// 初期設定
        /// </summary>
        void setup(){
            // With a null Parent the clone stays where GameObject.Instantiate put it, at the scene
            // root.
            if (null != this.Parent) {
                // Passing false keeps the prefab's local layout relative to the new parent instead
                // of preserving its world position.
                this.transform.SetParent(this.Parent, false);
            }

            // The text authored in the prefab serves as the localization key, and the localized
            // pattern's {0} receives the gem cost. Since this overwrites the key, setup must run
            // only once per instance.
            this.m_help_text.text =
                string.Format(LocalizeTable.GetText(m_help_text.text), this.m_arg.ManagerClass.ShareInfo.CoolDownGem.ToString());
        }


        //--------------------
        // スタティック
        //--------------------


        /// <summary>
        /// インスタンシエイト
        /// </summary>
        public static MenuArenaCoolDownResetConfirm Instantiate(MenuArenaCoolDownResetConfirm.Arg arg)
        {
            // GetComponent returns null if the prefab lacks this component, and the setArg call
            // below would then throw.
            MenuArenaCoolDownResetConfirm instance = GameObject.Instantiate(arg.PrefabGo).GetComponent<MenuArenaCoolDownResetConfirm>();

            // Order matters: setup reads Parent and ManagerClass through the Arg stored here.
            instance.setArg(arg);
            instance.setup();

            return instance;
        }


        /// <summary>
        /// 消す
        /// </summary>
        public static void Destroy(MenuArenaCoolDownResetConfirm arg)
        {
            // Unity completes the destruction at the end of the frame, and OnDestroy then fires
            // OnFinished.
            GameObject.Destroy(arg.gameObject);
        }
        

        //--------------------
        // Unity側のメソッド
        //--------------------

        // Use this for initialization
        public void Awake()
        {

        }


        // Update is called once per frame
        public void Update()
        {

        }


        /// <summary>
        /// 破棄されるとき実行
        /// </summary>
        public void OnDestroy()
        {
            // 終了時に実行するイベントを実行する
            this.OnFinished.Invoke();
        }


        /// <summary>
        /// Cancelボタンを押したときの挙動
        /// </summary>
        public void OnCancelButtonClicked()
        {
            // アリーナ攻撃権回復時間リセット確認を破棄
            MenuArena.PlayButtonSE_Cancel();
            // This goes through OnDestroy as well, so OnFinished listeners also run on cancel.
            GameObject.Destroy(this.gameObject);
        }


        /// <summary>
        /// Okボタンを押したときの挙動
        /// </summary>
        public void OnOkButtonClicked()
        {
            // アリーナ攻撃権回復時間リセットを実行して、攻撃権回復時間、所持gemを更新して、アリーナ攻撃権回復時間リセット確認を破棄
            MenuArena.PlayButtonSE_OK_Final();

            // A new event is made per click; the listener ignores the bool, so the panel closes
            // whether the reset succeeded or not.
            this.m_on_reset_proc_finished = new OnResetProcFinishEvent();
            this.m_on_reset_proc_finished.AddListener((bool x) => {
                // Clearing the field drops this panel's reference to the completed event.
                this.m_on_reset_proc_finished = null;   // 初期化
                GameObject.Destroy(this.gameObject);    // 確認画面を破棄
                });

            // After OK, nothing here closes the panel except the listener above, so it stays open
            // until the manager invokes the event.
            this.m_arg.ManagerClass.ResetCoolDownButtonClicked(this.m_on_reset_proc_finished);
        }
    }
}
