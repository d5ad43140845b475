/*
 * Reads and writes records holding a 64-bit battleId and an integer resetNum. DeserializeString
 * picks the array or object parser from the first non-space character. The nested JSONData.Parse
 * turns an empty object into null and otherwise lets Read convert each field. ToJSONObject
 * rebuilds the object under the same two keys, so a record read from JSON can be written back with
 * the same names.
 */
namespace Dalmeria.Arrow.Utility.Json
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/**
	*	クエスト詳細
	*/
	public class ApiArrowRaidStageDetailSend
	{
		public List<JSONData> m_data;
		public List<JSONData> Data { get { return m_data; } }

		public ApiArrowRaidStageDetailSend()
		{
		}

		/// <summary>
		/// Works only for a top-level array; a single object belongs in ParseStringOne, which
		/// returns null for "{}".
		/// </summary>
		public void ParseString( string jsonString )
		{
			Boomlagoon.JSON.JSONArray json = (Boomlagoon.JSON.JSONArray)DeserializeString( jsonString );
			Parse( json );
		}

		public void Parse( Boomlagoon.JSON.JSONArray json )
		{
			// Replaces any previous list; each array element becomes one entry, null where the
			// element is an empty object.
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
			return (json.Str != null ) ? int.Parse( json.Str ) : (int)json.Number;
		}
		private static long CastLong( Boomlagoon.JSON.JSONValue json )
		{
			return ( json.Str != null ) ? long.Parse( json.Str ) : (long)json.Number;
		}

		private static DateTime StringToDateTime( Boomlagoon.JSON.JSONValue json )
		{
			// Interprets the value as seconds since 1970-01-01 UTC; 3600 gives 1970-01-01 01:00:00
			// UTC.
			System.DateTime dt = new System.DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc ).AddSeconds( CastLong( json ) );
			return dt;
		}

		private static object DeserializeString( string jsonString )
		{
			jsonString = jsonString.TrimStart();   // remove space char
			// Trimming comes first so "  [..." is still treated as an array; an empty or blank
			// string fails at this index.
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
			public long battleId;
			public int resetNum;

			public JSONData()
			{
			}

			public static JSONData Parse( Boomlagoon.JSON.JSONObject json )
			{
				// An empty object produces null rather than a record of zeros.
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
				// battleId goes through CastLong, so a string such as "1234567890123" is read by
				// long.Parse, while a JSON number is cast from its double value, dropping any
				// fraction.
				battleId = CastLong( json[ "battleId" ] );
				resetNum = CastInt( json[ "resetNum" ] );
			}

			public Boomlagoon.JSON.JSONObject ToJSONObject()
			{
				Boomlagoon.JSON.JSONObject obj = new Boomlagoon.JSON.JSONObject();
				obj[ "battleId" ] = battleId;
				obj[ "resetNum" ] = resetNum;
				return obj;
			}

		}

	}
}
