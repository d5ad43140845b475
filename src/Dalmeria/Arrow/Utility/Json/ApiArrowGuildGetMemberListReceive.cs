/*
 * Converts guild member data between Boomlagoon JSON and typed objects. A JSONData owns the
 * guildUsers list, and its Read hands each array element to JSONDataGuildUsers.Parse. That method
 * fills one member's numbers through CastInt or CastLong and copies the name as a string.
 * ToJSONObject runs the same nesting in reverse and rebuilds the array from the list. ParseString
 * and ParseStringOne send text through DeserializeString and return either a list of JSONData or a
 * single one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowGuildGetMemberListReceive
	{
		public class JSONData : ApiArrowInterface
		{
			public List<JSONDataGuildUsers> guildUsers;  
			
			public JSONData()
			{
			}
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
				// Read creates a fresh list each time, so reading into an existing instance
				// replaces the earlier members instead of appending to them.
				guildUsers = new List<JSONDataGuildUsers>();
				foreach(JSONValue value in json["guildUsers"].Array)
				{
					// An empty member object becomes a null entry here, so list positions still
					// match the JSON array.
					guildUsers.Add(JSONDataGuildUsers.Parse(value.Obj));
				}
			}
			public JSONObject ToJSONObject()
			{
				var result = new JSONObject();
				result["guildUsers"] = new JSONArray();
				foreach(var data in guildUsers)
				{
					result["guildUsers"].Array.Add(data.ToJSONObject());
				}
				return result;
			}
		}
		public class JSONDataGuildUsers : ApiArrowInterface
		{
			public long id;  
			public int avatar;  
			public string name;  
			public int level;  
			public int role;  
			public int lastLogin;  
			public int point;  
			public int raidNum;  
			
			public JSONDataGuildUsers()
			{
			}
			public static JSONDataGuildUsers Parse(JSONObject json)
			{
   			if (!IsEmptyObject(json))
			  {
					JSONDataGuildUsers data = new JSONDataGuildUsers();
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
				// id is the only 64-bit field and is read with CastLong, so values beyond the int
				// range are kept.
				id = CastLong(json["id"]);
				avatar = CastInt(json["avatar"]);
				name = json["name"].Str;
				level = CastInt(json["level"]);
				role = CastInt(json["role"]);
				lastLogin = CastInt(json["lastLogin"]);
				point = CastInt(json["point"]);
				raidNum = CastInt(json["raidNum"]);
			}
			public JSONObject ToJSONObject()
			{
				var result = new JSONObject();
				// A long id is written as a double, which holds integers exactly only up to 2^53:
				// 9007199254740993 comes back as 9007199254740992.
				result["id"] = (double)id;
				result["avatar"] = (double)avatar;
				result["name"] = name;
				result["level"] = (double)level;
				result["role"] = (double)role;
				result["lastLogin"] = (double)lastLogin;
				result["point"] = (double)point;
				result["raidNum"] = (double)raidNum;
				return result;
			}
		}
		
		public List<JSONData> m_data;
		public ApiArrowGuildGetMemberListReceive()
		{
		}
		
		public List<JSONData> Data
		{
			get	{ return m_data; }
		}
		
		// 文字列から生成
		public void ParseString(string jsonString)
		{
			var json = (JSONArray)DeserializeString(jsonString);
			Parse(json);
			return;
		}
		public void Parse(JSONArray json)
		{
			// Each call starts a new list, so parsing twice does not accumulate entries.
			m_data = new List<JSONData>();
  		foreach(JSONValue value in json)
  		{
				var data = JSONData.Parse(value.Obj);
				m_data.Add(data);
    	}
    	return;
		}
		
		
		// 文字列から生成
		public static JSONData ParseStringOne(string jsonString)
		{
			var json = (JSONObject)DeserializeString(jsonString);
			return ParseOne(json);
		}
		// JSONObjectから生成
		public static JSONData ParseOne(JSONObject value)
		{
			var data = JSONData.Parse(value);
			return data;
		}
		
		static bool IsEmptyObject(JSONValue value)
		{
#pragma warning disable 0162
			if(value.Type == JSONValueType.Object)
			{
				JSONObject json = value.Obj;
				// Take(1) checks for at least one entry without counting the whole object.
				return 0 == json.Take(1).Count();
			}
			else if(value.Type == JSONValueType.Array)
			{
				JSONArray json = value.Array;
				return 0 == json.Length;
			}
			return false;
#pragma warning restore
		}
		
		static int CastInt(JSONValue json)
		{
			return json.Str == null ? (int)json.Number : int.Parse(json.Str);
		}
		static long CastLong(JSONValue json)
		{
			return json.Str == null ? (long)json.Number : long.Parse(json.Str);
		}
		static DateTime StringToDateTime(JSONValue json)
		{
			// Reads the value as seconds since the Unix epoch in UTC, so 86400 gives one day after
			// the epoch.
			return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
		}
		
		static object DeserializeString(string jsonString)
		{
#pragma warning disable 0219
			jsonString = jsonString.TrimStart();
			if(jsonString[0] == '[')
			{
				JSONArray json = JSONArray.Parse(jsonString);
				return json;
			}
			else
			{
				JSONObject json = JSONObject.Parse(jsonString);
				return json;
			}
#pragma warning restore
		}
	}
}
