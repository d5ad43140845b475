/*
 * Builds one board that shows a single guild's name, member count, join level, message and icon
 * from the `GuildInfo` in its `Arg`. `Instantiate` clones the prefab, stores the `Arg` and runs
 * `setup`, which attaches the board under its parent and fills every field. Unlike the popups, it
 * carries no finish event, and its owners destroy it directly.
 */
namespace Dalmeria.Arrow.Menu.Guild
{
	using System;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;

	using Dalmeria.Arrow.Menu.Common;
	using Dalmeria.Arrow.Utility.Miscellaneous;

	public class MenuGuildTopOtherGuildBoard : MonoBehaviour
	{
		[Serializable]
		public class Arg
		{
			[SerializeField]
			private RectTransform			m_parent;
			[SerializeField]
			private GameObject				m_prefab;
	
			public Arg(RectTransform parent, GameObject prefabGo, GuildInfo guild_info)
			{
				this.Parent = parent;
				this.PrefabGo = prefabGo;
				this.GuildInfo = guild_info;
			}
			public RectTransform	Parent {get{return m_parent;} private set{m_parent=value;}}
			public GameObject		PrefabGo {get{return m_prefab;} private set{m_prefab=value;}}

			/// <summary>
			/// Unlike `Parent` and `PrefabGo`, this auto-property has no serialized backing field,
			/// so it lives only in memory.
			/// </summary>
			public GuildInfo		GuildInfo {get; set;}
		}
		[SerializeField]
		private Arg				m_arg;
		
		[SerializeField]
		private CharIcon		m_guild_icon;
		[SerializeField]
		private Text			m_guild_name_text;
		[SerializeField]
		private Text			m_member_text;
		[SerializeField]
		private Text			m_join_text;
		[SerializeField]
		private Text			m_info_text;
		

		public RectTransform Parent { get { return m_arg.Parent; } }

		private GuildInfo GuildInfo { get{ return m_arg.GuildInfo;}	set{ m_arg.GuildInfo = value ; }}


		private void setArg(Arg arg)
		{
			m_arg = arg;
		}

		/// <summary>
		/// Needs a non-null `GuildInfo`, because every field below reads from it.
		/// </summary>
		private void setup()
		{
			if(null != this.Parent)
			{
				// Passing false keeps the prefab's local layout inside the list or search root.
				this.transform.SetParent(this.Parent,false);
			}
			m_guild_name_text.text = this.GuildInfo.GuildName;
			m_member_text.text = LocalizeTable.GetText("GUILD_NOT_AFFILIATION_JOINBOARD_MEMBER", this.GuildInfo.MemberNum);								
			m_join_text.text = LocalizeTable.GetText("GUILD_NOT_AFFILIATION_JOINBOARD_JOIN", this.GuildInfo.JoinLevel);
			
			m_info_text.text = this.GuildInfo.GuildMessage;

			// The icon's frame image is switched off and only the guild's icon id is applied.
			m_guild_icon.FrameImage.enabled = false ;
			m_guild_icon.IconId	= this.GuildInfo.GuildIconId;
		}

		public static MenuGuildTopOtherGuildBoard Instantiate(Arg arg)
		{
			MenuGuildTopOtherGuildBoard retval;
			retval = UnityEngine.Object.Instantiate(arg.PrefabGo).GetComponent<MenuGuildTopOtherGuildBoard>() ;
			retval.setArg(arg) ;
			retval.setup();

			return	retval;
		}

		public static void Destroy( MenuGuildTopOtherGuildBoard arg)
		{
			UnityEngine.Object.Destroy(arg.gameObject) ;
		}
	}
}
