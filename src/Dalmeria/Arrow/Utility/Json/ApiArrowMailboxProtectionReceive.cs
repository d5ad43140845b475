/*
 * Parses a response body for this call into JSONData items, from either an array of objects or a
 * single object. DeserializeString chooses the parser from the first non-space character, Parse
 * builds the list, and JSONData.Parse returns null for an empty object. JSONData holds no fields,
 * so non-null items carry no data of their own.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;


namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary>
	/// POST /mailbox/protect/receive
	/// </summary>
	public class ApiArrowMailboxProtectionReceive
	{
		/// <summary>
		/// message_data_array(jsonArray)
		/// </summary>
		public List <JSONData> m_data;

		public List <JSONData> Data
		{
			get { return this.m_data; }
		}

		public ApiArrowMailboxProtectionReceive ()
		{
		}

		public void ParseString (string jsonString)
		{
			JSONArray jsonArray = (JSONArray)DeserializeString (jsonString);	
			Parse (jsonArray);
		}

		public void Parse (JSONArray json)
		{
			this.m_data = new List<JSONData> ();

			foreach (JSONValue j in json) {
				JSONData rs = JSONData.Parse (j.Obj);
				this.m_data.Add (rs);
			}
		}

		public static JSONData ParseStringOne (string jsonString)
		{
			// Expects an object body, one that does not start with '['.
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
				// Take(1) stops after one key; arrays count as empty at Length 0, and other types
				// never do.
				return 0 == obj.Take (1).Count ();
			} else if (value.Type == JSONValueType.Array) {
				JSONArray array = value.Array;
				return 0 == array.Length;
			}
			return false;
		}

		static long CastLong (JSONValue json)
		{
			return json.Str == null ? (long)json.Number : long.Parse (json.Str);
		}

		static DateTime StringToDateTime (JSONValue json)
		{
			// This constructor leaves Kind Unspecified; 60 seconds gives 1970-01-01 00:01 with no
			// zone attached.
			return new DateTime (1970, 1, 1).AddSeconds (CastLong (json));
		}

		static  object  DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart ();
			
			// Whitespace was trimmed first, so "  [1]" still takes the array path.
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
				// Only non-empty objects become instances.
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
