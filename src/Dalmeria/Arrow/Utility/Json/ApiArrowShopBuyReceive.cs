/*
 * Parses JSON text into a list of records that carry no fields. The only information kept is
 * whether each element was an empty object (a null entry) or not (an empty JSONData instance).
 * ParseString takes a top-level array into m_data, and ParseStringOne takes one object; both go
 * through DeserializeString, which chooses the parser from the first non-blank character.
 * ToJSONObject always produces an empty object, so serialising a record and parsing it again
 * yields null.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary>ショップ購入処理(APIID)</summary>
	public class ApiArrowShopBuyReceive
	{
		/// <summary>
		/// Null until Parse runs; after that, it holds one entry per array element.
		/// </summary>
		public System.Collections.Generic.List<JSONData> m_data;
		
		public ApiArrowShopBuyReceive()
		{
			
		}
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
            // A top-level object here throws InvalidCastException.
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
	            // A non-empty object gives a fieldless instance and {} gives null, so each array
	            // element adds exactly one entry to m_data.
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
		    // Empty means no keys or no elements; other value types are never treated as empty.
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
			return (int)(json.Str != null ? int.Parse(json.Str) : json.Number);
		}
		private static long CastLong(JSONValue json){
			return (long)(json.Str != null ? long.Parse(json.Str) : json.Number);
		}
		private static DateTime StringToDateTime(JSONValue json){
			return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds ((long)CastLong(json));
		}
		
		private static object DeserializeString(string jsonString)
		{
            jsonString = jsonString.TrimStart();
            // Only '[' routes to JSONArray.Parse; whitespace-only input throws
            // IndexOutOfRangeException.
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
		
		/// <summary>ショップ購入処理</summary>
		public class JSONData : ApiArrowInterface
		{

			public JSONData()
			{
				
			}
			
			public static JSONData Parse(JSONObject json)
	        {
	            // The emptiness test is the only thing that decides the result here, since Read
	            // takes nothing from the object.
	            if(!IsEmptyObject(json)){
					JSONData obj = new JSONData();
					obj.Read(json);
					return obj;
				}else{
					return null;
				}
	        }
			
			/// <summary>
			/// Reads no keys, so any non-empty object is accepted whatever it contains.
			/// </summary>
			public void Read(JSONObject json)
	        {
	        }
			
			/// <summary>
	        /// ArrowInterfaceをコンバートしたJSONObjectをJSON文字列にします.
	        /// </summary>
	        public JSONObject ToJSONObject()
	        {
				// Always empty, because the record has no fields to write.
				var obj = new JSONObject();
				return obj;
	        }
		}
	
	}
}
