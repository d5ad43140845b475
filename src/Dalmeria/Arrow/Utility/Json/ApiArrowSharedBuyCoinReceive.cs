/*
 * Converts JSON text into typed records and converts those records back into JSONObject trees.
 * Each record holds two integers, a nested object of seven integer counters, a list of id/count
 * pairs and a list of integers. Text enters through ParseString, which needs a top-level array and
 * fills m_data, or through ParseStringOne, which needs a single object and returns its record.
 * Both go through DeserializeString, which picks the parser from the first non-blank character.
 * Each record is built by a static Parse that returns null for an empty object and otherwise calls
 * Read, which reads every field through CastInt and builds the nested types the same way;
 * ToJSONObject walks the same shape in reverse.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary>コインの購入(APIID)</summary>
	public class ApiArrowSharedBuyCoinReceive
	{
		/// <summary>
		/// Null until Parse runs. Parse replaces it with a new list on each call, and an empty
		/// object in the input becomes a null entry rather than being skipped.
		/// </summary>
		public System.Collections.Generic.List<JSONData> m_data;
		
		public ApiArrowSharedBuyCoinReceive()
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
            // The cast needs a top-level array. If the text starts with '{', DeserializeString
            // returns a JSONObject and this cast throws InvalidCastException.
            JSONArray jsonObj = (JSONArray)DeserializeString(jsonString);
            Parse(jsonObj);
        }
		
		/// <summary>
		/// JSONObjectをデシリアライズします.
		/// </summary>
	    public void Parse(JSONArray json)
	    {
	        m_data = new System.Collections.Generic.List<JSONData>();
	
	        // Each element is read through item.Obj, so elements are expected to be objects. For
	        // [{}, {...}] the list gets null and then one record, so positions stay aligned with
	        // the input.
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
            // The text must be a single object here, since an array returned by DeserializeString
            // fails this cast.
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
		/// Take(1) stops after the first key, so a non-empty object is detected without counting
		/// all of its keys. Values that are neither object nor array count as non-empty.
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
		/// Accepts both quoted and bare numbers: "12" goes through int.Parse, while 12 comes from
		/// Number, a double. The cast truncates toward zero, so 3.7 becomes 3, and a non-numeric
		/// string makes int.Parse throw FormatException.
		/// </summary>
		private static int CastInt(JSONValue json){
			return (int)(json.Str != null ? int.Parse(json.Str) : json.Number);
		}
		private static long CastLong(JSONValue json){
			return (long)(json.Str != null ? long.Parse(json.Str) : json.Number);
		}
		/// <summary>
		/// Treats the value as whole seconds after 1970-01-01 UTC. For example, 86400 gives
		/// 1970-01-02 00:00 with Kind Utc.
		/// </summary>
		private static DateTime StringToDateTime(JSONValue json){
			return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds ((long)CastLong(json));
		}
		
		private static object DeserializeString(string jsonString)
		{
            // Leading whitespace is trimmed so the check below sees the first real character. An
            // empty or all-blank string has no index 0, so the check throws
            // IndexOutOfRangeException.
            jsonString = jsonString.TrimStart();
            // Only '[' selects the array parser; anything else, including malformed text, goes to
            // the object parser.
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
		
		/// <summary>購入データ</summary>
		public class JSONData : ApiArrowInterface
		{
			/// <summary>購入するのに必要なゴールドの金額</summary>
			public int baseMoney;
			public int exchangeRate;
			public JSONDataExchange exchange;
			/// <summary>アイテム</summary>
			public System.Collections.Generic.List<JSONDataItems> items;
			public List<int> rates;

			public JSONData()
			{
				
			}
			
			/// <summary>
			/// Returning null for {} lets callers, and the list in Parse, tell an empty record
			/// apart from one whose values are zero.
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
			
			/// <summary>
			/// Every key is read unconditionally, and items and rates get fresh lists, so calling
			/// Read again on the same instance replaces the data rather than appending to it. An
			/// empty exchange object leaves exchange null.
			/// </summary>
			public void Read(JSONObject json)
	        {
				baseMoney = CastInt(json["baseMoney"]);
				exchangeRate = CastInt(json["exchangeRate"]);
				exchange = JSONDataExchange.Parse(json["exchange"].Obj);
				items = new System.Collections.Generic.List<JSONDataItems>();
				foreach (var item in json["items"].Array)
				{
					items.Add(JSONDataItems.Parse(item.Obj));
				}
				rates = new List<Int32>();
				foreach (var item in json["rates"].Array)
				{
					rates.Add(CastInt(item));
				}
	        }
			
			/// <summary>
	        /// ArrowInterfaceをコンバートしたJSONObjectをJSON文字列にします.
	        /// </summary>
	        public JSONObject ToJSONObject()
	        {
				var obj = new JSONObject();
				obj["baseMoney"] = this.baseMoney;
				obj["exchangeRate"] = this.exchangeRate;
				// exchange must be non-null here. A record parsed from JSON with an empty exchange
				// object holds null, and this line would throw NullReferenceException.
				obj["exchange"] = this.exchange.ToJSONObject();
				obj["items"] = new JSONArray();
				foreach(var item in this.items)
				{
					// Looks up the array through its key on each pass and adds to that stored
					// array, so the elements land in the object built above.
					obj["items"].Array.Add(item.ToJSONObject());
				}
				obj["rates"] = new JSONArray();
				foreach (var item in this.rates)
				{
					obj["rates"].Array.Add(item);
				}
				return obj;
	        }
		}
		/// <summary>交換</summary>
		public class JSONDataExchange : ApiArrowInterface
		{
			/// <summary>購入時にゴールドが手に入る数</summary>
			public int buyGem;
			/// <summary>購入した数</summary>
			public int buyNum;
			/// <summary>購入可能な残数</summary>
			public int buyMax;
			/// <summary>所持ゴールド</summary>
			public int money;
			public int moneys;
			/// <summary>使用したチャンス数</summary>
			public int chanceNum;
			/// <summary>チャンスの最大値</summary>
			public int chanceMax;

			public JSONDataExchange()
			{
				
			}
			
			public static JSONDataExchange Parse(JSONObject json)
	        {
	            if(!IsEmptyObject(json)){
					JSONDataExchange obj = new JSONDataExchange();
					obj.Read(json);
					return obj;
				}else{
					return null;
				}
	        }
			
			/// <summary>
			/// All seven counters go through CastInt, so each one may arrive as a number or as a
			/// numeric string.
			/// </summary>
			public void Read(JSONObject json)
	        {
				buyGem = CastInt(json["buyGem"]);
				buyNum = CastInt(json["buyNum"]);
				buyMax = CastInt(json["buyMax"]);
				money = CastInt(json["money"]);
				moneys = CastInt(json["moneys"]);
				chanceNum = CastInt(json["chanceNum"]);
				chanceMax = CastInt(json["chanceMax"]);
	        }
			
			/// <summary>
	        /// ArrowInterfaceをコンバートしたJSONObjectをJSON文字列にします.
	        /// </summary>
	        public JSONObject ToJSONObject()
	        {
				var obj = new JSONObject();
				obj["buyGem"] = this.buyGem;
				obj["buyNum"] = this.buyNum;
				obj["buyMax"] = this.buyMax;
				obj["money"] = this.money;
				obj["moneys"] = this.moneys;
				obj["chanceNum"] = this.chanceNum;
				obj["chanceMax"] = this.chanceMax;
				return obj;
	        }
		}
		/// <summary>アイテム</summary>
		public class JSONDataItems : ApiArrowInterface
		{
			public int id;
			/// <summary>プレゼントの個数</summary>
			public int num;

			public JSONDataItems()
			{
				
			}
			
			public static JSONDataItems Parse(JSONObject json)
	        {
	            if(!IsEmptyObject(json)){
					JSONDataItems obj = new JSONDataItems();
					obj.Read(json);
					return obj;
				}else{
					return null;
				}
	        }
			
			public void Read(JSONObject json)
	        {
				id = CastInt(json["id"]);
				num = CastInt(json["num"]);
	        }
			
			/// <summary>
	        /// ArrowInterfaceをコンバートしたJSONObjectをJSON文字列にします.
	        /// </summary>
	        public JSONObject ToJSONObject()
	        {
				var obj = new JSONObject();
				obj["id"] = this.id;
				obj["num"] = this.num;
				return obj;
	        }
		}
	
	}
}
