// Part of the engine stand-in (stubs/UnityEngine): asset bundles as plain stand-ins over Resources; there is no bundle download or cache.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A bundle named like its download path (e.g. "Stages/xxx"). Its assets are looked up as
	/// Resources under the bundle's name (`name/asset`), with Resources' placeholders for missing art.
	/// </summary>
	public class AssetBundle : Object
	{
		/// <summary>The bundle's own data file (`name.txt/.json/.bytes`) as a TextAsset, or null.</summary>
		public Object mainAsset
		{
			get { return Resources.Load(name, typeof(TextAsset)); }
		}

		/// <summary>True when the bundle folder holds a data file of that name.</summary>
		public bool Contains(string name)
		{
			return Resources.Load(assetPath(name), typeof(TextAsset)) != null;
		}

		public Object Load(string name)
		{
			return Resources.Load(assetPath(name));
		}

		public Object Load(string name, Type type)
		{
			return Resources.Load(assetPath(name), type);
		}

		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			return new AssetBundleRequest(Load(name, type));
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}

		private string assetPath(string asset)
		{
			return string.IsNullOrEmpty(name) ? asset : name + "/" + asset;
		}
	}

	/// <summary>AssetBundle.LoadAsync's operation; the asset is loaded at once.</summary>
	public class AssetBundleRequest : AsyncOperation
	{
		private Object m_asset;

		internal AssetBundleRequest(Object asset)
		{
			m_asset = asset;
		}

		public Object asset { get { return m_asset; } }
	}

	/// <summary>The downloaded-bundle cache; nothing is ever cached here.</summary>
	public static class Caching
	{
		public static long spaceOccupied { get { return 0; } }

		public static bool CleanCache()
		{
			return true;
		}
	}
}
