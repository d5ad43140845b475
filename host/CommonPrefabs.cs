// Prefab contents the engine stand-in's blank prefabs lack, as the prefab assets hold them: the resident UI
// (Other/ResidentUI2D, kept across scenes) holds the game's EventSystem (the debug boot scene drops its own before
// the resident comes).
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Dalmeria.Arrow.Utility.Residence;

namespace Arrow.Host
{
	public static class CommonPrefabs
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
			GameObject resident = (GameObject)Resources.Load("Other/ResidentUI2D", load_type);
			resident.GetComponent<ResidentUI2D>();
			addOnce<EventSystem>(resident.transform.Find("EventSystem").gameObject);
		}

		/// <summary>
		/// The object's T, added the first time (the prefabs stay cached, and Wire runs again after each
		/// EngineHost.Reset); not GetComponent, which on a blank prefab would add T with blank children.
		/// </summary>
		private static T addOnce<T>(GameObject go) where T : Component
		{
			T[] found = go.GetComponents<T>();
			return found.Length != 0 ? found[0] : go.AddComponent<T>();
		}
	}
}
