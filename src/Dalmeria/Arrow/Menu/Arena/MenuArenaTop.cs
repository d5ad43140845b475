/*
 * Shows the player's arena standing from the manager's ShareInfo: rank, power, today's challenge
 * count, cooldown, attack team icons, and one board per enemy candidate. Instantiate sets the
 * manager first and then calls Renew. Renew rewrites every value and rebuilds the boards,
 * destroying the previous ones. Update refreshes only the cooldown each frame, so a falling
 * CoolDownSec shows without a Renew. RenewChrIcon is public so the icons can be redrawn alone.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Arena
{
	/// <summary>
	/// アリーナのトップ: 自分の順位、戦闘力、挑戦回数、回復時間、攻撃編成と、対戦相手の候補 (MenuArenaVsPartyBoard).
	/// </summary>
	public class MenuArenaTop : MonoBehaviour
	{
		[SerializeField] private Text m_rank_text;
		[SerializeField] private Text m_power_text;
		[SerializeField] private Text m_challenge_num_text;
		[SerializeField] private Text m_cool_down_text;
		/// <summary>
		/// Fixed icon slots. Slots beyond the attack team's size are hidden, not removed.
		/// </summary>
		[SerializeField] private CharIcon[] m_chr_icons = new CharIcon[0];
		[SerializeField] private GameObject m_vs_party_board_prefab;
		[SerializeField] private RectTransform m_vs_party_board_parent;

		private MenuArena m_manager;
		/// <summary>
		/// Enemy boards created by the last Renew, kept here so the next Renew can destroy them.
		/// </summary>
		private List<GameObject> m_vs_party_board = new List<GameObject>();

		public static MenuArenaTop Instantiate(MenuArena manager, GameObject prefab)
		{
			GameObject go = (GameObject)Object.Instantiate(prefab);
			MenuArenaTop top = go.GetComponent<MenuArenaTop>();
			go.transform.SetParent(manager.transform, false);
			top.m_manager = manager;
			top.Renew();
			return top;
		}

		/// <summary>
		/// 共有情報を出し直す (対戦相手の候補も作り直す).
		/// </summary>
		public void Renew()
		{
			MenuArena.InMenuShareInfo info = m_manager.ShareInfo;
			m_rank_text.text = info.Rank.ToString();
			m_power_text.text = info.Power.ToString();
			m_challenge_num_text.text = info.TodayChallengeNum.ToString();
			updateCoolDown();
			RenewChrIcon();
			foreach (GameObject go in m_vs_party_board)
			{
				Destroy(go);
			}
			m_vs_party_board.Clear();
			for (int i = 0; i < info.EnemyInfo.Length; ++i)
			{
				MenuArenaVsPartyBoard board = MenuArenaVsPartyBoard.Instantiate(new MenuArenaVsPartyBoard.Arg(m_vs_party_board_parent, m_vs_party_board_prefab, m_manager, this, i));
				m_vs_party_board.Add(board.gameObject);
			}
		}

		/// <summary>
		/// 攻撃編成のアイコンを出し直す.
		/// </summary>
		public void RenewChrIcon()
		{
			MenuArena.InMenuShareInfo.InMenuDefenseUnitInfo[] units = m_manager.ShareInfo.AttackUnitInfo;
			for (int i = 0; i < m_chr_icons.Length; ++i)
			{
				// With 5 slots and 3 units, slots 0 to 2 show units and slots 3 and 4 are hidden.
				bool active = i < units.Length;
				m_chr_icons[i].gameObject.SetActive(active);
				if (active)
				{
					m_chr_icons[i].SetIcon(GameParameter.GetUnitIconID(units[i].UnitId, units[i].EvolveLv, units[i].PromoteLv));
					m_chr_icons[i].Lv = units[i].UnitLv;
				}
			}
		}

		private void Update()
		{
			// Skips frames before Instantiate has assigned the manager, since updateCoolDown reads
			// through it.
			if (m_manager != null)
			{
				updateCoolDown();
			}
		}

		private void updateCoolDown()
		{
			float sec = m_manager.ShareInfo.CoolDownSec;
			// The timer text is hidden once the cooldown reaches zero or below.
			m_cool_down_text.gameObject.SetActive(sec > 0.0f);
			if (sec > 0.0f)
			{
				// Rounds up so a remainder such as 0.2 seconds shows as one second instead of zero
				// while the timer is still visible.
				m_cool_down_text.text = TimeHelper.CreateHHMMSSTimeString((long)Mathf.Ceil(sec));
			}
		}
	}
}
