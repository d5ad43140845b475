/*
 * Builds and runs the guild top screen: Instantiate clones the prefab, hands it an Arg, and setup
 * then parents it, fills the text fields, requests the player's mercenary list, and may start a
 * tutorial or open the reward or raid menu straight away. The buttons pass through the manager's
 * SetButtonDelay gate before opening child menus, and several of those child menus call
 * UpdateDisplay again when they finish. All guild figures are read from the manager's shared
 * ShareInfo, which the child menus also change. Destroying the object in any way fires OnFinished
 * from OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Menu.Tutorial;
using Dalmeria.Arrow.Menu.Shop;

/*********************************************************
ギルドトップメニュー
*********************************************************/
namespace Dalmeria.Arrow.Menu.Guild
{
	/////////////////////////////////////////////////////////
	/// <summary>
	/// ギルドトップメニュー
	/// </summary>
	public class MenuGuildTop : MonoBehaviour
	{
		/// <summary>
		/// Carries the parent transform, the prefab to clone and the manager into Instantiate; the
		/// manager supplies ShareInfo and the parents that the child menus are placed under.
		/// </summary>
		[System.Serializable]
		public class Arg
		{
			[SerializeField]
			private RectTransform m_parent;
			[SerializeField]
			private MenuGuild m_manager_class;
			[SerializeField]
			private GameObject m_prefab;
			/// <summary>
			/// Created by the field initializer, so OnFinished already holds an event when the
			/// constructor returns, and AddOnFinished can add listeners straight away.
			/// </summary>
			[SerializeField]
			private OnFinishedEvent m_on_finished = new OnFinishedEvent();
			/////////////////////////////////////////////////////////
			/// <summary>
			/// 親
			/// </summary>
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
			/////////////////////////////////////////////////////////
			/// <summary>
			/// 管理クラス
			/// </summary>
			public MenuGuild ManagerClass
			{
				get
				{
					return this.m_manager_class;
				}
				private set
				{
					this.m_manager_class = value;
				}
			}
			/////////////////////////////////////////////////////////
			/// <summary>
			/// プレハブ
			/// </summary>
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
			/////////////////////////////////////////////////////////
			/// <summary>
			/// 決定された時のイベント
			/// </summary>
			public OnFinishedEvent OnFinished {
				get {
					return this.m_on_finished;
				}
				set {
					this.m_on_finished = value;
				}
			}
			/////////////////////////////////////////////////////////
			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="parent">親</param>
			/// <param name="prefabGo">プレハブ</param>
			/// <param name="manClass">管理クラス</param>
			public Arg(RectTransform parent, GameObject prefabGo, MenuGuild manClass)
			{
				Parent = parent;
				PrefabGo = prefabGo;
				ManagerClass = manClass;
			}
			/////////////////////////////////////////////////////////
			/// <summary>
			/// 戻り値を受け取るイベントを追加
			/// 
			/// メニューの戻り値は同期型通知または非同期型通知で行われる。
			/// このイベントを追加することで初期化を使用と呼び出し元で完結記述ができ、コードの見通しが良くなる。
			/// </summary>
			/// <param name="call">イベント</param>
			/// <returns>引数オブジェクト自体</returns>
			public Arg AddOnFinished(UnityEngine.Events.UnityAction call)
			{
				// Returns the same Arg so a listener can be added in the same expression that
				// builds it, e.g. Instantiate(new Arg(p, prefab, man).AddOnFinished(cb)).
				this.OnFinished.AddListener(call);
				return this;
			}
		}
		[System.Serializable]
		public class OnFinishedEvent : UnityEvent
		{
		}
		/// <summary>
		/// Set by setArg before setup runs; Parent, OnFinished and ShareInfo all read through it,
		/// so setup must not run before setArg.
		/// </summary>
		[SerializeField]
		private Arg m_arg;
		[SerializeField]
		private GameObject m_member_prefab;
		[SerializeField]
		private GameObject m_mercenary_prefab;
		[SerializeField]
		private GameObject m_cheer_prefab;
		[SerializeField]
		private GameObject m_member_cheer_prefab;
		[SerializeField]
		private GameObject m_raid_prefab;
		[SerializeField]
		private GameObject m_other_guild_prefab;
		[SerializeField]
		private GameObject m_manager_button_go;
		[SerializeField]
		private GameObject m_manager_button_attention;
		[SerializeField]
		private GameObject m_withdrawal_button_go;
		[SerializeField]
		private Text m_guild_name_text;
		[SerializeField]
		private Text m_guild_id_text;
		[SerializeField]
		private Text m_guild_member_num_text;
		[SerializeField]
		private Text m_guild_coin_text;
		[SerializeField]
		private Text m_guild_support_num_text;
		[SerializeField]
		private Text m_guild_point_text;
		[SerializeField]
		private Text m_guild_message_text;
		[SerializeField]
		private Dalmeria.Arrow.Menu.Common.CharIcon m_guild_icon;
		private List<MenuGuildTopMemberBoard> m_member_buttons = new List<MenuGuildTopMemberBoard>();
		/// <summary>
		/// Holds the resolved ID format string; UpdateDisplay formats every new ID from this copy
		/// because it overwrites the label text itself.
		/// </summary>
		private string m_guild_id_text_fmtbak;
		/////////////////////////////////////////////////////////
		/// <summary>
		/// 親
		/// </summary>
		public RectTransform Parent
		{
			get
			{
				return this.m_arg.Parent;
			}
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// メニューを閉じた時の通知
		/// </summary>
		public OnFinishedEvent OnFinished {
			get {
				return this.m_arg.OnFinished;
			}
			set {
				this.m_arg.OnFinished = value;
			}
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// メニュー間共有情報
		/// </summary>
		private MenuGuild.InMenuShareInfo ShareInfo
		{
			get
			{
				// Read again on every access, so values that child menus write into the manager's
				// ShareInfo show up on the next UpdateDisplay.
				return this.m_arg.ManagerClass.ShareInfo;
			}
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// 引数を設定
		/// </summary>
		/// <param name="arg">引数</param>
		private void setArg( Arg arg )
		{
			m_arg = arg;
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// セットアップ
		/// </summary>
		private void setup()
		{
			if( null != Parent )
			{
				// With worldPositionStays false the prefab keeps its local layout relative to
				// Parent; when Parent is null the object stays where Instantiate put it.
				this.transform.SetParent( Parent, false );
			}

			// guild_id_text の書式を保存
			this.m_guild_id_text_fmtbak = LocalizeTable.GetText( this.m_guild_id_text.text );

			// ギルドマークの枠はこの時点では非表示にしておく
			this.m_guild_icon.FrameImage.enabled = false;

			// The callback runs when the list request completes and ignores the result flag; it
			// writes the count of MyMercenaryList against MercenaryMax and makes the label
			// visible.
			m_arg.ManagerClass.StartGetMyMercenaryList( (bool resutl) =>
			{
				this.m_guild_support_num_text.text = LocalizeTable.GetText( "GUILD_TOP_SUPPORT_SAINT_NUM", this.ShareInfo.MyMercenaryList.Length, this.ShareInfo.MercenaryMax );
				if( false == this.m_guild_support_num_text.gameObject.activeSelf )
				{
					this.m_guild_support_num_text.gameObject.SetActive( true );
				}
			} );

			// Runs right after the request is started, so the support label may first show
			// whatever ShareInfo holds at that moment until the callback above writes it again.
			UpdateDisplay();

			// ギルドチームのチュートリアルが未完了
			if( false == TutorialManager.IsComplete( TutorialManager.Id.GUILD_TEAM ) )
			{
				// 強制チュートリアル
				TutorialManager.Arg nArg = new TutorialManager.Arg ();
				// CompleteId names the same GUILD_TEAM id that was checked above; the demo ids are
				// passed on exactly as written.
				nArg.CompleteId = TutorialManager.Id.GUILD_TEAM;
				nArg.DemoId = "99029";
				nArg.DemoSubId = "S";
				nArg.SetDiableAllButton (true);
				TutorialManager.Instantiate (nArg);
			}

			//自動で遷移する
			if ( this.ShareInfo.RespectReward > 0 )
			{
				// A positive RespectReward opens the cheer dialog at once; that dialog's setup
				// copies the amount and sets RespectReward back to 0.
				this.openRewardMenu();
			}

			//自動で遷移する
			GameParameter.QuestInfoType questInfo = GameParameter.GetInstance ().QuestInfo;
			if (questInfo.IsReturnedBattle)
			{
				// This goes through the same SetButtonDelay gate as a real tap, so the raid menu
				// opens here only if the gate lets it through.
				this.OnRaidButtonClicked ();
			}
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// インスタンスを生成する
		/// </summary>
		/// <param name="arg">入力用パラメータ</param>
		/// <returns>生成したインスタンス</returns>
		public static MenuGuildTop Instantiate( Arg arg )
		{
			// The order matters: setArg must run before setup, because setup reads Parent and
			// ShareInfo through m_arg.
			MenuGuildTop instance = UnityEngine.Object.Instantiate( arg.PrefabGo ).GetComponent<MenuGuildTop>();
			instance.setArg( arg );
			instance.setup();
			return instance;
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// インスタンスを削除する
		/// </summary>
		/// <param name="arg">入力用パラメータ</param>
		public static void Destroy( MenuGuildTop arg )
		{
			// Destroys the whole GameObject, which in turn runs OnDestroy and so fires OnFinished.
			UnityEngine.Object.Destroy( arg.gameObject );
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// 生成破棄時処理
		/// </summary>
		public void OnDestroy()
		{
			// Fires on every way the object can be destroyed: OnClose, the static Destroy, or
			// destruction of its parent.
			this.OnFinished.Invoke();
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// 閉じる通知
		/// </summary>
		public void OnClose()
		{
			UnityEngine.Object.Destroy( this.gameObject );
		}

		/**************************************
		UIのコールバック
		**************************************/
		/////////////////////////////////////////////////////////
		/// <summary>
		/// 戻るボタンが押された時の処理
		/// </summary>
		public void OnReturnButton()
		{
			this.m_arg.ManagerClass.OnReturnButtonClicked();
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// 管理ボタンが押された時の処理
		/// </summary>
		public void OnManagerButtonClicked()
		{
			// A false return from SetButtonDelay drops the tap; every button handler here except
			// OnReturnButton begins with this check.
			if( m_arg.ManagerClass.SetButtonDelay() == false ) { return; }
			MenuGuild.PlayButtonSE_OK();

			MenuGuildManage guild_manage = MenuGuildManage.Instantiate( new MenuGuildManage.Arg( true ).SetParent( m_arg.ManagerClass.PageParent ).SetManageClass( m_arg.ManagerClass ) );
			guild_manage.OnFinished.AddListener(
				( bool is_modified ) =>
				{
					if( is_modified )
					{
						// If an edit in the manage menu leaves the guild with a MemberNum of 0,
						// the top screen closes; otherwise it is redrawn with the new data.
						if( 0 == this.ShareInfo.GuildData.MemberNum )
						{
							this.OnClose();
						}
						else
						{
							this.UpdateDisplay();
						}
					}
				} );
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// 脱退ボタンが押された時の処理
		/// </summary>
		public void OnDrawalButtonClicked()
		{
			if( m_arg.ManagerClass.SetButtonDelay() == false ) { return; }
			MenuGuild.PlayButtonSE_OK();

			this.createGuildDrawalDialog();
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// 他ギルド検索ボタンが押された時の処理
		/// </summary>
		public void OnOtherGuildButtonClicked()
		{
			if( m_arg.ManagerClass.SetButtonDelay() == false ) { return; }
			MenuGuild.PlayButtonSE_OK();
			MenuGuildTopOtherGuild.Instantiate( new MenuGuildTopOtherGuild.Arg( m_arg.ManagerClass.DialogParent, m_other_guild_prefab, m_arg.ManagerClass ) );
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// メンバーボタンが押された時の処理
		/// </summary>
		public void OnMemberButtonClicked()
		{
			if( m_arg.ManagerClass.SetButtonDelay() == false ) { return; }
			MenuGuild.PlayButtonSE_OK();
			MenuGuildTopMember.Instantiate( new MenuGuildTopMember.Arg( m_arg.ManagerClass.PageParent, m_member_prefab, m_arg.ManagerClass ) );
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// 貸出ボタンが押された時の処理
		/// </summary>
		public void OnLoanButtonClicked()
		{
			if( m_arg.ManagerClass.SetButtonDelay() == false ) { return; }
			MenuGuild.PlayButtonSE_OK();
			// The mercenary menu gets false as its fourth argument; when it finishes, the top
			// screen is redrawn so the support count and other fields are refreshed.
			MenuGuildTopMercenary menu_mercenary = MenuGuildTopMercenary.Instantiate( new MenuGuildTopMercenary.Arg( m_arg.ManagerClass.PageParent, m_mercenary_prefab, m_arg.ManagerClass, false ) );
			menu_mercenary.OnFinished.AddListener(
				() =>
				{
					this.UpdateDisplay();
				} );
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// レイドボタンが押された時の処理
		/// </summary>
		public void OnRaidButtonClicked()
		{
			if( m_arg.ManagerClass.SetButtonDelay() == false ) { return; }
			MenuGuild.PlayButtonSE_OK();

			MenuGuildTopRaid menu_raid = MenuGuildTopRaid.Instantiate( new MenuGuildTopRaid.Arg( m_arg.ManagerClass.PageParent, m_raid_prefab, m_arg.ManagerClass ) );
			// The listener is added only when the raid menu was actually created.
			if( menu_raid != null )
			{
				menu_raid.OnFinished.AddListener(
					() =>
					{
						GameParameter.QuestInfoType questInfo = GameParameter.GetInstance ().QuestInfo;
						if (questInfo != null)
						{
							ApiArrowRaidAreaReceive.JSONData data = questInfo.RaidArea;
							if (data != null)
							{
								// Copies raidPointSum into GuildData.GuildPoint before
								// UpdateDisplay, so the guild point label shows the total from the
								// last raid area data.
								this.ShareInfo.GuildData.GuildPoint = data.raidPointSum;
							}
						}

						this.UpdateDisplay();
					} );
			}
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// 報酬受取ボタンが押された時の処理
		/// </summary>
		public void OnRewardButtonClicked()
		{
			if( m_arg.ManagerClass.SetButtonDelay() == false ) { return; }
			// openRewardMenu plays the OK sound itself, so the automatic open in setup and this
			// button both play it.
			this.openRewardMenu();
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// 報酬受取メニューを開く
		/// </summary>
		private void openRewardMenu()
		{
			MenuGuild.PlayButtonSE_OK();
			MenuGuildTopCheer.Instantiate( new MenuGuildTopCheer.Arg( m_arg.ManagerClass.DialogParent, m_cheer_prefab, m_arg.ManagerClass ) );
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// ショップボタンが押された時の処理
		/// </summary>
		public void OnGuildShopButtonClicked()
		{
			if( m_arg.ManagerClass.SetButtonDelay() == false ) { return; }
			MenuGuild.PlayButtonSE_OK();
			ShopMain shop_main = ShopMain.Instantiate( new ShopMain.Arg( "", "Guild" ) );
			shop_main.OnFinished.AddListener(
				( ShopMain.ResultType x ) =>
				{
					// Runs when the shop closes: the return button is shown again and the coin
					// total and other fields are redrawn.
					this.m_arg.ManagerClass.SetRetrunButtonActive( true );

					this.UpdateDisplay();
				} );
			// Hides the manager's return button while the shop is open; the listener above
			// restores it.
			this.m_arg.ManagerClass.SetRetrunButtonActive( false );
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// 表示の更新
		/// </summary>
		public void UpdateDisplay()
		{
			//[管理]ボタン右上の「！」表示
			this.m_manager_button_attention.SetActive( 0 < ShareInfo.GuildData.ApplyUserNum );

			this.m_guild_name_text.text = this.ShareInfo.GuildData.GuildName;
			// Fills the saved format with the guild's ID; with a format such as "ID:{0}" and
			// GuildId 1234 the label reads "ID:1234".
			this.m_guild_id_text.text   = string.Format( this.m_guild_id_text_fmtbak, this.ShareInfo.GuildData.GuildId.ToString() );
			// Passes MemberNum and MemberMax, e.g. 12 and 30, to the localized member-count
			// format.
			this.m_guild_member_num_text.text = LocalizeTable.GetText( "GUILD_TOP_MEMBER_NUM", this.ShareInfo.GuildData.MemberNum, this.ShareInfo.GuildData.MemberMax );
			// The coin figure comes from the user info in GameParameter, not from GuildData.
			this.m_guild_coin_text.text = GameParameter.GetInstance().UserInfo.MoneyGuild.ToString();

			// A MercenaryMax of 0 hides the support label; otherwise it shows
			// MyMercenaryList.Length against MercenaryMax, e.g. 2 and 5.
			if( ShareInfo.MercenaryMax == 0 )
			{
				if( this.m_guild_support_num_text.gameObject.activeSelf )
				{
					this.m_guild_support_num_text.gameObject.SetActive( false );
				}
			}
			else
			{
				this.m_guild_support_num_text.text = LocalizeTable.GetText( "GUILD_TOP_SUPPORT_SAINT_NUM", this.ShareInfo.MyMercenaryList.Length, this.ShareInfo.MercenaryMax );
				if( false == this.m_guild_support_num_text.gameObject.activeSelf )
				{
					this.m_guild_support_num_text.gameObject.SetActive( true );
				}
			}

			this.m_guild_point_text.text   = this.ShareInfo.GuildData.GuildPoint.ToString();
			this.m_guild_message_text.text = this.ShareInfo.GuildData.GuildMessage.ToString();
			this.m_guild_icon.IconId       = this.ShareInfo.GuildData.GuildIconId;

			// Guild masters and sub-masters get the manage button and no withdrawal button, while
			// plain members get the reverse; when MyInfo is null both buttons keep their current
			// state.
			bool is_manager = false;
			if ( this.ShareInfo != null )
			{
				if( this.ShareInfo.MyInfo != null )
				{
					switch( this.ShareInfo.MyInfo.Role )
					{
					case GuildMemberRole.GUILD_MASTER: // ギルドマスター
					case GuildMemberRole.SUB_MASTER:   // サブマスター
						is_manager = true;
						break;
					case GuildMemberRole.MEMBER:   // メンバー
					default:
						break;
					}
					if( this.m_manager_button_go != null )
					{
						this.m_manager_button_go.SetActive( is_manager );
					}
					if( this.m_withdrawal_button_go != null )
					{
						this.m_withdrawal_button_go.SetActive( false == is_manager );
					}
				}
			}
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// メンバーボタンをひとまとめに削除
		/// </summary>
		private void clearMemberButton()
		{
			// Destroys each board's GameObject and then empties the list, so the list never keeps
			// references to destroyed boards.
			foreach( MenuGuildTopMemberBoard b in this.m_member_buttons )
			{
				UnityEngine.Object.Destroy( b.gameObject );
			}
			this.m_member_buttons.Clear();
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// ギルド脱退ダイアログ
		/// </summary>
		private void createGuildDrawalDialog()
		{
			// ギルドから退会してよろしいですか？
			string text = LocalizeTable.GetText( "USERINFO_LEAVE_GUILD_EXPLANATION" );
			// The Yes/No box cannot be cancelled, so it can only close through Yes or No; No does
			// nothing.
			MessageBox.Instantiate( new MessageBox.Arg( text ).SetFrameType( "BasicYesNo" ).SetCancelable( false ) )
				.OnFinished.AddListener(
					( MessageBox.ResultType result ) =>
					{
						if( result == MessageBox.ResultType.YES )
						{
							// Withdrawal runs through the manager; only a successful result closes
							// the top screen, which in turn fires OnFinished.
							this.m_arg.ManagerClass.StartDrawal(
								( bool is_success ) =>
								{
									if( is_success )
									{
										this.OnClose();
									}
								} );
						}
					} );
		}
	}
}
