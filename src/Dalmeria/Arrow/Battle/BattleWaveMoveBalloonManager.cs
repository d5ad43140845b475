/*
 * Decides whether a balloon is shown before the next arcade wave, and which one.
 * CreateBattleWaveMoveManager loads the WaveMove prefab, parents it under the canvas with a reset
 * transform, and adds this component linked to the prefab's BattleWaveMoveBalloon. Play picks the
 * balloon from the next wave's boss status, its enemy unit kinds and whether a key scenario
 * applies, and records whether one started. Callers then read IsPlaying and call Stop to hide it.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Dalmeria.Arrow.Menu;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Network;

namespace Dalmeria.Arrow.Battle
{
	public class BattleWaveMoveBalloonManager : BattleGameObject
	{
		private static string PATH = "Battle/WaveMove/Prefabs/WaveMove";

		private	BattleWaveMoveBalloon	m_wave_move_balloon;
		private	bool					m_playing = false;

		public static BattleWaveMoveBalloonManager CreateBattleWaveMoveManager( GameObject canvas_obj )
		{
			GameObject obj = (GameObject)Instantiate( Resources.Load( PATH ) );
			BattleWaveMoveBalloon balloon = obj.GetComponent< BattleWaveMoveBalloon >();
			
			// The "(Clone)" suffix is removed so the object keeps the prefab's name.
			obj.name = obj.name.Replace( "(Clone)", string.Empty );
			obj.transform.SetParent( canvas_obj.transform );
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localEulerAngles = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			BattleWaveMoveBalloonManager wave_move = obj.AddComponent< BattleWaveMoveBalloonManager >();
			wave_move.PauseLevel = 256;
			wave_move.m_wave_move_balloon = balloon;

			return wave_move;
		}

		public void Play( int next_wave_no )
		{
			BattleSystemManager battle_mgr = BattleSystemManager.GetInstance();
			if( battle_mgr == null || battle_mgr.BattleSystemType != BattleSystemManager.SystemType.ARCADE ){
				return;
			}
			// The player party's unit IDs are passed so the key-scenario check can depend on who
			// is in the party.
			List<int> chara_id_list = battle_mgr.GetParty( false ).GetCharacters().Select (chara => chara.CharacterUnitID).ToList();

			// If no scenario applies at the end of wave two, the third-wave start is checked too,
			// and is_enable takes that result.
			bool is_enable = battle_mgr.adventure_manager.IsEnableKeyScenario( GameParameter.GetInstance ().QuestInfo.QuestId.ToString(), AdventureSituation.TimingType.SECOND_WAVE_END, chara_id_list );
			if( is_enable == false ){
				is_enable = battle_mgr.adventure_manager.IsEnableKeyScenario( GameParameter.GetInstance ().QuestInfo.QuestId.ToString(), AdventureSituation.TimingType.THIRD_WAVE_START, chara_id_list );
			}

			int[]	unit_id_list;
			unit_id_list = battle_mgr.GetEnemyUnitIdList( next_wave_no );
			bool	is_king_boss = false;
			// One enemy of kind PLAYABLE in the next wave is enough to set is_king_boss.
			for( int i = 0 ; i < unit_id_list.Length ; i ++ ){
				if( GameParameter.GetUnitKind( unit_id_list[i] ) == GameParameter.UnitKind.PLAYABLE ){
					is_king_boss = true;
					break;
				}
			}
			
			// A boss wave shows balloon 2 if a key scenario applies and balloon 1 otherwise. A
			// non-boss wave shows balloon 0 only when it has a PLAYABLE enemy and a scenario
			// applies; in every other case nothing starts. Outside arcade battles Play returns
			// before this reset, so the earlier value of m_playing stays.
			m_playing = false;
			if( battle_mgr.IsBoss( next_wave_no ) == true ){
				m_playing = true;
				if( is_enable == true ){
					m_wave_move_balloon.StartBalloon( 2 );
				} else {
					m_wave_move_balloon.StartBalloon( 1 );
				}
			} else
			if( is_king_boss == true && is_enable == true ){
				m_wave_move_balloon.StartBalloon( 0 );
				m_playing = true;
			}
		}

		public bool IsPlaying()
		{
			return	m_playing;
		}

		public void Stop()
		{
			// Every balloon is hidden, not just the one that was started.
			m_wave_move_balloon.EndBalloon();
			m_playing = false;
		}

		private void Awake()
		{
		}

		private void Update()
		{
		}
	}
}
