/*
 * Shows the player's profile window: team name, level, experience toward the next level, account
 * id, VIP badge and avatar. It also opens sub-windows for profile editing, options, account
 * transfer, help, agreements and VIP benefits. Instantiate loads the prefab, stores the Arg
 * listeners and parents the window under the home menu's middle node, and Start then fills the
 * labels from the shared game parameters. When the username tutorial is incomplete, OnOpenEnd
 * points the tutorial at the name edit button and marks the window as in tutorial. That mark makes
 * the profile editor's finish start a tutorial step on the close button.
 */
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Menu.EventInfo;
using Dalmeria.Arrow.Menu.Home;
using Dalmeria.Arrow.Menu.Tutorial;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(BaseWindow))]
public class MenuUserInfo : MonoBehaviour
{
	private const string kPREFAB_PATH = "Menu/UserInfo/Prefabs/UserInfoWindow";

	#region Structure

	public enum ResultType
	{
		OK,
		CLOSE,
		CANCEL
	}

	[Serializable]
	public class Arg
	{
		#region Member

		[SerializeField]
		private OnFinishedEvent m_on_finished;

		#endregion
		#region Property

		public OnFinishedEvent OnFinished
		{
			get { return m_on_finished; }
			set { m_on_finished = value; }
		}

		#endregion

		#region Constructor

		public Arg()
		{
			m_on_finished = new OnFinishedEvent();
		}

		#endregion
		#region Public Method

		public Arg AddOnFinished(UnityAction<ResultType> call)
		{
			OnFinished.AddListener(call);
			return this;
		}

		#endregion
	}

	[Serializable]
	public class OnFinishedEvent : UnityEvent<ResultType>
	{
	}

	#endregion
	#region UnityMessage

	private void Start()
	{
		GameParameter.UserInfoType userInfo =GameParameter.GetInstance().UserInfo;
		GameParameter.AccountInfoType accountInfo =GameParameter.GetInstance().AccountInfo;
		GameConstParameter gameParam =GameConstParameter.GetInstance();

		// The shown level is capped by UserLevelCap, e.g. team level 120 with a cap of 100 shows
		// 100 and uses 100 for the experience lookup.
		int level =Math.Min(userInfo.TeamLevel, GameParameter.GetInstance().UserLevelCap);
		m_team_name_text.text =userInfo.Nickname;
		m_team_level_text.text =string.Format(LocalizeTable.GetText("USERINFO_STATUS_LEVEL"), level);

		SortedDictionary<int, GameConstParameter.UserLevelType> userLevelList =gameParam.UserLevel;
		int exp_diff =0;
		int exp_key =level;
		int next_exp =level + 1;
		// The experience span is the table gap between this level and the next, e.g. 150 at level
		// 5 and 250 at level 6 give 100. It stays 0 when the table is null or has no entry for the
		// next level.
		if (userLevelList != null && userLevelList.ContainsKey(next_exp))
		{
			exp_diff =userLevelList[next_exp].Exp - userLevelList[exp_key].Exp;
		}
		m_team_exp_text.text =string.Format(LocalizeTable.GetText("USERINFO_STATUS_TEAM_EXP"), userInfo.TeamExp, exp_diff);

		float exp_rate =(exp_diff != 0) ? (float)userInfo.TeamExp / (float)exp_diff : 0.0f;

		m_account_id_text.text =string.Format(LocalizeTable.GetText("USERINFO_STATUS_ACCOUNT_ID"), accountInfo.UserId);

		// VIP Level
		m_vip_level_image.sprite =m_vip_sprites[userInfo.VipLevel];

		m_avatar_icon.IconId =userInfo.Avatar;
		m_avatar_icon.Level =level;
	}

	private void Update()
	{
	}

	#endregion
	#region Private

	private void setArg(Arg arg)
	{
		OnFinished	=arg.OnFinished;
	}

	/// <summary>
	/// Listener for the profile editor, so the avatar shown here follows a change made there;
	/// onChangedTeamName does the same for the name label.
	/// </summary>
	private void onChangedAvatar(int id)
	{
		m_avatar_icon.IconId = id;
	}

	private void onChangedTeamName(string name)
	{
		m_team_name_text.text = name;
	}

	#endregion

	#region Constructor

	private MenuUserInfo()
	{
	}

	public static MenuUserInfo Instantiate(Arg arg)
	{
		string path =kPREFAB_PATH;
		GameObject obj =(GameObject)Instantiate(Resources.Load(path));
		
		MenuUserInfo comp =obj.GetComponent<MenuUserInfo>();
		comp.setArg(arg);
		// Without a middle node the window keeps the parent it got from Instantiate.
		RectTransform trans =MenuHomeManager.GetTopNode(MenuHomeManager.TopNode.Middle);
		if (trans)
		{
			comp.transform.SetParent(trans.transform, false);
		}
		return comp;
	}

	#endregion

	#region Callback

	public void OnClose()
	{
		CommonSE.PlayCancel();
		// Closing goes through the BaseWindow that RequireComponent keeps on this object.
		GetComponent<BaseWindow>().OnClose();
	}
	
	public void OpenProfileEdit()
	{
		CommonSE.PlaySelect();
		MenuUserInfoOptionProfileWindow window = MenuUserInfoOptionProfileWindow.Instantiate();
		window.OnChangedAvatar.AddListener(onChangedAvatar);
		window.OnChangedTeamName.AddListener(onChangedTeamName);
		if (m_is_tutorial)
		{
			// Only while the tutorial started in OnOpenEnd is active does finishing the profile
			// editor start a tutorial step on the close button with SetDiableAllButton set.
			window.OnFinished.AddListener(
				() =>
				{
					TutorialManager.Arg arg = new TutorialManager.Arg();
					arg.SetTargetButton(this.m_close_button).SetDiableAllButton(true);
					TutorialManager.Instantiate(arg);
				});
		}
	}
	
	public void OpenVIPMerit()
	{
		CommonSE.PlaySelect();
		EventInfoManager.Instantiate(new EventInfoManager.Arg(EventInfoManager.WebType.PREMIUM_RANK_HELP, null, null));
	}
	
	public void OpenOption()
	{
		CommonSE.PlaySelect();
		var optionWindow = MenuUserInfoOptionWindow.Instantiate(MenuUserInfoOptionWindow.StartPos.Default);
	}

	public void OpenTakeOver()
	{
		CommonSE.PlaySelect();
		var takeOverWindow = MenuUserInfoOptionTakeOverWindow.Instantiate();
	}

	public void OpenHelp()
	{
		CommonSE.PlaySelect();
		var help = MenuUserInfoHelpWindow.Instantiate();
	}
	
	public void OpenAgreement()
	{
		CommonSE.PlaySelect();
		var agreement = MenuUserInfoAgreementWindow.Instantiate();
	}
	
	public void OnOpenEnd()
	{
		// The USERNAME tutorial check runs on every open, and m_is_tutorial is only ever set here,
		// never cleared.
		if (!TutorialManager.IsComplete(TutorialManager.Id.USERNAME))
		{
			TutorialManager.Arg arg = new TutorialManager.Arg();
			arg.SetTargetButton(this.m_team_name_edit_button).SetDiableAllButton(true);
			TutorialManager.Instantiate(arg);
			m_is_tutorial =true;
		}
	}
	#endregion
	
	#region Member
	[SerializeField]
	private Text			m_team_name_text = null;
	[SerializeField]
	private Image			m_vip_level_image = null;
	[SerializeField]
	private Text			m_team_level_text = null;
	[SerializeField]
	private Text			m_team_exp_text = null;
	[SerializeField]
	private Text			m_account_id_text = null;
	[SerializeField]
	private AvatarIcon		m_avatar_icon = null;

	[SerializeField]
	private Sprite[]		m_vip_sprites = null;

	[SerializeField]
	private Button m_team_name_edit_button;
	[SerializeField]
	private Button m_close_button;

	private bool m_is_tutorial;
	
	#endregion
	#region Property

	private OnFinishedEvent OnFinished { get; set; }

	#endregion
}
