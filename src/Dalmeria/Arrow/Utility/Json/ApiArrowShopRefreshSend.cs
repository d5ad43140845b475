using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary> 矢印Api 10030 ショップ更新(矢印Send専用) </summary>
	public class ApiArrowShopRefreshSend
	{
		/// <summary> パース後の受信データを取得します。 </summary>
		public List<JSONData> m_data;
		public List<ApiArrowShopRefreshSend.JSONData> Data{
			get{ return m_data; }
		}
	
		/// <summary> 受信したjsonをパースする(リストで返却) </summary>
		/// <param name="jsonString"> Json string. </param>
		public void ParseString(string jsonString)
		{
			// Only a top-level array is accepted here, and an object reply fails the cast.
			var json = (JSONArray)DeserializeString(jsonString);
			Parse(json);
		}
		
		/// <summary> 受信したjsonをパースする(リストで返却) </summary>
		/// <param name="json"> Json. </param>
		public void Parse(JSONArray json)
		{
			// The previous list is discarded on each call.
			m_data = new List<ApiArrowShopRefreshSend.JSONData>();
			foreach(var val in json){
				// An empty object in the array is stored as null.
				var data = (ApiArrowShopRefreshSend.JSONData)ApiArrowShopRefreshSend.JSONData.Parse(val.Obj);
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
			ApiArrowShopRefreshSend.JSONData data = JSONData.Parse(value);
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
				// An object with no keys counts as empty, so Parse returns null for it.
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
			// A JSON number is truncated to int, and a quoted number is parsed with int.Parse.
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
			// The value is taken as seconds from the 1970 UTC epoch, so 60 gives 00:01:00 on
			// 1970-01-01.
			DateTime dateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds((double)CastLong(json));
			return dateTime;
		}

		/// <summary> 文字列からread可能なjsonの作成 </summary>
		private static object DeserializeString(string jsonString)
		{
			// This throws on an empty or blank string, because index 0 is read next.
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
	
		/// <summary> app10030 ショップ更新(矢印Send専用 のサブコード) </summary>
		public class JSONData : ApiArrowInterface
		{
			#region シリアライズ変数
			/// <summary> 取得情報種別.1:network.2:cache </summary>
			public int kind;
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
					ApiArrowShopRefreshSend.JSONData jsonData = new ApiArrowShopRefreshSend.JSONData();
					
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
				// kind must be present. By its field comment, 1 means network and 2 means cache.
				kind = CastInt(json["kind"]);		/// <summary> 取得情報種別.1:network.2:cache </summary>
			}
			#endregion

			/// <summary> JSONObject型に変換する。</summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				// The value is written as a JSON number, and Read also accepts it back as a quoted
				// string.
				json["kind"] = kind; 	/// <summary> 取得情報種別.1:network.2:cache </summary>

				return json;
			}

		}

 	}
}
