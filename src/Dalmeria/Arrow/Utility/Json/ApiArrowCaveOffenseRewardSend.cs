/*
 * Parses JSON text into records holding a single integer, kind, and serializes them back with
 * ToJSONObject. A top-level array goes through ParseString and Parse into m_data, while a single
 * object goes through ParseStringOne and ParseOne. DeserializeString decides which parser runs
 * from the first non-blank character. An empty object becomes null rather than a record, and kind
 * is read through CastInt, so either a number or a numeric string is accepted.
 */
using Boomlagoon.JSON;
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dalmeria.Arrow.Utility.Json
{    
    public class ApiArrowCaveOffenseRewardSend
    {
        /// <summary>
        /// Stays null until Parse runs. Each Parse call replaces the list, and elements that were
        /// '{}' appear as null entries.
        /// </summary>
        public List<JSONData> m_data;

        public ApiArrowCaveOffenseRewardSend()
        {
        }

        public List<JSONData> Data
        {
            get { return m_data; }
        }

        public void ParseString(string jsonString)
        {
            var jsonValue = (JSONArray)DeserializeString(jsonString);
            // The cast requires text starting with '['; object text throws here.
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
            // The cast requires text starting with '{'; '{}' itself returns null.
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
                return 0 == obj.Take(1).Count<KeyValuePair<string, JSONValue>>();
            }
            else if (value.Type == JSONValueType.Array)
            {
                var obj = value.Array;
                return 0 == obj.Length;
            }
            // Anything that is neither an object nor an array is reported as not empty.
            return false;
        }
        
        // API側がstring型表記のNumber型であるIntを処理するともろもろリスク高いので
        // ここ1行そのために実装するとか嫌なので全てIntに統一しておく
        private static int CastInt(JSONValue json)
        {
            // A JSON number is cast directly, and a string such as "3" is parsed to 3. Non-integer
            // text throws.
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
            var seconds = CastLong(json);
            var obj
                = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)
                .AddSeconds(seconds);
            return obj;
        }
        
        private static object DeserializeString(
            string jsonString)
        {
            jsonString = jsonString.TrimStart();
            // Leading whitespace is trimmed first, so "  [1]" still takes the array branch. An
            // empty string throws on index 0.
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
            public int kind;

            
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
                // kind may arrive as a number or a numeric string, and ToJSONObject writes it back
                // as a number.
                kind = CastInt(json["kind"]);
            }

            public JSONObject ToJSONObject()
            {
                var obj = new JSONObject();
                obj["kind"] = kind;
                return obj;                
            }
        }
    }
}
