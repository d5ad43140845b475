/*
 * Shows the challenge quest screen for the battle being held: boss name, rewards, owned units that
 * suit the boss, the schedule of upcoming bosses, and live stamina, attempt count and countdown. A
 * caller builds an Arg and calls Instantiate. Instantiate clones the prefab, stores the Arg and
 * fills the lists once. Start then loads the boss character model, and Update refreshes the three
 * counters each frame. Input counts only between the end of the open animation and the start of
 * the close animation, and the chosen ResultType reaches the Arg's OnFinished listeners when the
 * object is destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Menu.Tutorial;
using Dalmeria.Arrow.Menu.Unit;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.ChallengeQuest
{
	public class MenuChallengeQuestMain : MonoBehaviour 
	{
		const string m_prefab_dir = "Menu/ChallengeQuest/Prefabs/";
		/// <summary>
		/// Loaded with Resources.Load, so the path is relative to a Resources folder and has no
		/// extension.
		/// </summary>
		const string PREFAB_PATH_INFO_MAIN = m_prefab_dir + "MenuChallengeQuestMain";			// 親のプレハブ
		const string PREFAB_PATH_EQUIP_ICON = m_prefab_dir + "MenuLimitQuestSchedule";			// スケジュールのプレハブ

#region UnitySerializeField
		[SerializeField] private Arg				m_arg;                          //!< 渡ってきている何だ
		[SerializeField] private bool				m_is_frame_display = false;		//!< 枠が出ているか
		/// <summary>
		/// Gates OnOk and OnCancel: it is true from OnOpenEnd until a close starts.
		/// </summary>
		[SerializeField] private	bool			m_is_text_display = false;		//!< テキストが出ているか

		[SerializeField] private Animator			m_animator = null;				//!< アニメーター

		[SerializeField] private Text				m_stamina_val_text = null;		//!< 残りスタミナ
		[SerializeField] private Text				m_chance_val_text = null;		//!< 挑戦可能回数
		[SerializeField] private Text				m_boss_name_text = null;		//!< ボス名
		[SerializeField] private Text				m_boss_timer_text = null;		//!< 次回限定クエストまでのタイマー
		[SerializeField] private Text				m_stage_info_text = null;		//!< ステージ情報テキスト
		[SerializeField] private Text				m_renew_button_text = null;		//!< 更新ボタンテキスト

		[SerializeField]	private RectTransform	m_reward_list_parent = null;	//!< 報酬リスト親
		[SerializeField]	private GameObject		m_reward_prefab = null;			//!< 報酬アイコンプレハブ
		[SerializeField]	private RectTransform	m_adovantage_list_parent = null;//!< 有利属性リスト親
		[SerializeField]	private GameObject		m_adovantage_prefab = null;		//!< 有利属性アイコンプレハブ

		[SerializeField]	private RectTransform	m_schedule_list_parent = null;	//!< スケジュールリスト親
		[SerializeField]	private GameObject		m_schedule_prefab = null;		//!< スケジュールアイコンプレハブ

		/// <summary>
		/// Created in Start and released by DestroyModel or the static Destroy; both set it to null
		/// so the model is destroyed once.
		/// </summary>
		private	MenuCommonModelChrRT		m_model = null;											//!< モデル
		[SerializeField] private GameObject	m_quest_closed_dlg_prefab = null;						//!< クエスト休息中ダイアログ
		[SerializeField] private RectTransform m_dialog_parent = null;								//!< ダイアログの親
		[SerializeField] private Button		m_challenge_button = null;								//!< 挑戦ボタン
		/// <summary>
		/// Localized format string built in setup from the timer Text's starting content;
		/// updateTimerNum fills its {0} with the remaining time.
		/// </summary>
		private string		m_boss_timer_text_format = null;										//!< タイマーのテキストフォーマット
#endregion

		/// <summary>
		/// Starts as CANCEL; only OnOk and OnCancel change it, and OnDestroy reports whatever it
		/// holds.
		/// </summary>
		[SerializeField] MenuChallengeQuestMain.ResultType m_result = ResultType.CANCEL;			//!< 処理結果
		private List<CharIcon> m_reward_list			= new List<CharIcon>();						//!< 報酬一覧情報
		private List<CharIcon> m_adovantage_list		= new List<CharIcon>();						//!< 有利属性画像情報
		private List<MenuChallengeQuestSchedule> m_schedule_list= new List<MenuChallengeQuestSchedule>();	//!< スケジュール情報

		/// <summary>
		/// Instances come from cloning the prefab in Instantiate, not from this constructor.
		/// </summary>
		private MenuChallengeQuestMain() { }

		public RectTransform Parent { get { return m_arg.Parent; } }				//!< 親
		public string FrameType { get { return m_arg.FrameType; } }					//!< 枠のタイプ
		public bool IsFrameDisplay { get { return m_is_frame_display; } set { m_is_frame_display = value; } }		//!<  枠が出ているか
		public bool IsTextDisplay { get { return m_is_text_display; } set { m_is_text_display = value; } }			//!<  テキストが出ているか
		public OnFinishedEvent OnFinished { get { return m_arg.OnFinished; } set { m_arg.OnFinished = value; } }	//!< 処理終了時のコールバック
		public ResultType Result { get { return m_result; } private set { m_result = value; } }					//!< 結果
		/// <summary>
		/// Precondition: Status.current holds at least one entry, because index 0 is read here by
		/// setup, by every Update and by the start button.
		/// </summary>
		private ApiArrowPortalStatusReceive.JSONDataCurrent Battle { get { return m_arg.ManagerClass.Status.current[0]; } }	//!< 開催中のバトル

	//==================================================================================================
	/*! 
	 *	@brief	新規作成
	 */
	public static MenuChallengeQuestMain Instantiate(MenuChallengeQuestMain.Arg arg)
		{
			// Awake runs as the clone is made, before setArg. setArg must come before setup,
			// because setup reads Battle through m_arg.
			GameObject prefab = (GameObject)Instantiate(Resources.Load(PREFAB_PATH_INFO_MAIN));
			MenuChallengeQuestMain script = prefab.GetComponent<MenuChallengeQuestMain>();
			script.setArg(arg);
			script.setup();
			return script;
		}

	//==================================================================================================
	/*! 
	 *	@brief	破棄する処理
	 */
	public static void Destroy(MenuChallengeQuestMain arg)
		{
			// Releases the character model first so it does not outlive the screen; OnClose and
			// OnCloseEnd reach this overload through Destroy(this).
			if (arg.m_model) 
			{
				MenuCommonModelChrRT.Destroy(arg.m_model);
				arg.m_model = null;
			}

			// Resolves to Object.Destroy because a GameObject is not a MenuChallengeQuestMain;
			// OnDestroy then fires OnFinished.
			Destroy(arg.gameObject);
		}

	//==================================================================================================
	/*! 
	 * 	@brief	モデルロード完了時の処理
	 */
    public void OnModelLoadFinish(MenuCommonModelChrRT scr)
    {
	}

		//! 作成時の処理
		public void Awake()
		{
			// Runs before setArg, so it touches only fields that do not need m_arg.
			IsFrameDisplay = true;
			IsTextDisplay = false;
		}

		//! 消える時の処理
		public void OnDestroy()
		{
			// Reports Result to every listener added through the Arg, whichever path destroyed the
			// object.
			OnFinished.Invoke(this.Result);
			IsFrameDisplay = false;
		}

		//! 最初の処理
		public void Start()
		{
			// m_arg is set by the time Start runs, so changeCharacter can read UnitId; it skips
			// loading if the model is null.
			m_model = MenuCommonModelChrRT.Instantiate(new MenuCommonModelChrRT.Arg(null, OnModelLoadFinish));

			changeCharacter(m_arg.UnitId);
		}

		//! 毎フレーム呼ばれる処理
		private void Update()
		{
			// Re-read every frame, so stamina, attempt count and countdown follow changes to the
			// shared status without notifications.
			updateChanceNum();
			updateStaminaNum();
			updateTimerNum();
		}

		//! 開くアニメーションが終わったら呼ばれる処理
		public void OnOpenEnd()
		{
			// From here on, OnOk and OnCancel take effect.
			IsTextDisplay = true;

			// Until the limited quest tutorial is complete, a tutorial is started that targets the
			// challenge button, with the disable-all-buttons flag set.
			if (!TutorialManager.IsComplete(TutorialManager.Id.LIMITED_QUEST)) 
			{
				TutorialManager.Arg tutorial_arg = new TutorialManager.Arg();
				tutorial_arg.SetDemoId("99021", "S");
				tutorial_arg.SetTargetButton(m_challenge_button).SetDiableAllButton(true);
				TutorialManager.Instantiate(tutorial_arg);
			}
		}

		//! 閉じるアニメーションが終わったら呼ばれる処理
		public void OnCloseEnd()
		{
			Destroy(this);
		}

		public void OnOk()
		{
			// Ignored before the open animation ends and after a close has begun, so repeated
			// clicks set Result only once.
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
				// Same gate as OnOk; only the reported result differs.
				Result = ResultType.CANCEL;
				startFadeout();
			}
		}

		//! アニメーション付きで閉じる処理
		public void OnClose()
		{
			// Unlike startFadeout, this looks up the Animator on this object. Without one it
			// destroys the screen at once, skipping the close animation and leaving Result
			// unchanged.
			Animator animator = gameObject.GetComponent<Animator>();
			if (animator)
			{
				animator.SetBool("Exit", true);
				IsTextDisplay = false;
			}
			else
			{
				Destroy(this);
			}
		}

		//! クエスト開始ボタンが押されたときの処理
		public void QuestStartButtonClicked()
		{
			// 戻るで閉じる (編成へ進めば情報画面が自分で閉じる)
			MenuChallengeQuestInfo info = MenuChallengeQuestInfo.Instantiate((int)Battle.battleId);
			// When the info window finishes, its own BaseWindow closes it; this screen stays open.
			info.OnFinished.AddListener(x => info.GetComponent<BaseWindow>().OnClose());
		}

		//==================================================================================================
		/*! 
		 *	@brief	Argを覚える処理
		 */
		private void setArg(MenuChallengeQuestMain.Arg arg)
		{
			m_arg = arg;

			// worldPositionStays false keeps the prefab's local layout under the new parent; with
			// no parent the clone stays at the scene root.
			if (m_arg.Parent)
				transform.SetParent(m_arg.Parent, false);
		}

		/*==================================================================================================
		 *	@brief	Argから作成する処理
		 */
		private void setup()
		{
			// The timer Text's starting content is a localization key, and its localized text
			// becomes the format used by updateTimerNum.
			m_boss_timer_text_format = LocalizeTable.GetText(m_boss_timer_text.text);
			// Adds one icon per reward of the held battle, in reward order.
			foreach (ApiArrowPortalStatusReceive.JSONDataCurrentReward reward in Battle.reward)
			{
				m_reward_list.Add(addIcon(m_reward_prefab, m_reward_list_parent, reward.id));
			}

			// スケジュール (開催予定のボス)
			List<ApiArrowPortalStatusReceive.JSONDataUpcoming> upcoming = m_arg.ManagerClass.Status.upcoming;
			// Index i is passed as the entry's number. BossId is set after creation, so Refresh
			// runs setup again to show that boss's image.
			for (int i = 0; i < upcoming.Count; i++)
			{
				MenuChallengeQuestSchedule schedule = MenuChallengeQuestSchedule.Instantiate(new MenuChallengeQuestSchedule.Arg(m_schedule_list_parent, m_schedule_prefab, m_arg.ManagerClass, i));
				schedule.BossId = upcoming[i].boss;
				schedule.Refresh();
				m_schedule_list.Add(schedule);
			}
			setBossInfo();
		}

		//! アイコンを作ってリストの親に付ける処理
		private static CharIcon addIcon(GameObject prefab, RectTransform parent, int icon_id)
		{
			// Parenting with false keeps the icon's local layout inside the list.
			CharIcon icon = ((GameObject)Instantiate(prefab)).GetComponent<CharIcon>();
			icon.transform.SetParent(parent, false);
			icon.IconId = icon_id;
			return icon;
		}

		/*==================================================================================================
		 *	@brief	フェードアウトを開始する処理
		 */
		private void startFadeout()
		{
			// Uses the serialized m_animator. OnCloseEnd runs when the close animation ends; it
			// destroys the screen and so reports Result.
			m_animator.SetBool("Exit", true);
			IsTextDisplay = false;
		}

		/*==================================================================================================
		 *	@brief	挑戦可能回数のテキストを更新する処理
		 */
		private void updateChanceNum()
		{
			m_chance_val_text.text = Battle.playNum.ToString();
		}

		/*==================================================================================================
		 *	@brief	挑戦可能なスタミナのテキストを更新する処理
		 */
		private void updateStaminaNum()
		{
			m_stamina_val_text.text = GameParameter.GetInstance().UserInfo.Stamina.ToString();
		}

		/*==================================================================================================
		 *	@brief	タイマーのテキストを更新する処理
		 */
		private void updateTimerNum()
		{
			// 開催終了 (次のボス) までの残り時間
			long remain = System.Math.Max(0L, Battle.closeTime - TimeHelper.GetNowUnixTime());
			// remain is clamped at zero: with closeTime 1000 and now 1300 the countdown shows 0
			// rather than -300. Its unit follows TimeHelper.GetNowUnixTime.
			m_boss_timer_text.text = string.Format(m_boss_timer_text_format, TimeHelper.CreateRemainTimeString(remain));
		}

		/*==================================================================================================
		 *	@brief	ボスの属性情報を設定する処理
		 */
		private void setBossInfo()
		{
			int battle_id = (int)Battle.battleId;
			// The name key is built from the battle id; for example, battle 12 gives
			// CHALLENGE_BOSSNAME_12.
			m_boss_name_text.text = LocalizeTable.GetText(string.Format("CHALLENGE_BOSSNAME_{0}", battle_id));

			// 有利属性: このバトルのサブイベントで強くなる属性を持つ手持ちのユニット
			GameConstParameter.PortalDataType portal = GameConstParameter.GetInstance().PortalData[battle_id];
			// A unit qualifies if any FriendSub entry in this battle's portal data has a Type
			// found among the unit's sub types. Entries with Type -1 never match. One icon is
			// added per qualifying owned unit, so two units with the same data id give two icons.
			foreach (KeyValuePair<int, GameParameter.UserInfoType.UnitType> unit in GameParameter.GetInstance().UserInfo.Units)
			{
				// The data id depends on both unit key and evolve level, so an evolved unit is
				// checked with its evolved sub types.
				int data_id = GameParameter.GetUnitDataID(unit.Key, unit.Value.EvolveLv);
				int[] sub_types = GameConstParameter.GetInstance().UnitData[data_id].UnitSubType;
				if (portal.FriendSub.Any(x => x.Type != -1 && sub_types.Contains(x.Type)))
				{
					m_adovantage_list.Add(addIcon(m_adovantage_prefab, m_adovantage_list_parent, data_id));
				}
			}
		}


		//==================================================================================================
		/*! 
		 *	@brief       キャラモデルの変更(立ち絵バージョン)
		 */
		private void changeCharacter(int unit_id)
		{
			// The model exists only after Start; an earlier call does nothing.
			if (m_model)
			{
				m_model.StartChrLoad(MenuUnitListManager.CalcUnitNo(unit_id), 0.0f);
			}
		}

		/*==================================================================================================
		 *	@brief	モデルを破棄する処理
		 */
		public void DestroyModel()
		{
			// Setting null lets the static Destroy skip the model later, so it is destroyed only
			// once.
			if (m_model != null) 
			{
				MenuCommonModelChrRT.Destroy(m_model);
				m_model = null;
			}
		}

		//! 初期化用引数
		[System.Serializable]
		public class Arg
		{
			[SerializeField] private RectTransform	m_parent = null;					//!< 親
			[SerializeField] private int m_unit_id;										//!< 利用予定キャラのID
			[SerializeField] private MenuChallengeQuest m_manager_class;				//!< 渡ってきた管轄クラス
			[SerializeField] private string m_frame_type = "MenuResultRaidWindow";		//!< フレームのタイプ
			/// <summary>
			/// Created here so AddOnFinished works without first calling the setter.
			/// </summary>
			[SerializeField] private OnFinishedEvent m_on_finished = new OnFinishedEvent();	//!< 処理終了時のコールバック


			/*! コンストラクタ */
			public	Arg()
			{
				m_unit_id = 3;
			}
			public	Arg(RectTransform parent, int key, MenuChallengeQuest manClass)
			{
				Parent = parent;
				ManagerClass = manClass;
				// Unknown keys leave UnitId at 0. A known key combines kind and id: UnitKind 2
				// with UnitId 345 gives 2 * 10000000 + 345 = 20000345.
				if (GameConstParameter.GetInstance().EnemyData.ContainsKey(key))
				{
					GameConstParameter.EnemyDataType boss = GameConstParameter.GetInstance().EnemyData[key];
					UnitId = 10000000 * boss.UnitKind + boss.UnitId;
				}
			}
			public RectTransform Parent { get { return m_parent; } private set { m_parent = value; } }			//!< 親
			public int UnitId { get { return m_unit_id; } set { m_unit_id = value; } }
			public string FrameType { get { return m_frame_type; } private set { m_frame_type = value; } }		//!< フレームのタイプ
			public OnFinishedEvent OnFinished { get { return m_on_finished; } set { m_on_finished = value; } }	//!< 処理終了時のコールバック
			public MenuChallengeQuest ManagerClass { get { return m_manager_class; } private set { m_manager_class = value; } }	//!< 管轄クラス(上位層)

			//! 親を設定
			public MenuChallengeQuestMain.Arg SetParent(RectTransform parent)
			{
				Parent = parent;
				// Setters return the same Arg so calls can be chained, such as new
				// Arg().SetParent(p).AddOnFinished(f).
				return this;
			}

			//! 枠のタイプを設定
			public MenuChallengeQuestMain.Arg SetFrameType(string frame_type)
			{
				FrameType = frame_type;
				return this;
			}

			//! 終了時のコールバック登録追加設定
			public MenuChallengeQuestMain.Arg AddOnFinished(UnityAction<ResultType> call)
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
