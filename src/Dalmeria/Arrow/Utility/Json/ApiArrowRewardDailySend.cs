/*
 * Parses and emits JSON records that carry no fields of their own. DeserializeString picks array
 * or object parsing, and Parse or ParseOne build records through JSONData.Parse. For example,
 * "[{}, {\"a\":1}]" yields a null entry followed by a record, because only the emptiness of each
 * object matters.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.Networking;
using System.Linq;
using Dalmeria;

namespace Dalmeria.Arrow.Utility.Json {
	public class ApiArrowRewardDailySend {
		
		public List<JSONData> m_data;
		
		public ApiArrowRewardDailySend() {
		}
		
		public List<JSONData> Data { get { return this.m_data; } }
		
		public void ParseString(string jsonString) {
			var jsonArr = (JSONArray)DeserializeString( jsonString );
			this.Parse( jsonArr );
		}
		
		public void Parse(JSONArray json) {
			// A new list is made on each call; empty objects become null entries.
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
				// Take(1) limits enumeration to a single member.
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
			// A numeric string is parsed, and any other value is cast from its number, so 7.5
			// becomes 7.
			return value.Str != null ? int.Parse( value.Str ) : (int)value.Number;
		}
		
		static long CastLong(JSONValue json) {
			var value = json;
			return value.Str != null ? long.Parse( value.Str ) : (long)value.Number;
		}
		
		static DateTime StringToDateTime(JSONValue json) {
			// Counts the value as UTC seconds from the Unix epoch; 60 gives one minute past it.
			DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
			return date;
		}

		
		static object DeserializeString(string jsonString){
			jsonString = jsonString.TrimStart();
			// The input must hold a non-whitespace character, or index 0 is out of range.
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
				// "{}" returns null, while any object with a member returns an instance, whatever
				// that member holds.
				if( !IsEmptyObject(json) ){
					JSONData data = new JSONData();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			
			/// <summary>
			/// Reads nothing, so the object's contents do not affect the record.
			/// </summary>
			public void Read(JSONObject json) {
			}
			
			public JSONObject ToJSONObject() {
				// Serializes to an empty object, so a record always writes out as {}.
				var obj = new JSONObject();
				return obj;
			}
			
		}
		
		
	}
	
}
