/*
 * Shows the guild member list. Setup asks the top-level guild menu for the member list; when it
 * answers, updateView builds one board per member from ShareInfo, wires each board's button and
 * sorts the boards. Sorting reorders the boards' sibling order under the board parent by the
 * chosen key, and setting SortKey re-sorts at once. Clicking another member's board opens the
 * member setting dialog. If that dialog reports a change, the list is rebuilt, or this dialog
 * closes when the player is a plain member. OnDestroy reports through OnFinished whether any
 * member setting changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Debug;

namespace Dalmeria.Arrow.Menu.Guild
{
	public class MenuGuildManageMember : MonoBehaviour
	{
		/// <summary> ソートキー </summary>
		public enum SortKeyType
		{
			LAST_LOGIN,
			GUILD_POINT,
			RAID_NUM,
		}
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
		RectTransform m_board_parent;

		[SerializeField]
		GameObject m_board_prefab;

		[SerializeField]
		GameObject m_member_setting_prefab;

		[SerializeField]
		Text m_member_num_text;

		/// <summary> 親オブジェクト </summary>
		public RectTransform Parent { get { return m_arg.Parent; } }

		/// <summary> OnFinishedEvent </summary>
		public UnityEvent<bool> OnFinished { get { return m_arg.OnFinished; } }

		/// <summary> メンバーボードのリスト </summary>
		List<MenuGuildManageMemberBoard> m_member_board_list = new List<MenuGuildManageMemberBoard>();

		/// <summary> ソート条件 </summary>
		SortKeyType m_sort_key = SortKeyType.LAST_LOGIN;
		/// <summary>
		/// The setter re-sorts at once. Before the member list has loaded, the board list is empty,
		/// so setting the key only stores it.
		/// </summary>
		public SortKeyType SortKey
		{
			get { return m_sort_key; }
			set
			{
				m_sort_key = value;
				doSort();
			}
		}
		
		/// <summary>
		/// Becomes true when any member setting dialog opened from here reports a change.
		/// </summary>
		bool m_is_modified = false;

		/// <summary> GuildShareInfoを元に作ったクラス </summary>
		MenuGuild.InMenuShareInfo ShareInfo { get { return m_arg.ManagerClass.ShareInfo; } }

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

			// The view is built only in this callback, whatever the result, so the list stays
			// empty until the request answers.
			m_arg.ManagerClass.ManagerClass.StartGetMemberList( (result) =>
				{
					updateView();
				});  
		}

		/// <summary> リストとして表示しているメンバーのソートを行う </summary>
		void doSort()
		{
			// The query is deferred and runs in the foreach below. OrderBy is stable, so members
			// with equal values keep the order of ShareInfo's member list, largest value first.
			IEnumerable<MenuGuildManageMemberBoard> tr_board_list = null;
			switch (m_sort_key)
			{
				case SortKeyType.LAST_LOGIN:
					tr_board_list = from e in m_member_board_list orderby e.MemberInfo.LastLogin descending select e;
					break;
				case SortKeyType.GUILD_POINT:
					tr_board_list = from e in m_member_board_list orderby e.MemberInfo.Point descending select e;
					break;
				case SortKeyType.RAID_NUM:
					tr_board_list = from e in m_member_board_list orderby e.MemberInfo.RaidNum descending select e;
					break;
				default:
					DebugLog.Output("不明なソートキー", DebugLog.UserID.USE9529, DebugLog.Level.ERROR);
					break;
			}

			foreach(MenuGuildManageMemberBoard board in tr_board_list)
			{
				// Tells each board which sort key is active.
				board.DisplayType = m_sort_key;
				// Each board is moved to the last sibling. Doing this in sorted order leaves the
				// layout's child order matching the sort.
				board.transform.SetAsLastSibling();
			}
		}

		void memberBoardOnClick(GameObject sender)
		{
			MenuGuild.PlayButtonSE_OK();

			MenuGuildManageMemberBoard board = sender.GetComponent<MenuGuildManageMemberBoard>();
			if (board == null)
			{
				return;
			}

			if (board.MemberInfo == null)
			{
				return;
			}

			// Clicking the player's own board does nothing.
			if(ShareInfo.MyInfo.UserID == board.MemberInfo.UserID)
			{	// 自分自身を編集出来たらアカン。
				return;
			}

			// The setting dialog opens under the manage screen's DialogParent, not inside this
			// list.
			MenuGuildManageMemberSetting.Arg page_arg = new MenuGuildManageMemberSetting.Arg(m_arg.ManagerClass.DialogParent, m_member_setting_prefab, m_arg.ManagerClass, board.MemberInfo);
			MenuGuildManageMemberSetting page = MenuGuildManageMemberSetting.Instantiate(page_arg);
			page.OnFinished.AddListener((is_modified) =>
				{
					if (is_modified)
					{
						m_is_modified = true;
						// After a change, a player whose role in ShareInfo is now plain member
						// closes this list; other players get a fresh view built from the updated
						// ShareInfo.
						if(ShareInfo.MyInfo.Role == GuildMemberRole.MEMBER)
						{
							OnClose();
						}
						else
						{
							updateView();
						}
					}
				});
		}

		/// <summary> 表示の更新 </summary>
		private void updateView()
		{
			// Clear runs first so boards from an earlier build leave the list. Object.Destroy
			// removes the old GameObjects only at the end of the frame, but doSort already skips
			// them because they are no longer listed.
			Clear();

			foreach(GuildMemberInfo member_info in ShareInfo.GuildData.Members)
			{
				MenuGuildManageMemberBoard.Arg member_board_arg = new MenuGuildManageMemberBoard.Arg(m_board_parent, m_board_prefab, member_info);
				MenuGuildManageMemberBoard board = MenuGuildManageMemberBoard.Instantiate(member_board_arg);

				// ボタン
				Button btn = board.GetComponent<Button> ();
				btn.onClick.AddListener (() => 
					{
						memberBoardOnClick(board.gameObject);
					});

				// サブマスターは設定をいじれないので編集出来ないように。
				if (ShareInfo.MyInfo.Role == GuildMemberRole.SUB_MASTER)
				{
					btn.interactable = false;
				}

				m_member_board_list.Add(board);
			}

			doSort();

			// 現在のメンバー数
			m_member_num_text.text = m_arg.ManagerClass.ShareInfo.GuildData.Members.Count.ToString() + "/" + m_arg.ManagerClass.ShareInfo.GuildData.MemberMax.ToString();
			if(!m_member_num_text.gameObject.activeSelf)
			{
				m_member_num_text.gameObject.SetActive(true);
			}
		}


		// 初期化
		public static MenuGuildManageMember Instantiate(Arg arg)
		{
			GameObject prefab_go = Instantiate(arg.PrefabGo) as GameObject;

			MenuGuildManageMember prefab = prefab_go.GetComponent<MenuGuildManageMember>();

			prefab.setArg(arg);
			prefab.setup();

			return prefab;
		}

		public static void Destroy(MenuGuildManageMember arg)
		{
			Destroy(arg.gameObject);
		}

		/// <summary> 削除時 </summary>
		public void OnDestroy()
		{
			OnFinished.Invoke(m_is_modified);
		}

		public void OnClose()
		{
			// This resolves to the static Destroy overload above, which destroys the whole
			// GameObject rather than only this component.
			Destroy(this);
		}

		public void OnCloseButtonClicked()
		{
			MenuGuild.PlayButtonSE_Cancel();
			Destroy(gameObject);
		}

		public void OnLastLoginButtonClicked()
		{
			MenuGuild.PlayButtonSE_Select();
			// Each sort button plays the select sound and goes through SortKey, so the boards
			// reorder right away.
			SortKey = SortKeyType.LAST_LOGIN;
		}

		public void OnPoint7daysButtonClicked()
		{
			MenuGuild.PlayButtonSE_Select();
			SortKey = SortKeyType.GUILD_POINT;
		}

		public void OnRaidButtonClicked()
		{
			MenuGuild.PlayButtonSE_Select();
			SortKey = SortKeyType.RAID_NUM;
		}

		// 全削除
		public void Clear()
		{
			// Destroys each board's GameObject, then empties the list so later sorts and rebuilds
			// find no stale entries.
			foreach (MenuGuildManageMemberBoard board in m_member_board_list)
			{
				Destroy(board.gameObject);
			}
			m_member_board_list.Clear();
		}
	}
}
