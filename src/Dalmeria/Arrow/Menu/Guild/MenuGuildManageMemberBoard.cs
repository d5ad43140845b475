/*
 * Fills one row of the guild member management list from a GuildMemberInfo and shows one of three
 * statistic columns. The static Instantiate clones the prefab held in the Arg, stores the Arg and
 * then runs setup, which attaches the row to the Arg's parent and draws it. Setting MemberInfo
 * redraws every field. Setting DisplayType only toggles the three statistic roots, and every full
 * redraw ends by reapplying the current display type.
 */
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.Guild
{
    /// <summary>
	/// ギルドメンバーボード.
	/// </summary>
	public class MenuGuildManageMemberBoard : MonoBehaviour
	{
		//ボードのパラメータ
		[System.Serializable]
        public class Arg
        {
            /// <summary>
            /// Holds what Instantiate needs: the parent to attach to, the prefab to clone and the
            /// member to show. Parent and PrefabGo are fixed once constructed, while MemberInfo can
            /// be replaced later.
            /// </summary>
            public Arg(RectTransform parent, GameObject prefabGo, GuildMemberInfo member_info){
				Parent = parent;
				PrefabGo = prefabGo;
				MemberInfo = member_info;
			}

			public RectTransform Parent {
				get{ return m_parent; }
				private set{ m_parent = value; }
			}
			[SerializeField] private RectTransform m_parent;

			public GameObject PrefabGo {
				get{ return m_prefab; }
				private set{ m_prefab = value; }
			}
			[SerializeField] private GameObject m_prefab;

			public GuildMemberInfo MemberInfo {get;set;}
        }
        //パラメータ
        [SerializeField] private Arg m_arg;
        //オブジェクト
		[SerializeField] private Text m_name_text;
		[SerializeField] private Text m_level_text;
		[SerializeField] private GameObject m_last_login_root_go;
		[SerializeField] private GameObject m_point_7days_root_go;
		[SerializeField] private GameObject m_raid_root_go;
		[SerializeField] private Text m_last_login_val_text;
		[SerializeField] private Text m_point_7days_val_text;
		[SerializeField] private Text m_raid_val_text;
		[SerializeField] private Text m_post_text;
		[SerializeField] private AvatarIcon m_avatar_icon;
		//ソートタイプ
		private MenuGuildManageMember.SortKeyType m_display_type;

		/// <summary>ペアレントTransform取得.</summary>
		public RectTransform Parent{ get{ return m_arg.Parent; } }

		/// <summary>メンバー情報</summary>
		public GuildMemberInfo MemberInfo {
			get{ return m_arg.MemberInfo; }
			set{
				// Assigning a member redraws the whole row at once, including the statistic column
				// visibility.
				m_arg.MemberInfo = value;
				updateView ();
			}
		}

		/// <summary>表示するタイプ</summary>
		public MenuGuildManageMember.SortKeyType DisplayType{
			get{ return m_display_type; }
			set{
				// Only the visibility of the statistic roots changes here; the texts are not
				// recomputed.
				m_display_type = value;
				changeDisplay ();
			}
		}

		//インスタンス変数をセットアップ
		private void setArg( Arg arg ) {
			m_arg = arg;
		}
		//初期化
		private void setup() {
			//親へ設定
			if( null != Parent ) {
				// Passing false keeps the prefab's local position, scale and anchors rather than
				// its world placement, so the row lays out inside the parent.
				transform.SetParent( Parent, false );
			}
			updateView ();
		}

		//ビュー更新
		private void updateView(){
			m_name_text.text = MemberInfo.Name;
			m_level_text.text = MemberInfo.Level.ToString ();
			// Elapsed time is shown in its largest nonzero unit. For example, 2 days 5 hours uses
			// the days text with 2, and 0 days 5 hours 40 minutes uses the hours text with 5.
			// Anything under an hour uses minutes. A last login later than now leaves days and
			// hours at zero or below, so the minutes branch runs with a value of zero or less.
			var now_time = TimeHelper.GetNowTime ();
			var last_login = TimeHelper.GetTimeFromUnixTime (MemberInfo.LastLogin);
			var diff_time = now_time - last_login;
			if (diff_time.Days > 0){
				m_last_login_val_text.text = LocalizeTable.GetText("GUILD_MANAGE_MEMBER_TIMECARD_D", diff_time.Days);
			} else if (diff_time.Hours > 0){
				m_last_login_val_text.text = LocalizeTable.GetText("GUILD_MANAGE_MEMBER_TIMECARD_T", diff_time.Hours);
			} else {
				m_last_login_val_text.text = LocalizeTable.GetText("GUILD_MANAGE_MEMBER_TIMECARD_M", diff_time.Minutes);
			}
			m_point_7days_val_text.text = LocalizeTable.GetText("GUILD_MANAGE_MEMBER_SCORE", MemberInfo.Point);
			m_raid_val_text.text = LocalizeTable.GetText("GUILD_MANAGE_MEMBER_RAIDCOUNT", MemberInfo.RaidNum);
			// Plain members get an empty post label. Any role not listed here leaves the previous
			// label text in place.
			switch (MemberInfo.Role){
			case (GuildMemberRole.MEMBER):
				m_post_text.text = string.Empty;
				break;
			case (GuildMemberRole.SUB_MASTER):
				m_post_text.text = LocalizeTable.GetText("GUILD_MANAGE_MEMBER_POST_SUBMASTER");
				break;
			case (GuildMemberRole.GUILD_MASTER):
				m_post_text.text = LocalizeTable.GetText("GUILD_MANAGE_MEMBER_POST_MASTER");
				break;
			}
			m_avatar_icon.IconId = MemberInfo.IconID;
			// Reapplied here so that a freshly built or redrawn row matches the current display
			// type.
			changeDisplay ();
		}

		//表示切替
		void changeDisplay(){
			// For a known type, exactly one of the three statistic roots is active. An unknown
			// value is logged as an error and leaves the roots as they were. Until DisplayType is
			// first set, this switches on the enum's zero value.
			switch (m_display_type){
			case (MenuGuildManageMember.SortKeyType.LAST_LOGIN):
				m_last_login_root_go.SetActive (true);
				m_point_7days_root_go.SetActive (false);
				m_raid_root_go.SetActive (false);
				break;
			case (MenuGuildManageMember.SortKeyType.GUILD_POINT):
				m_last_login_root_go.SetActive (false);
				m_point_7days_root_go.SetActive (true);
				m_raid_root_go.SetActive (false);
				break;
			case (MenuGuildManageMember.SortKeyType.RAID_NUM):
				m_last_login_root_go.SetActive (false);
				m_point_7days_root_go.SetActive (false);
				m_raid_root_go.SetActive (true);
				break;
			default:
				Dalmeria.Arrow.Utility.Debug.DebugLog.Output ("不明な表示タイプ", Dalmeria.Arrow.Utility.Debug.DebugLog.UserID.USE9529, Dalmeria.Arrow.Utility.Debug.DebugLog.Level.ERROR);
				break;
			}
		}

		//インスタンス化
		public static MenuGuildManageMemberBoard Instantiate( Arg arg ) {
			//インスタンス取得
			var obj = ((GameObject)Instantiate( arg.PrefabGo )).GetComponent< MenuGuildManageMemberBoard >();
			// The Arg must be stored before setup, because setup reads Parent and MemberInfo
			// through it.
			obj.setArg( arg );
			obj.setup ();
			return obj;
		}
		//解放
		public static void Destroy( MenuGuildManageMemberBoard arg ) {
			// The argument is a GameObject, so this call resolves to Unity's Object.Destroy rather
			// than back to this method. Unity removes the object at the end of the frame.
			Destroy( arg.gameObject );
		}
	}
}
