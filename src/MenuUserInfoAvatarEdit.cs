/*
 * Avatar selection window. Start wires the icons already placed under the fixed content to
 * OnIconSelected, switches each to the player's current avatar frame and records their unit ids.
 * genRoutine then loads the icon prefab asynchronously and adds one clickable icon per owned unit
 * whose promote level is at least PROMOTE_PURPLE_LEVEL, skipping units a fixed icon already
 * covers. Picking an icon sends the new avatar id to the server. On success the window stores it
 * in UserInfo, raises ChangedEvent and closes, after which OnCloseEnd raises FinishedEvent with
 * the result.
 */
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class MenuUserInfoAvatarEdit : MonoBehaviour
{
	private const int PROMOTE_PURPLE_LEVEL = 6;

	#region Structure

	public enum ResultType
	{
		OK,
		CANCEL
	}

	[System.Serializable]
	public class OnFinishedEvent : UnityEvent<ResultType>
	{   };  //呼び出し先処理.

	[System.Serializable]
	public class OnChangedEvent : UnityEvent<int>
	{   };  //呼び出し先処理.

	#endregion
	#region Private

	/// <summary>
	/// Defaults to OK, the enum's zero value, and only OnClose sets CANCEL, so a close after a
	/// successful change reports OK.
	/// </summary>
	private ResultType m_result_type;

	[SerializeField]
	private GameObject m_scroll_content;
	[SerializeField]
	private GameObject m_fixed_content;
	#endregion

	#region Member

	[SerializeField]
	private BaseWindow m_base_window;

	private OnFinishedEvent m_finished_event = new OnFinishedEvent();
	private OnChangedEvent m_on_changed_event = new OnChangedEvent();

	#endregion
	#region Property

	public OnFinishedEvent FinishedEvent
	{
		get { return m_finished_event; }
		set { m_finished_event = value; }
	}

	public OnChangedEvent ChangedEvent
	{
		get { return m_on_changed_event; }
		set { m_on_changed_event = value; }
	}

	#endregion

	#region Constructor

	private static string WINDOW_PREFAB_PATH = "Menu/UserInfo/Prefabs/AvatarEditWindow";
	private static string ICON_PREFAB_PATH = "Menu/UserInfo/Prefabs/AvatarIcon";

	public static MenuUserInfoAvatarEdit Instantiate()
	{
		MenuUserInfoAvatarEdit comp = ((GameObject)Instantiate(Resources.Load(WINDOW_PREFAB_PATH))).GetComponent<MenuUserInfoAvatarEdit>();
		GameObject front = ResidentUI2D.GetFrontGameObject();
		if(front)
		{
			comp.transform.SetParent(front.transform, false);
		}
		return comp;
	}

	#endregion

	#region Callback

	public void OnClose()
	{
		CommonSE.PlayCancel();
		m_result_type = ResultType.CANCEL;
		m_base_window.OnClose();
	}

	public void OnOpenEnd()
	{
	}

	public void OnCloseEnd()
	{
		FinishedEvent.Invoke(m_result_type);
	}

	#endregion

	#region UnityMessage

	private void Awake()
	{
		// Replaces a null event with a fresh one, so later AddListener and Invoke calls always
		// have a target.
		ChangedEvent	= ChangedEvent	?? new OnChangedEvent();
		FinishedEvent	= FinishedEvent ?? new OnFinishedEvent();
	}

	private void Start()
	{
		List<int>fixed_list = new List<int>();

		foreach(RectTransform trans in m_fixed_content.GetComponent<RectTransform>().transform)
		{
			trans.gameObject.GetComponent<MenuUserInfoAvatarIcon>().ClickedEvent.AddListener(OnIconSelected);

			AvatarIcon avatar_icon = trans.gameObject.GetComponent<AvatarIcon>();
			// The fixed icon keeps its unit but takes the frame of the current avatar, matching
			// the frame that sendChangedAvatar keeps.
			int unit_id = GameParameter.GetAvatarIconUnitId(avatar_icon.IconId);
			int now_frame_id = GameParameter.GetAvatarIconFrameId(GameParameter.GetInstance().UserInfo.Avatar);
			avatar_icon.IconId = GameParameter.GetAvatarIconID(unit_id, now_frame_id);

			fixed_list.Add(unit_id);
		}

		StartCoroutine(genRoutine(fixed_list));
	}

	private IEnumerator genRoutine(List<int>fixed_list)
	{
		ResourceRequest icon_req = Resources.LoadAsync(ICON_PREFAB_PATH);
		while (!icon_req.isDone)
		{
			yield return null;
		}
		
		Object icon_src = icon_req.asset;

		foreach (int id in getAvailableIconIDs())
		{
			GameObject icon_obj = (GameObject)Instantiate(icon_src);
			icon_obj.AddComponent<MenuUserInfoAvatarIcon>();
			icon_obj.GetComponent<AvatarIcon>().IconId = id;

			// An icon whose unit is already in the fixed list is destroyed right after creation,
			// so that unit is not shown twice.
			if (fixed_list.Contains(GameParameter.GetAvatarIconUnitId(id)))
			{
				Destroy(icon_obj);
				continue;
			}

			MenuUserInfoAvatarIcon avatar_icon = icon_obj.GetComponent<MenuUserInfoAvatarIcon>();
			icon_obj.GetComponent<Button>().onClick.AddListener(avatar_icon.OnClicked);
			avatar_icon.ClickedEvent.AddListener(OnIconSelected);
			
			icon_obj.transform.SetParent(m_scroll_content.transform, false);
			// Yielding after each added icon spreads creation over frames, one kept icon per
			// frame.
			yield return null;
		}
	}

	private IEnumerable getAvailableIconIDs()
	{
		// Yields no ids when the game parameters, user info or unit table are missing, which
		// leaves only the fixed icons.
		if (GameParameter.GetInstance() == null) yield break;
		if (GameParameter.GetInstance().UserInfo == null) yield break;

		Dictionary<int, GameParameter.UserInfoType.UnitType> units = GameParameter.GetInstance().UserInfo.Units;
		if (units == null) yield break;

		foreach (KeyValuePair<int, GameParameter.UserInfoType.UnitType> unit in units)
		{
			// 解放レベルに達している聖闘士か 
			bool is_available_avatar = PROMOTE_PURPLE_LEVEL <= unit.Value.PromoteLv;
			
			// 解放レベルに達している聖闘士なら、抽出対象
			if (is_available_avatar)
			{
				// Ids come out in the unit dictionary's enumeration order, which sets the order of
				// the scroll list.
				yield return GameParameter.GetUnitIconID(unit.Key, 0, 0);
			}
		}
	}

	/**
	 * @brief リストに含めて良いIDかどうかを判定
	 */ 
	private bool isAvailableIconID(int id)
	{
		return true;
	}

	#endregion

	#region Private

	private IEnumerator sendChangedAvatar(int unit_id)
	{
		ApiArrowUserChangeSend.JSONData json_send = new ApiArrowUserChangeSend.JSONData();
		int frame_id = GameParameter.GetAvatarIconFrameId(GameParameter.GetInstance().UserInfo.Avatar);
		// The new id combines the chosen icon's unit with the current avatar's frame, so choosing
		// an icon never changes the frame.
		int avatar_id = GameParameter.GetAvatarIconID(GameParameter.GetAvatarIconUnitId(unit_id), frame_id);
		json_send.locale = string.Empty;
		json_send.avatar = avatar_id;
		json_send.name = string.Empty;

		// 送信
		HTTPConnection http_send =HTTPConnection.Run("user/change", json_send);
		while (!http_send.IsComplete)
		{
			yield return null;
		}

		// 送信結果チェック
		if (http_send.IsSuccess)
		{
			Debug.Log("data:" + json_send);

			// 受信データ解析
			ApiArrowUserInfoSend.JSONData res = (ApiArrowUserInfoSend.JSONData)http_send.Responce;

			// ユーザーデータクラスにユーザ情報をセット
			GameParameter.GetInstance().UserInfo.Avatar = avatar_id;

			ChangedEvent.Invoke(avatar_id);

			m_base_window.OnClose();
		}
		else
		{
			// On failure the window stays open, and neither the stored avatar nor ChangedEvent is
			// touched.
			Debug.LogError("UserInfo error");
		}

		yield break;
	}

	#endregion

	public void OnIconSelected(int id)
	{
		CommonSE.PlayOK();

		// Each selection starts its own request, so pressing another icon before a reply arrives
		// sends a second one.
		StartCoroutine(sendChangedAvatar(id));
	}
}
