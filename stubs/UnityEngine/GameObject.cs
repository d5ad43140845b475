// Part of the engine stand-in (stubs/UnityEngine): the scene object holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Scene object: a Transform plus components, active or not.</summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		/// <summary>A prefab (asset): not in the scene, no lifecycle.</summary>
		internal bool m_asset;
		/// <summary>Made from a missing prefab: adds components when asked for them.</summary>
		internal bool m_placeholder;
		internal bool m_dontDestroyOnLoad;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false, typeof(Transform))
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false, typeof(Transform))
		{
			foreach (Type type in components)
			{
				AddComponent(type);
			}
		}

		internal GameObject(string name, bool asset, Type transformType)
		{
			this.name = name;
			m_asset = asset;
			m_transform = (Transform)Activator.CreateInstance(transformType, true);
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!asset)
			{
				EngineHost.s_objects.Add(this);
			}
		}

		/// <summary>Blank prefab for a GameObject asset that has no file (Resources.Load).</summary>
		public static GameObject CreatePlaceholderPrefab(string name)
		{
			GameObject go = new GameObject(name, true, typeof(RectTransform));
			go.m_placeholder = true;
			return go;
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public int layer { get; set; }

		public bool activeSelf
		{
			get { return m_activeSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
				{
					if (!t.m_gameObject.m_activeSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>Old name (Unity 4) of activeInHierarchy / SetActive.</summary>
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		/// <summary>Old name (Unity 4): the Camera on this object.</summary>
		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
			{
				return;
			}
			bool was = activeInHierarchy;
			m_activeSelf = value;
			if (was != activeInHierarchy)
			{
				EngineHost.OnActiveChanged(this, !was);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return EngineHost.AddComponent(this, componentType, false);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			Component found = FindComponent(type);
			// A component type missing from a placeholder prefab is created on request here and
			// then returned, unlike Unity, whose GetComponent returns null when the object has no
			// component of that type.
			if (found == null && m_placeholder)
			{
				found = EngineHost.AddPlaceholderComponent(this, type);
			}
			return found;
		}

		internal Component FindComponent(Type type)
		{
			foreach (Component component in m_components)
			{
				if (!component.m_destroyed && type.IsInstanceOfType(component))
				{
					return component;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			collect(typeof(T), result, false, true);
			return result.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<T> result = new List<T>();
			collect(typeof(T), result, true, includeInactive);
			// When nothing matches on a placeholder, the search falls back to GetComponent, which
			// adds the component to this object; Unity returns null in that case.
			if (result.Count == 0 && m_placeholder)
			{
				return GetComponent<T>();
			}
			return result.Count > 0 ? result[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> result = new List<T>();
			collect(typeof(T), result, true, includeInactive);
			return result.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				if (t.m_gameObject.activeInHierarchy)
				{
					Component found = t.m_gameObject.FindComponent(typeof(T));
					if (found != null)
					{
						return (T)(object)found;
					}
				}
			}
			return default(T);
		}

		private void collect<T>(Type type, List<T> result, bool children, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			foreach (Component component in m_components)
			{
				if (!component.m_destroyed && type.IsInstanceOfType(component))
				{
					result.Add((T)(object)component);
				}
			}
			if (children)
			{
				foreach (Transform child in m_transform.m_children)
				{
					child.m_gameObject.collect(type, result, true, includeInactive);
				}
			}
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		/// <summary>Calls the named method on every component of this object (by reflection).</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			EngineHost.SendMessage(this, methodName, value, options);
		}

		/// <summary>An active scene object by name, or by path ("a/b") from a root.</summary>
		public static GameObject Find(string name)
		{
			if (name.IndexOf('/') >= 0)
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject root in EngineHost.GetRootObjects())
				{
					if (root.name == rootName && root.activeInHierarchy)
					{
						if (slash < 0)
						{
							return root;
						}
						Transform found = root.transform.Find(path.Substring(slash + 1));
						if (found != null && found.gameObject.activeInHierarchy)
						{
							return found.gameObject;
						}
					}
				}
				return null;
			}
			foreach (GameObject go in EngineHost.s_objects)
			{
				if (!go.m_destroyed && go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}
}
