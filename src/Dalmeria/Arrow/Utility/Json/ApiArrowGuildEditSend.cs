/*
 * Maps guild-edit records to and from JSON; each record holds guildId, message, logo, joinKind and
 * joinLevel as flat top-level keys. DeserializeString routes text to array or object parsing,
 * non-empty objects become JSONData through Read, and ToJSONObject writes the same five keys back.
 * Parse resets m_data on each call, so earlier results are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowGuildEditSend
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
				// item.Obj reads each element as an object; an element that is an empty object
				// turns into a null entry rather than being skipped.
				JSONData data = JSONData.Parse( item.Obj );
				m_data.Add( data );
			}
		}

		public static JSONData ParseStringOne( string jsonString )
		{
			// The cast throws InvalidCastException if the text is an array, since
			// DeserializeString returns a JSONArray for text beginning with '['.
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
			public string message;
			public int logo;
			public int joinKind;
			public int joinLevel;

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
				guildId = CastInt( json["guildId"] );
				message = json["message"].Str;
				logo = CastInt( json["logo"] );
				joinKind = CastInt( json["joinKind"] );
				joinLevel = CastInt( json["joinLevel"] );
			}
			
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json["guildId"] = guildId;
				json["message"] = message;
				json["logo"] = logo;
				json["joinKind"] = joinKind;
				json["joinLevel"] = joinLevel;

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
			if ( json.Str != null )
				return int.Parse( json.Str );
			else
				return (int)json.Number;
		}

		private static long CastLong( JSONValue json )
		{
			// long.Parse handles id strings beyond int range, such as "3000000000", which
			// int.Parse in CastInt rejects with OverflowException.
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
			// TrimStart lets leading spaces or newlines come before the bracket without sending an
			// array to JSONObject.Parse.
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
