/*
 * Runs the guild management screen. The static Instantiate loads the prefab from Resources,
 * attaches the caller's Arg and reparents the screen. On Start the screen hides its input mask
 * and, if the Arg asks for it, spawns the top page. The dialogs opened beneath it reach the guild
 * data and the server calls through this object's ShareInfo and ManagerClass. When the top page
 * reports back, a true result sets the modified flag and the screen destroys itself; OnDestroy
 * then passes that flag to the OnFinished listeners registered on the Arg.
 */
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Dalmeria.Arrow.Utility.Debug;

namespace Dalmeria.Arrow.Menu.Guild
{
	public class MenuGuildManage : MonoBehaviour
	{
		private const string PREFAB_PATH = "Menu/Guild/Prefabs/MenuGuildManage";
		/// <summary>
		/// Construction options that the caller chains together. The constructor always creates the
		/// finished event, so AddOnFinished can be called straight away.
		/// </summary>
		[System.Serializable]
		public class Arg
		{
			public Arg(bool flag_create_window)
			{
				OnFinished = new OnFinishedEvent();
				FlagCreateWindow = flag_create_window;
			}

			[SerializeField]
			private RectTransform m_parent;

			public RectTransform Parent
			{
				get { return m_parent; }
				private set { m_parent = value; }
			}


			[SerializeField]
			private MenuGuild m_manager_class;

			public MenuGuild ManagerClass
			{
				get { return m_manager_class; }
				private set { m_manager_class = value; }
			}


			[SerializeField]
			private bool m_flag_create_window = true;

			public bool FlagCreateWindow
			{
				get { return m_flag_create_window; }
				private set { m_flag_create_window = value; }
			}

			public UnityEvent<bool> OnFinished
			{
				get;
				protected set;
			}


			public Arg SetParent(RectTransform parent)
			{
				Parent = parent;
				return this;
			}

			public Arg SetManageClass(MenuGuild manClass)
			{
				ManagerClass = manClass;
				return this;
			}


			public Arg AddOnFinished(UnityAction<bool> call)
			{
				OnFinished.AddListener(call);
				return this;
			}
		}

		private class OnFinishedEvent : UnityEvent<bool> 
		{
			public OnFinishedEvent() { }
		}

		[SerializeField] 
		Arg m_arg;

		public RectTransform Parent{ get { return m_arg.Parent; } }

		public MenuGuild ManagerClass { get { return m_arg.ManagerClass; } }

		[SerializeField]
		bool m_is_frame_display;
		public bool IsFrameDisplay
		{
			get { return m_is_frame_display; }
			set { m_is_frame_display = value; }
		}

		[SerializeField]
		bool m_is_text_display;
		public bool IsTextDisplay
		{
			get { return m_is_text_display; }
			set { m_is_text_display = value; }
		}

		[SerializeField]
		RectTransform m_page_parent;
		public RectTransform PageParent
		{
			get { return m_page_parent; }
			set { m_page_parent = value; }
		}

		[SerializeField]
		GameObject m_toppage_prefab;

		[SerializeField]
		RectTransform m_dialog_parent;
		public RectTransform DialogParent
		{
			get { return m_dialog_parent; }
			set { m_dialog_parent = value; }
		}

		public UnityEvent<bool> OnFinished { get { return m_arg.OnFinished; } }

		[SerializeField]
		GameObject m_inputmask_go;

		/// <summary>
		/// Reads through the Arg's manager, so it only works after setArg has stored an Arg with a
		/// manager set.
		/// </summary>
		public MenuGuild.InMenuShareInfo ShareInfo { get { return m_arg.ManagerClass.ShareInfo; } }

		public static MenuGuildManage Instantiate(Arg arg)
		{
			// If the prefab is active, Awake runs inside this call, before setArg. That is why
			// Awake only touches the display flags and never the Arg.
			GameObject prefab_go = UnityEngine.Object.Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
			MenuGuildManage prefab = prefab_go.GetComponent<MenuGuildManage>();
			prefab.setArg(arg);
			return prefab;
		}

		public static void Destroy(MenuGuildManage arg)
		{
			UnityEngine.Object.Destroy(arg.gameObject);
		}

		/// <summary>
		/// Set once the top page reports a true result, and handed to OnFinished when this object
		/// is destroyed.
		/// </summary>
		bool m_is_modified = false;

		private MenuGuildManage()
		{
		}

		public void Awake()
		{
			IsFrameDisplay = true;
			IsTextDisplay = false;
		}

		// Use this for initialization
		public void Start()
		{
			setup();
		}

		// Update is called once per frame
		public void Update()
		{

		}

		public void OnDestroy()
		{
			IsFrameDisplay = false;

			// Every path that closes the screen ends in destruction: the back button, the top page
			// finishing and the frame-out end. So listeners hear the result once per screen.
			OnFinished.Invoke(m_is_modified);
		}

		public void OnClose()
		{
			Destroy(gameObject);
		}

		public void OnBackButtonClicked()
		{
			OnClose();
		}

		public void OnOpenEnd()
		{
			IsTextDisplay = true;
		}

		// フレームアウト完了時
		public void OnCloseEnd()
		{
			Destroy(gameObject);
		}

		private void setArg(Arg arg)
		{
			m_arg = arg;

			if(null != Parent) 
			{ 
				// Passing false for worldPositionStays keeps the prefab's local layout under the
				// new parent instead of preserving its world position.
				this.transform.SetParent(Parent, false); 
			}
		}

		private void setup()
		{
			// setup native GameObject.
			m_inputmask_go.SetActive(false);

			// When FlagCreateWindow is false, no page is created here.
			if (m_arg.FlagCreateWindow)
			{
				createTopPage();
			}
		}

		void createTopPage()
		{
			// The top page is built under PageParent and receives this object as its manager.
			MenuGuildManageTop.Arg page_arg = new MenuGuildManageTop.Arg(m_page_parent, m_toppage_prefab, this);

			MenuGuildManageTop page = MenuGuildManageTop.Instantiate(page_arg);
			// Any close of the top page also closes this screen; only a true result marks the
			// guild data as modified.
			page.OnFinished.AddListener((bool result) =>
				{
					if (result)
					{
						m_is_modified = true;
					}

					OnClose();
				});
		}
	}
}
