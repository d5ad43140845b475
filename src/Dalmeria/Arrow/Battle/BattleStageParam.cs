/*
 * Serializable stage data: a list of waves, each tagged as normal, boss, or normal with a single
 * ally.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Battle
{
	[System.Serializable]
	public class BattleStageParam
	{
		public enum WaveType
		{
			NORMAL,		// 通常戦闘
			BOSS,		// ボス戦
			NORMAL_SINGLE,// 通常（味方も単体）
		}

		// ウェーブ毎の情報
		[System.Serializable]
		public class WaveParam
		{
			public WaveType	wave_type;
		}
		public WaveParam[]	wave_param_list;
	}
}
