/*
 * Shows a tabbed ranking window and fills it from server replies. The static Instantiate loads the
 * prefab, stores the Arg, hides the player panel and opens the main tab that matches Arg.Tab.
 * Every main-tab handler hides all tab groups, shows its own group and calls its first sub-tab.
 * Every sub-tab handler clears the plates, sets Tab, swaps the header texts and starts a coroutine
 * that sends one ranking request. On success the reply is copied into the shared RankingData,
 * plates are built from its list, and the player panel is redrawn from the same data. Closing
 * starts the exit animation, and destroying the window invokes the Arg's OnFinished listeners.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Debug;
using DC2 = Dalmeria.Arrow.Menu.Common;

namespace Dalmeria.Arrow.Menu.Ranking {

// ************************************************************
//　ランキング一覧表示ウィンドウスクリプト
// ************************************************************
public class MenuRankingWindow : MonoBehaviour {

	// ************************************************************
	// ウィンドウのコールバック定義
	// ************************************************************
	[System.Serializable]
	public class OnFinishedEvent : UnityEvent{}

	// ************************************************************
	// ウィンドウの設定専用構造体
	// ************************************************************
	[System.Serializable]
	public class Arg{

		/// <summary>
		/// Read once by setArg at creation; after that the window tracks the current tab in its own
		/// m_tab, so changing this field later has no effect.
		/// </summary>
		[SerializeField] private TabType m_tab;												// タブ表示の初期値
		/// <summary>
		/// Created eagerly so AddOnFinished works on a fresh Arg. The window keeps this same Arg
		/// instance, so listeners added to it after creation still fire when the window is
		/// destroyed.
		/// </summary>
		[SerializeField] private OnFinishedEvent m_on_finished = new OnFinishedEvent();		// 終了時の処理

		// タブ表示の初期値
		public TabType Tab {get{ return m_tab; } set{ m_tab = value; }}
		// 終了時の処理
		public OnFinishedEvent OnFinished {get{ return m_on_finished; } set{ m_on_finished = value; }}

		// ************************************************************
		//　タブ表示の初期値変更
		//　tab : [in] タブ表示の初期値
		//　返り値 : 自身の構造体
		// ************************************************************
		public Arg SetTab(TabType tab){
			// Returns this so calls can be chained, for example new
			// Arg().SetTab(TabType.CAVE_COIN).AddOnFinished(cb).
			Tab = tab;
			return this;
		}

		// ************************************************************
		//　終了時の処理
		//　call : [in] 終了時に呼ばれる処理
		//　返り値 : 自身の構造体
		// ************************************************************
		public Arg AddOnFinished(UnityAction call){
			// Listeners accumulate: adding the same call twice makes it run twice when OnFinished
			// is invoked.
			OnFinished.AddListener(call);
			return this;
		}
	}

	/// <summary>
	/// The numeric values index m_tabs_text, so the inspector array must list its 13 entries in
	/// this order. POWER_ALL_SAINT (4) maps to element 4, CAVE_POT (12) to element 12.
	/// </summary>
	public enum TabType{
		ARENA_DAILY			= 0,			// 闘技場デイリー
		ARENA_HOURLY		= 1,			// 闘技場毎時
		G_ARENA_DAILY		= 2,			// グラードデイリー
		G_ARENA_HOURLY		= 3,			// グラード毎時
		POWER_ALL_SAINT		= 4,			// 全聖闘士合計
		POWER_G_ARENA		= 5,			// グラードチーム
		POWER_SAINT_TOP5	= 6,			// 上位5聖闘士
		POWER_SAINT_STAR	= 7,			// 聖闘士レア度合計
		GUILD_POINT			= 8,			// ギルドポイント
		GUILD_RIAD_POINT	= 9,			// レイドバトル
		CAVE_RAID			= 10,			// 洞窟のレイドバトル
		CAVE_COIN			= 11,			// 洞窟のコイン
		CAVE_POT			= 12,			// 洞窟の煉獄石
	}
	
	/// <summary>
	/// One inspector entry per tab. Each string is passed through LocalizeTable.GetText before
	/// display, in applyTabInfo, CategoryPoint and setPlayerInfo.
	/// </summary>
	[System.Serializable]
	struct TabsText{
		[Tooltip("左上のタイトル")]
		public string window_title;					// 左上のタイトル
		[Tooltip("右上の説明文のタイトル")]
		public string tab_info_title;					// 右上の説明文のタイトル
		[Tooltip("右上の説明文")]
		public string tab_info_explanation;			// 右上の説明文
		[Tooltip("ポイント名")]
		public string value_name;						// ポイント名
		[Tooltip("自身のポイント名")]
		public string my_value_name;					// 自身のポイント名
	}

	// ************************************************************
	// ランキングウィンドウ用の順位データ
	// ************************************************************
	public class RankingDataInfo{
		/// <summary>
		/// A rank of 0 in m_my_rank or m_my_rank_last is read by setPlayerInfoCommon as being
		/// outside the ranking.
		/// </summary>
		private int m_my_rank;							// 自身の順位
		private int m_my_rank_last;						// 前回の自身の順位
		/// <summary>
		/// Left at the int default 0 by the constructor. Only the power, guild, raid and cave
		/// readers overwrite it, so after an arena reply it still holds the previous tab's value.
		/// </summary>
		private int m_my_value;							// ポイント
		/// <summary>
		/// Despite the name, the guild readers store the guild logo here, or 0 when the player has
		/// no guild. setPlayerInfo tests for 0 to pick the no-guild layout.
		/// </summary>
		private int m_my_guild_id;						// ギルドID
		private string m_my_guild_name;					// ギルド名
		/// <summary>
		/// Rebuilt in place by each read* method through Clear and Add. GetListData indexes into it
		/// by plate index.
		/// </summary>
		private List<ListData> m_ranking_list;			// ランキング一覧データ

		/// <summary>
		/// Gives every field a non-null or zero start, so setPlayerInfo can run before any reply
		/// without null strings or a null list.
		/// </summary>
		public RankingDataInfo(){
			m_my_rank		= 0;
			m_my_rank_last	= 0;
			m_my_guild_id	= 0;
			m_my_guild_name	= string.Empty;
			m_ranking_list	= new List<ListData>();
		}

		public int MyRank{
			get { return m_my_rank; }
			set { m_my_rank = value; }
		}

		public int MyRankLast{
			get { return m_my_rank_last; }
			set { m_my_rank_last = value; }
		}

		public int MyValue{
			get { return m_my_value; }
			set { m_my_value = value; }
		}

		public int MyGuildId{
			get { return m_my_guild_id; }
			set { m_my_guild_id = value; }
		}

		public string MyGuildName{
			get { return m_my_guild_name; }
			set { m_my_guild_name = value; }
		}
			
		/// <summary>
		/// Replacing the list through this setter changes what setRankingInfoPlate counts and what
		/// GetListData returns.
		/// </summary>
		public List<ListData> RankingList{
			get{ return m_ranking_list; }
			set{ m_ranking_list = value; }
		}

		// ************************************************************
		// ランキング一覧データ
		// ************************************************************
		public class ListData{
			/// <summary>
			/// For guild and raid rows this holds the guild id, cast to int, instead of a user id.
			/// </summary>
			private int m_user_id;					// ユーザーID or ギルドID
			private int m_world_id;					// 自身の世界
			/// <summary>
			/// For guild and raid rows this holds the guild logo value.
			/// </summary>
			private int m_icon;						// アイコン or ギルドのロゴ
			/// <summary>
			/// Guild and raid readers never set this, so those rows keep the constructor's 0.
			/// </summary>
			private int m_level;					// Lv or ルアーレベル
			private int m_rank;						// 順位
			private int m_value;					// ポイント
			private string m_name;					// 名前

			/// <summary>
			/// Zero and empty defaults mean a field a reader skips keeps a defined value.
			/// </summary>
			public ListData(){
				m_user_id = 0;
				m_world_id = 0;
				m_icon = 0;
				m_level = 0;
				m_rank = 0;
				m_value = 0;
				m_name = string.Empty;
			}	
			
			public int UserId{
				get{ return m_user_id; }
				set{ m_user_id = value; }
			}

			public int WorldId{
				get{ return m_world_id; }
				set{ m_world_id = value; }
			}

			public int Icon{
				get{ return m_icon; }
				set{ m_icon = value; }
			}

			public int Level{
				get{ return m_level; }
				set{ m_level = value; }
			}

			public int Rank{
				get{ return m_rank; }
				set{ m_rank = value; }
			}

			public int Value{
				get{ return m_value; }
				set{ m_value = value; }
			}

			public string Name{
				get{ return m_name; }
				set{ m_name = value; }
			}
		
		}

	}

	// ************************************************************
	// 定義
	// ************************************************************
	private const string PREFAB_PATH		= "Menu/Ranking/MenuRankingWindow";		// リソースパス定義

	// ************************************************************
	// フィールド
	// ************************************************************
	private TabType m_tab;													// 現在のタブ

	// ************************************************************
	// フィールドシリアライズ
	// ************************************************************
	[SerializeField] private Arg m_arg;										// 設定取得
	
	/// <summary>
	/// Only used by startFadeout to set the Exit bool.
	/// </summary>
	[SerializeField] private Animator m_animator;							// アニメーター

	/// <summary>
	/// Indexed directly with (int)Tab. The array needs at least 13 elements, or the index throws.
	/// The tooltip numbers 01 to 13 correspond to enum values 0 to 12.
	/// </summary>
	[Tooltip("01:闘技場デイリー\n02:闘技場毎時\n03:グラードデイリー\n04:グラード毎時\n"
	+"05:全聖闘士合計\n06:グラードチーム\n07:上位5位の聖闘士\n08:聖闘士のレア度合計\n"
	+"09:ギルドポイント\n10:レイドバトル\n"
	+"11:討伐回数\n12:コイン獲得数\n13:経験値獲得数")]
	[SerializeField] private TabsText[] m_tabs_text;						// タブのテキスト情報

	// タブリスト
	[SerializeField] private GameObject m_arena_tab;						// 闘技場タブ
	/// <summary>
	/// The tab-group objects are switched off together by resetAllTabActive, and then one is
	/// switched on by its main-tab handler. The two lines below hold the power, guild and cave
	/// groups.
	/// </summary>
	[SerializeField] private GameObject m_grand_arena_tab;					// グラードタブ

	[SerializeField] private GameObject m_power_tab;						// パワータブ
	[SerializeField] private GameObject m_guild_tab;						// ギルドタブ
	[SerializeField] private GameObject m_cave_tab;							// 洞窟タブ

	// リスト
	[SerializeField] private MenuRankingInfoPlate m_info_plate_prefab;		// 一覧プレハブ
	/// <summary>
	/// Parent of every plate. Its RectTransform height is recomputed after each rebuild so the
	/// scroll area fits the plate count.
	/// </summary>
	[SerializeField] private Transform	    m_info_list_direction;			// 一覧配置オブジェクト
	[SerializeField] private RectTransform  m_scroll_view;					// スクロールビューオブジェクト
	/// <summary>
	/// Optional. It is checked for null before its value is reset.
	/// </summary>
	[SerializeField] private Scrollbar		m_scroll_bar;					// スクロールバー

	/// <summary>
	/// Holds only the plates that were created successfully, so its Count can be smaller than
	/// RankingList.Count.
	/// </summary>
	private List<MenuRankingInfoPlate> m_info_plate_list = new List<MenuRankingInfoPlate>();	// スクロールする一覧パネルの配列

	/// <summary>
	/// A single instance shared by all tabs. Each reply overwrites its fields, and both the plates
	/// and the player panel read from it.
	/// </summary>
	private RankingDataInfo m_ranking_data_info = new RankingDataInfo();	// ランキングウィンドウ用の順位データ
	
	// プレイヤー情報表示
	[SerializeField] private GameObject m_player_avetar;					// アバター
	/// <summary>
	/// Filled from the user's avatar and team level on every tab, including guild tabs where its
	/// parent object is hidden.
	/// </summary>
	[SerializeField] private DC2.AvatarIcon m_player_avetar_icon;			// アバターアイコン

	[SerializeField] private GameObject m_player_guild;						// ギルド表示
	/// <summary>
	/// Receives the logo value stored in MyGuildId. A coroutine is started on it to hide its frame
	/// image.
	/// </summary>
	[SerializeField] private DC2.CharIcon m_player_guild_icon;				// ギルドのアイコン

	/// <summary>
	/// Hidden in setup and re-shown by setPlayerInfo, but setPlayerInfoCommon makes the final
	/// visibility choice from the two ranks.
	/// </summary>
	[SerializeField] private Image m_transition_icon;						// 順位推移アイコン
	/// <summary>
	/// Element 0 is used when the rank number fell (improved) and element 1 when it rose or the
	/// player dropped out, so the list needs at least two sprites.
	/// </summary>
	[SerializeField] private List<Sprite> m_transition_list = new List<Sprite>();	// 順位推移リスト
	/// <summary>
	/// Shows the previous rank, or the localized out-of-ranking text when MyRankLast is 0.
	/// </summary>
	[SerializeField] private Text m_transition_text;						// 順位推移テキスト			前回の順位情報
	/// <summary>
	/// Shows the absolute rank change, for example 3 when moving from 10 to 7.
	/// </summary>
	[SerializeField] private Text m_transition_diff_text;					// 順位推移テキスト_si		前回と今回の差

	/// <summary>
	/// Used only for ranks 4 and above. Ranks 1 to 3 show an image instead, and rank 0 shows the
	/// out-of-ranking text.
	/// </summary>
	[SerializeField] private Text m_player_rank_text;						// 順位表示テキスト			今回の順位情報
	[SerializeField] private Text m_player_rank_out_text;					// 順位表示テキスト_圏外		今回の順位情報_圏外
	/// <summary>
	/// Takes its sprite from m_ranking_list for ranks 1 to 3.
	/// </summary>
	[SerializeField] private Image m_player_rank_image;						// 順位表示イメージ			今回の順位情報_金・銀・銅
	/// <summary>
	/// Rank 1 uses element 0, rank 2 uses element 1 and rank 3 uses element 2, so three sprites are
	/// needed.
	/// </summary>
	[SerializeField] private List<Sprite> m_ranking_list = new List<Sprite>();		// 順位表示イメージリスト

	[SerializeField] private Text m_player_name_text;						// 名前表示テキスト
	[SerializeField] private Text m_player_guild_name_text;					// ギルド名表示テキスト
	[SerializeField] private Text m_player_power_info_text;					// ポイント説明テキスト
	[SerializeField] private Text m_player_power_num_text;					// ポイント表示テキスト

	/// <summary>
	/// Shown only in the no-guild layout of the guild tabs, where it replaces the guild name.
	/// </summary>
	[SerializeField] private GameObject m_no_guild_name_text;				// ギルド名_圏外			ギルド名の表示用テキスト(圏外表示)
	
	[SerializeField] private GameObject m_player_name_plate;				// ネームプレート			名前表示プレート
	[SerializeField] private GameObject m_player_guild_name_plate;			// ギルド名プレート			ギルド名表示プレート
	[SerializeField] private GameObject m_player_power_plate;				// パワープレート			ポイント表示プレート
	[SerializeField] private GameObject m_player_rank_transition_plate;		// 順位推移プレート			順位情報プレート
	/// <summary>
	/// Shown on guild tabs when MyGuildId is 0 and the team level meets the guild unlock level.
	/// </summary>
	[SerializeField] private GameObject m_no_guild_message;					// ギルド所属無し表示用メッセージ
	/// <summary>
	/// Its Text is filled once in setup with the guild unlock level, and it is shown on guild tabs
	/// when the team level is below that level.
	/// </summary>
	[SerializeField] private GameObject m_lock_guild_message;				// チームレベルが足りない場合のメッセージ

	// 文字情報の変更
	[SerializeField] private Text m_ranking_window_title;					// ウィンドウタイトル
	/// <summary>
	/// Filled by applyTabInfo from the current tab's tab_info_title.
	/// </summary>
	[SerializeField] private Text m_ranking_info_title;						// インフォタイトル
	/// <summary>
	/// Filled by applyTabInfo from the current tab's tab_info_explanation.
	/// </summary>
	[SerializeField] private Text m_ranking_info_explanation;				// インフォ説明文


	// ************************************************************
	// プロパティ
	// ************************************************************

	// ************************************************************
	//　終了時の処理
	// ************************************************************
	public OnFinishedEvent OnFinished{
		// Passes straight through to the stored Arg, so assigning here also replaces the event on
		// the caller's Arg object.
		get{ return m_arg.OnFinished; }
		set{ m_arg.OnFinished = value; }
	}

	// ************************************************************
	//　ランキングウィンドウ用の順位データ
	// ************************************************************
	public RankingDataInfo RankingData{
		// Read by the plates through GetListData and by setPlayerInfo. Assigning it does not
		// redraw anything by itself.
		get{ return m_ranking_data_info; }
		set{ m_ranking_data_info = value; }
	}
	
	// ************************************************************
	// 現在のタブ
	// ************************************************************
	public TabType Tab{
		// Changed only by setArg and the sub-tab handlers. applyTabInfo, CategoryPoint and
		// setPlayerInfo all index or switch on this value.
		get{ return m_tab; }
		private set{ m_tab = value; }
	}

	// ************************************************************
	// ポイント名
	// ************************************************************
	public string CategoryPoint{
		// Looks up the point label for the current tab, for example element 8's value_name when
		// Tab is GUILD_POINT.
		get{ return LocalizeTable.GetText(m_tabs_text[(int)Tab].value_name); }
	}
	
	// ************************************************************
	// ウィンドウの生成
	// ************************************************************
	public static MenuRankingWindow Instantiate(Arg arg){
		// Unity runs Awake inside this Instantiate call, so the window is already parented under
		// the front UI object before setArg runs.
		MenuRankingWindow ret = ((GameObject)Instantiate(Resources.Load(PREFAB_PATH))).GetComponent<MenuRankingWindow>();
		// Must come before setup, because setup opens the tab named by Tab, and setArg is what
		// copies it from arg.
		ret.setArg(arg);
		// setup ends by opening a tab, so the first ranking request is already started when this
		// method returns.
		ret.setup();
		return ret;
	}

	// ************************************************************
	// ウィンドウの初期化
	// ************************************************************
	private void setup(){

		// プレイヤー情報表示
		m_player_avetar.SetActive( false );							// アバター
		// Every player-panel element is hidden first. Nothing is shown until a reply arrives and
		// setPlayerInfo decides the layout for that tab.
		m_player_guild.SetActive( false );							// ギルド表示
		m_transition_icon.gameObject.SetActive( false );			// 順位推移アイコン
		m_player_rank_transition_plate.SetActive( false );			// 順位推移プレート			順位情報プレート

		m_player_rank_text.gameObject.SetActive( false );			// 順位表示テキスト			今回の順位情報
		m_player_rank_out_text.gameObject.SetActive( false );		// 順位表示テキスト_圏外
		m_player_rank_image.gameObject.SetActive( false );			// 順位表示イメージ			今回の順位情報_金・銀・銅

		m_player_name_plate.SetActive( false );						// ネームプレート			名前表示プレート
		m_player_guild_name_plate.SetActive( false );				// ギルド名プレート			ギルド名表示プレート
		m_player_power_plate.SetActive( false );					// パワープレート			ポイント表示プレート
		m_no_guild_message.SetActive( false );						// ギルド所属無し表示用メッセージ
		m_lock_guild_message.SetActive( false );					// チームレベルが足りない場合のメッセージ

		// ギルドのデイリーランキングはチームレベルにより表示切替様の分岐があるため、初期化時にセット
		Text message_text = m_lock_guild_message.GetComponent<Text>();
		// The message is built here once because the unlock level does not change while the window
		// is open. It is skipped if the object has no Text component.
		if( message_text ){
			// The same unlock value is compared with the team level in setPlayerInfo's guild
			// branch.
			int unlock_level = GameConstParameter.GetInstance().UserUnlock.Unlocks[GameConstParameter.UserUnlockType.UserUnlockIndex.GUILD];
			message_text.text = LocalizeTable.GetText( "RANKING_GUILD_TEMA_LEVEL_ANNOUNCE", unlock_level );
		}

		// The call after this opens the initial main tab, which starts its first sub-tab request.
		m_no_guild_name_text.SetActive( false );					// ギルド名表示_圏外


		// 初期状態
		applyCategory( Tab );
	}

	// ************************************************************
	// 一覧表示の生成
	// ************************************************************
	private void setRankingInfoPlate(){
		// Counted before deleteRankingInfoPlate runs. The plate rebuild reads RankingList only,
		// and that method does not change it.
		int list_num = RankingData.RankingList.Count;						// リスト数
		// The plate objects from any earlier reply are destroyed here before the list is rebuilt.
		deleteRankingInfoPlate();											// 初期化
		// Each plate gets its list index and this window, so it can fetch its row through
		// GetListData(i).
		for( int i=0; i<list_num; i++ ){
			// A null result from MenuRankingInfoPlate.Instantiate is skipped, and that row gets no
			// plate.
			MenuRankingInfoPlate plate = MenuRankingInfoPlate.Instantiate( new MenuRankingInfoPlate.Arg( this, i ) );
			if( plate ){
				// The "00" format pads to two digits, so index 5 is named RankingInfo_05. Index
				// 123 keeps all three digits.
				plate.gameObject.name = "RankingInfo_" + i.ToString("00");	// オブジェクト名
				// Passing false keeps the plate's local layout values instead of preserving its
				// world position under the new parent.
				plate.transform.SetParent( m_info_list_direction, false );	// 一覧配置オブジェクトの子に
				// Only plates that were actually created are tracked, so deleteRankingInfoPlate
				// destroys exactly these.
				m_info_plate_list.Add( plate );								// リスト数分,Fileの情報をリストに追加
			}
		}

		//　ロック時のランキング表示用
		RectTransform list_direction_rect = m_info_list_direction.GetComponent<RectTransform>();
		// The content height is set only when the list object has a RectTransform.
		if( list_direction_rect ){
			Vector2 rect = list_direction_rect.sizeDelta;					// RectTransformの取得
			// Reserves 100 units plus 100 per created plate. For example, 20 plates give a height
			// of 2100, and an empty list gives 100.
			rect.y = 100 + m_info_plate_list.Count * 100;					// ここのYをリストの枚数に合わせて調整
			list_direction_rect.sizeDelta = rect;							// RectTransformの反映
		}

		// Sets the scrollbar to the 1.0 end of its 0 to 1 range, so every rebuilt list starts from
		// the same scroll position.
		if( m_scroll_bar ){
			m_scroll_bar.value = 1.0f;
		}
	}
	
	// ************************************************************
	// 一覧表示の削除
	// ************************************************************
	private void deleteRankingInfoPlate(){
		// 一覧表示削除
		for( int i=0; i<m_info_plate_list.Count; i++ ){
			// Unity defers the actual destruction until later in the frame, but the list is
			// cleared at once, so new plates can be added right away.
			Destroy( m_info_plate_list[i].gameObject );
		}
		// Clearing stops a second call from destroying the same objects again.
		m_info_plate_list.Clear();
	}
	
	// ************************************************************
	// プレイヤー情報の表示
	// ************************************************************
	private void setPlayerInfo(){
		// The switch covers all 13 tabs in three groups: arena, power and cave, and guild. Each
		// group sets its own visibility and then calls setPlayerInfoCommon, which re-decides the
		// rank widgets and the transition icon from the ranks.
		switch ( Tab ) {
			case TabType.ARENA_DAILY:			// 闘技場ディリー
			case TabType.ARENA_HOURLY:			// 闘技場アワリー
			case TabType.G_ARENA_DAILY:			// グラードディリー
			case TabType.G_ARENA_HOURLY:		// グラードアワリー
				// Arena and grand arena show the avatar and name plate but no power plate. All
				// three rank widgets are switched on here, and setPlayerInfoCommon then keeps only
				// one.
				m_player_avetar.SetActive( true );										// アバター
				m_player_guild.SetActive( false );										// ギルド表示
				m_transition_icon.gameObject.SetActive( true );							// 順位推移アイコン
				m_player_rank_text.gameObject.SetActive( true );						// 順位表示テキスト
				m_player_rank_out_text.gameObject.SetActive( true );					// 順位表示テキスト_圏外
				m_player_rank_image.gameObject.SetActive( true );						// 順位表示イメージ
				m_player_rank_transition_plate.SetActive( true );						// 順位推移プレート
				m_player_name_plate.SetActive( true );									// ネームプレート
				m_player_guild_name_plate.SetActive( false );							// ギルド名プレート
				m_player_power_plate.SetActive( false );								// パワープレート
				m_no_guild_message.SetActive( false );									// ギルド所属無し表示用メッセージ
				m_lock_guild_message.SetActive( false );								// チームレベルが足りない場合のメッセージ

				m_no_guild_name_text.SetActive( false );								// ギルド名表示_圏外

				setPlayerInfoCommon();													// プレイヤー情報共通の表示
				break;
			// Power and cave tabs use the arena layout plus the power plate, which shows MyValue
			// with the tab's my_value_name label.
			case TabType.POWER_ALL_SAINT:		// 聖闘士パワー
			case TabType.POWER_G_ARENA:			// グラード
			case TabType.POWER_SAINT_TOP5:		// TOP5
			case TabType.POWER_SAINT_STAR:		// レア度合計
			case TabType.CAVE_RAID:				// 洞窟のレイドバトル
			case TabType.CAVE_COIN:				// 洞窟のコイン
			case TabType.CAVE_POT:				// 洞窟の煉獄石
				// Same visibility as the arena group except for the power plate being shown.
				m_player_avetar.SetActive( true );										// アバター
				m_player_guild.SetActive( false );										// ギルド表示
				m_transition_icon.gameObject.SetActive( true );							// 順位推移アイコン
				m_player_rank_text.gameObject.SetActive( true );						// 順位表示テキスト
				m_player_rank_out_text.gameObject.SetActive( true );					// 順位表示テキスト_圏外
				m_player_rank_image.gameObject.SetActive( true );						// 順位表示イメージ
				m_player_rank_transition_plate.SetActive( true );						// 順位推移プレート
				m_player_name_plate.SetActive( true );									// ネームプレート
				m_player_guild_name_plate.SetActive( false );							// ギルド名プレート
				m_player_power_plate.SetActive( true );									// パワープレート
				m_no_guild_message.SetActive( false );									// ギルド所属無し表示用メッセージ
				m_lock_guild_message.SetActive( false );								// チームレベルが足りない場合のメッセージ

				m_no_guild_name_text.SetActive( false );								// ギルド名表示_圏外

				// 共通表示
				m_player_power_info_text.text = LocalizeTable.GetText( m_tabs_text[(int)Tab].my_value_name );
				m_player_power_num_text.text = RankingData.MyValue.ToString();

				setPlayerInfoCommon();													// プレイヤー情報共通の表示
				break;
			// Guild tabs drop the avatar and name plate and pick between two layouts based on
			// MyGuildId.
			case TabType.GUILD_POINT:			// ギルドポイント
			case TabType.GUILD_RIAD_POINT:		// レイドバトル
				// The avatar icon is still filled later by setPlayerInfoCommon even though its
				// parent is hidden here.
				m_player_avetar.SetActive( false );										// アバター
				m_transition_icon.gameObject.SetActive( true );							// 順位推移アイコン
				m_player_name_plate.SetActive( false );									// ネームプレート

				// MyGuildId is 0 when the reply's myGuildId was 0; the readers write 0 in that
				// case.
				if (RankingData.MyGuildId == 0){
					// ギルド所属無し

					m_player_rank_transition_plate.SetActive(false);					// 順位推移プレート
					m_player_guild.SetActive( false );									// ギルド表示
					m_player_rank_text.gameObject.SetActive( false );					// 順位表示テキスト
					m_player_rank_out_text.gameObject.SetActive( false );				// 順位表示テキスト_圏外
					m_player_rank_image.gameObject.SetActive( false );					// 順位表示イメージ
					m_player_guild_name_plate.SetActive( false );						// ギルド名プレート

					// ギルドのデイリーランキングはチームレベルにより表示切替様の分岐があるため追加
					int unlock_level = GameConstParameter.GetInstance().UserUnlock.Unlocks[GameConstParameter.UserUnlockType.UserUnlockIndex.GUILD];
					// Compared with the unlock level to choose the message. With an unlock level
					// of 10, a team level of 8 shows the lock message and 12 shows the no-guild
					// message.
					int team_level = GameParameter.GetInstance().UserInfo.TeamLevel;
					if( team_level < unlock_level ){
						m_no_guild_message.SetActive( false );							// ギルド所属無し表示用メッセージ
						m_lock_guild_message.SetActive( true );							// チームレベルが足りない場合のメッセージ
					} else {
						m_no_guild_message.SetActive( true );							// ギルド所属無し表示用メッセージ
						m_lock_guild_message.SetActive( false );						// チームレベルが足りない場合のメッセージ
					}

					// パワー表示用(ギルド所属無し) ギルド名側でポイント表示を行う為、こちらはダミー表示
					m_no_guild_name_text.SetActive( true );								// ギルド名表示_圏外
					m_player_power_plate.SetActive( true );								// パワープレート
					// The power plate shows the out-of-ranking text instead of a number when there
					// is no guild.
					m_player_power_num_text.text = LocalizeTable.GetText( "RANNING_OUT_NUMBER" );	// 圏外表示

				} else {
					// ギルド所属有り
					m_player_rank_transition_plate.SetActive( true );					// 順位推移プレート
					m_player_guild.SetActive( true );									// ギルド表示
					m_player_rank_text.gameObject.SetActive( true );					// 順位表示テキスト
					m_player_rank_out_text.gameObject.SetActive( true );				// 順位表示テキスト_圏外
					m_player_rank_image.gameObject.SetActive( true );					// 順位表示イメージ
					m_player_guild_name_plate.SetActive( true );						// ギルド名プレート
					m_no_guild_message.SetActive( false );								// ギルド所属無し表示用メッセージ
					m_lock_guild_message.SetActive( false );							// チームレベルが足りない場合のメッセージ
					
					// パワー表示用(ギルド所属有り)ギルド名側でポイント表示を行う為、こちらは非表示
					m_no_guild_name_text.SetActive( false );
					m_player_power_plate.SetActive( false );

					// ギルドアイコンの表示切替
					m_player_guild_icon.IconId = RankingData.MyGuildId;
					// Started on the icon itself rather than on this window, so the coroutine's
					// lifetime follows the icon object.
					m_player_guild_icon.StartCoroutine(hiddenFrame(m_player_guild_icon));
					m_player_guild_name_text.text = RankingData.MyGuildName;			// ギルド名
					// Written even though the power plate is hidden in this layout, so the text is
					// already current if the plate is shown again.
					m_player_power_num_text.text = RankingData.MyValue.ToString();		// ポイント
				}

				// 共通表示
				m_player_power_info_text.text = LocalizeTable.GetText( m_tabs_text[(int)Tab].my_value_name );	// ポイント説明

				// Runs last so that its rank and transition visibility replaces what this branch
				// set.
				setPlayerInfoCommon();													// プレイヤー情報共通の表示
				break;
		}
	}

	// ************************************************************
	//　プレイヤー情報共通の表示
	// ************************************************************
	private void setPlayerInfoCommon(){

		// Avatar, level and nickname come from the global user info, not from the reply.
		m_player_avetar_icon.IconId = GameParameter.GetInstance ().UserInfo.Avatar;			// アバター
		m_player_avetar_icon.Level = GameParameter.GetInstance ().UserInfo.TeamLevel;		// レベル
		m_player_name_text.text = GameParameter.GetInstance().UserInfo.Nickname;			// ネームプレート

		// 現在順位が圏外の場合は今回の順位情報の位置に圏外表示
		if( RankingData.MyRank == 0 ){
			// Rank 0 means outside the ranking, so only the out-of-ranking text is shown.
			m_player_rank_text.gameObject.SetActive( false );								// 今回の順位情報
			m_player_rank_out_text.gameObject.SetActive( true );							// 今回の順位情報_圏外
			m_player_rank_image.gameObject.SetActive( false );								// 今回の順位情報_金・銀・銅
		} else if( RankingData.MyRank <= 3 ){
			// Ranks 1 to 3 show a medal image instead of a number.
			m_player_rank_text.gameObject.SetActive( false );								// 今回の順位情報
			m_player_rank_out_text.gameObject.SetActive( false );							// 今回の順位情報_圏外
			// MyRank - 1 turns rank 1, 2 or 3 into sprite index 0, 1 or 2.
			m_player_rank_image.sprite = m_ranking_list[RankingData.MyRank-1];				// 今回の順位情報_金・銀・銅
			m_player_rank_image.gameObject.SetActive( true );
		} else {
			// Ranks 4 and above are shown as plain numbers, for example 15 as "15".
			m_player_rank_text.text = RankingData.MyRank.ToString();						// 今回の順位情報
			m_player_rank_text.gameObject.SetActive( true );
			m_player_rank_out_text.gameObject.SetActive( false );							// 今回の順位情報_圏外
			m_player_rank_image.gameObject.SetActive( false );								// 今回の順位情報_金・銀・銅
		}

		//　前回の順位が圏外の場合は推移アイコンを表示しない
		if( RankingData.MyRankLast == 0 ){

			// No previous rank: the previous-rank text shows the out-of-ranking label, and both
			// the icon and the difference are hidden.
			m_transition_text.text = LocalizeTable.GetText( "RANNING_OUT_NUMBER" );			// 前回の順位情報
			m_transition_icon.gameObject.SetActive( false );								// 順位推移アイコン
			m_transition_diff_text.gameObject.SetActive( false );							// 順位推移差

		} else {

			// The previous rank is shown as a number whenever it is non-zero.
			m_transition_text.text = RankingData.MyRankLast.ToString();						// 前回の順位位置明にセット

			// 圏外表示
			if( RankingData.MyRank == 0 ){
				// Dropping out of the ranking from a ranked position shows the same sprite used
				// when the rank number rises, with no difference number.
				m_transition_icon.sprite = m_transition_list[1];							// 下降推移
				m_transition_icon.gameObject.SetActive( true );								// 順位推移アイコン
				m_transition_diff_text.gameObject.SetActive( false );						// 順位推移差

			// 前回と今回の順位変動なし
			} else if( RankingData.MyRank ==  RankingData.MyRankLast ){
				// An unchanged rank shows no icon and no difference.
				m_transition_icon.gameObject.SetActive( false );							// 順位推移アイコン
				m_transition_diff_text.gameObject.SetActive( false );						// 順位推移差

			// 前回と今回の順位変動あり
			} else {
				// A negative value means the rank number fell. For example, last 10 and now 7
				// gives -3.
				int calc = RankingData.MyRank - RankingData.MyRankLast;						// 順位変動
				// A negative change picks sprite 0 and a positive one picks sprite 1. For example,
				// last 5 and now 8 gives +3 and sprite 1.
				m_transition_icon.sprite = m_transition_list[((calc < 0 ) ? 0 : 1)];		// 推移アイコン

				m_transition_icon.gameObject.SetActive( true );								// 順位推移アイコン
				// The absolute value is shown, so both -3 and +3 display "3".
				m_transition_diff_text.text = Mathf.Abs(calc).ToString();					// 順位推移差
				m_transition_diff_text.gameObject.SetActive( true );						// 順位推移差

			}

		}
	}


	
	// ************************************************************
	// リスト情報からランキングリスト情報を渡す
	// ************************************************************
	public RankingDataInfo.ListData GetListData(int index){

		// No bounds check here: an index outside RankingList throws ArgumentOutOfRangeException
		// from the List indexer.
		return RankingData.RankingList[index];
	}

	// ************************************************************
	// ウィンドウの破棄
	// ************************************************************
	public static void Destroy(MenuRankingWindow arg){
		// Destroys the whole GameObject, not just this component. OnCloseEnd's Destroy(this)
		// resolves to this overload because MenuRankingWindow is a more specific parameter type
		// than Object, and Unity then calls OnDestroy, which invokes OnFinished.
		Destroy(arg.gameObject);
	}


	// ************************************************************
	//  ウィンドウの存在が生成される際に呼ばれる(表示非表示関係なし)
	// ************************************************************
	public void Awake(){
		
		// Reparenting happens in Awake, before setArg and setup run. If there is no front object,
		// the window stays where Instantiate placed it.
		GameObject parent = ResidentUI2D.GetFrontGameObject();
		if( parent ){
			// Passing false keeps the prefab's local layout instead of preserving its world
			// position.
			transform.SetParent (parent.transform, false);
		}
		
	}

	// ************************************************************
	//  ウィンドウ自身が非表示でゲームから取り除かれる時呼ばれる
	// ************************************************************
	public void OnDestroy(){

		// 終了時のコールを走らせる
		OnFinished.Invoke();
	}

	// ************************************************************
	//  ウィンドウが完全に開かれた際に呼ばれる (アニメーションが実行されれば、アニメーション終了後に呼ばれる)
	// ************************************************************
	public void OnOpenEnd(){

	}

	// ************************************************************
	//  ウィンドウが完全に閉じられた際に呼ばれる (アニメーションが実行されれば、アニメーション終了後に呼ばれる)
	// ************************************************************
	public void OnCloseEnd(){
		
		// 終了する
		Destroy (this);
	}

	// ************************************************************
	//  ウィンドウの閉じる操作が行われた際に呼ばれる
	// ************************************************************
	public void OnClose(){

		// キャンセル音の再生
		CommonSE.PlayCancel ();

		// 終了演出（ディゾルブ）開始
		startFadeout ();
	}


	//　****************************************************
	//　ボタンUI
	//　****************************************************
	
	//	タブボタンを全て非表示
	public void resetAllTabActive(){
		// Hides all five tab groups. Each main-tab handler calls this before showing its own
		// group, so only one group is visible afterwards.
		m_arena_tab.SetActive(false);
		m_grand_arena_tab.SetActive(false);
		m_power_tab.SetActive(false);
		m_guild_tab.SetActive(false);
		m_cave_tab.SetActive(false);
	}

	//---------------------------------
	// 闘技場メインタブが押された		Button
	//---------------------------------
	public void OnArenaTabClicked(){
	 	// Also reached from applyCategory for both arena tabs, so opening the window on
	 	// ARENA_HOURLY still ends on the daily sub-tab.
	 	DebugLog.Use9523("OnArenaTabClicked", DebugLog.Level.INFO);
		
		// 初期化
		resetAllTabActive();

		// メインタブ表示
		m_arena_tab.SetActive(true);

		// デイリータブ表示
		OnArenaDailyTabClicked();
	}


	//---------------------------------
	// グラードメインタブが押された		Button
	//---------------------------------
	public void OnGrandArenaTabClicked(){
	 	DebugLog.Use9523("OnGrandArenaTabClicked", DebugLog.Level.INFO);

		// 初期化
		resetAllTabActive();

		// メインタブ表示
		m_grand_arena_tab.SetActive(true);

		// デイリータブ表示
		OnGrandArenaDailyTabClicked();
	}


	//---------------------------------
	// 闘技場デイリーサブタブが押された		Button
	//---------------------------------
	public void OnArenaDailyTabClicked(){
	 	// Sends mode 0 to ranking/arena. The plates are removed before the request, while the
	 	// player panel keeps its old values until setPlayerInfo runs on success.
	 	DebugLog.Use9523("OnArenaTabDailyClicked", DebugLog.Level.INFO);

		// 一覧表示削除
		deleteRankingInfoPlate();

		// 取得するランキングの設定
		Tab = TabType.ARENA_DAILY;

		//　タブの文字情報変更
		applyTabInfo( Tab );

		// 順位表示を作る内容
		StartCoroutine( procSyncRankingArena( 0 ) );

		// 再生
		CommonSE.PlaySelect ();
	}


	//---------------------------------
	// 闘技場アワリーサブタブが押された		Button
	//---------------------------------
	public void OnArenaHourlyTabClicked(){
	 	// Same sequence as the daily handler, but sends mode 1 to ranking/arena.
	 	DebugLog.Use9523("OnArenaTabHourlyClicked", DebugLog.Level.INFO);

		// 一覧表示削除
		deleteRankingInfoPlate();

		// 取得するランキングの設定
		Tab = TabType.ARENA_HOURLY;

		//　タブの文字情報変更
		applyTabInfo( Tab );

		// 順位表示を作る内容
		StartCoroutine( procSyncRankingArena( 1 ) );

		// 再生
		CommonSE.PlaySelect ();
	}


	//---------------------------------
	// グラードデイリーサブタブが押された		Button
	//---------------------------------
	public void OnGrandArenaDailyTabClicked(){
	 	// Sends mode 0 to ranking/grandArena. The hourly handler below sends 1.
	 	DebugLog.Use9523("OnGrandArenaTabDailyClicked", DebugLog.Level.INFO);
		
		// 一覧表示削除
		deleteRankingInfoPlate();

		// 取得するランキングの設定
		Tab = TabType.G_ARENA_DAILY;

		//　タブの文字情報変更
		applyTabInfo( Tab );

		// 順位表示を作る内容
		StartCoroutine( procSyncRankingGrandArena( 0 ) );

		// 再生
		CommonSE.PlaySelect();
	}


	//---------------------------------
	// グラードアワリーサブタブが押された		Button
	//---------------------------------
	public void OnGrandArenaHourlyTabClicked(){
	 	// Grand arena hourly uses the same endpoint as daily with mode 1.
	 	DebugLog.Use9523("OnGrandArenaTabHourlyClicked", DebugLog.Level.INFO);
		
		// 一覧表示削除
		deleteRankingInfoPlate();

		// 取得するランキングの設定
		Tab = TabType.G_ARENA_HOURLY;

		//　タブの文字情報変更
		applyTabInfo( Tab );

		// 順位表示を作る内容
		StartCoroutine( procSyncRankingGrandArena( 1 ) );

		// 再生
		CommonSE.PlaySelect();
	}


	//---------------------------------
	// パワーメインタブが押された	Button
	//---------------------------------
	public void OnPowerTabClicked(){			
	 	// Selects POWER_ALL_SAINT after showing the power group, whichever power tab applyCategory
	 	// started from.
	 	DebugLog.Use9523("OnPowerTabClicked", DebugLog.Level.INFO);

		// 初期化
		resetAllTabActive();

		// メインタブ表示
		m_power_tab.SetActive(true);

		// デイリータブ表示
		OnPowerAllTabClicked();
	}


	//---------------------------------
	// パワー合計サブタブが押された	Button
	//---------------------------------
	public void OnPowerAllTabClicked(){
	 	// The kind sent equals the enum value minus 4: POWER_ALL_SAINT (4) sends 0 and
	 	// POWER_SAINT_STAR (7) sends 3.
	 	DebugLog.Use9523("OnPowerAllTabClicked", DebugLog.Level.INFO);

		// 一覧表示削除
		deleteRankingInfoPlate();

		// 取得するランキングの設定
		Tab = TabType.POWER_ALL_SAINT;

		//　タブの文字情報変更
		applyTabInfo( Tab );
		
		// 順位表示を作る内容
		StartCoroutine( procSyncRankingPower( 0 ));

		// 再生
		CommonSE.PlaySelect();
	}


	//---------------------------------
	// パワーグラードサブタブが押された	Button	
	//---------------------------------
	public void OnPowerGrandArenaTabClicked(){
	 	// Sends kind 1 to ranking/power.
	 	DebugLog.Use9523("OnPowerGrandArenaTabClicked", DebugLog.Level.INFO);
		
		// 一覧表示削除
		deleteRankingInfoPlate();

		// 取得するランキングの設定
		Tab = TabType.POWER_G_ARENA;

		//　タブの文字情報変更
		applyTabInfo( Tab );
		
		// 順位表示を作る内容
		StartCoroutine( procSyncRankingPower( 1 ));

		// 再生
		CommonSE.PlaySelect();
	}


	//---------------------------------
	// パワー上位5名サブタブが押された	Button
	//---------------------------------
	public void OnPowerSaintTopTabClicked(){	
	 	// Sends kind 2 to ranking/power.
	 	DebugLog.Use9523("OnPowerSaintTopTabClicked", DebugLog.Level.INFO);
		
		// 一覧表示削除
		deleteRankingInfoPlate();

		// 取得するランキングの設定
		Tab = TabType.POWER_SAINT_TOP5;

		//　タブの文字情報変更
		applyTabInfo( Tab );
		
		// 順位表示を作る内容
		StartCoroutine( procSyncRankingPower( 2 ));

		// 再生
		CommonSE.PlaySelect();
	}


	//---------------------------------
	// パワーレア度合計サブタブが押された	Button
	//---------------------------------
	public void OnPowerSaintStarTabClicked(){
	 	// Sends kind 3 to ranking/power.
	 	DebugLog.Use9523("OnPowerSaintStarTabClicked", DebugLog.Level.INFO);
		
		// 一覧表示削除
		deleteRankingInfoPlate();

		// 取得するランキングの設定
		Tab = TabType.POWER_SAINT_STAR;

		//　タブの文字情報変更
		applyTabInfo( Tab );
		
		// 順位表示を作る内容
		StartCoroutine( procSyncRankingPower( 3 ));

		// 再生
		CommonSE.PlaySelect();
	}


	//---------------------------------
	// ギルドメインタブが押された	Button
	//---------------------------------
	public void OnGuildTabClicked(){		
	 	// Shows the guild group and falls through to the guild-point sub-tab.
	 	DebugLog.Use9523("OnGuildTabClicked", DebugLog.Level.INFO);
		
		// 初期化
		resetAllTabActive();

		// メインタブ表示
		m_guild_tab.SetActive(true);

		// The guild main tab always lands on GUILD_POINT, so applyCategory on GUILD_RIAD_POINT
		// also opens the guild-point ranking.
		OnGuildPointTabClicked();
	}

	//---------------------------------
	// パワーギルドポイントサブタブが押された		Button
	//---------------------------------
	public void OnGuildPointTabClicked(){
	 	// Sends an empty request object to ranking/guild. No mode or kind is set.
	 	DebugLog.Use9523("OnGuildPointTabClicked", DebugLog.Level.INFO);
		
		// 一覧表示削除
		deleteRankingInfoPlate();

		// 取得するランキングの設定
		Tab = TabType.GUILD_POINT;

		//　タブの文字情報変更
		applyTabInfo( Tab );

		// 順位表示を作る内容
		StartCoroutine( procSyncRankingGuild() );

		// 再生
		CommonSE.PlaySelect();
	}


	//---------------------------------
	// レイドバトルサブタブが押された	Button
	//---------------------------------
	public void OnGuildRaidPointTabClicked(){
	 	// Uses the separate ranking/raid endpoint with an empty request object.
	 	DebugLog.Use9523("OnGuildRaidPointTabClicked", DebugLog.Level.INFO);
		
		// 一覧表示削除
		deleteRankingInfoPlate();

		// 取得するランキングの設定
		Tab = TabType.GUILD_RIAD_POINT;

		//　タブの文字情報変更
		applyTabInfo( Tab );

		// 順位表示を作る内容
		StartCoroutine( procSyncRankingGuildRaid() );

		// 再生
		CommonSE.PlaySelect();
	}


	//---------------------------------
	// 洞窟メインタブが押された	Button
	//---------------------------------
	public void OnCaveTabClicked(){		
	 	// Shows the cave group and falls through to the CAVE_RAID sub-tab.
	 	DebugLog.Use9523("OnCaveTabClicked", DebugLog.Level.INFO);
		
		// 初期化
		resetAllTabActive();

		// メインタブ表示
		m_cave_tab.SetActive(true);

		// Cave tabs opened through applyCategory all end on CAVE_RAID.
		OnCaveRaidTabClicked();
	}


	//---------------------------------
	// 洞窟パルティータブが押された		Button
	//---------------------------------
	public void OnCaveRaidTabClicked(){
	 	// The kind sent equals the enum value minus 10: CAVE_RAID (10) sends 0, CAVE_COIN 1 and
	 	// CAVE_POT 2.
	 	DebugLog.Use9523("OnCaveRaidTabClicked", DebugLog.Level.INFO);
		
		// 一覧表示削除
		deleteRankingInfoPlate();

		// 取得するランキングの設定
		Tab = TabType.CAVE_RAID;

		//　タブの文字情報変更
		applyTabInfo( Tab );

		// 順位表示を作る内容
		StartCoroutine( procSyncRankingCave( 0 ) );

		// 再生
		CommonSE.PlaySelect();
	}


	//---------------------------------
	// 洞窟コインタブが押された		Button
	//---------------------------------
	public void OnCaveCoinTabClicked(){
	 	// Sends kind 1 to ranking/cave.
	 	DebugLog.Use9523("OnCaveCoinTabClicked", DebugLog.Level.INFO);
		
		// 一覧表示削除
		deleteRankingInfoPlate();

		// 取得するランキングの設定
		Tab = TabType.CAVE_COIN;

		//　タブの文字情報変更
		applyTabInfo( Tab );

		// 順位表示を作る内容
		StartCoroutine( procSyncRankingCave( 1 ) );

		// 再生
		CommonSE.PlaySelect();
	}


	//---------------------------------
	// 洞窟煉獄の石タブが押された	Button
	//---------------------------------
	public void OnCavePotTabClicked(){			
	 	// Sends kind 2 to ranking/cave.
	 	DebugLog.Use9523("OnCavePotTabClicked", DebugLog.Level.INFO);
		
		// 一覧表示削除
		deleteRankingInfoPlate();

		// 取得するランキングの設定
		Tab = TabType.CAVE_POT;

		//　タブの文字情報変更
		applyTabInfo( Tab );

		// 順位表示を作る内容
		StartCoroutine( procSyncRankingCave( 2 ) );

		// 再生
		CommonSE.PlaySelect();
	}


	//　****************************************************
	//　ハッド通信処理
	//　****************************************************

	//---------------------------------
	// 闘技場ランキングHTTP通信処理
	//---------------------------------
	private IEnumerator<object> procSyncRankingArena( int mode ){

		// jsonrec is passed to HTTPConnection.Run and captured by the OnSuccess delegate, which
		// reads that same instance.
		ApiArrowRankingArenaSend.JSONData jsonsend		= new ApiArrowRankingArenaSend.JSONData();
		ApiArrowRankingArenaReceive.JSONData jsonrec	= new ApiArrowRankingArenaReceive.JSONData();

		// 送信
		jsonsend.mode = mode;

		// 通信を行う
		HTTPConnection http = HTTPConnection.Run ("ranking/arena", jsonsend, jsonrec);
		// The order is required: the reader refills RankingData, setRankingInfoPlate builds plates
		// from RankingList, and setPlayerInfo reads the rank fields just written.
		http.OnSuccess.AddListener(delegate( HTTPConnection y ) {

			// 受信
			readRankingArena( jsonrec );

			// リストの情報を作る
			setRankingInfoPlate();

			//　プレイヤーの情報を作る
			setPlayerInfo();


			 
		} );
		// On error only a log line is written. The plates stay deleted and the player panel keeps
		// its previous content.
		http.OnError.AddListener( delegate( HTTPConnection x ) {
			DebugLog.Use9538("ranking/arena OnError", DebugLog.Level.INFO);
		});
		// The coroutine ends on its first step. It only registers listeners and does not wait for
		// the reply.
		yield break;
	}
	
	//---------------------------------
	// グランドランキングHTTP通信処理
	//---------------------------------
	private IEnumerator<object> procSyncRankingGrandArena( int mode ){

		// Same pattern as the arena request, using the grand-arena send and receive types.
		ApiArrowRankingGrandArenaSend.JSONData jsonsend		= new ApiArrowRankingGrandArenaSend.JSONData();
		ApiArrowRankingGrandArenaReceive.JSONData jsonrec	= new ApiArrowRankingGrandArenaReceive.JSONData();

		// 送信
		jsonsend.mode = mode;

		// 通信を行う
		HTTPConnection http = HTTPConnection.Run ("ranking/grandArena", jsonsend, jsonrec);
		// Read, then build plates, then draw the player panel, in that order.
		http.OnSuccess.AddListener(delegate( HTTPConnection y ) {
			 
			// 受信
			readRankingGrandArena( jsonrec );

			// リストの情報を作る
			setRankingInfoPlate();

			//　プレイヤーの情報を作る
			setPlayerInfo();


		} );
		// Logged only. The screen keeps the cleared list.
		http.OnError.AddListener( delegate( HTTPConnection x ) {
			DebugLog.Use9538("ranking/grandArena OnError", DebugLog.Level.INFO);
		});
		yield break;
	}

	//---------------------------------
	// パワーランキングHTTP通信処理
	//---------------------------------
	private IEnumerator<object> procSyncRankingPower( int kind ){

		// The kind chosen by the sub-tab handler selects which power ranking the server returns.
		ApiArrowRankingPowerSend.JSONData jsonsend		= new ApiArrowRankingPowerSend.JSONData();
		ApiArrowRankingPowerReceive.JSONData jsonrec	= new ApiArrowRankingPowerReceive.JSONData();

		// 送信
		jsonsend.kind = kind;

		// 通信を行う
		HTTPConnection http = HTTPConnection.Run ("ranking/power", jsonsend, jsonrec);
		// readRankingPower also sets MyValue, which the power branch of setPlayerInfo displays.
		http.OnSuccess.AddListener(delegate( HTTPConnection y ) {
			 
			// 受信
			readRankingPower( jsonrec );

			// リストの情報を作る
			setRankingInfoPlate();

			//　プレイヤーの情報を作る
			setPlayerInfo();

		} );
		// Logged only. The screen keeps the cleared list.
		http.OnError.AddListener( delegate( HTTPConnection x ) {
			DebugLog.Use9538("ranking/power OnError", DebugLog.Level.INFO);
		});
		yield break;
	}
	
	//---------------------------------
	// ギルドランキングHTTP通信処理
	//---------------------------------
	private IEnumerator<object> procSyncRankingGuild(){

		// The send object is left with its default contents, because the guild ranking takes no
		// parameter here.
		ApiArrowRankingGuildSend.JSONData jsonsend		= new ApiArrowRankingGuildSend.JSONData();
		ApiArrowRankingGuildReceive.JSONData jsonrec	= new ApiArrowRankingGuildReceive.JSONData();

		// 通信を行う
		HTTPConnection http = HTTPConnection.Run ("ranking/guild", jsonsend, jsonrec);
		// readRankingGuild sets MyGuildId and MyGuildName, which pick the guild layout in
		// setPlayerInfo.
		http.OnSuccess.AddListener(delegate( HTTPConnection y ) {
			 
			// 受信
			readRankingGuild( jsonrec );

			// リストの情報を作る
			setRankingInfoPlate();

			//　プレイヤーの情報を作る
			setPlayerInfo();


		} );
		http.OnError.AddListener( delegate( HTTPConnection x ) {
			DebugLog.Use9538("ranking/guild OnError", DebugLog.Level.INFO);
		});
		yield break;
	}
	//---------------------------------
	// ギルドレイドランキングHTTP通信処理
	//---------------------------------
	private IEnumerator<object> procSyncRankingGuildRaid(){

		// Raid uses its own send and receive types, but its reply is read into the same
		// guild-style fields.
		ApiArrowRankingRaidSend.JSONData jsonsend		= new ApiArrowRankingRaidSend.JSONData();
		ApiArrowRankingRaidReceive.JSONData jsonrec	= new ApiArrowRankingRaidReceive.JSONData();

		// 通信を行う
		HTTPConnection http = HTTPConnection.Run ("ranking/raid", jsonsend, jsonrec);
		// Same read, plates, player-panel order as the guild request.
		http.OnSuccess.AddListener(delegate( HTTPConnection y ) {
			 
			// 受信
			readRankingGuildRaid( jsonrec );

			// リストの情報を作る
			setRankingInfoPlate();

			//　プレイヤーの情報を作る
			setPlayerInfo();


		} );
		http.OnError.AddListener( delegate( HTTPConnection x ) {
			DebugLog.Use9538("ranking/raid OnError", DebugLog.Level.INFO);
		});
		yield break;
	}
	
	//---------------------------------
	// ケイブランキングHTTP通信処理
	//---------------------------------
	private IEnumerator<object> procSyncRankingCave( int kind ){

		// kind 0 to 2 selects raid, coin or pot, as set by the cave sub-tab handlers.
		ApiArrowRankingCaveSend.JSONData jsonsend		= new ApiArrowRankingCaveSend.JSONData();
		ApiArrowRankingCaveReceive.JSONData jsonrec		= new ApiArrowRankingCaveReceive.JSONData();

		// 送信
		jsonsend.kind = kind;

		// 通信を行う
		HTTPConnection http = HTTPConnection.Run ("ranking/cave", jsonsend, jsonrec);
		// readRankingCave sets MyValue for the power plate used by the cave tabs.
		http.OnSuccess.AddListener(delegate( HTTPConnection y ) {
			 
			// 受信
			readRankingCave( jsonrec );

			// 順位情報の作成
			setRankingInfoPlate();

			//　プレイヤー情報の作成
			setPlayerInfo();

		} );
		http.OnError.AddListener( delegate( HTTPConnection x ) {
			DebugLog.Use9538("ranking/cave OnError", DebugLog.Level.INFO);
		});
		yield break;
	}
	

	//　****************************************************
	//　ロード処理
	//　****************************************************

	//---------------------------------
	//　闘技場ランキングjsonロード
	//---------------------------------
	private void readRankingArena( ApiArrowRankingArenaReceive.JSONData json ){

		// プレイヤーのランキング情報
		RankingData.MyRank = json.myRank;
		// Both rank fields come straight from the reply. setPlayerInfoCommon treats 0 in either as
		// outside the ranking.
		RankingData.MyRankLast = json.myRankLast;
		// The list is cleared in place, so the List object held by RankingData is reused for every
		// reply.
		RankingData.RankingList.Clear();	// リストクリア

		// 一覧表示
		for( int i = 0; i < json.rankingList.Count; i++ ){
			
			// 一覧表示データの作成
			RankingDataInfo.ListData tmp = new RankingDataInfo.ListData();
			// MyValue and the guild fields are not written by the arena reader. The arena layout
			// does not display them.
			tmp.UserId	= (int)json.rankingList[i].userId;
			tmp.WorldId	= json.rankingList[i].world;
			tmp.Name	= json.rankingList[i].name;			
			tmp.Icon	= json.rankingList[i].icon;			
			tmp.Level	= json.rankingList[i].level;			
			tmp.Rank	= json.rankingList[i].rank;			
			tmp.Value	= json.rankingList[i].value;			

			// 取得した一覧をデータに追加
			RankingData.RankingList.Add(tmp);
		}

	}

	//---------------------------------
	//　グラードランキングjsonロード
	//---------------------------------
	private void readRankingGrandArena( ApiArrowRankingGrandArenaReceive.JSONData json ){

		// プレイヤーのランキング情報
		RankingData.MyRank = json.myRank;
		// Mirrors readRankingArena field by field for the grand-arena reply type.
		RankingData.MyRankLast = json.myRankLast;
		RankingData.RankingList.Clear();	// リストクリア

		// 一覧表示
		for( int i = 0; i < json.rankingList.Count; i++ ){
			
			// 一覧表示データの作成
			RankingDataInfo.ListData tmp = new RankingDataInfo.ListData();
			tmp.UserId	= (int)json.rankingList[i].userId;
			tmp.WorldId	= json.rankingList[i].world;
			tmp.Name	= json.rankingList[i].name;			
			tmp.Icon	= json.rankingList[i].icon;			
			tmp.Level	= json.rankingList[i].level;			
			tmp.Rank	= json.rankingList[i].rank;			
			tmp.Value	= json.rankingList[i].value;			

			// 取得した一覧をデータに追加
			RankingData.RankingList.Add(tmp);
		}
	}

	//---------------------------------
	//　パワーランキングjsonロード
	//---------------------------------
	private void readRankingPower( ApiArrowRankingPowerReceive.JSONData json ){
		
		// プレイヤーのランキング情報
		RankingData.MyRank = json.myRank;
		RankingData.MyRankLast = json.myRankLast;
		// Shown by the power branch of setPlayerInfo in the power plate.
		RankingData.MyValue = json.myValue;
		RankingData.RankingList.Clear();	// リストクリア

		// 一覧表示
		for( int i = 0; i < json.rankingList.Count; i++ ){
			
			// 一覧表示データの作成
			RankingDataInfo.ListData tmp = new RankingDataInfo.ListData();
			tmp.UserId	= (int)json.rankingList[i].userId;
			tmp.WorldId	= json.rankingList[i].world;
			tmp.Name	= json.rankingList[i].name;			
			tmp.Icon	= json.rankingList[i].icon;			
			tmp.Level	= json.rankingList[i].level;			
			tmp.Rank	= json.rankingList[i].rank;			
			tmp.Value	= json.rankingList[i].value;			

			// 取得した一覧をデータに追加
			RankingData.RankingList.Add(tmp);
		}
	}

	//---------------------------------
	//　ギルドランキングjsonロード
	//---------------------------------
	private void readRankingGuild( ApiArrowRankingGuildReceive.JSONData json ){
		
		// プレイヤーのランキング情報
		RankingData.MyRank = json.myRank;
		// The guild reply provides its own rank pair for the player's guild.
		RankingData.MyRankLast = json.myRankLast;
		RankingData.MyValue = json.myGuildValue;
		// Stores the logo rather than the id, or 0 when myGuildId is 0. For example, a reply with
		// myGuildId 0 gives MyGuildId 0 and the no-guild layout.
		RankingData.MyGuildId = ( json.myGuildId == 0 ) ? 0 : json.myGuildLogo;
		// Shown as the guild name when MyGuildId is non-zero.
		RankingData.MyGuildName = json.myGuildName;
		RankingData.RankingList.Clear();	// リストクリア

			// 一覧表示
		for( int i = 0; i < json.rankingList.Count; i++ ){
			
			// 一覧表示データの作成
			RankingDataInfo.ListData tmp = new RankingDataInfo.ListData();
			// Guild rows reuse the user-row fields: guildId goes to UserId and logo goes to Icon.
			// Level stays 0.
			tmp.UserId	= (int)json.rankingList[i].guildId;
			tmp.WorldId	= json.rankingList[i].world;
			tmp.Name	= json.rankingList[i].name;
			tmp.Icon	= json.rankingList[i].logo;
			tmp.Rank	= json.rankingList[i].rank;
			tmp.Value	= json.rankingList[i].value;

			// 取得した一覧をデータに追加
			RankingData.RankingList.Add(tmp);
		}
	}

	//---------------------------------
	//　ギルドレイドランキングjsonロード
	//---------------------------------
	private void readRankingGuildRaid( ApiArrowRankingRaidReceive.JSONData json ){
		
		// プレイヤーのランキング情報
		RankingData.MyRank = json.myRank;
		// Same mapping as readRankingGuild, applied to the raid reply type.
		RankingData.MyRankLast = json.myRankLast;
		RankingData.MyValue = json.myGuildValue;
		// Logo or 0, exactly as in the guild reader.
		RankingData.MyGuildId = ( json.myGuildId == 0 ) ? 0 : json.myGuildLogo;
		RankingData.MyGuildName = json.myGuildName;
		RankingData.RankingList.Clear();	// リストクリア

			// 一覧表示
		for( int i = 0; i < json.rankingList.Count; i++ ){
			
			// 一覧表示データの作成
			RankingDataInfo.ListData tmp = new RankingDataInfo.ListData();
			// Raid rows are guild rows, with the same field reuse and Level left at 0.
			tmp.UserId	= (int)json.rankingList[i].guildId;
			tmp.WorldId	= json.rankingList[i].world;
			tmp.Name	= json.rankingList[i].name;
			tmp.Icon	= json.rankingList[i].logo;
			tmp.Rank	= json.rankingList[i].rank;
			tmp.Value	= json.rankingList[i].value;

			// 取得した一覧をデータに追加
			RankingData.RankingList.Add(tmp);
		}
	}

	//---------------------------------
	//　洞窟ランキングjsonロード
	//---------------------------------
	private void readRankingCave( ApiArrowRankingCaveReceive.JSONData json ){
		
		// プレイヤーのランキング情報
		RankingData.MyRank = json.myRank;
		RankingData.MyRankLast = json.myRankLast;
		// The cave value is shown in the power plate, labelled by the cave tab's my_value_name.
		RankingData.MyValue = json.myValue;
		RankingData.RankingList.Clear();	// リストクリア

		// 一覧表示
		for( int i = 0; i < json.rankingList.Count; i++ ){
			
			// 一覧表示データの作成
			RankingDataInfo.ListData tmp = new RankingDataInfo.ListData();
			// Cave rows are user rows and fill the same fields as the arena reader.
			tmp.UserId	= (int)json.rankingList[i].userId;
			tmp.WorldId	= json.rankingList[i].world;
			tmp.Name	= json.rankingList[i].name;			
			tmp.Icon	= json.rankingList[i].icon;			
			tmp.Level	= json.rankingList[i].level;			
			tmp.Rank	= json.rankingList[i].rank;			
			tmp.Value	= json.rankingList[i].value;			

			// 取得した一覧をデータに追加
			RankingData.RankingList.Add(tmp);
		}
	}		


	// ************************************************************
	// ウィンドウの設定
	// arg : [in] ウィンドウの設定
	// ************************************************************
	private void setArg(Arg arg){
		// Keeps a reference, not a copy, so the window and the caller share one Arg and one
		// OnFinished event.
		m_arg = arg;
		// Sets the starting tab that setup passes to applyCategory.
		Tab = arg.Tab;
	}

	// ************************************************************
	// ウィンドウの初期化
	// tab : [in] 初期値
	// ************************************************************
	private void applyCategory(MenuRankingWindow.TabType tab){

		// Arena daily and hourly both open the arena main tab, which always selects its daily
		// sub-tab, so the initial hourly choice is not kept. All power tabs open the power tab,
		// which selects POWER_ALL_SAINT.
		switch( tab ){
			// The grand arena pair opens on G_ARENA_DAILY, guild tabs on GUILD_POINT and cave tabs
			// on CAVE_RAID, because each main-tab handler selects its first sub-tab.
			case MenuRankingWindow.TabType.ARENA_DAILY:		// 闘技場デイリー
			case MenuRankingWindow.TabType.ARENA_HOURLY:	// 闘技場毎時
				//　闘技場タブを呼ぶ
				OnArenaTabClicked();						
				break;
			case MenuRankingWindow.TabType.G_ARENA_DAILY:	// グラードデイリー
			case MenuRankingWindow.TabType.G_ARENA_HOURLY:	// グラード毎時
				OnGrandArenaTabClicked();					// グラードタブを呼ぶ
				break;
			case MenuRankingWindow.TabType.POWER_ALL_SAINT:	// 全聖闘士合計
			case MenuRankingWindow.TabType.POWER_G_ARENA:	// グラードチーム
			case MenuRankingWindow.TabType.POWER_SAINT_TOP5:// 上位5位の聖闘士
			case MenuRankingWindow.TabType.POWER_SAINT_STAR:// 聖闘士のレア度合計
				OnPowerTabClicked();						//　聖闘士パワータブを呼ぶ
				break;
			case MenuRankingWindow.TabType.CAVE_RAID:		// 煉獄のレイド
			case MenuRankingWindow.TabType.CAVE_COIN:		// 煉獄のコイン
			case MenuRankingWindow.TabType.CAVE_POT:		// 煉獄の石
				OnCaveTabClicked();							// 煉獄タブを呼ぶ
				break;
			case MenuRankingWindow.TabType.GUILD_POINT:		// ギルドポイント
			case MenuRankingWindow.TabType.GUILD_RIAD_POINT:// ギルドレイド
				OnGuildTabClicked();						// ギルドタブを呼ぶ
				break;
			// A value outside the 13 members opens no tab, so no request is sent and the player
			// panel stays as setup hid it.
			default:
				break;
		}
	}

	// ************************************************************
	// ウィンドウの文字情報初期化
	// tab : [in] 初期値
	// ************************************************************
	private void applyTabInfo(MenuRankingWindow.TabType tab){
		// 文字情報を入れ替える

		m_ranking_window_title.text = LocalizeTable.GetText( m_tabs_text[(int)Tab].window_title );			// ウィンドウタイトル
		// These title lines index m_tabs_text by the Tab property, not by the tab parameter. Every
		// caller sets Tab first and then passes it, so both give the same element.
		m_ranking_info_title.text = LocalizeTable.GetText( m_tabs_text[(int)Tab].tab_info_title );			// インフォタイトル
		m_ranking_info_explanation.text = LocalizeTable.GetText( m_tabs_text[(int)Tab].tab_info_explanation );// インフォ説明文

	}

	// ************************************************************
	// オフ演出の開始
	// ************************************************************
	private void startFadeout(){
		// Only starts the exit animation through the Exit bool. Destruction happens later in
		// OnCloseEnd, which then leads to OnFinished being invoked.
		m_animator.SetBool ("Exit", true);
	}


	// ************************************************************
	// ギルドのアイコンに枠が表示されるバグの緊急対応
	//	ユニットの表示が解除される際に状態を監視し、金枠が表示状態ならば非表示に置き換える(非同期)
	//	icon : [in] アイコンユニット
	// ************************************************************
	private static IEnumerator<object> hiddenFrame( DC2.CharIcon icon)
	{
		// The != check uses Unity's object comparison, so the loop also ends once the icon has
		// been destroyed.
		while( icon != null ){
			// FrameImage is read again on every pass, so a frame image that appears later is still
			// handled.
			UnityEngine.UI.Image frame = icon.FrameImage;
			if( frame != null ){
				// An active frame is hidden and checked again on the next frame. The first time it
				// is found already inactive, the loop stops. A null frame neither hides nor stops
				// the loop.
				if( frame.gameObject.activeSelf ){
					frame.gameObject.SetActive( false );

				} else {
					break;
				}
			}
			// Yielding null resumes on the next frame, so this check runs once per frame for as
			// long as the icon exists and the frame keeps reappearing.
			yield return null;
		}
	}
	
}

}
