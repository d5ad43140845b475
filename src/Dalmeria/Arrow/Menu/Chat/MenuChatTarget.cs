/*
 * Shows a small profile dialog for the sender of a chat message; MenuChatBoard opens it when
 * another user's row is clicked on the world or guild tab. Instantiate clones the prefab, stores
 * the Arg and runs setup, which fills the level, name, guild line and avatar from the message. The
 * chat button makes the sender the personal chat target and switches to the personal tab. The
 * block button asks the manager to block the sender, then shows a toast, closes and redraws the
 * current tab.
 */
using Dalmeria.Arrow.Menu.Chat;
using UnityEngine;
using UnityEngine.UI;

using Dalmeria.Arrow.Menu.Teaming;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;


namespace Dalmeria.Arrow.Menu.Chat
{
	public class MenuChatTarget : MonoBehaviour
	{
		// 外部設定用
		[System.Serializable]
		public class Arg
		{
			/// <summary>
			/// The message carried here is the one every button handler reads the sender from.
			/// </summary>
			public Arg ( RectTransform parent, GameObject prefabGo, MenuChat manClass, MenuChatTop parentClass, MenuChat.InMenuShareInfo.MessageInfo mess )
			{
				Parent = parent;
				PrefabGo = prefabGo;
				ManagerClass = manClass;
				ParentClass = parentClass;
				MyMessage = mess;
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
			[SerializeField] private MenuChat.InMenuShareInfo.MessageInfo m_my_message = null;
			public MenuChat.InMenuShareInfo.MessageInfo MyMessage
			{
				get{ return m_my_message;}
				private set {m_my_message = value;}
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
		
		[SerializeField] private Text m_level_text = null; // 3桁
		[SerializeField] private Text m_name_text = null; // 5文字 + 文字化け防止の○×△
		[SerializeField] private Text m_guild_text = null;
		[SerializeField] private AvatarIcon m_avatar_icon = null;
		

		//プロパティの外部公開
		public RectTransform Parent
		{
			get{ return m_arg.Parent; }
		}
		public OnFinishedEvent OnFinished	{
			get{ return m_arg.OnFinished; }
			set{ m_arg.OnFinished = value; }
		}
		
		// 擬似コンストラクタ
		void setArg( MenuChatTarget.Arg arg ) { m_arg = arg; }
		
		// メニューの初期化と掲示板に表示する内容のコンポーネントの関連付け
		void setup ()
		{
			if (null != this.Parent) {
				this.transform.SetParent (this.Parent, false);
			}
			m_avatar_icon.Level = m_arg.MyMessage.Level;
			m_name_text.text = m_arg.MyMessage.Name;
			
			// 所属ギルドが無い場合、所属ギルド：とは表示しないため、空白文字列を入れておく
			m_guild_text.text = string.Empty;
			// Any guild name other than the empty string is formatted into the localized guild
			// line.
			if ( m_arg.MyMessage.GuildName != string.Empty )
			{
				m_guild_text.text = LocalizeTable.GetText( "CHAT_TARGET_GUILD", new object[] { m_arg.MyMessage.GuildName } );
			}
			
			m_avatar_icon.IconId = m_arg.MyMessage.AvatarIcon;
		}
		
		// 生成関数
		static public MenuChatTarget Instantiate ( MenuChatTarget.Arg arg )
		{
			// The Arg is stored before setup, which reads the parent and message from it.
			MenuChatTarget man = ( GameObject.Instantiate( arg.PrefabGo ) as GameObject ).GetComponent<MenuChatTarget>();
			man.setArg( arg );
			man.setup();
			return man;
		}
		
		// 破棄関数
		static public void Destroy( MenuChatTarget arg )
		{
			GameObject.Destroy( arg.gameObject );
		}
		
		// Use this for initialization
		public void Awake ()
		{
		}
		
		// Update is called once per frame
		public void Update ()
		{
		
		}

		// OnDestroy
		public void OnDestroy ()
		{
			
			// Fires the Arg's listeners on every destruction, including after the chat or block
			// buttons close the dialog.
			OnFinished.Invoke();
		}
		
		// タスクを抜けるときの終了関数
		public void OnClose ()
		{
			Destroy ( this );
		}
		
		// ここからボタン系の処理。

		// Ｘボタンを押したら
		public void CloseButtonClicked()
		{
			//SEを再生
			MenuChat.PlayButtonSE_Cancel();
			// Plays the cancel sound, then closes without changing any shared state.
			OnClose ();
		}

		public void ChatButtonClicked()
		{
			//SEを再生
			MenuChat.PlayButtonSE_OK();
			
			// チャット先で保持してる情報に更新をかける
			// UserIDとUserNameを更新する
			m_arg.ManagerClass.ShareInfo.PersonalChatTargetUserID = m_arg.MyMessage.UserId;
			m_arg.ManagerClass.ShareInfo.PersonalChatTargetUserName = m_arg.MyMessage.Name;
			m_arg.ManagerClass.ShareInfo.PersonalChatTargetUserAvatarIconId = m_arg.MyMessage.AvatarIcon;
			m_arg.ManagerClass.ShareInfo.PersonalChatTargetUserVipLevel = m_arg.MyMessage.VipLevel;
			m_arg.ManagerClass.ShareInfo.PersonalChatTargetTeamLevel = m_arg.MyMessage.Level;

			// タブを替えてPersonalChatのログを表示する
			m_arg.ParentClass.ChangeTab( MenuChat.MenuDispTab.PERSONAL , true, true, false ); // ModeChangeもする
			
			// The dialog closes only after the tab change has been requested.
			OnClose();
		}
		
		// Blockボタン押したら
		public void BlockButtonClicked ()
		{
			//SEを再生
			MenuChat.PlayButtonSE_OK();
		
			// The callback does not check result: the toast, close and redraw run whatever value
			// the server access reports.
			m_arg.ManagerClass.StartChatBlockServerAccess( 
				m_arg.MyMessage.UserId,m_arg.MyMessage.World, (bool result ) =>
			{
				// トーストフレーバー文言
				string tx = LocalizeTable.GetText( "CHAT_TARGET_TOAST_BLOCK" );  
	       		// トーストを表示
	       		Toast.Instantiate(new Toast.Arg(tx));
           		
           		// OnClose runs before the redraw, yet m_arg is still readable because Destroy
           		// takes effect at the end of the frame.
           		OnClose();
				
				// 再描画処理 自分がどのタブにいるかを判定してそのタブを再描画する
				m_arg.ParentClass.ChangeTab( m_arg.ManagerClass.ShareInfo.DispTab , true, false, false );
			
			});

		}
	}
}
