/*
 * Shows grand arena standing from the manager's ShareInfo: rank, power, today's challenge count
 * and cooldown, refreshed each frame. It also opens a dialog for one of three defense teams.
 * m_defense_team holds that dialog only while it is open. Renew and RenewDefenseTeams refresh its
 * units. When the dialog finishes, the reference is cleared, and an OK result is handed to the
 * manager's OnDefenseTeamButtonClicked.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Arena
{
	/// <summary>
	/// グランドアリーナのトップ: 順位、戦闘力、挑戦回数、回復時間; 三つの防衛編成 (MenuGrandArenaDefenseTeam) と
	/// 対戦相手のマッチング (MenuGrandArenaMatchingPanel) へ.
	/// </summary>
	public class MenuGrandArenaTop : MonoBehaviour
	{
		public const int TEAM_NUM = 3;

		[SerializeField] private Text m_rank_text;
		[SerializeField] private Text m_power_text;
		[SerializeField] private Text m_challenge_num_text;
		[SerializeField] private Text m_cool_down_text;
		[SerializeField] private GameObject m_defense_team_prefab;

		private MenuArena m_manager;
		/// <summary>
		/// Open defense team dialog, or null when none is open. RenewDefenseTeams uses it to
		/// refresh.
		/// </summary>
		private MenuGrandArenaDefenseTeam m_defense_team;

		public static MenuGrandArenaTop Instantiate(MenuArena manager, GameObject prefab)
		{
			GameObject go = (GameObject)Object.Instantiate(prefab);
			MenuGrandArenaTop top = go.GetComponent<MenuGrandArenaTop>();
			go.transform.SetParent(manager.transform, false);
			top.m_manager = manager;
			top.Renew();
			return top;
		}

		/// <summary>
		/// 共有情報を出し直す.
		/// </summary>
		public void Renew()
		{
			MenuArena.InMenuShareInfo info = m_manager.ShareInfo;
			m_rank_text.text = info.Rank.ToString();
			m_power_text.text = info.Power.ToString();
			m_challenge_num_text.text = info.TodayChallengeNum.ToString();
			updateCoolDown();
			RenewDefenseTeams();
		}

		/// <summary>
		/// 開いている防衛編成を出し直す.
		/// </summary>
		public void RenewDefenseTeams()
		{
			if (m_defense_team != null)
			{
				m_defense_team.ResetDefenseUnits();
			}
		}

		/// <summary>
		/// 防衛編成 team (0..2) を見る; OK で編成画面へ.
		/// </summary>
		public void OnDefenseTeamClicked(int team)
		{
			// Rejects negative teams, teams from TEAM_NUM up, and teams without an entry in
			// DefenseUnitInfoGrand. For example, team 2 with only two entries plays the error
			// sound and opens nothing.
			if (team < 0 || TEAM_NUM <= team || m_manager.ShareInfo.DefenseUnitInfoGrand.Length <= team)
			{
				MenuArena.PlayButtonSE_Error();
				return;
			}
			MenuArena.PlayButtonSE_OK();
			MenuGrandArenaDefenseTeam.Arg arg = new MenuGrandArenaDefenseTeam.Arg(m_manager.DialogParent, m_defense_team_prefab, m_manager, this, team);
			arg.AddOnFinished(result =>
			{
				// Cleared before the result is checked, so a later Renew does not reach a closed
				// dialog.
				m_defense_team = null;
				if (result == MenuGrandArenaDefenseTeam.ResultType.OK)
				{
					m_manager.OnDefenseTeamButtonClicked();
				}
			});
			// Assigned after the callback is registered on the Arg the dialog is built from.
			m_defense_team = MenuGrandArenaDefenseTeam.Instantiate(arg);
		}

		private void Update()
		{
			// Skips frames before Instantiate has assigned the manager.
			if (m_manager != null)
			{
				updateCoolDown();
			}
		}

		private void updateCoolDown()
		{
			float sec = m_manager.ShareInfo.CoolDownSec;
			m_cool_down_text.gameObject.SetActive(sec > 0.0f);
			if (sec > 0.0f)
			{
				// Rounds up so a remainder under one second still shows as one second.
				m_cool_down_text.text = TimeHelper.CreateHHMMSSTimeString((long)Mathf.Ceil(sec));
			}
		}
	}
}
