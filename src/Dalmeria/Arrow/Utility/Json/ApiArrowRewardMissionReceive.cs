/*
 * Turns the response of the mission reward call into objects. Text goes through DeserializeString,
 * which picks array or object parsing by its first non-blank character, and then through Parse or
 * ParseStringOne, which hand each JSON object to JSONData.Parse. JSONData reads a "list" array and
 * passes each element to JSONDataList.Parse, which reads three integers through CastInt. An empty
 * object comes back as null at both levels instead of as an instance. Both ToJSONObject methods
 * rebuild the same shape, so a parsed response can be written out again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary>
	/// API ミッション報酬決定の返り値を受け取るクラス
	/// </summary>
	public class ApiArrowRewardMissionReceive
	{

		public List<JSONData> m_data;

		public List<JSONData> Data
		{
			get
			{
				return m_data;
			}
		}

		public void ParseString(string jsonString)
		{
			// The cast needs text that starts with '[' after trimming. Text starting with '{'
			// yields a JSONObject, and the cast throws InvalidCastException; use ParseStringOne
			// for a single object.
			var array = (JSONArray)DeserializeString(jsonString);

			this.Parse(array);
		}

		public void Parse(JSONArray json)
		{

			// Each call replaces the list instead of appending to it. An {} element adds a null
			// entry, so Data keeps one slot per array element, in order.
			this.m_data = new List<JSONData>();

			foreach (var item in json)
			{
				var obj = JSONData.Parse(item.Obj);

				this.m_data.Add(obj);
			}
		}

		public static JSONData ParseStringOne(string jsonString)
		{
			var obj = (JSONObject)DeserializeString(jsonString);

			return ParseOne(obj);
		}

		public static JSONData ParseOne(JSONObject value)
		{
			var data = JSONData.Parse(value);

			return data;

		}


		private static bool IsEmptyObject(JSONValue value)
		{
			if (value.Type == JSONValueType.Object)
			{
				var obj = value.Obj;

				// Take(1) stops at the first key, so this is true only for {} and never counts the
				// other pairs.
				return 0 == obj.Take(1).Count();

			}
			else if (value.Type == JSONValueType.Array)
			{
				var array = value.Array;
				return 0 == array.Length;
			}

			return false;

		}

		private static int CastInt(JSONValue json)
		{
			var val = json;

			if (val.Str != null) {
			
				// A quoted number such as "12" is parsed to 12. Text that is not an integer, or
				// that is too large, makes int.Parse throw.
				return int.Parse(val.Str);
			}

			// Non-string values are cast from the double and truncated toward zero, so 3.9 becomes
			// 3.
			return (int)val.Number;

		}
	
		private static long CastLong(JSONValue json)
		{
			var val = json;

			if (val.Str != null) {
			
				return long.Parse(val.Str);
			}

			return (long)val.Number;

		}

		private static DateTime StringToDateTime(JSONValue json)
		{
			// The value is read as whole seconds since the Unix epoch in UTC, so 90 gives one and
			// a half minutes past the epoch.
			var dateTime = new
				DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
	
			return  dateTime;
		}
		
		private static object DeserializeString(string jsonString){

			jsonString = jsonString.TrimStart();
			// An empty or all-whitespace string has no index 0, so it throws
			// IndexOutOfRangeException here.
			if (jsonString [0] == '[') {
				
				return JSONArray.Parse (jsonString);
			}

			return JSONObject.Parse (jsonString);

		}


		public class JSONData : ApiArrowInterface
		{
			public List<JSONDataList> list;// <list>リスト一覧</list>

			public static JSONData Parse(JSONObject json)
			{
				if (!IsEmptyObject(json))
				{
					JSONData obj = new JSONData();
					obj.Read(json);
		
					return obj;
				}

				return null;
 			
			}
			
			public void Read(JSONObject json)
			{
				// 子要素を読み込むサンプル
				{
					// Elements are parsed in array order. Each {} element adds null to list
					// instead of being skipped.
					var array = json["list"].Array;
					this.list = new List<JSONDataList> ();
					foreach (var jsn in array)
					{
						this.list.Add(JSONDataList.Parse(jsn.Obj));
					}
				}
			}

			public JSONObject ToJSONObject() {

				JSONObject json = new JSONObject();
				// 子要素を保存する処理のサンプル
				{
					// 子要素の集合初期化
					json["list"] = new JSONArray();
			
					// 子要素ごとに
					foreach (var value in this.list)
					{
						// Json配列にJson文字列に変換した子要素を格納
						json["list"].Array.Add(value.ToJSONObject () );
					}

				}

				return json;
			}
		}
		
		

		public class JSONDataList : ApiArrowInterface
		{
			public int id;// <id>ID</id>
			public int goal;// <goal>クリア数</goal>
			public int clearNum;// <clearNum>クリア数</clearNum>

			public static JSONDataList Parse(JSONObject json)
			{
				if (!IsEmptyObject(json))
				{
					JSONDataList obj = new JSONDataList();
					obj.Read(json);
		
					return obj;
				}

				return null;
 			
			}
			
			public void Read(JSONObject json)
			{
				// CastInt accepts a number or a numeric string for each of the three keys.
				this.id = ApiArrowRewardMissionReceive.CastInt(json["id"]);
				this.goal = ApiArrowRewardMissionReceive.CastInt(json["goal"]);
				this.clearNum = ApiArrowRewardMissionReceive.CastInt(json["clearNum"]);
			}

			public JSONObject ToJSONObject() {

				JSONObject json = new JSONObject();
				json["id"] = this.id;
				json["goal"] = this.goal;
				json["clearNum"] = this.clearNum;


				return json;
			}
		}
		
		

	}
}
