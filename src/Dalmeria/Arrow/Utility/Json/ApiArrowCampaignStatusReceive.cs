/*
 * Maps a campaign status response between Boomlagoon JSON and typed objects nested four levels
 * deep: entries hold areas, areas hold stages, and each stage holds one chance record. ParseString
 * trims the text, decides array or object by its first character, and feeds each element to
 * JSONData.Parse. Each level's Read then calls Parse on its children. ToJSONObject walks the same
 * tree back out under the same keys. The results are kept in m_data, which stays null until Parse
 * or ParseString runs.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;
 
namespace Dalmeria.Arrow.Utility.Json
{
	public class ApiArrowCampaignStatusReceive
	{
		public class JSONData : ApiArrowInterface
		{
			public List< JSONDataAreas > areas;

			public JSONData()
			{
			}

			/// <summary>
			/// Returns null instead of an instance when the object has no keys, so any caller or
			/// parent list can receive null for an empty entry.
			/// </summary>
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

				// A new list is made on every Read, so reading into an existing instance replaces
				// its areas instead of appending to them.
				areas = new List< JSONDataAreas >();
				foreach( JSONValue v in json["areas"].Array )
				{
					areas.Add( JSONDataAreas.Parse( v.Obj ) );
				}

			}

			/// <summary>
			/// Writes exactly the keys that Read consumes, so the result can go back through Parse
			/// and give the same values.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();

				json["areas"] = new JSONArray();
				foreach( JSONDataAreas v in areas )
				{
					json["areas"].Array.Add( v.ToJSONObject() );
				}
				return json;
			}

		}

		public class JSONDataAreas : ApiArrowInterface
		{
			public long id;
			public List< JSONDataAreasStages > stages;

			public JSONDataAreas()
			{
			}

			public static JSONDataAreas Parse( JSONObject json )
			{
				if ( !IsEmptyObject( json ) ) {
					JSONDataAreas instance = new JSONDataAreas();
					instance.Read( json );
					return instance;
				} else {
					return null;
				}
			}

			public void Read( JSONObject json )
			{

				// CastLong accepts the id either as a JSON number or as a quoted numeric string.
				id = CastLong( json["id"] );

				stages = new List< JSONDataAreasStages >();
				foreach( JSONValue v in json["stages"].Array )
				{
					stages.Add( JSONDataAreasStages.Parse( v.Obj ) );
				}

			}

			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();

				json["id"] = id;

				json["stages"] = new JSONArray();
				foreach( JSONDataAreasStages v in stages )
				{
					json["stages"].Array.Add( v.ToJSONObject() );
				}
				return json;
			}

		}

		public class JSONDataAreasStages : ApiArrowInterface
		{
			public long id;
			public long star;
			public long scenario;
			public JSONDataAreasStagesChance chance;

			public JSONDataAreasStages()
			{
			}

			public static JSONDataAreasStages Parse( JSONObject json )
			{
				if ( !IsEmptyObject( json ) ) {
					JSONDataAreasStages instance = new JSONDataAreasStages();
					instance.Read( json );
					return instance;
				} else {
					return null;
				}
			}

			public void Read( JSONObject json )
			{

				id = CastLong( json["id"] );
				star = CastLong( json["star"] );
				scenario = CastLong( json["scenario"] );
				// The nested object is parsed by the same null-on-empty rule, so chance is null
				// when the server sends {}.
				chance = JSONDataAreasStagesChance.Parse( json["chance"].Obj );
			}

			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();

				json["id"] = id;
				json["star"] = star;
				json["scenario"] = scenario;
				json["chance"] = chance.ToJSONObject();

				return json;
			}

		}

		public class JSONDataAreasStagesChance : ApiArrowInterface
		{
			public long num;
			public long buyGem;
			public long buyNum;
			public long buyMax;

			public JSONDataAreasStagesChance()
			{
			}

			public static JSONDataAreasStagesChance Parse( JSONObject json )
			{
				if ( !IsEmptyObject( json ) ) {
					JSONDataAreasStagesChance instance = new JSONDataAreasStagesChance();
					instance.Read( json );
					return instance;
				} else {
					return null;
				}
			}

			public void Read( JSONObject json )
			{

				num = CastLong( json["num"] );
				buyGem = CastLong( json["buyGem"] );
				buyNum = CastLong( json["buyNum"] );
				buyMax = CastLong( json["buyMax"] );
			}

			public JSONObject ToJSONObject()
			{
				JSONObject json = new JSONObject();

				json["num"] = num;
				json["buyGem"] = buyGem;
				json["buyNum"] = buyNum;
				json["buyMax"] = buyMax;

				return json;
			}
		}
		/// <summary>
		/// Holds one entry per element of the last array parsed; each call to Parse replaces it.
		/// </summary>
		public List< JSONData > m_data;
		public List< JSONData > Data { get { return m_data; } }

		public void ParseString( string jsonString )
		{
			// The cast throws InvalidCastException when the text is a single object; use
			// ParseStringOne for that case.
			JSONArray arrayJson = (JSONArray)DeserializeString( jsonString );
			Parse( arrayJson );
		}

		public void Parse( JSONArray json )
		{
			m_data = new List< JSONData >();
			foreach( JSONValue v in json ) {
				// Empty elements are kept as null entries, so m_data has the same count and order
				// as the JSON array.
				JSONData w = JSONData.Parse( v.Obj );
				m_data.Add( w );
			}
		}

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

		/// <summary>
		/// Treats an object with no keys or an array with no elements as empty; every other value
		/// type counts as non-empty.
		/// </summary>
		static bool IsEmptyObject( JSONValue value )
		{
			if ( value.Type == JSONValueType.Object ) {
				JSONObject obj = value.Obj;
				// Take(1) stops after the first key, so the check does not walk the whole object.
				return 0 == obj.Take(1).Count();
			} else if ( value.Type == JSONValueType.Array ) {
				JSONArray arr = value.Array;
				return 0 == arr.Length;
			}
			return false;
		}

		static long CastLong( JSONValue json )
		{
			// A string is parsed exactly ("42" gives 42, and "4.2" throws FormatException), while
			// a number is truncated toward zero (42.9 gives 42).
			return ( json.Str != null ) ? long.Parse( json.Str ) : (long)json.Number;
		}
		static DateTime StringToDateTime(JSONValue json)
		{
			// Reads the value as seconds from midnight 1970-01-01, giving a DateTime with
			// unspecified Kind: 86400 gives 1970-01-02 00:00.
			return new DateTime(1970,1,1).AddSeconds(CastLong(json));
		}
		static	object DeserializeString( string jsonString )
		{
			jsonString = jsonString.TrimStart();
			// Only the first non-blank character picks the parser, and text that is empty or all
			// whitespace throws IndexOutOfRangeException here.
			return ( jsonString[0] == '[' ) ? (object)JSONArray.Parse( jsonString ) : JSONObject.Parse( jsonString );
		}
	}
}
