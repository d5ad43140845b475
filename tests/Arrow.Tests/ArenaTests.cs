/*
 * Exercises the arena, grand arena, ranking, dig and crusade menus end to end: each test gets a
 * fresh booted world with a test server replying from files, opens a screen, presses its handlers
 * and then checks both the requests the server logged and the texts the screen shows. Requests are
 * checked through sent(), which parses the server log. Time only passes when the helpers run
 * frames, so every reply is awaited with waitRequest, waitFor or EngineHost.RunUntil before the
 * screen is inspected. m_errors collects anything the engine logs, and most tests require it to
 * stay empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Arena;
using Dalmeria.Arrow.Menu.Crusade;
using Dalmeria.Arrow.Menu.Dig;
using Dalmeria.Arrow.Menu.Ranking;
using Dalmeria.Arrow.Menu.Teaming;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using GameServer;
using Xunit;

namespace Arrow.Tests
{
	/// <summary>
	/// Arena and grand arena, rankings, dig and crusade as the program joins them: CheckResident makes the resident
	/// managers; the screens are opened as the game opens them, with the game server stand-in answering from
	/// tests/Arrow.Tests/ServerData/Arena. Then the rules those jobs rest on.
	/// </summary>
	public class ArenaTests : IDisposable
	{
		private readonly GameServerStandIn m_server = new GameServerStandIn();
		/// <summary>
		/// Passed to TestWorld.StartServer; sent() expects its entries as "[server] &lt;command&gt;
		/// &lt;params&gt;".
		/// </summary>
		private readonly List<string> m_log = new List<string>();
		/// <summary>
		/// Filled by EngineHost.LogHandler; joined into assertion messages so a failed wait shows
		/// what was logged.
		/// </summary>
		private readonly List<string> m_errors = new List<string>();
		/// <summary>
		/// Set by the scene callbacks registered below, so a test can see which battle scene was
		/// asked for without one being loaded.
		/// </summary>
		private string m_scene;

		public ArenaTests()
		{
			TestWorld.NewDevice("arena");
			EngineHost.LogHandler = text => m_errors.Add(text);
			string data = Path.Combine(AppContext.BaseDirectory, "ServerData", "Arena");
			// The master data is written to the cache file before the server starts and before
			// Boot runs.
			FileIO.WriteFileString(GameConstParameter.CACHE_FILE_NAME, File.ReadAllText(Path.Combine(data, "master.json")));
			TestWorld.StartServer(m_server, data, m_log);
			// Each registration replaces loading that scene with a write to m_scene.
			EngineHost.RegisterScene("BattleArena", () => m_scene = "BattleArena");
			EngineHost.RegisterScene("BattleGrandArena", () => m_scene = "BattleGrandArena");
			TestWorld.Boot();
			// the dig tutorial is done
			GameParameter.GetInstance().UserInfo.Tutorial = new ApiArrowUserInfoReceive.JSONDataTutorial();
			// Set by reflection: GetField needs a public field with exactly this name, and a
			// missing one returns null, so SetValue would throw.
			typeof(ApiArrowUserInfoReceive.JSONDataTutorial).GetField("v180").SetValue(GameParameter.GetInstance().UserInfo.Tutorial, 1);
		}

		public void Dispose()
		{
			// xUnit disposes the class after each test, so every test stops the server it started
			// in the constructor.
			TestWorld.Stop(m_server);
		}

		/// <summary>The requests the server got for a command (their logged parameters).</summary>
		private string[] sent(string command)
		{
			lock (m_log)
			{
				// The prefix ends in a space, so "arena/status" matches "[server] arena/status {}"
				// and yields "{}", but not "[server] grandArena/status {}" or a longer command
				// that merely starts the same.
				return m_log.Where(x => x.StartsWith("[server] " + command + " ")).Select(x => x.Substring(("[server] " + command + " ").Length)).ToArray();
			}
		}

		private bool waitRequest(string command)
		{
			// Waits until the command has been logged at least once, with a limit of 300, and then
			// settles so the reply lands. It always returns true when it returns at all, so
			// callers can wrap it in Assert.True.
			Assert.True(EngineHost.RunUntil(() => sent(command).Length > 0, 300), command + " not sent; " + string.Join("\n", m_errors));
			return settle();
		}

		/// <summary>Runs frames for a while (a quarter second of real time), so the replies in flight land.</summary>
		private static bool settle()
		{
			// The condition never holds, so this runs exactly 50 frames with a 5 ms sleep after
			// each, about 250 ms, and the final false result is ignored.
			waitFor(() => false, 50);
			return true;
		}

		/// <summary>Runs frames (5 ms of real time each, for the replies) until done or n frames.</summary>
		private static bool waitFor(Func<bool> done, int n = 600)
		{
			for (int i = 0; i < n; i++)
			{
				// The condition is checked before each frame and once more after the last one, so
				// a wait of n frames runs at most n frames. The default of 600 sleeps for at least
				// 3 s before giving up.
				if (done())
				{
					return true;
				}
				EngineHost.RunFrame();
				System.Threading.Thread.Sleep(5);
			}
			return done();
		}

		private static string text(Component owner, string child)
		{
			// child may be a path with '/' separators (e.g. "m_stage_list/Stage1/Label"). A
			// missing child or missing Text throws instead of returning a value.
			return owner.transform.Find(child).GetComponent<Text>().text;
		}

		/// <summary>The T shown (made from a prefab), not the prefab templates the stand-in keeps in the tree.</summary>
		private static T[] shown<T>() where T : Component
		{
			// Matches on the "(Clone)" name suffix that Instantiate gives copies.
			return UnityEngine.Object.FindObjectsOfType<T>().Where(x => x.name.EndsWith("(Clone)")).ToArray();
		}

		/// <summary>Opens Home's arena (or grand arena) content as Home does and waits for its top.</summary>
		private MenuArena openArena(bool grand)
		{
			string path = grand ? "Menu/GroundArena/Prefabs/MenuGroundArena" : "Menu/Arena/Prefabs/MenuArena";
			// Instantiates the prefab directly, then waits up to 600 frames for the matching top
			// screen to exist.
			MenuArena arena = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(path))).GetComponent<MenuArena>();
			Assert.True(waitFor(() => UnityEngine.Object.FindObjectOfType(grand ? typeof(MenuGrandArenaTop) : typeof(MenuArenaTop)) != null), string.Join("\n", m_errors));
			return arena;
		}

		// ---- jobs ----

		[Fact]
		public void ArenaShowsItsRivals_AndARivalsBattleStartOpensTheTeamWithTheAttackers()
		{
			MenuArena arena = openArena(false);
			// Opening the arena sends exactly one arena/status with empty parameters and one
			// replayList request.
			Assert.Equal(new[] { "{}" }, sent("arena/status"));
			Assert.Single(sent("arena/replayList"));
			MenuArenaVsPartyBoard board = shown<MenuArenaVsPartyBoard>().FirstOrDefault();
			Assert.Equal("Rival", text(board, "m_party_name_text"));
			Assert.Equal("118", text(board, "m_rank_text"));
			// The board shows rank 118 from the reply while the stored status keeps rank 120.
			Assert.Equal(120, GameParameter.GetInstance().QuestInfo.ArenaStatus.rank);	// for the result screen
			// the rival card: guild and power in its labels' texts
			board.OnPartyIconClicked();
			MenuArenaVsPartyInfo card = shown<MenuArenaVsPartyInfo>().Single();
			Assert.Equal(new[] { "ギルド：Knights", "戦闘力 5000" }, new[] { text(card, "m_guild_name_text"), text(card, "m_power_text") });

			// Starting a rival's battle opens the team screen with the attacker unit list and
			// stores the rival as the duel player.
			board.OnBattleStartButtonClicked();
			Assert.NotNull(shown<MenuTeamingManager>().FirstOrDefault());
			Assert.Equal(new List<int> { 10000101 }, GameParameter.GetInstance().QuestInfo.UnitsId);
			Assert.Equal("Rival", GameParameter.GetInstance().DuelPlayerInfo.name);
			Assert.Empty(m_errors);
		}

		[Theory]
		[InlineData(false, "arena/replay", "tx-arena-1", "BattleArena")]
		[InlineData(true, "grandArena/replay", "tx-grand-1", "BattleGrandArena")]
		public void HistoryReplayIsAskedFor_ThenItsBattleSceneLoads(bool grand, string command, string transaction, string scene)
		{
			MenuArena arena = openArena(grand);
			arena.OnHistoryButtonClicked();
			MenuArenaHistory history = shown<MenuArenaHistory>().FirstOrDefault();
			Assert.Equal(grand ? "Champion" : "Rival", text(shown<MenuArenaHistoryBoard>().FirstOrDefault(), "m_name_text"));
			// Opens the participants of the first history entry. The grand arena entry has three
			// rounds and the arena entry has one.
			history.OpenParticipants(0);
			MenuArenaHistoryBoardParticipant[] rounds = shown<MenuArenaHistoryBoardParticipant>();
			Assert.Equal(grand ? 3 : 1, rounds.Length);

			// The last round is replayed, so the expected SelectWaveNum is that round's index: 3
			// rounds give 2, 1 round gives 0.
			rounds[rounds.Length - 1].OnReplayButtonClicked();
			Assert.True(waitRequest(command));
			Assert.Equal(new[] { "{\"transactionId\":\"" + transaction + "\"}" }, sent(command));
			Assert.True(waitFor(() => m_scene == scene), string.Join("\n", m_errors));
			Assert.Equal(grand ? 2 : 0, GameParameter.GetInstance().SelectWaveNum);
		}

		[Fact]
		public void AReplayIsSharedToTheWorldChat()
		{
			MenuArena arena = openArena(false);
			arena.OnHistoryButtonClicked();
			shown<MenuArenaHistory>().FirstOrDefault().OpenParticipants(0);
			shown<MenuArenaHistoryBoardParticipant>().FirstOrDefault().OnReplayUploadButtonClicked();
			MenuArenaHistoryReplayShareInput share = shown<MenuArenaHistoryReplayShareInput>().FirstOrDefault();
			// The message typed into the field must appear in the chat request's parameters along
			// with the replay's transaction id.
			share.transform.Find("m_message_field").GetComponent<InputField>().text = "good fight";

			share.OnWorldChatButtonClicked();
			Assert.True(waitRequest("chat/arenaReplay"));
			Assert.Contains("\"transactionId\":\"tx-arena-1\"", sent("chat/arenaReplay")[0]);
			Assert.Contains("good fight", sent("chat/arenaReplay")[0]);
		}

		[Fact]
		public void GrandArenaShowsADefenseTeam_AndMatchingRenewsTheRivals()
		{
			MenuArena arena = openArena(true);
			shown<MenuGrandArenaTop>().FirstOrDefault().OnDefenseTeamClicked(1);
			MenuGrandArenaDefenseTeam team = shown<MenuGrandArenaDefenseTeam>().FirstOrDefault();
			// Exactly one active CharIcon whose name starts with "Member" is expected in the
			// defense team shown for slot 1.
			Assert.Single(team.GetComponentsInChildren<Dalmeria.Arrow.Menu.Common.CharIcon>(), x => x.name.StartsWith("Member") && x.gameObject.activeSelf);

			arena.OnMatchingButtonClicked();
			MenuGrandArenaMatchingPanel panel = shown<MenuGrandArenaMatchingPanel>().FirstOrDefault();
			Assert.Equal("Champion", text(shown<MenuArenaVsPartyBoard>().FirstOrDefault(), "m_party_name_text"));
			panel.OnRenewButtonClicked();
			// The first grandArena/status came from opening the screen, so a count of 2 means
			// renewing asked for the status again.
			Assert.True(waitFor(() => sent("grandArena/status").Length == 2));
			Assert.Empty(m_errors);
		}

		[Fact]
		public void GrandArenasMatchingPanelGoesWithItsScreen_WhenARivalsFightStarts()
		{
			MenuArena arena = openArena(true);
			// The cool-down is cleared first so the rival's battle can start from the matching
			// panel.
			arena.ShareInfo.CoolDownSec = 0;
			arena.OnMatchingButtonClicked();
			shown<MenuArenaVsPartyBoard>().First().OnBattleStartButtonClicked();
			shown<MenuTeamingManager>().Single().OnDecide();
			Assert.True(waitRequest("grandArena/start"));
			Assert.True(waitFor(() => m_scene == "BattleGrandArena"), string.Join("\n", m_errors));
			// Once the battle scene is requested, no matching panel copy may remain.
			Assert.Empty(shown<MenuGrandArenaMatchingPanel>());
		}

		[Fact]
		public void RankingOpensOnItsTab_AsksForThatRanking_AndShowsThePlayersRank()
		{
			MenuRankingManager.Instantiate(new MenuRankingManager.Arg().SetScene(MenuRankingManager.SceneType.ARENA));

			Assert.True(waitRequest("ranking/arena"));
			Assert.Equal(new[] { "{\"mode\":0}" }, sent("ranking/arena"));
			MenuRankingWindow window = UnityEngine.Object.FindObjectOfType<MenuRankingWindow>();
			// The player's rank label is empty until the ranking reply is applied, so the test
			// waits for text before comparing.
			Assert.True(waitFor(() => text(window, "m_player_rank_text") != ""), string.Join("\n", m_errors));
			Assert.Equal("12", text(window, "m_player_rank_text"));
			Assert.Empty(m_errors);
		}

		[Fact]
		public void DigTopShowsTheCaveStatus_LogsClaimStamina_AndDefendersAreInvited()
		{
			MenuDigTopMenu top = MenuDigTopMenu.Instantiate(new MenuDigTopMenu.Arg());
			Assert.True(waitRequest("cave/status"));
			// Values such as "12/30" come from the cave/status reply in the server data.
			Assert.Equal("12/30", text(top, "m_stamina_text"));
			Assert.Equal(LocalizeTable.GetText("DIG_ACTION_COMPLETED"), text(top, "m_deffence_state"));
			Assert.Single(top.BaseManger.DigInfomations);

			top.OnLog();
			Assert.True(waitRequest("cave/log"));
			MenuDigLogInformation log = UnityEngine.Object.FindObjectOfType<MenuDigLogInformation>();
			Assert.Equal("Miner", text(log, "m_striker_name"));
			log.OnGetReward();
			Assert.True(waitRequest("cave/getStamina"));
			Assert.Equal(new[] { "{\"logId\":901}" }, sent("cave/getStamina"));
			// After claiming stamina the log hides its reward button.
			Assert.False(log.transform.Find("m_reward_button").gameObject.activeSelf);
			// the log's detail: a row per round of cave/logDetail, each with its units
			log.onDetail();
			Assert.True(waitFor(() => shown<MenuDigLogDetailItem>().Length == 2), "rounds not shown; " + string.Join("\n", m_errors));
			// Row [1] is the second of the two rounds; its attacker and defender names are
			// compared together.
			Assert.Equal(new[] { "Miner", "Me" }, new[] { text(shown<MenuDigLogDetailItem>()[1], "m_attack_name"), text(shown<MenuDigLogDetailItem>()[1], "m_deffence_name") });

			// a defense mission (the screen's second) with the team sends cave/defenseStart
			top.OnDeffence();
			// The unit list is set before the mission is chosen so that cave/defenseStart carries
			// it.
			GameParameter.GetInstance().QuestInfo.UnitsId = new List<int> { 10000101 };
			// SendMessage calls OnSelectMission by name on the second mission object.
			shown<MenuDigExp>().Single().transform.Find("Mission1").SendMessage("OnSelectMission");
			shown<MenuTeamingManager>().Single().OnDecide();
			Assert.True(waitRequest("cave/defenseStart"));
			Assert.Equal(new[] { "{\"caveId\":2,\"unitIds\":[10000101]}" }, sent("cave/defenseStart"));

			// The guild id set here is the one cave/defenseInviteList sends.
			top.BaseManger.GuildID = 31;
			MenuDigMemberSelect select = MenuDigMemberSelect.Instantiate(top.BaseManger);
			Assert.True(waitRequest("cave/defenseInviteList"));
			Assert.Equal(new[] { "{\"guildId\":31}" }, sent("cave/defenseInviteList"));
			// Selecting everyone and confirming sends chat/cave to the invited id 3001 with
			// defense 501.
			select.OnAllSelect(true);
			select.OnOk();
			Assert.True(waitRequest("chat/cave"));
			Assert.Contains("\"defenseId\":501", sent("chat/cave")[0]);
			Assert.Contains("\"to\":[3001]", sent("chat/cave")[0]);
			Assert.True(m_errors.Count == 0, string.Join("\n", m_errors));
		}

		[Fact]
		public void RaidSearchesOtherDigs_AndShowsTheirDefenders()
		{
			MenuDigTopMenu top = MenuDigTopMenu.Instantiate(new MenuDigTopMenu.Arg());
			Assert.True(waitRequest("cave/status"));

			top.OnStrike();
			Assert.True(waitRequest("cave/offenseSearch"));
			Assert.Equal(new[] { "{\"reset\":0}" }, sent("cave/offenseSearch"));
			Assert.True(waitFor(() => UnityEngine.Object.FindObjectOfType<MenuDigEnemyInfo>() != null), string.Join("\n", m_errors));
			MenuDigEnemyInfo enemy = UnityEngine.Object.FindObjectOfType<MenuDigEnemyInfo>();
			Assert.Equal("Miner", text(enemy, "m_name_text"));
			Assert.Equal("5200", text(enemy, "m_power_text"));
			Assert.Empty(m_errors);
		}

		[Fact]
		public void TheDefenseScreenEndsAFinishedMission_ShowsItsReward_AndTheTopAsksForTheStatusAgain()
		{
			MenuDigTopMenu top = MenuDigTopMenu.Instantiate(new MenuDigTopMenu.Arg());
			Assert.True(waitRequest("cave/status"));

			top.OnDeffence();
			// Opening the defense screen with a finished mission sends cave/defenseEnd by itself,
			// with no button pressed.
			Assert.True(waitRequest("cave/defenseEnd"));
			Assert.Equal(new[] { "{\"defenseId\":501}" }, sent("cave/defenseEnd"));
			MenuDigMissionResult reward = shown<MenuDigMissionResult>().Single();
			Assert.Equal(new[] { "800", "5" }, new[] { text(reward, "m_prize_main"), text(reward, "m_prize_gem") });
			// The reward window is driven through its open, reward and close steps in this order.
			// Closing it must request cave/status a second time and remove the defense screen.
			reward.OnOpenEnd();
			reward.OnReward();
			reward.OnCloseEnd();
			Assert.True(waitFor(() => sent("cave/status").Length == 2 && shown<MenuDigExp>().Length == 0), string.Join("\n", m_errors));
			Assert.Empty(m_errors);
		}

		/// <summary>Opens Home's crusade content as Home does and waits for its stages.</summary>
		private MenuCrusade openCrusade()
		{
			MenuCrusade crusade = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Menu/Crusade/Prefabs/MenuCrusade"))).GetComponent<MenuCrusade>();
			// Opening the crusade sends crusade/status, and the test waits for it before looking
			// at the stages.
			Assert.True(waitRequest("crusade/status"));
			return crusade;
		}

		[Fact]
		public void CrusadeShowsItsStages_TheNextOpponent_StartsTheTeam_AndAChestShowsWhatItGave()
		{
			MenuCrusade crusade = openCrusade();
			Assert.Equal(new[] { "{}" }, sent("crusade/status"));
			Assert.Equal(LocalizeTable.GetText("CRUSADE_STAGE_CLEAR_LABEL", 1), text(crusade, "m_stage_list/Stage1/Label"));
			// A cleared stage's button is not interactable.
			Assert.False(crusade.transform.Find("m_stage_list/Stage1").GetComponent<Button>().interactable);

			crusade.transform.Find("m_stage_list/Stage2").GetComponent<Button>().onClick.Invoke();
			MenuCrusadeEnemyInfoWindow window = crusade.GetComponentInChildren<MenuCrusadeEnemyInfoWindow>();
			Assert.Equal("Warden", text(window, "m_enemy_name_label"));
			Assert.Equal(LocalizeTable.GetText("CRUSADE_INFO_BATTLE_POINT_LABEL", 6400), text(window, "m_enemy_battle_point_label"));
			// The unit's level is read through the CharIcon copy placed under Unit0.
			Assert.Equal("20", text(window, "Unit0/CharIcon(Clone)/m_lv_text"));
			crusade.OnBattleStartButtonClicked();
			// The battle start opens the team screen in its CRUSADE mode.
			Assert.Equal(MenuTeamingManager.ModeType.CRUSADE, shown<MenuTeamingManager>().First().Mode);

			// the drawn item, with the crusade's item campaign (common upEvents kind 4, item x2)
			crusade.transform.Find("m_stage_list/Chest1").GetComponent<Button>().onClick.Invoke();
			Assert.True(waitRequest("crusade/drawLots"));
			// The chest's item panel text combines the item with the campaign multiplier, expected
			// as "4 ×2".
			Assert.Equal("4 ×2", text(shown<MenuCrusadeItemInfoItemPanel>().Single(), "m_text"));
			Assert.Empty(m_errors);
		}

		// ---- rules ----

		/// <summary>
		/// Buying challenges is offered until today's buys reach the limit, at the price the status gives;
		/// resetting the cool-down only while it runs (the arena's is over, the grand arena's runs). OK sends
		/// the purchase, then the status is asked for again.
		/// </summary>
		[Theory]
		[InlineData(false, "OnResetButtonClicked", 0, "arena/reset", "100")]
		[InlineData(false, "OnResetButtonClicked", 2, null, null)]
		[InlineData(false, "OnCoolDownResetButtonClicked", 0, null, null)]
		[InlineData(true, "OnResetButtonClicked", 0, "grandArena/reset", "80")]
		[InlineData(true, "OnCoolDownResetButtonClicked", 0, "grandArena/cooldown", "30")]
		public void ArenaPurchasesAreOfferedWhileTheyApply_AtTheStatusPrice(bool grand, string button, int bought, string command, string price)
		{
			MenuArena arena = openArena(grand);
			// Sets today's bought count before the button is pressed; with 2 bought no reset
			// confirm appears, and with 0 it does.
			arena.ShareInfo.TodayChallengeResetNum = bought;
			typeof(MenuArena).GetMethod(button).Invoke(arena, null);
			// Looks for either kind of confirm window, since each button opens a different type;
			// both are cast to Component so one variable holds either.
			Component confirm = (Component)UnityEngine.Object.FindObjectOfType<MenuArenaResetConfirm>() ?? UnityEngine.Object.FindObjectOfType<MenuArenaCoolDownResetConfirm>();
			// A confirm window must appear exactly when the case expects a purchase command.
			Assert.Equal(command != null, confirm != null);
			if (command == null)
			{
				return;
			}
			// The help text must contain the price from the status reply.
			Assert.Contains(price, text(confirm, "m_help_text"));

			confirm.GetType().GetMethod("OnOkButtonClicked").Invoke(confirm, null);
			Assert.True(waitRequest(command));
			string status = grand ? "grandArena/status" : "arena/status";
			// Passes once a second status request is logged and the confirm window compares equal
			// to null after closing.
			Assert.True(waitFor(() => sent(status).Length == 2 && confirm == null), string.Join("\n", m_errors));
		}

		/// <summary>
		/// A lower difficulty than the crusade's is a demotion; another one resets the crusade at it. Then the
		/// status is asked for again.
		/// </summary>
		[Theory]
		[InlineData(1, "crusade/demotion", "{}")]
		[InlineData(3, "crusade/reset", "{\"difficulty\":3}")]
		public void CrusadeDifficultyPickSendsADemotionOrAReset(int difficulty, string command, string param)
		{
			MenuCrusade crusade = openCrusade();
			// The difficulty picker is opened through its HUD button's onClick, as a click would.
			crusade.transform.Find("m_hud/m_difficality_button").GetComponent<Button>().onClick.Invoke();
			UnityEngine.Object.FindObjectOfType<MenuCrusadeDifficulty>().OnClickButtonSelect(difficulty);
			Assert.True(waitRequest(command));
			Assert.Equal(new[] { param }, sent(command));
			// After either request the status is asked for again, and the difficulty window must
			// be gone.
			Assert.True(waitFor(() => sent("crusade/status").Length == 2 && UnityEngine.Object.FindObjectOfType<MenuCrusadeDifficulty>() == null));
		}

		/// <summary>Each ranking tab asks for its own ranking, with its mode or kind.</summary>
		[Theory]
		[InlineData("OnGrandArenaDailyTabClicked", "ranking/grandArena", "{\"mode\":0}")]
		[InlineData("OnPowerAllTabClicked", "ranking/power", "{\"kind\":0}")]
		[InlineData("OnGuildPointTabClicked", "ranking/guild", "{}")]
		[InlineData("OnGuildRaidPointTabClicked", "ranking/raid", "{}")]
		[InlineData("OnCaveCoinTabClicked", "ranking/cave", "{\"kind\":1}")]
		public void RankingTabAsksForItsRanking(string tab, string command, string param)
		{
			MenuRankingManager.Instantiate(new MenuRankingManager.Arg().SetScene(MenuRankingManager.SceneType.ARENA));
			// The ARENA ranking is opened first and its own request is awaited, so the tab's
			// request comes later.
			Assert.True(waitRequest("ranking/arena"));
			MenuRankingWindow window = UnityEngine.Object.FindObjectOfType<MenuRankingWindow>();

			typeof(MenuRankingWindow).GetMethod(tab).Invoke(window, null);
			Assert.True(waitRequest(command));
			// Last() takes the newest request of that command, so any earlier request with the
			// same name doesn't affect the check.
			Assert.Equal(param, sent(command).Last());
			Assert.Empty(m_errors);
		}

		/// <summary>
		/// After a won raid the reward window offers coins or experience: the choice is sent (0 coins, 1
		/// experience; a window closed without a choice takes experience) and the result shows that reward.
		/// </summary>
		[Theory]
		[InlineData("OnGetCoin", 0, "1500")]
		[InlineData("OnGetExp", 1, "3")]
		[InlineData(null, 1, "3")]
		public void DigRaidRewardChoiceIsSentAndShown(string button, int kind, string shown)
		{
			GameParameter.QuestInfoType quest = GameParameter.GetInstance().QuestInfo;
			// The quest info is filled in before the screens are made: an empty search result, and
			// an end result flagged as rewarded with 1500 coins or 3 experience items.
			quest.CaveOffenseSearch = new ApiArrowCaveOffenseSearchReceive.JSONData();
			quest.CaveOffenseResult = new ApiArrowCaveOffenseEndReceive.JSONData();
			quest.CaveOffenseResult.rewardFlag = 1;
			quest.CaveOffenseResult.rewardMoneyNum = 1500;
			quest.CaveOffenseResult.rewardExpItemNum = 3;
			MenuDigBaseManger manager = MenuDigBaseManger.Instantiate();
			// Making the enemy search with this manager leads to the reward window, which is
			// awaited with a limit of 300.
			MenuDigEnemySearch.Instantiate(new MenuDigEnemySearch.Arg(null, false, 0), manager);
			Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<MenuDigStrikeReward>() != null, 300));

			MenuDigStrikeReward reward = UnityEngine.Object.FindObjectOfType<MenuDigStrikeReward>();
			reward.OnOpenEnd();
			// A null button means the window closes with no choice, and the request is then
			// expected with kind 1.
			if (button != null)
			{
				typeof(MenuDigStrikeReward).GetMethod(button).Invoke(reward, null);
			}
			reward.OnCloseEnd();
			Assert.True(waitRequest("cave/offenseReward"));
			Assert.Equal(new[] { "{\"kind\":" + kind + "}" }, sent("cave/offenseReward"));
			Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<MenuDigMissionResult>() != null, 300));
			// The result's main prize shows the chosen reward: 1500 for coins, 3 for experience.
			Assert.Equal(shown, text(UnityEngine.Object.FindObjectOfType<MenuDigMissionResult>(), "m_prize_main"));
			// The stored end result is cleared once the reward has been claimed.
			Assert.Null(quest.CaveOffenseResult);
			Assert.Empty(m_errors);
		}
	}
}
