/*
 * Converts the JSON for a unit enchant result to plain fields and back, using the Boomlagoon JSON
 * types. Text comes in through ParseString, which reads a top-level array into m_data, or through
 * ParseStringOne, which reads one object and returns it. Both pass through DeserializeString and
 * then JSONData.Parse. JSONData.Parse returns null for an object with no keys; otherwise Read
 * fills every field through CastInt. ToJSONObject writes the same keys that Read looks up, so its
 * output can be read back. The static helpers belong to the outer class and are used by the nested
 * type.
 */
namespace Dalmeria.Arrow.Utility.Json
{

using System;
// ApiArrowUnitEnchantReceive
// 
// データ受け取りの形の生成

/// <summary>
/// 強化をするメソッド
/// 
/// </summary>
public class ApiArrowUnitEnchantReceive
{
    /// <summary>
    /// One result record. Its three lists stay null until Read runs or they are assigned, and
    /// ToJSONObject needs all three set.
    /// </summary>
    public class JSONData :ApiArrowInterface {
        /// <summary>
        /// 消費した所持金
        /// 
        /// </summary>
        public int money;
        /// <summary>
        /// 消費した無料魔石の数
        /// 
        /// </summary>
        public int freeGem;
        /// <summary>
        /// 消費した有料魔石の数
        /// 
        /// </summary>
        public int buyGem;
        /// <summary>
        /// エンチャント
        /// 
        /// </summary>
        public System.Collections.Generic.List<int> enchant;
        /// <summary>
        /// 装備
        /// 
        /// </summary>
        public System.Collections.Generic.List<int> equip;
        /// <summary>
        /// ユニットID
        /// 
        /// </summary>
        public int unitId;
        /// <summary>
        /// レベル
        /// 
        /// </summary>
        public int level;
        /// <summary>
        /// 進化回数
        /// 
        /// </summary>
        public int evolveLv;
        /// <summary>
        /// 限界突破段階
        /// 
        /// </summary>
        public int promoteLv;
        /// <summary>
        /// 伸び加減
        /// 
        /// </summary>
        public System.Collections.Generic.List<int> grownParams;
        /// <summary>
        /// 戦力
        /// 
        /// </summary>
        public int battlePower;
        
        /// <summary>
        /// Returns null instead of an instance when the object has no keys, so callers must handle
        /// null for "{}". An object with at least one key goes to Read, which looks up every key it
        /// knows.
        /// </summary>
        public static JSONData Parse(Boomlagoon.JSON.JSONObject json)
        {
            if(!IsEmptyObject(json)) {
                JSONData data = new JSONData();
                data.Read(json);
                return data;
            }
            return null;
        }

        /// <summary>
        /// Overwrites every field. The lists are replaced by new instances rather than appended to,
        /// so calling Read twice keeps only the second input. Each scalar may arrive as a JSON
        /// number or as a numeric string, because CastInt accepts both.
        /// </summary>
        public void Read(Boomlagoon.JSON.JSONObject json)
        {
            
                this.money = CastInt(json["money"]); 
            
                this.freeGem = CastInt(json["freeGem"]); 
            
                this.buyGem = CastInt(json["buyGem"]); 
            
            this.enchant = new System.Collections.Generic.List<int>();
            // The list keeps the order of the JSON array, and each element passes through CastInt,
            // so ["3", 4] becomes [3, 4].
            foreach(var elm in json["enchant"].Array) {
            this.enchant.Add(CastInt(elm));
            }
            
            this.equip = new System.Collections.Generic.List<int>();
            foreach(var elm in json["equip"].Array) {
            this.equip.Add(CastInt(elm));
            }
            
                this.unitId = CastInt(json["unitId"]); 
            
                this.level = CastInt(json["level"]); 
            
                this.evolveLv = CastInt(json["evolveLv"]); 
            
                this.promoteLv = CastInt(json["promoteLv"]); 
            
            this.grownParams = new System.Collections.Generic.List<int>();
            foreach(var elm in json["grownParams"].Array) {
            this.grownParams.Add(CastInt(elm));
            }
            
                this.battlePower = CastInt(json["battlePower"]); 
            
        }
        
        /// <summary>
        /// Numbers that were read from strings are written out as JSON numbers, so "5" round-trips
        /// as 5.
        /// </summary>
        public Boomlagoon.JSON.JSONObject ToJSONObject()
        {
            Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject();
            
                json["money"] = this.money;
            
                json["freeGem"] = this.freeGem;
            
                json["buyGem"] = this.buyGem;
            
                // The empty array is stored first and then filled through the indexer in list
                // order. The list must be non-null, which holds after Read.
                json["enchant"] = new Boomlagoon.JSON.JSONValue(new Boomlagoon.JSON.JSONArray());
                foreach(var elm in this.enchant) {
                json["enchant"].Array.Add(elm);
                }
            
                json["equip"] = new Boomlagoon.JSON.JSONValue(new Boomlagoon.JSON.JSONArray());
                foreach(var elm in this.equip) {
                json["equip"].Array.Add(elm);
                }
            
                json["unitId"] = this.unitId;
            
                json["level"] = this.level;
            
                json["evolveLv"] = this.evolveLv;
            
                json["promoteLv"] = this.promoteLv;
            
                json["grownParams"] = new Boomlagoon.JSON.JSONValue(new Boomlagoon.JSON.JSONArray());
                foreach(var elm in this.grownParams) {
                json["grownParams"].Array.Add(elm);
                }
            
                json["battlePower"] = this.battlePower;
            
            return json;
        }
    }

    /// <summary>
    /// Null until Parse or ParseString runs, and each of those calls replaces it with a new list.
    /// </summary>
    public System.Collections.Generic.List<JSONData> m_data;
    
    /// <summary>
    /// Returns the same list object as m_data, so changes made through it show in m_data.
    /// </summary>
    public System.Collections.Generic.List<JSONData> Data {
        get {
            return this.m_data;
        }
    }

    /// <summary>
    /// Expects the text to be a JSON array. If the text starts with '{', DeserializeString returns
    /// a JSONObject and this cast throws InvalidCastException.
    /// </summary>
    public void ParseString(string jsonString)
    {
        Boomlagoon.JSON.JSONArray json = (Boomlagoon.JSON.JSONArray)DeserializeString(jsonString);
        this.Parse(json);
    }

    /// <summary>
    /// Adds one entry per array element, in order. An element that is an empty object adds a null
    /// entry, so Data keeps the array's length.
    /// </summary>
    public void Parse(Boomlagoon.JSON.JSONArray json)
    {
        this.m_data = new System.Collections.Generic.List<JSONData>();
        foreach(var elm in json) {
            JSONData d = JSONData.Parse(elm.Obj);
            this.m_data.Add(d);
        }
    }
    

    /// <summary>
    /// Object counterpart of ParseString. Text starting with '[' fails the cast with
    /// InvalidCastException, and "{}" returns null.
    /// </summary>
    public static JSONData ParseStringOne(string jsonString)
    {
        Boomlagoon.JSON.JSONObject json = (Boomlagoon.JSON.JSONObject)DeserializeString(jsonString);
        return ParseOne(json);
    }

    public static JSONData ParseOne(Boomlagoon.JSON.JSONObject value)
    {
        JSONData data = JSONData.Parse(value);
        return data;
    }

    /// <summary>
    /// For an object, Take(1) counts at most one pair, so emptiness is known without walking every
    /// key; arrays use Length. Strings, numbers, booleans and null all count as not empty, so only
    /// "{}" and "[]" are empty here.
    /// </summary>
    static bool IsEmptyObject(Boomlagoon.JSON.JSONValue value)
    {
        if (value.Type == Boomlagoon.JSON.JSONValueType.Object)
        {
            var nonNullData = value.Obj;
            return (0 == System.Linq.Enumerable.Count(System.Linq.Enumerable.Take(nonNullData, 1)));
        }
        else if (value.Type == Boomlagoon.JSON.JSONValueType.Array)
        {
            var nonNullData = value.Array;
            return 0 == nonNullData.Length;
        }
        return false;
    }
    
    /// <summary>
    /// A string goes through Int32.Parse, which throws FormatException for text such as "1.5" and
    /// OverflowException beyond int range. A number is cast from double, which truncates toward
    /// zero: 2.9 becomes 2 and -2.9 becomes -2.
    /// </summary>
    static int CastInt(Boomlagoon.JSON.JSONValue json)
    {
        Boomlagoon.JSON.JSONValue j = json;
        if (j.Str != null)
        {
            return System.Int32.Parse(json.Str);
        }
        else
        {
            return (int)json.Number;
        }
    }
    
    /// <summary>
    /// Follows the same string-or-number rule as CastInt but returns 64 bits, so a value such as
    /// 3000000000 fits.
    /// </summary>
    static long CastLong(Boomlagoon.JSON.JSONValue json)
    {
        Boomlagoon.JSON.JSONValue j = json;
        if (j.Str != null)
        {
            return System.Int64.Parse(json.Str);
        }
        else
        {
            return (long)json.Number;
        }
    }

    /// <summary>
    /// Treats the value as whole seconds since the Unix epoch and returns UTC: 0 gives the epoch
    /// itself, and 3600 gives one hour after it.
    /// </summary>
    static System.DateTime StringToDateTime(Boomlagoon.JSON.JSONValue json)
    {
        var data = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(CastLong(json));
        return data;
    }

    /// <summary>
    /// Chooses the parser by the first character after leading whitespace: '[' goes to
    /// JSONArray.Parse, anything else to JSONObject.Parse. An empty or all-whitespace string throws
    /// IndexOutOfRangeException at the index, and a null string throws at TrimStart. Callers cast
    /// the result to the type they expect.
    /// </summary>
    static object DeserializeString(string jsonString)
    {
        jsonString = jsonString.TrimStart();
        if (jsonString[0] == '[')
        {
            return Boomlagoon.JSON.JSONArray.Parse(jsonString);
        }
        else
        {
            return Boomlagoon.JSON.JSONObject.Parse(jsonString);
        }
    }

}
}
