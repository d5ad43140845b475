/*
 * Turns JSON text into arena ranking records and serialises them back to JSONObject trees. Each
 * record is a list of JSONDataRankingList entries plus the caller's current and previous rank.
 * DeserializeString chooses array or object from the first non-blank character. ParseString then
 * fills m_data with one JSONData per array element, and ParseStringOne returns a single one.
 * Numeric fields go through CastInt or CastLong, and an empty nested object comes back as null
 * rather than as a record of default values.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json {
	public class ApiArrowRankingArenaReceive {
		/// <summary>
		/// Rebuilt on each Parse call, so earlier results are dropped; null until the first parse.
		/// </summary>
		public List<JSONData> 		m_data;
		
		public List<JSONData>		Data{get { return m_data;}}
		

		public void ParseString(string jsonString) {
			JSONArray json = (JSONArray)DeserializeString(jsonString);
			Parse(json);
		}
		public void Parse(JSONArray json) {
			m_data = new List<JSONData>();
			foreach (JSONValue child in json) {
				JSONData _result = JSONData.Parse(child.Obj);
				m_data.Add(_result);
			}
		}

		public static JSONData ParseStringOne(string jsonString) {
			JSONObject json = (JSONObject)DeserializeString(jsonString);
			return ParseOne(json);
		}
		public static JSONData ParseOne(JSONObject value) {
			JSONData result = JSONData.Parse(value);
			return result;
		}

		/// <summary>
		/// Take(1) stops after the first key, so emptiness is tested without counting every key; a
		/// value that is neither object nor array counts as non-empty.
		/// </summary>
		private static bool IsEmptyObject(JSONValue value) {
			if (value.Type == JSONValueType.Object) {
				var o = value.Obj;
				return (0 == o.Take(1).Count());
			}
			else if (value.Type == JSONValueType.Array) {
				var a = value.Array;
				return (0 == a.Length);
			}
			return false;
		}
		private static int CastInt(JSONValue json) {
			// Both "7" and 7 give 7; a numeric value is truncated, and a string that is not an
			// integer makes int.Parse throw.
			return json.Str != null ? int.Parse(json.Str) : (int)(json.Number);
		}
		private static long CastLong(JSONValue json) {
			return json.Str != null ? long.Parse(json.Str) : (long)(json.Number);
		}
		private static DateTime StringToDateTime(JSONValue json) {
			var result = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
			return result;
		}
		private static object DeserializeString(string jsonString) {
			jsonString = jsonString.TrimStart();
			if (jsonString[0] == '[') {
				JSONArray a = null;
				a = JSONArray.Parse(jsonString);
				return a;
			}
			JSONObject o = null;
			o = JSONObject.Parse(jsonString);;
			return o;
		}
			
		public class JSONData : ApiArrowInterface {
			public List<JSONDataRankingList>	rankingList;
			public int							myRank;
			public int							myRankLast;
			
			public JSONData() {}
			public static JSONData Parse(JSONObject json) {
				if (!IsEmptyObject(json)) {
					var result = new JSONData();
					result.Read(json);
					return result;
				}
				return null;
			}
			public void Read(JSONObject json) {
				rankingList = new List<JSONDataRankingList>();
				// Entries keep the server's array order; an element written as {} is stored as
				// null.
				foreach (JSONValue child in json["rankingList"].Array) { 
					rankingList.Add(JSONDataRankingList.Parse(child.Obj));
				}
				myRank = CastInt(json["myRank"]);
				myRankLast = CastInt(json["myRankLast"]);
			}
			public JSONObject ToJSONObject() {
				var result = new JSONObject();
				result["rankingList"] = new JSONArray();
				foreach (JSONDataRankingList i in rankingList) { 
					result["rankingList"].Array.Add(i.ToJSONObject());
				}
				result["myRank"] = myRank;
				result["myRankLast"] = myRankLast;
				return result;
			}
		}
		public class JSONDataRankingList : ApiArrowInterface {
			public long		userId;
			public int		world;
			public string	name;
			public int		icon;
			public int		level;
			public int		rank;
			public int		value;
			
			public JSONDataRankingList() {}
			public static JSONDataRankingList Parse(JSONObject json) {
				if (!IsEmptyObject(json)) {
					var result = new JSONDataRankingList();
					result.Read(json);
					return result;
				}
				return null;
			}
			public void Read(JSONObject json) {
				userId = CastLong(json["userId"]);
				world = CastInt(json["world"]);
				// The name is taken as the raw string, without the numeric conversion the other
				// fields get.
				name = json["name"].Str;
				icon = CastInt(json["icon"]);
				level = CastInt(json["level"]);
				rank = CastInt(json["rank"]);
				value = CastInt(json["value"]);
			}
			/// <summary>
			/// Writes the same seven keys that Read consumes, so calling Read on this output gives
			/// back the same values.
			/// </summary>
			public JSONObject ToJSONObject() {
				var result = new JSONObject();
				result["userId"] = userId;
				result["world"] = world;
				result["name"] = name;
				result["icon"] = icon;
				result["level"] = level;
				result["rank"] = rank;
				result["value"] = value;
				return result;
			}
		}
	}
}
