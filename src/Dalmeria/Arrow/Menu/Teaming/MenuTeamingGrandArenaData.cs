/*
 * Holds the player's three grand arena teams as lists of unit ids and keeps the sub icons'
 * selection marks in step with them. Awake creates the empty lists. SetUp fills them from either
 * unitIds or defenseUnitIds in QuestInfo.GrandArenaStatus and prepares the enemy window.
 * AddUnitId, RemoveUnitId and ContainsTeamUnitId edit and query the lists by team index.
 * UpdateSubIcons marks each sub icon with the first team that holds its unit. The current team
 * comes from MenuTeamingTeamIcon on m_team_icon_button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Menu.Teaming
{
	public class MenuTeamingGrandArenaData : MonoBehaviour
	{
		[SerializeField]
		private Sprite[] m_team_mark_sprites;

		[SerializeField]
		private GameObject m_team_icon_button;

		[SerializeField]
		private GameObject m_enemy_team_window;

		[SerializeField]
		private GameObject m_result_window_plus;

		/// <summary>
		/// Three lists, index 0 to 2, one per team.
		/// </summary>
		private List<int>[] m_unit_ids;
		
		public int NowTeamIndex
		{
			get{ return m_team_icon_button.GetComponent<MenuTeamingTeamIcon>().NowTeamIndex; }
		}

		public List<int> TeamUnitIds
		{
			// Returns the live list, so changes made through it alter that team.
			get{ return m_unit_ids[NowTeamIndex]; }
		}

		public List<int>[] Teams
		{
			// Hands out the array itself, so callers share the same lists.
			get{ return m_unit_ids; }
		}
		
		
		public void Awake()
		{
			m_result_window_plus.SetActive(false);
			m_unit_ids = new List<int>[3];
			m_unit_ids[0] = new List<int>();
			m_unit_ids[1] = new List<int>();
			m_unit_ids[2] = new List<int>();
		}

		/// <param name="is_offense">If set to <c>true</c> is_offense.</param>
		public void SetUp(bool is_offense = true)
		{
			// [結果清算画面用]
			m_result_window_plus.SetActive (true);

			// グランドアリーナ出力
			if(is_offense == true)
			{
				// 敵チーム 出力
				m_enemy_team_window.GetComponent<MenuTeamingEnemyTeam>().UpdateObjects(0);
			}
			else
			{
				// 守備時は、いないので表示しない
				m_enemy_team_window.gameObject.SetActive(false);
			}

			// 挑戦時は挑戦者の所持ユニットID設定
			// 防衛時は防衛隊の所持ユニットID設定
			if(is_offense == true)
			{
				// Both fill methods append without clearing, so each call of SetUp adds the ids
				// again.
				setUnitIds();
			}
			else
			{
				setDefenseUnitIds();
			}

			// 相手ユーザー名 出力
			GameParameter.QuestInfoType quest_info = GameParameter.GetInstance().QuestInfo;
			int arena_enemy_index = quest_info.GrandArenaEnemyUserIndex;
			string user_name = quest_info.GrandArenaStatus.arenaEnemies[arena_enemy_index].name;
			// The name is set even on defense, where the enemy window is hidden.
			m_enemy_team_window.GetComponent<MenuTeamingEnemyTeam>().SetUserName(user_name);
		}

		public void UpdateSubIcons()
		{
			// 何もおされていない状態にリセット！
			// すでに編成されていたら、選択解除ボタンに変更
			MenuTeamingManager team_manager = gameObject.GetComponent<MenuTeamingManager>();
			
			// 各チームのユニットID
			GameObject[] regular_icons = team_manager.NowSubIcons;
			for (int i = 0, icon_count = regular_icons.Length; i < icon_count; i++) 
			{
				int unit_id = regular_icons[i].GetComponent<MenuTeamingSubIcon>().UnitId;
				setTeamState(regular_icons[i], unit_id);  // 入力されているマークを見る
			}
		}

		private void setTeamState(GameObject icon, int unit_id)
		{
			// Teams are searched from 0 upward and the first match wins. A unit in both team 1 and
			// team 2 shows the mark of team 1.
			for (int team_index = 0; team_index < 3; team_index++) 
			{
				foreach(int team_unit_id in m_unit_ids[team_index])
				{
					if (team_unit_id == unit_id)
					{
						// YESだ
						icon.GetComponent<MenuTeamingSubIcon>().SetIconSelectedState();
						icon.GetComponent<MenuTeamingSubIcon>().UpdateTeamMark(team_index);
						return;
					}
				}
			}

			// NOだ
			icon.GetComponent<MenuTeamingSubIcon>().InitIconSelectedState();
		}
		
		public void AddUnitId(int team_index, int unit_id)
		{
			// Does not check for duplicates. RemoveUnitId below drops only the first matching id.
			m_unit_ids[team_index].Add(unit_id);
		}
		
		public void RemoveUnitId(int team_index, int unit_id)
		{
			m_unit_ids[team_index].Remove(unit_id);
		}

		public bool ContainsTeamUnitId(int team_index, int unit_id)
		{
			// Gives the same result as List.Contains on that team.
			foreach(int team_unit_id in m_unit_ids[team_index])
			{
				if(team_unit_id == unit_id)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// [挑戦用の]チーム表示用 (挑戦者)
		/// </summary>
		private void setUnitIds()
		{
			GameParameter.QuestInfoType quest_info = GameParameter.GetInstance().QuestInfo;

			// 先に対戦についてきた情報をもとにキャラアイコンをツクル
			ApiArrowGrandArenaStatusReceive.JSONDataUnitIds data = quest_info.GrandArenaStatus.unitIds;

			// キャラユニットIDリストを取得

			for(int count=0;count<data.units0.Count;count++)
			{
				m_unit_ids[0].Add(data.units0[count].id);
			}

			for(int count=0;count<data.units1.Count;count++)
			{
				m_unit_ids[1].Add(data.units1[count].id);
			}

			for(int count=0;count<data.units2.Count;count++)
			{
				m_unit_ids[2].Add(data.units2[count].id);
			}
		}

		/// <summary>
		/// [挑戦用の]チーム表示用 (防衛側)
		/// </summary>
		private void setDefenseUnitIds()
		{
			// 先に対戦についてきた情報をもとにキャラアイコンをツクル
			ApiArrowGrandArenaStatusReceive.JSONDataDefenseUnitIds data = GameParameter.GetInstance().QuestInfo.GrandArenaStatus.defenseUnitIds;

			// キャラユニットIDリストを取得

			for(int count=0;count<data.units0.Count;count++)
			{
				m_unit_ids[0].Add(data.units0[count].id);
			}

			for(int count=0;count<data.units1.Count;count++)
			{
				m_unit_ids[1].Add(data.units1[count].id);
			}

			for(int count=0;count<data.units2.Count;count++)
			{
				m_unit_ids[2].Add(data.units2[count].id);
			}
		}

		/// <summary>
		/// アイコンを押した時のイベント
		/// </summary>
		public void OnTeamIcon(int team_index = 0)
		{
			MenuTeamingTeamIcon team_icon = m_team_icon_button.GetComponent<MenuTeamingTeamIcon>();
			// Switches the team icon, redraws the enemy team for the same index, then asks the
			// manager to recheck its regular icons.
			team_icon.OnIcon(team_index);

			MenuTeamingEnemyTeam enemy_team = m_enemy_team_window.GetComponent<MenuTeamingEnemyTeam>();
			enemy_team.UpdateObjects(team_index);

			// キャラアイコン 編成状態確認をさせる
			gameObject.GetComponent<MenuTeamingManager>().UpdateRegularIcons();
		}
	}

}
