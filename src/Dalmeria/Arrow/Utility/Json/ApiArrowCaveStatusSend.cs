/*
 * Wraps the cave status request body, whose record has no fields. Read copies nothing, and
 * ToJSONObject always produces an empty object. The parsing path still applies: DeserializeString
 * chooses array or object parsing from the first non-blank character. Parse then turns an empty
 * object into null and any other object into a blank record.
 */
namespace Dalmeria.Arrow.Utility.Json
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Boomlagoon.JSON;
	
	
	public class ApiArrowCaveStatusSend
	{
		/// <summary>
		/// Null before Parse runs. A fresh list replaces it on each call, with one entry per array
		/// element.
		/// </summary>
		public List<JSONData> m_data;

		public List<JSONData> Data
		{
			get { return m_data; }
		}

		public void ParseString(string jsonString)
		{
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
				// One key is enough to make the object non-empty, so only the first is taken.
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
		/// A value with no string form is read as a number and truncated, so 5.5 gives 5. A string
		/// value is parsed as an integer.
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
			// Counts seconds from the Unix epoch in UTC; a value of 60 gives one minute past it.
			DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
			return dt;
		}

		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart();
			// Text that is empty after trimming throws here because there is no first character.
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
				// A non-empty object still yields an instance even though none of its keys are
				// read.
				if (!IsEmptyObject(json))
				{
					JSONData newData = new JSONData();
					newData.Read(json);
					return newData;
				}
				return null;
			}

			/// <summary>
			/// No keys are consumed, so any content in the object is ignored.
			/// </summary>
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
