/*
 * Builds one row of the chat log from a prefab. Instantiate clones the prefab and stores the Arg,
 * then setup reparents the row and looks up its message by index in the current tab's log array.
 * Setup then fills in the names, avatar, wrapped text, timestamp and link button. Awake first
 * activates both the own-message and other-message roots so that setup can hide whichever one does
 * not apply. Clicking the row either opens a MenuChatTarget profile dialog or retargets the
 * personal chat, and the link button stores duel, replay or collecting data in GameParameter and
 * opens the matching screen.
 */
using Dalmeria.Arrow.Menu.Chat;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Dalmeria.Arrow.Menu.Teaming;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Menu.Result;
using Dalmeria.Arrow.Menu.Dig;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;


namespace Dalmeria.Arrow.Menu.Chat
{
	public class MenuChatBoard : MonoBehaviour
	{
		// 外部設定用
		[System.Serializable]
		public class Arg
		{
			/// <summary>
			/// Bundles what a board needs: the parent to attach to, the prefab to clone, the chat
			/// manager whose ShareInfo holds the logs and current tab, the top menu used for
			/// redraws, and MyNo.
			/// </summary>
			public Arg ( RectTransform parent, GameObject prefabGo, MenuChat manClass, MenuChatTop parentClass, int no )
			{
				Parent = parent;
				PrefabGo = prefabGo;
				ManagerClass = manClass;
				ParentClass = parentClass;
				MyNo = no;
			}
			[SerializeField] private RectTransform m_parent = null;
			public RectTransform Parent
			{
				get{ return m_parent; }
				private set{ m_parent = value; }
			}

			[SerializeField] private MenuChat m_manager_class = null;
			public MenuChat ManagerClass
			{
				get{ return m_manager_class;}
				private set{ m_manager_class = value;}
			}
			[SerializeField] private MenuChatTop m_parent_class = null;
				public MenuChatTop  ParentClass
			{
				get{ return m_parent_class;}
				private set{ m_parent_class = value;}
			}
			/// <summary>
			/// Index into the log array chosen by the current display tab; getMyMessage reads
			/// logs[MyNo] on every call, so it refers to whatever array that tab holds at that
			/// moment.
			/// </summary>
			[SerializeField] private int m_my_no = 0;
			public int MyNo
			{
				get{ return m_my_no;}
				private set {m_my_no = value;}
			}
			
			[SerializeField] private GameObject m_prefab = null;
			public GameObject PrefabGo
			{
				get{ return m_prefab; }
				private set{ m_prefab = value; }
			}
			
			[SerializeField]
			private OnFinishedEvent m_on_finished = new OnFinishedEvent();
			public OnFinishedEvent OnFinished
			{
				get { return m_on_finished; }
				set { m_on_finished = value;}
			}
			
			/// <summary>
			/// Returns this Arg so listener registration can be chained onto the constructor call.
			/// </summary>
			public Arg	AddOnFinished( UnityEngine.Events.UnityAction call )
			{
				this.OnFinished.AddListener( call );
				return this;
			}
		}
		// OnFinished用
		[System.Serializable]
		public class OnFinishedEvent : UnityEngine.Events.UnityEvent {}
		
		//メンバ変数
		[SerializeField] private Arg m_arg = null;
		
		/// <summary>
		/// Length the message is measured against; half of it is the split point for the two-line
		/// layout in setup.
		/// </summary>
		[SerializeField] int m_max_chara_num = 50;
		
		// 各種オブジェクトの関連付け
		[SerializeField] private GameObject m_chat_target_prefab = null;		// but_target用
		
		[SerializeField] private GameObject m_boardroot_mine = null;			// 自分からのコメント
		[SerializeField] private GameObject m_boardroot_other = null;			// 他人からのコメント
		
		[SerializeField] private Text  m_mine_name1_text = null;				// 自分の名前 送信者
		[SerializeField] private Text  m_mine_name2_text = null;				// 自分の名前 宛先
		[SerializeField] private Text  m_other_name_text = null;				// 他人の名前
		[SerializeField] private Text  m_message_text = null;					// メッセージ
		[SerializeField] private Text  m_timestamp_text = null;					// タイムスタンプ
		
		[SerializeField] private AvatarIcon m_avatar_icon = null;				// アイコン
		
		[SerializeField] private Button m_button = null;						// ボタン
		[SerializeField] private Text m_button_text = null;						// ボタン側のテキスト
		
		//プロパティの外部公開
		public RectTransform Parent
		{
			get{ return m_arg.Parent; }
		}
		/// <summary>
		/// Reads and writes go straight to the Arg, so a listener added here is the one OnDestroy
		/// invokes.
		/// </summary>
		public OnFinishedEvent OnFinished	{
			get{ return m_arg.OnFinished; }
			set{ m_arg.OnFinished = value; }
		}
		
		// 擬似コンストラクタ
		void setArg( MenuChatBoard.Arg arg ) { m_arg = arg; }
		
		// メニューの初期化とコンポーネントの関連付け
		void setup ()
		{
			// Passing false keeps the prefab's local layout values instead of preserving its world
			// position under the new parent.
			if (null != this.Parent) {
				this.transform.SetParent (this.Parent, false);
			}
			
			// チャットログから自分のログを取ってくる
			MenuChat.InMenuShareInfo.MessageInfo message = getMyMessage();
			
			Text nameText = null;
			// Stays null for other users' messages, which have no recipient line; later writes
			// check it before use.
			Text nameOption = null;
			
			// 自分からかどうかの判定
			if ( message.UserId == GameParameter.GetInstance().AccountInfo.UserId )
			{
				m_boardroot_other.SetActive( false );
				nameText = m_mine_name1_text;
				nameOption = m_mine_name2_text;
			}
			else
			{
				m_boardroot_mine.SetActive( false );
				nameText = m_other_name_text;
				nameOption = null;
			}
			
			if ( message != null )
			{
				// 表示切替タブがPERSONALの場合はメッセージインスタンスのユーザIDと自分のユーザIDを比較して名前を決める
				if ( m_arg.ManagerClass.ShareInfo.DispTab == MenuChat.MenuDispTab.PERSONAL && message.UserId == GameParameter.GetInstance().AccountInfo.UserId )
				{
					nameText.text = message.Name;
					if ( nameOption )
						nameOption.text = LocalizeTable.GetText( "CHAT_BOARD_SENDTO" ) + ":" + message.ToName; 
						
					m_avatar_icon.Level = message.Level;
					m_avatar_icon.IconId = message.AvatarIcon;
				}
				else
				{
					nameText.text = message.Name;
					if ( nameOption )
						nameOption.text = string.Empty;
						
					m_avatar_icon.Level = message.Level;
					m_avatar_icon.IconId = message.AvatarIcon;
				}
				
				// AvatarIconIdが0だとスプライトが切れるので仮のIDを差し込んでおく
				if ( m_avatar_icon.IconId == 0 )
				m_avatar_icon.IconId = 1;
				
				// 長いMessageは改行
				if ( message.Message != null )
				{
					// Example: with the default of 50 the split point is 25, so a 40-character
					// message becomes its first 25 characters, a newline and the last 15. Messages
					// of 25 characters or fewer are shown unchanged, and only one break is ever
					// inserted.
					int message_length_half = m_max_chara_num/2;
					
					  if ( message.Message.Length > message_length_half )
					  {
					    string upper_message = message.Message.Substring( 0, message_length_half );
					    string lower_message = message.Message.Substring( message_length_half );
					    m_message_text.text = upper_message + "\n" + lower_message;
					  }
					  else
					  {
					    m_message_text.text = message.Message;
					  }
				}
				
				// タイムスタンプ
				m_timestamp_text.text = message.GetTimeStampStringHHMM();
				// Default caption, replaced below for linked duel, replay and collecting messages.
				m_button_text.text = LocalizeTable.GetText( "CHAT_TOP_WORLD_BUTTON_CHALLENGE" );
				
				// The link button appears only on other users' messages whose type carries a link;
				// own messages and unlinked types hide it.
				if( message.UserId != GameParameter.GetInstance().AccountInfo.UserId )
				{
					switch( message.Type )
					{
					//リンクマークが付いているもの
					case MenuChat.InMenuShareInfo.MessageInfo.TYPE.LINKED_COLLECTING:
						m_button.gameObject.SetActive( true );
						m_button_text.text = LocalizeTable.GetText( "CHAT_DIFENCE_COOP_BUTTON" );
						break;
					case MenuChat.InMenuShareInfo.MessageInfo.TYPE.LINKED_DUELREPLAY:
					case MenuChat.InMenuShareInfo.MessageInfo.TYPE.LINKED_ARENAREPLAY:
					case MenuChat.InMenuShareInfo.MessageInfo.TYPE.LINKED_GARENAREPLAY:
						m_button.gameObject.SetActive( true );
						m_button_text.text = LocalizeTable.GetText( "BATTLE_HUD_REPLAY_CAPTION" );
						break;
					case MenuChat.InMenuShareInfo.MessageInfo.TYPE.LINKED_DUEL:
						m_button.gameObject.SetActive( true );
						m_button_text.text = LocalizeTable.GetText( "CHAT_TOP_WORLD_BUTTON_CHALLENGE" );
						break;
					// リンクマークが付いていないもの
					default:
						m_button.gameObject.SetActive( false );
						break;
					}
				}
				else
					m_button.gameObject.SetActive( false );
			}
			
		}
		
		/// <summary>
		/// Picks the log array for the current tab and returns the entry at MyNo; returns null for
		/// a tab with no case here or when that tab's array is null.
		/// </summary>
		MenuChat.InMenuShareInfo.MessageInfo getMyMessage()
		{
			MenuChat.InMenuShareInfo.MessageInfo[] logs = null;
		
			switch( m_arg.ManagerClass.ShareInfo.DispTab )
			{
				case MenuChat.MenuDispTab.WORLD: 		logs = m_arg.ManagerClass.ShareInfo.WorldChatLog; break; 
				case MenuChat.MenuDispTab.GUILD: 		logs = m_arg.ManagerClass.ShareInfo.GuildChatLog; break; 
				case MenuChat.MenuDispTab.PERSONAL: 	logs = m_arg.ManagerClass.ShareInfo.PersonalChatLog; break; 
				case MenuChat.MenuDispTab.COLLECTING:	logs = m_arg.ManagerClass.ShareInfo.CollectingChatLog; break;
			}
			
			if ( logs != null )
				return logs[ m_arg.MyNo ]; 

			return null;
		}
		
		// 生成関数
		static public MenuChatBoard Instantiate ( MenuChatBoard.Arg arg )
		{
			// The Arg is stored before setup because setup reads the parent, manager and index
			// from it.
			MenuChatBoard man = ( GameObject.Instantiate( arg.PrefabGo ) as GameObject ).GetComponent<MenuChatBoard>();
			man.setArg( arg );
			man.setup();
			return man;
		}
		
		// 破棄関数
		static public void Destroy( MenuChatBoard arg )
		{
			// Unity removes the object at the end of the frame, and OnDestroy then fires
			// OnFinished.
			GameObject.Destroy( arg.gameObject );
		}
		
		// Use this for initialization
		public void Awake ()
		{
			// 両方とも表示させておきたい
			m_boardroot_mine.SetActive(true);
			// Awake runs inside GameObject.Instantiate for an active prefab, before setup, so both
			// roots start active and setup hides one.
			m_boardroot_other.SetActive(true);
		}

		// Update is called once per frame
		public void Update ()
		{
		}
		
		// OnDestroy
		public void OnDestroy ()
		{
			// Listeners registered through the Arg are notified whenever the row is destroyed,
			// whether by OnClose or by its parent being torn down.
			OnFinished.Invoke();
		}
		
		// タスクを抜けるときの終了関数
		public void OnClose()
		{
			Destroy ( this );
		}
		
		// コメント部分がクリックされた場合、PersonalChatに飛ぶようにしたいので
		public void BoardClicked()
		{
			// World and guild tabs open a profile dialog for another user's message, the personal
			// tab retargets the personal chat, and the collecting tab does nothing.
			switch( m_arg.ManagerClass.ShareInfo.DispTab )
			{
				// WorldかGuildの場合
				case MenuChat.MenuDispTab.WORLD:
				case MenuChat.MenuDispTab.GUILD:
					MenuChat.InMenuShareInfo.MessageInfo mess = getMyMessage();
					if ( mess.UserId != GameParameter.GetInstance().AccountInfo.UserId )
					{
						// The dialog goes under the manager's dialog parent rather than this row,
						// and gets the message so its buttons act on that sender.
						MenuChatTarget.Instantiate(
							new MenuChatTarget.Arg(
								m_arg.ManagerClass.DialogParent,
								m_chat_target_prefab,
								m_arg.ManagerClass, m_arg.ParentClass, getMyMessage())
						);
						MenuChat.PlayButtonSE_OK();
					}
					break;

				// コメント部分がクリックされた場合、PersonalChatで個人情報を上書きしてインフォメーションを再描画するようにしたい
				case MenuChat.MenuDispTab.PERSONAL:
				
					MenuChat.InMenuShareInfo.MessageInfo message = getMyMessage();
					// For someone else's message the new target is the sender; for your own it is
					// the recipient, so the To fields are copied instead.
					if ( message.UserId != GameParameter.GetInstance().AccountInfo.UserId )
					{
						// 相手が送ってきてる場合、
						m_arg.ManagerClass.ShareInfo.PersonalChatTargetUserID = message.UserId;
						m_arg.ManagerClass.ShareInfo.PersonalChatTargetUserName = message.Name;
						m_arg.ManagerClass.ShareInfo.PersonalChatTargetUserAvatarIconId = message.AvatarIcon;
						m_arg.ManagerClass.ShareInfo.PersonalChatTargetUserVipLevel = message.VipLevel;
						m_arg.ManagerClass.ShareInfo.PersonalChatTargetTeamLevel = message.Level;
					}
					else
					{
						// 自分が送ってきてる場合、
						m_arg.ManagerClass.ShareInfo.PersonalChatTargetUserID = message.ToUserId;
						m_arg.ManagerClass.ShareInfo.PersonalChatTargetUserName = message.ToName;
						m_arg.ManagerClass.ShareInfo.PersonalChatTargetUserAvatarIconId = message.ToAvatarIcon;
						m_arg.ManagerClass.ShareInfo.PersonalChatTargetUserVipLevel = message.ToVipLevel;
						m_arg.ManagerClass.ShareInfo.PersonalChatTargetTeamLevel = message.ToLevel;
					}
					
					// The redraw comes only after all five target fields in ShareInfo are written.
					m_arg.ParentClass.RedrawPersonalChatTarget();
					
					MenuChat.PlayButtonSE_OK();
					break;


				// 防衛ミッション依頼
				case MenuChat.MenuDispTab.COLLECTING:
					break;
			} // switch
		}
		
		/// <summary>
		/// Runs from the link button; enemy power and the displayed other-user name go into the
		/// quest info before branching on the message type.
		/// </summary>
		public void LinkButtonClicked()
		{
			MenuChat.InMenuShareInfo.MessageInfo log = getMyMessage();
			
			// チーム戦闘画面に情報を保存する
			GameParameter.QuestInfoType q_info = GameParameter.GetInstance().QuestInfo;
			q_info.ChatEnemyTeamPower = log.Power;		// チームパワー
			// Taken from the other-user text, which setup fills only for others' messages, the
			// only ones that show this button.
			q_info.ChatEnemyUserName = m_other_name_text.text;		// 発言者名
			
			switch( log.Type )
			{
				case MenuChat.InMenuShareInfo.MessageInfo.TYPE.LINKED_DUEL:
				
					// SEを再生
					MenuChat.PlayButtonSE_OK();
					
					// 対戦情報保存
					// BattleStartApiSendログ作成
					GameParameter param = GameParameter.GetInstance();
					// A new send record replaces any earlier one, so unit IDs from a previous duel
					// do not carry over.
					param.QuestInfo.ChatStartSend = new ApiArrowChatBattleStartSend.JSONData();
					
					// 対戦情報保存
					param.QuestInfo.ChatStartSend.enemyUserId = log.UserId;
					param.QuestInfo.ChatStartSend.transactionId = log.TransactionId;
					param.QuestInfo.ChatStartSend.unitIds = new List<int>();
					param.QuestInfo.ChatStartSend.unitIds.Clear();
			
					List<GameParameter.QuestInfoType.IconInfo> enemy_info = new List<GameParameter.QuestInfoType.IconInfo>();
					enemy_info.Clear();
					
					// UnitIds sets the count, and EvolveLvs, PromoteLvs and UnitLvs are read at
					// the same index, so each i yields one icon entry for display and one unit ID
					// for the start request.
					for ( int i = 0; i < log.UnitIds.Length; ++i )
					{
						GameParameter.QuestInfoType.IconInfo info;
						info = new GameParameter.QuestInfoType.IconInfo();
						
						info.icon_id = GameParameter.GetUnitIconID( log.UnitIds[i], log.EvolveLvs[i], log.PromoteLvs[i] );
						info.level   = log.UnitLvs[i];
						
						enemy_info.Add( info );
						param.QuestInfo.ChatStartSend.unitIds.Add( log.UnitIds[i] );
					}
					
					// 上で作ったビルがディングしたアイコンインフォを保存
					param.QuestInfo.EnemyIconInfo = enemy_info;
					// 名前
					param.DuelPlayerInfo.name = log.Name;
					// アイコンID
					param.DuelPlayerInfo.avatarIcon = log.AvatarIcon;
					param.DuelPlayerInfo.vipLevel = log.VipLevel;
					// チーム強さ
					param.DuelPlayerInfo.teamLevel = log.Level;
					
					// ２択
					MenuTeamingManager teaming = MenuTeamingManager.InstantiateChat ( true );
					teaming.OnFinished.AddListener
					(
						(MenuTeamingManager.ResultType result) =>
						{
							if ( result == MenuTeamingManager.ResultType.OK )
							{
								// OKのとき
							}
						}
					);
					break;
					
				
				case MenuChat.InMenuShareInfo.MessageInfo.TYPE.LINKED_DUELREPLAY:
				case MenuChat.InMenuShareInfo.MessageInfo.TYPE.LINKED_ARENAREPLAY:
				case MenuChat.InMenuShareInfo.MessageInfo.TYPE.LINKED_GARENAREPLAY:
					
					// SEを再生
					MenuChat.PlayButtonSE_OK();

					// リプレイ保存モードにタイプを代入
					int replay_battle_mode = 2;
					// The mode stays 2 for a duel replay and becomes 3 for arena or 4 for grand
					// arena; it is passed to StartChatBattleReplayAccess.
					if ( log.Type == MenuChat.InMenuShareInfo.MessageInfo.TYPE.LINKED_ARENAREPLAY )
					{
						replay_battle_mode = 3;
					}
					if ( log.Type == MenuChat.InMenuShareInfo.MessageInfo.TYPE.LINKED_GARENAREPLAY )
					{
						replay_battle_mode = 4;
					}

					// 今あるリプレイの情報をチャット専用にして変えるだけ
					// 成功したら移動する
					m_arg.ManagerClass.StartChatBattleReplayAccess( 
					( bool result  )=>
					{
						// The replay screen opens only when the access reports success; on failure
						// nothing more happens here.
						if ( result == true )
						{
							GameParameter replay_param = GameParameter.GetInstance();

							// Resets replay and wave selection to the first entry before the
							// replay screen opens.
							replay_param.SelectReplayNum = 0;
							replay_param.SelectWaveNum = 0;
							
							// リプレイの画面表示タイプ
							MenuResultArenaReplay.DisplayType type = MenuResultArenaReplay.DisplayType.CHAT_REPLAY_MOCK;
							if ( log.Type == MenuChat.InMenuShareInfo.MessageInfo.TYPE.LINKED_GARENAREPLAY )
							{
								type = MenuResultArenaReplay.DisplayType.CHAT_REPLAY_GRAND_ARENA;
							}
							if ( log.Type == MenuChat.InMenuShareInfo.MessageInfo.TYPE.LINKED_ARENAREPLAY )
							{
								type = MenuResultArenaReplay.DisplayType.CHAT_REPLAY_ARENA;
							}

							// どちらもMenuResultArenaReplayを使用して、判断するのはmodeとcontentしないようにします
							MenuResultArenaReplay.Instantiate( 
								new MenuResultArenaReplay.Arg()
									.SetParent( m_arg.ManagerClass.DialogParent )
									.SetDispType ( type )
								);
						}
					},
					 log.EnemyUserId, log.TransactionId, log.BattleStartTime, replay_battle_mode, log.TimeStamp, log.UserId );
					break;

					case MenuChat.InMenuShareInfo.MessageInfo.TYPE.LINKED_COLLECTING:
						// SEを再生
						MenuChat.PlayButtonSE_OK();
						// Opens the excavation screen for the defense entry and collection kind
						// carried by the message.
						MenuDigExcavation.Instantiate( log.DefenseId, log.CollectionKind);
						break;
			}
			return;
		}
	}
}
