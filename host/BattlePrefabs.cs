// Prefab contents the engine stand-in's blank prefabs lack, as the prefab assets hold them: the boss entrance
// banner (Battle/Boss/BossStartInName) holds its three effect images (flash star, star, small star), and the
// opening tutorial (Menu/Tutorial/Prefabs/TutorialOpening) its frame and text, shown when it starts, and its animator, off until then.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Battle;
using Dalmeria.Arrow.Menu.Tutorial;

namespace Arrow.Host
{
	public static class BattlePrefabs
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
			GameObject banner = (GameObject)Resources.Load("Battle/Boss/BossStartInName", load_type);
			BattleBossStartInEffTexSupport[] effects = new BattleBossStartInEffTexSupport[(int)BattleBossStartInName.SetupData.EffectType.NUM];
			for (int i = 0; i < effects.Length; i++)
			{
				GameObject effect = banner.transform.Find(((BattleBossStartInName.SetupData.EffectType)i).ToString()).gameObject;
				PrefabParts.AddOnce<Image>(effect);
				effects[i] = PrefabParts.AddOnce<BattleBossStartInEffTexSupport>(effect);
			}
			set(banner.GetComponent<BattleBossStartInName>(), "m_effect_tex_support", effects);

			GameObject opening = (GameObject)Resources.Load("Menu/Tutorial/Prefabs/TutorialOpening", load_type);
			GameObject[] disp = new GameObject[] { opening.transform.Find("Frame").gameObject, opening.transform.Find("Text").gameObject };
			PrefabParts.AddOnce<Text>(disp[1]);
			foreach (GameObject obj in disp)
			{
				obj.SetActive(false);
			}
			set(opening.GetComponent<TutorialOpening>(), "m_disp_objects", disp);
			((Animator)PrefabParts.Get(opening.GetComponent<TutorialOpening>(), "m_animator")).enabled = false;
		}

		private static void set(object target, string name, object value)
		{
			target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
		}
	}
}
