/*
 * Shows one raid candidate from a cave/offenseSearch reply. Instantiate loads the EnemyContainer
 * prefab under a parent, and SetSelfStatus fills in the name, power and avatar. It then adds one
 * MenuDigSingleEnemy row per defense unit under m_unit_parent and keeps each row in m_units.
 * Calling SetSelfStatus again adds another set of rows, because m_units and the parent are not
 * cleared first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Menu.Dig
{
	/// <summary>
	/// 襲撃先の候補ひとり (cave/offenseSearch defenseUsers): 名前、レベル、戦闘力、防衛ユニット.
	/// </summary>
	public class MenuDigEnemyInfo : MonoBehaviour
	{
		public const string prefab_path = "Menu/Dig/Prefabs/EnemyContainer";

		[SerializeField] private Text m_name_text;
		[SerializeField] private Text m_power_text;
		[SerializeField] private AvatarIcon m_avatar_icon;
		[SerializeField] private Transform m_unit_parent;

		private List<MenuDigSingleEnemy> m_units = new List<MenuDigSingleEnemy>();

		public static MenuDigEnemyInfo Instantiate(Transform parent)
		{
			GameObject go = Instantiate(Resources.Load(prefab_path)) as GameObject;
			MenuDigEnemyInfo script = go.GetComponent<MenuDigEnemyInfo>();
			go.transform.SetParent(parent, false);
			return script;
		}

		public void SetSelfStatus(ApiArrowCaveOffenseSearchReceive.JSONDataDefenseUsers user)
		{
			m_name_text.text = user.name;
			m_power_text.text = user.power.ToString();
			m_avatar_icon.IconId = user.avatar;
			m_avatar_icon.Level = user.level;
			// With no defense units, the header stays filled in and no rows are added.
			if (user.defenseUnits == null)
			{
				return;
			}
			for (int i = 0; i < user.defenseUnits.Count; ++i)
			{
				ApiArrowCaveOffenseSearchReceive.JSONDataDefenseUsersDefenseUnits du = user.defenseUnits[i];
				MenuDigSingleEnemy unit = MenuDigSingleEnemy.Instantiate(m_unit_parent);
				// The icon id is derived from the unit id together with its evolve and promote
				// levels.
				unit.SetParam(GameParameter.GetUnitIconID(du.id, du.evolveLv, du.promoteLv), du.level, du.hitPointRate);
				m_units.Add(unit);
			}
		}
	}
}
