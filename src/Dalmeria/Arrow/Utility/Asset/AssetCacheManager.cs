using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Boomlagoon.JSON;
using Dalmeria.Arrow.Utility.Debug;

namespace Dalmeria.Arrow.Utility.Asset
{
	/// <summary>
	/// Resident cache of asset bundles by name ("Sound/BGM_ASSET", "Stages/xxx" ...). A bundle is
	/// loaded on a later frame than its request, one a frame, and stays until its last group lets go.
	/// The bundle list and the resource version come from the file info (Resources
	/// "Other/AssetFileInfo": {"version":n,"files":[{"name":"...","minimum":true}]}).
	/// </summary>
	public class AssetCacheManager : MonoBehaviour
	{
		public enum GroupID
		{
			NONE,
			COMMON,
			CHARACTER,
			NUM
		}

		public enum DLStatus
		{
			NONE,		// 未登録
			NOT_LOADED,	// ファイル情報にあるが未ロード
			DOWNLOADING,
			DONE,
			ERROR
		}

		[System.Flags]
		public enum SetupCacheFlag
		{
			NONE = 0,
			MINIMUM_CACHE = 1 << 0,	// 最小限のファイルのみ
			ON_MEMORY = 1 << 1,		// メモリに読み込む
		}

		/// <summary>
		/// Progress of SetupCacheAll; DownloadCount of TotalCount bundles are done.
		/// </summary>
		public class SetupCacheProgress
		{
			public int TotalCount { get; set; }
			public int DownloadCount { get; set; }
			public bool Error { get; set; }
			public bool Ready { get { return DownloadCount >= TotalCount; } }
			public float CountProgress { get { return TotalCount <= 0 ? 1.0f : (float)DownloadCount / TotalCount; } }
		}

		private class CacheItem
		{
			public string name;
			public DLStatus status = DLStatus.NOT_LOADED;
			public AssetBundle bundle;
			public List<GroupID> group_list = new List<GroupID>();
			public float unload_time = -1.0f;
		}

		private const string FILE_INFO_PATH = "Other/AssetFileInfo";

		static private AssetCacheManager s_instance = null;

		private Dictionary<string, CacheItem> m_cache = new Dictionary<string, CacheItem>();
		private List<string> m_load_queue = new List<string>();
		private Dictionary<string, bool> m_file_info = new Dictionary<string, bool>();
		private int m_version = -1;
		private SetupCacheProgress m_setup = null;

		void Awake()
		{
			s_instance = this;
		}

		void Update()
		{
			// 一フレームに一つずつロードする
			if ( m_load_queue.Count > 0 )
			{
				string name = m_load_queue[0];
				m_load_queue.RemoveAt( 0 );
				CacheItem item;
				if ( m_cache.TryGetValue( name, out item ) && item.status == DLStatus.DOWNLOADING )
				{
					item.bundle = new AssetBundle();
					item.bundle.name = name;
					item.status = DLStatus.DONE;
					DebugLog.Asset( "Loaded:" + name, DebugLog.Level.INFO );
					if ( m_setup != null && m_load_queue.Count < m_setup.TotalCount )
					{
						m_setup.DownloadCount = m_setup.TotalCount - m_load_queue.Count;
					}
				}
			}

			// 遅延アンロード
			List<string> unload_list = null;
			foreach ( var item in m_cache.Values )
			{
				if ( item.unload_time >= 0.0f && item.unload_time <= Time.time )
				{
					if ( unload_list == null ) { unload_list = new List<string>(); }
					unload_list.Add( item.name );
				}
			}
			if ( unload_list != null )
			{
				foreach ( string name in unload_list ) { unload( name ); }
			}
		}

		//--------------------------------------------------------------------------------------------

		/// <summary>
		/// True while the manager exists and no SetupCacheAll is still loading.
		/// </summary>
		static public bool IsReady()
		{
			return s_instance != null && ( s_instance.m_setup == null || s_instance.m_setup.Ready );
		}

		static public bool IsBusy()
		{
			return s_instance != null && s_instance.m_load_queue.Count > 0;
		}

		/// <summary>
		/// Resource version of the file info; -1 until it is loaded.
		/// </summary>
		static public int GetVersion()
		{
			return s_instance == null ? -1 : s_instance.m_version;
		}

		/// <summary>
		/// Reads the file info (bundle list and version), then calls on_loaded.
		/// </summary>
		static public void LoadFileInfoJson( UnityAction on_loaded )
		{
			if ( s_instance == null ) { return; }
			s_instance.m_file_info.Clear();
			var text = Resources.Load<TextAsset>( FILE_INFO_PATH );
			if ( text != null )
			{
				JSONObject json = JSONObject.Parse( text.text );
				if ( json != null )
				{
					s_instance.m_version = json.ContainsKey( "version" ) ? json.GetInt( "version" ) : 0;
					JSONArray files = json.GetArray( "files" );
					if ( files != null )
					{
						foreach ( JSONValue file in files )
						{
							s_instance.m_file_info[file.Obj.GetString( "name" )] = file.Obj.ContainsKey( "minimum" ) && file.Obj.GetBoolean( "minimum" );
						}
					}
				}
			}
			DebugLog.Asset( "FileInfo:" + s_instance.m_file_info.Count + " version:" + s_instance.m_version, DebugLog.Level.INFO );
			if ( on_loaded != null ) { on_loaded(); }
		}

		/// <summary>
		/// Returns the bundles still to download (none: they are all local); with ON_MEMORY every
		/// listed bundle (only the minimum ones with MINIMUM_CACHE) is loaded, and
		/// GetSetupCacheAllProgress follows it.
		/// </summary>
		static public List<string> SetupCacheAll( SetupCacheFlag flags )
		{
			var dl_list = new List<string>();
			if ( s_instance == null ) { return dl_list; }

			s_instance.m_setup = new SetupCacheProgress();
			if ( ( flags & SetupCacheFlag.ON_MEMORY ) != 0 )
			{
				foreach ( var pair in s_instance.m_file_info )
				{
					if ( ( flags & SetupCacheFlag.MINIMUM_CACHE ) != 0 && !pair.Value ) { continue; }
					RequestLoad( GroupID.NONE, pair.Key, string.Empty, false, false );
					s_instance.m_setup.TotalCount++;
				}
				s_instance.m_setup.DownloadCount = s_instance.m_setup.TotalCount - s_instance.m_load_queue.Count;
			}
			return dl_list;
		}

		static public SetupCacheProgress GetSetupCacheAllProgress()
		{
			if ( s_instance == null || s_instance.m_setup == null )
			{
				return new SetupCacheProgress();
			}
			return s_instance.m_setup;
		}

		/// <summary>
		/// Unloads every bundle and forgets pending loads.
		/// </summary>
		static public void ClearCacheAll()
		{
			if ( s_instance == null ) { return; }
			foreach ( string name in new List<string>( s_instance.m_cache.Keys ) )
			{
				s_instance.unload( name );
			}
			s_instance.m_load_queue.Clear();
			s_instance.m_setup = null;
			Caching.CleanCache();
		}

		/// <summary>
		/// Asks for a bundle for a group; asap puts it at the head of the queue. path is unused:
		/// bundles are found by name.
		/// </summary>
		static public void RequestLoad( GroupID group_id, string name, string path = "", bool is_cycle = false, bool asap = false )
		{
			if ( s_instance == null || string.IsNullOrEmpty( name ) ) { return; }

			CacheItem item;
			if ( !s_instance.m_cache.TryGetValue( name, out item ) )
			{
				item = new CacheItem();
				item.name = name;
				s_instance.m_cache.Add( name, item );
			}
			if ( !item.group_list.Contains( group_id ) )
			{
				item.group_list.Add( group_id );
			}
			// A request cancels a pending delayed unload.
			item.unload_time = -1.0f;
			if ( item.status == DLStatus.NOT_LOADED || item.status == DLStatus.ERROR )
			{
				item.status = DLStatus.DOWNLOADING;
				if ( asap )
				{
					s_instance.m_load_queue.Insert( 0, name );
				}
				else
				{
					s_instance.m_load_queue.Add( name );
				}
			}
		}

		/// <summary>
		/// Lets the group go; the bundle is unloaded when no group holds it (at once for NONE or
		/// asap), after delay_time seconds.
		/// </summary>
		static public void RequestUnload( GroupID group_id, string name, bool asap = false, float delay_time = 0.0f )
		{
			if ( s_instance == null ) { return; }

			CacheItem item;
			if ( !s_instance.m_cache.TryGetValue( name, out item ) ) { return; }

			item.group_list.Remove( group_id );
			if ( group_id == GroupID.NONE || asap || item.group_list.Count == 0 )
			{
				if ( delay_time <= 0.0f )
				{
					s_instance.unload( name );
				}
				else
				{
					item.unload_time = Time.time + delay_time;
				}
			}
		}

		static public DLStatus GetAssetBundleDLStatus( string name )
		{
			if ( s_instance == null ) { return DLStatus.NONE; }

			CacheItem item;
			if ( s_instance.m_cache.TryGetValue( name, out item ) )
			{
				return item.status;
			}
			return s_instance.m_file_info.ContainsKey( name ) ? DLStatus.NOT_LOADED : DLStatus.NONE;
		}

		/// <summary>
		/// True when the bundle is loaded.
		/// </summary>
		static public bool IsAssetBundle( string name )
		{
			return GetAssetBundleDLStatus( name ) == DLStatus.DONE;
		}

		/// <summary>
		/// The loaded bundle, or null.
		/// </summary>
		static public AssetBundle GetAssetBundle( string name )
		{
			if ( !IsAssetBundle( name ) ) { return null; }
			return s_instance.m_cache[name].bundle;
		}

		/// <summary>
		/// The bundle's main asset.
		/// </summary>
		static public Object GetAssetBundleObject( string name )
		{
			AssetBundle bundle = GetAssetBundle( name );
			return bundle == null ? null : bundle.mainAsset;
		}

		static public T GetAssetBundleContent<T>( string name ) where T : Object
		{
			return GetAssetBundleObject( name ) as T;
		}

		static public T GetAssetBundleContent<T>( string name, string content_name ) where T : Object
		{
			AssetBundle bundle = GetAssetBundle( name );
			return bundle == null ? null : bundle.Load( content_name, typeof( T ) ) as T;
		}

		//--------------------------------------------------------------------------------------------

		private void unload( string name )
		{
			CacheItem item;
			if ( !m_cache.TryGetValue( name, out item ) ) { return; }

			if ( item.bundle != null )
			{
				item.bundle.Unload( false );
			}
			m_cache.Remove( name );
			m_load_queue.Remove( name );
			DebugLog.Asset( "Unload:" + name, DebugLog.Level.INFO );
		}
	}
}
