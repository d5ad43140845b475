/*
 * Converts between JSON and records of a key, a region and a platform user id, all held as
 * strings. DeserializeString decides between array and object from the first character after
 * trimming leading whitespace. ParseString then reads every array element into the Data list, and
 * ParseStringOne reads a single object. JSONData.Read takes each field from the value's Str, and
 * ToJSONObject puts the three strings back under the same keys.
 */
using System;
using Boomlagoon.JSON;
using System.Collections.Generic;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
public class ApiArrowLoginCheckSend
{
    /// <summary>
    /// Null before the first Parse call; Data returns this same list, so changes made through Data
    /// are seen here.
    /// </summary>
    public List<JSONData> m_data;
    
    public List<JSONData> Data
    {
        get { return this.m_data; }
    }

    public ApiArrowLoginCheckSend ()
    {
    }
    public void ParseString (string jsonString)
    {
        var value = (JSONArray)DeserializeString (jsonString);
        Parse (value);
    }
    public void Parse (JSONArray json)
    {
        m_data = new List<JSONData> ();
        foreach (var val in json) {
            var vv = JSONData.Parse (val.Obj);
            m_data.Add (vv);             
            
        }
    }

    public static JSONData ParseStringOne (string jsonString)
    {
        // Expects text that does not start with '['; array text makes this cast throw
        // InvalidCastException.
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
            // Counts at most one key, so an object with keys gives false after looking at its
            // first entry only.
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
        return (val.Str != null) ? int.Parse (val.Str) : (int)val.Number;
    }

    private static long CastLong (JSONValue json)
    {
        var val = json;
        // Strings use long.Parse, so "123" gives 123; numbers are cast from double, so 123.9 gives
        // 123.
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
        var TIME_BASE = new DateTime (1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        var time = TIME_BASE.AddSeconds (val);
        return time;
    }

    #region internal functions
	
    private static object DeserializeString (string jsonString)
    {
        Object value;
        jsonString = jsonString.TrimStart ();
        // A null string throws NullReferenceException at TrimStart, and an empty one throws
        // IndexOutOfRangeException here.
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
        public string key;
        public string region;
        public string platformUserId;
        
        public JSONData ()
        {
        }

        public static JSONData Parse (JSONObject json)
        {
            if (IsEmptyObject (json)) {
                // Returns null for {}, so Parse can put null entries into the list.
                return null;
            }
            var vv = new JSONData ();
            vv.Read (json);
            return vv;
        }
        public void Read (JSONObject json)
        {
            // No numeric conversion happens here: all three fields are taken as strings.
            key = json ["key"].Str;region = json ["region"].Str;platformUserId = json ["platformUserId"].Str;
        }
        public JSONObject ToJSONObject ()
        {
            var val = new JSONObject ();
            val ["key"] = (JSONValue)key;val ["region"] = (JSONValue)region;val ["platformUserId"] = (JSONValue)platformUserId;
            return val;
        }
    }//JSONData

	
}//class ApiArrowLoginCheckSend
}//namespace Dalmeria.Arrow.Utility.Json
