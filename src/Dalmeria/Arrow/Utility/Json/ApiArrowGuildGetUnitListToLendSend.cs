/*
 * Reads and builds a JSON payload that carries a single guildId integer. ParseString expects a
 * top-level array and yields one JSONData per element, while ParseStringOne expects a single
 * object. DeserializeString routes the text by its first character after trimming. An empty object
 * yields null rather than an instance. guildId goes through CastInt on the way in and is written
 * back as a JSON number by ToJSONObject, which CastInt can read again.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
using System.Linq;

public class ApiArrowGuildGetUnitListToLendSend
{
	public List<JSONData> m_data;

	public ApiArrowGuildGetUnitListToLendSend() {}

	public List<JSONData> Data { get { return m_data; } }

	public void ParseString(string jsonString)
	{
		var json = (JSONArray)DeserializeString(jsonString);
		Parse(json);
	}
	public void Parse(JSONArray json)
	{
		m_data = new List<JSONData>();

		foreach (var value in json)
		{
			// Each element must be an object; an empty one adds null, so the list length still
			// matches the array.
			var data = JSONData.Parse(value.Obj);
			m_data.Add(data);
		}
	}
	public static JSONData ParseStringOne(string jsonString)
	{
		var json = (JSONObject)DeserializeString(jsonString);
		var data = ParseOne(json);
		return data;
	}
	public static JSONData ParseOne(JSONObject value)
	{
		var data = JSONData.Parse(value);
		return data;
	}

	static bool IsEmptyObject(JSONValue value)
	{
		if (value.Type == JSONValueType.Object)
		{
			var obj = value.Obj;
			return 0 == obj.Take(1).Count();
		}
		if (value.Type == JSONValueType.Array)
		{
			var array = value.Array;
			return 0 == array.Length;
		}
		return false;
	}
	static int CastInt(JSONValue json)
	{
		var val = json;
		// The number path truncates 3.5 to 3; the string path parses "3" to 3 and throws on text
		// such as "x".
		return val.Str == null ? (int)val.Number : int.Parse(val.Str);
	}
	static long CastLong(JSONValue json)
	{
		var val = json;
		return val.Str == null ? (long)val.Number : long.Parse(val.Str);
	}
	static DateTime StringToDateTime(JSONValue json)
	{
		var Timestamp = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
		return Timestamp;
	}
	static object DeserializeString(string jsonString)
	{
		jsonString = jsonString.TrimStart();
		// Only the first character is checked, so a malformed body fails later inside the library
		// parser.
		if (jsonString[0] == '[')
		{
			var parse = JSONArray.Parse(jsonString);
			return parse;
		}
		else
		{
			var parse = JSONObject.Parse(jsonString);
			return parse;
		}
	}

	public class JSONData : ApiArrowInterface
	{
		/* プロパティ */ public int guildId;

		public JSONData() {}

		public static JSONData Parse(JSONObject json)
		{
			if (!IsEmptyObject(json))
			{
				JSONData data = new JSONData();
				data.Read(json);
				return data;
			}
			else
			{
				return null;
			}
		}
		public void Read(JSONObject json)
		{
				guildId = ApiArrowGuildGetUnitListToLendSend.CastInt(json["guildId"]);
		}
		public JSONObject ToJSONObject()
		{
			var json = new JSONObject();
			json["guildId"] = guildId;
			return json;
		}
	} // class JSONData

}

} // namespace Dalmeria.Arrow.Utility.Json
