/*
 * Shows one guild member's name, avatar and post, and offers a sub-master toggle, a handover of
 * guild master and expulsion. Each action plays a sound and asks the manager's ManagerClass to
 * change the member's role. Its callback marks the dialog as modified and destroys it. Expulsion
 * first opens the removal confirmation and sends the dismiss request only if that dialog reports
 * true. OnDestroy raises OnFinished with the modified flag, so the opener learns whether a
 * role-change callback ran before the dialog closed.
 */
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Miscellaneous;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Dalmeria.Arrow.Menu.Guild
{
    /// <summary>
    /// ギルド管理メンバー設定ダイアログ.
    /// </summary>
    public class MenuGuildManageMemberSetting : MonoBehaviour
	{
		//ダイアログのパラメータ
		[System.Serializable]
		public class Arg
		{
			/// <summary>引数セットアップ</summary>
			/// <param name="parent">親.</param>
			/// <param name="prefabGo">プレファブ.</param>
			/// <param name="manClass">管理クラス.</param>
			/// <param name="member">メンバー情報.</param>
			public Arg(RectTransform parent, GameObject prefabGo, MenuGuildManage manClass, GuildMemberInfo member ){
				Parent = parent;
				PrefabGo = prefabGo;
				ManagerClass = manClass;
				MemberInfo = member;
				// A fresh event per Arg. The dialog's OnFinished property forwards to it, so both
				// registration routes reach the same listeners.
				OnFinished = new OnFinishedEvent ();
			}

			public RectTransform Parent {
				get{ return m_parent; }
				private set{ m_parent = value; }
			}
			[SerializeField] private RectTransform m_parent;

			public MenuGuildManage ManagerClass {
				get{ return m_manager_class; }
				private set{ m_manager_class = value; }
			}
			[SerializeField] private MenuGuildManage m_manager_class;

			public GameObject PrefabGo {
				get{ return m_prefab; }
				private set{ m_prefab = value; }
			}
			[SerializeField] private GameObject m_prefab;

			/// <summary>メンバー情報</summary>
			public GuildMemberInfo MemberInfo {
				get; set;
			}

			/// <summary>ダイアログが閉じられた直後に呼び出されるイベント（Boolで遷移前か後かを判定）.</summary>
			public UnityEvent<bool> OnFinished {
				get;
				protected set;
			}

			/// <summary>追加イベント登録（Trueで遷移前か後かを判定）</summary>
			public Arg AddOnFinished( UnityAction<bool> call ){
				OnFinished.AddListener (call);
				return this;
			}
		}

		//パラメータ
		[SerializeField] private Arg m_arg;
		/// <summary>
		/// Prefab for the removal confirmation dialog that the expulsion button opens.
		/// </summary>
		[SerializeField] private GameObject m_member_dismissal_prefab;

		//オブジェクト
		[SerializeField] private Text m_name_text;
		[SerializeField] private Text m_post_text;
		[SerializeField] private Text m_submaster_text;
		[SerializeField] private AvatarIcon m_avatar_icon;

		//変更された
		private bool m_is_modified = false;

		//結果リスト
		private class OnFinishedEvent  : UnityEvent< bool > {}

		/// <summary>ペアレントTransform取得.</summary>
		public RectTransform Parent{ get{ return m_arg.Parent; } }

		/// <summary>閉じた時に呼び出されるイベント.</summary>
		public UnityEvent< bool > OnFinished{ get{ return m_arg.OnFinished; } }

		/// <summary>メンバー情報</summary>
		public GuildMemberInfo MemberInfo {
			get{ return m_arg.MemberInfo; }
			set{
				m_arg.MemberInfo = value;
				updateView ();
			}
		}

		#region Unity

		//インスタンス変数をセットアップ
		private void setArg( Arg arg ) {
			m_arg = arg;
		}
		//初期化
		private void setup() {
			//親へ設定
			if( null != Parent ) {
				transform.SetParent( Parent, false );
			}
			updateView ();
		}

		//ビュー更新
		private void updateView(){
			m_name_text.text = MemberInfo.Name;
			m_avatar_icon.IconId = MemberInfo.IconID;
			m_avatar_icon.Level = MemberInfo.Level;
			// The sub-master check drives both the post label and the toggle button's caption. A
			// sub-master sees the demote caption; every other role sees the promote caption and an
			// empty post label.
			if (MemberInfo.Role == GuildMemberRole.SUB_MASTER) {
				m_post_text.text = LocalizeTable.GetText ("GUILD_TOP_MEMBER_POST_SUBMASTER");
				m_submaster_text.text = LocalizeTable.GetText( "GUILD_MANAGE_MEMBER_BUTTON_PROMSUB_OUT" );
			} else {
				m_post_text.text = string.Empty;
				m_submaster_text.text = LocalizeTable.GetText( "GUILD_MANAGE_MEMBER_BUTTON_PROMSUB" );
			}
		}

		//インスタンス化
		public static MenuGuildManageMemberSetting Instantiate( Arg arg ) {
			//インスタンス取得
			var obj = ((GameObject)Instantiate( arg.PrefabGo )).GetComponent< MenuGuildManageMemberSetting >();
			// The Arg must be stored before setup, because setup reads Parent and MemberInfo
			// through it.
			obj.setArg( arg );
			obj.setup ();
			return obj;
		}
		//解放
		public static void Destroy( MenuGuildManageMemberSetting arg ) {
			Destroy( arg.gameObject );
		}

		//終了時に呼ぶ
		public void OnDestroy(){
			//終了イベント
			OnFinished.Invoke (m_is_modified);
		}

		//終了
		public void OnClose()
		{
			// Destroying the object runs OnDestroy, which passes m_is_modified to the opener.
			Destroy( gameObject );
		}

		#endregion

		#region 終了ボタンイベント

		public void OnCloseButtonClicked()
		{
			MenuGuild.PlayButtonSE_Cancel();
			// At this point m_is_modified is still false, because every role-change callback
			// destroys the dialog itself. The opener is therefore told that nothing changed.
			Destroy( gameObject );
		}

		#endregion

		#region ギルドステータス変更関連

		#region サブマスター状態に切り替え
		//サブマスター状態に切り替え
		public void OnSubMasterButtonClicked()
		{
			MenuGuild.PlayButtonSE_OK();
			// A current sub-master is sent as MEMBER; any other current role is sent as
			// SUB_MASTER.
			GuildMemberRole is_class;
			//現在サブマスターならメンバーにする
			if (MemberInfo.Role == GuildMemberRole.SUB_MASTER) {
				is_class = GuildMemberRole.MEMBER;
			}
			//現在メンバーならサブマスターにする
			else {
				is_class = GuildMemberRole.SUB_MASTER;
			}
			//サーバイベント
			m_arg.ManagerClass.ManagerClass.StartChangeRole (MemberInfo, is_class, (bool result) => {
				m_is_modified = true;
				Destroy (gameObject);
			});
		}
		#endregion

		#region ギルドマスター状態に切り替え.
		//ギルドマスター状態に切り替え
		public void OnGuildMasterChgButtonClicked()
		{
			MenuGuild.PlayButtonSE_OK();
			//サーバイベント
			m_arg.ManagerClass.ManagerClass.StartChangeRole (MemberInfo, GuildMemberRole.GUILD_MASTER, (bool result) => {
				m_is_modified = true;
				Destroy (gameObject);
			});
		}
		#endregion

		#region 除名ボタンイベント
		//除名ボタン
		public void OnExpulsionButtonClicked()
		{
			MenuGuild.PlayButtonSE_OK();
			//除名ダイアログ表示
			var arg = new MenuGuildManageMemberDismissal.Arg (m_arg.ManagerClass.DialogParent,
				m_member_dismissal_prefab, MemberInfo);
			// The confirmation is parented to the manager's DialogParent, not to this dialog, and
			// its OnFinished fires when it is destroyed. Only true, which comes from its OK
			// button, leads to the DISMISS request; after that, this dialog closes as well.
			MenuGuildManageMemberDismissal.Instantiate(arg).OnFinished.AddListener((bool dialog_result) => {
				if(dialog_result){
					//サーバイベント
					m_arg.ManagerClass.ManagerClass.StartChangeRole( MemberInfo, GuildMemberRole.DISMISS, (server_result) => {
						m_is_modified = true;
						Destroy (gameObject);
					} ); 
				}
			});
		}
		#endregion

		#endregion

    }
}
