/*
 * Holds the guild status send message, whose JSONData record has no fields. The string and array
 * parsing path works like the other message classes: DeserializeString picks array or object from
 * the first non-blank character, and Parse or ParseOne builds records through JSONData.Parse. So a
 * parse only tells whether each object was empty (null) or not (a fieldless record), and
 * ToJSONObject always yields an empty JSON object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Utility.Json
{
    /// <summary>
    /// ギルド情報ステータス送信
    /// </summary>
    public class ApiArrowGuildStatusSend
    {
        /// <summary>
        /// Null until ParseString or Parse runs. After that it holds one entry per array element,
        /// null for each element that was {}.
        /// </summary>
        public List<JSONData> m_data;

        public List<JSONData> Data
        {
            get
            {
                return m_data;
            }
        }

        /// <summary>
        /// 取得したjsonの文字列を解釈する
        /// </summary>
        /// <param name="jsonString"></param>
        public void ParseString(string jsonString)
        {
            // Needs array text. Object text is returned as a JSONObject, and this cast then
            // throws.
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            this.Parse(json);
        }

        /// <summary>
        /// jsonを取得する
        /// </summary>
        /// <param name="json"></param>
        public void Parse(JSONArray json)
        {
            // Builds a new list on each call. Because the record has no fields, each entry only
            // shows whether that element was empty.
            this.m_data = new List<JSONData>();
            foreach (var item in json)
            {
                JSONData value = JSONData.Parse(item.Obj);
                m_data.Add(value);
            }
        }

        /// <summary>
        /// 単体でアクセスしてきた場合の解釈＆処理系
        /// </summary>
        /// <param name="jsonString"></param>
        public static JSONData ParseStringOne(string jsonString)
        {
            // Needs object text. Array text is returned as a JSONArray, and this cast then throws.
            JSONObject json = (JSONObject)DeserializeString(jsonString);
            return ParseOne(json);
        }

        /// <summary>
        /// 単体でアクセスしてきた場合の解釈＆処理系
        /// </summary>
        public static JSONData ParseOne(JSONObject value)
        {
            JSONData data = JSONData.Parse(value);
            return data;
        }

        /// <summary>
        /// 空のオブジェクトかチェック
        /// </summary>
        /// <param name="value"></param>
        static bool IsEmptyObject(JSONValue value)
        {
            // An object with at least one key, or an array with at least one element, counts as
            // non-empty. Any other value type is never treated as empty.
            if (value.Type == JSONValueType.Object)
            {
                JSONObject jsonObj = value.Obj;
                return (0 == jsonObj.Take(1).Count());
            }
            else if (value.Type == JSONValueType.Array)
            {
                JSONArray jsonArray = value.Array;
                return (0 == jsonArray.Length);
            }
            return false;
        }

        /// <summary>
        /// int型にキャストして返却
        /// </summary>
        /// <param name="json"></param>
        static int CastInt(JSONValue json)
        {
            // Takes either a JSON number, truncated toward zero, or a numeric string read by
            // int.Parse.
            if (json.Str == null)
            {
                return (int)json.Number;
            }
            else
            {
                return int.Parse(json.Str);
            }
        }

        /// <summary>
        /// long型にキャストして返却
        /// </summary>
        /// <param name="json"></param>
        static long CastLong(JSONValue json)
        {
            if (json.Str == null)
            {
                return (long)json.Number;
            }
            else
            {
                return long.Parse(json.Str);
            }
        }

        /// <summary>
        /// String型をDateTime型に変換
        /// </summary>
        /// <param name="json"></param>
        static DateTime StringToDateTime(JSONValue json)
        {
            // Reads whole seconds since 1970-01-01 UTC. For example, 3600 gives 1970-01-01
            // 01:00:00 UTC.
            DateTime jstBaseTime = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            DateTime value = jstBaseTime.AddSeconds(ApiArrowGuildStatusSend.CastLong(json));
            return value;
        }

        /// <summary>
        /// jsonのデシリアライズ
        /// </summary>
        /// <param name="jsonString"></param>
        /// <returns></returns>
        static object DeserializeString(string jsonString)
        {
            // Whitespace is trimmed first so that only the first real character picks the array or
            // object parser.
            jsonString = jsonString.TrimStart();
            if (jsonString[0] == '[')
            {
                JSONArray jsonArray = JSONArray.Parse(jsonString);
                return jsonArray;
            }
            else
            {
                JSONObject jsonObj = JSONObject.Parse(jsonString);
                return jsonObj;
            }
        }

        /// 解釈したjsonの情報をまとめたクラス
        public class JSONData : ApiArrowInterface
        {
            /// <summary>
            /// JSONを解釈する
            /// </summary>
            /// <param name="json"></param>
            public static JSONData Parse(JSONObject json)
            {
                // Returns null for {}. For any object with keys it returns a record, whatever
                // those keys are, because Read reads nothing.
                if (false == IsEmptyObject(json))
                {
                    var value = new JSONData();
                    value.Read(json);
                    return value;
                }
                return null;
            }

            /// <summary>
            /// ジェネレータで出力された込み入ったコード群の処理
            /// </summary>
            /// <param name="json"></param>
            public void Read(JSONObject json)
            {
            }

            /// <summary>
            /// JSONObjectに変換する
            /// </summary>
            public JSONObject ToJSONObject()
            {
                // The record has no fields to write, so the result is always an empty JSON object.
                var value = new JSONObject();
                return value;
            }
        }
    }
}
