/*
 * Carries the campaign status request body, a single kind value, to and from Boomlagoon JSON
 * objects. It works the same way as the receive side: ParseString or ParseStringOne picks array or
 * object parsing, and JSONData.Parse returns null for an empty object.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;
 
namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowCampaignStatusSend
	{
		public class JSONData : ApiArrowInterface
		{
			public long kind;

			public JSONData()
			{
			}

			public static JSONData Parse( JSONObject json )
			{
				if ( !IsEmptyObject( json ) ) {
					JSONData instance = new JSONData();
					instance.Read( json );
					return instance;
				} else {
					return null;
				}
			}

			public void Read( JSONObject json )
			{

				// The kind may arrive as a JSON number or as a numeric string; both become a long.
				kind = CastLong( json["kind"] );
			}

			/// <summary>
			/// The output has only the kind key, which matches what Read expects.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();

				json["kind"] = kind;

				return json;
			}

		}
		public List< JSONData > m_data;
		public List< JSONData > Data { get { return m_data; } }

		public void ParseString( string jsonString )
		{
			// The text must start with '[' after leading whitespace, or this cast throws.
			JSONArray arrayJson = (JSONArray)DeserializeString( jsonString );
			Parse( arrayJson );
		}

		public void Parse( JSONArray json )
		{
			m_data = new List< JSONData >();
			foreach( JSONValue v in json ) {
				JSONData w = JSONData.Parse( v.Obj );
				m_data.Add( w );
			}
		}

		/// <summary>
		/// Use this for a lone object; it returns null when that object is empty.
		/// </summary>
		public static JSONData ParseStringOne( string jsonString )
		{
			JSONObject instanceJson = (JSONObject)DeserializeString( jsonString );
			return ParseOne( instanceJson );
		}

		public static JSONData ParseOne( JSONObject value )
		{
			JSONData o = JSONData.Parse( value );
			return o;
		}

		static bool IsEmptyObject( JSONValue value )
		{
			if ( value.Type == JSONValueType.Object ) {
				JSONObject obj = value.Obj;
				return 0 == obj.Take(1).Count();
			} else if ( value.Type == JSONValueType.Array ) {
				JSONArray arr = value.Array;
				return 0 == arr.Length;
			}
			return false;
		}

		static long CastLong( JSONValue json )
		{
			return ( json.Str != null ) ? long.Parse( json.Str ) : (long)json.Number;
		}
		static DateTime StringToDateTime(JSONValue json)
		{
			// Seconds since 1970-01-01; the result's Kind is unspecified, not UTC.
			return new DateTime(1970,1,1).AddSeconds(CastLong(json));
		}
		static	object DeserializeString( string jsonString )
		{
			jsonString = jsonString.TrimStart();
			return ( jsonString[0] == '[' ) ? (object)JSONArray.Parse( jsonString ) : JSONObject.Parse( jsonString );
		}
	}
}
