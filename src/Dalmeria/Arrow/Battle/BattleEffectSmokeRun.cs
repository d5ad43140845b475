/*
 * Creates the run smoke effect on a character through EffectManager, under the common battle
 * effect identifier and the character's management type.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Effect;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// The run smoke at a character's feet.
	/// </summary>
	public static class BattleEffectSmokeRun
	{
		public static GameObject CreateEffectSmokeRun( BattleCharacter parent, bool loop )
		{
			// loop picks the _LOOP effect name; false picks the plain one.
			return EffectManager.CreateEffect( loop ? "EF_BT_COM_SMOKE_RUN_LOOP" : "EF_BT_COM_SMOKE_RUN", parent.gameObject, true, BattleSystemManager.BATTLE_COM_EFFECT_IDENTIFIER, parent.EffectManagementType );
		}
	}
}
