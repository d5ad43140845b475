/*
 * Maps JSON payloads for item collect-info, item sell and item synthesize calls to and from typed
 * objects using Boomlagoon.JSON. Each of the five outer classes turns a string into a JSONArray or
 * JSONObject by looking at its first non-blank character. It then hands every object to a nested
 * type's static Parse, which returns null for an empty object and otherwise builds an instance and
 * fills it with Read. ToJSONObject writes the same keys back into a new JSONObject. Each outer
 * class has its own private helpers, and its nested types call them through that outer class name,
 * so the classes share no state.
 */
using System;
using System.Linq;
using Boomlagoon.JSON;

#pragma warning disable 1591
#pragma warning disable 219
#pragma warning disable 168

namespace Dalmeria.Arrow.Utility.Json
{
    /// <summary>
    /// Parses a JSON array of collect-info records into m_data. Data returns that same list, and
    /// both stay null until Parse or ParseString has run.
    /// </summary>
    public class ApiArrowItemCollectInfoReceive
    {
        //DATAS
        public System.Collections.Generic.List<JSONData> m_data;
        
        //CONSTRUCTOR
        public ApiArrowItemCollectInfoReceive()
        {
        }
        
        //GETTERS/SETTERS
        public System.Collections.Generic.List<JSONData> Data { get { return this.m_data; } }
        
        //PARSING
        
        public void ParseString(string jsonString)
        {
            // The string must start with '['. A top-level object makes the as-cast yield null, and
            // Parse then throws a NullReferenceException when its foreach enumerates it.
            JSONArray jsonArray = DeserializeString(jsonString) as JSONArray;
            this.Parse(jsonArray);
        }
        
        public void Parse(JSONArray json)
        {
            // A fresh list replaces the old one on every call, so repeated parses do not
            // accumulate. Entries keep the array's order and count, and any element that is an
            // empty object adds a null entry.
            this.m_data = new System.Collections.Generic.List<JSONData>();
            foreach (JSONValue jsonValue in json)
            {
                JSONData value = JSONData.Parse(jsonValue.Obj);
                m_data.Add(value);
            }
        }
        
        /// <summary>
        /// Handles a response that is a single object rather than an array; an array string makes
        /// the as-cast yield null here.
        /// </summary>
        public static JSONData ParseStringOne(string jsonString)
        {
            JSONObject jsonObject = DeserializeString(jsonString) as JSONObject;
            return ApiArrowItemCollectInfoReceive.ParseOne(jsonObject);
        }
        
        public static JSONData ParseOne(JSONObject value)
        {
            // Returns null for an empty object, so callers of ParseOne and ParseStringOne must
            // check for null.
            return JSONData.Parse (value);
        }

        //HELPERS
        private static bool IsEmptyObject (JSONValue value)
        {
            // Nested Parse methods pass a JSONObject, which arrives here as a JSONValue of type
            // Object. Take(1).Count() checks for at least one key without enumerating the whole
            // object, so {} is empty and {"a":1} is not.
            if (value.Type == JSONValueType.Object) {
                var obj = value.Obj;
                return (0 == obj.Take (1).Count ());
            }
            else if(value.Type == JSONValueType.Array){
                var array = value.Array;
                // An array counts as empty only with zero elements. Any other value type, such as
                // a number or string, is never treated as empty.
                return (0 == array.Length);
            }
            return false;
        }

        private static int  CastInt(JSONValue json)
        {
            // Accepts a number sent either as a JSON string or as a JSON number. "42" goes through
            // int.Parse and gives 42, while 42 arrives as a double and is cast, which truncates,
            // so 3.9 becomes 3. A non-numeric string makes int.Parse throw FormatException.
            return json.Str != null ? int.Parse(json.Str) : (int)json.Number;
        }

        private static long CastLong(JSONValue json)
        {
            // Follows the same rule as CastInt with a 64-bit result, so string values beyond the
            // int range, such as "5000000000", still parse.
            return json.Str != null ? long.Parse(json.Str) : (long)json.Number;
        }

        private static DateTime StringToDateTime(JSONValue json)
        {
            // Reads the value as whole seconds since the Unix epoch in UTC, so 86400 or "86400"
            // gives 1970-01-02 00:00:00. The result has DateTimeKind.Utc and is not converted to
            // local time.
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
            return dt;
        }

        private static object DeserializeString(string jsonString)
        {
            // Leading whitespace and newlines are dropped so they cannot hide an opening '['. A
            // null string throws here, and an empty or all-blank string throws
            // IndexOutOfRangeException on the index below.
            jsonString = jsonString.TrimStart();
            if(jsonString[0] == '[')
            {
                return JSONArray.Parse(jsonString);
            }
            else
            {
                // Any text not starting with '[' goes to the object parser, so callers cast the
                // result with as and must handle the mismatched case.
                return JSONObject.Parse(jsonString);
            }
        }
        
        //INNER CLASSES
        public class JSONData : ApiArrowInterface
        {
            //DATAS
            public System.Collections.Generic.List<JSONDataCollectInfo> collectInfo;
        
            //CONSTRUCTOR
            public JSONData()
            {
            }
            
            //GETTERS/SETTERS
        
            //PARSING
            public static JSONData Parse(JSONObject json)
            {
                // An empty object yields null instead of an instance with an empty list.
                if(!ApiArrowItemCollectInfoReceive.IsEmptyObject(json)){
                    JSONData instance = new JSONData();
                    instance.Read(json);
                    return instance;
                }
                return null;
            }
            
            public void Read(JSONObject json)
            {
                // Read expects a "collectInfo" key holding an array and rebuilds the list on each
                // call, discarding earlier contents.
                collectInfo = new System.Collections.Generic.List<JSONDataCollectInfo>();
                foreach(JSONValue jsonValue in json["collectInfo"].Array) {
                    // Each element goes through JSONDataCollectInfo.Parse, so an empty element
                    // object becomes a null entry in collectInfo.
                    collectInfo.Add(JSONDataCollectInfo.Parse(jsonValue.Obj));
                }
            }
            
            public JSONObject ToJSONObject()
            {
                // Writes the list back under the same "collectInfo" key. collectInfo must be
                // non-null and hold no null entries, since each entry's ToJSONObject is called.
                JSONObject json = new JSONObject();
                json["collectInfo"] = new JSONArray ();
                foreach(JSONDataCollectInfo value in collectInfo) {
                    // Elements are appended to the array just stored under the key, fetched again
                    // through the indexer.
                    json["collectInfo"].Array.Add(value.ToJSONObject());
                }
                return json;
            }
            
            //HELPERS

            //INNER CLASSES
        }
        /// <summary>
        /// Holds one collected item: its itemId, a list of int values under "quest", and a nested
        /// menu object.
        /// </summary>
        public class JSONDataCollectInfo : ApiArrowInterface
        {
            //DATAS
            public System.Int32 itemId;
            public System.Collections.Generic.List<System.Int32> quest;
            /// <summary>
            /// Null when the incoming "menu" object is empty, because JSONDataCollectInfoMenu.Parse
            /// returns null for {}.
            /// </summary>
            public JSONDataCollectInfoMenu menu;
        
            //CONSTRUCTOR
            public JSONDataCollectInfo()
            {
            }
            
            //GETTERS/SETTERS
        
            //PARSING
            public static JSONDataCollectInfo Parse(JSONObject json)
            {
                if(!ApiArrowItemCollectInfoReceive.IsEmptyObject(json)){
                    JSONDataCollectInfo instance = new JSONDataCollectInfo();
                    instance.Read(json);
                    return instance;
                }
                return null;
            }
            
            public void Read(JSONObject json)
            {
                // itemId may arrive as a string or a number; CastInt handles both, so "12" and 12
                // both give 12.
                itemId = ApiArrowItemCollectInfoReceive.CastInt(json["itemId"]);
                quest = new System.Collections.Generic.List<System.Int32>();
                foreach(JSONValue jsonValue in json["quest"].Array) {
                    // Each quest element is cast the same way, so a mixed array like [1, "2"]
                    // reads as 1 and 2.
                    quest.Add(ApiArrowItemCollectInfoReceive.CastInt(jsonValue));
                }
                // Reads "menu" through .Obj, so the value is expected to be an object.
                menu = JSONDataCollectInfoMenu.Parse(json["menu"].Obj);
            }
            
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                // Numbers are written back as JSON numbers even if they arrived as strings, so
                // "12" round-trips as 12.
                json["itemId"] = itemId;
                json["quest"] = new JSONArray ();
                foreach(System.Int32 value in quest) {
                    json["quest"].Array.Add(value);
                }
                // menu must be non-null here, so an instance read from an empty menu object needs
                // menu set before serialising.
                json["menu"] = menu.ToJSONObject();
                return json;
            }
            
            //HELPERS

            //INNER CLASSES
        }
        /// <summary>
        /// Holds nine int menu fields, each read from and written to a key with exactly the field's
        /// name. Read and ToJSONObject list them in the same order, and a new field has to be added
        /// to both.
        /// </summary>
        public class JSONDataCollectInfoMenu : ApiArrowInterface
        {
            //DATAS
            public System.Int32 menuArena;
            public System.Int32 menuGrandArena;
            public System.Int32 menuGuild;
            public System.Int32 menuCrusade;
            public System.Int32 menuLogin;
            public System.Int32 menuBronze;
            public System.Int32 menuGold;
            public System.Int32 menuPlatinum;
            public System.Int32 menuEvent;
        
            //CONSTRUCTOR
            public JSONDataCollectInfoMenu()
            {
            }
            
            //GETTERS/SETTERS
        
            //PARSING
            public static JSONDataCollectInfoMenu Parse(JSONObject json)
            {
                // Applies the same empty-object rule: {} gives null, so JSONDataCollectInfo.menu
                // can be null.
                if(!ApiArrowItemCollectInfoReceive.IsEmptyObject(json)){
                    JSONDataCollectInfoMenu instance = new JSONDataCollectInfoMenu();
                    instance.Read(json);
                    return instance;
                }
                return null;
            }
            
            public void Read(JSONObject json)
            {
                // All nine keys are read through CastInt, and each accepts a string or a number.
                menuArena = ApiArrowItemCollectInfoReceive.CastInt(json["menuArena"]);
                menuGrandArena = ApiArrowItemCollectInfoReceive.CastInt(json["menuGrandArena"]);
                menuGuild = ApiArrowItemCollectInfoReceive.CastInt(json["menuGuild"]);
                menuCrusade = ApiArrowItemCollectInfoReceive.CastInt(json["menuCrusade"]);
                menuLogin = ApiArrowItemCollectInfoReceive.CastInt(json["menuLogin"]);
                menuBronze = ApiArrowItemCollectInfoReceive.CastInt(json["menuBronze"]);
                menuGold = ApiArrowItemCollectInfoReceive.CastInt(json["menuGold"]);
                menuPlatinum = ApiArrowItemCollectInfoReceive.CastInt(json["menuPlatinum"]);
                menuEvent = ApiArrowItemCollectInfoReceive.CastInt(json["menuEvent"]);
            }
            
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                // Values are written as JSON numbers regardless of how they arrived.
                json["menuArena"] = menuArena;
                json["menuGrandArena"] = menuGrandArena;
                json["menuGuild"] = menuGuild;
                json["menuCrusade"] = menuCrusade;
                json["menuLogin"] = menuLogin;
                json["menuBronze"] = menuBronze;
                json["menuGold"] = menuGold;
                json["menuPlatinum"] = menuPlatinum;
                json["menuEvent"] = menuEvent;
                return json;
            }
            
            //HELPERS

            //INNER CLASSES
        }
    }
    /// <summary>
    /// Uses the same parsing structure as ApiArrowItemCollectInfoReceive, but each record carries
    /// only a list of item ids under "itemIds".
    /// </summary>
    public class ApiArrowItemCollectInfoSend
    {
        //DATAS
        public System.Collections.Generic.List<JSONData> m_data;
        
        //CONSTRUCTOR
        public ApiArrowItemCollectInfoSend()
        {
        }
        
        //GETTERS/SETTERS
        public System.Collections.Generic.List<JSONData> Data { get { return this.m_data; } }
        
        //PARSING
        
        public void ParseString(string jsonString)
        {
            // As in the receive class, a top-level object here leaves jsonArray null, and Parse
            // throws when enumerating it.
            JSONArray jsonArray = DeserializeString(jsonString) as JSONArray;
            this.Parse(jsonArray);
        }
        
        public void Parse(JSONArray json)
        {
            // Replaced on every call; empty element objects become null entries in the same
            // position.
            this.m_data = new System.Collections.Generic.List<JSONData>();
            foreach (JSONValue jsonValue in json)
            {
                JSONData value = JSONData.Parse(jsonValue.Obj);
                m_data.Add(value);
            }
        }
        
        public static JSONData ParseStringOne(string jsonString)
        {
            JSONObject jsonObject = DeserializeString(jsonString) as JSONObject;
            return ApiArrowItemCollectInfoSend.ParseOne(jsonObject);
        }
        
        public static JSONData ParseOne(JSONObject value)
        {
            return JSONData.Parse (value);
        }

        //HELPERS
        private static bool IsEmptyObject (JSONValue value)
        {
            // Uses the same empty test as the other classes: {} and [] are empty, and other value
            // types never are.
            if (value.Type == JSONValueType.Object) {
                var obj = value.Obj;
                return (0 == obj.Take (1).Count ());
            }
            else if(value.Type == JSONValueType.Array){
                var array = value.Array;
                return (0 == array.Length);
            }
            return false;
        }

        private static int  CastInt(JSONValue json)
        {
            // "42" and 42 both give 42; a JSON number is truncated by the cast.
            return json.Str != null ? int.Parse(json.Str) : (int)json.Number;
        }

        private static long CastLong(JSONValue json)
        {
            return json.Str != null ? long.Parse(json.Str) : (long)json.Number;
        }

        private static DateTime StringToDateTime(JSONValue json)
        {
            // Counts seconds since the Unix epoch in UTC, so 60 gives 1970-01-01 00:01:00.
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
            return dt;
        }

        private static object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart();
            // Leading whitespace is trimmed first, the first remaining character picks array or
            // object parsing, and an empty string throws on this index.
            if(jsonString[0] == '[')
            {
                return JSONArray.Parse(jsonString);
            }
            else
            {
                return JSONObject.Parse(jsonString);
            }
        }
        
        //INNER CLASSES
        public class JSONData : ApiArrowInterface
        {
            //DATAS
            public System.Collections.Generic.List<System.Int32> itemIds;
        
            //CONSTRUCTOR
            public JSONData()
            {
            }
            
            //GETTERS/SETTERS
        
            //PARSING
            public static JSONData Parse(JSONObject json)
            {
                // Returns null for {}, and otherwise an instance filled by Read.
                if(!ApiArrowItemCollectInfoSend.IsEmptyObject(json)){
                    JSONData instance = new JSONData();
                    instance.Read(json);
                    return instance;
                }
                return null;
            }
            
            public void Read(JSONObject json)
            {
                // The list is rebuilt on every Read; the "itemIds" key is expected to hold an
                // array.
                itemIds = new System.Collections.Generic.List<System.Int32>();
                foreach(JSONValue jsonValue in json["itemIds"].Array) {
                    // Each id may be a string or a number, so ["7", 8] reads as 7 and 8.
                    itemIds.Add(ApiArrowItemCollectInfoSend.CastInt(jsonValue));
                }
            }
            
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                // itemIds must be non-null, and ids are written back as JSON numbers.
                json["itemIds"] = new JSONArray ();
                foreach(System.Int32 value in itemIds) {
                    json["itemIds"].Array.Add(value);
                }
                return json;
            }
            
            //HELPERS

            //INNER CLASSES
        }
    }
    /// <summary>
    /// Uses the same list parsing as the classes above, but its record type holds no fields, so
    /// parsing only checks whether each element is an empty object.
    /// </summary>
    public class ApiArrowItemSellReceive
    {
        //DATAS
        public System.Collections.Generic.List<JSONData> m_data;
        
        //CONSTRUCTOR
        public ApiArrowItemSellReceive()
        {
        }
        
        //GETTERS/SETTERS
        public System.Collections.Generic.List<JSONData> Data { get { return this.m_data; } }
        
        //PARSING
        
        public void ParseString(string jsonString)
        {
            JSONArray jsonArray = DeserializeString(jsonString) as JSONArray;
            this.Parse(jsonArray);
        }
        
        public void Parse(JSONArray json)
        {
            this.m_data = new System.Collections.Generic.List<JSONData>();
            foreach (JSONValue jsonValue in json)
            {
                // An element {} adds null and any non-empty object adds an empty JSONData, so
                // Data.Count equals the array length.
                JSONData value = JSONData.Parse(jsonValue.Obj);
                m_data.Add(value);
            }
        }
        
        public static JSONData ParseStringOne(string jsonString)
        {
            JSONObject jsonObject = DeserializeString(jsonString) as JSONObject;
            return ApiArrowItemSellReceive.ParseOne(jsonObject);
        }
        
        public static JSONData ParseOne(JSONObject value)
        {
            return JSONData.Parse (value);
        }

        //HELPERS
        private static bool IsEmptyObject (JSONValue value)
        {
            // Uses the same empty test as elsewhere.
            if (value.Type == JSONValueType.Object) {
                var obj = value.Obj;
                return (0 == obj.Take (1).Count ());
            }
            else if(value.Type == JSONValueType.Array){
                var array = value.Array;
                return (0 == array.Length);
            }
            return false;
        }

        private static int  CastInt(JSONValue json)
        {
            // Uses the same string-or-number conversion.
            return json.Str != null ? int.Parse(json.Str) : (int)json.Number;
        }

        private static long CastLong(JSONValue json)
        {
            return json.Str != null ? long.Parse(json.Str) : (long)json.Number;
        }

        private static DateTime StringToDateTime(JSONValue json)
        {
            // Uses the same seconds-since-epoch conversion.
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
            return dt;
        }

        private static object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart();
            // Uses the same first-character dispatch after trimming.
            if(jsonString[0] == '[')
            {
                return JSONArray.Parse(jsonString);
            }
            else
            {
                return JSONObject.Parse(jsonString);
            }
        }
        
        //INNER CLASSES
        public class JSONData : ApiArrowInterface
        {
            //CONSTRUCTOR
            public JSONData()
            {
            }
            
            //PARSING
            public static JSONData Parse(JSONObject json)
            {
                // Only this emptiness check looks at the JSON; Read ignores it.
                if(!ApiArrowItemSellReceive.IsEmptyObject(json)){
                    JSONData instance = new JSONData();
                    instance.Read(json);
                    return instance;
                }
                return null;
            }
            
            /// <summary>
            /// Reads nothing, so any keys present in the object are dropped.
            /// </summary>
            public void Read(JSONObject json)
            {
            }
            
            public JSONObject ToJSONObject()
            {
                // Produces {} every time, so a round trip loses whatever keys the input had.
                JSONObject json = new JSONObject();
                return json;
            }
        }
    }
    /// <summary>
    /// Parses or builds a list of sell entries, each an itemId and num pair.
    /// </summary>
    public class ApiArrowItemSellSend
    {
        //DATAS
        public System.Collections.Generic.List<JSONData> m_data;
        
        //CONSTRUCTOR
        public ApiArrowItemSellSend()
        {
        }
        
        //GETTERS/SETTERS
        public System.Collections.Generic.List<JSONData> Data { get { return this.m_data; } }
        
        //PARSING
        
        public void ParseString(string jsonString)
        {
            JSONArray jsonArray = DeserializeString(jsonString) as JSONArray;
            this.Parse(jsonArray);
        }
        
        public void Parse(JSONArray json)
        {
            this.m_data = new System.Collections.Generic.List<JSONData>();
            foreach (JSONValue jsonValue in json)
            {
                // Empty objects in the array become null entries.
                JSONData value = JSONData.Parse(jsonValue.Obj);
                m_data.Add(value);
            }
        }
        
        public static JSONData ParseStringOne(string jsonString)
        {
            JSONObject jsonObject = DeserializeString(jsonString) as JSONObject;
            return ApiArrowItemSellSend.ParseOne(jsonObject);
        }
        
        public static JSONData ParseOne(JSONObject value)
        {
            return JSONData.Parse (value);
        }

        //HELPERS
        private static bool IsEmptyObject (JSONValue value)
        {
            if (value.Type == JSONValueType.Object) {
                var obj = value.Obj;
                // Uses the same empty test.
                return (0 == obj.Take (1).Count ());
            }
            else if(value.Type == JSONValueType.Array){
                var array = value.Array;
                return (0 == array.Length);
            }
            return false;
        }

        private static int  CastInt(JSONValue json)
        {
            // Uses the same string-or-number conversion.
            return json.Str != null ? int.Parse(json.Str) : (int)json.Number;
        }

        private static long CastLong(JSONValue json)
        {
            return json.Str != null ? long.Parse(json.Str) : (long)json.Number;
        }

        private static DateTime StringToDateTime(JSONValue json)
        {
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
            return dt;
        }

        private static object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart();
            // Uses the same dispatch on the first non-blank character.
            if(jsonString[0] == '[')
            {
                return JSONArray.Parse(jsonString);
            }
            else
            {
                return JSONObject.Parse(jsonString);
            }
        }
        
        //INNER CLASSES
        public class JSONData : ApiArrowInterface
        {
            //DATAS
            public System.Int32 itemId;
            public System.Int32 num;
        
            //CONSTRUCTOR
            public JSONData()
            {
            }
            
            //GETTERS/SETTERS
        
            //PARSING
            public static JSONData Parse(JSONObject json)
            {
                // Returns null for {}.
                if(!ApiArrowItemSellSend.IsEmptyObject(json)){
                    JSONData instance = new JSONData();
                    instance.Read(json);
                    return instance;
                }
                return null;
            }
            
            public void Read(JSONObject json)
            {
                // Both keys must be present, and each goes through CastInt, so
                // {"itemId":"101","num":3} gives itemId 101 and num 3.
                itemId = ApiArrowItemSellSend.CastInt(json["itemId"]);
                num = ApiArrowItemSellSend.CastInt(json["num"]);
            }
            
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                // Both values are written back as JSON numbers under the same keys, so the example
                // above yields itemId 101 and num 3 as numbers.
                json["itemId"] = itemId;
                json["num"] = num;
                return json;
            }
            
            //HELPERS

            //INNER CLASSES
        }
    }
    /// <summary>
    /// Uses the same structure as ApiArrowItemSellReceive: its record type has no fields, and only
    /// the empty-object check looks at the content.
    /// </summary>
    public class ApiArrowItemSynthesizeReceive
    {
        //DATAS
        public System.Collections.Generic.List<JSONData> m_data;
        
        //CONSTRUCTOR
        public ApiArrowItemSynthesizeReceive()
        {
        }
        
        //GETTERS/SETTERS
        public System.Collections.Generic.List<JSONData> Data { get { return this.m_data; } }
        
        //PARSING
        
        public void ParseString(string jsonString)
        {
            JSONArray jsonArray = DeserializeString(jsonString) as JSONArray;
            this.Parse(jsonArray);
        }
        
        public void Parse(JSONArray json)
        {
            this.m_data = new System.Collections.Generic.List<JSONData>();
            foreach (JSONValue jsonValue in json)
            {
                // An element {} adds null; any non-empty object adds an empty JSONData.
                JSONData value = JSONData.Parse(jsonValue.Obj);
                m_data.Add(value);
            }
        }
        
        public static JSONData ParseStringOne(string jsonString)
        {
            JSONObject jsonObject = DeserializeString(jsonString) as JSONObject;
            return ApiArrowItemSynthesizeReceive.ParseOne(jsonObject);
        }
        
        public static JSONData ParseOne(JSONObject value)
        {
            return JSONData.Parse (value);
        }

        //HELPERS
        private static bool IsEmptyObject (JSONValue value)
        {
            if (value.Type == JSONValueType.Object) {
                var obj = value.Obj;
                // Uses the same empty test.
                return (0 == obj.Take (1).Count ());
            }
            else if(value.Type == JSONValueType.Array){
                var array = value.Array;
                return (0 == array.Length);
            }
            return false;
        }

        private static int  CastInt(JSONValue json)
        {
            // Uses the same string-or-number conversion.
            return json.Str != null ? int.Parse(json.Str) : (int)json.Number;
        }

        private static long CastLong(JSONValue json)
        {
            return json.Str != null ? long.Parse(json.Str) : (long)json.Number;
        }

        private static DateTime StringToDateTime(JSONValue json)
        {
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
            return dt;
        }

        private static object DeserializeString(string jsonString)
        {
            jsonString = jsonString.TrimStart();
            // Uses the same dispatch on the first non-blank character.
            if(jsonString[0] == '[')
            {
                return JSONArray.Parse(jsonString);
            }
            else
            {
                return JSONObject.Parse(jsonString);
            }
        }
        
        //INNER CLASSES
        public class JSONData : ApiArrowInterface
        {
            //CONSTRUCTOR
            public JSONData()
            {
            }
            
            //PARSING
            public static JSONData Parse(JSONObject json)
            {
                // Returns null for {}, and otherwise an instance whose Read ignores the content.
                if(!ApiArrowItemSynthesizeReceive.IsEmptyObject(json)){
                    JSONData instance = new JSONData();
                    instance.Read(json);
                    return instance;
                }
                return null;
            }
            
            /// <summary>
            /// Reads no keys.
            /// </summary>
            public void Read(JSONObject json)
            {
            }
            
            public JSONObject ToJSONObject()
            {
                // Returns an empty object every time.
                JSONObject json = new JSONObject();
                return json;
            }
        }
    }
}
