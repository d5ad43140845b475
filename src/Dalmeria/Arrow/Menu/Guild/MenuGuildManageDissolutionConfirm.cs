/*
 * Shows a confirmation dialog for dissolving the guild. Instantiate clones the prefab given in the
 * Arg, then runs setArg and setup in that order, so setup can reparent under the Arg's parent and
 * localize the help text. OK only goes ahead when the guild's member list has at most one entry.
 * It then asks the top-level guild menu, reached through the manage screen's ManagerClass, to
 * break the guild. When destroyed, the dialog reports through OnFinished whether dissolution
 * succeeded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Debug;

namespace Dalmeria.Arrow.Menu.Guild
{
	public class MenuGuildManageDissolutionConfirm : MonoBehaviour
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

			[SerializeField]
			OnFinishedEvent m_on_finished = new OnFinishedEvent();
			/// <summary> OnFinishedEvent </summary>
			public UnityEvent<bool> OnFinished { get; protected set; }

			public Arg AddOnFinished(UnityAction<bool> call)
			{
				OnFinished.AddListener(call);
				return this;
			}
		}

		/// <summary> OnFinishedEvent </summary>
		public class OnFinishedEvent : UnityEvent<bool> { }


		//--

		[SerializeField]
		Arg m_arg;

		[SerializeField]
		Text m_help_text;

		[SerializeField]
		Text m_guild_member_error;

		/// <summary> 親オブジェクト </summary>
		public RectTransform Parent { get { return m_arg.Parent; } }

		/// <summary> OnFinishedEvent </summary>
		public UnityEvent<bool> OnFinished { get { return m_arg.OnFinished; } }

		/// <summary>
		/// Set only after the server reports a successful dissolution; Cancel leaves it false.
		/// </summary>
		bool m_is_breaked = false;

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

			// The help text as authored in the prefab serves as the lookup key and is replaced by
			// its localized string.
			m_help_text.text = LocalizeTable.GetText(m_help_text.text);
		}

		// 初期化
		public static MenuGuildManageDissolutionConfirm Instantiate(Arg arg)
		{
			GameObject prefab_go = Instantiate(arg.PrefabGo) as GameObject;

			MenuGuildManageDissolutionConfirm prefab = prefab_go.GetComponent<MenuGuildManageDissolutionConfirm>();

			prefab.setArg(arg);
			prefab.setup();

			return prefab;
		}

		public static void Destroy(MenuGuildManageDissolutionConfirm arg)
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
			// Listeners get true only if the break request succeeded before the dialog closed.
			OnFinished.Invoke(m_is_breaked);
		}

		public void OnClose()
		{
			Destroy(this.gameObject);
		}

		public void OnCancelButtonClicked()
		{
			MenuGuild.PlayButtonSE_Cancel();
			Destroy(gameObject);
		}

		public void OnOkButtonClicked()
		{
			MenuGuild.PlayButtonSE_OK_Final();
			List<GuildMemberInfo> guild_member_list = m_arg.ManagerClass.ShareInfo.GuildData.Members;
			
			// For example, with 3 members the toast is shown and nothing is sent; with 1 member
			// the request goes out.
			if(guild_member_list.Count > 1)
			{	// メンバーの数が余っている時は解散できない
				Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("GUILD_MANAGE_BREAKUP_TOAST_FAILED")));
				return;
			}

			// On a false result the dialog stays open and no toast is shown, so the user can retry
			// or cancel.
			m_arg.ManagerClass.ManagerClass.StartBreakGuild((result) =>
				{
					if(result)
					{
						Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("GUILD_MANAGE_BREAKUP_TOAST_FINISH")));
						m_is_breaked = true;
						OnClose();
					}
				});
		}
	}
}
