/*
 * Models the response of a weekly status request: each JSONData holds a list of JSONDataWeeklies
 * entries, and each entry has an area, a chance count, an unlock level cap and unit ids. Text
 * comes in through ParseString, which takes an array of responses and keeps them in m_data, or
 * through ParseStringOne, which takes a single object. DeserializeString decides between array and
 * object from the first non-whitespace character, and each nested Parse builds its instance
 * through Read. ToJSONObject walks the same shape back out and writes every integer as a JSON
 * number.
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
    public class ApiArrowWeeklyStatusReceive
    {
        // parse　単体ではこのパラメータを使わない
        public List<JSONData> m_data;
      
        // parse　単体ではこのパラメータを使わない
        public List<JSONData> Data { get{ return m_data; } }
      
        public void ParseString( string jsonString )
        {
            // The cast needs text whose first non-whitespace character is '['. For object text,
            // DeserializeString returns a JSONObject and the cast throws.
            JSONArray json = (JSONArray)DeserializeString( jsonString );
            Parse( json );
        }
      
        public void Parse( JSONArray json )
        {
            // Each call replaces m_data, so results from an earlier parse are dropped. An empty
            // object element adds a null entry because JSONData.Parse returns null for it, so the
            // list length always matches the array length.
            m_data = new List<JSONData>();
            foreach( JSONValue v in json )
            {
                JSONData t_data = JSONData.Parse( v.Obj );
                m_data.Add( t_data );
            }
        }
        
        public static JSONData ParseStringOne( string jsonString )
        {
            // Counterpart of ParseString for a single response object; the cast needs text that
            // does not start with '['.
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
            // Take(1) only asks whether a first pair exists, without counting them all. The
            // JSONObject passed by Parse arrives here wrapped as a JSONValue of Object type.
            if( value.Type == JSONValueType.Object )
            {
                // 空のオブジェクトは終了扱い
                JSONObject list = value.Obj;
                return ( 0 == list.Take(1).Count() );
            }
            else if( value.Type == JSONValueType.Array )
            {
                JSONArray list = value.Array;
                return ( 0 == list.Length );
            }
            else
            {
                // Strings, numbers, booleans and null never count as empty.
                return false;
            }
        }
      
        private static int CastInt( JSONValue json )
        {
            // Accepts an integer sent either as a JSON string or as a JSON number. "12" goes
            // through int.Parse, while 12 is cast from the double. A number such as 2.9 truncates
            // to 2, but a string such as "2.5" makes int.Parse throw.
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
            // Same rule as CastInt with a 64-bit result, so string values beyond the int range
            // still parse.
            return (long)json.Number;
        }
       
        private static DateTime StringToDateTime( JSONValue json )
        {
            // Reads the value as whole seconds since the Unix epoch in UTC, so 86400 yields
            // 1970-01-02 00:00:00 UTC.
            DateTime start = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
            // unixtime to datetime
            DateTime datetime = start.AddSeconds( (double)( CastLong(json) ) );
            return datetime;
        }
      
        private static object DeserializeString( string jsonString )
        {
            // Leading whitespace is removed so the check below sees the first real character. An
            // empty or whitespace-only string has no index 0 and throws.
            jsonString = jsonString.TrimStart();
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
         * 受信パラメータ
         */
        public class JSONData : ApiArrowInterface
        {
            public List<JSONDataWeeklies> weeklies;

            public static JSONData Parse( JSONObject json )
            {
                // An empty object yields null instead of an instance, and callers keep that null
                // in their lists.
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
                weeklies = new List<JSONDataWeeklies>();
                // The "weeklies" key must exist and hold an array. Any empty object element
                // becomes a null entry through JSONDataWeeklies.Parse.
                foreach( JSONValue value in json["weeklies"].Array )
                {
                    weeklies.Add( JSONDataWeeklies.Parse( value.Obj ) );
                }
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                
                json[ "weeklies" ] = new JSONArray();
                // Entries are written in list order, so Read followed by ToJSONObject keeps the
                // original order.
                foreach( var value in this.weeklies )
                {
                    json[ "weeklies" ].Array.Add( value.ToJSONObject() );
                }
                
                return json;
            }
        }

        //--------------------------------------------------------------------
        /**
         * 受信パラメータ
         */
        public class JSONDataWeeklies : ApiArrowInterface
        {
            public int area;
            public int chanceNum;
            public int unlockLevelMax;
            public List<int> unitIds;

            public static JSONDataWeeklies Parse( JSONObject json )
            {
                if( IsEmptyObject( json ) )
                {
                    return null;
                }
                else
                {
                    JSONDataWeeklies data = new JSONDataWeeklies();
                    data.Read( json );
                    return data;
                }
            }
          
            public void Read( JSONObject json )
            {
                // Each field goes through CastInt, so the server may send it as either a number or
                // a numeric string.
                area = CastInt( json[ "area" ] );
                chanceNum = CastInt( json[ "chanceNum" ] );
                unlockLevelMax = CastInt( json[ "unlockLevelMax" ] );
                unitIds = new List<int>();
                foreach( JSONValue value in json[ "unitIds" ].Array )
                {
                    unitIds.Add( CastInt( value ) );
                }
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                
                // Values are written as doubles, so a field that arrived as "3" goes back out as
                // the number 3.
                json[ "area" ] = (double)this.area;
                json[ "chanceNum" ] = (double)this.chanceNum;
                json[ "unlockLevelMax" ] = (double)this.unlockLevelMax;
                
                json[ "unitIds" ] = new JSONArray();
                foreach( var value in this.unitIds )
                {
                    json[ "unitIds" ].Array.Add( (double)value );
                }
                
                return json;
            }
        }
    }
}
