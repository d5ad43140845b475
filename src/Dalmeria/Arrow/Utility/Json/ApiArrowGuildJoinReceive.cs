/*
 * Reads a JSON payload that carries rejoinRestSec, an integer count, and can write it back out.
 * The text is trimmed and sent to array or object parsing by its first character. ParseString then
 * gives a list of JSONData, and ParseStringOne gives a single one. An empty object produces null
 * instead of an instance. The value is read through CastInt, which accepts both JSON numbers and
 * numeric strings.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
using System.Linq;

public class ApiArrowGuildJoinReceive
{
	public List<JSONData> m_data;

	public ApiArrowGuildJoinReceive() {}

	public List<JSONData> Data { get { return m_data; } }

	public void ParseString(string jsonString)
	{
		var json = (JSONArray)DeserializeString(jsonString);
		Parse(json);
	}
	public void Parse(JSONArray json)
	{
		// Resetting here means Data holds only the most recent parse.
		m_data = new List<JSONData>();

		foreach (var value in json)
		{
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
			// Checks for a first key without counting the rest.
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
		return val.Str == null ? (int)val.Number : int.Parse(val.Str);
	}
	static long CastLong(JSONValue json)
	{
		var val = json;
		// A string such as "1500" parses to 1500L; a number is cast from double, dropping any
		// fraction.
		return val.Str == null ? (long)val.Number : long.Parse(val.Str);
	}
	static DateTime StringToDateTime(JSONValue json)
	{
		// The value counts whole seconds after the Unix epoch in UTC, so 90 gives 00:01:30 UTC on
		// that day.
		var Timestamp = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
		return Timestamp;
	}
	static object DeserializeString(string jsonString)
	{
		jsonString = jsonString.TrimStart();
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
		/* プロパティ */ public int rejoinRestSec;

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
				// The "rejoinRestSec" key must be present in a non-empty object; a fractional
				// number is truncated.
				rejoinRestSec = ApiArrowGuildJoinReceive.CastInt(json["rejoinRestSec"]);
		}
		public JSONObject ToJSONObject()
		{
			var json = new JSONObject();
			json["rejoinRestSec"] = rejoinRestSec;
			return json;
		}
	} // class JSONData

}

} // namespace Dalmeria.Arrow.Utility.Json
