/*
 * Maps JSON text to records carrying transactionId and receipt strings, and back.
 * DeserializeString picks array or object parsing from the first non-blank character. Parse maps
 * each array item through JSONData.Parse into a new Data list, while ParseStringOne and ParseOne
 * return one record. JSONData.Parse returns null for an empty object and otherwise fills both
 * fields through Read; ToJSONObject writes the same two keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowSaleCommitSend
    {
        public List<JSONData> m_data;

        public ApiArrowSaleCommitSend ()
        {
        }
        
        /// <summary>
        /// Null until Parse or ParseString runs.
        /// </summary>
        public List<JSONData> Data {
            get { return this.m_data; }
        }

        public void ParseString (string jsonString)
        {
            JSONArray json = (JSONArray)DeserializeString (jsonString);
            this.Parse (json);
        }

        /// <summary>
        /// Each call builds a new list, so records from an earlier call are dropped, not merged.
        /// </summary>
        public void Parse (JSONArray json)
        {
            m_data = new List<JSONData>();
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
                ret = 0 == obj.Take(1).Count ();
            } else if (value.Type == JSONValueType.Array) {
                JSONArray arr = value.Array;
                ret = 0 == arr.Length;
            }
            return ret;
        }

        /// <summary>
        /// Numbers truncate toward zero, so 2.5 gives 2; strings go through int.Parse and must hold
        /// a whole number in int range.
        /// </summary>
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

        /// <summary>
        /// Adds the value as seconds to the Unix epoch in UTC; 3600 gives one hour past the epoch.
        /// </summary>
        private static DateTime StringToDateTime (JSONValue json)
        {
            DateTime epoch = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return epoch.AddSeconds (CastLong(json));
        }

        private static object DeserializeString (string jsonString)
        {
            jsonString = jsonString.TrimStart();

            if (jsonString [0] == '[') {
                return JSONArray.Parse(jsonString);
            } else {
                return JSONObject.Parse(jsonString);
            }
        }
        public class JSONData : ApiArrowInterface
        {
            public string transactionId;

            public string receipt;

            /// <summary>
            /// An object with no pairs yields null, so callers must check the result before reading
            /// fields.
            /// </summary>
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
                transactionId = json["transactionId"].Str;
                receipt = json["receipt"].Str;
            }

            /// <summary>
            /// Keys match the ones Read takes, so passing the result to Read restores both fields.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["transactionId"] = transactionId;
                json["receipt"] = receipt;
                return json;
            }
        }
    }
}
