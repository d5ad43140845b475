/*
 * Reads and writes guild records that each hold one guildId. Text goes through DeserializeString
 * and is cast to an array or an object. Each non-empty object becomes a JSONData whose Read pulls
 * guildId, and ToJSONObject builds the reverse object. Parse rebuilds m_data on every call and
 * adds null for each empty element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowGuildDrawalSend
	{
		public List<JSONData> m_data = null;

		public List<JSONData> Data
		{
			get { return m_data; }
		}

		public void ParseString( string jsonString )
		{
			JSONArray json = (JSONArray)DeserializeString( jsonString );

			Parse( json );
		}

		public void Parse( JSONArray json )
		{
			m_data = new List<JSONData>();

			foreach( JSONValue item in json )
			{
				JSONData data = JSONData.Parse( item.Obj );
				m_data.Add( data );
			}
		}

		public static JSONData ParseStringOne( string jsonString )
		{
			JSONObject json = (JSONObject)DeserializeString( jsonString );

			return ParseOne( json );
		}
		
		public static JSONData ParseOne( JSONObject value )
		{
			JSONData data = JSONData.Parse( value );

			return data;
		}

		public class JSONData : ApiArrowInterface
		{
			public int guildId;

			public JSONData()
			{
			}

			public static JSONData Parse( JSONObject json )
			{
				if ( !IsEmptyObject( json ) )
				{
					JSONData data = new JSONData();
					data.Read( json );
					
					return data;
				}
				
				return null;
			}
			
			public void Read( JSONObject json )
			{
				// CastInt accepts the id either as a numeric string or as a JSON number, so both
				// "guildId":"42" and "guildId":42 give 42.
				guildId = CastInt( json["guildId"] );
			}
			
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				// The value is written back as a number, so an id that arrived as the string "42"
				// leaves as 42.
				json["guildId"] = guildId;

				return json;
			}
		}

		private static bool IsEmptyObject( JSONValue value )
		{
			if ( ( value.Type == (JSONValueType.Object) ) )
			{
				JSONObject t = value.Obj;
				return ( 0 == t.Take( 1 ).Count() );
			}

			if ( ( value.Type == (JSONValueType.Array) ) )
			{
				JSONArray t = value.Array;
				return ( 0 == t.Length );
			}

			return ( false );
		}

		private static int CastInt( JSONValue json )
		{
			// Numeric strings go through int.Parse, which throws FormatException on text such as
			// "abc" and OverflowException beyond int range. JSON numbers are doubles, and the cast
			// drops the fraction toward zero, so 7.9 becomes 7.
			if ( json.Str != null )
				return int.Parse( json.Str );
			else
				return (int)json.Number;
		}

		private static long CastLong( JSONValue json )
		{
			if ( json.Str != null )
				return long.Parse( json.Str );
			else
				return (long)json.Number;
		}

		private static DateTime StringToDateTime( JSONValue json )
		{
			DateTime buf = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc )
				.AddSeconds( (long)CastLong( json ) );

			return buf;
		}

		private static object DeserializeString( string jsonString )
		{
			jsonString = jsonString.TrimStart();

			if ( jsonString[0] == '[' )
			{
				JSONArray json = JSONArray.Parse( jsonString );
				return json;
			}
			else
			{
				JSONObject json = JSONObject.Parse( jsonString );
				return json;
			}
		}
	}
}
