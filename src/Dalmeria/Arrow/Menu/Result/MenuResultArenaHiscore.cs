/*
 * Shows an arena high-score result panel that is loaded from a Resources prefab. Instantiate
 * attaches the caller's Arg, then setup fills in the old rank, the new rank, the rank difference
 * and the reward. Buttons are accepted only after OnOpenEnd enables them. OnOk, OnCancel and
 * OnClose each record a Result and set the animator's "Exit" flag, and OnCloseEnd destroys the
 * object. Whenever the object is destroyed, OnDestroy raises the Arg's finished event with the
 * stored Result, which stays CANCEL if no button set it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility;

namespace Dalmeria.Arrow.Menu.Result
{
	public class MenuResultArenaHiscore : MonoBehaviour {

		private const string PREFAB_PATH = "Menu/Result/MenuResultArenaHiscore";

		/// <summary>
		/// 結果
		/// </summary>
		public enum ResultType
		{
			OK,			/// OKを押した
			CLOSE,		/// 完了した
			CANCEL,		/// キャンセル
		}

		/// <summary>
		/// 初期化パラメータ
		/// </summary>
		[System.Serializable]
		public class Arg
		{
			[SerializeField]
			RectTransform m_parent;
			[SerializeField]
			int m_reward;
			[SerializeField]
			int m_old_rank;
			[SerializeField]
			int m_now_rank;
			/// <summary>
			/// Defaults to true, so the reward and help panels are shown unless SetVaule passes
			/// false.
			/// </summary>
			[SerializeField]
			bool reward_disp = true;
			/// <summary>
			/// The event is created together with the Arg, so AddOnFinished needs no null check;
			/// the component's OnFinished property reads and replaces this same instance.
			/// </summary>
			[SerializeField]
			OnFinishedEvent m_on_finished = new OnFinishedEvent();

			/// <summary>
			/// 親を取得
			/// </summary>
			public RectTransform Parent { get { return m_parent; } private set { m_parent = value; } }

			/// <summary>
			/// 報酬数
			/// </summary>
			public int Reward { get { return m_reward; } private set { m_reward = value; } }

			/// <summary>
			/// 報酬表示
			/// </summary>
			public bool RewardDisp { get { return reward_disp; } private set { reward_disp = value; } }

			public int OldRank { get { return m_old_rank; } private set { m_old_rank = value; } }

			public int NowRank { get { return m_now_rank; } private set { m_now_rank = value; } }

			/// <summary>
			/// 終了時のイベントを取得
			/// </summary>
			public OnFinishedEvent OnFinished { get { return m_on_finished; } set { m_on_finished = value; } }

			/// <summary>
			/// Each setter returns this, so an Arg can be built in one chained expression before it
			/// is passed to Instantiate.
			/// </summary>
			public Arg SetParent(RectTransform parent)
			{
				Parent = parent;
				return this;
			}


			public Arg SetVaule(int oldRank,int nowRank,int reward,bool reward_disp)
			{
				OldRank = oldRank;
				NowRank = nowRank;
				Reward = reward;
				RewardDisp = reward_disp;

				return this;
			}

			/// <summary>
			/// 終了時のイベントを登録
			/// </summary>
			public Arg AddOnFinished( UnityAction<ResultType> call )
			{
				OnFinished.AddListener(call);
				return this;
			}
		}

		/// <summary>
		/// 終了時のコールバック
		/// </summary>
		[System.Serializable]
		public class OnFinishedEvent : UnityEvent<ResultType> {};

		// 外から見える変数

		/// <summary>
		/// 親を取得
		/// </summary>
		public RectTransform Parent { get { return m_arg.Parent; } }

		/// <summary>
		/// 完了時の処理にイベントを追加
		/// </summary>
		public OnFinishedEvent OnFinished { get { return m_arg.OnFinished; } set { m_arg.OnFinished = value; } }

		// ウィンドウ開く時のエフェクトで使う

		/// <summary>
		/// true : フレーム画像をすぐに表示
		/// false : 開閉アニメーションを再生する
		/// </summary>
		[SerializeField]
		private bool m_is_frame_display;

		/// <summary>
		/// true : フレーム画像をすぐに表示
		/// false : 開閉アニメーションを再生する
		/// </summary>
		public bool IsFrameDisplay { get { return m_is_frame_display; } set { m_is_frame_display = value; } }

		/// <summary>
		/// true : テキスト表示
		/// false : テキスト非表示
		/// </summary>
		[SerializeField]
		private bool m_is_text_display;

		/// <summary>
		/// true : テキスト表示
		/// false : テキスト非表示
		/// </summary>
		public bool IsTextDisplay { get { return m_is_text_display; } set { m_is_text_display = value; } }
		
		/// <summary>
		/// 結果
		/// </summary>
		[SerializeField]
		private ResultType m_result = ResultType.CANCEL;

		/// <summary>
		/// 結果
		/// </summary>
		public ResultType Result { get { return m_result; } private set { m_result = value; } }

		/// <summary>
		/// 引数
		/// </summary>
		[SerializeField]
		private Arg m_arg;

		[SerializeField]
		private Animator m_animator;

		[SerializeField]
		private Text m_old_maxrank_val_text;

		[SerializeField]
		private Text m_new_rank_val_text;

		[SerializeField]
		private Text m_old_rank_out_text;

		[SerializeField]
		private Text m_new_rank_out_text;

		[SerializeField]
		private Text m_reward_val_text;

		[SerializeField]
		private GameObject m_reward_panel;

		[SerializeField]
		private GameObject m_help_panel;

		[SerializeField]
		private Text m_rank_updown_val_text;

		[SerializeField]
		private GameObject m_rank_up_icon;

		

		/// <summary>
		/// 引数を設定
		/// </summary>
		private void setArg(Arg arg)
		{
			m_arg = arg;
		}

		/// <summary>
		/// 初期設定をする
		/// </summary>
		private void setup()
		{

			// Passing false keeps the prefab's local layout values under the new parent; with no
			// parent the panel stays at the scene root.
			if (null != Parent)
			{
				transform.SetParent(Parent, false);
			}
			int rewardval = m_arg.Reward;
			int oldrankval = m_arg.OldRank;
			int newrankval = m_arg.NowRank;
			// Old minus new: old 120 and new 85 give 35, while old 85 and new 120 give -35; only
			// the absolute value reaches the text at the end of setup.
			int rankupdown = oldrankval - newrankval;
			m_old_maxrank_val_text.text = oldrankval.ToString();
			
			// Ranks up to 99999 are printed as numbers; a larger value such as 100000 hides the
			// number and shows the out-of-range text instead.
			if (oldrankval <= 99999) 
			{
				m_old_rank_out_text.gameObject.SetActive (false);
				m_old_maxrank_val_text.gameObject.SetActive (true);
				m_old_maxrank_val_text.text = oldrankval.ToString();
			} 
			else 
			{
				m_old_rank_out_text.gameObject.SetActive (true);
				m_old_maxrank_val_text.gameObject.SetActive (false);
			}
			if (newrankval <= 99999) 
			{
				m_new_rank_out_text.gameObject.SetActive (false);
				m_new_rank_val_text.gameObject.SetActive (true);
				m_new_rank_val_text.text = newrankval.ToString();
			}
			else 
			{
				m_new_rank_out_text.gameObject.SetActive (true);
				m_new_rank_val_text.gameObject.SetActive (false);
			}
			// The help panel follows the reward panel, so the two appear or hide together.
			if (m_arg.RewardDisp) 
			{
				m_reward_panel.SetActive (true);
				m_help_panel.SetActive (true);
				m_reward_val_text.text = rewardval.ToString();
			} 
			else 
			{
				m_reward_panel.SetActive (false);
				m_help_panel.SetActive (false);
			}
			// The icon is activated whatever the sign of rankupdown, and the text shows only the
			// magnitude, so -35 and 35 both appear as 35.
			m_rank_up_icon.SetActive (true);
			m_rank_updown_val_text.text = Mathf.Abs(rankupdown).ToString();
		}

		/// <summary>
		/// インスタンス作成
		/// </summary>
		static public MenuResultArenaHiscore Instantiate(Arg arg)
		{
			// For an active prefab, Awake runs inside GameObject.Instantiate before setArg; setup
			// must come after setArg because it reads m_arg.
			MenuResultArenaHiscore result = ((GameObject)GameObject.Instantiate(Resources.Load(PREFAB_PATH))).GetComponent<MenuResultArenaHiscore>();

			result.setArg(arg);
			result.setup();

			return result;
		}

		/// <summary>
		/// インスタンスを破棄
		/// </summary>
		static public void Destroy(MenuResultArenaHiscore arg)
		{
			GameObject.Destroy(arg.gameObject);
		}


		/// <summary>
		/// Overrides the serialized flags, so every button is ignored until OnOpenEnd is called.
		/// </summary>
		public void Awake()
		{
			IsFrameDisplay = true;
			IsTextDisplay = false;
		}

		void Update()
		{
			if (IsFrameDisplay && IsTextDisplay)
			{
			}
		}

		public void OnDestroy()
		{
			// Listeners receive Result as it stands at destruction: OK, CANCEL or CLOSE from the
			// button handlers, or the default CANCEL if the object is destroyed in any other way.
			OnFinished.Invoke(Result);
			IsFrameDisplay = false;
		}

		public void OnOk() 
		{
			// A press counts only between OnOpenEnd and startFadeout, so a second press during the
			// exit animation does nothing.
			if (IsTextDisplay)
			{
				Result = ResultType.OK;
				startFadeout();
			}
		}

		public void OnCancel()
		{
			if (IsTextDisplay)
			{
				Result = ResultType.CANCEL;
				startFadeout();
			}
		}

		public void OnClose()
		{
			if (IsTextDisplay)
			{
				Utility.Miscellaneous.CommonSE.PlayCancel();
				Result = ResultType.CLOSE;
				startFadeout();
			}
		}

		public void OnOpenEnd()
		{
			IsTextDisplay = true;
		}

		public void OnCloseEnd()
		{
			// Calls the static Destroy, which removes the whole GameObject and so triggers
			// OnDestroy.
			Destroy(this);
		}

		public void OnOkButtonClicked()
		{
			// Destroys at once, without the Exit animation and without setting Result, so
			// listeners get whatever Result already holds.
			Utility.Miscellaneous.CommonSE.PlayCancel();
			GameObject.Destroy( this.gameObject );
		}

		/// <summary>
		/// 終了時のエフェクトを再生する
		/// </summary>
		private void startFadeout()
		{
			m_animator.SetBool("Exit", true);
			// Clearing the flag blocks further OnOk, OnCancel and OnClose calls while the exit
			// animation plays.
			IsTextDisplay = false;
		}

	}
}
