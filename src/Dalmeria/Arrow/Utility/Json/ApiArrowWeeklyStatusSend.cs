/*
 * Models the request side of the weekly status call, where JSONData carries a single integer,
 * kind. Text comes in through ParseString, which takes an array of requests kept in m_data, or
 * through ParseStringOne for a single object. DeserializeString decides between array and object
 * from the first non-whitespace character. ToJSONObject builds the outgoing object with kind
 * written as a JSON number.
 */
using UnityEngine;
using System.Collections;                      // Array
using System.Linq;                             // Take
using System.Collections.Generic;              // Dictionary
using DateTime = System.DateTime;
using DateTimeKind = System.DateTimeKind;
using Boomlagoon.JSON;
using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Utility.Json
{
    //--------------------------------------------------------------------
    /// GET /arrow/weeklyStatus
    public class ApiArrowWeeklyStatusSend
    {
        // parse　単体ではこのパラメータを使わない
        public List<JSONData> m_data;
      
        // parse　単体ではこのパラメータを使わない
        public List<JSONData> Data { get{ return m_data; } }
      
        public void ParseString( string jsonString )
        {
            // The cast needs text that starts with '[' after whitespace; object text yields a
            // JSONObject and the cast throws.
            JSONArray json = (JSONArray)DeserializeString( jsonString );
            Parse( json );
        }
      
        public void Parse( JSONArray json )
        {
            // Each call replaces m_data. Empty object elements are stored as null entries, which
            // keeps one entry per array element.
            m_data = new List<JSONData>();
            foreach( JSONValue v in json )
            {
                JSONData t_data = JSONData.Parse( v.Obj );
                m_data.Add( t_data );
            }
        }
        
        public static JSONData ParseStringOne( string jsonString )
        {
            JSONObject json = (JSONObject)DeserializeString( jsonString );
            return ParseOne( json );
        }
        
        public static JSONData ParseOne( JSONObject value )
        {
            JSONData t_data = JSONData.Parse( value );
            return t_data;
        }
      
        private static bool IsEmptyObject( JSONValue value )
        {
            if( value.Type == JSONValueType.Object )
            {
                // 空のオブジェクトは終了扱い
                JSONObject list = value.Obj;
                // Take(1) tests for a first pair without counting the rest. Only empty objects and
                // empty arrays count as empty.
                return ( 0 == list.Take(1).Count() );
            }
            else if( value.Type == JSONValueType.Array )
            {
                JSONArray list = value.Array;
                return ( 0 == list.Length );
            }
            else
            {
                return false;
            }
        }
      
        private static int CastInt( JSONValue json )
        {
            // A kind sent as "2" is read through int.Parse. One sent as 2 is cast from the double,
            // which truncates any fraction.
            if( json.Str != null )
            {
                return int.Parse( json.Str );
            }
            return (int)json.Number;
        }
       
        private static long CastLong( JSONValue json )
        {
            if( json.Str != null )
            {
                return long.Parse( json.Str );
            }
            return (long)json.Number;
        }
       
        private static DateTime StringToDateTime( JSONValue json )
        {
            // Converts whole seconds since the Unix epoch in UTC, so 0 gives 1970-01-01 00:00:00
            // UTC.
            DateTime start = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
            // unixtime to datetime
            DateTime datetime = start.AddSeconds( (double)( CastLong(json) ) );
            return datetime;
        }
      
        private static object DeserializeString( string jsonString )
        {
            jsonString = jsonString.TrimStart();
            // An empty or whitespace-only string has no index 0 after trimming and throws here.
            if( jsonString[ 0 ] == '[' )
            {
                JSONArray json = JSONArray.Parse( jsonString );
                return json;
            }
            JSONObject json2 = JSONObject.Parse( jsonString );
            return json2;
        }

        //--------------------------------------------------------------------
        /**
         * 送信パラメータ
         */
        public class JSONData : ApiArrowInterface
        {
            public int kind;

            public static JSONData Parse( JSONObject json )
            {
                // An empty object returns null rather than a JSONData whose kind is 0.
                if( IsEmptyObject( json ) )
                {
                    return null;
                }
                else
                {
                    JSONData data = new JSONData();
                    data.Read( json );
                    return data;
                }
            }
          
            public void Read( JSONObject json )
            {
                kind = CastInt( json[ "kind" ] );
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                
                // Cast to double so it is stored as a JSON number; a kind of 5 goes out as 5.
                json[ "kind" ] = (double)this.kind;
                
                return json;
            }
        }
    }
}
