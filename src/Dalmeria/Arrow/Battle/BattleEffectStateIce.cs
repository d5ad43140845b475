/*
 * Creates the frozen-state effect on a character's game object through the shared EffectManager
 * and returns the object made.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Effect;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// The frozen-state effect on a character.
	/// </summary>
	public static class BattleEffectStateIce
	{
		public static GameObject CreateEffectStateIce( BattleCharacter parent )
		{
			// The parent must not be null, because its gameObject and EffectManagementType are
			// read for the call.
			return EffectManager.CreateEffect( "EF_BT_COM_ICE", parent.gameObject, true, BattleSystemManager.BATTLE_COM_EFFECT_IDENTIFIER, parent.EffectManagementType );
		}
	}
}
