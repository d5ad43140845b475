/*
 * Maps a record with a cave id and a list of integer unit ids to and from JSON, for arrays of
 * records or a single object. Text reaches DeserializeString, then Parse or ParseOne, which call
 * JSONData.Parse and Read for each object. ToJSONObject rebuilds the same two keys for output.
 * Read and ToJSONObject walk unitIds in the same direction, so a record written and read back
 * keeps its unit order.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json {

	public class ApiArrowCaveDefenseStartInviteSend {

		public class JSONData : ApiArrowInterface {

			public long caveId;
			public List<int> unitIds;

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
				caveId = CastLong(json ["caveId"]);
				// A fresh list is built on every Read, so reading into a reused record replaces
				// its unit ids rather than appending to them. Each element may be a number or a
				// numeric string.
				unitIds = new List<int>();
				foreach (var tmpjson in json ["unitIds"].Array) {
					unitIds.Add( CastInt(tmpjson) );
				}
			}

			public JSONObject ToJSONObject() {
				JSONObject _json = new JSONObject ();

				_json ["caveId"] = (double)caveId;
				// An empty unitIds writes an empty array, while a null list makes the foreach
				// below throw.
				_json ["unitIds"] = new JSONArray ();
				foreach (var data in unitIds) {
					_json ["unitIds"].Array.Add ((double)data);
				}

				return _json;
			}
		}

		public List<JSONData> m_data;

		public List<JSONData> Data {
			get { return this.m_data; }
		}

		public ApiArrowCaveDefenseStartInviteSend() {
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
			// Treats the value as seconds since the Unix epoch in UTC, so 86400 gives 1970-01-02
			// 00:00:00 UTC.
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
