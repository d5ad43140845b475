/*
 * Turns JSON text into typed records and back. DeserializeString picks the array or object parser
 * from the first non-blank character. Parse or ParseOne then passes each object to JSONData.Parse,
 * whose Read fills the fields and passes every element of the two unit arrays to the nested record
 * types. Numeric fields go through CastInt or CastLong, so a value sent as a number or as a
 * numeric string loads either way. An object with no keys becomes null instead of a record, and
 * ToJSONObject rebuilds the same keys.
 */
using Boomlagoon.JSON;
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dalmeria.Arrow.Utility.Json
{    
    public class ApiArrowCaveOffenseEndSend
    {
        /// <summary>
        /// Null until Parse or ParseString runs. Each call replaces it with a new list holding one
        /// entry per array element, and an element that is an empty object leaves a null entry.
        /// </summary>
        public List<JSONData> m_data;

        public ApiArrowCaveOffenseEndSend()
        {
        }

        public List<JSONData> Data
        {
            get { return m_data; }
        }

        /// <summary>
        /// After leading whitespace the text must start with '['. Object text makes
        /// DeserializeString return a JSONObject, and the cast to JSONArray then throws.
        /// </summary>
        public void ParseString(string jsonString)
        {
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
		
        /// <summary>
        /// Handles a single top-level object: array text fails the cast to JSONObject, and '{}'
        /// returns null.
        /// </summary>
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
        
        /// <summary>
        /// An object is empty when it has no keys, and Take(1) stops at the first key instead of
        /// counting them all. An array is empty at length zero, and any other value type counts as
        /// not empty.
        /// </summary>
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
            return false;
        }
        
        // API側がstring型表記のNumber型であるIntを処理するともろもろリスク高いので
        // ここ1行そのために実装するとか嫌なので全てIntに統一しておく
        private static int CastInt(JSONValue json)
        {
            // Str is null when the value is not a JSON string, so the number is cast directly. A
            // string such as "42" goes through int.Parse, which throws on text that is not an
            // integer or does not fit in int.
            return json.Str == null
                    ? (int)json.Number
                    : int.Parse(json.Str);
        }

        /// <summary>
        /// Same rule as CastInt with the long range, so a string like "5000000000" parses here but
        /// would overflow int.Parse.
        /// </summary>
        private static long CastLong(JSONValue json)
        {
            return json.Str == null
                    ? (long)json.Number
                    : long.Parse(json.Str);
        }

        /// <summary>
        /// Reads whole seconds through CastLong and adds them to the Unix epoch in UTC, so 86400
        /// gives exactly one day after the epoch.
        /// </summary>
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
            // Only leading whitespace is dropped, so the first real character chooses the parser.
            // An empty or all-blank string leaves no character, and indexing [0] throws.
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
            public string transactionId;
            public List<JSONDataResultUnits> resultUnits;
            public List<JSONDataResultEnemyUnits> resultEnemyUnits;
            public int reset;

            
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
                transactionId = json["transactionId"].Str;
                resultUnits = new List<JSONDataResultUnits>();
                // Each element must be an object; JSONDataResultUnits.Parse may add it as null.
                foreach (var value in json["resultUnits"].Array)
                {
                    resultUnits.Add(JSONDataResultUnits.Parse(value.Obj));
                }
                resultEnemyUnits = new List<JSONDataResultEnemyUnits>();
                foreach (var value in json["resultEnemyUnits"].Array)
                {
                    resultEnemyUnits.Add(JSONDataResultEnemyUnits.Parse(value.Obj));
                }
                // Accepts reset as a number or a numeric string, but ToJSONObject writes it back
                // as a number, so the string form does not survive a round trip.
                reset = CastInt(json["reset"]);
            }

            /// <summary>
            /// Both lists must be set and free of null entries, because ToJSONObject is called on
            /// every element.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                var obj = new JSONObject();
                obj["transactionId"] = transactionId;
                {
                    // The empty array is stored first and then filled through obj[...].Array,
                    // keeping the list order.
                    obj["resultUnits"] = new JSONArray();
                    foreach (var value1 in resultUnits)
                    {
                        obj["resultUnits"].Array.Add(
                            value1.ToJSONObject());
                    }                    
                }
                {
                    obj["resultEnemyUnits"] = new JSONArray();
                    foreach (var value1 in resultEnemyUnits)
                    {
                        obj["resultEnemyUnits"].Array.Add(
                            value1.ToJSONObject());
                    }                    
                }
                obj["reset"] = reset;
                return obj;                
            }
        }
		
        /// <summary>
        /// One entry of resultUnits; unlike enemy entries it also carries eUserId, read as long,
        /// and eWorld.
        /// </summary>
        public class JSONDataResultUnits : ApiArrowInterface
        {
            public int id;
            public int hitPointRate;
            public int skillPoint;
            public int recoverNum;
            public long eUserId;
            public int eWorld;

            
            public static JSONDataResultUnits Parse(JSONObject json)
            {
                if (!IsEmptyObject(json))
                {
                    var sub = new JSONDataResultUnits();
                    sub.Read(json);
                    return sub;                    
                }
                return null;
            }
            
            public void Read(JSONObject json)
            {    
                id = CastInt(json["id"]);
                hitPointRate = CastInt(json["hitPointRate"]);
                skillPoint = CastInt(json["skillPoint"]);
                recoverNum = CastInt(json["recoverNum"]);
                eUserId = CastLong(json["eUserId"]);
                eWorld = CastInt(json["eWorld"]);
            }

            public JSONObject ToJSONObject()
            {
                var obj = new JSONObject();
                obj["id"] = id;
                obj["hitPointRate"] = hitPointRate;
                obj["skillPoint"] = skillPoint;
                obj["recoverNum"] = recoverNum;
                obj["eUserId"] = eUserId;
                obj["eWorld"] = eWorld;
                return obj;                
            }
        }
		
        /// <summary>
        /// One entry of resultEnemyUnits, with only the four fields it shares with
        /// JSONDataResultUnits.
        /// </summary>
        public class JSONDataResultEnemyUnits : ApiArrowInterface
        {
            public int id;
            public int hitPointRate;
            public int skillPoint;
            public int recoverNum;

            
            public static JSONDataResultEnemyUnits Parse(JSONObject json)
            {
                if (!IsEmptyObject(json))
                {
                    var sub = new JSONDataResultEnemyUnits();
                    sub.Read(json);
                    return sub;                    
                }
                return null;
            }
            
            public void Read(JSONObject json)
            {    
                id = CastInt(json["id"]);
                hitPointRate = CastInt(json["hitPointRate"]);
                skillPoint = CastInt(json["skillPoint"]);
                recoverNum = CastInt(json["recoverNum"]);
            }

            public JSONObject ToJSONObject()
            {
                var obj = new JSONObject();
                obj["id"] = id;
                obj["hitPointRate"] = hitPointRate;
                obj["skillPoint"] = skillPoint;
                obj["recoverNum"] = recoverNum;
                return obj;                
            }
        }
    }
}
