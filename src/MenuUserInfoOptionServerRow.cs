/*
 * Displays one world entry in the server list and reports taps on it. The owning list sets the
 * data properties and then calls Refresh. Refresh writes the server line, a status label and its
 * colour, and then either the player's team info or a countdown to release. A pointer click raises
 * OnSelected with the row's world ID, and Start also runs the refresh once.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Miscellaneous;

public class MenuUserInfoOptionServerRow : MonoBehaviour, IPointerClickHandler
{
	public class OnSelectedEvent : UnityEngine.Events.UnityEvent<int>
	{
	}
	
	/// <summary>
	/// The numeric value indexes m_server_color and the uppercased name ends a text key, so order
	/// and spelling matter.
	/// </summary>
	public enum ServerPerformanceType
	{
		Full,
		Recommended,
		Upcoming
	}
	
	private int m_id = 0;
	private string m_server_name;
	private ServerPerformanceType m_performance = ServerPerformanceType.Full;
	private long m_release = 0;
	private int m_team_level = 0;
	private string m_team_name;
	
	[SerializeField]
	private Text m_server_id;
	
	[SerializeField]
	private Text m_server_status;
	
	[SerializeField]
	private Text m_player_status;
	
	[SerializeField]
	private Text m_player_level;
	
	[SerializeField]
	private GameObject m_is_current_mark;
	
	[SerializeField]
	private GameObject m_vip_obj;
	
	[SerializeField]
	private Image m_vip_level_img;
	
	/// <summary>
	/// Needs one colour per ServerPerformanceType value, in enum order.
	/// </summary>
	[SerializeField]
	private Color[] m_server_color;
	
	/// <summary>
	/// Indexed by VIP level directly, so level 0 uses the first sprite.
	/// </summary>
	[SerializeField]
	private Sprite[] m_vip_sprites;
	
	private OnSelectedEvent m_on_selected;
	
	/// <summary>
	/// Unity creates components itself; the constructor ensures the event exists before anyone
	/// reads OnSelected.
	/// </summary>
	private MenuUserInfoOptionServerRow()
	{
		m_on_selected = m_on_selected ?? new OnSelectedEvent();
	}
	
	public int Id
	{
		get { return m_id; }
		set { m_id = value; }
	}
	
	public string ServerName
	{
		get { return m_server_name; }
		set { m_server_name = value; }
	}
	
	public ServerPerformanceType ServerPerformance
	{
		get { return m_performance; }
		set { m_performance = value; }
	}
	
	public long Release
	{
		get { return m_release; }
		set { m_release = value; }
	}
	
	public int TeamLevel
	{
		get { return m_team_level; }
		set { m_team_level = value; }
	}
	
	public string TeamName
	{
		get { return m_team_name; }
		set { m_team_name = value; }
	}
	
	public bool IsCurrent
	{
		get { return m_is_current_mark.activeSelf; }
		set { m_is_current_mark.SetActive(value); }
	}
	
	public int VipLv
	{
		set{
			// Any negative level hides the badge; a non-negative level must be below
			// m_vip_sprites.Length.
			if( 0 <= value ){
				m_vip_obj.SetActive(true);
				m_vip_level_img.sprite = m_vip_sprites[value];
			}else{
				m_vip_obj.SetActive(false);
			}
		}
	}
	
	public OnSelectedEvent OnSelected{
		get { return m_on_selected; }
	}
	
	
	public void Refresh()
	{
		// refresh reaches yield break without yielding earlier, so all of its work is done within
		// this call.
		this.StartCoroutine(this.refresh());
	}
	
	public void OnPointerClick(PointerEventData pointer_event_data)
	{
		if(m_on_selected == null){
			return;
		}
		m_on_selected.Invoke(this.Id);
	}
	
	// Use this for initialization
	void Start ()
	{
		this.StartCoroutine(this.refresh());
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	
	IEnumerator refresh()
	{
		// サーバー状況
		m_server_id.text = string.Format("{0}: {1}", m_id, m_server_name);
		// Example: Recommended gives key USERINFO_OPTION_SERVER_STATUS_RECOMMENDED and colour
		// m_server_color[1].
		string text_id = "USERINFO_OPTION_SERVER_STATUS_" + m_performance.ToString().ToUpper();
		m_server_status.text = text_id.GetText();
		m_server_status.color = m_server_color[(int)m_performance];
		
		GameParameter.AccountInfoType account = GameParameter.GetInstance().AccountInfo;
		// プレイヤー状況
		if(this.TeamLevel > 0){
			m_player_status.text = string.Format("USERINFO_OPTION_SERVER_TEAM_STATUS".GetText(), this.TeamName, this.TeamLevel);
			m_player_level.text = this.TeamLevel.ToString();
			m_player_level.enabled = true;
		}else if( this.Release > 0 ){
			long current = TimeHelper.GetNowUnixTime();
			long diff = this.Release - current;
			if(diff > 0){
				long sec = 0; 
				// Example: diff 3725 s gives 62 min with 5 s left, then 1 h with 2 min left, shown
				// as 01:02:05; hours are not capped at 24.
				long hour_min = Math.DivRem(diff, 60, out sec); 
				long min = 0;
				long hour = Math.DivRem(hour_min, 60, out min);
				m_player_status.text = string.Format("{0:00}:{1:00}:{2:00}", hour, min, sec);
				m_player_level.enabled = false;
			}else{
				// Once release has passed, the status text keeps its previous content.
				m_player_level.enabled = false;
			}
		}else{
			m_player_status.text = string.Empty;
			m_player_level.enabled = false;
		}
		
		yield break;
	}
}
