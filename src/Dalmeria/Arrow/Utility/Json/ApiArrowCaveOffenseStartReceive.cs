/*
 * Turns a JSON response into typed objects and back. ParseString and ParseStringOne trim the text,
 * choose array or object parsing from its first character, and hand each top-level object to
 * JSONData.Parse. That in turn fills six lists and a transaction string by calling the matching
 * nested Parse for every element, down through waves, enemies, teams, units, skill parameter lists
 * and items. Every nested Parse returns null for an empty object, and every ToJSONObject writes
 * such a null back as an empty object, so the tree keeps its shape across a round trip. Integer
 * values go through CastInt, which accepts JSON numbers or numeric strings. ToJSONObject walks the
 * same tree and needs its lists filled, normally by Read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary>
	/// Holds the list built by Parse. The private static helpers below (IsEmptyObject, CastInt,
	/// CastLong, DeserializeString) are reachable from every nested class through the outer class
	/// name, which is how all of them share one empty-check and one number conversion.
	/// </summary>
	public class ApiArrowCaveOffenseStartReceive
	{
		/// <summary>
		/// Null until Parse or ParseString runs. After that it holds one entry per element of the
		/// top-level array, in array order, with null wherever that element was an empty object.
		/// Each Parse call replaces the list rather than appending to it.
		/// </summary>
		public List<JSONData> m_data;

		public ApiArrowCaveOffenseStartReceive () {
		}

		/// <summary>
		/// Returns the field itself, not a copy. A caller that adds or removes entries changes what
		/// later readers of Data see, until the next Parse swaps in a new list. Before any Parse
		/// this returns null.
		/// </summary>
		public List<JSONData> Data {
			get { return m_data; }
		}

		/// <summary>
		/// Needs text whose first non-white-space character is '['. Otherwise DeserializeString
		/// returns a JSONObject, and the cast to JSONArray throws InvalidCastException before Parse
		/// runs, leaving m_data as it was.
		/// </summary>
		public void ParseString (string jsonString) {
			JSONArray value = (JSONArray)DeserializeString(jsonString);
			Parse(value);
		}

		/// <summary>
		/// Builds a fresh list and converts each element with JSONData.Parse. For example, an array
		/// of three objects whose second one is {} yields [data, null, data] with count 3, so
		/// indices still match positions in the input.
		/// </summary>
		public void Parse (JSONArray json) {
			m_data = new List<JSONData>();
			foreach (var item in json) {
	            JSONData data = JSONData.Parse(item.Obj);
	            m_data.Add(data);
			}
		}
		
		/// <summary>
		/// Counterpart of ParseString for a single top-level object. It stores nothing in m_data
		/// and returns the converted object, or null when the text is {}. Text starting with '['
		/// makes the cast to JSONObject throw.
		/// </summary>
		public static JSONData ParseStringOne (string jsonString) {
			JSONObject value = (JSONObject)DeserializeString(jsonString);
			return ParseOne(value);
		}
	
		/// <summary>
		/// Static entry over JSONData.Parse for callers that already hold a parsed JSONObject. It
		/// returns null for an object with no keys, so callers must check for null before reading
		/// fields.
		/// </summary>
		public static JSONData ParseOne (JSONObject value) {
			JSONData obj = JSONData.Parse(value);
			return obj;
		}
	
		/// <summary>
		/// Decides the null-or-instance choice that every nested Parse makes. An object counts as
		/// empty when it has no key at all, and an array when its Length is 0. Strings, numbers,
		/// booleans and null values are never empty here. Callers pass a JSONObject, which is
		/// implicitly turned into the JSONValue this method inspects.
		/// </summary>
		private static bool IsEmptyObject (JSONValue value) {
			if (value.Type == JSONValueType.Object) {
				JSONObject jsonObject = value.Obj;
				// Take(1).Count() stops after the first key/value pair, so the check costs the
				// same whatever the size of the object; 0 means no pair exists.
				return 0 == jsonObject.Take(1).Count();
			} else if (value.Type == JSONValueType.Array) {
				JSONArray jsonArray = value.Array;
				return 0 == jsonArray.Length;
			}
			return false;
		}

		/// <summary>
		/// Accepts an integer either as a JSON number or as a quoted string. When Str is null, the
		/// double in Number is cast, which truncates toward zero: 7.9 becomes 7 and -2.5 becomes
		/// -2. When Str is set, int.Parse reads it with the current culture. So "42" becomes 42,
		/// while "4.2" or "abc" throws FormatException and a string beyond the int range throws
		/// OverflowException.
		/// </summary>
		private static int CastInt (JSONValue json) {
			return json.Str == null ? (int)json.Number : int.Parse(json.Str);
		}

		/// <summary>
		/// Same choice between Number and Str as CastInt, but with a 64-bit result. A seconds count
		/// such as 3000000000, past the int range, therefore parses from either form.
		/// </summary>
		private static long CastLong (JSONValue json) {
			return json.Str == null ? (long)json.Number : long.Parse(json.Str);
		}

		/// <summary>
		/// Treats the value, read through CastLong, as whole seconds since the Unix epoch and
		/// returns a UTC DateTime. A value of 0 gives the epoch itself, 86400 gives midnight UTC
		/// one day later, and negative counts move before the epoch.
		/// </summary>
		private static DateTime StringToDateTime (JSONValue json) {
			DateTime dateTime = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).
				AddSeconds (CastLong (json));
	        return dateTime;
		}

		/// <summary>
		/// Chooses the parser from the first character only. Any first character other than '['
		/// goes to JSONObject.Parse. A null argument throws at TrimStart. Text that is empty or all
		/// white space throws IndexOutOfRangeException at the index check.
		/// </summary>
		private static object DeserializeString (string jsonString) {
			// TrimStart with an empty character array removes leading white space, so text such as
			// "  [1]" still counts as an array at the check below.
			jsonString = jsonString.TrimStart (new char[] {});
			
			if (jsonString [0] == '[') {
				JSONArray json = JSONArray.Parse (jsonString);
				return json;
			} else {
				JSONObject json = JSONObject.Parse (jsonString);
				return json;
			}
		}

		/**
		 * JSONData
		 */
		public class JSONData : ApiArrowInterface
		{
			/// <summary>
			/// Each list mirrors the array under the key of the same name. Its count equals that
			/// array's length, and an entry is null where the source element was {}.
			/// </summary>
			public List<JSONDataBattleUnits> battleUnits;
			public List<JSONDataWaves> waves;
			public List<JSONDataWavesPvp> wavesPvp;
			public List<JSONDataGrandArenaBattleUnits> grandArenaBattleUnits;
			public List<JSONDataGrandArenaWavesPvp> grandArenaWavesPvp;
			public List<JSONDataBonusItems> bonusItems;
			public string transactionId;

			public JSONData () {
			}

			/// <summary>
			/// Returns null for {} rather than an object with empty lists, so results from ParseOne
			/// and from Parse's list entries must be null-checked. Any non-empty object goes to
			/// Read, which reads all seven keys.
			/// </summary>
			public static JSONData Parse (JSONObject json) { 
				if (ApiArrowCaveOffenseStartReceive.IsEmptyObject (json)) {
					return null;
				} else {
					JSONData obj = new JSONData ();
					obj.Read (json);
           			return obj;
				}
			}

			/// <summary>
			/// Walks the six arrays in a fixed order, delegating each element to the matching
			/// nested Parse, and takes transactionId last. Each list is created anew, so calling
			/// Read twice on one instance does not mix old and new entries.
			/// </summary>
			public void Read (JSONObject json) {
				battleUnits = new List<JSONDataBattleUnits>();
				var battleUnitsArray = json ["battleUnits"].Array;
				foreach (var item in battleUnitsArray) {
					// item.Obj views the array element as an object; an element that is {} becomes
					// a null entry here instead of being skipped.
					battleUnits.Add (JSONDataBattleUnits.Parse (item.Obj));
				}
				waves = new List<JSONDataWaves>();
				var wavesArray = json ["waves"].Array;
				foreach (var item in wavesArray) {
					waves.Add (JSONDataWaves.Parse (item.Obj));
				}
				wavesPvp = new List<JSONDataWavesPvp>();
				var wavesPvpArray = json ["wavesPvp"].Array;
				foreach (var item in wavesPvpArray) {
					wavesPvp.Add (JSONDataWavesPvp.Parse (item.Obj));
				}
				grandArenaBattleUnits = new List<JSONDataGrandArenaBattleUnits>();
				var grandArenaBattleUnitsArray = json ["grandArenaBattleUnits"].Array;
				foreach (var item in grandArenaBattleUnitsArray) {
					grandArenaBattleUnits.Add (JSONDataGrandArenaBattleUnits.Parse (item.Obj));
				}
				grandArenaWavesPvp = new List<JSONDataGrandArenaWavesPvp>();
				var grandArenaWavesPvpArray = json ["grandArenaWavesPvp"].Array;
				foreach (var item in grandArenaWavesPvpArray) {
					grandArenaWavesPvp.Add (JSONDataGrandArenaWavesPvp.Parse (item.Obj));
				}
				bonusItems = new List<JSONDataBonusItems>();
				var bonusItemsArray = json ["bonusItems"].Array;
				foreach (var item in bonusItemsArray) {
					bonusItems.Add (JSONDataBonusItems.Parse (item.Obj));
				}
				// Taken through Str, the string view of the JSON value, and stored unchanged for
				// ToJSONObject to write back.
				this.transactionId = json ["transactionId"].Str;
			}

			/// <summary>
			/// Inverse of Read: it rebuilds each array key in the order Read consumed them. A null
			/// list entry is written as {}, which Parse turns back into null, so a parse,
			/// serialise, parse cycle keeps nulls at the same positions. Every list must be
			/// non-null, since foreach over a null list throws NullReferenceException. Instances
			/// filled by Read meet this; a bare new JSONData() does not.
			/// </summary>
			public JSONObject ToJSONObject () {
				JSONObject json = new JSONObject ();
				json ["battleUnits"] = new JSONArray ();
				foreach (var item in battleUnits) {
					json ["battleUnits"].Array.Add(item != null ? item.ToJSONObject() : new JSONObject ());
				}
				json ["waves"] = new JSONArray ();
				foreach (var item in waves) {
					json ["waves"].Array.Add(item != null ? item.ToJSONObject() : new JSONObject ());
				}
				json ["wavesPvp"] = new JSONArray ();
				foreach (var item in wavesPvp) {
					json ["wavesPvp"].Array.Add(item != null ? item.ToJSONObject() : new JSONObject ());
				}
				json ["grandArenaBattleUnits"] = new JSONArray ();
				foreach (var item in grandArenaBattleUnits) {
					json ["grandArenaBattleUnits"].Array.Add(item != null ? item.ToJSONObject() : new JSONObject ());
				}
				json ["grandArenaWavesPvp"] = new JSONArray ();
				foreach (var item in grandArenaWavesPvp) {
					json ["grandArenaWavesPvp"].Array.Add(item != null ? item.ToJSONObject() : new JSONObject ());
				}
				json ["bonusItems"] = new JSONArray ();
				foreach (var item in bonusItems) {
					json ["bonusItems"].Array.Add(item != null ? item.ToJSONObject() : new JSONObject ());
				}
				json ["transactionId"] = this.transactionId;
				return json;
			}
		}

		/**
		 * JSONDataBattleUnits
		 */
		public class JSONDataBattleUnits : ApiArrowInterface
		{
			/// <summary>
			/// All int fields here are read through CastInt, so each accepts a JSON number or a
			/// numeric string.
			/// </summary>
			public int id;
			public int level;
			public int evolveLv;
			public int promoteLv;
			public int orderNo;
			public int hitPointRate;
			public int skillPoint;
			public int recoverNum;
			/// <summary>
			/// Keeps the source order and length. Each element goes through CastInt, so [3, "5"]
			/// becomes [3, 5].
			/// </summary>
			public List<int> grownParams;
			/// <summary>
			/// Null when the source skillParams object was {}; ToJSONObject then writes it as {}
			/// again.
			/// </summary>
			public JSONDataBattleUnitsSkillParams skillParams;

			public JSONDataBattleUnits () {
			}

			/// <summary>
			/// Null for {}. Otherwise Read fills every field from the object, so all listed keys
			/// are expected to be present.
			/// </summary>
			public static JSONDataBattleUnits Parse (JSONObject json) { 
				if (ApiArrowCaveOffenseStartReceive.IsEmptyObject (json)) {
					return null;
				} else {
					JSONDataBattleUnits obj = new JSONDataBattleUnits ();
					obj.Read (json);
           			return obj;
				}
			}

			/// <summary>
			/// Reads eight scalar keys, then grownParams, then skillParams. A failing CastInt, for
			/// example on the string "x", throws part way and leaves earlier fields already set on
			/// this instance.
			/// </summary>
			public void Read (JSONObject json) {
				this.id = ApiArrowCaveOffenseStartReceive.CastInt (json ["id"]);
				this.level = ApiArrowCaveOffenseStartReceive.CastInt (json ["level"]);
				this.evolveLv = ApiArrowCaveOffenseStartReceive.CastInt (json ["evolveLv"]);
				this.promoteLv = ApiArrowCaveOffenseStartReceive.CastInt (json ["promoteLv"]);
				this.orderNo = ApiArrowCaveOffenseStartReceive.CastInt (json ["orderNo"]);
				this.hitPointRate = ApiArrowCaveOffenseStartReceive.CastInt (json ["hitPointRate"]);
				this.skillPoint = ApiArrowCaveOffenseStartReceive.CastInt (json ["skillPoint"]);
				this.recoverNum = ApiArrowCaveOffenseStartReceive.CastInt (json ["recoverNum"]);
				grownParams = new List<int>();
				var grownParamsArray = json ["grownParams"].Array;
				foreach (var item in grownParamsArray) {
					grownParams.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				// Passes the value's object view to the skill parameter Parse. So {} here leaves
				// skillParams null rather than building an object of empty lists.
				skillParams = JSONDataBattleUnitsSkillParams.Parse (json ["skillParams"].Obj);
			}

			/// <summary>
			/// Numbers are always written back as JSON numbers, even if they were read as strings.
			/// A null skillParams is written as an empty object.
			/// </summary>
			public JSONObject ToJSONObject () {
				// grownParams must be non-null for the loop below, which Read guarantees.
				JSONObject json = new JSONObject ();
				json ["id"] = this.id;
				json ["level"] = this.level;
				json ["evolveLv"] = this.evolveLv;
				json ["promoteLv"] = this.promoteLv;
				json ["orderNo"] = this.orderNo;
				json ["hitPointRate"] = this.hitPointRate;
				json ["skillPoint"] = this.skillPoint;
				json ["recoverNum"] = this.recoverNum;
				json ["grownParams"] = new JSONArray ();
				foreach (var item in grownParams) {
					json ["grownParams"].Array.Add(item);
				}
				json ["skillParams"] = this.skillParams != null ? this.skillParams.ToJSONObject() : new JSONObject ();
				return json;
			}
		}

		/**
		 * JSONDataBattleUnitsSkillParams
		 */
		public class JSONDataBattleUnitsSkillParams : ApiArrowInterface
		{
			/// <summary>
			/// Five integer lists, each read from the key of the same name. An empty source array
			/// gives an empty list, not null.
			/// </summary>
			public List<int> attack;
			public List<int> active;
			public List<int> passive0001;
			public List<int> passive0002;
			public List<int> passive0003;

			public JSONDataBattleUnitsSkillParams () {
			}

			/// <summary>
			/// Only an object with no keys yields null. An object whose five arrays are all empty
			/// is not {}, so it still yields an instance holding five empty lists.
			/// </summary>
			public static JSONDataBattleUnitsSkillParams Parse (JSONObject json) { 
				if (ApiArrowCaveOffenseStartReceive.IsEmptyObject (json)) {
					return null;
				} else {
					JSONDataBattleUnitsSkillParams obj = new JSONDataBattleUnitsSkillParams ();
					obj.Read (json);
           			return obj;
				}
			}

			/// <summary>
			/// Each key must hold an array of numbers or numeric strings. For example, "attack":
			/// [1, "2"] gives attack = [1, 2], and 2.9 would give 2 through truncation.
			/// </summary>
			public void Read (JSONObject json) {
				attack = new List<int>();
				var attackArray = json ["attack"].Array;
				foreach (var item in attackArray) {
					attack.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				active = new List<int>();
				var activeArray = json ["active"].Array;
				foreach (var item in activeArray) {
					active.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				passive0001 = new List<int>();
				var passive0001Array = json ["passive0001"].Array;
				foreach (var item in passive0001Array) {
					passive0001.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				passive0002 = new List<int>();
				var passive0002Array = json ["passive0002"].Array;
				foreach (var item in passive0002Array) {
					passive0002.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				passive0003 = new List<int>();
				var passive0003Array = json ["passive0003"].Array;
				foreach (var item in passive0003Array) {
					passive0003.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
			}

			/// <summary>
			/// Writes the five lists back as arrays of JSON numbers, so a "2" read as a string is
			/// emitted as the number 2. All five lists must be non-null.
			/// </summary>
			public JSONObject ToJSONObject () {
				JSONObject json = new JSONObject ();
				json ["attack"] = new JSONArray ();
				foreach (var item in attack) {
					json ["attack"].Array.Add(item);
				}
				json ["active"] = new JSONArray ();
				foreach (var item in active) {
					json ["active"].Array.Add(item);
				}
				json ["passive0001"] = new JSONArray ();
				foreach (var item in passive0001) {
					json ["passive0001"].Array.Add(item);
				}
				json ["passive0002"] = new JSONArray ();
				foreach (var item in passive0002) {
					json ["passive0002"].Array.Add(item);
				}
				json ["passive0003"] = new JSONArray ();
				foreach (var item in passive0003) {
					json ["passive0003"].Array.Add(item);
				}
				return json;
			}
		}

		/**
		 * JSONDataWaves
		 */
		public class JSONDataWaves : ApiArrowInterface
		{
			/// <summary>
			/// enemies may contain null entries for {} elements, and its count matches the source
			/// array. boss is a single integer read through CastInt.
			/// </summary>
			public List<JSONDataWavesEnemies> enemies;
			public int boss;

			public JSONDataWaves () {
			}

			/// <summary>
			/// Null for {}. A wave with an empty enemies array is not {}, so it becomes an instance
			/// with an empty list.
			/// </summary>
			public static JSONDataWaves Parse (JSONObject json) { 
				if (ApiArrowCaveOffenseStartReceive.IsEmptyObject (json)) {
					return null;
				} else {
					JSONDataWaves obj = new JSONDataWaves ();
					obj.Read (json);
           			return obj;
				}
			}

			/// <summary>
			/// Enemies are parsed before boss. Each enemy element recursively builds its own skill
			/// parameters and item list, so one wave can fan out into several levels of objects.
			/// </summary>
			public void Read (JSONObject json) {
				enemies = new List<JSONDataWavesEnemies>();
				var enemiesArray = json ["enemies"].Array;
				foreach (var item in enemiesArray) {
					enemies.Add (JSONDataWavesEnemies.Parse (item.Obj));
				}
				this.boss = ApiArrowCaveOffenseStartReceive.CastInt (json ["boss"]);
			}

			/// <summary>
			/// Null enemies are written as {}, matching what Parse maps back to null. boss is
			/// written as a JSON number even if it arrived as a string.
			/// </summary>
			public JSONObject ToJSONObject () {
				JSONObject json = new JSONObject ();
				json ["enemies"] = new JSONArray ();
				foreach (var item in enemies) {
					json ["enemies"].Array.Add(item != null ? item.ToJSONObject() : new JSONObject ());
				}
				json ["boss"] = this.boss;
				return json;
			}
		}

		/**
		 * JSONDataWavesEnemies
		 */
		public class JSONDataWavesEnemies : ApiArrowInterface
		{
			/// <summary>
			/// Carries the same scalar set as a battle unit plus specialEffect and attackType, and
			/// an items list of id and count pairs. Every int here passes through CastInt.
			/// </summary>
			public int id;
			public int level;
			public int evolveLv;
			public int promoteLv;
			public int orderNo;
			public int hitPointRate;
			public int skillPoint;
			public int recoverNum;
			public int specialEffect;
			public List<int> grownParams;
			public JSONDataWavesEnemiesSkillParams skillParams;
			public List<JSONDataWavesEnemiesItems> items;
			public int attackType;

			public JSONDataWavesEnemies () {
			}

			/// <summary>
			/// Null for {}. Otherwise Read consumes all thirteen keys of an enemy.
			/// </summary>
			public static JSONDataWavesEnemies Parse (JSONObject json) { 
				if (ApiArrowCaveOffenseStartReceive.IsEmptyObject (json)) {
					return null;
				} else {
					JSONDataWavesEnemies obj = new JSONDataWavesEnemies ();
					obj.Read (json);
           			return obj;
				}
			}

			/// <summary>
			/// The order is nine scalars, grownParams, skillParams, items, then attackType. An
			/// exception from any step propagates out of Parse, so the caller gets no partial
			/// enemy.
			/// </summary>
			public void Read (JSONObject json) {
				this.id = ApiArrowCaveOffenseStartReceive.CastInt (json ["id"]);
				this.level = ApiArrowCaveOffenseStartReceive.CastInt (json ["level"]);
				this.evolveLv = ApiArrowCaveOffenseStartReceive.CastInt (json ["evolveLv"]);
				this.promoteLv = ApiArrowCaveOffenseStartReceive.CastInt (json ["promoteLv"]);
				this.orderNo = ApiArrowCaveOffenseStartReceive.CastInt (json ["orderNo"]);
				this.hitPointRate = ApiArrowCaveOffenseStartReceive.CastInt (json ["hitPointRate"]);
				this.skillPoint = ApiArrowCaveOffenseStartReceive.CastInt (json ["skillPoint"]);
				this.recoverNum = ApiArrowCaveOffenseStartReceive.CastInt (json ["recoverNum"]);
				this.specialEffect = ApiArrowCaveOffenseStartReceive.CastInt (json ["specialEffect"]);
				grownParams = new List<int>();
				var grownParamsArray = json ["grownParams"].Array;
				foreach (var item in grownParamsArray) {
					grownParams.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				// {} here leaves skillParams null; ToJSONObject writes that back as {}.
				skillParams = JSONDataWavesEnemiesSkillParams.Parse (json ["skillParams"].Obj);
				items = new List<JSONDataWavesEnemiesItems>();
				var itemsArray = json ["items"].Array;
				foreach (var item in itemsArray) {
					// items entries are null where the element is {}, so the item count always
					// equals the source array length.
					items.Add (JSONDataWavesEnemiesItems.Parse (item.Obj));
				}
				this.attackType = ApiArrowCaveOffenseStartReceive.CastInt (json ["attackType"]);
			}

			/// <summary>
			/// grownParams and items must be non-null. A null skillParams and any null item are
			/// each written as {}, keeping the same positions as in the input.
			/// </summary>
			public JSONObject ToJSONObject () {
				JSONObject json = new JSONObject ();
				json ["id"] = this.id;
				json ["level"] = this.level;
				json ["evolveLv"] = this.evolveLv;
				json ["promoteLv"] = this.promoteLv;
				json ["orderNo"] = this.orderNo;
				json ["hitPointRate"] = this.hitPointRate;
				json ["skillPoint"] = this.skillPoint;
				json ["recoverNum"] = this.recoverNum;
				json ["specialEffect"] = this.specialEffect;
				json ["grownParams"] = new JSONArray ();
				foreach (var item in grownParams) {
					json ["grownParams"].Array.Add(item);
				}
				json ["skillParams"] = this.skillParams != null ? this.skillParams.ToJSONObject() : new JSONObject ();
				json ["items"] = new JSONArray ();
				foreach (var item in items) {
					json ["items"].Array.Add(item != null ? item.ToJSONObject() : new JSONObject ());
				}
				json ["attackType"] = this.attackType;
				return json;
			}
		}

		/**
		 * JSONDataWavesEnemiesSkillParams
		 */
		public class JSONDataWavesEnemiesSkillParams : ApiArrowInterface
		{
			/// <summary>
			/// Same five-list layout as the battle unit skill parameters. It is a separate type, so
			/// values cannot be assigned across the two without copying.
			/// </summary>
			public List<int> attack;
			public List<int> active;
			public List<int> passive0001;
			public List<int> passive0002;
			public List<int> passive0003;

			public JSONDataWavesEnemiesSkillParams () {
			}

			/// <summary>
			/// Returns null only for an object with no keys; five empty arrays still produce an
			/// instance.
			/// </summary>
			public static JSONDataWavesEnemiesSkillParams Parse (JSONObject json) { 
				if (ApiArrowCaveOffenseStartReceive.IsEmptyObject (json)) {
					return null;
				} else {
					JSONDataWavesEnemiesSkillParams obj = new JSONDataWavesEnemiesSkillParams ();
					obj.Read (json);
           			return obj;
				}
			}

			/// <summary>
			/// Every element passes through CastInt, so numeric strings become ints and fractional
			/// numbers are truncated toward zero.
			/// </summary>
			public void Read (JSONObject json) {
				attack = new List<int>();
				var attackArray = json ["attack"].Array;
				foreach (var item in attackArray) {
					attack.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				active = new List<int>();
				var activeArray = json ["active"].Array;
				foreach (var item in activeArray) {
					active.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				passive0001 = new List<int>();
				var passive0001Array = json ["passive0001"].Array;
				foreach (var item in passive0001Array) {
					passive0001.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				passive0002 = new List<int>();
				var passive0002Array = json ["passive0002"].Array;
				foreach (var item in passive0002Array) {
					passive0002.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				passive0003 = new List<int>();
				var passive0003Array = json ["passive0003"].Array;
				foreach (var item in passive0003Array) {
					passive0003.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
			}

			/// <summary>
			/// Output arrays hold plain numbers in list order, and every list must be non-null.
			/// </summary>
			public JSONObject ToJSONObject () {
				JSONObject json = new JSONObject ();
				json ["attack"] = new JSONArray ();
				foreach (var item in attack) {
					json ["attack"].Array.Add(item);
				}
				json ["active"] = new JSONArray ();
				foreach (var item in active) {
					json ["active"].Array.Add(item);
				}
				json ["passive0001"] = new JSONArray ();
				foreach (var item in passive0001) {
					json ["passive0001"].Array.Add(item);
				}
				json ["passive0002"] = new JSONArray ();
				foreach (var item in passive0002) {
					json ["passive0002"].Array.Add(item);
				}
				json ["passive0003"] = new JSONArray ();
				foreach (var item in passive0003) {
					json ["passive0003"].Array.Add(item);
				}
				return json;
			}
		}

		/**
		 * JSONDataWavesEnemiesItems
		 */
		public class JSONDataWavesEnemiesItems : ApiArrowInterface
		{
			/// <summary>
			/// id and num are plain integers with no range check, so zero or negative values pass
			/// through unchanged.
			/// </summary>
			public int id;
			public int num;

			public JSONDataWavesEnemiesItems () {
			}

			/// <summary>
			/// Null for {}. Otherwise both keys are read.
			/// </summary>
			public static JSONDataWavesEnemiesItems Parse (JSONObject json) { 
				if (ApiArrowCaveOffenseStartReceive.IsEmptyObject (json)) {
					return null;
				} else {
					JSONDataWavesEnemiesItems obj = new JSONDataWavesEnemiesItems ();
					obj.Read (json);
           			return obj;
				}
			}

			/// <summary>
			/// Both values accept either a JSON number or a numeric string through CastInt.
			/// </summary>
			public void Read (JSONObject json) {
				this.id = ApiArrowCaveOffenseStartReceive.CastInt (json ["id"]);
				this.num = ApiArrowCaveOffenseStartReceive.CastInt (json ["num"]);
			}

			/// <summary>
			/// Both values are written as JSON numbers whatever form they had when read.
			/// </summary>
			public JSONObject ToJSONObject () {
				JSONObject json = new JSONObject ();
				json ["id"] = this.id;
				json ["num"] = this.num;
				return json;
			}
		}

		/**
		 * JSONDataWavesPvp
		 */
		public class JSONDataWavesPvp : ApiArrowInterface
		{
			/// <summary>
			/// Same fields as JSONDataBattleUnits, with its own skill parameter type.
			/// </summary>
			public int id;
			public int level;
			public int evolveLv;
			public int promoteLv;
			public int orderNo;
			public int hitPointRate;
			public int skillPoint;
			public int recoverNum;
			public List<int> grownParams;
			public JSONDataWavesPvpSkillParams skillParams;

			public JSONDataWavesPvp () {
			}

			/// <summary>
			/// Null for {}, which leaves a null entry in JSONData.wavesPvp at that position.
			/// </summary>
			public static JSONDataWavesPvp Parse (JSONObject json) { 
				if (ApiArrowCaveOffenseStartReceive.IsEmptyObject (json)) {
					return null;
				} else {
					JSONDataWavesPvp obj = new JSONDataWavesPvp ();
					obj.Read (json);
           			return obj;
				}
			}

			/// <summary>
			/// Reads eight scalars, then grownParams, then skillParams, in the same order as a
			/// battle unit.
			/// </summary>
			public void Read (JSONObject json) {
				this.id = ApiArrowCaveOffenseStartReceive.CastInt (json ["id"]);
				this.level = ApiArrowCaveOffenseStartReceive.CastInt (json ["level"]);
				this.evolveLv = ApiArrowCaveOffenseStartReceive.CastInt (json ["evolveLv"]);
				this.promoteLv = ApiArrowCaveOffenseStartReceive.CastInt (json ["promoteLv"]);
				this.orderNo = ApiArrowCaveOffenseStartReceive.CastInt (json ["orderNo"]);
				this.hitPointRate = ApiArrowCaveOffenseStartReceive.CastInt (json ["hitPointRate"]);
				this.skillPoint = ApiArrowCaveOffenseStartReceive.CastInt (json ["skillPoint"]);
				this.recoverNum = ApiArrowCaveOffenseStartReceive.CastInt (json ["recoverNum"]);
				grownParams = new List<int>();
				var grownParamsArray = json ["grownParams"].Array;
				foreach (var item in grownParamsArray) {
					grownParams.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				// A skillParams of {} is kept as null here.
				skillParams = JSONDataWavesPvpSkillParams.Parse (json ["skillParams"].Obj);
			}

			/// <summary>
			/// A null skillParams is written as an empty object.
			/// </summary>
			public JSONObject ToJSONObject () {
				// grownParams is written element by element as numbers, so a source ["4"] comes
				// back as [4].
				JSONObject json = new JSONObject ();
				json ["id"] = this.id;
				json ["level"] = this.level;
				json ["evolveLv"] = this.evolveLv;
				json ["promoteLv"] = this.promoteLv;
				json ["orderNo"] = this.orderNo;
				json ["hitPointRate"] = this.hitPointRate;
				json ["skillPoint"] = this.skillPoint;
				json ["recoverNum"] = this.recoverNum;
				json ["grownParams"] = new JSONArray ();
				foreach (var item in grownParams) {
					json ["grownParams"].Array.Add(item);
				}
				json ["skillParams"] = this.skillParams != null ? this.skillParams.ToJSONObject() : new JSONObject ();
				return json;
			}
		}

		/**
		 * JSONDataWavesPvpSkillParams
		 */
		public class JSONDataWavesPvpSkillParams : ApiArrowInterface
		{
			/// <summary>
			/// Five integer lists keyed by the same names as the other skill parameter types; each
			/// list's count equals its source array's length.
			/// </summary>
			public List<int> attack;
			public List<int> active;
			public List<int> passive0001;
			public List<int> passive0002;
			public List<int> passive0003;

			public JSONDataWavesPvpSkillParams () {
			}

			/// <summary>
			/// Null only when the object has no keys at all.
			/// </summary>
			public static JSONDataWavesPvpSkillParams Parse (JSONObject json) { 
				if (ApiArrowCaveOffenseStartReceive.IsEmptyObject (json)) {
					return null;
				} else {
					JSONDataWavesPvpSkillParams obj = new JSONDataWavesPvpSkillParams ();
					obj.Read (json);
           			return obj;
				}
			}

			/// <summary>
			/// Each array is converted element by element with CastInt; an element like "abc"
			/// throws FormatException and stops the read.
			/// </summary>
			public void Read (JSONObject json) {
				attack = new List<int>();
				var attackArray = json ["attack"].Array;
				foreach (var item in attackArray) {
					attack.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				active = new List<int>();
				var activeArray = json ["active"].Array;
				foreach (var item in activeArray) {
					active.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				passive0001 = new List<int>();
				var passive0001Array = json ["passive0001"].Array;
				foreach (var item in passive0001Array) {
					passive0001.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				passive0002 = new List<int>();
				var passive0002Array = json ["passive0002"].Array;
				foreach (var item in passive0002Array) {
					passive0002.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				passive0003 = new List<int>();
				var passive0003Array = json ["passive0003"].Array;
				foreach (var item in passive0003Array) {
					passive0003.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
			}

			/// <summary>
			/// Each list is written under its own key as a fresh array; a null list throws in its
			/// foreach.
			/// </summary>
			public JSONObject ToJSONObject () {
				JSONObject json = new JSONObject ();
				json ["attack"] = new JSONArray ();
				foreach (var item in attack) {
					json ["attack"].Array.Add(item);
				}
				json ["active"] = new JSONArray ();
				foreach (var item in active) {
					json ["active"].Array.Add(item);
				}
				json ["passive0001"] = new JSONArray ();
				foreach (var item in passive0001) {
					json ["passive0001"].Array.Add(item);
				}
				json ["passive0002"] = new JSONArray ();
				foreach (var item in passive0002) {
					json ["passive0002"].Array.Add(item);
				}
				json ["passive0003"] = new JSONArray ();
				foreach (var item in passive0003) {
					json ["passive0003"].Array.Add(item);
				}
				return json;
			}
		}

		/**
		 * JSONDataGrandArenaBattleUnits
		 */
		public class JSONDataGrandArenaBattleUnits : ApiArrowInterface
		{
			/// <summary>
			/// Holds only a list of teams, so unit data sits two levels further down, under teams
			/// and then units.
			/// </summary>
			public List<JSONDataGrandArenaBattleUnitsTeams> teams;

			public JSONDataGrandArenaBattleUnits () {
			}

			/// <summary>
			/// Null for {}. An entry with an empty teams array is still an instance.
			/// </summary>
			public static JSONDataGrandArenaBattleUnits Parse (JSONObject json) { 
				if (ApiArrowCaveOffenseStartReceive.IsEmptyObject (json)) {
					return null;
				} else {
					JSONDataGrandArenaBattleUnits obj = new JSONDataGrandArenaBattleUnits ();
					obj.Read (json);
           			return obj;
				}
			}

			/// <summary>
			/// Each team element is handed to the team Parse, so {} elements become null teams.
			/// </summary>
			public void Read (JSONObject json) {
				teams = new List<JSONDataGrandArenaBattleUnitsTeams>();
				var teamsArray = json ["teams"].Array;
				foreach (var item in teamsArray) {
					teams.Add (JSONDataGrandArenaBattleUnitsTeams.Parse (item.Obj));
				}
			}

			/// <summary>
			/// Null teams are written as {} so their positions survive a round trip.
			/// </summary>
			public JSONObject ToJSONObject () {
				JSONObject json = new JSONObject ();
				json ["teams"] = new JSONArray ();
				foreach (var item in teams) {
					json ["teams"].Array.Add(item != null ? item.ToJSONObject() : new JSONObject ());
				}
				return json;
			}
		}

		/**
		 * JSONDataGrandArenaBattleUnitsTeams
		 */
		public class JSONDataGrandArenaBattleUnitsTeams : ApiArrowInterface
		{
			/// <summary>
			/// Each unit entry may be null where the source element was {}.
			/// </summary>
			public List<JSONDataGrandArenaBattleUnitsTeamsUnits> units;

			public JSONDataGrandArenaBattleUnitsTeams () {
			}

			/// <summary>
			/// Returns null for a team object without keys.
			/// </summary>
			public static JSONDataGrandArenaBattleUnitsTeams Parse (JSONObject json) { 
				if (ApiArrowCaveOffenseStartReceive.IsEmptyObject (json)) {
					return null;
				} else {
					JSONDataGrandArenaBattleUnitsTeams obj = new JSONDataGrandArenaBattleUnitsTeams ();
					obj.Read (json);
           			return obj;
				}
			}

			/// <summary>
			/// Builds a new list on every call, so repeated Read calls replace rather than extend
			/// units.
			/// </summary>
			public void Read (JSONObject json) {
				units = new List<JSONDataGrandArenaBattleUnitsTeamsUnits>();
				var unitsArray = json ["units"].Array;
				foreach (var item in unitsArray) {
					units.Add (JSONDataGrandArenaBattleUnitsTeamsUnits.Parse (item.Obj));
				}
			}

			/// <summary>
			/// units must be non-null. Null entries are written as {}.
			/// </summary>
			public JSONObject ToJSONObject () {
				JSONObject json = new JSONObject ();
				json ["units"] = new JSONArray ();
				foreach (var item in units) {
					json ["units"].Array.Add(item != null ? item.ToJSONObject() : new JSONObject ());
				}
				return json;
			}
		}

		/**
		 * JSONDataGrandArenaBattleUnitsTeamsUnits
		 */
		public class JSONDataGrandArenaBattleUnitsTeamsUnits : ApiArrowInterface
		{
			/// <summary>
			/// Same unit fields as a battle unit plus battlePower, which is read last.
			/// </summary>
			public int id;
			public int level;
			public int evolveLv;
			public int promoteLv;
			public int orderNo;
			public int hitPointRate;
			public int skillPoint;
			public int recoverNum;
			public List<int> grownParams;
			public JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams skillParams;
			public int battlePower;

			public JSONDataGrandArenaBattleUnitsTeamsUnits () {
			}

			/// <summary>
			/// Null for {}. Otherwise all eleven keys are read.
			/// </summary>
			public static JSONDataGrandArenaBattleUnitsTeamsUnits Parse (JSONObject json) { 
				if (ApiArrowCaveOffenseStartReceive.IsEmptyObject (json)) {
					return null;
				} else {
					JSONDataGrandArenaBattleUnitsTeamsUnits obj = new JSONDataGrandArenaBattleUnitsTeamsUnits ();
					obj.Read (json);
           			return obj;
				}
			}

			/// <summary>
			/// Order: eight scalars, grownParams, skillParams, then battlePower. A battlePower
			/// given as "1500" is stored as 1500.
			/// </summary>
			public void Read (JSONObject json) {
				this.id = ApiArrowCaveOffenseStartReceive.CastInt (json ["id"]);
				this.level = ApiArrowCaveOffenseStartReceive.CastInt (json ["level"]);
				this.evolveLv = ApiArrowCaveOffenseStartReceive.CastInt (json ["evolveLv"]);
				this.promoteLv = ApiArrowCaveOffenseStartReceive.CastInt (json ["promoteLv"]);
				this.orderNo = ApiArrowCaveOffenseStartReceive.CastInt (json ["orderNo"]);
				this.hitPointRate = ApiArrowCaveOffenseStartReceive.CastInt (json ["hitPointRate"]);
				this.skillPoint = ApiArrowCaveOffenseStartReceive.CastInt (json ["skillPoint"]);
				this.recoverNum = ApiArrowCaveOffenseStartReceive.CastInt (json ["recoverNum"]);
				grownParams = new List<int>();
				var grownParamsArray = json ["grownParams"].Array;
				foreach (var item in grownParamsArray) {
					grownParams.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				// {} leaves skillParams null, which ToJSONObject turns back into {}.
				skillParams = JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams.Parse (json ["skillParams"].Obj);
				this.battlePower = ApiArrowCaveOffenseStartReceive.CastInt (json ["battlePower"]);
			}

			/// <summary>
			/// Writes battlePower last, as a number; grownParams must be non-null.
			/// </summary>
			public JSONObject ToJSONObject () {
				JSONObject json = new JSONObject ();
				json ["id"] = this.id;
				json ["level"] = this.level;
				json ["evolveLv"] = this.evolveLv;
				json ["promoteLv"] = this.promoteLv;
				json ["orderNo"] = this.orderNo;
				json ["hitPointRate"] = this.hitPointRate;
				json ["skillPoint"] = this.skillPoint;
				json ["recoverNum"] = this.recoverNum;
				json ["grownParams"] = new JSONArray ();
				foreach (var item in grownParams) {
					json ["grownParams"].Array.Add(item);
				}
				json ["skillParams"] = this.skillParams != null ? this.skillParams.ToJSONObject() : new JSONObject ();
				json ["battlePower"] = this.battlePower;
				return json;
			}
		}

		/**
		 * JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams
		 */
		public class JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams : ApiArrowInterface
		{
			/// <summary>
			/// Five integer lists; an empty source array gives an empty list rather than null.
			/// </summary>
			public List<int> attack;
			public List<int> active;
			public List<int> passive0001;
			public List<int> passive0002;
			public List<int> passive0003;

			public JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams () {
			}

			/// <summary>
			/// Only a keyless object yields null.
			/// </summary>
			public static JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams Parse (JSONObject json) { 
				if (ApiArrowCaveOffenseStartReceive.IsEmptyObject (json)) {
					return null;
				} else {
					JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams obj = new JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams ();
					obj.Read (json);
           			return obj;
				}
			}

			/// <summary>
			/// CastInt truncates fractional numbers, so 3.5 in any list is stored as 3.
			/// </summary>
			public void Read (JSONObject json) {
				attack = new List<int>();
				var attackArray = json ["attack"].Array;
				foreach (var item in attackArray) {
					attack.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				active = new List<int>();
				var activeArray = json ["active"].Array;
				foreach (var item in activeArray) {
					active.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				passive0001 = new List<int>();
				var passive0001Array = json ["passive0001"].Array;
				foreach (var item in passive0001Array) {
					passive0001.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				passive0002 = new List<int>();
				var passive0002Array = json ["passive0002"].Array;
				foreach (var item in passive0002Array) {
					passive0002.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				passive0003 = new List<int>();
				var passive0003Array = json ["passive0003"].Array;
				foreach (var item in passive0003Array) {
					passive0003.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
			}

			/// <summary>
			/// Values are written back as JSON numbers in list order.
			/// </summary>
			public JSONObject ToJSONObject () {
				JSONObject json = new JSONObject ();
				json ["attack"] = new JSONArray ();
				foreach (var item in attack) {
					json ["attack"].Array.Add(item);
				}
				json ["active"] = new JSONArray ();
				foreach (var item in active) {
					json ["active"].Array.Add(item);
				}
				json ["passive0001"] = new JSONArray ();
				foreach (var item in passive0001) {
					json ["passive0001"].Array.Add(item);
				}
				json ["passive0002"] = new JSONArray ();
				foreach (var item in passive0002) {
					json ["passive0002"].Array.Add(item);
				}
				json ["passive0003"] = new JSONArray ();
				foreach (var item in passive0003) {
					json ["passive0003"].Array.Add(item);
				}
				return json;
			}
		}

		/**
		 * JSONDataGrandArenaWavesPvp
		 */
		public class JSONDataGrandArenaWavesPvp : ApiArrowInterface
		{
			/// <summary>
			/// Holds only a list of teams, mirroring JSONDataGrandArenaBattleUnits with its own
			/// nested types.
			/// </summary>
			public List<JSONDataGrandArenaWavesPvpTeams> teams;

			public JSONDataGrandArenaWavesPvp () {
			}

			/// <summary>
			/// Null for {}, leaving a null entry in JSONData.grandArenaWavesPvp.
			/// </summary>
			public static JSONDataGrandArenaWavesPvp Parse (JSONObject json) { 
				if (ApiArrowCaveOffenseStartReceive.IsEmptyObject (json)) {
					return null;
				} else {
					JSONDataGrandArenaWavesPvp obj = new JSONDataGrandArenaWavesPvp ();
					obj.Read (json);
           			return obj;
				}
			}

			/// <summary>
			/// Each team element goes through the team Parse; {} elements become null entries.
			/// </summary>
			public void Read (JSONObject json) {
				teams = new List<JSONDataGrandArenaWavesPvpTeams>();
				var teamsArray = json ["teams"].Array;
				foreach (var item in teamsArray) {
					teams.Add (JSONDataGrandArenaWavesPvpTeams.Parse (item.Obj));
				}
			}

			/// <summary>
			/// teams must be non-null. Null teams are written as {}.
			/// </summary>
			public JSONObject ToJSONObject () {
				JSONObject json = new JSONObject ();
				json ["teams"] = new JSONArray ();
				foreach (var item in teams) {
					json ["teams"].Array.Add(item != null ? item.ToJSONObject() : new JSONObject ());
				}
				return json;
			}
		}

		/**
		 * JSONDataGrandArenaWavesPvpTeams
		 */
		public class JSONDataGrandArenaWavesPvpTeams : ApiArrowInterface
		{
			/// <summary>
			/// Entries are null where the source unit was {}.
			/// </summary>
			public List<JSONDataGrandArenaWavesPvpTeamsUnits> units;

			public JSONDataGrandArenaWavesPvpTeams () {
			}

			/// <summary>
			/// Null when the team object has no keys.
			/// </summary>
			public static JSONDataGrandArenaWavesPvpTeams Parse (JSONObject json) { 
				if (ApiArrowCaveOffenseStartReceive.IsEmptyObject (json)) {
					return null;
				} else {
					JSONDataGrandArenaWavesPvpTeams obj = new JSONDataGrandArenaWavesPvpTeams ();
					obj.Read (json);
           			return obj;
				}
			}

			/// <summary>
			/// Replaces units with a new list built in source order.
			/// </summary>
			public void Read (JSONObject json) {
				units = new List<JSONDataGrandArenaWavesPvpTeamsUnits>();
				var unitsArray = json ["units"].Array;
				foreach (var item in unitsArray) {
					units.Add (JSONDataGrandArenaWavesPvpTeamsUnits.Parse (item.Obj));
				}
			}

			/// <summary>
			/// Null units become {}, so the array length matches the list count.
			/// </summary>
			public JSONObject ToJSONObject () {
				JSONObject json = new JSONObject ();
				json ["units"] = new JSONArray ();
				foreach (var item in units) {
					json ["units"].Array.Add(item != null ? item.ToJSONObject() : new JSONObject ());
				}
				return json;
			}
		}

		/**
		 * JSONDataGrandArenaWavesPvpTeamsUnits
		 */
		public class JSONDataGrandArenaWavesPvpTeamsUnits : ApiArrowInterface
		{
			/// <summary>
			/// Same field set as the grand arena battle units, including battlePower, with its own
			/// skill parameter type.
			/// </summary>
			public int id;
			public int level;
			public int evolveLv;
			public int promoteLv;
			public int orderNo;
			public int hitPointRate;
			public int skillPoint;
			public int recoverNum;
			public List<int> grownParams;
			public JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams skillParams;
			public int battlePower;

			public JSONDataGrandArenaWavesPvpTeamsUnits () {
			}

			/// <summary>
			/// Null for {}. Otherwise all eleven keys are read.
			/// </summary>
			public static JSONDataGrandArenaWavesPvpTeamsUnits Parse (JSONObject json) { 
				if (ApiArrowCaveOffenseStartReceive.IsEmptyObject (json)) {
					return null;
				} else {
					JSONDataGrandArenaWavesPvpTeamsUnits obj = new JSONDataGrandArenaWavesPvpTeamsUnits ();
					obj.Read (json);
           			return obj;
				}
			}

			/// <summary>
			/// Reads in the same order as the other unit types; a non-numeric string in any int
			/// field throws FormatException.
			/// </summary>
			public void Read (JSONObject json) {
				this.id = ApiArrowCaveOffenseStartReceive.CastInt (json ["id"]);
				this.level = ApiArrowCaveOffenseStartReceive.CastInt (json ["level"]);
				this.evolveLv = ApiArrowCaveOffenseStartReceive.CastInt (json ["evolveLv"]);
				this.promoteLv = ApiArrowCaveOffenseStartReceive.CastInt (json ["promoteLv"]);
				this.orderNo = ApiArrowCaveOffenseStartReceive.CastInt (json ["orderNo"]);
				this.hitPointRate = ApiArrowCaveOffenseStartReceive.CastInt (json ["hitPointRate"]);
				this.skillPoint = ApiArrowCaveOffenseStartReceive.CastInt (json ["skillPoint"]);
				this.recoverNum = ApiArrowCaveOffenseStartReceive.CastInt (json ["recoverNum"]);
				grownParams = new List<int>();
				var grownParamsArray = json ["grownParams"].Array;
				foreach (var item in grownParamsArray) {
					grownParams.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				// A skillParams of {} leaves the field null.
				skillParams = JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams.Parse (json ["skillParams"].Obj);
				this.battlePower = ApiArrowCaveOffenseStartReceive.CastInt (json ["battlePower"]);
			}

			/// <summary>
			/// Every int is emitted as a JSON number, and a null skillParams becomes {}.
			/// </summary>
			public JSONObject ToJSONObject () {
				JSONObject json = new JSONObject ();
				json ["id"] = this.id;
				json ["level"] = this.level;
				json ["evolveLv"] = this.evolveLv;
				json ["promoteLv"] = this.promoteLv;
				json ["orderNo"] = this.orderNo;
				json ["hitPointRate"] = this.hitPointRate;
				json ["skillPoint"] = this.skillPoint;
				json ["recoverNum"] = this.recoverNum;
				json ["grownParams"] = new JSONArray ();
				foreach (var item in grownParams) {
					json ["grownParams"].Array.Add(item);
				}
				json ["skillParams"] = this.skillParams != null ? this.skillParams.ToJSONObject() : new JSONObject ();
				json ["battlePower"] = this.battlePower;
				return json;
			}
		}

		/**
		 * JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams
		 */
		public class JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams : ApiArrowInterface
		{
			/// <summary>
			/// Five integer lists read from the keys of the same names.
			/// </summary>
			public List<int> attack;
			public List<int> active;
			public List<int> passive0001;
			public List<int> passive0002;
			public List<int> passive0003;

			public JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams () {
			}

			/// <summary>
			/// Only a keyless object yields null; five empty arrays still give an instance.
			/// </summary>
			public static JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams Parse (JSONObject json) { 
				if (ApiArrowCaveOffenseStartReceive.IsEmptyObject (json)) {
					return null;
				} else {
					JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams obj = new JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams ();
					obj.Read (json);
           			return obj;
				}
			}

			/// <summary>
			/// Each element passes through CastInt, so ["7", 8.2] becomes [7, 8].
			/// </summary>
			public void Read (JSONObject json) {
				attack = new List<int>();
				var attackArray = json ["attack"].Array;
				foreach (var item in attackArray) {
					attack.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				active = new List<int>();
				var activeArray = json ["active"].Array;
				foreach (var item in activeArray) {
					active.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				passive0001 = new List<int>();
				var passive0001Array = json ["passive0001"].Array;
				foreach (var item in passive0001Array) {
					passive0001.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				passive0002 = new List<int>();
				var passive0002Array = json ["passive0002"].Array;
				foreach (var item in passive0002Array) {
					passive0002.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
				passive0003 = new List<int>();
				var passive0003Array = json ["passive0003"].Array;
				foreach (var item in passive0003Array) {
					passive0003.Add (ApiArrowCaveOffenseStartReceive.CastInt (item));
				}
			}

			/// <summary>
			/// Each list must be non-null, and each is written under its own key.
			/// </summary>
			public JSONObject ToJSONObject () {
				JSONObject json = new JSONObject ();
				json ["attack"] = new JSONArray ();
				foreach (var item in attack) {
					json ["attack"].Array.Add(item);
				}
				json ["active"] = new JSONArray ();
				foreach (var item in active) {
					json ["active"].Array.Add(item);
				}
				json ["passive0001"] = new JSONArray ();
				foreach (var item in passive0001) {
					json ["passive0001"].Array.Add(item);
				}
				json ["passive0002"] = new JSONArray ();
				foreach (var item in passive0002) {
					json ["passive0002"].Array.Add(item);
				}
				json ["passive0003"] = new JSONArray ();
				foreach (var item in passive0003) {
					json ["passive0003"].Array.Add(item);
				}
				return json;
			}
		}

		/**
		 * JSONDataBonusItems
		 */
		public class JSONDataBonusItems : ApiArrowInterface
		{
			/// <summary>
			/// id and num are plain integers with no range check.
			/// </summary>
			public int id;
			public int num;

			public JSONDataBonusItems () {
			}

			/// <summary>
			/// Null for {}, giving a null entry in JSONData.bonusItems at that position.
			/// </summary>
			public static JSONDataBonusItems Parse (JSONObject json) { 
				if (ApiArrowCaveOffenseStartReceive.IsEmptyObject (json)) {
					return null;
				} else {
					JSONDataBonusItems obj = new JSONDataBonusItems ();
					obj.Read (json);
           			return obj;
				}
			}

			/// <summary>
			/// Both keys accept a JSON number or a numeric string through CastInt.
			/// </summary>
			public void Read (JSONObject json) {
				this.id = ApiArrowCaveOffenseStartReceive.CastInt (json ["id"]);
				this.num = ApiArrowCaveOffenseStartReceive.CastInt (json ["num"]);
			}

			/// <summary>
			/// Both values are written back as JSON numbers.
			/// </summary>
			public JSONObject ToJSONObject () {
				JSONObject json = new JSONObject ();
				json ["id"] = this.id;
				json ["num"] = this.num;
				return json;
			}
		}
	}
}
