/*
 * Shows one upcoming boss of the challenge quest schedule as a picture. The main screen creates
 * one per upcoming entry through Instantiate, which clones the given prefab, stores the Arg and
 * runs setup. The main screen then sets BossId and calls Refresh, which runs setup again so the
 * picture matches that boss. setup creates and initializes the scenario shelf if needed, reparents
 * the entry and names the sprite from the boss's unit. Destroying the object reports Result to the
 * Arg's OnFinished listeners.
 */
using Dalmeria.Arrow.Menu.Tutorial;
using Dalmeria.Arrow.Utility.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Dalmeria.Arrow.Menu.Chat;

namespace Dalmeria.Arrow.Menu.ChallengeQuest
{
	public class MenuChallengeQuestSchedule : MonoBehaviour 
	{
		[SerializeField] Arg		m_arg;														//!< 渡ってきている何だ
		[SerializeField] private	bool			m_is_frame_display = false;					//!< 枠が出ているか
		[SerializeField] private	bool			m_is_text_display = false;					//!< テキストが出ているか
		[SerializeField] private	LocalizeImage	m_boss_image;								//!< ボスの画像
		/// <summary>
		/// Key into EnemyData read by setup; it must be set before Refresh for the picture to
		/// match.
		/// </summary>
		private int	m_boss_id;																		//!< ボスのID
		/// <summary>
		/// Created on the first setup and kept, so later Refresh calls reuse it and call Init only
		/// while it is not ready.
		/// </summary>
		private AdventureScenarioShelf m_adv_shelf = null;											//!< 棚

		/// <summary>
		/// Starts as CANCEL and is the value OnDestroy reports.
		/// </summary>
		[SerializeField] MenuChallengeQuestSchedule.ResultType m_result = ResultType.CANCEL;		//!< 処理結果

		private MenuChallengeQuestSchedule(){}

		public string FrameType { get { return m_arg.FrameType; } }					//!< 枠のタイプ
		public RectTransform Parent { get { return m_arg.Parent; } }				//!< 親
		public OnFinishedEvent OnFinished { get { return m_arg.OnFinished; } set { m_arg.OnFinished = value; } }	//!< 処理終了時のコールバック
		public bool IsFrameDisplay { get { return m_is_frame_display; } set { m_is_frame_display = value; } }		//!<  枠が出ているか
		public bool IsTextDisplay { get { return m_is_text_display; }	set { m_is_text_display = value; } }		//!<  テキストが出ているか
		public ResultType Result { get { return m_result; } private set { m_result = value; } }					//!< 結果
		public int BossId { get { return m_boss_id; } set { m_boss_id = value; } }									//!< ボスのID

		//==================================================================================================
		/*! 
		 *	@brief	新規作成
		 */
		public static MenuChallengeQuestSchedule Instantiate(MenuChallengeQuestSchedule.Arg arg)
		{
			// The prefab comes from the Arg rather than Resources, so the caller decides which
			// object is cloned.
			MenuChallengeQuestSchedule script = ((GameObject)Instantiate(arg.PrefabGo)).GetComponent<MenuChallengeQuestSchedule>();
			script.setArg(arg);;
			script.setup();
			return script;
		}

		//==================================================================================================
		/*! 
		 *	@brief	破棄する処理
		 */
		public static void Destroy(MenuChallengeQuestSchedule arg)
		{
			// Resolves to Object.Destroy on the GameObject; OnCloseEnd reaches this overload
			// through Destroy(this).
			Destroy(arg.gameObject);
		}

		//! 作成時の処理
		public void Awake()
		{
			IsFrameDisplay = true;
			IsTextDisplay = false;
		}

		//! 消える時の処理
		public void OnDestroy()
		{
			// Reports Result to the listeners added through the Arg.
			OnFinished.Invoke(this.Result);
			IsFrameDisplay = false;
		}

		//! 毎フレーム呼ばれる処理
		private void Update()
		{
			if (IsFrameDisplay && IsTextDisplay)
			{
			}
		}

		//! 開くアニメーションが終わったら
		public void OnOpenEnd()
		{
			IsTextDisplay = true;
		}

		//! 閉じるアニメーションが終わったら
		public void OnCloseEnd()
		{
			Destroy(this);
		}

		//! リフレッシュ処理
		public void Refresh()
		{
			// Runs all of setup again: the shelf is reused, and the sprite is recomputed from the
			// current BossId.
			setup();
		}

		//==================================================================================================
		/*! 
		 *	@brief	Argを覚える処理
		 */
		private void setArg(MenuChallengeQuestSchedule.Arg arg)
		{
			m_arg = arg;
		}

		//==================================================================================================
		/*! 
		 *	@brief	Argから作成する処理
		 */
		private void setup()
		{
			if (m_adv_shelf == null)
			{
				m_adv_shelf = AdventureScenarioShelf.Instantiate();
			}
			if (!m_adv_shelf.IsReady)
			{
				m_adv_shelf.Init();
			}

			if (null != Parent)
			{
				// Passing false keeps the prefab's local layout under the schedule list.
				transform.SetParent(Parent, false);
			}

			// ボスのイメージ画像設定
			int unit_id = GameConstParameter.GetInstance().EnemyData[m_boss_id].UnitId;
			string sprite_name = m_adv_shelf.GetCommonReplyChara(unit_id) + "_01";	// 立ち絵
			m_boss_image.SpriteName = sprite_name;
		}

		//! 初期化用引数
		[System.Serializable]
		public class Arg
		{
			[SerializeField] private RectTransform	m_parent = null;					//!< 親
			[SerializeField] private MenuChallengeQuest m_manager_class;				//!< 渡ってきた管轄クラス
			/// <summary>
			/// Index of this entry among the upcoming bosses, as passed by the main screen.
			/// </summary>
			[SerializeField] private int m_my_no;										//!< どれだけ固体なのかのNo
			[SerializeField] private GameObject m_prefab = null;						//!< どういったプレハブか
			[SerializeField] private string m_frame_type = "MenuResultRaidWindow";		//!< フレームのタイプ
			[SerializeField] private OnFinishedEvent m_on_finished = new OnFinishedEvent();	//!< 処理終了時のコールバック
			/*! コンストラクタ */
			public	Arg()
			{
			}
			public	Arg(RectTransform parent, GameObject prefabGo, MenuChallengeQuest manClass, int myNo)
			{
				Parent = parent;
				PrefabGo = prefabGo;
				ManagerClass = manClass;
				MyNo = myNo;
			}
			public RectTransform Parent { get { return m_parent; } private set { m_parent = value; } }			//!< 親
			public MenuChallengeQuest ManagerClass { get { return m_manager_class; } private set { m_manager_class = value; } } //!< 管轄クラス(上位層)
			public int MyNo { get { return m_my_no; } private set { m_my_no = value; } }								//!< すでに作っている数
			public GameObject PrefabGo { get { return m_prefab; } private set { m_prefab = value; } }					//!< どういったプレハブか
			public string FrameType { get { return m_frame_type; } private set { m_frame_type = value; } }				//!< フレームのタイプ
			public OnFinishedEvent OnFinished { get { return m_on_finished; } set { m_on_finished = value; } }			//!< 処理終了時のコールバック

			//! 枠のタイプを設定
			public MenuChallengeQuestSchedule.Arg SetFrameType(string frame_type)
			{
				FrameType = frame_type;
				return this;
			}

			//! 終了時のコールバック登録追加設定
			public MenuChallengeQuestSchedule.Arg AddOnFinished(UnityAction<ResultType> call)
			{
				OnFinished.AddListener(call);
				return this;
			}
		}
		//! 戻り値列挙
		[System.Serializable]
		public class OnFinishedEvent : UnityEvent<ResultType> { };

		public enum ResultType
		{
			OK,
			CLOSE,
			CANCEL
		}
	}
}
