/*
 * Turns Boomlagoon JSON into typed user-info records and back again. ApiArrowUserInfoReceive
 * accepts either a top-level array (ParseString and Parse, which fill m_data) or a single object
 * (ParseStringOne and ParseOne). Both routes end in JSONData.Parse, which returns null for an
 * empty object and otherwise calls Read. Read hands nested objects and arrays to the Parse methods
 * of the nested record classes and reads every numeric field through CastInt, so numbers sent as
 * strings are accepted. Each record's ToJSONObject walks the same keys to rebuild a JSONObject.
 * ApiArrowUserInfoSend repeats the same parsing plumbing around a JSONData that reads and writes
 * no fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowUserInfoReceive
	{
		/// <summary>
		/// Set only by Parse, so it stays null until ParseString or Parse has run, and each call
		/// replaces the whole list.
		/// </summary>
		public List<JSONData> m_data;
	
		//	返却用
		public ApiArrowUserInfoReceive ()
		{
		}

		public List<JSONData> Data
		{
			get
			{
				return this.m_data;
			}
		}
		
		// 解析
		public void ParseString(string jsonString) 
		{
			// The cast expects the text's first non-blank character to be '['. Object text makes
			// DeserializeString return a JSONObject, and this cast then throws
			// InvalidCastException.
			JSONArray json = (JSONArray)DeserializeString(jsonString);
			this.Parse (json);
		}
		
		// 解析
		public void Parse(JSONArray json) 
		{
			// A new list is created on each call, so earlier results are dropped rather than
			// merged. An empty input array leaves an empty, non-null list.
			m_data = new List<JSONData> ();
			foreach(JSONValue jsonValue in json) 
			{
				// When an element is an empty object, JSONData.Parse returns null and that null is
				// still added. m_data therefore keeps one entry per array element, with indices
				// matching the source array, so callers must check entries for null.
				JSONData data = JSONData.Parse(jsonValue.Obj);
				m_data.Add(data);
			}
		}

		// １つデータ取得用
		public static JSONData ParseStringOne (string jsonString)
		{
			// Single-object counterpart of ParseString. Text that starts with '[' fails this cast
			// with InvalidCastException.
			JSONObject json = (JSONObject)DeserializeString(jsonString);
			return ApiArrowUserInfoReceive.ParseOne (json);
		}

		// １つデータ取得用
		public static JSONData ParseOne (JSONObject value)
		{
			// Returns null when value has no keys, so callers must handle a null record.
			JSONData result = JSONData.Parse (value);
			return result;
		}

		// 空判定
		static bool IsEmptyObject(JSONValue value)
		{
			// JSONObject enumerates its key/value pairs, so Take(1).Count() is 0 exactly when
			// there are no keys. It stops after the first pair instead of counting them all.
			if (value.Type == JSONValueType.Object)
			{
				var obj = value.Obj;
				return (0 == obj.Take(1).Count());
			}

			// An array counts as empty only when its Length is 0.
			if (value.Type == JSONValueType.Array)
			{
				var array = value.Array;
				return (0 == array.Length);
			}

			// Strings, numbers, booleans and null values are never treated as empty, so Parse on
			// them goes on to Read.
			return false;
		}

		// 数値取得
		//  数値はJsonにstringで来ることがあるので判定
		static int CastInt(JSONValue json)
		{
			var val = json;
			// A non-null Str means the value came as a JSON string, which is parsed with
			// int.Parse, e.g. "120" gives 120. int.Parse throws FormatException on text such as
			// "12a" and OverflowException outside int range. Any other value has its Number cast
			// to int.
			return val.Str != null ? int.Parse(val.Str) : (int)val.Number;
		}
		
		// 数値取得
		//  数値はJsonにstringで来ることがあるので判定
		static long CastLong(JSONValue json)
		{
			var val = json;
			// Same string-or-number rule as CastInt, but with long range, so a string such as
			// "3000000000" parses instead of overflowing.
			return val.Str != null ? long.Parse(val.Str) : (long)val.Number;
		}

		// str → DateTime
		static DateTime StringToDateTime(JSONValue json)
		{
			// Reads the value as whole seconds counted from 1970-01-01 00:00:00 UTC, e.g. 86400
			// gives exactly one day after that point. The result's Kind is Utc.
			DateTime result = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds (CastLong (json));
			return result;
		}

		// jsonString をJSON形式にして返却する
		static object DeserializeString(string jsonString)
		{
			// Leading whitespace is removed so the '[' test sees the first real character. An
			// empty or all-whitespace string then throws IndexOutOfRangeException at the index
			// below.
			jsonString = jsonString.TrimStart();
			//	配列
			if (jsonString [0] == '[')
			{
				// Text starting with '[' is parsed as an array and anything else falls through to
				// object parsing. Callers pick the shape they expect by casting the returned
				// object.
				JSONArray json = JSONArray.Parse(jsonString);
				return json;
			}
			//	Object
			var obj = JSONObject.Parse(jsonString);
			return obj;
		}

		// JSONData
		public class JSONData : ApiArrowInterface
		{
			/// <summary>
			/// Each field of this record is filled by Read from the JSON key of the same name and
			/// written back under that key by ToJSONObject.
			/// </summary>
			public string name;
			public int money;
			public int moneyArena;
			public int moneyGuild;
			public int moneyCrusade;
			public int moneyGroundArena;
			public int buyGem;
			public int freeGem;
			public int stamina;
			public int exp;
			public int vipPoint;
			public int avatar;
			public List<JSONDataItems> items;
			public List<JSONDataUnits> units;
			public JSONDataExchange exchange;
			public int goldTicket;
			public int platinumTicket;
			public int monthlySec;
			public List<int> specialShopKinds;
			public JSONDataSkill skill;
			public List<int> frame;
			public JSONDataTutorial tutorial;
			public int eventChestEnable;

			public JSONData ()
			{
			}

			public static JSONData Parse(JSONObject json) 
			{
				// An object with no keys yields null rather than a record full of default values.
				// This lets a missing record be told apart from one whose numbers are all zero.
				if (IsEmptyObject (json) == false)
				{
					JSONData data = new JSONData ();
					data.Read (json);
					return data;
				}
				return null;
			}

			/// <summary>
			/// Reads the keys in a fixed order and overwrites every field, and each list is
			/// rebuilt. Calling Read again on the same instance therefore replaces all earlier
			/// values.
			/// </summary>
			public void Read(JSONObject json)
			{
				// name is taken from Str, so a value that is not a JSON string leaves name null
				// instead of being converted.
				this.name = json ["name"].Str;
				this.money = ApiArrowUserInfoReceive.CastInt(json["money"]);
				this.moneyArena = ApiArrowUserInfoReceive.CastInt(json["moneyArena"]);
				this.moneyGuild = ApiArrowUserInfoReceive.CastInt(json["moneyGuild"]);
				this.moneyCrusade = ApiArrowUserInfoReceive.CastInt(json["moneyCrusade"]);
				this.moneyGroundArena = ApiArrowUserInfoReceive.CastInt(json["moneyGroundArena"]);
				this.buyGem = ApiArrowUserInfoReceive.CastInt(json["buyGem"]);
				this.freeGem = ApiArrowUserInfoReceive.CastInt(json["freeGem"]);
				this.stamina = ApiArrowUserInfoReceive.CastInt(json["stamina"]);
				this.exp = ApiArrowUserInfoReceive.CastInt(json["exp"]);
				this.vipPoint = ApiArrowUserInfoReceive.CastInt(json["vipPoint"]);
				this.avatar = ApiArrowUserInfoReceive.CastInt(json["avatar"]);
				this.items = new List<JSONDataItems> ();
				// Each element goes through JSONDataItems.Parse, so an empty object inside items
				// becomes a null entry at the same position.
				foreach (var element in json["items"].Array) 
				{
					this.items.Add (JSONDataItems.Parse (element.Obj));
				}
				this.units = new List<JSONDataUnits> ();
				foreach (var element in json["units"].Array) 
				{
					this.units.Add (JSONDataUnits.Parse (element.Obj));
				}
				// exchange, skill and tutorial are single nested objects. An empty object for any
				// of them leaves that field null.
				this.exchange = JSONDataExchange.Parse(json["exchange"].Obj);
				this.goldTicket = ApiArrowUserInfoReceive.CastInt(json["goldTicket"]);
				this.platinumTicket = ApiArrowUserInfoReceive.CastInt(json["platinumTicket"]);
				this.monthlySec = ApiArrowUserInfoReceive.CastInt(json["monthlySec"]);
				this.specialShopKinds = new List<int> ();
				// Elements here and in frame go through CastInt one by one, so an array mixing "3"
				// and 3 yields two entries of 3.
				foreach (var element in json["specialShopKinds"].Array) 
				{
					this.specialShopKinds.Add (ApiArrowUserInfoReceive.CastInt (element));
				}
				this.skill = JSONDataSkill.Parse(json["skill"].Obj);
				this.frame = new List<int> ();
				foreach (var element in json["frame"].Array) 
				{
					this.frame.Add (ApiArrowUserInfoReceive.CastInt (element));
				}
				this.tutorial = JSONDataTutorial.Parse(json["tutorial"].Obj);
				this.eventChestEnable = ApiArrowUserInfoReceive.CastInt(json["eventChestEnable"]);
			}

			/// <summary>
			/// Builds a fresh JSONObject from the current fields. Ints are stored as JSON numbers,
			/// so values that arrived as numeric strings come back out as numbers. It calls
			/// ToJSONObject on each nested record, so items and units must hold no null entries and
			/// exchange, skill and tutorial must be non-null.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json ["name"] = this.name;
				json ["money"] = this.money;
				json ["moneyArena"] = this.moneyArena;
				json ["moneyGuild"] = this.moneyGuild;
				json ["moneyCrusade"] = this.moneyCrusade;
				json ["moneyGroundArena"] = this.moneyGroundArena;
				json ["buyGem"] = this.buyGem;
				json ["freeGem"] = this.freeGem;
				json ["stamina"] = this.stamina;
				json ["exp"] = this.exp;
				json ["vipPoint"] = this.vipPoint;
				json ["avatar"] = this.avatar;
				// The array is stored first and then filled through json["items"].Array, which
				// reaches the JSONArray just assigned, so the appended elements appear in the
				// output. Elements keep the order Read gave them.
				json["items"] = new JSONArray();
				foreach (var element in this.items) 
				{
					json ["items"].Array.Add (element.ToJSONObject ());
				}
				json["units"] = new JSONArray();
				foreach (var element in this.units) 
				{
					json ["units"].Array.Add (element.ToJSONObject ());
				}
				// Relies on exchange being non-null, which Read guarantees only when the source
				// object had at least one key.
				json["exchange"] = this.exchange.ToJSONObject ();
				json ["goldTicket"] = this.goldTicket;
				json ["platinumTicket"] = this.platinumTicket;
				json ["monthlySec"] = this.monthlySec;
				json["specialShopKinds"] = new JSONArray();
				foreach (var element in this.specialShopKinds) 
				{
					json ["specialShopKinds"].Array.Add (element);
				}
				json["skill"] = this.skill.ToJSONObject ();
				json["frame"] = new JSONArray();
				foreach (var element in this.frame) 
				{
					json ["frame"].Array.Add (element);
				}
				json["tutorial"] = this.tutorial.ToJSONObject ();
				json ["eventChestEnable"] = this.eventChestEnable;
				return json;
			}
		}

		// JSONDataItems
		public class JSONDataItems : ApiArrowInterface
		{
			public int id;
			public int num;

			public JSONDataItems ()
			{
			}

			public static JSONDataItems Parse(JSONObject json) 
			{
				if (IsEmptyObject (json) == false)
				{
					JSONDataItems data = new JSONDataItems ();
					data.Read (json);
					return data;
				}
				return null;
			}

			public void Read(JSONObject json)
			{
				this.id = ApiArrowUserInfoReceive.CastInt(json["id"]);
				this.num = ApiArrowUserInfoReceive.CastInt(json["num"]);
			}

			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json ["id"] = this.id;
				json ["num"] = this.num;
				return json;
			}
		}

		// JSONDataUnits
		public class JSONDataUnits : ApiArrowInterface
		{
			/// <summary>
			/// Scalar fields map one-to-one to keys. equip, grownParams and skillLv are int arrays
			/// kept in the order received.
			/// </summary>
			public int id;
			public int level;
			public int exp;
			public int evolveLv;
			public int promoteLv;
			public List<int> equip;
			public int battlePower;
			public List<int> grownParams;
			public List<int> skillLv;

			public JSONDataUnits ()
			{
			}

			public static JSONDataUnits Parse(JSONObject json) 
			{
				if (IsEmptyObject (json) == false)
				{
					JSONDataUnits data = new JSONDataUnits ();
					data.Read (json);
					return data;
				}
				return null;
			}

			public void Read(JSONObject json)
			{
				this.id = ApiArrowUserInfoReceive.CastInt(json["id"]);
				this.level = ApiArrowUserInfoReceive.CastInt(json["level"]);
				this.exp = ApiArrowUserInfoReceive.CastInt(json["exp"]);
				this.evolveLv = ApiArrowUserInfoReceive.CastInt(json["evolveLv"]);
				this.promoteLv = ApiArrowUserInfoReceive.CastInt(json["promoteLv"]);
				// Each list is created afresh on every Read, so a reused instance never carries
				// stale elements.
				this.equip = new List<int>();
				foreach (var element in json["equip"].Array) 
				{
					this.equip.Add (ApiArrowUserInfoReceive.CastInt (element));
				}
				this.battlePower = ApiArrowUserInfoReceive.CastInt(json["battlePower"]);
				this.grownParams = new List<int>();
				foreach (var element in json["grownParams"].Array) 
				{
					this.grownParams.Add (ApiArrowUserInfoReceive.CastInt (element));
				}
				this.skillLv = new List<int>();
				foreach (var element in json["skillLv"].Array) 
				{
					this.skillLv.Add (ApiArrowUserInfoReceive.CastInt (element));
				}
			}

			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json ["id"] = this.id;
				json["level"] = this.level;
				json ["exp"] = this.exp;
				json["evolveLv"] = this.evolveLv;
				json["promoteLv"] = this.promoteLv;
				// Written in the same order Read filled them, so parsing and then calling
				// ToJSONObject keeps element order in all three arrays.
				json["equip"] = new JSONArray();
				foreach (var element in this.equip) 
				{
					json ["equip"].Array.Add (element);
				}
				json["battlePower"] = this.battlePower;
				json["grownParams"] = new JSONArray();
				foreach (var element in this.grownParams) 
				{
					json ["grownParams"].Array.Add (element);
				}
				json["skillLv"] = new JSONArray();
				foreach (var element in this.skillLv) 
				{
					json ["skillLv"].Array.Add (element);
				}
				return json;
			}
		}

		// JSONDataExchange
		public class JSONDataExchange : ApiArrowInterface
		{
			/// <summary>
			/// Seven counters, each read through CastInt from the key of the same name. No relation
			/// between them, such as a count against its max, is checked here.
			/// </summary>
			public int chanceNum;
			public int chanceMax;
			public int buyNum;
			public int buyMax;
			public int buyGem;
			public int money;
			public int moneys;

			public JSONDataExchange ()
			{
			}

			/// <summary>
			/// Same empty-object rule as the other records, so callers of JSONData.Read may find
			/// exchange null.
			/// </summary>
			public static JSONDataExchange Parse(JSONObject json) 
			{
				if (IsEmptyObject (json) == false)
				{
					JSONDataExchange data = new JSONDataExchange ();
					data.Read (json);
					return data;
				}
				return null;
			}

			public void Read(JSONObject json)
			{
				this.chanceNum = ApiArrowUserInfoReceive.CastInt(json["chanceNum"]);
				this.chanceMax = ApiArrowUserInfoReceive.CastInt(json["chanceMax"]);
				this.buyNum = ApiArrowUserInfoReceive.CastInt(json["buyNum"]);
				this.buyMax = ApiArrowUserInfoReceive.CastInt(json["buyMax"]);
				this.buyGem = ApiArrowUserInfoReceive.CastInt(json["buyGem"]);
				this.money = ApiArrowUserInfoReceive.CastInt(json["money"]);
				this.moneys = ApiArrowUserInfoReceive.CastInt(json["moneys"]);
			}

			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json ["chanceNum"] = this.chanceNum;
				json ["chanceMax"] = this.chanceMax;
				json ["buyNum"] = this.buyNum;
				json ["buyMax"] = this.buyMax;
				json ["buyGem"] = this.buyGem;
				json ["money"] = this.money;
				json ["moneys"] = this.moneys;
				return json;
			}
		}

		// JSONDataSkill
		public class JSONDataSkill : ApiArrowInterface
		{
			/// <summary>
			/// Five ints, each read through CastInt from the key of the same name.
			/// </summary>
			public int point;
			public int max;
			public int term;
			public int recoveryTime;
			public int buyNum;

			public JSONDataSkill ()
			{
			}

			public static JSONDataSkill Parse(JSONObject json) 
			{
				if (IsEmptyObject (json) == false)
				{
					JSONDataSkill data = new JSONDataSkill ();
					data.Read (json);
					return data;
				}
				return null;
			}

			public void Read(JSONObject json)
			{
				// Each key is read in turn, so every listed key must be present for the record to
				// fill.
				this.point = ApiArrowUserInfoReceive.CastInt(json["point"]);
				this.max = ApiArrowUserInfoReceive.CastInt(json["max"]);
				this.term = ApiArrowUserInfoReceive.CastInt(json["term"]);
				this.recoveryTime = ApiArrowUserInfoReceive.CastInt(json["recoveryTime"]);
				this.buyNum = ApiArrowUserInfoReceive.CastInt(json["buyNum"]);
			}

			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json ["point"] = this.point;
				json ["max"] = this.max;
				json ["term"] = this.term;
				json ["recoveryTime"] = this.recoveryTime;
				json ["buyNum"] = this.buyNum;
				return json;
			}
		}

		// JSONDataTutorial
		public class JSONDataTutorial : ApiArrowInterface
		{
			/// <summary>
			/// Each field maps to the JSON key with the identical name. Read requires all of them
			/// and ToJSONObject writes all of them back, so adding a key means changing the field
			/// list, Read and ToJSONObject together.
			/// </summary>
			public int v100;
			public int v103;
			public int v104;
			public int v105;
			public int v106;
			public int v107;
			public int v108;
			public int v120;
			public int v130;
			public int v140;
			public int v141;
			public int v150;
			public int v151;
			public int v160;
			public int v170;
			public int v171;
			public int v172;
			public int v180;
			public int v190;
			public int v191;
			public int v192;
			public int v193;
			public int v200;
			public int v201;
			public int v210;
			public int v211;
			public int v220;
			public int v230;
			public int v240;
			public int v250;
			public int v260;
			public int v270;
			public int v280;
			public int v290;

			public JSONDataTutorial ()
			{
			}

			public static JSONDataTutorial Parse(JSONObject json) 
			{
				if (IsEmptyObject (json) == false)
				{
					JSONDataTutorial data = new JSONDataTutorial ();
					data.Read (json);
					return data;
				}
				return null;
			}

			public void Read(JSONObject json)
			{
				// Every entry goes through CastInt, so values sent as numeric strings are accepted
				// like the others.
				this.v100 = ApiArrowUserInfoReceive.CastInt(json["v100"]);
				this.v103 = ApiArrowUserInfoReceive.CastInt(json["v103"]);
				this.v104 = ApiArrowUserInfoReceive.CastInt(json["v104"]);
				this.v105 = ApiArrowUserInfoReceive.CastInt(json["v105"]);
				this.v106 = ApiArrowUserInfoReceive.CastInt(json["v106"]);
				this.v107 = ApiArrowUserInfoReceive.CastInt(json["v107"]);
				this.v108 = ApiArrowUserInfoReceive.CastInt(json["v108"]);
				this.v120 = ApiArrowUserInfoReceive.CastInt(json["v120"]);
				this.v130 = ApiArrowUserInfoReceive.CastInt(json["v130"]);
				this.v140 = ApiArrowUserInfoReceive.CastInt(json["v140"]);
				this.v141 = ApiArrowUserInfoReceive.CastInt(json["v141"]);
				this.v150 = ApiArrowUserInfoReceive.CastInt(json["v150"]);
				this.v151 = ApiArrowUserInfoReceive.CastInt(json["v151"]);
				this.v160 = ApiArrowUserInfoReceive.CastInt(json["v160"]);
				this.v170 = ApiArrowUserInfoReceive.CastInt(json["v170"]);
				this.v171 = ApiArrowUserInfoReceive.CastInt(json["v171"]);
				this.v172 = ApiArrowUserInfoReceive.CastInt(json["v172"]);
				this.v180 = ApiArrowUserInfoReceive.CastInt(json["v180"]);
				this.v190 = ApiArrowUserInfoReceive.CastInt(json["v190"]);
				this.v191 = ApiArrowUserInfoReceive.CastInt(json["v191"]);
				this.v192 = ApiArrowUserInfoReceive.CastInt(json["v192"]);
				this.v193 = ApiArrowUserInfoReceive.CastInt(json["v193"]);
				this.v200 = ApiArrowUserInfoReceive.CastInt(json["v200"]);
				this.v201 = ApiArrowUserInfoReceive.CastInt(json["v201"]);
				this.v210 = ApiArrowUserInfoReceive.CastInt(json["v210"]);
				this.v211 = ApiArrowUserInfoReceive.CastInt(json["v211"]);
				this.v220 = ApiArrowUserInfoReceive.CastInt(json["v220"]);
				this.v230 = ApiArrowUserInfoReceive.CastInt(json["v230"]);
				this.v240 = ApiArrowUserInfoReceive.CastInt(json["v240"]);
				this.v250 = ApiArrowUserInfoReceive.CastInt(json["v250"]);
				this.v260 = ApiArrowUserInfoReceive.CastInt(json["v260"]);
				this.v270 = ApiArrowUserInfoReceive.CastInt(json["v270"]);
				this.v280 = ApiArrowUserInfoReceive.CastInt(json["v280"]);
				this.v290 = ApiArrowUserInfoReceive.CastInt(json["v290"]);
			}

			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json ["v100"] = this.v100;
				json ["v103"] = this.v103;
				json ["v104"] = this.v104;
				json ["v105"] = this.v105;
				json ["v106"] = this.v106;
				json ["v107"] = this.v107;
				json ["v108"] = this.v108;
				json ["v120"] = this.v120;
				json ["v130"] = this.v130;
				json ["v140"] = this.v140;
				json ["v141"] = this.v141;
				json ["v150"] = this.v150;
				json ["v151"] = this.v151;
				json ["v160"] = this.v160;
				json ["v170"] = this.v170;
				json ["v171"] = this.v171;
				json ["v172"] = this.v172;
				json ["v180"] = this.v180;
				json ["v190"] = this.v190;
				json ["v191"] = this.v191;
				json ["v192"] = this.v192;
				json ["v193"] = this.v193;
				json ["v200"] = this.v200;
				json ["v201"] = this.v201;
				json ["v210"] = this.v210;
				json ["v211"] = this.v211;
				json ["v220"] = this.v220;
				json ["v230"] = this.v230;
				json ["v240"] = this.v240;
				json ["v250"] = this.v250;
				json ["v260"] = this.v260;
				json ["v270"] = this.v270;
				json ["v280"] = this.v280;
				json ["v290"] = this.v290;
				return json;
			}
		}
	}



	// === === === === === === === === === === === === === === === === === === === === 
	public class ApiArrowUserInfoSend
	{
		/// <summary>
		/// Same lifecycle as the receive-side list: null until Parse runs, then replaced on each
		/// call.
		/// </summary>
		public List<JSONData> m_data;
	
		//	返却用
		public ApiArrowUserInfoSend ()
		{
		}

		public List<JSONData> Data
		{
			get
			{
				return this.m_data;
			}
		}
		
		// 解析
		public void ParseString(string jsonString) 
		{
			// As on the receive side, object text fails this cast.
			JSONArray json = (JSONArray)DeserializeString(jsonString);
			this.Parse (json);
		}
		
		// 解析
		public void Parse(JSONArray json) 
		{
			m_data = new List<JSONData> ();
			foreach(JSONValue jsonValue in json) 
			{
				// As on the receive side, empty-object elements become null entries, so the list
				// length matches the array length.
				JSONData data = JSONData.Parse(jsonValue.Obj);
				m_data.Add(data);
			}
		}

		// １つデータ取得用
		public static JSONData ParseStringOne (string jsonString)
		{
			JSONObject json = (JSONObject)DeserializeString(jsonString);
			return ApiArrowUserInfoSend.ParseOne (json);
		}

		// １つデータ取得用
		public static JSONData ParseOne (JSONObject value)
		{
			JSONData result = JSONData.Parse (value);
			return result;
		}

		// 空判定
		static bool IsEmptyObject(JSONValue value)
		{
			// Same emptiness rule as the receive side: an object with no keys or an array of
			// length zero.
			if (value.Type == JSONValueType.Object)
			{
				var obj = value.Obj;
				return (0 == obj.Take(1).Count());
			}

			if (value.Type == JSONValueType.Array)
			{
				var array = value.Array;
				return (0 == array.Length);
			}

			return false;
		}

		// 数値取得
		//  数値はJsonにstringで来ることがあるので判定
		static int CastInt(JSONValue json)
		{
			var val = json;
			// Same string-or-number rule as the receive-side CastInt, with the same parse
			// exceptions.
			return val.Str != null ? int.Parse(val.Str) : (int)val.Number;
		}
		
		// 数値取得
		//  数値はJsonにstringで来ることがあるので判定
		static long CastLong(JSONValue json)
		{
			var val = json;
			return val.Str != null ? long.Parse(val.Str) : (long)val.Number;
		}

		// str → DateTime
		static DateTime StringToDateTime(JSONValue json)
		{
			// Same seconds-from-1970 UTC conversion as the receive side.
			DateTime result = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds (CastLong (json));
			return result;
		}

		// jsonString をJSON形式にして返却する
		static object DeserializeString(string jsonString)
		{
			// Same trimming and first-character test as the receive side. These helpers are
			// separate copies, so editing one leaves the other unchanged.
			jsonString = jsonString.TrimStart();
			//	配列
			if (jsonString [0] == '[')
			{
				JSONArray json = JSONArray.Parse(jsonString);
				return json;
			}
			//	Object
			var obj = JSONObject.Parse(jsonString);
			return obj;
		}

		// JSONData
		public class JSONData : ApiArrowInterface
		{
			public JSONData ()
			{
			}

			/// <summary>
			/// Still returns null for an empty object. A non-null result therefore only shows that
			/// the input had at least one key, since no fields are taken from it.
			/// </summary>
			public static JSONData Parse(JSONObject json) 
			{
				if (IsEmptyObject (json) == false)
				{
					JSONData data = new JSONData ();
					data.Read (json);
					return data;
				}
				return null;
			}

			/// <summary>
			/// Reads nothing, so the contents of a non-empty object are discarded.
			/// </summary>
			public void Read(JSONObject json)
			{
			}

			public JSONObject ToJSONObject()
			{
				// Always produces an empty object, whatever was parsed.
				var json = new JSONObject();
				return json;
			}
		}
	}
}
