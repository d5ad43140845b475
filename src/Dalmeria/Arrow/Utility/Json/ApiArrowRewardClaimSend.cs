/*
 * Carries a reward-claim request with a single integer "claimType", read from JSON text and
 * written back to a JSONObject under that key. ParseString expects the text to start with an array
 * and fills Data with one record per element, while ParseStringOne expects a lone object. Both
 * pass each object through JSONData.Parse, which returns null for an empty object.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowRewardClaimSend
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
			// The cast throws InvalidCastException when the text is a single object, because
			// DeserializeString then returns a JSONObject; such text belongs to ParseStringOne.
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
	public int claimType;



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
		// A quoted value that is not an integer makes int.Parse inside CastInt throw, so claimType
		// never falls back to a default.
		claimType = CastInt(json["claimType"]);
	}

	public JSONObject ToJSONObject()
	{
		var obj = new JSONObject();
		obj["claimType"] = new JSONValue(claimType);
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
