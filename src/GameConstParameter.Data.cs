/*
 * Holds the game's master data as int-keyed tables on a resident GameConstParameter, and defines
 * the row types that read and write that JSON. GetInstance makes the component on a persistent
 * object when none exists. Awake clears the state and then applies the cached JSON through
 * updateInfo. updateInfo merges a document with the parts "gameInfo", "version" and "parameter":
 * each part or table present replaces the held one, and each one absent keeps the old one. Row
 * types fill themselves with FromJSONObject, which returns the filled copy; those that implement
 * ISerializableJSONObject also write themselves back with ToJSONObject.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
using Dalmeria.Arrow.Utility.Lib.JSON;
using Dalmeria.Arrow.Utility.Linq.ForEach;
using Dalmeria.Arrow.Utility.Miscellaneous;

public partial class GameConstParameter : MonoBehaviour
{
	/// <summary>
	/// Kind digit of a unit id (kind * 10000000 + ...).
	/// </summary>
	public enum UnitKindCode
	{
		/// <summary>
		/// Example: 20000012 / 10000000 gives 2, which is ENEMY.
		/// </summary>
		CHARACTER = 1,
		ENEMY = 2,
	}

	/// <summary>
	/// Kind of an item (ItemData's Type).
	/// </summary>
	public enum InventoryType
	{
		EQUIP = 1,
	}

	/// <summary>
	/// ItemData's ShowFlg: 0 keeps an item out of the lists.
	/// </summary>
	public enum VisibleFlg
	{
		INVISIBLE = 0,
	}

	/// <summary>
	/// Quest play mode: the first digit of a quest id (mode * 100000 + area * 100 + stage), also quest/status's kind.
	/// </summary>
	public enum GameModeType
	{
		/// <summary>
		/// Example: quest id 200305 is 2 * 100000 + 3 * 100 + 5, so mode QUEST_ELITE, area 3, stage
		/// 5.
		/// </summary>
		QUEST_NORMAL = 1,
		QUEST_ELITE = 2,
		CHALLENGE = 4,
		LIMIT_BREAK = 5,
	}

	/// <summary>
	/// The resident instance; made on its own object when none has been added.
	/// </summary>
	public static GameConstParameter GetInstance()
	{
		// AddComponent on the new active object runs Awake at once, so s_instance is set and the
		// cache is loaded before this returns.
		if( null == s_instance )
		{
			GameObject obj = new GameObject( "_GameConstParameter" );
			// Keeps the tables alive across scene loads.
			DontDestroyOnLoad( obj );
			s_instance = obj.AddComponent<GameConstParameter>();
		}
		return s_instance;
	}

	/// <summary>
	/// Starts with empty tables and no version (MaxVersion -1), then reads the cached master data (cp.dat) if
	/// there is one.
	/// </summary>
	private void Awake()
	{
		// A GameConstParameter placed in a scene takes over as the static instance the same way.
		s_instance = this;
		MaxVersion = -1;
		VersionInfo = new VersionInfoType[ 0 ];
		// Running the merge over an empty object first means each table ends up as a dictionary,
		// either returned by GetIntDictionary or made new by the fallbacks. This holds even when
		// the cache is missing or fails to parse.
		updateInfo( new JSONObject() );
		string cache = readCacheFileString();
		// IsValid is set only on this path, when the cache text parsed to an object.
		if( !string.IsNullOrEmpty( cache ) )
		{
			JSONObject jobj = JSONObject.Parse( cache );
			if( null != jobj )
			{
				updateInfo( jobj );
				IsValid = true;
			}
		}
	}

	private void OnDestroy()
	{
		// Only the current instance clears the static reference, so destroying a second copy does
		// not drop the live one.
		if( this == s_instance )
		{
			s_instance = null;
		}
	}

	IEnumerator<object> procUpdateInfo( JSONBufferedObject jbobj )
	{
		// Because this is an iterator, nothing runs until the first MoveNext. The buffered object
		// is turned into text and parsed again to get the JSONObject that updateInfo reads.
		updateInfo( JSONObject.Parse( jbobj.ToJsonString() ) );
		yield return null;
	}

	/// <summary>
	/// Reads {"gameInfo", "version", "parameter"} (the form ToJSONObject writes). A part or table the data
	/// lacks keeps what it held.
	/// </summary>
	private void updateInfo( JSONObject jobj )
	{
		JSONObject jinfo = jobj.GetObject( "gameInfo" );
		if( null != jinfo )
		{
			// Built from a fresh struct, so no field of the previous GameInfo carries over when
			// the part is present.
			GameInfo = new GameInfoType().FromJSONObject( jinfo );
		}
		JSONArray jversion = jobj.GetArray( "version" );
		if( null != jversion )
		{
			// A present but empty array also resets VersionInfo to empty.
			VersionInfo = jversion.Select( x => new VersionInfoType( x.Obj ) ).ToArray();
			// Example: entries with versions 3, 7 and 5 give MaxVersion 7, and an empty array
			// gives -1.
			MaxVersion = ( 0 < VersionInfo.Length ) ? VersionInfo.Max( x => x.Version ) : -1;
		}
		// Without a "parameter" part, every table below falls back to the one already held.
		JSONObject p = jobj.GetObject( "parameter" ) ?? new JSONObject();
		ArenaReward = readTable( p, "arenareward_data", ArenaReward );
		ItemData = readTable( p, "item_data", ItemData );
		ItemEnchant = readTable( p, "item_enchant", ItemEnchant );
		MailFixed = readTable( p, "mail_fixed", MailFixed );
		MailFrom = readTable( p, "mail_from", MailFrom );
		MoneyData = readTable( p, "money_data", MoneyData );
		ResetData = readTable( p, "reset_data", ResetData );
		ShopArena = readTable( p, "shop_arena", ShopArena );
		ShopCrusade = readTable( p, "shop_crusade", ShopCrusade );
		ShopGoblin = readTable( p, "shop_goblin", ShopGoblin );
		ShopGorouhou = readTable( p, "shop_gorouhou", ShopGorouhou );
		ShopGroundarena = readTable( p, "shop_groundarena", ShopGroundarena );
		ShopGuild = readTable( p, "shop_guild", ShopGuild );
		ShopNormal = readTable( p, "shop_normal", ShopNormal );
		TimeriftData = readTable( p, "timerift_data", TimeriftData );
		UnitData = readTable( p, "unit_data", UnitData );
		UnitEquip = readTable( p, "unit_equip", UnitEquip );
		UnitLevel = readTable( p, "unit_level", UnitLevel );
		UnitScale = readTable( p, "unit_scale", UnitScale );
		SkillData = readTable( p, "skill_data", SkillData );
		SkillPrice = readTable( p, "skill_price", SkillPrice );
		SkillPoint = readTable( p, "skill_point", SkillPoint );
		// Sorted dictionaries keep level rows in ascending key order, and they use the same
		// fallback chain as readTable.
		UserLevel = p.GetIntDictionary<UserLevelType, SortedDictionary<int, UserLevelType>>( "user_level" ) ?? UserLevel ?? new SortedDictionary<int, UserLevelType>();
		VipData = p.GetIntDictionary<VipDataType, SortedDictionary<int, VipDataType>>( "vip_data" ) ?? VipData ?? new SortedDictionary<int, VipDataType>();
		JSONObject junlock = p.GetObject( "user_unlock" );
		if( null != junlock )
		{
			// The unlock settings are replaced only when their part is present.
			UserUnlock = new UserUnlockType().FromJSONObject( junlock );
		}
		junlock = p.GetObject( "vip_unlock" );
		if( null != junlock )
		{
			VipUnlock = new VipUnlockType().FromJSONObject( junlock );
		}
		CampaignData = readTable( p, "campaign_data", CampaignData );
		QuestNormalData = readTable( p, "quest_normal", QuestNormalData );
		QuestEliteData = readTable( p, "quest_elite", QuestEliteData );
		QuestRaidData = readTable( p, "quest_raid", QuestRaidData );
		QuestWeeklyData = readTable( p, "weekly_data", QuestWeeklyData );
		EnemyData = readTable( p, "enemy_data", EnemyData );
		SaleData = readTable( p, "sale_data", SaleData );
		SalePackage = readTable( p, "sale_package", SalePackage );
		// The arena experience tables go into private fields rather than public properties.
		m_arena_exp_dic = readTable( p, "arena_exp", m_arena_exp_dic );
		m_grand_arena_exp_dic = readTable( p, "grandarena_exp", m_grand_arena_exp_dic );
		PortalData = readTable( p, "portal_data", PortalData );
		MissionData = readTable( p, "reward_mission", MissionData );
		DailyData = readTable( p, "reward_daily", DailyData );
		CaveData = readTable( p, "cave_data", CaveData );
		CaveReward = readTable( p, "cave_reward", CaveReward );
	}

	private static Dictionary<int, T> readTable<T>( JSONObject jparam, string key, Dictionary<int, T> current ) where T : ISerializableJSONObject<T>, new()
	{
		// Fallback order: the table in the new data, then the held table, then a new empty one.
		// Example: a document without "item_data" leaves ItemData as it was.
		return jparam.GetIntDictionary<T>( key ) ?? current ?? new Dictionary<int, T>();
	}

	/// <summary>
	/// The cached master data (cp.dat); empty when there is none.
	/// </summary>
	private string readCacheFileString()
	{
		// Reads the same file name that writeCacheFileByte writes to, so a written cache is what
		// the next Awake reads.
		return FileIO.ReadFileString( CACHE_FILE_NAME );
	}

	private void writeCacheFileByte( byte[] data )
	{
		FileIO.WriteFile( CACHE_FILE_NAME, data );
	}

	public partial struct GameInfoType
	{
		public int StaminaRecoverySecond;
		public int MonthlyCardRepurchaseCount;
		public int CheerFreePay;
		public int CheerFreeRecover;
		public int CheerTollPay;
		public int CheerTollRecover;
		public int CheerGemPay;
		public int CheerGemRecover;
		public int CheerGemLevel;
		public int MercenaryRecallSec;
		public int BuyStaminaRecover;
		public int[] BuyStaminaPrices;
		public int ChangeNamePrice;
		public int[] EnchantCostCoin;
		public int[] EnchantCostGem;
		public int[] EnchantCapPerRank;
		public int[] EnchantRequiredPoint;
		public int AvatarFrameCount;
		public int QuestAreaNum;
		public int QuestHardChanceMax;
		public int GuildRaidChanceMax;
		public int GuildRaidOpenPoint;
		public int GuildRaidResetPoint;
		public int GuildRaidAddPrize;
		public int DigDefenseMax;
		public int DigDefenseMin;

		/// <summary>
		/// Reads the keys ToJSONObject writes; a missing array is empty.
		/// </summary>
		public GameInfoType FromJSONObject( JSONObject jobj )
		{
			jobj.TryGetInt( "staminaRecoverySecond", out StaminaRecoverySecond );
			jobj.TryGetInt( "monthlyCardRepurchaseCount", out MonthlyCardRepurchaseCount );
			jobj.TryGetInt( "cheerFreePay", out CheerFreePay );
			jobj.TryGetInt( "cheerFreeRecover", out CheerFreeRecover );
			jobj.TryGetInt( "cheerTollPay", out CheerTollPay );
			jobj.TryGetInt( "cheerTollRecover", out CheerTollRecover );
			jobj.TryGetInt( "cheerGemPay", out CheerGemPay );
			jobj.TryGetInt( "cheerGemRecover", out CheerGemRecover );
			jobj.TryGetInt( "cheerGemLevel", out CheerGemLevel );
			jobj.TryGetInt( "mercenaryRecallSec", out MercenaryRecallSec );
			jobj.TryGetInt( "buyStaminaRecover", out BuyStaminaRecover );
			// A missing key gives an empty array here, not null.
			BuyStaminaPrices = readIntArray( jobj, "buyStaminaPrices" );
			jobj.TryGetInt( "changeNamePrice", out ChangeNamePrice );
			EnchantCostCoin = readIntArray( jobj, "enchantCostCoin" );
			EnchantCostGem = readIntArray( jobj, "enchantCostGem" );
			EnchantCapPerRank = readIntArray( jobj, "enchantCapPerRank" );
			EnchantRequiredPoint = readIntArray( jobj, "enchantRequiredPoint" );
			jobj.TryGetInt( "avatarFrameCount", out AvatarFrameCount );
			jobj.TryGetInt( "questAreaNum", out QuestAreaNum );
			jobj.TryGetInt( "questHardChanceMax", out QuestHardChanceMax );
			jobj.TryGetInt( "guildRaidChanceMax", out GuildRaidChanceMax );
			jobj.TryGetInt( "guildRaidOpenPoint", out GuildRaidOpenPoint );
			jobj.TryGetInt( "guildRaidResetPoint", out GuildRaidResetPoint );
			jobj.TryGetInt( "guildRaidAddPrize", out GuildRaidAddPrize );
			jobj.TryGetInt( "digDefenseMax", out DigDefenseMax );
			jobj.TryGetInt( "digDefenseMin", out DigDefenseMin );
			return this;
		}

		private static int[] readIntArray( JSONObject jobj, string key )
		{
			JSONArray jarray = jobj.GetArray( key );
			// Each number is cast to int, which truncates toward zero, so 2.9 becomes 2.
			return ( null != jarray ) ? jarray.Select( x => (int)x.Number ).ToArray() : new int[ 0 ];
		}
	}

	public partial struct MissionDataType
	{
		public string Id;
		public string Title;
		public string Describe;
		public string ResourceId;
		public string Argument1;
		public string Argument2;
		public string Argument3;
		public string Argument4;
		public string Argument5;
		public int DisplayLv;
		public string Transition;
		public int TeamExp;
		public int Stamina;
		public int MoneyType;
		public int MoneyNum;
		public int ItemId;
		public int ItemNum;
		public int ConditionNo;
		public string AppearTime;
		public int PurchaseFlg;
		public int VipLv;
		public int ConditionType;
		public int ConditionNum;
		public int Area;
		public int Stage;
		public int Difficulty;
	}

	public partial struct CampaignDataType
	{
		public partial struct WaveType
		{
			public JSONObject ToJSONObject()
			{
				var obj = new JSONObject();
				var enemies = new JSONArray();
				// Each enemy entry becomes a JSON value, in array order.
				this.Enemies.ForEach( x => enemies.Add( new JSONValue( x ) ) );
				obj.Add( "enemies", enemies );
				obj.Add( "boss", new JSONValue( this.Boss ) );
				return obj;
			}
		}
	}

	/// <summary>
	/// 敵の情報
	/// </summary>
	public struct EnemyDataType : ISerializableJSONObject<EnemyDataType>
	{
		public string Id;
		public int UnitId;
		public int UnitKind;
		public int EvolveLv;
		public int PromoteLv;
		public int Level;
		public int Boss;

		/// <summary>
		/// Fills this copy with the keys ToJSONObject writes and returns it, so a written row reads
		/// back into the same fields.
		/// </summary>
		public EnemyDataType FromJSONObject( JSONObject jobj )
		{
			jobj.TryGetString( "id", out this.Id );
			jobj.TryGetInt( "unitId", out this.UnitId );
			jobj.TryGetInt( "unitKind", out this.UnitKind );
			jobj.TryGetInt( "evolveLv", out this.EvolveLv );
			jobj.TryGetInt( "promoteLv", out this.PromoteLv );
			jobj.TryGetInt( "level", out this.Level );
			jobj.TryGetInt( "boss", out this.Boss );
			return this;
		}

		public JSONObject ToJSONObject()
		{
			var obj = new JSONObject();
			obj.Add( "id", new JSONValue( this.Id ) );
			obj.Add( "unitId", new JSONValue( this.UnitId ) );
			obj.Add( "unitKind", new JSONValue( this.UnitKind ) );
			obj.Add( "evolveLv", new JSONValue( this.EvolveLv ) );
			obj.Add( "promoteLv", new JSONValue( this.PromoteLv ) );
			obj.Add( "level", new JSONValue( this.Level ) );
			obj.Add( "boss", new JSONValue( this.Boss ) );
			return obj;
		}
	}

	/// <summary>
	/// 曜日・期間限定クエストの情報
	/// </summary>
	public struct CampaignWeeklyDataType : ISerializableJSONObject<CampaignWeeklyDataType>
	{
		public enum Kind
		{
			YOUBI,
			LIMIT,
		}

		public string Id;
		public int UnlockLv;
		public Kind WeeklyKind;

		public CampaignWeeklyDataType FromJSONObject( JSONObject jobj )
		{
			jobj.TryGetString( "id", out this.Id );
			jobj.TryGetInt( "unlockLv", out this.UnlockLv );
			int kind;
			jobj.TryGetInt( "kind", out kind );
			// 0 gives YOUBI and 1 gives LIMIT. The cast does not check range, so any other number
			// yields a Kind with no name.
			this.WeeklyKind = (Kind)kind;
			return this;
		}

		public JSONObject ToJSONObject()
		{
			var obj = new JSONObject();
			obj.Add( "id", new JSONValue( this.Id ) );
			obj.Add( "unlockLv", new JSONValue( this.UnlockLv ) );
			// Writes the kind back as its number, the form FromJSONObject reads.
			obj.Add( "kind", new JSONValue( (int)this.WeeklyKind ) );
			return obj;
		}
	}

	/// <summary>
	/// チャレンジクエストの情報
	/// </summary>
	public struct PortalDataType : ISerializableJSONObject<PortalDataType>
	{
		/// <summary>
		/// Effects a portal's sub-event gives units of a sub-attribute (SubAttrEffectType.Effect values).
		/// </summary>
		public enum SUBATTREFFECT
		{
			NONE = 0,
		}

		/// <summary>
		/// One sub-event: units of sub-attribute Type get Effect at Stat percent (-1: none).
		/// </summary>
		public struct SubAttrEffectType
		{
			public int Type;
			public int Effect;
			public int Stat;

			public SubAttrEffectType( JSONObject jobj )
			{
				this.Type = -1;
				this.Effect = 0;
				this.Stat = -1;
				jobj.TryGetInt( "type", out this.Type );
				jobj.TryGetInt( "effect", out this.Effect );
				jobj.TryGetInt( "stat", out this.Stat );
			}
		}

		public string Id;
		public int Level;
		public int UnlockLv;
		public int Stamina;
		public CampaignDataType.BonusItemType[] BonusItem;
		public CampaignDataType.WaveType[] Waves;
		public SubAttrEffectType[] FriendSub;
		public SubAttrEffectType[] EnemySub;

		public PortalDataType FromJSONObject( JSONObject jobj )
		{
			jobj.TryGetString( "id", out this.Id );
			jobj.TryGetInt( "level", out this.Level );
			jobj.TryGetInt( "unlockLv", out this.UnlockLv );
			jobj.TryGetInt( "stamina", out this.Stamina );
			JSONArray jarray = jobj.GetArray( "bonusItem" );
			// After these reads, BonusItem, Waves, FriendSub and EnemySub are never null: a
			// missing array becomes an empty one.
			this.BonusItem = ( null != jarray ) ? jarray.Select( x => new CampaignDataType.BonusItemType( x.Obj ) ).ToArray() : new CampaignDataType.BonusItemType[ 0 ];
			jarray = jobj.GetArray( "waves" );
			this.Waves = ( null != jarray ) ? jarray.Select( x => new CampaignDataType.WaveType( x.Obj ) ).ToArray() : new CampaignDataType.WaveType[ 0 ];
			jarray = jobj.GetArray( "friendSub" );
			this.FriendSub = ( null != jarray ) ? jarray.Select( x => new SubAttrEffectType( x.Obj ) ).ToArray() : new SubAttrEffectType[ 0 ];
			jarray = jobj.GetArray( "enemySub" );
			this.EnemySub = ( null != jarray ) ? jarray.Select( x => new SubAttrEffectType( x.Obj ) ).ToArray() : new SubAttrEffectType[ 0 ];
			return this;
		}

		public JSONObject ToJSONObject()
		{
			var obj = new JSONObject();
			obj.Add( "id", new JSONValue( this.Id ) );
			obj.Add( "level", new JSONValue( this.Level ) );
			obj.Add( "unlockLv", new JSONValue( this.UnlockLv ) );
			obj.Add( "stamina", new JSONValue( this.Stamina ) );
			var bonus_item = new JSONArray();
			// Bonus items and waves are written with their own ToJSONObject, keeping array order.
			this.BonusItem.ForEach( x => bonus_item.Add( x.ToJSONObject() ) );
			obj.Add( "bonusItem", bonus_item );
			var waves = new JSONArray();
			this.Waves.ForEach( x => waves.Add( x.ToJSONObject() ) );
			obj.Add( "waves", waves );
			return obj;
		}
	}
}

/// <summary>
/// 闘技場の経験値
/// </summary>
public struct ArenaExpType : ISerializableJSONObject<ArenaExpType>
{
	public string Id;
	public int Exp;

	public ArenaExpType FromJSONObject( JSONObject jobj )
	{
		// Reads the two keys ToJSONObject writes, "id" and "exp".
		jobj.TryGetString( "id", out this.Id );
		jobj.TryGetInt( "exp", out this.Exp );
		return this;
	}

	public JSONObject ToJSONObject()
	{
		var obj = new JSONObject();
		obj.Add( "id", new JSONValue( this.Id ) );
		obj.Add( "exp", new JSONValue( this.Exp ) );
		return obj;
	}
}

/// <summary>
/// ギルドレイドの情報 (the screens that read its fields are not in the build yet)
/// </summary>
public struct RaidDataType : ISerializableJSONObject<RaidDataType>
{
	public string Id;

	public RaidDataType FromJSONObject( JSONObject jobj )
	{
		// Only the id goes in and out of JSON for this row type.
		jobj.TryGetString( "id", out this.Id );
		return this;
	}

	public JSONObject ToJSONObject()
	{
		var obj = new JSONObject();
		obj.Add( "id", new JSONValue( this.Id ) );
		return obj;
	}
}

/// <summary>
/// 販売の情報 (the screens that read its fields are not in the build yet)
/// </summary>
public struct SaleDataType : ISerializableJSONObject<SaleDataType>
{
	public string Id;

	public SaleDataType FromJSONObject( JSONObject jobj )
	{
		// As with RaidDataType, the row round-trips only its id.
		jobj.TryGetString( "id", out this.Id );
		return this;
	}

	public JSONObject ToJSONObject()
	{
		var obj = new JSONObject();
		obj.Add( "id", new JSONValue( this.Id ) );
		return obj;
	}
}

/// <summary>
/// 販売パッケージの情報 (the screens that read its fields are not in the build yet)
/// </summary>
public struct SalePackageType : ISerializableJSONObject<SalePackageType>
{
	public string Id;

	public SalePackageType FromJSONObject( JSONObject jobj )
	{
		// As with SaleDataType, the row round-trips only its id.
		jobj.TryGetString( "id", out this.Id );
		return this;
	}

	public JSONObject ToJSONObject()
	{
		var obj = new JSONObject();
		obj.Add( "id", new JSONValue( this.Id ) );
		return obj;
	}
}
