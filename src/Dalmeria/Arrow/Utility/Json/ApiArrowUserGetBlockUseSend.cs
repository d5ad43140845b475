/*
 * Converts an object whose JSONData carries no fields: Read copies nothing and ToJSONObject yields
 * {}. DeserializeString still decides array or object from the first non-space character. Parse
 * and ParseOne still return null for an empty object. So ParseStringOne("{}") gives null, while
 * ParseStringOne("{\"a\":1}") gives an empty JSONData.
 */
using Boomlagoon.JSON;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
	//서버로 보낼 JSON Data 분석 JSON LIB: BoomLagoon.JSON
	public class ApiArrowUserGetBlockUseSend {
		public List<JSONData> m_data;

		public ApiArrowUserGetBlockUseSend() {
		}

		public List<JSONData> Data { get { return m_data; } }

		public void ParseString(string jsonString) {
			JSONArray jsonObj = (JSONArray)DeserializeString(jsonString);
			Parse(jsonObj);
		}

		public void Parse(JSONArray json) {
			m_data = new List<JSONData>();

			foreach (JSONValue ett in json) {
				// m_data is rebuilt on each Parse call, so a previous list is dropped rather than
				// appended to.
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
				// Any single key makes the object non-empty, whatever its value.
				return 0 == Enumerable.Take(obj, 1).Count();
			} else if (value.Type == JSONValueType.Array) {
				JSONArray obj = value.Array;
				return 0 == obj.Length;
			}
			return false;
		}

		static int CastInt(JSONValue json) {
			string nullableValue = json.Str;
			// A value like "12" is parsed as text, while a bare 12.9 is cast from Number and
			// becomes 12.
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
			// Only leading whitespace is trimmed, so " []" still counts as an array.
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
