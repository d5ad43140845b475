/*
 * Creates the sustained-damage effect on a character through the shared EffectManager, naming the
 * POISON effect asset.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Effect;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// The sustained-damage effect on a character.
	/// </summary>
	public static class BattleEffectSustainedDamage
	{
		public static GameObject CreateEffectSustainedDamage( BattleCharacter parent )
		{
			// Passes the same common battle effect identifier as the other state effects, along
			// with the character's own management type.
			return EffectManager.CreateEffect( "EF_BT_COM_POISON", parent.gameObject, true, BattleSystemManager.BATTLE_COM_EFFECT_IDENTIFIER, parent.EffectManagementType );
		}
	}
}
