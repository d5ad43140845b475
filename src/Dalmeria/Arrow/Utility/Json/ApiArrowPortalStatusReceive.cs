/*
 * Maps the portal status payload between JSON and typed objects. ParseString expects a top-level
 * array and ParseStringOne a single object; both pass each object to JSONData.Parse. That method
 * reads three arrays: current entries, upcoming entries and plain unit ids. Current entries split
 * further into reward and wave objects, and each nested class parses its part through the same
 * Parse and Read pair. Every ToJSONObject writes back the same keys, so a parsed tree can be
 * serialized again, and numbers are read through CastInt and CastLong, which accept either JSON
 * numbers or numeric strings.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowPortalStatusReceive
	{
		/// <summary>
		/// This is null before the first Parse call, and each Parse replaces it with a fresh list.
		/// </summary>
		public List<JSONData> m_data;

		public List<JSONData> Data {
			get { return m_data; }
		}

		public void ParseString(string jsonString)
		{
			var jsonObj = DeserializeString(jsonString);
			var val = (JSONArray)jsonObj;
			this.Parse(val);
		}

		public void Parse(JSONArray json)
		{
			m_data = new List<JSONData>();
			foreach (var val in json) {
				var data = JSONData.Parse(val.Obj);
				m_data.Add(data);
			}
		}

		public static JSONData ParseStringOne(string jsonString)
		{
			var jsonObj = DeserializeString(jsonString);
			// A payload starting with '[' parses as a JSONArray and fails this cast with
			// InvalidCastException.
			var val = (JSONObject)jsonObj;
			return ParseOne(val);
		}
		public static JSONData ParseOne(JSONObject value)
		{
			var obj = JSONData.Parse(value);
			return obj;
		}

		private static bool IsEmptyObject(JSONValue value)
		{
			if (value.Type == JSONValueType.Object) {
				var obj = value.Obj;
				// An object with no keys and an array of length zero count as empty; any other
				// value type is never treated as empty.
				return 0 == obj.Take(1).Count();
			} else if (value.Type == JSONValueType.Array) {
				var array = value.Array;
				return 0 == array.Length;
			}
			return false;
		}

		private static int CastInt(JSONValue json)
		{
			var val = json;
			// A JSON number has a null Str and is truncated by the cast, so 7.8 becomes 7. The
			// string "7" is parsed to 7, and digits beyond int range throw OverflowException.
			return ( val.Str == null ) ? (int)val.Number : int.Parse(val.Str);
		}
		private static long CastLong(JSONValue json)
		{
			var val = json;
			return ( val.Str == null ) ? (long)val.Number : long.Parse(val.Str);
		}
		private static DateTime StringToDateTime(JSONValue json)
		{
			var time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds( CastLong(json) );
			return time;
		}

		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart();
			object obj;
			// Leading whitespace is dropped first, so " [1]" still picks the array parser. Input
			// that is empty after trimming fails on this index.
			if (jsonString[0] == '[') {
				obj = JSONArray.Parse(jsonString);
			} else {
				obj = JSONObject.Parse(jsonString);
			}
			return obj;
		}


		public class JSONData : ApiArrowInterface
		{
			public List<JSONDataCurrent> current;
			public List<JSONDataUpcoming> upcoming;
			public List<int> unitIds;

			public static JSONData Parse(JSONObject json)
			{
				// Empty objects become null entries rather than default records, so code walking
				// current or upcoming has to allow for nulls.
				if (!IsEmptyObject(json))
				{
					var val = new JSONData();
					val.Read(json);
					return val;
				}
				return null;
			}

			public void Read(JSONObject json)
			{
				// Each list is recreated on every Read, so reading a second object replaces the
				// earlier contents instead of appending to them.
				current = new List<JSONDataCurrent>();
				foreach (var val in json["current"].Array) {
					current.Add(JSONDataCurrent.Parse(val.Obj));
				}

				upcoming = new List<JSONDataUpcoming>();
				foreach (var val in json["upcoming"].Array) {
					upcoming.Add(JSONDataUpcoming.Parse(val.Obj));
				}

				unitIds = new List<int>();
				foreach (var val in json["unitIds"].Array) {
					// Elements go straight to CastInt, so ids may arrive as numbers or as numeric
					// strings.
					unitIds.Add(CastInt(val));
				}

			}

			public JSONObject ToJSONObject()
			{
				var obj = new JSONObject();
				obj["current"] = new JSONArray();
				// A null entry left by an empty source object throws NullReferenceException at
				// this call.
				foreach (var val in current) {
					obj["current"].Array.Add(val.ToJSONObject());
				}

				obj["upcoming"] = new JSONArray();
				foreach (var val in upcoming) {
					obj["upcoming"].Array.Add(val.ToJSONObject());
				}

				obj["unitIds"] = new JSONArray();
				foreach (var val in unitIds) {
					// Ids are written back as JSON numbers, so an id read from the string "5" is
					// emitted as 5.
					obj["unitIds"].Array.Add((JSONValue)val);
				}

				return obj;
			}

		}


		public class JSONDataCurrent : ApiArrowInterface
		{
			public long battleId;
			public int kind;
			public int playNum;
			public int level;
			public int stamina;
			public int unlockLv;
			public int teamExp;
			public int heroExp;
			public int money;
			public List<JSONDataCurrentReward> reward;
			public List<JSONDataCurrentWaves> waves;
			public long closeTime;

			public static JSONDataCurrent Parse(JSONObject json)
			{
				if (!IsEmptyObject(json))
				{
					var val = new JSONDataCurrent();
					val.Read(json);
					return val;
				}
				return null;
			}

			public void Read(JSONObject json)
			{
				// Scalar fields are read before the nested arrays and closeTime comes last;
				// ToJSONObject sets the keys in the same order.
				battleId = CastLong(json["battleId"]);
				kind = CastInt(json["kind"]);
				playNum = CastInt(json["playNum"]);
				level = CastInt(json["level"]);
				stamina = CastInt(json["stamina"]);
				unlockLv = CastInt(json["unlockLv"]);
				teamExp = CastInt(json["teamExp"]);
				heroExp = CastInt(json["heroExp"]);
				money = CastInt(json["money"]);

				reward = new List<JSONDataCurrentReward>();
				foreach (var val in json["reward"].Array) {
					// Reward entries here are objects with id, num and rate, unlike the plain
					// integer list under the same key in JSONDataUpcoming.
					reward.Add(JSONDataCurrentReward.Parse(val.Obj));
				}

				waves = new List<JSONDataCurrentWaves>();
				foreach (var val in json["waves"].Array) {
					waves.Add(JSONDataCurrentWaves.Parse(val.Obj));
				}

				closeTime = CastLong(json["closeTime"]);
			}

			public JSONObject ToJSONObject()
			{
				var obj = new JSONObject();
				obj["battleId"] = (JSONValue)battleId;
				obj["kind"] = (JSONValue)kind;
				obj["playNum"] = (JSONValue)playNum;
				obj["level"] = (JSONValue)level;
				obj["stamina"] = (JSONValue)stamina;
				obj["unlockLv"] = (JSONValue)unlockLv;
				obj["teamExp"] = (JSONValue)teamExp;
				obj["heroExp"] = (JSONValue)heroExp;
				obj["money"] = (JSONValue)money;

				obj["reward"] = new JSONArray();
				foreach (var val in reward) {
					obj["reward"].Array.Add(val.ToJSONObject());
				}

				obj["waves"] = new JSONArray();
				foreach (var val in waves) {
					obj["waves"].Array.Add(val.ToJSONObject());
				}

				obj["closeTime"] = (JSONValue)closeTime;

				return obj;
			}

		}


		public class JSONDataCurrentReward : ApiArrowInterface
		{
			public int id;
			public int num;
			public int rate;

			public static JSONDataCurrentReward Parse(JSONObject json)
			{
				if (!IsEmptyObject(json))
				{
					var val = new JSONDataCurrentReward();
					val.Read(json);
					return val;
				}
				return null;
			}

			public void Read(JSONObject json)
			{
				id = CastInt(json["id"]);
				num = CastInt(json["num"]);
				rate = CastInt(json["rate"]);

			}

			public JSONObject ToJSONObject()
			{
				var obj = new JSONObject();
				obj["id"] = (JSONValue)id;
				obj["num"] = (JSONValue)num;
				obj["rate"] = (JSONValue)rate;

				return obj;
			}

		}


		public class JSONDataCurrentWaves : ApiArrowInterface
		{
			/// <summary>
			/// Only the boss value of each wave is kept, and any other keys in a wave object are
			/// ignored by Read.
			/// </summary>
			public int boss;

			public static JSONDataCurrentWaves Parse(JSONObject json)
			{
				if (!IsEmptyObject(json))
				{
					var val = new JSONDataCurrentWaves();
					val.Read(json);
					return val;
				}
				return null;
			}

			public void Read(JSONObject json)
			{
				boss = CastInt(json["boss"]);

			}

			public JSONObject ToJSONObject()
			{
				var obj = new JSONObject();
				obj["boss"] = (JSONValue)boss;

				return obj;
			}

		}


		public class JSONDataUpcoming : ApiArrowInterface
		{
			public long battleId;
			public int boss;
			public List<int> reward;
			public long openTime;

			public static JSONDataUpcoming Parse(JSONObject json)
			{
				if (!IsEmptyObject(json))
				{
					var val = new JSONDataUpcoming();
					val.Read(json);
					return val;
				}
				return null;
			}

			public void Read(JSONObject json)
			{
				battleId = CastLong(json["battleId"]);
				boss = CastInt(json["boss"]);

				reward = new List<int>();
				// Here reward is a list of integers read with CastInt, not reward objects.
				foreach (var val in json["reward"].Array) {
					reward.Add(CastInt(val));
				}

				openTime = CastLong(json["openTime"]);
			}

			public JSONObject ToJSONObject()
			{
				var obj = new JSONObject();
				obj["battleId"] = (JSONValue)battleId;
				obj["boss"] = (JSONValue)boss;

				obj["reward"] = new JSONArray();
				foreach (var val in reward) {
					obj["reward"].Array.Add((JSONValue)val);
				}

				obj["openTime"] = (JSONValue)openTime;

				return obj;
			}

		}

	}
}
