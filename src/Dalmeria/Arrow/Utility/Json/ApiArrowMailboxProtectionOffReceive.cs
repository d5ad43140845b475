/*
 * Turns a response body into a list of JSONData items. ParseString trims the text,
 * DeserializeString picks the array or object parser from its first character, and Parse wraps
 * each array element; ParseStringOne and ParseOne handle a single object. JSONData reads no
 * fields, so an item only marks that its source object had keys.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;


namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary>
	/// POST /mailbox/protect/off/receive
	/// </summary>
	public class ApiArrowMailboxProtectionOffReceive
	{

		/// <summary>
		/// message_data_array(jsonArray)
		/// </summary>
		public List <JSONData> m_data;

		public List <JSONData> Data
		{
			get { return this.m_data; }
		}

		public ApiArrowMailboxProtectionOffReceive ()
		{
		}

		public void ParseString (string jsonString)
		{
			JSONArray jsonArray = (JSONArray)DeserializeString (jsonString);	
			Parse (jsonArray);
		}

		public void Parse (JSONArray json)
		{
			// Each call replaces the list; Data is null until Parse runs.
			this.m_data = new List<JSONData> ();

			foreach (JSONValue j in json) {
				// Empty elements become null yet are still added: [{"a":1},{}] gives two entries,
				// the second null.
				JSONData rs = JSONData.Parse (j.Obj);
				this.m_data.Add (rs);
			}
		}

		public static JSONData ParseStringOne (string jsonString)
		{
			JSONObject json = (JSONObject)DeserializeString (jsonString);
			return ParseOne (json);
		}


		public static JSONData ParseOne (JSONObject value)
		{
			JSONData rs = JSONData.Parse (value);
			return rs;
		}

		static bool IsEmptyObject (JSONValue value)
		{
			if (value.Type == JSONValueType.Object) {
				JSONObject obj = value.Obj;
				return 0 == obj.Take (1).Count ();
			} else if (value.Type == JSONValueType.Array) {
				JSONArray array = value.Array;
				return 0 == array.Length;
			}
			return false;
		}

		static int CastInt (JSONValue json)
		{
			// The cast truncates 42.9 to 42; a string such as "42" goes through int.Parse.
			return json.Str == null ? (int)json.Number : int.Parse (json.Str);
		}

		static long CastLong (JSONValue json)
		{
			return json.Str == null ? (long)json.Number : long.Parse (json.Str);
		}

		static DateTime StringToDateTime (JSONValue json)
		{
			return new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds (CastLong (json));
		}

		static  object  DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart ();
			
			// After trimming, the first character picks the parser; empty or all-whitespace input
			// has no index 0 and throws.
			if (jsonString [0] == '[')
				return JSONArray.Parse (jsonString);
			
			return JSONObject.Parse (jsonString);
		}
		
		public class JSONData:ApiArrowInterface
		{

			/// <summary>
			/// JSONData (jsonObject)
			/// </summary>
			public JSONData ()
			{
			}


			public static JSONData Parse (JSONObject json)
			{
				if (!IsEmptyObject(json)){
					JSONData rs = new JSONData ();
					rs.Read (json);	
					return rs;
				}
				return null;
			}
			
			
			public void Read (JSONObject json)
			{
			}
			
			
			public JSONObject ToJSONObject ()
			{
				JSONObject json = new JSONObject ();
				return json;
			}
		}	
	}
}
