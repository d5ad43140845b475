/*
 * Converts grand arena replay receive JSON into records and back. DeserializeString picks array or
 * object parsing from the first non-blank character. ParseString expects an array and fills m_data
 * through Parse. ParseStringOne and ParseOne return one record and leave m_data untouched. The
 * record type has no fields, so Read takes nothing and ToJSONObject yields an empty object.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json {
public class ApiArrowChatGrandArenaReplayReceive {
	public class JSONData : ApiArrowInterface {

		public JSONData () {

		}

		public static JSONData Parse (JSONObject json) {
			// An object with no members gives null instead of a record, so callers must check the
			// result for null.
			if (!IsEmptyObject(json)) {
				JSONData data = new JSONData();
				data.Read(json);
				return data;
			}
			return null;
		}

		public void Read (JSONObject json) {
		}

		public JSONObject ToJSONObject () {
			JSONObject json = new JSONObject();
			return json;
		}

	}

	public List<JSONData> m_data;

	public ApiArrowChatGrandArenaReplayReceive () {
	}

	public List<JSONData> Data {
		get { return m_data; }
	}

	public void ParseString (string jsonString) {
		JSONArray json = (JSONArray)DeserializeString(jsonString);
		Parse(json);
	}

	public void Parse (JSONArray json) {
		// A new list is built on every call, so a second Parse replaces earlier results rather
		// than appending. Empty elements become null entries, so each index still matches the
		// input array.
		m_data = new List<JSONData>();
		foreach (JSONValue jsonValue in json) {
			JSONData data = JSONData.Parse(jsonValue.Obj);
			m_data.Add(data);
		}
	}

	public static JSONData ParseStringOne (string jsonString) {
		JSONObject json = (JSONObject)DeserializeString(jsonString);
		return ParseOne(json);
	}

	public static JSONData ParseOne (JSONObject value) {
		JSONData data = JSONData.Parse(value);
		return data;
	}

	private static bool IsEmptyObject (JSONValue value) {
		if (value.Type == JSONValueType.Object) {
			JSONObject obj = value.Obj;
			// Take(obj, 1) stops after the first pair, so emptiness is known without walking every
			// member.
			return 0 == Enumerable.Count(Enumerable.Take(obj, 1));
		} else if (value.Type == JSONValueType.Array) {
			JSONArray array = value.Array;
			return 0 == array.Length;
		}
		return false;
	}

	private static int CastInt (JSONValue json) {
		return json.Str == null ? (int)json.Number : Int32.Parse(json.Str);
	}

	private static long CastLong (JSONValue json) {
		return json.Str == null ? (long)json.Number : Int64.Parse(json.Str);
	}

	private static DateTime StringToDateTime (JSONValue json) {
		long sec = CastLong(json);
		DateTime dateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(sec);
		return dateTime;
	}

	private static object DeserializeString (String jsonString) {
		jsonString = jsonString.TrimStart();
		// Indexing the first character throws IndexOutOfRangeException when the string is empty or
		// only whitespace.
		if (jsonString [0] == '[') {
			JSONArray json = JSONArray.Parse(jsonString);
			return json;
		} else {
			JSONObject json = JSONObject.Parse(jsonString);
			return json;
		}
	}

}
}
