/*
 * Maps JSON records holding kind, unitIds, to and message onto the nested JSONData class and back.
 * ParseString takes a top-level array and fills m_data with one entry per element, while
 * ParseStringOne takes a single object; both go through DeserializeString, which picks the parser
 * from the first non-whitespace character. JSONData.Parse returns null for an empty object, and
 * ToJSONObject writes the same four keys back.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowChatBattleSend
    {
        /// <summary>
        /// Null until a Parse call; each call swaps in a fresh list, and elements that were {} are
        /// stored as null.
        /// </summary>
        public List<JSONData> m_data;
        public List<JSONData> Data { get { return m_data; } }

        public void ParseString(string jsonString)
        {
            // Needs text whose first non-whitespace character is '['; object text yields a
            // JSONObject and this cast throws InvalidCastException.
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            this.Parse(json);
        }
        
        public void Parse(JSONArray json)
        {
            this.m_data = new List<JSONData>();
            foreach(JSONValue val in json)
            {
                JSONData dat = JSONData.Parse(val.Obj);
                this.m_data.Add(dat);
            }
        }

        public static JSONData ParseStringOne(string jsonString)
        {
        	JSONObject jsonObj = (JSONObject)DeserializeString(jsonString);
            return ParseOne(jsonObj);
        }

        public static JSONData ParseOne(JSONObject value)
        {
            JSONData res = JSONData.Parse(value);
            return res;
        }

        static bool IsEmptyObject(JSONValue value)
        {
            if (value.Type == JSONValueType.Object)
            {
                JSONObject obj = value.Obj;
                // Take(1) stops after one pair, so Count is 0 or 1 however large the object is.
                return 0 == (from pair in obj select pair).Take(1).Count();
            } else if (value.Type == JSONValueType.Array)
            {
                JSONArray arr = value.Array;
                return 0 == arr.Length;
            } else
            {
                return false;
            }
        }
        static int CastInt(JSONValue json)
        {
            if (json.Str == null)
            {
                // When Str is null the numeric value is truncated toward zero, e.g. 3.9 becomes 3;
                // a string such as "42" goes through int.Parse instead.
                return (int)(json.Number);
            }
            return int.Parse(json.Str);
        }

        static long CastLong(JSONValue json)
        {
            if (json.Str == null)
            {
                return (long)(json.Number);
            }
            return long.Parse(json.Str);
        }

        static DateTime StringToDateTime(JSONValue json)
        {
            // Treats the value as whole seconds since 1970-01-01 UTC, e.g. 90 gives 00:01:30 UTC
            // that day.
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
        }
        
        static object DeserializeString(string jsonString)
        {
            var streamStr = jsonString.TrimStart();
			// Empty or whitespace-only input has no first character, so this index throws
			// IndexOutOfRangeException.
			if (streamStr[0] == '[')
			{
                JSONArray jsonArray = JSONArray.Parse(streamStr);
                return jsonArray;
            }
			else
            {
                JSONObject jsonObject = JSONObject.Parse(streamStr);
                return jsonObject;
            }
        }

        
        public class JSONData : ApiArrowInterface
        {
            public int kind;
            public List<int> unitIds;
            public long to;
            public string message;
            
            public JSONData()
            {
            }
            
            public static JSONData Parse(JSONObject json)
            {
                if (!IsEmptyObject(json)) {
                    JSONData obj = new JSONData();
                    obj.Read(json);
                    return obj;
                } else
                {
                    return null;
                }
            }
            
            public void Read(JSONObject json)
            {
                // kind and each unit id pass through CastInt and to through CastLong, so each may
                // arrive as a number or a numeric string.
                this.kind = CastInt(json["kind"]);
                this.unitIds = new List<int>();
                foreach(JSONValue val in json["unitIds"].Array)
                {
                    this.unitIds.Add(CastInt(val));
                }
                this.to = CastLong(json["to"]);
                this.message = json["message"].Str;
            }
            
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["kind"] = (JSONValue)this.kind;
                json["unitIds"] = (JSONValue)new JSONArray();
                // unitIds must be non-null here; Read always sets it, but the bare constructor
                // does not.
                foreach(int val in this.unitIds)
                {
                    json["unitIds"].Array.Add(new JSONValue((int)val));
                }
                json["to"] = (JSONValue)this.to;
                json["message"] = (JSONValue)this.message;
                return json;
            }
        }
    }
}
