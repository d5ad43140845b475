/*
 * Parses JSON text into a list of records, but the record type carries no fields.
 * DeserializeString picks an array or object parse by the first non-blank character. ParseString
 * builds the Data list from an array, and ParseStringOne handles one object. JSONData.Parse only
 * tells empty objects from non-empty ones: it returns null for {} and an empty record for anything
 * with keys.
 */
using System;
using Boomlagoon.JSON;
using System.Collections.Generic;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
public class ApiArrowLoginSnsReceive
{
    public List<JSONData> m_data;
    
    public List<JSONData> Data
    {
        get { return this.m_data; }
    }

    public ApiArrowLoginSnsReceive ()
    {
    }
    public void ParseString (string jsonString)
    {
        var value = (JSONArray)DeserializeString (jsonString);
        Parse (value);
    }
    public void Parse (JSONArray json)
    {
        // Each element adds one entry, null for an empty object and an empty record otherwise, so
        // Data.Count equals the array length.
        m_data = new List<JSONData> ();
        foreach (var val in json) {
            var vv = JSONData.Parse (val.Obj);
            m_data.Add (vv);             
            
        }
    }

    public static JSONData ParseStringOne (string jsonString)
    {
        // Fails with InvalidCastException when the text is an array.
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
            // Take(1).Count() is 0 or 1, so the comparison tests only whether the object has any
            // key.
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
        // A string is parsed with int.Parse and a number is cast, so "5" and 5.7 both give 5.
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
        var TIME_BASE = new DateTime (1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // Adds the value as seconds to the Unix epoch in UTC, so 3600 gives one hour past it.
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
        /// <summary>
        /// Reads nothing, so the keys in json are ignored once Parse has found the object
        /// non-empty.
        /// </summary>
        public void Read (JSONObject json)
        {
            
        }
        public JSONObject ToJSONObject ()
        {
            // The result is always empty, so passing it back to Parse gives null.
            var val = new JSONObject ();
            
            return val;
        }
    }//JSONData

	
}//class ApiArrowLoginSnsReceive
}//namespace Dalmeria.Arrow.Utility.Json
