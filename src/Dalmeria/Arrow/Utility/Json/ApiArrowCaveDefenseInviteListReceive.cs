/*
 * Reads a JSON reply listing guild users into typed objects and can write it back as JSON.
 * ParseString and Parse fill Data from a top-level array, and ParseStringOne and ParseOne read one
 * object, with DeserializeString choosing the parser from the first non-whitespace character. Each
 * JSONData.Read builds guildUsers by passing every element of the "guildUsers" array to
 * JSONDataGuildUsers.Parse, which returns null for an empty object. ToJSONObject rebuilds the same
 * array.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowCaveDefenseInviteListReceive
    {
        public List<JSONData> m_data;
    
        public List<JSONData> Data
        {
            get { return m_data; }
        }
    
        public void ParseString(string jsonString)
        {
            // Requires array text; a leading '{' makes DeserializeString return a JSONObject and
            // this cast throw InvalidCastException.
            JSONArray json = (JSONArray)DeserializeString (jsonString);
            Parse (json);
        }
    
        public void Parse(JSONArray json)
        {
            m_data = new List<JSONData> ();
            foreach (JSONValue value in json) {
                // Empty elements become null entries, so Data has one slot per array element.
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
            // Take(1) looks at the first key only, which is enough to tell an empty object from a
            // filled one.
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
            // Quoted numbers go through int.Parse and plain ones are truncated from double: "7"
            // and 7.8 both give 7.
            return json.Str != null ? int.Parse( json.Str ) : (int)json.Number;
        }
    
        private static long CastLong(JSONValue json)
        {
            // Used for id: "12" and 12.0 both give 12.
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
            // An empty char array means TrimStart removes whitespace; empty input fails here with
            // IndexOutOfRangeException.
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
            public List<ApiArrowCaveDefenseInviteListReceive.JSONDataGuildUsers> guildUsers;
        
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
                        // The list is replaced on each Read, so repeated reads never merge lists.
                        guildUsers = new List<ApiArrowCaveDefenseInviteListReceive.JSONDataGuildUsers> ();
                       foreach ( JSONValue data in json["guildUsers"].Array ) {
                            // An empty user object adds null rather than being skipped, so list
                            // positions match the array's.
                            guildUsers.Add ( ApiArrowCaveDefenseInviteListReceive.JSONDataGuildUsers.Parse ( data.Obj ) );
                        }
              
            }
        
            public JSONObject ToJSONObject()
            {
                var json = new JSONObject ();
                        // The array is created before the loop, so an empty guildUsers list writes
                        // [].
                        json ["guildUsers"] = new JSONArray ();
            foreach ( ApiArrowCaveDefenseInviteListReceive.JSONDataGuildUsers data in guildUsers ) {
                json ["guildUsers"].Array.Add ( data.ToJSONObject () );
            }
                return json;
            }
        }
        public class JSONDataGuildUsers : ApiArrowInterface
        {
            public long id;
            public int avatar;
            public string name;
            public int level;
            public int role;
            public int lastLogin;
            public int point;
            public int raidNum;
        
            public static JSONDataGuildUsers Parse( JSONObject json ) {
              if ( ! IsEmptyObject( json ) ) {
                var value = new JSONDataGuildUsers();
                value.Read( json );
                return value;
              }
              return null;
            }
        
            public void Read( JSONObject json )
            {
              id = CastLong ( json["id"] );
              avatar = CastInt ( json["avatar"] );
              // The name is kept as the raw string value; the other fields all pass through
              // CastInt or CastLong.
              name = json["name"].Str;
              level = CastInt ( json["level"] );
              role = CastInt ( json["role"] );
              lastLogin = CastInt ( json["lastLogin"] );
              point = CastInt ( json["point"] );
              raidNum = CastInt ( json["raidNum"] );
              
            }
        
            public JSONObject ToJSONObject()
            {
                var json = new JSONObject ();
                // id is written as a double, so only ids up to 2^53 (9007199254740992) come back
                // exactly.
                json ["id"] = (double)id;
                json ["avatar"] = (double)avatar;
                json ["name"] = (string)name;
                json ["level"] = (double)level;
                json ["role"] = (double)role;
                json ["lastLogin"] = (double)lastLogin;
                json ["point"] = (double)point;
                json ["raidNum"] = (double)raidNum;
                return json;
            }
        }
    }
}
