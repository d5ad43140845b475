/*
 * Turns server JSON into records of userId, world and kind, as a list from a JSON array or as one
 * record from a JSON object. Text passes through DeserializeString, and then JSONData.Parse skips
 * empty objects. Read converts userId with CastLong and the other two fields with CastInt.
 * ToJSONObject emits the same three keys.
 */
using Dalmeria.Arrow.Utility.Json;
using Boomlagoon.JSON;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowGuildRespectSend
    {
        /// <summary>
        /// Replaced, not extended, on each Parse or ParseString call.
        /// </summary>
        public List<JSONData> m_data;

        public ApiArrowGuildRespectSend()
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
                // Each array element must be an object, and an empty one becomes a null entry.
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
            if (jsonvalue.Str != null) return int.Parse(jsonvalue.Str);
            return (int)jsonvalue.Number;
        }

		private static long CastLong(JSONValue json)
        {
            JSONValue jsonvalue = json;
            // The numeric branch goes through Number, a double, so an id sent as a JSON number is
            // exact only up to 2^53. The string branch parses every long exactly.
            if (jsonvalue.Str != null) return long.Parse(jsonvalue.Str);
            return (long)jsonvalue.Number;
        }

		private static DateTime StringToDateTime(JSONValue json)
        {
            // A value of 60 yields 00:01 on 1 January 1970, with DateTimeKind.Local.
            var raw_time = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Local).AddSeconds (CastLong(json));
            return raw_time;
        }

        private static object DeserializeString(string jsonString)
        { 
            jsonString = jsonString.TrimStart ();
            // A null string throws NullReferenceException at TrimStart, before this test is
            // reached.
            if (jsonString [0] == '[') {
                JSONArray jsonArray = JSONArray.Parse (jsonString);
                return jsonArray;
            }
            JSONObject jsonObject = JSONObject.Parse (jsonString);
            return jsonObject;
        }

        public class JSONData : ApiArrowInterface
        {
            public long userId;

            public int world;

            public int kind;

            public JSONData()
            {
            }

            // Parse methods

            public static JSONData Parse(JSONObject json)
            {
                // Because this returns null for {}, ParseOne and ParseStringOne can also return
                // null.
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
                // userId is the only long field here, so it alone uses CastLong.
                userId = CastLong(json["userId"]);

                world = (int) CastInt(json["world"]);

                kind = (int) CastInt(json["kind"]);

            }

            // ToJSON method

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                // userId converts to a double on the way out, so the same 2^53 limit applies when
                // writing.
                json["userId"] = userId;
                json["world"] = world;
                json["kind"] = kind;
                return json;
            }
        }
    }
}
