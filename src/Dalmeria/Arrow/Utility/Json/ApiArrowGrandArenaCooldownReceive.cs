/*
 * Turns JSON text into JSONData objects: a list when the text is a top-level array, or one
 * instance when it is a single object. ParseString and ParseStringOne both go through
 * DeserializeString, which picks the parser from the first non-blank character. Each object then
 * goes to JSONData.Parse, which yields null for an object with no keys. The nested JSONData has no
 * fields, so a non-empty object becomes an empty instance and ToJSONObject gives {}.
 */
namespace Dalmeria.Arrow.Utility.Json
{
	using Boomlagoon.JSON;
	using System;
	using System.Collections.Generic;
	using System.Linq;
    public class ApiArrowGrandArenaCoolDownReceive
    {
		public List<JSONData> m_data;

		/// <summary>
		/// Returns the same list as the public m_data field, so changes made through either are
		/// shared; it is null until Parse or ParseString has run.
		/// </summary>
		public List<JSONData> Data{ get { return m_data; } }

        public ApiArrowGrandArenaCoolDownReceive()
        {
		}

        public void ParseString(string jsonString)
        {
            // The cast throws InvalidCastException if the text starts with '{' instead of '['.
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            Parse(json);
        }

        public void Parse(JSONArray json)
        {
            m_data = new List<JSONData>();
            
            foreach (JSONValue jsonVal in json)
            {
                // An element {} yields null, which is still added so that each list position
                // matches its array position.
                var dataObj = JSONData.Parse (jsonVal.Obj);
				m_data.Add(dataObj);
			}
        }

        public static JSONData ParseStringOne(string jsonString)
        {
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
                // Take(1) stops at the first key, so a large object is not walked in full.
                return 0 == (from a in (jsonObject) select a).Take(1).Count();
            }
            else if (value.Type == JSONValueType.Array)
            {
                JSONArray jsonArray = value.Array;
                return 0 == jsonArray.Length;
            }
            return false;
        }

        static int CastInt(JSONValue json)
        {
            JSONValue v = json;
            if (v.Str != null)
            {
                // Int32.Parse turns "42" into 42 and throws FormatException on text such as "4a".
                return Int32.Parse(v.Str);
            }
            else
            {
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
            var dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
            return dateTime;
        }

        static object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart();
            // TrimStart lets " [1]" still count as an array; an empty or all-blank string makes
            // this index throw IndexOutOfRangeException.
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
				if (!ApiArrowGrandArenaCoolDownReceive.IsEmptyObject(json))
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
