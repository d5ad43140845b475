/*
 * Converts JSON text into ApiArrowRaidStartSend.JSONData records and turns them back into
 * JSONObject trees; each record holds a battle id, a list of JSONDataUnits and a reset count.
 * DeserializeString picks array or object from the first non-blank character. ParseString then
 * fills m_data with one record per array element, while ParseStringOne returns a single record.
 * Numeric fields go through the shared CastInt and CastLong helpers, and an empty JSON object
 * yields null instead of a record.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json {
	public class ApiArrowRaidStartSend {
		/// <summary>
		/// Replaced by a new list on every Parse call; null until Parse or ParseString runs, and it
		/// may hold null entries for elements written as {}.
		/// </summary>
		public List<JSONData> 		m_data;
		
		public List<JSONData>		Data{get { return m_data;}}
		

		/// <summary>
		/// After leading whitespace the text must start with '['; an object there makes the cast
		/// throw InvalidCastException.
		/// </summary>
		public void ParseString(string jsonString) {
			JSONArray json = (JSONArray)DeserializeString(jsonString);
			Parse(json);
		}
		public void Parse(JSONArray json) {
			m_data = new List<JSONData>();
			foreach (JSONValue child in json) {
				JSONData _result = JSONData.Parse(child.Obj);
				m_data.Add(_result);
			}
		}

		public static JSONData ParseStringOne(string jsonString) {
			JSONObject json = (JSONObject)DeserializeString(jsonString);
			return ParseOne(json);
		}
		public static JSONData ParseOne(JSONObject value) {
			JSONData result = JSONData.Parse(value);
			return result;
		}

		private static bool IsEmptyObject(JSONValue value) {
			if (value.Type == JSONValueType.Object) {
				var o = value.Obj;
				return (0 == o.Take(1).Count());
			}
			else if (value.Type == JSONValueType.Array) {
				var a = value.Array;
				return (0 == a.Length);
			}
			return false;
		}
		private static int CastInt(JSONValue json) {
			// Takes both quoted and bare numbers: "12" goes through int.Parse, and 12 goes through
			// the cast, which drops any fraction, so 12.9 becomes 12.
			return json.Str != null ? int.Parse(json.Str) : (int)(json.Number);
		}
		private static long CastLong(JSONValue json) {
			return json.Str != null ? long.Parse(json.Str) : (long)(json.Number);
		}
		private static DateTime StringToDateTime(JSONValue json) {
			// Reads the value as whole seconds after 1970-01-01 UTC, so 86400 gives 1970-01-02
			// 00:00 UTC.
			var result = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
			return result;
		}
		private static object DeserializeString(string jsonString) {
			jsonString = jsonString.TrimStart();
			// Only the first character decides the type; an empty or all-whitespace string has no
			// index 0 and throws here.
			if (jsonString[0] == '[') {
				JSONArray a = null;
				a = JSONArray.Parse(jsonString);
				return a;
			}
			JSONObject o = null;
			o = JSONObject.Parse(jsonString);;
			return o;
		}
			
		public class JSONData : ApiArrowInterface {
			public long				battleId;
			public List<JSONDataUnits>	units;
			public int				resetNum;
			
			public JSONData() {}
			public static JSONData Parse(JSONObject json) {
				if (!IsEmptyObject(json)) {
					var result = new JSONData();
					result.Read(json);
					return result;
				}
				return null;
			}
			public void Read(JSONObject json) {
				battleId = CastLong(json["battleId"]);
				units = new List<JSONDataUnits>();
				// Units keep their array order, and an element written as {} is stored as a null
				// entry.
				foreach (JSONValue child in json["units"].Array) { 
					units.Add(JSONDataUnits.Parse(child.Obj));
				}
				resetNum = CastInt(json["resetNum"]);
			}
			public JSONObject ToJSONObject() {
				var result = new JSONObject();
				result["battleId"] = battleId;
				result["units"] = new JSONArray();
				foreach (JSONDataUnits i in units) { 
					result["units"].Array.Add(i.ToJSONObject());
				}
				result["resetNum"] = resetNum;
				return result;
			}
		}
		public class JSONDataUnits : ApiArrowInterface {
			public int		id;
			public long		eUserId;
			public int		eWorld;
			
			public JSONDataUnits() {}
			public static JSONDataUnits Parse(JSONObject json) {
				if (!IsEmptyObject(json)) {
					var result = new JSONDataUnits();
					result.Read(json);
					return result;
				}
				return null;
			}
			public void Read(JSONObject json) {
				id = CastInt(json["id"]);
				eUserId = CastLong(json["eUserId"]);
				eWorld = CastInt(json["eWorld"]);
			}
			public JSONObject ToJSONObject() {
				var result = new JSONObject();
				result["id"] = id;
				result["eUserId"] = eUserId;
				result["eWorld"] = eWorld;
				return result;
			}
		}
	}
}
