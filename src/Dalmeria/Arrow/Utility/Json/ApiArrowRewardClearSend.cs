/*
 * Turns JSON text into JSONData records that each hold one integer id, and writes those records
 * back out as JSON objects. DeserializeString decides between array and object parsing.
 * ParseString and Parse then fill the m_data list, while ParseStringOne and ParseOne return a
 * single record. Every record is built by JSONData.Parse, whose Read pulls the "id" field through
 * CastInt.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.Networking;
using System.Linq;
using Dalmeria;

namespace Dalmeria.Arrow.Utility.Json {
	public class ApiArrowRewardClearSend {
		
		public List<JSONData> m_data;
		
		public ApiArrowRewardClearSend() {
		}
		
		public List<JSONData> Data { get { return this.m_data; } }
		
		/// <summary>
		/// After leading whitespace the text must begin with '[', or the cast to JSONArray fails.
		/// </summary>
		public void ParseString(string jsonString) {
			var jsonArr = (JSONArray)DeserializeString( jsonString );
			this.Parse( jsonArr );
		}
		
		public void Parse(JSONArray json) {
			// Each call replaces the list, so earlier results are dropped; an element that is an
			// empty object is stored as a null entry.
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
				// Take(1) stops after the first member, so emptiness is known without enumerating
				// the whole object.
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
			// Accepts either a numeric string or a JSON number: "42" parses to 42, and a number
			// such as 3.9 is truncated toward zero to 3.
			return value.Str != null ? int.Parse( value.Str ) : (int)value.Number;
		}
		
		static long CastLong(JSONValue json) {
			var value = json;
			return value.Str != null ? long.Parse( value.Str ) : (long)value.Number;
		}
		
		static DateTime StringToDateTime(JSONValue json) {
			// Treats the value as whole seconds after the Unix epoch in UTC; 86400 gives one day
			// past the epoch.
			DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
			return date;
		}

		
		static object DeserializeString(string jsonString){
			jsonString = jsonString.TrimStart();
			// Indexing [0] needs at least one non-whitespace character in the input.
			if( jsonString[0] == '[' ){
				return JSONArray.Parse(jsonString);
			}else{
				return JSONObject.Parse(jsonString);
			}
		}
		
		
		public class JSONData : ApiArrowInterface {
		
			public int id;
			
			public JSONData() {
				
			}
			
			public static JSONData Parse(JSONObject json) {
				if( !IsEmptyObject(json) ){
					JSONData data = new JSONData();
					data.Read( json );
					return data;
				}else{
					return null;
				}
			}
			
			public void Read(JSONObject json) {
				// The "id" key must be present; its value may be a string or a number.
				id = ApiArrowRewardClearSend.CastInt( json["id"] );
			}
			
			public JSONObject ToJSONObject() {
				var obj = new JSONObject();
				obj["id"] = id;
				return obj;
			}
			
		}
		
		
	}
	
}
