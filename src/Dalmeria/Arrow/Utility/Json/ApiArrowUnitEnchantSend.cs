/*
 * Converts the JSON sent for a unit enchant to plain fields and back, using the Boomlagoon JSON
 * types. The consumed items form a nested list of objects rather than ints. ParseString reads a
 * top-level array into m_data, and ParseStringOne reads one object. Both go through
 * DeserializeString and then JSONData.Parse, which returns null for an empty object and otherwise
 * calls Read. Read hands each element of "items" to JSONDataItems.Parse, and ToJSONObject nests
 * each item's own ToJSONObject output, so both levels use the same keys for reading and writing.
 */
namespace Dalmeria.Arrow.Utility.Json
{

using System;
// ApiArrowUnitEnchantSend
// 
// データ送付の形の生成

/// <summary>
/// 強化をするメソッド
/// 
/// </summary>
public class ApiArrowUnitEnchantSend
{
    public class JSONData :ApiArrowInterface {
        /// <summary>
        /// ユニットID
        /// 
        /// </summary>
        public int unitId;
        /// <summary>
        /// 装備位置番号
        /// 
        /// </summary>
        public int equipNo;
        /// <summary>
        /// 課金魔石
        /// 
        /// </summary>
        public int gem;
        /// <summary>
        /// 所持金
        /// 
        /// </summary>
        public int money;
        /// <summary>
        /// 消費アイテム
        /// 
        /// </summary>
        public System.Collections.Generic.List<JSONDataItems> items;
        
        /// <summary>
        /// Returns null for an object with no keys; any other object goes through Read.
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
        /// Replaces items with a new list on each call instead of adding to the old one. Scalars
        /// may come as JSON numbers or as numeric strings.
        /// </summary>
        public void Read(Boomlagoon.JSON.JSONObject json)
        {
            
                this.unitId = CastInt(json["unitId"]); 
            
                this.equipNo = CastInt(json["equipNo"]); 
            
                this.gem = CastInt(json["gem"]); 
            
                this.money = CastInt(json["money"]); 
            
            this.items = new System.Collections.Generic.List<JSONDataItems>();
            // Each element is read as an object. An element "{}" comes back null from
            // JSONDataItems.Parse and is still added, so items keeps the JSON array's length.
            foreach(var elm in json["items"].Array) {
            this.items.Add(JSONDataItems.Parse(elm.Obj));
            }
            
        }
        
        /// <summary>
        /// Writes the keys Read looks up, so the result can be parsed again. Numeric strings from
        /// the input come out as JSON numbers.
        /// </summary>
        public Boomlagoon.JSON.JSONObject ToJSONObject()
        {
            Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject();
            
                json["unitId"] = this.unitId;
            
                json["equipNo"] = this.equipNo;
            
                json["gem"] = this.gem;
            
                json["money"] = this.money;
            
                // Stores an empty array first, then appends a fresh object for each item in list
                // order. The items list must be non-null.
                json["items"] = new Boomlagoon.JSON.JSONValue(new Boomlagoon.JSON.JSONArray());
                foreach(var elm in this.items) {
                json["items"].Array.Add(elm.ToJSONObject());
                }
            
            return json;
        }
    }
    
    /// <summary>
    /// One consumed item, written as its own object inside the items array.
    /// </summary>
    public class JSONDataItems :ApiArrowInterface {
        /// <summary>
        /// アイテム固有ID
        /// 
        /// </summary>
        public int id;
        /// <summary>
        /// 消費数
        /// 
        /// </summary>
        public int num;
        
        /// <summary>
        /// Applies the same empty-object rule as JSONData.Parse: "{}" gives null.
        /// </summary>
        public static JSONDataItems Parse(Boomlagoon.JSON.JSONObject json)
        {
            if(!IsEmptyObject(json)) {
                JSONDataItems data = new JSONDataItems();
                data.Read(json);
                return data;
            }
            return null;
        }

        public void Read(Boomlagoon.JSON.JSONObject json)
        {
            
                this.id = CastInt(json["id"]); 
            
                this.num = CastInt(json["num"]); 
            
        }
        
        /// <summary>
        /// Inverse of Read for one item, writing the same two keys.
        /// </summary>
        public Boomlagoon.JSON.JSONObject ToJSONObject()
        {
            Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject();
            
                json["id"] = this.id;
            
                json["num"] = this.num;
            
            return json;
        }
    }

    /// <summary>
    /// Null until Parse or ParseString runs. Data returns this same list, not a copy.
    /// </summary>
    public System.Collections.Generic.List<JSONData> m_data;
    
    public System.Collections.Generic.List<JSONData> Data {
        get {
            return this.m_data;
        }
    }

    /// <summary>
    /// Accepts array text only. Text starting with '{' yields a JSONObject, and the cast throws
    /// InvalidCastException.
    /// </summary>
    public void ParseString(string jsonString)
    {
        Boomlagoon.JSON.JSONArray json = (Boomlagoon.JSON.JSONArray)DeserializeString(jsonString);
        this.Parse(json);
    }

    /// <summary>
    /// Adds one entry per element, in order, with null for each empty object.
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
    /// Accepts object text only. Text starting with '[' fails the cast, and "{}" returns null.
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
    /// Take(1) checks for at least one pair without counting them all, and arrays use Length. Any
    /// other value type counts as not empty.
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
    /// Int32.Parse throws for non-integer or out-of-range strings. A number is cast from double and
    /// truncates toward zero, so 7.8 becomes 7.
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
    /// Same rule as CastInt with a 64-bit result, so 5000000000 fits.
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
    /// Treats the value as seconds since the Unix epoch in UTC; 60 gives one minute after it.
    /// </summary>
    static System.DateTime StringToDateTime(Boomlagoon.JSON.JSONValue json)
    {
        var data = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(CastLong(json));
        return data;
    }

    /// <summary>
    /// '[' after leading whitespace selects the array parser, and anything else selects the object
    /// parser. An empty or blank string throws IndexOutOfRangeException.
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
