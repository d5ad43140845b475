/*
 * Builds and reads the request body for the chest draw. JSONData carries the three integer
 * choices, ToJSONObject turns them into a JSON object, and Parse with Read rebuilds one from JSON.
 * The outer class wraps the same steps for a single object (ParseOne, ParseStringOne) or an array
 * of them (ParseString, Parse), sharing the private helpers declared at its end.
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
    public class ApiArrowChestDrawLotsSend
    {
        public class JSONData : ApiArrowInterface
        {
            public int chestKind;// 開封回数選択
            public int chestNum;// 開封回数選択が10回の場合、1、それ以外の場合、0
            public int chestPay;// 有料かどうか（1：有料、0：無料）
            
            public static JSONData Parse(JSONObject json)
            {
                if (IsEmptyObject(json)) return null;
                var obj = new JSONData();
                obj.Read(json);
                return obj;
            }
            
            public void Read(JSONObject json)
            {
                chestKind = CastInt(json["chestKind"]);
                chestNum = CastInt(json["chestNum"]);
                chestPay = CastInt(json["chestPay"]);
            }
            
            /// <summary>
            /// The three fields are written as JSON numbers whatever form they were read in, so a
            /// request read with "chestPay":"1" is written back as 1.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["chestKind"] = chestKind;
                json["chestNum"] = chestNum;
                json["chestPay"] = chestPay;
                return json;
            }
        }
        
        public List<JSONData> m_data;
        public List<JSONData> Data { get { return m_data; } }
        
        public void ParseString(string jsonString)
        {
            var json = (JSONArray)DeserializeString(jsonString);
            Parse(json);
        }
            
        public void Parse(JSONArray json)
        {
            m_data = new List<JSONData>();
            // Elements keep their array order, so m_data[i] matches the i-th element of the input.
            foreach(var v in json)
            {
                JSONData obj = JSONData.Parse(v.Obj);
                m_data.Add(obj);
            }
        }
        
        public static JSONData ParseStringOne(string jsonString)
        {
            // Expects a string whose first non-blank character is '{'; an array string fails this
            // cast with InvalidCastException.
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
            return v.Str != null ? int.Parse(v.Str) : (int)v.Number;
        }
        static private long CastLong(JSONValue json)
        {
            var v = json;
            // Follows the same rule as CastInt but for 64-bit values: "5000000000" fits here
            // although it exceeds the range of int.
            return v.Str != null ? long.Parse(v.Str) : (long)v.Number;
        }
        static private DateTime StringToDateTime(JSONValue json)
        {
            // Counts the value as seconds after the Unix epoch in UTC: 86400 gives 1970-01-02
            // 00:00:00 UTC.
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
        }

        static private object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart();
            return jsonString[0] == '[' ? JSONArray.Parse(jsonString) : (object)JSONObject.Parse(jsonString);
        }
    }
}
