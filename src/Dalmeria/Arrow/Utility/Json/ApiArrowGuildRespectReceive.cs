/*
 * Converts server JSON into records holding respectNum and respectMax. ParseString and Parse build
 * a list from a JSON array, and ParseStringOne and ParseOne build one record from a JSON object.
 * Every path ends in JSONData.Parse, which drops empty objects and has Read pull both keys through
 * the outer class's CastInt. ToJSONObject rebuilds an object with the same two keys.
 */
using Dalmeria.Arrow.Utility.Json;
using Boomlagoon.JSON;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowGuildRespectReceive
    {
        /// <summary>
        /// Null until a list parse has run, so reading Data before that gives null.
        /// </summary>
        public List<JSONData> m_data;

        public ApiArrowGuildRespectReceive()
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
                // Take(1) stops after the first key, so the test costs the same however many keys
                // the object holds.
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
            // A string value goes through int.Parse, which throws FormatException for text such as
            // "ten" and OverflowException beyond the int range.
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
            // Counts whole seconds from midnight on 1 January 1970 as a Local time, so 86400 gives
            // midnight on 2 January 1970.
            var raw_time = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Local).AddSeconds (CastLong(json));
            return raw_time;
        }

        private static object DeserializeString(string jsonString)
        { 
            jsonString = jsonString.TrimStart ();
            // Leading whitespace is already removed, so "  [1]" still takes the array branch.
            if (jsonString [0] == '[') {
                JSONArray jsonArray = JSONArray.Parse (jsonString);
                return jsonArray;
            }
            JSONObject jsonObject = JSONObject.Parse (jsonString);
            return jsonObject;
        }

        public class JSONData : ApiArrowInterface
        {
            public int respectNum;

            public int respectMax;

            public JSONData()
            {
            }

            // Parse methods

            public static JSONData Parse(JSONObject json)
            {
                // Returns null for {}, so a list built by Parse can hold null entries.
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
                respectNum = (int) CastInt(json["respectNum"]);

                // Both keys are read the same way, and CastInt accepts each as a string or a
                // number.
                respectMax = (int) CastInt(json["respectMax"]);

            }

            // ToJSON method

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                // The int fields convert implicitly to JSON values, so the output carries numbers
                // even when the input carried strings like "3".
                json["respectNum"] = respectNum;
                json["respectMax"] = respectMax;
                return json;
            }
        }
    }
}
