/*
 * Turns JSON text, or values Boomlagoon has already parsed, into instances of the nested JSONData
 * type. A top-level array becomes a list in Data, and a single object becomes one returned value.
 * String input first goes through DeserializeString, which picks array or object parsing from the
 * first non-blank character. Each object is then handed to JSONData.Parse, which turns an empty
 * object into null. The data type declares no fields here, so Read copies nothing and ToJSONObject
 * builds an object with no keys.
 */
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
  
namespace Dalmeria.Arrow.Utility.Json {
	public class ApiArrowGrandArenaStatusSend {
		/// <summary>
		/// Null until Parse or ParseString runs; each call replaces the list rather than adding to
		/// it.
		/// </summary>
		public List<JSONData> m_data;

		public List<JSONData> Data {
			get {return m_data;}
		}

		/// <summary>
		/// JSON文字列を解析してデータを作る
		/// </summary>
		/// <param name="jsonString">解析するJSON文字列</param>
		public void ParseString(string jsonString) {
			// Text whose first non-blank character is '{' deserializes to a JSONObject, and this
			// cast then throws InvalidCastException.
			JSONArray json = (JSONArray)DeserializeString(jsonString);
			Parse (json);
			return;
		}

		/// <summary>
		/// JSONObjectからデータを作る
		/// </summary>
		/// <param name="json">JSON解析済みデータ</param>
		public void Parse(JSONArray json) {
			m_data = new List<JSONData>();
			foreach(var value in json) {
				// Exactly one entry is added per array element, so Data.Count equals the array
				// length, and an empty object {} contributes a null entry.
				var jsondata = JSONData.Parse(value.Obj);
				m_data.Add(jsondata);
			}
			return;
		}

		/// <summary>
		/// JSON文字列を解析してデータを作る (JSONオブジェクト形式のJSONを想定)
		/// </summary>
		/// <param name="jsonString">解析するJSON文字列</param>
		public static JSONData ParseStringOne(string jsonString) {
			JSONObject json = (JSONObject)DeserializeString(jsonString);
			return ParseOne(json);
		}

		/// <summary>
		/// JSONObjectからデータを作る
		/// </summary>
		/// <param name="value">JSON解析済みデータ</param>
		public static JSONData ParseOne(JSONObject value) {
			return (JSONData.Parse (value));
		}

		/// <summary>
		/// 空の構造体かどうか調べる
		/// </summary>
		/// <param name="value">判定するデータ</param>
		private static bool IsEmptyObject(JSONValue value) {
			if (value.Type == JSONValueType.Object) {
				JSONObject obj = value.Obj;
				// Take(1) stops after the first key, so an object counts as empty only when it has
				// no keys at all, without walking every key.
				return (0 == (from _obj in obj select _obj).Take(1).Count());
			} else if (value.Type == JSONValueType.Array) {
				JSONArray arr = value.Array;
				return (0 == arr.Length);
			} else {
				return false;
			}
		}
		private static int CastInt(JSONValue json) {
			return json.Str == null ? (int)json.Number : int.Parse (json.Str);
		}
		private static long CastLong(JSONValue json) {
			return json.Str == null ? (long)json.Number : long.Parse (json.Str);
		}
		private static System.DateTime StringToDateTime(JSONValue json) {
			// UnixTimeをDateTime型に変換
			var ret = new System.DateTime(1970,1,1,0,0,0,System.DateTimeKind.Utc).AddSeconds(CastLong(json));
			return ret;
		}

		/// <summary>
		/// JSON文字列からJSONObjectを作る
		/// </summary>
		/// <param name="jsonString">JSON文字列</param>
		private static object DeserializeString(string jsonString) {
			jsonString = jsonString.TrimStart ();
			// Only leading whitespace is skipped before this check. A null string throws from
			// TrimStart, and an empty or all-blank string throws IndexOutOfRangeException at index
			// 0.
			if (jsonString [0] == '[') {
				var json = JSONArray.Parse(jsonString);
				return json;
			} else {
				var json = JSONObject.Parse(jsonString);
				return json;
			}
		}
		public class JSONData : ApiArrowInterface {
			/// <summary>
			/// JSONObjectから作る
			/// </summary>
			/// <param name="json">解析対象のJSONObjectデータ</param>
			public static JSONData Parse(JSONObject json) {
				// A non-empty object always yields a new instance, but with no fields read, that
				// instance only shows the object had at least one key.
				if (!IsEmptyObject(json)) {
                    var data = new JSONData();
                    data.Read(json);
                    return data;
				} else {
					return null;
				}
			}

			/// <summary>
			/// JSONObjectを読み出す
			/// </summary>
			/// <param name="json">解析対象のJSONObjectデータ</param>
			public void Read(JSONObject json) {
			}

			/// <summary>
			/// JSON構造体に変換
			/// </summary>
			public JSONObject ToJSONObject() {
				var root = new JSONObject();
				return root;
			}
		}
	}
}
