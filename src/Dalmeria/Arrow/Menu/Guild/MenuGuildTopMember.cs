/*
 * Lists the guild's members as board objects and lets the player reorder them by last login, guild
 * point or raid count. Instantiate hands over the Arg, and setup then calls updateView, which
 * destroys the old boards, builds one board per entry in GuildData.Members, wires each board's
 * cheer and manage buttons, sorts the boards and fills the count labels. Sorting moves the board
 * transforms so their sibling order matches the chosen key. A member edit made in the manage
 * dialog sets m_is_modified, which OnDestroy passes to OnFinished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Linq;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;

/*********************************************************
ギルドトップメンバーメニュー
*********************************************************/
namespace Dalmeria.Arrow.Menu.Guild
{
	/////////////////////////////////////////////////////////
	/// <summary>
	/// ギルドトップメンバーメニュー
	/// </summary>
	public class MenuGuildTopMember : MonoBehaviour
	{
		/// <summary>
		/// ソートキー
		/// </summary>
		public enum SortKeyType
		{
			/// <summary>
			/// LAST_LOGIN is the enum's default value, so m_sort_key starts here and the first sort
			/// in updateView is by last login.
			/// </summary>
			LAST_LOGIN,   // [ラストログイン]順
			GUILD_POINT,  // [7日間ギルド貢献度]順
			RAID_NUM,     // [レイドクエスト停滞数]順
		}

		/// <summary>
		/// Unlike the other guild menu Args, this one has no serialized event field; the
		/// constructor creates the event.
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
			/// メニューを終了した時に呼ばれるイベント
			/// </summary>
			public UnityEvent<bool> OnFinished { get; protected set; }
			/////////////////////////////////////////////////////////
			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="parent">親</param>
			/// <param name="prefabGo">プレハブ</param>
			/// <param name="manClass">管理クラス</param>
			public Arg( RectTransform parent, GameObject prefabGo, MenuGuild manClass )
			{
				Parent = parent;
				PrefabGo = prefabGo;
				ManagerClass = manClass;
				// The event object is of the private OnFinishedEvent type but is exposed only as
				// UnityEvent<bool>, so callers add listeners through OnFinished or AddOnFinished.
				OnFinished = new OnFinishedEvent();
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
			public Arg AddOnFinished(UnityAction<bool> call)
			{
				this.OnFinished.AddListener(call);
				return this;
			}
		}
		private class OnFinishedEvent : UnityEvent<bool>
		{
		}
		[SerializeField]
		private Arg m_arg;
		[SerializeField]
		private RectTransform m_board_parent;
		[SerializeField]
		private GameObject m_board_prefab;
		[SerializeField]
		private GameObject m_member_setting_prefab;
		[SerializeField]
		private Text m_member_num_text;
		[SerializeField]
		private Text m_cheer_num_text;
		[SerializeField]
		private GameObject m_member_cheer_prefab;
		/// <summary>
		/// Changed only through the SortKey setter, which also sorts the boards again.
		/// </summary>
		private MenuGuildTopMember.SortKeyType m_sort_key;
		/// <summary>
		/// Starts false and becomes true once a member edit reports a change; it is never set back
		/// to false.
		/// </summary>
		private bool m_is_modified;
		/// <summary>
		/// Holds the boards from the latest updateView; doSort orders only these.
		/// </summary>
		private List<MenuGuildTopMemberBoard> m_member_board_list = new List<MenuGuildTopMemberBoard>();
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
		public UnityEvent<bool> OnFinished
		{
			get
			{
				return this.m_arg.OnFinished;
			}
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// ソートキー変更時はリストをソートする
		/// </summary>
		public MenuGuildTopMember.SortKeyType SortKey
		{
			set
			{
				// Setting the key sorts at once, so the sort buttons need no separate call.
				this.m_sort_key = value;
				this.doSort();
			}
			get
			{
				return this.m_sort_key;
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
				this.transform.SetParent( Parent, false );
			}

			this.updateView();
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// リストをソート
		/// </summary>
		private void doSort()
		{
			IEnumerable<MenuGuildTopMemberBoard> list = null;
			switch( this.m_sort_key )
			{
			case MenuGuildTopMember.SortKeyType.LAST_LOGIN:
				// The LINQ query runs only when the foreach below enumerates it; orderby is
				// stable, so boards with equal values keep their order from Members.
				list = from e in this.m_member_board_list orderby e.MemberInfo.LastLogin descending select e;
				break;
			case MenuGuildTopMember.SortKeyType.GUILD_POINT:
				list = from e in this.m_member_board_list orderby e.MemberInfo.Point descending select e;
				break;
			case MenuGuildTopMember.SortKeyType.RAID_NUM:
				list = from e in this.m_member_board_list orderby e.MemberInfo.RaidNum descending select e;
				break;
			default:
				Utility.Debug.DebugLog.Output( "不明なソートキー", Utility.Debug.DebugLog.UserID.USE9529, Utility.Debug.DebugLog.Level.ERROR );
				break;
			}

			// ソート順に末尾へ移動して並び順を反映する
			foreach( MenuGuildTopMemberBoard sorted_guild_mem in list )
			{
				// Tells each board which value to show so the displayed column matches the sort
				// key.
				sorted_guild_mem.DisplayType = this.m_sort_key;
				// Moving each board to the end in sorted order leaves them in that order; with
				// points 5, 9, 7, moving 9, then 7, then 5 to the end gives 9, 7, 5.
				sorted_guild_mem.transform.SetAsLastSibling();
			}
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// 表示を更新
		/// </summary>
		private void updateView()
		{
			// Removes the old boards first so a rebuild after a member edit does not add a second
			// set.
			this.Clear();

			foreach( GuildMemberInfo m in ShareInfo.GuildData.Members )
			{
				MenuGuildTopMemberBoard board = MenuGuildTopMemberBoard.Instantiate( new MenuGuildTopMemberBoard.Arg( m_board_parent, m_board_prefab, m_arg.ManagerClass, m ) );
				// Each closure captures the board created in its own iteration, so each button
				// acts on its own member.
				board.CheerButton.onClick.AddListener( () =>
				{
					this.memberCheerButtonOnClick( board );
				} );
				board.ManageButton.onClick.AddListener( () =>
				{
					this.memberManageButtonOnclick( board );
				} );
				this.m_member_board_list.Add( board );
			}
			// Puts the new boards in the order of the current sort key.
			this.doSort();

			// The count comes from Members.Count rather than MemberNum, so it matches the boards
			// just built.
			this.m_member_num_text.text = LocalizeTable.GetText( "GUILD_MANAGE_MEMBER_NUM", this.m_arg.ManagerClass.ShareInfo.GuildData.Members.Count, this.m_arg.ManagerClass.ShareInfo.GuildData.MemberMax );
			if( false == this.m_member_num_text.gameObject.activeSelf )
			{
				this.m_member_num_text.gameObject.SetActive( true );
			}

			this.updateRespectNum();
			if( false == this.m_cheer_num_text.gameObject.activeSelf )
			{
				this.m_cheer_num_text.gameObject.SetActive( true );
			}
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// メンバー応援ボタンが押された時の処理
		/// </summary>
		private void memberCheerButtonOnClick( MenuGuildTopMemberBoard sender )
		{
			if( m_arg.ManagerClass.SetButtonDelay() == false ) { return; }
			MenuGuild.PlayButtonSE_OK();
			// The callback ignores the result flag and checks the counts it finds in ShareInfo;
			// with 2 of 3 cheers used the member cheer dialog opens, and with 3 of 3 a toast is
			// shown instead.
			this.m_arg.ManagerClass.StartRespectState(
				( bool result ) =>
				{
					if( this.ShareInfo.TodayRespectCount < this.ShareInfo.MaxRespectCount )
					{
						MenuGuildTopMemberCheer menu_cheer = MenuGuildTopMemberCheer.Instantiate( new MenuGuildTopMemberCheer.Arg( m_arg.ManagerClass.DialogParent, m_member_cheer_prefab, m_arg.ManagerClass, sender.MemberInfo ) );
						menu_cheer.OnFinished.AddListener(
							() =>
							{
								// When the cheer dialog closes, the remaining count is refreshed
								// so it shows the cheer just used.
								this.updateRespectNum();
							} );
					}
					else
					{
						string str = LocalizeTable.GetText( "GUILD_CHEER_COUNT_OVER" );
						Toast.Instantiate( new Toast.Arg( str ) );
					}
				} );
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// メンバー管理ボタンが押された時の処理
		/// </summary>
		private void memberManageButtonOnclick( MenuGuildTopMemberBoard sender )
		{
			if( m_arg.ManagerClass.SetButtonDelay() == false ) { return; }
			MenuGuild.PlayButtonSE_OK();

			// Creates a manage menu under DialogParent only to act as host for the member-setting
			// dialog below; it is closed again when that dialog finishes.
			MenuGuildManage guild_manage = MenuGuildManage.Instantiate( new MenuGuildManage.Arg( false ).SetParent( m_arg.ManagerClass.DialogParent ).SetManageClass( m_arg.ManagerClass ) );

			// The setting dialog is placed under the host's DialogParent and is given the host and
			// the board's member info.
			MenuGuildManageMemberSetting member_setting = MenuGuildManageMemberSetting.Instantiate( new MenuGuildManageMemberSetting.Arg( guild_manage.DialogParent, m_member_setting_prefab, guild_manage, sender.MemberInfo ) );
			member_setting.OnFinished.AddListener(
				( bool is_modified ) =>
				{
					if( is_modified )
					{
						// Records the change for OnDestroy and rebuilds the boards from the
						// updated Members.
						this.m_is_modified = true;
						this.updateView();
					}

					// The host manage menu is closed whether or not anything changed.
					guild_manage.OnClose();
				} );
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// ギルド応援ボタンの表示を更新
		/// </summary>
		private void updateRespectNum()
		{
			// Shows the remaining cheers as MaxRespectCount minus TodayRespectCount, e.g. 3 − 1 =
			// 2.
			this.m_cheer_num_text.text = LocalizeTable.GetText( "GUILD_RESPECT_NUM", this.ShareInfo.MaxRespectCount - this.ShareInfo.TodayRespectCount );
		}

		/////////////////////////////////////////////////////////
		/// <summary>
		/// インスタンスを生成する
		/// </summary>
		/// <param name="arg">入力用パラメータ</param>
		/// <returns>生成したインスタンス</returns>
		public static MenuGuildTopMember Instantiate( Arg arg )
		{
			// setArg has to come before setup, because setup reads Parent and ShareInfo through
			// m_arg.
			MenuGuildTopMember instance = UnityEngine.Object.Instantiate( arg.PrefabGo ).GetComponent<MenuGuildTopMember>();
			instance.setArg( arg );
			instance.setup();
			return instance;
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// インスタンスを削除する
		/// </summary>
		/// <param name="arg">入力用パラメータ</param>
		public static void Destroy( MenuGuildTopMember arg )
		{
			UnityEngine.Object.Destroy( arg.gameObject );
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// 生成破棄時処理
		/// </summary>
		public void OnDestroy()
		{
			// m_is_modified is set when a member's setting was changed in the manage dialog.
			OnFinished.Invoke( m_is_modified );
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// 閉じる通知
		/// </summary>
		public void OnClose()
		{
			// Calls this class's static Destroy, which removes the whole GameObject, so OnDestroy
			// fires OnFinished with m_is_modified.
			Destroy(this);
		}

		/**************************************
		UIのコールバック
		**************************************/
		/////////////////////////////////////////////////////////
		/// <summary>
		/// 閉じるボタンが押された時の処理
		/// </summary>
		public void OnCloseButtonClicked()
		{
			// This close path plays the cancel sound and destroys the object without going through
			// the SetButtonDelay gate.
			MenuGuild.PlayButtonSE_Cancel();
			UnityEngine.Object.Destroy(this.gameObject);
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// [ラストログイン]ボタンが押された時の処理
		/// </summary>
		public void OnLastLoginButtonClicked()
		{
			MenuGuild.PlayButtonSE_Select();
			// Assigning SortKey re-sorts at once through the setter.
			this.SortKey = MenuGuildTopMember.SortKeyType.LAST_LOGIN;
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// [7日間ギルド貢献度]ボタンが押された時の処理
		/// </summary>
		public void OnPoint7daysButtonClicked()
		{
			MenuGuild.PlayButtonSE_Select();
			this.SortKey = MenuGuildTopMember.SortKeyType.GUILD_POINT;
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// [レイドクエスト停滞数]ボタンが押された時の処理
		/// </summary>
		public void OnRaidButtonClicked()
		{
			MenuGuild.PlayButtonSE_Select();
			this.SortKey = MenuGuildTopMember.SortKeyType.RAID_NUM;
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// 表示を消去
		/// </summary>
		public void Clear()
		{
			// Object.Destroy takes effect at the end of the frame, but the list is emptied at
			// once, so a doSort right after a rebuild touches only the new boards.
			foreach( MenuGuildTopMemberBoard b in m_member_board_list )
			{
				UnityEngine.Object.Destroy( b.gameObject );
			}
			m_member_board_list.Clear();
		}
	}
}
