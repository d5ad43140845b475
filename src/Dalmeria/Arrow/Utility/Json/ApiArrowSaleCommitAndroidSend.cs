/*
 * Converts JSON text into records holding transactionId, signature and signedData strings, and
 * back. DeserializeString chooses array or object parsing from the first non-blank character.
 * Parse maps each array item through JSONData.Parse into Data, and ParseStringOne handles one
 * object. JSONData.Parse returns null for an empty object and otherwise has Read copy the three
 * keys. ToJSONObject writes the same keys, so Read followed by ToJSONObject reproduces them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowSaleCommitAndroidSend
    {
        public List<JSONData> m_data;

        public ApiArrowSaleCommitAndroidSend ()
        {
        }
        
        public List<JSONData> Data {
            get { return this.m_data; }
        }

        /// <summary>
        /// Needs a top-level array; text starting with anything but '[' parses as an object and the
        /// cast throws InvalidCastException.
        /// </summary>
        public void ParseString (string jsonString)
        {
            JSONArray json = (JSONArray)DeserializeString (jsonString);
            this.Parse (json);
        }

        public void Parse (JSONArray json)
        {
            // Replaces any earlier list, so a second call discards the records of the first.
            m_data = new List<JSONData>();
            foreach (JSONValue item in json) {
                JSONData element = JSONData.Parse(item.Obj);
                m_data.Add(element);
            }
        }

        /// <summary>
        /// Needs a top-level object; text starting with '[' parses as an array and the cast throws
        /// InvalidCastException.
        /// </summary>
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
        /// A non-string value is cast from its number, truncating toward zero (12.9 gives 12, -3.7
        /// gives -3); a string goes through int.Parse, so "42" gives 42 while "4.5" throws
        /// FormatException.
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

            public string signature;

            public string signedData;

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
                signature = json["signature"].Str;
                signedData = json["signedData"].Str;
            }

            /// <summary>
            /// Builds a new object per call, so later changes to the returned object do not touch
            /// the record's fields.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["transactionId"] = transactionId;
                json["signature"] = signature;
                json["signedData"] = signedData;
                return json;
            }
        }
    }
}
