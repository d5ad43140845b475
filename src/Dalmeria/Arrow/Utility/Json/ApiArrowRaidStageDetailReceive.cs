/*
 * Turns a JSON text into typed records, each holding a player entry, a list of wave entries and an
 * integer flag, and writes each record back to a JSONObject. ParseString or ParseStringOne hands
 * the text to DeserializeString, which picks the array or object parser. Each record's static
 * Parse then turns an empty object into null and otherwise calls Read, which pulls nested objects
 * through their own Parse. Integer fields go through CastInt, so each may arrive as a JSON number
 * or as a numeric string. ToJSONObject walks the same shape in reverse, writing integer fields as
 * JSON numbers.
 */
namespace Dalmeria.Arrow.Utility.Json
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/**
	*	クエスト詳細
	*/
	public class ApiArrowRaidStageDetailReceive
	{
		/// <summary>
		/// Stays null until Parse or ParseString runs, and may hold null entries where an array
		/// element was an empty object.
		/// </summary>
		public List<JSONData> m_data;
		public List<JSONData> Data { get { return m_data; } }

		public ApiArrowRaidStageDetailReceive()
		{
		}

		/// <summary>
		/// The cast requires a top-level JSON array; text holding a single object throws
		/// InvalidCastException here.
		/// </summary>
		public void ParseString( string jsonString )
		{
			Boomlagoon.JSON.JSONArray json = (Boomlagoon.JSON.JSONArray)DeserializeString( jsonString );
			Parse( json );
		}

		public void Parse( Boomlagoon.JSON.JSONArray json )
		{
			// A fresh list is made on every call, so parsing again replaces earlier results rather
			// than appending to them.
			m_data = new List<JSONData>();
			foreach ( Boomlagoon.JSON.JSONValue value in json )
			{
				JSONData work = JSONData.Parse( value.Obj );
				m_data.Add( work );
			}
		}

		/// <summary>
		/// Counterpart of ParseString for a single top-level object; returns null when the text is
		/// "{}".
		/// </summary>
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
				// Take(1) stops after the first key, so emptiness is known without enumerating
				// every entry.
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

		/// <summary>
		/// Accepts a number either as a JSON string or a JSON number: "42" goes through int.Parse
		/// to 42, while 42.9 takes the Number branch and the cast truncates it to 42. A non-numeric
		/// string throws FormatException.
		/// </summary>
		private static int CastInt( Boomlagoon.JSON.JSONValue json )
		{
			return (json.Str != null ) ? int.Parse( json.Str ) : (int)json.Number;
		}
		private static long CastLong( Boomlagoon.JSON.JSONValue json )
		{
			return ( json.Str != null ) ? long.Parse( json.Str ) : (long)json.Number;
		}

		/// <summary>
		/// Reads the value as whole seconds after 1970-01-01 UTC, so 86400 gives 1970-01-02
		/// 00:00:00 with Kind Utc.
		/// </summary>
		private static DateTime StringToDateTime( Boomlagoon.JSON.JSONValue json )
		{
			System.DateTime dt = new System.DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc ).AddSeconds( CastLong( json ) );
			return dt;
		}

		private static object DeserializeString( string jsonString )
		{
			jsonString = jsonString.TrimStart();   // remove space char
			// Trimming first lets the first character decide between the array and object parsers,
			// and anything other than '[' goes to the object parser; an empty or all-whitespace
			// string throws at this index.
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
			public JSONDataPlayUser playUser;
			public List<JSONDataWavesDetails> wavesDetails;
			public int raidReseted;

			public JSONData()
			{
			}

			public static JSONData Parse( Boomlagoon.JSON.JSONObject json )
			{
				// An empty object yields null instead of a record with default fields, so callers
				// must check the result.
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
				// playUser becomes null if the nested object is empty; wavesDetails is rebuilt
				// fresh in array order, with a null for each empty element.
				playUser = JSONDataPlayUser.Parse( json[ "playUser" ].Obj );
				wavesDetails = new List<JSONDataWavesDetails>();
				foreach ( Boomlagoon.JSON.JSONValue value in json[ "wavesDetails" ].Array )
				{
					wavesDetails.Add( JSONDataWavesDetails.Parse( value.Obj ) );
				}
				raidReseted = CastInt( json[ "raidReseted" ] );
			}

			/// <summary>
			/// Requires playUser and every wavesDetails entry to be non-null, since each is asked
			/// for its own object.
			/// </summary>
			public Boomlagoon.JSON.JSONObject ToJSONObject()
			{
				Boomlagoon.JSON.JSONObject obj = new Boomlagoon.JSON.JSONObject();
				obj[ "playUser" ] = playUser.ToJSONObject();
				obj[ "wavesDetails" ] = new Boomlagoon.JSON.JSONArray();
				foreach ( JSONDataWavesDetails one in wavesDetails )
				{
					// The indexer returns a value holding the array just assigned, so Add appends
					// into the array stored under "wavesDetails".
					obj[ "wavesDetails" ].Array.Add( one.ToJSONObject() );
				}
				obj[ "raidReseted" ] = raidReseted;
				return obj;
			}

		}
		public class JSONDataPlayUser : ApiArrowInterface
		{
			public string name;
			public int avatar;

			public JSONDataPlayUser()
			{
			}

			public static JSONDataPlayUser Parse( Boomlagoon.JSON.JSONObject json )
			{
				if ( !IsEmptyObject( json ) )
				{
					JSONDataPlayUser one = new JSONDataPlayUser();
					one.Read( json );
					return one;
				}
				else {
					return null;
				}
			}

			public void Read( Boomlagoon.JSON.JSONObject json )
			{
				// name is taken as the raw string value, without the numeric conversion used for
				// avatar.
				name = json[ "name" ].Str;
				avatar = CastInt( json[ "avatar" ] );
			}

			public Boomlagoon.JSON.JSONObject ToJSONObject()
			{
				Boomlagoon.JSON.JSONObject obj = new Boomlagoon.JSON.JSONObject();
				obj[ "name" ] = name;
				obj[ "avatar" ] = avatar;
				return obj;
			}

		}
		public class JSONDataWavesDetails : ApiArrowInterface
		{
			public int id;
			public int level;
			public int evolveLv;
			public int promoteLv;
			public int orderNo;
			public int hitPoint;
			public int hitPointMax;
			public int skillPoint;
			public int recoverNum;

			public JSONDataWavesDetails()
			{
			}

			public static JSONDataWavesDetails Parse( Boomlagoon.JSON.JSONObject json )
			{
				if ( !IsEmptyObject( json ) )
				{
					JSONDataWavesDetails one = new JSONDataWavesDetails();
					one.Read( json );
					return one;
				}
				else {
					return null;
				}
			}

			/// <summary>
			/// Every key goes through CastInt, so each field accepts either a numeric string or a
			/// JSON number.
			/// </summary>
			public void Read( Boomlagoon.JSON.JSONObject json )
			{
				id = CastInt( json[ "id" ] );
				level = CastInt( json[ "level" ] );
				evolveLv = CastInt( json[ "evolveLv" ] );
				promoteLv = CastInt( json[ "promoteLv" ] );
				orderNo = CastInt( json[ "orderNo" ] );
				hitPoint = CastInt( json[ "hitPoint" ] );
				hitPointMax = CastInt( json[ "hitPointMax" ] );
				skillPoint = CastInt( json[ "skillPoint" ] );
				recoverNum = CastInt( json[ "recoverNum" ] );
			}

			public Boomlagoon.JSON.JSONObject ToJSONObject()
			{
				Boomlagoon.JSON.JSONObject obj = new Boomlagoon.JSON.JSONObject();
				obj[ "id" ] = id;
				obj[ "level" ] = level;
				obj[ "evolveLv" ] = evolveLv;
				obj[ "promoteLv" ] = promoteLv;
				obj[ "orderNo" ] = orderNo;
				obj[ "hitPoint" ] = hitPoint;
				obj[ "hitPointMax" ] = hitPointMax;
				obj[ "skillPoint" ] = skillPoint;
				obj[ "recoverNum" ] = recoverNum;
				return obj;
			}

		}
	}
}
