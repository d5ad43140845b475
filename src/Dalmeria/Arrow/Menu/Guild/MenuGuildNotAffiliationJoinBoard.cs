/*
 * Displays one candidate guild to a player with no guild and opens the join confirmation when
 * tapped. The board keeps no guild data of its own. GuildInfo reads the manager's shared info on
 * every access: GuildList at MyNo for a JOIN board, SearchFindGuild for a SEARCH board. setup
 * fills the texts and icon once, right after Instantiate attaches the Arg. Later changes to the
 * shared info affect taps but not the shown texts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Guild
{
	/// <summary>
	/// ギルド未所属画面の参加候補ギルド1件 (参加一覧または検索結果)。
	/// タップで加入確認を開く。チームレベルが参加レベルに届かなければトーストで知らせて開かない。
	/// </summary>
	public class MenuGuildNotAffiliationJoinBoard : MonoBehaviour
	{
		/// <summary>引数</summary>
		[Serializable]
		public class Arg
		{
			/// <summary>ボードの種類</summary>
			public enum MyBoardType
			{
				/// <summary>参加一覧 (GuildList[MyNo])</summary>
				JOIN,
				/// <summary>検索結果 (SearchFindGuild)</summary>
				SEARCH,
			}

			public Arg(RectTransform parent, GameObject prefabGo, MenuGuildNotAffiliation manClass, MenuGuildNotAffiliationTop parentClass, MyBoardType type, int no)
			{
				this.Parent = parent;
				this.PrefabGo = prefabGo;
				this.ManagerClass = manClass;
				this.ParentClass = parentClass;
				this.BoardType = type;
				this.MyNo = no;
			}
			public RectTransform Parent { get; private set; }
			public GameObject PrefabGo { get; private set; }
			public MenuGuildNotAffiliation ManagerClass { get; private set; }
			public MenuGuildNotAffiliationTop ParentClass { get; private set; }
			public MyBoardType BoardType { get; private set; }
			/// <summary>GuildList の番号 (検索結果は -1)</summary>
			public int MyNo { get; private set; }
		}

		[SerializeField]
		private Text m_guild_name_text = null;
		[SerializeField]
		private Text m_member_text = null;
		[SerializeField]
		private Text m_join_text = null;
		[SerializeField]
		private Text m_info_text = null;
		[SerializeField]
		private CharIcon m_guild_icon = null;

		private Arg m_arg = null;

		/// <summary>表示しているギルド</summary>
		public MenuGuildNotAffiliation.InMenuShareInfo.GuildListInfo GuildInfo
		{
			get
			{
				MenuGuildNotAffiliation.InMenuShareInfo share = m_arg.ManagerClass.ShareInfo;
				// A JOIN board needs MyNo to be a valid GuildList index. The entry is looked up
				// afresh each time, so after the list changes the board reads whatever now sits at
				// that index.
				return (m_arg.BoardType == Arg.MyBoardType.JOIN) ? share.GuildList[m_arg.MyNo] : share.SearchFindGuild;
			}
		}

		/// <summary>ボードを作る</summary>
		public static MenuGuildNotAffiliationJoinBoard Instantiate(Arg arg)
		{
			MenuGuildNotAffiliationJoinBoard board = UnityEngine.Object.Instantiate(arg.PrefabGo).GetComponent<MenuGuildNotAffiliationJoinBoard>();
			board.m_arg = arg;
			// setup must follow the m_arg assignment, because it reads the guild through
			// GuildInfo.
			board.setup();
			return board;
		}

		/// <summary>ボードがタップされた</summary>
		public void OnBoardClicked()
		{
			MenuGuildNotAffiliation.InMenuShareInfo.GuildListInfo info = this.GuildInfo;
			if (info == null)
			{
				return;
			}
			// 参加レベルに届かない
			if (GameParameter.GetInstance().UserInfo.TeamLevel < info.JoinLevel)
			{
				// A team level below JoinLevel, e.g. 9 against 10, stops here with an error sound
				// and toast; an equal level passes.
				MenuGuild.PlayButtonSE_Error();
				Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("GUILD_NOT_AFFILIATION_JOINBOARD_LEVEL_SHORTAGE", info.JoinLevel)));
				return;
			}
			MenuGuild.PlayButtonSE_OK();
			// Search boards always pass -1, whatever MyNo holds, so the confirmation never gets a
			// list index for a search result.
			int no = (m_arg.BoardType == Arg.MyBoardType.JOIN) ? m_arg.MyNo : -1;
			MenuGuildNotAffiliationConfirm.Instantiate(new MenuGuildNotAffiliationConfirm.Arg(m_arg.ManagerClass.DialogParent, m_arg.ManagerClass, no));
		}

		private void setup()
		{
			if (m_arg.Parent != null)
			{
				this.transform.SetParent(m_arg.Parent, false);
			}
			MenuGuildNotAffiliation.InMenuShareInfo.GuildListInfo info = this.GuildInfo;
			if (info == null)
			{
				// With no guild to show, the prefab's texts and icon are left as they are.
				return;
			}
			m_guild_name_text.text = info.GuildName;
			m_member_text.text = LocalizeTable.GetText("GUILD_NOT_AFFILIATION_JOINBOARD_MEMBER", info.MemberNum);
			m_join_text.text = LocalizeTable.GetText("GUILD_NOT_AFFILIATION_JOINBOARD_JOIN", info.JoinLevel);
			m_info_text.text = info.Info;
			m_guild_icon.FrameImage.enabled = false;
			m_guild_icon.IconId = info.GuildIconId;
		}
	}
}
