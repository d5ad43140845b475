/*
 * Parses a reply that lists items, each an id and a count, plus two integer money values, and can
 * rebuild the same JSON. ParseString and Parse turn an array into Data with one record per
 * element, and ParseStringOne and ParseOne handle a single object. JSONData.Read walks the "items"
 * array through JSONDataItems.Parse and then reads money and moneyCrusade with CastInt, which
 * takes either numbers or quoted digits. Empty objects parse to null at both levels.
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
	public class ApiArrowCrusadeDrawLotsReceive
	{
		public List<JSONData> m_data;
		public ApiArrowCrusadeDrawLotsReceive ()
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
			m_data = new List<JSONData> ();
			foreach (JSONValue v in json) {
				// An empty element object yields a null entry rather than being skipped, which
				// keeps positions aligned with the source array.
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

		public static ApiArrowCrusadeDrawLotsReceive.JSONData ParseOne (JSONObject value)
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
			public List<ApiArrowCrusadeDrawLotsReceive.JSONDataItems> items;
			public int money;
			public int moneyCrusade;
			public JSONData ()
			{
			}

			public static ApiArrowCrusadeDrawLotsReceive.JSONData Parse (JSONObject json)
			{
				if (!ApiArrowCrusadeDrawLotsReceive.IsEmptyObject (json)) {
					var v = new ApiArrowCrusadeDrawLotsReceive.JSONData ();
					v.Read (json);
					return v;
				}
				return null;
			}

			public void Read (JSONObject json)
			{
				items = new List<ApiArrowCrusadeDrawLotsReceive.JSONDataItems> ();
				// Every element is treated as an object, and an empty one adds null to items, so
				// entries must be checked before use.
				foreach (JSONValue v in json ["items"].Array) {
					items.Add (ApiArrowCrusadeDrawLotsReceive.JSONDataItems.Parse (v.Obj));
				}
				money = CastInt (json ["money"]);
				moneyCrusade = CastInt (json ["moneyCrusade"]);
			}

			public JSONObject ToJSONObject ()
			{
				var obj = new JSONObject ();
				// The array is stored first and then filled through obj["items"].Array. The items
				// list must be non-null and hold no null entries, or the loop throws
				// NullReferenceException.
				obj ["items"] = new JSONArray ();
				foreach (ApiArrowCrusadeDrawLotsReceive.JSONDataItems v in items) {
					obj ["items"].Array.Add (v.ToJSONObject ());
				}
				// Integers are widened to double, the numeric type these JSON values hold, so 150
				// is written as 150 and reads back unchanged through CastInt.
				obj ["money"] = (double)money;
				obj ["moneyCrusade"] = (double)moneyCrusade;
				return obj;
			}
		}
		public class JSONDataItems : ApiArrowInterface
		{
			public int id;
			public int num;
			public JSONDataItems ()
			{
			}

			public static ApiArrowCrusadeDrawLotsReceive.JSONDataItems Parse (JSONObject json)
			{
				// For example, {"id":5,"num":2} gives id 5 and num 2, while {} gives null.
				if (!ApiArrowCrusadeDrawLotsReceive.IsEmptyObject (json)) {
					var v = new ApiArrowCrusadeDrawLotsReceive.JSONDataItems ();
					v.Read (json);
					return v;
				}
				return null;
			}

			public void Read (JSONObject json)
			{
				id = CastInt (json ["id"]);
				num = CastInt (json ["num"]);
			}

			public JSONObject ToJSONObject ()
			{
				var obj = new JSONObject ();
				obj ["id"] = (double)id;
				obj ["num"] = (double)num;
				return obj;
			}
		}
	}
}
