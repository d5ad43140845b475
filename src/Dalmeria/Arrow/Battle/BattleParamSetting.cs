/*
 * Unity component whose 108-slot array holds one attack effect coefficient per effect enum value,
 * with each setting defaulting to 1.
 */
using UnityEngine;
using System;

namespace Dalmeria.Arrow.Battle
{
    public class BattleParamSetting : MonoBehaviour
    {
        [Serializable]
        public class AttackEffectSetting
        {
            public Single attack_effect_coefficient = 1;
        }

        public AttackEffectSetting[] attack_effect_setting = new AttackEffectSetting[108];
    }
}
