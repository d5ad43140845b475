/*
 * Wraps a request whose JSONData carries no fields: Read takes nothing from the object, and
 * ToJSONObject always returns an empty object. Parsing still runs the shared path.
 * DeserializeString chooses array or object by the first non-blank character, and JSONData.Parse
 * returns null for empty objects.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowRankingRaidSend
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


	public static JSONData Parse(JSONObject json)
	{
		// With no fields to read, this check is the only thing that varies: "{}" gives null, while
		// an object with any key, such as {"a":1}, gives an instance.
		if(IsEmptyObject(json))
			return null;
		var js  = new JSONData();
		js.Read(json);
		return js;
	}



	public void Read(JSONObject json)
	{
	}

	public JSONObject ToJSONObject()
	{
		var obj = new JSONObject();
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
			// Leading whitespace is dropped, so " [..." still counts as an array. An empty or
			// all-blank string has no index 0 and throws IndexOutOfRangeException.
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
