/*
 * Turns server JSON into guild-id records: ParseString and Parse fill m_data from a JSON array,
 * while ParseStringOne and ParseOne build one record from a JSON object. Text goes through
 * DeserializeString, then each object goes to JSONData.Parse, which skips empty objects and calls
 * Read. Read converts values with the outer class's private CastInt, which the nested class may
 * call.
 */
using Dalmeria.Arrow.Utility.Json;
using Boomlagoon.JSON;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowGuildRecvRespectRewardSend
    {
        /// <summary>
        /// Stays null until Parse or ParseString runs, and each later call replaces it with a fresh
        /// list.
        /// </summary>
        public List<JSONData> m_data;

        public ApiArrowGuildRecvRespectRewardSend()
        {
        }

        public List<JSONData> Data
        {
            get { return m_data; }
        }

        public void ParseString(string jsonString)
        {
            // The cast throws InvalidCastException when the text starts with '{', because
            // DeserializeString then returns a JSONObject.
            JSONArray values = (JSONArray)DeserializeString(jsonString);
            this.Parse(values);
        }

        public void Parse(JSONArray json)
        {
            m_data = new List<JSONData>();
            foreach (JSONValue jsonvalue in json)
            {
                // An empty object yields null, so the list keeps one entry per array element,
                // possibly null.
                JSONData jsonData = JSONData.Parse(jsonvalue.Obj);
                m_data.Add(jsonData);
            }
        }

        public static JSONData ParseStringOne(string jsonString)
        {
            JSONObject values = (JSONObject)DeserializeString(jsonString);
            return ParseOne(values);
        }

        public static JSONData ParseOne(JSONObject value)
        {
            JSONData data = JSONData.Parse(value);
            return data;
        }

        private static bool IsEmptyObject(JSONValue value)
        {
            if (value.Type == JSONValueType.Object)
            {
                JSONObject obj = value.Obj;
                return 0 == obj.Take(1).Count();
            }

            if (value.Type == JSONValueType.Array)
            {
                JSONArray array = value.Array;
                return 0 == array.Length;
            }

            return false;
        }

		private static int CastInt(JSONValue json)
        {
            JSONValue jsonvalue = json;
            // Accepts a JSON string, parsed by int.Parse, or a JSON number, truncated toward zero,
            // so "42" and 42 both give 42 and 41.9 gives 41.
            if (jsonvalue.Str != null) return int.Parse(jsonvalue.Str);
            return (int)jsonvalue.Number;
        }

		private static long CastLong(JSONValue json)
        {
            JSONValue jsonvalue = json;
            if (jsonvalue.Str != null) return long.Parse(jsonvalue.Str);
            return (long)jsonvalue.Number;
        }

		private static DateTime StringToDateTime(JSONValue json)
        {
            var raw_time = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Local).AddSeconds (CastLong(json));
            return raw_time;
        }

        private static object DeserializeString(string jsonString)
        { 
            jsonString = jsonString.TrimStart ();
            // Only the first non-whitespace character decides: '[' selects array parsing and
            // anything else object parsing. An empty or all-whitespace string throws
            // IndexOutOfRangeException here.
            if (jsonString [0] == '[') {
                JSONArray jsonArray = JSONArray.Parse (jsonString);
                return jsonArray;
            }
            JSONObject jsonObject = JSONObject.Parse (jsonString);
            return jsonObject;
        }

        public class JSONData : ApiArrowInterface
        {
            public int guildId;

            public JSONData()
            {
            }

            // Parse methods

            public static JSONData Parse(JSONObject json)
            {
                // An object with no keys, such as {}, returns null instead of a record with
                // guildId 0.
                if (!IsEmptyObject(json))
                {
                    var jsonData = new JSONData();
                    jsonData.Read(json);
                    return jsonData;
                }
                return null;
            }

            public void Read(JSONObject json)
            {
                guildId = (int) CastInt(json["guildId"]);

            }

            // ToJSON method

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["guildId"] = guildId;
                return json;
            }
        }
    }
}
