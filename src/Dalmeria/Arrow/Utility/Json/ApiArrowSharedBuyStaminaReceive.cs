/*
 * Reads JSON text into records of two integer counters, buyNum and buyMax, and turns a record back
 * into a JSONObject with those keys. A top-level array goes through ParseString into m_data, one
 * entry per element. A single object goes through ParseStringOne and its record is returned. Every
 * element passes through JSONData.Parse, which gives null for {} and otherwise fills both fields
 * through CastInt, so the list can hold nulls where the input had empty objects.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary>元気回復(Obj受信)</summary>
	public class ApiArrowSharedBuyStaminaReceive
	{
		public System.Collections.Generic.List<JSONData> m_data;
		
		public ApiArrowSharedBuyStaminaReceive()
		{
			
		}
		/// <summary>
		/// Returns the same list instance that Parse created, so changes made through it also show
		/// in m_data.
		/// </summary>
		public System.Collections.Generic.List<JSONData> Data {
			get {
				return m_data;
			}
		}
		
		/// <summary>
		/// JSON文字列をデシリアライズしてJSONObjectにします.
		/// </summary>
        public void ParseString(string jsonString)
        {
            // The text must open with '['; an object here fails the cast.
            JSONArray jsonObj = (JSONArray)DeserializeString(jsonString);
            Parse(jsonObj);
        }
		
		/// <summary>
		/// JSONObjectをデシリアライズします.
		/// </summary>
	    public void Parse(JSONArray json)
	    {
	        m_data = new System.Collections.Generic.List<JSONData>();
	
	        foreach (var item in json)
	        {
	            JSONData obj = JSONData.Parse(item.Obj);
	            m_data.Add(obj);
	        }
	    }
		
		/// <summary>
		/// ArrowInterfaceをコンバートしたJSONStringをデシリアライズして、JSONObjectにします.
		/// </summary>
        public static JSONData ParseStringOne(string jsonString)
        {
            JSONObject jsonObj = (JSONObject)DeserializeString(jsonString);
            return ParseOne(jsonObj);
        }
        
		/// <summary>
		/// ArrowInterfaceをコンバートしたJSONObjectをデシリアライズして、JSONObjectにします.
		/// </summary>
	    public static JSONData ParseOne(JSONObject value)
	    {
	        var resultJSONObject = JSONData.Parse(value);
	        return resultJSONObject;
	    }
		
		private static bool IsEmptyObject(JSONValue value)
		{
		    // Take(1).Count() can only be 0 or 1, so the check looks at no more than one key,
		    // whatever the object's size.
		    if(value.Type == JSONValueType.Object){
		        JSONObject JSONObject = value.Obj;
		        return 0 == JSONObject.Take(1).Count();
		    }else if(value.Type == JSONValueType.Array){
		        JSONArray JSONArray = value.Array;
		        return 0 == JSONArray.Length;
		    }else{
				return false;
				
			}
            
		}
		private static int CastInt(JSONValue json){
			// A Str value is parsed as decimal text; otherwise the double Number is truncated. For
			// "7" or 7.0 the result is 7.
			return (int)(json.Str != null ? int.Parse(json.Str) : json.Number);
		}
		private static long CastLong(JSONValue json){
			return (long)(json.Str != null ? long.Parse(json.Str) : json.Number);
		}
		private static DateTime StringToDateTime(JSONValue json){
			// For example, 3600 seconds gives 1970-01-01 01:00 UTC.
			return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds ((long)CastLong(json));
		}
		
		private static object DeserializeString(string jsonString)
		{
            jsonString = jsonString.TrimStart();
            if (jsonString[0] == '[')
            {
                var jsonObj = JSONArray.Parse(jsonString);
                return jsonObj;
            }
            else
            {
                var jsonObj = JSONObject.Parse(jsonString);
                return jsonObj;
            }
		}
		
		/// <summary>消費STの購入情報</summary>
		public class JSONData : ApiArrowInterface
		{
			/// <summary>消費STを購入した数</summary>
			public int buyNum;
			/// <summary>消費STの最大購入数</summary>
			public int buyMax;

			public JSONData()
			{
				
			}
			
			public static JSONData Parse(JSONObject json)
	        {
	            if(!IsEmptyObject(json)){
					JSONData obj = new JSONData();
					obj.Read(json);
					return obj;
				}else{
					return null;
				}
	        }
			
			/// <summary>
			/// Copies both counters exactly as given, without comparing one with the other.
			/// </summary>
			public void Read(JSONObject json)
	        {
				buyNum = CastInt(json["buyNum"]);
				buyMax = CastInt(json["buyMax"]);
	        }
			
			/// <summary>
	        /// ArrowInterfaceをコンバートしたJSONObjectをJSON文字列にします.
	        /// </summary>
	        public JSONObject ToJSONObject()
	        {
				var obj = new JSONObject();
				obj["buyNum"] = this.buyNum;
				obj["buyMax"] = this.buyMax;
				return obj;
	        }
		}
	
	}
}
