/*
 * Carries a single integer kind between JSON and a JSONData object. DeserializeString chooses
 * array or object parsing from the first non-blank character. ParseString expects an array and
 * refills the shared m_data list with one JSONData per element, while ParseStringOne handles a
 * lone object and leaves m_data untouched. kind is read through CastInt and written back under the
 * same key, so ToJSONObject output reads back to the same value.
 */
using System;
using Boomlagoon.JSON;
using System.Collections.Generic;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowQuestStatusSend
    {
        public class JSONData : ApiArrowInterface
        {
            public int	kind;
            
		    /// <summary>
		    /// Gives null for an object with no keys, so callers must check the result.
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
                // "5" and 5 both give 5, and a fractional number such as 2.7 is truncated to 2.
                kind = ApiArrowQuestStatusSend.CastInt( json["kind"] );
            }
            
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json[ "kind" ] = new JSONValue( kind );
                return json;
            }
        }
        
        public List<JSONData> m_data = null;
        public List<JSONData> Data
        {
            get { return m_data; }
        }

        public void ParseString( string jsonString)
        {
            JSONArray json = ( JSONArray )DeserializeString( jsonString );
            Parse( json );
        }
        
        public void Parse( JSONArray json )
        {
            // Each call discards the previous list, so Data reflects only the latest parsed array.
            m_data = new List<JSONData>();
            foreach ( var item in json )
            {
                // An element {} produces a null entry that is still added at its position.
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
                // Stops after one key, so an object counts as empty only when it has none.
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
            // Adds the value as seconds to the UTC Unix epoch, so 3600 gives one hour past
            // midnight on the epoch day.
            DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
            return time;
        }
        
        static object DeserializeString( string jsonString )
        {
            jsonString = jsonString.TrimStart();
            // Leading blanks are trimmed first, and an empty result throws
            // IndexOutOfRangeException here.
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
