using System.Collections.Generic;
using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Menu.Crusade
{
	/// <summary>
	/// One crusade opponent as the opponent info window shows it (from crusade/status crusadeStages).
	/// </summary>
	public class MenuCrusadeStageInfo
	{
		public string Name;
		public int Avatar;
		public int Level;
		public int BattlePoint;
		public List<ApiArrowCrusadeStatusReceive.JSONDataCrusadeStagesWavesPvpStatus> UnitInfo = new List<ApiArrowCrusadeStatusReceive.JSONDataCrusadeStagesWavesPvpStatus>();

		/// <summary>
		/// Takes the opponent of a crusade/status reply.
		/// </summary>
		public MenuCrusadeStageInfo(ApiArrowCrusadeStatusReceive.JSONDataCrusadeStages stage)
		{
			Name = stage.name;
			Avatar = stage.avatar;
			Level = stage.level;
			BattlePoint = stage.power;
			if (stage.wavesPvpStatus != null)
			{
				UnitInfo = stage.wavesPvpStatus;
			}
		}
	}
}
