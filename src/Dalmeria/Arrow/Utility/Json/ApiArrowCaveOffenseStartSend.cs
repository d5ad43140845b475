/*
 * Converts JSON text for the cave offense start message into typed records and back. ParseString
 * reads a top-level array into a list, and ParseStringOne reads a single object. Both go through
 * DeserializeString, which picks array or object parsing from the first non-blank character. Each
 * nested record's static Parse skips empty objects, then calls Read, which copies fields through
 * the shared CastInt and CastLong helpers. ToJSONObject writes the same keys that Read consumes,
 * so a record goes back out in the shape it was read.
 */
namespace Dalmeria.Arrow.Utility.Json
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Boomlagoon.JSON;
	
	
	public class ApiArrowCaveOffenseStartSend
	{
		/// <summary>
		/// Null until Parse runs, and each Parse call replaces the whole list. An empty object in
		/// the input array becomes a null entry rather than being skipped.
		/// </summary>
		public List<JSONData> m_data;

		public List<JSONData> Data
		{
			get { return m_data; }
		}

		public void ParseString(string jsonString)
		{
			// The cast fails if the text begins with anything other than '[', because
			// DeserializeString then returns an object.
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
				// Take(1) finds out whether at least one key exists without counting all of them.
				return 0 == jsonValue.Take(1).Count();
			}
			if (value.Type == JSONValueType.Array)
			{
				JSONArray jsonValue = value.Array;
				return 0 == jsonValue.Length;
			}
			// Strings, numbers and other scalar values are never treated as empty.
			return false;
		}

		/// <summary>
		/// Accepts both a JSON number and a numeric string. "42" goes through int.Parse, while the
		/// number 42.9 is cast and becomes 42.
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
			// Treats the value as seconds since the Unix epoch in UTC, so 86400 gives exactly one
			// day after it.
			DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
			return dt;
		}

		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart();
			// Blank or whitespace-only text has no first character and throws here.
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
			public long battleId;
			public List<JSONDataUnits> units;

			public static JSONData Parse(JSONObject json)
			{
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
				battleId = CastLong(json["battleId"]);
				units = new List<JSONDataUnits>();
				// Each unit object goes through JSONDataUnits.Parse, so an empty unit object
				// leaves a null in the list.
				foreach (JSONValue item in json["units"].Array)
				{
					units.Add(JSONDataUnits.Parse(item.Obj));
				}
			}

			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json["battleId"] = battleId;
				json["units"] = new JSONArray();
				foreach (JSONDataUnits item in units)
				{
					json["units"].Array.Add(item.ToJSONObject());
				}
				return json;
			}
		}

		public class JSONDataUnits : ApiArrowInterface
		{
			public int id;
			public long eUserId;
			public int eWorld;

			public static JSONDataUnits Parse(JSONObject json)
			{
				if (!IsEmptyObject(json))
				{
					JSONDataUnits newData = new JSONDataUnits();
					newData.Read(json);
					return newData;
				}
				return null;
			}

			public void Read(JSONObject json)
			{
				id = CastInt(json["id"]);
				eUserId = CastLong(json["eUserId"]);
				eWorld = CastInt(json["eWorld"]);
			}

			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json["id"] = id;
				json["eUserId"] = eUserId;
				json["eWorld"] = eWorld;
				return json;
			}
		}
	}
}
