/*
 * Reads JSON records that carry a month, a "list" of entries with itemId, itemNum, vipLevel and
 * day, and a "status" object with loginNum, reward and vipReward. Text goes through
 * DeserializeString to Parse or ParseOne. From there JSONData.Read fills month, builds the list
 * through JSONDataList.Parse and reads status through JSONDataStatus.Parse, all taking integers
 * via CastInt. Each ToJSONObject writes the same keys back, so parsing and then serializing
 * reproduces the shape.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.Networking;
using System.Linq;
using Dalmeria;

namespace Dalmeria.Arrow.Utility.Json {
	public class ApiArrowRewardLoginReceive {
		
		public List<JSONData> m_data;
		
		public ApiArrowRewardLoginReceive() {
		}
		
		public List<JSONData> Data { get { return this.m_data; } }
		
		public void ParseString(string jsonString) {
			// Casting to JSONArray requires text that starts with '[' after whitespace.
			var jsonArr = (JSONArray)DeserializeString( jsonString );
			this.Parse( jsonArr );
		}
		
		public void Parse(JSONArray json) {
			// Replaces any earlier list; empty objects in the array are kept as null entries.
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
				// Asking for one member is enough to tell an empty object from a filled one.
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
			// "5" and 5 both yield 5; a fractional number is truncated toward zero.
			return value.Str != null ? int.Parse( value.Str ) : (int)value.Number;
		}
		
		static long CastLong(JSONValue json) {
			var value = json;
			return value.Str != null ? long.Parse( value.Str ) : (long)value.Number;
		}
		
		static DateTime StringToDateTime(JSONValue json) {
			// Interprets the value as seconds since the Unix epoch in UTC, so 120 gives two
			// minutes past it.
			DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
			return date;
		}

		
		static object DeserializeString(string jsonString){
			jsonString = jsonString.TrimStart();
			// Needs a non-empty input after trimming, since index 0 is read.
			if( jsonString[0] == '[' ){
				return JSONArray.Parse(jsonString);
			}else{
				return JSONObject.Parse(jsonString);
			}
		}
		
		
		public class JSONData : ApiArrowInterface {
		
			public int month;
			public List<JSONDataList> list;
			public JSONDataStatus status;
			
			public JSONData() {
				
			}
			
			public static JSONData Parse(JSONObject json) {
				// An empty top-level object yields null instead of a record.
				if( !IsEmptyObject(json) ){
					JSONData data = new JSONData();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			
			public void Read(JSONObject json) {
				// month, "list" and "status" must all be present for Read to complete.
				month = ApiArrowRewardLoginReceive.CastInt( json["month"] );
				this.list = new List<JSONDataList>();
				// Entries are added in array order, and an empty entry becomes null, so indexes
				// match the JSON.
				foreach (JSONValue item in json["list"].Array) {
					this.list.Add( JSONDataList.Parse(item.Obj) );
				}
				// An empty "status" object leaves status null.
				status = JSONDataStatus.Parse(json["status"].Obj);
			}
			
			public JSONObject ToJSONObject() {
				var obj = new JSONObject();
				obj["month"] = month;
				// A fresh array is assigned before filling, so the output list holds exactly the
				// current entries in order.
				obj["list"] = new JSONArray();
				foreach (JSONDataList item in this.list) {
					obj["list"].Array.Add( item.ToJSONObject() );
				}
				// Nests the status fields under "status", mirroring how Read takes them.
				obj["status"] = status.ToJSONObject();
				return obj;
			}
			
		}
		
		
		public class JSONDataList : ApiArrowInterface {
		
			public int itemId;
			public int itemNum;
			public int vipLevel;
			public int day;
			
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
				// Each of the four keys must exist; its value may be a numeric string or a number.
				itemId = ApiArrowRewardLoginReceive.CastInt( json["itemId"] );
				itemNum = ApiArrowRewardLoginReceive.CastInt( json["itemNum"] );
				vipLevel = ApiArrowRewardLoginReceive.CastInt( json["vipLevel"] );
				day = ApiArrowRewardLoginReceive.CastInt( json["day"] );
			}
			
			public JSONObject ToJSONObject() {
				var obj = new JSONObject();
				obj["itemId"] = itemId;
				obj["itemNum"] = itemNum;
				obj["vipLevel"] = vipLevel;
				obj["day"] = day;
				return obj;
			}
			
		}
		
		
		public class JSONDataStatus : ApiArrowInterface {
		
			public int loginNum;
			public int reward;
			public int vipReward;
			
			public JSONDataStatus() {
				
			}
			
			public static JSONDataStatus Parse(JSONObject json) {
				if( !IsEmptyObject(json) ){
					JSONDataStatus data = new JSONDataStatus();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			
			public void Read(JSONObject json) {
				// All three status keys are required and are read the same way as the list fields.
				loginNum = ApiArrowRewardLoginReceive.CastInt( json["loginNum"] );
				reward = ApiArrowRewardLoginReceive.CastInt( json["reward"] );
				vipReward = ApiArrowRewardLoginReceive.CastInt( json["vipReward"] );
			}
			
			public JSONObject ToJSONObject() {
				var obj = new JSONObject();
				obj["loginNum"] = loginNum;
				obj["reward"] = reward;
				obj["vipReward"] = vipReward;
				return obj;
			}
			
		}
		
		
	}
	
}
