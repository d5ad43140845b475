// Part of the engine stand-in (stubs/UnityEngine): Resources reads data files under EngineHost.ResourcesPath; missing assets are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Loads assets by path under EngineHost.ResourcesPath. A `path.txt/.json/.bytes/.csv/.xml` file is a
	/// TextAsset. With no file: a GameObject (or untyped) load gives a placeholder prefab, a component
	/// type that component on a placeholder prefab, a TextAsset null, and any other asset type (Sprite,
	/// AudioClip, Material ...) a blank object named after the path's last part. The same path and type
	/// give the same object again while it lives.
	/// </summary>
	public static class Resources
	{
		private static readonly string[] s_text_extensions = { ".txt", ".json", ".bytes", ".csv", ".xml" };
		private static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string key = EngineHost.ResourcesPath + "|" + path + "|" + type.FullName;
			Object asset;
			if (s_cache.TryGetValue(key, out asset) && asset != null)
			{
				return asset;
			}
			asset = loadAsset(path, type);
			if (asset != null)
			{
				s_cache[key] = asset;
			}
			return asset;
		}

		public static ResourceRequest LoadAsync(string path)
		{
			return new ResourceRequest(Load(path));
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return new ResourceRequest(Load(path, typeof(T)));
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			return new ResourceRequest(Load(path, type));
		}

		/// <summary>Every data file in the folder as TextAssets (other asset types: none).</summary>
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> list = new List<Object>();
			string dir = Path.Combine(EngineHost.ResourcesPath, path);
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
			{
				string[] files = Directory.GetFiles(dir);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files)
				{
					if (Array.IndexOf(s_text_extensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
					{
						string name = Path.GetFileNameWithoutExtension(file);
						list.Add(Load(path.TrimEnd('/') + "/" + name, systemTypeInstance));
					}
				}
			}
			return list.ToArray();
		}

		public static Object[] LoadAll(string path)
		{
			return LoadAll(path, typeof(Object));
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			Object[] all = LoadAll(path, typeof(T));
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++)
			{
				result[i] = (T)all[i];
			}
			return result;
		}

		private static Object loadAsset(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			string file = findFile(path);
			if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
			{
				TextAsset text_asset = new TextAsset(File.ReadAllBytes(file));
				text_asset.name = name;
				return text_asset;
			}
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				return GameObject.CreatePlaceholderPrefab(name);
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = GameObject.CreatePlaceholderPrefab(name);
				Component component = prefab.GetComponent(type);
				return component != null ? component : prefab.AddComponent(type);
			}
			if (type == typeof(TextAsset) || type.IsAbstract || !typeof(Object).IsAssignableFrom(type))
			{
				return null;
			}
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}

		private static string findFile(string path)
		{
			string root = EngineHost.ResourcesPath;
			if (string.IsNullOrEmpty(root) || string.IsNullOrEmpty(path))
			{
				return null;
			}
			foreach (string ext in s_text_extensions)
			{
				string file = Path.Combine(root, path + ext);
				if (File.Exists(file))
				{
					return file;
				}
			}
			return null;
		}
	}

	/// <summary>A text or binary data file loaded through Resources.</summary>
	public class TextAsset : Object
	{
		private byte[] m_bytes;

		public TextAsset() : this(new byte[0])
		{
		}

		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? ""))
		{
		}

		internal TextAsset(byte[] bytes)
		{
			m_bytes = bytes;
		}

		public string text { get { return Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF'); } }

		public byte[] bytes { get { return m_bytes; } }

		public override string ToString()
		{
			return text;
		}
	}

	/// <summary>An operation that may be waited on in a coroutine (yield return); done when isDone is true.</summary>
	public class AsyncOperation : CustomYieldInstruction
	{
		private bool m_is_done = true;

		public virtual bool isDone { get { return m_is_done; } }

		public float progress { get { return isDone ? 1f : 0f; } }

		public override bool keepWaiting { get { return !isDone; } }

		/// <summary>For engine code that completes an operation later (e.g. a scene load).</summary>
		internal void SetDone(bool done)
		{
			m_is_done = done;
		}
	}

	/// <summary>Resources.LoadAsync's operation; the asset is loaded at once.</summary>
	public class ResourceRequest : AsyncOperation
	{
		private Object m_asset;

		internal ResourceRequest(Object asset)
		{
			m_asset = asset;
		}

		public Object asset { get { return m_asset; } }
	}
}
