/*
 * Turns JSON text into a list of JSONData elements, or into a single one, for a response whose
 * elements hold no fields. DeserializeString picks array or object parsing from the first
 * non-blank character. ParseString and ParseStringOne then cast that result to the shape they
 * expect. Each element goes through JSONData.Parse, which turns an empty object into null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowChatBattleEndReceive
	{
		/// <summary>
		/// This list is null until Parse runs, and each Parse call builds a new list instead of
		/// appending. Empty-object elements are stored as null, so list positions match the source
		/// array.
		/// </summary>
		public List<ApiArrowChatBattleEndReceive.JSONData> m_data;
		public List<ApiArrowChatBattleEndReceive.JSONData> Data {
			get {
				return m_data;
			}
		}

		public ApiArrowChatBattleEndReceive()
		{
		}

		public void ParseString(string jsonString)
		{
			// This cast throws InvalidCastException if the text is a single object, because
			// DeserializeString then returns a JSONObject.
			JSONArray jsonArray = (JSONArray)DeserializeString(jsonString);
			Parse(jsonArray);
		}
		
		public void Parse(JSONArray json)
		{
			m_data = new List<ApiArrowChatBattleEndReceive.JSONData>();
			foreach (var val in json) {
				ApiArrowChatBattleEndReceive.JSONData jSONData = ApiArrowChatBattleEndReceive.JSONData.Parse (val.Obj);
				m_data.Add (jSONData);
			}
		}

		public static ApiArrowChatBattleEndReceive.JSONData ParseStringOne(string jsonString)
		{
			JSONObject jsonObject = (JSONObject)DeserializeString(jsonString);
			return ParseOne(jsonObject);
		}

		public static ApiArrowChatBattleEndReceive.JSONData ParseOne(JSONObject value)
		{
			ApiArrowChatBattleEndReceive.JSONData jSONData = ApiArrowChatBattleEndReceive.JSONData.Parse (value);
			return jSONData;
		}

		/// <summary>
		/// Take(1) stops after the first member, so the check costs the same however large the
		/// object is. A value that is neither an object nor an array is never treated as empty.
		/// </summary>
		private static bool IsEmptyObject(JSONValue value)
		{
			if(value.Type == JSONValueType.Object) {
				JSONObject obj = value.Obj;
				return 0 == obj.Take(1).Count<KeyValuePair<string, JSONValue>>();
			}
			if(value.Type == JSONValueType.Array) {
				JSONArray arr = value.Array;
				return 0 == arr.Length;
			}
			return false;
		}

		private static int CastInt(JSONValue json)
		{
			JSONValue jsonValue = json;
			string text = jsonValue.Str;
			if (text == null) {
				return (int)jsonValue.Number;
			}
			return int.Parse (jsonValue.Str);
		}

		private static long CastLong(JSONValue json)
		{
			JSONValue jsonValue = json;
			string text = jsonValue.Str;
			if (text == null) {
				return (long)jsonValue.Number;
			}
			return long.Parse (jsonValue.Str);
		}

		private static DateTime StringToDateTime(JSONValue json)
		{
			DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds((double)ApiArrowChatBattleEndReceive.CastLong(json));
			return dateTime;
		}

		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart ();
			// A null string fails at TrimStart. An empty or all-whitespace string fails here with
			// IndexOutOfRangeException, because there is no first character to read.
			if (jsonString [0] == '[') {
				JSONArray jsonArray = JSONArray.Parse (jsonString);
				return jsonArray;
			}
			JSONObject jsonObject = JSONObject.Parse (jsonString);
			return jsonObject;
		}
		
		public class JSONData : ApiArrowInterface
		{
			public JSONData()
			{
			}

			public static ApiArrowChatBattleEndReceive.JSONData Parse(JSONObject json)
			{
				if (IsEmptyObject ((JSONValue)json)) {
					return null;
				}
				ApiArrowChatBattleEndReceive.JSONData jSONData = new ApiArrowChatBattleEndReceive.JSONData ();
				jSONData.Read (json);
				return jSONData;
			}

			public void Read(JSONObject json)
			{
			}

			public JSONObject ToJSONObject()
			{
				JSONObject jsonObject = new JSONObject();
				return jsonObject;
			}
		}
	}
}
