/*
 * Shows one arena opponent as a board entry and starts a match against them. The static
 * Instantiate clones the prefab, stores the Arg and runs setup, which parents the board and fills
 * its labels from the manager's shared EnemyInfo entry at index MyNo. Tapping the party icon opens
 * a MenuArenaVsPartyInfo dialog for the same index. The battle button copies the shared attack
 * units and the opponent's profile into GameParameter before opening the team screen. Destroying
 * the board, through OnClose or any other path, fires the Arg's OnFinished listeners.
 */
using System;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Menu.Teaming;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using UnityEngine;
using UnityEngine.Events;

using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.Arena
{
	public class MenuArenaVsPartyBoard : MonoBehaviour
	{
		/// <summary>
		/// Holds every outside input; it must be set before setup runs, since all display and
		/// button code reads through it.
		/// </summary>
		[SerializeField] private Arg m_arg;
		[SerializeField] private GameObject m_partyinfo_dlg_prefab;
		[SerializeField] private Text m_party_name_text;
		[SerializeField] private Text m_rank_text;
		[SerializeField] private Text m_power_text;
		[SerializeField] private AvatarIcon m_avatar_icon;

		public RectTransform Parent { get { return this.m_arg.Parent; } }
		/// <summary>
		/// Forwards to the Arg, so listeners added to the Arg before Instantiate and listeners
		/// added here share one event.
		/// </summary>
		public OnFinishedEvent OnFinished
		{
			get { return this.m_arg.OnFinished; }
			set { this.m_arg.OnFinished = value; }
		}

		private void setArg(Arg arg)
		{
			m_arg = arg;
		}

		private void setup()
		{
			// With no parent given, the board stays where Instantiate put it, at the scene root.
			if (null != Parent)
			{
				this.transform.SetParent(Parent, false);
			}

			setupDisp();
		}

		private void createVsPartyInfo()
		{
			// The dialog is parented to the manager's DialogParent, not to this board, so it is
			// not destroyed along with the board.
			MenuArenaVsPartyInfo.Instantiate(new MenuArenaVsPartyInfo.Arg(m_arg.ManagerClass.DialogParent, m_partyinfo_dlg_prefab, m_arg.ManagerClass, m_arg.MyNo));
		}

		private void setupDisp()
		{
			// MyNo must be a valid index into the shared EnemyInfo array, or this throws.
			MenuArena.InMenuShareInfo.InMenuEnemyInfo info = m_arg.ManagerClass.ShareInfo.EnemyInfo[m_arg.MyNo];

			m_party_name_text.text = info.UserName;
			m_rank_text.text = info.Rank.ToString();
			// The label's authored text is the localization key and the power number is appended
			// to it, so this must run only once per instance; a second call would look up the
			// already translated text.
			m_power_text.text = LocalizeTable.GetText(m_power_text.text) + info.Power;
			m_avatar_icon.IconId = info.AvatarIcon;
			m_avatar_icon.Level = info.Level;
		}

		public static MenuArenaVsPartyBoard Instantiate(Arg arg)
		{
			// The prefab must carry a MenuArenaVsPartyBoard component, and setArg has to come
			// before setup because setup reads m_arg at once.
			MenuArenaVsPartyBoard result = ((GameObject)GameObject.Instantiate(arg.PrefabGo)).GetComponent<MenuArenaVsPartyBoard>();
			result.setArg(arg);
			result.setup();
			return result;
		}


		public static void Destroy(MenuArenaVsPartyBoard arg)
		{
			GameObject.Destroy(arg.gameObject);
		}


		#region Unity lifecycle.
		public void Awake()
		{
		}


		public void Update()
		{
		}


		public void OnDestroy()
		{
			// Runs on any destruction, including scene unload, so OnFinished listeners fire once
			// per board however it was closed.
			this.OnFinished.Invoke();
		}

		public void OnClose()
		{
			MenuArenaVsPartyBoard.Destroy(this);
		}

		public void OnPartyIconClicked()
		{

			MenuArena.PlayButtonSE_OK();

			createVsPartyInfo();
		}

		public void OnBattleStartButtonClicked()
		{
			// A positive cooldown blocks the match: the error sound plays, a toast is shown, and
			// GameParameter is left untouched.
			if (m_arg.ManagerClass.ShareInfo.CoolDownSec > 0.0f)
			{
				//ボタンの音
				MenuArena.PlayButtonSE_Error();
				//トーストをだして終了
				Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("ARENA_TOP_BUTTON_DONT_PLAY")));
				return;
			}

			MenuArena.PlayButtonSE_OK();

			// If the resident main UI or its Front child is missing, the method returns quietly
			// after the OK sound has already played and before GameParameter is changed.
			GameObject mainGo = ResidentUI2D.GetMainGameObject();
			if (mainGo == null)
			{
				return;
			}

			if (mainGo.GetComponent<RectTransform>().FindChild("Front") == null)
			{
				return;
			}

			long battle_id = m_arg.ManagerClass.ShareInfo.EnemyInfo[m_arg.MyNo].BattleId;

			GameParameter game_param = GameParameter.GetInstance();
			// The unit list is cleared first so units from an earlier quest are not left ahead of
			// the current attack party.
			game_param.QuestInfo.UnitsId.Clear();

			for (int i = 0; i < m_arg.ManagerClass.ShareInfo.AttackUnitInfo.Length; ++i)
			{
				game_param.QuestInfo.UnitsId.Add(m_arg.ManagerClass.ShareInfo.AttackUnitInfo[i].UnitId);
			}

			game_param.DuelPlayerInfo.avatarIcon = m_arg.ManagerClass.ShareInfo.EnemyInfo[m_arg.MyNo].AvatarIcon;
			game_param.DuelPlayerInfo.name = m_arg.ManagerClass.ShareInfo.EnemyInfo[m_arg.MyNo].UserName;
			game_param.DuelPlayerInfo.teamLevel = m_arg.ManagerClass.ShareInfo.EnemyInfo[m_arg.MyNo].Level;
			game_param.DuelPlayerInfo.vipLevel = m_arg.ManagerClass.ShareInfo.EnemyInfo[m_arg.MyNo].VipLevel;

			MenuTeamingManager team_manager = new MenuTeamingManager();

			// Only the grand arena records which opponent index was chosen; both branches pass the
			// opponent's battle id to the team screen.
			if (m_arg.ManagerClass.MenuType == MenuArena.Arg.MenuDispType.GRAND_ARENA)
			{
				GameParameter.GetInstance().QuestInfo.GrandArenaEnemyUserIndex = m_arg.MyNo;
				team_manager = MenuTeamingManager.InstantiateGrandArena(true, battle_id);
			}
			else
			{
				team_manager = MenuTeamingManager.InstantiateArena(true, battle_id);
			}

			// When the team screen finishes, the manager reloads the defence party from
			// GameParameter, and the top menu, if one was given, re-requests its character icons.
			team_manager.OnFinished.AddListener(x => {
					m_arg.ManagerClass.GetDefencePartyInfoFromGameParameter();

					if (m_arg.ParentClass != null)
					{
						//チャーアイコンを再リクエスト
						m_arg.ParentClass.RenewChrIcon();
					}
				});

		}
		#endregion

		[Serializable]
		public class Arg
		{
			public Arg(RectTransform parent, GameObject prefabGo, MenuArena manClass, MenuArenaTop parentClass, Int32 myNo)
			{
				this.Parent = parent;
				this.PrefabGo = prefabGo;
				this.ManagerClass = manClass;
				this.ParentClass = parentClass;
				this.MyNo = myNo;
			}

			[SerializeField] private RectTransform m_parent;
			public RectTransform Parent { get { return m_parent; } private set { m_parent = value; } }
			[SerializeField] private MenuArena m_manager_class;
			public MenuArena ManagerClass { get { return m_manager_class; } private set { m_manager_class = value; } }
			[SerializeField] private MenuArenaTop m_parent_class;
			public MenuArenaTop ParentClass { get { return m_parent_class; } private set { m_parent_class = value; } }
			[SerializeField]private int m_my_no;
			public int MyNo { get { return m_my_no; } private set { m_my_no = value; } }
			[SerializeField] private GameObject m_prefab;
			public GameObject PrefabGo { get { return m_prefab; } private set { m_prefab = value; } }
			[SerializeField] private OnFinishedEvent m_on_finished = new OnFinishedEvent();
			public OnFinishedEvent OnFinished { get { return m_on_finished; } set { m_on_finished = value; } }

			/// <summary>
			/// Returns the same Arg so listener registration can be chained onto the constructor
			/// call.
			/// </summary>
			public Arg AddOnFinished(UnityAction call)
			{
				this.OnFinished.AddListener(call);
				return this;
			}
		}

		/// <summary>
		/// 破棄されたあとに呼ばれる関数群
		/// </summary>
		[Serializable]
		public class OnFinishedEvent : UnityEvent
		{

		}
	}
}
