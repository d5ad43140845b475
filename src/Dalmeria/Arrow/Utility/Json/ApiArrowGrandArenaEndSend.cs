/// @file ApiArrowGrandArenaEndSend.cs
/// @biref JSON変換結果構造体
namespace Dalmeria.Arrow.Utility.Json
{
    // 必須import
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Boomlagoon.JSON;

    /// @brief JSON変換結果構造体
    public class ApiArrowGrandArenaEndSend
    {
        /// <summary>
        /// One record of the result: a transaction id, a seed, a list of integers under "win", and
        /// two nested trees, battleUnit and wavesPvp. Each tree goes from entries to teams to unit
        /// records holding id, death and damage. Read and ToJSONObject use the same key names, so a
        /// record that is read and then written back keeps the same keys.
        /// </summary>
        public class JSONData : ApiArrowInterface
        {
            public string transactionId;
            public System.Int32 seed;
            public List<System.Int32> win;
            public List<ApiArrowGrandArenaEndSend.JSONDataBattleUnit> battleUnit;
            public List<ApiArrowGrandArenaEndSend.JSONDataWavesPvp> wavesPvp;
            /// <summary>
            /// An object with no members returns null, so "{}" yields null. Any object with at
            /// least one key gets a new instance filled by Read.
            /// </summary>
            public static ApiArrowGrandArenaEndSend.JSONData Parse(JSONObject json)
            {
                // 空オブジェクト、空配列が来たらnullを返す
                if (IsEmptyObject(json) == false)
                {
                    ApiArrowGrandArenaEndSend.JSONData data = new ApiArrowGrandArenaEndSend.JSONData();
                    data.Read(json);
                    return data;
                }

                return null;
            }

            /// <summary>
            /// Sets every field from the object. Each list is replaced with a new one rather than
            /// appended to, so calling Read twice does not duplicate entries. Integers go through
            /// CastInt, so "seed": "12" and "seed": 12 both give 12.
            /// </summary>
            public void Read(JSONObject json)
            {
                transactionId = json["transactionId"].Str;
                seed = CastInt( json["seed"] );
                win = new List<System.Int32>();
                // Array order is kept: "win": [1, 0, 1] becomes a list holding 1, 0, 1 in that
                // order.
                foreach( var win_temp in json["win"].Array ) {
                    win.Add( CastInt(win_temp) );
                }
                battleUnit = new List<ApiArrowGrandArenaEndSend.JSONDataBattleUnit>();
                // Each element goes to the nested Parse, so an empty {} element is stored as a
                // null entry at its position in the list.
                foreach( var battleUnit_temp in json["battleUnit"].Array ) {
                    battleUnit.Add( ApiArrowGrandArenaEndSend.JSONDataBattleUnit.Parse( battleUnit_temp.Obj ) );
                }
                wavesPvp = new List<ApiArrowGrandArenaEndSend.JSONDataWavesPvp>();
                foreach( var wavesPvp_temp in json["wavesPvp"].Array ) {
                    wavesPvp.Add( ApiArrowGrandArenaEndSend.JSONDataWavesPvp.Parse( wavesPvp_temp.Obj ) );
                }
            }

            /// <summary>
            /// Builds a new object from the current fields. The three lists must already be set,
            /// for example by Read, because each one is enumerated here.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                var obj = new JSONObject();
                obj["transactionId"] = transactionId;
                obj["seed"] = seed;
                obj["win"] = new JSONArray();
                    foreach( var win_temp in win ) {
                        obj["win"].Array.Add( win_temp );
                    }
                obj["battleUnit"] = new JSONArray();
                    foreach( var battleUnit_temp in battleUnit ) {
                        // Each child writes itself through its own ToJSONObject, which recurses
                        // down to the unit records.
                        obj["battleUnit"].Array.Add( battleUnit_temp.ToJSONObject() );
                    }
                obj["wavesPvp"] = new JSONArray();
                    foreach( var wavesPvp_temp in wavesPvp ) {
                        obj["wavesPvp"].Array.Add( wavesPvp_temp.ToJSONObject() );
                    }
                return obj;
            }
        }

        /// <summary>
        /// One battleUnit entry, holding only a list of teams. The wavesPvp branch below has the
        /// same shape but uses separate types.
        /// </summary>
        public class JSONDataBattleUnit : ApiArrowInterface
        {
            public List<ApiArrowGrandArenaEndSend.JSONDataBattleUnitTeams> teams;
            public static ApiArrowGrandArenaEndSend.JSONDataBattleUnit Parse(JSONObject json)
            {
                // 空オブジェクト、空配列が来たらnullを返す
                if (IsEmptyObject(json) == false)
                {
                    ApiArrowGrandArenaEndSend.JSONDataBattleUnit data = new ApiArrowGrandArenaEndSend.JSONDataBattleUnit();
                    data.Read(json);
                    return data;
                }

                return null;
            }

            public void Read(JSONObject json)
            {
                teams = new List<ApiArrowGrandArenaEndSend.JSONDataBattleUnitTeams>();
                // An empty {} team becomes a null entry, so the list length always matches the
                // array length.
                foreach( var teams_temp in json["teams"].Array ) {
                    teams.Add( ApiArrowGrandArenaEndSend.JSONDataBattleUnitTeams.Parse( teams_temp.Obj ) );
                }
            }

            public JSONObject ToJSONObject()
            {
                var obj = new JSONObject();
                obj["teams"] = new JSONArray();
                    foreach( var teams_temp in teams ) {
                        obj["teams"].Array.Add( teams_temp.ToJSONObject() );
                    }
                return obj;
            }
        }

        public class JSONDataBattleUnitTeams : ApiArrowInterface
        {
            public List<ApiArrowGrandArenaEndSend.JSONDataBattleUnitTeamsUnits> units;
            public static ApiArrowGrandArenaEndSend.JSONDataBattleUnitTeams Parse(JSONObject json)
            {
                // 空オブジェクト、空配列が来たらnullを返す
                if (IsEmptyObject(json) == false)
                {
                    ApiArrowGrandArenaEndSend.JSONDataBattleUnitTeams data = new ApiArrowGrandArenaEndSend.JSONDataBattleUnitTeams();
                    data.Read(json);
                    return data;
                }

                return null;
            }

            public void Read(JSONObject json)
            {
                units = new List<ApiArrowGrandArenaEndSend.JSONDataBattleUnitTeamsUnits>();
                foreach( var units_temp in json["units"].Array ) {
                    units.Add( ApiArrowGrandArenaEndSend.JSONDataBattleUnitTeamsUnits.Parse( units_temp.Obj ) );
                }
            }

            public JSONObject ToJSONObject()
            {
                var obj = new JSONObject();
                obj["units"] = new JSONArray();
                    foreach( var units_temp in units ) {
                        obj["units"].Array.Add( units_temp.ToJSONObject() );
                    }
                return obj;
            }
        }

        /// <summary>
        /// Leaf record for one unit. All three values are read through CastInt, so quoted numbers
        /// and bare numbers are both accepted.
        /// </summary>
        public class JSONDataBattleUnitTeamsUnits : ApiArrowInterface
        {
            public System.Int32 unitId;
            public System.Int32 death;
            public System.Int32 damage;
            public static ApiArrowGrandArenaEndSend.JSONDataBattleUnitTeamsUnits Parse(JSONObject json)
            {
                // 空オブジェクト、空配列が来たらnullを返す
                if (IsEmptyObject(json) == false)
                {
                    ApiArrowGrandArenaEndSend.JSONDataBattleUnitTeamsUnits data = new ApiArrowGrandArenaEndSend.JSONDataBattleUnitTeamsUnits();
                    data.Read(json);
                    return data;
                }

                return null;
            }

            public void Read(JSONObject json)
            {
                // A bare number such as 12.8 becomes 12 because the cast truncates. The same value
                // sent as the string "12.8" makes int.Parse throw.
                unitId = CastInt( json["unitId"] );
                death = CastInt( json["death"] );
                damage = CastInt( json["damage"] );
            }

            public JSONObject ToJSONObject()
            {
                var obj = new JSONObject();
                obj["unitId"] = unitId;
                obj["death"] = death;
                obj["damage"] = damage;
                return obj;
            }
        }

        /// <summary>
        /// Same structure as JSONDataBattleUnit, filled from the "wavesPvp" array instead of
        /// "battleUnit".
        /// </summary>
        public class JSONDataWavesPvp : ApiArrowInterface
        {
            public List<ApiArrowGrandArenaEndSend.JSONDataWavesPvpTeams> teams;
            public static ApiArrowGrandArenaEndSend.JSONDataWavesPvp Parse(JSONObject json)
            {
                // 空オブジェクト、空配列が来たらnullを返す
                if (IsEmptyObject(json) == false)
                {
                    ApiArrowGrandArenaEndSend.JSONDataWavesPvp data = new ApiArrowGrandArenaEndSend.JSONDataWavesPvp();
                    data.Read(json);
                    return data;
                }

                return null;
            }

            public void Read(JSONObject json)
            {
                teams = new List<ApiArrowGrandArenaEndSend.JSONDataWavesPvpTeams>();
                foreach( var teams_temp in json["teams"].Array ) {
                    teams.Add( ApiArrowGrandArenaEndSend.JSONDataWavesPvpTeams.Parse( teams_temp.Obj ) );
                }
            }

            public JSONObject ToJSONObject()
            {
                var obj = new JSONObject();
                obj["teams"] = new JSONArray();
                    foreach( var teams_temp in teams ) {
                        obj["teams"].Array.Add( teams_temp.ToJSONObject() );
                    }
                return obj;
            }
        }

        public class JSONDataWavesPvpTeams : ApiArrowInterface
        {
            public List<ApiArrowGrandArenaEndSend.JSONDataWavesPvpTeamsUnits> units;
            public static ApiArrowGrandArenaEndSend.JSONDataWavesPvpTeams Parse(JSONObject json)
            {
                // 空オブジェクト、空配列が来たらnullを返す
                if (IsEmptyObject(json) == false)
                {
                    ApiArrowGrandArenaEndSend.JSONDataWavesPvpTeams data = new ApiArrowGrandArenaEndSend.JSONDataWavesPvpTeams();
                    data.Read(json);
                    return data;
                }

                return null;
            }

            public void Read(JSONObject json)
            {
                units = new List<ApiArrowGrandArenaEndSend.JSONDataWavesPvpTeamsUnits>();
                foreach( var units_temp in json["units"].Array ) {
                    units.Add( ApiArrowGrandArenaEndSend.JSONDataWavesPvpTeamsUnits.Parse( units_temp.Obj ) );
                }
            }

            public JSONObject ToJSONObject()
            {
                var obj = new JSONObject();
                obj["units"] = new JSONArray();
                    foreach( var units_temp in units ) {
                        obj["units"].Array.Add( units_temp.ToJSONObject() );
                    }
                return obj;
            }
        }

        /// <summary>
        /// Same fields and rules as JSONDataBattleUnitTeamsUnits, kept as a separate type for the
        /// wavesPvp branch.
        /// </summary>
        public class JSONDataWavesPvpTeamsUnits : ApiArrowInterface
        {
            public System.Int32 unitId;
            public System.Int32 death;
            public System.Int32 damage;
            public static ApiArrowGrandArenaEndSend.JSONDataWavesPvpTeamsUnits Parse(JSONObject json)
            {
                // 空オブジェクト、空配列が来たらnullを返す
                if (IsEmptyObject(json) == false)
                {
                    ApiArrowGrandArenaEndSend.JSONDataWavesPvpTeamsUnits data = new ApiArrowGrandArenaEndSend.JSONDataWavesPvpTeamsUnits();
                    data.Read(json);
                    return data;
                }

                return null;
            }

            public void Read(JSONObject json)
            {
                unitId = CastInt( json["unitId"] );
                death = CastInt( json["death"] );
                damage = CastInt( json["damage"] );
            }

            public JSONObject ToJSONObject()
            {
                var obj = new JSONObject();
                obj["unitId"] = unitId;
                obj["death"] = death;
                obj["damage"] = damage;
                return obj;
            }
        }

        /// <summary>
        /// Holds the records from the most recent Parse call. Each call replaces the whole list,
        /// and the field stays null until the first call.
        /// </summary>
        public List<JSONData> m_data;

        public List<JSONData> Data { get { return m_data; } }

        /// <summary>
        /// Expects a top-level JSON array. Text that begins with '{' is deserialized as an object,
        /// and the cast to JSONArray then throws.
        /// </summary>
        public void ParseString(string jsonString)
        {
            var list = DeserializeString(jsonString);
            var array = (JSONArray)list;
            Parse(array);

        }
        public void Parse(JSONArray json)
        {
            m_data = new List<JSONData>();
            // Every element is read as an object. An empty {} element is added as null, so m_data
            // always has as many entries as the input array.
            foreach (JSONValue value in json)
            {
                var data = JSONData.Parse(value.Obj);
                m_data.Add(data);
            }
        }

        /// <summary>
        /// JSON文字列をData構造体にパースする
        /// </summary>
        public static JSONData ParseStringOne(string jsonString)
        {
            // Single-object counterpart of ParseString. Text whose first non-blank character is
            // '[' is parsed as an array, and the cast to JSONObject then throws.
            var obj = DeserializeString(jsonString);
            var jsonObject = (JSONObject)obj;
            return ParseOne(jsonObject);
        }
        /// <summary>
        /// JSONをData構造体にパースする
        /// </summary>
        public static JSONData ParseOne(JSONObject value)
        {
            // Delegates to JSONData.Parse, so an object with no keys returns null rather than an
            // empty record.
            var data = JSONData.Parse(value);
            return data;
        }

        /// <summary>
        /// 要素数0のオブジェクトか配列ならtrueを返す
        /// </summary>
        private static bool IsEmptyObject(JSONValue value)
        {
            // Take(1) stops after the first member, so the check does not walk a large object. A
            // value that is neither an object nor an array counts as not empty.
            if (value.Type == JSONValueType.Object)
            {
                var obj = value.Obj;
                return 0 == obj.Take(1).Count();
            }

            if (value.Type == JSONValueType.Array)
            {
                var obj = value.Array;
                return 0 == obj.Length;
            }

            return false;
        }

        /// <summary>
        /// JSONValueをintにキャストする
        /// </summary>
        private static int CastInt(JSONValue json)
        {
            // A JSON string is parsed as text, so "42" gives 42 and a non-numeric string such as
            // "abc" throws FormatException. Any other value is cast from its numeric form.
            if (json.Str != null)
            {
                return int.Parse(json.Str);
            }
            else
            {
                // The cast truncates toward zero, so 7.9 gives 7 and -7.9 gives -7.
                return (int)json.Number;
            }
        }
        /// <summary>
        /// JSONValueをlongにキャストする
        /// </summary>
        private static long CastLong(JSONValue json)
        {
            // Follows the same string-or-number rule as CastInt but keeps 64 bits, so a value such
            // as "3000000000", which is beyond the int range, is preserved.
            if (json.Str != null)
            {
                return long.Parse(json.Str);
            }
            else
            {
                return (long)json.Number;
            }
        }
        /// <summary>
        /// JSONValueをDateTimeにキャストする
        /// </summary>
        private static DateTime StringToDateTime(JSONValue json)
        {
            // Treats the value as whole seconds since the Unix epoch in UTC. For example, 86400
            // gives the epoch plus one day, and the result has DateTimeKind.Utc.
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            DateTime dt = epoch.AddSeconds( (double)CastLong(json) );
            return dt;
        }
        /// <summary>
        /// 文字列をデシリアライズする
        /// </summary>
        private static object DeserializeString(string jsonString)
        {
            // An empty character array makes TrimStart remove leading white space, so "  [1]" is
            // still detected as an array by the check below. An empty or all-blank string leaves
            // no character at index 0, and the index then throws.
            jsonString = jsonString.TrimStart(new char[] { });
            // Only the first non-blank character chooses the parser: '[' selects the array parser,
            // and anything else goes to the object parser.
            if (jsonString[0] == '[')
            {
                var arrayData = JSONArray.Parse(jsonString);
                return arrayData;
            }
            else
            {
                var data = JSONObject.Parse(jsonString);
                return data;
            }
         }
    }
}
