/*
 * Reads and writes a flat record of two long ids, a transaction id string and three int fields,
 * using the same entry points and helpers as the replay receive type. ParseString fills Data from
 * a top-level array and keeps a null for each empty object; ParseStringOne returns one record or
 * null. Read takes the six keys through CastLong or CastInt, except transactionId, which comes
 * from Str. ToJSONObject writes them back as JSON numbers and one string.
 */
namespace Dalmeria.Arrow.Utility.Json {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Boomlagoon.JSON;

    // Rootクラス
    public class ApiArrowChatBattleReplaySend {


        /// <summary>
        /// Null until Parse runs; each Parse call replaces it.
        /// </summary>
        public List<JSONData> m_data;

        public List<JSONData> Data { get { return m_data; } }

        public void ParseString(string jsonString) {
            // object型に変換するためにいったん、JSONArray型に変換
            var json = (JSONArray)DeserializeString(jsonString);
            Parse(json);
        }

        public void Parse(JSONArray json) {
            // Rootクラスを初期化
            m_data = new List<JSONData>();

            foreach (var json_data in json) {
                var s1 = JSONData.Parse(json_data.Obj);
                m_data.Add(s1);
            }
        }

        public static JSONData ParseStringOne(string jsonString) {
            // object型に変換するためにいったん、JSONObject型に変換
            var json = (JSONObject)DeserializeString(jsonString);
            return ParseOne(json);
        }

        public static JSONData ParseOne(JSONObject value) {
            var s1 = JSONData.Parse(value);

            return s1;
        }

        // EmptyObjectかどうか
        static private bool IsEmptyObject( JSONValue value ) {
            if( value.Type == JSONValueType.Object ) {
                var json = value.Obj;
                return 0 == json.Take( 1 ).Count();
            } else if( value.Type == JSONValueType.Array ) {
                var json = value.Array;
                return 0 == json.Length;
            }
            return false;
        }

        static private int CastInt( JSONValue json ) {
            // A number is truncated toward zero, so 7.8 becomes 7; a string goes through
            // int.Parse.
            if( json.Str == null ) {
                return (int)json.Number;
            }
            return int.Parse( json.Str );
        }
        // long型に変換
        static private long CastLong( JSONValue json ) {
            if( json.Str == null ) {
                return (long)json.Number;
            }
            return long.Parse( json.Str );
        }
        static private DateTime StringToDateTime( JSONValue json ) {
            return new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc ).AddSeconds(CastLong( json ));
        }

        private static object DeserializeString( string jsonString ) {
            // Only the first non-blank character decides the parser. An empty or blank string
            // throws IndexOutOfRangeException at the index below.
            jsonString = jsonString.TrimStart();
            if( jsonString[0] == '[' ) {
                return JSONArray.Parse( jsonString );
            } else {
                return JSONObject.Parse( jsonString );
            }
        }



        /// <summary>
        /// 受信データ
        /// </summary>
        public class JSONData : ApiArrowInterface {
            public long enemyUserId;
            public string transactionId;
            public int battleStartTime;
            public int kind;
            public int writeTime;
            public long writeUserId;

            public static JSONData Parse(JSONObject json) {
                if (false == IsEmptyObject(json)) {
                    var data = new JSONData();
                    data.Read(json);
                    return data;
                }
                return null;
            }

            public void Read(JSONObject json) {
                // Both ids go through CastLong, so a numeric string keeps all its digits, while a
                // JSON number above 2^53 may not.
                this.enemyUserId = CastLong(json["enemyUserId"]);
                this.transactionId = json["transactionId"].Str;
                this.battleStartTime = CastInt(json["battleStartTime"]);
                this.kind = CastInt(json["kind"]);
                this.writeTime = CastInt(json["writeTime"]);
                this.writeUserId = CastLong(json["writeUserId"]);
                
            }

            // JSONに変換
            public JSONObject ToJSONObject() {
                var json = new JSONObject();
                // Ids and ints are written as numbers even when they arrived as strings.
                json["enemyUserId"] = this.enemyUserId;
                json["transactionId"] = this.transactionId;
                json["battleStartTime"] = this.battleStartTime;
                json["kind"] = this.kind;
                json["writeTime"] = this.writeTime;
                json["writeUserId"] = this.writeUserId;
                return json;
            }

        }
    }
}
