/*
 * Reads a body for this call into JSONData items: ParseString takes an array of objects into Data,
 * and ParseStringOne takes a single object. DeserializeString trims leading whitespace and checks
 * for '[' to choose between JSONArray and JSONObject parsing. JSONData.Parse yields null for an
 * empty object and otherwise an instance whose Read copies nothing, so ToJSONObject always returns
 * {}.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;


namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary>
	/// POST /mailbox/read/receive
	/// </summary>
	public class ApiArrowMailboxReadReceive
	{
		/// <summary>
		/// message_data_array(jsonArray)
		/// </summary>
		public List <JSONData> m_data;

		public List <JSONData> Data
		{
			get { return this.m_data; }
		}

		public ApiArrowMailboxReadReceive ()
		{
		}

		public void ParseString (string jsonString)
		{
			// Array bodies only; the check for '[' lives in DeserializeString.
			JSONArray jsonArray = (JSONArray)DeserializeString (jsonString);	
			Parse (jsonArray);
		}

		public void Parse (JSONArray json)
		{
			this.m_data = new List<JSONData> ();

			foreach (JSONValue j in json) {
				// Every element is added, null or not, so Data.Count equals the array length.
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
				// Stops after one key, so large objects are not fully counted.
				return 0 == obj.Take (1).Count ();
			} else if (value.Type == JSONValueType.Array) {
				JSONArray array = value.Array;
				return 0 == array.Length;
			}
			return false;
		}

		static int CastInt (JSONValue json)
		{
			// Number is cast with truncation, so 2.9 gives 2; strings go through int.Parse, which
			// throws on text like "abc".
			return json.Str == null ? (int)json.Number : int.Parse (json.Str);
		}

		static long CastLong (JSONValue json)
		{
			return json.Str == null ? (long)json.Number : long.Parse (json.Str);
		}

		static DateTime StringToDateTime (JSONValue json)
		{
			// Seconds since 1970-01-01 UTC: 0 gives the epoch itself.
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
