/*
 * Parses a reward-claim reply whose object nests a "status" object with three integers (login
 * count, reward and VIP reward) and writes it back in the same shape. JSONData.Read hands "status"
 * to JSONDataStatus.Parse, so the outer record relies on the inner one for both reading and
 * writing. Entry is through ParseString or ParseStringOne, which rely on DeserializeString to
 * choose array or object from the first non-blank character.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowRewardClaimReceive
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
	public JSONDataStatus status;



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
		// An empty "status" object yields a null status rather than one filled with zeros.
		status = JSONDataStatus.Parse(json["status"].Obj);
	}

	public JSONObject ToJSONObject()
	{
		var obj = new JSONObject();
		// Needs status to be non-null, so a record read from an empty "status" object cannot be
		// serialized through this call.
		obj["status"] = new JSONValue(status.ToJSONObject());
		return obj;
	}

}

public class JSONDataStatus : ApiArrowInterface
{
	public int loginNum;
	public int reward;
	public int vipReward;



	public static JSONDataStatus Parse(JSONObject json)
	{
		if(IsEmptyObject(json))
			return null;
		var js  = new JSONDataStatus();
		js.Read(json);
		return js;
	}



	public void Read(JSONObject json)
	{
		loginNum = CastInt(json["loginNum"]);
		reward = CastInt(json["reward"]);
		vipReward = CastInt(json["vipReward"]);
	}

	public JSONObject ToJSONObject()
	{
		var obj = new JSONObject();
		obj["loginNum"] = new JSONValue(loginNum);
		obj["reward"] = new JSONValue(reward);
		obj["vipReward"] = new JSONValue(vipReward);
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
			// Str is checked first, so a number sent as a quoted string is parsed and a bare
			// number is cast; "5" and 5 both give 5.
			return (json.Str != null) ? int.Parse(json.Str) : (int)json.Number; 
		}
		private static long CastLong(JSONValue json)
		{
			return (json.Str != null) ? long.Parse(json.Str) : (long)json.Number; 
		}
		private static DateTime StringToDateTime(JSONValue json)
		{
			// Treats the value as seconds after the Unix epoch in UTC, so 86400 gives a point
			// exactly one day past it.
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
