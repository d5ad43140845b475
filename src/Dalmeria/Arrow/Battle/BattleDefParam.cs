/*
 * Holds a defender's physical and PK defense, avoid rate and silence resistance, either zeroed,
 * copied from another instance or read from a BattleCharaParam.
 */
using System;

namespace Dalmeria.Arrow.Battle
{
	[Serializable]
	public class BattleDefParam
	{
		public float			def_physics	= 10.0f;		// 物攻防御値
		public float			def_pk		= 10.0f;		// 厄攻防御値
		public float			avoid_per;					// 回避値検定の倍率
		public float			silence_resist_per;

		public BattleDefParam()
		{
			def_physics				= 0;
			def_pk					= 0;
			avoid_per				= 0;
			silence_resist_per		= 0;
		}

		public BattleDefParam( BattleDefParam param )
		{
			def_physics				= param.def_physics;
			def_pk					= param.def_pk;
			avoid_per				= param.avoid_per;
			silence_resist_per		= param.silence_resist_per;
		}

		/// <summary>
		/// BattleCharaParamから作成
		/// </summary>
		public BattleDefParam( BattleCharaParam chara_param )
		{
			// The values are float copies taken once, so later changes to chara_param don't reach
			// this object.
			def_physics				= chara_param.def_physics;
			def_pk					= chara_param.def_pk;
			avoid_per				= chara_param.avoid_per;
			silence_resist_per		= chara_param.silence_resist_per;
		}
	}
}
