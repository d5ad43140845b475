/*
 * Shows a dialog for writing a guild mail with a title and a body. It is created like the other
 * manage dialogs: Instantiate clones the Arg's prefab, stores the Arg, reparents the dialog and
 * localizes the help text. OK checks the inputs, plays the final OK sound and sends the mail
 * through the top-level guild menu. The dialog destroys itself when that call answers, and
 * OnDestroy fires the parameterless OnFinished event however the dialog closed.
 */
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Dalmeria.Arrow.Menu.Guild
{
	public class MenuGuildManageGuildMailEdit : MonoBehaviour
	{
		/// <summary> 初期化引数 </summary>
		[System.Serializable]
		public class Arg
		{
			public Arg(RectTransform parent, GameObject prefabGo, MenuGuildManage manClass)
			{
				Parent = parent;
				PrefabGo = prefabGo;
				ManagerClass = manClass;
			}

			[SerializeField]
			private RectTransform m_parent;
			/// <summary> 親オブジェクト </summary>
			public RectTransform Parent
			{
				get { return m_parent; }
				private set { m_parent = value; }
			}


			[SerializeField]
			private MenuGuildManage m_manager_class;
			/// <summary> 親マネージャクラス </summary>
			public MenuGuildManage ManagerClass
			{
				get { return m_manager_class; }
				private set { m_manager_class = value; }
			}

			[SerializeField]
			private GameObject m_prefab;
			/// <summary> 表示プレハブ </summary>
			public GameObject PrefabGo
			{
				get { return m_prefab; }
				private set { m_prefab = value; }
			}

			/// <summary>
			/// This event carries no result, unlike those of the sibling dialogs, so listeners
			/// cannot tell a sent mail from a cancel.
			/// </summary>
			[SerializeField]
			OnFinishedEvent m_on_finished = new OnFinishedEvent();
			/// <summary> OnFinishedEvent </summary>
			public OnFinishedEvent OnFinished { get { return m_on_finished; } set { m_on_finished = value; } }

			public Arg AddOnFinished(UnityAction call)
			{
				OnFinished.AddListener(call);
				return this;
			}
		}

		/// <summary> OnFinishedEvent </summary>
		[System.Serializable] public class OnFinishedEvent : UnityEvent { }



		//--

		[SerializeField]
		Arg m_arg;

		[SerializeField]
		Text m_help_text;

		[SerializeField]
		InputField m_mail_title_input;

		[SerializeField]
		InputField m_mail_message_input;

		[SerializeField]
		Text m_mail_title_error;

		[SerializeField]
		Text m_mail_message_error;

		/// <summary> 親オブジェクト </summary>
		public RectTransform Parent { get { return m_arg.Parent; } }

		/// <summary> OnFinishedEvent </summary>
		public OnFinishedEvent OnFinished { get { return m_arg.OnFinished; } set { m_arg.OnFinished = value; } }

		private void setArg(Arg arg)
		{
			m_arg = arg;
		}

		private void setup()
		{
			if(null != Parent) 
			{ 
				this.transform.SetParent(Parent, false); 
			}

			// The help text as authored in the prefab serves as the localization key.
			m_help_text.text = string.Format(LocalizeTable.GetText(m_help_text.text));
		}

		// 初期化
		public static MenuGuildManageGuildMailEdit Instantiate(Arg arg)
		{
			GameObject prefab_go = Instantiate(arg.PrefabGo) as GameObject;

			MenuGuildManageGuildMailEdit prefab = prefab_go.GetComponent<MenuGuildManageGuildMailEdit>();

			prefab.setArg(arg);
			prefab.setup();

			return prefab;
		}

		public static void Destroy(MenuGuildManageGuildMailEdit arg)
		{
			Destroy(arg.gameObject);
		}

		// Use this for initialization
		public void Awake()
		{
		}

		// Update is called once per frame
		public void Update()
		{

		}

		/// <summary> 削除時 </summary>
		public void OnDestroy()
		{
			OnFinished.Invoke();
		}

		public void OnCancelButtonClicked()
		{
			MenuGuild.PlayButtonSE_Cancel();
			Destroy(gameObject);
		}

		public void OnOkButtonClicked()
		{
			// The checks run in a fixed order and stop at the first failure: title length, body
			// length, empty title, empty body. A 21-character title is rejected; a 20-character
			// title is accepted.
			if(m_mail_title_input.text.Length > 20)
            {
				// The length checks show a toast but play no error sound, unlike the empty checks
				// below.
				string temp = LocalizeTable.GetText("GUILD_MAIL_TITLE_FULL_ALERT");
				Toast.Instantiate(new Toast.Arg(temp));
				return;
			}

			if (m_mail_message_input.text.Length > 150)
			{
				string temp = LocalizeTable.GetText("GUILD_MAIL_BODY_FULL_ALERT");
				Toast.Instantiate(new Toast.Arg(temp));
				return;
			}

			if (m_mail_title_input.text == string.Empty)
			{
				MenuGuild.PlayButtonSE_Error();
				Toast.Instantiate(new Toast.Arg(string.Format(LocalizeTable.GetText("GUILD_MANAGE_MAIL_TOAST_NONSUB"))));
				return;
			}

			// Both texts are compared and sent exactly as typed, with no trimming, so a title made
			// only of spaces passes the empty check.
			if (m_mail_message_input.text == string.Empty)
			{
				MenuGuild.PlayButtonSE_Error();
				Toast.Instantiate(new Toast.Arg(string.Format(LocalizeTable.GetText("GUILD_MANAGE_MAIL_TOAST_NONMSG"))));
				return;
			}

			MenuGuild.PlayButtonSE_OK_Final();

			// The callback destroys the dialog whatever the result, so the dialog closes after a
			// failed send too.
			m_arg.ManagerClass.ManagerClass.StartSendGuildMail(m_mail_title_input.text, m_mail_message_input.text, (result) =>
					{
						Destroy(gameObject);
						
					});
		}
	}
}
