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

		/// <summary>
		/// The values of a unit's skill (0 attack, 1 active, 2-4 passives) from its master skill_data row (the
		/// unit's skill id): kind 1 is a PK attack, the effect ids the attack effects, the rates percent (attack
		/// power, its loss per hit, against a downed one, boss counter); the skill power base and rate a level.
		/// No row: a plain physical attack.
		/// </summary>
		public static BattleSkillParam FromSkillData( int unit_id, int skill_index )
		{
			BattleSkillParam param = new BattleSkillParam();
			GameConstParameter.SkillDataType data;
			if( GameConstParameter.GetInstance() == null || GameConstParameter.GetInstance().SkillData == null
				|| !GameConstParameter.GetInstance().SkillData.TryGetValue( Menu.Unit.MenuUnitListManager.CalcSkillId( unit_id, skill_index ), out data ) ) {
				return param;
			}
			param.atk_attr = ( data.Kind == 1 ) ? AttackAttr.PK : AttackAttr.PHYSICS;
			if( data.EffectId != null && data.EffectId.Length > 0 ) {
				param.atk_effect = System.Array.ConvertAll( data.EffectId, x => (AttackEffect)x );
			}
			param.attack_power_scale = data.AttackPowerRate / 100.0f;
			param.attack_power_scale_attenuate = data.Attenuate / 100.0f;
			param.attack_death_power_scale = data.LastPowerRate / 100.0f;
			param.skill_power_base = data.SkillPowerBase;
			param.skill_power_scale = data.SkillPowerRate;
			param.boss_counter_rate = data.CounterRate / 100.0f;
			param.sub_param = data.SubParam;
			return param;
		}
	}
}
