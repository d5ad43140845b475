/*
 * Converts JSON records holding a user id and a world number to typed objects and back. Array text
 * goes through ParseString and Parse into a list. Single-object text goes through ParseStringOne
 * and ParseOne. Read fills blockUserId at long width and blockWorld at int width, accepting
 * numbers or numeric strings, and ToJSONObject writes both under the same keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;


namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowUserAddBlockUserSend
    {

        /// <summary>
        /// This is null until Parse runs, and it holds null wherever the source array had an empty
        /// object.
        /// </summary>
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
                JSONData value = JSONData.Parse(item.Obj);
                m_data.Add(value);
            }
        }

        public static JSONData ParseStringOne(string jsonString)
        {
            JSONObject json = (JSONObject)DeserializeString(jsonString);
            return ParseOne(json);
        }
        /// <summary>
        /// Returns null for an object with no keys, so a caller passing {} gets no record.
        /// </summary>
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
            return (null == str__) ? (int)json.Number : int.Parse(json.Str);
        }

        static long CastLong(JSONValue json)
        {
            var json__ = json;
            string str__ = json__.Str;
            // Follows the same rule as CastInt at long width. A string goes through long.Parse,
            // which keeps every digit of a large id. A JSON number is held as a double first, so
            // ids above 2^53 may already have lost precision before the cast.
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


        public long blockUserId;



        public int blockWorld;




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

                // blockUserId goes through CastLong so ids beyond the int range still fit.
                // blockWorld uses CastInt.
                blockUserId = CastLong(json["blockUserId"]);

                blockWorld = CastInt(json["blockWorld"]);

            }


            public JSONObject ToJSONObject()
            {
                var json = new JSONObject();

                json["blockUserId"] = blockUserId;

                json["blockWorld"] = blockWorld;

                return json;
            }



        }
    }
}
