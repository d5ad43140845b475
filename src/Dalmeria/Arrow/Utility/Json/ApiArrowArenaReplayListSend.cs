/*
 * Request-side counterpart of the replay-list parser, using the same helpers and the same
 * null-for-empty rule, but its JSONData carries no fields. Parse accepts any non-empty object,
 * Read ignores its contents, and ToJSONObject always returns {}.
 */
#pragma warning disable 414, 3021

using System.Linq;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json {

public class ApiArrowArenaReplayListSend
{
    public List<JSONData> m_data;
    public List<JSONData> Data
    {
        get { return m_data; }
    }

    /// Parse (explicit type)
    public void ParseString(string jsonString)
    {
        // Needs array text, because this cast throws InvalidCastException when DeserializeString
        // returns an object.
        var json = (JSONArray)DeserializeString(jsonString);
        this.Parse(json);
    }

    public void Parse(JSONArray json)
    {
        m_data = new List<JSONData>();
        foreach (JSONValue jsonObj in json)
        {
            // Empty objects give null entries, and any other object gives a JSONData holding
            // nothing.
            JSONData itemList = JSONData.Parse(jsonObj.Obj);
            m_data.Add(itemList);
        }
    }

    /// Parse (implicit type)
    public static JSONData ParseStringOne(string jsonString)
    {
        var json = (JSONObject)DeserializeString(jsonString);
        return ParseOne(json);
    }

    public static JSONData ParseOne(JSONObject value)
    {
        var result = JSONData.Parse(value);
        return result;
    }

    private static bool IsEmptyObject(JSONValue value)
    {
        if(value.Type == JSONValueType.Object)
        {
            var obj = value.Obj;
            return 0 == obj.Take(1).Count();
        }
        else if(value.Type == JSONValueType.Array)
        {
            var arr = value.Array;
            return 0 == arr.Length;
        }
        return false;
    }

    /// <summary>
    /// Accepts numeric strings or JSON numbers, truncating a fractional number toward zero.
    /// </summary>
    private static int CastInt(JSONValue json) => json.Str != null ? int.Parse(json.Str) : (int)json.Number;
    private static long CastLong(JSONValue json) => json.Str != null ? long.Parse(json.Str) : (long)json.Number;
    private static System.DateTime StringToDateTime(JSONValue json)
    {
        var date = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(CastLong(json));
        return date;
    }

    private static object DeserializeString(string jsonString)
    {
        jsonString = jsonString.TrimStart();
        // An empty or whitespace-only string has no first character and throws
        // IndexOutOfRangeException here.
        if(jsonString[0] == '[')
        {
            var json = JSONArray.Parse(jsonString);
            return json;
        }
        else
        {
            var json = JSONObject.Parse(jsonString);
            return json;
        }
    }


    public class JSONData : ApiArrowInterface
    {
        public static JSONData Parse(JSONObject json)
        {
            // A non-empty object still yields an instance with nothing read from it.
            if (!IsEmptyObject(json))
            {
                JSONData result = new JSONData();
                result.Read(json);
                return result;
            }

            return null;
        }

        /// <summary>
        /// Reads no keys, so every object parses to the same empty result.
        /// </summary>
        public void Read(JSONObject json)
        {
        }

        public JSONObject ToJSONObject()
        {
            // Always {}, which Parse would turn back into null.
            JSONObject jsonObject = new JSONObject();
            return jsonObject;
        }
    }
}
}
