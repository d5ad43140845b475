/*
 * Turns the server's JSON for a guild status reply into typed records, and turns those records
 * back into JSON. ParseString or Parse fills m_data with one JSONData per array element, while
 * ParseStringOne and ParseOne read a single object; both string routes go through
 * DeserializeString, which picks array or object by the first non-blank character. JSONData.Read
 * fills its numbers through CastInt and hands the nested guild status object and the two lists to
 * the Parse methods of JSONDataGuildStatus, JSONDataGuildUsers and JSONDataApplyGuilds. Each Parse
 * returns null for an empty object, and each ToJSONObject writes the same keys its Read reads,
 * with integers stored as doubles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Utility.Json
{
    /// <summary>
    /// ギルド情報ステータス受信
    /// </summary>
    public class ApiArrowGuildStatusReceive
    {
        /// <summary>
        /// Stays null until ParseString or Parse runs. After that it holds one entry per array
        /// element, in array order, and an entry is null wherever that element was an empty object.
        /// </summary>
        public List<JSONData> m_data;

        /// <summary>
        /// Returns the list instance held in m_data itself, so callers see null before any parse
        /// and can change the stored list through it.
        /// </summary>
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
            // The text must start with '[' after leading whitespace. Object text makes
            // DeserializeString return a JSONObject, and this cast then throws
            // InvalidCastException.
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            this.Parse(json);
        }

        /// <summary>
        /// jsonを取得する
        /// </summary>
        /// <param name="json"></param>
        public void Parse(JSONArray json)
        {
            // Each call builds a new list rather than adding to the old one. A caller that kept
            // the earlier list from Data keeps the earlier results.
            this.m_data = new List<JSONData>();
            foreach (var item in json)
            {
                // Each element is read through its Obj. An element that is {} yields null here and
                // is still added, so the list length matches the array length.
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
            // This is the mirror of ParseString for a lone object. Array text makes
            // DeserializeString return a JSONArray, and this cast then throws.
            JSONObject json = (JSONObject)DeserializeString(jsonString);
            return ParseOne(json);
        }

        /// <summary>
        /// 単体でアクセスしてきた場合の解釈＆処理系
        /// </summary>
        public static JSONData ParseOne(JSONObject value)
        {
            // The result is null when the object has no keys, so callers must check before using
            // its fields.
            JSONData data = JSONData.Parse(value);
            return data;
        }

        /// <summary>
        /// 空のオブジェクトかチェック
        /// </summary>
        /// <param name="value"></param>
        static bool IsEmptyObject(JSONValue value)
        {
            // For an object, Take(1).Count() only checks whether at least one key exists, without
            // counting them all. An array counts as empty at length 0. Any other value type
            // returns false, so Parse goes on to Read.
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
            // Accepts both a JSON number and a numeric string. For example, 12 gives 12 and "12"
            // gives 12. The number 3.7 is truncated toward zero to 3, but the string "3.7" makes
            // int.Parse throw FormatException.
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
            // Works the same way as CastInt but keeps 64-bit range, which the user id in
            // JSONDataGuildUsers needs.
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
            // Reads the value as whole seconds since 1970-01-01 00:00:00 UTC, through CastLong,
            // and returns a UTC DateTime. For example, 86400 gives 1970-01-02 00:00:00 UTC.
            DateTime jstBaseTime = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            DateTime value = jstBaseTime.AddSeconds(ApiArrowGuildStatusReceive.CastLong(json));
            return value;
        }

        /// <summary>
        /// jsonのデシリアライズ
        /// </summary>
        /// <param name="jsonString"></param>
        /// <returns></returns>
        static object DeserializeString(string jsonString)
        {
            // Leading spaces or newlines are removed so they cannot hide a '['. Only that first
            // character chooses the branch, and anything other than '[' is parsed as an object.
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
            /// ギルド情報詳細
            public JSONDataGuildStatus guildStatus;
            /// ギルド所属ユーザ一覧
            public List<JSONDataGuildUsers> guildUsers;
            /// GEM購入数
            public int buyGem;
            /// 申請中ギルド一覧
            public List<JSONDataApplyGuilds> applyGuilds;
            /// 敬意ポイント数
            public int respectNum;
            /// 敬意ポイント上限
            public int respectMax;
            /// 受け取りコイン数
            public int recieveCoin;
            /// <summary>
            /// JSONを解釈する
            /// </summary>
            /// <param name="json"></param>
            public static JSONData Parse(JSONObject json)
            {
                // An empty object yields null instead of a record full of default values. A record
                // is only built when at least one key exists.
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
                // The nested guildStatus object goes through its own Parse, so it is null when the
                // server sends {} for it.
                this.guildStatus = JSONDataGuildStatus.Parse(json["guildStatus"].Obj);
                this.guildUsers = new List<JSONDataGuildUsers>();
                // The list is rebuilt on each Read. An element that is {} is added as null, so the
                // list keeps the array's length and order.
                foreach (var item in json["guildUsers"].Array)
                {
                    this.guildUsers.Add(JSONDataGuildUsers.Parse(item.Obj));
                }
                // The number fields all go through CastInt, so each may arrive as a JSON number or
                // as a numeric string.
                this.buyGem = ApiArrowGuildStatusReceive.CastInt(json["buyGem"]);
                this.applyGuilds = new List<JSONDataApplyGuilds>();
                foreach (var item in json["applyGuilds"].Array)
                {
                    this.applyGuilds.Add(JSONDataApplyGuilds.Parse(item.Obj));
                }
                this.respectNum = ApiArrowGuildStatusReceive.CastInt(json["respectNum"]);
                this.respectMax = ApiArrowGuildStatusReceive.CastInt(json["respectMax"]);
                this.recieveCoin = ApiArrowGuildStatusReceive.CastInt(json["recieveCoin"]);
            }

            /// <summary>
            /// JSONObjectに変換する
            /// </summary>
            public JSONObject ToJSONObject()
            {
                // Writes exactly the keys Read reads, so passing this output back into Parse gives
                // an equal record. Integers are written as doubles, which CastInt reads back as
                // numbers.
                var value = new JSONObject();
                value["guildStatus"] = this.guildStatus.ToJSONObject();
                // An empty array is stored under the key first. The nested objects are then added
                // through the stored entry, in list order.
                value["guildUsers"] = new JSONArray();
                foreach (var item in this.guildUsers)
                {
                    value["guildUsers"].Array.Add(item.ToJSONObject());
                }
                value["buyGem"] = (double)this.buyGem; //int
                value["applyGuilds"] = new JSONArray();
                foreach (var item in this.applyGuilds)
                {
                    value["applyGuilds"].Array.Add(item.ToJSONObject());
                }
                value["respectNum"] = (double)this.respectNum; //int
                value["respectMax"] = (double)this.respectMax; //int
                value["recieveCoin"] = (double)this.recieveCoin; //int
                return value;
            }
        }

        /// 解釈したjsonの情報をまとめたクラス
        public class JSONDataGuildStatus : ApiArrowInterface
        {
            /// ギルドID
            public int id;
            /// ギルド名
            public string name;
            /// ギルドロゴ
            public int logo;
            /// オープンしている国
            public int country;
            /// 所属ポイント
            public int point;
            /// ギルドメッセージ
            public string message;
            /// 所属ユーザ数
            public int userNum;
            /// 所属できる最大ユーザ数
            public int userMax;
            /// 仮所属中ユーザ数
            public int applyUserNum;
            /// 参加種別
            public int joinKind;
            /// 参加必要クエストレベル
            public int joinLevel;
            /// <summary>
            /// JSONを解釈する
            /// </summary>
            /// <param name="json"></param>
            public static JSONDataGuildStatus Parse(JSONObject json)
            {
                // Returns null for an empty guild status object, which JSONData.Read then stores
                // as its guildStatus.
                if (false == IsEmptyObject(json))
                {
                    var value = new JSONDataGuildStatus();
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
                // The id and the other number fields go through CastInt. The name and message
                // fields are taken as they are from Str.
                this.id = ApiArrowGuildStatusReceive.CastInt(json["id"]);
                this.name = json["name"].Str;
                this.logo = ApiArrowGuildStatusReceive.CastInt(json["logo"]);
                this.country = ApiArrowGuildStatusReceive.CastInt(json["country"]);
                this.point = ApiArrowGuildStatusReceive.CastInt(json["point"]);
                this.message = json["message"].Str;
                this.userNum = ApiArrowGuildStatusReceive.CastInt(json["userNum"]);
                this.userMax = ApiArrowGuildStatusReceive.CastInt(json["userMax"]);
                this.applyUserNum = ApiArrowGuildStatusReceive.CastInt(json["applyUserNum"]);
                this.joinKind = ApiArrowGuildStatusReceive.CastInt(json["joinKind"]);
                this.joinLevel = ApiArrowGuildStatusReceive.CastInt(json["joinLevel"]);
            }

            /// <summary>
            /// JSONObjectに変換する
            /// </summary>
            public JSONObject ToJSONObject()
            {
                // Mirrors Read key for key, with each int written as a double and each string as
                // it is.
                var value = new JSONObject();
                value["id"] = (double)this.id; //int
                value["name"] = this.name; //string
                value["logo"] = (double)this.logo; //int
                value["country"] = (double)this.country; //int
                value["point"] = (double)this.point; //int
                value["message"] = this.message; //string
                value["userNum"] = (double)this.userNum; //int
                value["userMax"] = (double)this.userMax; //int
                value["applyUserNum"] = (double)this.applyUserNum; //int
                value["joinKind"] = (double)this.joinKind; //int
                value["joinLevel"] = (double)this.joinLevel; //int
                return value;
            }
        }

        /// 解釈したjsonの情報をまとめたクラス
        public class JSONDataGuildUsers : ApiArrowInterface
        {
            /// ユーザID
            public long id;
            /// アバター
            public int avatar;
            /// ユーザ名
            public string name;
            /// ユーザレベル
            public int level;
            /// ギルドロール
            public int role;
            /// 前回ログインから何時間経過したか
            public int lastLogin;
            /// 獲得ポイント
            public int point;
            /// 参加回数
            public int raidNum;
            /// <summary>
            /// JSONを解釈する
            /// </summary>
            /// <param name="json"></param>
            public static JSONDataGuildUsers Parse(JSONObject json)
            {
                // Returns null for an empty member object. JSONData.Read still adds that null to
                // guildUsers.
                if (false == IsEmptyObject(json))
                {
                    var value = new JSONDataGuildUsers();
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
                // The id is the only field here read with CastLong, so it keeps 64-bit range. The
                // other number fields are ints.
                this.id = ApiArrowGuildStatusReceive.CastLong(json["id"]);
                this.avatar = ApiArrowGuildStatusReceive.CastInt(json["avatar"]);
                this.name = json["name"].Str;
                this.level = ApiArrowGuildStatusReceive.CastInt(json["level"]);
                this.role = ApiArrowGuildStatusReceive.CastInt(json["role"]);
                this.lastLogin = ApiArrowGuildStatusReceive.CastInt(json["lastLogin"]);
                this.point = ApiArrowGuildStatusReceive.CastInt(json["point"]);
                this.raidNum = ApiArrowGuildStatusReceive.CastInt(json["raidNum"]);
            }

            /// <summary>
            /// JSONObjectに変換する
            /// </summary>
            public JSONObject ToJSONObject()
            {
                // The long id is written as a double, like the int fields, and the keys match
                // Read.
                var value = new JSONObject();
                value["id"] = (double)this.id; //long
                value["avatar"] = (double)this.avatar; //int
                value["name"] = this.name; //string
                value["level"] = (double)this.level; //int
                value["role"] = (double)this.role; //int
                value["lastLogin"] = (double)this.lastLogin; //int
                value["point"] = (double)this.point; //int
                value["raidNum"] = (double)this.raidNum; //int
                return value;
            }
        }

        /// 解釈したjsonの情報をまとめたクラス
        public class JSONDataApplyGuilds : ApiArrowInterface
        {
            /// ギルドID
            public int id;
            /// ギルド名
            public string name;
            /// ギルドロゴ
            public int logo;
            /// オープンしている国
            public int country;
            /// ギルドメッセージ
            public string message;
            /// 参加種別
            public int joinKind;
            /// 参加必要クエストレベル
            public int joinLevel;
            /// 所属ユーザ数
            public int userNum;
            /// ギルド申請状況
            public int joinStatus;
            /// <summary>
            /// JSONを解釈する
            /// </summary>
            /// <param name="json"></param>
            public static JSONDataApplyGuilds Parse(JSONObject json)
            {
                // Returns null for an empty entry. JSONData.Read still adds that null to
                // applyGuilds.
                if (false == IsEmptyObject(json))
                {
                    var value = new JSONDataApplyGuilds();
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
                // Reads the same kind of fields as JSONDataGuildStatus but without point, userMax
                // or applyUserNum, and adds joinStatus.
                this.id = ApiArrowGuildStatusReceive.CastInt(json["id"]);
                this.name = json["name"].Str;
                this.logo = ApiArrowGuildStatusReceive.CastInt(json["logo"]);
                this.country = ApiArrowGuildStatusReceive.CastInt(json["country"]);
                this.message = json["message"].Str;
                this.joinKind = ApiArrowGuildStatusReceive.CastInt(json["joinKind"]);
                this.joinLevel = ApiArrowGuildStatusReceive.CastInt(json["joinLevel"]);
                this.userNum = ApiArrowGuildStatusReceive.CastInt(json["userNum"]);
                this.joinStatus = ApiArrowGuildStatusReceive.CastInt(json["joinStatus"]);
            }

            /// <summary>
            /// JSONObjectに変換する
            /// </summary>
            public JSONObject ToJSONObject()
            {
                // Writes the nine keys Read reads, so a round trip through Parse keeps every
                // field.
                var value = new JSONObject();
                value["id"] = (double)this.id; //int
                value["name"] = this.name; //string
                value["logo"] = (double)this.logo; //int
                value["country"] = (double)this.country; //int
                value["message"] = this.message; //string
                value["joinKind"] = (double)this.joinKind; //int
                value["joinLevel"] = (double)this.joinLevel; //int
                value["userNum"] = (double)this.userNum; //int
                value["joinStatus"] = (double)this.joinStatus; //int
                return value;
            }
        }
    }
}
