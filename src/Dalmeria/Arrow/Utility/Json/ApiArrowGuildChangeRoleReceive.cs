/*
 * Reads a JSON reply holding a guild status record and a guild user record into typed objects, and
 * writes them back to JSON. Text is trimmed, then parsed as an array or an object depending on its
 * first character. Array elements become JSONData entries in m_data, while a lone object is
 * returned by ParseStringOne. Each JSONData reads its nested guildStatus and guildUser objects
 * through their own Parse methods, which return null for an empty object. The cast helpers accept
 * numbers sent either as JSON numbers or as numeric strings.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;
using System;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowGuildChangeRoleReceive
	{
		/// <summary>
		/// Null until Parse or ParseString runs. Each call replaces it with a new list instead of
		/// appending to the old one.
		/// </summary>
		public List<JSONData> m_data = null; // Array<JSONData>
		public List<JSONData> Data { get { return m_data; } }

		/// <summary>
		/// 生JSON文字列を解析します
		/// </summary>
		/// <param name="jsonString">JSON string.</param>
		public void ParseString(string jsonString)
		{
			// The cast needs text whose first non-whitespace character is '['. Any other text is
			// parsed as an object, and this cast then throws InvalidCastException.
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
				// An empty element object makes JSONData.Parse return null, and that null is still
				// added. The list therefore keeps one entry per array element, so callers must
				// check entries for null.
				var item = JSONData.Parse(v.Obj);
				m_data.Add(item);
			}
		}

		//---

		public static JSONData ParseStringOne(string jsonString) {
			// Needs object-shaped text; an array string makes this cast throw.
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
				// Take(1) checks for at least one key without enumerating the rest of the object.
				return 0 == obj.Take(1).Count();
			}
			else if (value.Type == JSONValueType.Array) {
				var array = value.Array;
				return 0 == array.Length;
			}
			// A value that is neither an object nor an array, such as a number or string, is never
			// treated as empty.
			return false;
		}

		//---

		private static int CastInt(JSONValue json) {
			var jsonInternal = json;
			// A string value goes through int.Parse, so "42" gives 42 and a non-numeric string
			// throws FormatException. A JSON number is truncated, so 42.9 gives 42.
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
			// Treats the value as whole seconds since the Unix epoch in UTC; 86400 yields one day
			// after the epoch.
			var date = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds (CastLong (json));
			return date;
		}
		private static object DeserializeString(string jsonString) {
			jsonString = jsonString.TrimStart();
			// An empty or all-whitespace string has no first character, so this index throws
			// IndexOutOfRangeException.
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
			public ApiArrowGuildChangeRoleReceive.JSONDataGuildStatus guildStatus; // class:			
			public ApiArrowGuildChangeRoleReceive.JSONDataGuildUser guildUser; // class:			

			public static ApiArrowGuildChangeRoleReceive.JSONData Parse(JSONObject json) {
				// An empty object gives null instead of an instance with default fields, so
				// callers can tell an absent record from one holding zeros.
				if(!IsEmptyObject(json)) {
					var item = new ApiArrowGuildChangeRoleReceive.JSONData();
					item.Read(json);
					return item;
				}
				return null;
			}
			public void Read(JSONObject json) {
				// Either nested Parse returns null when its object is empty, which leaves that
				// field null. ToJSONObject dereferences both fields, so both must be set before
				// writing.
				guildStatus = ApiArrowGuildChangeRoleReceive.JSONDataGuildStatus.Parse(json["guildStatus"].Obj);
				guildUser = ApiArrowGuildChangeRoleReceive.JSONDataGuildUser.Parse(json["guildUser"].Obj);
			}

			public JSONObject ToJSONObject() {
				var json = new JSONObject ();
				json ["guildStatus"] = guildStatus.ToJSONObject ();
				json ["guildUser"] = guildUser.ToJSONObject ();
				return json;
			}
		}

		public class JSONDataGuildStatus : ApiArrowInterface
		{
			public int id; // int:			
			public int userNum; // int:			
			public int userMax; // int:			

			public static ApiArrowGuildChangeRoleReceive.JSONDataGuildStatus Parse(JSONObject json) {
				if(!IsEmptyObject(json)) {
					var item = new ApiArrowGuildChangeRoleReceive.JSONDataGuildStatus();
					item.Read(json);
					return item;
				}
				return null;
			}
			public void Read(JSONObject json) {
				id = CastInt(json["id"]);
				userNum = CastInt(json["userNum"]);
				userMax = CastInt(json["userMax"]);
			}

			public JSONObject ToJSONObject() {
				var json = new JSONObject ();
				// Ints are stored as doubles because that is the library's numeric type, and every
				// int fits a double exactly.
				json ["id"] = (double)id;
				json ["userNum"] = (double)userNum;
				json ["userMax"] = (double)userMax;
				return json;
			}
		}

		public class JSONDataGuildUser : ApiArrowInterface
		{
			public long id; // int:			
			public int avatar; // int:			
			public string name; // string:			
			public int level; // int:			
			public int role; // int:			
			public int lastLogin; // int:			
			public int point; // int:			
			public int raidNum; // int:			

			public static ApiArrowGuildChangeRoleReceive.JSONDataGuildUser Parse(JSONObject json) {
				if(!IsEmptyObject(json)) {
					var item = new ApiArrowGuildChangeRoleReceive.JSONDataGuildUser();
					item.Read(json);
					return item;
				}
				return null;
			}
			public void Read(JSONObject json) {
				// Read as a long. ToJSONObject writes it back exactly only while its magnitude
				// stays within 2^53, the range a double holds without rounding.
				id = CastLong(json["id"]);
				avatar = CastInt(json["avatar"]);
				// Unlike the numeric fields, the name skips the cast helpers and is kept as the
				// raw Str value.
				name = json["name"].Str;
				level = CastInt(json["level"]);
				role = CastInt(json["role"]);
				lastLogin = CastInt(json["lastLogin"]);
				point = CastInt(json["point"]);
				raidNum = CastInt(json["raidNum"]);
			}

			public JSONObject ToJSONObject() {
				var json = new JSONObject ();
				json ["id"] = (double)id;
				json ["avatar"] = (double)avatar;
				json ["name"] = name;
				json ["level"] = (double)level;
				json ["role"] = (double)role;
				json ["lastLogin"] = (double)lastLogin;
				json ["point"] = (double)point;
				json ["raidNum"] = (double)raidNum;
				return json;
			}
		}

	}
}
