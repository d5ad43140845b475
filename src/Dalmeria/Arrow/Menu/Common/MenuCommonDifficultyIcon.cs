/*
 * Builds one difficulty icon from either the enabled or the disabled prefab, chosen by
 * Arg.IsStyleEnable, and then sets it up from the Arg. Setup reparents it, picks a sprite by
 * index, formats the difficulty number and shows or hides the help text. A click through
 * OnIconClicked raises OnButtonClicked with the icon's own index, and that event carries the
 * callback given to the Arg constructor. Destruction raises OnFinished.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Menu.Tutorial;
using UnityEngine.Events;


namespace Dalmeria.Arrow.Menu.Common
{
	public class MenuCommonDifficultyIcon : MonoBehaviour 
	{
		[System.Serializable]
		public class Arg
		{
			// 親
			[SerializeField]
			private RectTransform m_parent = null;

			[SerializeField]
			private int m_my_no;
			[SerializeField]
			private bool m_is_style_enable = true;

			[SerializeField]
			private string m_help_message = string.Empty;

			[SerializeField]
			private OnButtonClickedEvent m_on_button_clicked = new OnButtonClickedEvent();

			[SerializeField]
			private OnFinishedEvent m_on_finished = new OnFinishedEvent();

			/// <summary>
			/// callbackClicked is added without a null check; MenuCommonDifficulty passes its
			/// enable or disable handler here, so the click ends up in that handler.
			/// </summary>
			public Arg(RectTransform parent, bool isStyleEnable, int myNo, string helpMessage, UnityAction<int> callbackClicked)
			{
				this.Parent = parent;
				this.IsStyleEnable = isStyleEnable;
				this.MyNo = myNo;
				this.HelpMessage = helpMessage;

				this.OnButtonClicked.AddListener(callbackClicked);
			}
			public RectTransform Parent
			{
				get { return this.m_parent; }
				private set { this.m_parent = value; }
			}
			public bool IsStyleEnable
			{
				get { return this.m_is_style_enable; }
				private set { this.m_is_style_enable = value; }
			}
			public int MyNo
			{
				get { return this.m_my_no; }
				private set { this.m_my_no = value; }
			}

			public string HelpMessage
			{
				get { return this.m_help_message; }
				private set { this.m_help_message = value; }
			}

			public OnButtonClickedEvent OnButtonClicked
			{
				get { return this.m_on_button_clicked; }
				set { this.m_on_button_clicked = value; }
			}

			public OnFinishedEvent OnFinished
			{
				get { return this.m_on_finished; }
				set { this.m_on_finished = value; }
			}

			public Arg AddOnFinished(UnityAction call)
			{
				OnFinished.AddListener(call);
				return this;
			}
		}

		[System.Serializable] public class OnFinishedEvent : UnityEvent { }
		[System.Serializable] public class OnButtonClickedEvent : UnityEvent<int> { }

		private const string PREFAB_PATH_ENABLE = "Menu/Common/Prefabs/DifficultyIconEnable";
		private const string PREFAB_PATH_DISABLE = "Menu/Common/Prefabs/DifficultyIconDisable";


		[SerializeField]
		private Arg m_arg = null;

		[SerializeField]
		private Text m_difficulty_text = null;

		[SerializeField]
		private Image m_change_sprite_by_difficulty_target_image = null;

		[SerializeField]
		private Sprite[] m_change_sprite_by_difficulty = null;

		[SerializeField]
		private Text m_help_text = null;

		public RectTransform Parent
		{
			get { return this.m_arg.Parent; }
		}

		public int MyNo
		{
			get { return m_arg.MyNo; }
		}

		public OnButtonClickedEvent OnButtonClicked
		{
			get
			{
				return m_arg.OnButtonClicked;
			}
			set
			{
				m_arg.OnButtonClicked = value;
			}
		}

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

		private void setArg(Arg arg)
		{
			this.m_arg = arg;
		}

		/// <summary>
		/// Runs once after setArg. The difficulty Text starts with prefab content that serves as a
		/// localization key, formatted with MyNo + 1, so index 0 shows 1. The help Text is replaced
		/// by HelpMessage, or its object is hidden when the message is empty.
		/// </summary>
		private void setup()
		{

			if(null != Parent)
			{
				transform.SetParent(Parent, false);
			}

			if(m_change_sprite_by_difficulty_target_image != null && m_change_sprite_by_difficulty.Length > 0)
			{
				// Indices past the end reuse the last sprite; e.g. with 3 sprites, MyNo 5 gives
				// index 2 while MyNo 1 gives index 1.
				int no = (m_arg.MyNo >= m_change_sprite_by_difficulty.Length) ? m_change_sprite_by_difficulty.Length - 1 : m_arg.MyNo;
				// spriteを変更する
				m_change_sprite_by_difficulty_target_image.sprite = m_change_sprite_by_difficulty[no];
			}

			// 難易度
            m_difficulty_text.text = string.Format(LocalizeTable.GetText(m_difficulty_text.text), (m_arg.MyNo + 1).ToString());


			// 説明文
			if(m_arg.HelpMessage != string.Empty)
			{
				// 初期化時に代入
				m_help_text.text = m_arg.HelpMessage;
			}
			else
			{
				// 表示無効化
				m_help_text.gameObject.SetActive(false);
			}

		}

		public static MenuCommonDifficultyIcon Instantiate(Arg arg)
		{
			// Each call loads a fresh prefab, so the key text that setup reads is the prefab's own
			// content rather than text already formatted for another icon.
			MenuCommonDifficultyIcon view = ((GameObject)Instantiate(Resources.Load(((arg.IsStyleEnable == true) ? PREFAB_PATH_ENABLE : PREFAB_PATH_DISABLE)))).GetComponent<MenuCommonDifficultyIcon>();
			view.setArg(arg);
			view.setup();
			return view;
		}

		public static void Destroy(MenuCommonDifficultyIcon arg)
		{
			Destroy(arg.gameObject);
		}

		public void Awake()
		{
		}

		public void Update()
		{
		}


		public void OnDestroy()
		{
			// Fires on any destruction of the icon's GameObject, however it was triggered.
			OnFinished.Invoke();
		}

		public void OnClose()
		{
			// Overload resolution picks the static Destroy(MenuCommonDifficultyIcon) above, so the
			// whole GameObject goes.
			Destroy(this);
		}

		public void OnIconClicked()
		{
			// Sends the stored MyNo, so every listener learns which icon was pressed without
			// inspecting the button.
			OnButtonClicked.Invoke(m_arg.MyNo);
		}
	} // クラス定義

} // 名前空間
