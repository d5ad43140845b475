// Part of the engine stand-in (stubs/UnityEngine): base of every engine object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of engine objects; a destroyed object compares equal to null.</summary>
	public class Object
	{
		private string m_name = "";
		internal bool m_destroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		public HideFlags hideFlags { get; set; }

		internal virtual string GetName()
		{
			return m_name;
		}

		internal virtual void SetName(string value)
		{
			m_name = value;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.m_destroyed;
			bool yNull = (object)y == null || y.m_destroyed;
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return (object)exists != null && !exists.m_destroyed;
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other) || (other == null && m_destroyed);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		/// <summary>Clones a GameObject tree (or the tree of a component, or an asset) and wakes the clone.</summary>
		public static Object Instantiate(Object original)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			return EngineHost.Clone(original);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		/// <summary>Destroys the object at the end of the current frame.</summary>
		public static void Destroy(Object obj)
		{
			EngineHost.QueueDestroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			EngineHost.DestroyNow(obj);
		}

		/// <summary>Keeps the root of the object alive through scene loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component component = target as Component;
			if (component != null)
			{
				go = component.gameObject;
			}
			if (go != null)
			{
				go.transform.root.gameObject.m_dontDestroyOnLoad = true;
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] found = FindObjectsOfType(typeof(T));
			T[] result = new T[found.Length];
			Array.Copy(found, result, found.Length);
			return result;
		}

		/// <summary>Components (or GameObjects) of the type on active objects of the scene.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> result = new List<Object>();
			foreach (GameObject go in EngineHost.s_objects)
			{
				if (go.m_destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					result.Add(go);
				}
				foreach (Component component in go.m_components)
				{
					if (!component.m_destroyed && type.IsInstanceOfType(component))
					{
						result.Add(component);
					}
				}
			}
			return result.ToArray();
		}
	}
}
