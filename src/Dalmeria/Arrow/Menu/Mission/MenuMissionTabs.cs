/*
 * Drives the Selected animator flags of the two mission tabs and their attention badges. Awake
 * picks the starting tab from the QUESTS tutorial state and sets each badge from the player's
 * stored badge flags. Later, OnTab clears both flags and sets the chosen one.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Menu.Mission {
	public class MenuMissionTabs : MonoBehaviour {

		[SerializeField]
		private GameObject m_daily_tab = null;

		[SerializeField]
		private GameObject m_mission_tab = null;

		[SerializeField]
		private GameObject m_mission_attention = null;
		[SerializeField]
		private GameObject m_daily_attention = null;


		public void Awake() {
			// These resets are overwritten a few lines below by the badge lookups, which set both
			// badges again.
			SetMissionAttention(false);
			SetDailyAttention(false);

			//--★チュートリアル用
			bool first_check = !Tutorial.TutorialManager.IsComplete(Tutorial.TutorialManager.Id.QUESTS);

			// While the QUESTS tutorial is unfinished the mission tab starts selected, otherwise
			// the daily tab does; here the two flags are always opposite.
			m_mission_tab.GetComponent<Animator>().SetBool("Selected", first_check);
			m_daily_tab.GetComponent<Animator>().SetBool("Selected", !first_check);



			//--ミッションバッジの判定
			GameParameter.UserInfoType user_info = GameParameter.GetInstance().UserInfo;
			bool is_badge = user_info.GetBadge(GameParameter.UserInfoType.BadgeKind.Quest);
			m_mission_attention.SetActive(is_badge);

			//--デイリーバッジの判定
			is_badge = user_info.GetBadge(GameParameter.UserInfoType.BadgeKind.Daily);
			m_daily_attention.SetActive(is_badge);


		}
		

		/// <summary>
		/// ミッションのバッジを表示
		/// </summary>
		public void SetMissionAttention(bool is_active = false) {
			m_mission_attention.SetActive(is_active);
		}


		/// <summary>
		/// デイリーミッションのバッジを表示
		/// </summary>
		public void SetDailyAttention(bool is_active = false) {
			m_daily_attention.SetActive(is_active);
		}


		/// <summary>
		/// タブクリック時の処理
		/// </summary>
        /// <param name="tab_index">タブ番号 0.mission 1.daily</param>
		public void OnTab(int tab_index = 0) {
			init();

			//--ステートの変更
			switch (tab_index) {

			case 0:
				m_mission_tab.GetComponent<Animator>().SetBool("Selected", true);
				break;

			case 1:
				m_daily_tab.GetComponent<Animator>().SetBool("Selected", true);
				break;

			// An index other than 0 or 1 only logs, and both tabs stay unselected because init has
			// already cleared them.
			default:
				Debug.Log("MenuTeaming Tabs Error");
				break;
			}
		}


		/// <summary>
		/// 初期化
		/// </summary>
		private void init() {
			m_mission_tab.GetComponent<Animator>().SetBool("Selected", false);
			m_daily_tab.GetComponent<Animator>().SetBool("Selected", false);
		}

	}
}
