/*
 * Models the chest info request body, which has no fields. JSONData reads nothing and serialises
 * to an empty JSON object. The outer class keeps the same single-object and array parsing entry
 * points and the same private helpers as the other message classes, and all of them route through
 * JSONData.Parse.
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
    public class ApiArrowChestInfoSend
    {
        public class JSONData : ApiArrowInterface
        {
            
            public static JSONData Parse(JSONObject json)
            {
                // Because JSONData has no fields, ToJSONObject always writes {}, and parsing {}
                // returns null here; only an object with some key yields an instance, and that
                // instance still holds nothing.
                if (IsEmptyObject(json)) return null;
                var obj = new JSONData();
                obj.Read(json);
                return obj;
            }
            
            public void Read(JSONObject json)
            {
            }
            
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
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
            // For an array like [{}, {"a":1}], m_data becomes a null entry followed by an empty
            // JSONData.
            foreach(var v in json)
            {
                JSONData obj = JSONData.Parse(v.Obj);
                m_data.Add(obj);
            }
        }
        
        public static JSONData ParseStringOne(string jsonString)
        {
            var json = (JSONObject)DeserializeString(jsonString);
            // ParseStringOne("{}") returns null, following the empty-object rule in
            // JSONData.Parse.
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
            // int.Parse with default styles accepts only an optional sign and digits with
            // surrounding whitespace, so "1,000" or "1.5" throws FormatException.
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
            // A leading '[' chooses JSONArray.Parse; anything else, including text that is not
            // JSON, goes to JSONObject.Parse.
            return jsonString[0] == '[' ? JSONArray.Parse(jsonString) : (object)JSONObject.Parse(jsonString);
        }
    }
}
