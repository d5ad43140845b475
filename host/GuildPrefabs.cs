// Prefab contents the engine stand-in's blank prefabs lack, as the prefab assets hold them: the tab buttons of
// the chat top and of the no-guild top (one animator a tab, in tab order), the lending page's slots and the
// raid area map's stage buttons, the guild top's guild id label (a text key with the id).
// The lending page's slots each hold their icon, texts and buttons; the member page, its boards and their cheer
// dialog, whose three panels are each a button that cheers with it.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu;
using Dalmeria.Arrow.Menu.Chat;
using Dalmeria.Arrow.Menu.Guild;
using Dalmeria.Arrow.Menu.GuildRaid;

namespace Arrow.Host
{
	public static class GuildPrefabs
	{
		private const int TABS = 4;
		private const int MERCENARY_SLOTS = 5;
		private const int RAID_STAGES = 10;

		/// <summary>
		/// Fills the loaded (cached) prefabs, as the game loads them (Resources.Load(path)) and as the
		/// host's open does (as a GameObject); call after EngineHost.Reset.
		/// </summary>
		public static void Wire()
		{
			wire(typeof(UnityEngine.Object));
			wire(typeof(GameObject));
		}

		private static void wire(Type load_type)
		{
			s_load_type = load_type;
			MenuChatTop chat_top = page<MenuChatTop>(component<MenuChat>("Menu/Chat/Prefabs/MenuChat"), "m_toppage_prefab", "Menu/Chat/Prefabs/MenuChatTop");
			set(chat_top, "m_tab_button_animators", animators(chat_top.gameObject, "Tab"));

			MenuGuildNotAffiliationTop none_top = page<MenuGuildNotAffiliationTop>(component<MenuGuildNotAffiliation>("Menu/Guild/Prefabs/MenuGuildNotAffiliation"), "m_toppage_prefab", "Menu/Guild/Prefabs/MenuGuildNotAffiliationTop");
			set(none_top, "m_tab_button_animators", animators(none_top.gameObject, "Tab"));

			MenuGuildTop top = page<MenuGuildTop>(component<MenuGuild>("Menu/Guild/Prefabs/MenuGuild"), "m_toppage_prefab", "Menu/Guild/Prefabs/MenuGuildTop");
			slots(page<MenuGuildTopMercenary>(top, "m_mercenary_prefab", "Menu/Guild/Prefabs/MenuGuildTopMercenary"));
			MenuGuildTopMember member = page<MenuGuildTopMember>(top, "m_member_prefab", "Menu/Guild/Prefabs/MenuGuildTopMember");
			MenuGuildTopMemberCheer cheer = page<MenuGuildTopMemberCheer>(member, "m_member_cheer_prefab", "Menu/Guild/Prefabs/MenuGuildTopMemberCheer");
			set(page<MenuGuildTopMemberBoard>(member, "m_board_prefab", "Menu/Guild/Prefabs/MenuGuildTopMemberBoard"), "m_cheer_prefab", cheer.gameObject);
			foreach (string panel in new string[] { "m_free_panel", "m_toll_panel", "m_gem_panel" })
			{
				GameObject go = (GameObject)get(cheer, panel);
				PersistentCall.Add(go, cheer, "CheerButtonOnClick", go);
			}
			((Text)get(top, "m_guild_id_text")).text = "GUILD_APPLICATION_GUILD_ID";
			GameObject stages = (GameObject)get(component<MenuGuildRaidQuest>("Menu/GuildRaid/Prefabs/MenuGuildRaidQuest"), "m_stage_objects");
			Button[] buttons = new Button[RAID_STAGES];
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i] = PrefabParts.AddOnce<Button>(child(stages, "Stage" + (i + 1)));
			}
			set(stages.GetComponent<MenuGuildRaidStages>(), "m_stage_buttons", buttons);
		}

		private static Type s_load_type;

		private static T component<T>(string path) where T : Component
		{
			return ((GameObject)Resources.Load(path, s_load_type)).GetComponent<T>();
		}

		/// <summary>A page prefab field of a screen pointed at the page's own prefab (as the asset does), and that page.</summary>
		private static T page<T>(Component screen, string field_name, string path) where T : Component
		{
			T page = component<T>(path);
			set(screen, field_name, page.gameObject);
			return page;
		}

		private static void slots(MenuGuildTopMercenary page)
		{
			MenuGuildMercenaryButton[] slots = new MenuGuildMercenaryButton[MERCENARY_SLOTS];
			for (int i = 0; i < slots.Length; i++)
			{
				slots[i] = page.transform.Find("Slot" + (i + 1)).GetComponent<MenuGuildMercenaryButton>();
			}
			set(page, "m_slot_buttons", slots);
		}

		private static Animator[] animators(GameObject parent, string name)
		{
			Animator[] list = new Animator[TABS];
			for (int i = 0; i < list.Length; i++)
			{
				list[i] = PrefabParts.AddOnce<Animator>(child(parent, name + (i + 1)));
			}
			return list;
		}

		/// <summary>The named part (found again when the prefab is filled again).</summary>
		private static GameObject child(GameObject parent, string name)
		{
			return PrefabParts.Part(parent, name);
		}

		private static FieldInfo field(object target, string name)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo info = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (info != null)
				{
					return info;
				}
			}
			throw new MissingFieldException(target.GetType().Name, name);
		}

		private static object get(object target, string name)
		{
			return field(target, name).GetValue(target);
		}

		private static void set(object target, string name, object value)
		{
			field(target, name).SetValue(target, value);
		}
	}
}
