/*
 * Shows a team-building restriction message and tells whether a given unit falls under that
 * restriction. SetText and IsRequiredTarget both branch on the same TeamingMessage value. LimitLv
 * must be set before SetText so the level text carries the right number.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Menu.Teaming
{
	public class MenuTeamingCaution : MonoBehaviour
	{
		private int m_limit_level;

		[SerializeField]
		private GameObject m_text;

		#region Setter
		public int LimitLv{ set{ m_limit_level = value; } }
		#endregion

		public void Awake()
		{
		}

		public void SetText(TeamingMessage tm)
		{
			switch (tm)
			{
				case TeamingMessage.LvOver:
					m_text.GetComponent<Text>().text = LocalizeTable.GetText("レベル{0}以上限定", m_limit_level);
					break;
				case TeamingMessage.OnlyBronze:
					m_text.GetComponent<Text>().text = LocalizeTable.GetText("WEEKLY_LIMIT_DISP_5003");
					break;
				case TeamingMessage.UseMagicAttacker:
					m_text.GetComponent<Text>().text = LocalizeTable.GetText("WEEKLY_LIMIT_DISP_5001");
					break;
				case TeamingMessage.UsePhysicalAttacker:
					m_text.GetComponent<Text>().text = LocalizeTable.GetText("WEEKLY_LIMIT_DISP_5002");
					break;
				default:
					break;
			}
		}

		public bool IsRequiredTarget(TeamingMessage tm, int unit_id)
		{
			// A level restriction applies to every unit, whatever unit_id is.
			if (tm == TeamingMessage.LvOver)
			{
				return true;
			}
			else if (tm == TeamingMessage.OnlyBronze)
			{
				Dictionary<int, GameConstParameter.UnitDataType> unit_datas = GameConstParameter.GetInstance().UnitData;

				// Looks up the unit's data with a second argument of 1 and returns true only when
				// BattlerType is 0. An id missing from UnitData throws. Any other message returns
				// false.
				int unit_data_index = GameParameter.GetUnitDataID(unit_id, 1);
				int battler_type = unit_datas[unit_data_index].BattlerType;

				if(battler_type == 0)
				{
					return true;
				}
				return false;
			}
			return false;
		}
	}
}
