/*
 * Maps a JSON payload holding a transaction id, a seed, a win value and two lists of per-unit
 * integer records to JSONData objects, and back to JSONObject form. Text first passes through
 * DeserializeString, which chooses array or object parsing from the first non-blank character.
 * ParseString then refills the shared m_data list through Parse, while ParseStringOne returns one
 * record. JSONData.Read builds its battleUnit and wavesPvp lists by calling the Parse of
 * JSONDataBattleUnit or JSONDataWavesPvp on each array element, and ToJSONObject walks the same
 * lists to rebuild the nested structure.
 */
using Boomlagoon.JSON;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowArenaEndSend
    {
        /// <summary>
        /// Null until Parse runs; each Parse call replaces it with a fresh list, which may contain
        /// null entries for empty elements.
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
            foreach (var var in json)
            {
                // Elements are taken as objects via .Obj, and an empty object contributes a null
                // entry so that indices still match the source array.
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
                // Take(1) reads at most one pair, so the test costs the same however large the
                // object is.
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
            // Non-string values use the numeric form, truncated toward zero (7.8 becomes 7);
            // string values must parse as Int32, so "12" gives 12 and "x" throws FormatException.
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
            // Interprets the value as Unix seconds in UTC; for example, 3600 gives one hour after
            // the epoch.
            DateTime result = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(ApiArrowArenaEndSend.CastLong(json));
            return result;
        }

        // Deserialize json string
        private static object DeserializeString(string jsonString)
        {
            // Trimming lets input with leading spaces or newlines still be recognised; blank input
            // leaves nothing at index 0, and the check throws IndexOutOfRangeException.
            jsonString= jsonString.TrimStart();
            // The return type is object, so ParseString and ParseStringOne cast it, and a mismatch
            // between array and object text throws InvalidCastException.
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
            public string transactionId;
            public int seed;
            public int win;
            public List<JSONDataBattleUnit> battleUnit;
            public List<JSONDataWavesPvp> wavesPvp;

            public static JSONData Parse(JSONObject json)
            {
                // Empty objects give null rather than a record with default field values.
                if (false == ApiArrowArenaEndSend.IsEmptyObject(json))
                {
                    JSONData jsonData = new JSONData();
                    jsonData.Read(json);
                    return jsonData;
                }
                return null;
            }

            public void Read(JSONObject json)
            {
                // Str is read directly without conversion, so a value that is not a JSON string
                // leaves transactionId null.
                transactionId = json["transactionId"].Str;
                seed = ApiArrowArenaEndSend.CastInt(json["seed"]);
                win = ApiArrowArenaEndSend.CastInt(json["win"]);
                // Both lists are recreated on every Read, so reading into the same record again
                // replaces earlier entries instead of appending to them.
                battleUnit = new List<JSONDataBattleUnit>();
                // json["battleUnit"] must be an array; each element's object becomes one
                // JSONDataBattleUnit, or null if that object is empty.
                foreach (var var in json["battleUnit"].Array)
                {
                    this.battleUnit.Add(JSONDataBattleUnit.Parse(var.Obj));
                }
                wavesPvp = new List<JSONDataWavesPvp>();
                // Same pattern as battleUnit; list order follows the wavesPvp array order.
                foreach (var var in json["wavesPvp"].Array)
                {
                    this.wavesPvp.Add(JSONDataWavesPvp.Parse(var.Obj));
                }
            }

            public JSONObject ToJSONObject()
            {
                JSONObject jsonObject = new JSONObject();
                jsonObject["transactionId"] = new JSONValue(transactionId);
                jsonObject["seed"] = new JSONValue(seed);
                jsonObject["win"] = new JSONValue(win);
                // An empty JSONArray is stored first, then filled through the stored value's
                // Array, so an empty list is written as [].
                jsonObject["battleUnit"] = new JSONValue(new JSONArray());
                foreach (var var in battleUnit)
                {
                    // Each unit serializes itself through its own ToJSONObject, and the result is
                    // wrapped in a JSONValue before it is appended, keeping list order.
                    jsonObject["battleUnit"].Array.Add(new JSONValue(var.ToJSONObject()));
                }
                jsonObject["wavesPvp"] = new JSONValue(new JSONArray());
                foreach (var var in wavesPvp)
                {
                    jsonObject["wavesPvp"].Array.Add(new JSONValue(var.ToJSONObject()));
                }

                return jsonObject;
            }

        }
        /// <summary>
        /// One element of the battleUnit array, holding three integers; Read and ToJSONObject use
        /// the same keys, so a value read in is written back under the same name.
        /// </summary>
        public class JSONDataBattleUnit : ApiArrowInterface
        {
            public int unitId;
            public int death;
            public int damage;

            public static JSONDataBattleUnit Parse(JSONObject json)
            {
                // An empty element object returns null; Read below runs only on objects with at
                // least one key.
                if (false == ApiArrowArenaEndSend.IsEmptyObject(json))
                {
                    JSONDataBattleUnit jsonData = new JSONDataBattleUnit();
                    jsonData.Read(json);
                    return jsonData;
                }
                return null;
            }

            public void Read(JSONObject json)
            {
                // Each field goes through CastInt, so numeric strings such as "5" are accepted
                // alongside plain numbers.
                unitId = ApiArrowArenaEndSend.CastInt(json["unitId"]);
                death = ApiArrowArenaEndSend.CastInt(json["death"]);
                damage = ApiArrowArenaEndSend.CastInt(json["damage"]);
            }

            public JSONObject ToJSONObject()
            {
                JSONObject jsonObject = new JSONObject();
                jsonObject["unitId"] = new JSONValue(unitId);
                jsonObject["death"] = new JSONValue(death);
                jsonObject["damage"] = new JSONValue(damage);

                return jsonObject;
            }

        }
        /// <summary>
        /// Used for elements of the wavesPvp list; it has the same three integer fields and the
        /// same read and write logic as JSONDataBattleUnit.
        /// </summary>
        public class JSONDataWavesPvp : ApiArrowInterface
        {
            public int unitId;
            public int death;
            public int damage;

            public static JSONDataWavesPvp Parse(JSONObject json)
            {
                // An empty object returns null, and JSONData.Read adds that null to wavesPvp as it
                // is.
                if (false == ApiArrowArenaEndSend.IsEmptyObject(json))
                {
                    JSONDataWavesPvp jsonData = new JSONDataWavesPvp();
                    jsonData.Read(json);
                    return jsonData;
                }
                return null;
            }

            public void Read(JSONObject json)
            {
                // Values arriving as strings are parsed with Int32.Parse; numbers are truncated to
                // int.
                unitId = ApiArrowArenaEndSend.CastInt(json["unitId"]);
                death = ApiArrowArenaEndSend.CastInt(json["death"]);
                damage = ApiArrowArenaEndSend.CastInt(json["damage"]);
            }

            public JSONObject ToJSONObject()
            {
                JSONObject jsonObject = new JSONObject();
                // Writes the same three keys that Read expects, so the output can be read back by
                // Parse.
                jsonObject["unitId"] = new JSONValue(unitId);
                jsonObject["death"] = new JSONValue(death);
                jsonObject["damage"] = new JSONValue(damage);

                return jsonObject;
            }

        }
    }
}
