/*
 * Maps JSON text to records of an item id, a count and a unit id, and maps a record back to a JSON
 * object with the same keys. DeserializeString trims leading whitespace and parses an array when
 * the text starts with '[', otherwise an object. ParseString and ParseStringOne then cast that
 * result to the shape they expect. Parse fills the Data list from an array, and JSONData.Read
 * reads the three integers through CastInt.
 */
using System;
using Boomlagoon.JSON;
using System.Collections.Generic;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
public class ApiArrowItemUseSend
{
    public List<JSONData> m_data;
    
    public List<JSONData> Data
    {
        get { return this.m_data; }
    }

    public ApiArrowItemUseSend ()
    {
    }
    public void ParseString (string jsonString)
    {
        // Requires text starting with '['; an object string fails this cast with
        // InvalidCastException before Parse runs.
        var value = (JSONArray)DeserializeString (jsonString);
        Parse (value);
    }
    public void Parse (JSONArray json)
    {
        m_data = new List<JSONData> ();
        foreach (var val in json) {
            // val.Obj is passed on, so each element is read as an object, and an empty one yields
            // a null entry in the list.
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
            // Returns true only for an object with no keys or an array of length zero; any other
            // value type gives false.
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
        // Same rule as CastInt but with long.Parse and a long cast, so values past the int range,
        // such as 5000000000, are kept.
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
        // Only the first character after TrimStart decides, so "  [1]" parses as an array and any
        // other start is handed to JSONObject.Parse.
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
        public int num;
        public int unitId;
        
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
            itemId = CastInt (json ["itemId"]);num = CastInt (json ["num"]);unitId = CastInt (json ["unitId"]);
        }
        public JSONObject ToJSONObject ()
        {
            var val = new JSONObject ();
            // Writes the same keys Read uses, so passing this object to Parse gives back equal
            // itemId, num and unitId values.
            val ["itemId"] = (JSONValue)itemId;val ["num"] = (JSONValue)num;val ["unitId"] = (JSONValue)unitId;
            return val;
        }
    }//JSONData

	
}//class ApiArrowItemUseSend
}//namespace Dalmeria.Arrow.Utility.Json
