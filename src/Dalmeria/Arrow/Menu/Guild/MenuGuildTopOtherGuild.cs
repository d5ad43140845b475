/*
 * Shows guilds other than the player's own in two tabs. The list tab shows one board per entry of
 * `ShareInfo.GuildList`, fetched by a search with id 0. The search tab takes a typed guild id,
 * searches for it and shows the first result as a single board. Both searches go through the
 * manager's `StartGuildSearch`, and their callbacks read `ShareInfo.GuildList`, so each tab shows
 * whatever the latest search stored there. Boards are tracked per tab and destroyed before being
 * replaced. `setup` starts the list search at once, and `OnDestroy` invokes `OnFinished`.
 */
namespace Dalmeria.Arrow.Menu.Guild
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;
	using Dalmeria.Arrow.Menu.Common;
	using Dalmeria.Arrow.Utility.UI ;
	using Dalmeria.Arrow.Utility.Miscellaneous;

	public class MenuGuildTopOtherGuild : MonoBehaviour
	{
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


			public Arg(RectTransform parent, GameObject prefabGo, MenuGuild manClass)
			{
				this.Parent = parent;
				this.PrefabGo = prefabGo;
				this.ManagerClass = manClass;
			}
			public RectTransform	Parent {get{return m_parent;} private set{m_parent=value;}}
			public MenuGuild		ManagerClass {get{return m_manager_class;} private set{m_manager_class=value;}}
			public GameObject		PrefabGo {get{return m_prefab;} private set{m_prefab=value;}}

			public OnFinishedEvent	OnFinished {get { return m_on_finished; } set { m_on_finished = value; } }
			public Arg AddOnFinished(UnityEngine.Events.UnityAction call)
			{
				this.OnFinished.AddListener(call) ;
				return this ;
			}
		}
		[SerializeField]
		private Arg				m_arg;

		[SerializeField]
		private GameObject		m_return_prefab;

		[SerializeField]
		private GameObject		m_guild_button_go;
		[SerializeField]
		private GameObject		m_search_button_go;

		[SerializeField]
		private GameObject		m_guild_rootpanel_go;
		[SerializeField]
		private GameObject		m_search_rootpanel_go;

		[SerializeField]
		private GameObject		m_guild_board_prefab;
		[SerializeField]
		private GameObject		m_guild_board_root_go;

		[SerializeField]
		private InputField		m_search_guildid_if;
		[SerializeField]
		private GameObject		m_search_guild_board_prefab;
		[SerializeField]
		private GameObject		m_search_guild_board_root_go;

		/// <summary>
		/// The single board on the search tab, or null when no search result is shown.
		/// </summary>
		GameObject				m_search_guild_board_go = null;

		/// <summary>
		/// The boards on the list tab, emptied by `clear`.
		/// </summary>
		List<MenuGuildTopOtherGuildBoard>	m_join_guild_boards = new List<MenuGuildTopOtherGuildBoard>();


		public RectTransform Parent { get{ return m_arg.Parent;}}

		public OnFinishedEvent OnFinished { get { return m_arg.OnFinished; }	set { m_arg.OnFinished = value; }	}

		private MenuGuild.InMenuShareInfo ShareInfo { get { return m_arg.ManagerClass.ShareInfo; } }

		[Serializable]
		public class OnFinishedEvent : UnityEvent{}	


		private void setArg(Arg arg)
		{
			m_arg = arg;
		}

		private void setup()
		{
			if(null != this.Parent)
			{
				this.transform.SetParent(this.Parent,false);
			}

			// The popup starts with no search result board.
			m_search_guild_board_go = null;

			searchGuild() ;
		}

		/// <summary>
		/// Activating the list tab clears the old boards before rebuilding, so repeated tab clicks
		/// never stack duplicates. The rebuild creates exactly one board per `GuildList` entry; an
		/// empty list leaves the panel blank.
		/// </summary>
		private void setactive_GuildPanel(bool isActive)
		{
			if(isActive)
			{
				m_guild_rootpanel_go.SetActive(true);

				// Selecting the tab button gives it its selected look, marking which tab is
				// active.
				Button   tapButton   = m_guild_button_go.GetComponent<Button>();
				tapButton.Select();

				clear();

				foreach(GuildInfo guildInfo in ShareInfo.GuildList)
				{
					MenuGuildTopOtherGuildBoard		board	= MenuGuildTopOtherGuildBoard.Instantiate(new MenuGuildTopOtherGuildBoard.Arg(m_guild_board_root_go.transform as RectTransform,m_guild_board_prefab,guildInfo));
					m_join_guild_boards.Add(board);
				}
			}
			else
			{
				clear();
				m_guild_rootpanel_go.SetActive(false);
			}
		}

		/// <summary>
		/// `Object.Destroy` removes the boards at the end of the frame, but the list is emptied
		/// now, so the same boards are never destroyed twice.
		/// </summary>
		void clear()
		{
			foreach(MenuGuildTopOtherGuildBoard board in m_join_guild_boards)
			{
				UnityEngine.Object.Destroy(board.gameObject) ;
			}

			m_join_guild_boards.Clear() ;
		}

		private void setactive_SearchPanel(bool isActive)
		{
			if(isActive)
			{
				m_search_rootpanel_go.SetActive(true);

				Button   tapButton   = m_search_button_go.GetComponent<Button>();
				tapButton.Select();
			}
			else
			{
				m_search_rootpanel_go.SetActive(false);
			}
		}

		/// <summary>
		/// Shows only the first entry of the search result. An empty result shows a not-found toast
		/// instead.
		/// </summary>
		private void findGuildBoardDisplay()
		{
			if(ShareInfo.GuildList.Length>0)
			{
				m_search_guild_board_go = MenuGuildTopOtherGuildBoard.Instantiate(new MenuGuildTopOtherGuildBoard.Arg(m_search_guild_board_root_go.transform as RectTransform,m_search_guild_board_prefab,ShareInfo.GuildList[0])).gameObject;
			}
            else
            {
				string message = LocalizeTable.GetText("GUILD_NOT_AFFILIATION_TOP_SEARCH_NOT_FOUND_TOAST");
                Toast.Instantiate(new  Toast.Arg(message));

            }
		}

		public static MenuGuildTopOtherGuild Instantiate(Arg arg)
		{
			MenuGuildTopOtherGuild retval;
			retval = UnityEngine.Object.Instantiate(arg.PrefabGo).GetComponent<MenuGuildTopOtherGuild>() ;
			retval.setArg(arg) ;
			retval.setup();

			return	retval;
		}

		public static void Destroy( MenuGuildTopOtherGuild arg)
		{
			UnityEngine.Object.Destroy(arg.gameObject) ;
		}

		public void Awake()
		{
		}

		public void	Update ()
		{
		}

		public void OnDestroy()
		{
			this.OnFinished.Invoke();
		}
		public void OnClose()
		{	
			Destroy(this);
		}

		/// <summary>
		/// The list is fetched again with id 0 rather than reusing old data, and the panels switch
		/// only once the manager's callback runs.
		/// </summary>
		public void OnGuildTabButtonClicked()
		{
			if(false == m_arg.ManagerClass.SetButtonDelay())
			{
				return;
			}
			MenuGuild.PlayButtonSE_Select();

			searchGuild() ;
		}

		/// <summary>
		/// Switches tabs locally without a request. Hiding the list panel also destroys its boards.
		/// </summary>
		public void OnSearchTabButtonClicked()
		{
			if(false == m_arg.ManagerClass.SetButtonDelay())
			{
				return;
			}
			MenuGuild.PlayButtonSE_Select();

			setactive_GuildPanel(false);
			setactive_SearchPanel(true);
		}

		public void OnReturnButtonClicked()
		{
			if(false == m_arg.ManagerClass.SetButtonDelay())
			{
				return;
			}
			MenuGuild.PlayButtonSE_Cancel();

			Destroy(this) ;
		}
		public void OnSearchDoItButtonClicked()
		{
			if(false == m_arg.ManagerClass.SetButtonDelay())
			{
				return;
			}
			MenuGuild.PlayButtonSE_OK();

			// 検索内容
			int		search_id		= 0;
			// `TryParse` fails on empty text, non-digits or values outside the `int` range, and
			// the id then becomes 0. For example, "123" gives 123, "abc" gives 0 and "-5" gives
			// -5.
			bool	is_digit		= Int32.TryParse(m_search_guildid_if.text , out search_id);
			m_arg.ManagerClass.ShareInfo.SearchGuildId	= is_digit?search_id:0;

			// Id 0 is both the parse-failure value and the id the list tab searches with, so this
			// check keeps a bad input from running a list search on the search tab.
			if(m_arg.ManagerClass.ShareInfo.SearchGuildId!=0)
			{
				// The previous result is removed before the request, so a search that finds
				// nothing leaves no stale board on screen.
				if(m_search_guild_board_go != null)
				{
					UnityEngine.Object.Destroy(m_search_guild_board_go);
					m_search_guild_board_go = null;
				}
				m_arg.ManagerClass.StartGuildSearch
				(
					m_arg.ManagerClass.ShareInfo.SearchGuildId ,
					(bool x) =>
					{
                        findGuildBoardDisplay() ;
					}
				) ;
			}
			else
			{
		        // Shown for empty, non-numeric or zero input; no request is sent.
		        Toast.Instantiate(new  Toast.Arg("正しいギルドIDを入力してください(仮)"));
			}

		}

		/// <summary>
		/// Requests the guild list with id 0, then shows the list panel and hides the search panel
		/// in the callback. Its `bool` argument is ignored.
		/// </summary>
		private void searchGuild()
		{
			m_arg.ManagerClass.StartGuildSearch
			(
				0,
				(bool x) =>
				{
					setactive_GuildPanel(true);
					setactive_SearchPanel(false);
				}
			) ;

		}
	}
}
