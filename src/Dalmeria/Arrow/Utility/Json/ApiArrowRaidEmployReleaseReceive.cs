/*
 * Reads and writes a JSON record with three integers, employReward, employRewardNum and rentalMax,
 * and a nested units array of five-integer entries. DeserializeString picks array or object
 * parsing from the first non-blank character. ParseString and ParseStringOne feed each object to
 * JSONData.Parse. JSONData.Read fills the three counts and builds the units list with
 * JSONDataUnits.Parse. ToJSONObject mirrors that, emitting the counts as numbers and each unit
 * through its own ToJSONObject. Empty objects at either level parse to null, and both nested
 * classes rely on the outer class's private helpers.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowRaidEmployReleaseReceive
    {
        public class JSONData : ApiArrowInterface
        {
            //==================================================
            //  データDataのdataクラス
            //==================================================
            public int employReward;
            /// <summary>
            /// Like the other counts, this is read through CastInt and written back as a double.
            /// </summary>
            public int employRewardNum;
            public int rentalMax;
            
            /// <summary>
            /// Null until Read assigns a list. ToJSONObject enumerates it, so it must be set before
            /// serializing.
            /// </summary>
            public List<JSONDataUnits> units;
            

            public static JSONData Parse(JSONObject json)
            {
                // An empty object returns null before Read, so no keys are looked up and no units
                // list is built.
                if(IsEmptyObject(json) == false){
                    JSONData d = new JSONData();
                    d.Read(json);
                    return d;
                }
                return null;
            }

            /// <summary>
            /// Fields are read by key name, so the JSON's key order does not matter.
            /// </summary>
            public void Read(JSONObject json)
            {
                employReward = CastInt(json["employReward"]);
                employRewardNum = CastInt(json["employRewardNum"]);
                rentalMax = CastInt(json["rentalMax"]);
                // A new list per Read means a repeated Read replaces units rather than appending
                // to them.
                units = new List<JSONDataUnits>();
                    
                // The "units" key must hold an array, and each element is read as an object. An
                // empty element contributes a null unit.
                foreach( JSONValue entry in json["units"].Array ){
                    units.Add(JSONDataUnits.Parse(entry.Obj));
                }
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["employReward"] = (double)employReward;
                json["employRewardNum"] = (double)employRewardNum;
                json["rentalMax"] = (double)rentalMax;
                
                // The array is stored before the loop, which then appends through
                // json["units"].Array into that stored value.
                json["units"] = new JSONArray();
                // Units are written in list order, so positions survive a round trip through Read.
                foreach( JSONDataUnits data in this.units ){ json["units"].Array.Add(data.ToJSONObject()); }
               
                return json;

            }
        }
        
        /// <summary>
        /// Holds one unit's five integers and repeats the Parse, Read and ToJSONObject pattern used
        /// by JSONData.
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
            /// Read with CastInt like the other unit fields, so a fractional JSON number is
            /// truncated to a whole int.
            /// </summary>
            public int progressTime;
            public static JSONDataUnits Parse(JSONObject json)
            {
                // A memberless unit object yields null, which the parent still stores in its units
                // list.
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
                // Each of the five keys accepts a JSON number or a numeric string, so "30" and 30
                // both give 30.
                progressTime = CastInt(json["progressTime"]);
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = (double)id;
                json["level"] = (double)level;
                json["evolveLv"] = (double)evolveLv;
                json["promoteLv"] = (double)promoteLv;
                // Writing ints as doubles loses nothing, because every int value is exactly
                // representable as a double.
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
        public ApiArrowRaidEmployReleaseReceive(){
        }

        //==================================================
        //  パブリック関数
        //==================================================
        public void ParseString(string jsonString)
        {
            // Needs array text; object text yields a JSONObject, and this cast throws
            // InvalidCastException.
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            this.Parse(json);
        }

        public void Parse(JSONArray json)
        {

            // Earlier m_data contents are discarded on each call.
            m_data =  new List<JSONData>();
            foreach (JSONValue entry in json)
            {
                // Empty element objects add null entries, so m_data has exactly one slot per array
                // element.
                JSONData data =  JSONData.Parse(entry.Obj);
                m_data.Add(data);
            }
        }

        public static JSONData ParseStringOne(string jsonString)
        {
            // Expects object text; array text makes this cast throw.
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
                // Take(1) reads at most one pair, so the check stays cheap on large objects.
                return (0 == json.Take(1).Count());
            }else if( value.Type == JSONValueType.Array ){
                JSONArray array = value.Array;
                return (0 == array.Length);
            }
            
            return false;
        }
    
        static private int CastInt(JSONValue json)
        {
            // Strings go through int.Parse and throw on non-integer text. Numbers truncate toward
            // zero, so -2.7 gives -2.
            return json.Str != null ? int.Parse(json.Str) : (int)json.Number;
        }
        
        static private long CastLong(JSONValue json)
        {
            // Parses 64-bit values the same way as CastInt, avoiding int overflow for large
            // numbers.
            return json.Str != null ? long.Parse(json.Str) : (long)json.Number;
        }
        
        static private DateTime StringToDateTime(JSONValue json)
        {
            // Adds the value as seconds to the Unix epoch in UTC, so 120 gives 00:02 on 1970-01-01
            // UTC.
            return new System.DateTime(1970, 1, 1, 0 ,0 ,0, System.DateTimeKind.Utc).AddSeconds(CastLong(json));
        }
        
        static private object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart(); // helps with string detection
            // Only the first non-whitespace character is inspected. Empty or blank text throws
            // IndexOutOfRangeException at this index.
            if(jsonString[0] == '[')
                return JSONArray.Parse(jsonString);
            else{return JSONObject.Parse(jsonString);}
        }

    }
}
