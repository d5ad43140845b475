/*
 * Converts crusade-end JSON between text, Boomlagoon JSON trees and plain objects, in both
 * directions. ParseString and ParseStringOne hand the text to DeserializeString, which picks array
 * or object from the first non-blank character; Parse fills m_data with one JSONData per array
 * element, and ParseOne builds a single one. Each JSONData holds a transaction id and two lists of
 * unit records, and each record class has a static Parse that returns null for an empty object and
 * otherwise calls Read. ToJSONObject walks the same shape back into a JSONObject, writing every
 * number as a double.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;
using System;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowCrusadeEndSend
	{
		public List<JSONData> m_data;
		
		public ApiArrowCrusadeEndSend()
		{
		}
		
		public List<JSONData> Data
		{
			get { return m_data; }
		}
		
		public void ParseString(string jsonString)
		{
			// Expects text whose first non-blank character is '['; a single object belongs in
			// ParseStringOne.
			JSONArray json = (JSONArray)DeserializeString(jsonString);
			this.Parse(json);
		}
		
		public void Parse(JSONArray json)
		{
			// Replaces any earlier list, so each call keeps only the latest array. An element that
			// is an empty object parses to null and is still added, so m_data keeps one entry per
			// element, nulls included.
			m_data = new List<JSONData>();
			
			foreach (JSONValue value in json)
			{
				JSONData jsonData = JSONData.Parse(value.Obj);
				m_data.Add(jsonData);
			}	
		}
		
		public static JSONData ParseStringOne(string jsonString)
		{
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
				// Take(1).Count() is only ever 0 or 1, so this checks for at least one key without
				// enumerating the rest.
				return 0 == v.Take(1).Count();
			} 
			else if (value.Type == JSONValueType.Array)
			{
				var v = value.Array;
				return 0 == v.Length;
			}
			// Any other value type is never treated as empty.
			return false;
		}
		
		// intのキャスト
		// スマホからはintで送り、サーバからはStringで受け取ってる?
		private static int CastInt(JSONValue json)
		{
		    JSONValue v = json;
		    // A string such as "42" goes through Int32.Parse, and text that is not an integer
		    // throws FormatException; with no string, the double Number is cast, dropping any
		    // fraction, so 3.9 becomes 3.
		    return null == v.Str ? (int)v.Number : Int32.Parse(v.Str);
		}
		
		private static long CastLong(JSONValue json)
		{
		    JSONValue v = json;
		    // Same rule with Int64, used here for eUserId.
		    return null == v.Str ? (long)v.Number : Int64.Parse(v.Str);
		}	

		// sec
		private static DateTime StringToDateTime(JSONValue json)
		{
			// Reads the value as whole seconds since the Unix epoch in UTC, so 90 gives the epoch
			// plus one minute thirty seconds.
			var d = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			return d.AddSeconds(CastLong(json));
		}
		
		private static object DeserializeString(string jsonString)
		{
			// Leading whitespace is skipped so the test below sees '[' or '{'; empty or all-blank
			// text has no character at index 0 and throws IndexOutOfRangeException.
			jsonString = jsonString.TrimStart();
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
			public /*string*/ string transactionId;
			public List<JSONDataResultUnits> resultUnits;
			public List<JSONDataResultEnemyUnits> resultEnemyUnits;
			
			public JSONData() 
			{
			}
			
		    public static JSONData Parse(JSONObject json)
		    {
		    	if (IsEmptyObject(json)) return null; // 要素がなければ何もせず终了
		    	
		    	var data = new JSONData();
		    	data.Read(json);
		    	return data;
		    }	
		    
			public void Read(JSONObject json)
			{
				/* string */transactionId = json["transactionId"].Str;
				
				// Each list is rebuilt on every Read, and an empty object in the array adds a null
				// entry; ToJSONObject calls each entry's ToJSONObject, so it needs every entry
				// non-null.
				resultUnits = new List<JSONDataResultUnits>();
				foreach (JSONValue value in json["resultUnits"].Array)
				{
					resultUnits.Add(JSONDataResultUnits.Parse(value.Obj));
				}
				
				resultEnemyUnits = new List<JSONDataResultEnemyUnits>();
				foreach (JSONValue value in json["resultEnemyUnits"].Array)
				{
					resultEnemyUnits.Add(JSONDataResultEnemyUnits.Parse(value.Obj));
				}
			}

			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json["transactionId"] = transactionId;
				
				// The empty array is stored under its key first and then filled by reading it back
				// through that key.
				json["resultUnits"] = new JSONArray();
				foreach (var value in resultUnits)
				{
					json["resultUnits"].Array.Add(value.ToJSONObject());
				}
				
				json["resultEnemyUnits"] = new JSONArray();
				foreach (var value in resultEnemyUnits)
				{
					json["resultEnemyUnits"].Array.Add(value.ToJSONObject());
				}
				
				return json;
			}
		}	
	
		public class JSONDataResultUnits : ApiArrowInterface
		{
			public int id;
			public int hitPointRate;
			public int skillPoint;
			public int recoverNum;
			public long eUserId;
			public int eWorld;
			
			public JSONDataResultUnits() 
			{
			}
			
		    public static JSONDataResultUnits Parse(JSONObject json)
		    {
		    	if (IsEmptyObject(json)) return null; // 要素がなければ何もせず终了
		    	
		    	var data = new JSONDataResultUnits();
		    	data.Read(json);
		    	return data;
		    }	
		    
			public void Read(JSONObject json)
			{
				id = CastInt(json["id"]);
				hitPointRate = CastInt(json["hitPointRate"]);
				skillPoint = CastInt(json["skillPoint"]);
				recoverNum = CastInt(json["recoverNum"]);
				eUserId = CastLong(json["eUserId"]);
				eWorld = CastInt(json["eWorld"]);
			}

			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json["id"] = (double)id;
				json["hitPointRate"] = (double)hitPointRate;
				json["skillPoint"] = (double)skillPoint;
				json["recoverNum"] = (double)recoverNum;
				// A double holds every integer up to 2^53 exactly, so eUserId values in that range
				// come back unchanged through Read.
				json["eUserId"] = (double)eUserId;
				json["eWorld"] = (double)eWorld;
				return json;
			}
		}		
		
		public class JSONDataResultEnemyUnits : ApiArrowInterface
		{
			public int id;
			public int hitPointRate;
			public int skillPoint;
			public int recoverNum;
			
			public JSONDataResultEnemyUnits() 
			{
			}
			
		    public static JSONDataResultEnemyUnits Parse(JSONObject json)
		    {
		    	if (IsEmptyObject(json)) return null; // 要素がなければ何もせず terminate
		    	
		    	var data = new JSONDataResultEnemyUnits();
		    	data.Read(json);
		    	return data;
		    }	
		    
			public void Read(JSONObject json)
			{
				id = CastInt(json["id"]);
				hitPointRate = CastInt(json["hitPointRate"]);
				skillPoint = CastInt(json["skillPoint"]);
				recoverNum = CastInt(json["recoverNum"]);
			}

			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json["id"] = (double)id;
				json["hitPointRate"] = (double)hitPointRate;
				json["skillPoint"] = (double)skillPoint;
				json["recoverNum"] = (double)recoverNum;
				return json;
			}
		}		
	}	
}
