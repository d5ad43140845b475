/*
 * Reads a JSON reply into a tree of typed objects and can write that tree back as JSON.
 * ParseString and Parse build the Data list from a top-level array, while ParseStringOne and
 * ParseOne read one object; DeserializeString picks the parser from the first non-whitespace
 * character. Each JSONData.Read hands its "midst" and "complete" objects to JSONDataMidst.Parse
 * and JSONDataComplete.Parse. JSONDataMidst in turn builds a list of JSONDataMidstDefenseUsers,
 * each with its own list of JSONDataMidstDefenseUsersUnits. Every Parse returns null for an empty
 * object, and every ToJSONObject walks the same tree downward, writing all numbers as doubles.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowCaveDefenseEndReceive
    {
        public List<JSONData> m_data;
    
        public List<JSONData> Data
        {
            get { return m_data; }
        }
    
        public void ParseString(string jsonString)
        {
            // Array text only: after leading whitespace the first character must be '[', or the
            // cast throws InvalidCastException.
            JSONArray json = (JSONArray)DeserializeString (jsonString);
            Parse (json);
        }
    
        public void Parse(JSONArray json)
        {
            m_data = new List<JSONData> ();
            foreach (JSONValue value in json) {
                // Empty element objects become null entries rather than being skipped, so the list
                // length matches the array length.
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
            // Take(1) stops at the first key, so the check does not walk the whole object; an
            // array counts as empty at length 0, and any other value type is never treated as
            // empty.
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
            // Numbers sent as strings go through int.Parse, which throws FormatException on
            // non-digits; JSON numbers are cast from double, truncating toward zero, so 2.9 gives
            // 2 and -2.9 gives -2.
            return json.Str != null ? int.Parse( json.Str ) : (int)json.Number;
        }
    
        private static long CastLong(JSONValue json)
        {
            // Same rule for 64-bit values: "9000000000" parses to 9000000000, which is beyond what
            // an int can hold.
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
            // TrimStart with no characters strips whitespace, so "  [" still selects the array
            // parser; empty or all-whitespace text throws IndexOutOfRangeException here.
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
            public ApiArrowCaveDefenseEndReceive.JSONDataMidst midst;
            public ApiArrowCaveDefenseEndReceive.JSONDataComplete complete;
            public int notInvite;
        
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
              // Each nested Parse returns null when its block is an empty object, so midst or
              // complete can be null after Read.
              midst = ApiArrowCaveDefenseEndReceive.JSONDataMidst.Parse ( json["midst"].Obj );
              complete = ApiArrowCaveDefenseEndReceive.JSONDataComplete.Parse ( json["complete"].Obj );
              // notInvite goes through the same string-or-number conversion as the counts.
              notInvite = CastInt ( json["notInvite"] );
              
            }
        
            public JSONObject ToJSONObject()
            {
                var json = new JSONObject ();
                // Requires midst and complete to be non-null; calling ToJSONObject on a block that
                // Read left null throws NullReferenceException.
                json ["midst"] = midst.ToJSONObject ();
                json ["complete"] = complete.ToJSONObject ();
                json ["notInvite"] = (double)notInvite;
                return json;
            }
        }
        public class JSONDataMidst : ApiArrowInterface
        {
            public long joinId;
            public int expItemNum;
            public int moneyNum;
            public int gemNum;
            public int countDownSec;
            public List<ApiArrowCaveDefenseEndReceive.JSONDataMidstDefenseUsers> defenseUsers;
        
            public static JSONDataMidst Parse( JSONObject json ) {
              if ( ! IsEmptyObject( json ) ) {
                var value = new JSONDataMidst();
                value.Read( json );
                return value;
              }
              return null;
            }
        
            public void Read( JSONObject json )
            {
              joinId = CastLong ( json["joinId"] );
              expItemNum = CastInt ( json["expItemNum"] );
              moneyNum = CastInt ( json["moneyNum"] );
              gemNum = CastInt ( json["gemNum"] );
              countDownSec = CastInt ( json["countDownSec"] );
                        // A fresh list is made on every Read, so reading twice does not append to
                        // the earlier users.
                        defenseUsers = new List<ApiArrowCaveDefenseEndReceive.JSONDataMidstDefenseUsers> ();
                       foreach ( JSONValue data in json["defenseUsers"].Array ) {
                            // An empty user object adds a null entry rather than being skipped,
                            // which keeps positions aligned with the array.
                            defenseUsers.Add ( ApiArrowCaveDefenseEndReceive.JSONDataMidstDefenseUsers.Parse ( data.Obj ) );
                        }
              
            }
        
            public JSONObject ToJSONObject()
            {
                var json = new JSONObject ();
                // joinId is stored as a double, so values above 2^53 (9007199254740992) do not
                // come back exactly; the int fields fit without loss.
                json ["joinId"] = (double)joinId;
                json ["expItemNum"] = (double)expItemNum;
                json ["moneyNum"] = (double)moneyNum;
                json ["gemNum"] = (double)gemNum;
                json ["countDownSec"] = (double)countDownSec;
                        // The array is created first and then filled through the indexer, so an
                        // empty defenseUsers list still writes an empty array.
                        json ["defenseUsers"] = new JSONArray ();
            foreach ( ApiArrowCaveDefenseEndReceive.JSONDataMidstDefenseUsers data in defenseUsers ) {
                json ["defenseUsers"].Array.Add ( data.ToJSONObject () );
            }
                return json;
            }
        }
        public class JSONDataMidstDefenseUsers : ApiArrowInterface
        {
            public long userId;
            public int world;
            public int avatar;
            public int level;
            public string name;
            public int hourly;
            public int battlePowerSum;
            public List<ApiArrowCaveDefenseEndReceive.JSONDataMidstDefenseUsersUnits> units;
        
            public static JSONDataMidstDefenseUsers Parse( JSONObject json ) {
              if ( ! IsEmptyObject( json ) ) {
                var value = new JSONDataMidstDefenseUsers();
                value.Read( json );
                return value;
              }
              return null;
            }
        
            public void Read( JSONObject json )
            {
              userId = CastLong ( json["userId"] );
              world = CastInt ( json["world"] );
              avatar = CastInt ( json["avatar"] );
              level = CastInt ( json["level"] );
              // The name is taken as-is with no conversion, unlike the numeric fields, which
              // accept both strings and numbers.
              name = json["name"].Str;
              hourly = CastInt ( json["hourly"] );
              battlePowerSum = CastInt ( json["battlePowerSum"] );
                        units = new List<ApiArrowCaveDefenseEndReceive.JSONDataMidstDefenseUsersUnits> ();
                       foreach ( JSONValue data in json["units"].Array ) {
                            units.Add ( ApiArrowCaveDefenseEndReceive.JSONDataMidstDefenseUsersUnits.Parse ( data.Obj ) );
                        }
              
            }
        
            public JSONObject ToJSONObject()
            {
                var json = new JSONObject ();
                json ["userId"] = (double)userId;
                json ["world"] = (double)world;
                json ["avatar"] = (double)avatar;
                json ["level"] = (double)level;
                // Only this field is written as a string; every other field goes back out as a
                // number, even if it arrived as a quoted string.
                json ["name"] = (string)name;
                json ["hourly"] = (double)hourly;
                json ["battlePowerSum"] = (double)battlePowerSum;
                        json ["units"] = new JSONArray ();
            foreach ( ApiArrowCaveDefenseEndReceive.JSONDataMidstDefenseUsersUnits data in units ) {
                json ["units"].Array.Add ( data.ToJSONObject () );
            }
                return json;
            }
        }
        public class JSONDataMidstDefenseUsersUnits : ApiArrowInterface
        {
            public int id;
            public int level;
            public int evolveLv;
            public int promoteLv;
            public int orderNo;
        
            public static JSONDataMidstDefenseUsersUnits Parse( JSONObject json ) {
              if ( ! IsEmptyObject( json ) ) {
                var value = new JSONDataMidstDefenseUsersUnits();
                value.Read( json );
                return value;
              }
              return null;
            }
        
            public void Read( JSONObject json )
            {
              // Every unit field is an int read through CastInt, so "5" and 5 both give 5.
              id = CastInt ( json["id"] );
              level = CastInt ( json["level"] );
              evolveLv = CastInt ( json["evolveLv"] );
              promoteLv = CastInt ( json["promoteLv"] );
              orderNo = CastInt ( json["orderNo"] );
              
            }
        
            public JSONObject ToJSONObject()
            {
                var json = new JSONObject ();
                json ["id"] = (double)id;
                json ["level"] = (double)level;
                json ["evolveLv"] = (double)evolveLv;
                json ["promoteLv"] = (double)promoteLv;
                json ["orderNo"] = (double)orderNo;
                return json;
            }
        }
        public class JSONDataComplete : ApiArrowInterface
        {
            public int expItemNum;
            public int moneyNum;
            public int gemNum;
        
            public static JSONDataComplete Parse( JSONObject json ) {
              if ( ! IsEmptyObject( json ) ) {
                var value = new JSONDataComplete();
                value.Read( json );
                return value;
              }
              return null;
            }
        
            public void Read( JSONObject json )
            {
              // These three keys reuse names from JSONDataMidst but are read from the separate
              // "complete" object.
              expItemNum = CastInt ( json["expItemNum"] );
              moneyNum = CastInt ( json["moneyNum"] );
              gemNum = CastInt ( json["gemNum"] );
              
            }
        
            public JSONObject ToJSONObject()
            {
                var json = new JSONObject ();
                json ["expItemNum"] = (double)expItemNum;
                json ["moneyNum"] = (double)moneyNum;
                json ["gemNum"] = (double)gemNum;
                return json;
            }
        }
    }
}
