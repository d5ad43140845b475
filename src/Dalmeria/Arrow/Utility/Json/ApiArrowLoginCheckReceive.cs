/*
 * Parses login check results from JSON text into records holding an auth value, host, user id,
 * key, view, data string and level cap, and writes a record back to a JSON object.
 * DeserializeString first splits the text into an array or an object parse. ParseString fills the
 * Data list from an array, one record per element, and ParseStringOne returns one record from an
 * object. JSONData.Read converts integer fields with CastInt, userId with CastLong, and takes the
 * string fields from Str.
 */
using System;
using Boomlagoon.JSON;
using System.Collections.Generic;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
public class ApiArrowLoginCheckReceive
{
    public List<JSONData> m_data;
    
    public List<JSONData> Data
    {
        get { return this.m_data; }
    }

    public ApiArrowLoginCheckReceive ()
    {
    }
    public void ParseString (string jsonString)
    {
        var value = (JSONArray)DeserializeString (jsonString);
        Parse (value);
    }
    public void Parse (JSONArray json)
    {
        // When called again it discards the previous list, so Data reflects only the last array
        // parsed.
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
        // A string "12" is parsed to 12 while a number 12.6 is cast to 12; a string outside the
        // int range throws OverflowException.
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
        // TIME_BASE is the Unix epoch in UTC and AddSeconds counts from it, so 60 gives one minute
        // past the epoch.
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
        public int auth;
        public string host;
        /// <summary>
        /// Kept as long because Read fills it through CastLong, so ids beyond the int range still
        /// fit.
        /// </summary>
        public long userId;
        public string key;
        public string view;
        public string data;
        public int levelCap;
        
        public JSONData ()
        {
        }

        public static JSONData Parse (JSONObject json)
        {
            // An object with no keys yields null rather than a record with default fields.
            if (IsEmptyObject (json)) {
                return null;
            }
            var vv = new JSONData ();
            vv.Read (json);
            return vv;
        }
        public void Read (JSONObject json)
        {
            // auth and levelCap go through CastInt and userId through CastLong, so each accepts a
            // number or a numeric string; host, key, view and data are read from Str.
            auth = CastInt (json ["auth"]);host = json ["host"].Str;userId = CastLong (json ["userId"]);key = json ["key"].Str;view = json ["view"].Str;data = json ["data"].Str;levelCap = CastInt (json ["levelCap"]);
        }
        public JSONObject ToJSONObject ()
        {
            var val = new JSONObject ();
            val ["auth"] = (JSONValue)auth;val ["host"] = (JSONValue)host;val ["userId"] = (JSONValue)userId;val ["key"] = (JSONValue)key;val ["view"] = (JSONValue)view;val ["data"] = (JSONValue)data;val ["levelCap"] = (JSONValue)levelCap;
            return val;
        }
    }//JSONData

	
}//class ApiArrowLoginCheckReceive
}//namespace Dalmeria.Arrow.Utility.Json
