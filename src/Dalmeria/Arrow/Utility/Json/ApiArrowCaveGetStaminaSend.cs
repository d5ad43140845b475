/*
 * Reads and writes entries that carry a single logId, using Boomlagoon JSON types. Text passes
 * through DeserializeString, which picks array parsing for a leading '[' and object parsing
 * otherwise, then goes to Parse for a list or ParseOne for one entry. JSONData.Parse skips empty
 * objects by returning null. Read and ToJSONObject use the same "logId" key, so an entry written
 * out can be parsed back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowCaveGetStaminaSend
	{
		//*** field ***
		public List<JSONData> m_data;
		
		//*** constructor ***
		public ApiArrowCaveGetStaminaSend ()
		{
		}
		
		//*** property ***
		public List<JSONData> Data
		{
			// The same list that the last Parse call built; null before that call.
			get { return this.m_data; }
		}
		
		//*** function ***
		public void ParseString (string jsonString)
		{
			// Requires array text; object text throws InvalidCastException at this cast.
			JSONArray json = (JSONArray)DeserializeString (jsonString);
			Parse (json);
		}
		public void Parse (JSONArray json)
		{
			m_data = new List<JSONData>();
			
			foreach (JSONValue value in json)
			{
				// An empty object element becomes a null entry in the list rather than being
				// skipped.
				JSONData item = JSONData.Parse (value.Obj);
				m_data.Add (item);
			}
		}
		
		public static JSONData ParseStringOne(string jsonString)
		{
			JSONObject json = (JSONObject)DeserializeString (jsonString);
			return ParseOne(json);
		}
		public static JSONData ParseOne(JSONObject value)
		{
			JSONData item = JSONData.Parse (value);
			return item;
		}
		
		private static bool IsEmptyObject(JSONValue value)
		{
			// Take(1) finds whether any key exists without counting every key; values that are
			// neither object nor array are never empty.
			if (value.Type == JSONValueType.Object)
			{
				JSONObject obj = value.Obj;
				// https://code.google.com/p/boomlagoon/source/browse/Unity/Plugins/Boomlagoon/JSON.cs?spec=svn1ff813a5e5feb3685705864031645695ee3e3708&r=1ff813a5e5feb3685705864031645695ee3e3708#133
				return 0 == obj.Take(1).Count();
			}
			else if (value.Type == JSONValueType.Array)
			{
				JSONArray arr = value.Array;
				return 0 == arr.Length;
			}
			return false;
		}
		
		private static int CastInt(JSONValue json)
		{
			if (null != json.Str) { return int.Parse(json.Str); }
			else { return (int)json.Number; }
		}
		private static long CastLong(JSONValue json)
		{
			// A string such as "42" is parsed with long.Parse; a JSON number is cast, dropping any
			// fraction, so 42.9 gives 42.
			if (null != json.Str) { return long.Parse(json.Str); }
			else { return (long)json.Number; }
		}
		private static DateTime StringToDateTime(JSONValue json)
		{
			// Seconds since the Unix epoch in UTC; 120 gives the epoch plus two minutes.
			DateTime result = new DateTime(1970,1,1, 0,0,0, DateTimeKind.Utc).AddSeconds(CastLong(json));
			return result;
		}
		
		private static object DeserializeString (string jsonString)
		{
			jsonString = jsonString.TrimStart();
			
			// Empty or all-blank text makes this index throw IndexOutOfRangeException.
			if (jsonString[0] == '[')
			{
				JSONArray json = JSONArray.Parse (jsonString);
				return json;
			}
			else
			{
				JSONObject json = JSONObject.Parse (jsonString);
				return json;
			}
		}


		public class JSONData : ApiArrowInterface
		{
			public long logId;// param
			
			//*** constructor ***
			public JSONData ()
			{
			}
			
			//*** function ***
			public static JSONData Parse (JSONObject json)
			{
				// Empty objects give null, and Read only runs on objects with at least one key.
				if (false == IsEmptyObject(json))
				{
					JSONData instance = new JSONData();
					instance.Read (json);
					return instance;
				}
				return null;
			}
			public void Read (JSONObject json)
			{
				// Accepts either a number or a numeric string, so "42" and 42 both give 42.
				this.logId = CastLong(json["logId"]);
			}
			
			public JSONObject ToJSONObject ()
			{
				JSONObject json = new JSONObject();
				// logId is written as a JSON number, even when Read got it from a string.
				json["logId"] = (JSONValue)logId;
				return json;
			}
		}
	}
}
