/*
 * Shows the mission or daily mission list of the selected tab and lets the player claim a cleared
 * entry. Start hides the row template and opens tab 0. OnTab stores the tab index and fetches that
 * tab's list, and each successful reply becomes Entry objects for setEntries, which rebuilds every
 * row and the tab badge. The tab index is shared state: it picks the endpoint, the master table
 * read by getMaster and the badge that is set. A claim sends reward/clear, opens a result window
 * with the entry's master data, then fetches the list again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;

namespace Dalmeria.Arrow.Menu.Mission {
	/// <summary>
	/// Missions and daily missions: lists them with their progress and rewards (reward/mission,
	/// reward/daily) and claims a cleared one (reward/clear), showing what it gave.
	/// </summary>
	[RequireComponent(typeof(BaseWindow))]
	public class MenuMissionManager : MonoBehaviour {
		private const string m_prefab_path = "Menu/Mission/Prefabs/MenuMissionManager";
		private const string m_result_prefab_path = "Menu/Mission/Prefabs/MenuMissionResultRewardWindow";

		/// <summary>受け取り結果でチュートリアルを進めるか（クエストのチュートリアル中の受け取り）</summary>
		public static bool is_complete_result_trutorial = false;

		/// <summary>一覧の1件</summary>
		public class Entry {
			/// <summary>
			/// An entry counts as cleared once ClearNum reaches Goal: Goal 5 with ClearNum 5 is
			/// cleared, and with ClearNum 4 it is not.
			/// </summary>
			public int Id;
			public int Goal;
			public int ClearNum;
			public bool IsCleared { get { return ClearNum >= Goal; } }
		}

		[SerializeField]
		private MenuMissionTabs m_tabs = null;
		[SerializeField]
		private Transform m_list = null;
		/// <summary>1件の行（Button, Text, MenuMissionReward）</summary>
		[SerializeField]
		private GameObject m_row_prefab = null;

		/// <summary>
		/// 0 selects missions; any other value selects daily missions.
		/// </summary>
		private int m_tab_index = 0;
		/// <summary>
		/// Replaced as a whole by each list reply; OnClaim looks ids up here.
		/// </summary>
		private List<Entry> m_entries = new List<Entry>();
		private List<GameObject> m_rows = new List<GameObject>();

		public List<Entry> Entries { get { return m_entries; } }

		public static MenuMissionManager Instantiate() {
			var manager = ((GameObject)Object.Instantiate(Resources.Load(m_prefab_path))).GetComponent<MenuMissionManager>();
			GameObject parent = ResidentUI2D.GetFrontGameObject();
			if (parent) {
				manager.transform.SetParent(parent.transform, false);
			}
			return manager;
		}

		/// <summary>
		/// 開いたらミッションのタブを表示する
		/// </summary>
		private void Start() {
			// The template stays hidden; only its clones are activated.
			m_row_prefab.SetActive(false);
			OnTab(0);
		}

		/// <summary>
		/// タブ (0:ミッション 1:デイリー)
		/// </summary>
		public void OnTab(int tab_index) {
			// Stored before RequestList, which reads it to choose the endpoint.
			m_tab_index = tab_index;
			m_tabs.OnTab(tab_index);
			RequestList();
		}

		public void RequestList() {
			HTTPConnection http;
			if (m_tab_index == 0) {
				var receive = new ApiArrowRewardMissionReceive.JSONData();
				http = HTTPConnection.Run("reward/mission", new ApiArrowRewardMissionSend.JSONData(), receive);
				// The listener runs only on success, so after a failed request the old rows stay.
				http.OnSuccess.AddListener(x => {
					var entries = new List<Entry>();
					receive.list.ForEach(y => entries.Add(new Entry { Id = y.id, Goal = y.goal, ClearNum = y.clearNum }));
					setEntries(entries);
				});
			}
			else {
				var receive = new ApiArrowRewardDailyReceive.JSONData();
				http = HTTPConnection.Run("reward/daily", new ApiArrowRewardDailySend.JSONData(), receive);
				http.OnSuccess.AddListener(x => {
					var entries = new List<Entry>();
					receive.list.ForEach(y => entries.Add(new Entry { Id = y.id, Goal = y.goal, ClearNum = y.clearNum }));
					setEntries(entries);
				});
			}
		}

		/// <summary>
		/// 受け取る (reward/clear)。達成していないものは受け取れない
		/// </summary>
		public void OnClaim(int id) {
			Entry entry = m_entries.Find(x => x.Id == id);
			// An id missing from the current list, or not yet cleared, is refused with the error
			// sound and no request.
			if (entry == null || !entry.IsCleared) {
				CommonSE.PlayError();
				return;
			}
			CommonSE.PlayOK();
			var send = new ApiArrowRewardClearSend.JSONData();
			send.id = id;
			HTTPConnection http = HTTPConnection.Run("reward/clear", send, new ApiArrowRewardClearReceive.JSONData());
			http.OnSuccess.AddListener(x => {
				// The window may be destroyed before the reply arrives.
				if (!this) {
					return;
				}
				// Set to true while the QUESTS tutorial is not complete.
				is_complete_result_trutorial = !Tutorial.TutorialManager.IsComplete(Tutorial.TutorialManager.Id.QUESTS);
				GameConstParameter.MissionDataType master = getMaster(id);
				var window = ((GameObject)Object.Instantiate(Resources.Load(m_result_prefab_path))).GetComponent<MenuMissionResultRewardWindow>();
				GameObject parent = ResidentUI2D.GetFrontGameObject();
				if (parent) {
					window.transform.SetParent(parent.transform, false);
				}
				window.SetElements(ref master);
				window.OnFinished.AddListener(y => Destroy(window.gameObject));
				// Fetching again updates progress, buttons and badge from the server.
				RequestList();
			});
		}

		/// <summary>
		/// 閉じるボタン
		/// </summary>
		public void OnClose() {
			CommonSE.PlayCancel();
			GetComponent<BaseWindow>().OnClose();
		}

		/// <summary>
		/// When the id is not in the table, TryGetValue leaves master at its type's default value.
		/// </summary>
		private GameConstParameter.MissionDataType getMaster(int id) {
			var table = (m_tab_index == 0) ? GameConstParameter.GetInstance().MissionData : GameConstParameter.GetInstance().DailyData;
			GameConstParameter.MissionDataType master;
			table.TryGetValue(id, out master);
			return master;
		}

		private void setEntries(List<Entry> entries) {
			// Called from network replies, which can arrive after the window is destroyed.
			if (!this) {
				return;
			}
			m_entries = entries;
			m_rows.ForEach(x => Destroy(x));
			m_rows.Clear();
			bool is_badge = false;
			foreach (var entry in m_entries) {
				GameConstParameter.MissionDataType master = getMaster(entry.Id);
				var row = (GameObject)Object.Instantiate(m_row_prefab);
				row.name = "Mission_" + entry.Id;
				row.transform.SetParent(m_list, false);
				row.SetActive(true);
				// For ClearNum 3 and Goal 5 the row reads the localized title followed by " 3/5".
				row.GetComponentInChildren<Text>().text = LocalizeTable.GetText(master.Title ?? string.Empty) + " " + entry.ClearNum + "/" + entry.Goal;
				row.GetComponent<MenuMissionReward>().SetElements(ref master);
				int id = entry.Id;
				var button = row.GetComponent<Button>();
				// Uncleared rows are not clickable; OnClaim checks again anyway.
				button.interactable = entry.IsCleared;
				button.onClick.AddListener(() => OnClaim(id));
				m_rows.Add(row);
				// The badge is on when at least one entry is cleared, and off for an empty list.
				is_badge |= entry.IsCleared;
			}
			if (m_tab_index == 0) {
				m_tabs.SetMissionAttention(is_badge);
			}
			else {
				m_tabs.SetDailyAttention(is_badge);
			}
		}
	}
}
