/*
 * Shows the guild management menu, revealing buttons by the player's guild role and opening child
 * dialogs for applicants, settings, name and message editing, mass mail, dissolution and leaving.
 * Instantiate clones the prefab, stores the Arg and runs setup. setup parents the view, sets
 * button visibility and asks the server for the new applicant count, refreshing the badge when the
 * reply arrives. Child dialogs report back through their OnFinished events into dialogOnFinished,
 * and a successful leave sets the flag directly. The accumulated m_is_modified flag is passed to
 * this menu's own OnFinished when it is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;

namespace Dalmeria.Arrow.Menu.Guild
{
	public class MenuGuildManageTop : MonoBehaviour {

		[SerializeField]
		private Arg						m_arg						= null;

		[SerializeField]
		private Button					m_applicant_button			= null;
		[SerializeField]
		private Button					m_guild_info_button			= null;
		[SerializeField]
		private Button					m_guild_setting_button		= null;
		[SerializeField]
		private Button					m_guild_mail_button			= null;
		[SerializeField]
		private Button					m_guild_break_button		= null;
		[SerializeField]
		private Button					m_guild_drawal_button		= null;
		[SerializeField]
		private GameObject				m_request_badge_go			= null;
		[SerializeField]
		private GameObject				m_request_prefab			= null;
		[SerializeField]
		private GameObject				m_guild_setting_prefab		= null;
		[SerializeField]
		private GameObject				m_guild_dissolution_prefab	= null;
		[SerializeField]
		private GameObject				m_guild_message_edit_prefab	= null;
		[SerializeField]
		private GameObject				m_guild_mail_edit_prefab	= null;
		/// <summary>
		/// True once any child dialog reports a change or leaving the guild succeeds; nothing sets
		/// it back to false.
		/// </summary>
		private bool					m_is_modified				= false;

		[System.Serializable]
		public class Arg {

			[SerializeField]
			private RectTransform			m_parent		= null;
			[SerializeField]
			private MenuGuildManage			m_manager_class	= null;
			[SerializeField]
			private GameObject				m_prefab		= null;
			public Arg( RectTransform parent, GameObject prefabGo, MenuGuildManage manClass) {
				Parent = parent;
				PrefabGo = prefabGo;
				ManagerClass = manClass;
				OnFinished = new OnFinishedEvent();
			}
			public RectTransform Parent {
				get {return m_parent;}
				private set {m_parent = value;}
			}
			public MenuGuildManage ManagerClass {
				get {return m_manager_class;}
				private set {m_manager_class = value;}
			}
			public GameObject PrefabGo {
				get {return m_prefab;}
				private set {m_prefab = value;}
			}
			public UnityEngine.Events.UnityEvent<bool> OnFinished {get;protected set;}
			public Arg AddOnFinished(UnityEngine.Events.UnityAction<bool> call) {
				OnFinished.AddListener(call);
				return this;
			}
		}

		public RectTransform Parent {
			get {
				return m_arg.Parent;
			}
		}

		private class OnFinishedEvent : UnityEngine.Events.UnityEvent<bool> {}
		public UnityEngine.Events.UnityEvent<bool> OnFinished {
			get {
				return m_arg.OnFinished;
			}
		}

		/// <summary>
		/// Shared guild state owned by the manager passed in the Arg; each child dialog is created
		/// with the same manager, so they all read the same data.
		/// </summary>
		private MenuGuild.InMenuShareInfo ShareInfo {
			get {
				return m_arg.ManagerClass.ShareInfo;
			}
		}

		private void setArg(Arg arg) {
			m_arg = arg;
		}
		private void setup() {
			// set parent
			if(null != Parent) {
				this.transform.SetParent(Parent, false);
			}

			// 初期表示設定
			updateView();

			//申請者数を取得
			m_arg.ManagerClass.ManagerClass.StartGetNewApplyNum((bool result) => {
				updateRequestBadge();
			});
		}
		private void updateView() {
			// MEMBER sees only the leave button; SUB_MASTER gets applicants, mail and leave;
			// GUILD_MASTER gets everything except leave. Any other role keeps the buttons'
			// existing active states.
			switch (ShareInfo.MyInfo.Role) {
			case (GuildMemberRole.MEMBER):
				m_applicant_button.gameObject.SetActive(false);
				m_guild_info_button.gameObject.SetActive(false);
				m_guild_setting_button.gameObject.SetActive(false);
				m_guild_mail_button.gameObject.SetActive(false);
				m_guild_break_button.gameObject.SetActive(false);
				m_guild_drawal_button.gameObject.SetActive(true);
				break;
			case (GuildMemberRole.SUB_MASTER):
				m_applicant_button.gameObject.SetActive(true);
				m_guild_info_button.gameObject.SetActive(false);
				m_guild_setting_button.gameObject.SetActive(false);
				m_guild_mail_button.gameObject.SetActive(true);
				m_guild_break_button.gameObject.SetActive(false);
				m_guild_drawal_button.gameObject.SetActive(true);
				break;
			case (GuildMemberRole.GUILD_MASTER):
				m_applicant_button.gameObject.SetActive(true);
				m_guild_info_button.gameObject.SetActive(true);
				m_guild_setting_button.gameObject.SetActive(true);
				m_guild_mail_button.gameObject.SetActive(true);
				m_guild_break_button.gameObject.SetActive(true);
				m_guild_drawal_button.gameObject.SetActive(false);
				break;
			}
			updateRequestBadge();
		}
		private void updateRequestBadge() {
			// The badge shows for any non-zero count, including a negative one.
			if (0 != m_arg.ManagerClass.ShareInfo.GuildData.ApplyUserNum) {
				m_request_badge_go.SetActive(true);
			} else {
				m_request_badge_go.SetActive(false);
			}
		}
		private void createRequest() {
			var managerClass = m_arg.ManagerClass;
			var request = MenuGuildManageRequest.Instantiate(
					new MenuGuildManageRequest.Arg(
						managerClass.DialogParent, m_request_prefab, managerClass)
				);
			// Child dialogs are parented to the manager's DialogParent rather than to this view,
			// and their results flow into dialogOnFinished.
			request.OnFinished.AddListener(dialogOnFinished);
		}

		private void createGuildSetting() {
			var managerClass = m_arg.ManagerClass;
			var guildSetting = MenuGuildManageSetting.Instantiate(
					new MenuGuildManageSetting.Arg(
						managerClass.DialogParent, m_guild_setting_prefab, managerClass)
					);
			guildSetting.OnFinished.AddListener(dialogOnFinished);
		}

		private void createGuildDissolutionConfirm() {
			var managerClass = m_arg.ManagerClass;
			var confirm = MenuGuildManageDissolutionConfirm.Instantiate(
					new MenuGuildManageDissolutionConfirm.Arg(
						managerClass.DialogParent, m_guild_dissolution_prefab, managerClass)
				);
			// A confirmed dissolution passes true, which marks this menu modified through
			// dialogOnFinished and then closes it as well.
			confirm.OnFinished.AddListener(dialogOnFinished);
			confirm.OnFinished.AddListener((bool result) => {
				if(result) {
					// 解散確認で解散が実行されたらこのviewも閉じる
					OnClose();
				}
			});
		}

		private void createGuildDrawalDialog() {
			var message = LocalizeTable.GetText("USERINFO_LEAVE_GUILD_EXPLANATION");
			var messageBox = MessageBox.Instantiate(
				new MessageBox.Arg(message)
				.SetFrameType("BasicYesNo")
				.SetCancelable(false)
			);
			// Only a YES result starts the leave request. On failure the menu stays open and the
			// flag is untouched.
			messageBox.OnFinished.AddListener( (MessageBox.ResultType result) => {
				if(MessageBox.ResultType.YES == result) {
					 m_arg.ManagerClass.ManagerClass.StartDrawal((bool is_success) => {
						if(is_success) {
							// 編集した事を記録
							m_is_modified = true;

							//脱退に成功したら閉じる
							OnClose();
						}
					 });
				}
			});
		}

		/// <summary>
		/// ギルド名・メッセージ編集
		/// </summary>
		private void createGuildMessageEdit() {
			var managerClass = m_arg.ManagerClass;
			var guildMessageEdit = MenuGuildManageGuildMessageEdit.Instantiate(
					new MenuGuildManageGuildMessageEdit.Arg(
						managerClass.DialogParent, m_guild_message_edit_prefab, managerClass)
				);
			guildMessageEdit.OnFinished.AddListener(dialogOnFinished);
		}

		/// <summary>
		/// 一斉送信
		/// </summary>
		private void createGuildMailEdit() {
			// No listener is attached here, so sending mail never marks this menu as modified.
			MenuGuildManageGuildMailEdit.Instantiate(
				new MenuGuildManageGuildMailEdit.Arg(
					m_arg.ManagerClass.DialogParent, m_guild_mail_edit_prefab, m_arg.ManagerClass)
			);
		}

		/// <summary>子ダイアログ終了</summary>
		private void dialogOnFinished(bool result) {
			// A false result from a child leaves the flag as it was, so a later unchanged dialog
			// does not undo an earlier change.
			if(result) {
				// 閉じた時ギルド情報への編集有りの場合、それを通知する
				m_is_modified = true;
			}
		}

		public static MenuGuildManageTop Instantiate(Arg arg) {
			MenuGuildManageTop instance = Object.Instantiate(arg.PrefabGo).GetComponent<MenuGuildManageTop>();
			instance.setArg(arg);
			instance.setup();
			return instance;
		}
		public static void Destroy(MenuGuildManageTop arg) {
			Object.Destroy(arg.gameObject);
		}
		public void OnDestroy() {
			// Runs for both OnClose and the static Destroy, reporting the accumulated flag once.
			OnFinished.Invoke(m_is_modified);
		}


		public void OnClose() {
			Object.Destroy(this.gameObject);
		}

		// buttonEvent
		public void OnCloseButtonClicked () {
			MenuGuild.PlayButtonSE_Cancel();
			OnClose();
		}
		public void OnRequestButtonClicked () {
			MenuGuild.PlayButtonSE_OK();
			createRequest();
		}
		public void OnGuildInfoButtonClicked () {
			MenuGuild.PlayButtonSE_OK();
			// The info button opens the MenuGuildManageGuildMessageEdit dialog.
			createGuildMessageEdit();
		}
		public void OnGuildSettingButtonClicked () {
			MenuGuild.PlayButtonSE_OK();
			createGuildSetting();
		}
		public void OnMailButtonClicked () {
			MenuGuild.PlayButtonSE_OK();
			createGuildMailEdit();
		}
		public void OnDissolutionButtonClicked () {
			MenuGuild.PlayButtonSE_OK();
			createGuildDissolutionConfirm();
		}
		public void OnDrawalButtonClicked() {
			MenuGuild.PlayButtonSE_OK();
			createGuildDrawalDialog();
		}
	}
}
