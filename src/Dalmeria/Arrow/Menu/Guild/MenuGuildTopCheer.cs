/*
 * Shows the guild cheer reward dialog: today's cheer count out of the maximum, and the reward
 * money taken from the shared info. setup moves RespectReward from ShareInfo into this object and
 * sets the shared value to 0, so the amount is consumed once whichever way the dialog closes. Both
 * the close button and the receive button destroy the GameObject after the SetButtonDelay check;
 * only the sound differs. OnDestroy fires OnFinished on every way out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Dalmeria.Arrow.Utility.Miscellaneous;

/*********************************************************
ギルドトップ応援メニュー
*********************************************************/
namespace Dalmeria.Arrow.Menu.Guild
{
	/////////////////////////////////////////////////////////
	/// <summary>
	/// ギルドトップ応援メニュー
	/// </summary>
	public class MenuGuildTopCheer : MonoBehaviour
	{
		/// <summary>
		/// Same shape as the other guild menu Args: parent, prefab, manager, and a plain UnityEvent
		/// for when the dialog closes.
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
			[SerializeField]
			private OnFinishedEvent m_on_finished = new OnFinishedEvent();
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
			/// 決定された時のイベント
			/// </summary>
			public OnFinishedEvent OnFinished {
				get {
					return this.m_on_finished;
				}
				set {
					this.m_on_finished = value;
				}
			}
			/////////////////////////////////////////////////////////
			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="parent">親</param>
			/// <param name="prefabGo">プレハブ</param>
			/// <param name="manClass">管理クラス</param>
			public Arg(RectTransform parent, GameObject prefabGo, MenuGuild manClass)
			{
				Parent = parent;
				PrefabGo = prefabGo;
				ManagerClass = manClass;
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
			public Arg AddOnFinished(UnityEngine.Events.UnityAction call)
			{
				// Returns this so the listener can be added in the same expression that builds the
				// Arg.
				this.OnFinished.AddListener(call);
				return this;
			}
		}
		[System.Serializable]
		public class OnFinishedEvent : UnityEvent
		{
		}
		/// <summary>
		/// Set by setArg before setup; setup reads ShareInfo and Parent through it.
		/// </summary>
		[SerializeField]
		private Arg m_arg;
		[SerializeField]
		private Text m_cheer_num_text;
		[SerializeField]
		private Text m_recv_money_text;
		/// <summary>
		/// The reward amount as it was when the dialog opened, kept here because the shared value
		/// is set to 0 right after.
		/// </summary>
		private int m_respect_reward;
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
		public OnFinishedEvent OnFinished {
			get {
				return this.m_arg.OnFinished;
			}
			set {
				this.m_arg.OnFinished = value;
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
			// Must be read before the next line clears it; with a RespectReward of 150 this field
			// keeps 150, ShareInfo goes to 0, and the money text below is built from 150.
			this.m_respect_reward = ShareInfo.RespectReward;
			// MenuGuildTop.setup opens this dialog only when RespectReward is positive, so
			// clearing it here keeps a later top-screen setup from opening it again for the same
			// reward.
			this.ShareInfo.RespectReward = 0;

			if( null != Parent )
			{
				// worldPositionStays false keeps the prefab's local layout under Parent.
				this.transform.SetParent( Parent, false );
			}

			// Fills the localized format with TodayRespectCount and MaxRespectCount, e.g. 2 and 5.
			this.m_cheer_num_text.text = string.Format( LocalizeTable.GetText( "GUILD_RECHEER_NUM" ), this.ShareInfo.TodayRespectCount, this.ShareInfo.MaxRespectCount );
			this.m_recv_money_text.text = string.Format( LocalizeTable.GetText( "GUILD_RECHEER_MONEY" ), this.m_respect_reward );
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// インスタンスを生成する
		/// </summary>
		/// <param name="arg">入力用パラメータ</param>
		/// <returns>生成したインスタンス</returns>
		public static MenuGuildTopCheer Instantiate( Arg arg )
		{
			// setArg has to come before setup, because setup reads ShareInfo and Parent through
			// m_arg.
			MenuGuildTopCheer instance = UnityEngine.Object.Instantiate( arg.PrefabGo ).GetComponent<MenuGuildTopCheer>();
			instance.setArg( arg );
			instance.setup();
			return instance;
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// インスタンスを削除する
		/// </summary>
		/// <param name="arg">入力用パラメータ</param>
		public static void Destroy( MenuGuildTopCheer arg )
		{
			UnityEngine.Object.Destroy( arg.gameObject );
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// 生成された時に一回だけ呼び出される
		/// </summary>
		public void Awake()
		{
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// 毎フレーム呼び出される
		/// </summary>
		public void Update()
		{
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// 生成破棄時処理
		/// </summary>
		public void OnDestroy()
		{
			// Fires when the dialog goes away, whichever button closed it.
			this.OnFinished.Invoke();
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// 閉じる通知
		/// </summary>
		public void OnClose()
		{
			// Calls the static Destroy of this class, which destroys the whole GameObject, not
			// just this component, so OnDestroy runs.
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
			// A false return from the delay gate drops the tap; otherwise the cancel sound plays
			// and the dialog is destroyed.
			if( m_arg.ManagerClass.SetButtonDelay() == false ) { return; }
			MenuGuild.PlayButtonSE_Cancel();
			Destroy(this);
		}
		/////////////////////////////////////////////////////////
		/// <summary>
		/// 受取ボタンが押された時の処理
		/// </summary>
		public void OnRecvButtonClicked()
		{
			if( m_arg.ManagerClass.SetButtonDelay() == false ) { return; }
			// Plays the final-OK sound and then closes the same way as the close button; the
			// reward was already taken out of ShareInfo in setup.
			MenuGuild.PlayButtonSE_OK_Final();
			OnClose();
		}
	}
}
