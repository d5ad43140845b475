/*
 * Turns JSON text into JSONData records. DeserializeString chooses array or object parsing from
 * the first non-blank character. Parse then builds a list by passing each item through
 * JSONData.Parse, while ParseStringOne and ParseOne return a single record. JSONData.Parse gives
 * null for an empty object. This record reads no fields and writes an empty object, so a non-empty
 * input yields a record with no content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowSaleCommitAndroidReceive
    {
        /// <summary>
        /// Null until Parse or ParseString runs; each run replaces it with a fresh list.
        /// </summary>
        public List<JSONData> m_data;

        public ApiArrowSaleCommitAndroidReceive ()
        {
        }
        
        public List<JSONData> Data {
            get { return this.m_data; }
        }

        /// <summary>
        /// Needs a top-level array: object text parses as a JSONObject and the cast throws
        /// InvalidCastException.
        /// </summary>
        public void ParseString (string jsonString)
        {
            JSONArray json = (JSONArray)DeserializeString (jsonString);
            this.Parse (json);
        }

        public void Parse (JSONArray json)
        {
            m_data = new List<JSONData>();
            // Entries keep array order and count; an empty object adds a null entry rather than
            // being skipped.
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

        /// <summary>
        /// Take(1) checks for one pair without walking the rest; a value that is neither object nor
        /// array counts as non-empty.
        /// </summary>
        private static bool IsEmptyObject (JSONValue value)
        {
            bool ret = false;
            if (value.Type == JSONValueType.Object) {
                JSONObject obj = value.Obj;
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
            // Blank input leaves no first character, so the index below throws
            // IndexOutOfRangeException.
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
