/*
 * Parses a JSON text into records that each hold a list of stage entries, a list of chaser entries
 * and three integers, and serializes them back. Text enters through ParseString for a top-level
 * array or ParseStringOne for a top-level object. DeserializeString chooses the parser from the
 * first non-space character, and each nested type's static Parse returns null for an empty object
 * before Read fills its fields. Every integer field passes through CastInt, and ToJSONObject
 * mirrors Read key by key, so the written object uses the names the reader expects.
 */
namespace Dalmeria.Arrow.Utility.Json
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/**
	*	クエスト一覧
	*/
	public class ApiArrowRaidStageReceive
	{
		/// <summary>
		/// Null until Parse runs; entries may be null where the source array held "{}".
		/// </summary>
		public List<JSONData> m_data;
		public List<JSONData> Data { get { return m_data; } }

		public ApiArrowRaidStageReceive()
		{
		}

		public void ParseString( string jsonString )
		{
			// The cast requires a top-level array; a single object string here throws
			// InvalidCastException.
			Boomlagoon.JSON.JSONArray json = (Boomlagoon.JSON.JSONArray)DeserializeString( jsonString );
			Parse( json );
		}

		public void Parse( Boomlagoon.JSON.JSONArray json )
		{
			// Each call starts a new list, so repeated parses do not accumulate.
			m_data = new List<JSONData>();
			foreach ( Boomlagoon.JSON.JSONValue value in json )
			{
				JSONData work = JSONData.Parse( value.Obj );
				m_data.Add( work );
			}
		}

		public static JSONData ParseStringOne( string jsonString )
		{
			Boomlagoon.JSON.JSONObject json = (Boomlagoon.JSON.JSONObject)DeserializeString( jsonString );
			return ParseOne( json );
		}

		public static JSONData ParseOne( Boomlagoon.JSON.JSONObject value )
		{
			JSONData one = JSONData.Parse( value );
			return one;
		}

		// return true if [] or {}
		private static bool IsEmptyObject( Boomlagoon.JSON.JSONValue value )
		{
			if ( value.Type == Boomlagoon.JSON.JSONValueType.Object)
			{
				Boomlagoon.JSON.JSONObject obj = value.Obj;
				// Take(1) checks for a first key without enumerating the whole object.
				return 0 == obj.Take( 1 ).Count();
			}
			else
			if ( value.Type == Boomlagoon.JSON.JSONValueType.Array )
			{
				Boomlagoon.JSON.JSONArray array = value.Array;
				return 0 == array.Length;
			}
			else
			{
				return false;
			}
		}

		private static int CastInt( Boomlagoon.JSON.JSONValue json )
		{
			// "7" parses to 7 through int.Parse, while the number 7.5 is truncated to 7 by the
			// cast; "abc" throws FormatException, and a numeric string beyond int range throws
			// OverflowException.
			return (json.Str != null ) ? int.Parse( json.Str ) : (int)json.Number;
		}
		private static long CastLong( Boomlagoon.JSON.JSONValue json )
		{
			return ( json.Str != null ) ? long.Parse( json.Str ) : (long)json.Number;
		}

		private static DateTime StringToDateTime( Boomlagoon.JSON.JSONValue json )
		{
			// Seconds since 1970-01-01 UTC; 60 yields 1970-01-01 00:01:00 UTC.
			System.DateTime dt = new System.DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc ).AddSeconds( CastLong( json ) );
			return dt;
		}

		private static object DeserializeString( string jsonString )
		{
			jsonString = jsonString.TrimStart();   // remove space char
			// Only '[' selects the array parser; anything else, including malformed text, goes to
			// the object parser, and empty or blank input throws before any parsing.
			if (jsonString[0] == '[')
			{
				Boomlagoon.JSON.JSONArray data = Boomlagoon.JSON.JSONArray.Parse( jsonString );
				return data;
			}
			else
			{
				Boomlagoon.JSON.JSONObject data = Boomlagoon.JSON.JSONObject.Parse( jsonString );
				return data;
			}
		}

		public class JSONData : ApiArrowInterface
		{
			public List<JSONDataStages> stages;
			public List<JSONDataChasers> chasers;
			public int raidReseted;
			public int attack;
			public int updateRunDate;

			public JSONData()
			{
			}

			public static JSONData Parse( Boomlagoon.JSON.JSONObject json )
			{
				// An empty object gives null, not a zero-filled record.
				if ( !IsEmptyObject( json ) )
				{
					JSONData one = new JSONData();
					one.Read( json );
					return one;
				}
				else {
					return null;
				}
			}

			public void Read( Boomlagoon.JSON.JSONObject json )
			{
				// Both lists are rebuilt from scratch in source order; an empty stage or chaser
				// object adds a null entry.
				stages = new List<JSONDataStages>();
				foreach ( Boomlagoon.JSON.JSONValue value in json[ "stages" ].Array )
				{
					stages.Add( JSONDataStages.Parse( value.Obj ) );
				}
				chasers = new List<JSONDataChasers>();
				foreach ( Boomlagoon.JSON.JSONValue value in json[ "chasers" ].Array )
				{
					chasers.Add( JSONDataChasers.Parse( value.Obj ) );
				}
				raidReseted = CastInt( json[ "raidReseted" ] );
				attack = CastInt( json[ "attack" ] );
				// updateRunDate is read as a plain int through CastInt, so it is not turned into a
				// DateTime here.
				updateRunDate = CastInt( json[ "updateRunDate" ] );
			}

			/// <summary>
			/// Requires stages and chasers to be non-null and free of null entries, since each
			/// element is serialized through its own ToJSONObject.
			/// </summary>
			public Boomlagoon.JSON.JSONObject ToJSONObject()
			{
				Boomlagoon.JSON.JSONObject obj = new Boomlagoon.JSON.JSONObject();
				obj[ "stages" ] = new Boomlagoon.JSON.JSONArray();
				foreach ( JSONDataStages one in stages )
				{
					// Add goes into the array just stored under "stages", reached again through
					// the indexer.
					obj[ "stages" ].Array.Add( one.ToJSONObject() );
				}
				obj[ "chasers" ] = new Boomlagoon.JSON.JSONArray();
				foreach ( JSONDataChasers one in chasers )
				{
					obj[ "chasers" ].Array.Add( one.ToJSONObject() );
				}
				obj[ "raidReseted" ] = raidReseted;
				obj[ "attack" ] = attack;
				obj[ "updateRunDate" ] = updateRunDate;
				return obj;
			}

		}
		public class JSONDataStages : ApiArrowInterface
		{
			public int id;
			public int clear;
			public int hitPoint;
			public int hitPointMax;
			public int rare;

			public JSONDataStages()
			{
			}

			public static JSONDataStages Parse( Boomlagoon.JSON.JSONObject json )
			{
				if ( !IsEmptyObject( json ) )
				{
					JSONDataStages one = new JSONDataStages();
					one.Read( json );
					return one;
				}
				else {
					return null;
				}
			}

			public void Read( Boomlagoon.JSON.JSONObject json )
			{
				// Each field goes through CastInt, so a stage may send any of them as a number or
				// a numeric string.
				id = CastInt( json[ "id" ] );
				clear = CastInt( json[ "clear" ] );
				hitPoint = CastInt( json[ "hitPoint" ] );
				hitPointMax = CastInt( json[ "hitPointMax" ] );
				rare = CastInt( json[ "rare" ] );
			}

			public Boomlagoon.JSON.JSONObject ToJSONObject()
			{
				Boomlagoon.JSON.JSONObject obj = new Boomlagoon.JSON.JSONObject();
				obj[ "id" ] = id;
				obj[ "clear" ] = clear;
				obj[ "hitPoint" ] = hitPoint;
				obj[ "hitPointMax" ] = hitPointMax;
				obj[ "rare" ] = rare;
				return obj;
			}

		}
		public class JSONDataChasers : ApiArrowInterface
		{
			public int num;
			public int max;
			public int orderNo;
			public int pastSec;
			public int nextSec;
			public int stopPastSec;
			public int kind;

			public JSONDataChasers()
			{
			}

			public static JSONDataChasers Parse( Boomlagoon.JSON.JSONObject json )
			{
				if ( !IsEmptyObject( json ) )
				{
					JSONDataChasers one = new JSONDataChasers();
					one.Read( json );
					return one;
				}
				else {
					return null;
				}
			}

			public void Read( Boomlagoon.JSON.JSONObject json )
			{
				// Every key is read through CastInt, so each accepts a string or a number.
				num = CastInt( json[ "num" ] );
				max = CastInt( json[ "max" ] );
				orderNo = CastInt( json[ "orderNo" ] );
				pastSec = CastInt( json[ "pastSec" ] );
				nextSec = CastInt( json[ "nextSec" ] );
				stopPastSec = CastInt( json[ "stopPastSec" ] );
				kind = CastInt( json[ "kind" ] );
			}

			public Boomlagoon.JSON.JSONObject ToJSONObject()
			{
				Boomlagoon.JSON.JSONObject obj = new Boomlagoon.JSON.JSONObject();
				obj[ "num" ] = num;
				obj[ "max" ] = max;
				obj[ "orderNo" ] = orderNo;
				obj[ "pastSec" ] = pastSec;
				obj[ "nextSec" ] = nextSec;
				obj[ "stopPastSec" ] = stopPastSec;
				obj[ "kind" ] = kind;
				return obj;
			}

		}

	}
}
