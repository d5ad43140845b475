/*
 * Handles a request body that carries no fields: JSONData reads nothing and writes an empty JSON
 * object. The outer class keeps the same parse entry points and helpers as its sibling types.
 * ParseString still fills m_data with one entry per array element, and ParseStringOne still
 * returns a single record.
 */
using Boomlagoon.JSON;
using System;
using System.Collections.Generic ; // Support list type
using System.Linq;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility;

namespace Dalmeria.Arrow.Utility.Json{
public class ApiArrowArenaStatusSend
{
    /// <summary>
    /// Null until Parse runs; Parse replaces it with a new list each time.
    /// </summary>
    public List<ApiArrowArenaStatusSend.JSONData> m_data ; // json of data:
    //json accessor
    public List<ApiArrowArenaStatusSend.JSONData> Data
    {
        get { return m_data; }
    }

    public void ParseString(string jsonString)
    {
        var obj = (JSONArray)DeserializeString(jsonString);
        this.Parse(obj);
    }

    public void Parse(JSONArray json)
    {
        this.m_data = new  List<ApiArrowArenaStatusSend.JSONData>();
        foreach (var v in json) {
            // A "{}" element yields null, and any non-empty object yields a JSONData with nothing
            // read from it. For input [{}, {"a":1}], m_data holds null and then one empty record.
            var t = ApiArrowArenaStatusSend.JSONData.Parse(v.Obj);
            this.m_data.Add(t);
        }
    }

    public static ApiArrowArenaStatusSend.JSONData ParseStringOne(string jsonString)
    {
        var obj = (JSONObject)DeserializeString(jsonString);
        return ParseOne(obj);
    }

    public static ApiArrowArenaStatusSend.JSONData ParseOne(JSONObject value) 
    {
        var val = ApiArrowArenaStatusSend.JSONData.Parse(value);
        return val;
    }


    private static bool IsEmptyObject(JSONValue value)
    {
        if (value.Type == JSONValueType.Object) {
            var json = value.Obj;
            return 0 == json.Take(1).Count<KeyValuePair<string, JSONValue>>();
        } else if (value.Type == JSONValueType.Array) {
            var json = value.Array;
            return 0 == json.Length;
        } else
            return false;
    }

    static int CastInt(JSONValue json)
    {
        return json.Str != null ? Int32.Parse(json.Str) : (int)json.Number;
    }

    static long CastLong(JSONValue json)
    {
        return json.Str != null ? Int64.Parse(json.Str) : (long)json.Number;
    }

    static DateTime StringToDateTime(JSONValue json)
    {
        var dt = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).
            AddSeconds(CastLong(json));
        return dt;
    }

    static object DeserializeString(string jsonString)
    {
        jsonString = jsonString.TrimStart();

        // Throws IndexOutOfRangeException for an empty or blank string, since no character remains
        // at index 0.
        if (jsonString[0] == '[') {
            var arrayJson = JSONArray.Parse(jsonString);
            return arrayJson;
        } else {
            var objJson = JSONObject.Parse(jsonString);
            return objJson;
        }
    }

    public class JSONData: ApiArrowInterface
    {
        public JSONData()
        {
        }

        public static ApiArrowArenaStatusSend.JSONData Parse(JSONObject json)
        {
            // Because ToJSONObject returns "{}", a value written by this type and parsed back
            // through here comes back as null rather than as a record.
            if(!IsEmptyObject(json))
            {
                var t = new ApiArrowArenaStatusSend.JSONData();
                t.Read(json);
                return t;
            }
            return null;
        }     

        /// <summary>
        /// Ignores every key, since the type has no fields to fill.
        /// </summary>
        public void Read(JSONObject json)
        {
        }

        public JSONObject ToJSONObject()
        {
            var val = new JSONObject();

            return val;
        }

    }

}
}
