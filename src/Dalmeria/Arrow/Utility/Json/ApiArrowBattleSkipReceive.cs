/*
 * Maps a JSON body into a tree of records. The top-level JSONData holds experience and money
 * totals plus two lists: drops, whose entries each own a list of JSONDataDropsItems, and
 * bonusItems, made of JSONDataBonusItems. Parsing runs top-down: each level's static Parse screens
 * out empty objects with IsEmptyObject and then calls Read, which parses its child lists through
 * the same pattern. ToJSONObject mirrors Read level by level with the same keys, so a serialized
 * tree can be parsed back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowBattleSkipReceive
    {
        /// <summary>
        /// Holds the records from the most recent Parse; it is null before any call and has a null
        /// entry for each empty object in the array.
        /// </summary>
        public List<JSONData> m_data;
        
        
        public ApiArrowBattleSkipReceive()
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
            // An array body makes DeserializeString return a JSONArray, so this cast throws
            // InvalidCastException; ParseString is the entry point for arrays.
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
            // Empty means no keys for an object or zero length for an array; a value of any other
            // type, such as a number or string, counts as non-empty and returns false.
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
            // Only the first non-blank character decides the parser, so a body starting with '{'
            // always takes the object branch; an empty body after trimming throws
            // IndexOutOfRangeException at index 0.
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
            public int teamExpSum;  ///< パーティーメンバーに付与する獲得済み経験値.
            public int moneySum;  ///< 獲得済みゼニー.
            public List<JSONDataDrops> drops;  ///< ドロップアイテム配列.
            public List<JSONDataBonusItems> bonusItems;  ///< ボーナスアイテム配列.
            
            public JSONData()
            {
            }

            // 変換関数.

            public static JSONData Parse(JSONObject json)
            {
                // An empty object gives null instead of a record with zeroed totals and null
                // lists, so callers must check the result before reading fields.
                if (!ApiArrowBattleSkipReceive.IsEmptyObject(json))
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
                teamExpSum = ApiArrowBattleSkipReceive.CastInt(json["teamExpSum"]);
                moneySum = ApiArrowBattleSkipReceive.CastInt(json["moneySum"]);
                // Fresh lists are built on every Read, so reading into a reused instance replaces
                // its earlier drops and bonusItems rather than adding to them.
                drops = new List<JSONDataDrops>();
                // The drops key must hold an array; each element is parsed as an object, and an
                // element that is an empty object leaves a null entry in drops.
                foreach (JSONValue temp in json["drops"].Array)
                {
                    drops.Add(JSONDataDrops.Parse(temp.Obj));
                }
                bonusItems = new List<JSONDataBonusItems>();
                foreach (JSONValue temp in json["bonusItems"].Array)
                {
                    bonusItems.Add(JSONDataBonusItems.Parse(temp.Obj));
                }
                
            }

            /// <summary>
            /// サブクラス用の作成関数.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["teamExpSum"] = teamExpSum;
                json["moneySum"] = moneySum;
                // Each child is serialized by its own ToJSONObject in list order; every entry must
                // be non-null here, so a list holding the nulls Parse gives for empty objects
                // cannot be written back.
                json["drops"] = new JSONArray();
                // drops and bonusItems must be set before this runs; on a freshly constructed
                // record that was never read they are null and the foreach throws
                // NullReferenceException.
                foreach (JSONDataDrops temp in drops)
                {
                    json["drops"].Array.Add(temp.ToJSONObject());
                }
                json["bonusItems"] = new JSONArray();
                foreach (JSONDataBonusItems temp in bonusItems)
                {
                    json["bonusItems"].Array.Add(temp.ToJSONObject());
                }
                
                return json;
            }
        }

        /// <summary>
        /// One drop entry, nested below the top record; it carries only the items list, read from
        /// and written to the items key.
        /// </summary>
        public class JSONDataDrops : ApiArrowInterface
        {
            public List<JSONDataDropsItems> items;  ///< アイテム配列.
            
            public JSONDataDrops()
            {
            }

            // 変換関数.

            public static JSONDataDrops Parse(JSONObject json)
            {
                if (!ApiArrowBattleSkipReceive.IsEmptyObject(json))
                {
                    JSONDataDrops parsedData = new JSONDataDrops();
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
                items = new List<JSONDataDropsItems>();
                // Each items element becomes a JSONDataDropsItems through its own Parse, one level
                // deeper in the same Parse-then-Read chain.
                foreach (JSONValue temp in json["items"].Array)
                {
                    items.Add(JSONDataDropsItems.Parse(temp.Obj));
                }
                
            }

            /// <summary>
            /// サブクラス用の作成関数.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["items"] = new JSONArray();
                foreach (JSONDataDropsItems temp in items)
                {
                    json["items"].Array.Add(temp.ToJSONObject());
                }
                
                return json;
            }
        }

        /// <summary>
        /// Leaf record of the drop tree with an id and a count; it has the same shape as
        /// JSONDataBonusItems but is a separate type.
        /// </summary>
        public class JSONDataDropsItems : ApiArrowInterface
        {
            public int id;  ///< アイテムのデータが入ったテーブルのプライマリーキー.
            public int num;  ///< 獲得数.
            
            public JSONDataDropsItems()
            {
            }

            // 変換関数.

            public static JSONDataDropsItems Parse(JSONObject json)
            {
                if (!ApiArrowBattleSkipReceive.IsEmptyObject(json))
                {
                    JSONDataDropsItems parsedData = new JSONDataDropsItems();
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
                // Both fields go through CastInt, so {"id":"5","num":2} gives id 5 and num 2.
                id = ApiArrowBattleSkipReceive.CastInt(json["id"]);
                num = ApiArrowBattleSkipReceive.CastInt(json["num"]);
            }

            /// <summary>
            /// サブクラス用の作成関数.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = id;
                json["num"] = num;
                return json;
            }
        }

        /// <summary>
        /// Leaf record for the top-level bonusItems list, read and written with the same id and num
        /// keys as a drop item.
        /// </summary>
        public class JSONDataBonusItems : ApiArrowInterface
        {
            public int id;  ///< アイテムのデータが入ったテーブルのプライマリーキー.
            public int num;  ///< 獲得数.
            
            public JSONDataBonusItems()
            {
            }

            // 変換関数.

            public static JSONDataBonusItems Parse(JSONObject json)
            {
                if (!ApiArrowBattleSkipReceive.IsEmptyObject(json))
                {
                    JSONDataBonusItems parsedData = new JSONDataBonusItems();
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
                id = ApiArrowBattleSkipReceive.CastInt(json["id"]);
                num = ApiArrowBattleSkipReceive.CastInt(json["num"]);
            }

            /// <summary>
            /// サブクラス用の作成関数.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = id;
                json["num"] = num;
                return json;
            }
        }

    } // class ApiArrowBattleSkipReceive.

} // namespace Dalmeria.Arrow.Utility.Json.
