/*
 * Reads a response body for this call into JSONData items, one per array element, or a single item
 * from an object body. DeserializeString trims leading whitespace and picks JSONArray or
 * JSONObject parsing by the first character. JSONData's Read and ToJSONObject copy no fields, so
 * an item is either null, for an empty object, or an empty placeholder that serializes to {}.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;


namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary>
	/// POST /mailbox/protect/on/receive
	/// </summary>
	public class ApiArrowMailboxProtectionOnReceive
	{
		/// <summary>
		/// message_data_array(jsonArray)
		/// </summary>
		public List <JSONData> m_data;

		public List <JSONData> Data
		{
			get { return this.m_data; }
		}

		public ApiArrowMailboxProtectionOnReceive ()
		{
		}

		public void ParseString (string jsonString)
		{
			// Expects the body to start with '['; DeserializeString decides from that character.
			JSONArray jsonArray = (JSONArray)DeserializeString (jsonString);	
			Parse (jsonArray);
		}

		public void Parse (JSONArray json)
		{
			// A new list per call, so reusing the instance drops earlier items.
			this.m_data = new List<JSONData> ();

			foreach (JSONValue j in json) {
				// Null entries are kept, which keeps indexes aligned with the source array.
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
			return json.Str == null ? (int)json.Number : int.Parse (json.Str);
		}

		static long CastLong (JSONValue json)
		{
			return json.Str == null ? (long)json.Number : long.Parse (json.Str);
		}

		static DateTime StringToDateTime (JSONValue json)
		{
			// Reads whole seconds since the Unix epoch in UTC: 86400 gives 1970-01-02 00:00 UTC.
			return new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds (CastLong (json));
		}

		static  object  DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart ();
			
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
				// IsEmptyObject returns true for {}, so {} yields null instead of an instance.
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
