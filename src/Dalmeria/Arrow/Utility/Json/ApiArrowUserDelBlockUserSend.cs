/*
 * Maps a two-field object, blockUserId and blockWorld, to and from JSON. Read fills both fields
 * from an object, and ToJSONObject writes the same two keys back. ParseString expects a JSON array
 * and fills m_data, while ParseStringOne expects a single object. Both go through
 * DeserializeString, which chooses by the first non-space character. An empty object parses to
 * null rather than to an element.
 */
using Boomlagoon.JSON;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
	//서버로 보낼 JSON Data 분석 JSON LIB: BoomLagoon.JSON
	public class ApiArrowUserDelBlockUserSend {
		public List<JSONData> m_data;

		public ApiArrowUserDelBlockUserSend() {
		}

		public List<JSONData> Data { get { return m_data; } }

		public void ParseString(string jsonString) {
			JSONArray jsonObj = (JSONArray)DeserializeString(jsonString);
			Parse(jsonObj);
		}

		public void Parse(JSONArray json) {
			m_data = new List<JSONData>();

			foreach (JSONValue ett in json) {
				// An element {} comes back as null and is still added, so m_data keeps the array's
				// length but may hold null entries.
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
				return 0 == Enumerable.Take(obj, 1).Count();
			} else if (value.Type == JSONValueType.Array) {
				JSONArray obj = value.Array;
				return 0 == obj.Length;
			}
			return false;
		}

		static int CastInt(JSONValue json) {
			string nullableValue = json.Str;
			return null == nullableValue ? (int)json.Number : int.Parse(json.Str);
		}
		static long CastLong(JSONValue json) {
			string nullableValue = json.Str;
			return null == nullableValue ? (long)json.Number : long.Parse(json.Str);
		}
		static DateTime StringToDateTime(JSONValue json) {
			System.DateTime dt = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			dt = dt.AddSeconds(CastLong(json));
			return dt;
		}

		static object DeserializeString(string jsonString) {
			jsonString = jsonString.TrimStart();
			// An empty or whitespace-only string throws IndexOutOfRangeException here, as index 0
			// does not exist after TrimStart.
			if (jsonString[0] == '[') {
				JSONArray jsonObj = JSONArray.Parse(jsonString);
				return jsonObj;
			} else {
				JSONObject jsonObj = JSONObject.Parse(jsonString);
				return jsonObj;
			}
		}

		public class JSONData : ApiArrowInterface {
			public long blockUserId;
			public int blockWorld;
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
				// CastLong and CastInt accept either a JSON number or a numeric string, so "7" and
				// 7 both give 7.
				blockUserId = CastLong(json["blockUserId"]);
				blockWorld = CastInt(json["blockWorld"]);
			}
			//JSONData 을  JSONObject 형식으로 변환
			public JSONObject ToJSONObject() {
				JSONObject json = new JSONObject();
				// Both fields are written as JSON numbers, so an id that arrived as a string goes
				// back out as a number.
				json["blockUserId"] = blockUserId;
				json["blockWorld"] = blockWorld;
				return json;
			}
		}
	}
}
