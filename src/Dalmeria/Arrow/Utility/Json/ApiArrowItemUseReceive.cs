/*
 * Reads level and experience results from JSON text into a list of records, each holding a current
 * level, current experience and the experience added, and can write a record back as a JSON
 * object. DeserializeString chooses array or object parsing by the first non-blank character.
 * ParseString expects an array and builds one entry per element, while ParseStringOne expects a
 * single object. Each record is filled by JSONData.Read, which converts values with CastInt.
 */
using System;
using Boomlagoon.JSON;
using System.Collections.Generic;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
public class ApiArrowItemUseReceive
{
    public List<JSONData> m_data;
    
    public List<JSONData> Data
    {
        get { return this.m_data; }
    }

    public ApiArrowItemUseReceive ()
    {
    }
    public void ParseString (string jsonString)
    {
        var value = (JSONArray)DeserializeString (jsonString);
        Parse (value);
    }
    public void Parse (JSONArray json)
    {
        // Replaces any earlier list, and elements that are empty objects become null entries, so
        // callers indexing Data must allow for null.
        m_data = new List<JSONData> ();
        foreach (var val in json) {
            var vv = JSONData.Parse (val.Obj);
            m_data.Add (vv);             
            
        }
    }

    public static JSONData ParseStringOne (string jsonString)
    {
        var value = (JSONObject)DeserializeString (jsonString);
        return ParseOne (value);
    }
    public static JSONData ParseOne (JSONObject value)
    {
        var vv = JSONData.Parse (value);
        return vv;
    }

    
    
    /// <summary>
    /// Jsonの中身がないか判定します
    /// </summary>
    /// <returns><c>true</c> if this instance is empty object the specified value; otherwise, <c>false</c>.</returns>
    /// <param name="value">Value.</param>
    private static bool IsEmptyObject (JSONValue value)
    {
        if (value.Type == JSONValueType.Object) {
            var jvalue = value.Obj;
            // Take(1) stops after the first key, so the check does not walk the whole object; {}
            // gives true and JSONData.Parse then returns null.
            return 0 == System.Linq.Enumerable.Take (jvalue, 1).Count ();
        } else if (value.Type == JSONValueType.Array) {
            var jvalue = value.Array;
            return 0 == jvalue.Length;
            
        }
        return false;
    }



    /// <summary>
    /// jsonからnumber:intを取得
    /// めんどくさいので、double.Parseの代わりに使用
    /// </summary>
    /// <returns>The number.</returns>
    /// <param name="json">Json.</param>
    private static int CastInt (JSONValue json)
    {
        var val = json;
        // Strings go through int.Parse, so "7" becomes 7 and a non-numeric string throws
        // FormatException; numbers are cast from double, so 7.8 becomes 7.
        return (val.Str != null) ? int.Parse (val.Str) : (int)val.Number;
    }

    private static long CastLong (JSONValue json)
    {
        var val = json;
        return (val.Str != null) ? long.Parse (val.Str) : (long)val.Number;        
    }

    /// <summary>
    /// jsonからStringToDateTimeを取得
    /// </summary>
    /// <returns>The date time.</returns>
    /// <param name="json">Json.</param>
    private static DateTime StringToDateTime (JSONValue json)
    {
        var val = CastLong (json);
        // The value is read as seconds since the Unix epoch in UTC, so 86400 gives one day after
        // TIME_BASE and a negative value goes before it.
        var TIME_BASE = new DateTime (1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        var time = TIME_BASE.AddSeconds (val);
        return time;
    }

    #region internal functions
	
    private static object DeserializeString (string jsonString)
    {
        Object value;
        jsonString = jsonString.TrimStart ();
        if (jsonString [0] == '[') {
            value = JSONArray.Parse (jsonString);
        } else {
            value = JSONObject.Parse (jsonString);
        }
        return value;
    }
    #endregion
    public class JSONData : ApiArrowInterface
    {
        public int nowLevel;
        public int nowExp;
        public int addExp;
        
        public JSONData ()
        {
        }

        public static JSONData Parse (JSONObject json)
        {
            if (IsEmptyObject (json)) {
                return null;
            }
            var vv = new JSONData ();
            vv.Read (json);
            return vv;
        }
        public void Read (JSONObject json)
        {
            // Each key is optional: a missing nowLevel, nowExp or addExp is stored as 0, so
            // {"addExp":5} gives 0, 0 and 5.
            nowLevel = json.ContainsKey ("nowLevel") ? CastInt (json ["nowLevel"]) : 0;
            nowExp = json.ContainsKey ("nowExp") ? CastInt (json ["nowExp"]) : 0;
            addExp = json.ContainsKey ("addExp") ? CastInt (json ["addExp"]) : 0;
        }
        public JSONObject ToJSONObject ()
        {
            var val = new JSONObject ();
            val ["nowLevel"] = (JSONValue)nowLevel; val ["nowExp"] = (JSONValue)nowExp; val ["addExp"] = (JSONValue)addExp;
            return val;
        }
    }//JSONData

	
}//class ApiArrowItemUseReceive
}//namespace Dalmeria.Arrow.Utility.Json
