using UnityEngine;
using Dalmeria.Arrow.Utility.Effect;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// The charge effect on a character about to use a skill.
	/// </summary>
	public static class BattleEffectChargeSkill
	{
		public enum EffectType
		{
			ACTIVE,		// 必殺技
		}

		public static GameObject CreateEffectChargeSkill( BattleCharacter parent, EffectType type )
		{
			return EffectManager.CreateEffect( "EF_BT_COM_CHARGE_SKILL", parent.gameObject, true, BattleSystemManager.BATTLE_COM_EFFECT_IDENTIFIER, parent.EffectManagementType );
		}
	}
}
