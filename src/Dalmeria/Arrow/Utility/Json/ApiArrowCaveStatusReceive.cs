/*
 * Converts JSON text for cave status into typed records and back, nested three levels deep. A
 * status record holds a list of defense states, and each defense state holds one completion reward
 * record. ParseString expects a top-level array and ParseStringOne a single object; both use
 * DeserializeString, which chooses the parser from the first non-blank character. At every level,
 * the static Parse returns null for an empty object and otherwise calls Read. Read pulls numbers
 * through CastInt or CastLong and descends into the next level. ToJSONObject writes back the same
 * keys Read consumes, following the same nesting.
 */
namespace Dalmeria.Arrow.Utility.Json
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Boomlagoon.JSON;
	
	
	public class ApiArrowCaveStatusReceive
	{
		/// <summary>
		/// Stays null until Parse is called, and each call swaps in a new list. Entries are null
		/// wherever the input array held an empty object.
		/// </summary>
		public List<JSONData> m_data;

		public List<JSONData> Data
		{
			get { return m_data; }
		}

		public void ParseString(string jsonString)
		{
			// Only text starting with '[' yields an array here; object text makes this cast throw.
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
				// An object counts as empty when it yields no first key.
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
		/// A number with a fraction is truncated by the cast, so 7.8 becomes 7. Numeric strings
		/// such as "7" are parsed instead.
		/// </summary>
		private static int CastInt(JSONValue json)
		{
			if (json.Str == null)
			{
				return (int)json.Number;
			}
			return int.Parse(json.Str);
		}

		/// <summary>
		/// Same rule as CastInt but for 64-bit values, which the id fields need.
		/// </summary>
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
			// Adds the value as whole seconds to the Unix epoch in UTC; 3600 yields one hour past
			// it.
			DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
			return dt;
		}

		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart();
			// Leading whitespace is trimmed first, so " [..." is still read as an array.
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
			public int staminaCave;
			public int guildId;
			public int offenseCostMoney;
			public int offenseSec;
			public int defensePossible;
			public List<JSONDataDefenseState> defenseState;

			public static JSONData Parse(JSONObject json)
			{
				// Returns null for {} so callers can tell an empty record from one whose fields
				// are all zero.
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
				staminaCave = CastInt(json["staminaCave"]);
				guildId = CastInt(json["guildId"]);
				offenseCostMoney = CastInt(json["offenseCostMoney"]);
				offenseSec = CastInt(json["offenseSec"]);
				defensePossible = CastInt(json["defensePossible"]);
				defenseState = new List<JSONDataDefenseState>();
				// Each element is parsed as an object. Empty elements become nulls, so the list
				// keeps the same length as the array.
				foreach (JSONValue item in json["defenseState"].Array)
				{
					defenseState.Add(JSONDataDefenseState.Parse(item.Obj));
				}
			}

			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json["staminaCave"] = staminaCave;
				json["guildId"] = guildId;
				json["offenseCostMoney"] = offenseCostMoney;
				json["offenseSec"] = offenseSec;
				json["defensePossible"] = defensePossible;
				json["defenseState"] = new JSONArray();
				foreach (JSONDataDefenseState item in defenseState)
				{
					json["defenseState"].Array.Add(item.ToJSONObject());
				}
				return json;
			}
		}

		public class JSONDataDefenseState : ApiArrowInterface
		{
			public long id;
			public int unitId;
			public int kind;
			public int countDownSec;
			public JSONDataDefenseStateComplete complete;

			public static JSONDataDefenseState Parse(JSONObject json)
			{
				if (!IsEmptyObject(json))
				{
					JSONDataDefenseState newData = new JSONDataDefenseState();
					newData.Read(json);
					return newData;
				}
				return null;
			}

			public void Read(JSONObject json)
			{
				id = CastLong(json["id"]);
				unitId = CastInt(json["unitId"]);
				kind = CastInt(json["kind"]);
				countDownSec = CastInt(json["countDownSec"]);
				// The nested object goes through its own Parse, so an empty "complete" object
				// leaves this field null.
				complete = JSONDataDefenseStateComplete.Parse(json["complete"].Obj);
			}

			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json["id"] = id;
				json["unitId"] = unitId;
				json["kind"] = kind;
				json["countDownSec"] = countDownSec;
				json["complete"] = complete.ToJSONObject();
				return json;
			}
		}

		public class JSONDataDefenseStateComplete : ApiArrowInterface
		{
			public int expItemNum;
			public int moneyNum;
			public int gemNum;

			/// <summary>
			/// Same empty check as the outer levels, giving null for {} and a filled record
			/// otherwise.
			/// </summary>
			public static JSONDataDefenseStateComplete Parse(JSONObject json)
			{
				if (!IsEmptyObject(json))
				{
					JSONDataDefenseStateComplete newData = new JSONDataDefenseStateComplete();
					newData.Read(json);
					return newData;
				}
				return null;
			}

			public void Read(JSONObject json)
			{
				expItemNum = CastInt(json["expItemNum"]);
				moneyNum = CastInt(json["moneyNum"]);
				gemNum = CastInt(json["gemNum"]);
			}

			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json["expItemNum"] = expItemNum;
				json["moneyNum"] = moneyNum;
				json["gemNum"] = gemNum;
				return json;
			}
		}
	}
}
