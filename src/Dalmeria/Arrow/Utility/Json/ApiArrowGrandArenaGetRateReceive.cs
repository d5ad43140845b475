/// @file ApiArrowGrandArenaGetRateReceive.cs
/// @biref JSON変換結果構造体
namespace Dalmeria.Arrow.Utility.Json
{
    // 必須import
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Boomlagoon.JSON;

    /// @brief JSON変換結果構造体
    public class ApiArrowGrandArenaGetRateReceive
    {
        /// <summary>
        /// Result wrapper holding a single nested "rates" object.
        /// </summary>
        public class JSONData : ApiArrowInterface
        {
            public ApiArrowGrandArenaGetRateReceive.JSONDataRates rates;
            public static ApiArrowGrandArenaGetRateReceive.JSONData Parse(JSONObject json)
            {
                // 空オブジェクト、空配列が来たらnullを返す
                if (IsEmptyObject(json) == false)
                {
                    ApiArrowGrandArenaGetRateReceive.JSONData data = new ApiArrowGrandArenaGetRateReceive.JSONData();
                    data.Read(json);
                    return data;
                }

                return null;
            }

            public void Read(JSONObject json)
            {
                // If "rates" is an empty object, the nested Parse returns null and the field stays
                // null.
                rates = ApiArrowGrandArenaGetRateReceive.JSONDataRates.Parse( json["rates"].Obj );
            }

            public JSONObject ToJSONObject()
            {
                var obj = new JSONObject();
                // Requires rates to be non-null. A record read from a response whose "rates" was
                // {} cannot be written back this way.
                obj["rates"] = rates.ToJSONObject();
                return obj;
            }
        }

        /// <summary>
        /// Three integer values, each read through CastInt, so each one may arrive as a number or
        /// as a numeric string.
        /// </summary>
        public class JSONDataRates : ApiArrowInterface
        {
            public System.Int32 getRate;
            public System.Int32 rate;
            public System.Int32 rateGetTime;
            public static ApiArrowGrandArenaGetRateReceive.JSONDataRates Parse(JSONObject json)
            {
                // 空オブジェクト、空配列が来たらnullを返す
                if (IsEmptyObject(json) == false)
                {
                    ApiArrowGrandArenaGetRateReceive.JSONDataRates data = new ApiArrowGrandArenaGetRateReceive.JSONDataRates();
                    data.Read(json);
                    return data;
                }

                return null;
            }

            public void Read(JSONObject json)
            {
                getRate = CastInt( json["getRate"] );
                rate = CastInt( json["rate"] );
                // Values past the int range make int.Parse throw when they arrive as strings.
                rateGetTime = CastInt( json["rateGetTime"] );
            }

            public JSONObject ToJSONObject()
            {
                var obj = new JSONObject();
                obj["getRate"] = getRate;
                obj["rate"] = rate;
                obj["rateGetTime"] = rateGetTime;
                return obj;
            }
        }

        /// <summary>
        /// Replaced as a whole by each Parse call, and null before the first call.
        /// </summary>
        public List<JSONData> m_data;

        public List<JSONData> Data { get { return m_data; } }

        /// <summary>
        /// The input must be a top-level array. An object at the top makes the cast throw.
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
            foreach (JSONValue value in json)
            {
                // An empty {} element is added as a null entry, so the positions still match the
                // input array.
                var data = JSONData.Parse(value.Obj);
                m_data.Add(data);
            }
        }

        /// <summary>
        /// JSON文字列をData構造体にパースする
        /// </summary>
        public static JSONData ParseStringOne(string jsonString)
        {
            // The input must be a single top-level object. A leading '[' makes the cast throw.
            var obj = DeserializeString(jsonString);
            var jsonObject = (JSONObject)obj;
            return ParseOne(jsonObject);
        }
        /// <summary>
        /// JSONをData構造体にパースする
        /// </summary>
        public static JSONData ParseOne(JSONObject value)
        {
            var data = JSONData.Parse(value);
            return data;
        }

        /// <summary>
        /// 要素数0のオブジェクトか配列ならtrueを返す
        /// </summary>
        private static bool IsEmptyObject(JSONValue value)
        {
            // Only whether a first member exists is checked. Values that are not objects or arrays
            // count as not empty.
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
            if (json.Str != null)
            {
                return int.Parse(json.Str);
            }
            else
            {
                // The cast truncates any fraction toward zero, so 5.6 gives 5.
                return (int)json.Number;
            }
        }
        /// <summary>
        /// JSONValueをlongにキャストする
        /// </summary>
        private static long CastLong(JSONValue json)
        {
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
            // The value is whole seconds from the Unix epoch in UTC, so 60 gives the epoch plus
            // one minute.
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            DateTime dt = epoch.AddSeconds( (double)CastLong(json) );
            return dt;
        }
        /// <summary>
        /// 文字列をデシリアライズする
        /// </summary>
        private static object DeserializeString(string jsonString)
        {
            // Leading white space is trimmed before the first character is checked. An empty or
            // all-blank string makes the index throw.
            jsonString = jsonString.TrimStart(new char[] { });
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
