/*
 * Converts JSON text into JSONData records holding a passcode string, and converts a record back
 * into JSON. ParseString hands the text to DeserializeString, which picks array or object parsing
 * from the first non-blank character. It then passes the result to Parse, which stores one record
 * per array element in a new m_data list read through Data. ParseStringOne and ParseOne handle a
 * single top-level object and return the record without storing it. Each record comes from
 * JSONData.Parse, which yields null for an empty object.
 */
#pragma warning disable 219
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowUserIssueReceive
    {
        public List<JSONData> m_data = null;

        public ApiArrowUserIssueReceive() { }

        /// <summary>
        /// このクラスを使用するためのJSONファイルをパースする関数<br />
        /// このファイルだけで全てに対応できるので他の機能と混ざったファイルには使用できない
        /// </summary>
        /// <param name="jsonString">パースしたいJSON文字列</param>
        public void ParseString( string jsonString )
        {
            // Needs text that begins with '[' after leading whitespace; a leading '{' makes
            // DeserializeString return a JSONObject, and this cast throws InvalidCastException.
            var json = ( JSONArray )DeserializeString( jsonString );
            Parse( json );
        }

        /// <summary>
        /// このクラスを使用するためのJSONファイルをパースする関数
        /// </summary>
        public void Parse( JSONArray json )
        {
            // Each call replaces the list, so Data reflects only the latest array; before the
            // first call m_data is null.
            m_data = new List<JSONData>();
            foreach( var data in json ) {
                // A null from an empty element object is still added, keeping one entry per
                // element: [{"passcode":"a"},{}] yields two entries, the second null.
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
                // Take(1) stops at the first pair, so emptiness is known without walking the whole
                // object.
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
            // Only the first non-blank character chooses the parser; blank or empty text has no
            // index 0, so this lookup throws.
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
                // Hands out the stored list itself rather than a copy, and null until Parse has
                // run.
                return m_data;
            }
        }
        public class JSONData : ApiArrowInterface
        {
            public string passcode;
            public JSONData() { }

            public static ApiArrowUserIssueReceive.JSONData Parse( JSONObject json )
            {
                if( IsEmptyObject( json ) == false ) {
                    var ans = new ApiArrowUserIssueReceive.JSONData();
                    ans.Read( json );
                    return ans;
                }
                return null;
            }

            public void Read( JSONObject json )
            {
                passcode = json[ "passcode" ].Str;
            }

            public JSONObject ToJSONObject()
            {
                var ans = new JSONObject();
                // Writes back under the same key Read uses, so a record read from JSON round-trips
                // its passcode.
                ans[ "passcode" ] = passcode;
                return ans;
            }

        }
    }
}
