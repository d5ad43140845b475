/*
 * Parses a response whose records define no fields. A top-level array becomes a list of JSONData
 * through ParseString, and a single object becomes one JSONData through ParseStringOne.
 * ToJSONObject emits an empty object, so a round trip keeps only whether each record was empty or
 * not.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowQuestBuyChanceReceive
	{
		public List<JSONData> m_data;

		public List<JSONData> Data {
			get { return m_data; }
		}

		public void ParseString(string jsonString)
		{
			var jsonObj = DeserializeString(jsonString);
			// Only array input reaches Parse; an object payload fails this cast with
			// InvalidCastException.
			var val = (JSONArray)jsonObj;
			this.Parse(val);
		}

		public void Parse(JSONArray json)
		{
			m_data = new List<JSONData>();
			foreach (var val in json) {
				var data = JSONData.Parse(val.Obj);
				m_data.Add(data);
			}
		}

		public static JSONData ParseStringOne(string jsonString)
		{
			var jsonObj = DeserializeString(jsonString);
			var val = (JSONObject)jsonObj;
			return ParseOne(val);
		}
		public static JSONData ParseOne(JSONObject value)
		{
			var obj = JSONData.Parse(value);
			return obj;
		}

		private static bool IsEmptyObject(JSONValue value)
		{
			if (value.Type == JSONValueType.Object) {
				var obj = value.Obj;
				// Take(1).Count() only asks whether one key exists, so large objects are not
				// enumerated in full.
				return 0 == obj.Take(1).Count();
			} else if (value.Type == JSONValueType.Array) {
				var array = value.Array;
				return 0 == array.Length;
			}
			return false;
		}

		private static int CastInt(JSONValue json)
		{
			var val = json;
			return ( val.Str == null ) ? (int)val.Number : int.Parse(val.Str);
		}
		private static long CastLong(JSONValue json)
		{
			var val = json;
			return ( val.Str == null ) ? (long)val.Number : long.Parse(val.Str);
		}
		private static DateTime StringToDateTime(JSONValue json)
		{
			var time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds( CastLong(json) );
			return time;
		}

		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart();
			object obj;
			// A leading '[' selects JSONArray.Parse, and any other first character is handed to
			// JSONObject.Parse.
			if (jsonString[0] == '[') {
				obj = JSONArray.Parse(jsonString);
			} else {
				obj = JSONObject.Parse(jsonString);
			}
			return obj;
		}


		public class JSONData : ApiArrowInterface
		{

			public static JSONData Parse(JSONObject json)
			{
				// A non-empty object gives a blank JSONData because Read takes no keys, and an
				// empty one gives null.
				if (!IsEmptyObject(json))
				{
					var val = new JSONData();
					val.Read(json);
					return val;
				}
				return null;
			}

			public void Read(JSONObject json)
			{
			}

			public JSONObject ToJSONObject()
			{
				var obj = new JSONObject();
				return obj;
			}

		}

	}
}
