/*
 * Turns server JSON into JSONData elements. ParseString and ParseStringOne let DeserializeString
 * pick array or object by the first non-space character, then Parse or ParseOne hand each object
 * to JSONData.Parse. Parse replaces m_data on each call, and an empty object becomes a null entry.
 * Read here copies no keys, so a parsed element carries no values.
 */
using Boomlagoon.JSON;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
	//서버로 부터 받은 JSON Data 분석 JSON LIB: BoomLagoon.JSON
	public class ApiArrowUserDelBlockUserReceive {
		public List<JSONData> m_data;

		public ApiArrowUserDelBlockUserReceive() {
		}

		public List<JSONData> Data { get { return m_data; } }

		public void ParseString(string jsonString) {
			// If the text starts with anything but '[', DeserializeString returns a JSONObject and
			// this cast fails.
			JSONArray jsonObj = (JSONArray)DeserializeString(jsonString);
			Parse(jsonObj);
		}

		public void Parse(JSONArray json) {
			m_data = new List<JSONData>();

			foreach (JSONValue ett in json) {
				JSONData elem = JSONData.Parse(ett.Obj);
				m_data.Add(elem);
			}
		}

		public static JSONData ParseStringOne(string jsonString) {
			JSONObject jsonObj = (JSONObject)DeserializeString(jsonString);
			return ParseOne(jsonObj);
		}

		public static JSONData ParseOne(JSONObject value) {
			JSONData result = JSONData.Parse(value);
			return result;
		}

		//공백인 JSON Check
		static bool IsEmptyObject(JSONValue value) {
			if (value.Type == JSONValueType.Object) {
				JSONObject obj = value.Obj;
				// Take(obj, 1) stops after the first key, so the check is true only for {} and
				// never walks every key.
				return 0 == Enumerable.Take(obj, 1).Count();
			} else if (value.Type == JSONValueType.Array) {
				JSONArray obj = value.Array;
				return 0 == obj.Length;
			}
			return false;
		}

		static int CastInt(JSONValue json) {
			string nullableValue = json.Str;
			// A quoted number such as "42" goes through int.Parse, while a bare 42 has no string
			// and is cast from Number, which drops any fraction.
			return null == nullableValue ? (int)json.Number : int.Parse(json.Str);
		}
		static long CastLong(JSONValue json) {
			string nullableValue = json.Str;
			return null == nullableValue ? (long)json.Number : long.Parse(json.Str);
		}
		static DateTime StringToDateTime(JSONValue json) {
			System.DateTime dt = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			// The value is read as seconds since 1970-01-01 UTC, so 86400 gives 1970-01-02 00:00
			// UTC.
			dt = dt.AddSeconds(CastLong(json));
			return dt;
		}

		static object DeserializeString(string jsonString) {
			jsonString = jsonString.TrimStart();
			if (jsonString[0] == '[') {
				JSONArray jsonObj = JSONArray.Parse(jsonString);
				return jsonObj;
			} else {
				JSONObject jsonObj = JSONObject.Parse(jsonString);
				return jsonObj;
			}
		}

		public class JSONData : ApiArrowInterface {
			public JSONData() {
			}

			public static JSONData Parse(JSONObject json) {
				if (!IsEmptyObject(json)) {
					JSONData res = new JSONData();
					res.Read(json);
					return res;
				}
				return null;
			}

			//JSONObject 을 JSONData 형식으로 변환
			public void Read(JSONObject json) {
			}
			//JSONData 을  JSONObject 형식으로 변환
			public JSONObject ToJSONObject() {
				JSONObject json = new JSONObject();
				return json;
			}
		}
	}
}
