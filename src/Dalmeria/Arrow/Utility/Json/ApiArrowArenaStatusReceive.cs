/*
 * Maps the arena status payload between JSON and a tree of typed records. The top-level JSONData
 * holds cooldown, rank and power numbers, a chance block, own and defense unit lists, reward tiers
 * with their item lists, and enemy entries that each carry their own unit list. Parsing flows
 * downward: JSONData.Read calls the nested types' Parse for every object and array it finds, and
 * ToJSONObject walks the same tree back in the same key order. The outer class's ParseString and
 * ParseStringOne choose array or single-object input, and every nested type shares the static
 * helpers CastInt, CastLong and IsEmptyObject.
 */
using Boomlagoon.JSON;
using System;
using System.Collections.Generic ; // Support list type
using System.Linq;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility;

namespace Dalmeria.Arrow.Utility.Json{
public class ApiArrowArenaStatusReceive
{
    /// <summary>
    /// Set only by Parse, which replaces the list on every call; Data returns null before the first
    /// parse.
    /// </summary>
    public List<ApiArrowArenaStatusReceive.JSONData> m_data ; // json of data:
    //json accessor
    public List<ApiArrowArenaStatusReceive.JSONData> Data
    {
        get { return m_data; }
    }

    public void ParseString(string jsonString)
    {
        // The cast expects the text to begin with '['. An object payload makes DeserializeString
        // return a JSONObject, and this cast then throws InvalidCastException.
        var obj = (JSONArray)DeserializeString(jsonString);
        this.Parse(obj);
    }

    public void Parse(JSONArray json)
    {
        this.m_data = new  List<ApiArrowArenaStatusReceive.JSONData>();
        foreach (var v in json) {
            // An empty object "{}" in the array yields a null entry here, so users of Data must
            // allow for nulls.
            var t = ApiArrowArenaStatusReceive.JSONData.Parse(v.Obj);
            this.m_data.Add(t);
        }
    }

    public static ApiArrowArenaStatusReceive.JSONData ParseStringOne(string jsonString)
    {
        // Takes a single object; text starting with '[' gives a JSONArray, and this cast throws
        // InvalidCastException.
        var obj = (JSONObject)DeserializeString(jsonString);
        return ParseOne(obj);
    }

    public static ApiArrowArenaStatusReceive.JSONData ParseOne(JSONObject value) 
    {
        var val = ApiArrowArenaStatusReceive.JSONData.Parse(value);
        return val;
    }


    /// <summary>
    /// Treats an object with no keys or an array with no elements as empty; strings, numbers and
    /// other types return false. Take(1) lets the check stop after the first entry instead of
    /// counting them all. Every nested Parse uses this to return null for "{}".
    /// </summary>
    private static bool IsEmptyObject(JSONValue value)
    {
        if (value.Type == JSONValueType.Object) {
            var json = value.Obj;
            return 0 == json.Take(1).Count<KeyValuePair<string, JSONValue>>();
        } else if (value.Type == JSONValueType.Array) {
            var json = value.Array;
            return 0 == json.Length;
        } else
            return false;
    }

    static int CastInt(JSONValue json)
    {
        // A quoted value goes through Int32.Parse, so "15" gives 15 and a non-numeric string
        // throws FormatException. An unquoted number is cast from Number, so 15.7 becomes 15 by
        // truncation toward zero.
        return json.Str != null ? Int32.Parse(json.Str) : (int)json.Number;
    }

    static long CastLong(JSONValue json)
    {
        // Same rule as CastInt but with Int64.Parse, so ids beyond the int range, such as
        // "5000000000", are read whole when given as strings.
        return json.Str != null ? Int64.Parse(json.Str) : (long)json.Number;
    }

    static DateTime StringToDateTime(JSONValue json)
    {
        // Reads the value as whole seconds since the Unix epoch in UTC. For example, 3600 gives
        // one hour past midnight on the epoch day, and negative values step back before it.
        var dt = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).
            AddSeconds(CastLong(json));
        return dt;
    }

    static object DeserializeString(string jsonString)
    {
        // Leading whitespace is removed so the '[' test sees the first real character. An empty or
        // blank string leaves nothing at index 0 and throws IndexOutOfRangeException.
        jsonString = jsonString.TrimStart();

        if (jsonString[0] == '[') {
            var arrayJson = JSONArray.Parse(jsonString);
            return arrayJson;
        } else {
            var objJson = JSONObject.Parse(jsonString);
            return objJson;
        }
    }

    public class JSONData: ApiArrowInterface
    {
        public int coolDownSec ; // json of coolDownSec:PrimitiveInt
        public int coolDownGem ; // json of coolDownGem:PrimitiveInt
        public ApiArrowArenaStatusReceive.JSONDataChance chance ; // json of chance:{num:PrimitiveInt,buyNum:PrimitiveInt,buyGem:PrimitiveInt,buyMax:PrimitiveInt}
        public int rank ; // json of rank:PrimitiveInt
        public int power ; // json of power:PrimitiveInt
        public int defensePower ; // json of defensePower:PrimitiveInt
        public List<ApiArrowArenaStatusReceive.JSONDataUnitIds> unitIds ; // json of unitIds:{id:PrimitiveInt,evolveLv:PrimitiveInt,promoteLv:PrimitiveInt,level:PrimitiveInt}]
        public List<ApiArrowArenaStatusReceive.JSONDataDefenseUnitIds> defenseUnitIds ; // json of defenseUnitIds:{id:PrimitiveInt,evolveLv:PrimitiveInt,promoteLv:PrimitiveInt,level:PrimitiveInt}]
        public List<ApiArrowArenaStatusReceive.JSONDataRewards> rewards ; // json of rewards:{from:PrimitiveInt,money:PrimitiveInt,moneyArena:PrimitiveInt,gem:PrimitiveInt,items:{id:PrimitiveInt,num:PrimitiveInt}]}]
        public List<ApiArrowArenaStatusReceive.JSONDataArenaEnemies> arenaEnemies ; // json of arenaEnemies:{battleId:long,userId:long,name:string,icon:int,level:int,rank:int,power:int,guildName:string,unitIds:{id:PrimitiveInt,evolveLv:PrimitiveInt,promoteLv:PrimitiveInt,level:PrimitiveInt}}]}]
        public int guildId ; // json of guildId:PrimitiveInt


        /// <summary>
        /// Returns null for an empty object instead of a record whose fields are all left at their
        /// defaults; a non-empty object is handed to Read.
        /// </summary>
        public static ApiArrowArenaStatusReceive.JSONData Parse(JSONObject json)
        {
            if(!IsEmptyObject(json))
            {
                var t = new ApiArrowArenaStatusReceive.JSONData();
                t.Read(json);
                return t;
            }
            return null;
        }     

        public void Read(JSONObject json)
        {
            this.coolDownSec = ApiArrowArenaStatusReceive.CastInt(json["coolDownSec"]) ; // Primitive&Java base type
            this.coolDownGem = ApiArrowArenaStatusReceive.CastInt(json["coolDownGem"]) ; // Primitive&Java base type
            // The value is taken with .Obj, so "chance" is expected to be an object. An empty one
            // leaves chance null, because JSONDataChance.Parse returns null for "{}".
            this.chance = ApiArrowArenaStatusReceive.JSONDataChance.Parse(json["chance"].Obj) ; // Class or struct type
            this.rank = ApiArrowArenaStatusReceive.CastInt(json["rank"]) ; // Primitive&Java base type
            this.power = ApiArrowArenaStatusReceive.CastInt(json["power"]) ; // Primitive&Java base type
            this.defensePower = ApiArrowArenaStatusReceive.CastInt(json["defensePower"]) ; // Primitive&Java base type
            // Each list is created fresh before filling, so calling Read twice on the same record
            // replaces earlier entries rather than appending to them.
            this.unitIds = new  List<ApiArrowArenaStatusReceive.JSONDataUnitIds>();
            {
                var t = json["unitIds"].Array ;
                foreach (var v in t) {
                    // Every element is read through .Obj, so the array is expected to hold
                    // objects; an empty object element is stored as a null entry.
                    this.unitIds.Add(ApiArrowArenaStatusReceive.JSONDataUnitIds.Parse(v.Obj)) ;
                }
            }
            this.defenseUnitIds = new  List<ApiArrowArenaStatusReceive.JSONDataDefenseUnitIds>();
            {
                var t = json["defenseUnitIds"].Array ;
                foreach (var v in t) {
                    this.defenseUnitIds.Add(ApiArrowArenaStatusReceive.JSONDataDefenseUnitIds.Parse(v.Obj)) ;
                }
            }
            this.rewards = new  List<ApiArrowArenaStatusReceive.JSONDataRewards>();
            {
                var t = json["rewards"].Array ;
                foreach (var v in t) {
                    this.rewards.Add(ApiArrowArenaStatusReceive.JSONDataRewards.Parse(v.Obj)) ;
                }
            }
            this.arenaEnemies = new  List<ApiArrowArenaStatusReceive.JSONDataArenaEnemies>();
            {
                var t = json["arenaEnemies"].Array ;
                foreach (var v in t) {
                    this.arenaEnemies.Add(ApiArrowArenaStatusReceive.JSONDataArenaEnemies.Parse(v.Obj)) ;
                }
            }
            this.guildId = ApiArrowArenaStatusReceive.CastInt(json["guildId"]) ; // Primitive&Java base type
        }

        public JSONObject ToJSONObject()
        {
            var val = new JSONObject();
            // Int fields are assigned directly and stored through an implicit conversion to
            // JSONValue.
            val["coolDownSec"] = this.coolDownSec  ;
            val["coolDownGem"] = this.coolDownGem  ;
            // chance is null when it was parsed from an empty object, and this call then throws
            // NullReferenceException. The same holds for null entries in the lists below.
            val["chance"] = this.chance.ToJSONObject()  ;
            val["rank"] = this.rank  ;
            val["power"] = this.power  ;
            val["defensePower"] = this.defensePower  ;
            val["unitIds"] = new JSONArray() ;
            foreach(var v in this.unitIds)
            {
                val["unitIds"].Array.Add(v.ToJSONObject()) ;
            }
            val["defenseUnitIds"] = new JSONArray() ;
            foreach(var v in this.defenseUnitIds)
            {
                val["defenseUnitIds"].Array.Add(v.ToJSONObject()) ;
            }
            val["rewards"] = new JSONArray() ;
            foreach(var v in this.rewards)
            {
                val["rewards"].Array.Add(v.ToJSONObject()) ;
            }
            val["arenaEnemies"] = new JSONArray() ;
            foreach(var v in this.arenaEnemies)
            {
                val["arenaEnemies"].Array.Add(v.ToJSONObject()) ;
            }
            val["guildId"] = this.guildId  ;

            return val;
        }

    }
    /// <summary>
    /// Four integer counters read from the "chance" object; Parse returns null for an empty object,
    /// and Read converts each field with CastInt.
    /// </summary>
    public class JSONDataChance: ApiArrowInterface
    {
        public int num ; // json of num:PrimitiveInt
        public int buyNum ; // json of buyNum:PrimitiveInt
        public int buyGem ; // json of buyGem:PrimitiveInt
        public int buyMax ; // json of buyMax:PrimitiveInt


        public static ApiArrowArenaStatusReceive.JSONDataChance Parse(JSONObject json)
        {
            if(!IsEmptyObject(json))
            {
                var t = new ApiArrowArenaStatusReceive.JSONDataChance();
                t.Read(json);
                return t;
            }
            return null;
        }     

        public void Read(JSONObject json)
        {
            // Each key is read with CastInt, so a value given as "3" or as 3 gives 3 either way.
            this.num = ApiArrowArenaStatusReceive.CastInt(json["num"]) ; // Primitive&Java base type
            this.buyNum = ApiArrowArenaStatusReceive.CastInt(json["buyNum"]) ; // Primitive&Java base type
            this.buyGem = ApiArrowArenaStatusReceive.CastInt(json["buyGem"]) ; // Primitive&Java base type
            this.buyMax = ApiArrowArenaStatusReceive.CastInt(json["buyMax"]) ; // Primitive&Java base type
        }

        public JSONObject ToJSONObject()
        {
            var val = new JSONObject();
            val["num"] = this.num  ;
            val["buyNum"] = this.buyNum  ;
            val["buyGem"] = this.buyGem  ;
            val["buyMax"] = this.buyMax  ;

            return val;
        }

    }
    /// <summary>
    /// One entry of the player's own unit list, with id, evolveLv, promoteLv and level, all
    /// integers read with CastInt. Its shape matches JSONDataDefenseUnitIds and
    /// JSONDataArenaEnemiesUnitIds, but the three types are separate and the lists do not mix them.
    /// </summary>
    public class JSONDataUnitIds: ApiArrowInterface
    {
        public int id ; // json of id:PrimitiveInt
        public int evolveLv ; // json of evolveLv:PrimitiveInt
        public int promoteLv ; // json of promoteLv:PrimitiveInt
        public int level ; // json of level:PrimitiveInt


        /// <summary>
        /// Returns null for "{}", which is how empty array elements become null entries in unitIds.
        /// </summary>
        public static ApiArrowArenaStatusReceive.JSONDataUnitIds Parse(JSONObject json)
        {
            if(!IsEmptyObject(json))
            {
                var t = new ApiArrowArenaStatusReceive.JSONDataUnitIds();
                t.Read(json);
                return t;
            }
            return null;
        }     

        public void Read(JSONObject json)
        {
            this.id = ApiArrowArenaStatusReceive.CastInt(json["id"]) ; // Primitive&Java base type
            this.evolveLv = ApiArrowArenaStatusReceive.CastInt(json["evolveLv"]) ; // Primitive&Java base type
            this.promoteLv = ApiArrowArenaStatusReceive.CastInt(json["promoteLv"]) ; // Primitive&Java base type
            this.level = ApiArrowArenaStatusReceive.CastInt(json["level"]) ; // Primitive&Java base type
        }

        /// <summary>
        /// Writes the same four keys Read reads, so passing the result back through Parse yields
        /// equal field values; for example, id 7 and level 30 come back as 7 and 30.
        /// </summary>
        public JSONObject ToJSONObject()
        {
            var val = new JSONObject();
            val["id"] = this.id  ;
            val["evolveLv"] = this.evolveLv  ;
            val["promoteLv"] = this.promoteLv  ;
            val["level"] = this.level  ;

            return val;
        }

    }
    /// <summary>
    /// One entry of the defense unit list, with the same four integer keys as JSONDataUnitIds,
    /// parsed and written the same way.
    /// </summary>
    public class JSONDataDefenseUnitIds: ApiArrowInterface
    {
        public int id ; // json of id:PrimitiveInt
        public int evolveLv ; // json of evolveLv:PrimitiveInt
        public int promoteLv ; // json of promoteLv:PrimitiveInt
        public int level ; // json of level:PrimitiveInt


        /// <summary>
        /// An empty object gives null, which is stored as-is in defenseUnitIds.
        /// </summary>
        public static ApiArrowArenaStatusReceive.JSONDataDefenseUnitIds Parse(JSONObject json)
        {
            if(!IsEmptyObject(json))
            {
                var t = new ApiArrowArenaStatusReceive.JSONDataDefenseUnitIds();
                t.Read(json);
                return t;
            }
            return null;
        }     

        public void Read(JSONObject json)
        {
            this.id = ApiArrowArenaStatusReceive.CastInt(json["id"]) ; // Primitive&Java base type
            this.evolveLv = ApiArrowArenaStatusReceive.CastInt(json["evolveLv"]) ; // Primitive&Java base type
            this.promoteLv = ApiArrowArenaStatusReceive.CastInt(json["promoteLv"]) ; // Primitive&Java base type
            this.level = ApiArrowArenaStatusReceive.CastInt(json["level"]) ; // Primitive&Java base type
        }

        public JSONObject ToJSONObject()
        {
            var val = new JSONObject();
            val["id"] = this.id  ;
            val["evolveLv"] = this.evolveLv  ;
            val["promoteLv"] = this.promoteLv  ;
            val["level"] = this.level  ;

            return val;
        }

    }
    /// <summary>
    /// One reward tier with its from value, money, moneyArena and gem amounts plus a nested item
    /// list; Read fills the items through JSONDataRewardsItems.Parse.
    /// </summary>
    public class JSONDataRewards: ApiArrowInterface
    {
        public int from ; // json of from:PrimitiveInt
        public int money ; // json of money:PrimitiveInt
        public int moneyArena ; // json of moneyArena:PrimitiveInt
        public int gem ; // json of gem:PrimitiveInt
        public List<ApiArrowArenaStatusReceive.JSONDataRewardsItems> items ; // json of items:{id:PrimitiveInt,num:PrimitiveInt}]


        public static ApiArrowArenaStatusReceive.JSONDataRewards Parse(JSONObject json)
        {
            if(!IsEmptyObject(json))
            {
                var t = new ApiArrowArenaStatusReceive.JSONDataRewards();
                t.Read(json);
                return t;
            }
            return null;
        }     

        public void Read(JSONObject json)
        {
            this.from = ApiArrowArenaStatusReceive.CastInt(json["from"]) ; // Primitive&Java base type
            this.money = ApiArrowArenaStatusReceive.CastInt(json["money"]) ; // Primitive&Java base type
            this.moneyArena = ApiArrowArenaStatusReceive.CastInt(json["moneyArena"]) ; // Primitive&Java base type
            this.gem = ApiArrowArenaStatusReceive.CastInt(json["gem"]) ; // Primitive&Java base type
            // Replaced on each Read; an empty "items" array leaves an empty list, not null.
            this.items = new  List<ApiArrowArenaStatusReceive.JSONDataRewardsItems>();
            {
                var t = json["items"].Array ;
                foreach (var v in t) {
                    this.items.Add(ApiArrowArenaStatusReceive.JSONDataRewardsItems.Parse(v.Obj)) ;
                }
            }
        }

        public JSONObject ToJSONObject()
        {
            var val = new JSONObject();
            val["from"] = this.from  ;
            val["money"] = this.money  ;
            val["moneyArena"] = this.moneyArena  ;
            val["gem"] = this.gem  ;
            val["items"] = new JSONArray() ;
            // A null entry in items, left by an empty element object, makes v.ToJSONObject() throw
            // NullReferenceException.
            foreach(var v in this.items)
            {
                val["items"].Array.Add(v.ToJSONObject()) ;
            }

            return val;
        }

    }
    /// <summary>
    /// An id and num pair inside a reward tier, both read with CastInt.
    /// </summary>
    public class JSONDataRewardsItems: ApiArrowInterface
    {
        public int id ; // json of id:PrimitiveInt
        public int num ; // json of num:PrimitiveInt


        public static ApiArrowArenaStatusReceive.JSONDataRewardsItems Parse(JSONObject json)
        {
            if(!IsEmptyObject(json))
            {
                var t = new ApiArrowArenaStatusReceive.JSONDataRewardsItems();
                t.Read(json);
                return t;
            }
            return null;
        }     

        public void Read(JSONObject json)
        {
            // A quoted "12" and a bare 12 both give 12 here, and a fractional 12.5 is truncated to
            // 12.
            this.id = ApiArrowArenaStatusReceive.CastInt(json["id"]) ; // Primitive&Java base type
            this.num = ApiArrowArenaStatusReceive.CastInt(json["num"]) ; // Primitive&Java base type
        }

        public JSONObject ToJSONObject()
        {
            var val = new JSONObject();
            val["id"] = this.id  ;
            val["num"] = this.num  ;

            return val;
        }

    }
    /// <summary>
    /// One opponent entry with long ids, display text, integer stats and a nested unit list; it is
    /// the only type here that reads string fields.
    /// </summary>
    public class JSONDataArenaEnemies: ApiArrowInterface
    {
        public Int64 battleId ; // json of battleId:PrimitiveLong
        public Int64 userId ; // json of userId:PrimitiveLong
        public string name ; // json of name:PrimitiveString
        public int icon ; // json of icon:PrimitiveInt
        public int level ; // json of level:PrimitiveInt
        public int rank ; // json of rank:PrimitiveInt
        public int power ; // json of power:PrimitiveInt
        public string guildName ; // json of guildName:PrimitiveString
        public List<ApiArrowArenaStatusReceive.JSONDataArenaEnemiesUnitIds> unitIds ; // json of unitIds:{id:PrimitiveInt,evolveLv:PrimitiveInt,promoteLv:PrimitiveInt,level:PrimitiveInt}]


        public static ApiArrowArenaStatusReceive.JSONDataArenaEnemies Parse(JSONObject json)
        {
            if(!IsEmptyObject(json))
            {
                var t = new ApiArrowArenaStatusReceive.JSONDataArenaEnemies();
                t.Read(json);
                return t;
            }
            return null;
        }     

        public void Read(JSONObject json)
        {
            // battleId and userId go through CastLong, so values past the int range, such as
            // 3000000000, are kept whole.
            this.battleId = ApiArrowArenaStatusReceive.CastLong(json["battleId"]) ; // Primitive&Java base type
            this.userId = ApiArrowArenaStatusReceive.CastLong(json["userId"]) ; // Primitive&Java base type
            // name and guildName are taken from Str directly rather than through a cast helper; no
            // parsing or trimming is applied.
            this.name = json["name"].Str ; // Primitive&Java base type
            this.icon = ApiArrowArenaStatusReceive.CastInt(json["icon"]) ; // Primitive&Java base type
            this.level = ApiArrowArenaStatusReceive.CastInt(json["level"]) ; // Primitive&Java base type
            this.rank = ApiArrowArenaStatusReceive.CastInt(json["rank"]) ; // Primitive&Java base type
            this.power = ApiArrowArenaStatusReceive.CastInt(json["power"]) ; // Primitive&Java base type
            this.guildName = json["guildName"].Str ; // Primitive&Java base type
            this.unitIds = new  List<ApiArrowArenaStatusReceive.JSONDataArenaEnemiesUnitIds>();
            {
                var t = json["unitIds"].Array ;
                foreach (var v in t) {
                    // Enemy units use their own JSONDataArenaEnemiesUnitIds type, and empty
                    // element objects become null entries.
                    this.unitIds.Add(ApiArrowArenaStatusReceive.JSONDataArenaEnemiesUnitIds.Parse(v.Obj)) ;
                }
            }
        }

        public JSONObject ToJSONObject()
        {
            var val = new JSONObject();
            val["battleId"] = this.battleId  ;
            val["userId"] = this.userId  ;
            val["name"] = this.name  ;
            val["icon"] = this.icon  ;
            val["level"] = this.level  ;
            val["rank"] = this.rank  ;
            val["power"] = this.power  ;
            val["guildName"] = this.guildName  ;
            val["unitIds"] = new JSONArray() ;
            // Each unit is written as its own object, in the order the list holds, which matches
            // the order they were read in.
            foreach(var v in this.unitIds)
            {
                val["unitIds"].Array.Add(v.ToJSONObject()) ;
            }

            return val;
        }

    }
    /// <summary>
    /// The per-enemy unit entry, with the same four integer keys as JSONDataUnitIds but its own
    /// type, used only in JSONDataArenaEnemies.unitIds.
    /// </summary>
    public class JSONDataArenaEnemiesUnitIds: ApiArrowInterface
    {
        public int id ; // json of id:PrimitiveInt
        public int evolveLv ; // json of evolveLv:PrimitiveInt
        public int promoteLv ; // json of promoteLv:PrimitiveInt
        public int level ; // json of level:PrimitiveInt


        /// <summary>
        /// Returns null for "{}", so an empty element inside an enemy's unit list becomes a null
        /// entry.
        /// </summary>
        public static ApiArrowArenaStatusReceive.JSONDataArenaEnemiesUnitIds Parse(JSONObject json)
        {
            if(!IsEmptyObject(json))
            {
                var t = new ApiArrowArenaStatusReceive.JSONDataArenaEnemiesUnitIds();
                t.Read(json);
                return t;
            }
            return null;
        }     

        public void Read(JSONObject json)
        {
            // Each field is read by key, so the order of keys in the incoming object does not
            // affect the result.
            this.id = ApiArrowArenaStatusReceive.CastInt(json["id"]) ; // Primitive&Java base type
            this.evolveLv = ApiArrowArenaStatusReceive.CastInt(json["evolveLv"]) ; // Primitive&Java base type
            this.promoteLv = ApiArrowArenaStatusReceive.CastInt(json["promoteLv"]) ; // Primitive&Java base type
            this.level = ApiArrowArenaStatusReceive.CastInt(json["level"]) ; // Primitive&Java base type
        }

        /// <summary>
        /// Produces an object Parse accepts again, since it always has four keys and is never
        /// empty.
        /// </summary>
        public JSONObject ToJSONObject()
        {
            var val = new JSONObject();
            val["id"] = this.id  ;
            val["evolveLv"] = this.evolveLv  ;
            val["promoteLv"] = this.promoteLv  ;
            val["level"] = this.level  ;

            return val;
        }

    }
}
}
