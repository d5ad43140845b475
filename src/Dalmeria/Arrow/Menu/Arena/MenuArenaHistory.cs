/*
 * Builds the battle history panel under the arena manager's transform. setup makes one board per
 * entry of the shared HistoryInfo, once. Choosing a history entry records its number in
 * ShareInfo.SelectedHistoryNo and replaces the participant rows with new ones for that entry.
 * Instantiate must be the way in, so that m_manager is set before setup reads it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalmeria.Arrow.Menu.Arena
{
	/// <summary>
	/// 対戦履歴: 履歴ごとの MenuArenaHistoryBoard; 選んだ履歴のラウンドごとの対戦 (MenuArenaHistoryBoardParticipant)
	/// からリプレイ、リプレイの共有へ.
	/// </summary>
	public class MenuArenaHistory : MonoBehaviour
	{
		[SerializeField] private GameObject m_board_prefab;
		[SerializeField] private GameObject m_participant_prefab;
		[SerializeField] private RectTransform m_board_parent;
		[SerializeField] private RectTransform m_participant_parent;

		private MenuArena m_manager;
		/// <summary>
		/// Participant rows for the current selection. They are owned here and destroyed on each
		/// new selection, so rows from an earlier entry do not pile up.
		/// </summary>
		private List<GameObject> m_participants = new List<GameObject>();

		public static MenuArenaHistory Instantiate(MenuArena manager, GameObject prefab)
		{
			GameObject go = (GameObject)Object.Instantiate(prefab);
			MenuArenaHistory history = go.GetComponent<MenuArenaHistory>();
			// Passing false keeps the prefab's local layout instead of its world position.
			go.transform.SetParent(manager.transform, false);
			history.m_manager = manager;
			history.setup();
			return history;
		}

		private void setup()
		{
			for (int i = 0; i < m_manager.ShareInfo.HistoryInfo.Length; ++i)
			{
				MenuArenaHistoryBoard.Instantiate(new MenuArenaHistoryBoard.Arg(m_board_parent, m_board_prefab, m_manager, this, i));
			}
		}

		/// <summary>
		/// 履歴 no の対戦を出す (グランドアリーナはラウンドごと).
		/// </summary>
		public void OpenParticipants(int no)
		{
			MenuArena.PlayButtonSE_OK();
			foreach (GameObject go in m_participants)
			{
				Destroy(go);
			}
			m_participants.Clear();
			m_manager.ShareInfo.SelectedHistoryNo = no;
			MenuArena.InMenuShareInfo.InMenuHistoryInfo info = m_manager.ShareInfo.HistoryInfo[no];
			// The grand arena gets one row per IsWinGrand entry, so a length of 3 gives rounds 0,
			// 1 and 2. Other arenas get a single row for round 0.
			int rounds = m_manager.MenuType == MenuArena.Arg.MenuDispType.GRAND_ARENA ? info.IsWinGrand.Length : 1;
			for (int round = 0; round < rounds; ++round)
			{
				MenuArenaHistoryBoardParticipant p = MenuArenaHistoryBoardParticipant.Instantiate(new MenuArenaHistoryBoardParticipant.Arg(m_participant_parent, m_participant_prefab, m_manager, this, no, round));
				m_participants.Add(p.gameObject);
			}
		}

		public void OnCloseButtonClicked()
		{
			MenuArena.PlayButtonSE_Cancel();
			Destroy(gameObject);
		}
	}
}
