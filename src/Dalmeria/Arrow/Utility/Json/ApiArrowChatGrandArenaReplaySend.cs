/*
 * Maps the grand arena replay send record (kind, message, transactionId, stageNo) between JSON and
 * fields. Read pulls each key into its field, and ToJSONObject writes the same four keys back, so
 * a record survives a round trip. The outer class parses either an array of records into m_data or
 * a single record. Private static helpers on the outer class handle the emptiness check and number
 * conversion for the nested type.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json {
public class ApiArrowChatGrandArenaReplaySend {
	public class JSONData : ApiArrowInterface {
		public int kind;
		public string message;
		public string transactionId;
		public int stageNo;

		public JSONData () {

		}

		public static JSONData Parse (JSONObject json) {
			if (!IsEmptyObject(json)) {
				JSONData data = new JSONData();
				data.Read(json);
				return data;
			}
			return null;
		}

		public void Read (JSONObject json) {
			// CastInt takes either a JSON number or a numeric string, so "kind": 3 and "kind": "3"
			// both give 3.
			kind =  CastInt(json["kind"]);
			message = json["message"].Str;
			transactionId = json["transactionId"].Str;
			stageNo =  CastInt(json["stageNo"]);
		}

		public JSONObject ToJSONObject () {
			JSONObject json = new JSONObject();
			json["kind"] = kind;
			json["message"] = message;
			json["transactionId"] = transactionId;
			json["stageNo"] = stageNo;
			return json;
		}

	}

	public List<JSONData> m_data;

	public ApiArrowChatGrandArenaReplaySend () {
	}

	public List<JSONData> Data {
		// Returns the same list held in m_data, not a copy. It is null until Parse or ParseString
		// has run.
		get { return m_data; }
	}

	public void ParseString (string jsonString) {
		// If the text holds a single object, DeserializeString returns a JSONObject and this cast
		// throws InvalidCastException; use ParseStringOne for that case.
		JSONArray json = (JSONArray)DeserializeString(jsonString);
		Parse(json);
	}

	public void Parse (JSONArray json) {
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
			return 0 == Enumerable.Count(Enumerable.Take(obj, 1));
		} else if (value.Type == JSONValueType.Array) {
			JSONArray array = value.Array;
			return 0 == array.Length;
		}
		return false;
	}

	private static int CastInt (JSONValue json) {
		// A value with no string form is read as a number and cast, which truncates toward zero
		// (2.9 gives 2). A string goes to Int32.Parse, which throws FormatException for text such
		// as "abc".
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
