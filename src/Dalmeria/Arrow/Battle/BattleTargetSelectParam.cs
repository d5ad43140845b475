/*
 * Serializable description of how a skill or attack picks its targets: which side, what shape of
 * target, which area, which selection criterion, and what to do when nothing matches. It also
 * carries the attack count and whether hits share a HitLimit. The default constructor gives a
 * single nearest-player pick over all areas that cancels when no target is found, and the copy
 * constructor duplicates every field.
 */
using System;
using static GameParameter;

namespace Dalmeria.Arrow.Battle
{
	[Serializable]
	public class BattleTargetSelectParam
	{
		// 対象設定
		public enum TargetObjectAttr
		{
			BOTH,
			PLAYER,
			ENEMY,

			/// <summary>
			/// NUM follows the last real entry, so its value is the count of entries, 3.
			/// </summary>
			NUM
		}
		public TargetObjectAttr		target_obj_attr;
		
		// ターゲットタイプ
		public enum TargetType
		{
			CHARA,			// キャラ1体選択してターゲットになる
			AREA,			// 選択されたキャラのターゲット範囲が対象になる
			CURRENT,		// 行動キャラ
			ME,				// 術発動者
			POSITION_BACK,	// バトルポジションの一番後ろにいるキャラ

			NUM
		}
		public TargetType			target_type;

		// 対象範囲
		public enum AreaType
		{
			/// <summary>
			/// NONE is pinned to -1 so FRONT starts at 0 and NUM equals the five real areas.
			/// </summary>
			NONE	= -1,

			FRONT,			// 前
			MIDDLE,			// 中
			BACK,			// 後
			ALL,			// 全て
			FRONT_LINE,		// 前列（前と中）

			NUM,
		}
		public AreaType				target_area;

		// ターゲット選択タイプ
		public enum TargetSelectType
		{
			NEAR,			// 近い
			FAR,			// 遠い
			ALL,			// 指定範囲内の全キャラ
			RANDOM,			// ランダム
			WEAK,			// 弱い（四つ身補正考慮）
			STRONG,			// 強い（四つ身補正考慮）
			HP_SMALL,		// 現在HPが小さい
			HP_LARGE,		// 現在HPが大きい
			SP_SMALL,		// 現在SPが小さい
			SP_LARGE,		// 現在SPが大きい
			SUB_ATTR,		// サブ属性指定
			NEAR_CHAIN,		// 近いがくっつきあり（例：近い2人）
			BASE_POWER_SMALL,	// ベースパワーが小さい
			BASE_POWER_LARGE,	// ベースパワーが大きい
			BASE_PSY_SMALL,		// ベースサイが小さい
			BASE_PSY_LARGE,		// ベースサイが大きい
			BASE_SPEED_SMALL,	// ベースSPが小さい
			BASE_SPEED_LARGE,	// ベースSPが大きい
			NEAR_CHAIN5,		// 近いがくっつきあり_5体が対立
			RANDOM_NUM,			// ランダムで指定数のキャラ数を選択する
			/// <summary>
			/// Each INCLUDE_MYSELF entry repeats an earlier criterion but also counts the acting
			/// character among the candidates.
			/// </summary>
			NEAR_INCLUDE_MYSELF,			// 近い（自分も含めた）
			FAR_INCLUDE_MYSELF,				// 遠い（自分も含めた）	
			WEAK_INCLUDE_MYSELF,			// 弱い（四つ身補正考慮）（自分も含めた）
			STRONG_INCLUDE_MYSELF,			// 強い（四つ身補正考慮）（自分も含めた）
			HP_SMALL_INCLUDE_MYSELF,		// 現在HPが小さい（自分も含めた）
			HP_LARGE_INCLUDE_MYSELF,		// 現在HPが大きい（自分も含めた）
			SP_SMALL_INCLUDE_MYSELF,		// 現在SPが小さい（自分も含めた）
			SP_LARGE_INCLUDE_MYSELF,		// 現在SPが大きい（自分も含めた）
			BASE_POWER_SMALL_INCLUDE_MYSELF,	// ベースパワーが小さい（自分も含めた）
			BASE_POWER_LARGE_INCLUDE_MYSELF,	// ベースパワーが大きい（自分も含めた）
			BASE_PSY_SMALL_INCLUDE_MYSELF,		// ベースサイが小さい（自分も含めた）
			BASE_PSY_LARGE_INCLUDE_MYSELF,		// ベースサイが大きい（自分も含めた）
			BASE_SPEED_SMALL_INCLUDE_MYSELF,	// ベースSPが小さい（自分も含めた）
			BASE_SPEED_LARGE_INCLUDE_MYSELF,	// ベースSPが大きい（自分も含めた）

			NUM
		}

		public TargetSelectType		target_select_type;

		// サブ属性
		public CharacterParam.CharaSubAttr			target_sub_attr;

		public enum TargetNoneSupport
		{
			CANCEL,			// 該当なしはキャンセル扱い
			AREA_CENTER,	// 指定キャラが居ない場合、指定位置にキャラを繰り出す

			NUM
		}
		public TargetNoneSupport	target_none_support;

		// ターゲット回数（攻撃回数）
		public int					attack_num;

		// 多段攻撃時にHitLimitを共有するか
		public bool					hit_limit;

		/// <summary>
		/// Defaults give one nearest player character from every area, with no sub-attribute
		/// filter, cancelling when nothing is found and sharing the hit limit.
		/// </summary>
		public BattleTargetSelectParam()
		{
			target_obj_attr = TargetObjectAttr.PLAYER;
			target_type = TargetType.CHARA;
			target_area = AreaType.ALL;
			target_select_type = TargetSelectType.NEAR;
			target_sub_attr = CharacterParam.CharaSubAttr.NONE;
			target_none_support = TargetNoneSupport.CANCEL;
			attack_num = 1;
			hit_limit = true;
		}

		/// <summary>
		/// Every field is an enum, int or bool, so this copy shares no state with the source.
		/// </summary>
		public BattleTargetSelectParam( BattleTargetSelectParam param )
		{
			target_obj_attr		= param.target_obj_attr;
			target_type			= param.target_type;
			target_area			= param.target_area;
			target_select_type	= param.target_select_type;
			target_sub_attr		= param.target_sub_attr;
			target_none_support = param.target_none_support;
			attack_num			= param.attack_num;
			hit_limit			= param.hit_limit;
		}
	}
}
