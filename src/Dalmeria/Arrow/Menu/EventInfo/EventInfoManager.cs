/*
 * Shows a web page in a native viewer laid over a UI panel. Instantiate loads the prefab, stores
 * the Arg, and parents it under the front UI object. Start, which runs after that, creates the
 * viewer, converts the panel size into screen-pixel margins, resolves the URL and title from the
 * Arg's type, and shows the page. Every frame updateWebView polls the viewer: a message closes the
 * window, optionally recording a home window to open. Once the viewer is inactive, Destroy removes
 * both the viewer and this object.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Audio;

namespace Dalmeria.Arrow.Menu.EventInfo
{
	public class EventInfoManager : MonoBehaviour {

		const string PREFAB_PATH = "Menu/EventInfo/Prefabs/MenuEventInfo";
		const string PREFAB_PATH_WEBVIEW = "Utility/UI/Web/WebViewer";

		/// <summary>
		/// Values before NUM are indexes into m_url and m_text_id_title. TERMS, SUPPORT and FAQ lie
		/// past NUM and are redirected to other entries in Start, and URL takes its address and
		/// title from the Arg.
		/// </summary>
		public enum WebType
		{
			HELP,
			INFORMATION,
			MAINTENANCE,
			CREDIT,
			GASHA_COIN,
			GASHA_EVENT,
			GASHA_GEM,
			GASHA_PREMIUM,
			G_ARENA,
			ARENA,
			GUILD_RAID,
			GUILD_SUPPORT,
			GUILDRAID,
			QUEST_LIMITED_DETAIL,
			QUEST_LIMITED_SELECT,
			QUEST_CHALLENGE_SELECT,
			QUEST_WEEKLY_DETAIL,
			QUEST_WEEKLY_SELECT,
			QUEST_EXTRA_DETAIL,
			QUEST_STORY_DETAIL,
			QUEST_NORMAL_DETAIL_PERFECT,
			PREMIUM_RANK_HELP,
			CHALLANGE,
			DIG,
			TERMS_JP,					// 「利用規約」（日本用）
			TERMS_OTHER,				// 「利用規約」（日本以外用）
			PRIVACY,					// 「プライバシーポリシー」
			LOGIN_BONUS,				// ログインボーナス詳細
			SETTLEMENT_LAW,				// 「資金決済法」
			COMMERCIAL_LAW,				// 「特商法に基づく表示」
			SUPPORT_IOS,				// 「サポート」(iOS)
			FAQ_IOS,					// 「FAQ」(iOS)
			SUPPORT_ANDROID,			// 「サポート」(Android)
			FAQ_ANDROID,				// 「FAQ」(Android)
			INFORMATION_JP,				// 「お知らせ」(日本語用)
			INFORMATION_KR,				// 「お知らせ」(韓国韓国語用)
			INFORMATION_TW,				// 「お知らせ」(台湾繁体字用)
			MAINTENANCE_JP,				// 「メンテナンス」(日本語用)
			MAINTENANCE_KR,				// 「メンテナンス」(韓国韓国語用)
			MAINTENANCE_TW,				// 「メンテナンス」(台湾繁体字用)
			NUM,

			TERMS,	// 利用規約
			SUPPORT,	// サポート
			FAQ,	// ＦＡＱ
			URL,	// 指定ＵＲＬ
		}

		public GameObject m_main_panel;
		/// <summary>
		/// Offsets in reference-resolution units, scaled by the canvas scale and added to each
		/// centered margin.
		/// </summary>
		public int m_offset_left = 0;
		public int m_offset_top = 0;
		public int m_offset_right = 0;
		public int m_offset_bottom = 0;
		/// <summary>
		/// Indexed by (int)WebType. Entries that do not start with "http" are relative page names,
		/// which Start expands with region, parameters and a language folder.
		/// </summary>
		[SerializeField]
		public string[] m_url;
		[SerializeField]
		public string[] m_text_id_title;
		[SerializeField]
		public Text m_text_title;	// タイトルテキスト

		[System.Serializable]
		public class Arg
		{
			[SerializeField] private WebType m_type = WebType.INFORMATION;
			[SerializeField] private string m_url;
			[SerializeField] private string m_title;

			public Arg(WebType type, string url = null , string title = null){
				Type = type;
				Url = url;
				Title = title;
			}

			public WebType Type {
				get {
					return m_type;
				}
				private set {
					m_type	= value;
				}
			}

			public string Url {
				get {
					return m_url;
				}
				private set {
					m_url = value;
				}
			}

			public string Title {
				get {
					return m_title;
				}
				private set {
					m_title = value;
				}
			}

		}

		private Arg m_arg;
		private WebViewer m_viewer = null;		// WebView用

		/// <summary>
		/// setArg runs before Unity calls Start, so m_arg is set when Start reads it.
		/// </summary>
		public static EventInfoManager Instantiate(Arg arg){
			var prefab = Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
			var manager = prefab.GetComponent<EventInfoManager>();
			manager.setArg(arg);
			return manager;
		}

		// Use this for initialization
		public void Start () {
			// SafeAreaのため、表示幅を調整します
			if ( m_main_panel == null ) {
				// With no panel, no viewer is created, so m_viewer stays null and Close destroys
				// the window directly.
				return;
			}
			// WebViewの生成
			var prefab = Instantiate(Resources.Load(PREFAB_PATH_WEBVIEW)) as GameObject;
			m_viewer = prefab.GetComponent<WebViewer>();
			
			// Canvasの拡大率を取得します
			CanvasScaler scaler = null;
			Transform t = m_main_panel.transform;
			// Walks from the panel up through its parents until a CanvasScaler is found or the
			// root is passed.
			for ( ; ; ) {
				scaler = t.gameObject.GetComponent<CanvasScaler>();
				if ( scaler != null ) {
					break;
				}
				t = t.parent;
				if ( t == null ) {
					break;
				}
			}
			if ( scaler == null ) {
				return;
			}
			
			// スマホ画面の表示領域を、CanvasのGUI座標(X座標は左から右へ、Y座標は下から上へ移動し、原点はCenterにある)へ変換します
			// See: https://developer.apple.com/library/content/documentation/DeviceInformation/Reference/iPhoneOSClientImplementationGuide/MobileSafariApplicationUsage/MobileSafariAppUsage.html
			// View port: https://developer.mozilla.org/ja/docs/Mozilla/Mobile/Viewport_meta_tag#viewport_yv_%E3%83%97%E3%83%AD%E3%83%91%E3%83%86%E3%82%A3
			// Script viewport: https://developer.mozilla.org/ja/docs/Web/HTML/Viewport_meta_tag
			
			//　HACK I ignore device orientation.
			RectTransform panel_rect = m_main_panel.GetComponent<RectTransform>();
			// Scale only follows width: a 1080-pixel-wide display with a reference width of 720
			// gives 1.5, so a 600-unit panel becomes 900 pixels.
			float canvas_scale = ((float)Display.main.systemWidth / scaler.referenceResolution.x);
			var panel_width = (int)(panel_rect.rect.width * canvas_scale);
			var panel_height = (int)(panel_rect.rect.height * canvas_scale);
			// Each value is the distance from that screen edge. In the example above the left
			// margin is (1080 - 900) / 2 = 90, plus m_offset_left times 1.5.
			var webview_left = (Display.main.systemWidth - panel_width) / 2 + (int)(m_offset_left * canvas_scale);
			var webview_right = (Display.main.systemWidth - panel_width) / 2 + (int)(m_offset_right * canvas_scale);
			var webview_top = (Display.main.systemHeight - panel_height) / 2 + (int)(m_offset_top * canvas_scale);
			var webview_bottom = (Display.main.systemHeight - panel_height) / 2 + (int)(m_offset_bottom * canvas_scale);

			// 表示するWebページのURLをキータイプから判定
			string url = string.Empty;
			string title = string.Empty;
			if ( m_arg.Type == WebType.URL ) {	// 指定ＵＲＬ
				url = m_arg.Url;
				title = m_arg.Title;
			} else {	// 定型ＵＲＬ
				// URLタイプから変換テーブルでURLを取得
				if ((int)m_arg.Type<m_url.Length){
					url = m_url[(int)m_arg.Type];
				}

				// URLタイプからテキストIDを取得
				if ((int)m_arg.Type<m_text_id_title.Length){
					title = m_text_id_title[(int)m_arg.Type];
				}

				// 端末の言語設定を取得
				string language = "jp";
				// Picks the language folder for relative pages, using "jp" for any language other
				// than KR or TW.
				switch(LocalizeInfo.GetLanguage()){
				case LocalizeInfo.Language.KR:
					language = "kr";
					break;
				case LocalizeInfo.Language.TW:
					language = "tw";
					break;
				case LocalizeInfo.Language.JP:
				default:
					language = "jp";
					break;
				}
					
				// パラメータ付与
				string param = string.Empty;
				//	URLタイプや状態によってパラメータを付与
				switch ( m_arg.Type ) {
				case WebType.INFORMATION:	// お知らせ
					param = "&ver=" + WWW.EscapeURL(Title.MenuTitleRomVersion.GetRomVersion());
					break;
				case WebType.MAINTENANCE:	// メンテナンス
					// A region other than jp, kr or tw keeps the generic MAINTENANCE entries.
					if ( RomInfo.RegionString == "jp" ) {
						url = m_url[(int)WebType.MAINTENANCE_JP];
						title = m_text_id_title[(int)WebType.MAINTENANCE_JP];
					} else if( RomInfo.RegionString == "kr" ) {
						url = m_url[(int)WebType.MAINTENANCE_KR];
						title = m_text_id_title[(int)WebType.MAINTENANCE_KR];
					} else if( RomInfo.RegionString == "tw" ) {
						url = m_url[(int)WebType.MAINTENANCE_TW];
						title = m_text_id_title[(int)WebType.MAINTENANCE_TW];
					}
					break;
				case WebType.PREMIUM_RANK_HELP:	// プレミアムランクについて
					param = "&prank=" + GameParameter.GetInstance().UserInfo.VipLevel;
					break;
				case WebType.TERMS:	// 利用規約
					// 遷移なし
					if ( RomInfo.RegionString == "jp" ) {
						language = "jp";
						
						url = m_url[(int)WebType.TERMS_JP];
						title = m_text_id_title[(int)WebType.TERMS_JP];
					} else {
						url = m_url[(int)WebType.TERMS_OTHER];
						title = m_text_id_title[(int)WebType.TERMS_OTHER];
					}
					break;
				case WebType.SUPPORT:	// サポート
					url = m_url[(int)WebType.SUPPORT_ANDROID];
					title = m_text_id_title[(int)WebType.SUPPORT_ANDROID];
					break;
				case WebType.FAQ:	// ＦＡＱ
					url = m_url[(int)WebType.FAQ_ANDROID];
					title = m_text_id_title[(int)WebType.FAQ_ANDROID];
					break;
				default:
					break;
				}
				// カスタムタブのスキームを除き、？がないときは付ける
				if ( !url.StartsWith("http") ) {
					string[] s = url.Split('#');
					url = s[0];
					if ( s.Length > 1 ) {
						param += "#" + s[1];
					}
					url += "?region=" + RomInfo.RegionString;
					url += param;
					url = HTTPManager.ViewUrl + "Information_" + language + "/" + url;
				}
			}

			// WebView表示
			if ( m_viewer != null ) {
				m_viewer.Show(url, webview_left, webview_top, webview_right, webview_bottom);
			}
			// タイトル設定
			m_text_title.text = m_arg.Type == WebType.URL ? title : LocalizeTable.GetText(title);


		}
		
		// Update is called once per frame
		private void Update () {
			updateWebView();
		}
		
		// 解放
		public void Destroy() {
			if ( m_viewer != null ) {
				m_viewer.Destroy();
			}
			GameObject.Destroy( this.gameObject );
		}

		//	閉じる
		public void Close(){
			AudioManager.PlaySECommon("MENU_CANCEL");
			if ( m_viewer != null ) {
				// Close only hides a live viewer; teardown happens in updateWebView once the
				// viewer reports it is inactive.
				m_viewer.Hide();
			} else {
				Destroy();
			}
		}

		// WebViewを管理
		private void updateWebView ()
		{
			if ( m_viewer != null ){
				// WebViewのメッセージを取得して処理する
				WebViewerMessage msg = m_viewer.PollMessage();
				if ( msg != null && msg.msg_list.Count > 0 ) {
					string s = msg.msg_list[0];
					const string HOME = "Home/";
					// Only the first message is read; "Home/Shop" stores "Shop" for the home
					// screen to open.
					if ( s.StartsWith(HOME) ) {
						GameParameter.GetInstance().OpenHomeWindow = s.Replace(HOME, string.Empty);
					}
					
					Close();
				}
				
				//	WebView状態が非アクティブならウィンドウを閉じる
				if( m_viewer.IsActive() == false ){
					Destroy();
				}
			}
		}

		// 引数を統合
		private void setArg(Arg arg)
		{
			m_arg = arg;

			//	Z座標を調整するため、Noticeパネルを検索して、Parentにセット(お知らせポップアップの開閉要求などで、ADDBの下にＷｅｂビューがいる現象を防ぎます)
			RectTransform r = ResidentUI2D.GetFrontGameObject().GetComponent<RectTransform>();
			
			// Passing false keeps the local layout under the front UI object.
			base.transform.SetParent (r, false );
		}
		/*** Events ***/
	}


}
