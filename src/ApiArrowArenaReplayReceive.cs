/*
 * Converts replay-record JSON text into a list of JSONData entries and back. ParseString trims the
 * text, and DeserializeString parses it as an array or an object depending on its first character.
 * Parse then rebuilds m_data with one JSONData.Parse result per element, while ParseStringOne and
 * ParseOne handle a single object. The entry type reads and writes no fields, so a parsed entry is
 * either an instance with no data or null.
 */
using System;using Boomlagoon.JSON;using System.Collections.Generic;using System.Linq;namespace Dalmeria.Arrow.Utility.Json{
    /// <summary>
	/// リプレイ記録
	/// </summary>
	public class ApiArrowArenaReplayReceive
	{
		/// <summary>
		/// Replaced by a new list on every Parse call and null before the first one. Data returns
		/// this same list, not a copy.
		/// </summary>
		public List<JSONData> m_data;
		public ApiArrowArenaReplayReceive(){}
		public List<JSONData> Data {get { return m_data; }}
		public void ParseString(string jsonString)
		{
			// The cast needs the text to start with '[' after leading whitespace; text that starts
			// with '{' is parsed as a JSONObject, and this cast then throws InvalidCastException.
			JSONArray json = (JSONArray)DeserializeString(jsonString);
			Parse(json);
		}
		public void Parse(JSONArray json)
		{
			m_data = new List<JSONData>();
			foreach (JSONValue values in json) {
				// An empty object yields null, and that null is still added, so m_data keeps
				// exactly one slot per array element.
				JSONData jsondata = JSONData.Parse(values.Obj);
				m_data.Add(jsondata);
			}
		}
		public static JSONData ParseStringOne(string jsonString)
		{
			JSONObject json = (JSONObject)DeserializeString(jsonString);
			return ParseOne(json);
		}
		public static JSONData ParseOne(JSONObject value)
		{
			JSONData jsondata = JSONData.Parse(value);
			return jsondata;
		}
		private static bool IsEmptyObject(JSONValue value)
		{
			if (value.Type == JSONValueType.Object) {
				var obj = value.Obj;
				// Take(1) stops after the first pair, so emptiness is known without walking the
				// whole object.
				return 0 == obj.Take(1).Count();
			}
			if (value.Type == JSONValueType.Array) {
				var arr = value.Array;
				return 0 == arr.Length;
			}
			return false;
		}
		private static int CastInt(JSONValue json)
		{
			return json.Str == null ? (int)json.Number : int.Parse(json.Str);
		}
		private static long CastLong(JSONValue json)
		{
			return json.Str == null ? (long)json.Number : long.Parse(json.Str);
		}
		private static DateTime StringToDateTime(JSONValue json)
		{
			DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
			return dt;
		}
		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart();
			// Empty or whitespace-only input leaves no first character, so this index throws
			// IndexOutOfRangeException.
			if (jsonString[0] == '[')
				return JSONArray.Parse(jsonString);
			else
				return JSONObject.Parse(jsonString);
		}
		public class JSONData : ApiArrowInterface
		{
			public JSONData(){}
			public static JSONData Parse(JSONObject json)
			{
				if (!IsEmptyObject(json)) {
					JSONData jsondata = new JSONData();
					jsondata.Read(json);
					return jsondata;
				}
				return null;
			}
			public void Read(JSONObject json)
			{
			}
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				return json;
			}
		}
	}
}
