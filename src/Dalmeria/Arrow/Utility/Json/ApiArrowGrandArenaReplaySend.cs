using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary>
	/// ApiArrow(GA)リプレイ情報取得用パラメータ.
	/// </summary>
	public class ApiArrowGrandArenaReplaySend
	{
		// パブリック変数
		public List<JSONData> m_data;								// resultのデータ情報

		/// <summary>
		/// dataにアクセス
		/// </summary>
		/// <value>The data.</value>
		public List<JSONData> Data{
			get{ return m_data; }
		}

		/// パブリック関数

		/// <summary>
		/// jsonで取得したStringを変換
		/// </summary>
		/// <returns>The data.</returns>
		/// <param name="jsonString">Json string.</param>
		public void ParseString(string jsonString)
		{
			// The input must be a top-level JSON array; text starting with '{' yields a JSONObject
			// and this cast throws InvalidCastException.
			JSONArray jsonArray = (JSONArray)DeserializeString(jsonString);
			Parse(jsonArray);
		}

		/// <summary>
		/// リストデータをセット
		/// </summary>
		/// <returns>The data to list.</returns>
		/// <param name="json">Json.</param>
		public void Parse(JSONArray json)
		{
			// Each call replaces the list, so earlier results are dropped. Data stays null until
			// the first parse.
			m_data = new List<JSONData>();
			foreach (JSONValue value in json) {
				// An element that is an empty object adds a null entry, so the list keeps the
				// array's count and order.
				JSONData rankingData = JSONData.Parse(value.Obj);
				m_data.Add(rankingData);
			}
		}

		/// <summary>
		/// Json文字列からデータクラスを生成.
		/// </summary>
		/// <returns>The string one.</returns>
		/// <param name="jsonString">Json string.</param>
		public static JSONData ParseStringOne(string jsonString)
		{
			// The input must be a top-level JSON object; a text starting with '[' makes this cast
			// throw.
			JSONObject jsonObject = (JSONObject)DeserializeString(jsonString);
			return ParseOne(jsonObject);
		}

		/// <summary>
		/// リストデータをセット
		/// </summary>
		/// <returns>The data to list.</returns>
		/// <param name="json">Json.</param>
		public static JSONData ParseOne(JSONObject value)
		{
			JSONData rankingData = JSONData.Parse(value);
			return rankingData;
		}

		/// <summary>
		/// 空のオブジェクトであるかチェック.
		/// </summary>
		/// <returns><c>true</c>, if empty object was ised, <c>false</c> otherwise.</returns>
		/// <param name="value">Value.</param>
		private static bool IsEmptyObject(JSONValue value)
		{
			// Only objects and arrays can count as empty; any other value type returns false.
			if (value.Type == JSONValueType.Object)
			{
				JSONObject jsonObject = value.Obj;
				// Take(1) stops after the first pair, so emptiness is known without walking every
				// key.
				return 0 == jsonObject.Take(1).Count();
			}
			else if (value.Type == JSONValueType.Array)
			{
				JSONArray jsonArray = value.Array;
				return 0 == jsonArray.Length;
			}
			return false;
		}

		/// <summary>
		/// 値をInt型にして返す
		/// </summary>
		/// <returns>The int.</returns>
		/// <param name="json">Json.</param>
		private static int CastInt(JSONValue json)
		{
			// Quoted numbers are parsed from text ("42" gives 42); raw numbers are truncated from
			// double (12.9 gives 12). Text that is not an integer throws FormatException.
			return null != json.Str ? int.Parse(json.Str) : (int)json.Number;
		}

		/// <summary>
		/// 値をLong型にして返す
		/// </summary>
		/// <returns>The long.</returns>
		/// <param name="json">Json.</param>
		private static long CastLong(JSONValue json)
		{
			return null != json.Str ? long.Parse(json.Str) : (long)json.Number;
		}

		/// <summary>
		/// UnixtimeをDateTime型にして返す
		/// </summary>
		/// <param name="json">Json.</param>
		private static DateTime StringToDateTime(JSONValue json)
		{
			// The value is seconds since the Unix epoch in UTC, so 86400 gives 1970-01-02 00:00
			// UTC.
			var date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
			return date;
		}

		/// <summary>
		/// JSON文字列をデータ型に変換する.
		/// </summary>
		/// <returns>The string.</returns>
		/// <param name="jsonString">Json string.</param>
		private static object DeserializeString(string jsonString)
		{
			// Leading whitespace is skipped so the first real character decides array or object.
			// An empty or all-blank string throws IndexOutOfRangeException on the index below.
			jsonString = jsonString.TrimStart();
			if (0 == jsonString[0].CompareTo('['))
			{
				return JSONArray.Parse(jsonString);
			}
			else
			{
				return JSONObject.Parse(jsonString);
			}
		}

		/// パブリック構造体
		/// <summary>
		/// result内のデータ情報
		/// </summary>
		public class JSONData : ApiArrowInterface
		{
			public string transactionId;				// トランザクションID

			/// <summary>
			/// Json解析してデータクラスに返す
			/// </summary>
			/// <returns>The by json.</returns>
			/// <param name="json">Json.</param>
			public static JSONData Parse(JSONObject json)
			{
				// Empty objects give null instead of an instance, so an object like {} never
				// reaches Read.
				if (!IsEmptyObject(json))
				{
					JSONData JSONData = new JSONData();
					JSONData.Read(json);
					return JSONData;
				}
				return null;
			}

			/// <summary>
			/// JSONの値を読み込み
			/// </summary>
			/// <param name="json">Json.</param>
			public void Read(JSONObject json)
			{
				// The transaction ID is read only as a string value under the key "transactionId".
				transactionId = json ["transactionId"].Str;
			}

			/// <summary>
			/// Jsonオブジェクトへ変換
			/// </summary>
			/// <returns>The json object.</returns>
			public JSONObject ToJSONObject()
			{
				JSONObject paramJson = new JSONObject();
				// The same key is written back, so Read on this output restores transactionId.
				paramJson["transactionId"] = transactionId;
				return paramJson;
			}
		}
	}
}
