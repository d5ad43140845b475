/*
 * Wraps the response to the arena replay chat request, whose record has no fields. Parsing only
 * checks whether each object is empty: {} becomes null, and anything else becomes a blank
 * instance. DeserializeString chooses array or object parsing from the first non-blank character.
 * ToJSONObject always returns an empty object.
 */
namespace Dalmeria.Arrow.Utility.Json
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Boomlagoon.JSON;
	
	
	public class ApiArrowChatArenaReplayReceive
	{
		/// <summary>
		/// Unset until Parse is called, then replaced with one entry per element of the parsed
		/// array.
		/// </summary>
		public List<JSONData> m_data;

		public List<JSONData> Data
		{
			get { return m_data; }
		}

		public void ParseString(string jsonString)
		{
			// Requires text beginning with '['; object text reaches this cast as a JSONObject and
			// throws.
			JSONArray jsonValue = (JSONArray)DeserializeString(jsonString);
			Parse(jsonValue);
		}
		public void Parse(JSONArray json)
		{
			m_data = new List<JSONData>();
			foreach (JSONValue jsonItem in json)
			{
				JSONData value = JSONData.Parse(jsonItem.Obj);
				m_data.Add(value);
			}
		}
		
		public static JSONData ParseStringOne(string jsonString)
		{
			JSONObject jsonValue = (JSONObject)DeserializeString(jsonString);
			return ParseOne(jsonValue);
		}
		public static JSONData ParseOne(JSONObject value)
		{
			JSONData item = JSONData.Parse(value);
			return item;
		}

		private static bool IsEmptyObject(JSONValue value)
		{
			if (value.Type == JSONValueType.Object)
			{
				JSONObject jsonValue = value.Obj;
				// Emptiness is judged by whether any first key exists at all.
				return 0 == jsonValue.Take(1).Count();
			}
			if (value.Type == JSONValueType.Array)
			{
				JSONArray jsonValue = value.Array;
				return 0 == jsonValue.Length;
			}
			return false;
		}

		/// <summary>
		/// String values go through int.Parse and bare numbers are truncated, so "3" and 3.2 both
		/// give 3.
		/// </summary>
		private static int CastInt(JSONValue json)
		{
			if (json.Str == null)
			{
				return (int)json.Number;
			}
			return int.Parse(json.Str);
		}

		private static long CastLong(JSONValue json)
		{
			if (json.Str == null)
			{
				return (long)json.Number;
			}
			return long.Parse(json.Str);
		}

		private static DateTime StringToDateTime(JSONValue json)
		{
			// Seconds are added to the Unix epoch in UTC; 120 results in two minutes past it.
			DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
			return dt;
		}

		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart();
			// An all-blank string throws here, since it has no first character after trimming.
			char firstChar = jsonString[0];
			if (firstChar == '[')
			{
				return (JSONArray)JSONArray.Parse(jsonString);
			}
			else
			{
				return (JSONObject)JSONObject.Parse(jsonString);
			}
		}
		
		public class JSONData : ApiArrowInterface
		{

			public static JSONData Parse(JSONObject json)
			{
				// Null stands for an empty object; a blank instance stands for any object with
				// keys.
				if (!IsEmptyObject(json))
				{
					JSONData newData = new JSONData();
					newData.Read(json);
					return newData;
				}
				return null;
			}

			public void Read(JSONObject json)
			{
			}

			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				return json;
			}
		}
	}
}
