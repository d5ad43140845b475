/*
 * Shows a yes/no confirmation that names the guild member to be removed, and reports the answer
 * through a bool event. Instantiate clones the prefab, stores the Arg and fills in the message. OK
 * and Cancel set the result and destroy the dialog, and OnDestroy fires OnFinished with that
 * result. Because the event is raised from OnDestroy, listeners hear it whichever way the object
 * goes away, and they get false unless OK was pressed.
 */
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Dalmeria.Arrow.Menu.Guild
{
    /// <summary>
    /// ギルド管理メンバー除名ダイアログ.
    /// </summary>
    public class MenuGuildManageMemberDismissal : MonoBehaviour
	{
		//ダイアログのパラメータ
		[System.Serializable]
		public class Arg
		{
			//ハンドラ型
			[SerializeField] private OnFinishedEvent m_on_finished = new OnFinishedEvent();

			/// <summary>引数セットアップ</summary>
			/// <param name="parent">親.</param>
			/// <param name="prefabGo">プレファブ.</param>
			/// <param name="member">メンバー情報.</param>
			public Arg(RectTransform parent, GameObject prefabGo, GuildMemberInfo member ){
				Parent = parent;
				PrefabGo = prefabGo;
				MemberInfo = member;
                // Each Arg gets its own event instance. Listeners added through AddOnFinished and
                // through the dialog's OnFinished property therefore land on the same event that
                // fires when this dialog is destroyed.
                OnFinished = new OnFinishedEvent();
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

			/// <summary>ダイアログが閉じられた直後に呼び出されるイベント（Boolで遷移前か後かを判定）.</summary>
			public UnityEvent<bool> OnFinished {
				get;
				protected set;
			}

			/// <summary>メンバー情報</summary>
			public GuildMemberInfo MemberInfo {
				get; set;
			}

			/// <summary>追加イベント登録（Trueで遷移前か後かを判定）</summary>
			public Arg AddOnFinished( UnityAction<bool> call ){
				OnFinished.AddListener (call);
				return this;
			}
		}

		//結果リスト
		[System.Serializable]
		private class OnFinishedEvent : UnityEvent< bool > {}

		//パラメータ
		[SerializeField] private Arg m_arg;

		//オブジェクト
		[SerializeField] private Text m_text;

		//結果
		private bool m_result = false;

		/// <summary>ペアレントTransform取得.</summary>
		public RectTransform Parent{ get{ return m_arg.Parent; } }

		/// <summary>解放時イベント確認用（遷移前か後かを判定）.</summary>
		public UnityEvent<bool> OnFinished{ get{ return m_arg.OnFinished; } }

		#region Unity

		/// <summary>インスタンス変数をセットアップ.</summary>
		/// <param name="arg">Argument.</param>
		private void setArg (Arg arg )
		{
			m_arg = arg;
		}

		/// <summary>セットアップ.</summary>
		private void setup()
		{
			//親へ設定
			if( null != Parent ) {
				transform.SetParent( Parent, false );
			}
			// The member's name is passed as an argument to the localized removal message.
			m_text.text = LocalizeTable.GetText( "GUILD_MANAGE_MEMBER_REMOVE", m_arg.MemberInfo.Name );
		}

		/// <summary>インスタンス化.</summary>
		/// <param name="arg">Argument</param>
		public static MenuGuildManageMemberDismissal Instantiate( Arg arg )
		{
			//インスタンス取得
			var obj = ((GameObject)Instantiate( arg.PrefabGo )).GetComponent< MenuGuildManageMemberDismissal >();
			obj.setArg( arg );
			obj.setup ();
			return obj;
		}
		/// <summary>解放.</summary>
		/// <param name="arg">解放するインスタンス</param>
		public static void Destroy( MenuGuildManageMemberDismissal arg )
		{
			// The argument is a GameObject, so this resolves to Unity's Object.Destroy rather than
			// recursing into this method.
			Destroy( arg.gameObject );
		}
		public void Awake()
		{
		}
		public void Update()
		{
		}

		/// <summary>終了時に呼ぶ.</summary>
		public void OnDestroy()
		{
			//終了イベント
			OnFinished.Invoke( m_result );
		}
		#endregion

        #region ダイアログイベント.

        #region 終了.
        //----------------------
        //閉じる
        public void OnClose()
		{
			// Destroying the GameObject is what triggers OnDestroy and with it OnFinished. The
			// result must therefore be set before this is reached.
			Destroy( gameObject );
		}
        #endregion

        #region OKボタンタップ.
        //----------------------
        //OKボタンタップ
        public void OnOkButtonClicked()
        {
            MenuGuild.PlayButtonSE_OK_Final();
            // Set before closing so that OnDestroy reports true to the listener.
            m_result = true;
            OnClose();
        }
        #endregion

        #region キャンセルボタンタップ.
        //----------------------
        //キャンセルボタンタップ
        public void OnCancelButtonClicked()
        {
            MenuGuild.PlayButtonSE_Cancel();
            // Explicitly false, the same value OnDestroy reports when the dialog is closed any
            // other way.
            m_result = false;
            OnClose();
        }
        #endregion

        #endregion
    }
}
