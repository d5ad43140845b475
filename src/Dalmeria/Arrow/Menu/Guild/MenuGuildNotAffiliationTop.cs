/*
 * Runs the guild screen for a player with no guild, with four tabs: a join list, guild
 * establishment, search by ID and a pending join request. Each tab has a root panel, and only the
 * selected one is shown. The static Instantiate clones the prefab, injects the Arg and then runs
 * setup. setup parents the screen, resets state, asks the manager for the guild status and may
 * start the guild tutorial. Server work goes through the MenuGuildNotAffiliation manager's Start*
 * methods, which take bool callbacks. Results are read back from the manager's ShareInfo, which
 * this class also writes: chosen icon and country, guild name, search ID, and clearing the pending
 * request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Guild
{
	public class MenuGuildNotAffiliationTop : MonoBehaviour
	{
		/// <summary>
		/// Instantiate replaces this serialized value through setArg. Parent, OnFinished and every
		/// ManagerClass access read through it, so it must be set before setup runs.
		/// </summary>
		[ SerializeField ] private MenuGuildNotAffiliationTop.Arg m_arg = null;
		public RectTransform Parent { get { return m_arg.Parent; } }

		/// <summary>
		/// Boards created for the join tab. The list is destroyed and cleared every time the join
		/// panel is shown or hidden, so reopening the tab never stacks duplicate boards.
		/// </summary>
		private System.Collections.Generic.List<GameObject> m_join_guild_board_gos = new System.Collections.Generic.List<GameObject>();

		/// <summary>
		/// Forwards to the Arg's event, so listeners added through Arg.AddOnFinished and through
		/// this property share one event, which OnDestroy fires.
		/// </summary>
		public OnFinishedEvent OnFinished
		{
			get { return m_arg.OnFinished; }
			set { m_arg.OnFinished = value; }
		}

		private void setArg( MenuGuildNotAffiliationTop.Arg arg )
		{
			m_arg = arg;
		}

		/// <summary>
		/// Parents the screen with worldPositionStays false, so it keeps its prefab layout under
		/// Parent. Tab number -1 lets the status callback in SetRequsetGuildButtonActive choose the
		/// first tab.
		/// </summary>
		private void setup()
		{
			if ( null != Parent )
			{
				this.transform.SetParent( Parent, false );
			}
			m_search_guild_board_go = null ;
			m_establishment_guild_icon_go = null ;
			m_tab_selected_no = -1 ;

			SetRequsetGuildButtonActive();

			// The tutorial demo is created only while the GUILD tutorial is still incomplete, and
			// it is given that same id to mark as complete.
			if( Tutorial.TutorialManager.IsComplete(Tutorial.TutorialManager.Id.GUILD) == false ){
				Tutorial.TutorialManager.Arg tm_arg = new Tutorial.TutorialManager.Arg() ;
				tm_arg.SetDemoId( "99028" , "S" ) ;
				tm_arg.SetCompleteId( Tutorial.TutorialManager.Id.GUILD ) ;
				Tutorial.TutorialManager.Instantiate( tm_arg ) ;
			}
		}


		[ SerializeField ] private GameObject m_join_button_go = null ;
		[ SerializeField ] private GameObject m_establishment_button_go = null ;
		[ SerializeField ] private GameObject m_search_button_go = null ;
		[ SerializeField ] private GameObject m_req_guild_button_go = null ;

		[ SerializeField ] private GameObject m_join_rootpanel_go = null ;
		[ SerializeField ] private GameObject m_establishment_rootpanel_go = null ;
		[ SerializeField ] private GameObject m_search_rootpanel_go = null ;
		[ SerializeField ] private GameObject m_req_guild_rootpanel_go = null ;

		[SerializeField]	private GameObject	m_join_guild_board_prefab = null;
		[SerializeField]	private GameObject	m_join_guild_board_root_go = null;

		[ SerializeField ] private InputField m_establishment_guildcomment_if = null ;
		[SerializeField]	private GameObject	m_establishment_guildicon_root = null;
		[SerializeField]	private Text		m_establishment_money_text = null;
		/// <summary>
		/// Icon built at runtime by setactive_EstablishmentPanel; the previous one is destroyed
		/// before each rebuild.
		/// </summary>
		private GameObject	m_establishment_guild_icon_go = null;

		[ SerializeField ] private InputField m_search_guildid_if = null ;
		[SerializeField]	private GameObject	m_search_guild_board_prefab = null;
		[SerializeField]	private GameObject	m_search_guild_board_root_go = null;
		/// <summary>
		/// Board showing the last search result; it is destroyed before each new search starts.
		/// </summary>
		private GameObject		m_search_guild_board_go = null;

		[ SerializeField ] private Text m_req_guild_not_text = null ;

		[SerializeField]	private GameObject	m_req_guild_info = null;
		[SerializeField]	private Text		m_req_guild_name_text = null;
		[SerializeField]	private Text		m_req_guild_id_text = null;
		[SerializeField]	private Text		m_req_guild_member_text = null;
		[SerializeField]	private Text		m_req_guild_join_text = null;
		[SerializeField]	private Text		m_req_guild_info_text = null;
		[SerializeField]	private CharIcon	m_req_guild_icon = null;

		/// <summary>
		/// Indexed with (int)TabType values, so the array order must follow TabType's numeric
		/// values. A tab index outside the array throws.
		/// </summary>
		[ SerializeField ] private Animator[] m_tab_button_animators = null ;

		/// <summary>
		/// Current tab. -1 means no tab is recorded, and it forces the next tab click or status
		/// refresh to take effect.
		/// </summary>
		private int m_tab_selected_no = 0 ;




		//=================================================================================
		public void Awake()
		{}


		//=================================================================================
		public void Update()
		{}


		//=================================================================================
		public void OnDestroy()
		{
			// Fires on any destruction of the object, including the static Destroy below, so
			// listeners learn the screen has closed.
			this.OnFinished.Invoke();
		}




		//------------------------------------------------------------------
		//0:ぶら左ボタン（左上）
		public void OnClose()
		{
			MenuGuild.PlayButtonSE_Cancel();

			m_arg.ManagerClass.CloseGuildMenu();
		}


		//------------------------------------------------------------------
		//1:タブ
		public void OnTabButtonClicked( int tabIndex )
		{
			// A click on the tab already recorded does nothing: no sound and no reload.
			if( m_tab_selected_no == tabIndex ) return ;
			m_tab_selected_no = tabIndex ;

			MenuGuild.PlayButtonSE_Select() ;

			//----
			for( int i = 0 ; i < m_tab_button_animators.Length ; i++ ){
				m_tab_button_animators[ i ].SetBool( "Selected" , false ) ;
			}
			// After clearing all tab highlights, only the clicked tab is marked Selected.
			m_tab_button_animators[ tabIndex ].SetBool( "Selected" , true ) ;

			//----
			//設置
			SetTabButtonActive( tabIndex ) ;

		}

		//------------------------------------------------------------------
		//2:（設置）団体アイコンを選択ボタン
		public void OnEstablishmentGuildIconButtonClicked() {
			MenuGuild.PlayButtonSE_OK() ;

			openGuildIconSelect();
		}

		//3:（設置）国アイコンを選択ボタン
		public void OnEstablishmentCountryIconButtonClicked() {
			MenuGuild.PlayButtonSE_OK() ;

			openCountrySelect();
		}

		private void openCountrySelect()
		{
			// Opens the country picker under the manager's dialog parent. Picking stores the id
			// and redraws the establishment panel; cancelling changes nothing.
			MenuGuildNotAffiliationCountrySelect.Instantiate( new MenuGuildNotAffiliationCountrySelect.Arg( m_arg.ManagerClass.DialogParent , openCountrySelect_onClicked , openCountrySelect_onCanceled ) );
		}

		private void openCountrySelect_onClicked( int id )
		{
			m_arg.ManagerClass.ShareInfo.EstablishmentCountryIconId = id ;
			setactive_EstablishmentPanel( true ) ;
		}

		private void openCountrySelect_onCanceled()
		{
		}

		//4: する
		//------------------------------------------------------------------
		//（設置）する
		public void OnEstablishmentDoItButtonClicked()
		{
			// The limit is checked on the raw text before trimming. For example, "  guildname" (11
			// characters) is rejected even though it trims to 9.
			if( m_establishment_guildcomment_if.text.Length > 10 ){
				string message = LocalizeTable.GetText( "GUILD_NAME_FULL_ALERT" ) ;
				Toast.Instantiate( new Toast.Arg( message ) );
				return ;
			}

			// Trims ASCII and full-width spaces, so a name made only of those spaces ends up empty
			// and gets the no-name alert.
			string edittext = m_establishment_guildcomment_if.text.Trim(new char[] {' ', '　'});
			if( edittext.Length <= 0 ){
				string message = LocalizeTable.GetText( "GUILD_NO_NAME_ESTABLISHMENT_ALERT" ) ;
				Toast.Instantiate( new Toast.Arg( message ) );
				return ;
			}

			// The confirm sound plays only after both name checks pass, before the gem check.
			MenuGuild.PlayButtonSE_OK_Final() ;

			GameParameter.UserInfoType userInfo = GameParameter.GetInstance().UserInfo;
			// With fewer gems than GuildBuyGem, a non-cancelable Yes/No box appears, and YES opens
			// the purchase shop. Nothing is created, so the player has to press again after
			// buying.
			if ( userInfo.Gem < m_arg.ManagerClass.ShareInfo.GuildBuyGem )
			{
                string message = LocalizeTable.GetText("GUILD_NOT_AFFILIATION_TOP_ESTABLISHMENT_NOT_GEM");
                MessageBox msgbox = MessageBox.Instantiate( new MessageBox.Arg(message).SetFrameType("BasicYesNo").SetCancelable(false) );
				msgbox.OnFinished.AddListener(
					delegate( MessageBox.ResultType result ) {
						if(result == MessageBox.ResultType.YES) {
							Menu.PurchaseShop.MenuPurchaseShopWindow.Instantiate( null );
						}
					}
				);
			}
			else if ( m_establishment_guildcomment_if.text != string.Empty )
			{
				// The untrimmed text is stored and sent, so leading or trailing spaces stay in the
				// guild name.
				m_arg.ManagerClass.ShareInfo.EstablishmentGuildComment = m_establishment_guildcomment_if.text ;
				// Input is masked while the create request runs. The callback ignores the success
				// flag and closes the whole guild menu.
				m_arg.ManagerClass.InputMask.SetActive(true) ;
				m_arg.ManagerClass.StartGuildCreate( m_arg.ManagerClass.ShareInfo.EstablishmentGuildComment , m_arg.ManagerClass.ShareInfo.EstablishmentGuildIconId , m_arg.ManagerClass.ShareInfo.EstablishmentCountryIconId ,
					delegate(bool x) {
						m_arg.ManagerClass.InputMask.SetActive(true) ;
                        m_arg.ManagerClass.CloseGuildMenu();
					}
				);
			}
			else
			{
				string message = LocalizeTable.GetText("GUILD_NOT_AFFILIATION_TOP_ESTABLISHMENT_NOT_NAME");
				Toast.Instantiate( new Toast.Arg(message) );
			}
		}

		//----
		//（検索）する
		public void OnSearchDoItButtonClicked()
		{

			int id ;
			bool flag = int.TryParse( m_search_guildid_if.text , out id ) ;
			// Text that does not parse becomes 0, and 0 counts as invalid. For example, "abc" or
			// an empty field gives 0 and the not-found toast, while "123" starts a search for
			// guild 123.
			m_arg.ManagerClass.ShareInfo.SearchGuildId = ( flag ? id : 0 ) ;
			if ( m_arg.ManagerClass.ShareInfo.SearchGuildId != 0 )
			{
				//検索開始
				MenuGuild.PlayButtonSE_OK() ;

				//一時ボードを削除
				if ( m_search_guild_board_go != null ) {
					// Removing the old board before the request means a failed search leaves no
					// stale result on screen.
					GameObject.Destroy( m_search_guild_board_go );
					m_search_guild_board_go = null ;
				}
				m_arg.ManagerClass.StartGuildSearch( m_arg.ManagerClass.ShareInfo.SearchGuildId , 
					delegate( bool x )
					{
						// On success, a board is built from the manager's search result. On
						// failure, the error sound and the same not-found toast as an invalid ID
						// are shown.
						if ( x )
						{
							//ボード設置
							findGuildBoardDisplay();
						} else
						{
							MenuGuild.PlayButtonSE_Error();
							string message = LocalizeTable.GetText("GUILD_NOT_AFFILIATION_TOP_SEARCH_NOT_FOUND_TOAST");
							Toast.Instantiate( new Toast.Arg(message) );
						}
					}
				);
			} else {
				//検索したIDが間違っていました
				MenuGuild.PlayButtonSE_Error();
				string message = LocalizeTable.GetText("GUILD_NOT_AFFILIATION_TOP_SEARCH_NOT_FOUND_TOAST");
				Toast.Instantiate( new Toast.Arg(message) );
			}



		}


		//加入申請状況タブ
		//------------------------------------------------------------------
		//------------------------------------------------------------------
		//------------------------------------------------------------------
		// 再描画
		public void RedrawReqGuildPanel()
		{
			// Refreshes the request panel's texts from ShareInfo.RequestGuild without touching the
			// other panels or the tab number.
			setactive_ReqGuildPanel( true ) ;
		}

		//------------------------------------------------------------------
		public void SetRequsetGuildButtonActive() {

			//ずっるずるですが、１度アプリを終了しないと再表示されないので
			m_arg.ManagerClass.StartGuildStatus(
				delegate(bool x) {
					// The tab is chosen from whatever RequestGuild the status request left in
					// ShareInfo: non-null means a join request is pending.
					bool flag = false ;
					if ( m_arg.ManagerClass.ShareInfo.RequestGuild != null ) {
						flag = true ;
					}

					// The request tab button is toggled only when its state differs.
					if( m_req_guild_button_go.activeSelf != flag ){
						m_req_guild_button_go.SetActive( flag ) ;
					}

					// With a pending request, the request tab is forced on. The tab number stays
					// -1 afterwards, since the request panel does not record itself, so a later
					// click on any tab, this one included, is handled.
					if( flag ){
						for( int i = 0 ; i < m_tab_button_animators.Length ; i++ ){
							m_tab_button_animators[ i ].SetBool( "Selected" , false ) ;
						}
						m_tab_button_animators[ ( int ) TabType.REQ_GUILD  ].SetBool( "Selected" , true ) ;

						m_tab_selected_no = -1 ;
						this.SetTabButtonActive( ( int ) TabType.REQ_GUILD ) ;
					} else if( m_tab_selected_no == -1 ){
						this.SetTabButtonActive( ( int ) TabType.JOIN ) ;
					}
				}
			);
		}


		//------------------------------------------------------------------
		public void OnReqGuildCancelButtonClicked()
		{
			// Reads RequestGuild.GuildId before sending. The callback ignores the success flag: it
			// shows a toast, clears RequestGuild, resets the tab to -1 and re-queries the status,
			// which then falls back to the join tab.
			MenuGuild.PlayButtonSE_OK_Final() ;

			m_arg.ManagerClass.StartGuildApplyCancel( 
				m_arg.ManagerClass.ShareInfo.RequestGuild.GuildId , 
				delegate( bool x ) {
					string message = LocalizeTable.GetText("GUILD_NOT_AFFILIATION_REQUEST_CANCEL_TOAST");
					Toast.Instantiate( new Toast.Arg(message) );

					m_arg.ManagerClass.ShareInfo.RequestGuild= null ;
					m_tab_selected_no = -1 ;
					SetRequsetGuildButtonActive() ;
				}
			);
		}

		//------------------------------------------------------------------
		public void SetTabButtonActive( int tabIndex ) {
			// An int that matches no case leaves every panel as it is.
			switch( ( TabType ) tabIndex )
			{
				case TabType.JOIN :
					// JOIN first requests the guild list (search ID 0) and switches panels only in
					// the callback. The previous panel stays visible until the reply arrives, and
					// the callback ignores the success flag.
					m_arg.ManagerClass.StartGuildSearch( 
						0 , 
						delegate( bool x )
						{
							setactive_JoinPanel( true ) ;
							setactive_EstablishmentPanel( false ) ;
							setactive_SearchPanel( false ) ;
							setactive_ReqGuildPanel( false ) ;
						}
					);
					break ;
				case TabType.ESTABLISHMENT :
					setactive_JoinPanel( false ) ;
					setactive_EstablishmentPanel( true ) ;
					setactive_SearchPanel( false ) ;
					setactive_ReqGuildPanel( false ) ;

					break ;
				case TabType.SEARCH :
					setactive_JoinPanel( false ) ;
					setactive_EstablishmentPanel( false ) ;
					setactive_SearchPanel( true ) ;
					setactive_ReqGuildPanel( false ) ;

					break ;
				case TabType.REQ_GUILD :
					setactive_JoinPanel( false ) ;
					setactive_EstablishmentPanel( false ) ;
					setactive_SearchPanel( false ) ;
					setactive_ReqGuildPanel( true ) ;

					break ;
			}
		}


		private void setactive_JoinPanel( bool isActive ) {
			if( isActive ) {
				m_join_rootpanel_go.SetActive( true ) ;
				//ボタンアニメション
				if( m_tab_selected_no != ( int ) TabType.JOIN ){
					m_tab_button_animators[ ( int ) TabType.JOIN ].SetBool( "Selected" , true ) ;
					m_tab_selected_no = ( int ) TabType.JOIN ;
				}

				// The old boards are destroyed before the rebuild, so the board count always
				// equals GuildList's length.
				foreach( GameObject go in m_join_guild_board_gos )
				{
					GameObject.Destroy( go );
				}
				m_join_guild_board_gos.Clear();

				// A null GuildList leaves the panel empty. Each board receives its index i into
				// GuildList and the JOIN type.
				if ( m_arg.ManagerClass.ShareInfo.GuildList != null )
				{
					for ( int i = 0 ; i < m_arg.ManagerClass.ShareInfo.GuildList.Length; i++ ) {
						MenuGuildNotAffiliationJoinBoard board = MenuGuildNotAffiliationJoinBoard.Instantiate( ( new MenuGuildNotAffiliationJoinBoard.Arg( m_join_guild_board_root_go.transform.GetRectTransform() ,  m_join_guild_board_prefab, m_arg.ManagerClass, this , MenuGuildNotAffiliationJoinBoard.Arg.MyBoardType.JOIN , i ) ) );
						m_join_guild_board_gos.Add( board.gameObject ) ;
					}
				}
			} else {

				foreach (GameObject go in m_join_guild_board_gos)
				{
					GameObject.Destroy( go );
				}
				m_join_guild_board_gos.Clear();

				m_join_rootpanel_go.SetActive( false );
			}
		}

		private void setactive_EstablishmentPanel( bool isActive ) {
			if( isActive ) {
				m_establishment_rootpanel_go.SetActive( true ) ;

				int guildIconId = m_arg.ManagerClass.ShareInfo.EstablishmentGuildIconId ;
				int country_id = m_arg.ManagerClass.ShareInfo.EstablishmentCountryIconId ;

				// Only one icon is ever kept under the root.
				if( m_establishment_guild_icon_go != null )
				{
					GameObject.Destroy( m_establishment_guild_icon_go ) ;
				}
				// Builds the icon from scratch at three times its scale. Level, owned count, rank
				// and frame are hidden, and the icon shows ShareInfo's chosen icon id.
				GameObject go = new GameObject("GuildIcon", typeof(RectTransform), typeof(Image));
				CharIcon charIcon = go.AddComponent<CharIcon>();
				go.transform.SetParent( m_establishment_guildicon_root.transform ) ;
				go.transform.localPosition = Vector3.zero ;
				go.transform.localScale =  Vector3.one * 3.0f ;
				charIcon.IsDisplayLv = false ;
				charIcon.IsDisplayOwnedCount = false ;
				charIcon.IsDisplayRank = false ;
				charIcon.FrameImage.enabled = false ;
				charIcon.IconId = m_arg.ManagerClass.ShareInfo.EstablishmentGuildIconId ;

				m_establishment_guild_icon_go = go ;

				//消費するジェムの数値を表示
				m_establishment_money_text.text = m_arg.ManagerClass.ShareInfo.GuildBuyGem.ToString();
			} else {
				m_establishment_rootpanel_go.SetActive( false ) ;
			}
		}

		private void setactive_SearchPanel( bool isActive ) {
			if( isActive ) {
				m_search_rootpanel_go.SetActive( true ) ;
			} else {
				m_search_rootpanel_go.SetActive( false ) ;
			}
		}

		private void setactive_ReqGuildPanel( bool isActive ) {
			if( isActive ) {
				m_req_guild_rootpanel_go.SetActive( true ) ;

				// A pending request shows its details; otherwise only the "no request" text is
				// shown.
				if( m_arg.ManagerClass.ShareInfo.RequestGuild != null ) {
					m_req_guild_not_text.gameObject.SetActive( false ) ;
					m_req_guild_info.SetActive( true ) ;

					MenuGuildNotAffiliation.InMenuShareInfo.GuildListInfo guildinfo = m_arg.ManagerClass.ShareInfo.RequestGuild ;

					m_req_guild_info.gameObject.SetActive( true );
					// Each label is a localized format filled with the requested guild's value.
					m_req_guild_name_text.text = LocalizeTable.GetText( "GUILD_APPLICATION_GUILD_NAME" , guildinfo.GuildName );
					m_req_guild_id_text.text = LocalizeTable.GetText( "GUILD_APPLICATION_GUILD_ID" , guildinfo.GuildId );
					m_req_guild_member_text.text = LocalizeTable.GetText( "GUILD_NOT_AFFILIATION_JOINBOARD_MEMBER" , guildinfo.MemberNum );
					m_req_guild_join_text.text = LocalizeTable.GetText( "GUILD_APPLICATION_USER_LEVEL" , guildinfo.JoinLevel );
					m_req_guild_info_text.text = guildinfo.Info;

					m_req_guild_icon.IconId = guildinfo.GuildIconId ;
					m_req_guild_icon.IsDisplayLv = false ;
					m_req_guild_icon.IsDisplayOwnedCount = false ;
					m_req_guild_icon.IsDisplayRank = false ;
					m_req_guild_icon.FrameImage.enabled = false ;
				} else {
					m_req_guild_not_text.gameObject.SetActive( true ) ;
					m_req_guild_info.SetActive( false ) ;
				}
			} else {
				m_req_guild_rootpanel_go.SetActive( false ) ;
			}
		}














		/**
		 * 団体アイコンを選択
		 */
		private void openGuildIconSelect()
		{
			// Opens the guild icon picker. Picking stores the id and redraws the establishment
			// panel with the new icon; cancelling changes nothing.
			MenuGuildNotAffiliationGuildSelect.Instantiate( new MenuGuildNotAffiliationGuildSelect.Arg( m_arg.ManagerClass.DialogParent , openGuildIconSelect_onClicked , openGuildIconSelect_onCanceled ) );
		}

		private void openGuildIconSelect_onClicked(int id)
		{
			m_arg.ManagerClass.ShareInfo.EstablishmentGuildIconId = id ;
			setactive_EstablishmentPanel( true ) ;
		}

		private void openGuildIconSelect_onCanceled()
		{
		}



		/**
		 * 検索したボードを表示
		 */
		private void findGuildBoardDisplay() {
			// Passes index -1 and the SEARCH type, unlike join boards, which pass their GuildList
			// index.
			m_search_guild_board_go = MenuGuildNotAffiliationJoinBoard.Instantiate( ( new MenuGuildNotAffiliationJoinBoard.Arg( m_search_guild_board_root_go.transform.GetRectTransform() ,  m_search_guild_board_prefab, m_arg.ManagerClass, this , MenuGuildNotAffiliationJoinBoard.Arg.MyBoardType.SEARCH , -1 ) ) ).gameObject ;
		}




		/// <summary>
		/// GetComponent returns null if the prefab lacks this component, which makes setArg throw.
		/// setArg must come before setup, because setup reads Parent and ManagerClass.
		/// </summary>
		public static MenuGuildNotAffiliationTop Instantiate( Arg arg )
		{
			MenuGuildNotAffiliationTop instance = ( UnityEngine.Object.Instantiate( arg.PrefabGo ) as GameObject ).GetComponent<MenuGuildNotAffiliationTop>();
			instance.setArg( arg );
			instance.setup();
			return instance;
		}


		/// <summary>
		/// Destroying the GameObject triggers OnDestroy, which invokes OnFinished.
		/// </summary>
		public static void Destroy( MenuGuildNotAffiliationTop arg ) {
			UnityEngine.Object.Destroy( arg.gameObject );
		}


		#region Arg class
		/// <summary>
		/// Construction data: parent rect, manager and prefab, which are set once in the
		/// constructor, plus an OnFinished event that can be replaced.
		/// </summary>
		[ Serializable ]
		public class Arg
		{
			[ SerializeField ] private RectTransform m_parent = null;
			[ SerializeField ] private MenuGuildNotAffiliation m_manager_class = null;
			[ SerializeField ] private GameObject m_prefab = null;
			[ SerializeField ] private OnFinishedEvent m_on_finished = new OnFinishedEvent();


			public Arg( RectTransform parent, GameObject prefabGo, MenuGuildNotAffiliation manClass )
			{
				this.Parent = parent;
				this.PrefabGo = prefabGo;
				this.ManagerClass = manClass ;
			}

			public RectTransform Parent
			{
				get { return m_parent; }
				private set { m_parent = value; }
			}
			public MenuGuildNotAffiliation ManagerClass
			{
				get { return m_manager_class; }
				private set { m_manager_class = value; }
			}
			public GameObject PrefabGo
			{
				get { return m_prefab; }
				private set { m_prefab = value; }
			}
			public OnFinishedEvent OnFinished
			{
				get { return m_on_finished; }
				set { m_on_finished = value; }
			}


			/// <summary>
			/// Returns the same Arg so listener registration can be chained onto the constructor.
			/// </summary>
			public Arg AddOnFinished( UnityEngine.Events.UnityAction call )
			{
				this.OnFinished.AddListener( call );
				return this;
			}
		}


		/// <summary>
		/// A parameterless UnityEvent, marked Serializable so it can be stored in the serialized
		/// Arg.
		/// </summary>
		[ Serializable ]
		public class OnFinishedEvent : UnityEngine.Events.UnityEvent { }
		#endregion
	}
}
