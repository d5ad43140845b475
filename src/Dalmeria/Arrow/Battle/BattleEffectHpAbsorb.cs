using UnityEngine;
using Dalmeria.Arrow.Utility.Effect;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// The damage-absorb barrier effect (of the skill's character) on a character.
	/// </summary>
	public static class BattleEffectHpAbsorb
	{
		public static GameObject CreateEffectHpAbsorb( BattleCharacter parent, string efc_chr_name )
		{
			return EffectManager.CreateEffect( "EF_BT_" + efc_chr_name + "_ABSORB", parent.gameObject, true, BattleSystemManager.BATTLE_COM_EFFECT_IDENTIFIER, parent.EffectManagementType );
		}
	}
}
