/*
 * Maps a JSON body onto ApiArrowBattleEndReceive.JSONData records. These records have no fields,
 * so a parsed record only shows that a non-empty object was present. ParseString expects a
 * top-level array and fills m_data, replacing any earlier list; ParseStringOne expects a single
 * object and returns one record. Both routes go through DeserializeString, which picks the array
 * or object parser by the first non-blank character. They then go through JSONData.Parse, which
 * yields null for an empty object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowBattleEndReceive
    {
        /// <summary>
        /// Stays null until the first Parse call and is replaced by a new list on every call after
        /// that; an entry is null wherever the array held an empty object.
        /// </summary>
        public List<JSONData> m_data;
        
        
        public ApiArrowBattleEndReceive()
        {
        }

        // プロパティ.

        public List<JSONData> Data
        {
            get
            {
                return m_data;
            }
        }

        // メソッド.

        public void ParseString(string jsonString)
        {
            // A body whose first non-blank character is not '[' comes back as a JSONObject, and
            // this cast then throws InvalidCastException.
            JSONArray json =(JSONArray) DeserializeString(jsonString);
            Parse(json);
        }

        /// <summary>
        /// JSONArray型からクラスにパースします.
        /// </summary>
        public void Parse(JSONArray json)
        {
            m_data = new List<JSONData>();
            foreach (JSONValue temp in json)
            {
                JSONData value = JSONData.Parse(temp.Obj);
                m_data.Add(value);
            }
        }

        // 単発API用の変換関数.

        public static JSONData ParseStringOne(string jsonString)
        {
            JSONObject json = (JSONObject) DeserializeString(jsonString);
            return ParseOne(json);
        }

        public static JSONData ParseOne(JSONObject value)
        {
            JSONData json = JSONData.Parse(value);
            return json;
        }

        // ユーティリティ.

        private static bool IsEmptyObject(JSONValue value)
        {
            if (value.Type == JSONValueType.Object)
            {
                JSONObject json = value.Obj;
                // Take(1) stops after the first key, so the check costs the same whatever the
                // object's size.
                return 0 == json.Take(1).Count();
            }
            else if (value.Type == JSONValueType.Array)
            {
                var jaList = value.Array;
                return 0 == jaList.Length;
            }
            return false;
        }

        private static int CastInt(JSONValue json)
        {
            if (json.Str is string) return int.Parse(json.Str);
            return (int) json.Number;
        }

        private static long CastLong(JSONValue json)
        {
            if (json.Str is string) return long.Parse(json.Str);
            return (long) json.Number;
        }

        private static DateTime StringToDateTime(JSONValue json)
        {
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
            return dt;
        }

        private static object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart();
            // TrimStart lets leading spaces or newlines come before the bracket; an empty or
            // all-blank body has no character at index 0 and throws IndexOutOfRangeException.
            if (jsonString[0] == '[')
            {
                JSONArray jsonArray = JSONArray.Parse(jsonString);
                return jsonArray;
            }
            else
            {
                JSONObject json = JSONObject.Parse(jsonString);
                return json;
            }
        }

        // 内部クラス.

        public class JSONData : ApiArrowInterface
        {
            
            public JSONData()
            {
            }

            // 変換関数.

            public static JSONData Parse(JSONObject json)
            {
                if (!ApiArrowBattleEndReceive.IsEmptyObject(json))
                {
                    JSONData parsedData = new JSONData();
                    parsedData.Read(json);
                    return parsedData;
                }
                return null;
            }

            /// <summary>
            /// サブクラス用の読み込み関数.
            /// 呼ばれ方： 親クラスから「サブクラスの`Parse()`」→「サブクラスの`Read()`」.
            /// </summary>
            public void Read(JSONObject json)
            {

            }

            /// <summary>
            /// サブクラス用の作成関数.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                return json;
            }
        }

    } // class ApiArrowBattleEndReceive.

} // namespace Dalmeria.Arrow.Utility.Json.
