using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary> 矢印Api 10070 チュートリアルパス(矢印Send専用) </summary>
	public class ApiArrowTutorialPassSend
	{
		/// <summary> パース後の受信データを取得します。 </summary>
		public List<JSONData> m_data;
		public List<ApiArrowTutorialPassSend.JSONData> Data{
			get{ return m_data; }
		}
	
		/// <summary> 受信したjsonをパースする(リストで返却) </summary>
		/// <param name="jsonString"> Json string. </param>
		public void ParseString(string jsonString)
		{
			// Only an array reply is accepted here.
			var json = (JSONArray)DeserializeString(jsonString);
			Parse(json);
		}
		
		/// <summary> 受信したjsonをパースする(リストで返却) </summary>
		/// <param name="json"> Json. </param>
		public void Parse(JSONArray json)
		{
			// Each parse replaces the earlier list.
			m_data = new List<ApiArrowTutorialPassSend.JSONData>();
			foreach(var val in json){
				// An empty element object is stored as null.
				var data = (ApiArrowTutorialPassSend.JSONData)ApiArrowTutorialPassSend.JSONData.Parse(val.Obj);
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
			ApiArrowTutorialPassSend.JSONData data = JSONData.Parse(value);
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
				// An object with no keys is treated as empty.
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
			// A number is truncated and a string goes through int.Parse.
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
			// A value of 1 gives 1970-01-01 00:00:01 UTC.
			DateTime dateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds((double)CastLong(json));
			return dateTime;
		}

		/// <summary> 文字列からread可能なjsonの作成 </summary>
		private static object DeserializeString(string jsonString)
		{
			// An empty string throws at the index check.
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
	
		/// <summary> app10070 チュートリアルパス(矢印Send専用 のサブコード) </summary>
		public class JSONData : ApiArrowInterface
		{
			#region シリアライズ変数
			/// <summary> 通過ステージ番号 </summary>
			public int section;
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
					ApiArrowTutorialPassSend.JSONData jsonData = new ApiArrowTutorialPassSend.JSONData();
					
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
				// section must be present, and a quoted value such as "3" is also accepted.
				section = CastInt(json["section"]);		/// <summary> 通過ステージ番号 </summary>
			}
			#endregion

			/// <summary> JSONObject型に変換する。</summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				// Written as a JSON number, and Read accepts it back.
				json["section"] = section; 	/// <summary> 通過ステージ番号 </summary>

				return json;
			}

		}

 	}
}
