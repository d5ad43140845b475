/*
 * Maps a JSON body carrying guildId, userId, world and role to typed JSONData objects and back.
 * ParseString and Parse fill m_data with one entry per array element, while ParseStringOne and
 * ParseOne handle a single object. All these routes go through JSONData.Parse, which returns null
 * for an empty object. ToJSONObject writes the four fields back as JSON numbers.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;
using System;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowGuildChangeRoleSend
	{
		/// <summary>
		/// Replaced wholesale on every Parse, and stays null until the first call.
		/// </summary>
		public List<JSONData> m_data = null; // Array<JSONData>
		public List<JSONData> Data { get { return m_data; } }

		/// <summary>
		/// 生JSON文字列を解析します
		/// </summary>
		/// <param name="jsonString">JSON string.</param>
		public void ParseString(string jsonString)
		{
			// Casting to JSONArray fails for object-shaped text; use ParseStringOne for a single
			// object.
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
				// Each element must be an object. The null that JSONData.Parse returns for an
				// empty object is stored as is.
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
			// Str is non-null only for string values, so "7" is parsed and a bare 7.0 is cast.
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
			// Only the first non-whitespace character decides the parse: '[' means array, and
			// anything else goes to the object parser.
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
			public int guildId; // int:			
			public long userId; // int:			
			public int world; // int:			
			public int role; // int:			

			public static ApiArrowGuildChangeRoleSend.JSONData Parse(JSONObject json) {
				// Returning null for {} lets callers tell a missing record from one whose ids are
				// zero.
				if(!IsEmptyObject(json)) {
					var item = new ApiArrowGuildChangeRoleSend.JSONData();
					item.Read(json);
					return item;
				}
				return null;
			}
			public void Read(JSONObject json) {
				guildId = CastInt(json["guildId"]);
				// userId goes through CastLong, so either a JSON number or a numeric string such
				// as "1001" is accepted.
				userId = CastLong(json["userId"]);
				world = CastInt(json["world"]);
				role = CastInt(json["role"]);
			}

			public JSONObject ToJSONObject() {
				var json = new JSONObject ();
				json ["guildId"] = (double)guildId;
				// The long becomes a double here, so it stays exact only up to 2^53 in magnitude.
				json ["userId"] = (double)userId;
				json ["world"] = (double)world;
				json ["role"] = (double)role;
				return json;
			}
		}

	}
}
