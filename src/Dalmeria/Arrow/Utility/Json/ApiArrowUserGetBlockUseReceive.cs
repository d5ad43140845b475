/*
 * Reads objects that each hold a blockUsers list, and can write them back. ParseString or
 * ParseStringOne picks array or object through DeserializeString. Each top-level object becomes a
 * JSONData, whose Read walks the blockUsers array and hands every item to
 * JSONDataBlockUsers.Parse. That reads userId, world, name, level and avatar. ToJSONObject
 * rebuilds the same nesting in reverse, and empty objects at either level become null entries.
 */
using Boomlagoon.JSON;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
	//서버로 부터 받은 JSON Data 분석 JSON LIB: BoomLagoon.JSON
	public class ApiArrowUserGetBlockUseReceive {
		public List<JSONData> m_data;

		public ApiArrowUserGetBlockUseReceive() {
		}

		public List<JSONData> Data { get { return m_data; } }

		public void ParseString(string jsonString) {
			JSONArray jsonObj = (JSONArray)DeserializeString(jsonString);
			Parse(jsonObj);
		}

		public void Parse(JSONArray json) {
			m_data = new List<JSONData>();

			foreach (JSONValue ett in json) {
				// Each element is read as an object, and an element {} is stored as null.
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
			if (jsonString[0] == '[') {
				JSONArray jsonObj = JSONArray.Parse(jsonString);
				return jsonObj;
			} else {
				JSONObject jsonObj = JSONObject.Parse(jsonString);
				return jsonObj;
			}
		}

		public class JSONData : ApiArrowInterface {
			public List<JSONDataBlockUsers> blockUsers;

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
				// The list is created before the key check, so a missing blockUsers key leaves an
				// empty list rather than null.
				blockUsers = new List<JSONDataBlockUsers>();
				if (json.ContainsKey("blockUsers")) {
					foreach (JSONValue ett in json["blockUsers"].Array) {
						// An item {} is added to blockUsers as null.
						blockUsers.Add(JSONDataBlockUsers.Parse(ett.Obj));
					}
				}
			}
			//JSONData 을  JSONObject 형식으로 변환
			public JSONObject ToJSONObject() {
				JSONObject json = new JSONObject();
				// The new array is stored first and then filled through json["blockUsers"].Array,
				// which refers to that same array instance. This loop needs blockUsers to be
				// non-null, which Read guarantees.
				json["blockUsers"] = new JSONArray();
				foreach (var ett in blockUsers) {
					json["blockUsers"].Array.Add(ett.ToJSONObject());
				}
				return json;
			}
		}

		public class JSONDataBlockUsers : ApiArrowInterface {
			public long userId;
			public int world;
			public string name;
			public int level;
			public int avatar;

			public JSONDataBlockUsers() {
			}

			public static JSONDataBlockUsers Parse(JSONObject json) {
				if (!IsEmptyObject(json)) {
					JSONDataBlockUsers res = new JSONDataBlockUsers();
					res.Read(json);
					return res;
				}
				return null;
			}

			//JSONObject 을 JSONData 형식으로 변환
			public void Read(JSONObject json) {
				// userId goes through CastLong, so ids beyond the int range such as 5000000000 are
				// kept.
				userId = CastLong(json["userId"]);
				world = CastInt(json["world"]);
				// name is taken only from a JSON string, so a number or null under this key leaves
				// name null.
				name = json["name"].Str;
				level = CastInt(json["level"]);
				avatar = CastInt(json["avatar"]);
			}
			//JSONData 을  JSONObject 형식으로 변환
			public JSONObject ToJSONObject() {
				JSONObject json = new JSONObject();
				// The five keys are written under the same names Read uses, with the ints and the
				// long written as JSON numbers.
				json["userId"] = userId;
				json["world"] = world;
				json["name"] = name;
				json["level"] = level;
				json["avatar"] = avatar;
				return json;
			}
		}
	}
}
