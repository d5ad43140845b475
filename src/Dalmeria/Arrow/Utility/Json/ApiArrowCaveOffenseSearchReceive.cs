/*
 * Converts JSON text for a cave offense search result into typed objects and back.
 * DeserializeString picks array or object parsing from the first non-space character. ParseString
 * fills Data from an array of records, while ParseStringOne returns one record from a single
 * object. Each record's Read takes six integers and three arrays, building every element with its
 * nested class's Parse. Defense users carry their own unit array, so parsing goes two levels deep,
 * and ToJSONObject rebuilds the same key layout. Shared static helpers accept numbers or numeric
 * strings and turn empty objects into null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;


namespace Dalmeria.Arrow.Utility.Json
{
    /// <summary>
    /// Holds the parsed list in m_data, which stays null until Parse or ParseString runs; the
    /// nested classes model one result object and its inner arrays.
    /// </summary>
    public class ApiArrowCaveOffenseSearchReceive
    {
        public List<ApiArrowCaveOffenseSearchReceive.JSONData> m_data;
        public List<ApiArrowCaveOffenseSearchReceive.JSONData> Data
        {
            get { return m_data; }
        }

        /// <summary>
        /// Expects text whose first non-space character is '['; text starting with '{' makes
        /// DeserializeString return a JSONObject, and the cast to JSONArray then throws
        /// InvalidCastException.
        /// </summary>
        public void ParseString(string jsonString)
        {
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            this.Parse(json);
        }

        public void Parse(JSONArray json)
        {
            // A new list replaces any earlier one on each call, so data from a previous parse is
            // dropped rather than merged. Entries keep the array's order, and an element that is
            // an empty object adds null, so a completed parse leaves one entry per array element.
            this.m_data = new List<ApiArrowCaveOffenseSearchReceive.JSONData>();
            foreach (var item in json)
            {
                var data = ApiArrowCaveOffenseSearchReceive.JSONData.Parse(item.Obj);
                this.m_data.Add(data);
            }
        }

        /// <summary>
        /// Single-record counterpart of ParseString: the text must start with '{', otherwise the
        /// cast to JSONObject throws InvalidCastException, and an empty object yields null.
        /// </summary>
        public static ApiArrowCaveOffenseSearchReceive.JSONData ParseStringOne(string jsonString)
        {
            JSONObject json = (JSONObject)DeserializeString(jsonString);
            return ParseOne(json);
        }

        public static ApiArrowCaveOffenseSearchReceive.JSONData ParseOne(JSONObject value)
        {
            var data = ApiArrowCaveOffenseSearchReceive.JSONData.Parse(value);
            return data;
        }

        /// <summary>
        /// One search result: six integer values plus the defenseUsers, userUnits and lastUnits
        /// arrays, each element parsed by its own nested class.
        /// </summary>
        public class JSONData: ApiArrowInterface
        {
            public int refreshMoney;
            public int staminaCave;
            public int offenseCostStamina;
            public int rewardExpItemNum;
            public int rewardMoneyNum;
            public int rewardFlag;
            public List<ApiArrowCaveOffenseSearchReceive.JSONDataDefenseUsers> defenseUsers;
            public List<ApiArrowCaveOffenseSearchReceive.JSONDataUserUnits> userUnits;
            public List<ApiArrowCaveOffenseSearchReceive.JSONDataLastUnits> lastUnits;
            
            public static ApiArrowCaveOffenseSearchReceive.JSONData Parse(JSONObject json)
            {
                // An object with no keys stands for no data and returns null instead of a record
                // with zeroed fields.
                if(!IsEmptyObject(json))
                {
                    var data = new ApiArrowCaveOffenseSearchReceive.JSONData();
                    data.Read(json);
                    return data;
                }
                return null;
            }

            public void Read(JSONObject json)
            {
                this.refreshMoney = CastInt(json["refreshMoney"]);
                this.staminaCave = CastInt(json["staminaCave"]);
                this.offenseCostStamina = CastInt(json["offenseCostStamina"]);
                this.rewardExpItemNum = CastInt(json["rewardExpItemNum"]);
                this.rewardMoneyNum = CastInt(json["rewardMoneyNum"]);
                this.rewardFlag = CastInt(json["rewardFlag"]);
                // Each list is rebuilt from scratch, so calling Read twice on one instance
                // replaces rather than appends; an empty array gives an empty list, while an empty
                // object inside it adds a null entry.
                this.defenseUsers = new List<ApiArrowCaveOffenseSearchReceive.JSONDataDefenseUsers>();
                foreach(var item in json["defenseUsers"].Array)
                {
                	this.defenseUsers.Add(ApiArrowCaveOffenseSearchReceive.JSONDataDefenseUsers.Parse(item.Obj));
                }
                this.userUnits = new List<ApiArrowCaveOffenseSearchReceive.JSONDataUserUnits>();
                foreach(var item in json["userUnits"].Array)
                {
                	this.userUnits.Add(ApiArrowCaveOffenseSearchReceive.JSONDataUserUnits.Parse(item.Obj));
                }
                this.lastUnits = new List<ApiArrowCaveOffenseSearchReceive.JSONDataLastUnits>();
                foreach(var item in json["lastUnits"].Array)
                {
                	this.lastUnits.Add(ApiArrowCaveOffenseSearchReceive.JSONDataLastUnits.Parse(item.Obj));
                }
            }

            public JSONObject ToJSONObject()
            {
                // Writes the same keys Read consumes, so Read(ToJSONObject()) reproduces the
                // values; each list field must be non-null, which Read ensures but a newly
                // constructed instance does not, since foreach over null throws
                // NullReferenceException.
                JSONObject json = new JSONObject();
                json["refreshMoney"] = this.refreshMoney;
                json["staminaCave"] = this.staminaCave;
                json["offenseCostStamina"] = this.offenseCostStamina;
                json["rewardExpItemNum"] = this.rewardExpItemNum;
                json["rewardMoneyNum"] = this.rewardMoneyNum;
                json["rewardFlag"] = this.rewardFlag;
                // The empty array is stored first and then fetched back through the key, so each
                // element's object is appended to that stored array.
                json["defenseUsers"] = new JSONArray();
                foreach(var item in this.defenseUsers)
                {
                      json["defenseUsers"].Array.Add(item.ToJSONObject());
                }
                json["userUnits"] = new JSONArray();
                foreach(var item in this.userUnits)
                {
                      json["userUnits"].Array.Add(item.ToJSONObject());
                }
                json["lastUnits"] = new JSONArray();
                foreach(var item in this.lastUnits)
                {
                      json["lastUnits"].Array.Add(item.ToJSONObject());
                }
                return json;
            }
        }

        /// <summary>
        /// An opponent entry: battleId is read as long, name as the raw string, and defenseUnits
        /// holds that opponent's units, giving the second level of nesting.
        /// </summary>
        public class JSONDataDefenseUsers: ApiArrowInterface
        {
            public long battleId;
            public int avatar;
            public int level;
            public string name;
            public int power;
            public List<ApiArrowCaveOffenseSearchReceive.JSONDataDefenseUsersDefenseUnits> defenseUnits;
            
            public static ApiArrowCaveOffenseSearchReceive.JSONDataDefenseUsers Parse(JSONObject json)
            {
                if(!IsEmptyObject(json))
                {
                    var data = new ApiArrowCaveOffenseSearchReceive.JSONDataDefenseUsers();
                    data.Read(json);
                    return data;
                }
                return null;
            }

            public void Read(JSONObject json)
            {
                this.battleId = CastLong(json["battleId"]);
                this.avatar = CastInt(json["avatar"]);
                this.level = CastInt(json["level"]);
                // Str is taken as is, with no numeric conversion, unlike the other fields.
                this.name = json["name"].Str;
                this.power = CastInt(json["power"]);
                this.defenseUnits = new List<ApiArrowCaveOffenseSearchReceive.JSONDataDefenseUsersDefenseUnits>();
                foreach(var item in json["defenseUnits"].Array)
                {
                	this.defenseUnits.Add(ApiArrowCaveOffenseSearchReceive.JSONDataDefenseUsersDefenseUnits.Parse(item.Obj));
                }
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["battleId"] = this.battleId;
                json["avatar"] = this.avatar;
                json["level"] = this.level;
                json["name"] = this.name;
                json["power"] = this.power;
                json["defenseUnits"] = new JSONArray();
                foreach(var item in this.defenseUnits)
                {
                      json["defenseUnits"].Array.Add(item.ToJSONObject());
                }
                return json;
            }
        }

        /// <summary>
        /// Leaf type for one defending unit: nine integers and no nested arrays.
        /// </summary>
        public class JSONDataDefenseUsersDefenseUnits: ApiArrowInterface
        {
            public int id;
            public int level;
            public int evolveLv;
            public int promoteLv;
            public int orderNo;
            public int hitPointRate;
            public int skillPoint;
            public int recoverNum;
            public int battlePower;
            
            public static ApiArrowCaveOffenseSearchReceive.JSONDataDefenseUsersDefenseUnits Parse(JSONObject json)
            {
                if(!IsEmptyObject(json))
                {
                    var data = new ApiArrowCaveOffenseSearchReceive.JSONDataDefenseUsersDefenseUnits();
                    data.Read(json);
                    return data;
                }
                return null;
            }

            public void Read(JSONObject json)
            {
                this.id = CastInt(json["id"]);
                this.level = CastInt(json["level"]);
                this.evolveLv = CastInt(json["evolveLv"]);
                this.promoteLv = CastInt(json["promoteLv"]);
                this.orderNo = CastInt(json["orderNo"]);
                this.hitPointRate = CastInt(json["hitPointRate"]);
                this.skillPoint = CastInt(json["skillPoint"]);
                this.recoverNum = CastInt(json["recoverNum"]);
                this.battlePower = CastInt(json["battlePower"]);
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = this.id;
                json["level"] = this.level;
                json["evolveLv"] = this.evolveLv;
                json["promoteLv"] = this.promoteLv;
                json["orderNo"] = this.orderNo;
                json["hitPointRate"] = this.hitPointRate;
                json["skillPoint"] = this.skillPoint;
                json["recoverNum"] = this.recoverNum;
                json["battlePower"] = this.battlePower;
                return json;
            }
        }

        /// <summary>
        /// Leaf type with six integers, read and written under the same keys.
        /// </summary>
        public class JSONDataUserUnits: ApiArrowInterface
        {
            public int id;
            public int hitPointRate;
            public int skillPoint;
            public int recoverNum;
            public int battlePower;
            public int state;
            
            public static ApiArrowCaveOffenseSearchReceive.JSONDataUserUnits Parse(JSONObject json)
            {
                if(!IsEmptyObject(json))
                {
                    var data = new ApiArrowCaveOffenseSearchReceive.JSONDataUserUnits();
                    data.Read(json);
                    return data;
                }
                return null;
            }

            public void Read(JSONObject json)
            {
                this.id = CastInt(json["id"]);
                this.hitPointRate = CastInt(json["hitPointRate"]);
                this.skillPoint = CastInt(json["skillPoint"]);
                this.recoverNum = CastInt(json["recoverNum"]);
                this.battlePower = CastInt(json["battlePower"]);
                this.state = CastInt(json["state"]);
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = this.id;
                json["hitPointRate"] = this.hitPointRate;
                json["skillPoint"] = this.skillPoint;
                json["recoverNum"] = this.recoverNum;
                json["battlePower"] = this.battlePower;
                json["state"] = this.state;
                return json;
            }
        }

        /// <summary>
        /// Leaf type whose eUserId goes through CastLong rather than CastInt, so a string value
        /// keeps the full long range.
        /// </summary>
        public class JSONDataLastUnits: ApiArrowInterface
        {
            public int id;
            public long eUserId;
            public int eWorld;
            
            public static ApiArrowCaveOffenseSearchReceive.JSONDataLastUnits Parse(JSONObject json)
            {
                if(!IsEmptyObject(json))
                {
                    var data = new ApiArrowCaveOffenseSearchReceive.JSONDataLastUnits();
                    data.Read(json);
                    return data;
                }
                return null;
            }

            public void Read(JSONObject json)
            {
                this.id = CastInt(json["id"]);
                this.eUserId = CastLong(json["eUserId"]);
                this.eWorld = CastInt(json["eWorld"]);
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = this.id;
                json["eUserId"] = this.eUserId;
                json["eWorld"] = this.eWorld;
                return json;
            }
        }

        /// <summary>
        /// Returns true for an object with no key/value pairs or an array of length zero; any other
        /// value type counts as non-empty. Take(1) stops after the first pair, so a large object is
        /// not enumerated in full.
        /// </summary>
        private static bool IsEmptyObject(JSONValue value)
        {
            if(value.Type == JSONValueType.Object)
            {
                var obj = value.Obj;
                return 0 == obj.Take(1).Count();
            }
            if(value.Type == JSONValueType.Array)
            {
                var obj = value.Array;
                return 0 == obj.Length;
            }
            return false;
        }

        /// <summary>
        /// Numbers may arrive either as JSON numbers or as numeric strings. A non-null Str is
        /// parsed with int.Parse, so "42" gives 42 and a non-numeric string throws FormatException;
        /// otherwise Number, a double, is cast, which truncates toward zero, so 3.9 gives 3.
        /// </summary>
        private static int CastInt(JSONValue json)
        {
            //文字列 to 数値　に対応するため
            var temp = json;
            return (temp.Str == null) ? (int)temp.Number : int.Parse(temp.Str);
        }
    
        /// <summary>
        /// Same rule as CastInt at long width. A JSON number passes through a double, so only
        /// integers up to 2^53 in magnitude come through exactly; the string form is parsed
        /// directly and covers the whole long range.
        /// </summary>
        private static long CastLong(JSONValue json)
        {
            //文字列 to 数値　に対応するため
            var temp = json;
            return (temp.Str == null) ? (long)temp.Number : long.Parse(temp.Str);
        }
    
        /// <summary>
        /// Treats the value as whole seconds after the epoch built on the first line, read through
        /// CastLong so a number or a numeric string both work; 86400 gives one day past that
        /// origin, and AddSeconds keeps the Utc kind despite the variable name.
        /// </summary>
        private static System.DateTime StringToDateTime(JSONValue json)
        {
            var origin = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            var local = origin.AddSeconds(CastLong(json));
            return local;
        }

        /// <summary>
        /// Chooses the parser by the first character after leading whitespace: '[' means an array,
        /// and anything else is handed to JSONObject.Parse. An empty or whitespace-only string
        /// makes jsonString[0] throw IndexOutOfRangeException.
        /// </summary>
        private static object DeserializeString(string jsonString)
        {
            //[ {}, {}, {}....]か{}で始まっていることが多いので判別しとく
            jsonString = jsonString.TrimStart();
            if(jsonString[0] == '[')
            {
                JSONArray json = JSONArray.Parse(jsonString);
                return json;
            }
            else
            {
                JSONObject json = JSONObject.Parse(jsonString);
                return json;                
            }
        }
    }
}
