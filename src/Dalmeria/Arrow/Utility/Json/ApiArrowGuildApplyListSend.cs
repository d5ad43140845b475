/*
 * Reads and writes a single-integer guildId payload. Text is turned into parsed values by
 * DeserializeString, which picks array or object parsing from the first non-blank character.
 * ParseString and Parse then fill Data with one JSONData per array element, while ParseStringOne
 * and ParseOne return a single record from one object. JSONData.Read pulls guildId, and
 * ToJSONObject writes it back as the object's only key. Any empty object becomes null instead of a
 * record.
 */
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
  
namespace Dalmeria.Arrow.Utility.Json {
	public class ApiArrowGuildApplyListSend {
		public List<JSONData> m_data;
		public ApiArrowGuildApplyListSend() {
		}

		public List<JSONData> Data {
			get {return m_data;}
		}

		/// <summary>
		/// JSON文字列を解析してデータを作る
		/// </summary>
		/// <param name="jsonString">解析するJSON文字列</param>
		public void ParseString(string jsonString) {
			// Needs array-shaped text; an object-shaped string reaches this cast as a JSONObject
			// and throws InvalidCastException.
			JSONArray json = (JSONArray)DeserializeString(jsonString);
			Parse (json);
			return;
		}

		/// <summary>
		/// JSONObjectからデータを作る
		/// </summary>
		/// <param name="json">JSON解析済みデータ</param>
		public void Parse(JSONArray json) {
			// The previous list is discarded on each call, not merged.
			m_data = new List<JSONData>();
			foreach(var value in json) {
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
				return (0 == (from _obj in obj select _obj).Take(1).Count());
			} else if (value.Type == JSONValueType.Array) {
				JSONArray arr = value.Array;
				return (0 == arr.Length);
			} else {
				return false;
			}
		}
		private static int CastInt(JSONValue json) {
			// JSON numbers are truncated toward zero by the cast, so -2.5 gives -2; strings go
			// through int.Parse, which throws FormatException on non-numeric text and
			// OverflowException past the int range.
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
			if (jsonString [0] == '[') {
				var json = JSONArray.Parse(jsonString);
				return json;
			} else {
				var json = JSONObject.Parse(jsonString);
				return json;
			}
		}
		public class JSONData : ApiArrowInterface {
			public int guildId;

			public JSONData() {
			}

			/// <summary>
			/// JSONObjectから作る
			/// </summary>
			/// <param name="json">解析対象のJSONObjectデータ</param>
			public static JSONData Parse(JSONObject json) {
				// {} returns null here, so a missing payload and a zero guildId stay
				// distinguishable.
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
				// Uses CastInt, so guildId may be either a JSON number or a numeric string.
				this.guildId = CastInt (json ["guildId"]);
			}

			/// <summary>
			/// JSON構造体に変換
			/// </summary>
			public JSONObject ToJSONObject() {
				var root = new JSONObject();
				// Written as a double, the JSON number type; every int value converts exactly.
				root["guildId"] = (double)this.guildId;
				return root;
			}
		}
	}
}
