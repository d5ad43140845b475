/*
 * Shows the arena rules screen, built from one of two board prefabs. For the normal arena only, it
 * also adds one reward row per reward entry. Instantiate clones the screen prefab, stores the Arg,
 * reparents the clone under Parent and calls createBoard. createBoard reads RewardInfo from the
 * manager's ShareInfo and hands each entry to a MenuArenaRuleBoardRewardLine. Closing by any path
 * destroys the GameObject, and OnDestroy then fires OnFinished.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;

namespace Dalmeria.Arrow.Menu.Arena
{
	public class MenuArenaRule : MonoBehaviour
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
			public Arg(RectTransform parent, GameObject prefabGo, MenuArena manClass, bool isGrandArena)
			{
				Parent = parent;
				PrefabGo = prefabGo;
				ManagerClass = manClass;
				IsGrandArena = isGrandArena;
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

			public bool IsGrandArena
			{
				get
				{
					return m_is_grand_arena;
				}

				private set
				{
					m_is_grand_arena = value;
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
			[SerializeField] private bool m_is_grand_arena;
			[SerializeField] private GameObject m_prefab;
			[SerializeField] private OnFinishedEvent m_on_finished = new OnFinishedEvent();
		}

		[System.Serializable] public class OnFinishedEvent : UnityEvent { }

		[SerializeField] private Arg m_arg;
		/// <summary>
		/// Only one of the two board prefabs is cloned, chosen by Arg.IsGrandArena.
		/// </summary>
		[SerializeField] private GameObject m_board_prefab;
		[SerializeField] private GameObject m_board_grand_prefab;
		[SerializeField] private GameObject m_reward_line_prefab;
		[SerializeField] private RectTransform m_board_parent;

		private void setArg(Arg arg)
		{
			m_arg = arg;
		}

		private void setup()
		{
			// Passing false keeps the prefab's local layout values under the new parent.
			if(null != Parent)
				transform.SetParent(Parent, false);

			createBoard();
		}

		private void createBoard()
		{
			// The grand arena board replaces the normal one. localScale is reset afterwards
			// because SetParent keeps the world transform by default, which can leave a scale
			// other than one under the layout.
			GameObject obj = (GameObject)GameObject.Instantiate(m_arg.IsGrandArena ? m_board_grand_prefab : m_board_prefab);
			obj.transform.SetParent(m_board_parent);
			obj.transform.localScale = Vector3.one;

			// Reward lines follow the board as siblings in RewardInfo order. An empty RewardInfo
			// leaves just the board, and the grand arena never gets lines.
			if(!m_arg.IsGrandArena)
			{
				for(int i = 0; i < m_arg.ManagerClass.ShareInfo.RewardInfo.Length; ++i)
				{
					obj = (GameObject)GameObject.Instantiate(m_reward_line_prefab);
					obj.transform.SetParent(m_board_parent);
					obj.transform.localScale = Vector3.one;

					MenuArenaRuleBoardRewardLine rwb = obj.GetComponent<MenuArenaRuleBoardRewardLine>();
					rwb.Setup(m_arg.ManagerClass.ShareInfo.RewardInfo[i]);
				}
			}
		}

		public static MenuArenaRule Instantiate(Arg arg)
		{
			MenuArenaRule inst = GameObject.Instantiate(arg.PrefabGo).GetComponent<MenuArenaRule>();
			inst.setArg(arg);
			inst.setup();
			return inst;
		}

		public static void Destroy(MenuArenaRule arg)
		{
			Destroy(arg.gameObject);
		}

		public void Awake()
		{
		}

		public void OnDestroy()
		{
			OnFinished.Invoke();
		}

		public void OnClose()
		{
			// Destroy(this) binds to the static overload for this type, so it destroys the whole
			// GameObject.
			Destroy(this);
		}

		public void OnCloseButtonClicked()
		{
			MenuArena.PlayButtonSE_Cancel();
			Destroy(this.gameObject);
		}
	}
}
