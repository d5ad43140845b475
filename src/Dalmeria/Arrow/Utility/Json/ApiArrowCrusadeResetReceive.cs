/*
 * Reads the crusade-reset response into a tree of plain objects and can write that tree back as a
 * JSONObject. Text enters through ParseString (an array of results) or ParseStringOne (a single
 * result), and DeserializeString chooses JSONArray or JSONObject from the first non-blank
 * character. Each JSONData holds one stage object, three record lists and five int fields. Every
 * nested class follows the same pattern: a static Parse that returns null for an empty object,
 * Read to fill fields, and ToJSONObject to rebuild the object. Integer fields accept either JSON
 * numbers or numeric strings through CastInt and CastLong, and are written back as doubles.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;
using System;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowCrusadeResetReceive
	{
		public List<JSONData> m_data;
		
		public ApiArrowCrusadeResetReceive()
		{
		}
		
		public List<JSONData> Data
		{
			get { return m_data; }
		}
		
		public void ParseString(string jsonString)
		{
			// Only array text fits this cast; a single object belongs in ParseStringOne.
			JSONArray json = (JSONArray)DeserializeString(jsonString);
			this.Parse(json);
		}
		
		public void Parse(JSONArray json)
		{
			// A fresh list on each call; elements that are empty objects become null entries, so
			// indexes still match the source array.
			m_data = new List<JSONData>();
			
			foreach (JSONValue value in json)
			{
				JSONData jsonData = JSONData.Parse(value.Obj);
				m_data.Add(jsonData);
			}	
		}
		
		public static JSONData ParseStringOne(string jsonString)
		{
			// Expects object text; a leading '[' makes DeserializeString return a JSONArray
			// instead.
			JSONObject json = (JSONObject)DeserializeString(jsonString);
			return ParseOne(json);
		}
		
		public static JSONData ParseOne(JSONObject value)
		{
			JSONData jsonData = JSONData.Parse(value);
			return jsonData;
		}
		
		// Object が空または{}ならtrue
		private static bool IsEmptyObject(JSONValue value)
		{
			if (value.Type == JSONValueType.Object)
			{
				var v = value.Obj;
				// Stops after the first key, so the test costs the same for any object size.
				return 0 == v.Take(1).Count();
			} 
			else if (value.Type == JSONValueType.Array)
			{
				var v = value.Array;
				return 0 == v.Length;
			}
			// Numbers, strings and other non-container values always count as non-empty.
			return false;
		}
		
		// intのキャスト
		// スマホからはintで送り、サーバからはStringで受け取ってる?
		private static int CastInt(JSONValue json)
		{
		    JSONValue v = json;
		    // Tries the string form first: "7" parses to 7 and "x" throws FormatException. With no
		    // string, it casts the double Number, truncating toward zero, so 2.5 becomes 2 and
		    // -2.5 becomes -2.
		    return null == v.Str ? (int)v.Number : Int32.Parse(v.Str);
		}
		
		private static long CastLong(JSONValue json)
		{
		    JSONValue v = json;
		    // The long variant, applied to battleId and eUserId; Int64.Parse throws
		    // OverflowException for text beyond the long range.
		    return null == v.Str ? (long)v.Number : Int64.Parse(v.Str);
		}	

		// sec
		private static DateTime StringToDateTime(JSONValue json)
		{
			var d = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			// Epoch seconds in UTC: 3600 gives one hour after the epoch.
			return d.AddSeconds(CastLong(json));
		}
		
		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart();
		 	// Whitespace is trimmed before this test; empty or blank text has no index 0 and
		 	// throws, and null text throws at TrimStart.
		 	if(jsonString[0] == '['){
				JSONArray jsonArrayData =  JSONArray.Parse(jsonString);
				return jsonArrayData;
			} else {
				JSONObject jsonObjectData =  JSONObject.Parse(jsonString);
				return jsonObjectData;
			}
		}

		// ----------- CLASS DEFINE -----------
		public class JSONData : ApiArrowInterface
		{
			public JSONDataCrusadeStages crusadeStages;
			public List<JSONDataUserUnits> userUnits;
			public List<JSONDataCrusadeReward> crusadeReward;
			public List<JSONDataLastUnits> lastUnits;
			public /*int*/ int resetNum;
			public /*int*/ int difficulty;
			public /*int*/ int rewardNo;
			public /*int*/ int reset;
			public /*int*/ int clear;
			
			public JSONData() 
			{
			}
			
		    public static JSONData Parse(JSONObject json)
		    {
		    	// Returns null for {} instead of an object with default fields, so Read only ever
		    	// sees an object with at least one key.
		    	if (IsEmptyObject(json)) return null; // 要素がなければ何もせず终了
		    	
		    	var data = new JSONData();
		    	data.Read(json);
		    	return data;
		    }	
		    
			public void Read(JSONObject json)
			{
				// An empty stage object leaves crusadeStages null, and ToJSONObject dereferences
				// it, so that path needs a non-empty object.
				crusadeStages = JSONDataCrusadeStages.Parse(json["crusadeStages"].Obj);
				
				// The three lists are rebuilt on every Read; each element goes through its class's
				// Parse, so an empty element adds null.
				userUnits = new List<JSONDataUserUnits>();
				foreach (JSONValue value in json["userUnits"].Array)
				{
					userUnits.Add(JSONDataUserUnits.Parse(value.Obj));
				}
				
				crusadeReward = new List<JSONDataCrusadeReward>();
				foreach (JSONValue value in json["crusadeReward"].Array)
				{
					crusadeReward.Add(JSONDataCrusadeReward.Parse(value.Obj));
				}
				
				lastUnits = new List<JSONDataLastUnits>();
				foreach (JSONValue value in json["lastUnits"].Array)
				{
					lastUnits.Add(JSONDataLastUnits.Parse(value.Obj));
				}
				
				/* int */resetNum = CastInt(json["resetNum"]);
				/* int */difficulty = CastInt(json["difficulty"]);
				/* int */rewardNo = CastInt(json["rewardNo"]);
				/* int */reset = CastInt(json["reset"]);
				/* int */clear = CastInt(json["clear"]);
			}

			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				// Requires Read to have run: crusadeStages and all lists are null on a new
				// instance, and every list entry must be non-null because each entry's
				// ToJSONObject is called.
				json["crusadeStages"] = crusadeStages.ToJSONObject();
				
				// Assigning the empty array first gives the following Array lookups under the same
				// key something to append to.
				json["userUnits"] = new JSONArray();
				foreach (var value in userUnits)
				{
					json["userUnits"].Array.Add(value.ToJSONObject());
				}
				
				json["crusadeReward"] = new JSONArray();
				foreach (var value in crusadeReward)
				{
					json["crusadeReward"].Array.Add(value.ToJSONObject());
				}
				
				json["lastUnits"] = new JSONArray();
				foreach (var value in lastUnits)
				{
					json["lastUnits"].Array.Add(value.ToJSONObject());
				}
				
				// Ints become doubles here; any int converts exactly, so Read gets back the same
				// values.
				json["resetNum"] = (double)resetNum;
				json["difficulty"] = (double)difficulty;
				json["rewardNo"] = (double)rewardNo;
				json["reset"] = (double)reset;
				json["clear"] = (double)clear;
				
				return json;
			}
		}	
	
		public class JSONDataCrusadeStages : ApiArrowInterface
		{
			public long battleId;
			public string name;
			public /*int*/ int avatar;
			public /*int*/ int level;
			public /*int*/ int power;
			public string guildName;
			public List<JSONDataCrusadeStagesWavesPvpStatus> wavesPvpStatus;
			
			public JSONDataCrusadeStages() 
			{
			}
			
		    public static JSONDataCrusadeStages Parse(JSONObject json)
		    {
		    	if (IsEmptyObject(json)) return null; // 要素がなければ何もせず terminate
		    	
		    	var data = new JSONDataCrusadeStages();
		    	data.Read(json);
		    	return data;
		    }	
		    
			public void Read(JSONObject json)
			{
				// battleId goes through CastLong and is written back as a double, which holds
				// integers exactly only up to 2^53.
				battleId = CastLong(json["battleId"]);
				// name and guildName are taken as Str with no conversion and written back as
				// strings.
				name = json["name"].Str;
				avatar = CastInt(json["avatar"]);
				level = CastInt(json["level"]);
				power = CastInt(json["power"]);
				guildName = json["guildName"].Str;
				// The nested list is rebuilt like the top-level ones, and entries for empty
				// objects are null.
				wavesPvpStatus = new List<JSONDataCrusadeStagesWavesPvpStatus>();
				foreach (JSONValue value in json["wavesPvpStatus"].Array)
				{
					wavesPvpStatus.Add(JSONDataCrusadeStagesWavesPvpStatus.Parse(value.Obj));
				}
			}

			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json["battleId"] = (double)battleId;
				json["name"] = name;
				json["avatar"] = (double)avatar;
				json["level"] = (double)level;
				json["power"] = (double)power;
				json["guildName"] = guildName;
				
				json["wavesPvpStatus"] = new JSONArray();
				foreach (var value in wavesPvpStatus)
				{
					json["wavesPvpStatus"].Array.Add(value.ToJSONObject());
				}
				
				return json;
			}
		}	
	
		public class JSONDataCrusadeStagesWavesPvpStatus : ApiArrowInterface
		{
			public /*int*/ int id;
			public /*int*/ int level;
			public /*int*/ int evolveLv;
			public /*int*/ int promoteLv;
			public /*int*/ int orderNo;
			
			public JSONDataCrusadeStagesWavesPvpStatus() 
			{
			}
			
		    public static JSONDataCrusadeStagesWavesPvpStatus Parse(JSONObject json)
		    {
		    	if (IsEmptyObject(json)) return null; // 要素がなければ何もせず terminate
		    	
		    	var data = new JSONDataCrusadeStagesWavesPvpStatus();
		    	data.Read(json);
		    	return data;
		    }	
		    
			public void Read(JSONObject json)
			{
				id = CastInt(json["id"]);
				level = CastInt(json["level"]);
				evolveLv = CastInt(json["evolveLv"]);
				promoteLv = CastInt(json["promoteLv"]);
				orderNo = CastInt(json["orderNo"]);
			}

			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json["id"] = (double)id;
				json["level"] = (double)level;
				json["evolveLv"] = (double)evolveLv;
				json["promoteLv"] = (double)promoteLv;
				json["orderNo"] = (double)orderNo;
				return json;
			}
		}		
		
		public class JSONDataUserUnits : ApiArrowInterface
		{
			public /*int*/ int id;
			public /*int*/ int hitPointRate;
			public /*int*/ int skillPoint;
			public /*int*/ int recoverNum;
			public /*int*/ int battlePower;
			
			public JSONDataUserUnits() 
			{
			}
			
		    public static JSONDataUserUnits Parse(JSONObject json)
		    {
		    	if (IsEmptyObject(json)) return null; // 要素がなければ何もせず terminate
		    	
		    	var data = new JSONDataUserUnits();
		    	data.Read(json);
		    	return data;
		    }	
		    
			public void Read(JSONObject json)
			{
				id = CastInt(json["id"]);
				hitPointRate = CastInt(json["hitPointRate"]);
				skillPoint = CastInt(json["skillPoint"]);
				recoverNum = CastInt(json["recoverNum"]);
				battlePower = CastInt(json["battlePower"]);
			}

			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json["id"] = (double)id;
				json["hitPointRate"] = (double)hitPointRate;
				json["skillPoint"] = (double)skillPoint;
				json["recoverNum"] = (double)recoverNum;
				json["battlePower"] = (double)battlePower;
				return json;
			}
		}		
		
		public class JSONDataCrusadeReward : ApiArrowInterface
		{
			public List<JSONDataCrusadeRewardItems> items;
			public /*int*/ int money;
			public /*int*/ int moneyCrusade;
			
			public JSONDataCrusadeReward() 
			{
			}
			
		    public static JSONDataCrusadeReward Parse(JSONObject json)
		    {
		    	if (IsEmptyObject(json)) return null; // 要素がなければ何もせず terminate
		    	
		    	var data = new JSONDataCrusadeReward();
		    	data.Read(json);
		    	return data;
		    }	
		    
			public void Read(JSONObject json)
			{
				// Each reward object nests its own items array, parsed with
				// JSONDataCrusadeRewardItems.Parse; an empty array gives an empty list, not null.
				items = new List<JSONDataCrusadeRewardItems>();
				foreach (JSONValue value in json["items"].Array)
				{
					items.Add(JSONDataCrusadeRewardItems.Parse(value.Obj));
				}
				money = CastInt(json["money"]);
				moneyCrusade = CastInt(json["moneyCrusade"]);
			}

			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json["items"] = new JSONArray();
				foreach (var value in items)
				{
					json["items"].Array.Add(value.ToJSONObject());
				}
				json["money"] = (double)money;
				json["moneyCrusade"] = (double)moneyCrusade;
				return json;
			}
		}		
		
		public class JSONDataCrusadeRewardItems : ApiArrowInterface
		{
			public /*int*/ int id;
			public /*int*/ int num;
			
			public JSONDataCrusadeRewardItems() 
			{
			}
			
		    public static JSONDataCrusadeRewardItems Parse(JSONObject json)
		    {
		    	if (IsEmptyObject(json)) return null; // 要素がなければ何もせず terminate
		    	
		    	var data = new JSONDataCrusadeRewardItems();
		    	data.Read(json);
		    	return data;
		    }	
		    
			public void Read(JSONObject json)
			{
				id = CastInt(json["id"]);
				num = CastInt(json["num"]);
			}

			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json["id"] = (double)id;
				json["num"] = (double)num;
				return json;
			}
		}		
		
		public class JSONDataLastUnits : ApiArrowInterface
		{
			public /*int*/ int id;
			public /*long*/ long eUserId;
			public /*int*/ int eWorld;
			
			public JSONDataLastUnits() 
			{
			}
			
		    public static JSONDataLastUnits Parse(JSONObject json)
		    {
		    	if (IsEmptyObject(json)) return null; // 要素がなければ何もせず terminate
		    	
		    	var data = new JSONDataLastUnits();
		    	data.Read(json);
		    	return data;
		    }	
		    
			public void Read(JSONObject json)
			{
				id = CastInt(json["id"]);
				// eUserId is the only long here; id and eWorld use CastInt.
				eUserId = CastLong(json["eUserId"]);
				eWorld = CastInt(json["eWorld"]);
			}

			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json["id"] = (double)id;
				// Cast to double for output, which is exact for any eUserId up to 2^53.
				json["eUserId"] = (double)eUserId;
				json["eWorld"] = (double)eWorld;
				return json;
			}
		}		
	}	
}
