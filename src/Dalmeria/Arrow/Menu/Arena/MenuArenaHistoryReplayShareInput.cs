/*
 * Shows a dialog for sharing the selected arena history entry to chat with a typed message.
 * Callers build an Arg with the parent, prefab and MenuArena manager, then call the static
 * Instantiate, which clones the prefab, stores the Arg and runs setup. Setup and the click
 * handlers read the manager's ShareInfo for the selected history number, guild id and names. A
 * guild or world send opens a MenuChat carrying the entry's transaction id and the message and
 * then destroys the dialog. OnDestroy fires OnFinished however the dialog closes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Chat;
using Dalmeria.Arrow.Menu.Arena;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;

namespace Dalmeria.Arrow.Menu.Arena
{
	public class MenuArenaHistoryReplayShareInput : MonoBehaviour
	{
		public RectTransform Parent
		{
			get
			{
				return m_arg.Parent;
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
		
		[System.Serializable] public class Arg
		{
			public Arg(RectTransform parent, GameObject prefabGo, MenuArena manClass)
			{
				Parent = parent;
				PrefabGo = prefabGo;
				ManagerClass = manClass;
			}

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

			public MenuArena ManagerClass
			{
				get
				{
					return m_manager_class;
				}

				private set
				{
					m_manager_class = value;
				}
			}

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

			public OnFinishedEvent OnFinished
			{
				get
				{
					return m_on_finished;
				}

				set
				{
					m_on_finished = value;
				}
			}

			public Arg AddOnFinished(UnityAction call)
			{
				OnFinished.AddListener(call);
				return this;
			}

			[SerializeField] private RectTransform m_parent;
			[SerializeField] private MenuArena m_manager_class;
			[SerializeField] private int m_menu_type;
			[SerializeField] private GameObject m_prefab;
			[SerializeField] private OnFinishedEvent m_on_finished = new OnFinishedEvent();
		}

		[System.Serializable] public class OnFinishedEvent : UnityEvent { }

		[SerializeField] private Arg m_arg;
		[SerializeField] private Text m_title_text;
		[SerializeField] private Text m_vs_text;
		[SerializeField] private InputField m_message_field;
		[SerializeField] private Button m_guild_chat_button;
		[SerializeField] private Button m_world_chat_button;

		private void setArg(Arg arg)
		{
			m_arg = arg;
		}

		private void setup()
		{
			if(null != Parent)
				transform.SetParent(Parent, false);
			
			// A guild id of 0 means the player has no guild here. The button is destroyed and the
			// field nulled, so OnValueChangeText skips it from then on.
			if(m_arg.ManagerClass.ShareInfo.GuildId == 0)
			{
				if(m_guild_chat_button != null)
				{
					Destroy(m_guild_chat_button.gameObject);
					m_guild_chat_button = null;
				}
			}
			// The label's own text serves as the localization key and is then overwritten by the
			// formatted result, with {0} the selected entry's name and {1} the defense name.
			// Running setup twice would format an already formatted string.
			string loc_at_title = LocalizeTable.GetText(m_vs_text.text);
			int his_no = m_arg.ManagerClass.ShareInfo.SelectedHistoryNo;
			m_vs_text.text = string.Format(loc_at_title, m_arg.ManagerClass.ShareInfo.HistoryInfo[his_no].Name, m_arg.ManagerClass.ShareInfo.DefenseName);
			
			// Sets the starting button state, so an empty field leaves both send buttons disabled.
			OnValueChangeText();
		}
		
		private void createChat(int menuType)
		{
			int hisno = m_arg.ManagerClass.ShareInfo.SelectedHistoryNo;
			MenuArena.InMenuShareInfo.InMenuHistoryInfo[] hdata = m_arg.ManagerClass.ShareInfo.HistoryInfo;
			
			// The bool given to MenuChat is true only for menuType 1, the world chat path. Grand
			// arena shares also carry the selected wave number.
			if(m_arg.ManagerClass.MenuType == MenuArena.Arg.MenuDispType.GRAND_ARENA)
			{
				MenuChat.Instantiate(new MenuChat.Arg()
				                     .SetParent(Parent)
				                     .SetMenuTypeGrandArena((menuType == 1), hdata[hisno].TransactionId, m_message_field.text, GameParameter.GetInstance().SelectWaveNum));
			}
			else
			{
				MenuChat.Instantiate(new MenuChat.Arg()
				                     .SetParent(Parent)
				                     .SetMenuTypeArena((menuType == 1), hdata[hisno].TransactionId, m_message_field.text));
			}
		}

		public static MenuArenaHistoryReplayShareInput Instantiate(Arg arg)
		{
			// setArg must run before setup, because setup reads everything through m_arg.
			MenuArenaHistoryReplayShareInput inst = GameObject.Instantiate(arg.PrefabGo).GetComponent<MenuArenaHistoryReplayShareInput>();
			inst.setArg(arg);
			inst.setup();
			return inst;
		}

		public static void Destroy(MenuArenaHistoryReplayShareInput arg)
		{
			Destroy(arg.gameObject);
		}

		public void OnDestroy()
		{
			OnFinished.Invoke();
		}

		public void OnClose()
		{
			// Destroy(this) binds to the static overload taking this type, so it destroys the
			// whole GameObject and not just the component.
			Destroy(this);
		}

		public void OnValueChangeText()
		{
			string str = m_message_field.text;
			// Whitespace-only text counts as empty, so a message of three spaces keeps both
			// buttons disabled.
			bool isEmpty = string.IsNullOrEmpty(str) || (str.Trim().Length == 0);
			
			if (m_guild_chat_button)
			{
				m_guild_chat_button.interactable = !isEmpty;
			}
			
			if (m_world_chat_button)
			{
				m_world_chat_button.interactable = !isEmpty;
			}
		}
		
		public void OnCloseButtonClicked()
		{
			MenuArena.PlayButtonSE_Cancel();
			Destroy(this.gameObject);
		}

		public void OnGuildChatButtonClicked()
		{
			// The guild button is gone when GuildId is 0, but OnCancelButtonClicked can still
			// reach this method. The check then plays an error sound and shows a toast instead of
			// opening chat.
			if(m_arg.ManagerClass.ShareInfo.GuildId != 0)
			{
				MenuArena.PlayButtonSE_OK_Final();

				createChat(0);
				Destroy(this.gameObject);
			}
			else
			{
				MenuArena.PlayButtonSE_Error();
				Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("ARENA_NOT_GUILD_MEMBER")));
			}
		}

		public void OnWorldChatButtonClicked()
		{
			createChat(1);
			MenuArena.PlayButtonSE_OK_Final();
			Destroy(this.gameObject);
		}

		public void OnCancelButtonClicked()
		{
			// Cancel sends to guild chat and OK sends to world chat.
			OnGuildChatButtonClicked();
		}

		public void OnOkButtonClicked()
		{
			OnWorldChatButtonClicked();
		}
	}
}
