/*
 * Converts JSON text into JSONData records holding four integers (rank, rankPastMax, coolDownSec,
 * reward) and turns a record back into a JSONObject. Text first goes through DeserializeString,
 * which picks array or object parsing from its first non-blank character. ParseString then refills
 * the shared m_data list through Parse, one record per array element, while ParseStringOne returns
 * a single record and leaves m_data alone. Each record reads its fields through CastInt, which
 * accepts either JSON numbers or numeric strings.
 */
using Boomlagoon.JSON;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowArenaEndReceive
    {
        /// <summary>
        /// Stays null until Parse runs, and each Parse call replaces it with a new list; entries
        /// can be null where an array element was an empty object.
        /// </summary>
        public List<JSONData> m_data;

        public List<JSONData> Data
        {
            get { return m_data; }
        }

        // Parse json string
        public void ParseString(string jsonString)
        {
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            Parse(json);
        }

        // Parse JSONArray
        public void Parse(JSONArray json)
        {
            m_data = new List<JSONData>();
            // Each element is read through .Obj, so the array is expected to hold objects; an
            // empty object adds a null entry, which keeps list positions matching array positions.
            foreach (var var in json)
            {
                JSONData jsonResult = JSONData.Parse(var.Obj);
                m_data.Add(jsonResult);
            }
        }

        // Parse one object
        public static JSONData ParseStringOne(string jsonString)
        {
            JSONObject json = (JSONObject)DeserializeString(jsonString);
            return ParseOne(json);
        }

        // Parse JSONObject
        public static JSONData ParseOne(JSONObject value)
        {
            JSONData Result = JSONData.Parse(value);
            return Result;
        }

        private static bool IsEmptyObject(JSONValue value)
        {
            if (value.Type == JSONValueType.Object)
            {
                JSONObject obj = value.Obj;
                // Take(1) stops after the first key/value pair, so emptiness is decided without
                // walking the whole object.
                return 0 == obj.Take(1).Count();
            }
            else if (value.Type == JSONValueType.Array)
            {
                JSONArray obj = value.Array;
                return 0 == obj.Length;
            }
            return false;
        }

        // Data type cast
        private static int CastInt(JSONValue json)
        {
            JSONValue json2 = json;
            // A null Str means the value was not a JSON string, so the numeric form is used, and
            // the cast truncates toward zero (3.9 becomes 3); a string such as "42" goes through
            // Int32.Parse and gives 42, while non-numeric text throws FormatException.
            if (json2.Str == null)
            {
                return (int)json2.Number;
            }
            return Int32.Parse(json2.Str);
        }
        private static long CastLong(JSONValue json)
        {
            JSONValue json2 = json;
            if (json2.Str == null)
            {
                return (long)json2.Number;
            }
            return Int64.Parse(json2.Str);
        }
        private static DateTime StringToDateTime(JSONValue json)
        {
            // Treats the value as Unix seconds in UTC; for example, 86400 gives midnight exactly
            // one day after the epoch.
            DateTime result = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(ApiArrowArenaEndReceive.CastLong(json));
            return result;
        }

        // Deserialize json string
        private static object DeserializeString(string jsonString)
        {
            // Leading whitespace is removed so the bracket test sees the first real character; an
            // empty or all-blank string makes the index below throw IndexOutOfRangeException.
            jsonString= jsonString.TrimStart();
            // The callers cast the result to the type they expect, so giving object text to
            // ParseString, or array text to ParseStringOne, throws InvalidCastException.
            if (jsonString[0] == '[')
            {
                JSONArray json = JSONArray.Parse(jsonString);
                return json as JSONArray;
            }
            else
            {
                JSONObject json = JSONObject.Parse(jsonString);
                return json as JSONObject;
            }
        }

        public class JSONData : ApiArrowInterface
        {
            public int rank;
            public int rankPastMax;
            public int coolDownSec;
            public int reward;

            public static JSONData Parse(JSONObject json)
            {
                // An empty object yields null, not a record with zeroed fields.
                if (false == ApiArrowArenaEndReceive.IsEmptyObject(json))
                {
                    JSONData jsonData = new JSONData();
                    jsonData.Read(json);
                    return jsonData;
                }
                return null;
            }

            public void Read(JSONObject json)
            {
                rank = ApiArrowArenaEndReceive.CastInt(json["rank"]);
                rankPastMax = ApiArrowArenaEndReceive.CastInt(json["rankPastMax"]);
                coolDownSec = ApiArrowArenaEndReceive.CastInt(json["coolDownSec"]);
                reward = ApiArrowArenaEndReceive.CastInt(json["reward"]);
            }

            public JSONObject ToJSONObject()
            {
                JSONObject jsonObject = new JSONObject();
                jsonObject["rank"] = new JSONValue(rank);
                jsonObject["rankPastMax"] = new JSONValue(rankPastMax);
                jsonObject["coolDownSec"] = new JSONValue(coolDownSec);
                jsonObject["reward"] = new JSONValue(reward);

                return jsonObject;
            }

        }
    }
}
