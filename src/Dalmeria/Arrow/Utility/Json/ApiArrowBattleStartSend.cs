/*
 * Converts between Boomlagoon.JSON values and typed records of a battle id with a list of units,
 * each unit holding three numeric fields. Text enters through ParseString for a top-level array or
 * ParseStringOne for a single object. Both go through DeserializeString and then JSONData.Parse,
 * which hands each unit object to JSONDataUnits.Parse. ToJSONObject walks the same tree back out,
 * writing every number as a double, and the static helpers keep no state.
 */
using Boomlagoon.JSON;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowBattleStartSend
	{
		/// <summary>
		/// Null until Parse runs. Each Parse assigns a fresh list instead of clearing the old one,
		/// so a list obtained earlier through Data keeps its old entries.
		/// </summary>
		public List<ApiArrowBattleStartSend.JSONData> m_data;

		public List<ApiArrowBattleStartSend.JSONData> Data
		{
			get
			{
				return this.m_data;
			}
		}

		public void ParseString(string jsonString)
		{
			JSONArray json = (JSONArray)ApiArrowBattleStartSend.DeserializeString(jsonString);
			this.Parse(json);
		}

		public void Parse(JSONArray json)
		{
			this.m_data = new List<ApiArrowBattleStartSend.JSONData>();
			foreach (JSONValue current in json)
			{
				ApiArrowBattleStartSend.JSONData item = ApiArrowBattleStartSend.JSONData.Parse(current.Obj);
				this.m_data.Add(item);
			}
		}

		public static ApiArrowBattleStartSend.JSONData ParseStringOne(string jsonString)
		{
			JSONObject value = (JSONObject)ApiArrowBattleStartSend.DeserializeString(jsonString);
			return ApiArrowBattleStartSend.ParseOne(value);
		}

		public static ApiArrowBattleStartSend.JSONData ParseOne(JSONObject value)
		{
			return ApiArrowBattleStartSend.JSONData.Parse(value);
		}

		private static bool IsEmptyObject(JSONValue value)
		{
			if (value.Type == JSONValueType.Object)
			{
				JSONObject obj = value.Obj;
				// Take(1) stops after at most one pair, so the cost does not grow with object
				// size, and an object with no keys counts as empty.
				return 0 == obj.Take(1).Count<KeyValuePair<string, JSONValue>>();
			}
			if (value.Type == JSONValueType.Array)
			{
				JSONArray array = value.Array;
				return 0 == array.Length;
			}
			return false;
		}

		private static int CastInt(JSONValue json)
		{
			JSONValue value = json;
			if (value.Str == null)
			{
				// A value with no string form is read as a double and truncated toward zero, so
				// 3.9 becomes 3. A string such as "42" goes through int.Parse, which throws on
				// "4.2".
				return (int)value.Number;
			}
			return int.Parse(value.Str);
		}

		private static long CastLong(JSONValue json)
		{
			JSONValue value = json;
			if (value.Str == null)
			{
				return (long)value.Number;
			}
			return long.Parse(value.Str);
		}

		private static DateTime StringToDateTime(JSONValue json)
		{
			DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			return dateTime.AddSeconds((double)ApiArrowBattleStartSend.CastLong(json));
		}

		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart(null);
			// After leading whitespace is trimmed, the first character decides the shape: '['
			// parses as an array and anything else as an object. An empty or all-blank string has
			// no first character and throws here.
			if (jsonString[0] == '[')
			{
				JSONArray result = JSONArray.Parse(jsonString);
				return result;
			}
			JSONObject result2 = JSONObject.Parse(jsonString);
			return result2;
		}

		public class JSONData : ApiArrowInterface
		{
			public long battleId;

			public List<ApiArrowBattleStartSend.JSONDataUnits> units;

			public static ApiArrowBattleStartSend.JSONData Parse(JSONObject json)
			{
				// An object with no keys yields null rather than a record, so lists built from
				// JSON can hold null entries.
				if (ApiArrowBattleStartSend.IsEmptyObject(json))
				{
					return null;
				}
				ApiArrowBattleStartSend.JSONData data = new ApiArrowBattleStartSend.JSONData();
				data.Read(json);
				return data;
			}

			public void Read(JSONObject json)
			{
				this.battleId = ApiArrowBattleStartSend.CastLong(json["battleId"]);
				this.units = new List<ApiArrowBattleStartSend.JSONDataUnits>();
				foreach (JSONValue current in json["units"].Array)
				{
					this.units.Add(ApiArrowBattleStartSend.JSONDataUnits.Parse(current.Obj));
				}
			}

			public JSONObject ToJSONObject()
			{
				JSONObject jsonObject = new JSONObject();
				// Longs are widened to double, which holds integers exactly only up to 2^53, so
				// 9007199254740993 is written as 9007199254740992.
				jsonObject["battleId"] = (JSONValue)((double)this.battleId);
				jsonObject["units"] = new JSONValue(new JSONArray());
				foreach (ApiArrowBattleStartSend.JSONDataUnits current in this.units)
				{
					jsonObject["units"].Array.Add(new JSONValue(current.ToJSONObject()));
				}
				return jsonObject;
			}
		}

		public class JSONDataUnits : ApiArrowInterface
		{
			public int id;

			public long eUserId;

			public int eWorld;

			public static ApiArrowBattleStartSend.JSONDataUnits Parse(JSONObject json)
			{
				if (ApiArrowBattleStartSend.IsEmptyObject(json))
				{
					return null;
				}
				ApiArrowBattleStartSend.JSONDataUnits unit = new ApiArrowBattleStartSend.JSONDataUnits();
				unit.Read(json);
				return unit;
			}

			public void Read(JSONObject json)
			{
				this.id = ApiArrowBattleStartSend.CastInt(json["id"]);
				this.eUserId = ApiArrowBattleStartSend.CastLong(json["eUserId"]);
				this.eWorld = ApiArrowBattleStartSend.CastInt(json["eWorld"]);
			}

			public JSONObject ToJSONObject()
			{
				JSONObject jsonObject = new JSONObject();
				jsonObject["id"] = (JSONValue)((double)this.id);
				jsonObject["eUserId"] = (JSONValue)((double)this.eUserId);
				jsonObject["eWorld"] = (JSONValue)((double)this.eWorld);
				return jsonObject;
			}
		}
	}
}
