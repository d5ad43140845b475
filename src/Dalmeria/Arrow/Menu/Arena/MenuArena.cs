/*
 * Drives the arena and grand arena menu. On Start it asks the server for status and then for the
 * replay list, copies both replies into one shared info object, and only then builds the top
 * screen for the chosen mode. The top screen and the dialogs read that object through ShareInfo
 * and call back in for button actions. Buying challenges, resetting the cooldown and returning
 * from team editing each fetch status again and refresh the top. Between requests, Update counts
 * the cooldown down locally. Each reply is also kept on GameParameter for screens outside this
 * menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Dalmeria.Arrow.Menu.Teaming;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;

namespace Dalmeria.Arrow.Menu.Arena
{
	/// <summary>
	/// アリーナ / グランドアリーナの画面をつかさどる. 状態とリプレイ一覧をサーバーから受けて
	/// ShareInfo に持ち、トップ (MenuArenaTop / MenuGrandArenaTop) と各ダイアログがそれを読む.
	/// </summary>
	public class MenuArena : MonoBehaviour
	{
		/// <summary>
		/// Resources path prefix; each screen appends its prefab name, for example
		/// "Menu/Arena/Prefabs/MenuArenaRule".
		/// </summary>
		private const string m_prefab_dir = "Menu/Arena/Prefabs/";

		/// <summary>
		/// 起動時の引数.
		/// </summary>
		[System.Serializable]
		public class Arg
		{
			public enum MenuDispType
			{
				ARENA,
				GRAND_ARENA,
			}

			/// <summary>
			/// Serialized so the mode can be chosen in the inspector; the field initializer below
			/// defaults it to ARENA.
			/// </summary>
			[SerializeField] private MenuDispType m_menu_disp_type;

			public Arg(MenuDispType type)
			{
				m_menu_disp_type = type;
			}

			public MenuDispType MenuType { get { return m_menu_disp_type; } }
		}

		/// <summary>
		/// 画面の間で共有する情報.
		/// </summary>
		public class InMenuShareInfo
		{
			/// <summary>ユニット (編成, 敵, 防衛)</summary>
			public class InMenuDefenseUnitInfo
			{
				public int UnitId;
				public int EvolveLv;
				public int PromoteLv;
				public int UnitLv;

				public InMenuDefenseUnitInfo(int unit_id, int evolve_lv, int promote_lv, int unit_lv)
				{
					UnitId = unit_id;
					EvolveLv = evolve_lv;
					PromoteLv = promote_lv;
					UnitLv = unit_lv;
				}
			}

			/// <summary>対戦相手の候補</summary>
			public class InMenuEnemyInfo
			{
				public long BattleId;
				public string UserName = string.Empty;
				public int AvatarIcon;
				public int Level;
				public int VipLevel;
				public int Rank;
				public int Power;
				public int Win;
				public string GuildName = string.Empty;
				/// <summary>
				/// Filled for arena opponents; grand arena opponents leave it empty and use
				/// UnitInfoGrand instead.
				/// </summary>
				public InMenuDefenseUnitInfo[] UnitInfo = new InMenuDefenseUnitInfo[0];
				/// <summary>
				/// Three teams (units0, units1, units2) when the grand arena reply carries unitIds;
				/// otherwise it stays an empty array.
				/// </summary>
				public InMenuDefenseUnitInfo[][] UnitInfoGrand = new InMenuDefenseUnitInfo[0][];
			}

			/// <summary>リプレイのユニット</summary>
			public class InMenuBattleUnitInfo
			{
				public int UnitId;
				public int EvolveLv;
				public int PromoteLv;
				public int Level;

				public InMenuBattleUnitInfo(int unit_id, int evolve_lv, int promote_lv, int level)
				{
					UnitId = unit_id;
					EvolveLv = evolve_lv;
					PromoteLv = promote_lv;
					Level = level;
				}
			}

			/// <summary>対戦履歴ひとつ (Name.. は防衛側、..Attack は攻撃側)</summary>
			public class InMenuHistoryInfo
			{
				/// <summary>1: 自分が攻撃した</summary>
				public int AttackSide;
				public string TransactionId = string.Empty;
				public long BattleStartTime;
				/// <summary>攻撃側が勝った</summary>
				public bool IsWin;
				/// <summary>ラウンドごとに攻撃側が勝った (グランドアリーナ)</summary>
				public bool[] IsWinGrand = new bool[0];
				public string Name = string.Empty;
				public int IconId;
				public int Level;
				public int Rank;
				public int RankUpDown;
				public string NameAttack = string.Empty;
				public int IconIdAttack;
				public int LevelAttack;
				public int RankUpDownAttack;
				/// <summary>攻撃側のユニット</summary>
				public InMenuBattleUnitInfo[] BattleUnits = new InMenuBattleUnitInfo[0];
				/// <summary>防衛側のユニット</summary>
				public InMenuBattleUnitInfo[] Waves = new InMenuBattleUnitInfo[0];
				/// <summary>
				/// Built by flattening every team of every battleUnits entry into one list, so the
				/// index is team order across the whole reply.
				/// </summary>
				public InMenuBattleUnitInfo[][] BattleUnitsGrand = new InMenuBattleUnitInfo[0][];
				public InMenuBattleUnitInfo[][] WavesGrand = new InMenuBattleUnitInfo[0][];
			}

			/// <summary>順位報酬 (From 位から)</summary>
			public class InMenuRewardInfo
			{
				/// <summary>
				/// Grand arena status fills only From and MoneyArena; Money, Gem and the item
				/// arrays stay at their defaults there.
				/// </summary>
				public int From;
				public int Money;
				public int MoneyArena;
				public int Gem;
				public int[] ItemId = new int[0];
				public int[] ItemNum = new int[0];
			}

			/// <summary>攻撃権回復までの秒 (0 以下で挑戦できる)</summary>
			public float CoolDownSec;
			/// <summary>回復時間リセットのジェム</summary>
			public int CoolDownGem;
			/// <summary>残り挑戦回数</summary>
			public int TodayChallengeNum;
			/// <summary>挑戦回数購入のジェム</summary>
			public int TodayChallengeBuyGem;
			/// <summary>今日の挑戦回数購入数と上限</summary>
			public int TodayChallengeResetNum;
			public int TodayChallengeResetNumMax;
			public int Rank;
			public int Power;
			public int GuildId;
			/// <summary>自分の名前</summary>
			public string DefenseName = string.Empty;
			/// <summary>
			/// Arena: the unit list as sent. Grand arena: the three attack teams flattened in
			/// order, so teams of 3, 3 and 2 give 8 entries.
			/// </summary>
			public InMenuDefenseUnitInfo[] AttackUnitInfo = new InMenuDefenseUnitInfo[0];
			/// <summary>
			/// Grand arena only; it is reset to empty on every grand status apply before being
			/// refilled.
			/// </summary>
			public InMenuDefenseUnitInfo[][] DefenseUnitInfoGrand = new InMenuDefenseUnitInfo[0][];
			public InMenuEnemyInfo[] EnemyInfo = new InMenuEnemyInfo[0];
			public InMenuRewardInfo[] RewardInfo = new InMenuRewardInfo[0];
			public InMenuHistoryInfo[] HistoryInfo = new InMenuHistoryInfo[0];
			public int SelectedHistoryNo;
		}

		[SerializeField] private Arg m_arg = new Arg(Arg.MenuDispType.ARENA);

		/// <summary>
		/// One instance for the menu's lifetime; status replies overwrite its fields and arrays, so
		/// readers holding this reference see new values.
		/// </summary>
		private InMenuShareInfo m_share_info = new InMenuShareInfo();
		/// <summary>
		/// Only one of the two top screens is created, depending on MenuType; the other stays null.
		/// </summary>
		private MenuArenaTop m_arena_top;
		private MenuGrandArenaTop m_grand_arena_top;

		public InMenuShareInfo ShareInfo { get { return m_share_info; } }
		public Arg.MenuDispType MenuType { get { return m_arg.MenuType; } }

		/// <summary>ダイアログの親</summary>
		public RectTransform DialogParent
		{
			// Dialogs go under the resident front UI object; this is null when that object is
			// missing.
			get
			{
				GameObject front = ResidentUI2D.GetFrontGameObject();
				return front != null ? front.GetComponent<RectTransform>() : null;
			}
		}

		/// <summary>ポップアップの親</summary>
		public RectTransform PopupParent { get { return DialogParent; } }

		#region SE
		/// <summary>
		/// Sound wrappers for the menu's screens, so each button kind always plays the same common
		/// sound.
		/// </summary>
		public static void PlayButtonSE_OK()
		{
			CommonSE.PlayOK();
		}

		public static void PlayButtonSE_OK_Final()
		{
			CommonSE.PlayGameStart();
		}

		public static void PlayButtonSE_Cancel()
		{
			CommonSE.PlayCancel();
		}

		public static void PlayButtonSE_Error()
		{
			CommonSE.PlayError();
		}
		#endregion

		private void Start()
		{
			StartCoroutine(procStart());
		}

		private void Update()
		{
			// Counts down by frame time and may end slightly below zero; values at or below 0 mean
			// the player can attack. Each status reply resets it, for example to 30 from the
			// server, which reaches 0 after about 30 seconds of frames.
			if (m_share_info.CoolDownSec > 0.0f)
			{
				m_share_info.CoolDownSec -= Time.deltaTime;
			}
		}

		/// <summary>
		/// 状態とリプレイ一覧を受けてからトップを出す.
		/// </summary>
		private IEnumerator procStart()
		{
			// The order matters: both replies are applied before the top is built, so the top
			// reads filled data. A failed request only skips its apply, and the top is still built
			// from the earlier or default values.
			yield return requestStatus();
			yield return requestReplayList();
			if (MenuType == Arg.MenuDispType.GRAND_ARENA)
			{
				m_grand_arena_top = MenuGrandArenaTop.Instantiate(this, (GameObject)Resources.Load(m_prefab_dir + "MenuGrandArenaTop"));
			}
			else
			{
				m_arena_top = MenuArenaTop.Instantiate(this, (GameObject)Resources.Load(m_prefab_dir + "MenuArenaTop"));
			}
		}

		#region Server
		/// <summary>
		/// Polls once per frame until the connection finishes, successful or not.
		/// </summary>
		private IEnumerator run(HTTPConnection http)
		{
			while (!http.IsComplete)
			{
				yield return null;
			}
		}

		private IEnumerator requestStatus()
		{
			if (MenuType == Arg.MenuDispType.GRAND_ARENA)
			{
				ApiArrowGrandArenaStatusReceive.JSONData rec = new ApiArrowGrandArenaStatusReceive.JSONData();
				// rec is handed to the connection to be filled; it is read only after IsSuccess.
				HTTPConnection http = HTTPConnection.Run("grandArena/status", new ApiArrowGrandArenaStatusSend.JSONData(), rec);
				yield return run(http);
				if (http.IsSuccess)
				{
					SetGrandArenaStatus(rec);
				}
			}
			else
			{
				ApiArrowArenaStatusReceive.JSONData rec = new ApiArrowArenaStatusReceive.JSONData();
				HTTPConnection http = HTTPConnection.Run("arena/status", new ApiArrowArenaStatusSend.JSONData(), rec);
				yield return run(http);
				if (http.IsSuccess)
				{
					SetArenaStatus(rec);
				}
			}
		}

		private IEnumerator requestReplayList()
		{
			if (MenuType == Arg.MenuDispType.GRAND_ARENA)
			{
				ApiArrowGrandArenaReplayListReceive.JSONData rec = new ApiArrowGrandArenaReplayListReceive.JSONData();
				HTTPConnection http = HTTPConnection.Run("grandArena/replayList", new ApiArrowGrandArenaReplayListSend.JSONData(), rec);
				yield return run(http);
				if (http.IsSuccess)
				{
					SetGrandArenaReplayList(rec);
				}
			}
			else
			{
				ApiArrowArenaReplayListReceive.JSONData rec = new ApiArrowArenaReplayListReceive.JSONData();
				HTTPConnection http = HTTPConnection.Run("arena/replayList", new ApiArrowArenaReplayListSend.JSONData(), rec);
				yield return run(http);
				if (http.IsSuccess)
				{
					SetArenaReplayList(rec);
				}
			}
		}

		/// <summary>
		/// 挑戦回数の購入 (arena/reset, grandArena/reset) をして状態を取り直す; 終わりに on_finished(成功).
		/// </summary>
		public void ResetButtonClicked(UnityEvent<bool> on_finished)
		{
			bool grand = MenuType == Arg.MenuDispType.GRAND_ARENA;
			StartCoroutine(procReset(grand ? "grandArena/reset" : "arena/reset", on_finished));
		}

		/// <summary>
		/// 攻撃権回復時間のリセット (arena/cooldown, grandArena/cooldown) をして状態を取り直す.
		/// </summary>
		public void ResetCoolDownButtonClicked(UnityEvent<bool> on_finished)
		{
			bool grand = MenuType == Arg.MenuDispType.GRAND_ARENA;
			StartCoroutine(procReset(grand ? "grandArena/cooldown" : "arena/cooldown", on_finished));
		}

		private IEnumerator procReset(string command, UnityEvent<bool> on_finished)
		{
			// The purchase and cooldown commands send no payload and read no reply body here; the
			// result comes from a status request afterwards.
			HTTPConnection http = HTTPConnection.Run(command);
			yield return run(http);
			bool success = http.IsSuccess;
			if (success)
			{
				// Status is fetched again before the redraw so the top shows the new counts and
				// cooldown.
				yield return requestStatus();
				renewTop();
			}
			else
			{
				// A failure is only logged; the shared info keeps its old values.
				DebugLog.Use9538(command + " OnError", DebugLog.Level.INFO);
			}
			if (on_finished != null)
			{
				// Runs on both paths with the success flag, so the calling dialog can close or
				// report.
				on_finished.Invoke(success);
			}
		}

		/// <summary>
		/// グランドアリーナの対戦相手を取り直して、マッチング画面を作り直す.
		/// </summary>
		public void RenewButtonClickedGrand(MenuGrandArenaMatchingPanel panel)
		{
			StartCoroutine(procRenewGrand(panel));
		}

		private IEnumerator procRenewGrand(MenuGrandArenaMatchingPanel panel)
		{
			// Status is fetched first because opponents arrive in the status reply, in EnemyInfo.
			yield return requestStatus();
			if (panel != null)
			{
				panel.VsPartyBoardRenew();
			}
		}
		#endregion

		#region ShareInfo
		/// <summary>
		/// arena/status の返信を共有情報に (結果画面のため QuestInfo.ArenaStatus にも).
		/// </summary>
		public void SetArenaStatus(ApiArrowArenaStatusReceive.JSONData status)
		{
			InMenuShareInfo info = m_share_info;
			// Stored before anything else so QuestInfo has the reply even if a later step throws.
			GameParameter.GetInstance().QuestInfo.ArenaStatus = status;
			setCommonStatus(status.coolDownSec, status.coolDownGem, status.rank, status.guildId);
			info.Power = status.power;
			// With no chance block, the challenge counts keep their previous values.
			if (status.chance != null)
			{
				info.TodayChallengeNum = status.chance.num;
				info.TodayChallengeResetNum = status.chance.buyNum;
				info.TodayChallengeBuyGem = status.chance.buyGem;
				info.TodayChallengeResetNumMax = status.chance.buyMax;
			}
			List<InMenuShareInfo.InMenuDefenseUnitInfo> units = new List<InMenuShareInfo.InMenuDefenseUnitInfo>();
			// nonNull turns a missing list into an empty one, so a reply without units gives an
			// empty array rather than an exception.
			foreach (ApiArrowArenaStatusReceive.JSONDataUnitIds u in nonNull(status.unitIds))
			{
				units.Add(new InMenuShareInfo.InMenuDefenseUnitInfo(u.id, u.evolveLv, u.promoteLv, u.level));
			}
			info.AttackUnitInfo = units.ToArray();

			List<InMenuShareInfo.InMenuRewardInfo> rewards = new List<InMenuShareInfo.InMenuRewardInfo>();
			foreach (ApiArrowArenaStatusReceive.JSONDataRewards r in nonNull(status.rewards))
			{
				InMenuShareInfo.InMenuRewardInfo rw = new InMenuShareInfo.InMenuRewardInfo();
				rw.From = r.from;
				rw.Money = r.money;
				rw.MoneyArena = r.moneyArena;
				rw.Gem = r.gem;
				List<ApiArrowArenaStatusReceive.JSONDataRewardsItems> items = nonNull(r.items);
				// ItemId and ItemNum are parallel: ItemId[i] is paid ItemNum[i] times, with one
				// entry per item in the reply.
				rw.ItemId = new int[items.Count];
				rw.ItemNum = new int[items.Count];
				for (int i = 0; i < items.Count; ++i)
				{
					rw.ItemId[i] = items[i].id;
					rw.ItemNum[i] = items[i].num;
				}
				rewards.Add(rw);
			}
			info.RewardInfo = rewards.ToArray();

			List<InMenuShareInfo.InMenuEnemyInfo> enemies = new List<InMenuShareInfo.InMenuEnemyInfo>();
			foreach (ApiArrowArenaStatusReceive.JSONDataArenaEnemies e in nonNull(status.arenaEnemies))
			{
				InMenuShareInfo.InMenuEnemyInfo enemy = newEnemy(e.battleId, e.name, e.icon, e.level, e.rank, e.guildName);
				enemy.Power = e.power;
				List<InMenuShareInfo.InMenuDefenseUnitInfo> eunits = new List<InMenuShareInfo.InMenuDefenseUnitInfo>();
				foreach (ApiArrowArenaStatusReceive.JSONDataArenaEnemiesUnitIds u in nonNull(e.unitIds))
				{
					eunits.Add(new InMenuShareInfo.InMenuDefenseUnitInfo(u.id, u.evolveLv, u.promoteLv, u.level));
				}
				enemy.UnitInfo = eunits.ToArray();
				enemies.Add(enemy);
			}
			info.EnemyInfo = enemies.ToArray();
		}

		/// <summary>
		/// grandArena/status の返信を共有情報に (編成画面のため QuestInfo.GrandArenaStatus にも).
		/// </summary>
		public void SetGrandArenaStatus(ApiArrowGrandArenaStatusReceive.JSONData status)
		{
			InMenuShareInfo info = m_share_info;
			GameParameter.GetInstance().QuestInfo.GrandArenaStatus = status;
			setCommonStatus(status.coolDownSec, status.coolDownGem, status.rank, status.guildId);
			// Grand arena power comes per team and is summed; for example [1200, 1500, 900] gives
			// 3600.
			info.Power = sum(status.power);
			if (status.chance != null)
			{
				info.TodayChallengeNum = status.chance.num;
				info.TodayChallengeResetNum = status.chance.buyNum;
				info.TodayChallengeBuyGem = status.chance.buyGem;
				info.TodayChallengeResetNumMax = status.chance.buyMax;
			}
			InMenuShareInfo.InMenuDefenseUnitInfo[][] attack = new InMenuShareInfo.InMenuDefenseUnitInfo[0][];
			// With no unitIds, attack stays empty and AttackUnitInfo becomes an empty array.
			if (status.unitIds != null)
			{
				attack = new InMenuShareInfo.InMenuDefenseUnitInfo[][] { grandUnits(status.unitIds.units0), grandUnits(status.unitIds.units1), grandUnits(status.unitIds.units2) };
			}
			List<InMenuShareInfo.InMenuDefenseUnitInfo> all = new List<InMenuShareInfo.InMenuDefenseUnitInfo>();
			foreach (InMenuShareInfo.InMenuDefenseUnitInfo[] team in attack)
			{
				all.AddRange(team);
			}
			info.AttackUnitInfo = all.ToArray();
			// Cleared before the check so a reply without defense teams does not leave the
			// previous ones showing.
			info.DefenseUnitInfoGrand = new InMenuShareInfo.InMenuDefenseUnitInfo[0][];
			if (status.defenseUnitIds != null)
			{
				info.DefenseUnitInfoGrand = new InMenuShareInfo.InMenuDefenseUnitInfo[][] { grandUnits(status.defenseUnitIds.units0), grandUnits(status.defenseUnitIds.units1), grandUnits(status.defenseUnitIds.units2) };
			}

			List<InMenuShareInfo.InMenuRewardInfo> rewards = new List<InMenuShareInfo.InMenuRewardInfo>();
			foreach (ApiArrowGrandArenaStatusReceive.JSONDataRewards r in nonNull(status.rewards))
			{
				InMenuShareInfo.InMenuRewardInfo rw = new InMenuShareInfo.InMenuRewardInfo();
				rw.From = r.from;
				rw.MoneyArena = r.moneyArena;
				rewards.Add(rw);
			}
			info.RewardInfo = rewards.ToArray();

			List<InMenuShareInfo.InMenuEnemyInfo> enemies = new List<InMenuShareInfo.InMenuEnemyInfo>();
			foreach (ApiArrowGrandArenaStatusReceive.JSONDataArenaEnemies e in nonNull(status.arenaEnemies))
			{
				InMenuShareInfo.InMenuEnemyInfo enemy = newEnemy(e.battleId, e.name, e.icon, e.level, e.rank, e.guildName);
				enemy.Power = sum(e.power);
				// Without unitIds the opponent keeps the empty default for UnitInfoGrand.
				if (e.unitIds != null)
				{
					enemy.UnitInfoGrand = new InMenuShareInfo.InMenuDefenseUnitInfo[][] { grandUnits(e.unitIds.units0), grandUnits(e.unitIds.units1), grandUnits(e.unitIds.units2) };
				}
				enemies.Add(enemy);
			}
			info.EnemyInfo = enemies.ToArray();
		}

		/// <summary>
		/// arena/replayList の返信を履歴に (リプレイ戦闘のため GameParameter.ArenaReplay にも).
		/// </summary>
		public void SetArenaReplayList(ApiArrowArenaReplayListReceive.JSONData list)
		{
			GameParameter.GetInstance().ArenaReplay = list;
			List<InMenuShareInfo.InMenuHistoryInfo> history = new List<InMenuShareInfo.InMenuHistoryInfo>();
			foreach (ApiArrowArenaReplayListReceive.JSONDataReplayList r in nonNull(list.replayList))
			{
				InMenuShareInfo.InMenuHistoryInfo h = newHistory(r.attack, r.transactionId, r.battleStartTime, r.name, r.icon, r.level, r.rank, r.rankChange, r.attackName, r.attackIcon, r.attackLevel, r.attackRankChange);
				// Only 1 counts as a win; 0 or any other value is a loss.
				h.IsWin = r.win == 1;
				List<InMenuShareInfo.InMenuBattleUnitInfo> units = new List<InMenuShareInfo.InMenuBattleUnitInfo>();
				foreach (ApiArrowArenaReplayListReceive.JSONDataReplayListBattleUnits u in nonNull(r.battleUnits))
				{
					units.Add(new InMenuShareInfo.InMenuBattleUnitInfo(u.id, u.evolveLv, u.promoteLv, u.level));
				}
				h.BattleUnits = units.ToArray();
				// Reusing the list is sound because ToArray has already copied the attacking
				// units.
				units.Clear();
				foreach (ApiArrowArenaReplayListReceive.JSONDataReplayListWavesPvp u in nonNull(r.wavesPvp))
				{
					units.Add(new InMenuShareInfo.InMenuBattleUnitInfo(u.id, u.evolveLv, u.promoteLv, u.level));
				}
				h.Waves = units.ToArray();
				history.Add(h);
			}
			m_share_info.HistoryInfo = history.ToArray();
		}

		/// <summary>
		/// grandArena/replayList の返信を履歴に (ラウンドごとの勝敗とユニット).
		/// </summary>
		public void SetGrandArenaReplayList(ApiArrowGrandArenaReplayListReceive.JSONData list)
		{
			GameParameter.GetInstance().GrandArenaReplay = list;
			List<InMenuShareInfo.InMenuHistoryInfo> history = new List<InMenuShareInfo.InMenuHistoryInfo>();
			foreach (ApiArrowGrandArenaReplayListReceive.JSONDataReplayList r in nonNull(list.replayList))
			{
				InMenuShareInfo.InMenuHistoryInfo h = newHistory(r.attack, r.transactionId, r.battleStartTime, r.name, r.icon, r.level, r.rank, r.rankChange, r.attackName, r.attackIcon, r.attackLevel, r.attackRankChange);
				// One win flag per round; win [1, 0, 1] gives true, false, true.
				List<int> win = nonNull(r.win);
				h.IsWinGrand = new bool[win.Count];
				for (int i = 0; i < win.Count; ++i)
				{
					h.IsWinGrand[i] = win[i] == 1;
				}
				List<InMenuShareInfo.InMenuBattleUnitInfo[]> teams = new List<InMenuShareInfo.InMenuBattleUnitInfo[]>();
				foreach (ApiArrowGrandArenaReplayListReceive.JSONDataReplayListBattleUnits b in nonNull(r.battleUnits))
				{
					foreach (ApiArrowGrandArenaReplayListReceive.JSONDataReplayListBattleUnitsTeams t in nonNull(b.teams))
					{
						List<InMenuShareInfo.InMenuBattleUnitInfo> units = new List<InMenuShareInfo.InMenuBattleUnitInfo>();
						foreach (ApiArrowGrandArenaReplayListReceive.JSONDataReplayListBattleUnitsTeamsUnits u in nonNull(t.units))
						{
							units.Add(new InMenuShareInfo.InMenuBattleUnitInfo(u.id, u.evolveLv, u.promoteLv, u.level));
						}
						teams.Add(units.ToArray());
					}
				}
				h.BattleUnitsGrand = teams.ToArray();
				// The team list is reused for the defending side after its contents were copied by
				// ToArray.
				teams.Clear();
				foreach (ApiArrowGrandArenaReplayListReceive.JSONDataReplayListWavesPvp w in nonNull(r.wavesPvp))
				{
					foreach (ApiArrowGrandArenaReplayListReceive.JSONDataReplayListWavesPvpTeams t in nonNull(w.teams))
					{
						List<InMenuShareInfo.InMenuBattleUnitInfo> units = new List<InMenuShareInfo.InMenuBattleUnitInfo>();
						foreach (ApiArrowGrandArenaReplayListReceive.JSONDataReplayListWavesPvpTeamsUnits u in nonNull(t.units))
						{
							units.Add(new InMenuShareInfo.InMenuBattleUnitInfo(u.id, u.evolveLv, u.promoteLv, u.level));
						}
						teams.Add(units.ToArray());
					}
				}
				h.WavesGrand = teams.ToArray();
				history.Add(h);
			}
			m_share_info.HistoryInfo = history.ToArray();
		}

		/// <summary>
		/// 編成画面から戻ったとき: 選んだ編成 (QuestInfo.UnitsId) と、グランドアリーナの防衛編成を取り直す.
		/// </summary>
		public void GetDefencePartyInfoFromGameParameter()
		{
			GameParameter param = GameParameter.GetInstance();
			// Grand arena: applies the status object held on QuestInfo again, then the top redraws
			// its defense teams; the arena branch below does not run.
			if (MenuType == Arg.MenuDispType.GRAND_ARENA)
			{
				if (param.QuestInfo.GrandArenaStatus != null)
				{
					SetGrandArenaStatus(param.QuestInfo.GrandArenaStatus);
				}
				if (m_grand_arena_top != null)
				{
					m_grand_arena_top.RenewDefenseTeams();
				}
				return;
			}
			List<InMenuShareInfo.InMenuDefenseUnitInfo> units = new List<InMenuShareInfo.InMenuDefenseUnitInfo>();
			// Rebuilds the list in QuestInfo.UnitsId order, keeping known entries and adding
			// placeholders for new IDs. Old [A at level 50, B] and UnitsId [B, C] give [B
			// unchanged, C with evolve 0, promote 0, level 1].
			foreach (int unit_id in param.QuestInfo.UnitsId)
			{
				// Array.Find returns the first match or null; an ID that appears twice maps to the
				// same old entry.
				InMenuShareInfo.InMenuDefenseUnitInfo old = System.Array.Find(m_share_info.AttackUnitInfo, x => x.UnitId == unit_id);
				units.Add(old != null ? old : new InMenuShareInfo.InMenuDefenseUnitInfo(unit_id, 0, 0, 1));
			}
			m_share_info.AttackUnitInfo = units.ToArray();
		}

		private void setCommonStatus(int cool_down_sec, int cool_down_gem, int rank, int guild_id)
		{
			// The server's whole seconds become a float so Update can subtract frame time.
			m_share_info.CoolDownSec = cool_down_sec;
			m_share_info.CoolDownGem = cool_down_gem;
			m_share_info.Rank = rank;
			m_share_info.GuildId = guild_id;
			// The player's own name is read from GameParameter on every status apply.
			m_share_info.DefenseName = GameParameter.GetInstance().UserInfo.Nickname;
		}

		private static InMenuShareInfo.InMenuEnemyInfo newEnemy(long battle_id, string name, int icon, int level, int rank, string guild_name)
		{
			InMenuShareInfo.InMenuEnemyInfo enemy = new InMenuShareInfo.InMenuEnemyInfo();
			enemy.BattleId = battle_id;
			// Null names become empty strings so the UI never gets null.
			enemy.UserName = name ?? string.Empty;
			enemy.AvatarIcon = icon;
			enemy.Level = level;
			enemy.Rank = rank;
			enemy.GuildName = guild_name ?? string.Empty;
			return enemy;
		}

		private static InMenuShareInfo.InMenuHistoryInfo newHistory(int attack, string transaction_id, long start_time, string name, int icon, int level, int rank, int rank_change,
			string attack_name, int attack_icon, int attack_level, int attack_rank_change)
		{
			InMenuShareInfo.InMenuHistoryInfo h = new InMenuShareInfo.InMenuHistoryInfo();
			h.AttackSide = attack;
			h.TransactionId = transaction_id ?? string.Empty;
			h.BattleStartTime = start_time;
			h.Name = name ?? string.Empty;
			h.IconId = icon;
			h.Level = level;
			h.Rank = rank;
			h.RankUpDown = rank_change;
			h.NameAttack = attack_name ?? string.Empty;
			h.IconIdAttack = attack_icon;
			h.LevelAttack = attack_level;
			h.RankUpDownAttack = attack_rank_change;
			return h;
		}

		/// <summary>
		/// The three team lists have different message types, so T is limited to ApiArrowInterface
		/// for ToJSONObject; a null list gives an empty array.
		/// </summary>
		private static InMenuShareInfo.InMenuDefenseUnitInfo[] grandUnits<T>(List<T> list) where T : ApiArrowInterface
		{
			List<InMenuShareInfo.InMenuDefenseUnitInfo> units = new List<InMenuShareInfo.InMenuDefenseUnitInfo>();
			foreach (T u in nonNull(list))
			{
				// The three team lists are separate message classes with the same fields: read them as JSON.
				Boomlagoon.JSON.JSONObject json = u.ToJSONObject();
				// The JSON numbers are cast to int, which drops any fraction.
				units.Add(new InMenuShareInfo.InMenuDefenseUnitInfo((int)json.GetNumber("id"), (int)json.GetNumber("evolveLv"), (int)json.GetNumber("promoteLv"), (int)json.GetNumber("level")));
			}
			return units.ToArray();
		}

		/// <summary>
		/// A null list sums to 0.
		/// </summary>
		private static int sum(List<int> values)
		{
			int total = 0;
			foreach (int v in nonNull(values))
			{
				total += v;
			}
			return total;
		}

		/// <summary>
		/// Returns a new empty list for null without storing it back, so callers only iterate it.
		/// </summary>
		private static List<T> nonNull<T>(List<T> list)
		{
			return list ?? new List<T>();
		}
		#endregion

		/// <summary>
		/// Both tops are checked because only the one matching the mode exists.
		/// </summary>
		private void renewTop()
		{
			if (m_arena_top != null)
			{
				m_arena_top.Renew();
			}
			if (m_grand_arena_top != null)
			{
				m_grand_arena_top.Renew();
			}
		}

		#region Buttons
		/// <summary>ルールと報酬</summary>
		public void OnRuleButtonClicked()
		{
			PlayButtonSE_OK();
			MenuArenaRule.Instantiate(new MenuArenaRule.Arg(DialogParent, (GameObject)Resources.Load(m_prefab_dir + "MenuArenaRule"), this, MenuType == Arg.MenuDispType.GRAND_ARENA));
		}

		/// <summary>対戦履歴</summary>
		public void OnHistoryButtonClicked()
		{
			PlayButtonSE_OK();
			MenuArenaHistory.Instantiate(this, (GameObject)Resources.Load(m_prefab_dir + "MenuArenaHistory"));
		}

		/// <summary>挑戦回数の購入: 上限まで買っていれば出さない</summary>
		public void OnResetButtonClicked()
		{
			// Blocks the purchase dialog once purchases reach the daily cap; with buyNum 3 and
			// buyMax 3 the player gets the error sound and a toast.
			if (m_share_info.TodayChallengeResetNum >= m_share_info.TodayChallengeResetNumMax)
			{
				PlayButtonSE_Error();
				Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("ARENA_RESET_LIMIT")));
				return;
			}
			PlayButtonSE_OK();
			MenuArenaResetConfirm.Instantiate(new MenuArenaResetConfirm.Arg(DialogParent, (GameObject)Resources.Load(m_prefab_dir + "MenuArenaResetConfirm"), this));
		}

		/// <summary>攻撃権回復時間のリセット: 回復待ちのときだけ</summary>
		public void OnCoolDownResetButtonClicked()
		{
			// With no cooldown running there is nothing to reset, so only the error sound plays.
			if (m_share_info.CoolDownSec <= 0.0f)
			{
				PlayButtonSE_Error();
				return;
			}
			PlayButtonSE_OK();
			MenuArenaCoolDownResetConfirm.Instantiate(new MenuArenaCoolDownResetConfirm.Arg(DialogParent, (GameObject)Resources.Load(m_prefab_dir + "MenuArenaCoolDownResetConfirm"), this));
		}

		/// <summary>防衛編成 (アリーナ)</summary>
		public void OnDefenseTeamButtonClicked()
		{
			PlayButtonSE_OK();
			MenuTeamingManager team = MenuType == Arg.MenuDispType.GRAND_ARENA ? MenuTeamingManager.InstantiateGrandArena(false, 0) : MenuTeamingManager.InstantiateArena(false, 0);
			// Each click creates a new team manager with its own listener; closing it fetches
			// status again and redraws the top.
			team.OnFinished.AddListener(x => StartCoroutine(procRenewAfterTeaming()));
		}

		private IEnumerator procRenewAfterTeaming()
		{
			yield return requestStatus();
			renewTop();
		}

		/// <summary>グランドアリーナの対戦相手を選ぶ</summary>
		public void OnMatchingButtonClicked()
		{
			PlayButtonSE_OK();
			// The matching panel is placed under this menu's own RectTransform, not under
			// DialogParent.
			MenuGrandArenaMatchingPanel.Instantiate(new MenuGrandArenaMatchingPanel.Arg(GetComponent<RectTransform>(), (GameObject)Resources.Load(m_prefab_dir + "MenuGrandArenaMatchingPanel"), this));
		}

		public void OnCloseButtonClicked()
		{
			PlayButtonSE_Cancel();
			// Destroying the object also stops any coroutines this component still has running.
			Destroy(gameObject);
		}
		#endregion
	}
}
