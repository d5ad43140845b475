/*
 * Converts a response made of rentalMax and a units array between Boomlagoon JSON and typed
 * objects. JSONData reads rentalMax with CastInt and hands each units element to
 * JSONDataUnits.Parse, whose Read fills one unit's integer fields. ToJSONObject on both classes
 * reverses this: it writes the numbers and rebuilds the array. Text enters through
 * DeserializeString. After that, ParseString yields a list of JSONData and ParseStringOne yields a
 * single one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowGuildGetMyLendUnitListReceive
	{
		public class JSONData : ApiArrowInterface
		{
			public int rentalMax;  
			public List<JSONDataUnits> units;  
			
			public JSONData()
			{
			}
			public static JSONData Parse(JSONObject json)
			{
   			if (!IsEmptyObject(json))
			  {
					JSONData data = new JSONData();
					data.Read(json);
					return data;
				}
				else
				{
					return null;
				}
			}
			public void Read(JSONObject json)
			{
				rentalMax = CastInt(json["rentalMax"]);
				// The list is recreated on every Read, so an instance read twice holds only the
				// units from the second array.
				units = new List<JSONDataUnits>();
				foreach(JSONValue value in json["units"].Array)
				{
					// Empty unit objects are added as null entries, so units can contain nulls at
					// their original positions.
					units.Add(JSONDataUnits.Parse(value.Obj));
				}
			}
			public JSONObject ToJSONObject()
			{
				var result = new JSONObject();
				result["rentalMax"] = (double)rentalMax;
				result["units"] = new JSONArray();
				// Units are written in list order, so the array keeps the order it had when it was
				// read.
				foreach(var data in units)
				{
					result["units"].Array.Add(data.ToJSONObject());
				}
				return result;
			}
		}
		public class JSONDataUnits : ApiArrowInterface
		{
			public int id;  
			public int level;  
			public int evolveLv;  
			public int promoteLv;  
			public int progressTime;  
			public int rewardMoney;  
			
			public JSONDataUnits()
			{
			}
			public static JSONDataUnits Parse(JSONObject json)
			{
   			if (!IsEmptyObject(json))
			  {
					JSONDataUnits data = new JSONDataUnits();
					data.Read(json);
					return data;
				}
				else
				{
					return null;
				}
			}
			public void Read(JSONObject json)
			{
				id = CastInt(json["id"]);
				level = CastInt(json["level"]);
				evolveLv = CastInt(json["evolveLv"]);
				promoteLv = CastInt(json["promoteLv"]);
				// progressTime is kept as a plain int through CastInt and is not converted to a
				// DateTime.
				progressTime = CastInt(json["progressTime"]);
				rewardMoney = CastInt(json["rewardMoney"]);
			}
			public JSONObject ToJSONObject()
			{
				var result = new JSONObject();
				result["id"] = (double)id;
				result["level"] = (double)level;
				result["evolveLv"] = (double)evolveLv;
				result["promoteLv"] = (double)promoteLv;
				result["progressTime"] = (double)progressTime;
				result["rewardMoney"] = (double)rewardMoney;
				return result;
			}
		}
		
		public List<JSONData> m_data;
		public ApiArrowGuildGetMyLendUnitListReceive()
		{
		}
		
		public List<JSONData> Data
		{
			get	{ return m_data; }
		}
		
		// 文字列から生成
		public void ParseString(string jsonString)
		{
			var json = (JSONArray)DeserializeString(jsonString);
			Parse(json);
			return;
		}
		public void Parse(JSONArray json)
		{
			// Each element of the outer array becomes one JSONData, or null for an empty object.
			m_data = new List<JSONData>();
  		foreach(JSONValue value in json)
  		{
				var data = JSONData.Parse(value.Obj);
				m_data.Add(data);
    	}
    	return;
		}
		
		
		// 文字列から生成
		public static JSONData ParseStringOne(string jsonString)
		{
			// The text must be an object, such as {"rentalMax":3,"units":[]}; a leading '[' makes
			// this cast fail.
			var json = (JSONObject)DeserializeString(jsonString);
			return ParseOne(json);
		}
		// JSONObjectから生成
		public static JSONData ParseOne(JSONObject value)
		{
			var data = JSONData.Parse(value);
			return data;
		}
		
		static bool IsEmptyObject(JSONValue value)
		{
#pragma warning disable 0162
			if(value.Type == JSONValueType.Object)
			{
				JSONObject json = value.Obj;
				return 0 == json.Take(1).Count();
			}
			else if(value.Type == JSONValueType.Array)
			{
				JSONArray json = value.Array;
				return 0 == json.Length;
			}
			return false;
#pragma warning restore
		}
		
		static int CastInt(JSONValue json)
		{
			// Fractional numbers are truncated toward zero, so 5.9 gives 5 and -5.9 gives -5.
			// Numeric strings go through int.Parse instead.
			return json.Str == null ? (int)json.Number : int.Parse(json.Str);
		}
		static long CastLong(JSONValue json)
		{
			return json.Str == null ? (long)json.Number : long.Parse(json.Str);
		}
		static DateTime StringToDateTime(JSONValue json)
		{
			return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
		}
		
		static object DeserializeString(string jsonString)
		{
#pragma warning disable 0219
			jsonString = jsonString.TrimStart();
			// Only the first character after leading whitespace decides the parser: " [1]" becomes
			// an array, and anything else goes to the object parser.
			if(jsonString[0] == '[')
			{
				JSONArray json = JSONArray.Parse(jsonString);
				return json;
			}
			else
			{
				JSONObject json = JSONObject.Parse(jsonString);
				return json;
			}
#pragma warning restore
		}
	}
}
