/*
 * Runs the chat menu's top screen. Instantiate clones the prefab, stores the Arg and runs setup.
 * setup parents the view, hides the guild and collecting tabs when they are locked or empty, moves
 * the tab strip off-screen and loads the current tab. ChangeTab clears the message boards, records
 * the tab in the manager's shared info and either asks the server for the chat list or rebuilds at
 * once; ChangeTab_sub then restores the send area and tab strip and creates the boards. Sending
 * checks blank text, the world quota, a five-second cooldown and a personal target, then posts a
 * message, or a duel when the toggle is on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Menu;
using Dalmeria.Arrow.Menu.Teaming;
using System;




namespace Dalmeria.Arrow.Menu.Chat
{ 

/// <summary>
/// メニューチャット：TOP画面
/// </summary>
public class MenuChatTop : MonoBehaviour{
	#region "引数用"
	/// <summary>
	/// Everything needed to build the screen: where to parent it, the prefab to clone, the chat
	/// manager whose shared info drives every tab, and the event fired when the screen is
	/// destroyed.
	/// </summary>
	[System.Serializable]
	public class Arg{
		[SerializeField]
		private        RectTransform      m_parent			;
		public  RectTransform                    Parent  { get{ return m_parent;					} private set{ m_parent     = value;} }
		[SerializeField]
		private        MenuChat         m_manager_class		;
		public  MenuChat                         ManagerClass  { get{ return m_manager_class;		} private set{ m_manager_class     = value;} }		//マネージャー.
		[SerializeField]
		private        GameObject       m_prefab			;
		public  GameObject                       PrefabGo  { get{ return m_prefab;					} private set{ m_prefab     = value;} }
		/// <summary>
		/// Starts as a fresh event, so AddOnFinished can add listeners right after the constructor
		/// without a null check.
		/// </summary>
		[SerializeField]private        MenuChatTop.OnFinishedEvent      m_on_finished	= new MenuChatTop.OnFinishedEvent();
		public  MenuChatTop.OnFinishedEvent      OnFinished  { get{ return m_on_finished;			} set{ m_on_finished = value ;} }

		public Arg(RectTransform parent,GameObject prefabGo,MenuChat manClass){
			Parent=parent;
			PrefabGo=prefabGo;
			ManagerClass=manClass;
		}

		/// <summary>
		/// Returns this so that listener registration can be chained onto the constructor call.
		/// </summary>
		public Arg AddOnFinished(UnityEngine.Events.UnityAction call){
			this.OnFinished.AddListener(call);
			return this;
		}
	}
	#endregion

	#region "UnityEvent"
	[System.Serializable]public class OnFinishedEvent             : UnityEngine.Events.UnityEvent {}
	/// <summary>
	/// Completion event handed to the manager's server-access methods; its listeners run when a
	/// request finishes, and the bool they receive is ignored by every listener in this class.
	/// </summary>
	private class OnChatSettingProcFinishEvent                    : UnityEngine.Events.UnityEvent<bool> {}
	#endregion

	#region "公開メンバ変数"
	#endregion

	#region "非公開メンバ変数"
	///<summary>引数.</summary>
	[SerializeField]private MenuChatTop.Arg           m_arg    ;
	/// <summary>
	/// Board prefab and the container each board is created under in ChangeTab_sub.
	/// </summary>
	[SerializeField]private GameObject                m_message_board_s_prefab;
	[SerializeField]private RectTransform             m_message_board_root;

	///<summary>メッセージを送るrect</summary>
	[SerializeField]private GameObject                m_send_rect;
	///<summary>名前のテキスト</summary>
	[SerializeField]private Text                      m_name_standard_text;
	///<summary>ワールドチャットの送信件数</summary>
	[SerializeField]private Text                      m_world_chat_num_text;
	private string                  m_world_chat_num_text_format;
	///<summary>InputField</summary>
	[SerializeField]private InputField                m_inputfield;
	///<summary>Sendボタン</summary>
	[SerializeField]private GameObject                m_send_button;
	///<summary>掲示板のリスト</summary>
	private List< GameObject > m_board_gos = new List< GameObject >() ;
	///<summary>Sendリミットの時間</summary>
	private float m_write_delay_timer = 0.0f;

	///<summary>タブボタンのアニメーター</summary>
	[SerializeField]
	Animator[] m_tab_button_animators = null;
	///<summary>タブゲームオブジェ</summary>
	[SerializeField]
	private GameObject                m_tab	= null;
	
	///<summary>コロをつけるトグル</summary>
	[SerializeField]
	private UnityEngine.UI.Toggle     m_toggle= null;
	///<summary>今のタブ</summary>
	private int							m_now_tab = 0;					
	///<summary>ローディングインジケータ</summary>
	private GameObject                m_loading_indicator;

	/// <summary>
	/// Completion event of the pending chat-list request; its own listener sets it back to null
	/// before rebuilding the boards.
	/// </summary>
	private OnChatSettingProcFinishEvent m_on_chat_setting_finished = null;

	/// <summary>
	/// Layout position of the tab strip, saved in setup before it is pushed 1000 units right;
	/// updateSendRect puts it back.
	/// </summary>
	private Vector3 m_tab_default_pos;
	#endregion


	#region "Unity標準メソッド"
	public RectTransform Parent { get{ return this.m_arg.Parent;} }
	/// <summary>
	/// Forwards to the Arg's event, so listeners added through Arg.AddOnFinished before Instantiate
	/// fire when this object is destroyed.
	/// </summary>
	public MenuChatTop.OnFinishedEvent OnFinished{ get{ return this.m_arg.OnFinished;} set{ this.m_arg.OnFinished = value ;} }

	/// <summary>
	/// setArg must come before setup, because setup reads the parent and the manager from m_arg.
	/// For an active prefab, Awake already runs inside GameObject.Instantiate, before m_arg is set,
	/// which is why Awake uses no Arg data.
	/// </summary>
	public static MenuChatTop Instantiate(MenuChatTop.Arg arg) {
 
		 MenuChatTop rslt= (GameObject.Instantiate(arg.PrefabGo) as GameObject).GetComponent<MenuChatTop>();
		 rslt.setArg(arg);
		 rslt.setup();
		 return rslt;
	}

	public static void Destroy(MenuChatTop arg){
		// Destroys the whole GameObject, so OnDestroy runs and fires OnFinished.
		GameObject.Destroy(arg.gameObject);
	}

	//----------------------------------------

	public void Awake(){
		// The indicator is a child of this screen; ChangeTab shows it and updateSendRect hides it
		// again once a tab is drawn.
		m_loading_indicator =LoadingIndicator.Instantiate(base.gameObject.transform);
		
		// The send button stays disabled until OnValueChageText sees text that is not blank.
		this.m_send_button.GetComponent<Button>().interactable = false;

	}

	public void Update(){
		// Keeps counting below zero; only whether the value is above zero is ever checked.
		this.m_write_delay_timer-=Time.deltaTime;

		// Sets the manager's IsReloaded flag every frame, so it is false while the player is
		// typing in the input field and true otherwise.
		this.m_arg.ManagerClass.IsReloaded = !this.m_inputfield.isFocused;
	}

	/// <summary>
	/// InputFieldの値が変わった時に通す
	/// </summary>
	public void OnValueChageText()
	{
		// Whitespace counts as empty, e.g. "   " trims to length 0 and leaves the button disabled.
		if (String.IsNullOrEmpty (this.m_inputfield.text) || this.m_inputfield.text.Trim().Length == 0) {
			this.m_send_button.GetComponent<Button>().interactable = false;
		} else {
			this.m_send_button.GetComponent<Button>().interactable = true;
		}
	}
	
	public void OnDestroy(){
		// Fires on any destruction of the object, not only through OnClose.
		this.OnFinished.Invoke();
	}

	public void OnClose()
	{
		Destroy(this);
	}

	public void OnEnable(){
		
	}

	public void OnToggle()
	{
		// Switching the toggle on fills in a localized fixed message only when the field is empty;
		// text already typed is kept, and switching it off changes nothing.
		if(m_toggle.isOn == true)
		{
			if(0 == m_inputfield.text.Length )
				m_inputfield.text = LocalizeTable.GetText("MASTER_CHAT_FIXED_MESSAGE_MESSAGE_BATTLE");
		}
	}

	//----------------------------------------

	/// <summary>タブが押された時</summary>
	public void OnTabButtonClicked(int tabIndex){
		
		// Clicking the tab that is already shown plays no sound and does no reload.
		if(this.m_now_tab == tabIndex){
			return;
		}

		// SE
		MenuChat.PlayButtonSE_Select();

		this.m_now_tab = tabIndex;

		//メッセージボードを消して、新しく作る.
		switch(tabIndex){
			// Each index is mapped to a tab and reloaded from the server with the tab-button
			// animation.
			case 0 : ChangeTab(MenuChat.MenuDispTab.WORLD   ,true, true); break;
			case 1 : ChangeTab(MenuChat.MenuDispTab.GUILD	, true, true); break;
			case 2 : ChangeTab(MenuChat.MenuDispTab.PERSONAL, true, true); break;
			case 3 : ChangeTab(MenuChat.MenuDispTab.COLLECTING, true, true); break;
			default : break;
		}

	}


	/// <summary>送信ボタンが押された時</summary>
    public void OnSendButtonClicked(){
		int tabNo = this.m_now_tab;

		//未設定チェック
		if (String.IsNullOrEmpty (this.m_inputfield.text) || this.m_inputfield.text.Trim().Length == 0) {
			// The same blank-text rule as OnValueChageText, checked again in case the button is
			// pressed some other way.
			MenuChat.PlayButtonSE_Error();
			return;
		}

		//ワールドチャット送信上限チェック
		//最大数に達していないか.
		if (tabNo == (int)MenuChat.MenuDispTab.WORLD )
		if (this.m_arg.ManagerClass.ShareInfo.WorldSendNumNow >= this.m_arg.ManagerClass.ShareInfo.WorldSendNumMax) {
			//最大数に達している時に、送信がクリックされた時
			//「送信できる回数に達しました」とかのトーストを出して終わり.
			Toast.Instantiate (new Toast.Arg (  LocalizeTable.GetText("CHAT_TOAST_MAX_COUNT")));

			// The quota applies only on the world tab: once the used count reaches the maximum,
			// the send is refused with a toast.
			MenuChat.PlayButtonSE_Error ();
			return;
		}


		//Send間隔処理.タブ変更があっても、変更ない.
		if(m_write_delay_timer > 0.0f){
			// While the cooldown started by a previous send is still running, the send is refused;
			// switching tabs does not reset it.
			Toast.Instantiate (new Toast.Arg (  LocalizeTable.GetText("CHAT_TOAST_CONTINUE_FAST")));
			MenuChat.PlayButtonSE_Error ();
			return;
		}



		//個別チェック
		if (tabNo == (int)MenuChat.MenuDispTab.PERSONAL) {
			// A personal message needs a target with a positive user ID.
			if(this.m_arg.ManagerClass.ShareInfo.PersonalChatTargetUserID <= 0){
				//プレイヤへ、[送り先がみつかりません]等
				Toast.Instantiate (new Toast.Arg (  LocalizeTable.GetText("CHAT_TOAST_NOT_TO_ID")));
				// SE
				MenuChat.PlayButtonSE_Error ();
				return;
			}
		}

        // SE
        MenuChat.PlayButtonSE_OK();

    	// Non-personal sends pass 0 as the target user ID.
    	long p_userId = (tabNo == (int)MenuChat.MenuDispTab.PERSONAL) ? this.m_arg.ManagerClass.ShareInfo.PersonalChatTargetUserID : 0;

		// Cuts the message to at most 50 characters, e.g. a 72-character text sends characters 0
		// to 49.
		int maxmessgeLength = (m_inputfield.text.Length > 50)? 50 : m_inputfield.text.Length;
		string p_message = (m_inputfield.text).Substring(0, maxmessgeLength) ;

		if(m_toggle.isOn)
		{
			// With the toggle on, the text is sent as a duel instead; DuelButtonClicked checks the
			// cooldown again and plays its own OK sound.
			DuelButtonClicked(tabNo, p_message);
			return;
		}

		// On the server's reply, the tab stored in shared info is redrawn without animation, the
		// input is cleared and a 5-second cooldown starts; none of this happens until the manager
		// calls back.
		m_arg.ManagerClass.StartChatWriteMessageServerAccess( (result)=>{
			ChangeTab (m_arg.ManagerClass.ShareInfo.DispTab, true, false);
			ClearInputField ();
			this.m_write_delay_timer=5.0f;
		},(MenuChat.MenuDispTab) tabNo, p_message, p_userId );
		
	}


	/// <summary>
	/// Opens the chat team picker, and sends the duel only when the picker finishes with OK.
	/// </summary>
	public void DuelButtonClicked(int tabNo, string message)
	{
		//Send間隔処理.タブ変更があっても、変更ない.
		if(m_write_delay_timer > 0.0f){
			Toast.Instantiate (new Toast.Arg (  LocalizeTable.GetText("CHAT_TOAST_CONTINUE_FAST")));
			MenuChat.PlayButtonSE_Error ();
			return;
		}
		
		// SE
		MenuChat.PlayButtonSE_OK();
		
		MenuTeamingManager mtm = MenuTeamingManager.InstantiateChat(false);
		mtm.OnFinished.AddListener((MenuTeamingManager.ResultType x)=>{
			if(MenuTeamingManager.ResultType.OK == x)
			{
				// The target ID is read when the picker closes, not when the button was pressed.
				long userId = (tabNo == (int)MenuChat.MenuDispTab.PERSONAL) ? this.m_arg.ManagerClass.ShareInfo.PersonalChatTargetUserID : 0;
				GameParameter.QuestInfoType p_quest_info_type = GameParameter.GetInstance().QuestInfo;
				// The unit IDs of the current quest info are sent as the duel team.
				int [] dev_duel_member = p_quest_info_type.UnitsId.ToArray();
				m_arg.ManagerClass.StartChatDuelServerAccess( (result)=>{
					ChangeTab (m_arg.ManagerClass.ShareInfo.DispTab, true, false);
					this.m_write_delay_timer=5.0f;
				},(MenuChat.MenuDispTab) tabNo, message, userId, dev_duel_member );
			}
		});
		
		return;
		
	}


	//---------------------------------------------------------------------------------------------

	/// <summary>選んだTabを考慮してチャット欄を変更する時に通す。ボードを新しくする。ローディング画面を出すのでUpdateも止まる.</summary>
	/// <param name="tab">変更したいTabの種類</param>
	public void ChangeTab(MenuChat.MenuDispTab tab,bool isReload, bool isTabAnimation = false, bool isActiveSendRect = false){
		#region "状態管理"
		m_now_tab = (int)tab;

		// Only setup passes true, hiding the send area until the first draw; updateSendRect shows
		// it again.
		if(isActiveSendRect==true)
			m_send_rect.SetActive(false);

		// The indicator stays visible until ChangeTab_sub runs, which may wait for the server
		// reply.
		m_loading_indicator.SetActive(true);
		#endregion

		#region "トピック変更時"
		if(isTabAnimation){
			// Marks only the animator whose index equals the tab's integer value as selected, so
			// the animator array must follow the tab order.
			for(int i=0;i<m_tab_button_animators.Length;i++){
				if ((int)tab == i) {
					m_tab_button_animators [i].SetBool ("Selected", true);
				} else {
					m_tab_button_animators [i].SetBool ("Selected", false);
				}
			}
		}
		RedrawPersonalChatTarget();
		#endregion

		#region "ボードたちの削除"
		// Old boards are destroyed and the list emptied before any reload, so boards from two tabs
		// never mix.
		foreach(GameObject board_go in m_board_gos) {
			GameObject.Destroy(board_go);
		}
		//リストを消す
		m_board_gos.Clear();
		#endregion

		//どのタブかを記録.
		m_arg.ManagerClass.ShareInfo.DispTab = tab;

		//リロード処理
		if(isReload){
			//アクションを定義.
			m_on_chat_setting_finished = new OnChatSettingProcFinishEvent();
			// The rebuild runs whatever bool the request reports.
			m_on_chat_setting_finished.AddListener( (bool x)=>{
				m_on_chat_setting_finished=null;
				ChangeTab_sub(tab);
			});

			// Passes the tab that was just stored in shared info.
			m_arg.ManagerClass.StartChatChatListServerAccess( m_on_chat_setting_finished , m_arg.ManagerClass.ShareInfo.DispTab );
		}else{
			ChangeTab_sub(tab);
		}

	}
	
	//ChatListの情報を受けた後の処理.
	public void ChangeTab_sub(MenuChat.MenuDispTab tab)
	{
		//送信部を可変に.
		updateSendRect(tab);
		//チャット部を作成.
		//タブに合わせて、対象を取得.
		MenuChat.InMenuShareInfo.MessageInfo[] arr = null;
		// Chooses which chat log from shared info to draw; any other tab value leaves arr null and
		// no boards are made.
		switch (tab) {
			case MenuChat.MenuDispTab.WORLD:
				arr = m_arg.ManagerClass.ShareInfo.WorldChatLog;
				break;
			case MenuChat.MenuDispTab.GUILD:
				arr = m_arg.ManagerClass.ShareInfo.GuildChatLog;
				break;
			case MenuChat.MenuDispTab.PERSONAL:
				arr = m_arg.ManagerClass.ShareInfo.PersonalChatLog;
				break;
			case MenuChat.MenuDispTab.COLLECTING:
				arr = m_arg.ManagerClass.ShareInfo.CollectingChatLog;
				break;
		}
		
		if(arr != null){
			for(int i =0;i<arr.Length;i++)
			{
				GameObject go= null;

				// A board is created for each listed message type and receives the message's index
				// i; a type that is not listed produces no board and is not added to m_board_gos.
				switch(arr[i].Type){
				case MenuChat.InMenuShareInfo.MessageInfo.TYPE.NONE                  :	//何も設定されていない.
				case MenuChat.InMenuShareInfo.MessageInfo.TYPE.LINKED_DUEL           :	//デュエルのリンクメッセージ.
				case MenuChat.InMenuShareInfo.MessageInfo.TYPE.LINKED_DUELREPLAY     :	//デュエルのリプレイのリンクメッセージ.
				case MenuChat.InMenuShareInfo.MessageInfo.TYPE.LINKED_ARENAREPLAY    :	//アリーナのリプレイのリンクメッセージ.
				case MenuChat.InMenuShareInfo.MessageInfo.TYPE.LINKED_GARENAREPLAY	 :	//ギルドアリーナのリプレイのリンクメッセージ.
				case MenuChat.InMenuShareInfo.MessageInfo.TYPE.LINKED_COLLECTING	 :	//発掘のリンクメッセージ.
					go = MenuChatBoard.Instantiate(new MenuChatBoard.Arg(m_message_board_root,m_message_board_s_prefab,m_arg.ManagerClass,this,i)).gameObject;
					break;
				}
			
				if (go != null) {//生成されていたらボードのリストに追加.
					m_board_gos.Add (go);
				}
			}
		}
	}

	public void RedrawPersonalChatTarget(){
		// With no target (ID of 0 or below), the label shows only the prefix and the separator.
		if(m_arg.ManagerClass.ShareInfo.PersonalChatTargetUserID > 0){
			this.m_name_standard_text.text = LocalizeTable.GetText("CHAT_BOARD_SENDTO") + " : " + m_arg.ManagerClass.ShareInfo.PersonalChatTargetUserName;
		}else{
			this.m_name_standard_text.text = LocalizeTable.GetText("CHAT_BOARD_SENDTO") + " : ";
		}
	}

	//---------------------------------------------------------------------------------------------
	
	private void setArg(MenuChatTop.Arg arg){
		m_arg = arg;
	}


	/// <summary>個人チャットの対象リセットのアニメ処理</summary>
	private IEnumerator<object> procAnimPersonalChatTargetReset(){
		yield break;
	}

	#region "メニューチャットの送信欄"
	/// <summary>送信欄を空にする</summary>
	private void ClearInputField(){
		this.m_inputfield.text = string.Empty;
	}
	#endregion


	//---------------------------------------------------------------------------------------------

	/// <summary>データを受け取る準備をする</summary>
	private void getChatListCave()
	{
		//必須データ取得.
		GameParameter.UserInfoType user_info = GameParameter.GetInstance().UserInfo;
		// The collecting tab needs the team level of the EXCAVATE unlock; index 3 of the animator
		// array is hidden when the level is too low or when the fetched log is null or empty.
		GameConstParameter.UserUnlockType.UserUnlockIndex index = GameConstParameter.UserUnlockType.UserUnlockIndex.EXCAVATE;
		int teamlevel = GameConstParameter.GetInstance().UserUnlock.Unlocks[index];
		if(user_info.TeamLevel >= teamlevel)
		{
			//アクション作成.
			var act = new OnChatSettingProcFinishEvent();
			act.AddListener( (bool x)=>{
				var msgInfo = this.m_arg.ManagerClass.ShareInfo.CollectingChatLog;
				if ( msgInfo==null || msgInfo.Length == 0 ) {
					m_tab_button_animators[3].gameObject.SetActive (false);
				}
			});

			//取得開始.
			m_arg.ManagerClass.StartChatChatListCaveServerAccess( act  );
		}else{
			m_tab_button_animators[3].gameObject.SetActive (false);
		}
	}

	/// <summary>データを受け取る準備をする</summary>
	private void getGuildStatus()
	{
		//必須データ取得.
		GameParameter.UserInfoType user_info = GameParameter.GetInstance().UserInfo;
		// The guild tab, at animator index 1, is hidden when the team level is below the GUILD
		// unlock or when the fetched data has no guild status.
		GameConstParameter.UserUnlockType.UserUnlockIndex index = GameConstParameter.UserUnlockType.UserUnlockIndex.GUILD;
		int teamlevel = GameConstParameter.GetInstance().UserUnlock.Unlocks[index];
		if(user_info.TeamLevel >= teamlevel)
		{
			//アクション作成.
			var act = new OnChatSettingProcFinishEvent();
			act.AddListener( (bool x)=>{
				var msgInfo = this.m_arg.ManagerClass.GuildStatusData;
				if ( msgInfo.guildStatus == null ) {
					m_tab_button_animators[1].gameObject.SetActive (false);
				}
			});

			//取得開始.
			m_arg.ManagerClass.StartGuildStatusServerAccess( act );		//受け取り後、不可の場合は消すon成功.
			
		}else{
			m_tab_button_animators[1].gameObject.SetActive (false);
		}
	}

	/// <summary>内部処理.</summary>
	private void setup(){
		//親を設定.
		if( null != this.Parent ){
			// Passing false keeps the prefab's local layout values instead of its world position.
			this.transform.SetParent( this.Parent , false );
		}

		m_board_gos.Clear();
		m_world_chat_num_text_format=m_world_chat_num_text.text;

		//初期チェック
		getChatListCave();
		getGuildStatus();

		this.m_write_delay_timer = 0.0f;
		
		//基本的には、ワールドタブ.
		m_now_tab = (int)m_arg.ManagerClass.ShareInfo.DispTab;
		// Only the animator at the stored tab's index is set; the others keep their prefab state.
		m_tab_button_animators[m_now_tab].SetBool ("Selected", true);

		m_tab_default_pos = m_tab.GetComponent<RectTransform> ().localPosition;
		Vector3 pos = m_tab_default_pos;
		// The tab strip is pushed 1000 units right so it stays hidden until updateSendRect
		// restores m_tab_default_pos.
		pos.x += 1000.0f;
		m_tab.GetComponent<RectTransform>().localPosition = pos;

		// First load: ask the server, no tab animation, and keep the send area hidden until data
		// arrives.
		ChangeTab(m_arg.ManagerClass.ShareInfo.DispTab , true , false, true);
		
	}
	
	/// <summary>送信欄の表示を変える</summary>
	/// <param name="tab">変更したいTabの種類</param>
	private void updateSendRect(MenuChat.MenuDispTab tab){
		// Undoes the loading state set by ChangeTab and setup: shows the send area, hides the
		// indicator and brings the tab strip back.
		m_send_rect.SetActive(true);
		m_loading_indicator.SetActive(false);
		m_tab.GetComponent<RectTransform> ().localPosition = m_tab_default_pos;

		
		// その他
		this.m_name_standard_text.text="";
		// Both labels are cleared first, so only the current tab's case refills one of them.
		this.m_world_chat_num_text.text="";
		int num = m_arg.ManagerClass.ShareInfo.WorldSendNumNow;

		// ワールドタブ
		switch(tab){
		case MenuChat.MenuDispTab.WORLD :
			// Shows remaining and maximum sends, e.g. maximum 10 with 3 used gives the format
			// arguments 7 and 10.
			this.m_world_chat_num_text.text=String.Format(LocalizeTable.GetText("CHAT_TOP_WORLD_SEND_NUM"),m_arg.ManagerClass.ShareInfo.WorldSendNumMax-m_arg.ManagerClass.ShareInfo.WorldSendNumNow, m_arg.ManagerClass.ShareInfo.WorldSendNumMax);
			break;
		case MenuChat.MenuDispTab.GUILD:
			// Reads the guild name from the guild status fetched in getGuildStatus.
			string guild_name = m_arg.ManagerClass.GuildStatusData.guildStatus.name;
			this.m_name_standard_text.text = LocalizeTable.GetText("CRUSADE_INFO_GUILD_LABEL", guild_name);
			break;
		case MenuChat.MenuDispTab.PERSONAL:
			this.m_name_standard_text.text = LocalizeTable.GetText("CHAT_BOARD_SENDTO") + " : " + m_arg.ManagerClass.ShareInfo.PersonalChatTargetUserName;
			break;
		case MenuChat.MenuDispTab.COLLECTING:
			// The collecting tab is read-only, so the send area is hidden again.
			m_send_rect.SetActive(false);
			break;
		}
	}
	#endregion
}
}//namespace.
