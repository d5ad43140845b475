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
	/// Battle (J1-J5) through the host's battle scenes, started from the battle/start data in
	/// GameParameter.QuestInfo with master unit data from cp.dat; battle/end goes to the server stand-in.
	/// Then the rules: damage and critical, targeting by area, wave end and win/lose, seeded replays.
	/// </summary>
	public class BattleTests : IDisposable
	{
		private readonly GameServerStandIn m_server = new GameServerStandIn();
		private readonly List<string> m_log = new List<string>();
		private readonly List<string> m_errors = new List<string>();

		// two units (101: front, 102: back), an enemy (900) and a quick one (901: avoids half the hits)
		private const string MASTER = "{\"version\":[{\"name\":\"parameter\",\"version\":3}],\"parameter\":{\"unit_data\":{"
			+ "\"1\":{\"id\":\"1\",\"unitid\":101,\"name\":\"A\",\"power\":10,\"intellect\":5,\"speed\":20,\"powerRate\":100,\"unitType\":2,\"battlerType\":0,\"unitSubType\":[],\"base\":[500,50,40,20,20]},"
			+ "\"2\":{\"id\":\"2\",\"unitid\":102,\"name\":\"B\",\"power\":5,\"intellect\":10,\"speed\":10,\"unitType\":1,\"battlerType\":2,\"unitSubType\":[],\"base\":[300,20,60,10,30]},"
			+ "\"3\":{\"id\":\"3\",\"unitid\":900,\"name\":\"E\",\"power\":5,\"intellect\":5,\"speed\":5,\"unitType\":0,\"battlerType\":0,\"unitSubType\":[],\"base\":[200,30,30,10,10]},"
			+ "\"4\":{\"id\":\"4\",\"unitid\":901,\"name\":\"F\",\"power\":5,\"intellect\":5,\"speed\":1000,\"unitType\":0,\"battlerType\":0,\"unitSubType\":[],\"base\":[200,30,30,10,10]}}}}";

		public BattleTests()
		{
			EngineHost.Reset();
			UnityEngine.Random.InitState(1);	// the battle's seed
			// a replay asked for by another test's menu whose battle scene never came
			typeof(BattleSystemManager).GetField("s_replay", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
			EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "arrow-net-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(EngineHost.PersistentDataPath);
			EngineHost.LogHandler = x => { lock (m_errors) { m_errors.Add(x); } };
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
				data.battleUnits.Add(unit);
			}
			data.waves = new List<ApiArrowBattleStartReceive.JSONDataWaves>();
			for (int w = 0; w < waves; w++)
			{
				var wave = new ApiArrowBattleStartReceive.JSONDataWaves();
				wave.boss = (w == waves - 1) ? 1 : 0;
				var enemy = new ApiArrowBattleStartReceive.JSONDataWavesEnemies();
				enemy.id = 900;
				enemy.level = 1;
				enemy.grownParams = new List<int>();
				wave.enemies = new List<ApiArrowBattleStartReceive.JSONDataWavesEnemies> { enemy };
				data.waves.Add(wave);
			}
			data.wavesPvp = new List<ApiArrowBattleStartReceive.JSONDataWavesPvp>();
			data.grandArenaBattleUnits = new List<ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnits> { new ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnits() };
			data.grandArenaBattleUnits[0].teams = new List<ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnitsTeams>();
			data.grandArenaWavesPvp = new List<ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvp> { new ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvp() };
			data.grandArenaWavesPvp[0].teams = new List<ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvpTeams>();
			for (int match = 0; pvp && match < 3; match++)
			{
				var team = new ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnitsTeams();
				team.units = new List<ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnitsTeamsUnits> { new ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnitsTeamsUnits { id = 101 + match % 2, level = 3, grownParams = new List<int>() } };
				data.grandArenaBattleUnits[0].teams.Add(team);
				var rivals = new ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvpTeams();
				rivals.units = new List<ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvpTeamsUnits> { new ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvpTeamsUnits { id = 900, level = 1, grownParams = new List<int>() } };
				data.grandArenaWavesPvp[0].teams.Add(rivals);
			}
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
			Assert.True(EngineHost.RunUntil(() => BattleSystemManager.GetInstance() != null && BattleSystemManager.GetInstance().IsGame(), 300), "battle did not start");
			return BattleSystemManager.GetInstance();
		}

		private static void click(string path)
		{
			GameObject.Find(path).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		}

		private static BattleSystemManager bareManager()
		{
			EngineHost.Reset();
			return new GameObject("BattleSystem").AddComponent<BattleSystemManager>();
		}

		// ---- jobs ----

		[Fact]
		public void J1_QuestBattleFromStartData_FightsBothWavesToAWinAndSendsBattleEnd_TheReplyFillsTheResult()
		{
			BattleSystemManager manager = startBattle("Battle", 2);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), x => x.isPlaying && x.clip.name == "bgm_battle_normal_loop");
			GameParameter.GetInstance().UserInfo.Money = 500;
			GameParameter.GetInstance().QuestInfo.BattleStartData.bonusItems = new List<ApiArrowBattleStartReceive.JSONDataBonusItems> { new ApiArrowBattleStartReceive.JSONDataBonusItems { id = 20010001, num = 2 } };

			BattleCharacter[] players = manager.GetParty(false).GetCharacters();
			Assert.Equal(new[] { 101, 102 }, players.Select(x => x.CharacterUnitID));
			// HP: base 500 + power (10 + 100% a level over 2 levels = 12) x 10
			Assert.Equal(620f, players[0].GetMaxHP());
			Assert.Equal(GameParameter.CharacterParam.AreaType.BACK, players[1].AreaType);
			Assert.Single(manager.GetParty(true).GetCharacters());

			// the first wave's enemy falls: the next button brings the second
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("BattleHud/Next") != null, 3000), "no next button");
			click("BattleHud/Next");
			Assert.True(EngineHost.RunUntil(() => m_log.Any(x => x.Contains("battle/end")), 3000), "no battle/end");
			Assert.True(manager.IsWin());
			Assert.Equal(1, manager.StageWaveNo);
			Assert.True(players[0].GetHP() < 620f);
			Assert.Contains(m_log, x => x.Contains("battle/end") && x.Contains("\"star\":3") && x.Contains("\"transactionId\":\"T-1\""));
			Assert.True(EngineHost.RunUntil(() => GameParameter.GetInstance().QuestInfo.IsReturnedBattle, 300));
			// the result screen's data: the reply's common money and team exp less what was there, drops, units
			GameParameter.ResultInfoType result = GameParameter.GetInstance().ResultInfo;
			Assert.Equal(new[] { 3, 200, 60 }, new[] { result.StarNum, result.Money, result.TeamExp });
			Assert.Equal(new[] { 101, 102 }, result.PlyayerCharas.Select(x => x.id));
			Assert.Equal(2, result.GetItems.Single(x => x.id == 20010001).num);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<Dalmeria.Arrow.Menu.Result.MenuResultWinManager>());
			Assert.True(!m_errors.Any(x => x.Contains("Exception")), string.Join("\n", m_errors.Take(2)));
		}

		/// <summary>
		/// The result screen's buttons: a won battle's Retry, a lost one's Next (its two tips of different kinds) go
		/// Home, where the quest map reopens the stage's info on a retry; the screen goes.
		/// </summary>
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void F5_ResultRetryOrNextGoesHome(bool win)
		{
			BattleSystemManager manager = startBattle("Battle", 1);
			manager.StageTimer = win ? manager.StageTimer : 0.01f;
			Dalmeria.Arrow.Menu.Result.MenuResultWinManager won = null;
			Dalmeria.Arrow.Menu.Result.MenuResultLoseManager lost = null;
			Assert.True(EngineHost.RunUntil(() => (won = UnityEngine.Object.FindObjectOfType<Dalmeria.Arrow.Menu.Result.MenuResultWinManager>()) != null
				|| (lost = UnityEngine.Object.FindObjectOfType<Dalmeria.Arrow.Menu.Result.MenuResultLoseManager>()) != null, 3000), "no result");
			Assert.Equal(win, won != null);
			if (win)
			{
				won.OnOpenEnd();
				Assert.True(EngineHost.RunUntil(() => { won.OnRetryButton(); return won.IsRetry(); }, 600), "no retry");
			}
			else
			{
				Func<string, string> tips = x => lost.transform.Find(x).GetComponent<UnityEngine.UI.Text>().text;
				Assert.NotEqual(tips("m_tips_title_1"), tips("m_tips_title_2"));
				lost.OnOpenEnd();
				EngineHost.RunFrames(2);
				lost.OnNextButton();
			}

			Assert.True(EngineHost.RunUntil(() => SceneManager.GetSceneName() == "Home", 600), "not at Home");
			Assert.Equal(win, GameParameter.GetInstance().QuestInfo.IsRetry);
			Assert.False(won ?? (Component)lost);
		}

		[Fact]
		public void J2_PauseMenuStopsTheBattleAndSavesTheSoundSwitch_AutoModeUsesTheActiveSkill()
		{
			BattleSystemManager manager = startBattle("Battle", 1);

			click("BattleHud/Pause");
			EngineHost.RunFrame();
			float timer = manager.StageTimer;
			EngineHost.RunFrames(30);
			Assert.True(manager.IsMenuPause());
			Assert.Equal(timer, manager.StageTimer);
			float bgm = SaveData.GetInstance().AudioVolumeBgm;
			click("BattleHud/PauseMenu/Sound_bgm/Off");
			Assert.Equal(0f, SaveData.GetInstance().AudioVolumeBgm);
			click("BattleHud/PauseMenu/Resume");
			Assert.Contains("\"AudioVolumeBgm\":0,", FileIO.ReadFileString(SaveData.OPTION_FILENAME));
			SaveData.GetInstance().AudioVolumeBgm = bgm;
			EngineHost.RunFrames(30);
			Assert.False(manager.IsMenuPause());
			Assert.True(manager.StageTimer < timer);

			BattleCharacter player = manager.GetParty(false).GetCharacter(0);
			player.sp = BattleCharaParam.SP_MAX;
			manager.SetAutoMode(true);
			Assert.True(player.AutoMode);
			Assert.True(EngineHost.RunUntil(() => player.SequenceState == BattleCharacter.SeqState.ACTIVE || player.GetSP() < BattleCharaParam.SP_MAX, 120), "no active skill");
		}

		[Fact]
		public void J2_StorySceneAtStageStart_HoldsTheBattleUntilItIsReadThenMarksItPlayed()
		{
			BattleSystemManager manager = startBattle("Battle", 1, 100100);
			AdventureManager adv = manager.adventure_manager;

			Assert.True(EngineHost.RunUntil(() => adv.IsPlaying, 60), "no story scene");
			Assert.True(manager.IsADVPause());
			float timer = manager.StageTimer;
			EngineHost.RunFrames(60);
			Assert.Equal(timer, manager.StageTimer);
			adv.AdvanceMessageDisplay();

			Assert.True(EngineHost.RunUntil(() => !manager.IsADVPause(), 300), "battle still held");
			Assert.True(SaveData.GetInstance().IsPlayedAdventureScenario("00100", "A2"));
			EngineHost.RunFrames(30);
			Assert.True(manager.StageTimer < timer);
			Assert.DoesNotContain(m_errors, x => x.Contains("Exception"));
		}

		[Fact]
		public void J2_BossCounterChance_TheBossActiveSkillAgainstAFullGaugeOpensTheStarsToTap()
		{
			BattleSystemManager manager = startBattle("Battle", 1);
			BattleCharacter boss = manager.GetParty(true).GetCharacter(0);
			foreach (BattleCharacter player in manager.GetParty(false).GetCharacters())
			{
				player.sp = BattleCharaParam.SP_MAX;
			}
			boss.sp = BattleCharaParam.SP_MAX;
			// the boss uses its active skill while the player side's gauge is full (manual play)
			Assert.True(EngineHost.RunUntil(() => manager.IsCounterChanceBossAct(), 300), "no counter chance");
			Assert.Same(boss, manager.CounterChanceBoss);
			// the first time, one star to learn with, then all three against the timer
			foreach (int num in new[] { 1, 3 })
			{
				BattleCounterChanceTapStar[] stars = null;
				Assert.True(EngineHost.RunUntil(() => (stars = UnityEngine.Object.FindObjectsOfType<BattleCounterChanceTapStar>().Where(x => !x.IsTapped()).ToArray()).Length > 0, 600), "no stars");
				Assert.Equal(num == 1 ? 1 : 2, stars.Length);	// the one tapped, then the other two
				EngineHost.RunFrames(10);
				foreach (BattleCounterChanceTapStar star in stars)
				{
					star.OnClick();
				}
			}

			Assert.True(EngineHost.RunUntil(() => manager.IsCounterChanceAttackSuccess(), 60), "no success");
			Assert.True(EngineHost.RunUntil(() => manager.IsCounterChanceBossEnd(), 600), "counter chance did not end");
			Assert.True(boss.GetSP() < BattleCharaParam.SP_MAX);	// the boss lost its skill's gauge
			Assert.DoesNotContain(m_errors, x => x.Contains("Exception"));
		}

		[Fact]
		public void J3_ArenaBattle_FightsTheRivalTeamAndSendsArenaEndWithSeedDeathsAndDamage()
		{
			BattleSystemManager manager = startBattle("BattleArena", 0, 100102, true);

			Assert.Equal(BattleSystemManager.SystemType.ARENA, manager.BattleSystemType);
			Assert.Equal(1, manager.StageWaveMax);
			Assert.False(manager.IsExecutableCounterChance());
			Assert.Equal(900, manager.GetParty(true).GetCharacter(0).CharacterUnitID);

			Assert.True(EngineHost.RunUntil(() => m_log.Any(x => x.Contains("arena/end")), 3000), "no arena/end");
			string end = m_log.First(x => x.Contains("arena/end"));
			Assert.Contains("\"seed\":" + manager.GetType().GetField("m_random_seed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(manager) + ",", end);
			Assert.Contains("\"win\":1", end);
			// the rival fell (a death time in ms) and the first unit dealt damage
			Assert.Matches("\"wavesPvp\":\\[\\{\"unitId\":900,\"death\":[0-9]+,\"damage\":[0-9]+", end);
			Assert.Matches("\"battleUnit\":\\[\\{\"unitId\":101,\"death\":-1,\"damage\":[1-9]", end);
			Assert.DoesNotContain(m_log, x => x.Contains("battle/end"));
		}

		[Fact]
		public void J3_GrandArena_TeamAfterTeamUntilTwoWins_SendsEachMatchResult()
		{
			BattleSystemManager manager = startBattle("BattleGrandArena", 0, 100102, true);
			Assert.Equal(101, manager.GetParty(false).GetCharacter(0).CharacterUnitID);

			Assert.True(EngineHost.RunUntil(() => m_log.Any(x => x.Contains("grandArena/end")), 5000), "no grandArena/end");
			Assert.Equal(2, manager.GrandArenaWinCount);
			Assert.Equal(1, manager.StageWaveNo);
			Assert.Equal(102, manager.GetParty(false).GetCharacter(0).CharacterUnitID);
			Assert.Contains(m_log, x => x.Contains("grandArena/end") && x.Contains("\"win\":[1,1]"));
		}

		[Fact]
		public void J4_BattleTutorial1_1_HoldsTheLastEnemyForTheActiveSkillThenPassesTheTutorial()
		{
			BattleSystemManager manager = startBattle("Battle", 2, 100101);
			Assert.NotNull(BattleTutorialManager.GetInstance());
			Assert.True(EngineHost.RunUntil(() => GameObject.Find("BattleHud/Next") != null, 3000), "no next button");
			click("BattleHud/Next");

			BattleCharacter enemy = null;
			Assert.True(EngineHost.RunUntil(() => manager.StageWaveNo == 1 && (enemy = manager.GetParty(true).GetCharacter(0)).GetHP() <= 1f, 3000), "enemy not held");
			EngineHost.RunFrames(90);
			Assert.Equal(1f, enemy.GetHP());
			Assert.False(manager.GetParty(false).IsWipeOut());
			// the guide points at the first character's active skill icon
			BattleHud.GetInstance().chara_state.icons[0].chara_icon.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();

			Assert.True(EngineHost.RunUntil(() => m_log.Any(x => x.Contains("battle/end")), 3000), "no battle/end");
			Assert.True(manager.IsWin());
			Assert.Contains(m_log, x => x.Contains("tutorial/pass"));
		}

		[Fact]
		public void J4_OpeningTutorialBattle_StartsItsTutorialOnceLoaded()
		{
			BattleSystemManager manager = startBattle("BattleFirstTutorial", 1);

			Assert.True(manager.IsOpeningTutorial());
			Assert.True(manager.IsSetupLoadFinished());
			Assert.True((bool)typeof(BattleSystemManager).GetField("m_opening_tutorial_battle_start", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(manager));
		}

		[Fact]
		public void J5_StageBackground_ManagerIsMadeUnderTheBattleSystem()
		{
			BattleSystemManager manager = startBattle("Battle", 1);

			Assert.NotNull(manager.stage_manager);
			Assert.Same(manager.transform, manager.stage_manager.transform.parent);
		}

		[Fact]
		public void MenuCharacter_WithoutABattle_LoadsAndPlaysItsDemoAct()
		{
			new GameObject("Scene").AddComponent<CheckResident>();
			EngineHost.RunFrame();
			BattleObjectManager.CreateManager(new GameObject("ModelView"));	// as MenuCommonModelChrRT does
			BattleCharacterUI chara = BattleCharacterUI.CreateMenuCharacter(101, new GameObject("ModelRoot"));
			chara.StartPreload();
			EngineHost.RunFrames(2);

			Assert.True(chara.IsInitialized());
			Assert.Equal(600f, chara.GetMaxHP());	// level 1: base 500 + power 10 x 10
			chara.ChangeSequenceDemoAct001();
			EngineHost.RunFrames(2);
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
			bareManager();
			var atk = new BattleAtkParam();
			atk.atk_power = power;
			atk.atk_scale = 1f;
			atk.def_through = through;
			atk.atk_critical_per = 10f;
			var defence = new BattleDefParam();
			defence.def_physics = def;
			defence.avoid_per = 10f;
			bool is_critical;

			float damage = BattleCharacterColliderReceptor.CalcDamage(atk, defence, hit_roll, crit_roll, out is_critical);

			Assert.Equal(expected, damage);
			Assert.Equal(critical, is_critical);
		}

		[Theory]
		[InlineData(GameParameter.CharacterParam.CharaAttr.SPEED, 100f, 220f)]	// 100 x 1.1 x 2
		[InlineData(GameParameter.CharacterParam.CharaAttr.POWER, 100f, 55f)]	// 100 x 1.1 / 2
		[InlineData(GameParameter.CharacterParam.CharaAttr.SPEED, 200f, 255f)]	// capped
		public void Rule_PhysicalCriticalRateByAttribute(GameParameter.CharacterParam.CharaAttr attr, float critical_per, float expected)
		{
			bareManager();
			var chara = new BattleCharaParam();
			chara.chara_attr = attr;
			chara.atk_physics_critical_per = critical_per;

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
			Assert.Equal(expected, BattleSystemManager.JudgeWave(player_wipe_out, enemy_wipe_out, rest, last_wave));
		}

		[Theory]
		[InlineData(2, 0, 1, true)]
		[InlineData(1, 1, 1, false)]
		[InlineData(0, 2, 1, true)]
		[InlineData(1, 1, 2, true)]		// the third match decides whatever
		public void Rule_GrandArenaIsDecidedByTwoWinsOrLossesOrTheThirdMatch(int wins, int losses, int match, bool decided)
		{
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
			select.target_obj_attr = BattleTargetSelectParam.TargetObjectAttr.PLAYER;

			select.target_area = BattleTargetSelectParam.AreaType.BACK;
			Assert.Equal(new[] { back }, enemy.SelectTargets(select));
			select.target_area = BattleTargetSelectParam.AreaType.FRONT_LINE;
			Assert.Equal(new[] { front }, enemy.SelectTargets(select));
			select.target_area = BattleTargetSelectParam.AreaType.ALL;
			select.target_select_type = BattleTargetSelectParam.TargetSelectType.ALL;
			Assert.Equal(2, enemy.SelectTargets(select).Count);
			Assert.Equal(back.transform.position.z, BattleHitTargetParam.GetAreaCenter(BattleTargetSelectParam.AreaType.BACK, manager.GetParty(false), manager.GetParty(true)).z);
		}

		[Fact]
		public void Rule_TimeUp_EndsTheBattleInALossWithNoStars()
		{
			BattleSystemManager manager = startBattle("Battle", 1);

			manager.StageTimer = 0.01f;

			Assert.True(EngineHost.RunUntil(() => m_log.Any(x => x.Contains("battle/end")), 600), "no battle/end");
			Assert.True(manager.IsLose());
			Assert.Contains(m_log, x => x.Contains("battle/end") && x.Contains("\"star\":0"));
		}

		/// <summary>Who won, and each character's HP and death time (ms) at the battle's end.</summary>
		private static string outcome(BattleSystemManager manager)
		{
			return manager.IsWin() + ":" + string.Join(",", manager.GetAllCharacters().Select(x => x.GetHP() + "/" + (int)(x.DeadTime * 1000f)));
		}

		[Fact]
		public void J3_ArenaReplay_TheSeedAndDeathTimesOfTheReplayDataGiveTheOriginalBattle()
		{
			BattleSystemManager manager = startBattle("BattleArena", 0, 100102, true, 901);
			Assert.True(EngineHost.RunUntil(() => m_log.Any(x => x.Contains("arena/end")), 3000), "no arena/end");
			string original = outcome(manager);
			// what arena/end sent comes back from arena/replayList as the menus keep it
			string end = m_log.First(x => x.Contains("arena/end"));
			System.Text.Json.JsonElement sent = System.Text.Json.JsonDocument.Parse(end.Substring(end.IndexOf('{'))).RootElement;
			var replay = new ApiArrowArenaReplayListReceive.JSONDataReplayList();
			replay.seed = sent.GetProperty("seed").GetInt32();
			replay.battleUnits = sent.GetProperty("battleUnit").EnumerateArray().Select(x => new ApiArrowArenaReplayListReceive.JSONDataReplayListBattleUnits { id = x.GetProperty("unitId").GetInt32(), level = 3, grownParams = new List<int>(), death = x.GetProperty("death").GetInt32() }).ToList();
			replay.wavesPvp = sent.GetProperty("wavesPvp").EnumerateArray().Select(x => new ApiArrowArenaReplayListReceive.JSONDataReplayListWavesPvp { id = x.GetProperty("unitId").GetInt32(), level = 1, grownParams = new List<int>(), death = x.GetProperty("death").GetInt32() }).ToList();
			GameParameter.GetInstance().ArenaReplay = new ApiArrowArenaReplayListReceive.JSONData { replayList = new List<ApiArrowArenaReplayListReceive.JSONDataReplayList> { replay } };
			GameParameter.GetInstance().SelectReplayNum = 0;
			GameParameter.GetInstance().QuestInfo.BattleStartData = null;
			UnityEngine.Random.InitState(2);

			BattleSystemManager.SetReplayMode();
			UnityEngine.SceneManagement.SceneManager.LoadScene("BattleArena");
			Assert.True(EngineHost.RunUntil(() => (manager = BattleSystemManager.GetInstance()) != null && manager.CurrentStateID == BattleSystemManager.StateID.END, 3000), "replay did not end");

			Assert.True(manager.IsReplay());
			Assert.Equal(original, outcome(manager));
			// a replay sends nothing and goes home (where the arena window opens again)
			Assert.True(EngineHost.RunUntil(() => BattleSystemManager.GetInstance() == null, 600));
			Assert.Single(m_log, x => x.Contains("arena/end"));
		}
	}
}
