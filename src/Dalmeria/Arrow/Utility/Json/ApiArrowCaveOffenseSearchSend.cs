/*
 * Converts records holding a single integer, reset, to and from JSON. DeserializeString chooses
 * array or object parsing from the first non-space character. ParseString fills Data from an array
 * of records, and ParseStringOne returns one record from an object, with an empty object giving
 * null. CastInt accepts reset as a JSON number or a numeric string, and ToJSONObject writes it
 * back under the same key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;


namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowCaveOffenseSearchSend
    {
        public List<ApiArrowCaveOffenseSearchSend.JSONData> m_data;
        public List<ApiArrowCaveOffenseSearchSend.JSONData> Data
        {
            get { return m_data; }
        }

        public void ParseString(string jsonString)
        {
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            this.Parse(json);
        }

        /// <summary>
        /// Replaces any earlier list on each call; an empty object in the array adds a null entry,
        /// keeping positions aligned with the array.
        /// </summary>
        public void Parse(JSONArray json)
        {
            this.m_data = new List<ApiArrowCaveOffenseSearchSend.JSONData>();
            foreach (var item in json)
            {
                var data = ApiArrowCaveOffenseSearchSend.JSONData.Parse(item.Obj);
                this.m_data.Add(data);
            }
        }

        public static ApiArrowCaveOffenseSearchSend.JSONData ParseStringOne(string jsonString)
        {
            JSONObject json = (JSONObject)DeserializeString(jsonString);
            return ParseOne(json);
        }

        public static ApiArrowCaveOffenseSearchSend.JSONData ParseOne(JSONObject value)
        {
            var data = ApiArrowCaveOffenseSearchSend.JSONData.Parse(value);
            return data;
        }

        public class JSONData: ApiArrowInterface
        {
            public int reset;
            
            /// <summary>
            /// An object with no keys returns null rather than a record with reset set to zero.
            /// </summary>
            public static ApiArrowCaveOffenseSearchSend.JSONData Parse(JSONObject json)
            {
                if(!IsEmptyObject(json))
                {
                    var data = new ApiArrowCaveOffenseSearchSend.JSONData();
                    data.Read(json);
                    return data;
                }
                return null;
            }

            public void Read(JSONObject json)
            {
                // A string such as "1" is parsed to 1; a JSON number is truncated to int, so 1.9
                // gives 1.
                this.reset = CastInt(json["reset"]);
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["reset"] = this.reset;
                return json;
            }
        }

        private static bool IsEmptyObject(JSONValue value)
        {
            if(value.Type == JSONValueType.Object)
            {
                var obj = value.Obj;
                return 0 == obj.Take(1).Count();
            }
            if(value.Type == JSONValueType.Array)
            {
                var obj = value.Array;
                return 0 == obj.Length;
            }
            return false;
        }

        private static int CastInt(JSONValue json)
        {
            //文字列 to 数値　に対応するため
            var temp = json;
            return (temp.Str == null) ? (int)temp.Number : int.Parse(temp.Str);
        }
    
        private static long CastLong(JSONValue json)
        {
            //文字列 to 数値　に対応するため
            var temp = json;
            return (temp.Str == null) ? (long)temp.Number : long.Parse(temp.Str);
        }
    
        /// <summary>
        /// Converts whole seconds past the origin built on its first line into a Utc DateTime; 60
        /// gives one minute after that origin.
        /// </summary>
        private static System.DateTime StringToDateTime(JSONValue json)
        {
            var origin = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            var local = origin.AddSeconds(CastLong(json));
            return local;
        }

        /// <summary>
        /// An empty or whitespace-only string throws IndexOutOfRangeException at the
        /// first-character check; after this, ParseString needs '[' and ParseStringOne needs '{',
        /// or their cast throws InvalidCastException.
        /// </summary>
        private static object DeserializeString(string jsonString)
        {
            //[ {}, {}, {}....]か{}で始まっていることが多いので判別しとく
            jsonString = jsonString.TrimStart();
            if(jsonString[0] == '[')
            {
                JSONArray json = JSONArray.Parse(jsonString);
                return json;
            }
            else
            {
                JSONObject json = JSONObject.Parse(jsonString);
                return json;                
            }
        }
    }
}
