/*
 * Converts a JSON record of two integers, area and resetNum, between text or JSON objects and
 * JSONData instances. DeserializeString picks array or object parsing from the first non-blank
 * character. ParseString and Parse then rebuild m_data with one entry per array element, while
 * ParseStringOne and ParseOne yield a single JSONData. JSONData.Parse gives null for an empty
 * object and otherwise calls Read; ToJSONObject emits both fields as numbers. The emptiness check
 * and the integer conversion are private statics of the outer class, shared by the nested
 * JSONData.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowRaidBuyChanceSend
    {
        public class JSONData : ApiArrowInterface
        {
            //==================================================
            //  データDataのdataクラス
            //==================================================
            public int area;
            /// <summary>
            /// Like area, this field stays 0 until Read assigns it from the JSON.
            /// </summary>
            public int resetNum;
            


            public static JSONData Parse(JSONObject json)
            {
                // A null result marks an empty object; with any member present, Read runs and
                // fills both keys.
                if(IsEmptyObject(json) == false){
                    JSONData d = new JSONData();
                    d.Read(json);
                    return d;
                }
                return null;
            }

            public void Read(JSONObject json)
            {
                area = CastInt(json["area"]);
                // Lookups are by key, so the order of keys in the JSON does not matter. A value
                // sent as 5 or as "5" gives 5.
                resetNum = CastInt(json["resetNum"]);
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["area"] = (double)area;
                // Both ints are stored as doubles, which hold every int exactly, so the object
                // parses back to the same area and resetNum.
                json["resetNum"] = (double)resetNum;
               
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
        public ApiArrowRaidBuyChanceSend(){
        }

        //==================================================
        //  パブリック関数
        //==================================================
        public void ParseString(string jsonString)
        {
            // Only array text passes this cast; a top-level object makes it throw
            // InvalidCastException.
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            this.Parse(json);
        }

        public void Parse(JSONArray json)
        {

            // The list is replaced on every call rather than added to.
            m_data =  new List<JSONData>();
            foreach (JSONValue entry in json)
            {
                // Empty element objects become null entries, so list indexes line up with the
                // array's element positions.
                JSONData data =  JSONData.Parse(entry.Obj);
                m_data.Add(data);
            }
        }

        public static JSONData ParseStringOne(string jsonString)
        {
            // This path expects object text; text starting with '[' yields a JSONArray, and the
            // cast throws.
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
                // Checking for one pair with Take(1) answers emptiness without counting every
                // member.
                return (0 == json.Take(1).Count());
            }else if( value.Type == JSONValueType.Array ){
                JSONArray array = value.Array;
                return (0 == array.Length);
            }
            
            return false;
        }
    
        static private int CastInt(JSONValue json)
        {
            // A string branch uses int.Parse, which throws on text that is not an int. A number
            // branch truncates toward zero, so -1.5 gives -1.
            return json.Str != null ? int.Parse(json.Str) : (int)json.Number;
        }
        
        static private long CastLong(JSONValue json)
        {
            // Same rule as CastInt but for 64-bit values, so values beyond int range parse without
            // overflow.
            return json.Str != null ? long.Parse(json.Str) : (long)json.Number;
        }
        
        static private DateTime StringToDateTime(JSONValue json)
        {
            // The base is the Unix epoch in UTC, and the value is added as seconds, so 3600 gives
            // 01:00 UTC on that day.
            return new System.DateTime(1970, 1, 1, 0 ,0 ,0, System.DateTimeKind.Utc).AddSeconds(CastLong(json));
        }
        
        static private object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart(); // helps with string detection
            // Looks at the first character left after TrimStart, so the string must contain at
            // least one non-whitespace character.
            if(jsonString[0] == '[')
                return JSONArray.Parse(jsonString);
            else{return JSONObject.Parse(jsonString);}
        }

    }
}
