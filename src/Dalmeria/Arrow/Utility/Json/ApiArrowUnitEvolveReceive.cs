/*
 * Converts the JSON for a unit evolve result to plain fields and back, using the Boomlagoon JSON
 * types. The record holds the unit's level and stage values, a growth list and battle power.
 * ParseString fills m_data from a top-level array, while ParseStringOne returns one parsed object.
 * Both pass through DeserializeString and then JSONData.Parse, which returns null for an empty
 * object and otherwise runs Read. ToJSONObject writes the keys Read reads, so its output parses
 * back to equal values.
 */
namespace Dalmeria.Arrow.Utility.Json
{

using System;
// ApiArrowUnitEvolveReceive
// 
// データ受け取りの形の生成

/// <summary>
/// 進化をするメソッド
/// 
/// </summary>
public class ApiArrowUnitEvolveReceive
{
    public class JSONData :ApiArrowInterface {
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
        /// Returns null when the object has no keys; callers must handle that.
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
        /// Overwrites every field and gives grownParams a new list, so repeated calls do not
        /// accumulate. Values may be JSON numbers or numeric strings.
        /// </summary>
        public void Read(Boomlagoon.JSON.JSONObject json)
        {
            
                this.unitId = CastInt(json["unitId"]); 
            
                this.level = CastInt(json["level"]); 
            
                this.evolveLv = CastInt(json["evolveLv"]); 
            
                this.promoteLv = CastInt(json["promoteLv"]); 
            
            this.grownParams = new System.Collections.Generic.List<int>();
            // Keeps the array's element order. Through CastInt, ["4", 5.5] becomes [4, 5].
            foreach(var elm in json["grownParams"].Array) {
            this.grownParams.Add(CastInt(elm));
            }
            
                this.battlePower = CastInt(json["battlePower"]); 
            
        }
        
        /// <summary>
        /// Returns a new object on each call. grownParams must be set before calling, as Read does.
        /// </summary>
        public Boomlagoon.JSON.JSONObject ToJSONObject()
        {
            Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject();
            
                json["unitId"] = this.unitId;
            
                json["level"] = this.level;
            
                json["evolveLv"] = this.evolveLv;
            
                json["promoteLv"] = this.promoteLv;
            
                // The empty array is stored before it is filled, so each Add goes into the stored
                // value in list order.
                json["grownParams"] = new Boomlagoon.JSON.JSONValue(new Boomlagoon.JSON.JSONArray());
                foreach(var elm in this.grownParams) {
                json["grownParams"].Array.Add(elm);
                }
            
                json["battlePower"] = this.battlePower;
            
            return json;
        }
    }

    /// <summary>
    /// Null until Parse or ParseString runs, and replaced on each call. Data returns this same
    /// list.
    /// </summary>
    public System.Collections.Generic.List<JSONData> m_data;
    
    public System.Collections.Generic.List<JSONData> Data {
        get {
            return this.m_data;
        }
    }

    /// <summary>
    /// Array text only. Object text fails the cast with InvalidCastException.
    /// </summary>
    public void ParseString(string jsonString)
    {
        Boomlagoon.JSON.JSONArray json = (Boomlagoon.JSON.JSONArray)DeserializeString(jsonString);
        this.Parse(json);
    }

    /// <summary>
    /// Adds one entry per element, in order; an empty object adds null.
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
    /// Object text only. Array text fails the cast, and "{}" returns null.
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
    /// Take(1) checks for a first pair only. Non-object, non-array values count as not empty.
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
    /// Strings go through Int32.Parse and throw on non-integers or overflow. Numbers are cast from
    /// double and truncate toward zero.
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
    /// Same rule as CastInt, with a 64-bit result.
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
    /// Seconds since the Unix epoch, in UTC; 86400 is one day after it.
    /// </summary>
    static System.DateTime StringToDateTime(Boomlagoon.JSON.JSONValue json)
    {
        var data = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(CastLong(json));
        return data;
    }

    /// <summary>
    /// Picks the array parser when the first non-whitespace character is '['. An empty or blank
    /// string throws at the index.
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
