/*
 * Parses server JSON into records of guildId and unitId, as a list from a JSON array or as one
 * record from a JSON object. DeserializeString chooses array or object parsing from the first
 * non-blank character, and JSONData.Parse discards empty objects. Read fills both fields through
 * the outer class's CastInt, and ToJSONObject writes them back under the same keys.
 */
using Dalmeria.Arrow.Utility.Json;
using Boomlagoon.JSON;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowGuildReturnLendUnitSend
    {
        /// <summary>
        /// Exposed read-only through Data, but the field is public itself, so callers can also
        /// replace it.
        /// </summary>
        public List<JSONData> m_data;

        public ApiArrowGuildReturnLendUnitSend()
        {
        }

        public List<JSONData> Data
        {
            get { return m_data; }
        }

        public void ParseString(string jsonString)
        {
            JSONArray values = (JSONArray)DeserializeString(jsonString);
            this.Parse(values);
        }

        public void Parse(JSONArray json)
        {
            m_data = new List<JSONData>();
            foreach (JSONValue jsonvalue in json)
            {
                JSONData jsonData = JSONData.Parse(jsonvalue.Obj);
                m_data.Add(jsonData);
            }
        }

        public static JSONData ParseStringOne(string jsonString)
        {
            JSONObject values = (JSONObject)DeserializeString(jsonString);
            // Text starting with '[' makes DeserializeString return a JSONArray, and this cast
            // then throws InvalidCastException.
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
                // The count of Take(1) is 0 or 1, so the result is true exactly when the object
                // has no keys.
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
            // Str is non-null only for JSON strings, so "7" goes through int.Parse and 7 through
            // the Number cast, both giving 7.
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
            // Adds CastLong's seconds to a Local-kind midnight of 1 January 1970, so -60 gives
            // 23:59 on 31 December 1969.
            var raw_time = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Local).AddSeconds (CastLong(json));
            return raw_time;
        }

        private static object DeserializeString(string jsonString)
        { 
            jsonString = jsonString.TrimStart ();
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

            public int unitId;

            public JSONData()
            {
            }

            // Parse methods

            public static JSONData Parse(JSONObject json)
            {
                if (!IsEmptyObject(json))
                {
                    var jsonData = new JSONData();
                    jsonData.Read(json);
                    return jsonData;
                }
                // Null marks an empty object, and Parse stores that null in m_data as is.
                return null;
            }

            public void Read(JSONObject json)
            {
                guildId = (int) CastInt(json["guildId"]);

                // unitId is read after guildId by the same rules, so a string "15" becomes 15.
                unitId = (int) CastInt(json["unitId"]);

            }

            // ToJSON method

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["guildId"] = guildId;
                json["unitId"] = unitId;
                return json;
            }
        }
    }
}
