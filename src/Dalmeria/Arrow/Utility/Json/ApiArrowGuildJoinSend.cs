/*
 * Reads and builds a JSON body holding one guildId integer. The text is trimmed, then parsed as an
 * array when it starts with '[' and as an object otherwise. ParseString and ParseStringOne cast
 * the result to the shape each expects. Each object goes through JSONData.Parse, which returns
 * null for an empty object and otherwise reads guildId through CastInt. ToJSONObject writes the
 * same single key back as a number.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
using System.Linq;

public class ApiArrowGuildJoinSend
{
	public List<JSONData> m_data;

	public ApiArrowGuildJoinSend() {}

	public List<JSONData> Data { get { return m_data; } }

	public void ParseString(string jsonString)
	{
		var json = (JSONArray)DeserializeString(jsonString);
		Parse(json);
	}
	public void Parse(JSONArray json)
	{
		// Replaced on each call; entries may be null where the source array held an empty object.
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
			// The type check comes first so that Obj is read only from an object value and Array
			// only from an array value.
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
		// A body that begins with '{', or with anything other than '[', goes to JSONObject.Parse.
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
				guildId = ApiArrowGuildJoinSend.CastInt(json["guildId"]);
		}
		public JSONObject ToJSONObject()
		{
			var json = new JSONObject();
			// Written as a JSON number, which CastInt reads back unchanged.
			json["guildId"] = guildId;
			return json;
		}
	} // class JSONData

}

} // namespace Dalmeria.Arrow.Utility.Json
