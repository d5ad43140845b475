/*
 * Reads and writes a one-field record whose only value is an integer mode. DeserializeString
 * returns an array or an object depending on the first non-blank character. ParseString expects an
 * array and keeps one JSONData per element in m_data. ParseStringOne expects an object and returns
 * one record, or null for {}.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json {
	public class ApiArrowRankingArenaSend {
		public List<JSONData> 		m_data;
		
		public List<JSONData>		Data{get { return m_data;}}
		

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
			// After whitespace the text must begin with '{'; an array here makes the cast throw
			// InvalidCastException.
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
			// int.Parse throws on a quoted non-integer such as "2.5", while a bare 2.5 takes the
			// cast and becomes 2.
			return json.Str != null ? int.Parse(json.Str) : (int)(json.Number);
		}
		private static long CastLong(JSONValue json) {
			return json.Str != null ? long.Parse(json.Str) : (long)(json.Number);
		}
		private static DateTime StringToDateTime(JSONValue json) {
			var result = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
			return result;
		}
		private static object DeserializeString(string jsonString) {
			jsonString = jsonString.TrimStart();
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
			public int		mode;
			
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
				// The mode may arrive as "2" or as 2; both give 2.
				mode = CastInt(json["mode"]);
			}
			public JSONObject ToJSONObject() {
				var result = new JSONObject();
				// The key written here is the one Read expects, so the record round-trips.
				result["mode"] = mode;
				return result;
			}
		}
	}
}
