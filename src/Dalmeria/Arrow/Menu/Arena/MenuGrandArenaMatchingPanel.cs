/*
 * Shows the grand arena matching panel, with one versus-party board for each entry in the
 * manager's ShareInfo.EnemyInfo. Awake first moves the panel under the resident front UI object
 * when one exists. Instantiate then stores the Arg, and setup may reparent the panel to Arg.Parent
 * before creating the boards. The renew button and OnResumeCacheScene both hand control to the
 * manager's RenewButtonClickedGrand. VsPartyBoardRenew rebuilds the boards from the current enemy
 * data. The result and fade handling matches the defense team panel: handlers act only while
 * IsTextDisplay is true, and OnDestroy reports Result to OnFinished.
 */
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.Menu.Arena {
public class MenuGrandArenaMatchingPanel : MonoBehaviour {

    //========
    //クラス定義
    //========
    public enum ResultType {
        OK,
        CLOSE,
        CANCEL,
    }

    [System.Serializable]
    public class Arg {
        //------------
        //  プロパティ
        //------------
        [SerializeField] private RectTransform m_parent = null;
        [SerializeField] private MenuArena m_manager_class = null;
        [SerializeField] private GameObject m_prefab = null;
        [SerializeField] private string m_frame_type = "MenuGrandArenaMatchingPanel";
        [SerializeField] private OnFinishedEvent m_on_finished = new OnFinishedEvent();
        public RectTransform Parent {
            get { return m_parent; }
            private set { m_parent = value; }
        }
        public MenuArena ManagerClass {
            get { return this.m_manager_class; }
            private set{ this.m_manager_class = value; }
        }

        public GameObject PrefabGo {
            get { return m_prefab; }
            private set { this.m_prefab = value; }
        }
        public string FrameType {
            get { return m_frame_type; }
            private set { this.m_frame_type = value; }
        }
        public OnFinishedEvent OnFinished {
            get { return this.m_on_finished; }
            set { this.m_on_finished = value; }
        }

        //------------
        //  コンストラクタ  
        //------------
        public Arg(){            
        }
        public Arg(RectTransform parent, GameObject prefabGo, MenuArena manClass) {
            this.Parent = parent;
            this.PrefabGo = prefabGo;
            this.ManagerClass = manClass;

        }
        
        //------------
        //  パブリックメソッド
        //------------
        public Arg SetFrameType(string frame_type) {
            this.FrameType = frame_type;
            return this;
        }
        public Arg AddOnFinished(UnityEngine.Events.UnityAction<ResultType> call) {
            this.OnFinished.AddListener(call);
            return this;
        }
    }
    [System.Serializable]
    public class OnFinishedEvent: UnityEngine.Events.UnityEvent<ResultType> {}

    //========
    //プロパティ
    //========
    public RectTransform Parent {
        get { return this.m_arg.Parent; }
    }
    public string FrameType {
        get { return this.m_arg.FrameType; }
    }
    public OnFinishedEvent OnFinished {
        get { return this.m_arg.OnFinished; }
        set { this.m_arg.OnFinished = value; }
    }
    public bool IsFrameDisplay {
        get { return this.m_is_frame_display; }
        set { this.m_is_frame_display = value; }
    }
    public bool IsTextDisplay{
        get { return this.m_is_text_display; }
        set { this.m_is_text_display = value; }
    }
    public ResultType Result {
        get { return this.m_result; }
        private set { this.m_result = value; }
    }
    
    
    //========
    //定数
    //========
    private const string m_prefab_dir = "Menu/Arena/Prefabs/";

    //========
    //メンバ変数
    //========
    [SerializeField] private Arg m_arg = null;
    [SerializeField] private bool m_is_frame_display = false;
    [SerializeField] private bool m_is_text_display = false;
    [SerializeField] private Animator m_animator = null;
    [SerializeField] private GameObject m_vs_party_board_prefab;
    [SerializeField] private RectTransform m_vs_party_board_parent;
    [SerializeField] private Text m_renew_button_text;

    [SerializeField] private ResultType m_result = ResultType.CANCEL;
    
    /// <summary>
    /// Tracks the board objects created by createVsPartyBoard, so that destroyVsPartyBoard can
    /// remove exactly those.
    /// </summary>
    private List<GameObject> m_vs_party_board = new List<GameObject>();
    
    //========
    //生成メソッド
    //========
    public static MenuGrandArenaMatchingPanel Instantiate(Arg arg) {
        // Awake runs during this Instantiate, before setArg. Its front-object parent is therefore
        // replaced by setup whenever Arg.Parent is non-null.
        var script = Instantiate(arg.PrefabGo)
            .GetComponent<MenuGrandArenaMatchingPanel>();
        script.setArg(arg);
        script.setup();
        return script;
    }
    //------------
    //  このクラスのインスタンスを削除するメソッド
    //------------
    public static void Destroy(MenuGrandArenaMatchingPanel arg) {
        Destroy(arg.gameObject);
    }

    //========
    //ハンドラ
    //========
    /// <summary>
    /// 初期化
    /// </summary>
    public void Awake(){
        this.IsFrameDisplay = true;
        this.IsTextDisplay = false;

        //  分を移動
        GameObject aFOgo =
            ResidentUI2D.GetFrontGameObject();
        // The Unity object bool test is false for null or destroyed objects, and the panel then
        // keeps its current parent.
        if( aFOgo ){
            this.transform.SetParent(aFOgo.transform, false);
        }
        
    }
    
    //------------
    //  破棄時
    //------------
    public void OnDestroy() {
        this.OnFinished.Invoke(this.Result);
        this.IsFrameDisplay = false;
    }
    
    public void OnResumeCacheScene(){
        // Nothing is rebuilt here. Refreshing depends on what the manager does with this panel.
        this.m_arg.ManagerClass.RenewButtonClickedGrand(this);
    }
    
    /// <summary>
    /// 毎フレーム実行
    /// </summary>
    private void Update() {
        if (this.IsFrameDisplay) {

            if (this.IsTextDisplay){
            }
        }
    }
    
    public void OnOpenEnd(){
        this.IsTextDisplay = true;
    }
    
    public void OnCloseEnd(){
        Destroy(this);
    }    
    
    public void OnOk() {
        if (this.IsTextDisplay) {
            this.Result = ResultType.OK;
            this.startFadeout();
        }
    }
    public void OnCancel() {
        if (this.IsTextDisplay) {
            this.Result = ResultType.CANCEL;
            this.startFadeout();
        }
    }
    public void OnClose() {
        if (this.IsTextDisplay) {
            this.Result = ResultType.CLOSE;
            this.startFadeout();
        }
    }
    
    public void OnCloseButtonClicked() {
        MenuArena.PlayButtonSE_Cancel();
        // The GameObject is destroyed immediately, without a fade-out and without setting Result.
        // Listeners therefore get CANCEL unless OK or Close was chosen earlier.
        Destroy(this.gameObject);
    }
    
    public void OnRenewButtonClicked() {
        MenuArena.PlayButtonSE_OK();
        this.m_arg.ManagerClass.RenewButtonClickedGrand(this);
    }
    
    public void VsPartyBoardRenew(){
        // Destroy must come first. createVsPartyBoard clears the list before filling it, so
        // creating without destroying would drop the references to the old boards while they stay
        // in the scene.
        this.destroyVsPartyBoard();
        this.createVsPartyBoard();
    }
    
  
    //========
    //setするメソッド
    //========
    private void setArg(Arg arg) {
        this.m_arg = arg;
    }
    private void setup() {
        if (null != this.Parent) this.transform.SetParent(this.Parent, false);
        this.createVsPartyBoard();
    }
    
    
    private void createVsPartyBoard(){
        m_vs_party_board.Clear();
        // The board count follows EnemyInfo.Length. An empty array creates no boards.
        int enemy_info_array_count =
            m_arg.ManagerClass.ShareInfo.EnemyInfo.Length;
        for(int i=0; i< enemy_info_array_count; ++i){
            // Each board receives its enemy index i, so board i shows EnemyInfo entry i.
            MenuArenaVsPartyBoard arg = MenuArenaVsPartyBoard.Instantiate(
                new MenuArenaVsPartyBoard.Arg(
                    m_vs_party_board_parent, m_vs_party_board_prefab,
                    m_arg.ManagerClass, null, i
                    ));
                                
            GameObject go = arg.gameObject;
            m_vs_party_board.Add(go);
        }
        
        
    }
    
    private void destroyVsPartyBoard(){
        foreach(GameObject go in m_vs_party_board){
            // GameObject.Destroy takes effect at the end of the frame. The old boards can still
            // exist alongside the new ones until then.
            GameObject.Destroy(go);
        }
        m_vs_party_board.Clear();
    }   
    
    private void startFadeout() {
        // Starts the exit animation and closes input, so later button presses are ignored.
        m_animator.SetBool("Exit", true);
        this.IsTextDisplay = false;
        
    }    
}
}
