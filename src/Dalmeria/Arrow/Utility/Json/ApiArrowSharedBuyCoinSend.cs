/*
 * Reads JSON text into records of two integers, apiId and num, and writes a record back to a
 * JSONObject with the same two keys. ParseString expects a top-level array and stores one record
 * per element in m_data, with null for each empty object. ParseStringOne expects one object and
 * returns its record. DeserializeString chooses the parser from the first non-blank character, and
 * CastInt lets each value be a number or a numeric string.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary>コインの交換</summary>
	public class ApiArrowSharedBuyCoinSend
	{
		/// <summary>
		/// Stays null until Parse is first called.
		/// </summary>
		public System.Collections.Generic.List<JSONData> m_data;
		
		public ApiArrowSharedBuyCoinSend()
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
            // Throws InvalidCastException if the text is an object rather than an array.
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
		
		/// <summary>
		/// An empty {} or [] reports true, and any scalar reports false.
		/// </summary>
		private static bool IsEmptyObject(JSONValue value)
		{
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
		/// <summary>
		/// "5" and 5 both yield 5; a fractional number such as 2.9 truncates to 2.
		/// </summary>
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
            // Blank input fails here with IndexOutOfRangeException, because no first character is
            // left after trimming.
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
		
		/// <summary>コインのデータ</summary>
		public class JSONData : ApiArrowInterface
		{
			/// <summary>送信する数値のID(パラメータ)</summary>
			public int apiId;
			/// <summary>送信する数値</summary>
			public int num;

			public JSONData()
			{
				
			}
			
			/// <summary>
			/// Returns null for an empty object; otherwise returns a new record filled by Read.
			/// </summary>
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
			
			public void Read(JSONObject json)
	        {
				// Both keys are read on every call. A string that is not an integer makes
				// int.Parse throw FormatException.
				apiId = CastInt(json["apiId"]);
				num = CastInt(json["num"]);
	        }
			
			/// <summary>
	        /// ArrowInterfaceをコンバートしたJSONObjectをJSON文字列にします.
	        /// </summary>
	        public JSONObject ToJSONObject()
	        {
				var obj = new JSONObject();
				obj["apiId"] = this.apiId;
				obj["num"] = this.num;
				return obj;
	        }
		}
	
	}
}
