/*
 * Reads JSON describing a current world entry and a list of world entries into typed records, and
 * writes them back. Array text goes through ParseString, DeserializeString and Parse into m_data,
 * one JSONData per element, while single-object text goes through ParseStringOne and ParseOne.
 * JSONData.Read delegates the current object to JSONDataCurrent.Parse and each list element to
 * JSONDataList.Parse. Those read their numeric fields through CastInt and CastLong, so numbers
 * sent either as JSON numbers or as digit strings are accepted. Every Parse here returns null for
 * an empty object.
 */
#pragma warning disable 219
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowUserWorldReceive
    {
        public List<JSONData> m_data = null;

        public ApiArrowUserWorldReceive() { }

        /// <summary>
        /// このクラスを使用するためのJSONファイルをパースする関数<br />
        /// このファイルだけで全てに対応できるので他の機能と混ざったファイルには使用できない
        /// </summary>
        /// <param name="jsonString">パースしたいJSON文字列</param>
        public void ParseString( string jsonString )
        {
            // A leading '{' makes DeserializeString return a JSONObject, so this cast throws
            // InvalidCastException.
            var json = ( JSONArray )DeserializeString( jsonString );
            Parse( json );
        }

        /// <summary>
        /// このクラスを使用するためのJSONファイルをパースする関数
        /// </summary>
        public void Parse( JSONArray json )
        {
            // Replaced on each call, so Data shows only the latest array; null before the first
            // call.
            m_data = new List<JSONData>();
            foreach( var data in json ) {
                // Empty element objects still add a null entry, so [{},{...}] gives null followed
                // by a record.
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
                // Take(1) stops at the first pair, enough to tell empty from non-empty.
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
                // A value whose Str is null is read through Number and cast, which drops the
                // fraction toward zero: 3.9 gives 3, and -3.9 gives -3.
                return ( int )json.Number;
            }
            // String values are parsed, so "42" and 42 both give 42; "4.2" throws FormatException,
            // and "3000000000" throws OverflowException.
            return int.Parse( json.Str );
        }

        private static long CastLong( JSONValue json )
        {
            if( json.Str == null ) {
                return ( long )json.Number;
            }
            // Same string path as CastInt but with the long range, so "3000000000" gives
            // 3000000000 here.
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
            jsonString = jsonString.TrimStart();
            // Only the first non-blank character picks the parser; empty or blank text has no
            // index 0, and the lookup throws.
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
            public JSONDataCurrent current;
            public List<JSONDataList> list;
            public JSONData() { }

            public static ApiArrowUserWorldReceive.JSONData Parse( JSONObject json )
            {
                if( IsEmptyObject( json ) == false ) {
                    var ans = new ApiArrowUserWorldReceive.JSONData();
                    ans.Read( json );
                    return ans;
                }
                return null;
            }

            public void Read( JSONObject json )
            {
                // An empty current object leaves current null, since JSONDataCurrent.Parse returns
                // null for it.
                current = ApiArrowUserWorldReceive.JSONDataCurrent.Parse( json[ "current" ].Obj );
                // A fresh list on each Read, so reading twice does not append to earlier entries;
                // an empty object inside list becomes a null entry.
                list = new List<JSONDataList>();
                foreach( var value in json[ "list" ].Array ) {
                    list.Add( ApiArrowUserWorldReceive.JSONDataList.Parse( value.Obj ) );
                }
            }

            public JSONObject ToJSONObject()
            {
                var ans = new JSONObject();
                ans[ "current" ] = current.ToJSONObject();
                // The new array is stored first and then fetched back through the same key, so the
                // Add calls below fill the array that sits in ans.
                ans[ "list" ] = new JSONArray();
                foreach( var v in list ) {
                    ans[ "list" ].Array.Add( v.ToJSONObject() );
                }
                return ans;
            }

        }

        public class JSONDataCurrent : ApiArrowInterface
        {
            public int world;
            public string host;
            public int status;
            public JSONDataCurrent() { }

            public static ApiArrowUserWorldReceive.JSONDataCurrent Parse( JSONObject json )
            {
                if( IsEmptyObject( json ) == false ) {
                    var ans = new ApiArrowUserWorldReceive.JSONDataCurrent();
                    ans.Read( json );
                    return ans;
                }
                return null;
            }

            public void Read( JSONObject json )
            {
                // world and status go through CastInt, so either a number or a digit string is
                // accepted; host is read as a string.
                world = ApiArrowUserWorldReceive.CastInt( json[ "world" ] );
                host = json[ "host" ].Str;
                status = ApiArrowUserWorldReceive.CastInt( json[ "status" ] );
            }

            public JSONObject ToJSONObject()
            {
                var ans = new JSONObject();
                // JSON numbers are doubles, so each int is widened to double before storing, and
                // every int fits exactly.
                ans[ "world" ] = ( double )world;
                ans[ "host" ] = host;
                ans[ "status" ] = ( double )status;
                return ans;
            }

        }

        public class JSONDataList : ApiArrowInterface
        {
            public int world;
            public string host;
            public int status;
            public long release;
            public int level;
            public string userName;
            public int vipLv;
            public JSONDataList() { }

            public static ApiArrowUserWorldReceive.JSONDataList Parse( JSONObject json )
            {
                if( IsEmptyObject( json ) == false ) {
                    var ans = new ApiArrowUserWorldReceive.JSONDataList();
                    ans.Read( json );
                    return ans;
                }
                return null;
            }

            public void Read( JSONObject json )
            {
                world = ApiArrowUserWorldReceive.CastInt( json[ "world" ] );
                host = json[ "host" ].Str;
                status = ApiArrowUserWorldReceive.CastInt( json[ "status" ] );
                // release is the only long field, read through CastLong so values past the int
                // range survive.
                release = ApiArrowUserWorldReceive.CastLong( json[ "release" ] );
                level = ApiArrowUserWorldReceive.CastInt( json[ "level" ] );
                userName = json[ "userName" ].Str;
                vipLv = ApiArrowUserWorldReceive.CastInt( json[ "vipLv" ] );
            }

            public JSONObject ToJSONObject()
            {
                var ans = new JSONObject();
                ans[ "world" ] = ( double )world;
                ans[ "host" ] = host;
                ans[ "status" ] = ( double )status;
                // Converting release to double keeps it exact only up to 2^53: 9007199254740993 is
                // written as 9007199254740992.
                ans[ "release" ] = ( double )release;
                ans[ "level" ] = ( double )level;
                ans[ "userName" ] = userName;
                ans[ "vipLv" ] = ( double )vipLv;
                return ans;
            }

        }
    }
}
