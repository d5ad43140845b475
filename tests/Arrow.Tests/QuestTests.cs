/*
 * Plays story scenes, the quest map, quest info, ticket skips, challenge quests and the result
 * screens against a game server fed from ServerData/Quests. Requests are logged to m_log, and
 * every log line goes to m_errors. The constructor writes master.json into the device's master
 * data cache before booting, registers a Battle scene that only sets m_battle_loaded, and sets
 * stamina to 10 for the cost checks. Helpers open screens as the game does and raise animation-end
 * events by hand, reading private fields by reflection. The rule tests then vary one input each:
 * stars, stamina, battle type or played state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Menu.Quest;
using Dalmeria.Arrow.Menu.QuestInfo;
using Dalmeria.Arrow.Battle;
using Dalmeria.Arrow.Menu.ChallengeQuest;
using Dalmeria.Arrow.Menu.Teaming;
using Dalmeria.Arrow.Menu.Result;
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using GameServer;
using Xunit;

namespace Arrow.Tests
{
	/// <summary>
	/// Story scenes and quests as the program joins them: CheckResident makes the resident
	/// managers; the scene player, quest map, quest info and result screens are opened as the game opens
	/// them, with the game server stand-in answering from tests/Arrow.Tests/ServerData/Quests (master data
	/// from its master.json, as cached on the device). Then the rules those jobs rest on.
	/// </summary>
	public class QuestTests : IDisposable
	{
		private readonly GameServerStandIn m_server = new GameServerStandIn();
		/// <summary>
		/// Shared with the server; read through requests(), which copies it under a lock.
		/// </summary>
		private readonly List<string> m_log = new List<string>();
		/// <summary>
		/// Every log line lands here, not only exceptions, so Assert.Empty fails on any log output.
		/// </summary>
		private readonly List<string> m_errors = new List<string>();
		/// <summary>
		/// Set true by the callback registered as the Battle scene; the start tests wait on it.
		/// </summary>
		private bool m_battle_loaded;

		public QuestTests()
		{
			TestWorld.NewDevice("quests");
			EngineHost.LogHandler = text => m_errors.Add(text);
			string data = Path.Combine(AppContext.BaseDirectory, "ServerData", "Quests");
			// Written before the server starts and the boot runs, so the boot finds master data
			// already cached on the device.
			FileIO.WriteFileString(GameConstParameter.CACHE_FILE_NAME, File.ReadAllText(Path.Combine(data, "master.json")));
			TestWorld.StartServer(m_server, data, m_log);
			// With Battle registered as a callback, a battle start only flips m_battle_loaded.
			EngineHost.RegisterScene("Battle", () => m_battle_loaded = true);
			TestWorld.Boot();
			// The resident scenario assets are requested and given two frames before any story
			// scene plays.
			AssetCacheManager.RequestLoad(AssetCacheManager.GroupID.NONE, "Adventure/ScenarioResident");
			EngineHost.RunFrames(2);
			// Stamina 10 is the budget the start and skip checks measure against, with a stage
			// costing 6.
			GameParameter.GetInstance().UserInfo.Stamina = 10;
		}

		public void Dispose()
		{
			TestWorld.Stop(m_server);
			// The persistent data path moves to a new folder named with a Guid in "N" format (32
			// hex digits, no hyphens), so later writes go to a new place.
			EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "arrow-quests-" + Guid.NewGuid().ToString("N"));
		}

		/// <summary>The typed part of the message plate (the rest is written in a clear colour).</summary>
		private static string typed(AdventureManager adv)
		{
			// For "abc<color=#00000000>def" this returns "abc"; without the tag, the whole text
			// counts as typed.
			string text = adv.transform.Find("m_message_plate").GetComponent<Text>().text;
			int hidden = text.IndexOf("<color=#00000000>");
			return hidden < 0 ? text : text.Substring(0, hidden);
		}

		[Fact]
		public void StorySceneTypesItsPagesAndIsMarkedPlayed()
		{
			AdventureManager adv = AdventureManager.Instantiate(AdventureManager.Type.OUTLINE);
			bool ended = false;
			adv.EndEvent.AddListener(() => ended = true);

			// Each of the three pages is sampled 10 frames in and again 60 frames later; the typed
			// text must grow between the two samples.
			adv.StartPlay("100100", AdventureSituation.TimingType.CHAPTER_START);
			var pages = new List<string>();
			var names = new List<string>();
			for (int i = 0; i < 3; i++)
			{
				EngineHost.RunFrames(10);
				string start = typed(adv);
				EngineHost.RunFrames(60);
				Assert.True(start.Length < typed(adv).Length);
				pages.Add(typed(adv));
				// Records "left/right" name plates, adding " L" or " R" when that side's animator
				// has IsVisible set.
				names.Add(adv.transform.Find("m_name_plate_left").GetComponent<Text>().text + "/" + adv.transform.Find("m_name_plate_right").GetComponent<Text>().text
					+ (adv.transform.Find("m_left_character").GetComponent<Animator>().GetBool("IsVisible") ? " L" : "")
					+ (adv.transform.Find("m_right_character").GetComponent<Animator>().GetBool("IsVisible") ? " R" : ""));
				// Moves to the next page; after the third page and five frames the scene has ended
				// and is recorded as played.
				adv.AdvanceMessageDisplay();
			}
			EngineHost.RunFrames(5);

			Assert.Equal(new[] { "ここから旅が始まる。", "準備はいいか？", "行こう。" }, pages);
			Assert.Equal(new[] { "主人公/ L", "主人公/案内人 L R", "主人公/案内人 L R" }, names);
			Assert.True(ended);
			Assert.False(adv.IsPlaying);
			Assert.True(AdventureManager.IsPlayedOnce("100100", AdventureSituation.TimingType.CHAPTER_START, false));
			Assert.Empty(m_errors);
		}

		/// <summary>
		/// Which situation plays a story scene: normal quests with that situation in the index; once played,
		/// only with the replay option on.
		/// </summary>
		[Theory]
		[InlineData("100100", AdventureSituation.TimingType.CHAPTER_START, false, false, true)]
		[InlineData("100100", AdventureSituation.TimingType.CHAPTER_START, true, false, false)]
		[InlineData("100100", AdventureSituation.TimingType.CHAPTER_START, true, true, true)]
		[InlineData("100100", AdventureSituation.TimingType.CHAPTER_END, false, false, false)]
		[InlineData("200100", AdventureSituation.TimingType.CHAPTER_START, false, false, false)]
		[InlineData("100101", AdventureSituation.TimingType.CHAPTER_START, false, false, false)]
		public void StorySceneIsNeededOnlyForItsSituation(string quest_id, AdventureSituation.TimingType timing, bool played, bool every_time, bool expected)
		{
			AdventureManager adv = AdventureManager.Instantiate(AdventureManager.Type.OUTLINE);
			// The replay option: with it on, a scene already played is needed again.
			SaveData.GetInstance().EveryTimeScenarioPlay = every_time;
			if (played)
			{
				// Substring(1) drops the first character, so "100100" is stored as played under
				// "00100" with "S".
				SaveData.GetInstance().AddPlayedAdventureScenario(quest_id.Substring(1), "S");
			}

			// Only 100100 at CHAPTER_START is needed; CHAPTER_END, 200100 and 100101 are not.
			Assert.Equal(expected, adv.IsNeedPlay(quest_id, timing));
		}

		private List<string> requests()
		{
			// Returns a copy taken under the log's lock, so callers can search it while entries
			// may still be added.
			lock (m_log) { return m_log.ToList(); }
		}

		private static object field(object target, string name)
		{
			// Reads a private instance field by name; an unknown name makes GetField return null,
			// and GetValue then throws NullReferenceException.
			return target.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(target);
		}

		/// <summary>The quest map as Home opens it, its window opened (the animation event); first_star: the
		/// stars of the area's first stage as quest/status gave them.</summary>
		private MenuQuestList openQuestMap(int first_star = 0)
		{
			MenuQuestManager.Instantiate();
			Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<MenuQuestList>() != null, 300), "no quest list");
			MenuQuestList list = UnityEngine.Object.FindObjectOfType<MenuQuestList>();
			// The star is written only once the list exists and quest/status data fills QuestInfo.
			// Two frames pass before OnOpenEnd, the opening animation event raised by hand, and
			// ten more let rows and scenes start.
			GameParameter.GetInstance().QuestInfo.QuestNormalAreaData.areas[0].stages[0].star = first_star;
			EngineHost.RunFrames(2);
			list.OnOpenEnd();
			EngineHost.RunFrames(10);
			return list;
		}

		[Fact]
		public void QuestMapListsTheAreaAndPlaysTheChapterStartScene()
		{
			MenuQuestList list = openQuestMap();

			// m_list is private, so rows are found under it by reflection; only stage 100102 is
			// listed.
			MenuQuestListRow[] rows = ((Transform)field(list, "m_list")).GetComponentsInChildren<MenuQuestListRow>();
			Assert.Equal(new[] { 100102 }, rows.Select(x => x.StageId));
			Assert.Contains(requests(), x => x.Contains("quest/status"));
			AdventureManager adv = UnityEngine.Object.FindObjectOfType<AdventureManager>();
			// Opening the map started the chapter start scene, which is still playing.
			Assert.True(adv.IsPlaying);
			// its first page's voice, from the bank loaded before it plays
			Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectsOfType<AudioSource>().Any(x => x.isPlaying && x.clip.name == "jvo_a001_001"), 60), "no voice");

			// The row's click opens quest info and sets QuestId to the row's stage.
			rows[0].OnPointerClick();
			EngineHost.RunFrames(2);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<MenuQuestInfoManager>());
			Assert.Equal(100102, GameParameter.GetInstance().QuestInfo.QuestId);
		}

		/// <summary>Picks stage 100102 on the quest map (the row's button).</summary>
		private MenuQuestInfoManager openQuestInfo()
		{
			MenuQuestList list = openQuestMap();
			((Transform)field(list, "m_list")).GetComponentsInChildren<MenuQuestListRow>()[0].OnPointerClick();
			EngineHost.RunFrames(2);
			return UnityEngine.Object.FindObjectOfType<MenuQuestInfoManager>();
		}

		private static int count<T>(Component root, string child) where T : Component
		{
			// Counts T components under the named child, that child included; a missing path makes
			// Find return null, and the call then throws.
			return root.transform.Find(child).GetComponentsInChildren<T>().Length;
		}

		[Fact]
		public void QuestInfoShowsTheStageAndStartSendsBattleStart()
		{
			MenuQuestInfoManager info = openQuestInfo();

			MenuQuestInfoObjects objects = info.GetComponentInChildren<MenuQuestInfoObjects>();
			// The title number, a stamina cost of 6, two enemies and one drop are shown, and the
			// clear mark is active.
			Assert.Equal("1-1", objects.transform.Find("m_title_number_text").GetComponent<Text>().text);
			Assert.Equal("6", info.transform.Find("m_stamina_text").GetComponent<Text>().text);
			Assert.Equal(2, info.transform.Find("m_enemies").GetComponentsInChildren<MenuQuestInfoEnemyIcon>().Length);
			Assert.Single(info.transform.Find("m_item_icon_root").GetComponentsInChildren<MenuQuestInfoItemIcon>());
			Assert.True(objects.transform.Find("m_skip_mode_panel/m_clear_symbol").gameObject.activeSelf);

			// With 10 stamina, OnNext starts the battle. The battle/start request carries battleId
			// 100102 and 10000201, and the reply's transaction id "quest-1" is stored.
			info.OnNext();
			Assert.True(EngineHost.RunUntil(() => m_battle_loaded, 300), "no Battle scene");
			Assert.Contains(requests(), x => x.Contains("battle/start") && x.Contains("\"battleId\":100102") && x.Contains("10000201"));
			Assert.Equal("quest-1", GameParameter.GetInstance().QuestInfo.BattleStartData.transactionId);
			// the window goes with the scene change; after the result Home reopens the quest map
			Assert.Null(UnityEngine.Object.FindObjectOfType<MenuQuestInfoManager>());
			Assert.Equal("Quest", GameParameter.GetInstance().OpenHomeWindow);
		}
	
		[Fact]
		public void SkipWithATicketShowsTheRaidResult()
		{
			MenuQuestInfoManager info = openQuestInfo();
			MenuQuestInfoSkipTicket skip = info.GetComponentInChildren<MenuQuestInfoSkipTicket>();
			bool skipped = false;
			// skipped becomes true only when the finished result is SKIP.
			skip.OnFinished.AddListener(x => skipped = x == MenuQuestInfoSkipTicket.ResultType.SKIP);

			// A one-ticket skip opens the raid result window; its OnOpenEnd is raised by hand and
			// the main panel is awaited.
			skip.OnSkipButton(1);
			MenuResultRaidWindow raid = UnityEngine.Object.FindObjectOfType<MenuResultRaidWindow>();
			raid.GetComponent<BaseWindow>().OnOpenEnd();
			Assert.True(EngineHost.RunUntil(() => raid.transform.Find("m_main_panel").gameObject.activeSelf, 300), "no result");
			EngineHost.RunFrames(5);

			// The skip request carries num 1. The exp and gold lines show +12 and +200, OK reports
			// SKIP, and the ticket count reads 4.
			Assert.Contains(requests(), x => x.Contains("battle/skip") && x.Contains("\"num\":1"));
			Assert.Equal("経験値 +12", raid.transform.Find("m_team_exp").GetComponent<Text>().text);
			Assert.Equal("ゴールド +200", raid.transform.Find("m_team_money").GetComponent<Text>().text);
			raid.OnOK();
			Assert.True(skipped);
			Assert.Equal(4, GameParameter.GetInstance().QuestInfo.SkipTicketNum);
		}
	
		[Fact]
		public void ChallengeQuestInfoShowsTheBossAndChecksStamina()
		{
			// With stamina 7, OnNext stops at a message box and never opens the teaming screen.
			GameParameter.GetInstance().UserInfo.Stamina = 7;

			MenuChallengeQuestInfo info = MenuChallengeQuestInfo.Instantiate(400101);
			EngineHost.RunFrame();

			Assert.Equal("岩窟の番人", info.transform.Find("m_boss_name_text").GetComponent<Text>().text);
			Assert.Equal("番人を倒して宝を手に入れよう。", info.transform.Find("m_abstract_text").GetComponent<Text>().text);
			Assert.Single(info.transform.Find("m_item_icon_root").GetComponentsInChildren<MenuQuestInfoItemIcon>());
			info.OnNext();
			EngineHost.RunFrames(2);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<MessageBox>());
			Assert.Null(UnityEngine.Object.FindObjectOfType<MenuTeamingManager>());
		}

		[Fact]
		public void ChallengeQuestOpensTheMainPanelOnTheOpenBossAndTheSchedule()
		{
			// as Home's challenge quest icon boots its content
			GameObject root = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Menu/ChallengeQuest/Prefabs/MenuChallengeQuest"));
			Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<MenuChallengeQuestSchedule>() != null, 300), "no challenge quest");

			Assert.Contains(requests(), x => x.Contains("portal/status"));
			EngineHost.RunFrame();
			MenuChallengeQuestMain main = root.GetComponentInChildren<MenuChallengeQuestMain>();
			// m_arg is private, so its unit id is read by reflection.
			Assert.Equal(20000002, ((MenuChallengeQuestMain.Arg)field(main, "m_arg")).UnitId);
			Assert.Equal(20000100, main.GetComponentInChildren<MenuChallengeQuestSchedule>().BossId);
			// Stamina shows 10, the value the constructor set, and chances show 0.
			Assert.Equal(new[] { "10", "0", "岩窟の番人" }, new[] { "m_stamina_val_text", "m_chance_val_text", "m_boss_name_text" }.Select(x => main.transform.Find(x).GetComponent<Text>().text));
			Assert.StartsWith("次のボスまで残り", main.transform.Find("m_boss_timer_text").GetComponent<Text>().text);
			Assert.Equal(20010001, main.transform.Find("m_reward_list_parent").GetComponentInChildren<CharIcon>().IconId);

			// The start button opens challenge quest info for the same boss.
			main.QuestStartButtonClicked();
			Assert.Equal("岩窟の番人", UnityEngine.Object.FindObjectOfType<MenuChallengeQuestInfo>().transform.Find("m_boss_name_text").GetComponent<Text>().text);
			Assert.Empty(m_errors);
		}

		/// <summary>The result of a cleared stage as the battle hands it over.</summary>
		private static void battleResult(BattleSystemManager.SystemType type)
		{
			GameParameter gp = GameParameter.GetInstance();
			// Stage 100102 is the cleared quest and unit 10000101 is owned at level 1 with 50 exp.
			// The result gives 3 stars, 30 team exp, 500 money, 60 hero exp and two of item
			// 20010001, the numbers the result screens must show.
			gp.QuestInfo.QuestId = 100102;
			gp.UserInfo.Units[10000101] = new GameParameter.UserInfoType.UnitType { Level = 1, Exp = 50, EvolveLv = 1 };
			GameParameter.ResultInfoType result = new GameParameter.ResultInfoType();
			result.BattleType = type;
			result.StarNum = 3;
			result.TeamExp = 30;
			result.Money = 500;
			result.HeroExp = 60;
			// One active character that dealt 120 damage, so one character panel is expected.
			result.PlyayerCharas.Add(new GameParameter.ResultInfoType.PlayerCharaType { id = 10000101, level = 1, active = true, gave_damage = 120 });
			result.GetItems.Add(new GameParameter.ResultInfoType.ItemType { id = 20010001, num = 2 });
			gp.ResultInfo = result;
		}

		[Fact]
		public void WinScreenShowsStarsDropsExpAndUnits()
		{
			battleResult(BattleSystemManager.SystemType.NORMAL);

			MenuResultWinManager win = MenuResultWinManager.Instantiate(new MenuResultWinManager.Arg().SetType(BattleSystemManager.SystemType.NORMAL));
			EngineHost.RunFrames(5);

			Assert.True(win.transform.Find("m_panel_win").gameObject.activeSelf);
			// StarNum 3 puts the rank animator in ResultCleaRank3, and TeamExp 30 and Money 500
			// appear as +30 and +500.
			Assert.True(win.transform.Find("m_animator_panel_normal_rank").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ResultCleaRank3"));
			Assert.Equal("経験値 +30", win.transform.Find("m_team_exp").GetComponent<Text>().text);
			Assert.Equal("ゴールド +500", win.transform.Find("m_team_money").GetComponent<Text>().text);
			Assert.Single(win.GetComponentsInChildren<MenuResultCharaInfo>());
			// The first drop icon shows item 20010001 with count 2; retry is offered after a
			// normal battle.
			CharIcon drop = win.transform.Find("m_item_list/ItemIcon_00").GetComponent<CharIcon>();
			Assert.Equal(20010001, drop.IconId);
			Assert.Equal(2, drop.OwnedCount);
			Assert.True(win.transform.Find("m_button_retry").gameObject.activeSelf);
		}
	
		[Fact]
		public void LoseScreenShowsTipsAndTakesNext()
		{
			battleResult(BattleSystemManager.SystemType.NORMAL);

			// Same result, but the lose screen shows +0 exp rather than TeamExp's 30. OnOpenEnd
			// and 30 frames come before Next, which sets FinishType to NEXT.
			MenuResultLoseManager lose = MenuResultLoseManager.Instantiate(new MenuResultLoseManager.Arg { system_type = BattleSystemManager.SystemType.NORMAL });
			lose.OnOpenEnd();
			EngineHost.RunFrames(30);
			lose.OnNextButton();

			Assert.True(lose.transform.Find("m_panel_tips_1").gameObject.activeSelf);
			Assert.Equal("経験値 +0", lose.transform.Find("m_team_exp").GetComponent<Text>().text);
			Assert.Equal(MenuResultLoseManager.ResultFinishType.NEXT, lose.FinishType);
			Assert.Empty(m_errors);
		}

		[Fact]
		public void ArenaReplaySummaryShowsBothSides()
		{
			// Side 0 is the attacker at level 12 and side 1 the opponent at level 9. win 1 shows
			// Win0 and Lose1, and the single battle unit gives side 0 one icon and side 1 none.
			var replay = new ApiArrowArenaReplayListReceive.JSONDataReplayList();
			replay.attackName = "Arrows";
			replay.attackLevel = 12;
			replay.name = "Rival";
			replay.level = 9;
			replay.win = 1;
			replay.battleUnits = new List<ApiArrowArenaReplayListReceive.JSONDataReplayListBattleUnits> { new ApiArrowArenaReplayListReceive.JSONDataReplayListBattleUnits { id = 10000101, level = 5, evolveLv = 1 } };
			replay.wavesPvp = new List<ApiArrowArenaReplayListReceive.JSONDataReplayListWavesPvp>();
			GameParameter.GetInstance().ArenaReplay = new ApiArrowArenaReplayListReceive.JSONData { replayList = new List<ApiArrowArenaReplayListReceive.JSONDataReplayList> { replay } };
			// Index 0 picks the first entry of replayList.
			GameParameter.GetInstance().SelectReplayNum = 0;

			MenuResultArenaReplay summary = MenuResultArenaReplay.Instantiate(new MenuResultArenaReplay.Arg().SetDispType(MenuResultArenaReplay.DisplayType.ARENA));

			Assert.Equal(new[] { "Arrows", "Rival" }, new[] { summary.ShareInfo.PartyInfo[0].Name, summary.ShareInfo.PartyInfo[1].Name });
			Assert.Equal("Arrows", summary.transform.Find("PartyName0").GetComponent<Text>().text);
			Assert.True(summary.transform.Find("Win0").gameObject.activeSelf);
			Assert.True(summary.transform.Find("Lose1").gameObject.activeSelf);
			Assert.Single(summary.transform.Find("Characters0").GetComponentsInChildren<CharIcon>());
			Assert.Empty(summary.transform.Find("Characters1").GetComponentsInChildren<CharIcon>());
		}

		// ---- rules ----

		/// <summary>The win screen by battle type: which panels and buttons it shows.</summary>
		[Theory]
		[InlineData(BattleSystemManager.SystemType.DUNGEON, 0, "win rank")]
		[InlineData(BattleSystemManager.SystemType.ARENA, 0, "win arena")]
		[InlineData(BattleSystemManager.SystemType.RAID, 0, "win raid")]
		[InlineData(BattleSystemManager.SystemType.RAID, 100, "finish raid")]
		public void WinScreenBranchesByBattleType(BattleSystemManager.SystemType type, int raid_hp, string expected)
		{
			// DUNGEON shows win and rank without retry, and ARENA shows win and arena. RAID with
			// the enemy at 0 of 100 HP shows win and raid, but at 100 of 100 it shows finish and
			// raid.
			battleResult(type);
			GameParameter.GetInstance().ResultInfo.RaidEnemyHp = raid_hp;
			GameParameter.GetInstance().ResultInfo.RaidEnemyHpMax = 100;
			GameParameter.GetInstance().ResultInfo.EnemyCharas.Add(new GameParameter.ResultInfoType.EnemyCharaType { id = 20000200, level = 5 });

			MenuResultWinManager win = MenuResultWinManager.Instantiate(new MenuResultWinManager.Arg().SetType(type));
			var shown = new List<string>();
			foreach (string panel in new[] { "win", "finish", "rank", "arena", "raid", "retry" })
			{
				// Panel names map to object paths: rank to m_panel_normal_rank, arena to
				// m_panel_arena_rank, retry to m_button_retry, and the rest to m_panel_ plus the
				// name. Shown panels are joined in this fixed order, for example "win rank".
				string path = panel == "rank" ? "m_panel_normal_rank" : panel == "arena" ? "m_panel_arena_rank" : panel == "retry" ? "m_button_retry" : "m_panel_" + panel;
				if (win.transform.Find(path).gameObject.activeSelf)
				{
					shown.Add(panel);
				}
			}
			Assert.Equal(expected, string.Join(" ", shown));
		}
	
		/// <summary>Opens quest info for a stage (100102: the area's boss stage, with the given stars), as the inventory's stage list does.</summary>
		private static MenuQuestInfoManager questInfoWithStars(int star, int quest_id = 100102)
		{
			// Reads ServerData/Quests/quest/status.json, parses its param object and sets the
			// second stage's stars. It then fills QuestInfo directly and opens quest info without
			// the map or any request.
			string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ServerData", "Quests", "quest", "status.json"));
			var status = ApiArrowQuestStatusReceive.JSONData.Parse(Boomlagoon.JSON.JSONObject.Parse(text)["param"].Obj);
			status.areas[0].stages[1].star = star;
			GameParameter.QuestInfoType qi = GameParameter.GetInstance().QuestInfo;
			qi.QuestNormalAreaData = status;
			qi.UnitsId = status.unitIds;
			qi.SkipTicketNum = status.skip;
			qi.QuestId = quest_id;
			return MenuQuestInfoManager.InstantiateQuest();
		}

		/// <summary>A story stage's info shows its story icons, and its stamina, enemies and drops.</summary>
		[Fact]
		public void StoryStageInfoShowsItsStaminaEnemiesAndDrops()
		{
			// 100101 is a story stage: its ADV objects are shown and it costs 0 stamina.
			MenuQuestInfoManager info = questInfoWithStars(3, 100101);

			Assert.True(info.transform.Find("m_objects/m_ADV_objects").gameObject.activeSelf);
			Assert.Equal("0", info.transform.Find("m_stamina_text").GetComponent<Text>().text);
			Assert.Single(info.transform.Find("m_enemies").GetComponentsInChildren<MenuQuestInfoEnemyIcon>());
			Assert.Single(info.transform.Find("m_item_icon_root").GetComponentsInChildren<MenuQuestInfoItemIcon>());
			Assert.Empty(m_errors);
		}

		/// <summary>Skips are checked against the stage's stamina (6 a skip; the player has 10): two ask to recover and send nothing.</summary>
		[Fact]
		public void SkipsBeyondTheStaminaAskToRecoverAndSendNothing()
		{
			MenuQuestInfoManager info = questInfoWithStars(3);

			// Two skips at 6 each need 12 stamina, more than the player's 10, so a message box
			// asks to recover and no battle/skip request is sent.
			info.transform.Find("m_objects/m_skip_mode_panel").GetComponent<MenuQuestInfoSkipTicket>().OnSkipButton(2);
			EngineHost.RunFrames(5);

			Assert.Equal(LocalizeTable.GetText("QUEST_INFO_NO_STAMINA_NOTICE"), UnityEngine.Object.FindObjectOfType<MessageBox>().Message);
			Assert.DoesNotContain(requests(), x => x.Contains("battle/skip"));
		}

		/// <summary>Clear rank: only a three-star clear shows the clear mark and lets tickets skip the stage.</summary>
		[Theory]
		[InlineData(3, true, true)]
		[InlineData(2, false, false)]
		public void ClearRankOfThreeStarsOpensSkipping(int star, bool clear_mark, bool can_skip)
		{
			MenuQuestInfoManager info = questInfoWithStars(star);
			Transform panel = info.GetComponentInChildren<MenuQuestInfoObjects>().transform.Find("m_skip_mode_panel");

			// The clear and unclear symbols show opposite states, and the max skip button is
			// interactable only in the 3-star case.
			Assert.Equal(clear_mark, panel.Find("m_clear_symbol").gameObject.activeSelf);
			Assert.Equal(!clear_mark, panel.Find("m_unclear_symbol").gameObject.activeSelf);
			Assert.Equal(can_skip, panel.Find("m_max_skip_button").GetComponent<Button>().interactable);
		}

		/// <summary>Stamina check: the stage's cost (6) is enough; less asks to recover and sends nothing.</summary>
		[Theory]
		[InlineData(6, true)]
		[InlineData(5, false)]
		public void StartNeedsTheStagesStamina(int stamina, bool starts)
		{
			MenuQuestInfoManager info = questInfoWithStars(3);
			// Stamina changes after the window opened, and 6 starts while 5 does not, so the check
			// is made at OnNext.
			GameParameter.GetInstance().UserInfo.Stamina = stamina;

			info.OnNext();
			// The return value is ignored: when the start is refused, this simply runs 60 frames
			// before the asserts.
			EngineHost.RunUntil(() => m_battle_loaded, 60);

			Assert.Equal(starts, m_battle_loaded);
			Assert.Equal(starts, requests().Any(x => x.Contains("battle/start")));
			Assert.Equal(!starts, UnityEngine.Object.FindObjectOfType<MessageBox>() != null);
		}
	
		/// <summary>The chapter-end scene plays once every stage of the area is cleared (its start scene already seen).</summary>
		[Theory]
		[InlineData(3, true)]
		[InlineData(0, false)]
		public void ChapterEndScenePlaysWhenTheAreaIsCleared(int first_star, bool plays)
		{
			// Marks 100100's start scene as played (the key drops the first digit, as in the
			// situation test), so the start scene does not play on the map.
			SaveData.GetInstance().AddPlayedAdventureScenario("00100", "S");

			// Three stars on the first stage let the end scene play; zero stars leave no scene
			// playing.
			openQuestMap(first_star);

			Assert.Equal(plays, UnityEngine.Object.FindObjectOfType<AdventureManager>().IsPlaying);
		}
	}
}
