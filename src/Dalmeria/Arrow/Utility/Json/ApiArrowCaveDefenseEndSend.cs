/*
 * Converts between JSON text and objects that carry one long defenseId. ParseString and Parse
 * build the Data list from a top-level array, one entry per element, and ParseStringOne and
 * ParseOne return a single object. In both cases DeserializeString chooses array or object parsing
 * from the first non-whitespace character, and JSONData.Parse returns null for an empty object.
 * ToJSONObject writes defenseId back as a JSON number.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowCaveDefenseEndSend
    {
        public List<JSONData> m_data;
    
        public List<JSONData> Data
        {
            get { return m_data; }
        }
    
        public void ParseString(string jsonString)
        {
            // Needs array text: if the first non-whitespace character is not '[', this cast throws
            // InvalidCastException.
            JSONArray json = (JSONArray)DeserializeString (jsonString);
            Parse (json);
        }
    
        public void Parse(JSONArray json)
        {
            m_data = new List<JSONData> ();
            foreach (JSONValue value in json) {
                // A null from an empty element is still added, keeping Data aligned with the
                // array.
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
            // "500" goes through long.Parse and 500.9 is truncated by the cast; both give 500.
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
            // With an empty array TrimStart removes whitespace; empty or whitespace-only text
            // throws IndexOutOfRangeException at [0].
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
                // The id is sent as a double, so ids above 2^53 (9007199254740992) lose exactness.
                json ["defenseId"] = (double)defenseId;
                return json;
            }
        }
    }
}
