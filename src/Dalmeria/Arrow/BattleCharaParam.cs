/*
 * Holds one character's battle stats as plain serializable fields that buffs change during a
 * battle. The copy constructor gives a working copy with its own arrays, so the copy can be
 * altered while the source keeps its values.
 */
using System;

namespace Dalmeria.Arrow
{
	/// <summary>
	/// A character's battle values (from its unit master data, level, grade and rank),
	/// changed by buffs during the battle.
	/// </summary>
	[Serializable]
	public class BattleCharaParam
	{
		// SPの最大値
		public const float SP_MAX = 100.0f;

		/// <summary>
		/// Every field starts at its type default except the skill-usable flags below, which start
		/// enabled.
		/// </summary>
		public int		level;
		public int		grade;
		public int		evo_rank;
		public float	max_hp;

		public float	base_power;		// 力
		public float	base_psy;		// 知
		public float	base_speed;		// 速

		public float	atk_physics;		// 物攻
		public float	atk_pk;				// 厄攻
		public float	def_physics;		// 物防
		public float	def_pk;				// 厄防
		public float	atk_physics_critical_per;
		public float	atk_pk_critical_per;
		public float	def_physics_through;
		public float	def_pk_through;
		public float	avoid_per;
		public float	hit_per;
		public float	life_steal_per;
		public float	silence_resist_per;
		public float	sp_add_kill;

		public bool		physics_invincible;
		public bool		pk_invincible;
		public bool		active_skill_usable		= true;
		/// <summary>
		/// Three passive flags, all usable at start; the copy constructor clones this array, so it
		/// must not be null when copied.
		/// </summary>
		public bool[]	passive_skill_usable	= new bool[]{ true, true, true };
		public int		resurrection_cnt;

		public GameParameter.CharacterParam.CharaAttr		chara_attr;
		public GameParameter.CharacterParam.CharaSubAttr[]	chara_sub_attr_list = new GameParameter.CharacterParam.CharaSubAttr[0];

		public BattleCharaParam()
		{
		}

		/// <summary>
		/// A copy to change without touching the original.
		/// </summary>
		public BattleCharaParam( BattleCharaParam src )
		{
			level = src.level; grade = src.grade; evo_rank = src.evo_rank; max_hp = src.max_hp;
			base_power = src.base_power; base_psy = src.base_psy; base_speed = src.base_speed;
			atk_physics = src.atk_physics; atk_pk = src.atk_pk; def_physics = src.def_physics; def_pk = src.def_pk;
			atk_physics_critical_per = src.atk_physics_critical_per; atk_pk_critical_per = src.atk_pk_critical_per;
			def_physics_through = src.def_physics_through; def_pk_through = src.def_pk_through;
			avoid_per = src.avoid_per; hit_per = src.hit_per; life_steal_per = src.life_steal_per;
			silence_resist_per = src.silence_resist_per; sp_add_kill = src.sp_add_kill;
			physics_invincible = src.physics_invincible; pk_invincible = src.pk_invincible;
			active_skill_usable = src.active_skill_usable;
			// Clone gives the copy its own array, so toggling a passive flag on the copy leaves
			// src unchanged. src and both of its arrays must be non-null, or Clone throws.
			passive_skill_usable = (bool[])src.passive_skill_usable.Clone();
			resurrection_cnt = src.resurrection_cnt;
			chara_attr = src.chara_attr;
			// The sub-attribute array is cloned as well: entries set on the copy's array do not
			// reach src, though Array.Clone copies the elements shallowly.
			chara_sub_attr_list = (GameParameter.CharacterParam.CharaSubAttr[])src.chara_sub_attr_list.Clone();
		}
	}
}
