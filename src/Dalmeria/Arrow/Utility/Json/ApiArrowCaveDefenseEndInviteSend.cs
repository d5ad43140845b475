/*
 * Turns JSON text into objects that each hold a single long defenseId, and writes them back out.
 * ParseString and Parse fill the Data list from a top-level array, with one entry per element.
 * ParseStringOne and ParseOne return a single object. Both paths pass through DeserializeString,
 * which picks array or object parsing from the first non-whitespace character, and then through
 * JSONData.Parse, which gives null for an empty object.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowCaveDefenseEndInviteSend
    {
        public List<JSONData> m_data;
    
        public List<JSONData> Data
        {
            get { return m_data; }
        }
    
        public void ParseString(string jsonString)
        {
            // The text must start with '[' once leading whitespace is skipped; object text makes
            // this cast throw InvalidCastException.
            JSONArray json = (JSONArray)DeserializeString (jsonString);
            Parse (json);
        }
    
        public void Parse(JSONArray json)
        {
            m_data = new List<JSONData> ();
            foreach (JSONValue value in json) {
                // An empty element object yields null, which is still added, so Data keeps one
                // slot per array element.
                JSONData data = JSONData.Parse (value.Obj);
                m_data.Add (data);
            }
        }
    
        public static JSONData ParseStringOne(string jsonString)
        {
            JSONObject json = (JSONObject)DeserializeString (jsonString);
            return ParseOne (json);
        }
    
        public static JSONData ParseOne(JSONObject value)
        {
            JSONData data = JSONData.Parse (value);
            return data;
        }
        private static bool IsEmptyObject( JSONValue value ) {
          if ( value.Type == JSONValueType.Object ) {
            JSONObject obj = value.Obj;
            return ( 0 == obj.Take( 1 ).Count() );
          }
          if ( value.Type == JSONValueType.Array ) {
            JSONArray array = value.Array;
            return ( 0 == array.Length );
          }
          return false;
        }
    
    
        private static int CastInt(JSONValue json)
        {
            return json.Str != null ? int.Parse( json.Str ) : (int)json.Number;
        }
    
        private static long CastLong(JSONValue json)
        {
            // A quoted number goes through long.Parse, and a plain one through a truncating cast
            // of its double: "123" and 123.7 both give 123.
            return json.Str != null ? long.Parse( json.Str ) : (long)json.Number;
        }
    
        private static DateTime StringToDateTime(JSONValue json)
        {
            var unixTime = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
            var time = unixTime.AddSeconds( CastLong ( json ) );
            return time;
        }
    
        private static object DeserializeString(string jsonString)
        {
            object ret;
            // An empty char array makes TrimStart strip whitespace; empty or all-whitespace text
            // then throws IndexOutOfRangeException at [0].
            char top = jsonString.TrimStart( new char[0] )[ 0 ];
            if ( '[' == top ) {
              ret = JSONArray.Parse( jsonString );
            } else {
              ret = JSONObject.Parse( jsonString );
            }
            return ret;
        }
        public class JSONData : ApiArrowInterface
        {
            public long defenseId;
        
            public static JSONData Parse( JSONObject json ) {
              if ( ! IsEmptyObject( json ) ) {
                var value = new JSONData();
                value.Read( json );
                return value;
              }
              return null;
            }
        
            public void Read( JSONObject json )
            {
              defenseId = CastLong ( json["defenseId"] );
              
            }
        
            public JSONObject ToJSONObject()
            {
                var json = new JSONObject ();
                json ["defenseId"] = (double)defenseId;
                return json;
            }
        }
    }
}
