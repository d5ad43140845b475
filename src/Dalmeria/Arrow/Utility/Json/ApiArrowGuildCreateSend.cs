/*
 * Converts JSON to and from JSONData objects holding a name, logo and country. Text is trimmed and
 * parsed as an array or an object by its first character. Array elements become entries of m_data,
 * and a lone object goes through ParseStringOne. Every path ends in JSONData.Parse, which returns
 * null for an empty object, and ToJSONObject writes the same three keys back.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;
using System;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowGuildCreateSend
	{
		/// <summary>
		/// Null before the first parse. Each Parse call installs a fresh list.
		/// </summary>
		public List<JSONData> m_data = null; // Array<JSONData>
		public List<JSONData> Data { get { return m_data; } }

		/// <summary>
		/// 生JSON文字列を解析します
		/// </summary>
		/// <param name="jsonString">JSON string.</param>
		public void ParseString(string jsonString)
		{
			// Requires array text, since the result is cast to JSONArray.
			var parsed = (JSONArray)DeserializeString(jsonString);
			Parse(parsed);
		}
		/// <summary>
		/// Parse the specified json.
		/// </summary>
		/// <param name="json">JSON.</param>
		public void Parse(JSONArray json)
		{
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
				// An object with any key at all counts as non-empty, even if the expected keys are
				// absent.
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
			// Checking Str first lets integers arrive quoted or bare. int.Parse throws
			// OverflowException for values outside the int range.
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
			// Seconds are counted from midnight UTC at the Unix epoch; 3600 yields one hour after
			// it.
			var date = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds (CastLong (json));
			return date;
		}
		private static object DeserializeString(string jsonString) {
			jsonString = jsonString.TrimStart();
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
			public string name; // string:			
			public int logo; // int:			
			public int country; // int:			

			public static ApiArrowGuildCreateSend.JSONData Parse(JSONObject json) {
				// Null comes back for {}, so callers must null-check before reading fields.
				if(!IsEmptyObject(json)) {
					var item = new ApiArrowGuildCreateSend.JSONData();
					item.Read(json);
					return item;
				}
				return null;
			}
			public void Read(JSONObject json) {
				// name is copied straight from Str, while logo and country go through CastInt.
				name = json["name"].Str;
				logo = CastInt(json["logo"]);
				country = CastInt(json["country"]);
			}

			public JSONObject ToJSONObject() {
				var json = new JSONObject ();
				json ["name"] = name;
				// Written as doubles, so a logo read from the string "3" comes back as the number
				// 3.
				json ["logo"] = (double)logo;
				json ["country"] = (double)country;
				return json;
			}
		}

	}
}
