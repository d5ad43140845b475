/*
 * Lets the player enter a team name and sends it to the server with the user/change request. Awake
 * shows the change price when a nickname already exists. OnOk then asks for confirmation at that
 * price, or sends a first name directly. sendChangedName rejects names over ten characters or
 * blank names with a toast; otherwise it locks the window through its CanvasGroup and posts the
 * request. On success it stores the nickname and raises ChangedEvent, and on error it unlocks the
 * window. m_result_type is set along the way and passed to FinishedEvent by OnCloseEnd, and while
 * the USERNAME tutorial is incomplete, guidance points at the input or OK button.
 */
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Menu.Tutorial;
using Dalmeria.Arrow.Utility.Miscellaneous;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// ユーザー名変更画面
/// </summary>
public class MenuUserInfoTeamNameEdit : MonoBehaviour
{
    /// <summary>
    /// Raised after the window has closed and carries whether the name was changed.
    /// </summary>
    [System.Serializable]
    public class OnFinishedEvent : UnityEvent<ResultType> { }

    public enum ResultType
    {
        /// <summary>
        /// OK.
        /// </summary>
        OK,

        /// <summary>
        /// Cancel.
        /// </summary>
        CANCEL,
    };

    /// <summary>
    /// Raised with the new name after the server has accepted it.
    /// </summary>
    [System.Serializable]
    public class OnChangedEvent : UnityEvent<string> { }

    /// <summary>
    /// Made non-interactable while the request is in flight, so a second send can't start.
    /// </summary>
    [SerializeField]
    private CanvasGroup m_root_canvas_group;

    /// <summary>
    /// 入力欄。
    /// </summary>
    [SerializeField]
    private InputField m_input_field;

    /// <summary>
    /// 説明文。
    /// </summary>
    [SerializeField]
    private Text m_explanation;

	[SerializeField]
	private Image m_gem_icon;

    /// <summary>
    /// 入力ボタン。
    /// </summary>
    [SerializeField]
    private Button m_input_button;

	[SerializeField]
	private Button m_ok_button;

    [SerializeField]
    private BaseWindow m_base_window;

    /// <summary>
    /// プレハブのパス。
    /// </summary>
    private static string m_prefab_path = "Menu/UserInfo/Prefabs/TeamNameEditWindow";

    /// <summary>
    /// Outcome that OnCloseEnd reports: CANCEL after a cancel, a rejected name or a server error,
    /// and OK after a successful send.
    /// </summary>
    private ResultType m_result_type;

    /// <summary>
    /// 終了イベント。
    /// </summary>
    public OnFinishedEvent FinishedEvent { get; private set; }

    /// <summary>
    /// 編集したイベント。
    /// </summary>
    public OnChangedEvent ChangedEvent { get; private set; }

    /// <summary>
    /// 生成。
    /// </summary>
    public static MenuUserInfoTeamNameEdit Instantiate()
    {
        // When the prefab is active, Awake runs inside this Instantiate call, so both events exist
        // before the instance is returned.
        MenuUserInfoTeamNameEdit instance = (Instantiate(Resources.Load(m_prefab_path)) as GameObject).GetComponent<MenuUserInfoTeamNameEdit>();
        GameObject front_window = ResidentUI2D.GetFrontGameObject();
        if (front_window)
        {
            instance.transform.SetParent(front_window.transform, false);
        }
        return instance;
    }

    /// <summary>
    /// OKボタンコールバック。
    /// </summary>
    public void OnOk()
    {
        CommonSE.PlayOK();

		// An existing nickname means the change is paid, so a Yes/No box shows the price first; a
		// first name is sent without asking.
		if (!string.IsNullOrEmpty (GameParameter.GetInstance ().UserInfo.Nickname)) 
		{
			{
				string template_text = LocalizeTable.GetText ("USERINFO_TEAM_NAME_CONFIRM");
				MessageBox.Arg arg = new MessageBox.Arg (
					string.Format (
						template_text, 
						GameConstParameter.GetInstance ().GameInfo.ChangeNamePrice
					)
				);
				// Answering No during the tutorial sends guidance back to the input button.
				arg.SetFrameType ("BasicYesNo").OnFinished.AddListener ((MessageBox.ResultType result) => {
					if (result == MessageBox.ResultType.YES) 
					{
						sendChangedName(m_input_field.text);
					}
					else if( !TutorialManager.IsComplete(TutorialManager.Id.USERNAME) )
					{
						TutorialManager.Instantiate( new TutorialManager.Arg().AddTargetButton( m_input_button ) );
					}
				});
				MessageBox.Instantiate (arg);
			}
		} 
		else 
		{
			sendChangedName(m_input_field.text);
		}
    }

    /// <summary>
    /// Cancelボタンコールバック。
    /// </summary>
    public void OnCancel()
    {
        // Set before closing so that OnCloseEnd reports CANCEL.
        m_result_type = ResultType.CANCEL;
        CommonSE.PlayCancel();
        m_base_window.OnClose();
    }

    /// <summary>
    /// 画面が閉じる時のコールバック。
    /// </summary>
    public void OnCloseEnd()
    {
        FinishedEvent.Invoke(m_result_type);
    }

    public void AddOnFinishedAction(UnityAction<ResultType> action)
    {
        FinishedEvent.AddListener(action);
    }

    public void RemoveOnFinishedAction(UnityAction<ResultType> action)
    {
        FinishedEvent.RemoveListener(action);
    }

    public void AddOnChangedAction(UnityAction<string> action)
    {
        ChangedEvent.AddListener(action);
    }

    /// <summary>
    /// Removes a listener from ChangedEvent and pairs with AddOnChangedAction.
    /// </summary>
    public void AddOnRemovedAction(UnityAction<string> action)
    {
        ChangedEvent.RemoveListener(action);
    }

	/// <summary>
	/// The argument is ignored; during the tutorial, finishing the edit moves guidance to the OK
	/// button.
	/// </summary>
	public void OnEditEnd(string dummy)
	{
		if (!TutorialManager.IsComplete (TutorialManager.Id.USERNAME)) 
		{
			TutorialManager.Arg arg = new TutorialManager.Arg ();
			arg.AddTargetButton (m_ok_button);
			TutorialManager.Instantiate (arg);
		}
	}

	/// <summary>
	/// Treats the edit as a click on the input button and runs that button's onClick listeners.
	/// </summary>
	public void OnInputFieldEdited(string dummy)
	{
		m_input_button.onClick.Invoke ();
	}

    /// <summary>
    /// 初期化。
    /// </summary>
    private void Awake()
    {
        // Keeps any events that already exist instead of replacing them along with their
        // listeners.
        ChangedEvent = ChangedEvent ?? new OnChangedEvent();
        FinishedEvent = FinishedEvent ?? new OnFinishedEvent();

		// The price text and gem icon appear only for a paid change, which matches the
		// confirmation in OnOk.
		if (!string.IsNullOrEmpty (GameParameter.GetInstance ().UserInfo.Nickname)) 
		{
			string template_text = LocalizeTable.GetText( "USERINFO_TEAM_NAME_COST" );
			m_gem_icon.enabled = true;
			m_explanation.enabled = true;
			int price = GameConstParameter.GetInstance().GameInfo.ChangeNamePrice;
			m_explanation.text = string.Format( template_text, price );
		} 
		else 
		{
			m_explanation.enabled = false;
			m_gem_icon.enabled = false;
		}
    }

	private void Start()
	{
		// Starts tutorial guidance on the input button when the window first appears.
		if( !TutorialManager.IsComplete(TutorialManager.Id.USERNAME) )
		{
			TutorialManager.Arg arg = new TutorialManager.Arg();
			arg.AddTargetButton( m_input_button );
			TutorialManager.Instantiate( arg );
		}
	}

    /// <summary>
    /// チームネームを送る。
    /// </summary>
    private void sendChangedName(string change_name)
    {
        // Length counts UTF-16 characters before trimming, so 10 characters pass, 11 are rejected,
        // and surrounding spaces count.
        if (change_name.Length > 10)
        {
			if( !TutorialManager.IsComplete(TutorialManager.Id.USERNAME) )
			{
				TutorialManager.Instantiate( new TutorialManager.Arg().AddTargetButton( m_input_button ) );
			}
            StartCoroutine(displayToast(LocalizeTable.GetText("USERINFO_TEAM_NAME_FULL_ALERT")));
            m_result_type = ResultType.CANCEL;
            return;
        }

        // A name made only of whitespace, such as "   ", is rejected.
        if (string.IsNullOrEmpty(change_name.Trim()))
        {
			if( !TutorialManager.IsComplete(TutorialManager.Id.USERNAME) )
			{
				TutorialManager.Instantiate( new TutorialManager.Arg().AddTargetButton( m_input_button ) );
			}
            StartCoroutine(displayToast(LocalizeTable.GetText("USERINFO_TEAM_NAME_EDIT_CAPTION")));
            m_result_type = ResultType.CANCEL;
            return;
        }

        // Interactivity is restored only in the error handler; after a success the window closes
        // instead.
        m_root_canvas_group.interactable = false;

        ApiArrowUserChangeSend.JSONData json_send = new ApiArrowUserChangeSend.JSONData();
        json_send.name = change_name;

        json_send.avatar = 0;
        
        // 変えないよーん
        json_send.locale = string.Empty;

        HTTPConnection http_send = HTTPConnection.Run("user/change", json_send, null);
        http_send.OnSuccess.AddListener(
            (HTTPConnection y) =>
            {
                Debug.Log("data:" + json_send.ToString());
                ApiArrowUserInfoSend.JSONData json_recieve = (ApiArrowUserInfoSend.JSONData)http_send.Responce;

				// Tutorial state is read before the nickname is stored, and it decides whether the
				// tutorial's completion demo runs.
				bool b = !TutorialManager.IsComplete(TutorialManager.Id.USERNAME);

                GameParameter.GetInstance().UserInfo.Nickname = change_name;
                m_result_type = ResultType.OK;

				// During the tutorial a demo runs and the window closes only when the demo reports
				// finished, while ChangedEvent is invoked right away.
				if( b )
				{
					TutorialManager.Arg arg = new TutorialManager.Arg();
					arg.SetCompleteId( TutorialManager.Id.USERNAME );
					arg.SetDemoId( "99047", "S" );
					TutorialManager tm = TutorialManager.Instantiate( arg );
					tm.OnFinished.AddListener( () => { m_base_window.OnClose(); } );
				}
				else
				{
	                m_base_window.OnClose();
				}
                ChangedEvent.Invoke(change_name);
            }
        );

        http_send.OnError.AddListener(
            (HTTPConnection y) =>
            {
                // Restores interactivity so the player can edit the name and try again.
                m_result_type = ResultType.CANCEL;
				if( !TutorialManager.IsComplete(TutorialManager.Id.USERNAME) )
				{
					TutorialManager.Instantiate( new TutorialManager.Arg().AddTargetButton( m_input_button ) );
				}
                m_root_canvas_group.interactable = true;
            }
        );
    }

    /// <summary>
    /// Waits one frame before showing the toast.
    /// </summary>
    private IEnumerator displayToast(string message)
    {
        yield return null;
        Dalmeria.Arrow.Utility.UI.Toast.Instantiate(new Dalmeria.Arrow.Utility.UI.Toast.Arg(message));
    }
}
