/*
 * Turns JSON text that holds either one object or an array of objects into JSONData records
 * carrying one integer "kind", and writes a record back out as an object with that key.
 * DeserializeString picks array or object from the first non-blank character. ParseString or
 * ParseStringOne then casts that result. Each object goes through JSONData.Parse, which returns
 * null for an empty object and otherwise calls Read.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowRankingPowerSend
	{
		public List<JSONData> m_data;

		public List<JSONData> Data
		{
			get
			{
				return m_data;
			}
		}

		public void ParseString(string jsonString)
		{
			var jsonValue = (JSONArray)DeserializeString(jsonString);
			Parse(jsonValue);
		}

		public void Parse(JSONArray json)
		{
			// The list is replaced on every call. An element that is an empty object adds a null
			// entry, so Data keeps the array's length and order.
			m_data = new List<JSONData>();
			foreach(JSONValue jsonValue in json)
			{
				var js = JSONData.Parse(jsonValue.Obj);
				m_data.Add(js);
			}
		}

		public static JSONData ParseStringOne(string jsonString)
		{
			var jsonValue = (JSONObject)DeserializeString(jsonString);
			return ParseOne(jsonValue);
		}

		public static JSONData ParseOne(JSONObject value)
		{
			var json = JSONData.Parse(value);
			return json;
		}

public class JSONData : ApiArrowInterface
{
	public int kind;



	public static JSONData Parse(JSONObject json)
	{
		if(IsEmptyObject(json))
			return null;
		var js  = new JSONData();
		js.Read(json);
		return js;
	}



	public void Read(JSONObject json)
	{
		kind = CastInt(json["kind"]);
	}

	public JSONObject ToJSONObject()
	{
		var obj = new JSONObject();
		obj["kind"] = new JSONValue(kind);
		return obj;
	}

}




		private static bool IsEmptyObject(JSONValue value)
		{
			if(value.Type == JSONValueType.Object)
			{
				var js = value.Obj;
				return 0 == js.Take(1).Count();
			}
			else if(value.Type == JSONValueType.Array)
			{
				var js = value.Array;
				return 0 == js.Length;
			}
			return false;
		}
		private static int CastInt(JSONValue json)
		{
			// A quoted value such as "42" goes through int.Parse, while a bare number is cast, so
			// 3.9 truncates to 3.
			return (json.Str != null) ? int.Parse(json.Str) : (int)json.Number; 
		}
		private static long CastLong(JSONValue json)
		{
			return (json.Str != null) ? long.Parse(json.Str) : (long)json.Number; 
		}
		private static DateTime StringToDateTime(JSONValue json)
		{
			return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
		}
		private static System.Object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart();
			if(jsonString[0] == '[')
			{
				return JSONArray.Parse(jsonString);
			}
			else
			{
				return JSONObject.Parse(jsonString);
			}
		}
	}
}
