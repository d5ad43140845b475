/*
 * Maps the chest list returned by the chest info request into typed objects and back. JSONData
 * holds the list under chests. Each entry becomes a JSONDataChests with prices, counters, flags
 * and a nested JSONDataChestsIcons holding four integer lists. Reading descends from the list to
 * each chest and then to its icons, and each level calls the next level's Parse, which returns
 * null for an empty object. ToJSONObject retraces the same tree, so it needs every chest and every
 * icons object to be present.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Boomlagoon.JSON;

//############################
//##  宝箱情報取得（初期化） ##
//############################

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowChestInfoReceive
    {
        public class JSONData : ApiArrowInterface
        {
            // 返却データ(配列)
            public List<JSONDataChests> chests;// 宝箱一覧
            
            public static JSONData Parse(JSONObject json)
            {
                if (IsEmptyObject(json)) return null;
                var obj = new JSONData();
                // Fields are filled only through Read, so an instance from Parse always reflects
                // one whole chests array.
                obj.Read(json);
                return obj;
            }
            
            public void Read(JSONObject json)
            {
                // Each element of chests is read as an object; an element that is {} becomes a
                // null entry in the list.
                chests = new List<JSONDataChests>();
                foreach(var v in json["chests"].Array)
                {
                    chests.Add(JSONDataChests.Parse(v.Obj));
                }
            }
            
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["chests"] = new JSONArray();
                // ToJSONObject is called on each chest, so a null entry left by an empty element
                // throws NullReferenceException here.
                foreach(var v in chests)
                {
                    json["chests"].Array.Add(v.ToJSONObject());
                }
                return json;
            }
        }

        public class JSONDataChests : ApiArrowInterface
        {
            // 返却データ配下(配列)
            public int kind;// 宝箱の種類
            public int pay;// 有料かどうか。0=無料、1=有料。
            public int price;// 1回開封時の金額（有料の場合）
            public int priceDown;// 10回開封時の金額（1回毎の金額）
            public int price10;// 10回開封時の金額（購入時の総額）
            public long eventStart;// 開催期間（開始）
            public long eventEnd;// 開催期間（終了）
            public int coolDownSec;// 無料開封可能までのクールダウン時間（秒）
            public int num;// 開封可能回数（無料の場合、0未満で開封可能）
            public JSONDataChestsIcons icons;// 宝箱中身アイコン
            public int ticketNum;// 回数券の有無（該当アイテムを持っているかどうか。0=無い、1=ある。）
            public int enable;// 10回開封可能かどうか（0：不可、1：可能）
            
            public static JSONDataChests Parse(JSONObject json)
            {
                if (IsEmptyObject(json)) return null;
                var obj = new JSONDataChests();
                obj.Read(json);
                return obj;
            }
            
            public void Read(JSONObject json)
            {
                kind = CastInt(json["kind"]);
                pay = CastInt(json["pay"]);
                price = CastInt(json["price"]);
                priceDown = CastInt(json["priceDown"]);
                price10 = CastInt(json["price10"]);
                // The period bounds are read as 64-bit values with CastLong, so they may arrive as
                // numbers or numeric strings beyond the range of int.
                eventStart = CastLong(json["eventStart"]);
                eventEnd = CastLong(json["eventEnd"]);
                coolDownSec = CastInt(json["coolDownSec"]);
                num = CastInt(json["num"]);
                // Icons go through Parse, so "icons": {} leaves icons null; ToJSONObject below
                // calls icons.ToJSONObject() and therefore needs icons to be non-null.
                icons = JSONDataChestsIcons.Parse(json["icons"].Obj);
                ticketNum = CastInt(json["ticketNum"]);
                enable = CastInt(json["enable"]);
            }
            
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["kind"] = kind;
                json["pay"] = pay;
                json["price"] = price;
                json["priceDown"] = priceDown;
                json["price10"] = price10;
                json["eventStart"] = eventStart;
                json["eventEnd"] = eventEnd;
                json["coolDownSec"] = coolDownSec;
                json["num"] = num;
                json["icons"] = icons.ToJSONObject();
                json["ticketNum"] = ticketNum;
                json["enable"] = enable;
                return json;
            }
        }

        public class JSONDataChestsIcons : ApiArrowInterface
        {
            // 返却データ配下(配列)
            public List<int> main;// メイン
            public List<int> sub;// サブ
            public List<int> weekly;// 真レジェ週間ハント
            public List<int> daily;// 進化ファイターズ毎月
            
            public static JSONDataChestsIcons Parse(JSONObject json)
            {
                if (IsEmptyObject(json)) return null;
                var obj = new JSONDataChestsIcons();
                obj.Read(json);
                return obj;
            }
            
            public void Read(JSONObject json)
            {
                // All four lists are read the same way, with each value passed through CastInt, so
                // an array like [3, "7"] gives 3 and 7.
                main = new List<int>();
                foreach(var v in json["main"].Array)
                {
                    main.Add(CastInt(v));
                }
                sub = new List<int>();
                foreach(var v in json["sub"].Array)
                {
                    sub.Add(CastInt(v));
                }
                weekly = new List<int>();
                foreach(var v in json["weekly"].Array)
                {
                    weekly.Add(CastInt(v));
                }
                daily = new List<int>();
                foreach(var v in json["daily"].Array)
                {
                    daily.Add(CastInt(v));
                }
            }
            
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["main"] = new JSONArray();
                foreach(var v in main)
                {
                    // Each int is written back as a JSON number, so values that were read from
                    // strings come out as numbers: "7" is written as 7.
                    json["main"].Array.Add(v);
                }
                json["sub"] = new JSONArray();
                foreach(var v in sub)
                {
                    json["sub"].Array.Add(v);
                }
                json["weekly"] = new JSONArray();
                foreach(var v in weekly)
                {
                    json["weekly"].Array.Add(v);
                }
                json["daily"] = new JSONArray();
                foreach(var v in daily)
                {
                    json["daily"].Array.Add(v);
                }
                return json;
            }
        }
        
        public List<JSONData> m_data;
        public List<JSONData> Data { get { return m_data; } }
        
        public void ParseString(string jsonString)
        {
            // ParseString needs a top-level array and yields one JSONData per element, while
            // ParseStringOne below needs a single object.
            var json = (JSONArray)DeserializeString(jsonString);
            Parse(json);
        }
            
        public void Parse(JSONArray json)
        {
            // Each call starts a new list, so a second Parse discards the result of the first.
            m_data = new List<JSONData>();
            foreach(var v in json)
            {
                JSONData obj = JSONData.Parse(v.Obj);
                m_data.Add(obj);
            }
        }
        
        public static JSONData ParseStringOne(string jsonString)
        {
            var json = (JSONObject)DeserializeString(jsonString);
            return ParseOne(json);
        }
        
        public static JSONData ParseOne(JSONObject value)
        {
            JSONData obj = JSONData.Parse(value);
            return obj;
        }

        static private bool IsEmptyObject(JSONValue value)
        {
            if (value.Type == JSONValueType.Object)
            {
                var v = value.Obj;
                // Any key makes the object non-empty, even a key that is not one of the expected
                // fields.
                return 0 == v.Take(1).Count();
            }
            else
            if (value.Type == JSONValueType.Array)
            {
                // An array with no elements also counts as empty, although the Parse methods here
                // only pass objects.
                var v = value.Array;
                return 0 == v.Length;
            }
            return false;
        }
        static private int CastInt(JSONValue json)
        {
            var v = json;
            // The Str check comes first, so a quoted number is parsed as text and only a value
            // without a string uses Number.
            return v.Str != null ? int.Parse(v.Str) : (int)v.Number;
        }
        static private long CastLong(JSONValue json)
        {
            var v = json;
            return v.Str != null ? long.Parse(v.Str) : (long)v.Number;
        }
        static private DateTime StringToDateTime(JSONValue json)
        {
            // Adds the value as seconds to midnight on 1970-01-01 UTC: 3600 gives 01:00 on that
            // day.
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
        }

        static private object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart();
            // The cast to object gives both branches one type, so the caller must cast the result
            // to JSONArray or JSONObject itself.
            return jsonString[0] == '[' ? JSONArray.Parse(jsonString) : (object)JSONObject.Parse(jsonString);
        }
    }
}
