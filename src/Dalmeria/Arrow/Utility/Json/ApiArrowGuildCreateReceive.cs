/*
 * Reads the guild-creation reply into JSONData records that carry no fields. The parse paths still
 * use the shared deserialize, emptiness-check and cast helpers. The only information a result
 * keeps is whether each JSON object had any keys: JSONData.Parse returns null for an empty object
 * and a fieldless instance otherwise.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;
using System;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowGuildCreateReceive
	{
		public List<JSONData> m_data = null; // Array<JSONData>
		public List<JSONData> Data { get { return m_data; } }

		/// <summary>
		/// 生JSON文字列を解析します
		/// </summary>
		/// <param name="jsonString">JSON string.</param>
		public void ParseString(string jsonString)
		{
			var parsed = (JSONArray)DeserializeString(jsonString);
			Parse(parsed);
		}
		/// <summary>
		/// Parse the specified json.
		/// </summary>
		/// <param name="json">JSON.</param>
		public void Parse(JSONArray json)
		{
			// Each call discards the previous list. An input array of three objects gives three
			// entries, with null wherever an object was empty.
			m_data = new List<JSONData>();
			foreach(JSONValue v in json) {
				var item = JSONData.Parse(v.Obj);
				m_data.Add(item);
			}
		}

		//---

		public static JSONData ParseStringOne(string jsonString) {
			var parsed = (JSONObject)DeserializeString(jsonString); 
			return ParseOne (parsed);
		}
		public static JSONData ParseOne(JSONObject value) {

			var ret = JSONData.Parse(value);
			return ret;
		}

		//---

		private static bool IsEmptyObject(JSONValue value) {
			if (value.Type == JSONValueType.Object) {
				var obj = value.Obj;
				// Stops after the first key, so emptiness is decided without walking the whole
				// object.
				return 0 == obj.Take(1).Count();
			}
			else if (value.Type == JSONValueType.Array) {
				var array = value.Array;
				return 0 == array.Length;
			}
			return false;
		}

		//---

		private static int CastInt(JSONValue json) {
			var jsonInternal = json;
			// A numeric string is parsed, otherwise the JSON number is truncated toward zero, so
			// -3.7 gives -3.
			return null != jsonInternal.Str
				? int.Parse(jsonInternal.Str)
					: (int)jsonInternal.Number;
		}
		private static long CastLong(JSONValue json) {
			var jsonInternal = json;
			return null != jsonInternal.Str
				? long.Parse(jsonInternal.Str)
					: (long)jsonInternal.Number;
		}
		private static DateTime StringToDateTime(JSONValue json) {
			var date = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds (CastLong (json));
			return date;
		}
		private static object DeserializeString(string jsonString) {
			jsonString = jsonString.TrimStart();
			// Leading whitespace is removed first, so "  [ ]" is still recognised as an array.
			if ('[' == jsonString [0]) {
				var parsed = JSONArray.Parse(jsonString);
				return parsed;
			} else {
				var parsed = JSONObject.Parse(jsonString); 
				return parsed;
			}
		}

		//----------

		public class JSONData : ApiArrowInterface
		{

			public static ApiArrowGuildCreateReceive.JSONData Parse(JSONObject json) {
				// For {} this returns null, while {"a":1} returns a new instance; the keys
				// themselves are ignored.
				if(!IsEmptyObject(json)) {
					var item = new ApiArrowGuildCreateReceive.JSONData();
					item.Read(json);
					return item;
				}
				return null;
			}
			/// <summary>
			/// Reads no keys, so any content in the object is dropped.
			/// </summary>
			public void Read(JSONObject json) {
			}

			public JSONObject ToJSONObject() {
				// Always returns a new empty object. Writing an instance out and parsing it back
				// therefore yields null from Parse, not an instance.
				var json = new JSONObject ();
				return json;
			}
		}

	}
}
