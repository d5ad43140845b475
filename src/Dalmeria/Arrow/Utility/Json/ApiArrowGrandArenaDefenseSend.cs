/*
 * Reads and writes JSON objects that hold a "unitIds" array, where each element is an object with
 * three integer arrays: units0, units1 and units2. DeserializeString selects array or object
 * parsing from the first non-blank character. Parse and ParseOne then hand each object to
 * JSONData.Parse, which calls Read only for objects that have keys. JSONData.Read passes each
 * unitIds element to JSONDataUnitIds.Parse, and ToJSONObject rebuilds the same two-level shape by
 * calling ToJSONObject on every entry.
 */
namespace Dalmeria.Arrow.Utility.Json
{
	using Boomlagoon.JSON;
	using System;
	using System.Collections.Generic;
	using System.Linq;
    public class ApiArrowGrandArenaDefenseSend
    {
		public List<JSONData> m_data;

		public List<JSONData> Data{ get { return m_data; } }

        public ApiArrowGrandArenaDefenseSend()
        {
		}

        public void ParseString(string jsonString)
        {
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            Parse(json);
        }

        public void Parse(JSONArray json)
        {
            m_data = new List<JSONData>();
            
            foreach (JSONValue jsonVal in json)
            {
                // Each top-level element becomes one entry, or null for {}, keeping positions
                // aligned with the input array.
                var dataObj = JSONData.Parse (jsonVal.Obj);
				m_data.Add(dataObj);
			}
        }

        public static JSONData ParseStringOne(string jsonString)
        {
            // Throws InvalidCastException when the text is an array rather than a single object.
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
                // At most one key is enumerated before the count is compared with zero.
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
                // When the value holds no string, Number is cast to int, dropping any fraction.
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
            // 86400 seconds gives one day after the Unix epoch, in UTC; CastLong accepts the count
            // as a number or a string.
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
			public List<JSONDataUnitIds> unitIds;

			public static JSONData Parse(JSONObject json)
            {
				if (!ApiArrowGrandArenaDefenseSend.IsEmptyObject(json))
                {
					JSONData dataObj = new JSONData();
					dataObj.Read(json);
					return dataObj;
				}
				return null;
			}

			public void Read(JSONObject json)
            {
				unitIds = new List<JSONDataUnitIds>();
				foreach(JSONValue jVal in json["unitIds"].Array){
					// ToJSONObject needs every entry to be non-null, since it calls ToJSONObject
					// on each; an element {} becomes a null entry here.
					unitIds.Add(ApiArrowGrandArenaDefenseSend.JSONDataUnitIds.Parse(jVal.Obj));
				}
			}

			public JSONObject ToJSONObject()
            {
				JSONObject json = new JSONObject ();
				json["unitIds"] = new JSONArray ();
				foreach( var obj in unitIds) {
					json["unitIds"].Array.Add(obj.ToJSONObject());
				}
				return json;
			}
        }
        public class JSONDataUnitIds : ApiArrowInterface
        {
			/// <summary>
			/// The three lists are read and written independently and may differ in length; each is
			/// null until Read runs.
			/// </summary>
			public List<int> units0;
			public List<int> units1;
			public List<int> units2;

			public static JSONDataUnitIds Parse(JSONObject json)
            {
				if (!ApiArrowGrandArenaDefenseSend.IsEmptyObject(json))
                {
					JSONDataUnitIds dataObj = new JSONDataUnitIds();
					dataObj.Read(json);
					return dataObj;
				}
				return null;
			}

			public void Read(JSONObject json)
            {
				units0 = new List<int>();
				// Each of the three keys must hold an array; elements go through CastInt, so "12"
				// and 12 both give 12.
				foreach(JSONValue jVal in json["units0"].Array){
					units0.Add(ApiArrowGrandArenaDefenseSend.CastInt(jVal));
				}
				units1 = new List<int>();
				foreach(JSONValue jVal in json["units1"].Array){
					units1.Add(ApiArrowGrandArenaDefenseSend.CastInt(jVal));
				}
				units2 = new List<int>();
				foreach(JSONValue jVal in json["units2"].Array){
					units2.Add(ApiArrowGrandArenaDefenseSend.CastInt(jVal));
				}
			}

			public JSONObject ToJSONObject()
            {
				JSONObject json = new JSONObject ();
				// Each array is assigned before it is filled through the indexer, keeping list
				// order; numbers read from strings are written back as JSON numbers.
				json["units0"] = new JSONArray ();
				foreach( var obj in units0) {
					json["units0"].Array.Add(obj);
				}
				json["units1"] = new JSONArray ();
				foreach( var obj in units1) {
					json["units1"].Array.Add(obj);
				}
				json["units2"] = new JSONArray ();
				foreach( var obj in units2) {
					json["units2"].Array.Add(obj);
				}
				return json;
			}
        }
    }
}
