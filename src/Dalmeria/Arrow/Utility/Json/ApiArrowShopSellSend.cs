using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary> 矢印Api 10040 アイテム売却(矢印Send専用) </summary>
	public class ApiArrowShopSellSend
	{
		/// <summary> パース後の受信データを取得します。 </summary>
		public List<JSONData> m_data;
		public List<ApiArrowShopSellSend.JSONData> Data{
			get{ return m_data; }
		}
	
		/// <summary> 受信したjsonをパースする(リストで返却) </summary>
		/// <param name="jsonString"> Json string. </param>
		public void ParseString(string jsonString)
		{
			// This path accepts only a top-level array.
			var json = (JSONArray)DeserializeString(jsonString);
			Parse(json);
		}
		
		/// <summary> 受信したjsonをパースする(リストで返却) </summary>
		/// <param name="json"> Json. </param>
		public void Parse(JSONArray json)
		{
			// The earlier parse result is replaced.
			m_data = new List<ApiArrowShopSellSend.JSONData>();
			foreach(var val in json){
				// An empty element object is stored as null.
				var data = (ApiArrowShopSellSend.JSONData)ApiArrowShopSellSend.JSONData.Parse(val.Obj);
				m_data.Add( data );
			}
		}

		/// <summary> 受信したjsonをパースする(一つだけ返却) </summary>
		/// <param name="jsonString"> Json string. </param>
		public static JSONData ParseStringOne(string jsonString)
		{
			var json = (JSONObject)DeserializeString(jsonString);
			return (JSONData)ParseOne(json);
			
		}

		/// <summary> 受信したjsonをパースする(一つだけ返却) </summary>
		/// <param name="value"> Value. </param>
		public static JSONData ParseOne(JSONObject value)
		{
			ApiArrowShopSellSend.JSONData data = JSONData.Parse(value);
			return data;
		}

		/// <summary> パースでオブジェクトが存在するかどうかの判定 </summary>
		/// <returns><c>true</c>, if empty object was ised, <c>false</c> otherwise.</returns>
		/// <param name="value"> Value. </param>
		private static bool IsEmptyObject(JSONValue value)
		{
			if( value.Type == JSONValueType.Object )
			{
				JSONObject obj = value.Obj;
				// An object with no keys is reported as empty.
				return ( (int)0 == obj.Take(1).Count());
			}
			else if( value.Type == JSONValueType.Array )
			{
				JSONArray a = value.Array;
				return ( (int)0 == a.Length );
			}
			else
			{
				return false;
			}
		}

		/// <summary> jsonから対象の値を取得しintに変換する。 </summary>
		private static int CastInt(JSONValue json)
		{
			JSONValue j = json;
			// A JSON number is truncated toward zero, and a quoted value uses int.Parse.
			if (j.Str == (string)null)
				return (int)j.Number;
			else
				return int.Parse(j.Str);
		}

		/// <summary> jsonから対象の値を取得しlongに変換する。 </summary>
		private static long CastLong(JSONValue json)
		{
			JSONValue j = json;
			if (j.Str == (string)null)
				return (long)j.Number;
			else
				return long.Parse(j.Str);
		}

		/// <summary> TimeStampをDateTimeに変換する。 </summary>
		private static DateTime StringToDateTime(JSONValue json)
		{
			// A value of 86400 gives 1970-01-02 UTC.
			DateTime dateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds((double)CastLong(json));
			return dateTime;
		}

		/// <summary> 文字列からread可能なjsonの作成 </summary>
		private static object DeserializeString(string jsonString)
		{
			// An empty string throws before any parsing happens.
			jsonString = jsonString.TrimStart();
			// 配列始まりだった場合はjsonArrayに
			if (jsonString[0] == '[') {
				JSONArray jsonArray = JSONArray.Parse(jsonString);
				return jsonArray;
			} else {
				JSONObject json = JSONObject.Parse(jsonString);
				return json;
			}
		}
	
		/// <summary> app10040 アイテム売却(矢印Send専用 のサブコード) </summary>
		public class JSONData : ApiArrowInterface
		{
			#region シリアライズ変数
			/// <summary> アイテム売却情報リスト </summary>
			public List<ApiArrowShopSellSend.JSONDataSellItems> sellItems;
			#endregion

			#region JSONData生成
			/// <summary> 他のJSON形式のデータからJSONDataを作成します。json => </summary>
			/// <returns>新しいJSONData。</returns>
			/// <param name="json">json形式で入ってくるデータ。</param>
			public static JSONData Parse(JSONObject json) 
			{ 
				//check for empty objects
				if( !IsEmptyObject(json) )
				{
					ApiArrowShopSellSend.JSONData jsonData = new ApiArrowShopSellSend.JSONData();
					
					jsonData.Read(json);
					
					return jsonData;
				}
				return null;
			}
			#endregion

			#region jsonRead
			/// <summary> ハッシュのパースで設定 </summary>
			public void Read(JSONObject json)  
			{ 
				sellItems = new List<ApiArrowShopSellSend.JSONDataSellItems>();
				// A missing sellItems key throws, so the array must always be present even when it
				// is empty.
				foreach(var val in json["sellItems"].Array)
				{
					// An empty item object adds null, and ToJSONObject then fails on that entry.
					sellItems.Add(ApiArrowShopSellSend.JSONDataSellItems.Parse(val.Obj));
				}
			}
			#endregion

			/// <summary> JSONObject型に変換する。</summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json["sellItems"] = new JSONArray(); 	/// <summary> アイテム売却情報リスト </summary>
				// sellItems must not be null and must hold no null entries, or this loop throws.
				foreach (ApiArrowShopSellSend.JSONDataSellItems elem in this.sellItems) {
					json["sellItems"].Array.Add((JSONValue)elem.ToJSONObject());
				}

				return json;
			}

		}

		/// <summary>
		/// id and num are both required when reading.
		/// </summary>
		public class JSONDataSellItems : ApiArrowInterface
		{
			#region シリアライズ変数
			/// <summary> アイテム種類ID </summary>
			public int id;
			/// <summary> 購入個数 </summary>
			public int num;
			#endregion

			#region JSONData生成
			/// <summary> 他のJSON形式のデータからJSONDataを作成します。json => </summary>
			/// <returns>新しいJSONData。</returns>
			/// <param name="json">json形式で入ってくるデータ。</param>
			public static JSONDataSellItems Parse(JSONObject json) 
			{ 
				//check for empty objects
				if( !IsEmptyObject(json) )
				{
					ApiArrowShopSellSend.JSONDataSellItems jsonData = new ApiArrowShopSellSend.JSONDataSellItems();
					
					jsonData.Read(json);
					
					return jsonData;
				}
				return null;
			}
			#endregion

			#region jsonRead
			/// <summary> ハッシュのパースで設定 </summary>
			public void Read(JSONObject json)  
			{ 
				id = CastInt(json["id"]);		/// <summary> アイテム種類ID </summary>
				num = CastInt(json["num"]);		/// <summary> 購入個数 </summary>
			}
			#endregion

			/// <summary> JSONObject型に変換する。</summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json["id"] = id; 	/// <summary> アイテム種類ID </summary>
				json["num"] = num; 	/// <summary> 購入個数 </summary>

				return json;
			}

		}

 	}
}
