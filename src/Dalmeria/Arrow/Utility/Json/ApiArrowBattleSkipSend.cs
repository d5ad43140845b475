/*
 * Converts a two-field record (battleId, num) between JSON and ApiArrowBattleSkipSend.JSONData.
 * Arrays go through ParseString into m_data, and single objects go through ParseStringOne.
 * DeserializeString picks the parser by the first non-blank character, JSONData.Parse turns empty
 * objects into null, and Read fills both fields. ToJSONObject writes the same two keys, so its
 * result parses back through ParseOne.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowBattleSkipSend
    {
        public List<JSONData> m_data;
        
        
        public ApiArrowBattleSkipSend()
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
            // Expects a body whose first non-blank character is not '['; an array body comes back
            // as a JSONArray and the cast throws InvalidCastException.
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
            // Quoted numbers keep the full long range through long.Parse, so "12345678901" parses
            // exactly; bare numbers come from Number and are truncated by the cast, so 7.5 gives
            // 7.
            if (json.Str is string) return long.Parse(json.Str);
            return (long) json.Number;
        }

        private static DateTime StringToDateTime(JSONValue json)
        {
            // The count is taken through CastLong, so the seconds may be quoted or bare; 3600
            // gives one hour after the epoch in UTC.
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
            return dt;
        }

        private static object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart();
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
            public long battleId;  ///< バトルID.
            public int num;  ///< 戦略書認証所毎にmax10回まで.
            
            public JSONData()
            {
            }

            // 変換関数.

            public static JSONData Parse(JSONObject json)
            {
                // A record whose object has no keys comes back as null, so ParseOne can return
                // null and callers must check before reading battleId.
                if (!ApiArrowBattleSkipSend.IsEmptyObject(json))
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
                // battleId goes through CastLong rather than CastInt, so IDs above int.MaxValue,
                // such as 3000000000, still fit; num stays an int.
                battleId = ApiArrowBattleSkipSend.CastLong(json["battleId"]);
                num = ApiArrowBattleSkipSend.CastInt(json["num"]);
            }

            /// <summary>
            /// サブクラス用の作成関数.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                // Keys match those Read looks up, so a change to one name must be made on both
                // sides.
                json["battleId"] = battleId;
                json["num"] = num;
                return json;
            }
        }

    } // class ApiArrowBattleSkipSend.

} // namespace Dalmeria.Arrow.Utility.Json.
