/*
 * Decodes guild-edit records that each wrap one nested guildEdit object carrying id, logo,
 * message, joinKind and joinLevel. JSONData.Read hands the nested object to
 * JSONDataGuildEdit.Parse, which, like the outer Parse, returns null for an empty object instead
 * of reading it. ToJSONObject rebuilds the same two-level shape, so a parsed record serialises
 * back with the same keys. The array and single-object entry points share DeserializeString and
 * differ only in the cast they apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowGuildEditReceive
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
			public JSONDataGuildEdit guildEdit;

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
				// An empty guildEdit object yields a null guildEdit rather than a record with zero
				// fields.
				guildEdit = JSONDataGuildEdit.Parse( json["guildEdit"].Obj );
			}
			
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				// guildEdit must be non-null here, since its own ToJSONObject is called to build
				// the nested object.
				json["guildEdit"] = guildEdit.ToJSONObject();

				return json;
			}
		}

		public class JSONDataGuildEdit : ApiArrowInterface
		{
			public int id;
			public int logo;
			public string message;
			public int joinKind;
			public int joinLevel;

			public JSONDataGuildEdit()
			{
			}

			public static JSONDataGuildEdit Parse( JSONObject json )
			{
				if ( !IsEmptyObject( json ) )
				{
					JSONDataGuildEdit data = new JSONDataGuildEdit();
					data.Read( json );
					
					return data;
				}
				
				return null;
			}
			
			public void Read( JSONObject json )
			{
				id = CastInt( json["id"] );
				logo = CastInt( json["logo"] );
				// message is taken as the raw string value, with none of the numeric conversion
				// the other fields get.
				message = json["message"].Str;
				joinKind = CastInt( json["joinKind"] );
				joinLevel = CastInt( json["joinLevel"] );
			}
			
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json["id"] = id;
				json["logo"] = logo;
				json["message"] = message;
				json["joinKind"] = joinKind;
				json["joinLevel"] = joinLevel;

				return json;
			}
		}

		/// <summary>
		/// Only objects and arrays can count as empty; any other value type, such as a number or
		/// string, gives false.
		/// </summary>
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
			if ( json.Str != null )
				return long.Parse( json.Str );
			else
				return (long)json.Number;
		}

		private static DateTime StringToDateTime( JSONValue json )
		{
			// The value is read as seconds since the Unix epoch in UTC, so 86400 yields midnight
			// UTC one day after the epoch.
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
