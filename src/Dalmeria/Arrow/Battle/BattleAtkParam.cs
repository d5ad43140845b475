/*
 * Holds the attacker-side numbers that damage calculation reads. The skill constructor builds them
 * from a character's stats and a skill's parameters, choosing physical or PK stats by attack
 * attribute. Power combines attack power, scale and skill level into one value. SkillEffectVal
 * reads a per-effect coefficient from BattleParamSetting, taken from the running
 * BattleSystemManager or from a temporarily loaded prefab. AttackAttenuate lowers atk_scale after
 * each hit, so Power falls across a multi-hit attack.
 */
using System;
using static GameParameter;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// 攻撃側のパラメータ
	/// ・主にダメージ計算に使用するパラメータ
	/// </summary>
	[Serializable]
	public class BattleAtkParam
	{
		// 攻撃パラメータタイプ
		public enum AttackType
		{
			NONE	= -1,

			ATTACK,		// 通常攻撃
			PASSIVE,	// パッシブ
			ACTIVE,		// アクティブ

			NUM,
		}

		public AttackType			atk_type;

		public BattleSkillParam.AttackAttr	atk_attr;	// 攻撃属性
		public BattleSkillParam.AttackEffect[] 	atk_effect;	// 攻撃効果

		public float				atk_power;		// 攻撃力（うち　レベル分の加算攻撃力はBattleCharaParamから直接見る）
		public float				atk_scale;		// 通常攻撃倍率
		public float				atk_scale_attenuate;	// 1Hit毎の攻撃倍率減衰
		public float				atk_death_scale;	// 撃破状態での攻撃倍率
		public float				skill_base_power;	// 術ベースパワー
		public float				skill_power_scale;	// 術パワー加算値
		public float				boss_counter_rate;	// 対ボス時の反撃カウンター発生率
		public float				sub_param;			// 術固有ベースパワー

		public float				atk_critical_per;	// クリティカル発生率

		public float				def_through;	// 防御力参照率
		public float				life_steal_per;	// 吸命効果発動の割合

		public float				hit_per;		// 命中率

		public BattleSkillParam.SkillNo	skill_no;		// 実行した術のNO(攻撃の場合はNONE)

		public int					skill_level;		// 術レベル

		public bool				parent_death;		// 反撃眷属がいる場合、反撃元が撃破条件を満たす場合
		
		public bool				counter_chance;		// 反撃機会獲得を伴うか
		public float				active_charge_scale;

		/// <summary>
		/// Defaults describe a plain physical attack with no skill: skill_level -1 and zero skill
		/// powers keep the skill part of Power at zero, hit_per starts at 100 and atk_effect holds
		/// one slot.
		/// </summary>
		public BattleAtkParam()
		{
			atk_type = AttackType.ATTACK;
			atk_attr = BattleSkillParam.AttackAttr.PHYSICS;
			atk_effect = new BattleSkillParam.AttackEffect[1];
			atk_power = 0.0f;
			atk_scale = 0.0f;
			atk_scale_attenuate = 0.0f;
			atk_death_scale = 0.0f;
			skill_base_power = 0;
			skill_power_scale = 0;
			boss_counter_rate = 1.0f;
			sub_param = 0;
			atk_critical_per = 0.0f;
			def_through = 0;
			life_steal_per = 0.0f;
			hit_per = 100f;
			skill_level = -1;
			skill_no = BattleSkillParam.SkillNo.ATTACK;
			parent_death = false;
			counter_chance = false;
		}

		/// <summary>
		/// A new atk_effect array is built and filled entry by entry, so later edits to one
		/// object's effect array don't reach the other's.
		/// </summary>
		public BattleAtkParam( BattleAtkParam src )
		{
			atk_type				= src.atk_type;
			atk_attr				= src.atk_attr;
			atk_effect = new BattleSkillParam.AttackEffect[src.atk_effect.Length];
			for(int i = 0; i<atk_effect.Length; i++)
			{
				atk_effect[i] = src.atk_effect[i];
			}
			atk_power				= src.atk_power;
			atk_scale				= src.atk_scale;
			atk_scale_attenuate		= src.atk_scale_attenuate;
			atk_death_scale			= src.atk_death_scale;
			skill_base_power		= src.skill_base_power;
			skill_power_scale		= src.skill_power_scale;
			boss_counter_rate		= src.boss_counter_rate;
			sub_param				= src.sub_param;
			atk_critical_per		= src.atk_critical_per;
			def_through				= src.def_through;
			life_steal_per			= src.life_steal_per;
			hit_per					= src.hit_per;
			skill_no				= src.skill_no;
			skill_level				= src.skill_level;
			parent_death			= src.parent_death;
			counter_chance			= src.counter_chance;
			active_charge_scale	= src.active_charge_scale;
		}

		/// <summary>
		/// 実行する術パラメータを元にダメージ計算用パラメータを作成
		/// </summary>
		public BattleAtkParam( BattleCharaParam chara_param, AttackType atk_type, BattleSkillParam skill_param, int skill_level, BattleSkillParam.SkillNo skill_no )
		{
			this.atk_type = atk_type;
			atk_attr = skill_param.atk_attr;
			atk_effect = new BattleSkillParam.AttackEffect[skill_param.atk_effect.Length];
			for(int i = 0; i<atk_effect.Length; i++)
			{
				atk_effect[i] = skill_param.atk_effect[i];
			}
			// Physical skills use the physical attack stat and every other attribute uses atk_pk;
			// the same split picks the critical rate and def_through further down.
			if (atk_attr == BattleSkillParam.AttackAttr.PHYSICS)
			{
				atk_power =	chara_param.atk_physics;
			}
			else
			{
				atk_power =	chara_param.atk_pk;
			}

			atk_scale =	skill_param.attack_power_scale;
			atk_scale_attenuate = skill_param.attack_power_scale_attenuate;
			atk_death_scale = skill_param.attack_death_power_scale;
			this.skill_no = skill_no;

			// A negative skill_level means no skill powers, and both are zeroed so Power's level
			// term adds nothing even though skill_level stays negative.
			if( skill_level >= 0 )
			{
				skill_base_power =	skill_param.skill_power_base;
				skill_power_scale =	skill_param.skill_power_scale;
			}
			else
			{
				skill_base_power = 0;
				skill_power_scale = 0;
			}
			boss_counter_rate =	skill_param.boss_counter_rate;
			sub_param =	skill_param.sub_param;

			if (atk_attr == BattleSkillParam.AttackAttr.PHYSICS)
			{
				// The rate is scaled, capped at 255, and then scaled again only for SPEED
				// characters, e.g. 40 with a scale of 2 gives 80, which becomes 120 with an extra
				// scale of 1.5.
				atk_critical_per =	chara_param.atk_physics_critical_per * BattleSystemManager.PhysicsCriticalPerScale;
				if (atk_critical_per > 255.0f)
				{
					atk_critical_per = 255.0f;
				}
				if (chara_param.chara_attr == CharacterParam.CharaAttr.SPEED)
				{
					atk_critical_per *= BattleSystemManager.PhysicsCriticaExPerlScale;
					if (atk_critical_per > 255.0f)
					{
						atk_critical_per = 255.0f;
					}
				}
				else
				{
					// Characters without the SPEED attribute get half the capped rate, e.g. 80
					// becomes 40.
					atk_critical_per /= 2;
				}

				def_through = chara_param.def_physics_through;
			}
			else
			{
				// This follows the same cap-and-scale rule as the physical branch, using the PK
				// scales, with PSY as the attribute that earns the extra multiplier.
				atk_critical_per =	chara_param.atk_pk_critical_per * BattleSystemManager.PkCriticalPerScale;
				if (atk_critical_per > 255.0f)
				{
					atk_critical_per = 255.0f;
				}
				if (chara_param.chara_attr == CharacterParam.CharaAttr.PSY)
				{
					atk_critical_per *= BattleSystemManager.PkCriticalExPerScale;
					if (atk_critical_per > 255.0f)
					{
						atk_critical_per = 255.0f;
					}
				}
				else
				{
					atk_critical_per /= 2;
				}

				def_through = chara_param.def_pk_through;
			}

			life_steal_per =	chara_param.life_steal_per;
			// The character's bonus is added on top of a base of 100, e.g. a bonus of 15 gives
			// 115.
			hit_per =	100f + chara_param.hit_per;
			this.skill_level = skill_level;
		}
		
		public float Power
		{
			// Example: atk_power 100, atk_scale 1.5, base 20, scale 5, level 3 gives 150 + 20 + 15
			// = 185.
			get { return atk_power * atk_scale + skill_base_power + skill_power_scale * skill_level; }
		}
		
		/// <summary>
		/// Uses this object's skill values; with the default arg of 0, a SYN_PASSIVE2 sentinel
		/// resolves to 0.3333.
		/// </summary>
		public float SkillEffectVal(BattleSkillParam.AttackEffect atk_effect, int arg = 0)
		{
			float effectVal = SkillEffectVal_inner(atk_effect, skill_base_power, skill_power_scale, skill_level, sub_param, arg);
			return effectVal;
		}
		/// <summary>
		/// 表示用の参照用メソッド
		/// </summary>
		/// <returns></returns>
		public static float SkillEffectValForDisp(
			BattleSkillParam.AttackEffect atkEfc,
			Single skillBasePower,
			Single skillPowerScale,
			int skillLevel,
			Single subParam = 1.0f,
			int arg = -1)
		{
			// The defaults here differ from SkillEffectVal: SYN_PASSIVE2 resolves to 1.0 unless
			// arg 0 is passed, and the sustained and SP damage effects use 1.0 unless a subParam
			// is given.
			float effectVal = SkillEffectVal_inner(atkEfc, skillBasePower, skillPowerScale, skillLevel, subParam, arg);
			return effectVal;
		}
		
		

		private static float SkillEffectVal_inner(
			BattleSkillParam.AttackEffect atkEfc,
			Single skillBasePower,
			Single skillPowerScale,
			int skillLevel,
			Single subParam,
			int arg)
		{
			// When no manager exists, Unity's bool conversion is false, so the setting prefab is
			// instantiated from Resources just to read its table.
			BattleSystemManager sysManager = BattleSystemManager.GetInstance();
			BattleParamSetting parameterSetting = null;
			UnityEngine.GameObject tempGo = null;
			
			if (sysManager != false)
			{	
				parameterSetting = BattleSystemManager.GetInstance().param_setting;
			}
			else
			{
				tempGo = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Battle/System/battle_param_setting"));
				parameterSetting = tempGo.GetComponent<BattleParamSetting>();
			}
			
			// Example: base 10, scale 2, level 5 gives 20; a coefficient of 1.5 then returns 30.
			Single powerAfterCalc = skillBasePower + skillPowerScale * skillLevel;
			// The table is indexed by the effect's enum value, so it needs an entry for every
			// effect passed in.
			Single calcCoeff =
				parameterSetting.attack_effect_setting[(int)atkEfc].attack_effect_coefficient;
			// A configured coefficient below -100 isn't used as is: SYN_PASSIVE2 and the sustained
			// or SP damage effects swap in a value chosen from arg or subParam, while any other
			// effect keeps the configured value.
			if (calcCoeff < -100)
			{
				switch (atkEfc)
				{
				case BattleSkillParam.AttackEffect.SYN_PASSIVE2:
					calcCoeff = arg == 0 ? 0.3333f : 1.0f;
					break;
				case BattleSkillParam.AttackEffect.SUSTAINED_DAMAGE:
				case BattleSkillParam.AttackEffect.SP_DAMAGE:
				case BattleSkillParam.AttackEffect.SUSTAINED_DAMAGE_ALWAYS:
					calcCoeff = subParam;
					break;
				}
			}
		
			// Only the temporary instance is destroyed, and the manager's setting object is left
			// alone.
			if (tempGo != null)
			{
				UnityEngine.Object.Destroy(tempGo);
			}
			
			return powerAfterCalc * calcCoeff;
		}

		public void AttackAttenuate()
		{
			// Each call lowers the scale by a fixed step and stops at zero, e.g. 1.0 with a step
			// of 0.3 goes 0.7, 0.4, 0.1, 0.
			atk_scale -= atk_scale_attenuate;
			if( atk_scale < 0.0f )
			{
				atk_scale = 0.0f;
			}
		}
	}
}
