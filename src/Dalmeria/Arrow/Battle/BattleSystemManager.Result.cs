/*
 * Builds the data that the win and lose result screens read, then opens the right screen.
 * keepResultBase must run before the end request is sent, so that setResultInfo can subtract the
 * stored money and team exp from the totals the reply leaves in GameParameter.UserInfo.
 * setResultInfo fills GameParameter.ResultInfo, with setKindResult adding arena, grand arena and
 * raid fields and addResultItem merging drops. showResult then opens a result screen whose finish
 * callback runs leaveResult, which changes the scene to Home.
 */
using System.Collections.Generic;
using Dalmeria.Arrow.Menu.Result;
using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Battle
{
	public partial class BattleSystemManager
	{
		// battle/end の前の所持金とチーム経験値（返信の共通データとの差が獲得分）
		private int m_money_before_end;
		private int m_team_exp_before_end;

		/// <summary>
		/// Keeps the money, team exp and team level before battle/end; its reply's common data brings the new totals.
		/// </summary>
		private void keepResultBase()
		{
			GameParameter.UserInfoType user = GameParameter.GetInstance().UserInfo;
			// Only totals are kept here; the gains are worked out later as differences, so this
			// has to run before the end request's reply changes UserInfo.
			m_money_before_end = user.Money;
			m_team_exp_before_end = user.TeamExpTotal;
			m_old_team_level = user.TeamLevel;
		}

		/// <summary>
		/// GameParameter.ResultInfo for the result screens: stars, the money and team exp the battle/end reply
		/// added, the quest's hero exp and the start data's drops (won), each unit's and enemy's damage dealt;
		/// the arena's ranks from the end reply, the raid boss's hit points.
		/// </summary>
		private void setResultInfo( bool win )
		{
			GameParameter.ResultInfoType info = new GameParameter.ResultInfoType();
			GameParameter.UserInfoType user = GameParameter.GetInstance().UserInfo;
			info.BattleType = system_type;
			info.StarNum = m_stage_star;
			// If the player had 1200 money before and 1500 after the reply, the result shows 300;
			// the same holds for team exp.
			info.Money = user.Money - m_money_before_end;
			info.TeamExp = user.TeamExpTotal - m_team_exp_before_end;
			GameConstParameter.CampaignDataType campaign;
			// Hero exp comes from the campaign table entry keyed by the quest id, and only on a
			// win; with no entry it keeps its default.
			if( win && GameConstParameter.GetInstance().CampaignData.TryGetValue( (int)m_quest_id, out campaign ) ) {
				info.HeroExp = campaign.HeroExp;
			}
			int waves = m_player_give_damage.Length;
			foreach( BattleCharacter chara in m_party.GetCharacters() ) {
				GameParameter.ResultInfoType.PlayerCharaType unit = new GameParameter.ResultInfoType.PlayerCharaType();
				unit.id = chara.CharacterUnitID;
				unit.level = chara.GetOriginalBattleCharaParam().level;
				unit.active = !chara.IsDeath();
				// True when the unit id is not a key of the user's own Units dictionary.
				unit.employ = !user.Units.ContainsKey( unit.id );
				// Adds the character's column of every wave row, so the total covers the whole
				// battle.
				for( int w = 0; w < waves; w++ ) {
					unit.gave_damage += m_player_give_damage[w][chara.PlayerNo];
				}
				info.PlyayerCharas.Add( unit );
			}
			List<ApiArrowBattleStartReceive.JSONDataWaves> start_waves = m_start_data.waves ?? new List<ApiArrowBattleStartReceive.JSONDataWaves>();
			// Lists enemies only for waves that were reached (up to wave_no) and that have a
			// damage row, so the damage table index stays in range.
			for( int w = 0; w < start_waves.Count && w <= wave_no && w < waves; w++ ) {
				List<ApiArrowBattleStartReceive.JSONDataWavesEnemies> enemies = start_waves[w].enemies ?? new List<ApiArrowBattleStartReceive.JSONDataWavesEnemies>();
				// The PLAYER_MAX cap matches the width of each damage row.
				for( int i = 0; i < enemies.Count && i < PLAYER_MAX; i++ ) {
					info.EnemyCharas.Add( new GameParameter.ResultInfoType.EnemyCharaType{ id = enemies[i].id, level = enemies[i].level, evolveLv = enemies[i].evolveLv, promoteLv = enemies[i].promoteLv, gave_damage = m_enemy_give_damage[w][i] } );
					// Drops count only on a win, and addResultItem merges the same item id across
					// enemies.
					if( win && enemies[i].items != null ) {
						foreach( ApiArrowBattleStartReceive.JSONDataWavesEnemiesItems item in enemies[i].items ) {
							addResultItem( info, item.id, item.num );
						}
					}
				}
			}
			if( win && m_start_data.bonusItems != null ) {
				foreach( ApiArrowBattleStartReceive.JSONDataBonusItems item in m_start_data.bonusItems ) {
					addResultItem( info, item.id, item.num );
				}
			}
			setKindResult( info, win );
			GameParameter.GetInstance().ResultInfo = info;
		}

		// 種類ごとの結果：アリーナの順位（終了の返信と戦闘前の状態）、レイドボスの体力
		private void setKindResult( GameParameter.ResultInfoType info, bool win )
		{
			GameParameter.QuestInfoType quest = GameParameter.GetInstance().QuestInfo;
			// The result kind is chosen by the reply's type: an arena end reply fills the arena
			// ranks, and a grand arena end reply fills the ranks and rates.
			ApiArrowArenaEndReceive.JSONData arena = m_connection.Responce as ApiArrowArenaEndReceive.JSONData;
			if( arena != null ) {
				info.ArenaBeforeRank = ( quest.ArenaStatus != null ) ? quest.ArenaStatus.rank : 0;
				info.ArenaRank = arena.rank;
				info.ArenaPastMaxRank = arena.rankPastMax;
				info.ArenaRankupReward = arena.reward;
			}
			ApiArrowGrandArenaEndReceive.JSONData grand = m_connection.Responce as ApiArrowGrandArenaEndReceive.JSONData;
			if( grand != null ) {
				info.ArenaBeforeRank = ( quest.GrandArenaStatus != null ) ? quest.GrandArenaStatus.rank : 0;
				info.ArenaRank = grand.rank;
				info.ArenaPastMaxRank = grand.rankPastMax;
				info.ArenaReward = grand.rate;
				info.ArenaBeforeReward = grand.rateLast;
			}
			if( system_type == SystemType.RAID && m_enemy_party.GetCharacters().Length > 0 ) {
				BattleCharacter boss = m_enemy_party.GetCharacters()[0];
				// The boss's hit point rate from the start data gives the health it had before
				// this fight: a max of 20000 with a rate of 40 gives 8000, and a rate of 0 means
				// full health.
				int rate = ( m_start_data.waves.Count > 0 && m_start_data.waves[0].enemies.Count > 0 ) ? m_start_data.waves[0].enemies[0].hitPointRate : 0;
				info.RaidEnemyHpMax = (int)boss.GetMaxHP();
				info.RaidEnemyHp = (int)boss.GetHP();
				info.RaidBeforeEnemyHp = ( rate > 0 ) ? info.RaidEnemyHpMax * rate / 100 : info.RaidEnemyHpMax;
				info.IsRaidWin = win;
			}
		}

		// 獲得アイテム（同じ道具はまとめる）
		private static void addResultItem( GameParameter.ResultInfoType info, int id, int num )
		{
			// Item id 5 with 2, then id 5 again with 3, leaves one entry of id 5 with 5.
			GameParameter.ResultInfoType.ItemType got = info.GetItems.Find( x => x.id == id );
			if( got == null ) {
				info.GetItems.Add( new GameParameter.ResultInfoType.ItemType{ id = id, num = num } );
			} else {
				got.num += num;
			}
		}

		// 勝敗の結果画面
		partial void showResult( bool win )
		{
			setResultInfo( win );
			if( win ) {
				MenuResultWinManager.Arg arg = new MenuResultWinManager.Arg();
				MenuResultWinManager screen = null;
				arg.SetType( system_type );
				arg.SetWaveVictoryOrDefeatList( m_wave_victory_or_defeat_list );
				arg.old_team_level = m_old_team_level;
				// The lambda reads screen only when it is invoked, which is after Instantiate has
				// assigned it.
				arg.AddOnFinished( () => leaveResult( screen.gameObject, screen.IsRetry() ) );
				screen = MenuResultWinManager.Instantiate( arg );
			} else {
				MenuResultLoseManager.Arg arg = new MenuResultLoseManager.Arg();
				MenuResultLoseManager screen = null;
				// ヒントは違う種類を二つ
				int num = (int)MenuResultLoseManager.Arg.TipsType.NUM;
				int tips = GetEffectRandomRange( 0, num );
				arg.SetType( system_type );
				arg.SetWaveVictoryOrDefeatList( m_wave_victory_or_defeat_list );
				// Adding an offset from 1 to num-1 modulo num can't land back on tips: with num 4,
				// tips 3 and an offset of 2, the second tip is (3+2)%4 = 1.
				arg.SetTipsType( (MenuResultLoseManager.Arg.TipsType)tips, (MenuResultLoseManager.Arg.TipsType)( ( tips + GetEffectRandomRange( 1, num ) ) % num ) );
				arg.AddOnFinished( () => leaveResult( screen.gameObject, screen.IsRetry() ) );
				screen = MenuResultLoseManager.Instantiate( arg );
			}
		}

		/// <summary>
		/// The result screen's Next/Retry: back to Home, which opens the screen the battle was started from
		/// (OpenHomeWindow); a retry reopens the stage's quest info there (QuestInfo.IsRetry).
		/// </summary>
		private void leaveResult( UnityEngine.GameObject screen, bool retry )
		{
			// Set before the scene change so that Home can read it; the screen object is destroyed
			// afterwards.
			GameParameter.GetInstance().QuestInfo.IsRetry = retry;
			Utility.Residence.SceneManager.ChangeScene( "Home" );
			Destroy( screen );
		}
	}
}
