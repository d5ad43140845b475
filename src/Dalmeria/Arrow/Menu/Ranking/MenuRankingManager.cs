/*
 * Opens the ranking menu under the home screen's middle node and hands off to a ranking window for
 * one category. Start reads the Arg's scene and, for a category scene, acts as if that category's
 * button were pressed; TOP leaves the buttons visible. Each button plays a sound, creates a
 * MenuRankingWindow on that category's first tab, and hides the manager. When that window
 * finishes, the manager destroys itself, or reappears if it was opened at TOP. On destroy it also
 * destroys any window it still holds, then invokes OnFinished.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Dalmeria.Arrow.Menu.Home;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Ranking
{
	/// <summary>
	/// ランキングマネージャー.
	/// </summary>
	public class MenuRankingManager : MonoBehaviour
	{
		/// <summary>
		/// 引数構造体.
		/// </summary>
		[System.Serializable]
		public class Arg
		{
			[SerializeField]
			private SceneType		m_scene;			// 開始シーン.
			[SerializeField]
			private OnFinishedEvent	m_on_finished = new OnFinishedEvent();	// 終了時の処理.

			/// <summary>
			/// プロパティ：遷移シーン.
			/// </summary>
			public SceneType Scene { get { return this.m_scene; } set { this.m_scene = value; } }

			/// <summary>
			/// プロパティ：終了時の処理.
			/// </summary>
			public OnFinishedEvent OnFinished { get { return this.m_on_finished; } set { this.m_on_finished = value; } }

			/// <summary>
			/// 開始シーンの設定.
			/// </summary>
			public Arg SetScene(SceneType scene)
			{
				this.Scene = scene;
				return this;
			}

			/// <summary>
			/// 終了時の処理の追加.
			/// </summary>
			public Arg AddOnFinished(UnityAction call)
			{
				this.OnFinished.AddListener(call);
				return this;
			}
		}

		/// <summary>
		/// 終了イベント.
		/// </summary>
		[System.Serializable]
		public class OnFinishedEvent : UnityEvent
		{
		}
		
		/// <summary>
		/// シーン種別.
		/// </summary>
		public enum SceneType
		{
			TOP,		// トップ画面初期表示.
			ARENA,		// アリーナ.
			GRAND_ARENA,	// グランドアリーナ.
			POWER,		// パワー.
			GUILD,		// ギルド.
			CAVE,		// 探検.
		}

		private const string	PREFAB_PATH = "Menu/Ranking/MenuRanking";	// ランキングPrefabのパス.

		// 引数情報.
		[HideInInspector, SerializeField]
		private Arg				m_arg;

		// ウィンドウクラス.
		[HideInInspector, SerializeField]
		private MenuRankingWindow	m_window;

		// アリーナボタン.
		[SerializeField]
		private Button			m_arena_button;

		// グランドアリーナボタン.
		[SerializeField]
		private Button			m_grand_arena_button;

		// パワーボタン.
		[SerializeField]
		private Button			m_power_button;

		// 探検ボタン.
		[SerializeField]
		private Button			m_dig_button;

		// ギルドボタン.
		[SerializeField]
		private Button			m_guild_button;

		/// <summary>
		/// プロパティ：終了時の処理.
		/// </summary>
		public OnFinishedEvent OnFinished { get { return this.m_arg.OnFinished; } set { this.m_arg.OnFinished = value; } }

		/// <summary>
		/// 生成.
		/// </summary>
		public static MenuRankingManager Instantiate(Arg arg)
		{
			// prefabからインスタンス生成.
			GameObject inst_object = (GameObject)Object.Instantiate(Resources.Load(PREFAB_PATH));

			// setArg runs after Awake but before Start, so Start sees the scene passed in.
			MenuRankingManager class_object = class_object = inst_object.GetComponent<MenuRankingManager>();
			class_object.setArg(arg);

			return class_object;
		}

		/// <summary>
		/// ランキングマネージャーの破棄.
		/// </summary>
		public static void Destroy(MenuRankingManager arg)
		{
			// Destroy(this) elsewhere in this class resolves to this overload, so the whole
			// GameObject is removed, not just the component.
			Destroy(arg.gameObject);
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		public void Awake()
		{
			// ミドルノードにつける.
			RectTransform node = MenuHomeManager.GetTopNode(MenuHomeManager.TopNode.Middle);
			// Without a middle node, the manager stays where Instantiate put it.
			if (node != null)
			{
				this.transform.SetParent(node, false);
			}
		}

		/// <summary>
		/// 破棄時処理.
		/// </summary>
		public void OnDestroy()
		{
			// マネージャーでランキングウィンドウを持っていたら破棄する.
			if (m_window != null)
			{
				// Only the most recently created window is held, so only that one is destroyed
				// here.
				MenuRankingWindow.Destroy(m_window);
			}

			// Listeners are invoked once, with no arguments, whichever path led to destruction.
			this.OnFinished.Invoke();
		}

		/// <summary>
		/// 開始.
		/// </summary>
		public void Start()
		{
			// シーン種別で遷移シーン指定.
			switch(m_arg.Scene)
			{
				// Each category scene jumps straight into its window, sound included. TOP and any
				// other value fall to the default and show the buttons.
				case SceneType.ARENA:
					OnClickArenaButton();
					break;

				// グランドアリーナ.
				case SceneType.GRAND_ARENA:
					OnClickGrandArenaButton();
					break;

				// パワー.
				case SceneType.POWER:
					OnClickPowerButton();
					break;

				// ギルド.
				case SceneType.GUILD:
					OnClickGuildButton();
					break;

				// 探検.
				case SceneType.CAVE:
					OnClickDigButton();
					break;

				// トップ画面.
				default:
					break;
			}
		}

		/// <summary>
		/// クローズボタン.
		/// </summary>
		public void OnClose()
		{
			// キャンセルSE再生.
			CommonSE.PlayCancel();

			// 完了.
			Destroy(this);
		}

		/// <summary>
		/// アリーナボタン.
		/// </summary>
		public void OnClickArenaButton()
		{
			// 決定SE再生.
			CommonSE.PlaySceneChange();

			// Each button opens its category on a fixed first tab: arena daily, grand arena daily,
			// power saint top 5, cave raid or guild point.
			MenuRankingWindow.TabType tab = MenuRankingWindow.TabType.ARENA_DAILY;
			createRankingWindow(tab);
		}

		/// <summary>
		/// グランドアリーナボタン.
		/// </summary>
		public void OnClickGrandArenaButton()
		{
			// 決定SE再生.
			CommonSE.PlaySceneChange();

			MenuRankingWindow.TabType tab = MenuRankingWindow.TabType.G_ARENA_DAILY;
			createRankingWindow(tab);
		}

		/// <summary>
		/// パワーボタン.
		/// </summary>
		public void OnClickPowerButton()
		{
			// 決定SE再生.
			CommonSE.PlaySceneChange();

			MenuRankingWindow.TabType tab = MenuRankingWindow.TabType.POWER_SAINT_TOP5;
			createRankingWindow(tab);
		}

		/// <summary>
		/// 探検ボタン.
		/// </summary>
		public void OnClickDigButton()
		{
			// 決定SE再生.
			CommonSE.PlaySceneChange();

			MenuRankingWindow.TabType tab = MenuRankingWindow.TabType.CAVE_RAID;
			createRankingWindow(tab);
		}

		/// <summary>
		/// ギルドボタン.
		/// </summary>
		public void OnClickGuildButton()
		{
			// 決定SE再生.
			CommonSE.PlaySceneChange();

			MenuRankingWindow.TabType tab = MenuRankingWindow.TabType.GUILD_POINT;
			createRankingWindow(tab);
		}

		/// <summary>
		/// 引数情報の設定.
		/// </summary>
		private void setArg(Arg arg)
		{
			m_arg = arg;
		}

		/// <summary>
		/// ランキングウィンドウ作成.
		/// </summary>
		private void createRankingWindow(MenuRankingWindow.TabType tab)
		{
			MenuRankingWindow.Arg win_arg = new MenuRankingWindow.Arg()
				.SetTab(tab);

			// A new window replaces the reference to any earlier one.
			m_window = MenuRankingWindow.Instantiate(win_arg);

			// The listener decides the manager's fate when the window finishes.
			m_window.OnFinished.AddListener(
				() =>
				{
					// トップ画面からの遷移じゃない時.
					if (m_arg.Scene != SceneType.TOP)
					{
						// 破棄する.
						Destroy(this);
					}
					else
					{
						// Reactivating the manager brings the category buttons back for another
						// choice.
						this.gameObject.SetActive(true);
					}
				}
			);

			// The manager hides itself only after the window exists, so the buttons vanish as the
			// window appears.
			this.gameObject.SetActive(false);
		}
	}
}
