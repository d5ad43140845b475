/*
 * Parses JSON text into records of three integer counts, expItemNum, moneyNum and gemNum, and
 * writes them back with ToJSONObject. ParseString and Parse handle a top-level array and fill
 * m_data with one entry per element, while ParseStringOne and ParseOne handle a single object. On
 * either path an object with no keys yields null. Each count is read through CastInt, so a number
 * or a numeric string loads, and it is always written back as a number.
 */
using Boomlagoon.JSON;
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dalmeria.Arrow.Utility.Json
{    
    public class ApiArrowCaveOffenseRewardReceive
    {
        /// <summary>
        /// Null before the first Parse; afterwards it holds one entry per array element, with null
        /// where an element was '{}'.
        /// </summary>
        public List<JSONData> m_data;

        public ApiArrowCaveOffenseRewardReceive()
        {
        }

        public List<JSONData> Data
        {
            get { return m_data; }
        }

        public void ParseString(string jsonString)
        {
            // Needs array text; text starting with '{' yields a JSONObject and the cast throws.
            var jsonValue = (JSONArray)DeserializeString(jsonString);
            Parse(jsonValue);
        }

        public void Parse(JSONArray json)
        {
            m_data = new List<JSONData>();
            foreach (var value in json)
            {
                var obj = JSONData.Parse(value.Obj);
                m_data.Add(obj);
            }
        }
		
        public static JSONData ParseStringOne(string jsonString)
        {
            var jsonValue = (JSONObject)DeserializeString(jsonString);
            return ParseOne(jsonValue);
        }

        public static JSONData ParseOne(JSONObject value)
        {
            var sub = JSONData.Parse(value);
            return sub;
        }
        
        private static bool IsEmptyObject(JSONValue value)
        {
            if (value.Type == JSONValueType.Object)
            {
                var obj = value.Obj;
                // Take(1) checks for at least one key without counting the rest.
                return 0 == obj.Take(1).Count<KeyValuePair<string, JSONValue>>();
            }
            else if (value.Type == JSONValueType.Array)
            {
                var obj = value.Array;
                return 0 == obj.Length;
            }
            return false;
        }
        
        // API側がstring型表記のNumber型であるIntを処理するともろもろリスク高いので
        // ここ1行そのために実装するとか嫌なので全てIntに統一しておく
        private static int CastInt(JSONValue json)
        {
            // For example, 7 and "7" both give 7, while "7.5" makes int.Parse throw.
            return json.Str == null
                    ? (int)json.Number
                    : int.Parse(json.Str);
        }

        private static long CastLong(JSONValue json)
        {
            return json.Str == null
                    ? (long)json.Number
                    : long.Parse(json.Str);
        }

        private static DateTime StringToDateTime(JSONValue json)
        {
            // Treats the value as seconds since the Unix epoch and returns a UTC DateTime.
            var seconds = CastLong(json);
            var obj
                = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)
                .AddSeconds(seconds);
            return obj;
        }
        
        private static object DeserializeString(
            string jsonString)
        {
            // An empty or whitespace-only string leaves nothing at index 0, so the check throws
            // before any parsing.
            jsonString = jsonString.TrimStart();
            if (jsonString[0] == '[')
            {
                var jsonValue = JSONArray.Parse(jsonString);
                return jsonValue;
            }
            else
            {
                var jsonValue = JSONObject.Parse(jsonString);
                return jsonValue;
            }
        }
                
        public class JSONData : ApiArrowInterface
        {
            public int expItemNum;
            public int moneyNum;
            public int gemNum;

            
            public static JSONData Parse(JSONObject json)
            {
                if (!IsEmptyObject(json))
                {
                    var sub = new JSONData();
                    sub.Read(json);
                    return sub;                    
                }
                return null;
            }
            
            public void Read(JSONObject json)
            {    
                // All three keys are read through CastInt, so each must hold a number or an
                // integer string.
                expItemNum = CastInt(json["expItemNum"]);
                moneyNum = CastInt(json["moneyNum"]);
                gemNum = CastInt(json["gemNum"]);
            }

            /// <summary>
            /// Writes the counts as JSON numbers, whatever form they were read in.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                var obj = new JSONObject();
                obj["expItemNum"] = expItemNum;
                obj["moneyNum"] = moneyNum;
                obj["gemNum"] = gemNum;
                return obj;                
            }
        }
    }
}
