/*
 * Converts request data made of two integers, guildId and canLent, between Boomlagoon JSON and C#
 * fields. DeserializeString trims the text and picks the array or object parser from its first
 * character. ParseString then turns an array into the m_data list with one JSONData per element,
 * while ParseStringOne returns a single JSONData from an object. Each JSONData reads its fields
 * through CastInt and writes them back as numbers with ToJSONObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowGuildGetLendUnitListSend
	{
		public class JSONData : ApiArrowInterface
		{
			public int guildId;  
			public int canLent;  
			
			public JSONData()
			{
			}
			/// <summary>
			/// An object with no entries yields null rather than a JSONData with zeroed fields, so
			/// every result must be null-checked.
			/// </summary>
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
				guildId = CastInt(json["guildId"]);
				canLent = CastInt(json["canLent"]);
			}
			public JSONObject ToJSONObject()
			{
				var result = new JSONObject();
				result["guildId"] = (double)guildId;
				result["canLent"] = (double)canLent;
				return result;
			}
		}
		
		public List<JSONData> m_data;
		public ApiArrowGuildGetLendUnitListSend()
		{
		}
		
		public List<JSONData> Data
		{
			get	{ return m_data; }
		}
		
		// 文字列から生成
		public void ParseString(string jsonString)
		{
			// Expects array text; text starting with '{' is parsed as an object, and the cast to
			// JSONArray then throws InvalidCastException.
			var json = (JSONArray)DeserializeString(jsonString);
			Parse(json);
			return;
		}
		public void Parse(JSONArray json)
		{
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
			// Numbers and numeric strings both work: 3 or "3" gives 3, and 2.7 is truncated to 2.
			return json.Str == null ? (int)json.Number : int.Parse(json.Str);
		}
		static long CastLong(JSONValue json)
		{
			return json.Str == null ? (long)json.Number : long.Parse(json.Str);
		}
		static DateTime StringToDateTime(JSONValue json)
		{
			return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
		}
		
		static object DeserializeString(string jsonString)
		{
#pragma warning disable 0219
			jsonString = jsonString.TrimStart();
			// Empty or all-blank text leaves no first character, so this index throws before any
			// parsing.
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
