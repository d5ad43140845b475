/*
 * Parses a list of apply users. Each top-level record holds an applyUsers array, whose elements
 * become JSONDataApplyUsers records with id, world, avatar, name and level. Parsing runs from
 * outer to inner: ParseString or Parse builds one JSONData per array element, JSONData.Read builds
 * its user list, and each user's Read pulls the five fields. ToJSONObject follows the same path in
 * reverse, rebuilding the nested array from the current applyUsers list. An empty object at either
 * level becomes a null entry rather than a record.
 */
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
  
namespace Dalmeria.Arrow.Utility.Json {
	public class ApiArrowGuildApplyListReceive {
		public List<JSONData> m_data;
		public ApiArrowGuildApplyListReceive() {
		}

		public List<JSONData> Data {
			get {return m_data;}
		}

		/// <summary>
		/// JSON文字列を解析してデータを作る
		/// </summary>
		/// <param name="jsonString">解析するJSON文字列</param>
		public void ParseString(string jsonString) {
			// The text must be a top-level array; a leading '{' makes this cast throw
			// InvalidCastException.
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
				// Each element yields one entry, and an empty object {} yields null.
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
				// Take(1) ends the enumeration at the first key, so one key is enough to make the
				// object non-empty.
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
			// Parses string values with long.Parse and truncates numeric values toward zero, so
			// ids sent either way read the same.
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
			// Only leading whitespace is trimmed before this check; an empty or all-blank string
			// throws IndexOutOfRangeException here.
			if (jsonString [0] == '[') {
				var json = JSONArray.Parse(jsonString);
				return json;
			} else {
				var json = JSONObject.Parse(jsonString);
				return json;
			}
		}
		public class JSONData : ApiArrowInterface {
			public List<JSONDataApplyUsers> applyUsers;

			public JSONData() {
			}

			/// <summary>
			/// JSONObjectから作る
			/// </summary>
			/// <param name="json">解析対象のJSONObjectデータ</param>
			public static JSONData Parse(JSONObject json) {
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
			    // A new list is made on every Read, so reading again replaces earlier users rather
			    // than adding to them.
			    applyUsers = new List<JSONDataApplyUsers>();
				foreach (var value in json ["applyUsers"].Array) {
					// An empty user object adds null, which keeps list positions in step with the
					// JSON array.
					applyUsers.Add (JSONDataApplyUsers.Parse(value.Obj));
				}
			}

			/// <summary>
			/// JSON構造体に変換
			/// </summary>
			public JSONObject ToJSONObject() {
				var root = new JSONObject();
				root ["applyUsers"] = new JSONArray ();
				// applyUsers is set only by Read, so a JSONData built with new and never read has
				// a null list, and this loop throws NullReferenceException.
				foreach (var value in this.applyUsers) {
					root ["applyUsers"].Array.Add (value.ToJSONObject());
				}
				return root;
			}
		}
		public class JSONDataApplyUsers : ApiArrowInterface {
			public long id;
			public int world;
			public int avatar;
			public string name;
			public int level;

			public JSONDataApplyUsers() {
			}

			/// <summary>
			/// JSONObjectから作る
			/// </summary>
			/// <param name="json">解析対象のJSONObjectデータ</param>
			public static JSONDataApplyUsers Parse(JSONObject json) {
				if (!IsEmptyObject(json)) {
                    var data = new JSONDataApplyUsers();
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
				// id is the only field read as a long; world, avatar and level go through CastInt,
				// and each accepts a JSON number or a numeric string.
				this.id = CastLong (json ["id"]);
				this.world = CastInt (json ["world"]);
				this.avatar = CastInt (json ["avatar"]);
				// name is taken as Str with no conversion.
				this.name = json ["name"].Str;
				this.level = CastInt (json ["level"]);
			}

			/// <summary>
			/// JSON構造体に変換
			/// </summary>
			public JSONObject ToJSONObject() {
				var root = new JSONObject();
				// Cast to double, id stays exact only up to 2^53; the int fields always fit
				// exactly.
				root["id"] = (double)this.id;
				root["world"] = (double)this.world;
				root["avatar"] = (double)this.avatar;
				root["name"] = this.name;
				root["level"] = (double)this.level;
				return root;
			}
		}
	}
}
