/*
 * Turns grand arena ranking JSON text into typed models and turns the models back into JSON.
 * DeserializeString picks array or object parsing from the first non-blank character. ParseString
 * feeds an array through Parse into m_data, while ParseStringOne returns one JSONData. Each
 * JSONData reads its rankingList entries through JSONDataRankingList.Parse and its own rank
 * numbers through CastInt. ToJSONObject writes the same keys back, so Read can rebuild the fields,
 * and an empty object parses to null rather than to a model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json {
	public class ApiArrowRankingGrandArenaReceive {
		/// <summary>
		/// Set only by Parse, which replaces it with a new list on each call. It is null until
		/// then, and it holds a null element for each empty object in the source array.
		/// </summary>
		public List<JSONData> m_data;
		public ApiArrowRankingGrandArenaReceive() {
		}
		public List<JSONData> Data{
			get {return m_data;}
		}
		public void ParseString(string jsonString)
		{
			// The cast throws InvalidCastException when the text starts with '{' rather than '[';
			// a single object goes through ParseStringOne instead.
			JSONArray jsonArray = (JSONArray)DeserializeString(jsonString);
			Parse(jsonArray);
		}
		public void Parse(JSONArray json)
		{
			m_data = new List<JSONData>();
			foreach (JSONValue val in json)
			{
				JSONData buf = JSONData.Parse(val.Obj);
				m_data.Add(buf);
			}
		}
		public static JSONData ParseStringOne(string jsonString) {
			JSONObject jsonObj = (JSONObject)DeserializeString(jsonString);
			return ParseOne(jsonObj);
		}
		public static JSONData ParseOne(JSONObject value) {
			JSONData buf = JSONData.Parse(value);
			return buf;
		}
		private static bool IsEmptyObject(JSONValue value) {
			if (value.Type == JSONValueType.Object){
				JSONObject obj = value.Obj;
				// Take(1) stops after the first key, so a large object is never counted in full.
				// Any value that is neither an object nor an array counts as non-empty.
				return 0 == obj.Take(1).Count();
			} else {
				if (value.Type == JSONValueType.Array){
					JSONArray array = value.Array;
					return 0 == array.Length;
				}
			}
			return false;
		}
		private static int CastInt(JSONValue json) {
			// A quoted number is parsed as text, so both "42" and 42 give 42. A bare 42.9 is cast
			// and drops the fraction to 42, while a quoted "42.9" makes int.Parse throw
			// FormatException.
			return (json.Str != null) ? int.Parse(json.Str) : (int)json.Number;
		}
		private static long CastLong(JSONValue json) {
			return (json.Str != null) ? long.Parse(json.Str) : (long)json.Number;
		}
		private static DateTime StringToDateTime(JSONValue json) {
			return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
		}
		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart();
			// Leading whitespace is trimmed first, so " [..]" still reads as an array. A string
			// that is empty or all whitespace makes the index throw IndexOutOfRangeException.
			if (jsonString[0] == '['){
				JSONArray jsonArray = JSONArray.Parse(jsonString);
				return jsonArray;
			}
			JSONObject jsonObj = JSONObject.Parse(jsonString);
			return jsonObj;
		}
		public class JSONData:ApiArrowInterface {
			public List<JSONDataRankingList> rankingList;
			public int myRank;
			public int myRankLast;
			public JSONData() {
			}
			public static JSONData Parse(JSONObject json){
				if (IsEmptyObject(json)){
					return null;
				} else {
					JSONData model = new JSONData();
					model.Read(json);
					return model;
				}
			}
			public void Read(JSONObject json)
			{
				this.rankingList = new List<JSONDataRankingList>();
				// Each entry goes through JSONDataRankingList.Parse, so an empty {} entry adds a
				// null to the list instead of being skipped.
				foreach(JSONValue val in json["rankingList"].Array) {
					this.rankingList.Add(JSONDataRankingList.Parse(val.Obj));
				}
				this.myRank = CastInt(json["myRank"]);
				this.myRankLast = CastInt(json["myRankLast"]);
			}
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json["rankingList"] = new JSONArray();
				foreach(JSONDataRankingList val in this.rankingList) {
					json["rankingList"].Array.Add(val.ToJSONObject());
				}
				// Ints are written as doubles, which hold any int exactly, so CastInt in Read gets
				// the same value back.
				json["myRank"] = (double)this.myRank;
				json["myRankLast"] = (double)this.myRankLast;
				return json;
			}
		}
		public class JSONDataRankingList:ApiArrowInterface {
			public long userId;
			public int world;
			public string name;
			public int icon;
			public int level;
			public int rank;
			public int value;
			public JSONDataRankingList() {
			}
			public static JSONDataRankingList Parse(JSONObject json){
				if (IsEmptyObject(json)){
					return null;
				} else {
					JSONDataRankingList model = new JSONDataRankingList();
					model.Read(json);
					return model;
				}
			}
			public void Read(JSONObject json)
			{
				this.userId = CastLong(json["userId"]);
				this.world = CastInt(json["world"]);
				this.name = json["name"].Str;
				this.icon = CastInt(json["icon"]);
				this.level = CastInt(json["level"]);
				this.rank = CastInt(json["rank"]);
				this.value = CastInt(json["value"]);
			}
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json["userId"] = (double)this.userId;
				json["world"] = (double)this.world;
				json["name"] = this.name;
				json["icon"] = (double)this.icon;
				json["level"] = (double)this.level;
				json["rank"] = (double)this.rank;
				json["value"] = (double)this.value;
				return json;
			}
		}
	}
}
