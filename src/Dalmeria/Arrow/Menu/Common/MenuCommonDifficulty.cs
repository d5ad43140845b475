/*
 * Builds a difficulty-selection dialog from a prefab. The static Instantiate loads the dialog,
 * stores the Arg and runs setup. setup reparents the dialog, optionally overrides the grid cell
 * height and spawns one icon per entry of Icons. It also formats the chance text, using the
 * prefab's own Text content as a localization key, and writes the stamina number. Icons valued 0
 * get the enabled style and their buttons go into m_button_list, where a pending tutorial targets
 * the first one. Icon clicks come back through the two icon handlers and reach the caller's
 * listener with the icon index, and destruction fires OnFinished.
 */
using UnityEngine;
using System.Collections;
using Dalmeria.Arrow.Menu.Tutorial;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;


namespace Dalmeria.Arrow.Menu.Common
{
	public class MenuCommonDifficulty : MonoBehaviour 
	{
		/// <summary>
		/// Carries everything the dialog needs and is stored on the dialog as-is; its three events
		/// are how clicks, closing and destruction reach the caller.
		/// </summary>
		[System.Serializable]
		public class Arg
		{
			// 親
			[SerializeField]
			private RectTransform m_parent = null;

			[SerializeField]
			private int[] m_icons = null;
			[SerializeField]
			private string[] m_icon_help_message = null;
			[SerializeField]
			private int m_chance_num;
			[SerializeField]
			private int m_stamina;
			[SerializeField]
			private int m_cell_size_h = 0;

			[SerializeField]
			private OnCloseButtonClickedEvent m_on_close_button_clicked = new OnCloseButtonClickedEvent();
			[SerializeField]
			private OnIconButtonClickedEvent m_on_icon_button_clicked = new OnIconButtonClickedEvent();
			[SerializeField]
			private OnFinishedEvent m_on_finished = new OnFinishedEvent();

			[SerializeField]
			private int m_tutorial_type = -1;

			/// <summary>
			/// A null helpMessages becomes an empty array and null callbacks are simply not
			/// registered, so the caller may omit any of them; gridLayoutCellSizeH 0 keeps the
			/// prefab's cell height and tutoType -1 matches no case in setup.
			/// </summary>
			public Arg(RectTransform parent, int[] icons, int chanceNum, int stamina, UnityAction<int> onIconClicked, UnityAction onCloseClicked,string[] helpMessages = null, int gridLayoutCellSizeH = 0, int tutoType = -1)
			{
				this.Parent = parent;
				this.Icons = icons;
				this.ChanceNum = chanceNum;
				this.Stamina = stamina;
				this.CellSizeH = gridLayoutCellSizeH;

				if (helpMessages != null)
				{
					this.IconHelpMessage = helpMessages;
				}
				else
				{
					this.IconHelpMessage = new string[]{};
				}
				

				if (onCloseClicked != null)
				{
					this.OnCloseButtonClicked.AddListener(onCloseClicked);
				}

				if(onIconClicked != null)
				{
					this.OnIconButtonClicked.AddListener(onIconClicked);
				}

				this.TutorialType = tutoType;
			}
			public RectTransform Parent
			{
				get { return this.m_parent; }
				private set { this.m_parent = value; }
			}

			public int[] Icons
			{
				get { return this.m_icons; }
				private set { this.m_icons = value; }
			}

			public string[] IconHelpMessage
			{
				get { return this.m_icon_help_message; }
				private set { this.m_icon_help_message = value; }
			}

			public int ChanceNum
			{
				get { return this.m_chance_num; }
				private set { this.m_chance_num = value; }
			}

			public int Stamina
			{
				get { return this.m_stamina; }
				private set { this.m_stamina = value; }
			}

			public OnCloseButtonClickedEvent OnCloseButtonClicked
			{
				get { return this.m_on_close_button_clicked; }
				set { this.m_on_close_button_clicked = value; }
			}

			public OnIconButtonClickedEvent OnIconButtonClicked
			{
				get { return this.m_on_icon_button_clicked; }
				set { this.m_on_icon_button_clicked = value; }
			}

			public OnFinishedEvent OnFinished
			{
				get { return this.m_on_finished; }
				set { this.m_on_finished = value; }
			}

			public int CellSizeH
			{
				get { return this.m_cell_size_h; }
				private set { this.m_cell_size_h = value; }
			}

			public int TutorialType
			{
				get { return this.m_tutorial_type; }
				private set { this.m_tutorial_type = value; }
			}

			/// <summary>
			/// Returns the same Arg so the call can be chained onto the constructor; the listener
			/// runs when the dialog is destroyed.
			/// </summary>
			public Arg AddOnFinished(UnityAction call)
			{
				OnFinished.AddListener(call);
				return this;
			}
		}

		[System.Serializable] public class OnFinishedEvent : UnityEvent { }
		[System.Serializable] public class OnCloseButtonClickedEvent : UnityEvent { }
		[System.Serializable] public class OnIconButtonClickedEvent : UnityEvent<int> { }



		private const string PREFAB_PATH = "Menu/Common/Prefabs/DifficultySelect";


		[SerializeField]
		private Arg m_arg = null;

		[SerializeField]
		private RectTransform m_icon_parent = null;

		[SerializeField]
		private Text m_chance_text = null;

		[SerializeField]
		private Text m_stamina_text = null;

		[SerializeField]
		private Text m_title_text = null;

		[SerializeField]
		private Text m_info_text = null;

		[SerializeField]
		private GameObject m_chance_object = null;

		[SerializeField]
		private GameObject m_stamina_object = null;

		[SerializeField]
		private GameObject m_info_object = null;

		public GridLayoutGroup m_grid_layout_group = null;

		/// <summary>
		/// Holds only the buttons of enabled-style icons, in icon order; setup uses its first entry
		/// as the tutorial target.
		/// </summary>
		private List<Button> m_button_list = new List<Button>();

		public RectTransform Parent
		{
			get { return this.m_arg.Parent; }
		}

		/// <summary>
		/// Reads and replaces the Arg's event directly, so listeners added here and through
		/// Arg.AddOnFinished share one event.
		/// </summary>
		public OnFinishedEvent OnFinished
		{
			get
			{
				return m_arg.OnFinished;
			}
			set
			{
				m_arg.OnFinished = value;
			}
		}

		// タイトル
		public string Title
		{
			get { return this.m_title_text.text; }
			set { this.m_title_text.text = value; }
		}

		// 説明
		public string InfoText
		{
			get { return this.m_info_text.text; }
			set { this.m_info_text.text = value; }
		}

		// チャンスの表示
		public GameObject Chance
		{
			get { return this.m_chance_object; }
		}

		// スタミナの表示
		public GameObject Stamina
		{
			get { return this.m_stamina_object; }
		}

		// 説明の表示
		public GameObject Info
		{
			get { return this.m_info_object; }
		}


		private void setArg(Arg arg)
		{
			this.m_arg = arg;
		}

		private void setup()
		{

			if(null != Parent)
			{
				// Passing false keeps the prefab's local layout values under the new parent; a
				// null Parent leaves the dialog at the scene root where Instantiate put it.
				transform.SetParent(Parent, false);
			}

			// Only the cell height is overridden; e.g. CellSizeH 120 with a prefab cell of 200x150
			// gives 200x120, while 0 or less keeps 150.
			if(m_arg.CellSizeH > 0)
			{
				Vector2 size = m_grid_layout_group.cellSize;
				size.y = m_arg.CellSizeH;
				m_grid_layout_group.cellSize = size;
			}

			// アイコンの作成
			createIconDialog();

			// チャンス
			this.m_chance_text.text = string.Format(LocalizeTable.GetText(this.m_chance_text.text), m_arg.ChanceNum);

			// スタミナ
			this.m_stamina_text.text = m_arg.Stamina.ToString();



			// チュートリアルの判定
			// 各チュートリアルでボタンが押下された場合のみ、それ以外はボタン押下不可

			switch(m_arg.TutorialType)
			{
				//クエストチュートリアル(簡易版)
				case 0: // QUEST_SELECT
				{
					// Each case starts its tutorial only while the matching TutorialManager id is
					// incomplete, and each targets m_button_list[0], the first enabled icon
					// created by createIconDialog just above.
					if(TutorialManager.IsComplete(TutorialManager.Id.DUNGEON) == false)
					{
						StartCoroutine(setTutorial("99008","S",m_button_list[0]));
					}
					break;
				}

				case 1: // TRAINING_INTRODUCTION
				{
					if(TutorialManager.IsComplete(TutorialManager.Id.TRAINING) == false)
					{
						StartCoroutine(setTutorial("99012","S",m_button_list[0]));
					}
					break;
				}

				case 2: // EVENT_TRAINING
				{
					if(TutorialManager.IsComplete(TutorialManager.Id.LIMITED_QUEST) == false)
					{
						StartCoroutine(setTutorial("99022","S",m_button_list[0]));
					}
					break;
				}

			}
		}

		/// <summary>
		/// 指定したボタンにチュートリアルを表示する
		/// </summary>
		private IEnumerator<object> setTutorial(string demo_id, string demo_sub_id, Button target_button)
		{
			// Runs as a coroutine on this dialog, so if the dialog is destroyed during the 0.1
			// second wait the coroutine stops and no tutorial is created.
			yield return new WaitForSeconds(0.1f);
			TutorialManager.Arg tuto_arg = new TutorialManager.Arg();
			tuto_arg.SetDemoId(demo_id, demo_sub_id);
			tuto_arg.SetTargetButton(target_button).SetDiableAllButton(true);
			TutorialManager.Instantiate(tuto_arg);
		}

		private void createIconDialog()
		{
			// Clearing first keeps the list limited to the enabled buttons of this run.
			m_button_list.Clear();

			for(int i = 0; i < m_arg.Icons.Length; i++)
			{
				// A missing or shorter message array yields an empty message, which the icon
				// treats as no help text; e.g. 3 icons with 2 messages gives icon index 2 an empty
				// message.
				var helpMessage = (m_arg.IconHelpMessage == null || m_arg.IconHelpMessage.Length <= i) ? string.Empty : m_arg.IconHelpMessage[i];

				// The loop index i, not the array value, is passed as the icon number, so click
				// listeners receive positions 0 to Icons.Length - 1.
				if (m_arg.Icons[i] == 0)
				{
					var dificulyIcon = MenuCommonDifficultyIcon.Instantiate(new MenuCommonDifficultyIcon.Arg(m_icon_parent, true, i, helpMessage, OnIconButtonEnableClicked));

					// Takes the first Button found on the icon or its children, the icon's own
					// object being searched first.
					var btn = dificulyIcon.GetComponentInChildren<Button>();

					m_button_list.Add(btn);
				}
				else
				{
					MenuCommonDifficultyIcon.Instantiate(new MenuCommonDifficultyIcon.Arg(m_icon_parent, false, i, helpMessage, OnIconButtonDisableClicked));
				}
			}
		}
		public static void PlayButtonSE_OK()
		{
			CommonSE.PlayOK();
		}

		public static void PlayButtonSE_OK_Final()
		{
			CommonSE.PlaySceneChange();
		}

		public static void PlayButtonSE_Select()
		{
			CommonSE.PlaySelect();
		}

		public static void PlayButtonSE_Cancel()
		{
			CommonSE.PlayCancel();
		}

        public static void PlayButtonSE_Error()
        {
            CommonSE.PlayError();
        }

		/// <summary>
		/// setArg must come before setup, because setup reads m_arg for the parent, cell size,
		/// icons, texts and tutorial type.
		/// </summary>
		public static MenuCommonDifficulty Instantiate(Arg arg)
		{
			MenuCommonDifficulty view = ((GameObject)Instantiate(Resources.Load(PREFAB_PATH))).GetComponent<MenuCommonDifficulty>( );
			view.setArg(arg);
			view.setup();
			return view;
		}

		/// <summary>
		/// Destroys the whole GameObject rather than just this component, which in turn runs
		/// OnDestroy.
		/// </summary>
		public static void Destroy(MenuCommonDifficulty arg)
		{
			Destroy(arg.gameObject);
		}

		public void Awake()
		{
		}

		public void Update()
		{
		}

		/// <summary>
		/// Runs on every destruction path, so OnFinished listeners fire whether the dialog closed
		/// by button, by OnClose or through a destroyed parent.
		/// </summary>
		public void OnDestroy()
		{
			OnFinished.Invoke();
		}

		public void OnClose()
		{
			// Inside this class, overload resolution picks the static
			// Destroy(MenuCommonDifficulty) above, so the whole GameObject is destroyed.
			Destroy(this);
		}

		public void OnCloseButtonClicked()
		{
			PlayButtonSE_Cancel();
			// Close listeners run before the destroy request; OnFinished follows later from
			// OnDestroy, because Unity defers object destruction to the end of the frame.
			m_arg.OnCloseButtonClicked.Invoke();
			Destroy( this.gameObject );
		}

		/// <summary>
		/// Enabled and disabled icons forward their index to the same OnIconButtonClicked event and
		/// differ only in the sound, so a listener has to check the index itself to ignore disabled
		/// choices.
		/// </summary>
		public void OnIconButtonEnableClicked(int no)
		{
			PlayButtonSE_OK();
			m_arg.OnIconButtonClicked.Invoke(no);
		}

		public void OnIconButtonDisableClicked(int no)
		{
			PlayButtonSE_Error();
			m_arg.OnIconButtonClicked.Invoke(no);
		}
	} // クラス定義

} // 名前空間
