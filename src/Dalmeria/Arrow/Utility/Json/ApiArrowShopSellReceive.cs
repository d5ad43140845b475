using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary> 矢印Api 10040 アイテム売却(矢印Receive専用) </summary>
	public class ApiArrowShopSellReceive
	{
		/// <summary> パース後の受信データを取得します。 </summary>
		public List<JSONData> m_data;
		public List<ApiArrowShopSellReceive.JSONData> Data{
			get{ return m_data; }
		}
	
		/// <summary> 受信したjsonをパースする(リストで返却) </summary>
		/// <param name="jsonString"> Json string. </param>
		public void ParseString(string jsonString)
		{
			// An object reply throws InvalidCastException, because this path expects an array.
			var json = (JSONArray)DeserializeString(jsonString);
			Parse(json);
		}
		
		/// <summary> 受信したjsonをパースする(リストで返却) </summary>
		/// <param name="json"> Json. </param>
		public void Parse(JSONArray json)
		{
			// Each parse replaces the earlier result list.
			m_data = new List<ApiArrowShopSellReceive.JSONData>();
			foreach(var val in json){
				// An empty object yields a null entry in the list.
				var data = (ApiArrowShopSellReceive.JSONData)ApiArrowShopSellReceive.JSONData.Parse(val.Obj);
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
			ApiArrowShopSellReceive.JSONData data = JSONData.Parse(value);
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
				// Only the presence of a first key is tested, which is enough to tell empty from
				// non-empty.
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
			// A number is truncated toward zero, and a string is parsed with int.Parse.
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
			// A value of 3600 gives 1970-01-01 01:00:00 UTC.
			DateTime dateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds((double)CastLong(json));
			return dateTime;
		}

		/// <summary> 文字列からread可能なjsonの作成 </summary>
		private static object DeserializeString(string jsonString)
		{
			// A blank reply throws at the index check that follows.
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
	
		/// <summary> app10040 アイテム売却(矢印Receive専用 のサブコード) </summary>
		public class JSONData : ApiArrowInterface
		{
			#region JSONData生成
			/// <summary> 他のJSON形式のデータからJSONDataを作成します。json => </summary>
			/// <returns>新しいJSONData。</returns>
			/// <param name="json">json形式で入ってくるデータ。</param>
			public static JSONData Parse(JSONObject json) 
			{ 
				//check for empty objects
				if( !IsEmptyObject(json) )
				{
					// A non-empty reply object produces a JSONData with no fields, because Read
					// sets nothing.
					ApiArrowShopSellReceive.JSONData jsonData = new ApiArrowShopSellReceive.JSONData();
					
					jsonData.Read(json);
					
					return jsonData;
				}
				// An empty reply object gives null, so callers cannot tell it apart from a failed
				// parse by the return value.
				return null;
			}
			#endregion

			#region jsonRead
			/// <summary> ハッシュのパースで設定 </summary>
			public void Read(JSONObject json)  
			{ 
			}
			#endregion

			/// <summary> JSONObject型に変換する。</summary>
			public JSONObject ToJSONObject()
			{
				// The result is always an empty JSON object.
				var json = new JSONObject();

				return json;
			}

		}

 	}
}
