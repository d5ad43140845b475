/*
 * Parses a mailbox-list send payload whose data class has no fields. JSONData.Parse builds an
 * instance without checking for an empty object, Read reads nothing, and ToJSONObject returns an
 * empty JSONObject. DeserializeString, CastLong and StringToDateTime behave as in the list-receive
 * parser, so StringToDateTime gives a time of Unspecified kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;	//json.countの時に使う
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowMailboxListSend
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
			// Adds one JSONData per array element, and none of them is null because Parse has no
			// emptiness guard.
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
			DateTime st = new DateTime(1970, 01, 01);
			st = st.AddSeconds((double)CastLong(json));
			return st;
		}
		/// <summary>
		/// Empty or whitespace-only text throws IndexOutOfRangeException at the first-character
		/// test.
		/// </summary>
		private static object DeserializeString(string jsonString)
		{
			jsonString = jsonString.TrimStart();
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
					JSONData data = new JSONData();
					data.Read(json);
					return data;
			}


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
