/*
 * Reads a JSON response holding a list of units, each with an id, level, evolveLv, promoteLv and
 * rentalStatus, and can write it back out as JSON. Text goes through DeserializeString, which
 * picks array or object parsing by its first non-blank character. Each object then goes to
 * JSONData.Parse, which reads every "userUnits" element through JSONDataUserUnits.Parse. An empty
 * object becomes null instead of an instance, at both levels. Every numeric field goes through
 * CastInt, so it may arrive as a JSON number or as a numeric string.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
using System.Linq;

public class ApiArrowGuildGetUnitListToLendReceive
{
	/// <summary>
	/// Holds one entry per array element, with null for each empty object; Data returns this same
	/// list.
	/// </summary>
	public List<JSONData> m_data;

	public ApiArrowGuildGetUnitListToLendReceive() {}

	public List<JSONData> Data { get { return m_data; } }

	public void ParseString(string jsonString)
	{
		// The cast throws InvalidCastException when the text does not start with '[', because
		// DeserializeString then returns a JSONObject.
		var json = (JSONArray)DeserializeString(jsonString);
		Parse(json);
	}
	public void Parse(JSONArray json)
	{
		// A new list is made on every call, so parsing again replaces earlier results rather than
		// adding to them.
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
			// Take(1) stops at the first key, so emptiness is known without walking the whole
			// object.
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
		// A number is cast from double and truncated toward zero, so 7.9 gives 7; a string goes
		// through int.Parse, so "12" gives 12 and "abc" throws FormatException.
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
		// Trimming first lets "  [1]" count as an array; an empty or blank string makes this index
		// throw IndexOutOfRangeException.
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
		/* プロパティ */ public List<JSONDataUserUnits> userUnits;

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
				userUnits = new List<JSONDataUserUnits>();
				foreach (var value in json["userUnits"].Array)
					userUnits.Add(JSONDataUserUnits.Parse(value.Obj));
		}
		public JSONObject ToJSONObject()
		{
			var json = new JSONObject();
			json["userUnits"] = new JSONArray();
			// userUnits and every unit in it must be non-null here, set by Read or by the caller.
			foreach (var value in userUnits)
				json["userUnits"].Array.Add(value.ToJSONObject());
			return json;
		}
	} // class JSONData

	public class JSONDataUserUnits : ApiArrowInterface
	{
		/* プロパティ */ public int id;
		/* プロパティ */ public int level;
		/* プロパティ */ public int evolveLv;
		/* プロパティ */ public int promoteLv;
		/* プロパティ */ public int rentalStatus;

		public JSONDataUserUnits() {}

		public static JSONDataUserUnits Parse(JSONObject json)
		{
			if (!IsEmptyObject(json))
			{
				JSONDataUserUnits data = new JSONDataUserUnits();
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
				id = ApiArrowGuildGetUnitListToLendReceive.CastInt(json["id"]);
				level = ApiArrowGuildGetUnitListToLendReceive.CastInt(json["level"]);
				evolveLv = ApiArrowGuildGetUnitListToLendReceive.CastInt(json["evolveLv"]);
				promoteLv = ApiArrowGuildGetUnitListToLendReceive.CastInt(json["promoteLv"]);
				rentalStatus = ApiArrowGuildGetUnitListToLendReceive.CastInt(json["rentalStatus"]);
		}
		public JSONObject ToJSONObject()
		{
			var json = new JSONObject();
			json["id"] = id;
			json["level"] = level;
			json["evolveLv"] = evolveLv;
			json["promoteLv"] = promoteLv;
			json["rentalStatus"] = rentalStatus;
			return json;
		}
	} // class JSONDataUserUnits

}

} // namespace Dalmeria.Arrow.Utility.Json
