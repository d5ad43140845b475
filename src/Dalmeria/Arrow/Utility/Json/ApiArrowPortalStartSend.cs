/*
 * Converts JSON text into typed records and back. ParseString takes a top-level array and fills
 * m_data with one JSONData per element, while ParseStringOne takes a single object and returns one
 * JSONData. Each JSONData reads a battleId and a units array, and passes every unit object to
 * JSONDataUnits. ToJSONObject rebuilds the same shape. The private static helpers are shared by
 * the nested classes, which reach them through the enclosing type.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowPortalStartSend
	{
		/// <summary>
		/// Stays null until Parse runs, and Data hands out this same list rather than a copy.
		/// </summary>
		public List<JSONData> m_data;

		public List<JSONData> Data {
			get { return m_data; }
		}

		public void ParseString(string jsonString)
		{
			var jsonObj = DeserializeString(jsonString);
			// Input starting with '{' parses as a JSONObject, so this cast throws
			// InvalidCastException; single objects belong in ParseStringOne.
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
				// Take(1) stops at the first entry, so emptiness is known without walking every
				// key.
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
			// A JSON number has no Str, so its double is truncated toward zero (3.9 gives 3). A
			// quoted "42" goes through int.Parse and gives 42, while non-numeric text throws.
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
			// Only the first non-space character decides the parser, and an empty or
			// all-whitespace string throws IndexOutOfRangeException on this index.
			if (jsonString[0] == '[') {
				obj = JSONArray.Parse(jsonString);
			} else {
				obj = JSONObject.Parse(jsonString);
			}
			return obj;
		}


		public class JSONData : ApiArrowInterface
		{
			public long battleId;
			public List<JSONDataUnits> units;

			public static JSONData Parse(JSONObject json)
			{
				// An empty object gives null instead of a record, and Parse(JSONArray) adds that
				// null to m_data as it is.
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
				battleId = CastLong(json["battleId"]);

				units = new List<JSONDataUnits>();
				foreach (var val in json["units"].Array) {
					units.Add(JSONDataUnits.Parse(val.Obj));
				}

			}

			public JSONObject ToJSONObject()
			{
				var obj = new JSONObject();
				obj["battleId"] = (JSONValue)battleId;

				obj["units"] = new JSONArray();
				foreach (var val in units) {
					obj["units"].Array.Add(val.ToJSONObject());
				}

				return obj;
			}

		}


		public class JSONDataUnits : ApiArrowInterface
		{
			public int id;
			public long eUserId;
			public int eWorld;

			public static JSONDataUnits Parse(JSONObject json)
			{
				if (!IsEmptyObject(json))
				{
					var val = new JSONDataUnits();
					val.Read(json);
					return val;
				}
				return null;
			}

			public void Read(JSONObject json)
			{
				id = CastInt(json["id"]);
				eUserId = CastLong(json["eUserId"]);
				eWorld = CastInt(json["eWorld"]);

			}

			public JSONObject ToJSONObject()
			{
				var obj = new JSONObject();
				obj["id"] = (JSONValue)id;
				obj["eUserId"] = (JSONValue)eUserId;
				obj["eWorld"] = (JSONValue)eWorld;

				return obj;
			}

		}

	}
}
