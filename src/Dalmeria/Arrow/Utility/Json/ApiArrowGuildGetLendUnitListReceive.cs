/*
 * Decodes a list of lendable units. Each record holds an employUnits array, and each unit object
 * carries an owner userId, world, name, id, level, evolveLv, promoteLv and price. JSONData.Read
 * walks that array and hands each element to JSONDataEmployUnits.Parse, while ToJSONObject
 * rebuilds the array from the list in the same order. Both nesting levels use the same
 * empty-object check, so an empty unit object becomes a null list entry. The shared helpers
 * convert numbers that may arrive as strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowGuildGetLendUnitListReceive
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
			public List<JSONDataEmployUnits> employUnits;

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
				// The list is replaced on each Read, so reading into the same instance twice does
				// not append to the earlier units.
				employUnits = new List<JSONDataEmployUnits>();
				foreach( JSONValue item in json["employUnits"].Array )
				{
					employUnits.Add( JSONDataEmployUnits.Parse( item.Obj ) );
				}
			}
			
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				// The new array is stored first and then fetched back through the indexer, so each
				// Add goes to the array held under that key. Every list entry must be non-null for
				// its ToJSONObject call.
				json["employUnits"] = new JSONArray();
				foreach( JSONDataEmployUnits item in employUnits )
				{
					json["employUnits"].Array.Add( item.ToJSONObject() );
				}

				return json;
			}
		}

		public class JSONDataEmployUnits : ApiArrowInterface
		{
			public long userId;
			public int world;
			public string name;
			public int id;
			public int level;
			public int evolveLv;
			public int promoteLv;
			public int price;

			public JSONDataEmployUnits()
			{
			}

			public static JSONDataEmployUnits Parse( JSONObject json )
			{
				if ( !IsEmptyObject( json ) )
				{
					JSONDataEmployUnits data = new JSONDataEmployUnits();
					data.Read( json );
					
					return data;
				}
				
				return null;
			}
			
			public void Read( JSONObject json )
			{
				// userId is a long, so a string such as "5000000000" parses where CastInt would
				// overflow. If it arrives as a JSON number it passes through a double, which holds
				// integers exactly only up to 2^53.
				userId = CastLong( json["userId"] );
				world = CastInt( json["world"] );
				name = json["name"].Str;
				id = CastInt( json["id"] );
				level = CastInt( json["level"] );
				evolveLv = CastInt( json["evolveLv"] );
				promoteLv = CastInt( json["promoteLv"] );
				price = CastInt( json["price"] );
			}
			
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();
				json["userId"] = userId;
				json["world"] = world;
				json["name"] = name;
				json["id"] = id;
				json["level"] = level;
				json["evolveLv"] = evolveLv;
				json["promoteLv"] = promoteLv;
				json["price"] = price;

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

			// A '[' after trimming selects JSONArray.Parse; anything else, including text that is
			// not JSON at all, goes to JSONObject.Parse.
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
