/*
 * Turns a reply into typed records that each hold one integer difficulty, and can turn a record
 * back into JSON. ParseString and Parse fill Data with one record per array element, and
 * ParseStringOne and ParseOne return a single record from one object. Every record is built by
 * JSONData.Parse, which returns null for an empty object, so Data keeps the array's length but can
 * hold nulls. Numbers are read through CastInt, which accepts either numeric or quoted values.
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
	public class ApiArrowCrusadeDemotionReceive
	{
		public List<JSONData> m_data;
		public ApiArrowCrusadeDemotionReceive ()
		{
		}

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
			// Each call replaces any earlier list with a new one, and Data stays null until this
			// runs.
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

		public static ApiArrowCrusadeDemotionReceive.JSONData ParseOne (JSONObject value)
		{
			JSONData parse = JSONData.Parse (value);
			return parse;
		}

		static bool IsEmptyObject (JSONValue value)
		{
			if (value.Type == JSONValueType.Object) {
				JSONObject Obj = value.Obj;
				// Take(1) stops after the first pair, so emptiness is known without walking the
				// whole object.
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
			// A quoted value such as "12" goes through int.Parse, which throws on non-digits,
			// while a number such as 3.7 is cast and truncates to 3.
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
			// TrimStart with no characters strips leading whitespace, so "  [1]" still goes to
			// JSONArray, and an empty or blank string makes this index throw.
			if (jsonString [0] == '[') {
				JSONArray json1 = JSONArray.Parse (jsonString);
				return json1;
			}
			JSONObject json2 = JSONObject.Parse (jsonString);
			return json2;
		}
		public class JSONData : ApiArrowInterface
		{
			public int difficulty;
			public JSONData ()
			{
			}

			public static ApiArrowCrusadeDemotionReceive.JSONData Parse (JSONObject json)
			{
				if (!ApiArrowCrusadeDemotionReceive.IsEmptyObject (json)) {
					var v = new ApiArrowCrusadeDemotionReceive.JSONData ();
					v.Read (json);
					return v;
				}
				return null;
			}

			public void Read (JSONObject json)
			{
				difficulty = CastInt (json ["difficulty"]);
			}

			public JSONObject ToJSONObject ()
			{
				var obj = new JSONObject ();
				obj ["difficulty"] = (double)difficulty;
				return obj;
			}
		}
	}
}
