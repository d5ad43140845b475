/*
 * Builds a popup that recalls a mercenary and shows the rewards the recall earns. `Instantiate`
 * clones the prefab, stores the `Arg`, then runs `setup`. `setup` attaches the popup to its
 * parent, blanks the three reward labels and asks the guild menu manager to recall the mercenary
 * by its unit id. When the manager's callback fires, the labels are filled from the manager's
 * shared reward info. Every way the popup is destroyed ends in `OnDestroy`, which invokes
 * `OnFinished`, so the caller learns when the popup is gone.
 */
namespace Dalmeria.Arrow.Menu.Guild
{
	using System;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;
	using Dalmeria.Arrow.Utility.Miscellaneous;

	public class MenuGuildTopMercenaryReturn : MonoBehaviour
	{
		/// <summary>
		/// Carries what the popup needs at creation. `Parent`, `ManagerClass` and `PrefabGo` can
		/// only be set by the constructor, while `Mercenary` and `OnFinished` stay writable.
		/// </summary>
		[Serializable]
		public class Arg
		{
			[SerializeField]
			private RectTransform			m_parent;
			[SerializeField]
			private MenuGuild				m_manager_class;
			[SerializeField]
			private GameObject				m_prefab;
			[SerializeField]
			private OnFinishedEvent			m_on_finished = new OnFinishedEvent();


			/// <summary>
			/// `m_on_finished` keeps its field initializer, so listeners can be added to a fresh
			/// `Arg` before the popup exists.
			/// </summary>
			public Arg(RectTransform parent, GameObject prefabGo, MenuGuild manClass, MercenaryInfo merc)
			{
				this.Parent = parent;
				this.PrefabGo = prefabGo;
				this.ManagerClass = manClass;
				this.Mercenary = merc;
			}
			public RectTransform	Parent {get{return m_parent;} private set{m_parent=value;}}
			public MenuGuild		ManagerClass {get{return m_manager_class;} private set{m_manager_class=value;}}
			public GameObject		PrefabGo {get{return m_prefab;} private set{m_prefab=value;}}
			public MercenaryInfo	Mercenary {get; set;}
			public OnFinishedEvent	OnFinished {get { return m_on_finished; } set { m_on_finished = value; } }
			/// <summary>
			/// Returns the same `Arg`, so the call can be chained inside the `Instantiate`
			/// argument.
			/// </summary>
			public Arg AddOnFinished(UnityEngine.Events.UnityAction call)
			{
				this.OnFinished.AddListener(call) ;
				return this ;
			}
		}
		[SerializeField]
		private Arg				m_arg;
		
		[SerializeField]
		private Text			m_reward1_num_text;
		[SerializeField]
		private Text			m_reward2_num_text;
		[SerializeField]
		private Text			m_reward3_num_text;

		public RectTransform Parent { get{ return m_arg.Parent;}}

		public OnFinishedEvent OnFinished { get { return m_arg.OnFinished; }	set { m_arg.OnFinished = value; }	}
		private MercenaryInfo Mercenary { get { return m_arg.Mercenary; }	set { m_arg.Mercenary = value ; }	}

		/// <summary>
		/// Read through the manager on every access, so the recall callback sees whatever reward
		/// data the request stored there.
		/// </summary>
		private MenuGuild.InMenuShareInfo ShareInfo {	get {return m_arg.ManagerClass.ShareInfo;	}	}


		[Serializable]
		public class OnFinishedEvent : UnityEvent{}	


		private void setArg(Arg arg)
		{
			m_arg = arg;
		}

		private void setup()
		{
			// Blanking the labels first keeps any text baked into the prefab from showing while
			// the request is pending.
			m_reward1_num_text.text	= string.Empty;
			m_reward2_num_text.text	= string.Empty;
			m_reward3_num_text.text	= string.Empty;

			// A null parent leaves the popup at the scene root. Passing false to `SetParent` keeps
			// the prefab's local layout instead of its world position.
			if(null != this.Parent)
			{
				this.transform.SetParent(this.Parent,false);
			}

			// The callback's `result` value is never read; the labels depend only on
			// `ShareInfo.MercenaryReward`.
			m_arg.ManagerClass.StartRecallMercenary
			(
				Mercenary.UnitId,
				result =>
				{
					// 生成される段階ではReward空なので、そのタイミングでは設定できない
					// なので、チェックする
					if (null == ShareInfo.MercenaryReward)
					{
						m_reward1_num_text.text	= LocalizeTable.GetText("GUILD_LOAN_RETURN_REWARD_HOURLY_NUM" , 0);
						m_reward2_num_text.text	= LocalizeTable.GetText("GUILD_LOAN_RETURN_REWARD_HELP_NUM" , 0);
						m_reward3_num_text.text	= LocalizeTable.GetText("GUILD_LOAN_RETURN_REWARD_HELP_NUM" , 0);
					}
					else
					{
						m_reward1_num_text.text = LocalizeTable.GetText("GUILD_LOAN_RETURN_REWARD_HOURLY_NUM" , ShareInfo.MercenaryReward.TimeReward);
						m_reward2_num_text.text	= LocalizeTable.GetText("GUILD_LOAN_RETURN_REWARD_HELP_NUM" , ShareInfo.MercenaryReward.EmployReward);
						m_reward3_num_text.text	= LocalizeTable.GetText("GUILD_LOAN_RETURN_REWARD_HELP_NUM" , ShareInfo.MercenaryReward.EmployRaidReward);
					}
				}
			) ;
		}

		/// <summary>
		/// `setArg` must run before `setup`, because `setup` reads `Parent`, `Mercenary` and
		/// `ManagerClass` from `m_arg`.
		/// </summary>
		public static MenuGuildTopMercenaryReturn Instantiate(Arg arg)
		{
			MenuGuildTopMercenaryReturn retval;
			retval = UnityEngine.Object.Instantiate(arg.PrefabGo).GetComponent<MenuGuildTopMercenaryReturn>() ;
			retval.setArg(arg) ;
			retval.setup();

			return	retval;
		}

		public static void Destroy( MenuGuildTopMercenaryReturn arg)
		{
			UnityEngine.Object.Destroy(arg.gameObject) ;
		}

		public void Awake()
		{
		}

		public void	Update ()
		{
		}

		/// <summary>
		/// Runs for every way the popup is destroyed, whether `OnClose`, the OK button or the
		/// destruction of a parent object, so listeners are notified exactly when it disappears.
		/// </summary>
		public void OnDestroy()
		{
			this.OnFinished.Invoke();
		}
		public void OnClose()
		{	
			Destroy(this);
		}

		/// <summary>
		/// When `SetButtonDelay` returns false, the click is dropped with no sound and the popup
		/// stays open.
		/// </summary>
		public void OnRecvButtonClicked()
		{
			if(false == m_arg.ManagerClass.SetButtonDelay())
			{
				return;
			}
			MenuGuild.PlayButtonSE_OK_Final();
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}
}
