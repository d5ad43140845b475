/*
 * Converts JSON text into records holding transactionId and receipt strings, and back.
 * DeserializeString picks array or object parsing by the first non-blank character. Parse turns
 * each array item into a record via JSONData.Parse, and ParseStringOne returns one record from an
 * object. Empty objects become null; otherwise Read copies both keys. ToJSONObject writes the same
 * two keys, so a read record turns back into an object with equal values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowSaleCommitIosSend
    {
        /// <summary>
        /// Null until a parse runs, so reading Data first gives null rather than an empty list.
        /// </summary>
        public List<JSONData> m_data;

        public ApiArrowSaleCommitIosSend ()
        {
        }
        
        public List<JSONData> Data {
            get { return this.m_data; }
        }

        public void ParseString (string jsonString)
        {
            JSONArray json = (JSONArray)DeserializeString (jsonString);
            this.Parse (json);
        }

        public void Parse (JSONArray json)
        {
            m_data = new List<JSONData>();
            // The list keeps array order, with null where the item was an empty object.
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
        /// Number values are truncated toward zero (7.9 gives 7); string values go through
        /// int.Parse and throw FormatException if they are not whole numbers.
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
        /// The value counts whole seconds after the Unix epoch in UTC: 86400 gives one day past it,
        /// and a negative value lands before it.
        /// </summary>
        private static DateTime StringToDateTime (JSONValue json)
        {
            DateTime epoch = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return epoch.AddSeconds (CastLong(json));
        }

        private static object DeserializeString (string jsonString)
        {
            jsonString = jsonString.TrimStart();

            // Any first character other than '[' goes to object parsing, including text that is
            // not JSON at all.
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
