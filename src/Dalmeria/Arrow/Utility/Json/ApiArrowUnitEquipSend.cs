/*
 * Converts the JSON sent for a unit refine to plain fields and back, using the Boomlagoon JSON
 * types. The record holds just two ints, the unit id and the equip slot number. Text enters
 * through ParseString for an array or ParseStringOne for a single object. Both go through
 * DeserializeString and then JSONData.Parse, which returns null for an empty object and otherwise
 * calls Read. ToJSONObject writes the same two keys back.
 */
namespace Dalmeria.Arrow.Utility.Json
{

using System;
// ApiArrowUnitEquipSend
// 
// データ送付の形の生成

/// <summary>
/// 精錬をするメソッド
/// 
/// </summary>
public class ApiArrowUnitEquipSend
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
        /// Returns null for "{}"; any object with a key is handed to Read.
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
        /// Either value may arrive as a JSON number or a numeric string.
        /// </summary>
        public void Read(Boomlagoon.JSON.JSONObject json)
        {
            
                this.unitId = CastInt(json["unitId"]); 
            
                this.equipNo = CastInt(json["equipNo"]); 
            
        }
        
        /// <summary>
        /// A numeric string read in, such as "2", is written back as the number 2.
        /// </summary>
        public Boomlagoon.JSON.JSONObject ToJSONObject()
        {
            Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject();
            
                json["unitId"] = this.unitId;
            
                json["equipNo"] = this.equipNo;
            
            return json;
        }
    }

    /// <summary>
    /// Null until Parse or ParseString runs. Data returns this same list.
    /// </summary>
    public System.Collections.Generic.List<JSONData> m_data;
    
    public System.Collections.Generic.List<JSONData> Data {
        get {
            return this.m_data;
        }
    }

    /// <summary>
    /// Array text only. Object text makes the cast throw InvalidCastException.
    /// </summary>
    public void ParseString(string jsonString)
    {
        Boomlagoon.JSON.JSONArray json = (Boomlagoon.JSON.JSONArray)DeserializeString(jsonString);
        this.Parse(json);
    }

    /// <summary>
    /// Adds one entry per element in order, with null for each empty object.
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
    /// Only "{}" and "[]" count as empty; every other value type returns false.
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
    /// Int32.Parse rejects non-integer strings. Doubles truncate toward zero, so 1.9 becomes 1.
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
    /// 64-bit version of CastInt.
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
    /// Treats the value as seconds since the Unix epoch, in UTC.
    /// </summary>
    static System.DateTime StringToDateTime(Boomlagoon.JSON.JSONValue json)
    {
        var data = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(CastLong(json));
        return data;
    }

    /// <summary>
    /// '[' after leading whitespace selects the array parser. An empty or blank string throws
    /// IndexOutOfRangeException.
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
