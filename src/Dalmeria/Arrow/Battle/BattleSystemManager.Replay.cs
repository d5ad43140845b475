/*
 * Sets up replayed battles for BattleSystemManager. readRandomSeed either draws a fresh seed or,
 * for a replay, rebuilds m_start_data with both sides' units and fills the two death arrays from
 * the stored replay entry. setReplayDeathTiming then copies those times into the death tables. It
 * reads both arrays, so on a replay it must run after readRandomSeed; without a replay the arrays
 * stay unset. Each unit is copied field by field into the battle-start JSON types.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Battle
{
	public partial class BattleSystemManager
	{
		// リプレイの死亡時刻（ミリ秒、-1:生存）
		private int[] m_replay_player_death;
		/// <summary>
		/// Both arrays follow the unit order of the replay lists, so index i is the i-th unit on
		/// that side.
		/// </summary>
		private int[] m_replay_enemy_death;

		/// <summary>
		/// The battle's seed. A replay takes it, its parties (with their skills) and their death times from the replay data the
		/// menus keep in GameParameter (ArenaReplay for the arena and chat duels; GrandArenaReplay for the grand
		/// arena, the one match SelectWaveNum); else a new seed, sent with a PvP battle's end for its replays.
		/// </summary>
		private int readRandomSeed()
		{
			// Random.Range with int bounds leaves out the maximum, so a fresh seed lies from 0 to
			// int.MaxValue - 1, and m_start_data is not touched.
			if( !m_replay ) {
				return Random.Range( 0, int.MaxValue );
			}
			GameParameter param = GameParameter.GetInstance();
			// New start data replaces any held before, and both standard lists start empty, so the
			// grand arena path still leaves battleUnits and wavesPvp non-null.
			m_start_data = new ApiArrowBattleStartReceive.JSONData();
			m_start_data.battleUnits = new List<ApiArrowBattleStartReceive.JSONDataBattleUnits>();
			m_start_data.wavesPvp = new List<ApiArrowBattleStartReceive.JSONDataWavesPvp>();
			if( isGrandArena() ) {
				ApiArrowGrandArenaReplayListReceive.JSONDataReplayList grand = param.GrandArenaReplay.replayList[param.SelectReplayNum];
				// Only the first battleUnits and wavesPvp entries are read, and within each, the
				// team at SelectWaveNum. With SelectWaveNum 2, the third team of each side becomes
				// the only team in the new start data.
				List<ApiArrowGrandArenaReplayListReceive.JSONDataReplayListBattleUnitsTeamsUnits> team = grand.battleUnits[0].teams[param.SelectWaveNum].units;
				List<ApiArrowGrandArenaReplayListReceive.JSONDataReplayListWavesPvpTeamsUnits> rivals = grand.wavesPvp[0].teams[param.SelectWaveNum].units;
				ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnitsTeams mine = new ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnitsTeams();
				// Units map one to one; a unit whose skillParams is null keeps null rather than
				// getting defaults.
				mine.units = team.Select( x => new ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnitsTeamsUnits{ id = x.id, level = x.level, evolveLv = x.evolveLv, promoteLv = x.promoteLv, grownParams = x.grownParams,
					skillParams = ( x.skillParams != null ) ? new ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams{ attack = x.skillParams.attack, active = x.skillParams.active, passive0001 = x.skillParams.passive0001, passive0002 = x.skillParams.passive0002, passive0003 = x.skillParams.passive0003 } : null } ).ToList();
				ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvpTeams theirs = new ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvpTeams();
				theirs.units = rivals.Select( x => new ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvpTeamsUnits{ id = x.id, level = x.level, evolveLv = x.evolveLv, promoteLv = x.promoteLv, grownParams = x.grownParams,
					skillParams = ( x.skillParams != null ) ? new ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams{ attack = x.skillParams.attack, active = x.skillParams.active, passive0001 = x.skillParams.passive0001, passive0002 = x.skillParams.passive0002, passive0003 = x.skillParams.passive0003 } : null } ).ToList();
				m_start_data.grandArenaBattleUnits = new List<ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnits>{ new ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnits{ teams = new List<ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnitsTeams>{ mine } } };
				m_start_data.grandArenaWavesPvp = new List<ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvp>{ new ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvp{ teams = new List<ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvpTeams>{ theirs } } };
				m_replay_player_death = team.Select( x => x.death ).ToArray();
				m_replay_enemy_death = rivals.Select( x => x.death ).ToArray();
				return grand.seed;
			}
			// The arena path reads the flat battleUnits and wavesPvp lists, which have no team
			// level, and leaves the grand arena lists unset.
			ApiArrowArenaReplayListReceive.JSONDataReplayList replay = param.ArenaReplay.replayList[param.SelectReplayNum];
			m_start_data.battleUnits = replay.battleUnits.Select( x => new ApiArrowBattleStartReceive.JSONDataBattleUnits{ id = x.id, level = x.level, evolveLv = x.evolveLv, promoteLv = x.promoteLv, grownParams = x.grownParams,
				skillParams = ( x.skillParams != null ) ? new ApiArrowBattleStartReceive.JSONDataBattleUnitsSkillParams{ attack = x.skillParams.attack, active = x.skillParams.active, passive0001 = x.skillParams.passive0001, passive0002 = x.skillParams.passive0002, passive0003 = x.skillParams.passive0003 } : null } ).ToList();
			m_start_data.wavesPvp = replay.wavesPvp.Select( x => new ApiArrowBattleStartReceive.JSONDataWavesPvp{ id = x.id, level = x.level, evolveLv = x.evolveLv, promoteLv = x.promoteLv, grownParams = x.grownParams,
				skillParams = ( x.skillParams != null ) ? new ApiArrowBattleStartReceive.JSONDataWavesPvpSkillParams{ attack = x.skillParams.attack, active = x.skillParams.active, passive0001 = x.skillParams.passive0001, passive0002 = x.skillParams.passive0002, passive0003 = x.skillParams.passive0003 } : null } ).ToList();
			m_replay_player_death = replay.battleUnits.Select( x => x.death ).ToArray();
			m_replay_enemy_death = replay.wavesPvp.Select( x => x.death ).ToArray();
			return replay.seed;
		}

		/// <summary>
		/// A replay's recorded death times (seconds) in the first row of the death tables, where GetDeathTime reads them.
		/// </summary>
		private void setReplayDeathTiming()
		{
			// Each side fills PLAYER_MAX slots, and only row 0 of each table is written. A slot
			// past the recorded units or with a negative time becomes -1; with four recorded
			// units, slots from index 4 on are -1.
			for( int i = 0; i < PLAYER_MAX; i++ ) {
				// A recorded time is divided by DEATH_TIMING_PARAM_SCALE to turn the stored
				// milliseconds into the table's unit.
				m_player_death_timing[0][i] = ( i < m_replay_player_death.Length && m_replay_player_death[i] >= 0 ) ? m_replay_player_death[i] / DEATH_TIMING_PARAM_SCALE : -1.0f;
				m_enemy_death_timing[0][i] = ( i < m_replay_enemy_death.Length && m_replay_enemy_death[i] >= 0 ) ? m_replay_enemy_death[i] / DEATH_TIMING_PARAM_SCALE : -1.0f;
			}
		}
	}
}
