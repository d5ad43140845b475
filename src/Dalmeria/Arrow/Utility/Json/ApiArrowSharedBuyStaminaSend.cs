/*
 * Turns JSON text into records carrying apiId and num, and turns a record back into a two-key
 * JSONObject. ParseString needs a top-level array and rebuilds m_data from it, one entry per
 * element, with null for each empty object. ParseStringOne needs a single object and returns its
 * record, or null if the object is empty. Both shapes are parsed through DeserializeString, and
 * each value passes through CastInt, which takes a JSON number or a numeric string.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary>元気回復(Obj送信)</summary>
	public class ApiArrowSharedBuyStaminaSend
	{
		/// <summary>
		/// Null before the first Parse call, so readers of Data must expect null.
		/// </summary>
		public System.Collections.Generic.List<JSONData> m_data;
		
		public ApiArrowSharedBuyStaminaSend()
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
            JSONArray jsonObj = (JSONArray)DeserializeString(jsonString);
            Parse(jsonObj);
        }
		
		/// <summary>
		/// JSONObjectをデシリアライズします.
		/// </summary>
	    public void Parse(JSONArray json)
	    {
	        // A new list is made on each call, so records from an earlier parse are dropped rather
	        // than merged.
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
            // An array input makes this cast throw InvalidCastException.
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
		/// For Str "-3", int.Parse gives -3; for Number -3.5, the cast truncates toward zero, also
		/// giving -3.
		/// </summary>
		private static int CastInt(JSONValue json){
			return (int)(json.Str != null ? int.Parse(json.Str) : json.Number);
		}
		private static long CastLong(JSONValue json){
			return (long)(json.Str != null ? long.Parse(json.Str) : json.Number);
		}
		private static DateTime StringToDateTime(JSONValue json){
			// Whole seconds only: CastLong truncates a fractional Number before AddSeconds is
			// called.
			return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds ((long)CastLong(json));
		}
		
		private static object DeserializeString(string jsonString)
		{
            jsonString = jsonString.TrimStart();
            // After TrimStart, "  [1]" is seen as an array; an empty string throws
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
		
		/// <summary>元気のデータ</summary>
		public class JSONData : ApiArrowInterface
		{
			/// <summary>送信する数値のID(パラメータ)</summary>
			public int apiId;
			/// <summary>送信する数値</summary>
			public int num;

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
			
			public void Read(JSONObject json)
	        {
				apiId = CastInt(json["apiId"]);
				num = CastInt(json["num"]);
	        }
			
			/// <summary>
	        /// ArrowInterfaceをコンバートしたJSONObjectをJSON文字列にします.
	        /// </summary>
	        public JSONObject ToJSONObject()
	        {
				// The keys written here match the ones Read expects, so passing this output to
				// JSONData.Parse gives back the same apiId and num.
				var obj = new JSONObject();
				obj["apiId"] = this.apiId;
				obj["num"] = this.num;
				return obj;
	        }
		}
	
	}
}
