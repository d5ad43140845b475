/*
 * Lists the game's worlds and lets the player pick one to move to. Instantiate loads the prefab,
 * hides the current-server panel in title mode and parents the window on the resident front layer.
 * When the opening ends, a "user/world" request starts. On success, refresh sorts the worlds,
 * reuses or creates rows, fills them and the panel, and then keeps the response. Tapping a row
 * records its ID and calls OnOk, which opens the confirm window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.UI;

[RequireComponent(typeof(BaseWindow))]
public class MenuUserInfoOptionServerWindow : MonoBehaviour
{
	public enum Type
	{
		OnOption,
		OnTitle
	}
	private const string WINDOW_PREFAB_PATH = "Menu/UserInfo/Prefabs/MenuUserInfoOptionServerWindow";
	private const string ROW_PREFAB_PATH = "Menu/UserInfo/Prefabs/MenuUserInfoOptionServerListContent";
	
	[SerializeField]
	private GameObject m_current_server_object;
	
	[SerializeField]
	private Text m_current_server_text;
	
	[SerializeField]
	private Text m_current_team_text;
	
	[SerializeField]
	private RectTransform m_list;
	
	[SerializeField]
	private GameObject m_row_top;

	[SerializeField]
	private MenuUserInfoOptionServerRow m_current_server;

	/// <summary>
	/// Null until a row is tapped; OnOk does nothing while it has no value.
	/// </summary>
	private int? m_selected_id = null;
	private Type m_type;

	/// <summary>
	/// Assigned only at the end of refresh and read by OnOk to find the current world's name.
	/// </summary>
	private ApiArrowUserWorldReceive.JSONData m_responce;

	public static MenuUserInfoOptionServerWindow Instantiate(Type type)
	{
		MenuUserInfoOptionServerWindow window = ((GameObject)GameObject.Instantiate(Resources.Load(WINDOW_PREFAB_PATH))).GetComponent<MenuUserInfoOptionServerWindow>();
		GameObject front_object = ResidentUI2D.GetFrontGameObject();
		// Runs before m_type is assigned, so it works from its parameter rather than the field.
		window.applyWindowType(type);
		if(front_object)
		{
			window.transform.SetParent(front_object.transform, false);
		}
		window.m_type = type;
		return window;
	}
	
	public void OnOpenEnd()
	{
		this.updateServerList();
	}
	
	public void OnCloseEnd()
	{
		
	}
	
	public void OnCancel()
	{
		Dalmeria.Arrow.Utility.Miscellaneous.CommonSE.PlayCancel();
		this.GetComponent<BaseWindow>().OnClose();
	}
	
	public void OnOk()
	{
		if( !m_selected_id.HasValue )
		{
			return;
		}
		MenuUserInfoOptionServerConfirmWindow window = MenuUserInfoOptionServerConfirmWindow.Instantiate(m_type);
		window.WorldId = m_selected_id.HasValue ? m_selected_id.Value : 0;
		// The previous name is the host of the entry whose world matches the account's current
		// world ID.
		string text = m_responce.list.Find(a => a.world == GameParameter.GetInstance().AccountInfo.WorldId).host;
		window.PrevWorldName = text;
		// In title mode the confirm window raises this event after a change, which also closes the
		// list.
		window.OnWorldChanged.AddListener(() => this.GetComponent<BaseWindow>().OnClose());
		Dalmeria.Arrow.Utility.Miscellaneous.CommonSE.PlayOK();
	}
	
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	
	private void updateServerList()
	{
		ApiArrowUserWorldSend.JSONData request_data = new ApiArrowUserWorldSend.JSONData();
		HTTPConnection connection = HTTPConnection.Run("user/world", request_data, new ApiArrowUserWorldReceive.JSONData());
		connection.OnSuccess.AddListener((y) =>
		{
			this.StartCoroutine(this.refresh(y.Responce as ApiArrowUserWorldReceive.JSONData ));
			return;
		});
		// On error nothing changes, and the list keeps its earlier rows.
		connection.OnError.AddListener((y) =>
		{
			return;
		});
	}
	
	private IEnumerator refresh(ApiArrowUserWorldReceive.JSONData responce)
	{
		// The row prefab loads in the background; the coroutine waits for it only when a new row
		// is needed.
		ResourceRequest load_req = Resources.LoadAsync(ROW_PREFAB_PATH);
		
		GameParameter.AccountInfoType account = GameParameter.GetInstance().AccountInfo;
		
		int server_count = responce.list.Count;
		
		List<ApiArrowUserWorldReceive.JSONDataList> list = responce.list;
		// Sorts responce.list in place: worlds where the player has a team (level not -1) come
		// first, and within each group higher IDs come first. Example: A(3, level 5), B(7, -1),
		// C(9, level 2) become C, A, B.
		list.Sort(delegate(ApiArrowUserWorldReceive.JSONDataList a, ApiArrowUserWorldReceive.JSONDataList b)
			{
				bool ret_a = a.level != -1;
				bool ret_b = b.level != -1;
				if( ret_a && !ret_b )
				{
					return -1;
				}
				else if( !ret_a && ret_b )
				{
					return 1;
				}
				else
				{
					// ワールドIDが大きいものが最新なので、新しい方を上に表示したいので降順になるように
					// 整理.
					return b.world - a.world;
				}
			});

		// Existing children are reused by index and only missing rows are instantiated; rows past
		// the server count are left as they are.
		int child_count = m_list.transform.childCount;
		for(int i=0; i<server_count; ++i)
		{
			if(child_count <= i)
			{
				// 足りない分はプレハブからインスタンス化
				while(!load_req.isDone)
				{
					yield return null;
				}
				GameObject obj = (GameObject)GameObject.Instantiate(load_req.asset);
				obj.GetComponent<RectTransform>().SetParent(m_list, false);
			}
			GameObject child_object = m_list.transform.GetChild(i).gameObject;
			MenuUserInfoOptionServerRow row = child_object.GetComponent<MenuUserInfoOptionServerRow>();
			ApiArrowUserWorldReceive.JSONDataList info = list[i];
			
			// サーバー情報
			row.Id				= info.world;
			row.ServerName		= info.host;
			row.ServerPerformance = (MenuUserInfoOptionServerRow.ServerPerformanceType)info.status;
			
			// プレイヤー情報
			row.TeamLevel		= info.level;
			row.TeamName		= info.userName;
			row.Release			= info.release;
			// 選択時のコールバックを設定.
			row.OnSelected.RemoveAllListeners();
		    row.OnSelected.AddListener(this.OnSelected);

			row.IsCurrent		= responce.current.world == info.world;
			row.VipLv			= info.vipLv;

			row.Refresh();

			// The panel is filled only while active in the hierarchy, so title mode, where it is
			// hidden, skips it.
			if(responce.current.world == info.world && this.m_current_server.gameObject.activeInHierarchy){
				
				m_current_server.Id				= info.world;
				m_current_server.ServerName		= info.host;
				m_current_server.ServerPerformance = (MenuUserInfoOptionServerRow.ServerPerformanceType)info.status;
				
				// プレイヤー情報
				m_current_server.TeamLevel		= info.level;
				m_current_server.TeamName		= info.userName;
				m_current_server.Release		= info.release;
				// 選択時のコールバックを設定.
				m_current_server.OnSelected.RemoveAllListeners();
				m_current_server.OnSelected.AddListener(this.OnSelected);
				
				m_current_server.VipLv			= info.vipLv;
				
				m_current_server.Refresh();
			}
		}
		
		m_responce = responce;
	}
	
	private void OnSelected(int id)
	{
		Dalmeria.Arrow.Utility.Miscellaneous.CommonSE.PlaySelect();
		m_selected_id = id;
		foreach(RectTransform rect in m_list)
		{
			GameObject child_object = rect.gameObject;
			MenuUserInfoOptionServerRow row = child_object.GetComponent<MenuUserInfoOptionServerRow>();

		}
		// A tap goes straight to the confirm window, with no separate OK step in this window.
		OnOk();
	}
	
	private void applyWindowType(Type type)
	{
		if( this.m_current_server_object != null )
		{
			// Option mode leaves the current-server panel as the prefab shows it.
			switch(type)
			{
				case Type.OnOption:
				// オプション画面の場合はオブジェクトを表示しておくだけで良い
				break;
				
				case Type.OnTitle:
				m_current_server_object.SetActive(false);
				break;
			}
		}
	}
}
