// Prefab contents the engine stand-in's blank prefabs lack, as the prefab assets hold them: the inventory sell
// window's five rarity stars; the unit icon of the EXP item window's unit list (a unit icon with its button); the
// option window's language radio (JP, TW, KR buttons).
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.UI;

namespace Arrow.Host
{
	public static class InventoryPrefabs
	{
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
			MenuInventorySellWindow sell = ((GameObject)Resources.Load("Menu/Inventory/Prefabs/MenuInventorySellWindow", load_type)).GetComponent<MenuInventorySellWindow>();
			FieldInfo rarity = field(sell, "m_rarity_icon");
			object stars = rarity.GetValue(sell);
			for (int i = 0; i < 5; i++)
			{
				field(stars, "m_icon" + i).SetValue(stars, child(sell.gameObject, "Star" + i).AddComponent<Image>());
			}
			rarity.SetValue(sell, stars);

			GameObject unit_icon = (GameObject)Resources.Load("Menu/Inventory/Prefabs/MenuInventoryUseItemUnitIcon", load_type);
			unit_icon.GetComponent<CharIcon>();
			unit_icon.GetComponent<Button>();

			MenuUserInfoOptionWindow option = ((GameObject)Resources.Load("Menu/UserInfo/Prefabs/MenuUserInfoOptionWindow", load_type)).GetComponent<MenuUserInfoOptionWindow>();
			RadioButton language = (RadioButton)field(option, "m_language_radio_button").GetValue(option);
			string[] names = { "JP", "TW", "KR" };
			Button[] buttons = new Button[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				buttons[i] = child(language.gameObject, names[i]).AddComponent<Button>();
			}
			field(language, "m_buttons").SetValue(language, buttons);
		}

		private static GameObject child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		private static FieldInfo field(object target, string name)
		{
			return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		}
	}
}
