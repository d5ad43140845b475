/*
 * Xunit tests that drive the guild, guild raid and chat menus through their own click handlers and
 * buttons inside the engine host. A local server answers from a data folder and logs each command
 * with its params. Each test boots a fresh device with generated master data, calls start to pick
 * the server's data folder, then opens a menu. It acts on private fields reached by reflection and
 * waits frame by frame with RunUntil until a request shows up in the log or until state changes on
 * ShareInfo or GameParameter. Logged errors are gathered so noScreenErrors can fail a test when a
 * menu only logged its exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Dalmeria.Arrow.Menu;
using Dalmeria.Arrow.Menu.Chat;
using Dalmeria.Arrow.Menu.Guild;
using Dalmeria.Arrow.Menu.GuildRaid;
using Dalmeria.Arrow.Menu.Result;
using Dalmeria.Arrow.Menu.Teaming;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Arrow.Tests
{
	/// <summary>
	/// Guild, guild raid and chat, opened as the game opens them, against the game server
	/// stand-in (replies in ServerData/guild, raid, chat; ServerData/Guildless for a player with no guild).
	/// </summary>
	public class GuildTests : IDisposable
	{
		/// <summary>Master data: team level n from 10n exp; guild and dig open at level 5.</summary>
		private static readonly string s_master = "{\"version\":[{\"name\":\"parameter\",\"version\":3}],\"parameter\":{\"user_level\":{"
			+ string.Join(",", Enumerable.Range(1, 40).Select(x => "\"" + x + "\":{\"level\":" + x + ",\"exp\":" + (x * 10) + ",\"levelCap\":50,\"staminaRecovery\":5}"))
			+ "},\"user_unlock\":{" + string.Join(",", Enum.GetValues(typeof(GameConstParameter.UserUnlockType.UserUnlockIndex)).Cast<int>().Select(x => "\"" + x + "\":{\"level\":5}")) + "}}}";

		/// <summary>
		/// The server for this test instance is stopped in Dispose. Xunit builds a new instance for
		/// each test, so no test shares a server.
		/// </summary>
		private readonly GameServerStandIn m_server = new GameServerStandIn();
		/// <summary>
		/// Receives the server's printed lines, in the form "[server] command params". sent reads
		/// it under a lock on the list itself.
		/// </summary>
		private readonly List<string> m_log = new List<string>();
		/// <summary>
		/// Holds only log messages that begin with "Error", collected by the handler set in the
		/// constructor.
		/// </summary>
		private readonly List<string> m_errors = new List<string>();

		public GuildTests()
		{
			// The master cache file is written right after the device is made, before any boot.
			// The game then finds version 3 parameter data, where team level n needs 10n exp and
			// every unlock opens at level 5.
			TestWorld.NewDevice("guild");
			FileIO.WriteFileString(GameConstParameter.CACHE_FILE_NAME, s_master);
			// Replaces the host's log handler for this test, so errors logged inside menu frames
			// are not lost even though they never throw.
			EngineHost.LogHandler = x => { if (x.StartsWith("Error")) { m_errors.Add(x); } };
		}

		public void Dispose()
		{
			// Stops the server and the running world so the next test starts from a fresh device.
			TestWorld.Stop(m_server);
		}

		// ---- helpers ----

		/// <summary>Starts the server on a data folder under ServerData and the residents; the player is user 1001 at team level 30.</summary>
		private void start(string data = "")
		{
			// With the default empty name this is the ServerData root. Path.Combine returns the
			// last rooted part, so a test can pass an absolute temp folder instead.
			TestWorld.StartServer(m_server, Path.Combine(AppContext.BaseDirectory, "ServerData", data), m_log);
			TestWorld.Boot();
			// The player's id, 1001, is the one the member tests expect to find among the guild's
			// members.
			GameParameter.GetInstance().AccountInfo.UserId = 1001;
			// 300 exp is the level 30 row of the generated table (30 × 10), well above the level 5
			// unlock.
			GameParameter.GetInstance().UserInfo.TeamExpTotal = 300;
		}

		/// <summary>The params the server got for a command, as printed.</summary>
		private List<string> sent(string command)
		{
			// The server appends to this list, so reads take the same lock.
			lock (m_log)
			{
				// Strips the prefix, for example "[server] guild/join {\"guildId\":777}" gives
				// "{\"guildId\":777}". The trailing space keeps "guild/status" from matching a
				// longer command name.
				return m_log.Where(x => x.StartsWith("[server] " + command + " ")).Select(x => x.Substring(("[server] " + command + " ").Length)).ToList();
			}
		}

		/// <summary>Waits for a request of a command whose param holds the text.</summary>
		private void waitSent(string command, string text)
		{
			// Fails with the command and text in the message if no matching request is logged
			// within the limit of 300.
			Assert.True(EngineHost.RunUntil(() => sent(command).Any(x => x.Contains(text)), 300), "no " + command + " with " + text);
			// The extra frames let the reply to that request be handled before the test goes on.
			EngineHost.RunFrames(5);
		}

		/// <summary>The objects of a type made from prefabs (not the loaded prefabs the host's wiring filled).</summary>
		private static List<T> all<T>() where T : Component
		{
			// Keeps only objects that have a cloned ancestor, so the prefab assets themselves
			// never count.
			return UnityEngine.Object.FindObjectsOfType<T>().Where(x => made(x.transform)).ToList();
		}

		private static bool made(Transform t)
		{
			// Walks from the object up through every parent. Any ancestor whose name ends in
			// "(Clone)", the suffix Unity gives instantiated copies, makes it count.
			for (; t != null; t = t.parent)
			{
				if (t.name.EndsWith("(Clone)"))
				{
					return true;
				}
			}
			return false;
		}

		private static T find<T>() where T : Component
		{
			// Waits until at least one instance exists, then takes the first one. When there are
			// several, which one comes first is not defined.
			Assert.True(EngineHost.RunUntil(() => all<T>().Count > 0, 300), "no " + typeof(T).Name);
			return all<T>()[0];
		}

		private static T get<T>(object target, string field)
		{
			// Reads a field by name, public or not. A wrong name makes GetField return null and
			// the call throw, and a wrong type makes the cast throw.
			return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
		}

		/// <summary>Nothing in the guild, raid or chat screens failed in a frame (errors there are only logged).</summary>
		private void noScreenErrors()
		{
			// Matches on namespace text in the logged message. Errors from other menus are
			// allowed.
			Assert.DoesNotContain(m_errors, x => x.Contains("Dalmeria.Arrow.Menu.Guild") || x.Contains("Dalmeria.Arrow.Menu.MenuChat") || x.Contains("Dalmeria.Arrow.Menu.Chat"));
		}

		/// <summary>Runs a Start* call and waits for its callback.</summary>
		private static bool call(Action<UnityEngine.Events.UnityAction<bool>> start)
		{
			// A nullable flag tells "no reply yet" apart from a reply of false.
			bool? result = null;
			start(x => result = x);
			Assert.True(EngineHost.RunUntil(() => result.HasValue, 300), "no reply");
			// A few frames after the callback let the menu apply the reply before the caller
			// asserts on it.
			EngineHost.RunFrames(3);
			return result.Value;
		}

		private MenuGuild openGuild()
		{
			// Opening is finished either when the guild's data arrives (the player has a guild) or
			// when the not-affiliated top appears (the player has none).
			MenuGuild guild = MenuGuild.Instantiate(new MenuGuild.Arg());
			Assert.True(EngineHost.RunUntil(() => guild.ShareInfo.GuildData != null || all<MenuGuildNotAffiliationTop>().Count > 0, 300));
			EngineHost.RunFrames(3);
			return guild;
		}

		// ---- guild ----

		[Fact]
		public void NoGuild_SearchFindsAGuildAndJoiningItClosesTheGuildMenu()
		{
			// The "Guildless" folder answers as if the player belongs to no guild.
			start("Guildless");
			MenuGuild guild = openGuild();
			MenuGuildNotAffiliationTop top = find<MenuGuildNotAffiliationTop>();
			// Sets the search box directly, then presses the search handler as its button would.
			get<InputField>(top, "m_search_guildid_if").text = "777";
			top.OnSearchDoItButtonClicked();

			waitSent("guild/search", "\"guildId\":777");
			MenuGuildNotAffiliationJoinBoard board = find<MenuGuildNotAffiliationJoinBoard>();
			// The guild's name comes from the search reply for id 777.
			Assert.Equal("Lancers", board.GuildInfo.GuildName);
			board.OnBoardClicked();
			// Confirming the join sends guild/join for the same id.
			find<MenuGuildNotAffiliationConfirm>().OnJoinButtonClicked();

			waitSent("guild/join", "\"guildId\":777");
			// the guild menu plays its exit animation
			Assert.True(EngineHost.RunUntil(() => guild.GetComponent<Animator>().GetBool("Exit"), 300), "guild menu not closing");
			noScreenErrors();
		}

		[Fact]
		public void OwnGuild_TopShowsTheStatusAndTheCheerRewardAndACheerUpdatesTheCount()
		{
			start();
			MenuGuild guild = openGuild();
			MenuGuildTop top = find<MenuGuildTop>();
			Assert.Equal("Dawn", get<Text>(top, "m_guild_name_text").text);
			// The cheer panel shows the reward of 10 as the localized GUILD_RECHEER_MONEY text.
			Assert.Equal(LocalizeTable.GetText("GUILD_RECHEER_MONEY", 10), get<Text>(find<MenuGuildTopCheer>(), "m_recv_money_text").text);
			Assert.Equal(GuildMemberRole.GUILD_MASTER, guild.ShareInfo.MyInfo.Role);
			Assert.Equal(3, guild.ShareInfo.GuildData.MemberNum);

			// member 3's cheer button, then the cheer dialog's free panel (a button of the prefab)
			top.OnMemberButtonClicked();
			EngineHost.RunFrames(3);
			// Single fails unless exactly one member board belongs to user 3.
			all<MenuGuildTopMemberBoard>().Single(x => x.MemberInfo.UserID == 3).CheerButton.onClick.Invoke();
			GameObject free = get<GameObject>(find<MenuGuildTopMemberCheer>(), "m_free_panel");
			EngineHost.RunFrames(3);
			free.GetComponent<Button>().onClick.Invoke();
			// The respect count on ShareInfo becomes 3 once the guild/respect reply has been
			// applied.
			Assert.True(EngineHost.RunUntil(() => guild.ShareInfo.TodayRespectCount == 3, 300), "no guild/respect reply");
			// Single also proves exactly one respect request was sent.
			Assert.Contains("\"userId\":3", sent("guild/respect").Single());
			noScreenErrors();
		}

		[Fact]
		public void ReturnFromARaidBattle_ReopensTheRaidMenuOverThePendingCheerReward()
		{
			start();
			MenuGuild guild = openGuild();
			// The first open stores guild status. Destroying the menu keeps that status, so the
			// reopen below can use it.
			UnityEngine.Object.Destroy(guild.gameObject);
			EngineHost.RunFrames(3);
			// Marks the next open as a return from battle.
			GameParameter.GetInstance().QuestInfo.IsReturnedBattle = true;

			openGuild();
			// The cheer reward still appears, and the raid menu must then open as the only one
			// over it.
			find<MenuGuildTopCheer>();
			Assert.True(EngineHost.RunUntil(() => all<MenuGuildTopRaid>().Count == 1, 300), "no raid menu");
			noScreenErrors();
		}

		[Fact]
		public void ReturnFromABattle_WithNoGuildStatusKept_AsksTheServerForIt()
		{
			start();
			// Here no guild menu was opened before, so nothing was kept from an earlier open.
			GameParameter.GetInstance().QuestInfo.IsReturnedBattle = true;

			openGuild();
			Assert.Equal("Dawn", get<Text>(find<MenuGuildTop>(), "m_guild_name_text").text);
			// Exactly one guild/status request means the return path fetched the status itself.
			Assert.Single(sent("guild/status"));
			noScreenErrors();
		}

		[Fact]
		public void GuildStatusRefused_TheInputMaskComesOff()
		{
			// A unique temp folder holds just one reply, so this test cannot change the shared
			// ServerData.
			string data = Path.Combine(Path.GetTempPath(), "arrow-guild-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(data, "guild"));
			// The status reply carries only a header with a non-zero result code.
			File.WriteAllText(Path.Combine(data, "guild", "status.json"), "{\"header\":{\"result\":1001}}");
			start(data);

			MenuGuild guild = MenuGuild.Instantiate(new MenuGuild.Arg());
			// The refusal shows a message box. It is destroyed so the guild menu can finish its
			// failure path.
			UnityEngine.Object.Destroy(find<MessageBox>().gameObject);
			// The mask that blocks input while waiting must be turned off after the failed
			// request.
			Assert.True(EngineHost.RunUntil(() => !get<GameObject>(guild, "m_inputmask_go").activeSelf, 300), "input mask left on");
			noScreenErrors();
		}

		[Fact]
		public void Members_ASortButtonOrdersTheBoards()
		{
			start();
			MenuGuild guild = openGuild();
			List<GuildMemberInfo> members = guild.ShareInfo.GuildData.Members;
			// Member 2 gets 300 points and member 3 gets 200, changed in the loaded data before
			// the member page builds its boards.
			members.First(m => m.UserID == 2).Point = 300;
			members.First(m => m.UserID == 3).Point = 200;
			find<MenuGuildTop>().OnMemberButtonClicked();
			MenuGuildTopMember page = find<MenuGuildTopMember>();

			// Sorting by 7-day points should list 2 (300) before 3 (200), followed by the player,
			// 1001.
			page.OnPoint7daysButtonClicked();
			Transform boards = get<RectTransform>(page, "m_board_parent");
			// The order of GetComponentsInChildren follows the order of the boards under the
			// parent.
			Assert.Equal(new long[] { 2, 3, 1001 }, boards.GetComponentsInChildren<MenuGuildTopMemberBoard>().Select(x => x.MemberInfo.UserID));
			noScreenErrors();
		}

		[Fact]
		public void Manage_ApplicantsRolesMessageSettingsMailAndDisband()
		{
			start();
			MenuGuild guild = openGuild();
			GuildDetail data = guild.ShareInfo.GuildData;

			// the management screen's applicant board permits
			MenuGuildTop top = find<MenuGuildTop>();
			top.OnManagerButtonClicked();
			find<MenuGuildManageTop>().OnRequestButtonClicked();
			// The first applicant in the data is user 9. Permitting them adds user 9 to the member
			// list once the reply is applied.
			find<MenuGuildManageRequestBoard>().OnPermitButtonClicked();
			Assert.True(EngineHost.RunUntil(() => data.Members.Any(m => m.UserID == 9), 300), "no guild/permit reply");
			Assert.Contains("\"userId\":9", sent("guild/permit").Single());
			find<MenuGuildManageTop>().OnCloseButtonClicked();

			// Promoting member 3 sends role 2, the value sent for SUB_MASTER.
			Assert.True(call(x => guild.StartChangeRole(data.Members.First(m => m.UserID == 3), GuildMemberRole.SUB_MASTER, x)));
			Assert.Contains("\"role\":2", sent("guild/changeRole").Single());
			Assert.Equal(GuildMemberRole.SUB_MASTER, data.Members.First(m => m.UserID == 3).Role);

			// a member's manage button, expel and OK dismiss the member
			top.OnMemberButtonClicked();
			EngineHost.RunFrames(3);
			// The same member's manage button opens the setting dialog, where expulsion is chosen
			// and confirmed.
			all<MenuGuildTopMemberBoard>().Single(x => x.MemberInfo.UserID == 3).ManageButton.onClick.Invoke();
			find<MenuGuildManageMemberSetting>().OnExpulsionButtonClicked();
			find<MenuGuildManageMemberDismissal>().OnOkButtonClicked();
			Assert.True(EngineHost.RunUntil(() => data.Members.All(m => m.UserID != 3), 300), "member not dismissed");
			// The dismissal goes out as another changeRole with role 0, so Last is used to skip
			// the earlier promotion.
			Assert.Contains("\"role\":0", sent("guild/changeRole").Last());

			Assert.True(call(x => guild.StartUpdateGuildSettings(4, 1, GuildJoinType.CLOSE, 15, x)));
			// The settings reply changes the stored join type and join level in place.
			Assert.Equal(GuildJoinType.CLOSE, guild.ShareInfo.GuildData.JoinType);
			Assert.Equal(15, guild.ShareInfo.GuildData.JoinLevel);

			Assert.True(call(x => guild.StartSendGuildMail("Raid tonight", "Be there", x)));
			Assert.Contains("\"title\":\"Raid tonight\"", sent("guild/sendGroupMail").Single());

			Assert.True(call(x => guild.StartBreakGuild(x)));
			// Breaking the guild leaves the stored guild id at 0.
			Assert.Equal(0, guild.ShareInfo.GuildData.GuildId);
			noScreenErrors();
		}

		[Fact]
		public void Mercenary_LendAUnitAndRecallItWithItsReward()
		{
			start();
			MenuGuild guild = openGuild();
			// Opens the lending page. Its list arrives with a request of its own, so the test
			// waits on the count text.
			find<MenuGuildTop>().OnLoanButtonClicked();
			MenuGuildTopMercenary page = find<MenuGuildTopMercenary>();
			// "1/2" means one unit is lent out of a limit of two.
			Assert.True(EngineHost.RunUntil(() => get<Text>(page, "m_count_text").text == "1/2", 300), "no lending list");
			Assert.Single(guild.ShareInfo.MyMercenaryList);
			// two slots for the limit, the lent unit's icon in the first
			MenuGuildMercenaryButton[] slots = get<MenuGuildMercenaryButton[]>(page, "m_slot_buttons");
			// Only the first two of five slots are shown, one for each lending place in the limit.
			Assert.Equal(new[] { true, true, false, false, false }, slots.Select(x => x.gameObject.activeSelf));
			// Only the first slot, which holds the lent unit, shows an icon.
			Assert.Equal(new[] { true, false }, slots.Take(2).Select(x => x.Icon.gameObject.activeSelf));

			Assert.True(call(x => guild.StartSendMercenary(10012302, x)));
			Assert.Contains("\"unitId\":10012302", sent("guild/lendUnit").Single());
			// After lending a second unit, the list holds both.
			Assert.Equal(2, guild.ShareInfo.MyMercenaryList.Length);

			Assert.True(call(x => guild.StartRecallMercenary(10012301, x)));
			// Recalling unit 10012301 fills the reward with a time reward of 60, and the list
			// becomes empty.
			Assert.Equal(60, guild.ShareInfo.MercenaryReward.TimeReward);
			Assert.Empty(guild.ShareInfo.MyMercenaryList);
			noScreenErrors();
		}

		// ---- guild raid ----

		[Fact]
		public void RaidBoard_ListsAreasOpensOneEntersAnAreaMapAndAttacksItsChaser()
		{
			start();
			openGuild();
			EngineHost.RunFrames(3);
			find<MenuGuildTop>().OnRaidButtonClicked();
			// The raid board builds one panel for each of the two areas in the reply.
			Assert.True(EngineHost.RunUntil(() => all<MenuGuildRaidAreaPanel>().Count == 2, 300), "no area panels");
			// Panels are ordered by their area id, because FindObjectsOfType returns them in no
			// set order.
			List<MenuGuildRaidAreaPanel> panels = all<MenuGuildRaidAreaPanel>().OrderBy(p => get<ApiArrowRaidAreaReceive.JSONDataAreas>(p, "m_area_data").id).ToList();

			// Presses the open button of area 2 through its Button component.
			panels[1].OpenButton.GetComponent<Button>().onClick.Invoke();
			waitSent("raid/open", "\"area\":2");
			// After the area opens, the board asks for the area list a second time and rebuilds
			// its panels.
			Assert.True(EngineHost.RunUntil(() => sent("raid/area").Count == 2 && all<MenuGuildRaidAreaPanel>().Count == 2, 300), "board not reloaded");
			// The panels are fetched again, because the earlier ones were replaced when the board
			// was rebuilt.
			panels = all<MenuGuildRaidAreaPanel>().OrderBy(p => get<ApiArrowRaidAreaReceive.JSONDataAreas>(p, "m_area_data").id).ToList();
			// Challenging area 1 opens the quest map and requests that area's stages.
			panels[0].ChallengeButton.GetComponent<Button>().onClick.Invoke();
			MenuGuildRaidQuest quest = find<MenuGuildRaidQuest>();
			waitSent("raid/stage", "\"area\":1");
			Assert.True(EngineHost.RunUntil(() => GameParameter.GetInstance().QuestInfo.RaidStageData != null, 300), "no stage data");
			// The stage reply for area 1 holds two stages.
			Assert.Equal(2, GameParameter.GetInstance().QuestInfo.RaidStageData.stages.Count);

			// a chaser is on the map: beating it attacks its stage
			EngineHost.RunFrames(3);
			quest.OnChaserButton();
			// The chaser's attack targets stage order 2.
			waitSent("raid/attack", "\"orderNo\":2");
			noScreenErrors();
		}

		// ---- chat ----

		private MenuChat openChat()
		{
			// The chat menu first requests the world log.
			MenuChat chat = MenuChat.Instantiate(new MenuChat.Arg());
			// Opening is finished once the world log is stored and all four message boards are
			// built.
			Assert.True(EngineHost.RunUntil(() => chat.ShareInfo.WorldChatLog != null && all<MenuChatBoard>().Count == 4, 300), "no world log");
			return chat;
		}

		private static MenuChatBoard board(int no)
		{
			// Picks a board by its position number in the log, read from the board's private
			// argument.
			return all<MenuChatBoard>().First(b => get<MenuChatBoard.Arg>(b, "m_arg").MyNo == no);
		}

		[Fact]
		public void Chat_WorldLogPostAndUserCardToPrivateChatAndBlock()
		{
			start();
			MenuChat chat = openChat();
			Assert.Equal(10, chat.ShareInfo.WorldSendNumMax);

			// Board 0 is from user 2, so the target dialog opened from it blocks user 2.
			board(0).BoardClicked();
			find<MenuChatTarget>().BlockButtonClicked();
			waitSent("user/addBlockUser", "\"blockUserId\":2");
			// A second world-log request (kind 0) after blocking shows that the log was reloaded.
			Assert.True(EngineHost.RunUntil(() => sent("chat/chatList").Count(x => x.Contains("\"kind\":0")) == 2, 300), "log not reloaded");
			// The reload rebuilds the boards, so the test waits for all four again before using
			// board 0.
			Assert.True(EngineHost.RunUntil(() => all<MenuChatBoard>().Count == 4, 300), "no boards");

			board(0).BoardClicked();
			find<MenuChatTarget>().ChatButtonClicked();
			// Starting a chat from the same board switches to the personal tab with user 2 as the
			// target.
			Assert.Equal(2L, chat.ShareInfo.PersonalChatTargetUserID);
			Assert.Equal(MenuChat.MenuDispTab.PERSONAL, chat.ShareInfo.DispTab);

			MenuChatTop top = find<MenuChatTop>();
			get<InputField>(top, "m_inputfield").text = "hi";
			top.OnSendButtonClicked();
			// The typed message goes to user 2.
			waitSent("chat/writeMessage", "\"to\":2");
			noScreenErrors();
		}

		[Fact]
		public void Chat_SharedReplayDuelsAndDefenseHelp()
		{
			start();
			// The player owns unit 10012301, and it is the current team, so the teaming screens
			// have a unit to decide with.
			GameParameter.GetInstance().UserInfo.Units[10012301] = new GameParameter.UserInfoType.UnitType { Level = 20, EvolveLv = 1 };
			GameParameter.GetInstance().QuestInfo.UnitsId = new List<int> { 10012301 };
			openChat();

			// watch a shared arena replay
			board(2).LinkButtonClicked();
			// The link on board 2 requests replay kind 3 and opens the arena replay result.
			waitSent("chat/battleReplay", "\"kind\":3");
			find<MenuResultArenaReplay>();
			Assert.NotNull(GameParameter.GetInstance().ArenaReplay);

			// accept a duel: the rival's team is kept for the chat battle, then the own team is formed
			board(1).LinkButtonClicked();
			// Accepting the duel on board 1 stores rival user 3 before the teaming screen opens.
			Assert.Equal(3L, GameParameter.GetInstance().QuestInfo.ChatStartSend.enemyUserId);
			// Cancelling the team leaves the duel unsent, so the next link starts from the chat
			// again.
			find<MenuTeamingManager>().OnCancel();
			EngineHost.RunFrame();

			// help a dig defense with the formed team
			board(3).LinkButtonClicked();
			find<MenuTeamingManager>().OnDecide();
			// The defense help request carries the decided team's unit ids.
			waitSent("cave/defenseStartInvite", "\"unitIds\":[10012301]");

			// challenge to a duel: the message goes with the formed team
			EngineHost.RunFrames(2);
			MenuChatTop top = find<MenuChatTop>();
			get<InputField>(top, "m_inputfield").text = "duel?";
			// With the toggle on, sending opens teaming first. The message then goes as a battle
			// challenge carrying the team.
			get<Toggle>(top, "m_toggle").isOn = true;
			top.OnSendButtonClicked();
			find<MenuTeamingManager>().OnDecide();
			waitSent("chat/battle", "\"unitIds\":[10012301]");
			noScreenErrors();
		}

		// ---- rules ----

		/// <summary>Only a sub master or master gets the raid reset button and may open an area.</summary>
		[Theory]
		[InlineData(1, false)]
		[InlineData(2, true)]
		[InlineData(3, true)]
		public void RaidAreaPanel_ResetAndOpenAreForSubMasterAndMaster(int role, bool allowed)
		{
			start();
			var area = new ApiArrowRaidAreaReceive.JSONDataAreas();
			area.open = 1;
			area.chance = new ApiArrowRaidAreaReceive.JSONDataAreasChance();
			// A panel for an open area shows its reset button only for the allowed roles.
			Assert.Equal(allowed, MenuGuildRaidAreaPanel.Instantiate(null, true, false, role, area).ResetButton.activeSelf);

			// The closed-area panel below is built while QuestInfo holds an empty area reply.
			GameParameter.GetInstance().QuestInfo.RaidArea = new ApiArrowRaidAreaReceive.JSONData();
			var closed = new ApiArrowRaidAreaReceive.JSONDataAreas();
			closed.chance = area.chance;
			// A closed area's open button can be pressed only by the allowed roles.
			Assert.Equal(allowed, MenuGuildRaidAreaPanel.Instantiate(null, false, false, role, closed).OpenButton.GetComponent<Button>().interactable);
		}

		/// <summary>A guild whose join level is above the team level can't be opened for joining.</summary>
		[Theory]
		[InlineData(4, false)]
		[InlineData(5, true)]
		public void JoinBoard_OpensTheConfirmOnlyFromTheJoinLevel(int team_level, bool opens)
		{
			start("Guildless");
			openGuild();
			MenuGuildNotAffiliationTop top = find<MenuGuildNotAffiliationTop>();
			get<InputField>(top, "m_search_guildid_if").text = "777";
			top.OnSearchDoItButtonClicked();
			MenuGuildNotAffiliationJoinBoard board = find<MenuGuildNotAffiliationJoinBoard>();
			// The exp is set after the search, so only the click on the board sees it. Level 4 is
			// 40 exp and level 5 is 50 exp.
			GameParameter.GetInstance().UserInfo.TeamExpTotal = team_level * 10;
			board.OnBoardClicked();
			EngineHost.RunFrames(2);
			Assert.Equal(opens, all<MenuGuildNotAffiliationConfirm>().Count > 0);
			// A refused click shows a toast instead of the confirm dialog.
			Assert.Equal(!opens, all<Toast>().Count > 0);
		}

		/// <summary>Creating a guild without the gems it costs offers the gem shop and sends nothing.</summary>
		[Fact]
		public void GuildCreate_WithoutEnoughGemsAsksToBuyAndSendsNothing()
		{
			start("Guildless");
			openGuild();
			GameParameter.UserInfoType user = GameParameter.GetInstance().UserInfo;
			// With 10 gems the creation is refused with a dialog, and with 100 it goes through. So
			// the cost is over 10 and at most 100.
			user.BuyGem = 10;
			user.FreeGem = 0;
			MenuGuildNotAffiliationTop top = find<MenuGuildNotAffiliationTop>();
			get<InputField>(top, "m_establishment_guildcomment_if").text = "Arrows";
			top.OnEstablishmentDoItButtonClicked();
			find<MessageBox>();
			EngineHost.RunFrames(10);
			// After ten frames no create request has gone out.
			Assert.Empty(sent("guild/create"));

			user.BuyGem = 100;
			// The shop dialog is cleared before the second try, so find does not pick up the old
			// one.
			UnityEngine.Object.Destroy(find<MessageBox>().gameObject);
			top.OnEstablishmentDoItButtonClicked();
			waitSent("guild/create", "\"name\":\"Arrows\"");
		}

		/// <summary>A board shows its link button only on others' linked messages, captioned by the message type.</summary>
		[Theory]
		[InlineData(0, false, null)]
		[InlineData(1, true, "CHAT_TOP_WORLD_BUTTON_CHALLENGE")]
		[InlineData(2, true, "BATTLE_HUD_REPLAY_CAPTION")]
		[InlineData(3, true, "CHAT_DIFENCE_COOP_BUTTON")]
		public void ChatBoard_LinkButtonFollowsTheMessageType(int no, bool shown, string key)
		{
			start();
			openChat();
			MenuChatBoard b = board(no);
			// Board 0 holds the player's own message, so its link button stays hidden.
			Assert.Equal(shown, get<Button>(b, "m_button").gameObject.activeSelf);
			if (shown)
			{
				// The caption is the localized text for the message's link type.
				Assert.Equal(LocalizeTable.GetText(key), get<Text>(b, "m_button_text").text);
			}
		}
	}
}
