/*
 * Lists pending guild join applications and lets the manager accept or reject each one. setup asks
 * the manager's ManagerClass to fetch the applicant list. When that callback runs, the code builds
 * one request board per applicant under m_board_parent and subscribes to each board's click event.
 * A click sends the permit or reject decision; on success the board is marked, detached and
 * destroyed, and the empty-list message appears once no boards remain. OnDestroy raises OnFinished
 * with whether any applicant was accepted, so the opener can decide whether to refresh.
 */
using System;
using Dalmeria.Arrow.Utility.Miscellaneous;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Dalmeria.Arrow.Menu.Guild
{
    /// <summary>
    /// ギルド加入申請一覧ダイアログ.
    /// </summary>
    public class MenuGuildManageRequest : MonoBehaviour
	{
		//ダイアログのパラメータ
		[System.Serializable]
		public class Arg
		{
			/// <summary>引数セットアップ</summary>
			/// <param name="parent">親.</param>
			/// <param name="prefabGo">プレファブ.</param>
			/// <param name="manClass">管理クラス.</param>
			public Arg(RectTransform parent, GameObject prefabGo, MenuGuildManage manClass ){
				Parent = parent;
				PrefabGo = prefabGo;
				ManagerClass = manClass;
				// A fresh event per Arg, shared by AddOnFinished and the dialog's OnFinished
				// property.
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
		//結果リスト
		private class OnFinishedEvent  : UnityEvent< bool > {}

		//パラメータ
		[SerializeField] private Arg m_arg;
		/// <summary>
		/// Container for the applicant boards. Its child count decides when the empty message
		/// appears after a decision.
		/// </summary>
		[SerializeField] private RectTransform m_board_parent;
		[SerializeField] private GameObject m_board_prefab;

		//申請がない時に表示
		[SerializeField] private GameObject m_no_request_go;

		//メンバーの追加はあったか
		private bool m_is_member_added = false;

		#region プロパティ

		/// <summary>ペアレントTransform取得.</summary>
		public RectTransform Parent{ get{ return m_arg.Parent; } }

		/// <summary>閉じた時に呼び出されるイベント.</summary>
		public UnityEvent< bool > OnFinished{ get{ return m_arg.OnFinished; } }

		//ギルド共有情報を便利プロパティへ
		private MenuGuild.InMenuShareInfo ShareInfo{ get{ return m_arg.ManagerClass.ManagerClass.ShareInfo; } }

		#endregion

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
			//申請がない時のばしょ
			m_no_request_go.SetActive(false);
			//取得リクエスト
			m_arg.ManagerClass.ManagerClass.StartGetApplicantList ( (bool result) => {
				// The boards are built in this callback whatever its bool is, reading
				// ShareInfo.ApplicantList at that moment.
				updateView();	//ビュー更新
			});
		}

		//ビュー更新
		private void updateView(){
			// Boards are only added here, never cleared, so each call adds one board per entry in
			// the current list. With an empty list, no board is made and the no-request object is
			// shown.
			foreach (var member in ShareInfo.ApplicantList) {
				var member_info = MenuGuildManageRequestBoard.Instantiate (new MenuGuildManageRequestBoard.Arg( m_board_parent, m_board_prefab, member ));
				member_info.OnClick.AddListener (applicantOnClick);
			}
			m_no_request_go.SetActive (ShareInfo.ApplicantList.Length == 0);
		}

		//申請ボタンがタップされた
		void applicantOnClick (GameObject sender, bool is_permit){
			MenuGuild.PlayButtonSE_OK_Final();
			// sender is the board's own GameObject, so the board component is looked up from it. A
			// missing component or applicant makes the click do nothing.
			var board = sender.GetComponent< MenuGuildManageRequestBoard >();
			if(board != null && board.Applicant != null){
				m_arg.ManagerClass.ManagerClass.StartPermitApplicant( board.Applicant, is_permit, (result) => {
					// A false result leaves the board in place with its buttons still shown, so
					// the decision can be tried again.
					if(result){
						//メンバーの追加があった
						if(is_permit){
							m_is_member_added = true;
							// Setting State redraws the board with the accepted message and hidden
							// buttons just before it is removed.
							board.State = MenuGuildManageRequestBoard.StateType.Permit;
						//拒否の場合
						} else {
							board.State = MenuGuildManageRequestBoard.StateType.Reject;
						}
						//親から離す
						var parent = board.gameObject.transform.parent;
						// Unity destroys objects at the end of the frame, so the board is detached
						// first to make parent.childCount count only the boards still waiting.
						// With one board left, the count drops from 1 to 0 and the empty message
						// is shown.
						board.gameObject.transform.SetParent (null, false);
						//ボードが0なら文字表示
						if(parent.childCount <= 0 && m_no_request_go != null)
						{
							m_no_request_go.SetActive(true);
						}
						Destroy(board.gameObject);
					}

				});
			}
		}


		//インスタンス化
		public static MenuGuildManageRequest Instantiate( Arg arg ) {
			//インスタンス取得
			var obj = ((GameObject)Instantiate( arg.PrefabGo )).GetComponent< MenuGuildManageRequest >();
			obj.setArg( arg );
			obj.setup ();
			return obj;
		}
		//解放
		public static void Destroy( MenuGuildManageRequest arg ) {
			// The argument is a GameObject, so this resolves to Unity's Object.Destroy rather than
			// to this method.
			Destroy( arg.gameObject );
		}

		public void Awake()
		{
		}
		public void Update()
		{

		}

		//終了時に呼ぶ
		public void OnDestroy(){
			//終了　RefreshすべきかどうかをInvokeで通知する
			OnFinished.Invoke (m_is_member_added);
		}
		#endregion

        #region ダイアログイベント

        #region 終了.
        //----------------------
        //閉じる
        public void OnClose()
		{
			// Destroys only this component, which still runs OnDestroy and raises OnFinished; the
			// GameObject itself stays.
			Destroy( this );
		}
		#endregion

		#region 終了ボタンイベント.
		//閉じるボタン
		public void OnCloseButtonClicked()
		{
			MenuGuild.PlayButtonSE_Cancel();
			// Destroying the GameObject runs OnDestroy, which reports m_is_member_added to the
			// opener.
			Destroy( gameObject );
		}
		#endregion

		#endregion

	}
}
