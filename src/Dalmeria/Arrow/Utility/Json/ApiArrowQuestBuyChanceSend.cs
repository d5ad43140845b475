/*
 * Maps a JSON payload holding one battleId to JSONData and back. Input text first goes through
 * DeserializeString, which picks array or object parsing from the first non-blank character.
 * ParseString then refills the shared m_data list with one JSONData per array element, while
 * ParseStringOne returns a single JSONData and leaves m_data untouched. battleId is read through
 * CastLong, which accepts a quoted or a plain number, and ToJSONObject writes it back under the
 * same key.
 */
using System;
using Boomlagoon.JSON;
using System.Collections.Generic;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowQuestBuyChanceSend
    {
        public class JSONData : ApiArrowInterface
        {
            public long	battleId;
            
		    /// <summary>
		    /// Returns null instead of a container when the object has no keys, so callers must
		    /// allow for null.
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
                // "42" takes the long.Parse branch and 42 the numeric branch, and both give 42.
                battleId = ApiArrowQuestBuyChanceSend.CastLong( json["battleId"] );
            }
            
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json[ "battleId" ] = new JSONValue( battleId );
                return json;
            }
        }
        
        /// <summary>
        /// Stays null until Parse runs, and each Parse call replaces it with a fresh list.
        /// </summary>
        public List<JSONData> m_data = null;
        public List<JSONData> Data
        {
            get { return m_data; }
        }

        public void ParseString( string jsonString)
        {
            // The text must be a JSON array, because object text comes back as a JSONObject and
            // this cast then throws InvalidCastException.
            JSONArray json = ( JSONArray )DeserializeString( jsonString );
            Parse( json );
        }
        
        public void Parse( JSONArray json )
        {
            m_data = new List<JSONData>();
            foreach ( var item in json )
            {
                // An element such as {} yields null and is still added, so Data keeps one entry
                // per array element, in order.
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
                // Take(1) stops at the first key, so emptiness is known without walking every
                // entry.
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
            return ( value.Str != null ) ? int.Parse( value.Str ) : ( int )value.Number;
        }

        static long CastLong( JSONValue json )
        {
            var value = ( JSONValue )json;
            return ( value.Str != null ) ? long.Parse( value.Str ) : ( long )value.Number;
        }

        static DateTime StringToDateTime( JSONValue json )
        {
            // Adds the value as seconds to the Unix epoch in UTC, so 90 gives 00:01:30 on the
            // epoch day.
            DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
            return time;
        }
        
        static object DeserializeString( string jsonString )
        {
            jsonString = jsonString.TrimStart();
            // An empty or whitespace-only string throws IndexOutOfRangeException at this index.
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
