/*
 * Converts JSON text into ApiArrowArenaStartSend.JSONData records, each holding a battle id and a
 * list of unit ids, and turns a record back into a JSONObject. ParseString and ParseStringOne both
 * go through DeserializeString, which picks array or object parsing from the first non-blank
 * character. The array path fills m_data with one record per element, and the object path returns
 * a single record. Each record comes from JSONData.Parse, which returns null for an empty object,
 * so m_data may hold null entries.
 */
using Boomlagoon.JSON;
using System;
using System.Collections.Generic ; // Support list type
using System.Linq;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility;

namespace Dalmeria.Arrow.Utility.Json{
public class ApiArrowArenaStartSend
{
    /// <summary>
    /// Null until Parse runs; each Parse call replaces it with a new list.
    /// </summary>
    public List<ApiArrowArenaStartSend.JSONData> m_data ; // json of data:
    //json accessor
    public List<ApiArrowArenaStartSend.JSONData> Data
    {
        get { return m_data; }
    }

    public void ParseString(string jsonString)
    {
        // Throws InvalidCastException when the text is a JSON object rather than an array;
        // ParseStringOne handles that case.
        var obj = (JSONArray)DeserializeString(jsonString);
        this.Parse(obj);
    }

    public void Parse(JSONArray json)
    {
        this.m_data = new  List<ApiArrowArenaStartSend.JSONData>();
        foreach (var v in json) {
            var t = ApiArrowArenaStartSend.JSONData.Parse(v.Obj);
            this.m_data.Add(t);
        }
    }

    public static ApiArrowArenaStartSend.JSONData ParseStringOne(string jsonString)
    {
        var obj = (JSONObject)DeserializeString(jsonString);
        return ParseOne(obj);
    }

    public static ApiArrowArenaStartSend.JSONData ParseOne(JSONObject value) 
    {
        var val = ApiArrowArenaStartSend.JSONData.Parse(value);
        return val;
    }


    /// <summary>
    /// For objects, Take(1) stops after the first entry, so emptiness is checked without walking
    /// every key. Values that are neither object nor array count as not empty.
    /// </summary>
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
        // Accepts a number written as a quoted string or as a JSON number. A string goes through
        // Int32.Parse, which throws on text such as "12a". A number such as 3.9 is truncated to 3.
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

        // An empty or all-blank input leaves no character at index 0 and throws
        // IndexOutOfRangeException.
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
        public Int64 battleId ; // json of battleId:PrimitiveLong
        public List<int> unitIds ; // json of unitIds:PrimitiveInt


        public static ApiArrowArenaStartSend.JSONData Parse(JSONObject json)
        {
            if(!IsEmptyObject(json))
            {
                var t = new ApiArrowArenaStartSend.JSONData();
                t.Read(json);
                return t;
            }
            return null;
        }     

        public void Read(JSONObject json)
        {
            this.battleId = ApiArrowArenaStartSend.CastLong(json["battleId"]) ; // Primitive&Java base type
            this.unitIds = new  List<int>();
            {
                var t = json["unitIds"].Array ;
                foreach (var v in t) {
                    this.unitIds.Add(ApiArrowArenaStartSend.CastInt(v)) ;
                }
            }
        }

        public JSONObject ToJSONObject()
        {
            var val = new JSONObject();
            val["battleId"] = this.battleId  ;
            val["unitIds"] = new JSONArray() ;
            foreach(var v in this.unitIds)
            {
                val["unitIds"].Array.Add((double)(v)) ;
            }

            return val;
        }

    }

}
}
