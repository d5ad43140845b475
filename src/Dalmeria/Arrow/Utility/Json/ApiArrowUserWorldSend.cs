/*
 * Reads JSON into JSONData records that contain no fields, and writes a record as an empty
 * JSONObject. ParseString lets DeserializeString choose array or object parsing by the first
 * non-blank character. Parse then turns each array element into a record in a new m_data list
 * exposed by Data. ParseStringOne and ParseOne do the same for one top-level object and return the
 * record without storing it. Empty objects become null through JSONData.Parse.
 */
#pragma warning disable 219
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowUserWorldSend
    {
        public List<JSONData> m_data = null;

        public ApiArrowUserWorldSend() { }

        /// <summary>
        /// このクラスを使用するためのJSONファイルをパースする関数<br />
        /// このファイルだけで全てに対応できるので他の機能と混ざったファイルには使用できない
        /// </summary>
        /// <param name="jsonString">パースしたいJSON文字列</param>
        public void ParseString( string jsonString )
        {
            // Text starting with '{' parses as a JSONObject and fails this cast with
            // InvalidCastException.
            var json = ( JSONArray )DeserializeString( jsonString );
            Parse( json );
        }

        /// <summary>
        /// このクラスを使用するためのJSONファイルをパースする関数
        /// </summary>
        public void Parse( JSONArray json )
        {
            // A new list per call; the previous one is no longer referenced by m_data, and m_data
            // is null before any call.
            m_data = new List<JSONData>();
            foreach( var data in json ) {
                // Null records for empty elements are added too, so Data has exactly as many
                // entries as the array has elements.
                var jsonData = JSONData.Parse( data.Obj );
                m_data.Add( jsonData );
            }
        }

        /// <summary>
        /// Jsonのトップが連想配列の時の解析関数
        /// </summary>
        public static JSONData ParseStringOne( string jsonString )
        {
            var json = ( JSONObject )DeserializeString( jsonString );
            return ParseOne( json );
        }

        /// <summary>
        /// Jsonのトップが連想配列の時の解析関数
        /// </summary>
        public static JSONData ParseOne( JSONObject value )
        {
            var outValue = JSONData.Parse( value );
            return outValue;
        }

        #region private functions
        private static bool IsEmptyObject( JSONValue value )
        {
            if( value.Type == JSONValueType.Object )
            {
                var obj = value.Obj;
                // Only the first pair is requested, enough to tell empty from non-empty.
                return 0 == obj.Take( 1 ).Count();
            }
            else if( value.Type == JSONValueType.Array )
            {
                var array = value.Array;
                return 0 == array.Length;
            }
            return false;
        }

        private static int CastInt( JSONValue json )
        {
            if( json.Str == null ) {
                return ( int )json.Number;
            }
            return int.Parse( json.Str );
        }

        private static long CastLong( JSONValue json )
        {
            if( json.Str == null ) {
                return ( long )json.Number;
            }
            return long.Parse( json.Str );
        }

        // UNIXから経過した秒数から日付に変換
        private static DateTime StringToDateTime( JSONValue json )
        {
            var ans = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
            ans = ans.AddSeconds( CastLong( json ) );
            return ans;
        }

        private static object DeserializeString( string jsonString )
        {
            // After trimming, an empty or blank string has no character at index 0, and the check
            // throws.
            jsonString = jsonString.TrimStart();
            if( jsonString[ 0 ] == '[' ) {
                return JSONArray.Parse( jsonString );
            }
            else {
                return JSONObject.Parse( jsonString );
            }
        }
        #endregion

        public List<JSONData> Data
        {
            get
            {
                return m_data;
            }
        }
        public class JSONData : ApiArrowInterface
        {
            public JSONData() { }

            public static ApiArrowUserWorldSend.JSONData Parse( JSONObject json )
            {
                // Read stores nothing, so every non-empty object gives an equal, field-free
                // record.
                if( IsEmptyObject( json ) == false ) {
                    var ans = new ApiArrowUserWorldSend.JSONData();
                    ans.Read( json );
                    return ans;
                }
                return null;
            }

            public void Read( JSONObject json )
            {
            }

            public JSONObject ToJSONObject()
            {
                var ans = new JSONObject();
                // Returns {}, which JSONData.Parse would read back as null.
                return ans;
            }

        }
    }
}
