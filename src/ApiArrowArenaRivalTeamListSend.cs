/*
 * Maps rival-team-list JSON onto a three-level tree. The top level is JSONData, holding an enemies
 * array. Each JSONDataEnemies holds one rival's profile numbers, name, guild and a unitIds array.
 * Each JSONDataEnemiesUnitIds wraps a single id. Read walks down the tree, calling each child
 * type's Parse on every array element, and ToJSONObject walks the same path to rebuild the JSON
 * under the same keys. Numeric fields go through CastInt or CastLong, so each of them may arrive
 * as a JSON number or as a numeric string.
 */
using System;using Boomlagoon.JSON;using System.Collections.Generic;using System.Linq;namespace Dalmeria.Arrow.Utility.Json{
    /// <summary>
	/// 対戦相手チーム一覧
	/// </summary>
	public class ApiArrowArenaRivalTeamListSend
	{
		public List<JSONData> m_data;
		public ApiArrowArenaRivalTeamListSend(){}
		public List<JSONData> Data {get { return m_data; }}
		public void ParseString(string jsonString)
		{
			JSONArray json = (JSONArray)DeserializeString(jsonString);
			Parse(json);
		}
		public void Parse(JSONArray json)
		{
			m_data = new List<JSONData>();
			foreach (JSONValue values in json) {
				JSONData jsondata = JSONData.Parse(values.Obj);
				m_data.Add(jsondata);
			}
		}
		public static JSONData ParseStringOne(string jsonString)
		{
			JSONObject json = (JSONObject)DeserializeString(jsonString);
			return ParseOne(json);
		}
		public static JSONData ParseOne(JSONObject value)
		{
			JSONData jsondata = JSONData.Parse(value);
			return jsondata;
		}
		private static bool IsEmptyObject(JSONValue value)
		{
			if (value.Type == JSONValueType.Object) {
				var obj = value.Obj;
				return 0 == obj.Take(1).Count();
			}
			if (value.Type == JSONValueType.Array) {
				var arr = value.Array;
				return 0 == arr.Length;
			}
			return false;
		}
		private static int CastInt(JSONValue json)
		{
			return json.Str == null ? (int)json.Number : int.Parse(json.Str);
		}
		private static long CastLong(JSONValue json)
		{
			return json.Str == null ? (long)json.Number : long.Parse(json.Str);
		}
		private static DateTime StringToDateTime(JSONValue json)
		{
			DateTime dt = new DateTime(1970, 1, 1).AddSeconds(CastLong(json));
			return dt;
		}
		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart();
			if (jsonString[0] == '[')
				return JSONArray.Parse(jsonString);
			else
				return JSONObject.Parse(jsonString);
		}
		public class JSONData : ApiArrowInterface
		{
			/// <summary>
			/// Filled by Read in array order; an empty object in the enemies array becomes a null
			/// slot here.
			/// </summary>
			public List<JSONDataEnemies> enemies;
			public JSONData(){}
			public static JSONData Parse(JSONObject json)
			{
				if (!IsEmptyObject(json)) {
					JSONData jsondata = new JSONData();
					jsondata.Read(json);
					return jsondata;
				}
				return null;
			}
			public void Read(JSONObject json)
			{
				enemies = new List<JSONDataEnemies>();
				// Throws if the "enemies" key is missing or is not an array, because the whole
				// list is read unconditionally.
				foreach (JSONValue value1 in json["enemies"].Array) {
					enemies.Add(JSONDataEnemies.Parse(value1.Obj));
				}
			}
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				// The array must be assigned before the loop, because each Add goes through
				// json["enemies"] and so needs that array to exist.
				json["enemies"] = new JSONArray();
				foreach (JSONDataEnemies value1 in enemies) {
					// Calls ToJSONObject on each slot, so a null slot left by Read throws
					// NullReferenceException here.
					json["enemies"].Array.Add(value1.ToJSONObject());
				}
				return json;
			}
		}
		public class JSONDataEnemies : ApiArrowInterface
		{
			public int arenaId;
			public long userId;
			public string name;
			public int icon;
			public int level;
			public int rank;
			public int win;
			public int power;
			public string guild;
			/// <summary>
			/// Rebuilt on every Read; each element wraps one unit id object.
			/// </summary>
			public List<JSONDataEnemiesUnitIds> unitIds;
			public JSONDataEnemies(){}
			public static JSONDataEnemies Parse(JSONObject json)
			{
				if (!IsEmptyObject(json)) {
					JSONDataEnemies jsondata = new JSONDataEnemies();
					jsondata.Read(json);
					return jsondata;
				}
				return null;
			}
			public void Read(JSONObject json)
			{
				// Each numeric field accepts a number or a numeric string, e.g. "3" or 3 both give
				// 3.
				arenaId = CastInt(json["arenaId"]);
				// Uses CastLong, so a string id longer than the int range still parses.
				userId = CastLong(json["userId"]);
				name = json["name"].Str;
				icon = CastInt(json["icon"]);
				level = CastInt(json["level"]);
				rank = CastInt(json["rank"]);
				win = CastInt(json["win"]);
				power = CastInt(json["power"]);
				guild = json["guild"].Str;
				unitIds = new List<JSONDataEnemiesUnitIds>();
				// Nested the same way as enemies: each element must be an object, and an empty one
				// yields a null entry.
				foreach (JSONValue value1 in json["unitIds"].Array) {
					unitIds.Add(JSONDataEnemiesUnitIds.Parse(value1.Obj));
				}
			}
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json["arenaId"] = arenaId;
				json["userId"] = userId;
				json["name"] = name;
				json["icon"] = icon;
				json["level"] = level;
				json["rank"] = rank;
				json["win"] = win;
				json["power"] = power;
				json["guild"] = guild;
				json["unitIds"] = new JSONArray();
				foreach (JSONDataEnemiesUnitIds value1 in unitIds) {
					json["unitIds"].Array.Add(value1.ToJSONObject());
				}
				return json;
			}
		}
		public class JSONDataEnemiesUnitIds : ApiArrowInterface
		{
			/// <summary>
			/// Read fills this from the "id" key and ToJSONObject writes it back under the same
			/// key.
			/// </summary>
			public int id;
			public JSONDataEnemiesUnitIds(){}
			public static JSONDataEnemiesUnitIds Parse(JSONObject json)
			{
				// Returns null for {} rather than an entry with id left at 0.
				if (!IsEmptyObject(json)) {
					JSONDataEnemiesUnitIds jsondata = new JSONDataEnemiesUnitIds();
					jsondata.Read(json);
					return jsondata;
				}
				return null;
			}
			public void Read(JSONObject json)
			{
				id = CastInt(json["id"]);
			}
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json["id"] = id;
				return json;
			}
		}
	}
}
