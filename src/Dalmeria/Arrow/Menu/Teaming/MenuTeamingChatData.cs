/*
 * Fills a chat-battle result panel. SetUp hides the team icon button and shows the overlay that
 * Awake hid. On offense it fills the enemy window from QuestInfo; on defense it hides that window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.Teaming
{
	public class MenuTeamingChatData : MonoBehaviour
	{
		[SerializeField]
		private GameObject m_team_icon_button;

		[SerializeField]
		private GameObject m_enemy_team_window;

		[SerializeField]
		private GameObject m_result_window_plus;
		
		public void Awake()
		{
			m_result_window_plus.SetActive(false);
		}

		public void SetUp(bool is_offense = true)
		{
			// 自チーム セット
			m_team_icon_button.SetActive(false);

			// 勲章アニメーション出力用
			m_result_window_plus.SetActive(true);

			if(is_offense == true)
			{
				// 敵チーム セット
				GameParameter.QuestInfoType quest_info = GameParameter.GetInstance().QuestInfo;

				// ユーザー名 セット
				m_enemy_team_window.GetComponent<MenuTeamingEnemyTeam>().SetUserName(quest_info.ChatEnemyUserName);
				// 3つのチームのアイコン セット
				m_enemy_team_window.GetComponent<MenuTeamingEnemyTeam>().UpdateObjects();
			}
			else
			{
				// いなけりゃけす
				m_enemy_team_window.gameObject.SetActive(false);
			}
		}
	}

}
