/*
 * Reads and writes the payload of the arena start request: a list of entries, each holding a
 * battleId and a list of units with id, eUserId and eWorld. Text goes through DeserializeString,
 * which picks array or object parsing from the first non-blank character. ParseString fills Data
 * from an array, while ParseStringOne returns a single entry from an object. Each nested type's
 * static Parse returns null for an empty object and otherwise calls Read, which pulls fields
 * through the shared CastInt and CastLong helpers. ToJSONObject builds the same shape back.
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
	// (REQ-CRD-02-02) 闘技場開始
	public class ApiArrowCrusadeStartSend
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
			// The cast needs text that starts with '['; text that starts with '{' parses as a
			// JSONObject, and the cast then throws InvalidCastException.
			JSONArray json = (JSONArray)DeserializeString(jsonString);
			Parse(json);
		}

		public void Parse(JSONArray json)
		{
			// Data;
			m_data = new List<JSONData>();
			// Data is rebuilt on every call and keeps the array order, one slot per element; an
			// element that is an empty object adds a null slot, so "[{}, {...}]" yields two
			// entries, the first of them null.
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
				// Take(1) stops after the first entry, so emptiness is known without walking the
				// whole object.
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
		/// Accepts both a JSON number and a numeric string: 7 gives 7 through the truncating cast,
		/// "7" gives 7 through Int32.Parse, and a non-numeric string throws FormatException.
		/// </summary>
		private static int    CastInt   (JSONValue json)   { var val = json; string str = val.Str; if (str == null) { return (int)  val.Number; } else {return Int32.Parse(val.Str);} } 
		private static long   CastLong  (JSONValue json)   { var val = json; string str = val.Str; if (str == null) { return (long) val.Number; } else {return Int64.Parse(val.Str);} }
			
		/// <summary>
		/// Reads the value as seconds since the Unix epoch in UTC, so 90 gives one minute thirty
		/// seconds past the epoch.
		/// </summary>
		private static DateTime StringToDateTime(JSONValue json) { var unixTime = CastLong(json); var t = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTime); return t; }

		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart();
			// After TrimStart, an empty or all-blank string has no character at index 0 and this
			// index throws; any first character other than '[' falls through to object parsing.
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
			// Member
			// 戦闘ID
			public long battleId;
			// 編成ユニットID
			public List<JSONDataUnits> units;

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
				// 戦闘ID
				battleId = CastLong(json["battleId"]);
				// 編成ユニット
				units = new List<JSONDataUnits>();
				// Each unit keeps its array position; an empty unit object is stored as null.
				foreach(var value in json["units"].Array) {
					units.Add(JSONDataUnits.Parse(value.Obj));
				}
			}

			public JSONObject ToJSONObject() {
				JSONObject json = new JSONObject();
				// 戦闘ID
				json["battleId"] = battleId;
				// 編成ユニット
				json["units"] = new JSONArray();
				// Items are appended through the value just stored under "units", so they land in
				// the array the object holds; units must be non-null and hold no null entries, or
				// this loop throws NullReferenceException.
				foreach (var value in this.units) {
					json["units"].Array.Add(value.ToJSONObject());
				}
				return json;
			}
		}
		//---------------------------------------------
		// JSONDataUnits
		//---------------------------------------------
		public class JSONDataUnits : ApiArrowInterface
		{
			// Member
			// 編成ユニット情報ID
			public int id;
			// ユーザID
			public long eUserId;
			// グループID
			public int eWorld;

			//---------------
			// パース
			//---------------
			/// <summary>
			/// JSON文字列からParse
			/// </summary>
			/// <param name="json">JSON文字列</param>
			/// <returns>JSONDataのインスタンス（不正なデータ時はnull）</returns>
			public static JSONDataUnits Parse(JSONObject json)
			{
				// 空ならNull
				var isEmpty = IsEmptyObject(json);
				if (isEmpty){return null;}

				JSONDataUnits item = new JSONDataUnits();
				item.Read(json);
				return item;
			}

			/// <summary>
			/// パース時にjsonから型再帰
			/// </summary>
			/// <param name="json">JSON文字列</param>
			public void Read(JSONObject json)
			{
				// 編成ユニット情報ID
				id     = CastInt (json["id"]);
				// ユーザID
				eUserId   = CastLong(json["eUserId"]);
				// グループID
				eWorld = CastInt (json["eWorld"]);
			}
            public JSONObject ToJSONObject() {
                JSONObject json = new JSONObject();
				// 編成ユニット情報ID
				json["id"] = id;
				// ユーザID
				json["eUserId"] = eUserId;
				// グループID
				json["eWorld"] = eWorld;
                return json;
            }
        }

	}
	#endregion
}
