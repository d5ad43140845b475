/*
 * Creates the stun effect on a character's game object through the shared EffectManager and
 * returns the object made.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Effect;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// The stun effect over a character.
	/// </summary>
	public static class BattleEffectStateStun
	{
		public static GameObject CreateEffectStateStun( BattleCharacter parent )
		{
			// The parent must not be null, because its gameObject is read before EffectManager is
			// reached.
			return EffectManager.CreateEffect( "EF_BT_COM_STUN", parent.gameObject, true, BattleSystemManager.BATTLE_COM_EFFECT_IDENTIFIER, parent.EffectManagementType );
		}
	}
}
