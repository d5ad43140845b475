/*
 * Draws one join-application row with the applicant's avatar and name, plus either the permit and
 * reject buttons or a result message. The buttons raise OnClick with the row's GameObject and with
 * true for permit or false for reject. They then show a toast with the matching localized text.
 * The listener decides the outcome and writes it back through State, whose setter redraws the row;
 * setting Applicant redraws the row as well.
 */
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.Guild
{
    /// <summary>
	/// ギルドマネージャの加入申請ボード.
	/// </summary>
	public class MenuGuildManageRequestBoard : MonoBehaviour
	{
		//ボードのパラメータ
		[System.Serializable]
        public class Arg
        {
            /// <summary>
            /// Holds the parent to attach to, the prefab to clone and the applicant to show. Parent
            /// and PrefabGo are fixed once constructed.
            /// </summary>
            public Arg(RectTransform parent, GameObject prefabGo, ApplicantInfo applicant){
				Parent = parent;
				PrefabGo = prefabGo;
				Applicant = applicant;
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

			public ApplicantInfo Applicant {get;set;}
        }
        //パラメータ
        [SerializeField] private Arg m_arg;
        //オブジェクト

		[SerializeField] private Text m_name_text;
		[SerializeField] private Text m_message_text;
		[SerializeField] private GameObject m_permit_button_go;
		[SerializeField] private GameObject m_denial_button_go;
		[SerializeField] private AvatarIcon m_avatar_icon;

		//内部情報
		///<summary>ステートタイプ</summary>
		public enum StateType : int
		{
			Pending,	///<summary>保留中</summary>
			Permit,		///<summary>一応OK押した後</summary>
			Reject,		///<summary>一応NG押した後</summary>
		}

		//内部
		private StateType m_state;

		//イベント関連
		private class OnClickEvent  : UnityEngine.Events.UnityEvent< GameObject, bool > { }
		/// <summary>
		/// Created together with the component, so OnClick can be subscribed to right after
		/// Instantiate returns.
		/// </summary>
		private OnClickEvent m_on_click_event = new OnClickEvent ();


		#region プロパティ

		/// <summary>ペアレントTransform取得.</summary>
		public RectTransform Parent{ get{ return m_arg.Parent; } }

		/// <summary>加入申請者情報</summary>
		public ApplicantInfo Applicant {
			get{ return m_arg.Applicant; } 
			set{
				m_arg.Applicant = value;
				updateView ();
			}
		}

        /// <summary>クリックイベント取得用（sender, OKはTrueタップのみ呼ばれる）</summary>
		public UnityEngine.Events.UnityEvent< GameObject, bool > OnClick{
			get{ return m_on_click_event; }
		}

		/// <summary>今のボードの状態取得（OK/NG後はビュー更新）/// </summary>
		public StateType State{
			get{ return m_state; }
			set{
				m_state = value;
				updateView ();
			}
		}
		#endregion

		//インスタンス変数をセットアップ
		private void setArg( Arg arg ) {
			m_arg = arg;
		}
		//初期化
		private void setup() {
			//親へ設定
			if( null != Parent ) {
				// Passing false keeps the prefab's local layout values, so the row fits inside the
				// list container.
				transform.SetParent( Parent, false );
			}
			//ビュー更新
			updateView();
		}

		//ビュー更新
		private void updateView(){
			//加入申請情報がある場合
			if (Applicant != null) {
				m_name_text.text = Applicant.Name;
				m_avatar_icon.IconId = Applicant.IconID;
				m_avatar_icon.Level = Applicant.Level;
			}
			//ない場合
			else {
				// Without an applicant, the row is blanked to icon 0 and level 1 rather than
				// reading fields from a null object.
				m_name_text.text = string.Empty;
				m_avatar_icon.IconId = 0;
				m_avatar_icon.Level = 1;
			}

			// A new row starts as Pending, the enum's zero value, so both buttons are visible.
			// Permit and Reject hide the buttons and show the matching message. An unknown value
			// is logged and drawn like Pending.
			switch (State) {
			//保留中
			case StateType.Pending:
				m_message_text.text = string.Empty;
				m_permit_button_go.SetActive (true);
				m_denial_button_go.SetActive (true);
				break;
			//一応OK
			case StateType.Permit:
				m_message_text.text = LocalizeTable.GetText( "GUILD_MANAGE_APPLICANT_OK" );
				m_permit_button_go.SetActive (false);
				m_denial_button_go.SetActive (false);
				break;
			//一応NG
			case StateType.Reject:
				m_message_text.text = LocalizeTable.GetText( "GUILD_MANAGE_APPLICANT_NG" );
				m_permit_button_go.SetActive (false);
				m_denial_button_go.SetActive (false);
				break;
			default:
				Dalmeria.Arrow.Utility.Debug.DebugLog.Output ("不明な状態", Dalmeria.Arrow.Utility.Debug.DebugLog.UserID.USE9529, Dalmeria.Arrow.Utility.Debug.DebugLog.Level.ERROR);
				m_message_text.text = string.Empty;
				m_permit_button_go.SetActive (true);
				m_denial_button_go.SetActive (true);
				break;
			}
		}


		//インスタンス化
		public static MenuGuildManageRequestBoard Instantiate( Arg arg ) {
			//インスタンス取得
			var obj = ((GameObject)Instantiate( arg.PrefabGo )).GetComponent< MenuGuildManageRequestBoard >();
			// The Arg must be stored before setup, because setup reads Parent and Applicant
			// through it.
			obj.setArg( arg );
			obj.setup ();
			return obj;
		}
		//解放
		public static void Destroy( MenuGuildManageRequestBoard arg ) {
			Destroy( arg.gameObject );
		}

		#region ギルド加入申請関連

		#region 加入判断関連

		#region 加入許可した時.
		//許可ボタン
		public void OnPermitButtonClicked()
		{
            // Listeners run synchronously here. The toast is shown once they return, whatever the
            // outcome of any request they start.
            OnClick.Invoke( gameObject, true );
            Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("GUILD_MANAGE_APPLICANT_OK")));
		}
		#endregion

		#region 加入を拒否.
		//拒否ボタン
		public void OnDenialButtonClicked()
		{
            // Works the same as permit but passes false, so the listener sends a rejection.
            OnClick.Invoke (gameObject, false);
            Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("GUILD_MANAGE_APPLICANT_NG")));
		}
        #endregion

        #endregion

        #endregion
    }
}
