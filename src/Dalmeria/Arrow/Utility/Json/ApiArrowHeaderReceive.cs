/*
 * Reads the common header that comes back with a server reply into a typed record, and can write
 * it back out. ParseString or Parse turns an array into a list of headers, and ParseStringOne or
 * ParseOne reads one header object. Both go through DeserializeString and JSONData.Parse. Read
 * converts numbers with CastInt or CastLong, takes strings as they are, and turns the date field
 * from epoch seconds into a UTC DateTime. ToJSONObject writes the same ten keys back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Utility.Json
{
    /// <summary>
    /// ヘッダー受信
    /// </summary>
    public class ApiArrowHeaderReceive
    {
        /// <summary>
        /// Null until a parse runs. After that it holds one header per array element, and null
        /// where that element was {}.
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
            // Only array text fits this cast. A single header object must go through
            // ParseStringOne instead.
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            this.Parse(json);
        }

        /// <summary>
        /// jsonを取得する
        /// </summary>
        /// <param name="json"></param>
        public void Parse(JSONArray json)
        {
            // Replaces the list on each call rather than appending, so an earlier list taken from
            // Data is left unchanged.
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
            // The usual entry point for one header object. Returns null when the object has no
            // keys.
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
            // A numeric string such as "200" gives 200, and a JSON number 200 gives 200. A
            // non-numeric string makes int.Parse throw FormatException.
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
            // Interprets the value as seconds after 1970-01-01 00:00:00 UTC and returns a UTC
            // DateTime. For example, 1000000000 gives 2001-09-09 01:46:40 UTC.
            DateTime jstBaseTime = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            DateTime value = jstBaseTime.AddSeconds(ApiArrowHeaderReceive.CastLong(json));
            return value;
        }

        /// <summary>
        /// jsonのデシリアライズ
        /// </summary>
        /// <param name="jsonString"></param>
        /// <returns></returns>
        static object DeserializeString(string jsonString)
        {
            // Leading whitespace is dropped so the first real character can decide between
            // JSONArray.Parse and JSONObject.Parse.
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
            /// ボタン処理結果
            public int result;
            /// アプリケーションバージョン
            public string appVer;
            /// パラメータバージョン
            public int paramVer;
            /// メッセージ種別
            public int messageType;
            /// お知らせやメンテナンス情報の文章
            public string message;
            /// お知らせを表示するときのジャンプ先
            public string jump;
            /// エラー時に落としたサーバ時刻
            public DateTime date;
            /// <summary>
            /// JSONを解釈する
            /// </summary>
            /// <param name="json"></param>
            public static JSONData Parse(JSONObject json)
            {
                // An empty header object yields null, so a missing header can be told apart from
                // one with zero values.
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
                // userId goes through CastLong for 64-bit range. The other number fields go
                // through CastInt, so any of them may come as numbers or numeric strings.
                this.userId = ApiArrowHeaderReceive.CastLong(json["userId"]);
                this.world = ApiArrowHeaderReceive.CastInt(json["world"]);
                this.session = json["session"].Str;
                this.result = ApiArrowHeaderReceive.CastInt(json["result"]);
                this.appVer = json["appVer"].Str;
                this.paramVer = ApiArrowHeaderReceive.CastInt(json["paramVer"]);
                this.messageType = ApiArrowHeaderReceive.CastInt(json["messageType"]);
                this.message = json["message"].Str;
                this.jump = json["jump"].Str;
                // The date is read as a count of epoch seconds through StringToDateTime, not as
                // text, so a numeric string or a JSON number both work.
                this.date = ApiArrowHeaderReceive.StringToDateTime(json["date"]);
            }

            /// <summary>
            /// JSONObjectに変換する
            /// </summary>
            public JSONObject ToJSONObject()
            {
                var value = new JSONObject();
                // Writes the keys in the same set Read uses, so the result can be parsed again by
                // Parse.
                value["userId"] = (double)this.userId; //long
                value["world"] = (double)this.world; //int
                value["session"] = this.session; //string
                value["result"] = (double)this.result; //int
                value["appVer"] = this.appVer; //string
                value["paramVer"] = (double)this.paramVer; //int
                value["messageType"] = (double)this.messageType; //int
                value["message"] = this.message; //string
                value["jump"] = this.jump; //string
                // This writes date as a count of seconds since 1970-01-01 UTC, as Read expects.
                value["date"] = (double)(long)(this.date - new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalSeconds; //DateTime
                return value;
            }
        }
    }
}
