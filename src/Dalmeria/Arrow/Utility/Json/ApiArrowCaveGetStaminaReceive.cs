/*
 * Reads JSON text into JSONData entries, either as a list from an array or as one entry from an
 * object, with Boomlagoon types. DeserializeString chooses JSONArray or JSONObject parsing by
 * whether the trimmed text starts with '['. ParseString and ParseStringOne then cast to the type
 * they expect. Each entry comes from JSONData.Parse, which returns null for an empty object. Read
 * takes nothing from the object here, and ToJSONObject returns an empty object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowCaveGetStaminaReceive
	{
		//*** field ***
		public List<JSONData> m_data;
		
		//*** constructor ***
		public ApiArrowCaveGetStaminaReceive ()
		{
		}
		
		//*** property ***
		public List<JSONData> Data
		{
			// Null until Parse first runs; afterwards it is the list from the latest Parse call,
			// shared with the caller.
			get { return this.m_data; }
		}
		
		//*** function ***
		public void ParseString (string jsonString)
		{
			// Object text cannot pass this cast and throws InvalidCastException; ParseStringOne is
			// the path for a single object.
			JSONArray json = (JSONArray)DeserializeString (jsonString);
			Parse (json);
		}
		public void Parse (JSONArray json)
		{
			// A new list on every call, so entries from an earlier parse are dropped rather than
			// appended to.
			m_data = new List<JSONData>();
			
			foreach (JSONValue value in json)
			{
				// Empty objects come back as null entries, which stay in the list.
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
			// Only objects and arrays can count as empty; strings, numbers and other values return
			// false.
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
			// A numeric string goes through int.Parse, which throws on text such as "abc"; a JSON
			// number is cast and truncated, so 7.8 gives 7.
			if (null != json.Str) { return int.Parse(json.Str); }
			else { return (int)json.Number; }
		}
		private static long CastLong(JSONValue json)
		{
			if (null != json.Str) { return long.Parse(json.Str); }
			else { return (long)json.Number; }
		}
		private static DateTime StringToDateTime(JSONValue json)
		{
			// Counts seconds from the Unix epoch in UTC; 3600 gives one hour past the epoch.
			DateTime result = new DateTime(1970,1,1, 0,0,0, DateTimeKind.Utc).AddSeconds(CastLong(json));
			return result;
		}
		
		private static object DeserializeString (string jsonString)
		{
			jsonString = jsonString.TrimStart();
			
			// Only the first character after leading whitespace is checked; an all-blank string
			// throws IndexOutOfRangeException here.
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
			
			//*** constructor ***
			public JSONData ()
			{
			}
			
			//*** function ***
			public static JSONData Parse (JSONObject json)
			{
				// Returns null for an empty object; other input gets a new JSONData that Read
				// fills.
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
			}
			
			public JSONObject ToJSONObject ()
			{
				JSONObject json = new JSONObject();
				return json;
			}
		}
	}
}
