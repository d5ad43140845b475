/*
 * Turns JSON text into a list of JSONData records or a single record. DeserializeString picks
 * array or object parsing from the first non-blank character, and ParseString or ParseStringOne
 * casts the result to the shape it expects. JSONData.Parse turns empty objects into null and
 * otherwise fills a new instance through Read. Parse replaces m_data on each call; Data exposes
 * that list, which stays null until Parse runs or m_data is set directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowGuildDrawalReceive
	{
		public List<JSONData> m_data = null;

		public List<JSONData> Data
		{
			get { return m_data; }
		}

		public void ParseString( string jsonString )
		{
			// The cast throws InvalidCastException when the text starts with '{', because
			// DeserializeString then returns a JSONObject.
			JSONArray json = (JSONArray)DeserializeString( jsonString );

			Parse( json );
		}

		public void Parse( JSONArray json )
		{
			m_data = new List<JSONData>();

			// Empty objects come back from JSONData.Parse as null and are still added, so the list
			// keeps one entry per array element, in order, and callers must allow for null items.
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
			}
			
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();

				return json;
			}
		}

		private static bool IsEmptyObject( JSONValue value )
		{
			if ( ( value.Type == (JSONValueType.Object) ) )
			{
				JSONObject t = value.Obj;
				// Take(1) stops after the first pair, so emptiness is decided without walking the
				// whole object.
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

			// Leading whitespace has already been trimmed, so "  [1]" still goes to
			// JSONArray.Parse; an empty or all-blank string has no index 0 and throws
			// IndexOutOfRangeException.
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
