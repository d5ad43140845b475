/*
 * Turns a status payload into a tree of plain objects and back. A JSONData holds areas, unit ids
 * and a skip count, each area holds an id and its stages, and each stage holds three integers and
 * a nested chance record of four counters. Parsing runs top-down: every Read creates its lists
 * afresh and hands each array element to the child type's static Parse. ToJSONObject walks the
 * same tree and writes the same keys, so reading its output rebuilds equal values. ParseString
 * fills the shared m_data list from a top-level array, whereas ParseStringOne returns one JSONData
 * directly.
 */
using System;
using Boomlagoon.JSON;
using System.Collections.Generic;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowQuestStatusReceive
    {
        public class JSONData : ApiArrowInterface
        {
            public List<JSONDataAreas>	areas;
            public List<int>	unitIds;
            public int	skip;
            
		    /// <summary>
		    /// An object with no keys gives null, which the caller stores as is, so lists in this
		    /// tree may hold null entries.
		    /// </summary>
		    public static JSONData Parse( JSONObject json )
		    {
			    if( IsEmptyObject(json) == false)
			    {
				    JSONData container = new JSONData();
				    container.Read( json );
				    return container;
			    }
			    return null;
            }
            
            public void Read( JSONObject json )
            {
                // Lists are rebuilt on every Read, so reading into an existing instance replaces
                // its earlier contents instead of merging with them.
                areas = new List< JSONDataAreas >();
                {
                    // Each element is taken as an object through .Obj and handed to
                    // JSONDataAreas.Parse, so an element {} becomes a null area.
                    var array = json["areas"].Array;
                    foreach ( var item in array )
                    {
                        areas.Add( JSONDataAreas.Parse( item.Obj ) );
                    }
                }
                
                unitIds = new List< int >();
                {
                    var array = json["unitIds"].Array;
                    foreach ( var item in array )
                    {
                        // Elements go straight through CastInt, so ["7", 8] yields 7 and 8.
                        unitIds.Add( ApiArrowQuestStatusReceive.CastInt( item ) );
                    }
                }
                
                // skip is a plain integer read the same way as the ids, so it may arrive quoted or
                // unquoted.
                skip = ApiArrowQuestStatusReceive.CastInt( json["skip"] );
            }
            
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                
                // The key is first set to an empty array and children are appended through the
                // stored value, so an empty list still serializes as [] instead of being left out.
                json[ "areas" ] = new Boomlagoon.JSON.JSONValue( new Boomlagoon.JSON.JSONArray() );
                foreach ( var item in areas )
                {
                    // Each area serializes itself recursively, in list order, which keeps the
                    // array order that Read saw.
                    json["areas"].Array.Add( new JSONValue( item.ToJSONObject() ) );
                }
                
                json[ "unitIds" ] = new Boomlagoon.JSON.JSONValue( new Boomlagoon.JSON.JSONArray() );
                foreach ( var item in unitIds )
                {
                    json["unitIds"].Array.Add( new JSONValue( item ) );
                }
                json[ "skip" ] = new JSONValue( skip );
                return json;
            }
        }
        
        /// <summary>
        /// One element of the areas array, read from and written to the keys id and stages.
        /// </summary>
        public class JSONDataAreas : ApiArrowInterface
        {
            public int	id;
            public List<JSONDataAreasStages>	stages;
            
		    public static JSONDataAreas Parse( JSONObject json )
		    {
			    if( IsEmptyObject(json) == false)
			    {
				    JSONDataAreas container = new JSONDataAreas();
				    container.Read( json );
				    return container;
			    }
			    return null;
            }
            
            public void Read( JSONObject json )
            {
                id = ApiArrowQuestStatusReceive.CastInt( json["id"] );
                
                // Like the top-level lists, stages is recreated here, and an empty stage object
                // becomes a null entry.
                stages = new List< JSONDataAreasStages >();
                {
                    var array = json["stages"].Array;
                    foreach ( var item in array )
                    {
                        stages.Add( JSONDataAreasStages.Parse( item.Obj ) );
                    }
                }
            }
            
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json[ "id" ] = new JSONValue( id );
                
                json[ "stages" ] = new Boomlagoon.JSON.JSONValue( new Boomlagoon.JSON.JSONArray() );
                foreach ( var item in stages )
                {
                    json["stages"].Array.Add( new JSONValue( item.ToJSONObject() ) );
                }
                
                return json;
            }
        }
        
        /// <summary>
        /// One stage inside an area, with three integer fields and a nested chance object.
        /// </summary>
        public class JSONDataAreasStages : ApiArrowInterface
        {
            public int	id;
            public int	star;
            public int	scenario;
            public JSONDataAreasStagesChance	chance;
            
		    public static JSONDataAreasStages Parse( JSONObject json )
		    {
			    if( IsEmptyObject(json) == false)
			    {
				    JSONDataAreasStages container = new JSONDataAreasStages();
				    container.Read( json );
				    return container;
			    }
			    return null;
            }
            
            public void Read( JSONObject json )
            {
                id = ApiArrowQuestStatusReceive.CastInt( json["id"] );
                star = ApiArrowQuestStatusReceive.CastInt( json["star"] );
                scenario = ApiArrowQuestStatusReceive.CastInt( json["scenario"] );
                {
                    var value = json["chance"];
                    // chance is read through .Obj and is null when the nested object has no keys.
                    chance = JSONDataAreasStagesChance.Parse( value.Obj );
                }
            }
            
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json[ "id" ] = new JSONValue( id );
                json[ "star" ] = new JSONValue( star );
                json[ "scenario" ] = new JSONValue( scenario );
                {
                    var item = chance;
                    // Writes chance under the same key that Read uses, so the nested record
                    // survives a write-then-read cycle.
                    json[ "chance" ] = new JSONValue( item.ToJSONObject() );
                }
                return json;
            }
        }
        
        /// <summary>
        /// Holds the four counters of a stage's chance object, each read through CastInt and
        /// written back unchanged.
        /// </summary>
        public class JSONDataAreasStagesChance : ApiArrowInterface
        {
            public int	num;
            public int	buyGem;
            public int	buyNum;
            public int	buyMax;
            
		    public static JSONDataAreasStagesChance Parse( JSONObject json )
		    {
			    if( IsEmptyObject(json) == false)
			    {
				    JSONDataAreasStagesChance container = new JSONDataAreasStagesChance();
				    container.Read( json );
				    return container;
			    }
			    return null;
            }
            
            public void Read( JSONObject json )
            {
                num = ApiArrowQuestStatusReceive.CastInt( json["num"] );
                buyGem = ApiArrowQuestStatusReceive.CastInt( json["buyGem"] );
                buyNum = ApiArrowQuestStatusReceive.CastInt( json["buyNum"] );
                buyMax = ApiArrowQuestStatusReceive.CastInt( json["buyMax"] );
            }
            
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json[ "num" ] = new JSONValue( num );
                json[ "buyGem" ] = new JSONValue( buyGem );
                json[ "buyNum" ] = new JSONValue( buyNum );
                json[ "buyMax" ] = new JSONValue( buyMax );
                return json;
            }
        }
        
        /// <summary>
        /// Null until Parse runs, and replaced with a new list on each Parse call.
        /// </summary>
        public List<JSONData> m_data = null;
        public List<JSONData> Data
        {
            get { return m_data; }
        }

        public void ParseString( string jsonString)
        {
            // The text must start with '[' after leading blanks, because object text returns a
            // JSONObject and this cast would throw.
            JSONArray json = ( JSONArray )DeserializeString( jsonString );
            Parse( json );
        }
        
        public void Parse( JSONArray json )
        {
            m_data = new List<JSONData>();
            foreach ( var item in json )
            {
                // Empty elements come back null and are still added, so positions in m_data match
                // positions in the input array.
                JSONData container = JSONData.Parse( item.Obj );
                m_data.Add( container );
            }
        }
        
        public static JSONData ParseStringOne( string jsonString)
        {
            var json = ( JSONObject )DeserializeString( jsonString );
            return ParseOne( json );
        }
        
        public static JSONData ParseOne( JSONObject value )
        {
            return JSONData.Parse( value );
        }

        private static bool IsEmptyObject(JSONValue value)
        {
            if (value.Type == JSONValueType.Object)
            {
                JSONObject json = value.Obj;
                // Take(1) checks for a first key without counting them all. Values that are
                // neither an object nor an array are treated as non-empty.
                return ( 0 == ( json.Take(1).Count() ) );
            }
            else if (value.Type == JSONValueType.Array)
            {
                JSONArray array = value.Array;
                return (0 == array.Length );
            }
            return false;
        }
        
        static int CastInt( JSONValue json )
        {
            var value = ( JSONValue )json;
            // A string such as "12" is parsed with int.Parse, and a non-numeric string throws
            // FormatException. A number is cast from double, which truncates toward zero, so 3.9
            // becomes 3.
            return ( value.Str != null ) ? int.Parse( value.Str ) : ( int )value.Number;
        }

        static long CastLong( JSONValue json )
        {
            var value = ( JSONValue )json;
            return ( value.Str != null ) ? long.Parse( value.Str ) : ( long )value.Number;
        }

        static DateTime StringToDateTime( JSONValue json )
        {
            // Treats the value as seconds since the Unix epoch in UTC. A value of 60 gives one
            // minute past midnight on the epoch day.
            DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
            return time;
        }
        
        static object DeserializeString( string jsonString )
        {
            jsonString = jsonString.TrimStart();
            // Only the first non-blank character decides the parser, and an empty or all-blank
            // string throws at this index.
            if( jsonString[ 0 ] == '[' )
            {
                var array = JSONArray.Parse( jsonString );
                return array;
            }
            else
            {
                var json = JSONObject.Parse( jsonString );
                return json;
            }
        }
    }
}
