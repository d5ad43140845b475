/*
 * Converts JSON records holding a single "num" count to typed objects and back. Array text goes
 * through ParseString and Parse into a list of JSONData, and single-object text goes through
 * ParseStringOne and ParseOne. An object with no keys yields null instead of a record, and
 * ToJSONObject writes num back under the same key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;


namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowUserBuyCoinSend
    {

        public List<JSONData> m_data;
        public List<JSONData> Data
        {
            get { return m_data; }
        }


        public void ParseString(string jsonString)
        {
            // Requires text whose first non-whitespace character is '[', because
            // DeserializeString's result is cast to JSONArray.
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            Parse(json);
        }
        public void Parse(JSONArray json)
        {
            m_data = new List<JSONData>();
            foreach (var item in json)
            {
                // An empty object in the array adds a null entry, so m_data.Count always equals
                // the array's length.
                JSONData value = JSONData.Parse(item.Obj);
                m_data.Add(value);
            }
        }

        public static JSONData ParseStringOne(string jsonString)
        {
            JSONObject json = (JSONObject)DeserializeString(jsonString);
            return ParseOne(json);
        }
        public static JSONData ParseOne(JSONObject value)
        {
            var data = JSONData.Parse(value);
            return data;
        }


        static bool IsEmptyObject(JSONValue value)
        {
            if (value.Type == JSONValueType.Object)
            {
                var obj = value.Obj;
                var c = obj.Take(1).Count();
                return 0 == c;
            }
            else if (value.Type == JSONValueType.Array)
            {
                var obj = value.Array;
                return 0 == obj.Length;
            }
            return false;
        }

        static int CastInt(JSONValue json)
        {
            var json__ = json;
            string str__ = json__.Str;
            // A JSON number is cast to int with truncation, so 3.99 gives 3. A string such as "15"
            // goes through int.Parse, which throws FormatException on text like "1e3".
            return (null == str__) ? (int)json.Number : int.Parse(json.Str);
        }

        static long CastLong(JSONValue json)
        {
            var json__ = json;
            string str__ = json__.Str;
            return (null == str__) ? (long)json.Number : long.Parse(json.Str);
        }

        static DateTime StringToDateTime(JSONValue json)
        {
            // No DateTimeKind is passed, so the result's Kind is Unspecified. For example, 120
            // gives two minutes past the base.
            DateTime datetime = new DateTime(1970, 1, 1).AddSeconds(CastLong(json));
            return datetime;
        }


        static object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart();
            if (jsonString[0] == (char)'[')
            {
                var json = JSONArray.Parse(jsonString);
                return json;
            }
            else
            {
                var json = JSONObject.Parse(jsonString);
                return json;
            }

        }







        public class JSONData : ApiArrowInterface
        {


        public int num;




            public static JSONData Parse(JSONObject json)
            {
                if (false == IsEmptyObject(json))
                {
                    var value = new JSONData();
                    value.Read(json);
                    return value;
                }
                return null;
            }


            public void Read(JSONObject json)
            {

                // Expects "num" to hold a number or a numeric string.
                num = CastInt(json["num"]);

            }


            public JSONObject ToJSONObject()
            {
                var json = new JSONObject();

                json["num"] = num;

                return json;
            }



        }
    }
}
