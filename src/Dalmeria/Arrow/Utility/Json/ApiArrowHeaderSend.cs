/*
 * Builds and reads the header sent with each request: user id, world, session, platform and
 * locale. ParseString or Parse turns an array of header objects into the m_data list, and
 * ParseStringOne or ParseOne reads one. Both string routes pass through DeserializeString, which
 * chooses array or object by the first non-blank character. JSONData.Read and ToJSONObject use the
 * same five keys, so a record written out can be parsed back unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Utility.Json
{
    /// <summary>
    /// ヘッダー送信
    /// </summary>
    public class ApiArrowHeaderSend
    {
        /// <summary>
        /// Null before ParseString or Parse runs. After that it holds one entry per array element,
        /// null for each {}.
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
            // Accepts only array text. A single header object has to go through ParseStringOne.
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            this.Parse(json);
        }

        /// <summary>
        /// jsonを取得する
        /// </summary>
        /// <param name="json"></param>
        public void Parse(JSONArray json)
        {
            // Starts a new list on every call. Elements are read through their Obj, and an empty
            // one adds null.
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
            // Accepts only object text. Array text makes this cast throw.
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
            // Object emptiness is tested by asking for one key at most. Arrays are tested by
            // Length, and other value types count as not empty.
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
            // A JSON number is truncated toward zero, so 7.9 gives 7. A string is handed to
            // int.Parse, which needs plain integer text.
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
            // Reads whole seconds since 1970-01-01 UTC through CastLong. For example, 60 gives
            // 1970-01-01 00:01:00 UTC.
            DateTime jstBaseTime = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            DateTime value = jstBaseTime.AddSeconds(ApiArrowHeaderSend.CastLong(json));
            return value;
        }

        /// <summary>
        /// jsonのデシリアライズ
        /// </summary>
        /// <param name="jsonString"></param>
        /// <returns></returns>
        static object DeserializeString(string jsonString)
        {
            // Trimming first means input with leading newlines still reaches the array branch when
            // it starts with '['.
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
            /// ユーザーID
            public long userId;
            /// 数字
            public int world;
            /// セッション(32文字の英数字)
            public string session;
            /// プラットフォーム
            public string platform;
            /// 国コード3文字
            public string locale;
            /// <summary>
            /// JSONを解釈する
            /// </summary>
            /// <param name="json"></param>
            public static JSONData Parse(JSONObject json)
            {
                // Builds a record only for an object with at least one key, and returns null
                // otherwise.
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
                // userId uses CastLong and world uses CastInt. The session, platform and locale
                // fields are taken as they are from Str.
                this.userId = ApiArrowHeaderSend.CastLong(json["userId"]);
                this.world = ApiArrowHeaderSend.CastInt(json["world"]);
                this.session = json["session"].Str;
                this.platform = json["platform"].Str;
                this.locale = json["locale"].Str;
            }

            /// <summary>
            /// JSONObjectに変換する
            /// </summary>
            public JSONObject ToJSONObject()
            {
                var value = new JSONObject();
                // userId and world are written as doubles, and the strings are written as they
                // are, under the same keys Read uses.
                value["userId"] = (double)this.userId; //long
                value["world"] = (double)this.world; //int
                value["session"] = this.session; //string
                value["platform"] = this.platform; //string
                value["locale"] = this.locale; //string
                return value;
            }
        }
    }
}
