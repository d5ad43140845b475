/*
 * Manages a character display loaded from Resources and named "ModelCharDisplayRT", keeping at
 * most one such display visible under that name. Instantiate hides any existing display, renames
 * it and links it as PrevGameObject. Destroy deletes the loaded models, restores and renames the
 * linked display, and tears down the battle object manager if this object carries one.
 * StartChrLoad runs a coroutine that clears old models and creates a BattleCharacterUI under the
 * model root. The coroutine polls until that character is initialized, then positions and rotates
 * it and raises OnLoadFinish. OnDestroy raises OnFinished.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Dalmeria.Arrow.Menu.Common {
public class MenuCommonModelChrRT : MonoBehaviour {
    //========
    //クラス定義
    //========
    [System.Serializable]
    public class Arg {
        //------------
        //  プロパティ
        //------------
        [SerializeField] private Transform m_parent = null;
        [SerializeField] private OnLoadFinishEvent m_on_load_finish = new OnLoadFinishEvent();
        [SerializeField] private OnFinishedEvent m_on_finished = new OnFinishedEvent();
        public Transform Parent {
            get { return m_parent; }
            private set { m_parent = value; }
        }
        public OnLoadFinishEvent OnLoadFinish {
            get { return m_on_load_finish; }
            set { m_on_load_finish = value; }
        }
        public OnFinishedEvent OnFinished {
            get { return m_on_finished; }
            set { m_on_finished = value; }
        }

        //------------
        //  コンストラクタ
        //------------
        public Arg(
            Transform parent, UnityEngine.Events.UnityAction<MenuCommonModelChrRT> callbackLoadFinish
        ) {
            this.Parent = parent;
            // A null callback is skipped. OnLoadFinish fires once for each load that completes.
            if (callbackLoadFinish != null) this.OnLoadFinish.AddListener(callbackLoadFinish);
        }

        //------------
        //  パブリックメソッド
        //------------
        public Arg AddOnFinished(UnityEngine.Events.UnityAction call) {
            this.OnFinished.AddListener(call);
            return this;
        }
    }

    [System.Serializable]
    public class OnLoadFinishEvent: UnityEngine.Events.UnityEvent<MenuCommonModelChrRT> {}

    [System.Serializable]
    public class OnFinishedEvent: UnityEngine.Events.UnityEvent {}

    //========
    //定数
    //========
    private const string PREFAB_PATH = "Menu/Common/Prefabs/ModelCharDisplayRT";
    //========
    //メンバ変数
    //========
    [SerializeField] private Arg m_arg = null;
    [SerializeField] private GameObject m_camera_go = null;
    [SerializeField] private GameObject m_model_root_go = null;
    [SerializeField] private GameObject m_efc_root_go = null;
    [SerializeField] private GameObject m_bg_root_go = null;
    /// <summary>
    /// Holds the character while it is preloading. The coroutine compares this field with its local
    /// copy to detect when another load has replaced or cleared it.
    /// </summary>
    Dalmeria.Arrow.Battle.BattleCharacterUI m_battle_chr_ui_scr_loading = null;
    /// <summary>
    /// Set only after the character reports initialized, so it stays null during loading.
    /// </summary>
    Dalmeria.Arrow.Battle.BattleCharacterUI m_battle_chr_ui_scr = null;
    /// <summary>
    /// The display this one hid when it was created. Destroy reactivates it.
    /// </summary>
    private GameObject m_prev_gameobject = null;
    //========
    //プロパティ
    //========
    public Transform Parent {
        get { return this.m_arg.Parent; }
    }
    
    public Dalmeria.Arrow.Battle.BattleCharacterUI BattleCharacterUI{
        get { return this.m_battle_chr_ui_scr; }
    }
    public GameObject ModelRootGo{
        get { return this.m_model_root_go; }
    }
    public OnFinishedEvent OnFinished {
        get { return this.m_arg.OnFinished; }
        set { this.m_arg.OnFinished = value; }
    }
    
    public GameObject PrevGameObject{
        get { return this.m_prev_gameobject; }
    }
    //========
    //setするメソッド
    //========
    private void setArg(Arg arg) {
        this.m_arg = arg;
    }
    private void setup() {
        if (null != this.Parent) this.transform.SetParent(this.Parent, false);
        
    }

    //========
    //staticメソッド
    //========
    public static MenuCommonModelChrRT Instantiate(Arg arg) {
        
        // Find returns only an active object with this exact name. SetDrawActive hides the child
        // roots but leaves the root active, so the rename is what stops a hidden display being
        // found again. For example, with A showing, creating B hides A, renames A to
        // "ModelCharDisplayRT_Hidden" and links it. Destroying B reactivates A's parts and
        // restores A's name.
        GameObject go = GameObject.Find("ModelCharDisplayRT");
        
        if (go != null)
        {
            MenuCommonModelChrRT aPrevScript =
                go.GetComponent<MenuCommonModelChrRT>();
            aPrevScript.SetDrawActive(false);
            go.name = "ModelCharDisplayRT_Hidden";
        }
        // Resources.Load returns an Object, so the result is cast to GameObject before
        // GetComponent.
        MenuCommonModelChrRT script = ((GameObject)Instantiate(
            Resources.Load(PREFAB_PATH)
        )).GetComponent<MenuCommonModelChrRT>();
        
        script.gameObject.name = "ModelCharDisplayRT";
        
        script.m_prev_gameobject = go;
        script.setArg(arg);
        script.setup();
        return script;
    }
    //------------
    //  このクラスのインスタンスを削除するメソッド
    //------------
    public static void Destroy(MenuCommonModelChrRT scr){   
        // 子のモデルオブジェクトを削除
        int child_count = scr.ModelRootGo.transform.childCount;
        // childCount is read once. Destroy is deferred to the end of the frame, so GetChild(i)
        // stays valid for every index in the loop.
        for(int i=0; i < child_count; ++i) {
            Transform tr = scr.ModelRootGo.transform.GetChild(i);
            if(tr != null){
                GameObject.Destroy(tr.gameObject);
            }
        }
        
        if (scr.PrevGameObject != null){
            MenuCommonModelChrRT aPrevScript =
                scr.PrevGameObject.GetComponent<MenuCommonModelChrRT>();
            aPrevScript.SetDrawActive(true);
            scr.PrevGameObject.name = "ModelCharDisplayRT";
        }
        
        // 参照を削除(手動)
        if (scr.gameObject.GetComponent<Battle.BattleObjectManager>() != null){
            // procChrLoad passes this GameObject to CreateManager. This check decides whether the
            // static DestroyManager is called.
            Dalmeria.Arrow.Battle.BattleObjectManager.DestroyManager();
        }
        GameObject.Destroy(scr.gameObject);
    }

    //========
    //ハンドラ
    //========
    /// <summary>
    /// 初期化
    /// </summary>
    public void Awake(){
    }
    /// <summary>
    /// 毎フレーム実行
    /// </summary>
    public void Update() {
    }

    //------------
    //  破棄時
    //------------
    public void OnDestroy() {
        this.OnFinished.Invoke();
    }
    
    //------------
    //  削除
    //------------
    public void OnClose(){
        // Destroy(this) binds to the static Destroy overload, so the full cleanup runs, not just
        // removal of the component.
        Destroy(this);
    }
    
    //他からの参照    
    
    public void StartChrLoad(int unitId, float chrAngY)
    {
        // The default offset's x of 10000 is not below 100, so procChrLoad uses its automatic
        // bounds-based placement.
        Vector3 v_pos = new Vector3(10000f, 0f, 0f );
        StartCoroutine(procChrLoad(unitId, chrAngY, v_pos));
    }
    
    public void StartChrLoad(int unitId, float chrAngY, Vector3 chrPosOffset)
    {
        StartCoroutine(procChrLoad(unitId, chrAngY, chrPosOffset));
    }
    
    private IEnumerator procChrLoad(int unitId, float chrAngY, Vector3 chrPosOffset)
    {
        // The readiness check logs and yields a single frame, then continues either way. With
        // wait_ct at 1, the following loop adds one more yielded frame.
        int wait_ct = 1;        

        if ( Dalmeria.Arrow.Utility.Asset.AssetCacheManager.IsReady() == false ){
            Debug.Log( "AssetCacheManager NG" );
            yield return 0;
        }
        
        while( wait_ct > 0 ){
            wait_ct--;
            yield return 0;
        }
        
        // 以前のモデルを流用しないように削除する
        int child_count = m_model_root_go.transform.childCount;
        // Removes the previous model before loading. Because the destroy is deferred, the old
        // model can still exist for the rest of this frame.
        for( int  i=0; i < child_count; i++){
            Transform tr = m_model_root_go.transform.GetChild(i);
            if(tr != null){
                GameObject.Destroy(tr.gameObject);
            }
        }
        m_battle_chr_ui_scr_loading = null;
        m_battle_chr_ui_scr = null;
        
        // A negative unitId only clears the display. No character is created and OnLoadFinish is
        // not raised.
        if ( 0 > unitId ){
            yield break;
        }

        Dalmeria.Arrow.Battle.BattleObjectManager.CreateManager(gameObject);
        m_battle_chr_ui_scr_loading = Dalmeria.Arrow.Battle.BattleCharacterUI.CreateMenuCharacter(unitId, m_model_root_go);
        Dalmeria.Arrow.Battle.BattleCharacterUI loading = m_battle_chr_ui_scr_loading;
        m_battle_chr_ui_scr_loading.StartPreload();

        // Polls once per frame until the character is initialized.
        while( true ){
            // If the loading reference is cleared or replaced elsewhere, for example by a later
            // load call, this loop stops without a callback.
            if ( null != m_battle_chr_ui_scr_loading && m_battle_chr_ui_scr_loading == loading ){
                if ( m_battle_chr_ui_scr_loading.IsInitialized()  == true ){
                    m_battle_chr_ui_scr = m_battle_chr_ui_scr_loading;
                    m_battle_chr_ui_scr_loading = null;
                    
                    // An x below 100 is used directly as the local position. Otherwise the z
                    // offset comes from the mesh bounds. For example, extents.y of 1.722004 gives
                    // ibnd_scl 2 and z = (2 − 1) × −5.5 = −5.5, while extents.y of 0.861002 gives
                    // z 0. Without a SkinnedMeshRenderer, the position is left unchanged.
                    if (chrPosOffset.x <100 ) {
                        m_battle_chr_ui_scr.gameObject.transform.localPosition =
                            chrPosOffset;
                    }else{
                        SkinnedMeshRenderer lr =
                            m_battle_chr_ui_scr.gameObject.
                            GetComponentInChildren<SkinnedMeshRenderer>();
                        if (lr != null){
                            float ibnd_scl = lr.bounds.extents.y/0.861002f;

                            float sclP = -5.5f;
                            Vector3 ofs = new Vector3(0f,0f,(ibnd_scl-1)*sclP);
                            m_battle_chr_ui_scr.gameObject.transform.localPosition = ofs;
                        }
                    }
                    
                    // Only the Y rotation is set, and any X or Z rotation is reset to zero.
                    m_battle_chr_ui_scr.transform.localEulerAngles =
                        new Vector3(0f, chrAngY, 0f);
                    m_arg.OnLoadFinish.Invoke(this);
                    break;
                }
            }
            else {
                // Ends without raising OnLoadFinish.
                break;
            }
            yield return 0;
        }
        
    }
    
    /// <summary>
    /// Toggles the four child roots but not this GameObject. GetDrawActive reflects only the
    /// camera's own active flag.
    /// </summary>
    public void SetDrawActive(bool isActive)
    {
        m_camera_go.SetActive(isActive);
        m_model_root_go.SetActive(isActive);
        m_efc_root_go.SetActive(isActive);
        m_bg_root_go.SetActive(isActive);
    }
    
    public bool GetDrawActive()
    {
        return m_camera_go.activeSelf;
    }
}
}
