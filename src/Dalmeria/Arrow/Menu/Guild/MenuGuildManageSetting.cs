/*
 * Runs a guild settings dialog that edits a local copy of the guild's icon, join type and join
 * level. The static Instantiate clones the prefab, stores the Arg and calls setup, which parents
 * the view and copies the current values from the shared guild data. Button handlers change only
 * the local copies. OK compares them with the shared data; when something differs it sends them to
 * the server and closes from the reply callback. OnDestroy reports through OnFinished whether a
 * server update succeeded, so whoever opened the dialog learns if guild data changed.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.UI;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.Guild
{
	public class MenuGuildManageSetting : MonoBehaviour {

		[SerializeField]
		private Arg						m_arg = null;
		
        [SerializeField]
		private Text					m_join_level_text;
		[SerializeField]
		private Dalmeria.Arrow.Menu.Common.CharIcon	m_guild_icon;
		[SerializeField]
		private RadioButton				m_radio_button	= null;
		/// <summary>
		/// Working copies edited by the buttons; seeded from ShareInfo.GuildData in setup and
		/// compared against it again in OnOkButtonClicked.
		/// </summary>
		private GuildJoinType			m_join_type		= GuildJoinType.UNKNOWN;
		private int						m_join_level	= 0;

		/// <summary>
		/// Set only when the server reports success for a settings update, and passed to OnFinished
		/// when this object is destroyed.
		/// </summary>
		private bool					m_is_modified	= false;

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
			/// <summary>
			/// Returns this Arg so listeners can be chained onto the construction expression.
			/// </summary>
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

		public MenuGuild.InMenuShareInfo ShareInfo {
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

			// 値をセット
			m_join_type = ShareInfo.GuildData.JoinType;
			m_join_level = ShareInfo.GuildData.JoinLevel;
		
			//現在のアイコンをセット
			m_guild_icon.IconId = ShareInfo.GuildData.GuildIconId;
			m_guild_icon.FrameImage.enabled = false;
			m_guild_icon.IsDisplayOwnedCount = false;

			// Maps the join type to a radio button index: OPEN is 0, REQUEST 1 and CLOSE 2. Any
			// other value, such as UNKNOWN, keeps the default 0.
			int type = 0;
			switch(m_join_type) {
			case GuildJoinType.OPEN:	type = 0;	break;
			case GuildJoinType.REQUEST:	type = 1;	break;
			case GuildJoinType.CLOSE:	type = 2;	break;
			}

            m_radio_button.Selected = type;

        }

        /// <summary>
        /// Runs after setup, since Instantiate calls setup synchronously. It sets the join type
        /// again from the stored value and shows the level that setup copied.
        /// </summary>
        private void Start()
		{
			//申請受付設定を更新
			updateJoinType(ShareInfo.GuildData.JoinType);
			//参加可能レベル
			updateJoinLevelText();
		}

		private void openGuildIconSelect() {
			MenuGuildNotAffiliationGuildSelect.Instantiate(new MenuGuildNotAffiliationGuildSelect.Arg(m_arg.ManagerClass.DialogParent, openGuildIconSelect_onClicked, openGuildIconSelect_onCanceled) );
		}
		/// <summary>
		/// Only the local icon changes; the server sees it when OK is pressed and the id differs
		/// from the stored one.
		/// </summary>
		private void openGuildIconSelect_onClicked(int id) {
			m_guild_icon.IconId = id;
		}
		private void openGuildIconSelect_onCanceled() {
			// Cancel
		}
		private void updateJoinLevelText(){
			m_join_level_text.text = m_join_level.ToString();
		}

		public static MenuGuildManageSetting Instantiate(Arg arg) {
			MenuGuildManageSetting instance = Object.Instantiate(arg.PrefabGo).GetComponent<MenuGuildManageSetting>();
			instance.setArg(arg);
			instance.setup();
			return instance;
		}
		public static void Destroy(MenuGuildManageSetting arg) {
			Object.Destroy(arg.gameObject);
		}
		/// <summary>
		/// Fires for both OnClose and the static Destroy, so listeners get one result per dialog.
		/// </summary>
		public void OnDestroy() {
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
		public void OnOkButtonClicked () {
			MenuGuild.PlayButtonSE_OK_Final();

			// 変更がない
			if((m_guild_icon.IconId == ShareInfo.GuildData.GuildIconId)
				&& (m_join_type == ShareInfo.GuildData.JoinType)
				&& (m_join_level == ShareInfo.GuildData.JoinLevel)) {
				// Icon, join type and level all equal the stored values, so nothing is sent and
				// the dialog closes reporting false.
				OnClose();
				return;
			}
			
			// サーバ送信
			m_arg.ManagerClass.ManagerClass.StartUpdateGuildSettings(
				m_guild_icon.IconId,
				ShareInfo.GuildData.CountryId,
				m_join_type,
				m_join_level,
				(bool result) => {
					// The dialog closes whether or not the update succeeded; only success marks it
					// as modified.
					if(result) {
						m_is_modified = true;
					}
					OnClose();
				}
			);
		}

		/// <summary>ギルドアイコンアイコン変更ボタンタップ</summary>
		public void OnGuildIconChgButtonClicked () {
			MenuGuild.PlayButtonSE_OK();
			openGuildIconSelect();
		}


		/// <summary>参加リクエストの受付設定 OPEN</summary>
		public void JoinTypeOpenButtonOnClick(){
			updateJoinType(GuildJoinType.OPEN);
		}
		/// <summary>参加リクエストの受付設定 リクエストのみ</summary>
		public void JoinTypeRequestButtonOnClick(){
			updateJoinType(GuildJoinType.REQUEST);
		}
		/// <summary>参加リクエストの受付設定 CLOSE</summary>
		public void JoinTypeCloseButtonOnClick(){
			updateJoinType(GuildJoinType.CLOSE);
		}
		/// <summary>参加リクエストの受付設定を更新</summary>
		/// <param name="join_type">Join type.</param>
		private void updateJoinType(GuildJoinType join_type){
			m_join_type = join_type;
		}

		/// <summary>選択中のレベルを下げる</summary>
		public void OnJoinLevelLButtonClicked () {
			MenuGuild.PlayButtonSE_Select();
			m_join_level --;

			//最低位は解放レベルと同位
			int level_limit = GameConstParameter.GetInstance().UserUnlock.Unlocks[GameConstParameter.UserUnlockType.UserUnlockIndex.GUILD];
			// The lower bound is the guild unlock level. With a limit of 10 and a current value of
			// 10, the decrement gives 9, which is raised back to 10.
			if (m_join_level < level_limit) {
				m_join_level = level_limit;
			}
			updateJoinLevelText();
		}
		/// <summary>選択中のレベルを上げる</summary>
		public void OnJoinLevelRButtonClicked () {
			MenuGuild.PlayButtonSE_Select();
			m_join_level ++;
			//マスターのレベルと同位
			int master_level = ShareInfo.MyInfo.Level;
			// Uses the level of the first non-null member whose role is GUILD_MASTER; if none is
			// found, the player's own level stays as the upper bound.
			for(int i=0; ShareInfo.GuildData.Members.Count > i; i++) {
				GuildMemberInfo member = ShareInfo.GuildData.Members[i];
				if(null == member) {
					continue;
				}
				if(GuildMemberRole.GUILD_MASTER != member.Role) {
					continue;
				}
				master_level = member.Level;
				break;
			}

			// Example: with the master at 40 and a current value of 40, the increment gives 41,
			// which is clamped back to 40.
			if (m_join_level > master_level) {
				m_join_level = master_level;
			}
			updateJoinLevelText();
		}
	}
}
