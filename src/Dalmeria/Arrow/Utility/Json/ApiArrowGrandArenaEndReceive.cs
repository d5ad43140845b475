/*
 * Parses JSON objects carrying five integer fields (rank, rankPastMax, coolDownSec, rate and
 * rateLast) into JSONData instances, and can write them back. DeserializeString chooses array or
 * object parsing from the first non-blank character. Parse fills m_data with one entry per array
 * element, and ParseOne handles a single object. JSONData.Parse returns null for an object with no
 * keys; otherwise it calls Read, which converts each field with CastInt.
 */
namespace Dalmeria.Arrow.Utility.Json
{
	using Boomlagoon.JSON;
	using System;
	using System.Collections.Generic;
	using System.Linq;
    public class ApiArrowGrandArenaEndReceive
    {
		public List<JSONData> m_data;

		/// <summary>
		/// Gives the same list object as m_data, so changes made through either are shared; it is
		/// null before any Parse call.
		/// </summary>
		public List<JSONData> Data{ get { return m_data; } }

        public ApiArrowGrandArenaEndReceive()
        {
		}

        public void ParseString(string jsonString)
        {
            // The result must be a JSONArray; object text makes the cast throw
            // InvalidCastException.
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            Parse(json);
        }

        public void Parse(JSONArray json)
        {
            m_data = new List<JSONData>();
            
            foreach (JSONValue jsonVal in json)
            {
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
                // A string such as "15" is parsed to 15; one with a fraction, such as "1.5", makes
                // Int32.Parse throw FormatException.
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
            // Takes the value as seconds after the Unix epoch in UTC, so 3600 gives one hour after
            // it.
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
			public int rank;
			public int rankPastMax;
			public int coolDownSec;
			public int rate;
			public int rateLast;

			/// <summary>
			/// {} gives null; any other object gets all five fields set by Read.
			/// </summary>
			public static JSONData Parse(JSONObject json)
            {
				if (!ApiArrowGrandArenaEndReceive.IsEmptyObject(json))
                {
					JSONData dataObj = new JSONData();
					dataObj.Read(json);
					return dataObj;
				}
				return null;
			}

			public void Read(JSONObject json)
            {
				// Each field may arrive as a number or a numeric string; a number such as 4.8 is
				// truncated to 4.
				rank = ApiArrowGrandArenaEndReceive.CastInt(json["rank"]);
				rankPastMax = ApiArrowGrandArenaEndReceive.CastInt(json["rankPastMax"]);
				coolDownSec = ApiArrowGrandArenaEndReceive.CastInt(json["coolDownSec"]);
				rate = ApiArrowGrandArenaEndReceive.CastInt(json["rate"]);
				rateLast = ApiArrowGrandArenaEndReceive.CastInt(json["rateLast"]);
			}

			public JSONObject ToJSONObject()
            {
				JSONObject json = new JSONObject ();
				// Fields go out as JSON numbers under the same five keys that Read looks up, so
				// Read can take the output back in.
				json["rank"] = rank;
				json["rankPastMax"] = rankPastMax;
				json["coolDownSec"] = coolDownSec;
				json["rate"] = rate;
				json["rateLast"] = rateLast;
				return json;
			}
        }
    }
}
