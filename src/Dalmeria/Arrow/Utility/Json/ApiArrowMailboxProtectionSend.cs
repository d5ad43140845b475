/*
 * Converts bodies for this call between JSON and JSONData items, each holding the ids listed under
 * "ids". An array body goes through ParseString and Parse into Data, and an object body goes
 * through ParseStringOne or ParseOne into one item; DeserializeString picks the parser by the
 * first non-space character. Read converts each id with CastLong, and ToJSONObject emits them
 * again in order.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;


namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary>
	/// POST /mailbox/protect/send
	/// </summary>
	public class ApiArrowMailboxProtectionSend
	{

		/// <summary>
		/// message_data_array(jsonArray)
		/// </summary>
		public List <JSONData> m_data;

		public List <JSONData> Data
		{
			get { return this.m_data; }
		}

		public ApiArrowMailboxProtectionSend ()
		{
		}

		public void ParseString (string jsonString)
		{
			JSONArray jsonArray = (JSONArray)DeserializeString (jsonString);	
			Parse (jsonArray);
		}

		public void Parse (JSONArray json)
		{
			// Data is null before the first Parse and is replaced by each call.
			this.m_data = new List<JSONData> ();

			foreach (JSONValue j in json) {
				// {} becomes a null entry, so [{"ids":[1]},{}] yields one item and one null.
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

		static long CastLong (JSONValue json)
		{
			// Both 9 and "9" become 9; a number such as 9.5 is truncated to 9.
			return json.Str == null ? (long)json.Number : long.Parse (json.Str);
		}

		static DateTime StringToDateTime (JSONValue json)
		{
			// Kind is Unspecified here; 3600 gives 1970-01-01 01:00.
			return new DateTime (1970, 1, 1).AddSeconds (CastLong (json));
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
				// Each id goes through the outer class's CastLong, so numeric strings are accepted
				// too.
				foreach (JSONValue idsKey in json["ids"].Array) {
					this.ids.Add (ApiArrowMailboxProtectionSend.CastLong (idsKey));
				}
			}
			
			
			public JSONObject ToJSONObject ()
			{
				JSONObject json = new JSONObject ();
				
				// Output ids are always numbers; ids must not be null, because foreach over null
				// throws.
				json ["ids"] = new JSONArray();
				foreach(long i in  this.ids){
					json ["ids"].Array.Add(i);
				}

				return json;
			}
		}	
	}
}
