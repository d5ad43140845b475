using Dalmeria.Arrow.Menu.Result;

namespace Dalmeria.Arrow.Battle
{
	public partial class BattleSystemManager
	{
		// 勝敗の結果画面
		partial void showResult( bool win )
		{
			if( win ) {
				MenuResultWinManager.Arg arg = new MenuResultWinManager.Arg();
				arg.SetType( system_type );
				arg.SetWaveVictoryOrDefeatList( m_wave_victory_or_defeat_list );
				arg.old_team_level = m_old_team_level;
				MenuResultWinManager.Instantiate( arg );
			} else {
				MenuResultLoseManager.Arg arg = new MenuResultLoseManager.Arg();
				arg.SetType( system_type );
				arg.SetWaveVictoryOrDefeatList( m_wave_victory_or_defeat_list );
				MenuResultLoseManager.Instantiate( arg );
			}
		}
	}
}
