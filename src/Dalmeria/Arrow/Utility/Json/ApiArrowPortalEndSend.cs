/*
 * Converts JSON text into records that hold a transaction id string and two integers, finishBlow
 * and star, and converts records back into JSON objects. DeserializeString chooses the array or
 * object parser from the first non-blank character. ParseString feeds an array to Parse, which
 * stores one entry per element in m_data (exposed as Data), while ParseStringOne and ParseOne
 * handle a single object. The nested JSONData.Parse returns null for a null or key-less object;
 * otherwise Read takes the string field directly and the two integers through CastInt.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
    /// <summary>
    /// ポータル終了情報取得のリクエストのレスポンス
    /// </summary>
    public class ApiArrowPortalEndSend
    {
        // --------------------------------------------------
        // public variables
        // --------------------------------------------------

        // DATA
        public System.Collections.Generic.List<JSONData> m_data;

        // --------------------------------------------------
        // properties
        // --------------------------------------------------

        // DATA
        public System.Collections.Generic.List<JSONData> Data
        {
            // Hands back m_data itself; it is null until Parse has been called.
            get { return m_data; }
        }

        // --------------------------------------------------
        // public methods
        // --------------------------------------------------
        /// <summary>
        /// 文字列からデータ解析
        /// </summary>
        /// <param name="jsonString"> 解析対象文字列 </param>
        public void ParseString(string jsonString)
        {
            // Only top-level array text gives a non-null array here.
            var json = DeserializeString(jsonString) as Boomlagoon.JSON.JSONArray;
            this.Parse(json);
        }

        /// <summary>
        /// JSON配列 からデータ解析
        /// </summary>
        /// <param name="json"> 解析対象のJSON配列 </param>
        public void Parse(Boomlagoon.JSON.JSONArray json)
        {
            // A new list is made per call, so the results of an earlier parse are dropped.
            m_data = new List<JSONData>();
            foreach (var item in json)
            {
                var data = JSONData.Parse(item.Obj);
                // Empty objects are added as null entries, so indexes in m_data match the source
                // array.
                m_data.Add(data);
            }
        }
        
        /// <summary>
        /// 文字列から単データ解析
        /// </summary>
        /// <param name="jsonString"> 解析対象文字列 </param>
        /// <returns> 解析したメンバ 失敗で null </returns>
        public static JSONData ParseStringOne(string jsonString)
        {
            // Array text makes this cast null, and ParseOne then returns null.
            var json = DeserializeString(jsonString) as Boomlagoon.JSON.JSONObject;

            return ParseOne(json);
        }

        /// <summary>
        /// JSONObject 一つ分のみを解析
        /// </summary>
        /// <param name="value">解析対象をラップした値</param>
        /// <returns> 解析したメンバ 失敗で null </returns>
        public static JSONData ParseOne(Boomlagoon.JSON.JSONObject value)
        {
            JSONData data = JSONData.Parse(value);
            return data;
        }



        // --------------------------------------------------
        // private methods
        // --------------------------------------------------
        /// <summary>
        /// 値にkvpがないことを確認
        /// </summary>
        /// <param name="value"> 確認対象 </param>
        /// <returns> 見つからない場合は true </returns>
        private static bool IsEmptyObject(Boomlagoon.JSON.JSONValue value)
        {
            if (value.Type == Boomlagoon.JSON.JSONValueType.Object)
            {
                var obj = value.Obj;
                // Take(1) stops at the first pair, so the test stays cheap for large objects.
                return 0 == obj.Take(1).Count();
            }
            else if (value.Type == Boomlagoon.JSON.JSONValueType.Array)
            {
                var array = value.Array;
                return 0 == array.Length;
            }

            return false;
        }

        private static int CastInt(Boomlagoon.JSON.JSONValue json)
        {
            var value = json;
            // Numbers are cast from Number, truncating toward zero (2.7 gives 2). Numeric strings
            // go through int.Parse, which throws on non-digits or on values outside the int range.
            return (value.Str == null) ? (int)(value.Number) : int.Parse( value.Str );
        }

        private static long CastLong(Boomlagoon.JSON.JSONValue json)
        {
            var value = json;
            return (value.Str == null) ? (long)(value.Number) : long.Parse(value.Str);
        }

        private static DateTime StringToDateTime(Boomlagoon.JSON.JSONValue json)
        {
            var utctime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds( CastLong(json) );
            return utctime;
        }

        private static object DeserializeString(string jsonString)
        {
            // Leading whitespace is skipped before the '[' test; an empty or blank string has no
            // first character to test.
            jsonString = jsonString.TrimStart();
            if (jsonString[0] == '[')
            {
                var array = Boomlagoon.JSON.JSONArray.Parse(jsonString);
                return array as object;
            }

            var value = Boomlagoon.JSON.JSONObject.Parse(jsonString);
            return value as object;
        }


        /// <summary>
        /// DATA の値情報.
        /// </summary>
        public class JSONData : ApiArrowInterface
        {
            // --------------------------------------------------
            // public variables
            // --------------------------------------------------

            // transactionId
            public string transactionId;
            // finishBlow
            public int finishBlow;
            // star
            public int star;


            // --------------------------------------------------
            // public methods
            // --------------------------------------------------


            /// <summary>
            /// データ解析
            /// </summary>
            /// <param name="json"> 解析対象 json オブジェクト </param>
            public static JSONData Parse(Boomlagoon.JSON.JSONObject json)
            {
                if (json != null && false == ApiArrowPortalEndSend.IsEmptyObject(json))
                {
                    var me = new JSONData();
                    me.Read(json);
                    return me;
                }
                return null;
            }

            public void Read(Boomlagoon.JSON.JSONObject json)
            {
                // Taken from Str, so it stays null when the value has no string form, the same Str
                // test that CastInt relies on.
                transactionId = json["transactionId"].Str;
                // Both integers accept a number or a numeric string: {"finishBlow":"3","star":2}
                // reads as 3 and 2.
                finishBlow = ApiArrowPortalEndSend.CastInt(json["finishBlow"]);
                star = ApiArrowPortalEndSend.CastInt(json["star"]);
            }

            public Boomlagoon.JSON.JSONObject ToJSONObject()
            {
                var obj = new Boomlagoon.JSON.JSONObject();
                // Values are written as they were read, so the example above comes back with
                // finishBlow as the number 3, not the string "3".
                obj["transactionId"] = transactionId;
                obj["finishBlow"] = finishBlow;
                obj["star"] = star;
                return obj;
            }

        } //JSONData
    }
}
