/*
 * Converts JSON text into typed records and back, each record holding a numeric battle id and a
 * list of entries made of three integer lists. Text first goes through DeserializeString, which
 * returns either an array or an object. Parse fills m_data with one JSONData per array element,
 * and ParseOne builds a single JSONData from an object. Each JSONData reads its id and then a
 * JSONDataUnitIds for every element of "unitIds". ToJSONObject rebuilds the same tree for sending,
 * and private static helpers shared by both nested classes handle empty detection and number
 * coercion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
namespace Dalmeria.Arrow.Utility.Json{
    public class ApiArrowGrandArenaStartSend {
        /// <summary>
        /// Stays null until Parse or ParseString runs, and each of those calls replaces the list.
        /// </summary>
        public List<JSONData> m_data;
        public List<JSONData> Data {
            get { return m_data; }
        }
        
        public class JSONData:ApiArrowInterface {
            public long battleId;
            public List<JSONDataUnitIds> unitIds;
            /// <summary>
            /// An object with no keys yields null instead of an instance, so callers and lists
            /// built from this can hold null entries.
            /// </summary>
            public static JSONData Parse(JSONObject json) {
                if(!IsEmptyObject(json)) {
                    ApiArrowGrandArenaStartSend.JSONData obj = new ApiArrowGrandArenaStartSend.JSONData();
                    obj.Read(json);
                    return obj;
                } else {
                    return null;
                }
            }
            public void Read(JSONObject json) {
                // The id may arrive as a numeric string or as a number, and CastLong accepts
                // either.
                battleId = ApiArrowGrandArenaStartSend.CastLong(json["battleId"]);
                unitIds = new List<JSONDataUnitIds>();
                // The list is rebuilt on each Read, so reading twice does not append to earlier
                // data.
                foreach (JSONValue tmpunitIdsValue in json["unitIds"].Array) {
                    ApiArrowGrandArenaStartSend.JSONDataUnitIds tmpunitIds = ApiArrowGrandArenaStartSend.JSONDataUnitIds.Parse(tmpunitIdsValue.Obj);
                    unitIds.Add(tmpunitIds);
                }
            }
            public JSONObject ToJSONObject() {
                JSONObject jsondata = new JSONObject();
                // The id is written back as a plain number even if it was read from a string.
                jsondata["battleId"] = battleId;
                jsondata["unitIds"] = new JSONArray();
                foreach (ApiArrowGrandArenaStartSend.JSONDataUnitIds tmpunitIds in unitIds) {
                    jsondata["unitIds"].Array.Add(tmpunitIds.ToJSONObject());
                }
                return jsondata;
            }
        }
        
        public class JSONDataUnitIds:ApiArrowInterface {
            public List<int> units0;
            public List<int> units1;
            public List<int> units2;
            public static JSONDataUnitIds Parse(JSONObject json) {
                if(!IsEmptyObject(json)) {
                    ApiArrowGrandArenaStartSend.JSONDataUnitIds obj = new ApiArrowGrandArenaStartSend.JSONDataUnitIds();
                    obj.Read(json);
                    return obj;
                } else {
                    return null;
                }
            }
            /// <summary>
            /// The three lists are filled the same way, and each element is coerced with CastInt.
            /// </summary>
            public void Read(JSONObject json) {
                units0 = new List<int>();
                foreach (JSONValue tmpunits0Value in json["units0"].Array) {
                    int tmpunits0 = ApiArrowGrandArenaStartSend.CastInt(tmpunits0Value);
                    units0.Add(tmpunits0);
                }
                units1 = new List<int>();
                foreach (JSONValue tmpunits1Value in json["units1"].Array) {
                    int tmpunits1 = ApiArrowGrandArenaStartSend.CastInt(tmpunits1Value);
                    units1.Add(tmpunits1);
                }
                units2 = new List<int>();
                foreach (JSONValue tmpunits2Value in json["units2"].Array) {
                    int tmpunits2 = ApiArrowGrandArenaStartSend.CastInt(tmpunits2Value);
                    units2.Add(tmpunits2);
                }
            }
            public JSONObject ToJSONObject() {
                JSONObject jsondata = new JSONObject();
                jsondata["units0"] = new JSONArray();
                foreach (int tmpunits0 in units0) {
                    jsondata["units0"].Array.Add(tmpunits0);
                }
                jsondata["units1"] = new JSONArray();
                foreach (int tmpunits1 in units1) {
                    jsondata["units1"].Array.Add(tmpunits1);
                }
                jsondata["units2"] = new JSONArray();
                foreach (int tmpunits2 in units2) {
                    jsondata["units2"].Array.Add(tmpunits2);
                }
                return jsondata;
            }
        }
        /// <summary>
        /// The text must begin with '[' after leading whitespace, because an object result fails
        /// the cast to JSONArray.
        /// </summary>
        public void ParseString(string jsonString) {
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            Parse(json);
        }
        public void Parse(JSONArray json) {
            m_data = new List<JSONData>();
            // Element order is kept, and empty objects add null entries rather than being skipped.
            foreach (JSONValue tmpdataValue in json) {
                ApiArrowGrandArenaStartSend.JSONData tmpdata = ApiArrowGrandArenaStartSend.JSONData.Parse(tmpdataValue.Obj);
                m_data.Add(tmpdata);
            }
        }
        public static JSONData ParseStringOne(string jsonString) {
            JSONObject json = (JSONObject)DeserializeString(jsonString);
            return ParseOne(json);
        }
        public static JSONData ParseOne(JSONObject value) {
        JSONData json = ApiArrowGrandArenaStartSend.JSONData.Parse(value);
        return json;
        }
        /// <summary>
        /// True only for an object with no entries or an array of length zero, and false for every
        /// other type, including strings and numbers.
        /// </summary>
        static bool IsEmptyObject(JSONValue value)
        {
            if(value.Type == JSONValueType.Object)
            {
                var obj = value.Obj;
                // Take(1) checks for at least one entry without counting the whole object.
                return 0 == obj.Take(1).Count();
            }
            else if(value.Type == JSONValueType.Array)
            {
                var arr = value.Array;
                return 0 == arr.Length;
            }
            return false;
        }
        static int CastInt(JSONValue json) {
            // A string is parsed exactly, while a number is a double cast to int, which truncates
            // toward zero, so 3.9 gives 3 and -3.9 gives -3.
            return (null != json.Str) ? int.Parse(json.Str) : (int)json.Number;
        }
        static long CastLong(JSONValue json) {
            return (null != json.Str) ? long.Parse(json.Str) : (long)json.Number;
        }
        static DateTime StringToDateTime(JSONValue json) {
            // Reads the value as whole seconds after the Unix epoch in UTC, so 86400 gives one day
            // after the epoch.
            return new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc).AddSeconds(CastLong(json));
        }
        static object DeserializeString(string jsonString) {
            // Indexing the first character needs non-blank input, because an empty string after
            // trimming throws here.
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
