/*
 * Reads JSON records whose "list" array holds entries with integer id, goal and clearNum fields,
 * and writes them back in the same shape. Text passes through DeserializeString to Parse or
 * ParseOne. From there JSONData.Read walks "list" and hands each element to JSONDataList.Parse,
 * which reads the three integers with CastInt. The ToJSONObject methods rebuild the same keys, so
 * a parsed record serializes back to matching JSON.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.Networking;
using System.Linq;
using Dalmeria;

namespace Dalmeria.Arrow.Utility.Json {
	public class ApiArrowRewardDailyReceive {
		
		public List<JSONData> m_data;
		
		public ApiArrowRewardDailyReceive() {
		}
		
		public List<JSONData> Data { get { return this.m_data; } }
		
		public void ParseString(string jsonString) {
			// The trimmed text must start with '[' for the JSONArray cast to hold.
			var jsonArr = (JSONArray)DeserializeString( jsonString );
			this.Parse( jsonArr );
		}
		
		public void Parse(JSONArray json) {
			// The list is rebuilt on every call, and an empty object in the array becomes a null
			// entry.
			this.m_data = new List<JSONData>();
			foreach (JSONValue item in json) {
				JSONData data = JSONData.Parse(item.Obj);
				this.m_data.Add(data);
			}
		}

		public static JSONData ParseStringOne(string jsonString) {
			var json = (JSONObject)DeserializeString( jsonString );
			return ParseOne( json );
		}

		public static JSONData ParseOne(JSONObject value) {
			JSONData data = JSONData.Parse(value);
			return data;
		}
	
		
		static bool IsEmptyObject(JSONValue value) {
			if( value.Type == JSONValueType.Object ){
				var obj = value.Obj;
				// Only the first member is requested, so a large object is not fully enumerated
				// just to test emptiness.
				return 0 == obj.Take(1).Count();

			}else if( value.Type == JSONValueType.Array ){
				var arr = value.Array;
				return 0 == arr.Length;
			}else{
				return false;
			}
		}
		
		static int CastInt(JSONValue json) {
			var value = json;
			// A string such as "12" goes through int.Parse, and a plain number is cast, dropping
			// any fraction.
			return value.Str != null ? int.Parse( value.Str ) : (int)value.Number;
		}
		
		static long CastLong(JSONValue json) {
			var value = json;
			return value.Str != null ? long.Parse( value.Str ) : (long)value.Number;
		}
		
		static DateTime StringToDateTime(JSONValue json) {
			// Adds the value as seconds to the Unix epoch in UTC, so 3600 yields one hour past the
			// epoch.
			DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
			return date;
		}

		
		static object DeserializeString(string jsonString){
			jsonString = jsonString.TrimStart();
			// Empty or all-whitespace text has no character at index 0.
			if( jsonString[0] == '[' ){
				return JSONArray.Parse(jsonString);
			}else{
				return JSONObject.Parse(jsonString);
			}
		}
		
		
		public class JSONData : ApiArrowInterface {
		
			public List<JSONDataList> list;
			
			public JSONData() {
				
			}
			
			public static JSONData Parse(JSONObject json) {
				// A top-level "{}" yields null rather than a record with an empty list.
				if( !IsEmptyObject(json) ){
					JSONData data = new JSONData();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			
			public void Read(JSONObject json) {
				this.list = new List<JSONDataList>();
				// "list" must exist as an array; an empty element in it is stored as null, so the
				// list length always matches the array.
				foreach (JSONValue item in json["list"].Array) {
					this.list.Add( JSONDataList.Parse(item.Obj) );
				}
			}
			
			public JSONObject ToJSONObject() {
				var obj = new JSONObject();
				obj["list"] = new JSONArray();
				foreach (JSONDataList item in this.list) {
					// Appends each entry's own object, in list order, so the output array keeps
					// the parsed order.
					obj["list"].Array.Add( item.ToJSONObject() );
				}
				return obj;
			}
			
		}
		
		
		public class JSONDataList : ApiArrowInterface {
		
			public int id;
			public int goal;
			public int clearNum;
			
			public JSONDataList() {
				
			}
			
			public static JSONDataList Parse(JSONObject json) {
				if( !IsEmptyObject(json) ){
					JSONDataList data = new JSONDataList();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			
			public void Read(JSONObject json) {
				// All three keys must be present, and each may be a numeric string or a number.
				id = ApiArrowRewardDailyReceive.CastInt( json["id"] );
				goal = ApiArrowRewardDailyReceive.CastInt( json["goal"] );
				clearNum = ApiArrowRewardDailyReceive.CastInt( json["clearNum"] );
			}
			
			public JSONObject ToJSONObject() {
				var obj = new JSONObject();
				obj["id"] = id;
				obj["goal"] = goal;
				obj["clearNum"] = clearNum;
				return obj;
			}
			
		}
		
		
	}
	
}
