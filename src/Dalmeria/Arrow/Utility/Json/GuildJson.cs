/*
 * Converts between JSON text, parsed with Boomlagoon.JSON, and typed records, across six outer
 * classes grouped in Receive and Send pairs. Each outer class carries its own private copies of
 * the same helpers, so a change in one helper has to be repeated in every class. Text enters
 * through ParseString or ParseStringOne. DeserializeString then chooses array or object by the
 * first non-blank character, and each object goes to a nested JSONData.Parse, which skips empty
 * objects and otherwise calls Read to pull fields through CastInt. ToJSONObject runs the other
 * way, building a new JSONObject from the fields, and the only instance state is m_data, which
 * stays null until Parse or ParseString has run.
 */
namespace Dalmeria.Arrow.Utility.Json
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Boomlagoon.JSON;

    //============================================================
    // GuildSearch
    //============================================================


    public class ApiArrowGuildSearchReceive
    {
        /// <summary>
        /// Holds the records from the last Parse call, one entry per array element and in array
        /// order. An entry is null where the element was an empty object, and the whole field is
        /// null before any Parse.
        /// </summary>
        public List<JSONData> m_data;

        /// <summary>
        /// Leaves m_data null, so Data returns null until ParseString or Parse has been called on
        /// this instance.
        /// </summary>
        public ApiArrowGuildSearchReceive()
        {
        }

        /// <summary>
        /// Returns the list itself, so edits made through it change m_data. A later Parse installs
        /// a new list, and references taken earlier keep pointing at the old one.
        /// </summary>
        public List<JSONData> Data
        {
            get
            {
                return m_data;
            }
        }
        /**
         * JSONの文字列をパースする
         * @param jsonString JSONの文字列
         */
        public void ParseString( string jsonString  )
        {
            // The cast assumes the text is an array after leading whitespace. Object-shaped text
            // comes back from DeserializeString as a JSONObject, so this cast throws
            // InvalidCastException and m_data is left as it was.
            JSONArray jsonArray = (JSONArray)DeserializeString( jsonString );
            Parse( jsonArray );
        }

        /**
         * JSONArrayをパースする
         * @param json JSONArray
         */
        public void Parse( JSONArray json )
        {
            // A new list on every call means a second Parse replaces the earlier results instead
            // of appending to them.
            m_data = new List<JSONData>();

            foreach( JSONValue json_value in json )
            {
                // Every element is read as an object, and a null from JSONData.Parse is still
                // added, so the list length always equals the array length. For example,
                // [{"guilds":[]},{}] gives two entries: a record with an empty guilds list, then
                // null.
                JSONData data = JSONData.Parse( json_value.Obj );
                m_data.Add( data );
            }
        }

        //------------------------------------------------------------

        /**
         * JSONの文字列をパースする
         * @param jsonString JSONの文字列
         */
        public static JSONData ParseStringOne( string jsonString )
        {
            // Single-object counterpart of ParseString: text whose first non-blank character is
            // '[' becomes a JSONArray, and this cast then throws InvalidCastException.
            JSONObject jsonObject = (JSONObject)DeserializeString( jsonString );
            return ParseOne( jsonObject );
        }

        /**
         * 1行のJSONObjectをパースする
         * @param value JSONObject
         */
        public static JSONData ParseOne( JSONObject value )
        {
            // Static and stateless, so m_data is not touched; the result is null when the object
            // has no keys, and callers must test for that.
            JSONData data = JSONData.Parse( value );
            return data;
        }

        //------------------------------------------------------------

        /**
         * JSONの値が空かどうか調べる
         * @param value JSONの値
         */
        private static bool IsEmptyObject( JSONValue value )
        {
            // Each caller passes a JSONObject, which reaches this JSONValue parameter through the
            // library's conversion, so the Object branch is the one taken.
            if( JSONValueType.Object == value.Type )
            {
                JSONObject json_object = value.Obj;
                // Take(1) stops after the first key, so the test costs the same for large and
                // small objects: {} gives true, {"a":1} gives false.
                return ( 0 == json_object.Take(1).Count() );
            }
            else if( JSONValueType.Array == value.Type )
            {
                JSONArray json_array = value.Array;
                return ( 0 == json_array.Length );
            }

            // Values that are neither objects nor arrays, such as a string, a number, true or
            // null, are never reported as empty.
            return false;
        }

        /**
         * JSONの数値をintにキャストして返してくれる
         * @param json JSON値
         */
        private static int CastInt( JSONValue json )
        {
            JSONValue json_value = json;
            // Str is null for numeric values, so JSON numbers take the cast, which truncates
            // toward zero, turning 12.9 into 12. Quoted values go through Int32.Parse instead, so
            // "12" gives 12 while "12.9" or "abc" throws FormatException.
            return ( null == json_value.Str ) ? (int)json_value.Number : System.Int32.Parse( json_value.Str );
        }
        /**
         * JSONの数値をlongにキャストして返してくれる
         * @param json JSON値
         */
        private static long CastLong( JSONValue json )
        {
            JSONValue json_value = json;
            // Same number-or-string split as CastInt but into a long, so a quoted "3000000000",
            // which is beyond the int range, still parses.
            return ( null == json_value.Str ) ? (long)json_value.Number : System.Int64.Parse( json_value.Str );
        }

        /**
         * JSONの文字列からUnixタイムを経由してDateTime値を作成する
         * @param json JSON値
         */
        private static DateTime StringToDateTime( JSONValue json )
        {
            // Treats the value as whole seconds after the Unix epoch, and the result has Kind Utc.
            // For example, 90 gives 00:01:30 on the epoch day and 86400 gives midnight of the next
            // day. Fractions are already cut off by CastLong.
            DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc ).AddSeconds( ApiArrowGuildSearchReceive.CastLong( json ) );
            return time;
        }

        /**
         * JSONの文字列を行う
         * @param jsonString JSONの文字列
         */
        private static object DeserializeString( string jsonString )
        {
            // Leading blanks are removed so that "  [ ... ]" is still recognised as an array. A
            // null string throws NullReferenceException here, and an empty or all-blank string
            // throws IndexOutOfRangeException on the index just below.
            jsonString = jsonString.TrimStart();
            // Only this one character decides the branch, so any text not starting with '[',
            // malformed text included, is passed to JSONObject.Parse.
            if( '[' == jsonString[0] )
            {
                JSONArray json_array = JSONArray.Parse( jsonString );
                return json_array;
            }
            else
            {
                JSONObject json_object = JSONObject.Parse( jsonString );
                return json_object;
            }
        }

//------------------------------------------------------------

        public class JSONData : ApiArrowInterface
        {
            //-------------------------------------------------------------
            // メンバ変数
            //-------------------------------------------------------------

            public List<JSONDataGuilds>	guilds;
//-----------------------------------------------------
            public JSONData()
            {
            }

            /**
             * JSONObjectから生成する
             * @param json JSONObject
             */
            public static JSONData Parse( JSONObject json )
            {
                // Empty objects give null rather than an instance with default fields, so Parse,
                // ParseOne and ParseStringOne can all hand back null.
                if( false == ApiArrowGuildSearchReceive.IsEmptyObject( json ) )
                {
                    JSONData data = new JSONData();
                    // Only emptiness is tested, so a non-empty object that lacks the "guilds" key
                    // still reaches Read.
                    data.Read( json );

                    return data;
                }

                return null;
            }

            /**
             * JSONObjectのデータを読み込む
             * @param json JSONObject
             */
            public void Read( JSONObject json )
            {
                // Read always starts a new list, so reading into an existing instance discards the
                // guilds it held before.
                guilds = new List<JSONDataGuilds>();
                // Elements of the nested "guilds" array are parsed in order. An empty element
                // becomes a null entry, so [{}, {...}] yields null followed by a filled record.
                foreach( JSONValue json_value in json["guilds"].Array )
                {
                    guilds.Add (JSONDataGuilds.Parse(json_value.Obj));
                }
            }

            /**
             * JSONObjectを生成する
             */
            public JSONObject ToJSONObject()
            {
                // Needs guilds to be set, which only Read does; an instance built with the default
                // constructor and never read makes the loop below throw NullReferenceException.
                JSONObject json = new JSONObject();
                // The new array is stored first and then fetched back through the same key on each
                // pass, so items are appended to the array held in the object.
                json["guilds"] = new JSONArray();
                foreach( JSONDataGuilds data in guilds)
                {
                    // Each guild contributes its own new object. A null entry, which Read leaves
                    // for an empty element, throws NullReferenceException at the
                    // data.ToJSONObject() call.
                    json["guilds"].Array.Add( data.ToJSONObject() );
                }
                return json;
            }
        }
        /// <summary>
        /// One guild entry inside a search result. Its nine fields map one-to-one onto JSON keys
        /// with the same names, in both Read and ToJSONObject.
        /// </summary>
        public class JSONDataGuilds : ApiArrowInterface
        {
            //-------------------------------------------------------------
            // メンバ変数
            //-------------------------------------------------------------

            public int	id;
            /// <summary>
            /// Filled from Str with no conversion, so a value sent as a number, which has a null
            /// Str, leaves this field null.
            /// </summary>
            public string	name;
            public int	logo;
            public int	country;
            public string	message;
            public int	joinKind;
            public int	joinLevel;
            /// <summary>
            /// Like every int field here, it is read with CastInt, so both 5 and "5" give 5.
            /// </summary>
            public int	userNum;
            public int	joinStatus;
//-----------------------------------------------------
            public JSONDataGuilds()
            {
            }

            /**
             * JSONObjectから生成する
             * @param json JSONObject
             */
            public static JSONDataGuilds Parse( JSONObject json )
            {
                // The same empty-object rule as the outer record, and here the null it returns is
                // what the parent's ToJSONObject cannot write back.
                if( false == ApiArrowGuildSearchReceive.IsEmptyObject( json ) )
                {
                    JSONDataGuilds data = new JSONDataGuilds();
                    data.Read( json );

                    return data;
                }

                return null;
            }

            /**
             * JSONObjectのデータを読み込む
             * @param json JSONObject
             */
            public void Read( JSONObject json )
            {
                // The nine keys are read one after another with no presence check on any of them.
                // Numeric keys accept either a JSON number or a digit string, through CastInt.
                id = ApiArrowGuildSearchReceive.CastInt( json["id"] );
                name = json["name"].Str;
                logo = ApiArrowGuildSearchReceive.CastInt( json["logo"] );
                country = ApiArrowGuildSearchReceive.CastInt( json["country"] );
                // message follows the same rule as name: a string value is copied, and any other
                // kind gives null.
                message = json["message"].Str;
                joinKind = ApiArrowGuildSearchReceive.CastInt( json["joinKind"] );
                joinLevel = ApiArrowGuildSearchReceive.CastInt( json["joinLevel"] );
                userNum = ApiArrowGuildSearchReceive.CastInt( json["userNum"] );
                joinStatus = ApiArrowGuildSearchReceive.CastInt( json["joinStatus"] );
            }

            /**
             * JSONObjectを生成する
             */
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                // Ints are written as doubles because JSON numbers here are doubles. Every int
                // fits exactly, so a Read followed by ToJSONObject keeps the values, although an
                // id read from the string "42" is written back as the number 42.
                json["id"] = (double)id;
                json["name"] = name;
                json["logo"] = (double)logo;
                json["country"] = (double)country;
                json["message"] = message;
                json["joinKind"] = (double)joinKind;
                json["joinLevel"] = (double)joinLevel;
                json["userNum"] = (double)userNum;
                json["joinStatus"] = (double)joinStatus;
                return json;
            }
        }
    }


    /// <summary>
    /// Same parse and build machinery as ApiArrowGuildSearchReceive, with its own private helper
    /// copies; each record carries only a guildId.
    /// </summary>
    public class ApiArrowGuildSearchSend
    {
        /// <summary>
        /// One record per parsed array element, null where the element was {}, and null itself
        /// before Parse.
        /// </summary>
        public List<JSONData> m_data;

        public ApiArrowGuildSearchSend()
        {
        }

        public List<JSONData> Data
        {
            get
            {
                return m_data;
            }
        }
        /**
         * JSONの文字列をパースする
         * @param jsonString JSONの文字列
         */
        public void ParseString( string jsonString  )
        {
            // Array-shaped text is required; an object string throws InvalidCastException here,
            // and m_data keeps its previous value.
            JSONArray jsonArray = (JSONArray)DeserializeString( jsonString );
            Parse( jsonArray );
        }

        /**
         * JSONArrayをパースする
         * @param json JSONArray
         */
        public void Parse( JSONArray json )
        {
            // Rebuilt on every call, so the list never mixes results from two parses.
            m_data = new List<JSONData>();

            foreach( JSONValue json_value in json )
            {
                // The null from an empty element is kept, so {"guildId":3} followed by {} yields
                // [record with guildId 3, null].
                JSONData data = JSONData.Parse( json_value.Obj );
                m_data.Add( data );
            }
        }

        //------------------------------------------------------------

        /**
         * JSONの文字列をパースする
         * @param jsonString JSONの文字列
         */
        public static JSONData ParseStringOne( string jsonString )
        {
            // Expects object-shaped text. This path goes through the static ParseOne, so it never
            // touches m_data.
            JSONObject jsonObject = (JSONObject)DeserializeString( jsonString );
            return ParseOne( jsonObject );
        }

        /**
         * 1行のJSONObjectをパースする
         * @param value JSONObject
         */
        public static JSONData ParseOne( JSONObject value )
        {
            JSONData data = JSONData.Parse( value );
            return data;
        }

        //------------------------------------------------------------

        /**
         * JSONの値が空かどうか調べる
         * @param value JSONの値
         */
        private static bool IsEmptyObject( JSONValue value )
        {
            if( JSONValueType.Object == value.Type )
            {
                JSONObject json_object = value.Obj;
                // True only for {}; an object with any key, even an unrelated one, counts as
                // non-empty.
                return ( 0 == json_object.Take(1).Count() );
            }
            else if( JSONValueType.Array == value.Type )
            {
                JSONArray json_array = value.Array;
                return ( 0 == json_array.Length );
            }

            return false;
        }

        /**
         * JSONの数値をintにキャストして返してくれる
         * @param json JSON値
         */
        private static int CastInt( JSONValue json )
        {
            JSONValue json_value = json;
            // A number goes through the cast and a string through Int32.Parse, so 7, 7.8 and "7"
            // all give 7.
            return ( null == json_value.Str ) ? (int)json_value.Number : System.Int32.Parse( json_value.Str );
        }
        /**
         * JSONの数値をlongにキャストして返してくれる
         * @param json JSON値
         */
        private static long CastLong( JSONValue json )
        {
            JSONValue json_value = json;
            return ( null == json_value.Str ) ? (long)json_value.Number : System.Int64.Parse( json_value.Str );
        }

        /**
         * JSONの文字列からUnixタイムを経由してDateTime値を作成する
         * @param json JSON値
         */
        private static DateTime StringToDateTime( JSONValue json )
        {
            // A value of 60, numeric or "60", gives one minute after the UTC epoch.
            DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc ).AddSeconds( ApiArrowGuildSearchSend.CastLong( json ) );
            return time;
        }

        /**
         * JSONの文字列を行う
         * @param jsonString JSONの文字列
         */
        private static object DeserializeString( string jsonString )
        {
            // Blank space before the first bracket is allowed; null or all-blank input throws,
            // from TrimStart or from the index check.
            jsonString = jsonString.TrimStart();
            if( '[' == jsonString[0] )
            {
                JSONArray json_array = JSONArray.Parse( jsonString );
                return json_array;
            }
            else
            {
                JSONObject json_object = JSONObject.Parse( jsonString );
                return json_object;
            }
        }

//------------------------------------------------------------

        public class JSONData : ApiArrowInterface
        {
            //-------------------------------------------------------------
            // メンバ変数
            //-------------------------------------------------------------

            public int	guildId;
//-----------------------------------------------------
            public JSONData()
            {
            }

            /**
             * JSONObjectから生成する
             * @param json JSONObject
             */
            public static JSONData Parse( JSONObject json )
            {
                // {} maps to null; any other object is accepted, even one without guildId.
                if( false == ApiArrowGuildSearchSend.IsEmptyObject( json ) )
                {
                    JSONData data = new JSONData();
                    data.Read( json );

                    return data;
                }

                return null;
            }

            /**
             * JSONObjectのデータを読み込む
             * @param json JSONObject
             */
            public void Read( JSONObject json )
            {
                // A guildId sent as "15" or as 15 both end up as 15.
                guildId = ApiArrowGuildSearchSend.CastInt( json["guildId"] );
            }

            /**
             * JSONObjectを生成する
             */
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                // Written as a double, so 15 round-trips through Read unchanged.
                json["guildId"] = (double)guildId;
                return json;
            }
        }
    }


    //============================================================
    // GuildSendGroupMail
    //============================================================


    public class ApiArrowGuildSendGroupMailReceive
    {
        /// <summary>
        /// Parsed records for this pair carry no fields at all, so m_data records only which array
        /// elements were non-empty objects.
        /// </summary>
        public List<JSONData> m_data;

        public ApiArrowGuildSendGroupMailReceive()
        {
        }

        public List<JSONData> Data
        {
            get
            {
                return m_data;
            }
        }
        /**
         * JSONの文字列をパースする
         * @param jsonString JSONの文字列
         */
        public void ParseString( string jsonString  )
        {
            // Same array requirement as in the other classes: object-shaped text makes the cast
            // throw.
            JSONArray jsonArray = (JSONArray)DeserializeString( jsonString );
            Parse( jsonArray );
        }

        /**
         * JSONArrayをパースする
         * @param json JSONArray
         */
        public void Parse( JSONArray json )
        {
            m_data = new List<JSONData>();

            foreach( JSONValue json_value in json )
            {
                // The records have no fields, so each list entry is either null, for {}, or an
                // instance that holds nothing; for example [{"ok":1},{}] gives [instance, null].
                JSONData data = JSONData.Parse( json_value.Obj );
                m_data.Add( data );
            }
        }

        //------------------------------------------------------------

        /**
         * JSONの文字列をパースする
         * @param jsonString JSONの文字列
         */
        public static JSONData ParseStringOne( string jsonString )
        {
            // For a single object the caller learns only whether it had keys: null means {}, and
            // anything else gives an empty instance.
            JSONObject jsonObject = (JSONObject)DeserializeString( jsonString );
            return ParseOne( jsonObject );
        }

        /**
         * 1行のJSONObjectをパースする
         * @param value JSONObject
         */
        public static JSONData ParseOne( JSONObject value )
        {
            JSONData data = JSONData.Parse( value );
            return data;
        }

        //------------------------------------------------------------

        /**
         * JSONの値が空かどうか調べる
         * @param value JSONの値
         */
        private static bool IsEmptyObject( JSONValue value )
        {
            if( JSONValueType.Object == value.Type )
            {
                JSONObject json_object = value.Obj;
                return ( 0 == json_object.Take(1).Count() );
            }
            else if( JSONValueType.Array == value.Type )
            {
                JSONArray json_array = value.Array;
                return ( 0 == json_array.Length );
            }

            return false;
        }

        /**
         * JSONの数値をintにキャストして返してくれる
         * @param json JSON値
         */
        private static int CastInt( JSONValue json )
        {
            JSONValue json_value = json;
            // Kept in line with the other classes' CastInt, even though this class's JSONData
            // reads nothing.
            return ( null == json_value.Str ) ? (int)json_value.Number : System.Int32.Parse( json_value.Str );
        }
        /**
         * JSONの数値をlongにキャストして返してくれる
         * @param json JSON値
         */
        private static long CastLong( JSONValue json )
        {
            JSONValue json_value = json;
            return ( null == json_value.Str ) ? (long)json_value.Number : System.Int64.Parse( json_value.Str );
        }

        /**
         * JSONの文字列からUnixタイムを経由してDateTime値を作成する
         * @param json JSON値
         */
        private static DateTime StringToDateTime( JSONValue json )
        {
            DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc ).AddSeconds( ApiArrowGuildSendGroupMailReceive.CastLong( json ) );
            return time;
        }

        /**
         * JSONの文字列を行う
         * @param jsonString JSONの文字列
         */
        private static object DeserializeString( string jsonString )
        {
            jsonString = jsonString.TrimStart();
            // The decision rests on the first non-blank character alone, exactly as in the other
            // five classes.
            if( '[' == jsonString[0] )
            {
                JSONArray json_array = JSONArray.Parse( jsonString );
                return json_array;
            }
            else
            {
                JSONObject json_object = JSONObject.Parse( jsonString );
                return json_object;
            }
        }

//------------------------------------------------------------

        public class JSONData : ApiArrowInterface
        {
//-----------------------------------------------------
            public JSONData()
            {
            }

            /**
             * JSONObjectから生成する
             * @param json JSONObject
             */
            public static JSONData Parse( JSONObject json )
            {
                // The emptiness test is the only thing that separates the two results here,
                // because Read reads nothing.
                if( false == ApiArrowGuildSendGroupMailReceive.IsEmptyObject( json ) )
                {
                    JSONData data = new JSONData();
                    data.Read( json );

                    return data;
                }

                return null;
            }

            /**
             * JSONObjectのデータを読み込む
             * @param json JSONObject
             */
            public void Read( JSONObject json )
            {
            }

            /**
             * JSONObjectを生成する
             */
            public JSONObject ToJSONObject()
            {
                // Always produces {}, which this class's Parse maps back to null, so ToJSONObject
                // followed by ParseOne yields null.
                JSONObject json = new JSONObject();
                return json;
            }
        }
    }


    /// <summary>
    /// Records here carry a guildId and two strings, title and body, read and written under the
    /// same key names.
    /// </summary>
    public class ApiArrowGuildSendGroupMailSend
    {
        public List<JSONData> m_data;

        public ApiArrowGuildSendGroupMailSend()
        {
        }

        public List<JSONData> Data
        {
            get
            {
                return m_data;
            }
        }
        /**
         * JSONの文字列をパースする
         * @param jsonString JSONの文字列
         */
        public void ParseString( string jsonString  )
        {
            // Array text is required; an object string throws InvalidCastException before m_data
            // is replaced.
            JSONArray jsonArray = (JSONArray)DeserializeString( jsonString );
            Parse( jsonArray );
        }

        /**
         * JSONArrayをパースする
         * @param json JSONArray
         */
        public void Parse( JSONArray json )
        {
            m_data = new List<JSONData>();

            foreach( JSONValue json_value in json )
            {
                // Null entries are kept in place, so indexes in m_data line up with the source
                // array.
                JSONData data = JSONData.Parse( json_value.Obj );
                m_data.Add( data );
            }
        }

        //------------------------------------------------------------

        /**
         * JSONの文字列をパースする
         * @param jsonString JSONの文字列
         */
        public static JSONData ParseStringOne( string jsonString )
        {
            JSONObject jsonObject = (JSONObject)DeserializeString( jsonString );
            return ParseOne( jsonObject );
        }

        /**
         * 1行のJSONObjectをパースする
         * @param value JSONObject
         */
        public static JSONData ParseOne( JSONObject value )
        {
            JSONData data = JSONData.Parse( value );
            return data;
        }

        //------------------------------------------------------------

        /**
         * JSONの値が空かどうか調べる
         * @param value JSONの値
         */
        private static bool IsEmptyObject( JSONValue value )
        {
            if( JSONValueType.Object == value.Type )
            {
                JSONObject json_object = value.Obj;
                return ( 0 == json_object.Take(1).Count() );
            }
            else if( JSONValueType.Array == value.Type )
            {
                JSONArray json_array = value.Array;
                return ( 0 == json_array.Length );
            }

            return false;
        }

        /**
         * JSONの数値をintにキャストして返してくれる
         * @param json JSON値
         */
        private static int CastInt( JSONValue json )
        {
            JSONValue json_value = json;
            // A non-integer string such as "1e3" throws FormatException, because Int32.Parse takes
            // only integer text here.
            return ( null == json_value.Str ) ? (int)json_value.Number : System.Int32.Parse( json_value.Str );
        }
        /**
         * JSONの数値をlongにキャストして返してくれる
         * @param json JSON値
         */
        private static long CastLong( JSONValue json )
        {
            JSONValue json_value = json;
            return ( null == json_value.Str ) ? (long)json_value.Number : System.Int64.Parse( json_value.Str );
        }

        /**
         * JSONの文字列からUnixタイムを経由してDateTime値を作成する
         * @param json JSON値
         */
        private static DateTime StringToDateTime( JSONValue json )
        {
            DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc ).AddSeconds( ApiArrowGuildSendGroupMailSend.CastLong( json ) );
            return time;
        }

        /**
         * JSONの文字列を行う
         * @param jsonString JSONの文字列
         */
        private static object DeserializeString( string jsonString )
        {
            jsonString = jsonString.TrimStart();
            if( '[' == jsonString[0] )
            {
                JSONArray json_array = JSONArray.Parse( jsonString );
                return json_array;
            }
            else
            {
                JSONObject json_object = JSONObject.Parse( jsonString );
                return json_object;
            }
        }

//------------------------------------------------------------

        public class JSONData : ApiArrowInterface
        {
            //-------------------------------------------------------------
            // メンバ変数
            //-------------------------------------------------------------

            public int	guildId;
            /// <summary>
            /// Taken from Str as-is, so a numeric value in the JSON leaves title null.
            /// </summary>
            public string	title;
            public string	body;
//-----------------------------------------------------
            public JSONData()
            {
            }

            /**
             * JSONObjectから生成する
             * @param json JSONObject
             */
            public static JSONData Parse( JSONObject json )
            {
                // An object holding only unrelated keys is still non-empty and passes, so guildId
                // is then read from a missing key.
                if( false == ApiArrowGuildSendGroupMailSend.IsEmptyObject( json ) )
                {
                    JSONData data = new JSONData();
                    data.Read( json );

                    return data;
                }

                return null;
            }

            /**
             * JSONObjectのデータを読み込む
             * @param json JSONObject
             */
            public void Read( JSONObject json )
            {
                // guildId accepts a number or a digit string, while title and body on the next
                // lines are plain string copies with no conversion.
                guildId = ApiArrowGuildSendGroupMailSend.CastInt( json["guildId"] );
                title = json["title"].Str;
                body = json["body"].Str;
            }

            /**
             * JSONObjectを生成する
             */
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                // Writes the three keys back with guildId as a double and the two strings
                // unchanged, so a record read from the same object keeps the same values.
                json["guildId"] = (double)guildId;
                json["title"] = title;
                json["body"] = body;
                return json;
            }
        }
    }


    //============================================================
    // GuildStateRespect
    //============================================================


    public class ApiArrowGuildStateRespectReceive
    {
        /// <summary>
        /// Records here carry three ints, respectNum, respectMax and rewardMoney, each read with
        /// CastInt.
        /// </summary>
        public List<JSONData> m_data;

        public ApiArrowGuildStateRespectReceive()
        {
        }

        public List<JSONData> Data
        {
            get
            {
                return m_data;
            }
        }
        /**
         * JSONの文字列をパースする
         * @param jsonString JSONの文字列
         */
        public void ParseString( string jsonString  )
        {
            // Expects array text; object text fails on the cast.
            JSONArray jsonArray = (JSONArray)DeserializeString( jsonString );
            Parse( jsonArray );
        }

        /**
         * JSONArrayをパースする
         * @param json JSONArray
         */
        public void Parse( JSONArray json )
        {
            m_data = new List<JSONData>();

            foreach( JSONValue json_value in json )
            {
                // One entry per element, null for {}, so a loop over Data has to check each entry.
                JSONData data = JSONData.Parse( json_value.Obj );
                m_data.Add( data );
            }
        }

        //------------------------------------------------------------

        /**
         * JSONの文字列をパースする
         * @param jsonString JSONの文字列
         */
        public static JSONData ParseStringOne( string jsonString )
        {
            JSONObject jsonObject = (JSONObject)DeserializeString( jsonString );
            return ParseOne( jsonObject );
        }

        /**
         * 1行のJSONObjectをパースする
         * @param value JSONObject
         */
        public static JSONData ParseOne( JSONObject value )
        {
            JSONData data = JSONData.Parse( value );
            return data;
        }

        //------------------------------------------------------------

        /**
         * JSONの値が空かどうか調べる
         * @param value JSONの値
         */
        private static bool IsEmptyObject( JSONValue value )
        {
            if( JSONValueType.Object == value.Type )
            {
                JSONObject json_object = value.Obj;
                return ( 0 == json_object.Take(1).Count() );
            }
            else if( JSONValueType.Array == value.Type )
            {
                JSONArray json_array = value.Array;
                return ( 0 == json_array.Length );
            }

            return false;
        }

        /**
         * JSONの数値をintにキャストして返してくれる
         * @param json JSON値
         */
        private static int CastInt( JSONValue json )
        {
            JSONValue json_value = json;
            // For example, 99.99 becomes 99 and "99" becomes 99, but "99.99" throws.
            return ( null == json_value.Str ) ? (int)json_value.Number : System.Int32.Parse( json_value.Str );
        }
        /**
         * JSONの数値をlongにキャストして返してくれる
         * @param json JSON値
         */
        private static long CastLong( JSONValue json )
        {
            JSONValue json_value = json;
            return ( null == json_value.Str ) ? (long)json_value.Number : System.Int64.Parse( json_value.Str );
        }

        /**
         * JSONの文字列からUnixタイムを経由してDateTime値を作成する
         * @param json JSON値
         */
        private static DateTime StringToDateTime( JSONValue json )
        {
            DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc ).AddSeconds( ApiArrowGuildStateRespectReceive.CastLong( json ) );
            return time;
        }

        /**
         * JSONの文字列を行う
         * @param jsonString JSONの文字列
         */
        private static object DeserializeString( string jsonString )
        {
            jsonString = jsonString.TrimStart();
            if( '[' == jsonString[0] )
            {
                JSONArray json_array = JSONArray.Parse( jsonString );
                return json_array;
            }
            else
            {
                JSONObject json_object = JSONObject.Parse( jsonString );
                return json_object;
            }
        }

//------------------------------------------------------------

        public class JSONData : ApiArrowInterface
        {
            //-------------------------------------------------------------
            // メンバ変数
            //-------------------------------------------------------------

            public int	respectNum;
            public int	respectMax;
            public int	rewardMoney;
//-----------------------------------------------------
            public JSONData()
            {
            }

            /**
             * JSONObjectから生成する
             * @param json JSONObject
             */
            public static JSONData Parse( JSONObject json )
            {
                // Empty objects produce null rather than a record with zero fields.
                if( false == ApiArrowGuildStateRespectReceive.IsEmptyObject( json ) )
                {
                    JSONData data = new JSONData();
                    data.Read( json );

                    return data;
                }

                return null;
            }

            /**
             * JSONObjectのデータを読み込む
             * @param json JSONObject
             */
            public void Read( JSONObject json )
            {
                // No range check is made between respectNum and respectMax; the values are stored
                // exactly as CastInt returns them.
                respectNum = ApiArrowGuildStateRespectReceive.CastInt( json["respectNum"] );
                respectMax = ApiArrowGuildStateRespectReceive.CastInt( json["respectMax"] );
                rewardMoney = ApiArrowGuildStateRespectReceive.CastInt( json["rewardMoney"] );
            }

            /**
             * JSONObjectを生成する
             */
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                // Each int is written as a double, so 5, 10 and 300 appear as the JSON numbers 5,
                // 10 and 300.
                json["respectNum"] = (double)respectNum;
                json["respectMax"] = (double)respectMax;
                json["rewardMoney"] = (double)rewardMoney;
                return json;
            }
        }
    }


    /// <summary>
    /// Same structure again, with records that carry only guildId.
    /// </summary>
    public class ApiArrowGuildStateRespectSend
    {
        public List<JSONData> m_data;

        public ApiArrowGuildStateRespectSend()
        {
        }

        public List<JSONData> Data
        {
            get
            {
                return m_data;
            }
        }
        /**
         * JSONの文字列をパースする
         * @param jsonString JSONの文字列
         */
        public void ParseString( string jsonString  )
        {
            // Object text here throws InvalidCastException, as in the other ParseString methods.
            JSONArray jsonArray = (JSONArray)DeserializeString( jsonString );
            Parse( jsonArray );
        }

        /**
         * JSONArrayをパースする
         * @param json JSONArray
         */
        public void Parse( JSONArray json )
        {
            m_data = new List<JSONData>();

            foreach( JSONValue json_value in json )
            {
                // An empty element adds null, keeping the list the same length as the array.
                JSONData data = JSONData.Parse( json_value.Obj );
                m_data.Add( data );
            }
        }

        //------------------------------------------------------------

        /**
         * JSONの文字列をパースする
         * @param jsonString JSONの文字列
         */
        public static JSONData ParseStringOne( string jsonString )
        {
            JSONObject jsonObject = (JSONObject)DeserializeString( jsonString );
            return ParseOne( jsonObject );
        }

        /**
         * 1行のJSONObjectをパースする
         * @param value JSONObject
         */
        public static JSONData ParseOne( JSONObject value )
        {
            JSONData data = JSONData.Parse( value );
            return data;
        }

        //------------------------------------------------------------

        /**
         * JSONの値が空かどうか調べる
         * @param value JSONの値
         */
        private static bool IsEmptyObject( JSONValue value )
        {
            if( JSONValueType.Object == value.Type )
            {
                JSONObject json_object = value.Obj;
                return ( 0 == json_object.Take(1).Count() );
            }
            else if( JSONValueType.Array == value.Type )
            {
                JSONArray json_array = value.Array;
                return ( 0 == json_array.Length );
            }

            return false;
        }

        /**
         * JSONの数値をintにキャストして返してくれる
         * @param json JSON値
         */
        private static int CastInt( JSONValue json )
        {
            JSONValue json_value = json;
            return ( null == json_value.Str ) ? (int)json_value.Number : System.Int32.Parse( json_value.Str );
        }
        /**
         * JSONの数値をlongにキャストして返してくれる
         * @param json JSON値
         */
        private static long CastLong( JSONValue json )
        {
            JSONValue json_value = json;
            return ( null == json_value.Str ) ? (long)json_value.Number : System.Int64.Parse( json_value.Str );
        }

        /**
         * JSONの文字列からUnixタイムを経由してDateTime値を作成する
         * @param json JSON値
         */
        private static DateTime StringToDateTime( JSONValue json )
        {
            // As in the other classes, the result is the UTC epoch plus the truncated seconds.
            DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc ).AddSeconds( ApiArrowGuildStateRespectSend.CastLong( json ) );
            return time;
        }

        /**
         * JSONの文字列を行う
         * @param jsonString JSONの文字列
         */
        private static object DeserializeString( string jsonString )
        {
            jsonString = jsonString.TrimStart();
            if( '[' == jsonString[0] )
            {
                JSONArray json_array = JSONArray.Parse( jsonString );
                return json_array;
            }
            else
            {
                JSONObject json_object = JSONObject.Parse( jsonString );
                return json_object;
            }
        }

//------------------------------------------------------------

        public class JSONData : ApiArrowInterface
        {
            //-------------------------------------------------------------
            // メンバ変数
            //-------------------------------------------------------------

            public int	guildId;
//-----------------------------------------------------
            public JSONData()
            {
            }

            /**
             * JSONObjectから生成する
             * @param json JSONObject
             */
            public static JSONData Parse( JSONObject json )
            {
                // {} gives null; any other object produces a record, even one missing guildId.
                if( false == ApiArrowGuildStateRespectSend.IsEmptyObject( json ) )
                {
                    JSONData data = new JSONData();
                    data.Read( json );

                    return data;
                }

                return null;
            }

            /**
             * JSONObjectのデータを読み込む
             * @param json JSONObject
             */
            public void Read( JSONObject json )
            {
                // A guildId sent as a number or as a digit string gives the same int.
                guildId = ApiArrowGuildStateRespectSend.CastInt( json["guildId"] );
            }

            /**
             * JSONObjectを生成する
             */
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                // Written as a double; Read of this output restores the same guildId.
                json["guildId"] = (double)guildId;
                return json;
            }
        }
    }
}
