/*
 * Shows one grand arena defense team as a UI panel. The static Instantiate copies the prefab,
 * stores the Arg and runs setup, which fills the member icons and team label from the manager's
 * shared defense-unit data for the Arg's team index; ResetDefenseUnits runs the same fill again.
 * The OK, Cancel and Close handlers act only after OnOpenEnd has set IsTextDisplay. Each one
 * records a ResultType, sets the animator's "Exit" bool and blocks further input. OnCloseEnd
 * destroys the GameObject, and OnDestroy passes the recorded result, CANCEL by default, to the
 * OnFinished listeners.
 */
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility;
using Dalmeria.Arrow.Battle;
using Dalmeria.Arrow.Menu.Common;

namespace Dalmeria.Arrow.Menu.Arena {
public class MenuGrandArenaDefenseTeam : MonoBehaviour {

    //========
    //クラス定義
    //========
    public enum ResultType {
        OK,
        CLOSE,
        CANCEL,
    }

    /// <summary>
    /// Holds the creation settings. The parent, manager and prefab are fixed by the constructor.
    /// SetFrameType and AddOnFinished return the same instance, so calls can be chained after
    /// construction.
    /// </summary>
    [System.Serializable]
    public class Arg {
        //------------
        //  プロパティ
        //------------
        [SerializeField] private RectTransform m_parent = null;
        [SerializeField] private MenuArena m_manager_class = null;
        [SerializeField] private MenuGrandArenaTop m_parent_class = null;
        [SerializeField] private int m_my_no = 0;
        [SerializeField] private GameObject m_prefab = null;
        /// <summary>
        /// Zero-based team index. setup uses it to index both DefenseUnitInfoGrand and
        /// m_team_num_list, so it must be valid for both.
        /// </summary>
        [SerializeField] private int m_team_num = 0;
        [SerializeField] private string m_frame_type = "MenuGrandArenaDefenseTeam";
        [SerializeField] private OnFinishedEvent m_on_finished = new OnFinishedEvent();
        public RectTransform Parent {
            get { return m_parent; }
            private set { m_parent = value; }
        }
        public MenuArena ManagerClass {
            get { return this.m_manager_class; }
            private set { this.m_manager_class = value; }
        }
        public MenuGrandArenaTop ParentClass {
            get { return m_parent_class; }
            private set { m_parent_class = value; }
        }
        public int MyNo {
            get { return m_my_no; }
            private set { m_my_no = value; }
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
        public int TeamNum {
            get { return this.m_team_num; }
            private set { this.m_team_num = value; }
        }

        //------------
        //  コンストラクタ  
        //------------
        public Arg(){            
        }
        public Arg(int team_num) {
            TeamNum = team_num;
        }
        public Arg(RectTransform parent, GameObject prefabGo, MenuArena manClass, MenuGrandArenaTop parentClass, int team_num) {
            this.Parent = parent;
            this.PrefabGo = prefabGo;
            this.ManagerClass = manClass;
            this.ParentClass = parentClass;
            this.TeamNum = team_num;
        }
        
        //------------
        //  パブリックメソッド
        //------------
        public Arg SetFrameType(string frame_type) {
            this.FrameType = frame_type;
            return this;
        }
        /// <summary>
        /// Each call appends another listener. Adding the same callback twice makes it run twice
        /// when the panel is destroyed.
        /// </summary>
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
    

    [SerializeField] private Image                      m_team_num_icon;
    [SerializeField] private List<Sprite>               m_team_num_list;
    [SerializeField] private List<Dalmeria.Arrow.Menu.Common.CharIcon> m_team_member_list;
    [SerializeField] private Text                       m_team_power_text;
    
    /// <summary>
    /// Stays CANCEL unless an OK or Close handler runs while input is open, so a panel destroyed
    /// some other way reports CANCEL.
    /// </summary>
    [SerializeField] private ResultType m_result = ResultType.CANCEL;

    //========
    //生成メソッド
    //========
    public static MenuGrandArenaDefenseTeam Instantiate(Arg arg) {
        // arg.PrefabGo is a GameObject, so this call binds to UnityEngine.Object.Instantiate and
        // not to this method. setArg must come before setup because setup reads m_arg.
        var script = Instantiate(arg.PrefabGo).GetComponent<MenuGrandArenaDefenseTeam>();
        script.setArg(arg);
        script.setup();
        return script;
    }

    /// <summary>
    /// Rebuilds the icons and label from the current share info. This also sets the parent again.
    /// </summary>
    public void ResetDefenseUnits(){
        setup();
    }
    
    //------------
    //  このクラスのインスタンスを削除するメソッド
    //------------
    public static void Destroy(MenuGrandArenaDefenseTeam arg) {
        // Destroys the whole GameObject, not only this component.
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
    }
    
    //------------
    //  破棄時
    //------------
    public void OnDestroy() {
        // Listeners receive whichever result was set last. For example, OnOk followed by the close
        // animation reports OK.
        this.OnFinished.Invoke(this.Result);
        this.IsFrameDisplay = false;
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
        // Destroy(this) binds to the class's own static Destroy overload, so the entire GameObject
        // is removed.
        Destroy(this);
    }    
    
    public void OnOk() {
        // The guard ignores presses before OnOpenEnd and after a fade-out has started, because
        // startFadeout clears IsTextDisplay. Only the first choice is recorded.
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

  
    //========
    //setするメソッド
    //========
    private void setArg(Arg arg) {
        this.m_arg = arg;
    }
    
    private void setup() {

        // シェア情報から編成されているユニットの情報を取得する
        MenuArena.InMenuShareInfo.InMenuDefenseUnitInfo[]
            unitInfoArray = this.m_arg.ManagerClass.
           ShareInfo.DefenseUnitInfoGrand[m_arg.TeamNum];
        
        // Hides every slot first, so slots past the team's unit count stay hidden after the team
        // shrinks. For example, 3 units and 5 slots leave slots 3 and 4 hidden.
        for( int i=0; i < m_team_member_list.Count; i++ ){            
            m_team_member_list[i].gameObject.SetActive(false);
        }
        
        // unitInfoArray must not be longer than m_team_member_list, or the slot index goes out of
        // range.
        for( int i=0; i < unitInfoArray.Length; i++){
            m_team_member_list[i].gameObject.SetActive(true);
            // The icon depends on the unit id together with its evolve and promote levels, not on
            // the unit id alone.
            m_team_member_list[i].IconId = GameParameter.GetUnitIconID(
                unitInfoArray[i].UnitId,
                unitInfoArray[i].EvolveLv,
                unitInfoArray[i].PromoteLv
            );
            m_team_member_list[i].Lv = unitInfoArray[i].UnitLv;
        }
         
        // Passing false keeps the prefab's local layout relative to the new parent instead of
        // preserving its world position.
        if (null != this.Parent) this.transform.SetParent(this.Parent, false);
        
        // The sprite uses the zero-based index, while the text shows it one-based. For example,
        // TeamNum 0 selects sprite 0 and passes 1 into the localized format.
        m_team_num_icon.sprite = m_team_num_list[m_arg.TeamNum];
            m_team_power_text.text =
            string.Format(LocalizeTable.GetText("GARENA_BATTLE_ROUND_NUMBER"),
                          m_arg.TeamNum+1 );
    }
    
    private void startFadeout() {
        // Starts the exit animation. Clearing IsTextDisplay stops the button handlers from running
        // again while the panel fades.
        m_animator.SetBool("Exit", true);
        this.IsTextDisplay = false;
        
    }
    
}
}
