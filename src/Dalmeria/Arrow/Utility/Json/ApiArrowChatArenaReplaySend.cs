/*
 * Converts the arena replay chat request body between JSON and a record with a kind number, a
 * message and a transaction id. ParseString reads a top-level array and ParseStringOne a single
 * object, both through DeserializeString. Each record's Parse returns null for an empty object and
 * otherwise calls Read. ToJSONObject writes back the three keys that Read consumes.
 */
namespace Dalmeria.Arrow.Utility.Json
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Boomlagoon.JSON;
	
	
	public class ApiArrowChatArenaReplaySend
	{
		/// <summary>
		/// Null until Parse is called; each call replaces it, with null entries for empty objects.
		/// </summary>
		public List<JSONData> m_data;

		public List<JSONData> Data
		{
			get { return m_data; }
		}

		public void ParseString(string jsonString)
		{
			// Text must begin with '[' after trimming, or this cast throws.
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
		/// Takes either a numeric string, parsed with int.Parse, or a number, cast with truncation
		/// so 2.6 becomes 2.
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
			DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
			return dt;
		}

		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart();
			// Whitespace-only input throws here because nothing is left to index.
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
			public int kind;
			public string message;
			public string transactionId;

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
				// Kind may arrive as a number or as a numeric string; CastInt handles both.
				kind = CastInt(json["kind"]);
				// Message and transaction id are taken through Str as they stand, with no
				// conversion.
				message = json["message"].Str;
				transactionId = json["transactionId"].Str;
			}

			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				// The keys match those in Read, so reading the output back gives the same three
				// values.
				json["kind"] = kind;
				json["message"] = message;
				json["transactionId"] = transactionId;
				return json;
			}
		}
	}
}
