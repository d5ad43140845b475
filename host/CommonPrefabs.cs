// Prefab contents the engine stand-in's blank prefabs lack, as the prefab assets hold them: the resident UI
// (Other/ResidentUI2D, kept across scenes) holds the game's EventSystem (the debug boot scene drops its own before
// the resident comes); the character icon (Menu/Common/Prefabs/CharIcon) shows its rank badge, through a
// CharIconKindDisplayConfig, only for the kinds it sets a rank for (units and small fry).
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Residence;
using static Arrow.Host.PrefabParts;

namespace Arrow.Host
{
	public static class CommonPrefabs
	{
		/// <summary>CharIconKindDisplayConfig's flags of the kinds that have no rank.</summary>
		private static readonly string[] s_rankless_kinds =
		{
			"m_display_at_event", "m_display_at_skill", "m_display_at_equip", "m_display_at_supply", "m_display_at_soul",
			"m_display_at_blueprint", "m_display_at_equip_fragment", "m_display_at_blueprint_fragment",
		};

		/// <summary>
		/// Fills the loaded (cached) prefabs, as the game loads them (Resources.Load(path)) and as the
		/// host's open does (as a GameObject); call after EngineHost.Reset.
		/// </summary>
		public static void Wire()
		{
			wire(typeof(UnityEngine.Object));
			wire(typeof(GameObject));
		}

		private static void wire(Type load_type)
		{
			GameObject resident = (GameObject)Resources.Load("Other/ResidentUI2D", load_type);
			resident.GetComponent<ResidentUI2D>();
			AddOnce<EventSystem>(resident.transform.Find("EventSystem").gameObject);

			CharIconSlave icon = ((GameObject)Resources.Load("Menu/Common/Prefabs/CharIcon", load_type)).GetComponent<CharIconSlave>();
			CharIconKindDisplayConfig rank = AddOnce<CharIconKindDisplayConfig>(icon.RankImage.gameObject);
			foreach (string kind in s_rankless_kinds)
			{
				typeof(CharIconKindDisplayConfig).GetField(kind, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(rank, false);
			}
		}
	}
}
