/*
 * Converts JSON text holding a single integer difficulty field into typed records and back. Text
 * whose first non-blank character is '[' is read as an array, otherwise as an object. ParseString
 * fills a list with one record per array element, while ParseStringOne returns a single record. An
 * empty object yields null instead of a record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json {

public class ApiArrowCrusadeResetSend {

	public class JSONData : ApiArrowInterface {
		public int difficulty;

		public static JSONData Parse( JSONObject json ) {
			if ( !IsEmptyObject( json ) ) {
				JSONData ret = new JSONData();
				ret.Read( json );
				return ret;
			}
			return null;
		}

		public void Read( JSONObject json ) {
			// A missing key or a non-numeric string will fail here; for example, "3" and 3.9 both
			// give 3.
			difficulty = CastInt( json["difficulty"] );
		}

		public JSONObject ToJSONObject() {
			JSONObject ret = new JSONObject();

			ret["difficulty"] = difficulty;

			return ret;
		}
	}

	public List<JSONData> m_data;

	public List<JSONData> Data {
		get {
			return m_data;
		}
	}

	public void ParseString( string jsonString ) {
		// Object-shaped input makes this cast throw, so callers must pass an array.
		JSONArray v = (JSONArray)DeserializeString( jsonString );
		Parse( v );
	}

	public void Parse( JSONArray json ) {
		m_data = new List<JSONData>();
		foreach ( JSONValue value in json ) {
			JSONData add = JSONData.Parse( value.Obj );
			// Empty elements add null entries, so list positions still match the array.
			m_data.Add( add );
		}
	}


	public static JSONData ParseStringOne( string jsonString ) {
		JSONObject v = (JSONObject)DeserializeString( jsonString );
		return ParseOne( v );
	}

	public static JSONData ParseOne( JSONObject value ) {
		JSONData ret = JSONData.Parse( value );
		return ret;
	}


	private static bool IsEmptyObject( JSONValue value ) {
		if ( JSONValueType.Object == value.Type ) {
			JSONObject obj = value.Obj;
			// Take(1) checks for any key without counting them all.
			return 0 == obj.Take( 1 ).Count();
		}
		else if ( JSONValueType.Array == value.Type ) {
			JSONArray obj = value.Array;
			return 0 == obj.Length;
		}
		return false;
	}

	private static int CastInt( JSONValue json ) {
		return null != json.Str ? int.Parse( json.Str ) : (int)json.Number;
	}

	private static long CastLong( JSONValue json ) {
		return null != json.Str ? long.Parse( json.Str ) : (long)json.Number;
	}

	private static DateTime StringToDateTime( JSONValue json ) {
		return new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc ).AddSeconds( CastLong( json ) );
	}

	private static object DeserializeString( string jsonString ) {
		jsonString = jsonString.TrimStart();
		// Indexing requires input that is non-empty after trimming.
		if ( '[' == jsonString[ 0 ] ) {
			return JSONArray.Parse( jsonString );
		}
		else {
			return JSONObject.Parse( jsonString );
		}
	}
}

}
