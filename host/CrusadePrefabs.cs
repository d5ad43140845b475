// Prefab contents the engine stand-in's blank prefabs lack, as the prefab assets hold them: Home's crusade content
// (Menu/Crusade/Prefabs/MenuCrusade) holds the crusade screen with its HUD, its stage list, its opponent window
// (closed; five unit icons with their HP and SP gauges) and its reward window (closed; the money text inside);
// a stage of the list is a button with its label, a reward chest an item icon with its button; the reward
// window's item panel and the difficulty picker hold their components.
using System;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Menu.Crusade;

namespace Arrow.Host
{
	public static class CrusadePrefabs
	{
		private const int TEAM_MEMBERS = 5;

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
			MenuCrusade crusade = ((GameObject)Resources.Load("Menu/Crusade/Prefabs/MenuCrusade", load_type)).GetComponent<MenuCrusade>();
			MenuCrusadeEnemyInfoWindow enemy_info = (MenuCrusadeEnemyInfoWindow)PrefabParts.Get(crusade, "m_enemy_info_window");
			GameObject window = enemy_info.gameObject;
			PrefabParts.Set(enemy_info, "m_enemy_unit_icons", PrefabParts.Parts<CharIcon>(window, PrefabParts.Names("Unit", TEAM_MEMBERS)));
			PrefabParts.Set(enemy_info, "m_gauge_hp", Array.ConvertAll(PrefabParts.Names("Hp", TEAM_MEMBERS), x => PrefabParts.Part(window, x)));
			PrefabParts.Set(enemy_info, "m_gauge_sp", Array.ConvertAll(PrefabParts.Names("Sp", TEAM_MEMBERS), x => PrefabParts.Part(window, x)));
			window.SetActive(false);
			GameObject items = (GameObject)PrefabParts.Get(crusade, "m_item_window");
			((Text)PrefabParts.Get(crusade, "m_item_money_text")).transform.SetParent(items.transform, false);
			items.SetActive(false);

			GameObject stage = (GameObject)Resources.Load("Menu/Crusade/Prefabs/Stage", load_type);
			stage.GetComponent<Button>();
			PrefabParts.Part(stage, "Label").GetComponent<Text>();
			GameObject chest = (GameObject)Resources.Load("Menu/Crusade/Prefabs/ItemIcon", load_type);
			chest.GetComponent<MenuCrusadeItemIcon>();
			chest.GetComponent<Button>();
			((GameObject)Resources.Load("Menu/Crusade/Prefabs/ItemInfoItemPanel", load_type)).GetComponent<MenuCrusadeItemInfoItemPanel>();
			((GameObject)Resources.Load("Menu/Crusade/Prefabs/DifficultySelect", load_type)).GetComponent<MenuCrusadeDifficulty>();
		}
	}
}
