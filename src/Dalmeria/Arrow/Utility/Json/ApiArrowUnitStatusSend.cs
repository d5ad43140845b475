/*
 * Maps JSON that carries lists of unit ids to typed records and back. ParseString and Parse turn
 * an array of objects into a list of JSONData, and ParseStringOne and ParseOne handle one object.
 * Each JSONData reads and writes its ids under the "unitIds" key. The static helpers are shared
 * with the nested type, which is why JSONData can call IsEmptyObject and CastInt directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;


namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowUnitStatusSend
    {

        public List<JSONData> m_data;
        public List<JSONData> Data
        {
            get { return m_data; }
        }


        public void ParseString(string jsonString)
        {
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            Parse(json);
        }
        public void Parse(JSONArray json)
        {
            // The list is rebuilt on each call, so parsing twice keeps only the second result.
            m_data = new List<JSONData>();
            foreach (var item in json)
            {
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
                // Take(1) stops at the first key, so the emptiness test does not walk a large
                // object.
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
            // A string value goes through int.Parse, which accepts surrounding spaces, so " 12 "
            // gives 12. A JSON number is truncated by the cast instead.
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
            DateTime datetime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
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


        public List<int> unitIds;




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

                unitIds = new List<int>();
                // Each id may be a number or a numeric string. An empty "unitIds" array gives an
                // empty list rather than null.
                foreach (var item in json["unitIds"].Array)
                {
                    unitIds.Add(CastInt(item));
                }

            }


            public JSONObject ToJSONObject()
            {
                var json = new JSONObject();

                json["unitIds"] = new JSONArray();

                // unitIds must be set before writing, and the ids come out as JSON numbers in list
                // order.
                foreach (var item in unitIds)
                {
                    json["unitIds"].Array.Add(item);
                }

                return json;
            }



        }
    }
}
