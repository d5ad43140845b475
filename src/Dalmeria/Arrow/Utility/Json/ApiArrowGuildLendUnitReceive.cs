/*
 * Reads a JSON response with a rentalMax limit and a list of units, each with an id, level,
 * evolveLv, promoteLv and progressTime, and can write it back out. DeserializeString trims the
 * text and picks array or object parsing by its first character. JSONData.Parse reads rentalMax,
 * then hands each "units" element to JSONDataUnits.Parse. An empty object becomes null instead of
 * an instance, both for the outer object and for a unit. Every integer passes through CastInt, so
 * numbers and numeric strings are both accepted, and ToJSONObject writes them back as numbers.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
using System.Linq;

public class ApiArrowGuildLendUnitReceive
{
	/// <summary>
	/// Set only by Parse; Data exposes this same list without copying it.
	/// </summary>
	public List<JSONData> m_data;

	public ApiArrowGuildLendUnitReceive() {}

	public List<JSONData> Data { get { return m_data; } }

	public void ParseString(string jsonString)
	{
		// Suits a body that is a top-level array; for a single object, ParseStringOne is the
		// matching entry point.
		var json = (JSONArray)DeserializeString(jsonString);
		Parse(json);
	}
	public void Parse(JSONArray json)
	{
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
			// Empty means no keys: {} gives true and {"id":1} gives false.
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
		// A blank string throws IndexOutOfRangeException at this index before any JSON parsing.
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
		/* プロパティ */ public int rentalMax;
		/* プロパティ */ public List<JSONDataUnits> units;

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
				// rentalMax is read before the units, and either key being absent stops the read.
				rentalMax = ApiArrowGuildLendUnitReceive.CastInt(json["rentalMax"]);
				units = new List<JSONDataUnits>();
				// Each element must be an object; an empty one adds a null unit, so units.Count
				// equals the array length.
				foreach (var value in json["units"].Array)
					units.Add(JSONDataUnits.Parse(value.Obj));
		}
		public JSONObject ToJSONObject()
		{
			var json = new JSONObject();
			json["rentalMax"] = rentalMax;
			json["units"] = new JSONArray();
			// units must be set before this runs, and a null unit throws NullReferenceException
			// when its ToJSONObject is called.
			foreach (var value in units)
				json["units"].Array.Add(value.ToJSONObject());
			return json;
		}
	} // class JSONData

	public class JSONDataUnits : ApiArrowInterface
	{
		/* プロパティ */ public int id;
		/* プロパティ */ public int level;
		/* プロパティ */ public int evolveLv;
		/* プロパティ */ public int promoteLv;
		/* プロパティ */ public int progressTime;

		public JSONDataUnits() {}

		public static JSONDataUnits Parse(JSONObject json)
		{
			if (!IsEmptyObject(json))
			{
				JSONDataUnits data = new JSONDataUnits();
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
				id = ApiArrowGuildLendUnitReceive.CastInt(json["id"]);
				level = ApiArrowGuildLendUnitReceive.CastInt(json["level"]);
				evolveLv = ApiArrowGuildLendUnitReceive.CastInt(json["evolveLv"]);
				promoteLv = ApiArrowGuildLendUnitReceive.CastInt(json["promoteLv"]);
				// progressTime goes through the int path like the others; a string outside the int
				// range makes int.Parse throw OverflowException.
				progressTime = ApiArrowGuildLendUnitReceive.CastInt(json["progressTime"]);
		}
		public JSONObject ToJSONObject()
		{
			var json = new JSONObject();
			json["id"] = id;
			json["level"] = level;
			json["evolveLv"] = evolveLv;
			json["promoteLv"] = promoteLv;
			json["progressTime"] = progressTime;
			return json;
		}
	} // class JSONDataUnits

}

} // namespace Dalmeria.Arrow.Utility.Json
