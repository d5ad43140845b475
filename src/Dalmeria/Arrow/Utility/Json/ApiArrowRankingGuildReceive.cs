/*
 * Converts guild ranking responses between JSON and typed models. DeserializeString splits text
 * into an array for ParseString, which fills m_data, or an object for ParseStringOne. A JSONData
 * holds the ranking list plus the caller's own guild figures, and each list entry becomes a
 * JSONDataRankingList keyed by guildId. Both classes read and write the same key names, so
 * ToJSONObject output can be fed back through Read, and an empty object parses to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json {
	public class ApiArrowRankingGuildReceive {
		/// <summary>
		/// Replaced by a fresh list on every Parse call, so earlier results are dropped. An element
		/// is null wherever the source array held {}.
		/// </summary>
		public List<JSONData> m_data;
		public ApiArrowRankingGuildReceive() {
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
				// The source array order is kept, so m_data[i] matches element i.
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
				// Returns true only for an object with no keys or an array of length zero;
				// strings, numbers and other values return false.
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
			return (json.Str != null) ? int.Parse(json.Str) : (int)json.Number;
		}
		private static long CastLong(JSONValue json) {
			// Follows the same rule as CastInt but uses long.Parse, so an id past int range, such
			// as "5000000000", still reads correctly when sent as a string.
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
			public int myGuildId;
			public string myGuildName;
			public int myGuildValue;
			public int myGuildLogo;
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
				// Entries are parsed in array order, so the list keeps the order of the source.
				// Empty {} entries become nulls in the list.
				foreach(JSONValue val in json["rankingList"].Array) {
					this.rankingList.Add(JSONDataRankingList.Parse(val.Obj));
				}
				this.myRank = CastInt(json["myRank"]);
				this.myRankLast = CastInt(json["myRankLast"]);
				this.myGuildId = CastInt(json["myGuildId"]);
				// The name is read with Str and no conversion, unlike the numeric fields, which go
				// through CastInt.
				this.myGuildName = json["myGuildName"].Str;
				this.myGuildValue = CastInt(json["myGuildValue"]);
				this.myGuildLogo = CastInt(json["myGuildLogo"]);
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
				json["myGuildId"] = (double)this.myGuildId;
				json["myGuildName"] = this.myGuildName;
				json["myGuildValue"] = (double)this.myGuildValue;
				json["myGuildLogo"] = (double)this.myGuildLogo;
				return json;
			}
		}
		public class JSONDataRankingList:ApiArrowInterface {
			public long guildId;
			public int world;
			public string name;
			public int logo;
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
				// guildId is read as a long, while the caller's myGuildId is read as an int.
				// CastLong handles both the string and the numeric form.
				this.guildId = CastLong(json["guildId"]);
				this.world = CastInt(json["world"]);
				this.name = json["name"].Str;
				this.logo = CastInt(json["logo"]);
				this.rank = CastInt(json["rank"]);
				this.value = CastInt(json["value"]);
			}
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				// The long id is written as a double, which holds whole numbers exactly only up to
				// 2^53 (9007199254740992).
				json["guildId"] = (double)this.guildId;
				json["world"] = (double)this.world;
				json["name"] = this.name;
				json["logo"] = (double)this.logo;
				json["rank"] = (double)this.rank;
				json["value"] = (double)this.value;
				return json;
			}
		}
	}
}
