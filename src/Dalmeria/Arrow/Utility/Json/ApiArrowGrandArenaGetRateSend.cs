/// @file ApiArrowGrandArenaGetRateSend.cs
/// @biref JSON変換結果構造体
namespace Dalmeria.Arrow.Utility.Json
{
    // 必須import
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Boomlagoon.JSON;

    /// @brief JSON変換結果構造体
    public class ApiArrowGrandArenaGetRateSend
    {
        /// <summary>
        /// Record with no fields. Read stores nothing, and ToJSONObject always returns an object
        /// with no keys.
        /// </summary>
        public class JSONData : ApiArrowInterface
        {
            /// <summary>
            /// Any non-empty object gives a new, empty instance, while "{}" gives null. Because
            /// ToJSONObject writes no keys, its own output parses back to null.
            /// </summary>
            public static ApiArrowGrandArenaGetRateSend.JSONData Parse(JSONObject json)
            {
                // 空オブジェクト、空配列が来たらnullを返す
                if (IsEmptyObject(json) == false)
                {
                    ApiArrowGrandArenaGetRateSend.JSONData data = new ApiArrowGrandArenaGetRateSend.JSONData();
                    data.Read(json);
                    return data;
                }

                return null;
            }

            /// <summary>
            /// No fields are read, so every key in the incoming object is ignored.
            /// </summary>
            public void Read(JSONObject json)
            {
            }

            /// <summary>
            /// Always returns a new object with no keys, whatever the source object held.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                var obj = new JSONObject();
                return obj;
            }
        }

        /// <summary>
        /// Replaced on each Parse call, and null until the first call.
        /// </summary>
        public List<JSONData> m_data;

        public List<JSONData> Data { get { return m_data; } }

        /// <summary>
        /// Requires a top-level array. A top-level object makes the cast throw.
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
                // An array such as [{}, {"a": 1}] gives a null entry followed by an empty
                // instance.
                var data = JSONData.Parse(value.Obj);
                m_data.Add(data);
            }
        }

        /// <summary>
        /// JSON文字列をData構造体にパースする
        /// </summary>
        public static JSONData ParseStringOne(string jsonString)
        {
            // Requires a top-level object. Text that begins with '[' makes the cast throw.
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
            // Take(1) stops after the first member. Values that are neither objects nor arrays
            // return false.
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
            // Numeric strings are parsed, and non-numeric strings throw FormatException. Other
            // values are cast from their numeric form, truncating any fraction.
            if (json.Str != null)
            {
                return int.Parse(json.Str);
            }
            else
            {
                return (int)json.Number;
            }
        }
        /// <summary>
        /// JSONValueをlongにキャストする
        /// </summary>
        private static long CastLong(JSONValue json)
        {
            // Same rule as CastInt with a 64-bit range.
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
            // The value is whole seconds from the Unix epoch in UTC, so 3600 gives the epoch plus
            // one hour.
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            DateTime dt = epoch.AddSeconds( (double)CastLong(json) );
            return dt;
        }
        /// <summary>
        /// 文字列をデシリアライズする
        /// </summary>
        private static object DeserializeString(string jsonString)
        {
            // Leading white space is trimmed, and then '[' selects the array parser while anything
            // else selects the object parser. An empty or all-blank string makes the index throw.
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
