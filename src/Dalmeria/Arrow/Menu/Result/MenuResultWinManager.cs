/*
 * Shows the result window after a battle and runs it from the opening animation until the player
 * leaves. Instantiate loads the prefab, attaches it to the front UI object, stores the Arg and
 * calls init. init picks a setup for the battle system type, which turns on the panels and fills
 * items, team info, characters and ranks from GameParameter's ResultInfo. Each frame, Update
 * manages the BGM and steps a phase machine. OPEN holds until OnOpenEnd, then the shared
 * sub-phases run (exp gauges, team level-up, notices), then a per-mode SUB step runs, and then
 * WAIT accepts the buttons. After a button press, either OnCloseEnd or the end of the BGM fade
 * sets FINISH and invokes OnFinished.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Battle;
using Dalmeria.Arrow.Menu.Common;

namespace Dalmeria.Arrow.Menu.Result
{
	/// <summary>
	/// Awake only hides serialized objects because, in Unity, it runs during prefab instantiation,
	/// before Instantiate assigns m_arg and calls init.
	/// </summary>
	public class MenuResultWinManager : MonoBehaviour
	{
		// 終了タイプ.
		public enum ResultFinishType
		{
			RETRY,	// リトライ.
			NEXT,	// 次へ.
			NONE = -1
		}
		/// <summary>
		/// Stays NONE until onButtonResultFinish accepts a press, and that method refuses every
		/// later press once it is set, so it records only the first accepted choice.
		/// </summary>
		public ResultFinishType FinishType
		{
			get { return m_result_finish_type; }
			private set { m_result_finish_type = value; }
		}
		private ResultFinishType m_result_finish_type = ResultFinishType.NONE;

		/// <summary>
		/// Parameterless UnityEvent; the window invokes it once, when it reaches Phase.FINISH.
		/// </summary>
		public class OnFinishedEvent : UnityEvent { }

		// コールバック.
		public OnFinishedEvent OnFinished
		{
			// Forwards to m_arg, so it only works after Instantiate has assigned the Arg; on an
			// instance without one, C# throws NullReferenceException here.
			get{ return m_arg.OnFinished; }
			set{ m_arg.OnFinished = value; }
		}

		// 引数.
		public class Arg
		{
			/// <summary>
			/// init and update read system_type to choose the per-mode setup and update; every
			/// other field is read in only one place.
			/// </summary>
			public BattleSystemManager.SystemType system_type;
			public bool enable_end_animation;	// 終了アニメーションの有効フラグ.
			public int[] wave_victory_or_defeat_list;	// 勝負結果リスト(グランドアリーナ用).
			public bool tutorial;				// チュートリアルフラグ.
			public int old_team_level;          // チームレベル演出用旧チームレベル.

			// コールバック.
			private OnFinishedEvent m_on_finished = new OnFinishedEvent();
			public OnFinishedEvent OnFinished
			{
				get { return m_on_finished;}
				set { m_on_finished = value;}
			}

			// システムタイプを設定する.
			public Arg SetType(BattleSystemManager.SystemType type)
			{
				// Each setter returns the same Arg instance, so calls chain, e.g. new
				// Arg().SetType(t).SetTutorial(true).AddOnFinished(cb).
				system_type = type;
				return this;
			}
			// 終了アニメーションフラグを設定する.
			public Arg SetEnableEndAnimation(bool enable)
			{
				enable_end_animation = enable;
				return this;
			}
			// 勝敗リスト.
			public Arg SetWaveVictoryOrDefeatList(int[] list)
			{
				wave_victory_or_defeat_list = list;
				return this;
			}
			// チュートリアルフラグを設定する.
			public Arg SetTutorial(bool _tutorial)
			{
				tutorial = _tutorial;
				return this;
			}
			// チームレベル演出用旧チームレベルを設定する.
			public Arg SetOldTeamLevel(int _old_team_level)
			{
				old_team_level = _old_team_level;
				return this;
			}
			// 呼び出し先を追加する.
			public Arg AddOnFinished(UnityAction call)
			{
				// Listeners accumulate; every listener added here is called when the window
				// finishes.
				OnFinished.AddListener(call);
				return this;
			}
		};
		// 生成用.
		private const string PATH = "Menu/Result/MenuResultWinWindow";
		public static MenuResultWinManager Instantiate(Arg arg)
		{
			// Loads the prefab from Resources on every call, clones it and takes this component
			// from the clone.
			MenuResultWinManager obj = ((GameObject)Instantiate(Resources.Load(PATH))).GetComponent<MenuResultWinManager>();

			// UIRootに強制する.
			GameObject parent = ResidentUI2D.GetFrontGameObject();
			if (parent) 
			{
				// Passing false keeps the prefab's local layout under the new parent; if no front
				// object exists, the window stays at the scene root.
				obj.transform.SetParent (parent.transform, false);
			}

			// 引数を設定する.
			obj.m_arg = arg;

			// 初期化処理.
			obj.init();

			// init has already configured the panels; the BGM starts on the next Update, and
			// phases only advance once OnOpenEnd is called.
			return obj;
		}

		// リトライボタン.
		[SerializeField]
		private GameObject m_button_retry;
		// 次へボタン.
		[SerializeField]
		private GameObject m_button_next;
		// 戦闘統計ボタン.
		[SerializeField]
		private GameObject m_button_statistics;

		/// <summary>
		/// Label of the next button; initGrandArena replaces its key for a wave that is not the
		/// last.
		/// </summary>
		[SerializeField]
		private LocalizeText m_button_next_text;
		// リザルトアバター.
		[SerializeField]
		private MenuResultAvatar m_result_avatar;
		// チーム経験値.
		[SerializeField]
		private Text m_team_exp;
		// チーム獲得コイン.
		[SerializeField]
		private Text m_team_money;

		// キャラ情報用パネル.
		[SerializeField]
		private GameObject m_panel_character;

		// ステージ固有問題用パネル.
		[SerializeField]
		private GameObject m_panel_raid;
		// レイドゲージ動作用.
		[SerializeField]
		private MenuResultRaidBossGauge m_raid_boss_gauge;

		// 獲得アイテム用パネル.
		[SerializeField]
		private GameObject m_panel_item_arrow;
		// 獲得アイテム用パネル.
		[SerializeField]
		private GameObject m_panel_item;
		// 獲得アイテムスクロールビュー.
		[SerializeField]
		private GameObject m_item_scroll_rect;
		// 獲得アイテムリスト.
		[SerializeField]
		private GameObject m_item_list;
		// 獲得アイテム無し.
		[SerializeField]
		private GameObject m_item_empty;
		// 獲得アイテム矢印左.
		[SerializeField]
		private GameObject m_item_arrow_left;
		// 獲得アイテム矢印右.
  		[SerializeField]
		private GameObject m_item_arrow_right;

		// アリーナランキング用パネル.
		[SerializeField]
		private GameObject m_panel_arena_rank;
		// ランキング変動前.
		[SerializeField]
		private Text m_text_arena_rank_before_rank;
		// ランキング変動後.
		[SerializeField]
		private Text m_text_arena_rank_after_rank;
		// ランキング変動幅.
		[SerializeField]
		private Text m_text_arena_rank_fluctuation;

		// 通常ステージランク用パネル.
		[SerializeField]
		private GameObject m_panel_normal_rank;
		/// <summary>
		/// Plays one of the three clear-rank states chosen in initNormalRank.
		/// </summary>
		[SerializeField]
		private Animator m_animator_panel_normal_rank;

		// 新規追加用タイトル.
		[SerializeField]
		private GameObject m_panel_win;
		/// <summary>
		/// Title shown instead of m_panel_win when a raid ends with the boss still alive.
		/// </summary>
		[SerializeField]
		private GameObject m_panel_finish;
		// 新規追加用パネル.
		[SerializeField]
		private GameObject m_panel_grand_arena_cup;

		// ウィンドウ開閉用アニメーター.
		[SerializeField]
		private Animator m_animator;

		// キャラ情報prefab.
		[SerializeField]
		private GameObject m_result_chara_info_prefab;
		// 戦闘統計prefab.
		[SerializeField]
		private GameObject m_result_statistics_prefab;
		// アイテムアイコンprefab.
		[SerializeField]
		private GameObject m_result_item_icon_prefab;
		// 倍率・割増表示メッセージprefab.
		[SerializeField]
		private GameObject m_result_rate_message_prefab;

		// 引数.
		private Arg m_arg;

		// 獲得アイテム.
		private List<CharIcon> m_item_icon_list;

		// キャラ情報リスト.
		private List<MenuResultCharaInfo> m_chara_info_list = new List<MenuResultCharaInfo>();

		// フェーズ.
		private enum Phase
		{
			/// <summary>
			/// OPEN waits for OnOpenEnd, OPEN_END runs CommonSubPhase, SUB runs the per-mode steps,
			/// WAIT is the only phase that accepts buttons, CLOSE follows a press, and FINISH
			/// follows OnFinished.
			/// </summary>
			OPEN,	// 開始.
			OPEN_END,	// 開始終了.
			SUB,	// メイン.
			WAIT,	// 終了待ち.
			CLOSE,	// 終了.
			FINISH,	// 終了.
			NONE = -1
		}
		// 共通処理フェーズ.
		private enum CommonSubPhase
		{
			/// <summary>
			/// Stepped in declaration order by update; each CHECK either opens a popup and moves to
			/// WAIT, or skips straight on.
			/// </summary>
			CHARACTER_EXP_UP_WAIT,		// キャラ経験値上昇処理待ち.
			TEAM_LEVEL_UP_CHECK,		// チームレベルアップ演出チェック.
			TEAM_LEVEL_UP_WAIT,			// チームレベルアップ演出待ち.
			TEAM_LEVEL_UP_END,			// チームレベルアップ演出終了.
			ANNOUNCE_WINDOW_CHECK,		// お知らせウィンドウチェック.
			ANNOUNCE_WINDOW_WAIT,		// お知らせウィンドウ待ち.
			ANNOUNCE_WINDOW_END,		// お知らせウィンドウ終了.
			RARE_SHOP_WINDOW_CHECK,		// レアショップウィンドウチェック.
			RARE_SHOP_WINDOW_WAIT,		// レアショップウィンドウ待ち.
			RARE_SHOP_WINDOW_END,		// レアショップウィンドウ終了.
			END,						// 終了.
			NONE = -1
		}
		// サブフェーズ.
		private enum SubPhase
		{
			// アリーナ.
			ARENA_WAIT_HIGH_SCORE_CHECK = 0,	// アリーナランキング自己ベスト更新チェック.
			ARENA_WAIT_HIGH_SCORE_WAIT,			// アリーナランキング自己ベスト更新演出待ち.
			// グランドアリーナ.
			GRAND_ARENA_WAIT_HIGH_SCORE_CHECK = ARENA_WAIT_HIGH_SCORE_CHECK,	// アリーナランキング自己ベスト更新チェック.
			GRAND_ARENA_WAIT_HIGH_SCORE_WAIT = ARENA_WAIT_HIGH_SCORE_WAIT,		// アリーナランキング自己ベスト更新演出待ち.
			/// <summary>
			/// Follows ARENA_WAIT_HIGH_SCORE_WAIT (1), so the grand arena rate-up check and wait
			/// are 2 and 3.
			/// </summary>
			GRAND_ARENA_WAIT_RATE_UP_CHECK,		// グランドアリーナ倍率アップチェック.
			GRAND_ARENA_WAIT_RATE_UP_WAIT,		// グランドアリーナ倍率アップ演出待ち.
			// レイド討伐.
			RAID_HP_GAUGE_START = 0, // Hpゲージスタート
			/// <summary>
			/// Equal to the arena check and wait values (0 and 1), so updateRaid's use of the arena
			/// names hits the same states.
			/// </summary>
			RAID_HP_GAUGE_WAIT,		 // Hpゲージ終了待ち.
			// 終了時.
			SUB_END = 10000,	// サブ終了.
			NONE = -1
		}

		// フェーズ.
		private Phase m_phase = Phase.NONE;

		/// <summary>
		/// m_common_sub_phase drives OPEN_END and m_sub_phase drives SUB; modes whose init leaves
		/// m_sub_phase at NONE do not read it.
		/// </summary>
		private CommonSubPhase m_common_sub_phase = CommonSubPhase.NONE;
		private SubPhase m_sub_phase = SubPhase.NONE;

		// BGM開始フラグ.
		private bool m_play_bgm;
		// BGM停止待ち.
		private bool m_wait_stop_bgm;
		// BGM再生しなおし.
		private bool m_replay_bgm;
		// アイテム更新可能フラグ.
		private bool m_update_item_enable;
		// グランドアリーナ最終ウエーブフラグ.
		private bool m_grand_arena_last_wave;

		//----------------------------------
		// 自身に関連する関数群
		//----------------------------------

		// Awake.
		void Awake()
		{
			// ボタン類は非表示にする.
			m_button_retry.SetActive (false);
			// Buttons start hidden so nothing can be pressed before init re-enables the ones the
			// mode uses.
			m_button_next.SetActive (false);
			m_button_statistics.SetActive (false);

			// 各パネル.
			m_panel_raid.SetActive (false);
			m_panel_item_arrow.SetActive (false);
			m_panel_item.SetActive (false);
			m_panel_arena_rank.SetActive (false);
			m_panel_normal_rank.SetActive (false);

			// 勝利フォント.
			m_panel_win.SetActive (false);
			// ゲームオーバーフォント.
			m_panel_finish.SetActive (false);

			// グランドアリーナ用大会の画面.
			m_panel_grand_arena_cup.SetActive (false);
		}
			
		// Start.
		void Start()
		{
		}

		// Update.
		void Update()
		{
			// BGM再生.
			if (!m_play_bgm)
			{
				// Runs on the first Update only; later restarts call PlayBGM without loading the
				// clip again.
				AudioManager.LoadClipBGM ("BGM_RESULT_WIN");
				AudioManager.PlayBGM ("BGM_RESULT_WIN");
				m_play_bgm = true;
			}
			// BGM停止待ち.
			if (m_wait_stop_bgm && !AudioManager.IsPlayingBGM())
			{
				// This is the finish path when the end animation is disabled: it fires once the
				// fade started by onButtonResultFinish has stopped. The flag is cleared first so
				// OnFinished is invoked only once.
				m_wait_stop_bgm = false;
				m_phase = Phase.FINISH;
				OnFinished.Invoke();
			}

			// 更新処理.
			update ();
			updateItem ();
		}

		// OnDestroy.
		void OnDestroy ()
		{
			// Stops the music and releases the result clip loaded in Update when the window is
			// destroyed.
			AudioManager.StopBGM ();
			// メモリ解放.
			AudioManager.ClearClipBGM("BGM_RESULT_WIN");
		}

		// 初期化処理.
		void init()
		{
			// 共通.
			switch (m_arg.system_type)
			{
			// NORMAL and any type not listed below use the normal setup.
			case BattleSystemManager.SystemType.NORMAL:
			default:
				initNormal ();
				break;
			case BattleSystemManager.SystemType.ARENA:
				initArena ();
				break;
			case BattleSystemManager.SystemType.GRAND_ARENA:
				initGrandArena ();
				break;
			case BattleSystemManager.SystemType.CRUSADE:
				initCrusade ();
				break;
			case BattleSystemManager.SystemType.DUNGEON:
				initDungeon ();
				break;
			case BattleSystemManager.SystemType.RAID:
				initRaid ();
				break;
			case BattleSystemManager.SystemType.CAVE:
				initCave ();
				break;
			case BattleSystemManager.SystemType.PORTAL:
				initPortal();
				break;
			case BattleSystemManager.SystemType.MOCK:
				// MOCK configures no panels, but the common phases below still run for it.
				initMock ();
				break;
			}

			// 共通フェーズ.
			m_phase = Phase.OPEN;
			// 経験値増加演出から開始.
			m_common_sub_phase = CommonSubPhase.CHARACTER_EXP_UP_WAIT;
		}
			
		// 共通初期化処理.
		private void initDefault(bool gage = false, bool retry = false, bool no_rank = false)
		{
			// 戦闘結果情報.
			GameParameter.ResultInfoType result_info = GameParameter.GetInstance().ResultInfo;

			// リトライ.
			if (!m_arg.tutorial && retry)
			{
				// The tutorial flag overrides the retry request, so tutorial battles never show
				// retry.
				m_button_retry.SetActive (true);
			}

			// 全体終了ボタンを表示.
			m_button_next.SetActive (true);

			// 戦闘統計ボタンを表示.
			m_button_statistics.SetActive (true);

			// The item panel is filled before team and character info; initItem enables the item
			// panels itself.
			m_panel_win.SetActive (true);
			initItem ();

			initTeamInfo ();
			initCharacterList (gage);


			// Only crusade passes no_rank = true; the other modes that use initDefault show the
			// star rank.
			if (!no_rank) {
				initNormalRank(result_info.StarNum);
			}
		}

		// 通常ステージ初期化処理.
		private void initNormal()
		{
			bool gage = false;
			// Each nested if guards one singleton or lookup; if any one is null, or the quest id
			// is not in CampaignData, gage stays false.
			if (GameConstParameter.GetInstance () != null)
			if (GameConstParameter.GetInstance ().CampaignData != null)
			if (GameParameter.GetInstance () != null)
			if (GameParameter.GetInstance ().QuestInfo != null)
			if (GameConstParameter.GetInstance ().CampaignData.ContainsKey((int)GameParameter.GetInstance ().QuestInfo.QuestId))
			{
				if (GameConstParameter.GetInstance ().CampaignData [(int)GameParameter.GetInstance ().QuestInfo.QuestId].StageType == 1)
				{
					gage = true;
				}
			}
			// The flag goes to the retry parameter, so a quest whose campaign StageType is 1
			// offers retry (outside tutorials), and the character gauge argument is false.
			initDefault (false, gage);
		}

		// アリーナ初期化処理.
		private void initArena()
		{
			// ユーザー情報.
			GameParameter.UserInfoType user_info = GameParameter.GetInstance().UserInfo;
			// 戦闘結果情報.
			GameParameter.ResultInfoType result_info = GameParameter.GetInstance().ResultInfo;

			// 終了ボタン.
			m_button_next.SetActive (true);

			// 戦闘統計ボタンを表示.
			m_button_statistics.SetActive (true);

			// Arena shows the ranking panel instead of items, retry or star rank.
			m_panel_win.SetActive (true);

			// チーム情報.
			initTeamInfo ();
			// キャラ情報.
			initCharacterList (false);
			// アリーナランキング.
			initArenaRank (result_info.ArenaBeforeRank, result_info.ArenaRank);

			// サブフェーズ.
			m_sub_phase = SubPhase.ARENA_WAIT_HIGH_SCORE_CHECK;
		}

		// グランドアリーナ初期化処理.
		private void initGrandArena()
		{
			// ユーザー情報.
			GameParameter.UserInfoType user_info = GameParameter.GetInstance().UserInfo;
			// 戦闘結果情報.
			GameParameter.ResultInfoType result_info = GameParameter.GetInstance().ResultInfo;

			// 終了ボタン.
			m_button_next.SetActive (true);

			// 戦闘統計ボタンを表示.
			m_button_statistics.SetActive (true);

			m_panel_win.SetActive (true);

			// チーム情報.
			initTeamInfo ();
			// キャラ情報.
			initCharacterList (false);
			// 大会用勝敗カップ.
			initCup(m_arg.wave_victory_or_defeat_list);

			// 勝利数を算出する.
			int win_num = 0;
			// Counts entries equal to 1; entries of -1 and 0 are not counted.
			for (int i = 0; i < m_arg.wave_victory_or_defeat_list.Length; i++)
			{
				if (m_arg.wave_victory_or_defeat_list[i] == 1)
				{
					win_num++;
				}
			}
			// A majority of the list: length 5 gives 3, so 3 wins marks the last wave. An empty
			// list gives 1 with 0 wins, so it is treated as a middle wave.
			int half_win_num = m_arg.wave_victory_or_defeat_list.Length / 2 + 1;

			// 最後のウエーブかの確認.
			if( win_num >= half_win_num )
			{
				// 最後のウエーブ.
				m_grand_arena_last_wave = true;

				// アリーナランキング.
				initArenaRank (result_info.ArenaBeforeRank, result_info.ArenaRank);
			}
			else
			{
				// 中間のウエーブ.
				m_grand_arena_last_wave = false;

				// 次へボタン.
				m_button_next_text.text= "GARENA_RESULT_NEXT";
			}

			// サブフェーズ.
			m_sub_phase = SubPhase.ARENA_WAIT_HIGH_SCORE_CHECK;
		}

		// 討伐戦初期化処理.
		private void initCrusade()
		{
			// デフォルト処理.
			initDefault (true, false, true);
		}

		// ダンジョン初期化処理.
		private void initDungeon()
		{
			// デフォルト処理.
			initDefault ();
		}

		// レイド初期化処理
		private void initRaid()
		{
			// 戦闘結果情報.
			GameParameter.ResultInfoType result_info = GameParameter.GetInstance().ResultInfo;

			// 終了ボタン.
			m_button_next.SetActive (true);

			// 戦闘統計ボタンを表示.
			m_button_statistics.SetActive (true);

			// 討伐完了
			if (result_info.RaidEnemyHp <= 0)
			{
				// An HP of 0 or below gives the win title; any remaining HP gives the finish
				// title.
				m_panel_win.SetActive (true);
			}
			else
			{
				// 討伐未完了.
				m_panel_finish.SetActive(true);
			}

			// チーム情報.
			initTeamInfo ();

			// キャラ情報.
			initCharacterList(false);

			// ゲージ情報
			initRaidGauge ();

			// サブフェーズ.
			m_sub_phase = SubPhase.ARENA_WAIT_HIGH_SCORE_CHECK;
		}

		// 洞窟初期化処理.
		private void initCave()
		{
			// デフォルト処理.
			initDefault ();
		}

		// 連携ポータル初期化処理.
		private void initPortal()
		{
			// デフォルト処理.
			initDefault ();
		}

		// モック初期化処理.
		private void initMock()
		{
		}

		// アイテム情報初期化処理.
		private void initItem()
		{
			// 獲得アイテムパネルを表示.
			m_panel_item.SetActive (true);
			// The arrow panel is shown here, but both arrows stay hidden until updateItem measures
			// the list.
			m_panel_item_arrow.SetActive (true);

			// 戦闘結果情報.
			GameParameter.ResultInfoType result_info = GameParameter.GetInstance ().ResultInfo;

			// アイテムアイコンリストを初期化.
			m_item_icon_list = new List<CharIcon> ();

			// 獲得アイテム.
			for (int i = 0; i < result_info.GetItems.Count; i++)
			{
				// If a clone fails, the loop stops and only the icons created so far are kept; the
				// count check below still uses the full item count.
				GameObject obj = Instantiate (m_result_item_icon_prefab) as GameObject;
				if (obj == null)
				{
					DebugLog.System ("MenuResultWinManager::initItem() create item icon error", DebugLog.Level.ERROR);
					break;
				}
				CharIcon icon = obj.GetComponent<CharIcon> ();
				// The "00" format pads the index, so item 3 becomes ItemIcon_03.
				icon.name = "ItemIcon_" + i.ToString ("00");
				icon.transform.SetParent (m_item_list.transform, false);
				icon.IconId = result_info.GetItems[i].id;
				icon.IsDisplayRank = false;
				icon.IsDisplayOwnedCount = true;
				icon.OwnedCount = result_info.GetItems[i].num;

				// 獲得アイテムアイコンサポートが無いと親子関係が作れない.
				// Requireにしたからあえてチェックと関数呼び出しはしない.
				MenuResultItemIconSupport support = icon.GetComponent<MenuResultItemIconSupport>();
				// The support object is handed the object this window is attached to, which is the
				// front UI object when Instantiate found one.
				support.SetParent (this.gameObject.transform.parent.gameObject);
				support.SetInfoPosType (MenuResultItemIconSupport.InfoPosType.LEFT_FIX);
				support.SetCampaign2x(false);

				m_item_icon_list.Add(icon);
			}
			// An empty item list shows the empty marker and leaves arrow updates off.
			if (result_info.GetItems.Count <= 0)
			{
				// 獲得アイテム無し.
				m_item_empty.SetActive(true);
			}
			else
			{
				// 更新開始.
				m_item_empty.SetActive(false);
				// Lets updateItem recompute the arrows on every frame from then on.
				m_update_item_enable = true;
			}

			// Both arrows start hidden; updateItem sets them from the list position on the
			// following frames.
			m_item_arrow_left.SetActive (false);
			m_item_arrow_right.SetActive (false);
		}

		// アイテム情報更新処理.
		private void updateItem()
		{
			// 更新可能.
			if (!m_update_item_enable || m_item_icon_list == null || m_item_icon_list.Count <= 0)
			{
				// Does nothing until initItem has built at least one icon and set the flag, so
				// modes without items never touch the rects.
				return;
			}

			// スクロールサイズを取得.
			RectTransform list_rect = m_item_list.GetComponent<RectTransform> ();
			RectTransform scroll_rect = m_item_scroll_rect.GetComponent<RectTransform> ();

			// 矢印の表示状態確定.
			if (list_rect.localPosition.x > 0)
			{
				m_item_arrow_left.SetActive (true);
			}
			else
			{
				m_item_arrow_left.SetActive (false);
			}
			// With a scroll width of 500, a list width of 800 and x = 0, 500 < 800 shows the right
			// arrow; at x = -300, 500 < 500 fails and the arrow is hidden.
			if (scroll_rect.rect.width < list_rect.rect.width + list_rect.localPosition.x)
			{
				m_item_arrow_right.SetActive (true);
			}
			else
			{
				m_item_arrow_right.SetActive (false);
			}
		}

		// 通常ステージランクを初期化処理.
		private void initNormalRank( int rank_num )
		{
			m_panel_normal_rank.SetActive (true);

			// ランク1以下場合はランク1のアニメを流します.
			switch( rank_num ){
			// The default branch also catches 0, negative values and anything above 3, all of
			// which play the rank 1 animation.
			case 1:
			default:
				m_animator_panel_normal_rank.Play ("ResultCleaRank1");
				break;
			case 2:
				m_animator_panel_normal_rank.Play ("ResultCleaRank2");
				break;
			case 3:
				m_animator_panel_normal_rank.Play ("ResultCleaRank3");
				break;
			}
		}

		// キャラクター情報初期化処理.
		private void initCharacterList(bool gage)
		{
			// 戦闘結果情報.
			GameParameter.ResultInfoType result_info = GameParameter.GetInstance ().ResultInfo;

			// m_chara_info_list is passed in here; OnOpenEnd and the exp wait in update later
			// iterate its entries.
			List<int> chara_id_list = MenuResultCommon.SetCharaInfoList(
				m_panel_character.transform, // 親の親を設定.
				m_chara_info_list, 
				result_info,
				gage,
				GameParameter.GetInstance().UserInfo.TeamLevel);

			// UnitStatus更新処理をコルーチンでかける.
			StartCoroutine( MenuResultCommon.UnitStatusUpdate( chara_id_list ) );
		}

		// チーム情報初期化処理.
		private void initTeamInfo()
		{
			// Both texts are formatted through localization keys using this battle's team exp and
			// money.
			GameParameter.ResultInfoType result_info = GameParameter.GetInstance().ResultInfo;

			// テキスト登録.
			m_team_exp.text = LocalizeTable.GetText ("QUEST_RESULT_ADD_EXP_POINTS", result_info.TeamExp);
			m_team_money.text = LocalizeTable.GetText ("QUEST_RESULT_GET_COIN", result_info.Money);
		}

		// アリーナランキング初期化処理.
		private void initArenaRank( int before_rank, int rank )
		{
			m_panel_arena_rank.SetActive (true);

			m_text_arena_rank_before_rank.text = before_rank.ToString();
			m_text_arena_rank_after_rank.text = rank.ToString();
			// Before 10 and after 7 shows 3; before 5 and after 8 gives -3, which is shown as 0.
			int risefall = before_rank - rank;
			// 悪化時は0表示.
			if (risefall < 0) {
				risefall = 0;
			}
			m_text_arena_rank_fluctuation.text = risefall.ToString();
		}

		// カップ表示初期化処理.
		private void initCup(int[] vd_list)
		{
			m_panel_grand_arena_cup.SetActive (true);

			// カップ演出.
			for (int i = 0; i < vd_list.Length; i++)
			{
				MenuResultArenaCup obj;
				// For {1,1,0}, index 0 is followed by a 1 and gives WIN, then index 1 is followed
				// by 0 and gives GET_WIN and stops. Entries of 0 create no cup.
				if (vd_list[i] == 1)
				{
					// 勝利.
					if (i < vd_list.Length - 1 && vd_list[i + 1] != 0)
					{
						// 途中勝利.
						obj = MenuResultArenaCup.Instantiate (MenuResultArenaCup.CupType.WIN);
						obj.transform.SetParent (m_panel_grand_arena_cup.transform, false);
						obj.Play ();
					}
					else
					{
						// グランドアリーナ獲得勝利.
						obj = MenuResultArenaCup.Instantiate (MenuResultArenaCup.CupType.GET_WIN);	
						obj.transform.SetParent (m_panel_grand_arena_cup.transform, false);
						obj.Play ();
						AudioManager.PlayBank ("CMN_SE", "BATTLE_RESULT_PERFECT");
						// A 1 in the last slot or before a 0 counts as taking the cup, and the
						// loop ends there.
						break; // グランドアリーナを獲得したら他の試合は表示しない.
					}
				}
				else if (vd_list[i] == -1)
				{
					// 敗北.
					obj = MenuResultArenaCup.Instantiate (MenuResultArenaCup.CupType.LOSE);	
					obj.transform.SetParent (m_panel_grand_arena_cup.transform, false);
					obj.Play ();
				}
			}
		}

		// レイドゲージ初期化処理.
		private void initRaidGauge()
		{
			// 戦闘結果情報.
			GameParameter.ResultInfoType result_info = GameParameter.GetInstance().ResultInfo;

			// パネルを表示.
			m_panel_raid.SetActive(true);

			// ボスゲージの表示をさせる.
			m_raid_boss_gauge.Setup( result_info.RaidEnemyHpMax, result_info.RaidEnemyHp, result_info.RaidBeforeEnemyHp, result_info.EnemyCharas[0].id );
		}


		// 更新処理.
		private void update()
		{
			switch (m_phase)
			{
			// OPEN waits for OnOpenEnd; nothing is polled here.
			case Phase.OPEN: break;
			case Phase.OPEN_END:
					switch (m_common_sub_phase)
					{
					case CommonSubPhase.CHARACTER_EXP_UP_WAIT:
						// グランドアリーナで中間ウエーブだったら
						// チームレベルの表示制御を行わない.
						if (m_arg.system_type == BattleSystemManager.SystemType.GRAND_ARENA && !m_grand_arena_last_wave)
						{
							// A middle grand arena wave skips the exp wait, team level-up and both
							// notices, and goes straight to SUB.
							m_common_sub_phase = CommonSubPhase.END;
						}
						else
						{
							// 経験値増加演出が全て終了するまで待つ.
							bool exp_gaeg_end_all = true;
							// Every gauge must report that it has ended; an empty list counts as
							// done at once.
							for( int i = 0; i < m_chara_info_list.Count; i++ )
							{
								if (m_chara_info_list[i].IsExpGaugeEnd() == false)
								{
									exp_gaeg_end_all = false;
									break;
								}
							}
							if (exp_gaeg_end_all == true)
							{	
								// 経験値増加演出終了.
								m_common_sub_phase = CommonSubPhase.TEAM_LEVEL_UP_CHECK;
							}
						}
						break;
					case CommonSubPhase.TEAM_LEVEL_UP_CHECK:
						{
							// リザルト情報を取得.
							GameParameter.ResultInfoType result_info = GameParameter.GetInstance().ResultInfo;
							// Trace: old 10, current 12, cap 50 shows the level-up. Any level
							// above the cap skips it, and so does an equal old and new level.
							int user_team_level = GameParameter.GetInstance().UserInfo.TeamLevel;

							// チームレベルが解放上限以下であれば
							// 演出チェック.
							if (user_team_level <= GameParameter.GetInstance().UserLevelCap)
							{
								// レベルアップ数チェック.
								if (user_team_level > m_arg.old_team_level)
								{
									// BGM停止.
									AudioManager.StopBGM();
									// チームレベルアップ演出.
									MenuUserInfoTeamLevelUp team_level_up_manager = MenuUserInfoTeamLevelUp.Instantiate(user_team_level, m_arg.old_team_level);
									// The popup's close callback restarts the result BGM and
									// advances; TEAM_LEVEL_UP_WAIT only waits for it.
									team_level_up_manager.OnClosed.AddListener(() =>
										{
											// BGM再生.
											AudioManager.PlayBGM("BGM_RESULT_WIN");
											m_common_sub_phase = CommonSubPhase.TEAM_LEVEL_UP_END;
										});
									m_common_sub_phase = CommonSubPhase.TEAM_LEVEL_UP_WAIT;
								}
								else
								{
									// 再生なしなら次へ.
									m_common_sub_phase = CommonSubPhase.TEAM_LEVEL_UP_END;
								}
							}
							else
							{
								m_common_sub_phase = CommonSubPhase.TEAM_LEVEL_UP_END;
							}

							// The avatar level is refreshed in every branch, whether or not the
							// popup was shown.
							m_result_avatar.SetLevel(user_team_level);
						}
						break;
					case CommonSubPhase.TEAM_LEVEL_UP_WAIT:
						break;
					case CommonSubPhase.TEAM_LEVEL_UP_END:
						m_common_sub_phase = CommonSubPhase.ANNOUNCE_WINDOW_CHECK;
						break;
					case CommonSubPhase.ANNOUNCE_WINDOW_CHECK:
						// お知らせ.
						if (GameParameter.GetInstance().UserInfo.EffectKind == 1)
						{
							// The box cannot be cancelled, and only an OK result moves the phase
							// on to ANNOUNCE_WINDOW_END.
							MessageBox message_box = MessageBox.Instantiate (new MessageBox.Arg (LocalizeTable.GetText ("CANPAIN_PRESENT_MESSAGE"))
								.SetFrameType ("BasicOk")
								.SetCancelable(false)
							);
							message_box.OnFinished.AddListener ((x) => {
								if (x == MessageBox.ResultType.OK)
								{
									m_common_sub_phase = CommonSubPhase.ANNOUNCE_WINDOW_END;
								}
							});
							m_common_sub_phase = CommonSubPhase.ANNOUNCE_WINDOW_WAIT;
						}
						else
						{
							m_common_sub_phase = CommonSubPhase.RARE_SHOP_WINDOW_CHECK;
						}
						break;
					case CommonSubPhase.ANNOUNCE_WINDOW_WAIT:
						// メッセージボックスクローズ確認コールバック、フェーズ変更待ち.
						break;
					case CommonSubPhase.ANNOUNCE_WINDOW_END:
						m_common_sub_phase = CommonSubPhase.RARE_SHOP_WINDOW_CHECK;
						break;
					case CommonSubPhase.RARE_SHOP_WINDOW_CHECK:
						{
                            // レアショップ発動中(ガチャ＆プレミアムショップ)
                            if (GameParameter.GetInstance().UserInfo.SpecialShopEffectFlag == 1)
                            {
								// Only kinds 2 and 6 show a popup; any other kind, or a flag other
								// than 1, goes to END.
								if (GameParameter.GetInstance().UserInfo.SpecialShopKind == 2 ||
									GameParameter.GetInstance().UserInfo.SpecialShopKind == 6)
								{
									string message;
									if (GameParameter.GetInstance().UserInfo.SpecialShopKind == 2)
									{
										message = "RARE_SHOP_OPEN";
									}
									else
									{
										message = "PREMIUM_SHOP_OPEN";
									}
									// 「注意」SE.
									AudioManager.PlaySECommon("MENU_ATTENTION");
									MessageBox message_box = MessageBox.Instantiate (new MessageBox.Arg (LocalizeTable.GetText (message))
										.SetFrameType ("BasicOk")
										.SetCancelable(false)
									);
									message_box.OnFinished.AddListener ((result) => {
										if (result == MessageBox.ResultType.OK)
										{
											m_common_sub_phase = CommonSubPhase.RARE_SHOP_WINDOW_END;
										}
									});
									m_common_sub_phase = CommonSubPhase.RARE_SHOP_WINDOW_WAIT;
									// Leaves the switch here, so the END assignment below is
									// skipped while the popup is open.
									break;
								}
							}
							m_common_sub_phase = CommonSubPhase.END;
						}
						break;
					case CommonSubPhase.RARE_SHOP_WINDOW_WAIT:
						// メッセージボックスクローズ確認コールバック、フェーズ変更待ち.
						break;
					case CommonSubPhase.RARE_SHOP_WINDOW_END:
						m_common_sub_phase = CommonSubPhase.END;
						break;
					case CommonSubPhase.END:
						// The common steps are done; the following frames run the per-mode step.
						m_phase = Phase.SUB;
						break;
					}
					break;
				case Phase.SUB:
					// 共通.
					switch (m_arg.system_type)
					{
					// Each per-mode update ends in subPhaseEnd, which sets WAIT, so this switch
					// stops being reached after that.
					case BattleSystemManager.SystemType.NORMAL:
					default:
						updateNormal ();
						break;
					case BattleSystemManager.SystemType.ARENA:
						updateArena ();
						break;
					case BattleSystemManager.SystemType.GRAND_ARENA:
						updateGrandArena();
						break;
					case BattleSystemManager.SystemType.CRUSADE:
						updateCrusade ();
						break;
					case BattleSystemManager.SystemType.DUNGEON:
						updateDungeon ();
						break;
					case BattleSystemManager.SystemType.RAID:
						updateRaid ();
						break;
					case BattleSystemManager.SystemType.CAVE:
						updateCave ();
						break;
					case BattleSystemManager.SystemType.PORTAL:
						updatePortal ();
						break;
					case BattleSystemManager.SystemType.MOCK:
						updateMock ();
						break;
					}
					break;
				case Phase.WAIT: break;
				case Phase.CLOSE: break;
				case Phase.FINISH: break;
				}
		}

		// 通常ステージ更新処理.
		private void updateNormal()
		{
			// サブ終了.
			subPhaseEnd ();
		}

		// アリーナ更新処理.
		private void updateArena()
		{
			// 戦闘結果情報.
			GameParameter.ResultInfoType result_info = GameParameter.GetInstance().ResultInfo;

			// 共通.
			switch (m_sub_phase)
			{
			// アリーナランキング自己ベスト更新チェック.
			case SubPhase.ARENA_WAIT_HIGH_SCORE_CHECK:
				// ランキングアップ時.
				if (result_info.ArenaRank < result_info.ArenaPastMaxRank)
				{
					// 戦闘中のBGMを読み込んで再生.
					AudioManager.StopBGM();
					// The jingle replaces the result BGM, and m_replay_bgm records that the result
					// BGM must be started again.
					AudioManager.LoadClipBGM ("JINGLE_RANKING_UPDATE");
					AudioManager.PlayBGM("JINGLE_RANKING_UPDATE");
					m_replay_bgm = true;

					// 場面の描画.
					MenuResultArenaHiscore.Instantiate(new MenuResultArenaHiscore.Arg()
						.SetParent(gameObject.GetComponent<RectTransform>())
						.SetVaule(result_info.ArenaPastMaxRank, result_info.ArenaRank, result_info.ArenaRankupReward, true)
						.AddOnFinished((result) =>
					{
						// The high-score popup's callback ends the sub-phase; the WAIT case only
						// handles the music in the meantime.
						m_sub_phase = SubPhase.SUB_END;
					}))
					;
					m_sub_phase = SubPhase.ARENA_WAIT_HIGH_SCORE_WAIT;
				}
				else
				{
					// ランキングアップ無し.
					m_replay_bgm = false;
					// With no new best, no jingle is played, so nothing needs restarting.
					m_sub_phase = SubPhase.SUB_END;
				}
				break;
			// アリーナランキング自己ベスト更新演出待ち.
			case SubPhase.ARENA_WAIT_HIGH_SCORE_WAIT:
				// If the jingle ends before the popup closes, the result BGM restarts here and the
				// flag is cleared so SUB_END does not restart it again.
				if (m_replay_bgm && !AudioManager.IsPlayingBGM())
				{
					// BGM再生.
					AudioManager.PlayBGM("BGM_RESULT_WIN");
					m_replay_bgm = false;
				}

				break;
			// 終了.
			case SubPhase.SUB_END:
					// Covers a popup that closes while the jingle is still playing. The jingle
					// clip is released in both the rank-up and no rank-up cases.
					if (m_replay_bgm)
					{
						// BGM再生.
						AudioManager.PlayBGM("BGM_RESULT_WIN");
					}
					// メモリ解放.
					AudioManager.ClearClip("JINGLE_RANKING_UPDATE","");
					subPhaseEnd();
				break;
			}
		}

		// グランドアリーナ更新処理.
		private void updateGrandArena()
		{
			// 戦闘結果情報.
			GameParameter.ResultInfoType result_info = GameParameter.GetInstance().ResultInfo;

			// 共通.
			switch (m_sub_phase)
			{
			// アリーナランキング自己ベスト更新チェック.
			case SubPhase.ARENA_WAIT_HIGH_SCORE_CHECK:
				// 最後のウエーブかつランキングアップ時.
				if (m_grand_arena_last_wave && result_info.ArenaRank < result_info.ArenaPastMaxRank)
				{
					// 戦闘中のBGMを読み込んで再生.
					AudioManager.StopBGM();
					AudioManager.LoadClipBGM ("JINGLE_RANKING_UPDATE");
					AudioManager.PlayBGM("JINGLE_RANKING_UPDATE");
					m_replay_bgm = true;

					// 場面の描画.
					MenuResultArenaHiscore.Instantiate(new MenuResultArenaHiscore.Arg()
						.SetParent(gameObject.GetComponent<RectTransform>())
						.SetVaule(result_info.ArenaPastMaxRank, result_info.ArenaRank, result_info.ArenaRankupReward, false)
						.AddOnFinished((result) =>
					{
						// Unlike the arena, closing the high-score popup leads on to the rate-up
						// check, not to SUB_END.
						m_sub_phase = SubPhase.GRAND_ARENA_WAIT_RATE_UP_CHECK;
					}))
					;
					m_sub_phase = SubPhase.ARENA_WAIT_HIGH_SCORE_WAIT;
				}
				else
				{
					// ランキングアップ無し.
					m_replay_bgm = false;
					m_sub_phase = SubPhase.GRAND_ARENA_WAIT_RATE_UP_CHECK;
				}
				break;
			// アリーナランキング自己ベスト更新演出待ち.
			case SubPhase.ARENA_WAIT_HIGH_SCORE_WAIT:
				if (m_replay_bgm && !AudioManager.IsPlayingBGM())
				{
					// BGM再生.
					AudioManager.PlayBGM("BGM_RESULT_WIN");
					m_replay_bgm = false;
				}
				break;
			// グランドアリーナ倍率アップチェック.
			case SubPhase.GRAND_ARENA_WAIT_RATE_UP_CHECK:
				// 最後のウエーブかつ倍率アップ時.
				if (m_grand_arena_last_wave && result_info.ArenaReward > result_info.ArenaBeforeReward)
				{
					// グランドアリーナ倍率アップ場面の描画.
					MenuResultRateMessage obj = MenuResultRateMessage.Instantiate(new MenuResultRateMessage.Arg (
						result_info.ArenaBeforeReward, 
						result_info.ArenaReward)
						.AddOnFinished(() =>
							{
								m_sub_phase = SubPhase.SUB_END;
							})
					);
					// Holds here until the rate message's callback sets SUB_END.
					m_sub_phase = SubPhase.GRAND_ARENA_WAIT_RATE_UP_WAIT;
				}
				else
				{
					// 倍率変化無し.
					m_sub_phase = SubPhase.SUB_END;
				}
				break;
			// グランドアリーナ倍率アップ演出終了待ち.
			case SubPhase.GRAND_ARENA_WAIT_RATE_UP_WAIT:
				// While the flag is still set, PlayBGM is called on every frame of this wait.
				if (m_replay_bgm)
				{
					// BGM再生.
					AudioManager.PlayBGM("BGM_RESULT_WIN");
				}
				break;
			// 終了.
			case SubPhase.SUB_END:
					if (m_replay_bgm)
					{
						// BGM再生.
						AudioManager.PlayBGM("BGM_RESULT_WIN");
					}
					subPhaseEnd();
				break;
			}

		}

		// 討伐戦更新処理.
		private void updateCrusade()
		{
			subPhaseEnd();
		}

		// ダンジョン更新処理.
		private void updateDungeon()
		{
			subPhaseEnd();
		}

		// レイド更新処理
		private void updateRaid()
		{
			// 戦闘結果情報.
			GameParameter.ResultInfoType result_info = GameParameter.GetInstance().ResultInfo;

			// 共通.
			switch (m_sub_phase)
			{
			// Starts the boss gauge once and moves on at once to polling it in the next case.
			case SubPhase.ARENA_WAIT_HIGH_SCORE_CHECK:
			{
				// ボスゲージ演出開始.
				m_raid_boss_gauge.Play();

				m_sub_phase = SubPhase.ARENA_WAIT_HIGH_SCORE_WAIT;
			}
				break;

			case SubPhase.ARENA_WAIT_HIGH_SCORE_WAIT:
			{
				// Polled every frame until the gauge reports that it has ended.
				if( m_raid_boss_gauge.IsEnd() )
				{
					m_sub_phase = SubPhase.SUB_END;
				}
			}
				break;

			case SubPhase.SUB_END:
				subPhaseEnd();
			break;

			}
		}

		// 洞窟更新処理.
		private void updateCave()
		{
			subPhaseEnd();
		}

		// 連携ポータル更新処理.
		private void updatePortal()
		{
			subPhaseEnd();
		}

		// モック更新処理.
		private void updateMock()
		{
			subPhaseEnd ();
		}

		// サブフェーズ(戦闘システムごと)処理終了.
		private void subPhaseEnd()
		{
			// フェーズ変更.
			m_phase = Phase.WAIT;	// 終了処理を行いたいので待機にしておく.
		}

		// ボタンクリック時のリザルト終了処理.
		private bool onButtonResultFinish( ResultFinishType finish_type)
		{
			// ウィンドウが操作可能ではない.
			if (m_phase != Phase.WAIT)
			{
				// Presses are ignored until all per-mode steps have reached WAIT.
				return false;
			}

			// 排他.
			if (FinishType != ResultFinishType.NONE)
			{
				// Only the first accepted press counts, even if retry and next are pressed in the
				// same frame.
				return false;
			}

			// ボタンをクリック.
			CommonSE.PlaySceneChange();
			// 終了タイプ.
			FinishType = finish_type;
			// With the end animation, finishing is expected through OnCloseEnd; without it, Update
			// finishes once the 2.5 second fade has stopped the BGM.
			if (m_arg.enable_end_animation)
			{
				// 終了アニメーション有効時は先にアニメーション終了処理を行う.
				m_animator.Play ("ResultWin_out");
				// フェードアウト再生.
				AudioManager.StopBGM (2.5f);
			}
			else
			{
				// フェードアウト再生.
				AudioManager.StopBGM (2.5f);
				// BGM停止待ちフラグを設定.
				m_wait_stop_bgm = true;
			}
			// WAIT終了.
			m_phase = Phase.CLOSE;

			// The public button handlers discard this result.
			return true;
		}

		// 終了アニメーション開始処理.
		// アニメーションから呼ばれる.
		private void startEndAnimation()
		{
			// Plays the same out state that onButtonResultFinish starts.
			m_animator.Play("ResultWin_out");
		}

		//----------------------------------
		// UIイベント用等の公開関数
		//----------------------------------

		// 次へで終了したか.
		public bool IsNext()
		{
			// Both checks stay false until a button press has been accepted.
			return FinishType == ResultFinishType.NEXT;
		}

		// リトライで終了したか.
		public bool IsRetry()
		{
			return FinishType == ResultFinishType.RETRY;
		}

		// リトライボタンを押した時の処理.
		public void OnRetryButton()
		{
			// シーンチェンジ.
			onButtonResultFinish(ResultFinishType.RETRY);
		}

		// 次へボタンを押した時の処理.
		public void OnNextButton()
		{
			// シーンチェンジ.
			onButtonResultFinish(ResultFinishType.NEXT);
		}

		// 戦闘統計ボタンを押した時の処理.
		public void OnStatisticsButton()
		{
			// 表示確認.
			if (m_phase != Phase.WAIT)
			{
				// Uses the same guards as the finish buttons, but opens the statistics screen
				// without changing phase, so the window stays usable.
				return;
			}

			// 排他.
			if (FinishType != ResultFinishType.NONE)
			{
				return;
			}

			// 「決定」SE.
			CommonSE.PlaySelect();

			// 戦闘統計画面を作る.
			MenuResultStatistics.Instantiate(new MenuResultStatistics.Arg(GameParameter.GetInstance().ResultInfo));
		}


		// 開始処理終了イベント.
		public void OnOpenEnd()
		{
			// 経験値増加演出開始.
			for( int i = 0; i < m_chara_info_list.Count; i++ )
			{
				// 時間差付きで再生.
				m_chara_info_list[i].StartExpAct();
			}
			// Without this call, the window never leaves OPEN and the buttons never become active.
			m_phase = Phase.OPEN_END;
		}

		// 終了処理終了イベント.
		// アニメーションから呼ばれる.
		public void OnCloseEnd()
		{
			// シーンチェンジ.
			m_phase = Phase.FINISH;
			// Ends the same way as the BGM-fade path in Update: the phase becomes FINISH and the
			// listeners are invoked.
			OnFinished.Invoke ();
		}

		// 前演出開始SE再生.
		// アニメーションから呼ばれる.
		public void OnSeCallPreEffect()
		{
			AudioManager.PlayBank ("CMN_SE", "BATTLE_RESULT_PRE_EFFECT", 0f);
		}

	}
}
