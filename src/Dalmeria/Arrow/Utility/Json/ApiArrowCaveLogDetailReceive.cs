/*
 * Reads log detail records into typed objects and writes them back as Boomlagoon JSON objects.
 * Text goes through DeserializeString to Parse for a list or ParseOne for one entry. Each JSONData
 * fills a logDetails list, and each detail holds a win value plus one attack side and one defense
 * side. Each side holds avatar, level, name and a list of units with seven integer stats. Every
 * level has a static Parse that returns null for an empty object and otherwise calls Read, and a
 * ToJSONObject that writes the same keys back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowCaveLogDetailReceive
	{
		//*** field ***
		public List<JSONData> m_data;
		
		//*** constructor ***
		public ApiArrowCaveLogDetailReceive ()
		{
		}
		
		//*** property ***
		public List<JSONData> Data
		{
			// Null before Parse runs; afterwards the list Parse built, handed out as the same
			// object.
			get { return this.m_data; }
		}
		
		//*** function ***
		public void ParseString (string jsonString)
		{
			// Needs array text; object text throws InvalidCastException at this cast.
			JSONArray json = (JSONArray)DeserializeString (jsonString);
			Parse (json);
		}
		public void Parse (JSONArray json)
		{
			m_data = new List<JSONData>();
			
			foreach (JSONValue value in json)
			{
				// An empty element object becomes a null entry that stays in the list.
				JSONData item = JSONData.Parse (value.Obj);
				m_data.Add (item);
			}
		}
		
		public static JSONData ParseStringOne(string jsonString)
		{
			JSONObject json = (JSONObject)DeserializeString (jsonString);
			return ParseOne(json);
		}
		public static JSONData ParseOne(JSONObject value)
		{
			JSONData item = JSONData.Parse (value);
			return item;
		}
		
		private static bool IsEmptyObject(JSONValue value)
		{
			// Only objects and arrays can be empty; any other value type returns false, so Parse
			// goes on to Read it.
			if (value.Type == JSONValueType.Object)
			{
				JSONObject obj = value.Obj;
				// https://code.google.com/p/boomlagoon/source/browse/Unity/Plugins/Boomlagoon/JSON.cs?spec=svn1ff813a5e5feb3685705864031645695ee3e3708&r=1ff813a5e5feb3685705864031645695ee3e3708#133
				return 0 == obj.Take(1).Count();
			}
			else if (value.Type == JSONValueType.Array)
			{
				JSONArray arr = value.Array;
				return 0 == arr.Length;
			}
			return false;
		}
		
		private static int CastInt(JSONValue json)
		{
			// Numeric strings use int.Parse; JSON numbers are cast, which drops the fraction, so
			// 2.5 reads as 2.
			if (null != json.Str) { return int.Parse(json.Str); }
			else { return (int)json.Number; }
		}
		private static long CastLong(JSONValue json)
		{
			if (null != json.Str) { return long.Parse(json.Str); }
			else { return (long)json.Number; }
		}
		private static DateTime StringToDateTime(JSONValue json)
		{
			// Whole seconds after the Unix epoch in UTC; 60 gives the epoch plus one minute.
			DateTime result = new DateTime(1970,1,1, 0,0,0, DateTimeKind.Utc).AddSeconds(CastLong(json));
			return result;
		}
		
		private static object DeserializeString (string jsonString)
		{
			jsonString = jsonString.TrimStart();
			
			// An empty or all-blank string throws IndexOutOfRangeException at this index.
			if (jsonString[0] == '[')
			{
				JSONArray json = JSONArray.Parse (jsonString);
				return json;
			}
			else
			{
				JSONObject json = JSONObject.Parse (jsonString);
				return json;
			}
		}


		public class JSONData : ApiArrowInterface
		{
			/// <summary>
			/// Rebuilt by every Read call from the "logDetails" array, in array order.
			/// </summary>
			public List<JSONDataLogDetails> logDetails;// param
			
			//*** constructor ***
			public JSONData ()
			{
			}
			
			//*** function ***
			public static JSONData Parse (JSONObject json)
			{
				if (false == IsEmptyObject(json))
				{
					JSONData instance = new JSONData();
					instance.Read (json);
					return instance;
				}
				return null;
			}
			public void Read (JSONObject json)
			{
				this.logDetails = new List<JSONDataLogDetails>();
				// The "logDetails" key must hold an array; each element goes through
				// JSONDataLogDetails.Parse, so empty elements become null entries.
				foreach (var item in json["logDetails"].Array)
				{
					this.logDetails.Add (JSONDataLogDetails.Parse (item.Obj));
				}
			}
			
			public JSONObject ToJSONObject ()
			{
				JSONObject json = new JSONObject();
				json["logDetails"] = new JSONArray();
				// Needs logDetails non-null with no null entries, because each entry's
				// ToJSONObject is called; the output keeps list order.
				foreach (var item in logDetails)
				{
					json["logDetails"].Array.Add (item.ToJSONObject());
				}
				return json;
			}
		}
		/// <summary>
		/// One log record: win goes through CastInt, and the attack and defense objects each go
		/// through their own Parse.
		/// </summary>
		public class JSONDataLogDetails : ApiArrowInterface
		{
			public int win;// param
			public JSONDataLogDetailsAttack attack;// param
			public JSONDataLogDetailsDefense defense;// param
			
			//*** constructor ***
			public JSONDataLogDetails ()
			{
			}
			
			//*** function ***
			public static JSONDataLogDetails Parse (JSONObject json)
			{
				if (false == IsEmptyObject(json))
				{
					JSONDataLogDetails instance = new JSONDataLogDetails();
					instance.Read (json);
					return instance;
				}
				return null;
			}
			public void Read (JSONObject json)
			{
				this.win = CastInt(json["win"]);
			// An empty attack or defense object leaves that field null, and ToJSONObject needs
			// both to be non-null.
			this.attack = JSONDataLogDetailsAttack.Parse (json["attack"].Obj);
			this.defense = JSONDataLogDetailsDefense.Parse (json["defense"].Obj);
			}
			
			public JSONObject ToJSONObject ()
			{
				JSONObject json = new JSONObject();
				// win is written as a number even if it was read from a numeric string, so "1"
				// comes back out as 1.
				json["win"] = (JSONValue)win;
				json["attack"] = (JSONValue)attack.ToJSONObject();
				json["defense"] = (JSONValue)defense.ToJSONObject();
				return json;
			}
		}
		/// <summary>
		/// One side of a record; units keep the order of the "units" array.
		/// </summary>
		public class JSONDataLogDetailsAttack : ApiArrowInterface
		{
			public int avatar;// param
			public int level;// param
			public string name;// param
			public List<JSONDataLogDetailsAttackUnits> units;// param
			
			//*** constructor ***
			public JSONDataLogDetailsAttack ()
			{
			}
			
			//*** function ***
			public static JSONDataLogDetailsAttack Parse (JSONObject json)
			{
				if (false == IsEmptyObject(json))
				{
					JSONDataLogDetailsAttack instance = new JSONDataLogDetailsAttack();
					instance.Read (json);
					return instance;
				}
				return null;
			}
			public void Read (JSONObject json)
			{
				this.avatar = CastInt(json["avatar"]);
			this.level = CastInt(json["level"]);
			// name is taken straight from Str and is not passed through any cast.
			this.name = json["name"].Str;
			this.units = new List<JSONDataLogDetailsAttackUnits>();
			// The "units" key must hold an array; an empty unit object gives a null entry, which
			// ToJSONObject below cannot write.
			foreach (var item in json["units"].Array)
			{
				this.units.Add (JSONDataLogDetailsAttackUnits.Parse (item.Obj));
			}
			}
			
			public JSONObject ToJSONObject ()
			{
				JSONObject json = new JSONObject();
				json["avatar"] = (JSONValue)avatar;
				json["level"] = (JSONValue)level;
				json["name"] = (JSONValue)name;
				json["units"] = new JSONArray();
				foreach (var item in units)
				{
					json["units"].Array.Add (item.ToJSONObject());
				}
				return json;
			}
		}
		/// <summary>
		/// Seven integer stats of one attacking unit; Read and ToJSONObject use the same keys, so a
		/// write followed by a read gives the same values.
		/// </summary>
		public class JSONDataLogDetailsAttackUnits : ApiArrowInterface
		{
			public int id;// param
			public int level;// param
			public int evolveLv;// param
			public int promoteLv;// param
			public int orderNo;// param
			public int hitPointRate;// param
			public int skillPoint;// param
			
			//*** constructor ***
			public JSONDataLogDetailsAttackUnits ()
			{
			}
			
			//*** function ***
			public static JSONDataLogDetailsAttackUnits Parse (JSONObject json)
			{
				if (false == IsEmptyObject(json))
				{
					JSONDataLogDetailsAttackUnits instance = new JSONDataLogDetailsAttackUnits();
					instance.Read (json);
					return instance;
				}
				return null;
			}
			public void Read (JSONObject json)
			{
				// Each stat accepts a number or a numeric string; a stored 4.7 reads as 4.
				this.id = CastInt(json["id"]);
			this.level = CastInt(json["level"]);
			this.evolveLv = CastInt(json["evolveLv"]);
			this.promoteLv = CastInt(json["promoteLv"]);
			this.orderNo = CastInt(json["orderNo"]);
			this.hitPointRate = CastInt(json["hitPointRate"]);
			this.skillPoint = CastInt(json["skillPoint"]);
			}
			
			public JSONObject ToJSONObject ()
			{
				JSONObject json = new JSONObject();
				json["id"] = (JSONValue)id;
				json["level"] = (JSONValue)level;
				json["evolveLv"] = (JSONValue)evolveLv;
				json["promoteLv"] = (JSONValue)promoteLv;
				json["orderNo"] = (JSONValue)orderNo;
				json["hitPointRate"] = (JSONValue)hitPointRate;
				json["skillPoint"] = (JSONValue)skillPoint;
				return json;
			}
		}
		/// <summary>
		/// Built like JSONDataLogDetailsAttack, with the same keys, nulls and ordering rules.
		/// </summary>
		public class JSONDataLogDetailsDefense : ApiArrowInterface
		{
			public int avatar;// param
			public int level;// param
			public string name;// param
			public List<JSONDataLogDetailsDefenseUnits> units;// param
			
			//*** constructor ***
			public JSONDataLogDetailsDefense ()
			{
			}
			
			//*** function ***
			public static JSONDataLogDetailsDefense Parse (JSONObject json)
			{
				if (false == IsEmptyObject(json))
				{
					JSONDataLogDetailsDefense instance = new JSONDataLogDetailsDefense();
					instance.Read (json);
					return instance;
				}
				return null;
			}
			public void Read (JSONObject json)
			{
				this.avatar = CastInt(json["avatar"]);
			this.level = CastInt(json["level"]);
			this.name = json["name"].Str;
			this.units = new List<JSONDataLogDetailsDefenseUnits>();
			// Read in array order; empty unit objects become null entries.
			foreach (var item in json["units"].Array)
			{
				this.units.Add (JSONDataLogDetailsDefenseUnits.Parse (item.Obj));
			}
			}
			
			public JSONObject ToJSONObject ()
			{
				JSONObject json = new JSONObject();
				json["avatar"] = (JSONValue)avatar;
				json["level"] = (JSONValue)level;
				json["name"] = (JSONValue)name;
				json["units"] = new JSONArray();
				foreach (var item in units)
				{
					json["units"].Array.Add (item.ToJSONObject());
				}
				return json;
			}
		}
		/// <summary>
		/// Same seven integer stats and the same CastInt reading as the attacking units, kept as a
		/// separate type for the defense side.
		/// </summary>
		public class JSONDataLogDetailsDefenseUnits : ApiArrowInterface
		{
			public int id;// param
			public int level;// param
			public int evolveLv;// param
			public int promoteLv;// param
			public int orderNo;// param
			public int hitPointRate;// param
			public int skillPoint;// param
			
			//*** constructor ***
			public JSONDataLogDetailsDefenseUnits ()
			{
			}
			
			//*** function ***
			public static JSONDataLogDetailsDefenseUnits Parse (JSONObject json)
			{
				if (false == IsEmptyObject(json))
				{
					JSONDataLogDetailsDefenseUnits instance = new JSONDataLogDetailsDefenseUnits();
					instance.Read (json);
					return instance;
				}
				return null;
			}
			public void Read (JSONObject json)
			{
				this.id = CastInt(json["id"]);
			this.level = CastInt(json["level"]);
			this.evolveLv = CastInt(json["evolveLv"]);
			this.promoteLv = CastInt(json["promoteLv"]);
			this.orderNo = CastInt(json["orderNo"]);
			this.hitPointRate = CastInt(json["hitPointRate"]);
			this.skillPoint = CastInt(json["skillPoint"]);
			}
			
			public JSONObject ToJSONObject ()
			{
				// All seven values are written as JSON numbers under the same keys that Read uses.
				JSONObject json = new JSONObject();
				json["id"] = (JSONValue)id;
				json["level"] = (JSONValue)level;
				json["evolveLv"] = (JSONValue)evolveLv;
				json["promoteLv"] = (JSONValue)promoteLv;
				json["orderNo"] = (JSONValue)orderNo;
				json["hitPointRate"] = (JSONValue)hitPointRate;
				json["skillPoint"] = (JSONValue)skillPoint;
				return json;
			}
		}
	}
}
