/*
 * Maps power ranking responses between JSON and typed models. DeserializeString chooses array or
 * object parsing from the first non-blank character. ParseString sends an array through Parse into
 * m_data, and ParseStringOne returns one JSONData. JSONData carries the ranking entries plus the
 * caller's rank, previous rank and value, and each entry becomes a JSONDataRankingList keyed by
 * userId. Read and ToJSONObject use identical key names, and an empty object parses to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json {
	public class ApiArrowRankingPowerReceive {
		/// <summary>
		/// Null until Parse runs; each Parse call replaces it with a new list.
		/// </summary>
		public List<JSONData> m_data;
		public ApiArrowRankingPowerReceive() {
		}
		public List<JSONData> Data{
			get {return m_data;}
		}
		public void ParseString(string jsonString)
		{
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
			// A string value goes through int.Parse, which throws OverflowException past int
			// range, for example on "3000000000". A numeric value is cast instead.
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
			public int myValue;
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
				// Entries keep their source order, and an empty {} entry is stored as null rather
				// than skipped.
				foreach(JSONValue val in json["rankingList"].Array) {
					this.rankingList.Add(JSONDataRankingList.Parse(val.Obj));
				}
				this.myRank = CastInt(json["myRank"]);
				this.myRankLast = CastInt(json["myRankLast"]);
				// myValue is read like the ranks, from either a number or a numeric string.
				this.myValue = CastInt(json["myValue"]);
			}
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json["rankingList"] = new JSONArray();
				foreach(JSONDataRankingList val in this.rankingList) {
					json["rankingList"].Array.Add(val.ToJSONObject());
				}
				json["myRank"] = (double)this.myRank;
				json["myRankLast"] = (double)this.myRankLast;
				json["myValue"] = (double)this.myValue;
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
				// userId uses CastLong, so an id above int range, such as 5000000000, still fits.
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
				// Every numeric field is widened to double before it is stored. The ints stay
				// exact, and the long id stays exact up to 2^53.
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
