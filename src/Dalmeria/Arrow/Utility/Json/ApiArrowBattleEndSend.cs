/*
 * Converts a three-field record (transactionId, star, finishBlow) between JSON and
 * ApiArrowBattleEndSend.JSONData. ParseString reads a top-level array into m_data, and
 * ParseStringOne reads one object. Both go through DeserializeString and then JSONData.Parse,
 * which returns null for an empty object and otherwise calls Read. ToJSONObject writes the same
 * three keys that Read looks up, so its output can be fed back through ParseOne.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowBattleEndSend
    {
        public List<JSONData> m_data;
        
        
        public ApiArrowBattleEndSend()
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
            // Any list from an earlier call is discarded rather than appended to.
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
            // Accepts both quoted and bare numbers: "12" goes through int.Parse to 12, while a
            // bare 3.9 reaches the cast and is truncated toward zero to 3; a non-numeric string
            // makes int.Parse throw FormatException.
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
            // Reads the value as whole seconds since the Unix epoch in UTC, so 86400 gives exactly
            // one day after the epoch and a negative count gives a time before it.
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
            public string transactionId;  ///< API通信用ID.
            public int star;  ///< 星の数.
            public int finishBlow;  ///< フィニッシュブローの有無.
            
            public JSONData()
            {
            }

            // 変換関数.

            public static JSONData Parse(JSONObject json)
            {
                if (!ApiArrowBattleEndSend.IsEmptyObject(json))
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
                // Read straight from Str rather than through CastInt, so the ID is kept as text.
                transactionId = json["transactionId"].Str;
                // star and finishBlow go through CastInt, so either field may arrive as a quoted
                // or a bare number.
                star = ApiArrowBattleEndSend.CastInt(json["star"]);
                finishBlow = ApiArrowBattleEndSend.CastInt(json["finishBlow"]);
            }

            /// <summary>
            /// サブクラス用の作成関数.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                // Keys match those in Read; renaming one side alone would make the other miss the
                // field.
                json["transactionId"] = transactionId;
                json["star"] = star;
                json["finishBlow"] = finishBlow;
                return json;
            }
        }

    } // class ApiArrowBattleEndSend.

} // namespace Dalmeria.Arrow.Utility.Json.
