/*
 * Maps bodies for this call between JSON and JSONData items holding a list of long ids. Parse
 * walks an array and passes each element's object to JSONData.Parse, which returns null for an
 * empty object and otherwise calls Read; ParseStringOne and ParseOne take one object. ToJSONObject
 * rebuilds an object with only the "ids" key, so Read followed by ToJSONObject keeps the ids and
 * drops any other keys.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;


namespace Dalmeria.Arrow.Utility.Json
{
	/// <summary>
	/// POST /mailbox/protect/on/send
	/// </summary>
	public class ApiArrowMailboxProtectionOnSend
	{

		/// <summary>
		/// message_data_array(jsonArray)
		/// </summary>
		public List <JSONData> m_data;

		public List <JSONData> Data
		{
			get { return this.m_data; }
		}

		public ApiArrowMailboxProtectionOnSend ()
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
				// Avoids counting every key; one is enough to show the object is not empty.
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
			// When Str is null the numeric value is cast, dropping any fraction, so 3.7 gives 3;
			// otherwise the string is parsed, so "12" gives 12.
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
				// Read starts a fresh list, so calling it twice does not append.
				this.ids = new List<long> ();
				foreach (JSONValue idsKey in json["ids"].Array) {
					this.ids.Add (ApiArrowMailboxProtectionOnSend.CastLong (idsKey));
				}
			}
			
			
			public JSONObject ToJSONObject ()
			{
				JSONObject json = new JSONObject ();
				
				// Ids are written in list order as numbers; ids must have been set by Read first,
				// as a null list throws here.
				json ["ids"] = new JSONArray();
				foreach(long i in  this.ids){
					json ["ids"].Array.Add(i);
				}

				return json;
			}
		}	
	}
}
