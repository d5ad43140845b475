/*
 * Converts a body for this call to and from JSONData items that each carry a list of long ids
 * under the "ids" key. ParseString and Parse handle an array of such objects, and ParseStringOne
 * and ParseOne handle a single one; DeserializeString chooses the parser by the first non-space
 * character. Read fills ids through CastLong, and ToJSONObject writes them back as a new "ids"
 * array.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;


namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary>
	/// POST /mailbox/protect/off/send
	/// </summary>
	public class ApiArrowMailboxProtectionOffSend
	{

		/// <summary>
		/// message_data_array(jsonArray)
		/// </summary>
		public List <JSONData> m_data;

		public List <JSONData> Data
		{
			get { return this.m_data; }
		}

		public ApiArrowMailboxProtectionOffSend ()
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
				// Order and count follow the input array; an empty object yields a null entry.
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
				// Only the first key is pulled, so the check stops early; values that are neither
				// objects nor arrays are never treated as empty.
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
			// Accepts numbers or numeric strings, so 7 and "7" both give 7; fractional numbers are
			// truncated.
			return json.Str == null ? (long)json.Number : long.Parse (json.Str);
		}

		static DateTime StringToDateTime (JSONValue json)
		{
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
			/// idsArray(jsonArray)
			/// </summary>
			public List<long> ids;
			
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
				this.ids = new List<long> ();
				// Each element may be a number or a numeric string: ["5", 7] gives ids 5 and 7.
				foreach (JSONValue idsKey in json["ids"].Array) {
					this.ids.Add (ApiArrowMailboxProtectionOffSend.CastLong (idsKey));
				}
			}
			
			
			public JSONObject ToJSONObject ()
			{
				JSONObject json = new JSONObject ();
				
				// Strings read by Read come back as numbers; ids must be set, since iterating a
				// null list throws.
				json ["ids"] = new JSONArray();
				foreach(long i in  this.ids){
					json ["ids"].Array.Add(i);
				}

				return json;
			}
		}	
	}
}
