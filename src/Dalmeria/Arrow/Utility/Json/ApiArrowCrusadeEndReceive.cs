/*
 * Parses a reply whose records carry no fields, so only the shape of the JSON matters. Array text
 * goes through ParseString, DeserializeString and Parse into Data, one entry per element. Object
 * text goes through ParseStringOne, DeserializeString and ParseOne. JSONData.Parse returns null
 * for an empty object and a blank record otherwise, and ToJSONObject always gives an empty object.
 */
#pragma warning disable 219

using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
using Dalmeria.Arrow;
using Dalmeria.Arrow.Utility.Json;
namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowCrusadeEndReceive
	{
		public List<JSONData> m_data;
		public ApiArrowCrusadeEndReceive ()
		{
		}

		/// <summary>
		/// Returns the list built by the last Parse call, or null if Parse has not run.
		/// </summary>
		public List<JSONData> Data {
			get {
				return m_data;
			}
		}

		public void ParseString (String jsonString)
		{
			JSONArray json = (JSONArray)DeserializeString (jsonString);
			Parse (json);
		}

		public void Parse (JSONArray json)
		{
			m_data = new List<JSONData> ();
			foreach (JSONValue v in json) {
				JSONData p = JSONData.Parse (v.Obj);
				m_data.Add (p);
			}
			return;
		}

		public static JSONData ParseStringOne (String jsonString)
		{
			JSONObject json = (JSONObject)DeserializeString (jsonString);
			return ParseOne (json);
		}

		public static ApiArrowCrusadeEndReceive.JSONData ParseOne (JSONObject value)
		{
			JSONData parse = JSONData.Parse (value);
			return parse;
		}

		static bool IsEmptyObject (JSONValue value)
		{
			if (value.Type == JSONValueType.Object) {
				JSONObject Obj = value.Obj;
				return 0 == (Obj.Take (1).Count ());
			}
			if (value.Type == JSONValueType.Array) {
				JSONArray Arr = value.Array;
				return 0 == Arr.Length;
			}
			return false;
		}

		static int CastInt (JSONValue json)
		{
			JSONValue sender = json;
			// A value carrying the string "7" is parsed to 7, and a number 7.9 is cast to 7.
			// int.Parse throws FormatException or OverflowException on bad or out-of-range text.
			return ((sender.Str != null)
				? int.Parse (sender.Str)
				: ((int)sender.Number));
		}

		static long CastLong (JSONValue json)
		{
			JSONValue sender = json;
			return ((sender.Str != null)
				? long.Parse (sender.Str)
				: ((long)sender.Number));
		}
		/// <summary>
		/// Strings to date time.
		/// </summary>
		/// <returns>The to date time.</returns>
		/// <param name="json">JSONValue 形式のDateData.</param>
		static DateTime StringToDateTime (JSONValue json)
		{
			DateTime result
				= new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds (CastLong (json));
			return result;
		}

		static object DeserializeString (String jsonString)
		{
			jsonString = jsonString.TrimStart (new Char [] {});
			if (jsonString [0] == '[') {
				JSONArray json1 = JSONArray.Parse (jsonString);
				return json1;
			}
			JSONObject json2 = JSONObject.Parse (jsonString);
			return json2;
		}
		public class JSONData : ApiArrowInterface
		{
			public JSONData ()
			{
			}

			public static ApiArrowCrusadeEndReceive.JSONData Parse (JSONObject json)
			{
				if (!ApiArrowCrusadeEndReceive.IsEmptyObject (json)) {
					var v = new ApiArrowCrusadeEndReceive.JSONData ();
					v.Read (json);
					return v;
				}
				return null;
			}

			public void Read (JSONObject json)
			{
			}

			public JSONObject ToJSONObject ()
			{
				var obj = new JSONObject ();
				return obj;
			}
		}
	}
}
