using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Arrow.Host;
using Dalmeria.Arrow;
using Dalmeria.Arrow.Battle;
using Dalmeria.Arrow.Battle.Hud;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using GameServer;
using UnityEngine;
using Xunit;

namespace Arrow.Tests
{
	/// <summary>
	/// Battle through the host's battle scenes, started from the battle/start data in
	/// GameParameter.QuestInfo with master unit data from cp.dat; battle/end goes to the server stand-in.
	/// Then the rules: damage and critical, targeting by area, wave end and win/lose, seeded replays.
	/// </summary>
	public class BattleTests : IDisposable
	{
		private readonly GameServerStandIn m_server = new GameServerStandIn();
		private readonly List<string> m_log = new List<string>();
		/// <summary>
		/// Everything the host logs. Several tests end by asserting that no line holds "Exception",
		/// so an error thrown inside a frame fails the test even when the battle still reaches its
		/// end.
		/// </summary>
		private readonly List<string> m_errors = new List<string>();

		// two units (101: front, 102: back), an enemy (900) and a quick one (901: avoids half the hits)
		private const string MASTER = "{\"version\":[{\"name\":\"parameter\",\"version\":3}],\"parameter\":{\"unit_data\":{"
			+ "\"1\":{\"id\":\"1\",\"unitid\":101,\"name\":\"A\",\"power\":10,\"intellect\":5,\"speed\":20,\"powerRate\":100,\"unitType\":2,\"battlerType\":0,\"unitSubType\":[],\"base\":[500,50,40,20,20]},"
			+ "\"2\":{\"id\":\"2\",\"unitid\":102,\"name\":\"B\",\"power\":5,\"intellect\":10,\"speed\":10,\"unitType\":1,\"battlerType\":2,\"unitSubType\":[],\"base\":[300,20,60,10,30]},"
			+ "\"3\":{\"id\":\"3\",\"unitid\":900,\"name\":\"E\",\"power\":5,\"intellect\":5,\"speed\":5,\"unitType\":0,\"battlerType\":0,\"unitSubType\":[],\"base\":[200,30,30,10,10]},"
			+ "\"4\":{\"id\":\"4\",\"unitid\":901,\"name\":\"F\",\"power\":5,\"intellect\":5,\"speed\":1000,\"unitType\":0,\"battlerType\":0,\"unitSubType\":[],\"base\":[200,30,30,10,10]}},"
			// 101's skills: a PK active (x2.5, 40 + 10 a level) and a physical passive (x1.5)
			+ "\"skill_data\":{\"60101001\":{\"id\":\"60101001\",\"unitId\":101,\"skillType\":1,\"kind\":1,\"effectId\":[0],\"skillPowerBase\":40,\"skillPowerRate\":10,\"attackPowerRate\":250,\"attenuate\":0,\"counterRate\":100,\"lastPowerRate\":100,\"subParam\":0},"
			+ "\"60101002\":{\"id\":\"60101002\",\"unitId\":101,\"skillType\":2,\"kind\":0,\"effectId\":[0],\"skillPowerBase\":0,\"skillPowerRate\":0,\"attackPowerRate\":150,\"attenuate\":0,\"counterRate\":100,\"lastPowerRate\":100,\"subParam\":0}}}}";

		/// <summary>
		/// The steps run in order, each leaning on the one before: the world is reset, then paths
		/// and data are set, then the server starts, and only then are scenes registered.
		/// </summary>
		public BattleTests()
		{
			// Clears the single global world left by the previous test. This comes first because
			// every later step creates objects or data inside it.
			EngineHost.Reset();
			// A fixed seed makes the damage numbers, the wave outcomes and the arena seed asserted
			// below repeat on every run.
			UnityEngine.Random.InitState(1);	// the battle's seed
			// a replay (or a kind of battle) asked for by another test's menu whose battle scene never came
			typeof(BattleSystemManager).GetField("s_replay", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
			// The system type is set through a static method, so a kind set by
			// ABattleOfAKindEndsWithItsOwnRequest would otherwise carry into the next test's
			// Battle scene.
			BattleSystemManager.SetSystemType(BattleSystemManager.SystemType.NORMAL);
			// A GUID in "N" format (32 hex digits, no dashes) gives each test its own directory,
			// so option files and the cache file written by one test are never read by another.
			EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "arrow-net-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(EngineHost.PersistentDataPath);
			// Drops save data held from an earlier test. Two tests call this again mid-test so
			// that the next battle reads the option file anew.
			TestWorld.ForgetSaveData();
			// Collects the host's log into m_errors under its lock, the same way the server's log
			// is collected into m_log below.
			EngineHost.LogHandler = x => { lock (m_errors) { m_errors.Add(x); } };
			// The master data the battle code reads: units 101, 102, 900 and 901, and 101's two
			// skills. It must be on disk before any scene loads.
			FileIO.WriteFileString(GameConstParameter.CACHE_FILE_NAME, MASTER);
			m_server.Log = x => { lock (m_log) { m_log.Add(x); } };
			m_server.Start(Path.Combine(AppContext.BaseDirectory, "ServerData"));
			EngineHost.ServerUrl = m_server.Url;
			Scenes.Register();
		}

		public void Dispose()
		{
			m_server.Stop();
			EngineHost.ServerUrl = null;
			EngineHost.LogHandler = null;
		}

		/// <summary>
		/// Builds battle/start data with transaction "T-1", which the end requests are checked to
		/// echo. The player side is units 101 and 102 at level 3, and only 101 has skills: active
		/// at level 2 and passive 1. One wave is built per count, each with one level-1 unit 900.
		/// For pvp, three grand arena matches and one arena rival are added. The arena scenes pass
		/// 0 waves, so their waves list stays empty.
		/// </summary>
		private static ApiArrowBattleStartReceive.JSONData startData(int waves, bool pvp = false, int rival_id = 900)
		{
			var data = new ApiArrowBattleStartReceive.JSONData();
			data.transactionId = "T-1";
			data.battleUnits = new List<ApiArrowBattleStartReceive.JSONDataBattleUnits>();
			foreach (int id in new[] { 101, 102 })
			{
				var unit = new ApiArrowBattleStartReceive.JSONDataBattleUnits();
				unit.id = id;
				unit.level = 3;
				unit.grownParams = new List<int>();
				// Only 101 gets skillParams, so 102 has no passive.
				// PassiveSkill_AUnitWithAPassiveUsesItAmongItsActions relies on that.
				if (id == 101)
				{
					// active skill level 2, passive 1 learned
					unit.skillParams = new ApiArrowBattleStartReceive.JSONDataBattleUnitsSkillParams { attack = new List<int>(), active = new List<int> { 2 }, passive0001 = new List<int> { 1 }, passive0002 = new List<int>(), passive0003 = new List<int>() };
				}
				data.battleUnits.Add(unit);
			}
			data.waves = new List<ApiArrowBattleStartReceive.JSONDataWaves>();
			for (int w = 0; w < waves; w++)
			{
				var wave = new ApiArrowBattleStartReceive.JSONDataWaves();
				// Only the last wave is the boss wave. With waves 2, wave 0 gets boss 0 and wave 1
				// gets boss 1; with waves 1, the single wave is the boss wave.
				wave.boss = (w == waves - 1) ? 1 : 0;
				var enemy = new ApiArrowBattleStartReceive.JSONDataWavesEnemies();
				enemy.id = 900;
				enemy.level = 1;
				enemy.grownParams = new List<int>();
				wave.enemies = new List<ApiArrowBattleStartReceive.JSONDataWavesEnemies> { enemy };
				data.waves.Add(wave);
			}
			data.wavesPvp = new List<ApiArrowBattleStartReceive.JSONDataWavesPvp>();
			// These one-element grand arena lists are built for every battle; only a pvp call
			// fills their team lists below.
			data.grandArenaBattleUnits = new List<ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnits> { new ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnits() };
			data.grandArenaBattleUnits[0].teams = new List<ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnitsTeams>();
			data.grandArenaWavesPvp = new List<ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvp> { new ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvp() };
			data.grandArenaWavesPvp[0].teams = new List<ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvpTeams>();
			// The pvp test in the loop condition makes the loop run zero times for a quest.
			for (int match = 0; pvp && match < 3; match++)
			{
				var team = new ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnitsTeams();
				// The player team alternates with the match: 101 + 0 % 2 = 101, 101 + 1 % 2 = 102,
				// 101 + 2 % 2 = 101. GrandArena_TeamAfterTeamUntilTwoWins checks for 102 in the
				// second match.
				team.units = new List<ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnitsTeamsUnits> { new ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnitsTeamsUnits { id = 101 + match % 2, level = 3, grownParams = new List<int>() } };
				data.grandArenaBattleUnits[0].teams.Add(team);
				var rivals = new ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvpTeams();
				// Every match's rival is unit 900 at level 1.
				rivals.units = new List<ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvpTeamsUnits> { new ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvpTeamsUnits { id = 900, level = 1, grownParams = new List<int>() } };
				data.grandArenaWavesPvp[0].teams.Add(rivals);
			}
			// The single arena rival. rival_id lets the replay test pick 901, whose speed of 1000
			// makes it avoid half the hits.
			if (pvp)
			{
				var rival = new ApiArrowBattleStartReceive.JSONDataWavesPvp();
				rival.id = rival_id;
				rival.level = 1;
				rival.grownParams = new List<int>();
				data.wavesPvp.Add(rival);
			}
			return data;
		}

		/// <summary>Loads a battle scene with the start data and runs until the battle is in play.</summary>
		private BattleSystemManager startBattle(string scene, int waves, long quest_id = 100102, bool pvp = false, int rival_id = 900)
		{
			new GameObject("Scene").AddComponent<CheckResident>();
			EngineHost.RunFrame();
			// the resident story data, as the title's download leaves it
			Dalmeria.Arrow.Utility.Asset.AssetCacheManager.RequestLoad(Dalmeria.Arrow.Utility.Asset.AssetCacheManager.GroupID.NONE, "Adventure/ScenarioResident");
			EngineHost.RunFrames(2);
			GameParameter.GetInstance().QuestInfo.QuestId = quest_id;
			GameParameter.GetInstance().QuestInfo.BattleStartData = startData(waves, pvp, rival_id);
			UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
			// RunUntil's second argument bounds how many frames it pumps. A false result fails the
			// test with the given message, and this pattern repeats throughout.
			Assert.True(EngineHost.RunUntil(() => BattleSystemManager.GetInstance() != null && BattleSystemManager.GetInstance().IsGame(), 300), "battle did not start");
			return BattleSystemManager.GetInstance();
		}

		/// <summary>
		/// Invokes the Button's onClick directly, as a tap would. A wrong path makes
		/// GameObject.Find return null and the call throw.
		/// </summary>
		private static void click(string path)
		{
			GameObject.Find(path).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		}

		/// <summary>
		/// A BattleSystemManager on an empty object in a freshly reset world, with no scene or
		/// battle. It serves the rule tests that call static or parameter methods needing a manager
		/// instance.
		/// </summary>
		private static BattleSystemManager bareManager()
		{
			EngineHost.Reset();
			return new GameObject("BattleSystem").AddComponent<BattleSystemManager>();
		}

		// ---- jobs ----

		[Fact]
		public void QuestBattleFromStartData_FightsBothWavesToAWinAndSendsBattleEnd_TheReplyFillsTheResult()
		{
			BattleSystemManager manager = startBattle("Battle", 2);
			// The battle's looping BGM must already be playing once the battle is in play.
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), x => x.isPlaying && x.clip.name == "bgm_battle_normal_loop");
			// Set after the start, so the result's money below is taken against 500.
			GameParameter.GetInstance().UserInfo.Money = 500;
			// Bonus items put into the start data after the battle began. They reach the result as
			// item 20010001 with num 2.
			GameParameter.GetInstance().QuestInfo.BattleStartData.bonusItems = new List<ApiArrowBattleStartReceive.JSONDataBonusItems> { new ApiArrowBattleStartReceive.JSONDataBonusItems { id = 20010001, num = 2 } };

			BattleCharacter[] players = manager.GetParty(false).GetCharacters();
			// Party order follows battleUnits in startData.
			Assert.Equal(new[] { 101, 102 }, players.Select(x => x.CharacterUnitID));
			// HP: base 500 + power (10 + 100% a level over 2 levels = 12) x 10
			Assert.Equal(620f, players[0].GetMaxHP());
			// 102 is the back unit, as MASTER's comment says. Rule_TargetingByArea leans on this
			// split.
			Assert.Equal(GameParameter.CharacterParam.AreaType.BACK, players[1].AreaType);
			// One enemy per wave, as startData builds it.
			Assert.Single(manager.GetParty(true).GetCharacters());

			// the first wave's enemy falls: the next button brings the second
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("BattleHud/Next") != null, 3000), "no next button");
			click("BattleHud/Next");
			// Up to 3000 frames for the second wave to fall and battle/end to be sent.
			Assert.True(EngineHost.RunUntil(() => m_log.Any(x => x.Contains("battle/end")), 3000), "no battle/end");
			Assert.True(manager.IsWin());
			// Wave numbers count from zero: with 2 waves, the last wave is number 1.
			Assert.Equal(1, manager.StageWaveNo);
			// The player side took hits over both waves.
			Assert.True(players[0].GetHP() < 620f);
			// no finishing blow: the user has not passed tutorial 1-1
			Assert.Contains(m_log, x => x.Contains("battle/end") && x.Contains("\"star\":3") && x.Contains("\"transactionId\":\"T-1\"") && x.Contains("\"finishBlow\":0"));
			// IsReturnedBattle is set once the reply has been handled, so ResultInfo is read only
			// after this wait.
			Assert.True(EngineHost.RunUntil(() => GameParameter.GetInstance().QuestInfo.IsReturnedBattle, 300));
			// the result screen's data: the reply's common money and team exp less what was there, drops, units
			GameParameter.ResultInfoType result = GameParameter.GetInstance().ResultInfo;
			// Stars, money and team exp in one comparison: 3 stars match the "star":3 sent above.
			Assert.Equal(new[] { 3, 200, 60 }, new[] { result.StarNum, result.Money, result.TeamExp });
			Assert.Equal(new[] { 101, 102 }, result.PlyayerCharas.Select(x => x.id));
			Assert.Equal(2, result.GetItems.Single(x => x.id == 20010001).num);
			var win = UnityEngine.Object.FindObjectOfType<Dalmeria.Arrow.Menu.Result.MenuResultWinManager>();
			// its statistics (once the win screen waits): a row per unit of each side
			win.OnOpenEnd();
			// The button is pressed again on each frame until the statistics screen exists.
			Assert.True(EngineHost.RunUntil(() => { win.OnStatisticsButton(); return UnityEngine.Object.FindObjectOfType<Dalmeria.Arrow.Menu.Result.MenuResultStatistics>() != null; }, 300), "no statistics");
			var rows = UnityEngine.Object.FindObjectOfType<Dalmeria.Arrow.Menu.Result.MenuResultStatistics>().GetComponentsInChildren<Dalmeria.Arrow.Menu.Result.MenuResultFillAmountGauge>();
			// Rows come from both sides: two player units plus however many enemies the result
			// lists.
			Assert.Equal(2 + result.EnemyCharas.Count, rows.Length);
			// On failure the message shows the first two logged errors.
			Assert.True(!m_errors.Any(x => x.Contains("Exception")), string.Join("\n", m_errors.Take(2)));
		}

		/// <summary>
		/// The result screen's buttons: a won battle's Retry, a lost one's Next (its two tips of different kinds) go
		/// Home, where the quest map reopens the stage's info on a retry; the screen goes.
		/// </summary>
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ResultRetryOrNextGoesHome(bool win)
		{
			// One wave. A win comes from the battle running on; a loss comes from a near-zero
			// timer, as in Rule_TimeUp.
			BattleSystemManager manager = startBattle("Battle", 1);
			manager.StageTimer = win ? manager.StageTimer : 0.01f;
			Dalmeria.Arrow.Menu.Result.MenuResultWinManager won = null;
			Dalmeria.Arrow.Menu.Result.MenuResultLoseManager lost = null;
			// Both screens are looked up in one condition. || short-circuits, so lost is only
			// assigned while no win screen was found, and at most one of the two is set.
			Assert.True(EngineHost.RunUntil(() => (won = UnityEngine.Object.FindObjectOfType<Dalmeria.Arrow.Menu.Result.MenuResultWinManager>()) != null
				|| (lost = UnityEngine.Object.FindObjectOfType<Dalmeria.Arrow.Menu.Result.MenuResultLoseManager>()) != null, 3000), "no result");
			Assert.Equal(win, won != null);
			if (win)
			{
				won.OnOpenEnd();
				// Retry is pressed on each frame until IsRetry reports it was taken.
				Assert.True(EngineHost.RunUntil(() => { won.OnRetryButton(); return won.IsRetry(); }, 600), "no retry");
			}
			else
			{
				// Reads a tip's text by child name. The two tips must differ, since they are of
				// different kinds.
				Func<string, string> tips = x => lost.transform.Find(x).GetComponent<UnityEngine.UI.Text>().text;
				Assert.NotEqual(tips("m_tips_title_1"), tips("m_tips_title_2"));
				lost.OnOpenEnd();
				// Two frames between the opening's end and the Next press.
				EngineHost.RunFrames(2);
				lost.OnNextButton();
			}

			Assert.True(EngineHost.RunUntil(() => SceneManager.GetSceneName() == "Home", 600), "not at Home");
			// Only the retry path marks the quest for a retry, which makes the quest map reopen
			// the stage's info.
			Assert.Equal(win, GameParameter.GetInstance().QuestInfo.IsRetry);
			// won ?? lost picks whichever screen was found. Assert.False uses the Unity Object
			// bool conversion, which is false once the object is destroyed, so this checks that
			// the screen went.
			Assert.False(won ?? (Component)lost);
		}

		[Fact]
		public void PauseMenuStopsTheBattleAndSavesTheSoundSwitch_AutoButtonUsesTheActiveSkillAndIsKeptForTheNextBattle()
		{
			BattleSystemManager manager = startBattle("Battle", 1);

			// Pause is pressed, and one frame lets it take effect before the timer is read.
			click("BattleHud/Pause");
			EngineHost.RunFrame();
			float timer = manager.StageTimer;
			EngineHost.RunFrames(30);
			Assert.True(manager.IsMenuPause());
			// Thirty paused frames leave StageTimer unchanged.
			Assert.Equal(timer, manager.StageTimer);
			float bgm = SaveData.GetInstance().AudioVolumeBgm;
			click("BattleHud/PauseMenu/Sound_bgm/Off");
			// The sound switch changes the volume in memory right away.
			Assert.Equal(0f, SaveData.GetInstance().AudioVolumeBgm);
			click("BattleHud/PauseMenu/Resume");
			// Resume writes the option file. The exact fragment "AudioVolumeBgm":0, shows the
			// switched-off value was saved.
			Assert.Contains("\"AudioVolumeBgm\":0,", FileIO.ReadFileString(SaveData.OPTION_FILENAME));
			// Restores the volume in memory only; the file keeps 0.
			SaveData.GetInstance().AudioVolumeBgm = bgm;
			EngineHost.RunFrames(30);
			Assert.False(manager.IsMenuPause());
			// After the resume, the timer runs down again.
			Assert.True(manager.StageTimer < timer);

			BattleCharacter player = manager.GetParty(false).GetCharacter(0);
			// A full gauge, so that auto mode has its active skill ready.
			player.sp = BattleCharaParam.SP_MAX;
			click("BattleHud/Auto");
			Assert.True(player.AutoMode);
			Assert.True(EngineHost.RunUntil(() => player.SequenceState == BattleCharacter.SeqState.ACTIVE, 120), "no active skill");
			// Using the active skill empties the gauge.
			Assert.Equal(0f, player.GetSP());

			// the quest kind's default is in the option file: the next battle starts in auto
			TestWorld.ForgetSaveData();
			BattleSystemManager first = manager;
			UnityEngine.SceneManagement.SceneManager.LoadScene("Battle");
			// The previous manager may still be found for a while, so the loop waits for a
			// different instance that is in play.
			Assert.True(EngineHost.RunUntil(() => (manager = BattleSystemManager.GetInstance()) != first && manager != null && manager.IsGame(), 300), "battle did not start");
			Assert.True(manager.IsAutoMode());
			Assert.True(GameObject.Find("BattleHud/Auto/AutoImage").activeSelf);
		}

		[Fact]
		public void ManualActiveSkill_ATapWithAFullGaugeUsesItsSkillDataAndGaugeThenTheBattleGoesOn()
		{
			BattleSystemManager manager = startBattle("Battle", 1);
			BattleCharacter player = manager.GetParty(false).GetCharacter(0);
			BattleCharacter enemy = manager.GetParty(true).GetCharacter(0);
			UnityEngine.UI.Button icon = BattleHud.GetInstance().chara_state.icons[0].chara_icon.GetComponent<UnityEngine.UI.Button>();

			// a tap while the gauge is short is dropped, not kept for later
			player.SetSP(BattleCharaParam.SP_MAX - 1f);
			player.DemoNotAddSP = true;
			icon.onClick.Invoke();
			EngineHost.RunFrame();
			player.DemoNotAddSP = false;
			player.SetSP(BattleCharaParam.SP_MAX);
			// With the gauge now full, 60 frames without the active skill show the earlier tap was
			// dropped and not queued.
			Assert.False(EngineHost.RunUntil(() => player.SequenceState == BattleCharacter.SeqState.ACTIVE, 60));

			icon.onClick.Invoke();
			Assert.True(EngineHost.RunUntil(() => player.SequenceState == BattleCharacter.SeqState.ACTIVE, 60), "no active skill");
			Assert.Equal(0f, player.GetSP());
			// PK x2.5 of 45 + 40 + 10 x level 2, against PK defence 12.5
			BattleAtkParam skill = player.GetCurrentAttackParam();
			Assert.Equal(BattleSkillParam.AttackAttr.PK, skill.atk_attr);
			// 45 x 2.5 + 40 + 10 x 2 = 112.5 + 60 = 172.5.
			Assert.Equal(172.5f, skill.Power);
			float before = enemy.GetTotalDamage();
			Assert.True(EngineHost.RunUntil(() => enemy.GetTotalDamage() > before, 30), "the skill did not land");
			// 172.5 x 100 / (100 + 12.5) = 153.33. The fraction is dropped, as in the rule test's
			// first case, where 66.67 becomes 66.
			Assert.Equal(153f, enemy.GetTotalDamage() - before);

			// the active clip's end ends the act: everyone acts again, the battle goes on to its end
			Assert.True(EngineHost.RunUntil(() => !manager.IsActiveAct() && player.SequenceState != BattleCharacter.SeqState.ACTIVE, 60), "the act did not end");
			Assert.True(EngineHost.RunUntil(() => m_log.Any(x => x.Contains("battle/end")), 3000), "no battle/end");
			Assert.DoesNotContain(m_errors, x => x.Contains("Exception"));
		}

		[Fact]
		public void StorySceneAtStageStart_HoldsTheBattleUntilItIsReadThenMarksItPlayed()
		{
			// Quest 100100 has a story scene at the stage's start.
			BattleSystemManager manager = startBattle("Battle", 1, 100100);
			AdventureManager adv = manager.adventure_manager;

			Assert.True(EngineHost.RunUntil(() => adv.IsPlaying, 60), "no story scene");
			// The story scene holds the battle in ADV pause, and 60 frames leave the timer where
			// it was.
			Assert.True(manager.IsADVPause());
			float timer = manager.StageTimer;
			EngineHost.RunFrames(60);
			Assert.Equal(timer, manager.StageTimer);
			adv.AdvanceMessageDisplay();

			Assert.True(EngineHost.RunUntil(() => !manager.IsADVPause(), 300), "battle still held");
			// The scene is saved as played under the quest's scenario keys, so it does not hold
			// the battle again.
			Assert.True(SaveData.GetInstance().IsPlayedAdventureScenario("00100", "A2"));
			EngineHost.RunFrames(30);
			// Once released, the timer runs down again.
			Assert.True(manager.StageTimer < timer);
			Assert.DoesNotContain(m_errors, x => x.Contains("Exception"));
		}

		[Fact]
		public void BossCounterChance_TheBossActiveSkillAgainstAFullGaugeOpensTheStarsToTap()
		{
			BattleSystemManager manager = startBattle("Battle", 1);
			BattleCharacter boss = manager.GetParty(true).GetCharacter(0);
			// Every player gauge is full, which is the condition for the boss's counter chance in
			// manual play.
			foreach (BattleCharacter player in manager.GetParty(false).GetCharacters())
			{
				player.sp = BattleCharaParam.SP_MAX;
			}
			boss.sp = BattleCharaParam.SP_MAX;
			// the boss uses its active skill while the player side's gauge is full (manual play)
			Assert.True(EngineHost.RunUntil(() => manager.IsCounterChanceBossAct(), 300), "no counter chance");
			// The manager records which boss opened the chance.
			Assert.Same(boss, manager.CounterChanceBoss);
			// the first time, one star to learn with, then all three against the timer
			foreach (int num in new[] { 1, 3 })
			{
				BattleCounterChanceTapStar[] stars = null;
				Assert.True(EngineHost.RunUntil(() => (stars = UnityEngine.Object.FindObjectsOfType<BattleCounterChanceTapStar>().Where(x => !x.IsTapped()).ToArray()).Length > 0, 600), "no stars");
				// First pass: one untapped star, the learning star. Second pass: two left of
				// three, since the learning star was already tapped.
				Assert.Equal(num == 1 ? 1 : 2, stars.Length);	// the one tapped, then the other two
				// Ten frames between the stars appearing and the taps.
				EngineHost.RunFrames(10);
				foreach (BattleCounterChanceTapStar star in stars)
				{
					star.OnClick();
				}
			}

			Assert.True(EngineHost.RunUntil(() => manager.IsCounterChanceAttackSuccess(), 60), "no success");
			Assert.True(EngineHost.RunUntil(() => !manager.IsCounterChanceBossAct(), 600), "counter chance not let go");
			// The boss's gauge was spent on the skill the chance answered.
			Assert.True(boss.GetSP() < BattleCharaParam.SP_MAX);	// the boss lost its skill's gauge
			// the full gauges got the counter skill; the boss uses its skill again once its gauge is full
			Assert.True(manager.GetParty(false).GetCharacters().All(x => x.IsAvailableCounterChanceActiveSkill()));
			// Refilling the boss's gauge shows the boss acts normally after the chance.
			boss.sp = BattleCharaParam.SP_MAX;
			Assert.True(EngineHost.RunUntil(() => boss.SequenceState == BattleCharacter.SeqState.ACTIVE, 300), "the boss did not act again");
			Assert.DoesNotContain(m_errors, x => x.Contains("Exception"));
		}

		[Fact]
		public void StoryScenesAtSecondWaveEndAndClear_TheBossWalksInUnderItsName()
		{
			// Quest 100103 with three waves: scenes at the second wave's end and at the clear.
			BattleSystemManager manager = startBattle("Battle", 3, 100103);
			AdventureManager adv = manager.adventure_manager;
			// the boss's full gauge meets the party's (no skill tapped): a counter chance, whose first-time tutorial
			// waits for a star tap (BossCounterChance's); this user has passed it, so the chance runs out untapped
			GameParameter.GetInstance().UserInfo.Tutorial = new ApiArrowUserInfoReceive.JSONDataTutorial { v140 = 1 };
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("BattleHud/Next") != null, 3000), "no next button");
			click("BattleHud/Next");

			// the second wave's end: its story scene first, then the next button
			Assert.True(EngineHost.RunUntil(() => adv.IsPlaying, 3000), "no second-wave-end scene");
			// Wave 1 counts from zero, so this is the second wave's end.
			Assert.Equal(1, manager.StageWaveNo);
			EngineHost.RunFrames(60);
			// For 60 frames the next button stays hidden while the scene plays.
			Assert.Null(GameObject.Find("BattleHud/Next"));
			adv.AdvanceMessageDisplay();
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("BattleHud/Next") != null, 300), "no next button");
			Assert.True(SaveData.GetInstance().IsPlayedAdventureScenario("00103", "B2"));
			click("BattleHud/Next");

			// the boss wave: the boss walks in from behind its place under its name banner, then the boss camera
			BattleCharacter boss = null;
			// Waits for the boss wave's start hold with its enemy entering.
			Assert.True(EngineHost.RunUntil(() => manager.IsBossStartWait() && (boss = manager.GetParty(true).GetCharacter(0)).IsStartIn(), 120), "no entrance");
			Assert.NotNull(GameObject.Find("BattleHud/BossStartInName"));
			Assert.Equal(BattleCamera.CAMERA_MODE.BOSS_START, manager.battle_camera.CameraMode);
			// The boss's z at the entrance. A smaller z once play starts shows it walked forward
			// into its place.
			float z = boss.GetPosition().z;
			Assert.True(EngineHost.RunUntil(() => manager.IsGame(), 300), "the boss wave did not start");
			Assert.True(boss.GetPosition().z < z);
			Assert.Null(GameObject.Find("BattleHud/BossStartInName"));
			// The camera moves from the entrance mode to the boss battle mode, and the name banner
			// goes.
			Assert.Equal(BattleCamera.CAMERA_MODE.BOSS_BATTLE, manager.battle_camera.CameraMode);

			// the clear: its story scene holds the result
			Assert.True(EngineHost.RunUntil(() => manager.IsWin() && adv.IsPlaying, 3000), "no clear scene");
			// For 120 frames the clear's scene holds the end: no battle/end is sent until it is
			// read.
			EngineHost.RunFrames(120);
			Assert.DoesNotContain(m_log, x => x.Contains("battle/end"));
			adv.AdvanceMessageDisplay();
			Assert.True(EngineHost.RunUntil(() => m_log.Any(x => x.Contains("battle/end")), 600), "no battle/end");
			Assert.DoesNotContain(m_errors, x => x.Contains("Exception"));
		}

		[Fact]
		public void ArenaBattle_FightsTheRivalTeamAndSendsArenaEndWithSeedDeathsAndDamage_TheWinScreenShowsItsRank()
		{
			// Arena: no quest waves, one pvp rival (900), arena start data from startData with
			// pvp.
			BattleSystemManager manager = startBattle("BattleArena", 0, 100102, true);
			// The rank before the battle, set after the start. It shows as "120" on the win screen
			// below.
			GameParameter.GetInstance().QuestInfo.ArenaStatus = new ApiArrowArenaStatusReceive.JSONData { rank = 120 };

			Assert.Equal(BattleSystemManager.SystemType.ARENA, manager.BattleSystemType);
			Assert.Equal(1, manager.StageWaveMax);
			// No counter chance in an arena battle.
			Assert.False(manager.IsExecutableCounterChance());
			Assert.Equal(900, manager.GetParty(true).GetCharacter(0).CharacterUnitID);

			Assert.True(EngineHost.RunUntil(() => m_log.Any(x => x.Contains("arena/end")), 3000), "no arena/end");
			string end = m_log.First(x => x.Contains("arena/end"));
			// The private seed field is read by reflection and must appear in the request followed
			// by a comma. The replay test leans on this seed.
			Assert.Contains("\"seed\":" + manager.GetType().GetField("m_random_seed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(manager) + ",", end);
			Assert.Contains("\"win\":1", end);
			// the rival fell (a death time in ms) and the first unit dealt damage
			Assert.Matches("\"wavesPvp\":\\[\\{\"unitId\":900,\"death\":[0-9]+,\"damage\":[0-9]+", end);
			// [1-9] as the first digit requires non-zero damage from 101.
			Assert.Matches("\"battleUnit\":\\[\\{\"unitId\":101,\"death\":-1,\"damage\":[1-9]", end);
			Assert.DoesNotContain(m_log, x => x.Contains("battle/end"));
			// the win screen's rank: from the arena's status before the battle to the end's reply
			Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<Dalmeria.Arrow.Menu.Result.MenuResultWinManager>() != null, 300), "no result");
			Assert.Equal("57", GameObject.Find("m_text_arena_rank_after_rank").GetComponent<UnityEngine.UI.Text>().text);
			Assert.Equal("120", GameObject.Find("m_text_arena_rank_before_rank").GetComponent<UnityEngine.UI.Text>().text);
		}

		[Fact]
		public void AutoTappedInAnArenaBattle_IsNotKeptAsTheQuestsDefault()
		{
			// Auto tapped during an arena battle.
			BattleSystemManager manager = startBattle("BattleArena", 0, 100102, true);
			click("BattleHud/Auto");
			Assert.True(manager.IsAutoMode());

			// the next quest reads its kind's default from the option file: off
			TestWorld.ForgetSaveData();
			BattleSystemManager arena = manager;
			// The arena start data had no waves, so a one-wave quest is set before the next Battle
			// scene.
			GameParameter.GetInstance().QuestInfo.BattleStartData = startData(1);
			UnityEngine.SceneManagement.SceneManager.LoadScene("Battle");
			Assert.True(EngineHost.RunUntil(() => (manager = BattleSystemManager.GetInstance()) != arena && manager != null && manager.IsGame(), 300), "battle did not start");
			// The quest kind's default in the option file is still off, so the arena's tap was
			// kept separately.
			Assert.False(manager.IsAutoMode());
		}

		/// <summary>
		/// A battle the Battle scene is told the kind of ends with that kind's request, not battle/end; the dig
		/// raid's reply is kept for the reward pick, the raid boss's hit points go to the result.
		/// </summary>
		[Theory]
		[InlineData(BattleSystemManager.SystemType.RAID, "raid/end", "{\"transactionId\":\"T-1\",\"finishBlow\":0,\"resultEnemyUnits\":[{\"id\":900,\"hitPoint\":0,")]
		[InlineData(BattleSystemManager.SystemType.CAVE, "cave/offenseEnd", "{\"transactionId\":\"T-1\",\"resultUnits\":[{\"id\":101,")]
		[InlineData(BattleSystemManager.SystemType.PORTAL, "portal/end", "{\"transactionId\":\"T-1\",\"finishBlow\":0,\"star\":3}")]
		[InlineData(BattleSystemManager.SystemType.CRUSADE, "crusade/end", "{\"transactionId\":\"T-1\",\"resultUnits\":[{\"id\":101,")]
		public void ABattleOfAKindEndsWithItsOwnRequest(BattleSystemManager.SystemType type, string command, string sent)
		{
			// Set before the scene loads, since the Battle scene reads the kind as it starts. The
			// constructor resets the kind to NORMAL for the next test.
			BattleSystemManager.SetSystemType(type);
			BattleSystemManager manager = startBattle("Battle", 1);
			GameParameter.QuestInfoType quest = GameParameter.GetInstance().QuestInfo;
			// An empty raid area and an empty crusade unit list, set during the battle, before its
			// end is sent.
			quest.RaidAreaSelect = new ApiArrowRaidAreaReceive.JSONDataAreas();
			quest.CrusadeStatus = new ApiArrowCrusadeStatusReceive.JSONData { userUnits = new List<ApiArrowCrusadeStatusReceive.JSONDataUserUnits>() };
			Assert.Equal(type, manager.BattleSystemType);

			Assert.True(EngineHost.RunUntil(() => m_log.Any(x => x.Contains(command)), 3000), "no " + command);
			// Strips the log prefix before the body. For raid/end, "[server] " (9) + "raid/end"
			// (8) + " " (1) = 18 characters, and the body must start with the expected JSON.
			Assert.StartsWith(sent, m_log.First(x => x.Contains(command)).Substring(("[server] " + command + " ").Length));
			Assert.DoesNotContain(m_log, x => x.Contains("battle/end"));
			Assert.True(EngineHost.RunUntil(() => UnityEngine.Object.FindObjectOfType<Dalmeria.Arrow.Menu.Result.MenuResultWinManager>() != null, 300), "no result");
			Assert.Equal(type == BattleSystemManager.SystemType.CAVE ? 1500 : 0, quest.CaveOffenseResult != null ? quest.CaveOffenseResult.rewardMoneyNum : 0);
			// Only a raid win fills the raid boss's maximum HP in the result.
			Assert.Equal(type == BattleSystemManager.SystemType.RAID, GameParameter.GetInstance().ResultInfo.IsRaidWin && GameParameter.GetInstance().ResultInfo.RaidEnemyHpMax > 0);
			// only the raid's guild page reads what it kept before the battle (another kind's return would find nothing)
			Assert.Equal(type == BattleSystemManager.SystemType.RAID, quest.IsReturnedBattle);
			Assert.DoesNotContain(m_errors, x => x.Contains("Exception"));
		}

		[Fact]
		public void GrandArena_TeamAfterTeamUntilTwoWins_SendsEachMatchResult()
		{
			// Grand arena: three matches from startData's pvp teams, starting with the 101 team.
			BattleSystemManager manager = startBattle("BattleGrandArena", 0, 100102, true);
			Assert.Equal(101, manager.GetParty(false).GetCharacter(0).CharacterUnitID);

			Assert.True(EngineHost.RunUntil(() => m_log.Any(x => x.Contains("grandArena/end")), 5000), "no grandArena/end");
			// Two wins end it after two matches. StageWaveNo 1 is the second match, whose team is
			// 102 (101 + 1 % 2).
			Assert.Equal(2, manager.GrandArenaWinCount);
			Assert.Equal(1, manager.StageWaveNo);
			Assert.Equal(102, manager.GetParty(false).GetCharacter(0).CharacterUnitID);
			// The request carries each match played: two wins.
			Assert.Contains(m_log, x => x.Contains("grandArena/end") && x.Contains("\"win\":[1,1]"));
		}

		[Fact]
		public void BattleTutorial1_1_HoldsTheLastEnemyForTheActiveSkillThenPassesTheTutorial()
		{
			// Quest 100101 is tutorial 1-1, with two waves.
			BattleSystemManager manager = startBattle("Battle", 2, 100101);
			Assert.NotNull(BattleTutorialManager.GetInstance());
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("BattleHud/Next") != null, 3000), "no next button");
			click("BattleHud/Next");

			BattleCharacter enemy = null;
			// In the second wave, the enemy is held at 1 HP or less.
			Assert.True(EngineHost.RunUntil(() => manager.StageWaveNo == 1 && (enemy = manager.GetParty(true).GetCharacter(0)).GetHP() <= 1f, 3000), "enemy not held");
			EngineHost.RunFrames(90);
			// After 90 more frames it is still held at exactly 1, and the party is not wiped out.
			Assert.Equal(1f, enemy.GetHP());
			Assert.False(manager.GetParty(false).IsWipeOut());
			// the guide points at the first character's active skill icon
			BattleHud.GetInstance().chara_state.icons[0].chara_icon.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();

			Assert.True(EngineHost.RunUntil(() => m_log.Any(x => x.Contains("battle/end")), 3000), "no battle/end");
			Assert.True(manager.IsWin());
			Assert.Equal(0f, enemy.GetHP());
			// Passing tutorial 1-1 sends section 103.
			Assert.Contains(m_log, x => x.Contains("tutorial/pass") && x.Contains("\"section\":103"));
			// Unlike the first test, where this tutorial was not passed, the finishing blow is
			// sent as 1.
			Assert.Contains(m_log, x => x.Contains("battle/end") && x.Contains("\"finishBlow\":1"));
		}

		[Fact]
		public void OpeningTutorialBattle_AfterTheOpeningFightsItsOwnParty_EndsPassingTheTutorialToBattle1_1()
		{
			new GameObject("Scene").AddComponent<CheckResident>();
			EngineHost.RunFrame();
			// No battle/start data, as for a user who has never fought.
			GameParameter.GetInstance().QuestInfo.BattleStartData = null;	// a new user: no battle/start
			UnityEngine.SceneManagement.SceneManager.LoadScene("BattleFirstTutorial");
			Dalmeria.Arrow.Menu.Tutorial.TutorialOpening opening = null;
			Assert.True(EngineHost.RunUntil(() => (opening = UnityEngine.Object.FindObjectOfType<Dalmeria.Arrow.Menu.Tutorial.TutorialOpening>()) != null && opening.IsLoaded, 300), "no opening");
			BattleSystemManager manager = BattleSystemManager.GetInstance();
			EngineHost.RunFrames(60);
			// The opening holds the battle for 60 frames, with its frame shown.
			Assert.False(manager.IsGame());	// held by the opening
			Assert.True(GameObject.Find("BattleHud/TutorialOpening/Frame").activeInHierarchy);
			// Called by hand, since it stands for the opening's last animation event.
			opening.OnCloseEnd();	// the opening's last animation event

			Assert.True(EngineHost.RunUntil(() => manager.IsGame(), 300), "the battle did not start");
			// The tutorial battle uses its own three units, none of them from MASTER.
			Assert.Equal(new[] { 10000001, 10000002, 10000003 }, manager.GetParty(false).GetCharacters().Select(x => x.CharacterUnitID));
			Assert.True(EngineHost.RunUntil(() => m_log.Any(x => x.Contains("battle/start")), 3000), "did not go on");
			// After the battle, tutorial section 100 is passed and battle/start is sent for
			// tutorial 1-1 (battle 100101). No battle/end is sent.
			Assert.Contains(m_log, x => x.Contains("tutorial/pass {\"section\":100}"));
			Assert.Contains(m_log, x => x.Contains("battle/start {\"battleId\":100101"));
			Assert.DoesNotContain(m_log, x => x.Contains("battle/end"));
		}

		[Fact]
		public void OpeningTutorial_EnteredAgainAfterItClosed_LoadsItsVoiceBankAgainAndShowsItsFrame()
		{
			new GameObject("Scene").AddComponent<CheckResident>();
			EngineHost.RunFrame();
			GameParameter.GetInstance().QuestInfo.BattleStartData = null;	// a new user: no battle/start
			UnityEngine.SceneManagement.SceneManager.LoadScene("BattleFirstTutorial");
			Dalmeria.Arrow.Menu.Tutorial.TutorialOpening first = null;
			Assert.True(EngineHost.RunUntil(() => (first = UnityEngine.Object.FindObjectOfType<Dalmeria.Arrow.Menu.Tutorial.TutorialOpening>()) != null && first.IsLoaded, 300), "no opening");
			// The first opening is closed, then given 60 frames before the scene is loaded again.
			first.OnCloseEnd();	// the opening's last animation event
			EngineHost.RunFrames(60);

			UnityEngine.SceneManagement.SceneManager.LoadScene("BattleFirstTutorial");
			Dalmeria.Arrow.Menu.Tutorial.TutorialOpening second = null;
			// second != first guards against finding the closing opening from the first load.
			Assert.True(EngineHost.RunUntil(() => (second = UnityEngine.Object.FindObjectOfType<Dalmeria.Arrow.Menu.Tutorial.TutorialOpening>()) != null && second != first && second.IsLoaded, 300), "no second opening");
			EngineHost.RunFrames(60);
			// The frame shows on the second entry as on the first.
			Assert.True(GameObject.Find("BattleHud/TutorialOpening/Frame").activeInHierarchy);
		}

		[Fact]
		public void StageBackground_TheStagesSettingStartsItsBlocks()
		{
			BattleSystemManager manager = startBattle("Battle", 2);	// quest 1-2: S100102

			Assert.True(manager.stage_manager.IsStageStarted());
			// Four near blocks are under the near root once the stage has started.
			Assert.Equal(4, manager.stage_manager.GetNearRoot().transform.childCount);	// the near blocks in view
		}

		[Fact]
		public void MenuCharacter_WithoutABattle_LoadsAndPlaysItsDemoAct()
		{
			new GameObject("Scene").AddComponent<CheckResident>();
			EngineHost.RunFrame();
			// Only the object manager is created; no battle runs.
			BattleObjectManager.CreateManager(new GameObject("ModelView"));	// as MenuCommonModelChrRT does
			BattleCharacterUI chara = BattleCharacterUI.CreateMenuCharacter(101, new GameObject("ModelRoot"));
			chara.StartPreload();
			// Two frames for the preload to finish.
			EngineHost.RunFrames(2);

			Assert.True(chara.IsInitialized());
			// Level 1 has no growth: 500 + 10 x 10 = 600, against 620 at level 3 in the first
			// test.
			Assert.Equal(600f, chara.GetMaxHP());	// level 1: base 500 + power 10 x 10
			chara.ChangeSequenceDemoAct001();
			EngineHost.RunFrames(2);
			// The demo act sequence runs with no battle manager.
			Assert.Equal(BattleCharacter.SeqState.DEMO_ACT001, chara.SequenceState);
			Assert.DoesNotContain(m_errors, x => x.Contains("Exception"));
		}

		// ---- rules ----

		[Theory]
		[InlineData(10f, 100f, 0f, 50f, 200f, false, 66f)]		// defence 50: 100 x 100 / 150
		[InlineData(10f, 100f, 0f, 0f, 5f, true, 200f)]		// critical roll under the rate: x2
		[InlineData(95f, 100f, 0f, 0f, 200f, false, 0f)]		// hit roll over hit less avoid (100 - 10): miss
		[InlineData(10f, 0.5f, 0f, 0f, 200f, false, 1f)]		// at least 1
		public void Rule_DamageDefenceThroughCriticalAndMiss(float hit_roll, float power, float through, float def, float crit_roll, bool critical, float expected)
		{
			// CalcDamage runs with a manager present but no battle.
			bareManager();
			var atk = new BattleAtkParam();
			atk.atk_power = power;
			atk.atk_scale = 1f;
			atk.def_through = through;
			// Critical rate 10 and avoid 10. A hit needs a hit roll under 100 - 10 = 90; a
			// critical needs a critical roll under 10. In the first case, roll 10 hits and 200 is
			// no critical, giving 100 x 100 / 150 = 66.67, shown as 66. The last case's power 0.5
			// is raised to 1.
			atk.atk_critical_per = 10f;
			var defence = new BattleDefParam();
			defence.def_physics = def;
			defence.avoid_per = 10f;
			bool is_critical;

			// Both rolls are passed in, so the test fixes each case without the random generator.
			float damage = BattleCharacterColliderReceptor.CalcDamage(atk, defence, hit_roll, crit_roll, out is_critical);

			Assert.Equal(expected, damage);
			Assert.Equal(critical, is_critical);
		}

		[Fact]
		public void Rule_AHitFillsTheGaugeOfTheOneHitByTheShareOfItsMaxHPLost_TheTutorialsHeldEnemyFallsOnlyToTheActiveSkillEvenOnAMiss()
		{
			// A real battle gives the enemy a receptor and HP from MASTER.
			BattleSystemManager manager = startBattle("Battle", 1);
			BattleCharacter enemy = manager.GetParty(true).GetCharacter(0);
			BattleCharacterColliderReceptor receptor = enemy.GetComponentInChildren<BattleCharacterColliderReceptor>();
			// Starts from an empty gauge, so the gauge afterwards comes from this one hit.
			enemy.SetSP(0f);
			var atk = new BattleAtkParam();
			atk.atk_power = 50f;
			atk.atk_scale = 1f;
			// Hit 1000 makes the hit land whatever the roll.
			atk.hit_per = 1000f;

			// A null attacker: only the attack parameters count here.
			float damage = receptor.ReceiveAttack(null, atk);

			// The gauge gained equals damage x SPAddDamageScale / max HP, compared to three
			// decimals.
			Assert.Equal(damage * BattleSystemManager.SPAddDamageScale / enemy.GetMaxHP(), enemy.GetSP(), 3);
			// held as tutorial 1-1 holds its last enemy
			enemy.DemoDamageLimit = true;
			enemy.DemoDamageLimitMinHP = 1f;
			enemy.DemoDamageLimitActiveSkillThrough = true;
			enemy.DemoDamageLimitActiveSkillInstantDeathDamage = true;
			atk.atk_power = 10000f;
			// Power 10000 is far over the enemy's HP, yet it stays at 1.
			receptor.ReceiveAttack(null, atk);
			Assert.Equal(1f, enemy.GetHP());
			atk.skill_no = BattleSkillParam.SkillNo.ACTIVE;
			atk.hit_per = 0f;
			// An active skill with hit 0, which would miss, still kills the held enemy.
			receptor.ReceiveAttack(null, atk);
			Assert.True(enemy.IsDeath());
		}

		[Fact]
		public void PassiveSkill_AUnitWithAPassiveUsesItAmongItsActions()
		{
			BattleSystemManager manager = startBattle("Battle", 1);
			BattleCharacter[] players = manager.GetParty(false).GetCharacters();
			// Set if 102 is ever seen in PASSIVE001.
			bool other_passive = false;

			// 101 has passive 1 (a third of its actions), 102 none
			Assert.True(EngineHost.RunUntil(() => (other_passive |= players[1].SequenceState == BattleCharacter.SeqState.PASSIVE001) || players[0].SequenceState == BattleCharacter.SeqState.PASSIVE001, 600), "no passive");
			Assert.False(other_passive);
		}

		[Theory]
		[InlineData(GameParameter.CharacterParam.CharaAttr.SPEED, 100f, 220f)]	// 100 x 1.1 x 2
		[InlineData(GameParameter.CharacterParam.CharaAttr.POWER, 100f, 55f)]	// 100 x 1.1 / 2
		[InlineData(GameParameter.CharacterParam.CharaAttr.SPEED, 200f, 255f)]	// capped
		public void Rule_PhysicalCriticalRateByAttribute(GameParameter.CharacterParam.CharaAttr attr, float critical_per, float expected)
		{
			// Only a manager instance is needed for the attack parameters.
			bareManager();
			var chara = new BattleCharaParam();
			chara.chara_attr = attr;
			chara.atk_physics_critical_per = critical_per;

			// The rate comes from the character's critical rate and attribute: SPEED doubles it,
			// POWER halves it, after x1.1. For example, 100 x 1.1 x 2 = 220. The cap holds 200 x
			// 1.1 x 2 = 440 at 255.
			var atk = new BattleAtkParam(chara, BattleAtkParam.AttackType.ATTACK, new BattleSkillParam(), -1, BattleSkillParam.SkillNo.ATTACK);

			Assert.Equal(expected, atk.atk_critical_per, 3);
		}

		[Theory]
		[InlineData(false, false, 10f, false, BattleSystemManager.WaveFinished.NONE)]
		[InlineData(true, false, 10f, false, BattleSystemManager.WaveFinished.LOSE)]
		[InlineData(false, false, 0f, false, BattleSystemManager.WaveFinished.LOSE)]		// time up
		[InlineData(false, true, 10f, false, BattleSystemManager.WaveFinished.FINISHED)]	// next wave
		[InlineData(false, true, 10f, true, BattleSystemManager.WaveFinished.WIN)]
		public void Rule_WaveEndAndWinLose(bool player_wipe_out, bool enemy_wipe_out, float rest, bool last_wave, BattleSystemManager.WaveFinished expected)
		{
			// Each row traces one way a wave is judged. A player wipe-out loses, and so does a
			// timer at 0 (time up). An enemy wipe-out on any wave but the last finishes the wave,
			// and on the last it wins. Nothing else ends it.
			Assert.Equal(expected, BattleSystemManager.JudgeWave(player_wipe_out, enemy_wipe_out, rest, last_wave));
		}

		[Theory]
		[InlineData(2, 0, 1, true)]
		[InlineData(1, 1, 1, false)]
		[InlineData(0, 2, 1, true)]
		[InlineData(1, 1, 2, true)]		// the third match decides whatever
		public void Rule_GrandArenaIsDecidedByTwoWinsOrLossesOrTheThirdMatch(int wins, int losses, int match, bool decided)
		{
			// match counts from zero, so match 2 is the third match. Two wins, two losses or
			// reaching the third match decide it; 1-1 at match 1 does not.
			Assert.Equal(decided, BattleSystemManager.IsGrandArenaDecided(wins, losses, match));
		}

		[Fact]
		public void Rule_TargetingByArea()
		{
			BattleSystemManager manager = startBattle("Battle", 1);
			BattleCharacter front = manager.GetParty(false).GetCharacter(0);
			BattleCharacter back = manager.GetParty(false).GetCharacter(1);
			BattleCharacter enemy = manager.GetParty(true).GetCharacter(0);
			var select = new BattleTargetSelectParam();
			// The enemy picks among player targets by area.
			select.target_obj_attr = BattleTargetSelectParam.TargetObjectAttr.PLAYER;

			select.target_area = BattleTargetSelectParam.AreaType.BACK;
			// BACK finds only 102, FRONT_LINE only 101, and ALL with select type ALL finds both.
			Assert.Equal(new[] { back }, enemy.SelectTargets(select));
			select.target_area = BattleTargetSelectParam.AreaType.FRONT_LINE;
			Assert.Equal(new[] { front }, enemy.SelectTargets(select));
			select.target_area = BattleTargetSelectParam.AreaType.ALL;
			select.target_select_type = BattleTargetSelectParam.TargetSelectType.ALL;
			Assert.Equal(2, enemy.SelectTargets(select).Count);
			// The back area's center has the back unit's z.
			Assert.Equal(back.transform.position.z, BattleHitTargetParam.GetAreaCenter(BattleTargetSelectParam.AreaType.BACK, manager.GetParty(false), manager.GetParty(true)).z);
		}

		[Fact]
		public void Rule_TimeUp_EndsTheBattleInALossWithNoStars()
		{
			BattleSystemManager manager = startBattle("Battle", 1);

			// A near-zero timer runs out within a few frames.
			manager.StageTimer = 0.01f;

			Assert.True(EngineHost.RunUntil(() => m_log.Any(x => x.Contains("battle/end")), 600), "no battle/end");
			Assert.True(manager.IsLose());
			// A time-up loss sends no stars.
			Assert.Contains(m_log, x => x.Contains("battle/end") && x.Contains("\"star\":0"));
		}

		/// <summary>Who won, and each character's HP and death time (ms) at the battle's end.</summary>
		private static string outcome(BattleSystemManager manager)
		{
			return manager.IsWin() + ":" + string.Join(",", manager.GetAllCharacters().Select(x => x.GetHP() + "/" + (int)(x.DeadTime * 1000f)));
		}

		[Fact]
		public void ArenaReplay_TheSeedAndDeathTimesOfTheReplayDataGiveTheOriginalBattle()
		{
			// Rival 901 avoids half the hits, so the random rolls shape the outcome, and a replay
			// with another seed would not match it.
			BattleSystemManager manager = startBattle("BattleArena", 0, 100102, true, 901);
			Assert.True(EngineHost.RunUntil(() => m_log.Any(x => x.Contains("arena/end")), 3000), "no arena/end");
			string original = outcome(manager);
			// what arena/end sent comes back from arena/replayList as the menus keep it
			string end = m_log.First(x => x.Contains("arena/end"));
			// Parses the body from the first '{' of the logged line.
			System.Text.Json.JsonElement sent = System.Text.Json.JsonDocument.Parse(end.Substring(end.IndexOf('{'))).RootElement;
			var replay = new ApiArrowArenaReplayListReceive.JSONDataReplayList();
			replay.seed = sent.GetProperty("seed").GetInt32();
			// Each player unit is rebuilt from battleUnit with its sent death time. Level 3
			// matches startData.
			replay.battleUnits = sent.GetProperty("battleUnit").EnumerateArray().Select(x => new ApiArrowArenaReplayListReceive.JSONDataReplayListBattleUnits { id = x.GetProperty("unitId").GetInt32(), level = 3, grownParams = new List<int>(), death = x.GetProperty("death").GetInt32() }).ToList();
			// the units' skills, as the battle/start data had them
			replay.battleUnits[0].skillParams = new ApiArrowArenaReplayListReceive.JSONDataReplayListBattleUnitsSkillParams { attack = new List<int>(), active = new List<int> { 2 }, passive0001 = new List<int> { 1 }, passive0002 = new List<int>(), passive0003 = new List<int>() };
			// The rival is rebuilt the same way from wavesPvp, at startData's level 1.
			replay.wavesPvp = sent.GetProperty("wavesPvp").EnumerateArray().Select(x => new ApiArrowArenaReplayListReceive.JSONDataReplayListWavesPvp { id = x.GetProperty("unitId").GetInt32(), level = 1, grownParams = new List<int>(), death = x.GetProperty("death").GetInt32() }).ToList();
			GameParameter.GetInstance().ArenaReplay = new ApiArrowArenaReplayListReceive.JSONData { replayList = new List<ApiArrowArenaReplayListReceive.JSONDataReplayList> { replay } };
			GameParameter.GetInstance().SelectReplayNum = 0;
			// No battle/start data: the replay runs from ArenaReplay entry 0 alone.
			GameParameter.GetInstance().QuestInfo.BattleStartData = null;
			// A seed different from the constructor's 1, so a matching outcome must come from the
			// replay's recorded seed.
			UnityEngine.Random.InitState(2);

			// Replay mode must be set before the arena scene loads.
			BattleSystemManager.SetReplayMode();
			UnityEngine.SceneManagement.SceneManager.LoadScene("BattleArena");
			// Waits for the replay battle's END state.
			Assert.True(EngineHost.RunUntil(() => (manager = BattleSystemManager.GetInstance()) != null && manager.CurrentStateID == BattleSystemManager.StateID.END, 3000), "replay did not end");

			Assert.True(manager.IsReplay());
			// The same winner, HP and death times as the battle that sent arena/end.
			Assert.Equal(original, outcome(manager));
			// a replay sends nothing and goes home (where the arena window opens again)
			Assert.True(EngineHost.RunUntil(() => BattleSystemManager.GetInstance() == null, 600));
			// Still only the first battle's arena/end: the replay sent nothing.
			Assert.Single(m_log, x => x.Contains("arena/end"));
		}
	}
}
