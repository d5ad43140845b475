/*
 * Reads JSON whose objects hold a "power" array of integers, and can write such objects back. Text
 * passes through DeserializeString, then either Parse for a top-level array, which stores one
 * entry per element in m_data, or ParseOne for a single object. JSONData.Parse returns null for an
 * object with no keys, without calling Read. Otherwise Read fills power using CastInt, which
 * accepts both numbers and numeric strings.
 */
namespace Dalmeria.Arrow.Utility.Json
{
	using Boomlagoon.JSON;
	using System;
	using System.Collections.Generic;
	using System.Linq;
    public class ApiArrowGrandArenaDefenseReceive
    {
		public List<JSONData> m_data;

		public List<JSONData> Data{ get { return m_data; } }

        public ApiArrowGrandArenaDefenseReceive()
        {
		}

        public void ParseString(string jsonString)
        {
            // The cast fails with InvalidCastException unless the text begins with '[' after
            // leading whitespace.
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            Parse(json);
        }

        public void Parse(JSONArray json)
        {
            m_data = new List<JSONData>();
            
            foreach (JSONValue jsonVal in json)
            {
                // Null results from empty elements are kept in the list, so Data can hold null
                // entries.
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
            // A null string makes TrimStart throw NullReferenceException before any parsing
            // starts.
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
			/// <summary>
			/// Filled by Read and null before that, in which case ToJSONObject throws at its
			/// foreach.
			/// </summary>
			public List<int> power;
			public static JSONData Parse(JSONObject json)
            {
				if (!ApiArrowGrandArenaDefenseReceive.IsEmptyObject(json))
                {
					JSONData dataObj = new JSONData();
					dataObj.Read(json);
					return dataObj;
				}
				return null;
			}

			public void Read(JSONObject json)
            {
				power = new List<int>();
				// Read expects "power" to be an array; each element may be a number or a string
				// such as "7".
				foreach(JSONValue jVal in json["power"].Array){
					power.Add(ApiArrowGrandArenaDefenseReceive.CastInt(jVal));
				}
			}

			public JSONObject ToJSONObject()
            {
				JSONObject json = new JSONObject ();
				// The array is stored first and then filled through the indexer, so elements land
				// in the same order as the list.
				json["power"] = new JSONArray ();
				foreach( var obj in power) {
					// Values go out as JSON numbers, so a string "7" taken in by Read is written
					// back as 7.
					json["power"].Array.Add(obj);
				}
				return json;
			}
        }
    }
}
