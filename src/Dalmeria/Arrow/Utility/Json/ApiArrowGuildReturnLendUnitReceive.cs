/*
 * Parses server JSON into records of five integer counters plus a nested list of unit entries,
 * each carrying id, level, evolveLv, promoteLv and progressTime. JSONData.Read reads the scalar
 * keys with CastInt, then walks the units array and hands each element to JSONDataUnits.Parse, so
 * one outer parse builds the whole tree. Both nested classes reuse the outer class's private
 * IsEmptyObject and CastInt. Each has a ToJSONObject that writes its fields back under the same
 * keys, and the outer one nests the unit objects inside a units array.
 */
using Dalmeria.Arrow.Utility.Json;
using Boomlagoon.JSON;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowGuildReturnLendUnitReceive
    {
        /// <summary>
        /// After Parse, holds one entry per array element, with null where the element was an empty
        /// object.
        /// </summary>
        public List<JSONData> m_data;

        public ApiArrowGuildReturnLendUnitReceive()
        {
        }

        public List<JSONData> Data
        {
            get { return m_data; }
        }

        public void ParseString(string jsonString)
        {
            // This cast accepts only text beginning with '['; ParseStringOne handles a
            // single-object response.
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
            // The cast discards any fraction toward zero, so -2.5 yields -2.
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
            // A value of 7200 gives 02:00 on 1 January 1970, with Local kind.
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
            public int employReward;

            public int timeReward;

            public int employNum;

            public int rentalMax;

            public int raidReward;

            /// <summary>
            /// Read builds this list fresh on every call, so reading into a record again drops its
            /// old units.
            /// </summary>
            public List<JSONDataUnits> units;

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
                return null;
            }

            public void Read(JSONObject json)
            {
                employReward = (int) CastInt(json["employReward"]);

                timeReward = (int) CastInt(json["timeReward"]);

                employNum = (int) CastInt(json["employNum"]);

                rentalMax = (int) CastInt(json["rentalMax"]);

                raidReward = (int) CastInt(json["raidReward"]);

                units = new List<JSONDataUnits>();
                // The units key must hold an array, and its elements are read in order, so units
                // keeps the server's order.
                foreach (JSONValue jsonvalue in json["units"].Array)
                {
                    // An empty unit object {} adds a null entry, which keeps positions aligned
                    // with the source array.
                    units.Add(JSONDataUnits.Parse(jsonvalue.Obj));
                }
            }

            // ToJSON method

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["employReward"] = employReward;
                json["timeReward"] = timeReward;
                json["employNum"] = employNum;
                json["rentalMax"] = rentalMax;
                json["raidReward"] = raidReward;
                // The empty array is stored first and then filled through json["units"].Array,
                // which yields the array just stored.
                json["units"] = new JSONArray();
                foreach (JSONDataUnits jsonData in units)
                {
                    // Each entry is dereferenced, so units must hold no null entries when this
                    // runs.
                    json["units"].Array.Add(jsonData.ToJSONObject());
                }
                return json;
            }
        }

        public class JSONDataUnits : ApiArrowInterface
        {
            public int id;

            public int level;

            public int evolveLv;

            public int promoteLv;

            public int progressTime;

            public JSONDataUnits()
            {
            }

            // Parse methods

            public static JSONDataUnits Parse(JSONObject json)
            {
                // Follows the same empty-object rule as JSONData.Parse: {} gives null rather than
                // a unit with every field 0.
                if (!IsEmptyObject(json))
                {
                    var jsonData = new JSONDataUnits();
                    jsonData.Read(json);
                    return jsonData;
                }
                return null;
            }

            public void Read(JSONObject json)
            {
                id = (int) CastInt(json["id"]);

                level = (int) CastInt(json["level"]);

                evolveLv = (int) CastInt(json["evolveLv"]);

                promoteLv = (int) CastInt(json["promoteLv"]);

                // progressTime is an int like the other fields and goes through the same
                // string-or-number conversion.
                progressTime = (int) CastInt(json["progressTime"]);

            }

            // ToJSON method

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = id;
                json["level"] = level;
                json["evolveLv"] = evolveLv;
                json["promoteLv"] = promoteLv;
                json["progressTime"] = progressTime;
                return json;
            }
        }
    }
}
