// Prefab contents the engine stand-in's blank prefabs lack, as the prefab assets hold them: Home's quest content
// (Menu/Quest/Prefabs/MenuQuest, booted by Home's quest icon) holds the quest menu's root, its challenge quest content the challenge quest root; the story scene
// player's parts and the quest map's area header (objects the prefabs hold in serialized classes); the stage-progress
// markers (four slots: the group's last stage, then the stages before it) that the quest map rows and the
// quest info window show, the lose screen's tip pictures (one per tip type), and the replay summary's two
// sides (name, win and lose marks, avatar, character row: the player's side first).
// The quest info window's skip ticket is its skip panel; the statistics screen holds five unit slots a side (icon,
// damage gauge and text).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Menu.Quest;
using Dalmeria.Arrow.Menu.QuestInfo;
using Dalmeria.Arrow.Menu.Result;

namespace Arrow.Host
{
	public static class QuestPrefabs
	{
		private const int STAGE_MARKERS = 4;
		private const int STATISTICS_SLOTS = 5;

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
			((GameObject)Resources.Load("Menu/Quest/Prefabs/MenuQuest", load_type)).GetComponent<MenuQuestManager>();
			((GameObject)Resources.Load("Menu/ChallengeQuest/Prefabs/MenuChallengeQuest", load_type)).GetComponent<Dalmeria.Arrow.Menu.ChallengeQuest.MenuChallengeQuest>();
			// the challenge main panel's timer text holds its format's key
			GameObject challenge = (GameObject)Resources.Load("Menu/ChallengeQuest/Prefabs/MenuChallengeQuestMain", load_type);
			((Text)get(challenge.GetComponent<Dalmeria.Arrow.Menu.ChallengeQuest.MenuChallengeQuestMain>(), "m_boss_timer_text")).text = "CHALLENGE_BOSS_TIMER";

			foreach (string path in new string[] { "Adventure/Prefabs/AdventureManager", "Adventure/Prefabs/AdventureOutline" })
			{
				GameObject adventure = (GameObject)Resources.Load(path, load_type);
				inline(adventure, get(adventure.GetComponent<AdventureManager>(), "m_parts"));
				adventure.GetComponent<AdventureEngine>();	// its animators' engine part
			}

			GameObject list = (GameObject)Resources.Load("Menu/Quest/Prefabs/MenuQuestList", load_type);
			MenuQuestList list_component = list.GetComponent<MenuQuestList>();
			set(list_component, "m_area_info", inline(list, get(list_component, "m_area_info")));
			GameObject row = (GameObject)get(list_component, "m_list_row");
			stageMarkers((GameObject)get(row.GetComponent<MenuQuestListRow>(), "m_stage_object_prefab"));

			GameObject info = (GameObject)Resources.Load("Menu/QuestInfo/Prefabs/MenuQuestInfoManager", load_type);
			MenuQuestInfoManager info_manager = info.GetComponent<MenuQuestInfoManager>();
			MenuQuestInfoObjects objects = (MenuQuestInfoObjects)get(info_manager, "m_objects");
			stageMarkers((GameObject)get(objects, "m_stage_objects_prefab"));
			// The window's skip ticket is its objects' skip panel (one object), not a blank one of its own.
			MenuQuestInfoSkipTicket skip = ((GameObject)get(objects, "m_skip_mode_panel")).GetComponent<MenuQuestInfoSkipTicket>();
			Component blank_skip = (Component)get(info_manager, "m_skip_ticket");
			if (blank_skip != skip)
			{
				UnityEngine.Object.DestroyImmediate(blank_skip.gameObject);
				set(info_manager, "m_skip_ticket", skip);
			}

			GameObject lose = (GameObject)Resources.Load("Menu/Result/MenuResultLoseWindow", load_type);
			Sprite[] tips = new Sprite[(int)MenuResultLoseManager.Arg.TipsType.NUM];
			for (int i = 0; i < tips.Length; i++)
			{
				tips[i] = Resources.Load<Sprite>("Menu/Result/Tips" + i);
			}
			set(lose.GetComponent<MenuResultLoseManager>(), "m_tips_sprite_tbl", tips);

			GameObject statistics = (GameObject)Resources.Load("Menu/Result/MenuResultStatistics", load_type);
			statisticsSide(statistics, "Player", "m_player_chara_list", "m_pc");
			statisticsSide(statistics, "Enemy", "m_enemy_chara_list", "m_ec");

			GameObject replay = (GameObject)Resources.Load("Menu/Result/MenuResultArenaReplay", load_type);
			MenuResultArenaReplay summary = replay.GetComponent<MenuResultArenaReplay>();
			set(summary, "m_party_name_text", sides<Text>(replay, "PartyName"));
			set(summary, "m_win_icon", Array.ConvertAll(sides<Transform>(replay, "Win"), x => x.gameObject));
			set(summary, "m_lose_icon", Array.ConvertAll(sides<Transform>(replay, "Lose"), x => x.gameObject));
			set(summary, "m_avataricon", sides<Dalmeria.Arrow.Menu.Common.AvatarIcon>(replay, "Avatar"));
			set(summary, "m_chricon_parent", sides<RectTransform>(replay, "Characters"));
		}

		/// <summary>
		/// A side's unit slots of the statistics screen (name0..name4), each with its icon, damage gauge and damage text.
		/// </summary>
		private static void statisticsSide(GameObject prefab, string name, string slot_field, string prefix)
		{
			var slots = new List<GameObject>();
			var icons = new List<CharIcon>();
			var gauges = new List<MenuResultFillAmountGauge>();
			var texts = new List<Text>();
			for (int i = 0; i < STATISTICS_SLOTS; i++)
			{
				Transform slot = prefab.transform.Find(name + i);
				slots.Add(slot.gameObject);
				icons.Add(slot.Find("Icon").GetComponent<CharIcon>());
				gauges.Add(slot.Find("Damage").GetComponent<MenuResultFillAmountGauge>());
				texts.Add(slot.Find("DamageText").GetComponent<Text>());
			}
			MenuResultStatistics statistics = prefab.GetComponent<MenuResultStatistics>();
			set(statistics, slot_field, slots);
			set(statistics, prefix + "_icon_list", icons);
			set(statistics, prefix + "_damage_list", gauges);
			set(statistics, prefix + "_damage_text_list", texts);
		}

		/// <summary>
		/// The two sides' children (name0, name1) of the prefab with their T.
		/// </summary>
		private static T[] sides<T>(GameObject prefab, string name) where T : Component
		{
			return new T[] { prefab.transform.Find(name + "0").GetComponent<T>(), prefab.transform.Find(name + "1").GetComponent<T>() };
		}

		/// <summary>
		/// Gives the GameObject/Component fields of an object a component holds inline (a [Serializable] class
		/// or struct) named children of the prefab; returns it (a struct boxed, to be set back).
		/// </summary>
		private static object inline(GameObject prefab, object holder)
		{
			foreach (FieldInfo info in holder.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (info.FieldType == typeof(GameObject))
				{
					info.SetValue(holder, prefab.transform.Find(info.Name).gameObject);
				}
				else if (typeof(Component).IsAssignableFrom(info.FieldType))
				{
					info.SetValue(holder, prefab.transform.Find(info.Name).GetComponent(info.FieldType));
				}
			}
			return holder;
		}

		private static void stageMarkers(GameObject prefab)
		{
			GameObject[] slots = new GameObject[STAGE_MARKERS];
			for (int i = 0; i < slots.Length; i++)
			{
				slots[i] = prefab.transform.Find("Stage" + i).gameObject;
				slots[i].GetComponent<Image>();
			}
			set(prefab.GetComponent<MenuQuestInfoStageObjects>(), "m_stage_list", slots);
		}

		private static FieldInfo field(object target, string name)
		{
			return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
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
