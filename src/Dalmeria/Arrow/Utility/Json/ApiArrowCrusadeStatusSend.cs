/*
 * Handles the arena status request payload, whose entries carry no fields: Read sets nothing, and
 * ToJSONObject returns an empty object. Parsing still follows the shared path, with
 * DeserializeString choosing array or object from the first non-blank character and each entry
 * passing the emptiness check. An input of "{}" therefore gives null from ParseStringOne, while an
 * object with any key gives an instance that holds nothing.
 */
#region Define
	using Boomlagoon.JSON;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Dalmeria.Arrow.Utility.Json;
#endregion
namespace Dalmeria.Arrow.Utility.Json
{
	#region Root
	// (REQ-CRD-02-01) 闘技場状態取得
	public class ApiArrowCrusadeStatusSend
	{
		//------------------
		// Member
		//------------------
		public List<JSONData> m_data;		// 0 以上
	
		//------------------
		// 演算子 ゲッター
		//------------------
		public List<JSONData> Data    { get {return m_data;} }

		//------------------
		// パース
		//------------------
		public void ParseString(string jsonString)
		{
			// "[]" gives an empty Data list, and "[{}, {}]" gives two null entries.
			JSONArray json = (JSONArray)DeserializeString(jsonString);
			Parse(json);
		}

		public void Parse(JSONArray json)
		{
			// Data;
			m_data = new List<JSONData>();
			foreach (JSONValue value in json)
			{
				var v = JSONData.Parse(value.Obj);
				m_data.Add(v);
			}
		}

		//------------------
		// パース(単体)
		//------------------
		public static JSONData ParseStringOne(string jsonString)
		{
			JSONObject json = (JSONObject)DeserializeString(jsonString);
			return ParseOne(json);
		}

		/// <summary>
		/// Unlike Parse on an array, this returns the entry itself, so the null for "{}" reaches
		/// the caller directly.
		/// </summary>
		public static JSONData ParseOne(JSONObject value)
		{
			var v = JSONData.Parse(value);
			return v;
		}

		//------------------
		// プライベ～ト
		//------------------
		/// <summary>
		/// JSONValueを判定して空であればtrue、それ以外はfalseを返す（文字列指定Objectは想定されない）
		/// </summary>
		/// <param name="value"><see cref="JSONValue"/> 参照先</param>
		/// <returns>判定結果</returns>
		private static bool IsEmptyObject(JSONValue value)
		{
			// Object
			if (value.Type == JSONValueType.Object)
			{
				// Objectから1つ取ってみて0個なら空
				var zero = value.Obj.Take(1).Count() == 0;
				return zero;
			}

			// Array
			if (value.Type == JSONValueType.Array)
			{
				// Arraylengthが0なら空
				var arr = value.Array;
				var zero = 0 == arr.Length; 
				return zero;
			}

			// それ以外
			return false;
		}
		/// <summary>
		/// A JSON number is truncated by the cast, while a string goes through Int32.Parse, so "-4"
		/// gives -4.
		/// </summary>
		private static int    CastInt   (JSONValue json)   { var val = json; string str = val.Str; if (str == null) { return (int)  val.Number; } else {return Int32.Parse(val.Str);} } 
		private static long   CastLong  (JSONValue json)   { var val = json; string str = val.Str; if (str == null) { return (long) val.Number; } else {return Int64.Parse(val.Str);} }
			
		private static DateTime StringToDateTime(JSONValue json) { var unixTime = CastLong(json); var t = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTime); return t; }

		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart();
			// Leading whitespace is removed first, so "  [ ]" still parses as an array.
			if (jsonString[0] == '[')
			{
				// []から始まるならArray
				var json = JSONArray.Parse(jsonString);
				return json;
			}
			else{
				// {から始まるならObject
				var json = JSONObject.Parse(jsonString);
				return json;
			}
		}
	#endregion
	#region JSON
		//---------------------------------------------
		// JSONData
		//---------------------------------------------
		public class JSONData : ApiArrowInterface
		{

			//---------------
			// パース
			//---------------
			/// <summary>
			/// JSON文字列からParse
			/// </summary>
			/// <param name="json">JSON文字列</param>
			/// <returns>JSONDataのインスタンス（不正なデータ時はnull）</returns>
			public static JSONData Parse(JSONObject json)
			{
				// 空ならNull
				var isEmpty = IsEmptyObject(json);
				if (isEmpty){return null;}

				// Reached only for an object with at least one key; its keys are then ignored,
				// because Read reads none.
				JSONData item = new JSONData();
				item.Read(json);
				return item;
			}

			/// <summary>
			/// パース時にjsonから型再帰
			/// </summary>
			/// <param name="json">JSON文字列</param>
			public void Read(JSONObject json)
			{
			}
            /// <summary>
            /// Always yields a fresh empty object, so an instance serializes as {} whatever keys
            /// the parsed input had.
            /// </summary>
            public JSONObject ToJSONObject() {
                JSONObject json = new JSONObject();
                return json;
            }
        }

	}
	#endregion
}
