/*
 * Parses JSON text into JSONData records. DeserializeString looks at the first non-blank character
 * to choose array or object parsing. Parse then fills Data with one entry per array item, or
 * ParseStringOne returns a single record. JSONData.Parse turns an empty object into null and
 * otherwise calls Read, which here reads nothing. Each record is therefore empty, and ToJSONObject
 * writes an empty object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowSaleCommitReceive
    {
        public List<JSONData> m_data;

        public ApiArrowSaleCommitReceive ()
        {
        }
        
        public List<JSONData> Data {
            get { return this.m_data; }
        }

        public void ParseString (string jsonString)
        {
            // The cast throws InvalidCastException when the text starts with anything but '['
            // after trimming.
            JSONArray json = (JSONArray)DeserializeString (jsonString);
            this.Parse (json);
        }

        public void Parse (JSONArray json)
        {
            m_data = new List<JSONData>();
            // An empty object item still takes a slot, as null, so indexes in Data line up with
            // the array.
            foreach (JSONValue item in json) {
                JSONData element = JSONData.Parse(item.Obj);
                m_data.Add(element);
            }
        }

        public static JSONData ParseStringOne (string jsonString)
        {
            JSONObject json = (JSONObject)DeserializeString (jsonString);
            return ParseOne (json);
        }
        
        public static JSONData ParseOne (JSONObject value)
        {
            JSONData element = JSONData.Parse (value);
            return element;
        }

        private static bool IsEmptyObject (JSONValue value)
        {
            bool ret = false;
            if (value.Type == JSONValueType.Object) {
                JSONObject obj = value.Obj;
                // Take(1) stops at the first pair instead of counting every one.
                ret = 0 == obj.Take(1).Count ();
            } else if (value.Type == JSONValueType.Array) {
                JSONArray arr = value.Array;
                ret = 0 == arr.Length;
            }
            return ret;
        }

        private static int CastInt (JSONValue json)
        {
            if (json.Str == null) {
                return (int)json.Number;
            }
            return int.Parse (json.Str);
        }

        /// <summary>
        /// A number is truncated toward zero; a string must be an integer, so "1.5" makes
        /// long.Parse throw FormatException.
        /// </summary>
        private static long CastLong (JSONValue json)
        {
            if (json.Str == null) {
                return (long)json.Number;
            }
            return long.Parse (json.Str);
        }

        private static DateTime StringToDateTime (JSONValue json)
        {
            DateTime epoch = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return epoch.AddSeconds (CastLong(json));
        }

        private static object DeserializeString (string jsonString)
        {
            // Null input throws NullReferenceException here; blank input throws at the index
            // below.
            jsonString = jsonString.TrimStart();

            if (jsonString [0] == '[') {
                return JSONArray.Parse(jsonString);
            } else {
                return JSONObject.Parse(jsonString);
            }
        }
        public class JSONData : ApiArrowInterface
        {

            public static JSONData Parse (JSONObject json)
            {
                if (!IsEmptyObject (json)) {
                    JSONData obj = new JSONData();
                    obj.Read(json);
                    return obj;
                }
                return null;
            }

            public void Read (JSONObject json)
            {
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                return json;
            }
        }
    }
}
