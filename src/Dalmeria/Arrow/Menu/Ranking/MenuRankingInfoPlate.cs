/*
 * Builds one row of the ranking list from a prefab and reports a result when the row is destroyed.
 * Instantiate loads the prefab named by the frame type, stores the Arg, then runs setup. setup
 * reads this row's entry from the window and lays out icons and plates for the window's current
 * tab. The OK, cancel and close handlers only act after OnOpenEnd turns on text display. Each of
 * them records a result and starts the exit animation; OnCloseEnd then destroys the row, and
 * OnDestroy passes the result to the OnFinished listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Menu.Common;

namespace Dalmeria.Arrow.Menu.Ranking
{
	/// <summary>
	/// メニューランキングバナー.
	/// </summary>
	public class MenuRankingInfoPlate : MonoBehaviour
	{
		// prefabのディレクトリパス.
		private const string m_prefab_dir = "Menu/Ranking/";

		/// <summary>
		/// 引数構造体.
		/// </summary>
		[System.Serializable]
		public class Arg
		{
			[SerializeField]
			private MenuRankingWindow	m_window_class;		// ウィンドウ.
			[SerializeField]
			private int					m_my_no;			// リスト番号.
			/// <summary>
			/// The default frame type is the prefab's own name, so with the directory prefix
			/// Instantiate loads "Menu/Ranking/MenuRankingInfoPlate" unless SetFrameType changes
			/// it.
			/// </summary>
			[SerializeField]
			private string				m_frame_type = "MenuRankingInfoPlate";	// フレームタイプ.
			[SerializeField]
			private OnFinishedEvent		m_on_finished = new OnFinishedEvent();	// 終了時の処理.

			/// <summary>
			/// コンストラクタ.
			/// </summary>
			public Arg(MenuRankingWindow window, int my_no)
			{
				// Only the window and list number are set here; frame type and listeners keep
				// their field defaults until the chained setters change them.
				this.WindowClass		= window;
				this.MyNo				= my_no;
			}

			/// <summary>
			/// プロパティ：フレームタイプ.
			/// </summary>
			public string FrameType { get { return this.m_frame_type; } private set { this.m_frame_type = value; } }

			/// <summary>
			/// プロパティ：終了時の処理.
			/// </summary>
			public OnFinishedEvent OnFinished { get { return this.m_on_finished; } set { this.m_on_finished = value; } }

			/// <summary>
			/// プロパティ：ウィンドウクラス.
			/// </summary>
			public MenuRankingWindow WindowClass { get { return this.m_window_class; } set { this.m_window_class = value; } }

			/// <summary>
			/// プロパティ：リスト番号.
			/// </summary>
			public int MyNo { get { return this.m_my_no; } set { this.m_my_no = value; } }

			/// <summary>
			/// フレームタイプの設定.
			/// </summary>
			public Arg SetFrameType(string frame_type)
			{
				this.FrameType = frame_type;
				// Returning this lets calls chain, as in new Arg(window,
				// 3).SetFrameType(type).AddOnFinished(call).
				return this;
			}

			/// <summary>
			/// 終了時の処理の追加.
			/// </summary>
			public Arg AddOnFinished(UnityAction<ResultType> call)
			{
				// Listeners added here fire once, from the plate's OnDestroy, with the final
				// result.
				this.OnFinished.AddListener(call);
				return this;
			}
		}

		/// <summary>
		/// 終了イベント.
		/// </summary>
		[System.Serializable]
		public class OnFinishedEvent : UnityEvent<ResultType>
		{
		}
		
		/// <summary>
		/// 結果種別.
		/// </summary>
		public enum ResultType
		{
			/// <summary>
			/// CANCEL is the field default for the plate's result, so a plate destroyed without OK
			/// or CLOSE reports CANCEL.
			/// </summary>
			OK,				// 確認.
			CLOSE,			// max時.
			CANCEL,			// 取消.
		}

		// 引数情報.
		[SerializeField]
		private Arg				m_arg;

		// フレーム表示フラグ.
        [SerializeField]
        private bool            m_is_frame_display;

		// テキスト表示フラグ.
        [SerializeField]
        private bool            m_is_text_display;

		// アニメーター.
        [SerializeField]
        private Animator        m_animator;

		// 遷移ありの時.
        [SerializeField]
        private bool            m_is_transition;

		// 順位.
		[SerializeField]
		private Image			m_ranking_num;

		// 順位.
		[SerializeField]
		private Text			m_ranking_text;

		// アバターアイコン.
		[SerializeField]
		private AvatarIcon		m_avater_icon;

		// ギルドアイコン.
		[SerializeField]
		private CharIcon		m_guild_icon;
		
		// 名前.
		[SerializeField]
		private Text			m_name_text;

		// 種別ポイント.
		[SerializeField]
		private Text			m_category_point_text;

		// 戦闘力.
		[SerializeField]
		private Text			m_power_text;

		// ギルド名.
		[SerializeField]
		private Text			m_guild_name_text;

		// ネームプレート.
		[SerializeField]
		private GameObject		m_name_plate;

		// 戦闘力プレート.
		[SerializeField]
		private GameObject		m_power_plate;

		// ギルド名プレート.
		[SerializeField]
		private GameObject		m_guild_name_plate;

		// プレート画像.
		[SerializeField]
		private Image			m_plate_image;

		// プレート画像リスト.
		[SerializeField]
		private List<Sprite>	m_plate_sprite_list;

		// 結果.
        [SerializeField]
        private ResultType      m_result = ResultType.CANCEL;

		// 順位アイコン（金、銀、銅）.
		[SerializeField]
		private List<Sprite> m_ranking_list = new List<Sprite>();

		/// <summary>
		/// プロパティ：フレームタイプ.
		/// </summary>
		public string FrameType { get { return this.m_arg.FrameType; } }

		/// <summary>
		/// プロパティ：終了時の処理.
		/// </summary>
		public OnFinishedEvent OnFinished { get { return this.m_arg.OnFinished; } set { this.m_arg.OnFinished = value; } }

		/// <summary>
		/// プロパティ：フレーム表示.
		/// </summary>
		public bool IsFrameDisplay { get { return this.m_is_frame_display; } set { this.m_is_frame_display = value; } }

		/// <summary>
		/// プロパティ：テキスト表示.
		/// </summary>
		public bool IsTextDisplay { get { return this.m_is_text_display; } set { this.m_is_text_display = value; } }

		/// <summary>
		/// プロパティ：結果情報.
		/// </summary>
		public ResultType Result { get { return this.m_result; } private set { this.m_result = value; } }

		/// <summary>
		/// プロパティ：ウィンドウクラス.
		/// </summary>
		public MenuRankingWindow WindowClass { get { return this.m_arg.WindowClass; } set { this.m_arg.WindowClass = value; } }

		/// <summary>
		/// プロパティ：リスト番号.
		/// </summary>
		public int MyNo { get { return this.m_arg.MyNo; } set { this.m_arg.MyNo = value; } }

		/// <summary>
		/// 生成.
		/// </summary>
		public static MenuRankingInfoPlate Instantiate(Arg arg)
		{
			MenuRankingInfoPlate class_object = null;
			
			// prefabからインスタンス生成.
			string prefab_path = MenuRankingInfoPlate.m_prefab_dir + arg.FrameType;
			// Awake runs inside Object.Instantiate, before setArg, so Awake must not read the Arg
			// or anything derived from it.
			GameObject inst_object = (GameObject)Object.Instantiate(Resources.Load(prefab_path));

			class_object = inst_object.GetComponent<MenuRankingInfoPlate>();
			// The Arg has to be stored before setup, because setup reads WindowClass and MyNo
			// through it.
			class_object.setArg(arg);

			// 初期設定.
			class_object.setup();

			return class_object;
		}

		/// <summary>
		/// ランキングプレート初期設定.
		/// </summary>
		private void setup()
		{
			// Every value shown below comes from this single entry, looked up by this row's list
			// number.
			var list_data = WindowClass.GetListData(MyNo);

			// A tab not listed in any case leaves icons, plates and name as the prefab has them,
			// but the rank and highlight steps after the switch still run.
			switch (WindowClass.Tab)
			{
				// ・アリーナ日間.
				// ・アリーナ時間.
				// ・グランドアリーナ日間.
				// ・グランドアリーナ時間.
				case MenuRankingWindow.TabType.ARENA_DAILY:
				case MenuRankingWindow.TabType.ARENA_HOURLY:
				case MenuRankingWindow.TabType.G_ARENA_DAILY:
				case MenuRankingWindow.TabType.G_ARENA_HOURLY:
				{
					// アバターアイコン表示.
					m_avater_icon.gameObject.SetActive(true);
					// Arena tabs show only the avatar and name, so the point and power texts are
					// left unwritten.
					m_guild_icon.gameObject.SetActive(false);
					m_name_plate.SetActive(true);
					m_power_plate.SetActive(false);
					m_guild_name_plate.SetActive(false);

					// アイコン設定.
					m_avater_icon.IconId = list_data.Icon;
					m_avater_icon.Level = list_data.Level;

					// 名前.
					m_name_text.text = list_data.Name;
				}
				break;
	
				// ・パワーすべて.
				// ・パワーGA.
				// ・パワー聖衣トップ5.
				// ・パワーつぼ星集め.
				// ・探検ポケットレイド.
				// ・探検コイン.
				// ・探検戦利品.
				case MenuRankingWindow.TabType.POWER_ALL_SAINT:
				case MenuRankingWindow.TabType.POWER_G_ARENA:
				case MenuRankingWindow.TabType.POWER_SAINT_TOP5:
				case MenuRankingWindow.TabType.POWER_SAINT_STAR:
				case MenuRankingWindow.TabType.CAVE_RAID:
				case MenuRankingWindow.TabType.CAVE_COIN:
				case MenuRankingWindow.TabType.CAVE_POT:
				{
					// アバターアイコン表示.
					m_avater_icon.gameObject.SetActive(true);
					// Power and cave tabs add the power plate: the point text shows the window's
					// CategoryPoint, the same on every row, and the power text shows this entry's
					// Value.
					m_guild_icon.gameObject.SetActive(false);
					m_name_plate.SetActive(true);
					m_power_plate.SetActive(true);
					m_guild_name_plate.SetActive(false);

					// アイコン設定.
					m_avater_icon.IconId = list_data.Icon;
					m_avater_icon.Level = list_data.Level;

					// 種別ポイント.
					m_category_point_text.text = "" + WindowClass.CategoryPoint;

					// 戦闘力.
					m_power_text.text = "" + list_data.Value;

					// 名前.
					m_name_text.text = list_data.Name;
				}
				break;

				// ・ギルドポイント.
				// ・ギルドレイドポイント.
				case MenuRankingWindow.TabType.GUILD_POINT:
				case MenuRankingWindow.TabType.GUILD_RIAD_POINT:
				{
					// アバターアイコン表示.
					m_avater_icon.gameObject.SetActive(false);
					// Guild tabs swap the avatar for the guild icon and put the entry's Name in
					// the guild name text instead of the name plate. The frame-hiding coroutine is
					// started on the icon itself, so it stops when the icon is destroyed.
					m_guild_icon.gameObject.SetActive(true);
					m_name_plate.SetActive(false);
					m_power_plate.SetActive(true);
					m_guild_name_plate.SetActive(true);

					// アイコン設定.
					m_guild_icon.IconId = list_data.Icon;
					// フレームの位置が戻ってしまうので隠しておく
					m_guild_icon.StartCoroutine(hiddenFrame(m_guild_icon));

					// 種別ポイント.
					m_category_point_text.text = "" + WindowClass.CategoryPoint;

					// 戦闘力.
					m_power_text.text = "" + list_data.Value;

					// ギルド名.
					m_guild_name_text.text = list_data.Name;
				}
				break;
			}

			// ランキング.
			if (list_data.Rank > 3)
			{
				m_ranking_num.gameObject.SetActive(false);
				m_ranking_text.gameObject.SetActive(true);
				// Ranks above 3 are shown as plain text, e.g. Rank 12 gives "12".
				m_ranking_text.text = "" + list_data.Rank;
			}
			else
			{
				m_ranking_num.gameObject.SetActive(true);
				m_ranking_text.gameObject.SetActive(false);
				if (list_data.Rank > 0)
				{
					// Ranks 1 to 3 pick a medal sprite by Rank - 1, e.g. Rank 2 uses index 1. The
					// list therefore needs at least three sprites, in rank order.
					m_ranking_num.sprite = m_ranking_list[list_data.Rank - 1];
				}
				else
				{
					// A rank of 0 or below hides the medal as well, and the text was already
					// hidden above, so no rank is shown.
					m_ranking_num.gameObject.SetActive(false);
				}
			}

			// プレート表示変更.
			if (WindowClass.RankingData.MyRank == list_data.Rank)
			{
				// Index 1 is the highlight used when this entry's rank equals the player's MyRank,
				// and index 0 is the normal plate. The match is by rank, so every row sharing that
				// rank is highlighted.
				m_plate_image.sprite = m_plate_sprite_list[1];
			}
			else
			{
				m_plate_image.sprite = m_plate_sprite_list[0];
			}
		}

		/// <summary>
		/// ランキングナンバーの表示数変更.
		/// </summary>
		/// <param name="rank_num"></param>
		public void SetRankingNum(int rank_num)
		{
			// Ranks 1 to 3 switch to the medal image but keep whatever sprite it already has.
			if (rank_num <= 3 && rank_num > 0)
			{
				m_ranking_num.gameObject.SetActive(true);
				m_ranking_text.gameObject.SetActive(false);
			}
			else
			{
				m_ranking_num.gameObject.SetActive(false);
				m_ranking_text.gameObject.SetActive(true);
				// Unlike setup, a rank of 0 or below is written out as text here, e.g. 0 gives
				// "0".
				m_ranking_text.text = "" + rank_num;
			}
		}

		/// <summary>
		/// ランキングナンバーの演出.
		/// </summary>
		/// <param name="rank_transition"></param>
		public void SetRankingTransition(int rank_transition)
		{
			// ランキング遷移なしの時.
			if (!m_is_transition)
			{
				return;
			}
		}

		/// <summary>
		/// ランキングプレートの破棄.
		/// </summary>
		public static void Destroy(MenuRankingInfoPlate arg)
		{
			// The argument is a GameObject, so this resolves to UnityEngine.Object.Destroy rather
			// than to this overload. Calls like Destroy(this) in this class do resolve to this
			// overload and remove the whole object.
			Destroy(arg.gameObject);
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		public void Awake()
		{
			// フレーム表示で初期化.
			this.IsFrameDisplay = true;
			// Text display stays off until OnOpenEnd, so input during the opening animation is
			// ignored.
			this.IsTextDisplay = false;
			
			GameObject go = ResidentUI2D.GetFrontGameObject();
			// When there is no front object, the plate stays wherever Instantiate placed it.
			if (go != null)
			{
				// ResidentUI内にいったんリンクする.
				this.transform.SetParent(go.transform, false);
			}
		}

		/// <summary>
		/// 破棄時処理.
		/// </summary>
		public void OnDestroy()
		{
			// 完了時の処理.
			this.OnFinished.Invoke(this.Result);
			// Listeners have already run with the current Result: CANCEL unless a handler set OK
			// or CLOSE first.
			this.IsFrameDisplay = false;
		}

		/// <summary>
		/// 更新.
		/// </summary>
		private void Update()
		{
			// フレーム表示演出後かつ、オン・オフしていない状態の時.
			if (this.IsFrameDisplay  && this.IsTextDisplay)
			{
			}
		}

		/// <summary>
		/// 開始アニメーション完了.
		/// </summary>
		public void OnOpenEnd()
		{
			// テキスト表示.
			this.IsTextDisplay = true;
		}

		/// <summary>
		/// 終了アニメーションの完了.
		/// </summary>
		public void OnCloseEnd()
		{
			// 破棄する.
			Destroy(this);
		}

		/// <summary>
		 /// 確認.
		 /// </summary>
		public void OnOk()
		{
			// テキスト表示時のみ処理する.
			if (IsTextDisplay)
			{
				// 結果確認.
				this.Result = ResultType.OK;

				// フェードアウト.
				startFadeout();
			}
		}

		/// <summary>
		/// キャンセル.
		/// </summary>
		public void OnCancel()
		{
			// テキスト表示時のみ処理する.
			if (IsTextDisplay)
			{
				// 結果キャンセル.
				this.Result = ResultType.CANCEL;

				// フェードアウト.
				startFadeout();
			}
		}

		/// <summary>
		/// クローズ.
		/// </summary>
		public void OnClose()
		{
			// テキスト表示時のみ処理する.
			if (IsTextDisplay)
			{
				// 結果最大到達.
				this.Result = ResultType.CLOSE;

				// フェードアウト.
				startFadeout();
			}
		}

		/// <summary>
		/// 引数情報の設定.
		/// </summary>
		private void setArg(Arg arg)
		{
			m_arg = arg;
		}

		/// <summary>
		/// フェードアウト開始.
		/// </summary>
		private void startFadeout()
		{
			// 終了アニメーションへ移行.
			m_animator.SetBool("Exit", true);
			// Clearing the flag right after requesting the exit blocks a second handler from
			// overwriting Result while the exit animation plays.
			IsTextDisplay = false;
		}

		// エフェクト表示時に一時的に表示されるフレームを隠す
		// 数フレーム後に元に戻される
		private static IEnumerator<object> hiddenFrame(CharIcon icon)
		{
			// A destroyed icon compares equal to null through Unity's overloaded operator, which
			// ends the loop.
			while(icon != null)
			{
				var frame = icon.FrameImage;
				if(frame != null)
				{
					if(frame.gameObject.activeSelf)
					{
						// Each frame that finds the frame active hides it again. While FrameImage
						// is null the loop just keeps waiting.
						frame.gameObject.SetActive(false);
					}
					else
					{
						// The first frame that finds the frame already inactive ends the
						// coroutine, so it no longer hides the frame after that.
						break;
					}
				}
				yield return null;
			}
		}
	}
}
