/*
 * Holds constant game tables as structs nested in GameConstParameter, each converting between its
 * fields and a JSONObject through ISerializableJSONObject. FromJSONObject reads named keys into
 * the struct's own fields and returns a copy of the mutated instance. ToJSONObject writes the same
 * keys back, so the two methods must be kept in step. The two unlock tables parse numeric string
 * keys and use int.MaxValue as the level of any entry that has none; one stores them in a
 * dictionary keyed by enum, the other in an array indexed by enum value. Campaign stage data nests
 * bonus items, a chest item, a map coordinate and enemy waves, each read by its own constructor
 * from a sub-object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalmeria.Arrow.Utility.Lib.JSON;
using Dalmeria.Arrow.Utility.Linq.ForEach;
using Boomlagoon.JSON;

//ゲームの定数情報
public partial class GameConstParameter : MonoBehaviour
{
	/// <summary>
	/// Price row read from and written to JSON under the keys id, skill1 to skill4 and price; the
	/// two methods use the same key set, so a field added to one must be added to the other for a
	/// round trip to keep it.
	/// </summary>
	public struct SkillPriceType: ISerializableJSONObject<SkillPriceType>
    {
        public string Id;
        public int Skill1;
        public int Skill2;
        public int Skill3;
        public int Skill4;
        public int Price;
        
        /// <summary>
        /// Every field is passed as an out argument, so the language guarantees each one is
        /// overwritten by the call; the struct is mutated in place and a copy of it is returned, so
        /// the receiver and the return value hold the same data.
        /// </summary>
        public SkillPriceType FromJSONObject( JSONObject jobj )
        {
            jobj.TryGetString( "id", out this.Id );
            jobj.TryGetInt( "skill1", out this.Skill1 );
            jobj.TryGetInt( "skill2", out this.Skill2 );
            jobj.TryGetInt( "skill3", out this.Skill3 );
            jobj.TryGetInt( "skill4", out this.Skill4 );
            jobj.TryGetInt( "price", out this.Price );
            return this;
        }
        
        public JSONObject ToJSONObject()
        {
            var obj = new JSONObject();
            obj.Add( "id", new JSONValue( this.Id ) );
            obj.Add( "skill1", new JSONValue( this.Skill1 ) );
            obj.Add( "skill2", new JSONValue( this.Skill2 ) );
            obj.Add( "skill3", new JSONValue( this.Skill3 ) );
            obj.Add( "skill4", new JSONValue( this.Skill4 ) );
            obj.Add( "price", new JSONValue( this.Price ) );
            return obj;
        }
	}

	// どれだけ寄付するとどれだけスキルポイントを得られるか
	public struct SkillPointType : ISerializableJSONObject<SkillPointType>
    {
        public string Id;
        public int Gems;
        public int Coef;
        
        /// <summary>
        /// Reads id, gems and coef the same way as SkillPriceType, overwriting every field and
        /// returning a copy of the mutated instance.
        /// </summary>
        public SkillPointType FromJSONObject( JSONObject jobj )
        {
            jobj.TryGetString( "id", out this.Id );
            jobj.TryGetInt( "gems", out this.Gems );
            jobj.TryGetInt( "coef", out this.Coef );
            return this;
        }
        
        public JSONObject ToJSONObject()
        {
            var obj = new JSONObject();
            obj.Add( "id", new JSONValue( this.Id ) );
            obj.Add( "gems", new JSONValue( this.Gems ) );
            obj.Add( "coef", new JSONValue( this.Coef ) );
            return obj;
        }
	}
	
	// ユーザーのレベルベース情報
	public struct UserLevelType : ISerializableJSONObject<UserLevelType>
    {
        public int Level;
        public int Exp;
        public int LevelCap;
        public int StaminaRecovery;

        /// <summary>
        /// The keys are the camelCase forms of the field names, levelCap and staminaRecovery
        /// included, and ToJSONObject writes the same spellings.
        /// </summary>
        public UserLevelType FromJSONObject( JSONObject jobj )
        {
            jobj.TryGetInt( "level", out this.Level );
            jobj.TryGetInt( "exp", out this.Exp );
            jobj.TryGetInt( "levelCap", out this.LevelCap );
            jobj.TryGetInt( "staminaRecovery", out this.StaminaRecovery );
            return this;
        }
        
        public JSONObject ToJSONObject()
        {
            var obj = new JSONObject();
            obj.Add( "level", new JSONValue( this.Level ) );
            obj.Add( "exp", new JSONValue( this.Exp ) );
            obj.Add( "levelCap", new JSONValue( this.LevelCap ) );
            obj.Add( "staminaRecovery", new JSONValue( this.StaminaRecovery ) );
            return obj;
        }
	}
	/// <summary>
	/// Maps each unlockable feature to a level, with int.MaxValue standing for an entry that
	/// carried no level.
	/// </summary>
	public struct UserUnlockType : ISerializableJSONObject<UserUnlockType>
    {
        public Dictionary<UserUnlockIndex, int> Unlocks;
        
        public UserUnlockType FromJSONObject( JSONObject jobj )
        {
            // Each JSON key must be a decimal integer string, since int.Parse throws
            // FormatException otherwise; the number is cast to UserUnlockIndex with no range
            // check, so a key such as 2, which has no enum member, still becomes a dictionary key.
            // Keys 4 and 04 parse to the same value and make ToDictionary throw ArgumentException
            // for the duplicate.
            this.Unlocks = jobj.ToDictionary(
					x => ( UserUnlockIndex )(int.Parse(x.Key)),
					x => {
						// Level starts at int.MaxValue, so an entry whose value is not a JSON
						// object, for example a bare number, ends up with that level.
						int level = int.MaxValue;
						if( x.Value.Type == JSONValueType.Object ){
							x.Value.Obj.TryGetInt( "level", out level, int.MaxValue );
						}
						return level;
					}
				);
            return this;
        }
        
        /// <summary>
        /// Unlocks must have been filled by FromJSONObject or ServerResponseEmulation first, or the
        /// foreach throws NullReferenceException. Each entry becomes an object with no, an empty
        /// name and level, keyed by the enum's integer as a string; FromJSONObject reads back only
        /// the key and level, so no and name play no part on the way in.
        /// </summary>
        public JSONObject ToJSONObject()
        {
			var root = new JSONObject();
			foreach( var item in this.Unlocks ){
				var obj = new JSONObject();
				obj.Add( "no", ((int)item.Key).ToString() );
				obj.Add( "name", "" );
				obj.Add( "level", item.Value );
				root.Add( ((int)item.Key).ToString(), obj );
			}
			return root;
        }
        
        // fake emulate
        public void ServerResponseEmulation()
        {
            // Replaces any existing table with one entry per defined enum member, ten in all, each
            // at int.MaxValue; key 2 never appears because the enum defines no member for it.
            this.Unlocks = new Dictionary<UserUnlockIndex, int>();
            foreach (var i in System.Enum.GetValues( typeof( UserUnlockIndex ) ))
            {
            	this.Unlocks.Add( (UserUnlockIndex)i, int.MaxValue );
            }
		}
    	
		/// <summary>
		/// Members carry explicit values because they are the numeric JSON keys, which start at 1
		/// and skip 2.
		/// </summary>
		public enum UserUnlockIndex{
			//1:ARENA,
			ARENA = 1,
			//3:EXCHANGE
			EXCHANGE = 3,
			//4:メインクエストダンジョン,
			DUNGEON = 4,
			//5:UPDATEへの入り口がアンロック,
			UPGRADE = 5,
			//6:強化フォースが使用可能,
			TRAINING = 6,
			//7:十字軍が開始,
			CRUSADE = 7,
			//8:膨張ギルドが開始,
			GUILD = 8,
			//9:採掘ダンジョンへの入り口がアンロック,
			EXCAVATE = 9,
			//10:期間限定クエストへの入り口がアンロック,
			LIMITED_QUEST = 10,
			//グランドバトルへの入口がアンロック
			GROUND_ARENA = 11,
		}
	}
	/// <summary>
	/// VIP tier row; each field maps to the camelCase key of the same name in both directions, so
	/// adding a field means adding a line to both FromJSONObject and ToJSONObject.
	/// </summary>
	public struct VipDataType : ISerializableJSONObject<VipDataType>
    {
        public int Vip;
        public int Gem;
        public int Point;
        public int SkipTicketMax;
        public int StaminaBuyMax;
        public int MoneyBuyMax;
        public int ChanceBuyMax;
        public int ArenaTicketBuyMax;
        public int ArandArenaBuyMax;
        public int SkillPoint;
        public int RaidClearPlusCoinRate;
        public int RaidMikeCoinRateTime;
        public int GuildRespectMax;
        public int RentalUnitMax;
        public int CrusadeChanceMax;
        public int CrusadePlusCoinRate;
        public int BonusGem;
        
        public VipDataType FromJSONObject( JSONObject jobj )
        {
            jobj.TryGetInt( "vip", out this.Vip );
            jobj.TryGetInt( "gem", out this.Gem );
            jobj.TryGetInt( "point", out this.Point );
            jobj.TryGetInt( "skipTicketMax", out this.SkipTicketMax );
            jobj.TryGetInt( "staminaBuyMax", out this.StaminaBuyMax );
            jobj.TryGetInt( "moneyBuyMax", out this.MoneyBuyMax );
            jobj.TryGetInt( "chanceBuyMax", out this.ChanceBuyMax );
            jobj.TryGetInt( "arenaTicketBuyMax", out this.ArenaTicketBuyMax );
            jobj.TryGetInt( "arandArenaBuyMax", out this.ArandArenaBuyMax );
            jobj.TryGetInt( "skillPoint", out this.SkillPoint );
            jobj.TryGetInt( "raidClearPlusCoinRate", out this.RaidClearPlusCoinRate );
            jobj.TryGetInt( "raidMikeCoinRateTime", out this.RaidMikeCoinRateTime );
            jobj.TryGetInt( "guildRespectMax", out this.GuildRespectMax );
            jobj.TryGetInt( "rentalUnitMax", out this.RentalUnitMax );
            jobj.TryGetInt( "crusadeChanceMax", out this.CrusadeChanceMax );
            jobj.TryGetInt( "crusadePlusCoinRate", out this.CrusadePlusCoinRate );
            jobj.TryGetInt( "bonusGem", out this.BonusGem );
            return this;
        }
        
        public JSONObject ToJSONObject()
        {
            var obj = new JSONObject();
            obj.Add( "vip", new JSONValue( this.Vip ) );
            obj.Add( "gem", new JSONValue( this.Gem ) );
            obj.Add( "point", new JSONValue( this.Point ) );
            obj.Add( "skipTicketMax", new JSONValue( this.SkipTicketMax ) );
            obj.Add( "staminaBuyMax", new JSONValue( this.StaminaBuyMax ) );
            obj.Add( "moneyBuyMax", new JSONValue( this.MoneyBuyMax ) );
            obj.Add( "chanceBuyMax", new JSONValue( this.ChanceBuyMax ) );
            obj.Add( "arenaTicketBuyMax", new JSONValue( this.ArenaTicketBuyMax ) );
            obj.Add( "arandArenaBuyMax", new JSONValue( this.ArandArenaBuyMax ) );
            obj.Add( "skillPoint", new JSONValue( this.SkillPoint ) );
            obj.Add( "raidClearPlusCoinRate", new JSONValue( this.RaidClearPlusCoinRate ) );
            obj.Add( "raidMikeCoinRateTime", new JSONValue( this.RaidMikeCoinRateTime ) );
            obj.Add( "guildRespectMax", new JSONValue( this.GuildRespectMax ) );
            obj.Add( "rentalUnitMax", new JSONValue( this.RentalUnitMax ) );
            obj.Add( "crusadeChanceMax", new JSONValue( this.CrusadeChanceMax ) );
            obj.Add( "crusadePlusCoinRate", new JSONValue( this.CrusadePlusCoinRate ) );
            obj.Add( "bonusGem", new JSONValue( this.BonusGem ) );
            return obj;
        }
	}
	
	/// <summary>
	/// Unlock levels held in an array indexed directly by VipUnlockIndex value, with int.MaxValue
	/// in any slot that has no level.
	/// </summary>
	public struct VipUnlockType : ISerializableJSONObject<VipUnlockType>
    {
    	public int[] Unlocks;
		
		public VipUnlockType FromJSONObject ( JSONObject jobj)
		{
			// Same key and level parsing as UserUnlockType, but keys stay plain integers; they
			// must be non-negative because they are used as array indexes below.
			var unlocks = jobj.ToDictionary(
					x => int.Parse(x.Key),
					x => {
						int level = int.MaxValue;
						if( x.Value.Type == JSONValueType.Object ){
							x.Value.Obj.TryGetInt( "level", out level, int.MaxValue );
						}
						return level;
					}
				);
			// The array is sized to hold both the largest key and every VipUnlockIndex member, and
			// is pre-filled with int.MaxValue. For keys 0 to 5 the length is max(6, 12) = 12,
			// leaving slots 6 to 11 at int.MaxValue; for a largest key of 15 it is max(16, 12) =
			// 16. An empty object makes Max throw InvalidOperationException.
			this.Unlocks = Enumerable.Repeat( int.MaxValue, Mathf.Max (unlocks.Select(x=>x.Key).Max() + 1, System.Enum.GetNames(typeof(VipUnlockIndex)).Length)).ToArray();
			// Only slots named in the JSON are overwritten; a negative key would throw
			// IndexOutOfRangeException here.
			foreach (var unlock in unlocks)
			{
				this.Unlocks[unlock.Key] = unlock.Value;
			}
			return this;
		}
		
		public JSONObject ToJSONObject ()
		{
			var obj = new JSONObject ();
			// Writes every slot, filler ones included, so after a round trip the table has at
			// least twelve entries, each keyed by its index as a string.
			for(int i = 0, max = this.Unlocks.Length; i < max; i++){
				var o = new JSONObject();
				o.Add("no", i.ToString());
				o.Add("name", string.Empty);
				o.Add("level", this.Unlocks[i]);
				obj.Add (i.ToString(), o);
			}
			return obj;
		}
		
		/// <summary>
		/// Members take the default values 0 to 11 in order, and those values are the array indexes
		/// into Unlocks, so inserting a member in the middle shifts every later index.
		/// </summary>
		public enum VipUnlockIndex{
			//0:NONE,
			NONE,
			//1:BATTLE_SKIP_1,
			BATTLE_SKIP_1,
			//2:SKILL_RECOVERY,
			SKILL_RECOVERY,
			//3:ARENA_COOL_DOWN,
			ARENA_COOL_DOWN,
			//4:GRANDARENA_COOL_DOWN,
			GRANDARENA_COOL_DOWN,
			//5:BATTLE_SKIP_10,
			BATTLE_SKIP_10,
			//6:OCCUPY_CAVE_4,
			OCCUPY_CAVE_4,
			//7:ENCHANT_MAX,
			ENCHANT_MAX,
			//8:GOBLIN_SHOP,
			GOBLIN_SHOP,
			//9:GUILD_RESPECT_BY_GEM,
			GUILD_RESPECT_BY_GEM,
			//10:GODFATHER_SHOP,
			GODFATHER_SHOP,
			//11:GEM_CHEST_BUY_COIN,
			GEM_CHEST_BUY_COIN,
		};
    }
    
    //キャンペーンの情報
	public partial struct CampaignDataType : ISerializableJSONObject<CampaignDataType>
    {
    	public string Id;				// 識別子
    	public int Kind;				// キャンペーン種別
    	public int Area;				// 属ナンバー
    	public int Stage;				// ステージナンバー
    	public int StageType;			// ステージタイプ
    	public int UnlockLv;			// ユーザーレベル制限
    	public int Stamina;				// スタミナ
    	public int TeamExp;				// 譌ーム経験VALUE
    	public int HeroExp;				// ヒーロー経験VALUE
    	public int Money;
    	public BonusItemType[] BonusItem;	// アイテム情報
    	public ChestItemType ChestItem;	// アイテム情報
    	public CoordinateType Coordinate;	// マップ上座標
    	public int MapBaseColor;		// マップ上のタイルの基礎色
    	public int ScenarioId;			// 戦闘に入る前で再生されるシナリオID。未設定時は-1

    	public WaveType[] Waves;		// ウエーブ情報

		/// <summary>
		/// Optional keys fall back to fixed values when absent: StageType to 0, BonusItem to null,
		/// ChestItem to id -1 with count 0, Coordinate to the zero vector with an empty image id,
		/// and ScenarioId to -1.
		/// </summary>
		public CampaignDataType FromJSONObject( JSONObject jobj )
        {
        	jobj.TryGetString( "id", out this.Id );
			jobj.TryGetInt( "kind", out this.Kind );
			jobj.TryGetInt( "area", out this.Area );
			jobj.TryGetInt( "stage", out this.Stage );
			if( jobj.ContainsKey( "stageType" ) ){
				jobj.TryGetInt( "stageType", out this.StageType );
			} else {
				this.StageType = 0;
			}
			jobj.TryGetInt( "unlockLv", out this.UnlockLv );
			jobj.TryGetInt( "stamina", out this.Stamina );
			jobj.TryGetInt( "teamExp", out this.TeamExp );
			jobj.TryGetInt( "heroExp", out this.HeroExp );
			jobj.TryGetInt( "money", out this.Money );
			// When bonusItem is absent the field ends up null; each array element is read through
			// its Obj, so the elements are expected to be JSON objects.
			this.BonusItem = jobj.ContainsKey( "bonusItem" ) ? jobj.GetArray( "bonusItem" ).Select( x=>new BonusItemType(x.Obj) ).ToArray() : (BonusItem = null);
			this.ChestItem = jobj.ContainsKey( "chestItem" ) ? new ChestItemType( jobj.GetObject( "chestItem" ) ) : ( new ChestItemType(-1,0) );
			this.Coordinate = jobj.ContainsKey( "coordinate" ) ? new CoordinateType( jobj.GetObject( "coordinate" ) ) : ( new CoordinateType( Vector2.zero, string.Empty) );
			if( jobj.ContainsKey( "scenarioId" ) ){
				jobj.TryGetInt( "scenarioId", out this.ScenarioId );
			} else {
				this.ScenarioId = -1;
			}
			// Unlike the keys above, waves has no ContainsKey branch, so the code relies on a
			// waves array being present; each element becomes a WaveType built from its object.
			JSONArray waves;
			jobj.TryGetArray( "waves", out waves );
			this.Waves = waves.Select( x=>new WaveType( x.Obj ) ).ToArray();
			jobj.TryGetInt( "mapBaseColor", out this.MapBaseColor );
            return this;
		}
        
		/// <summary>
		/// Writes every field, stageType and scenarioId included with their fallback values, so a
		/// re-read restores the same values directly; the wave list is built in a local named
		/// enemies but stored under the waves key.
		/// </summary>
		public JSONObject ToJSONObject()
        {
        	var obj = new JSONObject();
        	obj.Add( "id", new JSONValue( this.Id ) );
			obj.Add( "kind", new JSONValue( this.Kind ) );
			obj.Add( "area", new JSONValue( this.Area ) );
			obj.Add( "stage", new JSONValue( this.Stage ) );
			obj.Add( "stageType", new JSONValue( this.StageType ) );
			obj.Add( "unlockLv", new JSONValue( this.UnlockLv ) );
			obj.Add( "stamina", new JSONValue( this.Stamina ) );
			obj.Add( "teamExp", new JSONValue( this.TeamExp ) );
			obj.Add( "heroExp", new JSONValue( this.HeroExp ) );
			obj.Add( "money", new JSONValue( this.Money ) );
			var bonus_item = new JSONArray();
			this.BonusItem.ForEach( x=>bonus_item.Add( x.ToJSONObject() ) );
			obj.Add( "bonusItem", bonus_item );
			obj.Add( "chestItem", this.ChestItem.ToJSONObject() );
			obj.Add( "coordinate", this.Coordinate.ToJSONObject() );
			obj.Add( "scenarioId", new JSONValue( this.ScenarioId ) );
			var enemies = new JSONArray();
			this.Waves.ForEach( x=>enemies.Add( x.ToJSONObject() ) );
			obj.Add( "waves", enemies );
			obj.Add( "mapBaseColor", new JSONValue( this.MapBaseColor ) );
			return obj;
		}
		
		/// <summary>
		/// Bonus entry read from an object with id, num and rate; the constructor assigns all three
		/// through out arguments, which meets the rule that a struct constructor must set every
		/// field.
		/// </summary>
		public struct BonusItemType{
			public int Id;
			public int Num;
			public int Rate;
			public BonusItemType( JSONObject jobj ){
				jobj.TryGetInt( "id", out this.Id );
				jobj.TryGetInt( "num", out this.Num );
				jobj.TryGetInt( "rate", out this.Rate );
			}
			public JSONObject ToJSONObject()
			{
				var obj = new JSONObject();
				obj.Add( "id", new JSONValue(this.Id) );
				obj.Add( "num", new JSONValue(this.Num) );
				obj.Add( "rate", new JSONValue(this.Rate) );
				return obj;
			}
			
		}
		
		/// <summary>
		/// Chest reward with an item id and count; the JSON constructor reads id and num, and
		/// ToJSONObject writes the same keys.
		/// </summary>
		public struct ChestItemType{
			public int Id;
			public int Num;
			public ChestItemType( JSONObject jobj ){
				jobj.TryGetInt( "id", out this.Id );
				jobj.TryGetInt( "num", out this.Num );
			}
			/// <summary>
			/// Used by CampaignDataType for the no-chest fallback of id -1 and count 0.
			/// </summary>
			public ChestItemType( int id, int num ){
				this.Id = id;
				this.Num = num;
			}
			public JSONObject ToJSONObject()
			{
				var obj = new JSONObject();
				obj.Add( "id", new JSONValue(this.Id) );
				obj.Add( "num", new JSONValue(this.Num) );
				return obj;
			}
		}
		
		/// <summary>
		/// Map position and image id for a stage; the vector is stored as two separate float keys,
		/// axisX and axisY, rather than as a nested object.
		/// </summary>
		public struct CoordinateType {
			public Vector2 Axis;	// 座標軸
			public string ImageId;	// 画像ファイル名識別子
			public CoordinateType( JSONObject jobj ){
				// TryGetFloat writes straight into the vector's components, which works because
				// Axis is a field of this struct and Vector2's x and y are fields.
				jobj.TryGetFloat( "axisX", out this.Axis.x );
				jobj.TryGetFloat( "axisY", out this.Axis.y );
				jobj.TryGetString( "imageId", out this.ImageId );
			}
			public CoordinateType( Vector2 axis, string image_id ){
				this.Axis = axis;
				this.ImageId = image_id;
			}
			public JSONObject ToJSONObject()
			{
				var obj = new JSONObject();
				obj.Add( "axisX", new JSONValue(this.Axis.x) );
				obj.Add( "axisY", new JSONValue(this.Axis.y) );
				obj.Add( "imageId", new JSONValue(this.ImageId) );
				return obj;
			}
		}
		public partial struct WaveType {
			public int[] Enemies;	// 敵IDの配列
			public int Boss;		// ボスID
			/// <summary>
			/// Reads one wave: an enemies array of numbers and a boss id; as with waves in
			/// CampaignDataType, the enemies array is used without a ContainsKey check.
			/// </summary>
			public WaveType( JSONObject jobj ){
				JSONArray enemies;
				jobj.TryGetArray( "enemies", out enemies );
				// Each JSON number is cast to int, which truncates toward zero, so 12.0 becomes 12
				// and 12.9 also becomes 12.
				this.Enemies = enemies.Select( x=>(int)(x.Number) ).ToArray();
				jobj.TryGetInt( "boss", out this.Boss );
			}
		}
    }
}
