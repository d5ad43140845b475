/*
 * Models the arena data-reset request JSON as a list of JSONData entries that carry no fields.
 * ParseString trims the text, DeserializeString dispatches on the first character, and Parse
 * stores one JSONData.Parse result per array element. Each result is null for an empty object and
 * a field-less instance otherwise. ToJSONObject on an entry always yields an empty object, so a
 * round trip keeps only the element count.
 */
using System;using Boomlagoon.JSON;using System.Collections.Generic;using System.Linq;namespace Dalmeria.Arrow.Utility.Json{
    /// <summary>
	/// アリーナ データ削除
	/// </summary>
	public class ApiArrowArenaResetSend
	{
		/// <summary>
		/// Public and also exposed through Data; both reach the same list instance.
		/// </summary>
		public List<JSONData> m_data;
		public ApiArrowArenaResetSend(){}
		public List<JSONData> Data {get { return m_data; }}
		public void ParseString(string jsonString)
		{
			// Requires a JSON array at the top level; a non-array top level fails at this cast.
			JSONArray json = (JSONArray)DeserializeString(jsonString);
			Parse(json);
		}
		public void Parse(JSONArray json)
		{
			m_data = new List<JSONData>();
			foreach (JSONValue values in json) {
				// Reading values.Obj assumes each element is an object.
				JSONData jsondata = JSONData.Parse(values.Obj);
				m_data.Add(jsondata);
			}
		}
		public static JSONData ParseStringOne(string jsonString)
		{
			JSONObject json = (JSONObject)DeserializeString(jsonString);
			return ParseOne(json);
		}
		public static JSONData ParseOne(JSONObject value)
		{
			JSONData jsondata = JSONData.Parse(value);
			return jsondata;
		}
		private static bool IsEmptyObject(JSONValue value)
		{
			if (value.Type == JSONValueType.Object) {
				var obj = value.Obj;
				// An object counts as empty when it has no first key/value pair.
				return 0 == obj.Take(1).Count();
			}
			if (value.Type == JSONValueType.Array) {
				var arr = value.Array;
				return 0 == arr.Length;
			}
			return false;
		}
		private static int CastInt(JSONValue json)
		{
			return json.Str == null ? (int)json.Number : int.Parse(json.Str);
		}
		private static long CastLong(JSONValue json)
		{
			// Parses a string with long.Parse, so ids beyond the int range survive; a number is
			// cast, which truncates any fraction.
			return json.Str == null ? (long)json.Number : long.Parse(json.Str);
		}
		private static DateTime StringToDateTime(JSONValue json)
		{
			// For example, 3600 gives 1970-01-01 01:00:00 with Kind Utc.
			DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
			return dt;
		}
		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart();
			// TrimStart lets leading spaces or newlines come before the '[' check.
			if (jsonString[0] == '[')
				return JSONArray.Parse(jsonString);
			else
				return JSONObject.Parse(jsonString);
		}
		public class JSONData : ApiArrowInterface
		{
			public JSONData(){}
			public static JSONData Parse(JSONObject json)
			{
				if (!IsEmptyObject(json)) {
					JSONData jsondata = new JSONData();
					jsondata.Read(json);
					return jsondata;
				}
				return null;
			}
			public void Read(JSONObject json)
			{
			}
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				return json;
			}
		}
	}
}
