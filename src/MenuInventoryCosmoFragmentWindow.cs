using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;

/// <summary>
/// Tells where an item is got: its name, stock and description, and a row for each quest stage
/// that gives it (the master data's campaign bonus items); a row leads to its stage. Made once and
/// reused when IsRecurrent, otherwise destroyed when it closes.
/// </summary>
[RequireComponent(typeof(Animator))]
public class MenuInventoryCosmoFragmentWindow : MonoBehaviour
{
	public class OnClosedEvent : UnityEvent {}

	private const string PREFAB_PATH = "Menu/Inventory/Prefabs/MenuInventoryCosmoFragmentWindow";
	private const string ROW_PREFAB_PATH = "Menu/Inventory/Prefabs/MenuInventoryStageListRow";

	[SerializeField]
	private CharIcon m_icon;
	[SerializeField]
	private Text m_name_text;
	[SerializeField]
	private Text m_count_text;
	[SerializeField]
	private Text m_info_text;
	[SerializeField]
	private RectTransform m_stage_list;

	private int m_target_id;

	public OnClosedEvent Closed { get; private set; }

	public bool IsRecurrent { get; set; }

	MenuInventoryCosmoFragmentWindow()
	{
		Closed = Closed ?? new OnClosedEvent();
	}

	/// <summary>
	/// Opens a window for one item on the front canvas.
	/// </summary>
	public static MenuInventoryCosmoFragmentWindow Instantiate(int id)
	{
		var obj = Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
		obj.GetComponent<RectTransform>().SetParent(ResidentUI2D.GetFrontGameObject().transform, false);
		var window = obj.GetComponent<MenuInventoryCosmoFragmentWindow>();
		window.TargetId = id;
		window.Open();
		return window;
	}

	public int TargetId
	{
		get { return m_target_id; }
		set
		{
			m_target_id = value;
			m_icon.IconId = value;
			m_name_text.text = MenuInventoryDataUtility.GetName(value);
			m_count_text.text = MenuInventoryDataUtility.GetStockCount(value).ToString();
			m_info_text.text = MenuInventoryDataUtility.GetStatusText(value);
			foreach (Transform row in m_stage_list)
			{
				Destroy(row.gameObject);
			}
			StopAllCoroutines();
			StartCoroutine(loadStages(value));
		}
	}

	public void Open()
	{
		GetComponent<Animator>().SetBool("Opened", true);
	}

	public void OnCloseButton()
	{
		CommonSE.PlayCancel();
		GetComponent<Animator>().SetBool("Opened", false);
	}

	/// <summary>
	/// Animation event at the end of the close animation.
	/// </summary>
	public void OnCloseEnd()
	{
		Closed.Invoke();
		if (!IsRecurrent)
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// One row per stage whose bonus items hold the item, normal stages then elite; each play mode's
	/// progress (quest/status) tells the row whether its stage is open yet.
	/// </summary>
	private IEnumerator loadStages(int id)
	{
		var campaign = GameConstParameter.GetInstance().CampaignData;
		if (campaign == null)
		{
			yield break;
		}
		var modes = new[] { MenuInventoryStageListRow.PlayModeList.NORMAL, MenuInventoryStageListRow.PlayModeList.ELITE };
		foreach (var mode in modes)
		{
			var stages = campaign.Values
				.Where(x => x.Kind == (int)mode + 1 && x.BonusItem != null && x.BonusItem.Any(y => y.Id == id))
				.OrderBy(x => x.Area).ThenBy(x => x.Stage).ToList();
			if (stages.Count == 0)
			{
				continue;
			}

			var json_send = new ApiArrowQuestStatusSend.JSONData();
			var json_recv = new ApiArrowQuestStatusReceive.JSONData();
			json_send.kind = (int)mode + 1;
			var http = HTTPConnection.Run("quest/status", json_send, json_recv);
			while (!http.IsComplete)
			{
				yield return null;
			}
			if (!http.IsSuccess)
			{
				yield break;
			}

			foreach (var stage in stages)
			{
				var obj = Instantiate(Resources.Load(ROW_PREFAB_PATH)) as GameObject;
				obj.GetComponent<RectTransform>().SetParent(m_stage_list, false);
				var row = obj.GetComponent<MenuInventoryStageListRow>();
				row.Type = MenuInventoryStageListRow.RowType.Quest;
				row.PlayMode = mode;
				row.Area = stage.Area;
				row.Stage = stage.Stage;
				row.QuestStatus = json_recv;
				row.OnSelected.AddListener(OnCloseButton);
			}
		}
	}
}
