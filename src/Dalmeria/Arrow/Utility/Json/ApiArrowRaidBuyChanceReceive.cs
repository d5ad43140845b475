/*
 * Maps a JSON record holding one integer, raidReseted, to and from JSONData instances.
 * DeserializeString looks at the first non-blank character to choose array or object parsing.
 * ParseString then fills m_data with one JSONData per array element, while ParseStringOne returns
 * a single JSONData. JSONData.Parse returns null for an empty object and otherwise fills a new
 * instance through Read; ToJSONObject writes the field back. The nested class calls the outer
 * class's private static helpers, which C# allows because it is nested inside it.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowRaidBuyChanceReceive
    {
        public class JSONData : ApiArrowInterface
        {
            //==================================================
            //  データDataのdataクラス
            //==================================================
            public int raidReseted;


            /// <summary>
            /// An object with no members yields null rather than an instance with default fields,
            /// so callers must check the result for null.
            /// </summary>
            public static JSONData Parse(JSONObject json)
            {
                if(IsEmptyObject(json) == false){
                    JSONData d = new JSONData();
                    d.Read(json);
                    return d;
                }
                return null;
            }

            public void Read(JSONObject json)
            {
                // CastInt accepts the value either as a JSON number or as a numeric string, so
                // both 3 and "3" give 3.
                raidReseted = CastInt(json["raidReseted"]);
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                // The int is widened to double because the JSON value stores numbers as doubles;
                // every int fits a double exactly, so Read gets the same value back.
                json["raidReseted"] = (double)raidReseted;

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
        public ApiArrowRaidBuyChanceReceive(){
        }

        //==================================================
        //  パブリック関数
        //==================================================
        public void ParseString(string jsonString)
        {
            // The cast needs text that starts with '['; text starting with '{' produces a
            // JSONObject, and the cast throws InvalidCastException.
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            this.Parse(json);
        }

        public void Parse(JSONArray json)
        {

            // Each call builds a new list, so a second Parse replaces earlier results instead of
            // adding to them.
            m_data =  new List<JSONData>();
            foreach (JSONValue entry in json)
            {
                // An empty element object gives null, and that null is still added, so m_data
                // keeps one slot per array element.
                JSONData data =  JSONData.Parse(entry.Obj);
                m_data.Add(data);
            }
        }

        public static JSONData ParseStringOne(string jsonString)
        {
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
                // Take(1) stops after the first key-value pair, so emptiness is known without
                // walking every member.
                return (0 == json.Take(1).Count());
            }else if( value.Type == JSONValueType.Array ){
                JSONArray array = value.Array;
                return (0 == array.Length);
            }
            
            // A value that is neither an object nor an array counts as non-empty.
            return false;
        }
    
        static private int CastInt(JSONValue json)
        {
            // A number is truncated toward zero by the cast, so 2.9 gives 2. A string must hold a
            // valid int, or int.Parse throws FormatException.
            return json.Str != null ? int.Parse(json.Str) : (int)json.Number;
        }
        
        static private long CastLong(JSONValue json)
        {
            return json.Str != null ? long.Parse(json.Str) : (long)json.Number;
        }
        
        static private DateTime StringToDateTime(JSONValue json)
        {
            // The value is read as whole seconds after 1970-01-01 00:00 UTC, so 86400 gives
            // 1970-01-02 00:00 UTC.
            return new System.DateTime(1970, 1, 1, 0 ,0 ,0, System.DateTimeKind.Utc).AddSeconds(CastLong(json));
        }
        
        static private object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart(); // helps with string detection
            // Text that is empty or only whitespace has no first character here, and the index
            // throws IndexOutOfRangeException.
            if(jsonString[0] == '[')
                return JSONArray.Parse(jsonString);
            else{return JSONObject.Parse(jsonString);}
        }

    }
}
