/*
 * Parses and emits JSON records that carry no data of their own. DeserializeString picks array or
 * object parsing. Parse and ParseOne then create records through JSONData.Parse, which tests only
 * whether each object is empty. Input "[{\"x\":1}, {}]" gives a record and then a null entry.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.Networking;
using System.Linq;
using Dalmeria;

namespace Dalmeria.Arrow.Utility.Json {
	public class ApiArrowRewardLoginSend {
		
		public List<JSONData> m_data;
		
		public ApiArrowRewardLoginSend() {
		}
		
		public List<JSONData> Data { get { return this.m_data; } }
		
		public void ParseString(string jsonString) {
			// The cast succeeds only when the trimmed text begins with '['.
			var jsonArr = (JSONArray)DeserializeString( jsonString );
			this.Parse( jsonArr );
		}
		
		public void Parse(JSONArray json) {
			// Each call starts a new list, so earlier results are not kept.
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
				// Enumerates at most one member to decide emptiness.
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
			// Uses int.Parse for string values and a cast for numbers, so 9.9 becomes 9.
			return value.Str != null ? int.Parse( value.Str ) : (int)value.Number;
		}
		
		static long CastLong(JSONValue json) {
			var value = json;
			return value.Str != null ? long.Parse( value.Str ) : (long)value.Number;
		}
		
		static DateTime StringToDateTime(JSONValue json) {
			// The value is counted as UTC seconds after the Unix epoch, so 30 yields thirty
			// seconds past it.
			DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
			return date;
		}

		
		static object DeserializeString(string jsonString){
			jsonString = jsonString.TrimStart();
			// Reading index 0 requires input that is not empty after trimming.
			if( jsonString[0] == '[' ){
				return JSONArray.Parse(jsonString);
			}else{
				return JSONObject.Parse(jsonString);
			}
		}
		
		
		public class JSONData : ApiArrowInterface {
			public JSONData() {
				
			}
			
			public static JSONData Parse(JSONObject json) {
				// Returns null for "{}" and a new record for any object with at least one member.
				if( !IsEmptyObject(json) ){
					JSONData data = new JSONData();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			
			/// <summary>
			/// Nothing is read, so every non-empty object gives an identical record.
			/// </summary>
			public void Read(JSONObject json) {
			}
			
			public JSONObject ToJSONObject() {
				// The result is always an empty object, {}.
				var obj = new JSONObject();
				return obj;
			}
			
		}
		
		
	}
	
}
