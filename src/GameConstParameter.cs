/*
 * Holds game master data tables as read-only properties on a MonoBehaviour, and refreshes them
 * through coroutines that apply new JSON and then merge it into an on-disk cache. UpdateGameInfo
 * and UpdateMasterData each start a coroutine that waits while IsUpdating is set, clears IsValid,
 * and applies the incoming data. Each coroutine then rebuilds the cache by laying the new
 * top-level entries, and the new entries inside "parameter", over the cached ones. Work is split
 * across frames with yields and forced garbage collections between steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.IO;

public partial class GameConstParameter : MonoBehaviour
{
	#region Singleton Instance.
	
	public const string CACHE_FILE_NAME = "cp.dat";
	
	private static GameConstParameter s_instance = null;
	private static string s_cache = string.Empty;
	
	#endregion
	
	#region Public Members.
	
	public int test_data;
	
	/// <summary>
	/// 読み込み済み判定.
	/// </summary>
	public bool IsValid
	{
		// Set false when a refresh coroutine begins and true only after its cache write has
		// finished, so readers can tell when the tables are complete.
		get; private set;
	}
	
	/// <summary>
	/// 更新処理中判定
	/// </summary>
	public bool IsUpdating
	{
		// Acts as a lock between the two refresh coroutines. Each waits a frame at a time until it
		// is clear, then sets it before its first yield.
		get; private set;
	}
	
	/// <summary>
	/// ゲームサーバー情報.
	/// </summary>
	public GameInfoType GameInfo
	{
		get; private set;
	}
	
	public VersionInfoType[] VersionInfo
	{
		get; private set;
	}
	
	public int MaxVersion
	{
		get; private set;
	}
	
	public Dictionary< int, ArenaRewardType > ArenaReward
	{
		get; private set;
	} 
	
	public Dictionary< int, ItemDataType > ItemData
	{
		get; private set;
	}
	
	public Dictionary< int, ItemEnchantType > ItemEnchant
	{
		get; private set;
	}
	
	public Dictionary< int, MailFixedType > MailFixed
	{
		get; private set;
	}
	
	public Dictionary< int, MailFromType > MailFrom
	{
		get; private set;
	}
	
	public Dictionary< int, MoneyDataType > MoneyData
	{
		get; private set;
	}
	
	public Dictionary< int, ResetDataType > ResetData
	{
		get; private set;
	}
	
	public Dictionary< int, ShopItemListType > ShopArena
	{
		get; private set;
	}
	public Dictionary< int, ShopItemListType > ShopCrusade
	{
		get; private set;
	}
	public Dictionary< int, ShopItemListType > ShopGoblin
	{
		get; private set;
	}
	public Dictionary< int, ShopItemListType > ShopGorouhou
	{
		get; private set;
	}
	public Dictionary< int, ShopItemListType > ShopGroundarena
	{
		get; private set;
	}
	public Dictionary< int, ShopItemListType > ShopGuild
	{
		get; private set;
	}
	public Dictionary< int, ShopItemListType > ShopNormal
	{
		get; private set;
	}
	
	public Dictionary< int, TimeriftDataType > TimeriftData
	{
		get; private set;
	}
	
	public Dictionary< int, UnitDataType > UnitData
	{
		get; private set;
	}
	
	public Dictionary< int, UnitEquipType > UnitEquip
	{
		get; private set;
	}
	
	public Dictionary< int, UnitLevelType > UnitLevel
	{
		get; private set;
	}
	
	public Dictionary< int, UnitScaleType > UnitScale
	{
		get; private set;
	}
	
	public Dictionary< int, SkillDataType > SkillData
	{
		get; private set;
	}
	
	public Dictionary< int, SkillPriceType > SkillPrice
	{
		get; private set;
	}
	
	public Dictionary< int, SkillPointType > SkillPoint
	{
		get; private set;
	}
	
	/// <summary>
	/// A sorted dictionary, so enumeration visits levels in ascending key order.
	/// </summary>
	public SortedDictionary< int, UserLevelType > UserLevel
	{
		get; private set;
	}
	
	public UserUnlockType UserUnlock
	{
		get; private set;
	}
	
	public SortedDictionary< int, VipDataType > VipData
	{
		get; private set;
	}
	
	public VipUnlockType VipUnlock
	{
		get; private set;
	}
	
	public Dictionary< int, CampaignDataType > CampaignData
	{
		get; private set;
	}
	
	public Dictionary< int, CampaignDataType > QuestNormalData
	{
		get; private set;
	}
	
	public Dictionary< int, CampaignDataType > QuestEliteData
	{
		get; private set;
	}
	
	public Dictionary< int, RaidDataType > QuestRaidData
	{
		get; private set;
	}
	
	public Dictionary< int, CampaignWeeklyDataType > QuestWeeklyData
	{
		get; private set;
	}
	
	public Dictionary< int, EnemyDataType > EnemyData
	{
		get; private set;
	}
	
	public Dictionary< int, SaleDataType > SaleData
	{
		get; private set;
	}
	
	public Dictionary< int, SalePackageType > SalePackage
	{
		get; private set;
	}
	
	public int ArenaExp
	{
		// Reads the entry keyed 1 only. It throws if that key is missing or the dictionary has not
		// been assigned yet.
		get { return m_arena_exp_dic[1].Exp; }
	}

	public Dictionary<int, ArenaExpType> m_arena_exp_dic { get; private set; }

	public int GrandArenaExp
	{
		get { return m_grand_arena_exp_dic[1].Exp; }
	}

	public Dictionary<int, ArenaExpType> m_grand_arena_exp_dic { get; private set; }

	public Dictionary< int, PortalDataType > PortalData
	{
		get; private set;
	}
	
	public Dictionary< int, MissionDataType > MissionData
	{
		get; private set;
	}
	
	public Dictionary< int, MissionDataType > DailyData
	{
		get; private set;
	}
	
	public Dictionary< int, CaveDataType > CaveData
	{
		get; private set;
	}
	
	public Dictionary< int, CaveRewardType > CaveReward
	{
		get; private set;
	}
	
	#endregion
	
	#region Public Methods.
	
	/// <summary>
	/// Wraps the payload under a "gameInfo" key so it has the same root shape as master data, and
	/// becomes a single top-level entry in the cache merge. Returns at once; the work runs in the
	/// coroutine.
	/// </summary>
	public void UpdateGameInfo( JSONObject jgameinfo )
	{
		JSONObject newinfo = new JSONObject();
		newinfo.Add( "gameInfo", jgameinfo );
		
		StartCoroutine( procUpdateGameInfo( newinfo ) );
	}
	
	public void UpdateMasterData( Dalmeria.Arrow.Utility.Lib.JSON.JSONBufferedObject jbobj )
	{
		StartCoroutine( procUpdateMasterData( jbobj ) );
	}
	
	/// <summary>
	/// The tables are updated before the cache is written. IsValid stays false across both steps,
	/// even while they span several frames.
	/// </summary>
	IEnumerator<object> procUpdateMasterData( Dalmeria.Arrow.Utility.Lib.JSON.JSONBufferedObject jbobj )
	{
		while( IsUpdating ) yield return null;
		IsUpdating = true;
		IsValid = false;
		
		yield return StartCoroutine( procUpdateInfo( jbobj ) );
		
		yield return null;
		System.GC.Collect();
		
		yield return StartCoroutine( procUpdateCache( jbobj ) );
		
		IsUpdating = false;
		IsValid = true;
	}
	
	/// <summary>
	/// updateInfo runs synchronously. The wrapped object is then turned back into a string and
	/// reparsed as a buffered object, because procUpdateCache takes only that type.
	/// </summary>
	IEnumerator<object> procUpdateGameInfo( JSONObject jobj )
	{
		while( IsUpdating ) yield return null;
		IsUpdating = true;
		IsValid = false;
		
		updateInfo( jobj );
		
		yield return null;
		System.GC.Collect();

		var jbobj = new Dalmeria.Arrow.Utility.Lib.JSON.JSONBufferedObject( jobj.ToString() );
		yield return StartCoroutine( procUpdateCache( jbobj ) );
		
		IsUpdating = false;
		IsValid = true;
	}

	/// <summary>
	/// Builds a key-to-object map in which superior's keys win and inferior adds only keys superior
	/// lacks. Either side may be null and is then skipped. For example, superior {a:1} with
	/// inferior {a:2,b:3} gives a:1 and b:3.
	/// </summary>
	private static Dictionary<string, Dalmeria.Arrow.Utility.Lib.JSON.JSONBufferedObject> mergeCacheBufferedJSon( 
		Dalmeria.Arrow.Utility.Lib.JSON.JSONBufferedObject superior, Dalmeria.Arrow.Utility.Lib.JSON.JSONBufferedObject inferior )
	{
		var result = new Dictionary<string, Dalmeria.Arrow.Utility.Lib.JSON.JSONBufferedObject>();
		if( superior != null )
		{
			for( int i = 0; i < superior.ContentsNum; ++i )
			{
				string key = superior.GetKey( i );
				result.Add( key, superior.GetBufferedObject( key ) );
			}
		}

		if( inferior != null )
		{
			for( int i = 0; i < inferior.ContentsNum; ++i )
			{
				string key = inferior.GetKey( i );
				if( ! result.ContainsKey( key ) )
				{
					result.Add( key, inferior.GetBufferedObject( key ) );
				}
			}
		}

		return result;
	}

	IEnumerator<object> procUpdateCache( Dalmeria.Arrow.Utility.Lib.JSON.JSONBufferedObject jbobj )
	{
		// キャッシュ読み込み
		string cache = readCacheFileString();
		// A missing or empty cache becomes an empty object, so the merge below uses only the new
		// data.
		if( string.IsNullOrEmpty( cache ) )
		{
			cache = "{}";
		}
		var base_jbobj = new Dalmeria.Arrow.Utility.Lib.JSON.JSONBufferedObject( cache );
		var add_jbobj = jbobj;

		yield return null;
		System.GC.Collect();
		
		// New data is passed as superior, so incoming entries replace cached ones with the same
		// key.
		var merge_buffer = mergeCacheBufferedJSon( add_jbobj, base_jbobj );
		
		yield return null;
		System.GC.Collect();
		
		// "parameter" is merged one level deeper so new parameter entries add to or replace cached
		// ones individually instead of replacing the whole block. Either side may lack it, and the
		// merge treats that as null.
		var param_base_jbobj = base_jbobj.ContainsKey( "parameter" ) ? base_jbobj.GetBufferedObject( "parameter" ) : null;
		var param_add_jbobj = add_jbobj.ContainsKey( "parameter" ) ? add_jbobj.GetBufferedObject( "parameter" ) : null;
		var merge_param_buffer = mergeCacheBufferedJSon( param_add_jbobj, param_base_jbobj );
		
		yield return null;
		System.GC.Collect();
		
		// The cache JSON is assembled byte by byte in memory rather than through a serializer,
		// with yields between entries.
		using( var ms = new MemoryStream() )
		{
			yield return null;
			var enc = Dalmeria.Arrow.Utility.Miscellaneous.StringHelper.GetEncoding();
			System.GC.Collect();
			yield return null;
			
			ms.WriteByte( (byte)'{' );
			// Makes a comma precede every entry but the first; the inner loop uses its own flag
			// the same way.
			bool is_separete = false;
			foreach( var kvp in merge_buffer )
			{
				if( is_separete )
				{
					ms.WriteByte( (byte)',' );
					yield return null;
					System.GC.Collect();
				}
				is_separete = true;
				
				ms.WriteByte( (byte)'"' );
				var key = enc.GetBytes( kvp.Key );
				ms.Write( key, 0, key.Length );
				ms.WriteByte( (byte)'"' );
				ms.WriteByte( (byte)':' );
				yield return null;
				System.GC.Collect();
				
				// Any top-level key whose name contains "parameter" is written from the merged
				// parameter map, not from its own value.
				if( kvp.Key.Contains( "parameter" ) )
				{
					ms.WriteByte( (byte)'{' );
					bool is_separete_param = false;
					foreach( var kvp_p in merge_param_buffer )
					{
						if( is_separete_param )
						{
							ms.WriteByte( (byte)',' );
							yield return null;
							System.GC.Collect();
						}
						is_separete_param = true;
						
						ms.WriteByte( (byte)'"' );
						var key_p = enc.GetBytes( kvp_p.Key );
						ms.Write( key_p, 0, key_p.Length );
						ms.WriteByte( (byte)'"' );
						ms.WriteByte( (byte)':' );
						yield return null;
						System.GC.Collect();

						// Each value is written as the bytes of its JSON in the same encoding used
						// for the keys.
						var val = kvp_p.Value.ToBytes( enc );
						ms.Write( val, 0, val.Length );
						yield return null;
						System.GC.Collect();
					}
					ms.WriteByte( (byte)'}' );
				}
				else
				{
					var val = kvp.Value.ToBytes( enc );
					ms.Write( val, 0, val.Length );
				}
				// Yields once per top-level entry so a large cache is written over several frames.
				yield return null;
				System.GC.Collect();
			}
			ms.WriteByte( (byte)'}' );
			
			yield return null;
			System.GC.Collect();
			// The file is written in one call only after the whole document is built, so a refresh
			// interrupted earlier leaves the old cache untouched.
			writeCacheFileByte( ms.ToArray() );
		}
	}
	
	#endregion
}
