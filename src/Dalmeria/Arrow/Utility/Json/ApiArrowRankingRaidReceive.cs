/*
 * Reads and writes a ranking payload: a list of guild entries plus the caller's own rank, previous
 * rank, guild id, name, value and logo. ParseString takes an array of such payloads and
 * ParseStringOne takes a single one; DeserializeString decides which by the first non-blank
 * character. Each payload object passes through JSONData.Parse and Read, which hand every element
 * of "rankingList" to JSONDataRankingList.Parse. ToJSONObject on both nested types emits the same
 * keys Read consumes, so a parsed record can be written back.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowRankingRaidReceive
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

/// <summary>
/// Nested inside the outer class so that its Parse and Read can call the outer class's private
/// static helpers, such as IsEmptyObject and CastInt.
/// </summary>
public class JSONData : ApiArrowInterface
{
	public List<JSONDataRankingList> rankingList;
	public int myRank;
	public int myRankLast;
	public int myGuildId;
	public string myGuildName;
	public int myGuildValue;
	public int myGuildLogo;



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
		rankingList  = new List<JSONDataRankingList>();
		// Entries keep the server's order, and an empty object in the array is stored as a null
		// entry rather than skipped.
		foreach(var js in json["rankingList"].Array)
		{
			rankingList.Add(JSONDataRankingList.Parse(js.Obj));
		}
		myRank = CastInt(json["myRank"]);
		myRankLast = CastInt(json["myRankLast"]);
		myGuildId = CastInt(json["myGuildId"]);
		myGuildName = json["myGuildName"].Str;
		myGuildValue = CastInt(json["myGuildValue"]);
		myGuildLogo = CastInt(json["myGuildLogo"]);
	}

	public JSONObject ToJSONObject()
	{
		var obj = new JSONObject();
		obj["rankingList"] = new JSONValue(new JSONArray());
		// Requires rankingList to be set, as Read does, and each entry to be non-null for its
		// ToJSONObject call.
		foreach(var js in rankingList)
		{
			obj["rankingList"].Array.Add(new JSONValue(js.ToJSONObject()));
		}
		obj["myRank"] = new JSONValue(myRank);
		obj["myRankLast"] = new JSONValue(myRankLast);
		obj["myGuildId"] = new JSONValue(myGuildId);
		obj["myGuildName"] = new JSONValue(myGuildName);
		obj["myGuildValue"] = new JSONValue(myGuildValue);
		obj["myGuildLogo"] = new JSONValue(myGuildLogo);
		return obj;
	}

}

public class JSONDataRankingList : ApiArrowInterface
{
	public long guildId;
	public int world;
	public string name;
	public int logo;
	public int rank;
	public int value;



	public static JSONDataRankingList Parse(JSONObject json)
	{
		if(IsEmptyObject(json))
			return null;
		var js  = new JSONDataRankingList();
		js.Read(json);
		return js;
	}



	public void Read(JSONObject json)
	{
		// guildId is read as a long, unlike the other numeric keys, so values beyond the int range
		// are kept. CastLong accepts either a quoted or a bare number.
		guildId = CastLong(json["guildId"]);
		world = CastInt(json["world"]);
		name = json["name"].Str;
		logo = CastInt(json["logo"]);
		rank = CastInt(json["rank"]);
		value = CastInt(json["value"]);
	}

	public JSONObject ToJSONObject()
	{
		var obj = new JSONObject();
		obj["guildId"] = new JSONValue(guildId);
		obj["world"] = new JSONValue(world);
		obj["name"] = new JSONValue(name);
		obj["logo"] = new JSONValue(logo);
		obj["rank"] = new JSONValue(rank);
		obj["value"] = new JSONValue(value);
		return obj;
	}

}




		private static bool IsEmptyObject(JSONValue value)
		{
			if(value.Type == JSONValueType.Object)
			{
				var js = value.Obj;
				// Take(1) stops after the first pair, so a large object is not counted through. An
				// object with no pairs or an array of length zero counts as empty; any other value
				// type does not.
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
