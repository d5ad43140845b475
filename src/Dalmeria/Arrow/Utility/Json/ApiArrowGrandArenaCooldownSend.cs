/*
 * Parses JSON text into instances of the nested JSONData type, which carries no fields of its own.
 * DeserializeString returns a JSONArray or a JSONObject depending on the first non-blank
 * character. ParseString expects an array and fills m_data through Parse, while ParseStringOne
 * expects an object and returns one instance. JSONData.Parse returns null for an object with no
 * keys, and ToJSONObject always builds an empty object, so {} written out parses back to null.
 */
namespace Dalmeria.Arrow.Utility.Json
{
	using Boomlagoon.JSON;
	using System;
	using System.Collections.Generic;
	using System.Linq;
    public class ApiArrowGrandArenaCoolDownSend
    {
		public List<JSONData> m_data;

		public List<JSONData> Data{ get { return m_data; } }

        public ApiArrowGrandArenaCoolDownSend()
        {
		}

        public void ParseString(string jsonString)
        {
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            Parse(json);
        }

        public void Parse(JSONArray json)
        {
            // Each call starts a fresh list, so data from an earlier parse is dropped.
            m_data = new List<JSONData>();
            
            foreach (JSONValue jsonVal in json)
            {
                var dataObj = JSONData.Parse (jsonVal.Obj);
				m_data.Add(dataObj);
			}
        }

        public static JSONData ParseStringOne(string jsonString)
        {
            // Text starting with '[' makes this cast throw InvalidCastException.
            JSONObject json = (JSONObject)DeserializeString(jsonString);
            return ParseOne(json);
        }

        public static JSONData ParseOne(JSONObject value)
        {
            JSONData dataObj = JSONData.Parse(value);
            return dataObj;
        }

        static bool IsEmptyObject(JSONValue value)
        {
            if (value.Type == JSONValueType.Object)
            {
                JSONObject jsonObject = value.Obj;
                return 0 == (from a in (jsonObject) select a).Take(1).Count();
            }
            else if (value.Type == JSONValueType.Array)
            {
                JSONArray jsonArray = value.Array;
                return 0 == jsonArray.Length;
            }
            // Strings, numbers and other kinds of value count as not empty.
            return false;
        }

        static int CastInt(JSONValue json)
        {
            JSONValue v = json;
            if (v.Str != null)
            {
                return Int32.Parse(v.Str);
            }
            else
            {
                // A numeric value is cast with truncation toward zero, so 3.9 gives 3 and -3.9
                // gives -3.
                return (int)v.Number;
            }
        }

        static long CastLong(JSONValue json)
        {
            JSONValue v = json;
            if (v.Str != null)
            {
                return Int64.Parse(v.Str);
            }
            else
            {
                return (long)v.Number;
            }
        }

        static DateTime StringToDateTime(JSONValue json)
        {
            // The value is read as whole seconds after the Unix epoch in UTC, so 86400 gives one
            // day after it; a string value goes through Int64.Parse first.
            var dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
            return dateTime;
        }

        static object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart();
            if (jsonString[0] == '[')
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
        public class JSONData : ApiArrowInterface
        {
			public static JSONData Parse(JSONObject json)
            {
				if (!ApiArrowGrandArenaCoolDownSend.IsEmptyObject(json))
                {
					JSONData dataObj = new JSONData();
					dataObj.Read(json);
					return dataObj;
				}
				return null;
			}

			public void Read(JSONObject json)
            {
			}

			public JSONObject ToJSONObject()
            {
				JSONObject json = new JSONObject ();
				return json;
			}
        }
    }
}
