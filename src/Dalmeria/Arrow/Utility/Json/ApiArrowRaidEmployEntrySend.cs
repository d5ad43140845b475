/*
 * Turns a JSON record of two integers, guildId and unitId, into JSONData instances and back.
 * DeserializeString decides between array and object parsing from the first non-blank character.
 * ParseString and Parse rebuild m_data with one JSONData per array element, while ParseStringOne
 * and ParseOne return a single one. JSONData.Parse yields null for an empty object and otherwise
 * delegates to Read; ToJSONObject writes both fields as numbers. The emptiness check and the
 * integer conversion live as private statics on the outer class and are used by the nested
 * JSONData.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowRaidEmployEntrySend
    {
        public class JSONData : ApiArrowInterface
        {
            //==================================================
            //  データDataのdataクラス
            //==================================================
            public int guildId;
            /// <summary>
            /// Like guildId, this defaults to 0 until Read assigns it.
            /// </summary>
            public int unitId;
            

            public static JSONData Parse(JSONObject json)
            {
                // Returning null for a memberless object keeps Read from being run on an object
                // with neither key.
                if(IsEmptyObject(json) == false){
                    JSONData d = new JSONData();
                    d.Read(json);
                    return d;
                }
                return null;
            }

            public void Read(JSONObject json)
            {
                guildId = CastInt(json["guildId"]);
                // Both keys go through CastInt, so "12" and 12 both give 12. Key order in the JSON
                // is irrelevant because lookup is by name.
                unitId = CastInt(json["unitId"]);
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["guildId"] = (double)guildId;
                // The ints are stored as doubles, which hold every int exactly, so ParseOne on
                // this output gives the same two ids.
                json["unitId"] = (double)unitId;
               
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
        public ApiArrowRaidEmployEntrySend(){
        }

        //==================================================
        //  パブリック関数
        //==================================================
        public void ParseString(string jsonString)
        {
            // The cast succeeds only for array text; object text throws InvalidCastException here.
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            this.Parse(json);
        }

        public void Parse(JSONArray json)
        {

            // Each call starts a new list, so earlier parsed entries are dropped.
            m_data =  new List<JSONData>();
            foreach (JSONValue entry in json)
            {
                // A null entry is added for any empty element object, keeping list indexes aligned
                // with array positions.
                JSONData data =  JSONData.Parse(entry.Obj);
                m_data.Add(data);
            }
        }

        public static JSONData ParseStringOne(string jsonString)
        {
            // Expects object text; text starting with '[' makes this cast throw.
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
                // Reading at most one pair via Take(1) decides emptiness without walking the whole
                // object.
                return (0 == json.Take(1).Count());
            }else if( value.Type == JSONValueType.Array ){
                JSONArray array = value.Array;
                return (0 == array.Length);
            }
            
            return false;
        }
    
        static private int CastInt(JSONValue json)
        {
            // Numeric strings go through int.Parse, which throws on bad text. Numbers are
            // truncated toward zero, so 4.99 gives 4.
            return json.Str != null ? int.Parse(json.Str) : (int)json.Number;
        }
        
        static private long CastLong(JSONValue json)
        {
            // The 64-bit variant of CastInt, so it covers values past the int range.
            return json.Str != null ? long.Parse(json.Str) : (long)json.Number;
        }
        
        static private DateTime StringToDateTime(JSONValue json)
        {
            // The value is taken as seconds from 1970-01-01 UTC, so 172800 gives 1970-01-03 00:00
            // UTC.
            return new System.DateTime(1970, 1, 1, 0 ,0 ,0, System.DateTimeKind.Utc).AddSeconds(CastLong(json));
        }
        
        static private object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart(); // helps with string detection
            // Trimming first lets leading whitespace or newlines pass. The string still needs a
            // non-whitespace character, or the index throws.
            if(jsonString[0] == '[')
                return JSONArray.Parse(jsonString);
            else{return JSONObject.Parse(jsonString);}
        }

    }
}
