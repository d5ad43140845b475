/*
 * Turns JSON text into a list of JSONData entries or into a single entry, using the Boomlagoon
 * JSON types. ParseString and ParseStringOne both go through DeserializeString, which picks array
 * or object parsing from the first non-blank character. The result then goes to Parse or ParseOne.
 * JSONData.Parse builds every entry: it gives null for an empty object and otherwise calls Read,
 * which here takes no keys. ToJSONObject writes an empty object back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowCaveDefenseStatusSend
	{
		//*** field ***
		public List<JSONData> m_data;
		
		//*** constructor ***
		public ApiArrowCaveDefenseStatusSend ()
		{
		}
		
		//*** property ***
		public List<JSONData> Data
		{
			// Gives back the list that Parse last built, as the same list object and not a copy,
			// or null if Parse has not run yet.
			get { return this.m_data; }
		}
		
		//*** function ***
		public void ParseString (string jsonString)
		{
			// The cast needs text whose first non-blank character is '['; text for an object fails
			// here with InvalidCastException.
			JSONArray json = (JSONArray)DeserializeString (jsonString);
			Parse (json);
		}
		public void Parse (JSONArray json)
		{
			m_data = new List<JSONData>();
			
			foreach (JSONValue value in json)
			{
				// An element that is an empty object comes back as null and is still added, so
				// Data can hold null entries.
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
			// Take(1) tests for at least one key without walking the whole object; a value that is
			// neither object nor array counts as not empty.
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
			// A quoted number such as "12" goes through int.Parse; otherwise the stored double is
			// cast, which drops the fraction, so 3.9 becomes 3.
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
			// Reads the value as whole seconds after the Unix epoch in UTC; 90 gives the epoch
			// plus one minute thirty seconds.
			DateTime result = new DateTime(1970,1,1, 0,0,0, DateTimeKind.Utc).AddSeconds(CastLong(json));
			return result;
		}
		
		private static object DeserializeString (string jsonString)
		{
			jsonString = jsonString.TrimStart();
			
			// An empty or all-blank string makes this index throw IndexOutOfRangeException.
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
				// An empty object returns null before any instance exists; anything else gets a
				// new instance filled by Read.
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
