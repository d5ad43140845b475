/*
 * Maps the chat write-message request record (kind, to and message) between JSON and fields. Read
 * fills the three fields, and ToJSONObject writes the same keys back. The outer class parses
 * either an array of such records into m_data or a single object through ParseStringOne and
 * ParseOne. Shared private static helpers handle the emptiness check and number conversion.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json {
public class ApiArrowChatWriteMessageSend {
	public class JSONData : ApiArrowInterface {
		public int kind;
		public long to;
		public string message;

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
			kind =  CastInt(json["kind"]);
			// Read with CastLong, so to may arrive as a number or as a numeric string such as
			// "123456". Both forms give the same long.
			to =  CastLong(json["to"]);
			message = json["message"].Str;
		}

		public JSONObject ToJSONObject () {
			JSONObject json = new JSONObject();
			json["kind"] = kind;
			json["to"] = to;
			json["message"] = message;
			return json;
		}

	}

	public List<JSONData> m_data;

	public ApiArrowChatWriteMessageSend () {
	}

	public List<JSONData> Data {
		get { return m_data; }
	}

	public void ParseString (string jsonString) {
		JSONArray json = (JSONArray)DeserializeString(jsonString);
		Parse(json);
	}

	public void Parse (JSONArray json) {
		// The list is replaced on each call rather than extended. An empty object in the array
		// becomes a null entry.
		m_data = new List<JSONData>();
		foreach (JSONValue jsonValue in json) {
			JSONData data = JSONData.Parse(jsonValue.Obj);
			m_data.Add(data);
		}
	}

	/// <summary>
	/// The text must hold a single object. If DeserializeString finds a leading '[' it returns an
	/// array, and this cast throws InvalidCastException.
	/// </summary>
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
			// Taking at most one pair is enough to decide emptiness, so large objects are not
			// fully enumerated.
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
		// The string was trimmed just before, so leading spaces do not hide a '['. An empty or
		// blank string makes this index throw.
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
