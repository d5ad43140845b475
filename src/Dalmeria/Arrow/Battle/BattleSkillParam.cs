using System;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// One skill's (or the normal attack's) values from the master data, the source of a BattleAtkParam.
	/// </summary>
	[Serializable]
	public class BattleSkillParam
	{
		// 攻撃属性
		public enum AttackAttr
		{
			PHYSICS,	// 物理
			PK,			// 厄
		}

		// 攻撃効果（BattleParamSetting.attack_effect_setting の添字）
		public enum AttackEffect
		{
			NONE = 0,
			NO_OVERWRITE,
			SP_DAMAGE,
			SUSTAINED_DAMAGE,
			SUSTAINED_DAMAGE_ALWAYS,
			SYN_PASSIVE2,
		}

		// 術の番号
		public enum SkillNo
		{
			NONE = -1,
			ATTACK,		// 通常攻撃
			PASSIVE,	// パッシブ
			ACTIVE,		// アクティブ
		}

		public AttackAttr		atk_attr						= AttackAttr.PHYSICS;
		public AttackEffect[]	atk_effect						= new AttackEffect[]{ AttackEffect.NONE };
		public float			attack_power_scale				= 1.0f;		// 攻撃倍率
		public float			attack_power_scale_attenuate	= 0.0f;		// 1Hit毎の減衰
		public float			attack_death_power_scale		= 1.0f;		// 撃破状態での倍率
		public float			skill_power_base				= 0.0f;		// 術ベースパワー
		public float			skill_power_scale				= 0.0f;		// レベル毎の加算値
		public float			boss_counter_rate				= 1.0f;		// 対ボス反撃発生率
		public float			sub_param						= 0.0f;		// 術固有値
	}
}
