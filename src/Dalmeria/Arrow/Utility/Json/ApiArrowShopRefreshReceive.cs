using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary> 矢印Api 10030 ショップ更新(矢印Receive専用) </summary>
	public class ApiArrowShopRefreshReceive
	{
		/// <summary> パース後の受信データを取得します。 </summary>
		public List<JSONData> m_data;
		/// <summary>
		/// Data returns the same list as m_data and stays null until Parse or ParseString has run.
		/// </summary>
		public List<ApiArrowShopRefreshReceive.JSONData> Data{
			get{ return m_data; }
		}
	
		/// <summary> 受信したjsonをパースする(リストで返却) </summary>
		/// <param name="jsonString"> Json string. </param>
		public void ParseString(string jsonString)
		{
			// The cast throws InvalidCastException when the text starts with '{', because
			// DeserializeString then returns a JSONObject.
			var json = (JSONArray)DeserializeString(jsonString);
			Parse(json);
		}
		
		/// <summary> 受信したjsonをパースする(リストで返却) </summary>
		/// <param name="json"> Json. </param>
		public void Parse(JSONArray json)
		{
			// Each call replaces the list, so the results of an earlier parse are dropped rather
			// than added to.
			m_data = new List<ApiArrowShopRefreshReceive.JSONData>();
			foreach(var val in json){
				// An empty element object becomes a null entry, so the list keeps its length and
				// callers must check each entry for null.
				var data = (ApiArrowShopRefreshReceive.JSONData)ApiArrowShopRefreshReceive.JSONData.Parse(val.Obj);
				m_data.Add( data );
			}
		}

		/// <summary> 受信したjsonをパースする(一つだけ返却) </summary>
		/// <param name="jsonString"> Json string. </param>
		public static JSONData ParseStringOne(string jsonString)
		{
			// The cast throws when the text starts with '[', because DeserializeString then
			// returns a JSONArray.
			var json = (JSONObject)DeserializeString(jsonString);
			return (JSONData)ParseOne(json);
			
		}

		/// <summary> 受信したjsonをパースする(一つだけ返却) </summary>
		/// <param name="value"> Value. </param>
		public static JSONData ParseOne(JSONObject value)
		{
			ApiArrowShopRefreshReceive.JSONData data = JSONData.Parse(value);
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
				// Take(1) checks for at least one key without counting every pair in the object.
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
			// Str is null for a JSON number, so the value is truncated toward zero. A quoted value
			// such as "12" goes through int.Parse, which throws FormatException on text like
			// "1.5".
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
			// The value is read as Unix seconds in UTC. For example, 86400 gives 1970-01-02
			// 00:00:00 UTC.
			DateTime dateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds((double)CastLong(json));
			return dateTime;
		}

		/// <summary> 文字列からread可能なjsonの作成 </summary>
		private static object DeserializeString(string jsonString)
		{
			// Leading whitespace is trimmed so that the first character decides between array and
			// object. An empty or all-blank string throws IndexOutOfRangeException on the next
			// line.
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
	
		/// <summary> app10030 ショップ更新(矢印Receive専用 のサブコード) </summary>
		public class JSONData : ApiArrowInterface
		{
			#region シリアライズ変数
			/// <summary> ショップ更新回数 </summary>
			public int refreshNum;
			/// <summary> 次のショップをリフレッシュするまでの時間 </summary>
			public int refreshSec;
			/// <summary> リフレッシュ時刻 </summary>
			public int refreshTime;
			/// <summary> ショップアイテムリスト </summary>
			public List<ApiArrowShopRefreshReceive.JSONDataShopItems> shopItems;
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
					ApiArrowShopRefreshReceive.JSONData jsonData = new ApiArrowShopRefreshReceive.JSONData();
					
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
				refreshNum = CastInt(json["refreshNum"]);		/// <summary> ショップ更新回数 </summary>
				refreshSec = CastInt(json["refreshSec"]);		/// <summary> 次のショップをリフレッシュするまでの時間 </summary>
				refreshTime = CastInt(json["refreshTime"]);		/// <summary> リフレッシュ時刻 </summary>
				shopItems = new List<ApiArrowShopRefreshReceive.JSONDataShopItems>();
				// A missing shopItems key fails here instead of giving an empty list, so the
				// server must always send the array, even when it has no items.
				foreach(var val in json["shopItems"].Array)
				{
					// An empty item object adds null to shopItems, and ToJSONObject will then
					// throw on that entry.
					shopItems.Add(ApiArrowShopRefreshReceive.JSONDataShopItems.Parse(val.Obj));
				}
			}
			#endregion

			/// <summary> JSONObject型に変換する。</summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json["refreshNum"] = refreshNum; 	/// <summary> ショップ更新回数 </summary>
				json["refreshSec"] = refreshSec; 	/// <summary> 次のショップをリフレッシュするまでの時間 </summary>
				json["refreshTime"] = refreshTime; 	/// <summary> リフレッシュ時刻 </summary>
				json["shopItems"] = new JSONArray(); 	/// <summary> ショップアイテムリスト </summary>
				// This loop throws when shopItems is null, so Read must have run or the list must
				// be set before sending.
				foreach (ApiArrowShopRefreshReceive.JSONDataShopItems elem in this.shopItems) {
					json["shopItems"].Array.Add((JSONValue)elem.ToJSONObject());
				}

				return json;
			}

		}

		/// <summary>
		/// Each key is required, since Read converts all seven of them with no default for a
		/// missing key.
		/// </summary>
		public class JSONDataShopItems : ApiArrowInterface
		{
			#region シリアライズ変数
			/// <summary> アイテム種類ID </summary>
			public int id;
			/// <summary> 購入個数 </summary>
			public int num;
			/// <summary> 金額　師匠・疾風 </summary>
			public int pay;
			/// <summary> 値段　アケビ・アスカ </summary>
			public int price;
			/// <summary> 在庫数量　アケビ・アスカ </summary>
			public int sold;
			/// <summary> 金額　ショップの並び順　アケビ・アスカ </summary>
			public int orderNo;
			/// <summary> 数量　師匠・疾風 </summary>
			public int stock;
			#endregion

			#region JSONData生成
			/// <summary> 他のJSON形式のデータからJSONDataを作成します。json => </summary>
			/// <returns>新しいJSONData。</returns>
			/// <param name="json">json形式で入ってくるデータ。</param>
			public static JSONDataShopItems Parse(JSONObject json) 
			{ 
				//check for empty objects
				if( !IsEmptyObject(json) )
				{
					ApiArrowShopRefreshReceive.JSONDataShopItems jsonData = new ApiArrowShopRefreshReceive.JSONDataShopItems();
					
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
				pay = CastInt(json["pay"]);		/// <summary> 金額　師匠・疾風 </summary>
				price = CastInt(json["price"]);		/// <summary> 値段　アケビ・アスカ </summary>
				sold = CastInt(json["sold"]);		/// <summary> 在庫数量　アケビ・アスカ </summary>
				orderNo = CastInt(json["orderNo"]);		/// <summary> 金額　ショップの並び順　アケビ・アスカ </summary>
				stock = CastInt(json["stock"]);		/// <summary> 数量　師匠・疾風 </summary>
			}
			#endregion

			/// <summary> JSONObject型に変換する。</summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json["id"] = id; 	/// <summary> アイテム種類ID </summary>
				json["num"] = num; 	/// <summary> 購入個数 </summary>
				json["pay"] = pay; 	/// <summary> 金額　師匠・疾風 </summary>
				json["price"] = price; 	/// <summary> 値段　アケビ・アスカ </summary>
				json["sold"] = sold; 	/// <summary> 在庫数量　アケビ・アスカ </summary>
				json["orderNo"] = orderNo; 	/// <summary> 金額　ショップの並び順　アケビ・アスカ </summary>
				json["stock"] = stock; 	/// <summary> 数量　師匠・疾風 </summary>

				return json;
			}

		}

 	}
}
