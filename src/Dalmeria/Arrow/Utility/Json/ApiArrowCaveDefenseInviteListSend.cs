/*
 * Converts between JSON text and a small record that holds one guild id. It handles either a whole
 * array of records or a single object. Text goes through DeserializeString, which picks the array
 * or object parser by the first non-blank character. Parse or ParseOne then builds JSONData
 * entries through JSONData.Read, and ToJSONObject turns a record back into a JSONObject. The
 * private helpers are static members of the outer class and are shared with the nested JSONData
 * type.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json {

	public class ApiArrowCaveDefenseInviteListSend {

		public class JSONData : ApiArrowInterface {

			public int guildId;

			public JSONData() {
			}

			public static JSONData Parse(JSONObject json) {
				// An object with no keys yields null rather than a record whose guildId is 0.
				if (!IsEmptyObject(json))
				{
					JSONData _res = new JSONData();
					_res.Read(json);

					return _res;
				}
				return null;
			}

			public void Read(JSONObject json) {
				// CastInt accepts either a JSON number or a numeric string, so 42 and "42" both
				// give 42.
				guildId = CastInt(json ["guildId"]);
			}

			public JSONObject ToJSONObject() {
				JSONObject _json = new JSONObject ();

				_json ["guildId"] = (double)guildId;

				return _json;
			}
		}

		public List<JSONData> m_data;

		public List<JSONData> Data {
			get { return this.m_data; }
		}

		public ApiArrowCaveDefenseInviteListSend() {
		}

		public void ParseString(string jsonString) {
			JSONArray _jsonObj = (JSONArray)DeserializeString (jsonString);
			Parse (_jsonObj);
		}

		public void Parse(JSONArray json) {

			// Each call replaces the list, so Data reflects only the last array parsed. Empty
			// objects in the array are stored as null entries.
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
