/*
 * Asks the player to confirm resetting today's arena challenges and shows the gem cost and the
 * number of resets left. Instantiate clones the prefab, stores the Arg and fills both texts from
 * the manager's ShareInfo. Cancel closes the dialog at once. OK hands a one-shot bool event to
 * MenuArena.ResetButtonClicked, and the dialog stays open until that event is invoked. Every close
 * runs OnDestroy, which fires OnFinished.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Arena
{
	public class MenuArenaResetConfirm : MonoBehaviour
	{
		public RectTransform Parent
		{
			get
			{
				return m_arg.Parent;
			}
		}

		public OnFinishedEvent OnFinished
		{
			get
			{
				return m_arg.OnFinished;
			}

			set
			{
				m_arg.OnFinished = value;
			}
		}
		
		[System.Serializable] public class Arg
		{
			public Arg(RectTransform parent, GameObject prefabGo, MenuArena manClass)
			{
				Parent = parent;
				PrefabGo = prefabGo;
				ManagerClass = manClass;
			}

			public RectTransform Parent
			{
				get
				{
					return m_parent;
				}

				private set
				{
					m_parent = value;
				}
			}

			public MenuArena ManagerClass
			{
				get
				{
					return m_manager_class;
				}

				private set
				{
					m_manager_class = value;
				}
			}

			public GameObject PrefabGo
			{
				get
				{
					return m_prefab;
				}

				private set
				{
					m_prefab = value;
				}
			}

			public OnFinishedEvent OnFinished
			{
				get
				{
					return m_on_finished;
				}

				set
				{
					m_on_finished = value;
				}
			}

			public Arg AddOnFinished(UnityAction call)
			{
				OnFinished.AddListener(call);
				return this;
			}

			[SerializeField] private RectTransform m_parent;
			[SerializeField] private MenuArena m_manager_class;
			[SerializeField] private GameObject m_prefab;
			[SerializeField] private OnFinishedEvent m_on_finished = new OnFinishedEvent();
		}

		[System.Serializable] public class OnFinishedEvent : UnityEvent { }
		private class OnResetProcFinishEvent : UnityEvent<bool> { }

		[SerializeField] private Arg m_arg;
		[SerializeField] private Text m_help_text;
		[SerializeField] private Text m_reset_count_text;

		/// <summary>
		/// Set only while a reset request is pending, and cleared by its own listener.
		/// </summary>
		private OnResetProcFinishEvent m_on_reset_proc_finished;

		private void setArg(Arg arg)
		{
			m_arg = arg;
		}

		private void setup()
		{
			if(null != Parent)
				transform.SetParent(Parent, false);

			// Each label's text is a localization key, and its format slot {0} receives the gem
			// cost of a reset.
			m_help_text.text = string.Format(LocalizeTable.GetText(m_help_text.text), m_arg.ManagerClass.ShareInfo.TodayChallengeBuyGem.ToString());

			// Resets left is the maximum minus the number used today. With a maximum of 3 and 1
			// used, the label shows 2.
			int rest = m_arg.ManagerClass.ShareInfo.TodayChallengeResetNumMax - m_arg.ManagerClass.ShareInfo.TodayChallengeResetNum;
			m_reset_count_text.text = string.Format(LocalizeTable.GetText(m_reset_count_text.text), rest.ToString());
		}

		public static MenuArenaResetConfirm Instantiate(Arg arg)
		{
			MenuArenaResetConfirm inst = GameObject.Instantiate(arg.PrefabGo).GetComponent<MenuArenaResetConfirm>();
			inst.setArg(arg);
			inst.setup();
			return inst;
		}

		public static void Destroy(MenuArenaResetConfirm arg)
		{
			Destroy(arg.gameObject);
		}

		public void Awake()
		{
		}

		public void Update()
		{
		}

		public void OnDestroy()
		{
			OnFinished.Invoke();
		}

		public void OnCancelButtonClicked()
		{
			MenuArena.PlayButtonSE_Cancel();
			Destroy(this.gameObject);
		}

		public void OnOkButtonClicked()
		{
			MenuArena.PlayButtonSE_OK_Final();

			// A fresh event is made on each click. Its listener ignores the bool result, clears
			// the field and closes the dialog either way.
			m_on_reset_proc_finished = new OnResetProcFinishEvent();
			m_on_reset_proc_finished.AddListener((bool ret) => 
				{
					m_on_reset_proc_finished = null;
					Destroy(this.gameObject);
				});
			// Closing is left to the manager, so the dialog stays open if the manager never
			// invokes the event.
			m_arg.ManagerClass.ResetButtonClicked(m_on_reset_proc_finished);
		}
	}
}
