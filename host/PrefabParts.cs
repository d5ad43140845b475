// What the host's prefab fill-ins (host/*Prefabs.cs) share: a prefab's named parts and its serialized fields set as the inspector
// would. Parts are found (or made) on the blank prefab by name and components added once, so filling a prefab again (after each
// EngineHost.Reset) finds the same parts.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.UI;

namespace Arrow.Host
{
	internal static class PrefabParts
	{
		/// <summary>
		/// The part at the path (a/b) under the object.
		/// </summary>
		public static GameObject Part(GameObject parent, string path)
		{
			return parent.transform.Find(path).gameObject;
		}

		/// <summary>
		/// The object's T, added the first time (the prefabs stay cached, and Wire runs again after each
		/// EngineHost.Reset); not GetComponent, which on a blank prefab would add T with blank children.
		/// </summary>
		public static T AddOnce<T>(GameObject go) where T : Component
		{
			T[] found = go.GetComponents<T>();
			return found.Length != 0 ? found[0] : go.AddComponent<T>();
		}

		/// <summary>
		/// The named parts under the object with their T, in the order given.
		/// </summary>
		public static T[] Parts<T>(GameObject parent, params string[] names) where T : Component
		{
			T[] parts = new T[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				parts[i] = Part(parent, names[i]).GetComponent<T>();
			}
			return parts;
		}

		/// <summary>
		/// The names prefix0 ... prefix(count-1).
		/// </summary>
		public static string[] Names(string prefix, int count)
		{
			string[] names = new string[count];
			for (int i = 0; i < count; i++)
			{
				names[i] = prefix + i;
			}
			return names;
		}

		/// <summary>
		/// A radio button's buttons: a part a choice, in choice order.
		/// </summary>
		public static void Radio(RadioButton radio, params string[] choices)
		{
			Set(radio, "m_buttons", Parts<Button>(radio.gameObject, choices));
		}

		/// <summary>
		/// The GameObject/Component fields of a struct or class a component holds inline: parts under a part named
		/// after the field. Returns the holder (a struct boxed: set it back after changing it).
		/// </summary>
		public static object Inline(Component owner, string field)
		{
			object holder = Get(owner, field);
			GameObject node = Part(owner.gameObject, field);
			foreach (FieldInfo info in holder.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (info.FieldType == typeof(GameObject))
				{
					info.SetValue(holder, Part(node, info.Name));
				}
				else if (typeof(Component).IsAssignableFrom(info.FieldType))
				{
					info.SetValue(holder, Part(node, info.Name).GetComponent(info.FieldType));
				}
			}
			Set(owner, field, holder);
			return holder;
		}

		/// <summary>
		/// Blank sprites named prefix0 ... prefix(count-1).
		/// </summary>
		public static Sprite[] Sprites(string prefix, int count)
		{
			Sprite[] sprites = new Sprite[count];
			for (int i = 0; i < count; i++)
			{
				sprites[i] = new Sprite();
				sprites[i].name = prefix + i;
			}
			return sprites;
		}

		public static object Get(object target, string name)
		{
			return field(target, name).GetValue(target);
		}

		public static void Set(object target, string name, object value)
		{
			field(target, name).SetValue(target, value);
		}

		private static FieldInfo field(object target, string name)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo info = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (info != null)
				{
					return info;
				}
			}
			throw new MissingFieldException(target.GetType().Name, name);
		}
	}
}
