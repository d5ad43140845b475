/*
 * Reads and writes JSON records that each hold a "moneys" list of money/rate pairs. ParseString
 * and Parse build a list of JSONData from an array, and ParseStringOne and ParseOne handle one
 * object. JSONData.Read hands each list element to JSONDataMoneys.Parse. Empty objects at either
 * level become null. ToJSONObject rebuilds the same shape, so Read and ToJSONObject must use
 * matching keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;


namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowUserBuyCoinReceive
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
            // A fresh list is made on each call, so results from an earlier Parse are replaced
            // rather than appended to.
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
            // The trimmed text must not start with '[', because the result is cast to JSONObject.
            return ParseOne(json);
        }
        public static JSONData ParseOne(JSONObject value)
        {
            var data = JSONData.Parse(value);
            return data;
        }


        /// <summary>
        /// Returns true only for an object with no keys or an array with no elements. Numbers,
        /// strings and other types count as non-empty.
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

        static DateTime StringToDateTime(JSONValue json)
        {
            // No DateTimeKind is given, so the result has Kind Unspecified rather than Utc. For
            // example, 60 gives one minute past the base.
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


        public List<JSONDataMoneys> moneys;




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

                moneys = new List<JSONDataMoneys>();
                // The "moneys" key must hold an array. An element that is an empty object is
                // stored as null, not skipped, so list positions match the source.
                foreach (var item in json["moneys"].Array)
                {
                    moneys.Add(JSONDataMoneys.Parse(item.Obj));
                }

            }


            public JSONObject ToJSONObject()
            {
                var json = new JSONObject();

                json["moneys"] = new JSONArray();

                // Each entry of moneys must be non-null here, because ToJSONObject is called on
                // every one.
                foreach (var item in moneys)
                {
                    json["moneys"].Array.Add(item.ToJSONObject());
                }

                return json;
            }



        }


        public class JSONDataMoneys : ApiArrowInterface
        {


        public int money;



        public int rate;




            public static JSONDataMoneys Parse(JSONObject json)
            {
                if (false == IsEmptyObject(json))
                {
                    var value = new JSONDataMoneys();
                    value.Read(json);
                    return value;
                }
                return null;
            }


            public void Read(JSONObject json)
            {

                // Both values may arrive as numbers or numeric strings. A numeric 2.5 becomes 2
                // through the truncating cast in CastInt.
                money = CastInt(json["money"]);

                rate = CastInt(json["rate"]);

            }


            public JSONObject ToJSONObject()
            {
                var json = new JSONObject();

                json["money"] = money;

                json["rate"] = rate;

                return json;
            }



        }
    }
}
