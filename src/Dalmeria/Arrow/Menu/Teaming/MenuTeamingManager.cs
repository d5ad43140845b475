using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Dalmeria.Arrow.Battle;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;

namespace Dalmeria.Arrow.Menu.Teaming
{
	/// <summary>
	/// Rows of the formation, front to rear (a unit's row is the thousands digit of its order number).
	/// </summary>
	public enum Kind
	{
		Front = 0,
		Center,
		Rear,
	}

	/// <summary>
	/// Tabs of the unit list: own units and support (hired) units.
	/// </summary>
	public enum Tabs
	{
		Own = 0,
		Sup,
	}

	/// <summary>
	/// Team restriction notices (MenuTeamingCaution).
	/// </summary>
	public enum TeamingMessage
	{
		LvOver,
		OnlyBronze,
		UseMagicAttacker,
		UsePhysicalAttacker,
	}

	/// <summary>
	/// チーム編成画面: the owned units as sub icons, the team as regular icons (front to rear) with its
	/// row bars and total power. The team is kept in QuestInfo.UnitsId; an attack starts its kind's battle
	/// with the kind's start request (a chat duel without a battle id); the grand arena's defense teams are
	/// saved with grandArena/defense.
	/// </summary>
	public class MenuTeamingManager : MonoBehaviour
	{
		/// <summary>Units in one team.</summary>
		public const int TEAM_UNIT_MAX = 5;

		private const string PREFAB_PATH = "Menu/Teaming/Prefabs/MenuTeaming";
		private const string SUB_ICON_PREFAB_PATH = "Menu/Teaming/Prefabs/MenuTeamingSubIcon";
		private const string REGULAR_ICON_PREFAB_PATH = "Menu/Teaming/Prefabs/MenuTeamingRegularIcon";

		public enum ResultType
		{
			OK = 0,
			CANCEL,
			NEXT,
		}

		/// <summary>
		/// What the team is made for.
		/// </summary>
		public enum ModeType
		{
			/// <summary>the quest team (Home's team icon)</summary>
			QUEST = 0,
			CHALLENGE_QUEST,
			ARENA,
			GRAND_ARENA,
			CHAT,
			DIG,
			RAID,
			CRUSADE,
		}

		[Serializable]
		public class OnFinishedEvent : UnityEvent<ResultType>
		{
		}

		[SerializeField]
		private MenuTeamingSubIcons m_sub_icons;

		[SerializeField]
		private MenuTeamingResultWindow m_result_window;

		private OnFinishedEvent m_on_finished = new OnFinishedEvent();
		private ModeType m_mode;
		private bool m_is_offense;
		private long m_battle_id;
		private bool m_is_starting;
		private bool m_is_setup;
		private List<int> m_unit_ids = new List<int>();
		private List<GameObject> m_sub_icon_list = new List<GameObject>();

		public OnFinishedEvent OnFinished
		{
			get { return m_on_finished; }
		}

		public ModeType Mode
		{
			get { return m_mode; }
		}

		/// <summary>
		/// The team being edited (for the grand arena: the selected one of its three teams).
		/// </summary>
		public List<int> TeamUnitIds
		{
			get
			{
				if (m_mode == ModeType.GRAND_ARENA)
				{
					return GetComponent<MenuTeamingGrandArenaData>().TeamUnitIds;
				}
				return m_unit_ids;
			}
		}

		/// <summary>
		/// The sub icons of the owned units.
		/// </summary>
		public GameObject[] NowSubIcons
		{
			get { return m_sub_icon_list.ToArray(); }
		}

		/// <summary>The challenge quest chosen (QuestInfo.QuestId), started with portal/start.</summary>
		public static MenuTeamingManager InstantiateChallengeQuest()
		{
			return instantiate(ModeType.CHALLENGE_QUEST, true, GameParameter.GetInstance().QuestInfo.QuestId);
		}

		public static MenuTeamingManager InstantiateArena(bool is_offense, long battle_id)
		{
			return instantiate(ModeType.ARENA, is_offense, battle_id);
		}

		public static MenuTeamingManager InstantiateGrandArena(bool is_offense, long battle_id)
		{
			return instantiate(ModeType.GRAND_ARENA, is_offense, battle_id);
		}

		public static MenuTeamingManager InstantiateChat(bool is_offense)
		{
			return instantiate(ModeType.CHAT, is_offense, 0);
		}

		public static MenuTeamingManager InstantiateDig(bool is_offense, long battle_id)
		{
			return instantiate(ModeType.DIG, is_offense, battle_id);
		}

		/// <summary>The raid stage chosen (QuestInfo.QuestId), started with raid/start.</summary>
		public static MenuTeamingManager InstantiateRaid()
		{
			return instantiate(ModeType.RAID, true, GameParameter.GetInstance().QuestInfo.QuestId);
		}

		/// <summary>A crusade stage, started with crusade/start.</summary>
		public static MenuTeamingManager InstantiateCrusade(long battle_id)
		{
			return instantiate(ModeType.CRUSADE, true, battle_id);
		}

		private static MenuTeamingManager instantiate(ModeType mode, bool is_offense, long battle_id)
		{
			GameObject obj = (GameObject)Instantiate(Resources.Load(PREFAB_PATH));
			GameObject main = ResidentUI2D.GetMainGameObject();
			if (main != null && main.transform.FindChild("Middle") != null)
			{
				obj.GetComponent<RectTransform>().SetParent(main.transform.FindChild("Middle"), false);
			}
			MenuTeamingManager manager = obj.GetComponent<MenuTeamingManager>();
			manager.setup(mode, is_offense, battle_id);
			return manager;
		}

		/// <summary>
		/// Booted from Home (not through an Instantiate): the quest team.
		/// </summary>
		public void Start()
		{
			if (!m_is_setup)
			{
				setup(ModeType.QUEST, false, 0);
			}
		}

		private void setup(ModeType mode, bool is_offense, long battle_id)
		{
			m_is_setup = true;
			m_mode = mode;
			m_is_offense = is_offense;
			m_battle_id = battle_id;
			m_unit_ids = new List<int>(GameParameter.GetInstance().QuestInfo.UnitsId);
			if (mode == ModeType.GRAND_ARENA)
			{
				GetComponent<MenuTeamingGrandArenaData>().SetUp(is_offense);
			}
			else if (mode == ModeType.CHAT)
			{
				GetComponent<MenuTeamingChatData>().SetUp(is_offense);
			}
			createSubIcons();
			UpdateRegularIcons();
		}

		/// <summary>
		/// One sub icon per owned unit, in the row of its order number, in order-number order.
		/// </summary>
		private void createSubIcons()
		{
			GameParameter.UserInfoType user_info = GameParameter.GetInstance().UserInfo;
			foreach (int unit_id in user_info.Units.Keys.OrderBy(x => GetOrderNo(x)))
			{
				GameParameter.UserInfoType.UnitType unit = user_info.Units[unit_id];
				GameObject icon = (GameObject)Instantiate(Resources.Load(SUB_ICON_PREFAB_PATH));
				icon.name = "SubIcon_" + unit_id;
				MenuTeamingSubIcon sub_icon = icon.GetComponent<MenuTeamingSubIcon>();
				sub_icon.UnitId = unit_id;
				sub_icon.IconId = GameParameter.GetUnitIconID(unit_id, unit.EvolveLv, unit.PromoteLv);
				sub_icon.IconLv = unit.Level;
				icon.GetComponent<CharIcon>().IconId = sub_icon.IconId;
				sub_icon.OnFinished.AddListener((MenuTeamingSubIcon.ResultType x) =>
				{
					if (x == MenuTeamingSubIcon.ResultType.ON_ICON)
					{
						AddUnit(sub_icon.UnitId);
					}
					else if (x == MenuTeamingSubIcon.ResultType.OFF_ICON)
					{
						RemoveUnit(sub_icon.UnitId);
					}
				});
				m_sub_icons.ArrangeIcon(icon, GetOrderNo(unit_id) / 1000);
				m_sub_icon_list.Add(icon);
			}
		}

		/// <summary>
		/// The unit's order number in the master data (0 without it).
		/// </summary>
		public static int GetOrderNo(int unit_id)
		{
			GameConstParameter.UnitDataType data;
			Dictionary<int, GameConstParameter.UnitDataType> table = GameConstParameter.GetInstance().UnitData;
			if (table != null && table.TryGetValue(GameParameter.GetUnitIconID(unit_id, 1, 0), out data))
			{
				return data.OrderNo;
			}
			return 0;
		}

		/// <summary>
		/// Puts a unit into the team: not twice, not past TEAM_UNIT_MAX, and in the grand arena not into a
		/// second team. Returns whether it was added.
		/// </summary>
		public bool AddUnit(int unit_id)
		{
			List<int> team = TeamUnitIds;
			if (team.Contains(unit_id))
			{
				return false;
			}
			if (team.Count >= TEAM_UNIT_MAX)
			{
				Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("TEAMING_TEAM_FULL", TEAM_UNIT_MAX)));
				CommonSE.PlayError();
				return false;
			}
			if (m_mode == ModeType.GRAND_ARENA)
			{
				MenuTeamingGrandArenaData data = GetComponent<MenuTeamingGrandArenaData>();
				for (int i = 0; i < data.Teams.Length; i++)
				{
					if (data.ContainsTeamUnitId(i, unit_id))
					{
						return false;
					}
				}
				data.AddUnitId(data.NowTeamIndex, unit_id);
			}
			else
			{
				team.Add(unit_id);
			}
			CommonSE.PlayOK();
			UpdateRegularIcons();
			return true;
		}

		/// <summary>
		/// Takes a unit out of the team.
		/// </summary>
		public void RemoveUnit(int unit_id)
		{
			if (m_mode == ModeType.GRAND_ARENA)
			{
				MenuTeamingGrandArenaData data = GetComponent<MenuTeamingGrandArenaData>();
				data.RemoveUnitId(data.NowTeamIndex, unit_id);
			}
			else
			{
				m_unit_ids.Remove(unit_id);
			}
			CommonSE.PlayCancel();
			UpdateRegularIcons();
		}

		/// <summary>
		/// Rebuilds the team row (front to rear), its row bars and total power, and marks the sub icons of
		/// the units in the team.
		/// </summary>
		public void UpdateRegularIcons()
		{
			GameParameter.UserInfoType user_info = GameParameter.GetInstance().UserInfo;
			GameObject container = m_result_window.RegularIconContainer;
			// Taken out of the row at once (Destroy waits for the end of the frame).
			List<Transform> old_icons = new List<Transform>();
			foreach (Transform child in container.transform)
			{
				old_icons.Add(child);
			}
			foreach (Transform child in old_icons)
			{
				child.SetParent(null, false);
				Destroy(child.gameObject);
			}

			int[] row_len = new int[3];
			int power = 0;
			foreach (int unit_id in TeamUnitIds.OrderBy(x => GetOrderNo(x)).ToList())
			{
				GameParameter.UserInfoType.UnitType unit;
				if (!user_info.Units.TryGetValue(unit_id, out unit))
				{
					continue;
				}
				GameObject icon = (GameObject)Instantiate(Resources.Load(REGULAR_ICON_PREFAB_PATH));
				icon.name = "RegularIcon_" + unit_id;
				MenuTeamingRegularIcon regular_icon = icon.GetComponent<MenuTeamingRegularIcon>();
				regular_icon.UnitId = unit_id;
				CharIcon char_icon = icon.GetComponent<CharIcon>();
				char_icon.IconId = GameParameter.GetUnitIconID(unit_id, unit.EvolveLv, unit.PromoteLv);
				char_icon.Lv = unit.Level;
				int removed_id = unit_id;
				regular_icon.OnFinished.AddListener((MenuTeamingRegularIcon.ResultType x) =>
				{
					if (x == MenuTeamingRegularIcon.ResultType.ON_ICON)
					{
						RemoveUnit(removed_id);
					}
				});
				icon.GetComponent<RectTransform>().SetParent(container.transform, false);

				int row = GetOrderNo(unit_id) / 1000 - 1;
				if (0 <= row && row < row_len.Length)
				{
					row_len[row]++;
				}
				power += unit.BattlePower;
			}
			m_result_window.UpdateTeam(row_len[0], row_len[1], row_len[2]);
			m_result_window.TotalPowerText.text = power.ToString("#,0");

			if (m_mode == ModeType.GRAND_ARENA)
			{
				GetComponent<MenuTeamingGrandArenaData>().UpdateSubIcons();
			}
			else
			{
				m_sub_icons.CheckSelectedSubIcons(container);
			}
		}

		/// <summary>
		/// 決定: an empty team is refused; otherwise the team goes to QuestInfo.UnitsId and an attack with a
		/// battle id starts the battle, else the screen closes with OK (NEXT for a challenge quest).
		/// </summary>
		public void OnDecide()
		{
			if (m_is_starting)
			{
				return;
			}
			if (TeamUnitIds.Count == 0)
			{
				Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("TEAMING_NO_UNIT")));
				CommonSE.PlayError();
				return;
			}
			GameParameter.GetInstance().QuestInfo.UnitsId = new List<int>(TeamUnitIds);
			if (m_is_offense && (m_battle_id != 0 || m_mode == ModeType.CHAT))
			{
				m_is_starting = true;
				StartCoroutine(startBattle());
				return;
			}
			if (m_mode == ModeType.GRAND_ARENA && !m_is_offense)
			{
				m_is_starting = true;
				StartCoroutine(saveGrandArenaDefense());
				return;
			}
			CommonSE.PlayOK();
			finish(m_mode == ModeType.CHALLENGE_QUEST ? ResultType.NEXT : ResultType.OK);
		}

		public void OnCancel()
		{
			CommonSE.PlayCancel();
			finish(ResultType.CANCEL);
		}

		/// <summary>
		/// The kind's start request with the team; its reply, read as battle/start's data, goes to the
		/// kind's battle scene (raid, dig, challenge quest and crusade: the Battle scene as their kind).
		/// </summary>
		private IEnumerator startBattle()
		{
			GameParameter game_parameter = GameParameter.GetInstance();
			GameParameter.QuestInfoType qi = game_parameter.QuestInfo;
			ApiArrowBattleStartSend.JSONData json_send = new ApiArrowBattleStartSend.JSONData();
			json_send.battleId = m_battle_id;
			json_send.units = qi.UnitsId.Select(x => new ApiArrowBattleStartSend.JSONDataUnits { id = x }).ToList();
			ApiArrowInterface send = json_send;
			ApiArrowInterface recv = new ApiArrowBattleStartReceive.JSONData();
			string command = "battle/start";
			string scene = "Battle";
			BattleSystemManager.SystemType type = BattleSystemManager.SystemType.NORMAL;
			string window = null;
			switch (m_mode)
			{
			case ModeType.ARENA:
				command = "arena/start";
				send = new ApiArrowArenaStartSend.JSONData { battleId = m_battle_id, unitIds = new List<int>(qi.UnitsId) };
				recv = new ApiArrowArenaStartReceive.JSONData();
				scene = "BattleArena";
				window = "Arena";
				break;
			case ModeType.GRAND_ARENA:
				command = "grandArena/start";
				List<int>[] teams = GetComponent<MenuTeamingGrandArenaData>().Teams;
				send = new ApiArrowGrandArenaStartSend.JSONData { battleId = m_battle_id, unitIds = new List<ApiArrowGrandArenaStartSend.JSONDataUnitIds> { new ApiArrowGrandArenaStartSend.JSONDataUnitIds { units0 = teams[0], units1 = teams[1], units2 = teams[2] } } };
				recv = new ApiArrowGrandArenaStartReceive.JSONData();
				scene = "BattleGrandArena";
				window = "GroundArena";
				break;
			case ModeType.CHAT:
				command = "chat/battleStart";
				qi.ChatStartSend.unitIds = new List<int>(qi.UnitsId);
				send = qi.ChatStartSend;
				recv = new ApiArrowChatBattleStartReceive.JSONData();
				scene = "BattleMock";
				window = "Chat";
				break;
			case ModeType.RAID:
				command = "raid/start";
				send = new ApiArrowRaidStartSend.JSONData { battleId = m_battle_id, units = qi.UnitsId.Select(x => new ApiArrowRaidStartSend.JSONDataUnits { id = x }).ToList(), resetNum = qi.RaidAreaSelect.resetNum };
				recv = new ApiArrowRaidStartReceive.JSONData();
				type = BattleSystemManager.SystemType.RAID;
				break;
			case ModeType.DIG:
				command = "cave/offenseStart";
				send = new ApiArrowCaveOffenseStartSend.JSONData { battleId = m_battle_id, units = qi.UnitsId.Select(x => new ApiArrowCaveOffenseStartSend.JSONDataUnits { id = x }).ToList() };
				recv = new ApiArrowCaveOffenseStartReceive.JSONData();
				type = BattleSystemManager.SystemType.CAVE;
				break;
			case ModeType.CHALLENGE_QUEST:
				command = "portal/start";
				send = new ApiArrowPortalStartSend.JSONData { battleId = m_battle_id, units = qi.UnitsId.Select(x => new ApiArrowPortalStartSend.JSONDataUnits { id = x }).ToList() };
				recv = new ApiArrowPortalStartReceive.JSONData();
				type = BattleSystemManager.SystemType.PORTAL;
				window = "ChallengeQuest";
				break;
			case ModeType.CRUSADE:
				command = "crusade/start";
				send = new ApiArrowCrusadeStartSend.JSONData { battleId = m_battle_id, units = qi.UnitsId.Select(x => new ApiArrowCrusadeStartSend.JSONDataUnits { id = x }).ToList() };
				recv = new ApiArrowCrusadeStartReceive.JSONData();
				type = BattleSystemManager.SystemType.CRUSADE;
				window = "Crusade";
				break;
			}
			HTTPConnection http = HTTPConnection.Run(command, send, recv);
			while (!http.IsComplete)
			{
				yield return null;
			}
			m_is_starting = false;
			if (http.IsError)
			{
				yield break;
			}
			qi.QuestId = m_battle_id;
			qi.BattleStartData = toBattleStartData(recv);
			game_parameter.BattleStartUnitData = new GameParameter.BattleStartUnitType(json_send);
			BattleSystemManager.SetSystemType(type);
			// After the result, Home reopens the screen the battle was started from (a raid's guild page has no name; the dig stays in the resident UI)
			game_parameter.OpenHomeWindow = window;
			finish(m_mode == ModeType.CHALLENGE_QUEST ? ResultType.NEXT : ResultType.OK);
			SceneManager.ChangeScene(scene);
		}

		/// <summary>
		/// A kind's start reply as battle/start's data: each field from the reply's field of the same name, list
		/// by list (a field the kind's reply has not: 0, an empty list).
		/// </summary>
		private static ApiArrowBattleStartReceive.JSONData toBattleStartData(ApiArrowInterface recv)
		{
			return (ApiArrowBattleStartReceive.JSONData)copyFields(recv, typeof(ApiArrowBattleStartReceive.JSONData));
		}

		private static object copyFields(object from, Type type)
		{
			if (type.IsPrimitive)
			{
				return Convert.ChangeType(from ?? 0, type);
			}
			if (from == null || type == typeof(string))
			{
				return from;
			}
			object to = Activator.CreateInstance(type);
			if (to is IList)
			{
				foreach (object item in (IEnumerable)from)
				{
					((IList)to).Add(copyFields(item, type.GetGenericArguments()[0]));
				}
				return to;
			}
			foreach (System.Reflection.FieldInfo field in type.GetFields())
			{
				System.Reflection.FieldInfo source = from.GetType().GetField(field.Name);
				object value = (source != null) ? source.GetValue(from) : null;
				field.SetValue(to, (value == null && field.FieldType.IsGenericType) ? Activator.CreateInstance(field.FieldType) : copyFields(value, field.FieldType));
			}
			return to;
		}

		/// <summary>
		/// The grand arena's three defense teams go to grandArena/defense; then the screen closes with OK.
		/// </summary>
		private IEnumerator saveGrandArenaDefense()
		{
			List<int>[] teams = GetComponent<MenuTeamingGrandArenaData>().Teams;
			ApiArrowGrandArenaDefenseSend.JSONData send = new ApiArrowGrandArenaDefenseSend.JSONData { unitIds = new List<ApiArrowGrandArenaDefenseSend.JSONDataUnitIds> { new ApiArrowGrandArenaDefenseSend.JSONDataUnitIds { units0 = teams[0], units1 = teams[1], units2 = teams[2] } } };
			HTTPConnection http = HTTPConnection.Run("grandArena/defense", send, new ApiArrowGrandArenaDefenseReceive.JSONData());
			while (!http.IsComplete)
			{
				yield return null;
			}
			m_is_starting = false;
			if (http.IsError)
			{
				yield break;
			}
			CommonSE.PlayOK();
			finish(ResultType.OK);
		}

		private void finish(ResultType result)
		{
			OnFinished.Invoke(result);
			Destroy(gameObject);
		}
	}
}
