/*
 * Wraps a request whose records carry no fields: Read takes no keys, and ToJSONObject yields an
 * empty object. ParseString and Parse map each array element to a record, and ParseStringOne and
 * ParseOne handle one object. All of these go through JSONData.Parse, where an empty object gives
 * null and any other object gives a blank record. The shared helpers cast JSON values to integers
 * and to epoch-based times.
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
	public class ApiArrowCrusadeDemotionSend
	{
		public List<JSONData> m_data;
		public ApiArrowCrusadeDemotionSend ()
		{
		}

		public List<JSONData> Data {
			get {
				return m_data;
			}
		}

		public void ParseString (String jsonString)
		{
			// The cast throws InvalidCastException when the text is a single object, because
			// DeserializeString then returns a JSONObject, so that shape needs ParseStringOne.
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

		public static ApiArrowCrusadeDemotionSend.JSONData ParseOne (JSONObject value)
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
			return ((sender.Str != null)
				? int.Parse (sender.Str)
				: ((int)sender.Number));
		}

		static long CastLong (JSONValue json)
		{
			JSONValue sender = json;
			// A quoted "42" is parsed with long.Parse, and a bare number is cast from double,
			// which drops any fraction.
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

			public static ApiArrowCrusadeDemotionSend.JSONData Parse (JSONObject json)
			{
				// For example, "{}" returns null here, while {"x":1} returns a record even though
				// nothing is read from it.
				if (!ApiArrowCrusadeDemotionSend.IsEmptyObject (json)) {
					var v = new ApiArrowCrusadeDemotionSend.JSONData ();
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
