/*
 * Shows a dialog for editing the guild's message. After the usual Instantiate, setArg and setup
 * sequence, OK rejects text longer than 30 characters. It closes without a request when the text
 * equals the message already held in ShareInfo, and otherwise sends the new message through the
 * top-level guild menu. OnDestroy reports through OnFinished whether an update was sent.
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
	public class MenuGuildManageGuildMessageEdit : MonoBehaviour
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
                OnFinished = new OnFinishedEvent();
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

			/// <summary> OnFinishedEvent </summary>
			public UnityEvent<bool> OnFinished { get; protected set; }

			public Arg AddOnFinished(UnityAction<bool> call)
			{
				OnFinished.AddListener(call);
				return this;
			}
		}

		/// <summary> OnFinishedEvent </summary>
		private class OnFinishedEvent : UnityEvent<bool> { }

		[SerializeField]
		Arg m_arg;

		[SerializeField]
		Text m_help_text;

		[SerializeField]
		InputField m_guild_message_input;

		/// <summary> OnFinishedEvent </summary>
		public UnityEvent<bool> OnFinished { get { return m_arg.OnFinished; } }

		/// <summary> 親オブジェクト </summary>
		public RectTransform Parent { get { return m_arg.Parent; } }


		/// <summary>
		/// Set only after an update request has answered; an unchanged or cancelled edit reports
		/// false.
		/// </summary>
		bool m_is_modified = false;

		/// <summary> GuildShareInfoを元に作ったクラス </summary>
		public MenuGuild.InMenuShareInfo ShareInfo{ get{ return m_arg.ManagerClass.ShareInfo; } }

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
			m_help_text.text = LocalizeTable.GetText(m_help_text.text);
		}

		// 初期化
		public static MenuGuildManageGuildMessageEdit Instantiate(Arg arg)
		{
			GameObject prefab_go = Instantiate(arg.PrefabGo) as GameObject;

			MenuGuildManageGuildMessageEdit prefab = prefab_go.GetComponent<MenuGuildManageGuildMessageEdit>();

			prefab.setArg(arg);
			prefab.setup();

			return prefab;
		}

		public static void Destroy(MenuGuildManageGuildMessageEdit arg)
		{
			Destroy(arg.gameObject);
		}

		/// <summary> 削除時 </summary>
		public void OnDestroy()
		{
			// Fires for both OK and Cancel, since both end by destroying the GameObject.
			OnFinished.Invoke(m_is_modified);
		}
		
		public void OnClose()
		{
			Destroy(gameObject);
		}

		public void OnCancelButtonClicked()
		{
			MenuGuild.PlayButtonSE_Cancel();
			OnClose();
		}

		public void OnOkButtonClicked()
		{
			// For example, 31 characters shows the alert toast and leaves the dialog open; 30
			// characters passes.
			if (m_guild_message_input.text.Length > 30)
			{
				string temp = LocalizeTable.GetText("GUILD_INTRO_BODY_FULL_ALERT");
				Toast.Instantiate(new Toast.Arg(temp));
				return;
			}

			MenuGuild.PlayButtonSE_OK_Final();

			// Comparing with the stored message skips the server request when nothing changed; the
			// final OK sound has already played by this point.
			if(m_guild_message_input.text == ShareInfo.GuildData.GuildMessage)
			{
				OnClose();
				return;
			}

			// The result value is not inspected: any answer marks the message modified and closes
			// the dialog.
			m_arg.ManagerClass.ManagerClass.StartUpdateGuildMessage(m_guild_message_input.text, (result) =>
				{
					m_is_modified = true;
					OnClose();
				});
		}
	}
}
