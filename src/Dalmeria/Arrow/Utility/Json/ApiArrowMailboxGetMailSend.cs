/*
 * Parses a mail-fetch send payload whose data class carries no fields. ParseString and
 * ParseStringOne go through DeserializeString. JSONData.Parse then returns null for an empty
 * object, and otherwise an instance that Read leaves untouched. ToJSONObject on that instance
 * returns an empty JSONObject. CastInt, CastLong and StringToDateTime follow the same rules as in
 * the mail-fetch receive parser.
 */
using System;
using System.Collections.Generic;
using System.Linq;	//json.countの時に使う
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowMailboxGetMailSend
	{
		public List<JSONData>		m_data;
		
		public List<JSONData> Data { get { return m_data; } }
		
		public void ParseString(string jsonString)
		{
			JSONArray json = (JSONArray)DeserializeString(jsonString);
			Parse(json);
		}
		public void Parse(JSONArray json)
		{
			// Each element yields null for {} or a bare JSONData otherwise, so the list holds one
			// entry per array element.
			m_data = new List<JSONData>();
			foreach (JSONValue val in json)
			{
				JSONData data = JSONData.Parse(val.Obj);
				m_data.Add(data);
			}

		}
		public static JSONData ParseStringOne(string jsonString)
		{
			JSONObject json = (JSONObject)DeserializeString(jsonString);
			return ParseOne(json);
		}
		public static JSONData ParseOne(JSONObject value)
		{
			JSONData data = JSONData.Parse(value);
			return data;
		}
		
		private static bool IsEmptyObject(JSONValue value)
		{
			if ( value.Type == JSONValueType.Object ) 
			{
				JSONObject	obj = value.Obj;
				return 0 == obj.Take(1).Count();
			}
			else if ( value.Type == JSONValueType.Array ) 
			{
				JSONArray	arr = value.Array;
				return 0 == arr.Length;
			}
			else
			{
				return false;
			}
		}
		private static int CastInt(JSONValue json)
		{
			if ( json.Str != null )
			{
				return int.Parse(json.Str);
			}
			return (int)json.Number;
		}

		private static long CastLong(JSONValue json)
		{
			if ( json.Str != null )
			{
				return long.Parse(json.Str);
			}
			return (long)json.Number;
		}

		private static System.DateTime StringToDateTime(JSONValue json)
		{
			DateTime st = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			st = st.AddSeconds((double)CastLong(json));
			return st;
		}
		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart();
			// Text starting with '[' gives the JSONArray that ParseString needs; anything else
			// gives the JSONObject for ParseStringOne. Empty input throws IndexOutOfRangeException
			// here.
			if ( jsonString[0] == '[')
			{
				JSONArray json = JSONArray.Parse(jsonString);
				return json;
			}
			else 
			{
				JSONObject json = JSONObject.Parse(jsonString);
				return json;
			}
		}

		// 以下、各データクラス ---------------------------------------------------

		public class JSONData : ApiArrowInterface
		{

			public static JSONData Parse(JSONObject json)
			{
				if (  !ApiArrowMailboxGetMailSend.IsEmptyObject(json) ) 
				{
					JSONData data = new JSONData();
					data.Read(json);
					return data;
				}
				else
				{
					return null;
				}
			}


			/// <summary>
			/// No keys are read, so whatever a non-empty object contains is dropped.
			/// </summary>
			public void Read(JSONObject json)
			{

			}


			public JSONObject ToJSONObject()
			{
				JSONObject obj = new JSONObject();

				return obj;
			}

		}
	}
}
