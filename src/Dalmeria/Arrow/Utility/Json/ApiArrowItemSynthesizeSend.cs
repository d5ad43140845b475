/*
 * Turns JSON text into a list of item records, each holding an item id and a count, and turns a
 * record back into a JSON object. Text goes through DeserializeString, which picks array or object
 * parsing from the first non-blank character. ParseString then walks the array and hands each
 * element to JSONData.Parse, while ParseStringOne handles a lone object. JSONData.Read fills the
 * two fields through CastInt, and ToJSONObject writes them back under the same keys.
 */
using System;
using Boomlagoon.JSON;
using System.Collections.Generic;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
public class ApiArrowItemSynthesizeSend
{
    /// <summary>
    /// Stays null until Parse runs, and each Parse call replaces it with a new list rather than
    /// appending to it.
    /// </summary>
    public List<JSONData> m_data;
    
    public List<JSONData> Data
    {
        get { return this.m_data; }
    }

    public ApiArrowItemSynthesizeSend ()
    {
    }
    public void ParseString (string jsonString)
    {
        var value = (JSONArray)DeserializeString (jsonString);
        Parse (value);
    }
    /// <summary>
    /// Adds one entry per array element in order, so an empty element object leaves a null entry
    /// and the count still matches the array length.
    /// </summary>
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
        // Text that starts with '[' parses as an array, and this cast then throws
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
        // A string value goes through int.Parse, so "42" gives 42 and "4.2" throws
        // FormatException; a number value is cast, which truncates 4.9 to 4.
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
        var time = TIME_BASE.AddSeconds (val);
        return time;
    }

    #region internal functions
	
    private static object DeserializeString (string jsonString)
    {
        Object value;
        jsonString = jsonString.TrimStart ();
        // An empty or all-whitespace string fails here with IndexOutOfRangeException, since
        // TrimStart leaves nothing at index 0.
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
        public int itemId;
        public int itemNum;
        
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
            itemId = CastInt (json ["itemId"]);itemNum = CastInt (json ["itemNum"]);
        }
        public JSONObject ToJSONObject ()
        {
            var val = new JSONObject ();
            val ["itemId"] = (JSONValue)itemId;val ["itemNum"] = (JSONValue)itemNum;
            return val;
        }
    }//JSONData

	
}//class ApiArrowItemSynthesizeSend
}//namespace Dalmeria.Arrow.Utility.Json
