/*
 * Tabbed profile editor with three content panels in Type order: team name, avatar icon and avatar
 * frame. Start gives every tab button's animator the UnderTab trigger, wires the tab radio button
 * to show one panel at a time, subscribes to each panel's change event and opens the name tab.
 * Changes from both the avatar icon panel and the frame panel come out through OnChangedAvatar,
 * and team name changes through OnChangedTeamName. Closing ends with OnFinished.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Menu.Common;
using UnityEngine.UI;

/// <summary>
/// ユーザ情報編集ウィンドウ.
/// </summary>
public class MenuUserInfoOptionProfileWindow : MonoBehaviour
{
    //! プレハブのパス
    private const string PREFAB_PATH = "Menu/UserInfo/Prefabs/MenuUserInfoOptionProfileWindow";

    // 開くウィンドウの種類(=タブの区分)
    public enum Type
    {
        Name = 0,       //!< name
        AvatarIcon,     //!< avatar
        AvatarFrame,    //!< frame
    }

    [SerializeField]
    private CanvasGroup m_root_canvas_group = null;

    [SerializeField]
    private RadioButton m_tab_switch_button = null;

    [SerializeField]
    private UnityEngine.UI.Button[] m_tab_buttons = null;

    [SerializeField]
    private GameObject[] m_contents = null;

    private OnChangedAvatarEvent m_on_changed_avatar = new OnChangedAvatarEvent();        //!< アイコンが変更されたイベント.

    private OnChangedTeamNameEvent m_on_changed_team_name = new OnChangedTeamNameEvent();    //!< チーム名が変更されたイベント.

    private OnFinishedEvent m_on_finished = new OnFinishedEvent();    //!< 完了した.

    //! アイコンが変更されたイベント.
    public OnChangedAvatarEvent OnChangedAvatar
    {
        get {
            return m_on_changed_avatar;
        }
        set {
            m_on_changed_avatar = value;
        }
    }

    //! チーム名が変更されたイベント.
    public OnChangedTeamNameEvent OnChangedTeamName
    {
        get {
            return m_on_changed_team_name;
        }
        set {
            m_on_changed_team_name = value;
        }
    }

    //! 完了した.
    public OnFinishedEvent OnFinished
    {
        get {
            return m_on_finished;
        }
        set {
            m_on_finished = value;
        }
    }

    //! シーンからアタッチしない場合の生成方法
    public static MenuUserInfoOptionProfileWindow Instantiate()
    {
        Object resource = Resources.Load(PREFAB_PATH);
        GameObject obj = GameObject.Instantiate(resource) as GameObject;
        // Needs ResidentUI2D.GetFrontGameObject to return an object, since its transform is used
        // directly.
        obj.transform.SetParent(ResidentUI2D.GetFrontGameObject().transform, false);
        return obj.GetComponent<MenuUserInfoOptionProfileWindow>();
    }

    /// <summary>
    /// 閉じるボタンを押した時.
    /// </summary>
    public void OnCloseButton()
    {
        CommonSE.PlayCancel();
        GetComponent<BaseWindow>().OnClose();
    }

    /// <summary>
    /// 表示イベント.
    /// </summary>
    public void OnOpenEnd()
    {
    }

    /// <summary>
    /// 非表示イベント.
    /// </summary>
    public void OnCloseEnd()
    {
        // Tells listeners the editor has finished once the window's close-end event reaches this
        // handler.
        OnFinished.Invoke();
    }

    void Start()
    {
        m_tab_switch_button.OnSelectedChanged.AddListener(onTabSwitched);

        // タブデフォルトは下に行っておく
        foreach (UnityEngine.UI.Button button in m_tab_buttons) {
            button.gameObject.GetComponent<Animator>().SetTrigger("UnderTab");
        }

        m_tab_switch_button.OnSelectedChanged.AddListener(onTabSwitched);
        // Content indexes must match the Type enum, each holding the named component: 0 team name,
        // 1 avatar icon, 2 frame.
        m_contents[0].GetComponent<MenuUserInfoTeamNameEdit>().AddOnChangedAction(onChangedTeamName);
        m_contents[1].GetComponent<MenuUserInfoAvatarEdit>().ChangedEvent.AddListener(onChangedAvatar);
        // The frame panel also reports an avatar id, so both panels feed the same OnChangedAvatar
        // event.
        m_contents[2].GetComponent<MenuUserInfoFrameWindow>().ChangedEvent.AddListener(onChangedAvatar);
        // Shows only the name panel at start.
        onTabSwitched(0);
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void onTabSwitched(int tab_index) {
        for (int i=0; i<m_contents.Length; ++i) {
            // An index outside the content range hides every panel.
            m_contents[i].SetActive(i == tab_index);
        }
    }

    // アイコン変更.
    private void onChangedAvatar(int id)
    {
        // The frame panel raises its ChangedEvent once when a frame is chosen and again after the
        // server accepts it, so this can pass on the same id twice.
        OnChangedAvatar.Invoke(id);
    }

    // チーム名変更.
    private void onChangedTeamName( string name )
    {
        OnChangedTeamName.Invoke(name);
    }

    //! アイコンが変更されたイベント.
    public class OnChangedAvatarEvent : UnityEngine.Events.UnityEvent<int> { }

    //! チーム名が変更されたイベント.
    public class OnChangedTeamNameEvent : UnityEngine.Events.UnityEvent<string> { }

    public class OnFinishedEvent : UnityEngine.Events.UnityEvent { }
}
