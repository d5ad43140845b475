/*
 * Wraps JSON records that carry no fields. The array and single-object entry points work as in the
 * sibling types: they trim the text, choose array or object parsing from the first character, and
 * pass each object to JSONData.Parse. Because Read takes no keys, every object with at least one
 * key produces an identical empty record. An empty object produces null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;


namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowUserAddBlockUserReceive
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
            m_data = new List<JSONData>();
            foreach (var item in json)
            {
                // JSONData.Parse returns null for an empty object, so a payload of [{}] gives a
                // list holding one null entry.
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


        /// <summary>
        /// An empty array also counts as empty, though every call in this file passes an object.
        /// </summary>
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
            return (null == str__) ? (int)json.Number : int.Parse(json.Str);
        }

        static long CastLong(JSONValue json)
        {
            var json__ = json;
            string str__ = json__.Str;
            return (null == str__) ? (long)json.Number : long.Parse(json.Str);
        }

        /// <summary>
        /// The base carries DateTimeKind.Utc, so the result is marked as UTC. For example, 3600
        /// gives one hour past the base.
        /// </summary>
        static DateTime StringToDateTime(JSONValue json)
        {
            DateTime datetime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
            return datetime;
        }


        static object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart();
            // After trimming, empty or whitespace-only text has no index 0 and throws
            // IndexOutOfRangeException here.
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


            /// <summary>
            /// No keys are read, so any non-empty object yields the same record whatever it
            /// contains.
            /// </summary>
            public void Read(JSONObject json)
            {

            }


            /// <summary>
            /// The object returned is always empty. Passing it back to Parse would give null,
            /// because IsEmptyObject treats it as empty.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                var json = new JSONObject();

                return json;
            }



        }
    }
}
