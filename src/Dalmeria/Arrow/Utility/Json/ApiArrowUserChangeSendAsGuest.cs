/*
 * Converts between JSON text or Boomlagoon JSON trees and plain field objects for six user-related
 * payload shapes: a change request with name, avatar and locale; a create request with a name; a
 * skill-point purchase reply with a nested skill record and two gem counts; and three shapes with
 * no fields. Each outer class repeats the same pipeline. DeserializeString picks array or object
 * from the first non-blank character, ParseString or ParseStringOne pass the result to Parse or
 * ParseOne, and the nested JSONData.Parse skips empty objects before Read copies fields.
 * ToJSONObject runs the other way, and each outer class keeps its own private copy of the helpers.
 */
using Boomlagoon;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Dalmeria.Arrow.Utility.Json
{
    /// <summary>
    /// Holds the change-request payload and its parsing entry points. The private static helpers at
    /// the end of this class serve only its own nested JSONData, because C# lets a nested type call
    /// its containing class's private statics.
    /// </summary>
    public class ApiArrowUserChangeSend
    {
        /// <summary>
        /// Read and ToJSONObject use the same three keys, "name", "avatar" and "locale", so an
        /// instance read and written back keeps exactly those keys and drops any others.
        /// </summary>
        public class JSONData : ApiArrowInterface
        {
            public string name;
            public int avatar;
            public System.String locale;

            /// <summary>
            /// Returns null instead of an instance when IsEmptyObject finds no members. So {}
            /// yields null, while an object with any key, even an unrelated one, goes on to Read.
            /// </summary>
            public static ApiArrowUserChangeSend.JSONData Parse ( Boomlagoon.JSON.JSONObject json )
            {
                if ( false == ApiArrowUserChangeSend.IsEmptyObject (json) )
                {
                    ApiArrowUserChangeSend.JSONData rtn = new ApiArrowUserChangeSend.JSONData ();
                    rtn.Read ( json );
                    return rtn;
                }
                return null;
            }

            public void Read ( Boomlagoon.JSON.JSONObject json )
            {
                name = json["name"].Str;
                // CastInt accepts either a JSON number or a numeric string: {"avatar": 5} and
                // {"avatar": "5"} both give 5, and a fractional number such as 5.9 is truncated
                // toward zero to 5.
                avatar = (System.Int32)CastInt(json["avatar"]);
                locale = json["locale"].Str;
            }

            /// <summary>
            /// Builds a new object on each call, inserting the keys in the order Read reads them.
            /// Avatar is written as a number even if it arrived as a string, so {"avatar":"5"}
            /// comes back as {"avatar":5}.
            /// </summary>
            public Boomlagoon.JSON.JSONObject ToJSONObject ()
            {
                Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject ();

                json["name"] = new Boomlagoon.JSON.JSONValue(name);
                json["avatar"] = new Boomlagoon.JSON.JSONValue(avatar);
                json["locale"] = new Boomlagoon.JSON.JSONValue(locale);
                return json;
            }
        }
        
        /// <summary>
        /// Null until Parse runs. Each call to Parse or ParseString replaces it with a fresh list
        /// rather than appending, and the Data getter returns this same list reference.
        /// </summary>
        public System.Collections.Generic.List<ApiArrowUserChangeSend.JSONData> m_data;
        public System.Collections.Generic.List<ApiArrowUserChangeSend.JSONData> Data { get { return m_data; } }

        /// <summary>
        /// Expects the text to be a JSON array. DeserializeString returns a JSONObject for any text
        /// not starting with '[', and the cast here then throws InvalidCastException.
        /// </summary>
        public void ParseString (string jsonString)
        {
            Boomlagoon.JSON.JSONArray jsonArray = (Boomlagoon.JSON.JSONArray) DeserializeString (jsonString);
            Parse (jsonArray);
        }

        /// <summary>
        /// Keeps array order and length, because each element's object goes through JSONData.Parse.
        /// For example, [{}, {"name":"a","avatar":1,"locale":"b"}] gives a two-item list whose
        /// first entry is null, so readers of Data must allow null entries.
        /// </summary>
        public void Parse (Boomlagoon.JSON.JSONArray json)
        {
            m_data = new System.Collections.Generic.List<ApiArrowUserChangeSend.JSONData>();

            foreach (var item in json)
            {
                JSONData temp = JSONData.Parse (item.Obj);
                m_data.Add (temp);
            }

        }

        /// <summary>
        /// Single-object counterpart of ParseString. It is static and never touches m_data, and
        /// text starting with '[' makes the cast to JSONObject fail.
        /// </summary>
        public static ApiArrowUserChangeSend.JSONData ParseStringOne (string jsonString)
        {
            Boomlagoon.JSON.JSONObject jsonObject = (Boomlagoon.JSON.JSONObject)DeserializeString (jsonString);
            return ParseOne (jsonObject);
        }

        /// <summary>
        /// Forwards to JSONData.Parse, so it also returns null for an empty object.
        /// </summary>
        public static ApiArrowUserChangeSend.JSONData ParseOne (Boomlagoon.JSON.JSONObject value)
        {
            ApiArrowUserChangeSend.JSONData rtn = ApiArrowUserChangeSend.JSONData.Parse ( value );
            return rtn;
        }

        /// <summary>
        /// Decides which inputs count as empty: objects with no key-value pairs and arrays of
        /// length zero. Any other value type, such as a string or number, falls through to false
        /// and is treated as non-empty. Take(1).Count() stops after the first pair, so a large
        /// object costs no more than a small one.
        /// </summary>
        static bool IsEmptyObject(Boomlagoon.JSON.JSONValue value)
            {
                if(value.Type == Boomlagoon.JSON.JSONValueType.Object)
                {
                    Boomlagoon.JSON.JSONObject obj = value.Obj;
                   return 0 == obj.Take(1).Count();
                }
                else if(value.Type == Boomlagoon.JSON.JSONValueType.Array)
                {
                    Boomlagoon.JSON.JSONArray ary = value.Array;
                    return 0 == ary.Length;
                }
                return false;
            }
        /// <summary>
        /// When Str is null, the double in Number is cast, truncating toward zero (7.8 gives 7).
        /// Otherwise Int32.Parse reads the text, so "12" gives 12 while "12.5" throws
        /// FormatException.
        /// </summary>
        static int CastInt(Boomlagoon.JSON.JSONValue json){var orijson = json; return orijson.Str == null ? (int)orijson.Number : Int32.Parse (json.Str); }
        /// <summary>
        /// 64-bit form of CastInt, used by StringToDateTime so that second counts beyond the int
        /// range still convert.
        /// </summary>
        static long CastLong(Boomlagoon.JSON.JSONValue json){var orijson = json; return orijson.Str == null ? (long)orijson.Number : Int64.Parse (json.Str); }
        /// <summary>
        /// Treats the value as whole seconds added to the UTC epoch built here. For example, 3600
        /// gives one hour past that epoch, and the result keeps DateTimeKind.Utc.
        /// </summary>
        static DateTime StringToDateTime(Boomlagoon.JSON.JSONValue json) { return (new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddSeconds (CastLong (json)); }

        /// <summary>
        /// Chooses the parser by the first character after leading whitespace: '[' goes to
        /// JSONArray.Parse and anything else to JSONObject.Parse. The result is typed object, so
        /// callers cast it to the shape they expect. A null string fails at TrimStart, and one that
        /// is empty after trimming fails at the index, before any parsing happens.
        /// </summary>
        static object DeserializeString(string jsonString)
        {
            // Trimming first lets text with leading spaces or newlines, such as "\n [ ]", still be
            // recognised as an array.
            jsonString = jsonString.TrimStart();
            if (jsonString[0] == '[')
            {
                Boomlagoon.JSON.JSONArray jsa = Boomlagoon.JSON.JSONArray.Parse(jsonString);
                return jsa;
            }
            else
            {
                Boomlagoon.JSON.JSONObject json = Boomlagoon.JSON.JSONObject.Parse(jsonString);
                return json;
            }
        }
    }
    
    /// <summary>
    /// Same pipeline as ApiArrowUserChangeSend, but for a shape with no fields. Parsing can only
    /// tell whether each element was empty (null) or not (an instance).
    /// </summary>
    public class ApiArrowUserChangeReceive
    {
        public class JSONData : ApiArrowInterface
        {

            /// <summary>
            /// Any object with at least one key produces an instance, whatever the keys are; {}
            /// produces null.
            /// </summary>
            public static ApiArrowUserChangeReceive.JSONData Parse ( Boomlagoon.JSON.JSONObject json )
            {
                if ( false == ApiArrowUserChangeReceive.IsEmptyObject (json) )
                {
                    ApiArrowUserChangeReceive.JSONData rtn = new ApiArrowUserChangeReceive.JSONData ();
                    rtn.Read ( json );
                    return rtn;
                }
                return null;
            }

            /// <summary>
            /// Empty body: no key of the input is read, so extra or unknown keys cannot cause an
            /// error here.
            /// </summary>
            public void Read ( Boomlagoon.JSON.JSONObject json )
            {
            }

            /// <summary>
            /// Returns a fresh empty object on each call, so writing an instance back never
            /// reproduces the keys that were read.
            /// </summary>
            public Boomlagoon.JSON.JSONObject ToJSONObject ()
            {
                Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject ();

                return json;
            }
        }

        /// <summary>
        /// Follows the same rule as the change request: null before the first Parse, then replaced
        /// on each call.
        /// </summary>
        public System.Collections.Generic.List<ApiArrowUserChangeReceive.JSONData> m_data;
        public System.Collections.Generic.List<ApiArrowUserChangeReceive.JSONData> Data { get { return m_data; } }
        
        public void ParseString (string jsonString)
        {
            Boomlagoon.JSON.JSONArray jsonArray = (Boomlagoon.JSON.JSONArray) DeserializeString (jsonString);
            Parse (jsonArray);
        }

        /// <summary>
        /// For this shape, each list entry only records whether its element was empty. For example,
        /// [{}, {"x":1}] yields [null, instance].
        /// </summary>
        public void Parse (Boomlagoon.JSON.JSONArray json)
        {
            m_data = new System.Collections.Generic.List<ApiArrowUserChangeReceive.JSONData>();

            foreach (var item in json)
            {
                JSONData temp = JSONData.Parse (item.Obj);
                m_data.Add (temp);
            }

        }

        /// <summary>
        /// Static single-object entry point; it expects text that does not start with '['.
        /// </summary>
        public static ApiArrowUserChangeReceive.JSONData ParseStringOne (string jsonString)
        {
            Boomlagoon.JSON.JSONObject jsonObject = (Boomlagoon.JSON.JSONObject)DeserializeString (jsonString);
            return ParseOne (jsonObject);
        }

        public static ApiArrowUserChangeReceive.JSONData ParseOne (Boomlagoon.JSON.JSONObject value)
        {
            ApiArrowUserChangeReceive.JSONData rtn = ApiArrowUserChangeReceive.JSONData.Parse ( value );
            return rtn;
        }

        /// <summary>
        /// Private copy of the emptiness test. JSONData.Parse in this class calls this version, so
        /// editing it changes only this shape.
        /// </summary>
        static bool IsEmptyObject(Boomlagoon.JSON.JSONValue value)
            {
                if(value.Type == Boomlagoon.JSON.JSONValueType.Object)
                {
                    Boomlagoon.JSON.JSONObject obj = value.Obj;
                   return 0 == obj.Take(1).Count();
                }
                else if(value.Type == Boomlagoon.JSON.JSONValueType.Array)
                {
                    Boomlagoon.JSON.JSONArray ary = value.Array;
                    return 0 == ary.Length;
                }
                return false;
            }
        /// <summary>
        /// These conversion helpers behave the same as the copies in ApiArrowUserChangeSend.
        /// </summary>
        static int CastInt(Boomlagoon.JSON.JSONValue json){var orijson = json; return orijson.Str == null ? (int)orijson.Number : Int32.Parse (json.Str); }
        static long CastLong(Boomlagoon.JSON.JSONValue json){var orijson = json; return orijson.Str == null ? (long)orijson.Number : Int64.Parse (json.Str); }
        static DateTime StringToDateTime(Boomlagoon.JSON.JSONValue json) { return (new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddSeconds (CastLong (json)); }

        /// <summary>
        /// Same first-character dispatch as the other copies, with the same failures on null or
        /// blank input.
        /// </summary>
        static object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart();
            if (jsonString[0] == '[')
            {
                Boomlagoon.JSON.JSONArray jsa = Boomlagoon.JSON.JSONArray.Parse(jsonString);
                return jsa;
            }
            else
            {
                Boomlagoon.JSON.JSONObject json = Boomlagoon.JSON.JSONObject.Parse(jsonString);
                return json;
            }
        }
    }
    
    /// <summary>
    /// Create-request payload holding only a name. Its entry points and helpers mirror the
    /// change-request class.
    /// </summary>
    public class ApiArrowUserCreateSend
    {
        public class JSONData : ApiArrowInterface
        {
            /// <summary>
            /// The only field, so Read touches just the "name" key and ignores any others.
            /// </summary>
            public System.String name;

            /// <summary>
            /// {} gives null; any non-empty object reaches Read.
            /// </summary>
            public static ApiArrowUserCreateSend.JSONData Parse ( Boomlagoon.JSON.JSONObject json )
            {
                if ( false == ApiArrowUserCreateSend.IsEmptyObject (json) )
                {
                    ApiArrowUserCreateSend.JSONData rtn = new ApiArrowUserCreateSend.JSONData ();
                    rtn.Read ( json );
                    return rtn;
                }
                return null;
            }

            public void Read ( Boomlagoon.JSON.JSONObject json )
            {
                name = json["name"].Str;
            }

            public Boomlagoon.JSON.JSONObject ToJSONObject ()
            {
                Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject ();

                // The output has exactly one key, so a round trip of {"name":"a","x":1} drops x.
                json["name"] = new Boomlagoon.JSON.JSONValue(name);
                return json;
            }
        }
        
        /// <summary>
        /// Replaced by each Parse call; entries are null where the source element was {}.
        /// </summary>
        public System.Collections.Generic.List<ApiArrowUserCreateSend.JSONData> m_data;
        public System.Collections.Generic.List<ApiArrowUserCreateSend.JSONData> Data { get { return m_data; } }

        /// <summary>
        /// Needs array text; object text fails at the cast.
        /// </summary>
        public void ParseString (string jsonString)
        {
            Boomlagoon.JSON.JSONArray jsonArray = (Boomlagoon.JSON.JSONArray) DeserializeString (jsonString);
            Parse (jsonArray);
        }

        /// <summary>
        /// Entries follow the array's order one for one, including null for empty elements.
        /// </summary>
        public void Parse (Boomlagoon.JSON.JSONArray json)
        {
            m_data = new System.Collections.Generic.List<ApiArrowUserCreateSend.JSONData>();

            foreach (var item in json)
            {
                JSONData temp = JSONData.Parse (item.Obj);
                m_data.Add (temp);
            }

        }

        /// <summary>
        /// Needs object text; text starting with '[' fails at the cast.
        /// </summary>
        public static ApiArrowUserCreateSend.JSONData ParseStringOne (string jsonString)
        {
            Boomlagoon.JSON.JSONObject jsonObject = (Boomlagoon.JSON.JSONObject)DeserializeString (jsonString);
            return ParseOne (jsonObject);
        }

        public static ApiArrowUserCreateSend.JSONData ParseOne (Boomlagoon.JSON.JSONObject value)
        {
            ApiArrowUserCreateSend.JSONData rtn = ApiArrowUserCreateSend.JSONData.Parse ( value );
            return rtn;
        }

        /// <summary>
        /// Same emptiness rule: an empty object or empty array is empty, and any other value type
        /// is not.
        /// </summary>
        static bool IsEmptyObject(Boomlagoon.JSON.JSONValue value)
            {
                if(value.Type == Boomlagoon.JSON.JSONValueType.Object)
                {
                    Boomlagoon.JSON.JSONObject obj = value.Obj;
                   return 0 == obj.Take(1).Count();
                }
                else if(value.Type == Boomlagoon.JSON.JSONValueType.Array)
                {
                    Boomlagoon.JSON.JSONArray ary = value.Array;
                    return 0 == ary.Length;
                }
                return false;
            }
        /// <summary>
        /// Copies of the number and time converters, behaving as described in
        /// ApiArrowUserChangeSend.
        /// </summary>
        static int CastInt(Boomlagoon.JSON.JSONValue json){var orijson = json; return orijson.Str == null ? (int)orijson.Number : Int32.Parse (json.Str); }
        static long CastLong(Boomlagoon.JSON.JSONValue json){var orijson = json; return orijson.Str == null ? (long)orijson.Number : Int64.Parse (json.Str); }
        static DateTime StringToDateTime(Boomlagoon.JSON.JSONValue json) { return (new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddSeconds (CastLong (json)); }

        /// <summary>
        /// Dispatches on the first non-blank character, like the other copies.
        /// </summary>
        static object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart();
            if (jsonString[0] == '[')
            {
                Boomlagoon.JSON.JSONArray jsa = Boomlagoon.JSON.JSONArray.Parse(jsonString);
                return jsa;
            }
            else
            {
                Boomlagoon.JSON.JSONObject json = Boomlagoon.JSON.JSONObject.Parse(jsonString);
                return json;
            }
        }
    }
    
    /// <summary>
    /// Another field-free shape: JSONData carries no data, and parsing only distinguishes empty
    /// from non-empty elements.
    /// </summary>
    public class ApiArrowUserCreateReceive
    {
        public class JSONData : ApiArrowInterface
        {

            /// <summary>
            /// Returns null for {} and an empty instance for any object with at least one key.
            /// </summary>
            public static ApiArrowUserCreateReceive.JSONData Parse ( Boomlagoon.JSON.JSONObject json )
            {
                if ( false == ApiArrowUserCreateReceive.IsEmptyObject (json) )
                {
                    ApiArrowUserCreateReceive.JSONData rtn = new ApiArrowUserCreateReceive.JSONData ();
                    rtn.Read ( json );
                    return rtn;
                }
                return null;
            }

            /// <summary>
            /// Reads nothing, so the content of a non-empty object is discarded.
            /// </summary>
            public void Read ( Boomlagoon.JSON.JSONObject json )
            {
            }

            /// <summary>
            /// Always writes {}.
            /// </summary>
            public Boomlagoon.JSON.JSONObject ToJSONObject ()
            {
                Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject ();

                return json;
            }
        }

        /// <summary>
        /// Replaced on each Parse; its length matches the parsed array.
        /// </summary>
        public System.Collections.Generic.List<ApiArrowUserCreateReceive.JSONData> m_data;
        public System.Collections.Generic.List<ApiArrowUserCreateReceive.JSONData> Data { get { return m_data; } }
        
        public void ParseString (string jsonString)
        {
            Boomlagoon.JSON.JSONArray jsonArray = (Boomlagoon.JSON.JSONArray) DeserializeString (jsonString);
            Parse (jsonArray);
        }

        /// <summary>
        /// An element that is not an object goes through item.Obj before the emptiness test.
        /// </summary>
        public void Parse (Boomlagoon.JSON.JSONArray json)
        {
            m_data = new System.Collections.Generic.List<ApiArrowUserCreateReceive.JSONData>();

            foreach (var item in json)
            {
                JSONData temp = JSONData.Parse (item.Obj);
                m_data.Add (temp);
            }

        }

        public static ApiArrowUserCreateReceive.JSONData ParseStringOne (string jsonString)
        {
            Boomlagoon.JSON.JSONObject jsonObject = (Boomlagoon.JSON.JSONObject)DeserializeString (jsonString);
            return ParseOne (jsonObject);
        }

        public static ApiArrowUserCreateReceive.JSONData ParseOne (Boomlagoon.JSON.JSONObject value)
        {
            ApiArrowUserCreateReceive.JSONData rtn = ApiArrowUserCreateReceive.JSONData.Parse ( value );
            return rtn;
        }

        /// <summary>
        /// This class's own copy of the test, called by its nested JSONData.
        /// </summary>
        static bool IsEmptyObject(Boomlagoon.JSON.JSONValue value)
            {
                if(value.Type == Boomlagoon.JSON.JSONValueType.Object)
                {
                    Boomlagoon.JSON.JSONObject obj = value.Obj;
                   return 0 == obj.Take(1).Count();
                }
                else if(value.Type == Boomlagoon.JSON.JSONValueType.Array)
                {
                    Boomlagoon.JSON.JSONArray ary = value.Array;
                    return 0 == ary.Length;
                }
                return false;
            }
        static int CastInt(Boomlagoon.JSON.JSONValue json){var orijson = json; return orijson.Str == null ? (int)orijson.Number : Int32.Parse (json.Str); }
        static long CastLong(Boomlagoon.JSON.JSONValue json){var orijson = json; return orijson.Str == null ? (long)orijson.Number : Int64.Parse (json.Str); }
        static DateTime StringToDateTime(Boomlagoon.JSON.JSONValue json) { return (new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddSeconds (CastLong (json)); }

        /// <summary>
        /// Same parser choice as the other classes: '[' means array, and anything else is parsed as
        /// an object.
        /// </summary>
        static object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart();
            if (jsonString[0] == '[')
            {
                Boomlagoon.JSON.JSONArray jsa = Boomlagoon.JSON.JSONArray.Parse(jsonString);
                return jsa;
            }
            else
            {
                Boomlagoon.JSON.JSONObject json = Boomlagoon.JSON.JSONObject.Parse(jsonString);
                return json;
            }
        }
    }
    
    /// <summary>
    /// Reply to a skill-point purchase. JSONData holds two gem counts and a nested JSONDataSkill,
    /// and both nested types call this class's private helpers.
    /// </summary>
    public class ApiArrowUserBuySkillPointReceive
    {
        public class JSONData : ApiArrowInterface
        {
            /// <summary>
            /// Null when the nested "skill" object was {}, because JSONDataSkill.Parse returns null
            /// for empty objects.
            /// </summary>
            public ApiArrowUserBuySkillPointReceive.JSONDataSkill skill;
            public System.Int32 freeGem;
            public System.Int32 buyGem;

            public static ApiArrowUserBuySkillPointReceive.JSONData Parse ( Boomlagoon.JSON.JSONObject json )
            {
                if ( false == ApiArrowUserBuySkillPointReceive.IsEmptyObject (json) )
                {
                    ApiArrowUserBuySkillPointReceive.JSONData rtn = new ApiArrowUserBuySkillPointReceive.JSONData ();
                    rtn.Read ( json );
                    return rtn;
                }
                return null;
            }

            public void Read ( Boomlagoon.JSON.JSONObject json )
            {
                // The nested object goes through JSONDataSkill.Parse rather than Read directly, so
                // {"skill":{}} leaves skill null instead of creating a record of zeros.
                skill = ApiArrowUserBuySkillPointReceive.JSONDataSkill.Parse(json["skill"].Obj);
                // Both gem counts accept a number or a numeric string: "freeGem":"10" and
                // "freeGem":10 both give 10.
                freeGem = (System.Int32)CastInt(json["freeGem"]);
                buyGem = (System.Int32)CastInt(json["buyGem"]);
            }

            public Boomlagoon.JSON.JSONObject ToJSONObject ()
            {
                Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject ();

                // Dereferences skill, so an instance whose skill is null, whether read from an
                // empty nested object or never set, throws NullReferenceException here.
                json["skill"] = new Boomlagoon.JSON.JSONValue(skill.ToJSONObject());
                json["freeGem"] = new Boomlagoon.JSON.JSONValue(freeGem);
                json["buyGem"] = new Boomlagoon.JSON.JSONValue(buyGem);
                return json;
            }
        }
        /// <summary>
        /// Nested record of five integer counters. Read and ToJSONObject use the same five keys.
        /// </summary>
        public class JSONDataSkill : ApiArrowInterface
        {
            public System.Int32 point;
            public System.Int32 max;
            public System.Int32 term;
            public System.Int32 recoveryTime;
            public System.Int32 buyNum;

            /// <summary>
            /// Shares the outer class's emptiness rule, which is what makes an empty "skill" object
            /// come back as null.
            /// </summary>
            public static ApiArrowUserBuySkillPointReceive.JSONDataSkill Parse ( Boomlagoon.JSON.JSONObject json )
            {
                if ( false == ApiArrowUserBuySkillPointReceive.IsEmptyObject (json) )
                {
                    ApiArrowUserBuySkillPointReceive.JSONDataSkill rtn = new ApiArrowUserBuySkillPointReceive.JSONDataSkill ();
                    rtn.Read ( json );
                    return rtn;
                }
                return null;
            }

            public void Read ( Boomlagoon.JSON.JSONObject json )
            {
                // Each counter goes through CastInt. For example,
                // {"point":"3","max":5.0,"term":1,"recoveryTime":60,"buyNum":0} gives point 3 and
                // max 5, and a string that is not an integer throws FormatException.
                point = (System.Int32)CastInt(json["point"]);
                max = (System.Int32)CastInt(json["max"]);
                term = (System.Int32)CastInt(json["term"]);
                recoveryTime = (System.Int32)CastInt(json["recoveryTime"]);
                buyNum = (System.Int32)CastInt(json["buyNum"]);
            }

            /// <summary>
            /// Writes all five counters as numbers, so counters that arrived as strings come back
            /// numeric.
            /// </summary>
            public Boomlagoon.JSON.JSONObject ToJSONObject ()
            {
                Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject ();

                json["point"] = new Boomlagoon.JSON.JSONValue(point);
                json["max"] = new Boomlagoon.JSON.JSONValue(max);
                json["term"] = new Boomlagoon.JSON.JSONValue(term);
                json["recoveryTime"] = new Boomlagoon.JSON.JSONValue(recoveryTime);
                json["buyNum"] = new Boomlagoon.JSON.JSONValue(buyNum);
                return json;
            }
        }
        
        /// <summary>
        /// Holds one reply per array element, with null for empty elements, and is replaced on each
        /// Parse.
        /// </summary>
        public System.Collections.Generic.List<ApiArrowUserBuySkillPointReceive.JSONData> m_data;
        public System.Collections.Generic.List<ApiArrowUserBuySkillPointReceive.JSONData> Data { get { return m_data; } }

        /// <summary>
        /// Expects array text; DeserializeString returns a JSONObject otherwise, and the cast
        /// throws.
        /// </summary>
        public void ParseString (string jsonString)
        {
            Boomlagoon.JSON.JSONArray jsonArray = (Boomlagoon.JSON.JSONArray) DeserializeString (jsonString);
            Parse (jsonArray);
        }

        /// <summary>
        /// Each element runs through JSONData.Parse, which in turn parses the nested skill object.
        /// </summary>
        public void Parse (Boomlagoon.JSON.JSONArray json)
        {
            m_data = new System.Collections.Generic.List<ApiArrowUserBuySkillPointReceive.JSONData>();

            foreach (var item in json)
            {
                JSONData temp = JSONData.Parse (item.Obj);
                m_data.Add (temp);
            }

        }

        /// <summary>
        /// Parses a single reply object. This is the path where the skill and gem fields are filled
        /// from one response text.
        /// </summary>
        public static ApiArrowUserBuySkillPointReceive.JSONData ParseStringOne (string jsonString)
        {
            Boomlagoon.JSON.JSONObject jsonObject = (Boomlagoon.JSON.JSONObject)DeserializeString (jsonString);
            return ParseOne (jsonObject);
        }

        public static ApiArrowUserBuySkillPointReceive.JSONData ParseOne (Boomlagoon.JSON.JSONObject value)
        {
            ApiArrowUserBuySkillPointReceive.JSONData rtn = ApiArrowUserBuySkillPointReceive.JSONData.Parse ( value );
            return rtn;
        }

        /// <summary>
        /// Governs both nested types' empty checks in this class.
        /// </summary>
        static bool IsEmptyObject(Boomlagoon.JSON.JSONValue value)
            {
                if(value.Type == Boomlagoon.JSON.JSONValueType.Object)
                {
                    Boomlagoon.JSON.JSONObject obj = value.Obj;
                   return 0 == obj.Take(1).Count();
                }
                else if(value.Type == Boomlagoon.JSON.JSONValueType.Array)
                {
                    Boomlagoon.JSON.JSONArray ary = value.Array;
                    return 0 == ary.Length;
                }
                return false;
            }
        /// <summary>
        /// Used by both JSONData and JSONDataSkill in this class for every integer field.
        /// </summary>
        static int CastInt(Boomlagoon.JSON.JSONValue json){var orijson = json; return orijson.Str == null ? (int)orijson.Number : Int32.Parse (json.Str); }
        static long CastLong(Boomlagoon.JSON.JSONValue json){var orijson = json; return orijson.Str == null ? (long)orijson.Number : Int64.Parse (json.Str); }
        static DateTime StringToDateTime(Boomlagoon.JSON.JSONValue json) { return (new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddSeconds (CastLong (json)); }

        /// <summary>
        /// Same dispatch and the same blank-input failures as the other copies.
        /// </summary>
        static object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart();
            if (jsonString[0] == '[')
            {
                Boomlagoon.JSON.JSONArray jsa = Boomlagoon.JSON.JSONArray.Parse(jsonString);
                return jsa;
            }
            else
            {
                Boomlagoon.JSON.JSONObject json = Boomlagoon.JSON.JSONObject.Parse(jsonString);
                return json;
            }
        }
    }
    
    /// <summary>
    /// Field-free shape like the two other empty classes: parsing records only whether each element
    /// was empty.
    /// </summary>
    public class ApiArrowUserBuySkillPointlSend
    {
        public class JSONData : ApiArrowInterface
        {

            /// <summary>
            /// {} gives null; any object with a key gives an empty instance.
            /// </summary>
            public static ApiArrowUserBuySkillPointlSend.JSONData Parse ( Boomlagoon.JSON.JSONObject json )
            {
                if ( false == ApiArrowUserBuySkillPointlSend.IsEmptyObject (json) )
                {
                    ApiArrowUserBuySkillPointlSend.JSONData rtn = new ApiArrowUserBuySkillPointlSend.JSONData ();
                    rtn.Read ( json );
                    return rtn;
                }
                return null;
            }

            /// <summary>
            /// Reads nothing from the input.
            /// </summary>
            public void Read ( Boomlagoon.JSON.JSONObject json )
            {
            }

            /// <summary>
            /// Always produces {}, whatever was parsed.
            /// </summary>
            public Boomlagoon.JSON.JSONObject ToJSONObject ()
            {
                Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject ();

                return json;
            }
        }

        /// <summary>
        /// Replaced on each Parse, with one entry per array element.
        /// </summary>
        public System.Collections.Generic.List<ApiArrowUserBuySkillPointlSend.JSONData> m_data;
        public System.Collections.Generic.List<ApiArrowUserBuySkillPointlSend.JSONData> Data { get { return m_data; } }
        
        public void ParseString (string jsonString)
        {
            Boomlagoon.JSON.JSONArray jsonArray = (Boomlagoon.JSON.JSONArray) DeserializeString (jsonString);
            Parse (jsonArray);
        }

        /// <summary>
        /// Entry order and count follow the array, with null marking empty elements.
        /// </summary>
        public void Parse (Boomlagoon.JSON.JSONArray json)
        {
            m_data = new System.Collections.Generic.List<ApiArrowUserBuySkillPointlSend.JSONData>();

            foreach (var item in json)
            {
                JSONData temp = JSONData.Parse (item.Obj);
                m_data.Add (temp);
            }

        }

        /// <summary>
        /// Static; it needs text that does not start with '['.
        /// </summary>
        public static ApiArrowUserBuySkillPointlSend.JSONData ParseStringOne (string jsonString)
        {
            Boomlagoon.JSON.JSONObject jsonObject = (Boomlagoon.JSON.JSONObject)DeserializeString (jsonString);
            return ParseOne (jsonObject);
        }

        public static ApiArrowUserBuySkillPointlSend.JSONData ParseOne (Boomlagoon.JSON.JSONObject value)
        {
            ApiArrowUserBuySkillPointlSend.JSONData rtn = ApiArrowUserBuySkillPointlSend.JSONData.Parse ( value );
            return rtn;
        }

        /// <summary>
        /// This class's private copy of the emptiness rule used by its JSONData.
        /// </summary>
        static bool IsEmptyObject(Boomlagoon.JSON.JSONValue value)
            {
                if(value.Type == Boomlagoon.JSON.JSONValueType.Object)
                {
                    Boomlagoon.JSON.JSONObject obj = value.Obj;
                   return 0 == obj.Take(1).Count();
                }
                else if(value.Type == Boomlagoon.JSON.JSONValueType.Array)
                {
                    Boomlagoon.JSON.JSONArray ary = value.Array;
                    return 0 == ary.Length;
                }
                return false;
            }
        /// <summary>
        /// The same number and time converters as in the other classes.
        /// </summary>
        static int CastInt(Boomlagoon.JSON.JSONValue json){var orijson = json; return orijson.Str == null ? (int)orijson.Number : Int32.Parse (json.Str); }
        static long CastLong(Boomlagoon.JSON.JSONValue json){var orijson = json; return orijson.Str == null ? (long)orijson.Number : Int64.Parse (json.Str); }
        static DateTime StringToDateTime(Boomlagoon.JSON.JSONValue json) { return (new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddSeconds (CastLong (json)); }

        /// <summary>
        /// Picks the array or object parser by the first character after trimming, like every other
        /// copy.
        /// </summary>
        static object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart();
            if (jsonString[0] == '[')
            {
                Boomlagoon.JSON.JSONArray jsa = Boomlagoon.JSON.JSONArray.Parse(jsonString);
                return jsa;
            }
            else
            {
                Boomlagoon.JSON.JSONObject json = Boomlagoon.JSON.JSONObject.Parse(jsonString);
                return json;
            }
        }
    }
    
}
