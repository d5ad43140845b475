/*
 * Maps the JSON returned by the chest draw request into typed objects and back. JSONData holds the
 * items list and two counters, and each element of items becomes a JSONDataItems.
 * DeserializeString picks array or object parsing by the first non-blank character. The Parse
 * methods return null for empty objects, and Read fills the fields through CastInt. ToJSONObject
 * walks the same shape in reverse, so a parsed object can be turned back into JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Boomlagoon.JSON;

//##################
//##  宝箱抽選実行(ガチャ)  ##
//#################

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowChestDrawLotsReceive
    {
        public class JSONData : ApiArrowInterface
        {
            // 返却データ(配列)
            public List<JSONDataItems> items;// 抽選アイテム
            public int coolDownSec;// 次回無料開封までの残り秒数
            public int num;// 無料開封に必要な残り回数
            
            public static JSONData Parse(JSONObject json)
            {
                // An object with no keys gives null instead of an instance with zeroed fields, so
                // callers must null-check the result. Nested classes may call the outer class's
                // private static helpers, which is how IsEmptyObject and CastInt are reached here.
                if (IsEmptyObject(json)) return null;
                var obj = new JSONData();
                obj.Read(json);
                return obj;
            }
            
            public void Read(JSONObject json)
            {
                // The list is replaced on every Read, and an element that is an empty object is
                // added as null by JSONDataItems.Parse.
                items = new List<JSONDataItems>();
                foreach(var v in json["items"].Array)
                {
                    items.Add(JSONDataItems.Parse(v.Obj));
                }
                coolDownSec = CastInt(json["coolDownSec"]);
                num = CastInt(json["num"]);
            }
            
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["items"] = new JSONArray();
                // Every entry must be non-null here, because ToJSONObject is called on each one.
                foreach(var v in items)
                {
                    json["items"].Array.Add(v.ToJSONObject());
                }
                json["coolDownSec"] = coolDownSec;
                json["num"] = num;
                return json;
            }
        }

        public class JSONDataItems : ApiArrowInterface
        {
            // 返却データ配下(配列)
            public int id;// 抽選アイテムのID
            public int num;// 抽選個数
            public int saintChangeStone;// 獲得した種(星の欠片)
            public int evolveLv;// 深化値
            
            public static JSONDataItems Parse(JSONObject json)
            {
                if (IsEmptyObject(json)) return null;
                var obj = new JSONDataItems();
                obj.Read(json);
                return obj;
            }
            
            public void Read(JSONObject json)
            {
                id = CastInt(json["id"]);
                num = CastInt(json["num"]);
                saintChangeStone = CastInt(json["saintChangeStone"]);
                evolveLv = CastInt(json["evolveLv"]);
            }
            
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = id;
                json["num"] = num;
                json["saintChangeStone"] = saintChangeStone;
                json["evolveLv"] = evolveLv;
                return json;
            }
        }
        
        public List<JSONData> m_data;
        public List<JSONData> Data { get { return m_data; } }
        
        public void ParseString(string jsonString)
        {
            // The input must start with '[' after leading whitespace; an object string fails this
            // cast with InvalidCastException.
            var json = (JSONArray)DeserializeString(jsonString);
            Parse(json);
        }
            
        public void Parse(JSONArray json)
        {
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
                // Take(1) stops after the first key, so emptiness is known without counting every
                // key; values that are neither object nor array count as not empty.
                return 0 == v.Take(1).Count();
            }
            else
            if (value.Type == JSONValueType.Array)
            {
                var v = value.Array;
                return 0 == v.Length;
            }
            return false;
        }
        static private int CastInt(JSONValue json)
        {
            var v = json;
            // A non-null Str goes through int.Parse, which throws FormatException for text like
            // "abc"; otherwise the number is cast and any fraction is dropped: 2.9 becomes 2.
            return v.Str != null ? int.Parse(v.Str) : (int)v.Number;
        }
        static private long CastLong(JSONValue json)
        {
            var v = json;
            return v.Str != null ? long.Parse(v.Str) : (long)v.Number;
        }
        static private DateTime StringToDateTime(JSONValue json)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
        }

        static private object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart();
            // Only the first non-whitespace character decides the parser; an empty or blank string
            // throws at jsonString[0], and a null string throws at TrimStart.
            return jsonString[0] == '[' ? JSONArray.Parse(jsonString) : (object)JSONObject.Parse(jsonString);
        }
    }
}
