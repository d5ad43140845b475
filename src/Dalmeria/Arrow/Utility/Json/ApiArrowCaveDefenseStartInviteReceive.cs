/*
 * Reads and writes a record that carries one defense id as a long, for either a JSON array of such
 * records or a single object. ParseString expects text starting with '[' and fills m_data.
 * ParseStringOne expects an object and returns one record directly. Both rely on DeserializeString
 * to choose the parser and on JSONData.Parse, which returns null for an object with no keys.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json {

	public class ApiArrowCaveDefenseStartInviteReceive {

		public class JSONData : ApiArrowInterface {

			public long defenseId;

			public JSONData() {
			}

			public static JSONData Parse(JSONObject json) {
				if (!IsEmptyObject(json))
				{
					JSONData _res = new JSONData();
					_res.Read(json);

					return _res;
				}
				return null;
			}

			public void Read(JSONObject json) {
				// CastLong truncates a fractional number, so 7.9 becomes 7, and long.Parse throws
				// FormatException for a non-numeric string.
				defenseId = CastLong(json ["defenseId"]);
			}

			public JSONObject ToJSONObject() {
				JSONObject _json = new JSONObject ();

				// JSON numbers are written as double, which holds integers exactly only up to
				// 2^53, so a larger defenseId would be rounded.
				_json ["defenseId"] = (double)defenseId;

				return _json;
			}
		}

		public List<JSONData> m_data;

		public List<JSONData> Data {
			get { return this.m_data; }
		}

		public ApiArrowCaveDefenseStartInviteReceive() {
		}

		public void ParseString(string jsonString) {
			JSONArray _jsonObj = (JSONArray)DeserializeString (jsonString);
			Parse (_jsonObj);
		}

		public void Parse(JSONArray json) {

			this.m_data = new List<JSONData>();

			foreach(JSONValue obj in json) {
				JSONData _j = JSONData.Parse (obj.Obj);
				this.m_data.Add( _j );
			}
		}

		public static JSONData ParseStringOne(string jsonString) {
			JSONObject _jsonObj = (JSONObject)DeserializeString (jsonString);
			return ParseOne (_jsonObj);
		}

		public static JSONData ParseOne(JSONObject value) {
			JSONData _j = JSONData.Parse(value);
			return _j;
		}

		private static bool IsEmptyObject(JSONValue value) {
			if (value.Type == JSONValueType.Object) {
				var obj = value.Obj;
				return 0 == ((IEnumerable<KeyValuePair<string, JSONValue>>)obj).Take (1).Count ();
			} else if (value.Type == JSONValueType.Array) {
				var array = value.Array;
				return 0 == array.Length;
			}
			return false;
		}

		private static int CastInt(JSONValue json) {
			return json.Str != null ? int.Parse (json.Str) : (int)json.Number;
		}

		private static long CastLong(JSONValue json) {
			return json.Str != null ? long.Parse (json.Str) : (long)json.Number;
		}

		private static DateTime StringToDateTime(JSONValue json) {
			DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
			return dt;
		}

		private static object DeserializeString(string jsonString) {
			// Leading whitespace is trimmed so the first-character test sees '[' in "  [..]". An
			// empty or all-blank string makes jsonString[0] throw IndexOutOfRangeException.
			jsonString = jsonString.TrimStart ();
			if (jsonString [0] == '[') {
				JSONArray ary = JSONArray.Parse (jsonString);
				return ary;
			} else {
				JSONObject json = JSONObject.Parse (jsonString);
				return json;
			}
		}
	}
}
