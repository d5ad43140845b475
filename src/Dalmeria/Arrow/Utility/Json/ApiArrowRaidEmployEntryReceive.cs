/*
 * Reads and writes a JSON record with a rentalMax integer and a nested array of units, each
 * holding five integer fields. Text passes through DeserializeString, which chooses array or
 * object parsing by the first non-blank character. ParseString or ParseStringOne then hands each
 * object to JSONData.Parse. JSONData.Read fills rentalMax and walks the "units" array, building
 * each element with JSONDataUnits.Parse. ToJSONObject reverses the walk, nesting each unit's own
 * ToJSONObject output in a new array. Both nested classes return null for empty objects and share
 * the outer class's private conversion helpers.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowRaidEmployEntryReceive
    {
        public class JSONData : ApiArrowInterface
        {
            //==================================================
            //  データDataのdataクラス
            //==================================================
            public int rentalMax;
            /// <summary>
            /// Stays null until Read assigns a list. ToJSONObject enumerates it, so it must be set
            /// before serializing.
            /// </summary>
            public List<JSONDataUnits> units;
            

            public static JSONData Parse(JSONObject json)
            {
                // An empty top-level object yields null, so Read, and with it the units loop,
                // never runs for it.
                if(IsEmptyObject(json) == false){
                    JSONData d = new JSONData();
                    d.Read(json);
                    return d;
                }
                return null;
            }

            public void Read(JSONObject json)
            {
                rentalMax = CastInt(json["rentalMax"]);
                // A fresh list on each Read means a second Read replaces the units instead of
                // adding to them.
                units = new List<JSONDataUnits>();
                    
                // Requires a "units" key whose value is an array. Each element is taken as an
                // object, and an empty element object adds a null unit.
                foreach( JSONValue entry in json["units"].Array ){
                    units.Add(JSONDataUnits.Parse(entry.Obj));
                }
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["rentalMax"] = (double)rentalMax;
                
                // The new array is stored first, so the loop below appends through
                // json["units"].Array into the value just assigned.
                json["units"] = new JSONArray();
                // Units keep their list order in the output array, so a round trip through Read
                // preserves unit positions.
                foreach( JSONDataUnits data in this.units ){ json["units"].Array.Add(data.ToJSONObject()); }
                
                return json;

            }
        }
        
        /// <summary>
        /// Carries one unit's five integer fields and follows the same Parse, Read and ToJSONObject
        /// pattern as JSONData.
        /// </summary>
        public class JSONDataUnits : ApiArrowInterface
        {
            //==================================================
            //  データDataのdataクラス
            //==================================================
            public int id;
            public int level;
            public int evolveLv;
            public int promoteLv;
            /// <summary>
            /// Stored as an int like the other unit fields, so CastInt truncates any fractional
            /// JSON number toward zero.
            /// </summary>
            public int progressTime;
            public static JSONDataUnits Parse(JSONObject json)
            {
                // A unit object with no members becomes null, and Read then adds that null into
                // the parent's units list.
                if(IsEmptyObject(json) == false){
                    JSONDataUnits d = new JSONDataUnits();
                    d.Read(json);
                    return d;
                }
                return null;
            }

            public void Read(JSONObject json)
            {
                id = CastInt(json["id"]);
                level = CastInt(json["level"]);
                evolveLv = CastInt(json["evolveLv"]);
                promoteLv = CastInt(json["promoteLv"]);
                // Every key is read through CastInt, so each of the five fields accepts either a
                // number or a numeric string.
                progressTime = CastInt(json["progressTime"]);
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = (double)id;
                json["level"] = (double)level;
                json["evolveLv"] = (double)evolveLv;
                json["promoteLv"] = (double)promoteLv;
                // All five fields are written as doubles, which hold any int exactly, so Read
                // recovers identical values.
                json["progressTime"] = (double)progressTime;
               
                return json;

            }
        }
        //==================================================
        //  クラスごとのパラメータ
        //==================================================
        public List<JSONData> m_data;

        //==================================================
        //  プロパティ
        //==================================================

        public List<JSONData> Data{ get { return this.m_data; } }

        //==================================================
        //  コンストラクタ
        //==================================================
        public ApiArrowRaidEmployEntryReceive(){
        }

        //==================================================
        //  パブリック関数
        //==================================================
        public void ParseString(string jsonString)
        {
            // The text must be a JSON array; object text makes this cast throw
            // InvalidCastException.
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            this.Parse(json);
        }

        public void Parse(JSONArray json)
        {

            // The previous m_data is discarded on every call.
            m_data =  new List<JSONData>();
            foreach (JSONValue entry in json)
            {
                // Each element is parsed as an object, and an empty one adds a null entry that
                // keeps its index position.
                JSONData data =  JSONData.Parse(entry.Obj);
                m_data.Add(data);
            }
        }

        public static JSONData ParseStringOne(string jsonString)
        {
            // This path expects object text; array text yields a JSONArray, and the cast throws.
            JSONObject json = (JSONObject)DeserializeString(jsonString);

            return ParseOne(json);
        }

        public static JSONData ParseOne(JSONObject value)
        {
            JSONData data =  JSONData.Parse(value);
            return data;

        }

        //==================================================
        //  プライベート静的関数
        //==================================================
        static private bool IsEmptyObject(JSONValue value)
        {
            if( value.Type == JSONValueType.Object ){
                JSONObject json = value.Obj;
                // Take(1) looks only at the first pair, so the check stops early on large objects.
                return (0 == json.Take(1).Count());
            }else if( value.Type == JSONValueType.Array ){
                JSONArray array = value.Array;
                return (0 == array.Length);
            }
            
            return false;
        }
    
        static private int CastInt(JSONValue json)
        {
            // A string branch throws FormatException on non-integer text. A number branch
            // truncates, so 7.8 gives 7.
            return json.Str != null ? int.Parse(json.Str) : (int)json.Number;
        }
        
        static private long CastLong(JSONValue json)
        {
            return json.Str != null ? long.Parse(json.Str) : (long)json.Number;
        }
        
        static private DateTime StringToDateTime(JSONValue json)
        {
            // Counts seconds from the Unix epoch in UTC, so 60 gives 00:01 on 1970-01-01 UTC.
            return new System.DateTime(1970, 1, 1, 0 ,0 ,0, System.DateTimeKind.Utc).AddSeconds(CastLong(json));
        }
        
        static private object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart(); // helps with string detection
            // An empty or all-whitespace string leaves no first character, and the index throws
            // IndexOutOfRangeException.
            if(jsonString[0] == '[')
                return JSONArray.Parse(jsonString);
            else{return JSONObject.Parse(jsonString);}
        }

    }
}
