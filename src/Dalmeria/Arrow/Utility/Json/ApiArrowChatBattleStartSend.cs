/*
 * Maps JSON records with enemyUserId, transactionId and unitIds onto the nested JSONData class and
 * back. ParseString takes text whose first non-whitespace character is '[' and fills m_data with
 * one entry per element, while ParseStringOne takes a single object; both go through
 * DeserializeString. JSONData.Parse returns null for an empty object, and ToJSONObject writes the
 * three keys back.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowChatBattleStartSend
    {
        /// <summary>
        /// Replaced wholesale on each Parse; entries for {} elements are null.
        /// </summary>
        public List<JSONData> m_data;
        public List<JSONData> Data { get { return m_data; } }

        public void ParseString(string jsonString)
        {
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
                // Stops after at most one pair, so the result only tells whether any key exists.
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
                // Number values truncate toward zero, e.g. -2.7 becomes -2.
                return (int)(json.Number);
            }
            return int.Parse(json.Str);
        }

        static long CastLong(JSONValue json)
        {
            if (json.Str == null)
            {
                // enemyUserId is read through this path, so ids beyond the int range, such as
                // 5000000000, still fit.
                return (long)(json.Number);
            }
            return long.Parse(json.Str);
        }

        static DateTime StringToDateTime(JSONValue json)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
        }
        
        static object DeserializeString(string jsonString)
        {
            var streamStr = jsonString.TrimStart();
			// Empty or whitespace-only text throws here because there is no first character.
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
            public long enemyUserId;
            public string transactionId;
            public List<int> unitIds;
            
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
                // enemyUserId goes through CastLong and each unit id through CastInt;
                // transactionId is taken as its raw string.
                this.enemyUserId = CastLong(json["enemyUserId"]);
                this.transactionId = json["transactionId"].Str;
                this.unitIds = new List<int>();
                foreach(JSONValue val in json["unitIds"].Array)
                {
                    this.unitIds.Add(CastInt(val));
                }
            }
            
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["enemyUserId"] = (JSONValue)this.enemyUserId;
                json["transactionId"] = (JSONValue)this.transactionId;
                json["unitIds"] = (JSONValue)new JSONArray();
                // unitIds must be non-null; Read always sets it, but the bare constructor does
                // not.
                foreach(int val in this.unitIds)
                {
                    json["unitIds"].Array.Add(new JSONValue((int)val));
                }
                return json;
            }
        }
    }
}
