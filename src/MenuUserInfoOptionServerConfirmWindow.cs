/*
 * Asks the player to confirm a move to another world and then applies it. The server list window
 * creates it with its mode, sets WorldId and PrevWorldName, and listens to OnWorldChanged. OnOk
 * stores the new world ID in the account info and changes to the Title scene. In title mode it
 * raises OnWorldChanged and closes; otherwise it destroys every option window, every server window
 * and itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;

[RequireComponent(typeof(BaseWindow))]
public class MenuUserInfoOptionServerConfirmWindow : MonoBehaviour
{
	private const string WINDOW_PREFAB_PATH = "Menu/UserInfo/Prefabs/MenuUserInfoOptionServerConfirmWindow";

	public class OnWorldChangedEvent : UnityEngine.Events.UnityEvent
	{
	}
	
	[SerializeField]
	private Text m_body_text;

	private MenuUserInfoOptionServerWindow.Type m_type;

	public string PrevWorldName { get; set; }

	public int WorldId { get; set; }

	public OnWorldChangedEvent OnWorldChanged { get; private set; }

	/// <summary>
	/// The event exists from construction, so a caller can add listeners right after Instantiate,
	/// before Awake or Start run.
	/// </summary>
	public MenuUserInfoOptionServerConfirmWindow()
	{
		this.OnWorldChanged = this.OnWorldChanged ?? new OnWorldChangedEvent();
	}

	public static MenuUserInfoOptionServerConfirmWindow Instantiate(MenuUserInfoOptionServerWindow.Type type)
	{
		MenuUserInfoOptionServerConfirmWindow window = ((GameObject)GameObject.Instantiate(Resources.Load(WINDOW_PREFAB_PATH))).GetComponent<MenuUserInfoOptionServerConfirmWindow>();
		GameObject front_object = ResidentUI2D.GetFrontGameObject();
		if(front_object)
		{
			window.transform.SetParent(front_object.transform, false);
		}
		// The mode is read only in OnOk, to choose between closing and destroying.
		window.m_type = type;
		return window;
	}
	
	public void OnOk()
	{
		CommonSE.PlayOK();
		// ワールドIDの変更
		GameParameter.GetInstance().AccountInfo.WorldId = this.WorldId;
		// タイトルへ遷移
		SceneManager.ChangeScene("Title", null);

		// In title mode, listeners such as the server list close their own windows through
		// BaseWindow.
		if (m_type == MenuUserInfoOptionServerWindow.Type.OnTitle)
		{
			this.OnWorldChanged.Invoke();
			this.GetComponent<BaseWindow>().OnClose();
		}
		else
		{
			// The option, server-list and this window sit on the resident front layer, which the scene change keeps.
			foreach (MenuUserInfoOptionWindow option in FindObjectsOfType<MenuUserInfoOptionWindow>())
			{
				Destroy(option.gameObject);
			}
			foreach (MenuUserInfoOptionServerWindow server in FindObjectsOfType<MenuUserInfoOptionServerWindow>())
			{
				Destroy(server.gameObject);
			}
			Destroy(gameObject);
		}
	}
	
	public void OnCancel()
	{
		CommonSE.PlayCancel();
		this.GetComponent<BaseWindow>().OnClose();
	}

	public void OnOpenEnd()
	{
		
	}
	
	public void OnCloseEnd()
	{
		
	}

	// Use this for initialization
	void Start ()
	{
		// The prefab's body text is passed through GetText and used as a format string, with
		// PrevWorldName filling {0}. PrevWorldName must therefore be set before this first frame.
		m_body_text.text = string.Format(m_body_text.text.GetText(), this.PrevWorldName);
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
}
