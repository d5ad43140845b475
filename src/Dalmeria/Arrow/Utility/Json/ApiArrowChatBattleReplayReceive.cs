/*
 * Turns the JSON of a battle replay list into typed objects and back. Text comes in through
 * ParseString, which takes a top-level array and fills Data, or through ParseStringOne, which
 * takes a single object and returns it. DeserializeString picks the array or object parser from
 * the first non-blank character. Each nested type's static Parse returns null for an empty object
 * and otherwise calls Read, which goes down through replayList, then battleUnits and wavesPvp,
 * then skillParams, converting numbers with CastInt or CastLong. ToJSONObject walks the same tree
 * the other way and writes each null child as an empty object, so a parsed {} comes back as {}.
 */
namespace Dalmeria.Arrow.Utility.Json {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Boomlagoon.JSON;

    // Rootクラス
    public class ApiArrowChatBattleReplayReceive {


        /// <summary>
        /// Holds the result of the last Parse call. It is null until Parse runs, and each call
        /// replaces it with a new list.
        /// </summary>
        public List<JSONData> m_data;

        public List<JSONData> Data { get { return m_data; } }

        /// <summary>
        /// Expects text whose first non-blank character is '[', because the parsed result is cast
        /// to JSONArray; text for a single object goes through ParseStringOne.
        /// </summary>
        public void ParseString(string jsonString) {
            // object型に変換するためにいったん、JSONArray型に変換
            var json = (JSONArray)DeserializeString(jsonString);
            Parse(json);
        }

        /// <summary>
        /// Keeps one entry per array element, in order, including a null for each empty object, so
        /// Data.Count equals the array length. Each element is read through .Obj, so every element
        /// is expected to be an object.
        /// </summary>
        public void Parse(JSONArray json) {
            // Rootクラスを初期化
            m_data = new List<JSONData>();

            foreach (var json_data in json) {
                var s1 = JSONData.Parse(json_data.Obj);
                m_data.Add(s1);
            }
        }

        /// <summary>
        /// Returns null when the text is an empty object, since JSONData.Parse makes that choice.
        /// </summary>
        public static JSONData ParseStringOne(string jsonString) {
            // object型に変換するためにいったん、JSONObject型に変換
            var json = (JSONObject)DeserializeString(jsonString);
            return ParseOne(json);
        }

        /// <summary>
        /// Gives callers that already hold a parsed JSONObject the same result as ParseStringOne,
        /// null for an empty object.
        /// </summary>
        public static JSONData ParseOne(JSONObject value) {
            var s1 = JSONData.Parse(value);

            return s1;
        }

        // EmptyObjectかどうか
        static private bool IsEmptyObject( JSONValue value ) {
            // An object counts as empty when enumerating it yields no pair; Take(1) stops after
            // the first pair instead of counting them all. An array counts as empty at length
            // zero. Any other value type, such as a string or number, is never treated as empty.
            if( value.Type == JSONValueType.Object ) {
                var json = value.Obj;
                return 0 == json.Take( 1 ).Count();
            } else if( value.Type == JSONValueType.Array ) {
                var json = value.Array;
                return 0 == json.Length;
            }
            return false;
        }

        static private int CastInt( JSONValue json ) {
            // A value with no string form is read as a JSON number, and the cast truncates it
            // toward zero, so 3.9 gives 3. A numeric string such as "42" goes through int.Parse,
            // which throws FormatException for text such as "abc".
            if( json.Str == null ) {
                return (int)json.Number;
            }
            return int.Parse( json.Str );
        }
        // long型に変換
        static private long CastLong( JSONValue json ) {
            // Follows the same rule as CastInt but for 64-bit values. A JSON number arrives as a
            // double, which holds integers exactly only up to 2^53, so larger ids keep every digit
            // only when they are sent as strings and read by long.Parse.
            if( json.Str == null ) {
                return (long)json.Number;
            }
            return long.Parse( json.Str );
        }
        static private DateTime StringToDateTime( JSONValue json ) {
            // Reads the value as whole seconds since the Unix epoch and returns a UTC DateTime;
            // 86400 gives midnight one day after the epoch.
            return new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc ).AddSeconds(CastLong( json ));
        }

        private static object DeserializeString( string jsonString ) {
            // Dropping leading whitespace lets a payload such as "  [1]" still reach the array
            // parser. An empty or all-blank string makes the index below throw
            // IndexOutOfRangeException.
            jsonString = jsonString.TrimStart();
            if( jsonString[0] == '[' ) {
                return JSONArray.Parse( jsonString );
            } else {
                return JSONObject.Parse( jsonString );
            }
        }



        /// <summary>
        /// 受信データ
        /// </summary>
        public class JSONData : ApiArrowInterface {
            /// <summary>
            /// Holds a null wherever the source array held an empty object.
            /// </summary>
            public List<JSONDataReplayList> replayList;

            public static JSONData Parse(JSONObject json) {
                // An empty object gives null rather than an instance with an empty list, and Parse
                // on the root stores that null in Data as it is.
                if (false == IsEmptyObject(json)) {
                    var data = new JSONData();
                    data.Read(json);
                    return data;
                }
                return null;
            }

            public void Read(JSONObject json) {
                // Replaces any list from an earlier Read, so reading twice does not append. Each
                // replayList element goes through JSONDataReplayList.Parse, which returns null for
                // {}, so positions match the source array.
                this.replayList = new List<JSONDataReplayList>();
                foreach (var list in json["replayList"].Array) {
                    this.replayList.Add( JSONDataReplayList.Parse( list.Obj ) );
                }
                
            }

            // JSONに変換
            public JSONObject ToJSONObject() {
                var json = new JSONObject();
                json["replayList"] = new JSONArray( );
                // Items are appended through the value stored under replayList, so they land in
                // the returned object. A null entry becomes {}, which JSONDataReplayList.Parse
                // turns back into null on the next read.
                foreach (var data in this.replayList) {
                    json["replayList"].Array.Add( data != null ? data.ToJSONObject() : new JSONObject() );
                }
                return json;
            }

        }
        /// <summary>
        /// 受信データ/replayList
        /// </summary>
        public class JSONDataReplayList : ApiArrowInterface {
            public int attack;
            public int played;
            /// <summary>
            /// Read through CastLong, so either a JSON number or a numeric string is accepted.
            /// </summary>
            public long enemyUserId;
            /// <summary>
            /// Taken directly from Str, as are name and attackName, so it is null when the JSON
            /// value is not a string.
            /// </summary>
            public string transactionId;
            public int battleStartTime;
            public List<JSONDataReplayListBattleUnits> battleUnits;
            public List<JSONDataReplayListWavesPvp> wavesPvp;
            public string name;
            public int icon;
            public int level;
            public int rank;
            public int rankChange;
            public int power;
            public int seed;
            public int win;
            public string attackName;
            public int attackIcon;
            public int attackLevel;
            public int attackRank;
            public int attackRankChange;

            public static JSONDataReplayList Parse(JSONObject json) {
                if (false == IsEmptyObject(json)) {
                    var data = new JSONDataReplayList();
                    data.Read(json);
                    return data;
                }
                return null;
            }

            public void Read(JSONObject json) {
                // Every key is required. Each numeric key goes through CastInt or CastLong, which
                // accept either a number or a numeric string.
                this.attack = CastInt(json["attack"]);
                this.played = CastInt(json["played"]);
                this.enemyUserId = CastLong(json["enemyUserId"]);
                this.transactionId = json["transactionId"].Str;
                this.battleStartTime = CastInt(json["battleStartTime"]);
                this.battleUnits = new List<JSONDataReplayListBattleUnits>();
                // Each battleUnits element is parsed on its own, and an empty object becomes a
                // null entry, so the list keeps the same length as the array.
                foreach (var list in json["battleUnits"].Array) {
                    this.battleUnits.Add( JSONDataReplayListBattleUnits.Parse( list.Obj ) );
                }
                
                this.wavesPvp = new List<JSONDataReplayListWavesPvp>();
                // wavesPvp elements share the battleUnits layout but are parsed into their own
                // type, JSONDataReplayListWavesPvp, which has its own skillParams type.
                foreach (var list in json["wavesPvp"].Array) {
                    this.wavesPvp.Add( JSONDataReplayListWavesPvp.Parse( list.Obj ) );
                }
                
                // name, icon, level, rank and rankChange are read first and the attack-prefixed
                // set after them; strings come from Str and numbers go through CastInt.
                this.name = json["name"].Str;
                this.icon = CastInt(json["icon"]);
                this.level = CastInt(json["level"]);
                this.rank = CastInt(json["rank"]);
                this.rankChange = CastInt(json["rankChange"]);
                this.power = CastInt(json["power"]);
                this.seed = CastInt(json["seed"]);
                this.win = CastInt(json["win"]);
                this.attackName = json["attackName"].Str;
                this.attackIcon = CastInt(json["attackIcon"]);
                this.attackLevel = CastInt(json["attackLevel"]);
                this.attackRank = CastInt(json["attackRank"]);
                this.attackRankChange = CastInt(json["attackRankChange"]);
                
            }

            // JSONに変換
            public JSONObject ToJSONObject() {
                var json = new JSONObject();
                // Numbers are written back as JSON numbers even when they arrived as numeric
                // strings, so "5" is read as 5 and written as 5.
                json["attack"] = this.attack;
                json["played"] = this.played;
                json["enemyUserId"] = this.enemyUserId;
                json["transactionId"] = this.transactionId;
                json["battleStartTime"] = this.battleStartTime;
                json["battleUnits"] = new JSONArray( );
                foreach (var data in this.battleUnits) {
                    // A null unit is written as {} so the array keeps its length, and the next
                    // Parse restores the null at the same index.
                    json["battleUnits"].Array.Add( data != null ? data.ToJSONObject() : new JSONObject() );
                }
                
                json["wavesPvp"] = new JSONArray( );
                foreach (var data in this.wavesPvp) {
                    // Null waves follow the same {} rule as battleUnits.
                    json["wavesPvp"].Array.Add( data != null ? data.ToJSONObject() : new JSONObject() );
                }
                
                json["name"] = this.name;
                json["icon"] = this.icon;
                json["level"] = this.level;
                json["rank"] = this.rank;
                json["rankChange"] = this.rankChange;
                json["power"] = this.power;
                json["seed"] = this.seed;
                json["win"] = this.win;
                json["attackName"] = this.attackName;
                json["attackIcon"] = this.attackIcon;
                json["attackLevel"] = this.attackLevel;
                json["attackRank"] = this.attackRank;
                json["attackRankChange"] = this.attackRankChange;
                return json;
            }

        }
        /// <summary>
        /// 受信データ/replayList/battleUnits
        /// </summary>
        public class JSONDataReplayListBattleUnits : ApiArrowInterface {
            public int id;
            public int level;
            public int evolveLv;
            public int promoteLv;
            public int orderNo;
            /// <summary>
            /// Read fills this with one int per grownParams element, each through CastInt.
            /// </summary>
            public List<int> grownParams;
            /// <summary>
            /// Null when the source skillParams was an empty object.
            /// </summary>
            public JSONDataReplayListBattleUnitsSkillParams skillParams;
            public int death;
            public int damage;

            public static JSONDataReplayListBattleUnits Parse(JSONObject json) {
                if (false == IsEmptyObject(json)) {
                    var data = new JSONDataReplayListBattleUnits();
                    data.Read(json);
                    return data;
                }
                return null;
            }

            public void Read(JSONObject json) {
                // skillParams must be an object, because its .Obj is passed straight to the nested
                // Parse.
                this.id = CastInt(json["id"]);
                this.level = CastInt(json["level"]);
                this.evolveLv = CastInt(json["evolveLv"]);
                this.promoteLv = CastInt(json["promoteLv"]);
                this.orderNo = CastInt(json["orderNo"]);
                this.grownParams = new List<int>();
                foreach (var list in json["grownParams"].Array) {
                    this.grownParams.Add(CastInt(list)); 
                }
                
                // An empty skillParams object gives null here, and ToJSONObject later writes that
                // back as {}.
                this.skillParams = JSONDataReplayListBattleUnitsSkillParams.Parse( json["skillParams"].Obj );
                this.death = CastInt(json["death"]);
                this.damage = CastInt(json["damage"]);
                
            }

            // JSONに変換
            public JSONObject ToJSONObject() {
                var json = new JSONObject();
                json["id"] = this.id;
                json["level"] = this.level;
                json["evolveLv"] = this.evolveLv;
                json["promoteLv"] = this.promoteLv;
                json["orderNo"] = this.orderNo;
                json["grownParams"] = new JSONArray( );
                foreach (var data in this.grownParams) {
                    // Ints are added as JSON numbers; since they came through CastInt, numeric
                    // strings in the input come out as numbers.
                    json["grownParams"].Array.Add(data); 
                }
                
                // A null skillParams, left by Read for an empty skillParams object, is written
                // back as an empty object.
                json["skillParams"] = this.skillParams != null ? this.skillParams.ToJSONObject() : new JSONObject();
                json["death"] = this.death;
                json["damage"] = this.damage;
                return json;
            }

        }
        /// <summary>
        /// 受信データ/replayList/battleUnits/skillParams
        /// </summary>
        public class JSONDataReplayListBattleUnitsSkillParams : ApiArrowInterface {
            /// <summary>
            /// Each list holds the ints from the array under the same key, in source order.
            /// </summary>
            public List<int> attack;
            public List<int> active;
            public List<int> passive0001;
            public List<int> passive0002;
            public List<int> passive0003;

            public static JSONDataReplayListBattleUnitsSkillParams Parse(JSONObject json) {
                if (false == IsEmptyObject(json)) {
                    var data = new JSONDataReplayListBattleUnitsSkillParams();
                    data.Read(json);
                    return data;
                }
                return null;
            }

            public void Read(JSONObject json) {
                // All five keys are required arrays, and each element goes through CastInt. An
                // empty array gives an empty list, not null; only an empty skillParams object as a
                // whole becomes null through Parse.
                this.attack = new List<int>();
                foreach (var list in json["attack"].Array) {
                    this.attack.Add(CastInt(list)); 
                }
                
                this.active = new List<int>();
                foreach (var list in json["active"].Array) {
                    this.active.Add(CastInt(list)); 
                }
                
                this.passive0001 = new List<int>();
                foreach (var list in json["passive0001"].Array) {
                    this.passive0001.Add(CastInt(list)); 
                }
                
                this.passive0002 = new List<int>();
                foreach (var list in json["passive0002"].Array) {
                    this.passive0002.Add(CastInt(list)); 
                }
                
                this.passive0003 = new List<int>();
                foreach (var list in json["passive0003"].Array) {
                    this.passive0003.Add(CastInt(list)); 
                }
                
            }

            // JSONに変換
            public JSONObject ToJSONObject() {
                var json = new JSONObject();
                // Arrays are written in the key order Read uses, copied element by element; an
                // empty list becomes [].
                json["attack"] = new JSONArray( );
                foreach (var data in this.attack) {
                    json["attack"].Array.Add(data); 
                }
                
                json["active"] = new JSONArray( );
                foreach (var data in this.active) {
                    json["active"].Array.Add(data); 
                }
                
                json["passive0001"] = new JSONArray( );
                foreach (var data in this.passive0001) {
                    json["passive0001"].Array.Add(data); 
                }
                
                json["passive0002"] = new JSONArray( );
                foreach (var data in this.passive0002) {
                    json["passive0002"].Array.Add(data); 
                }
                
                json["passive0003"] = new JSONArray( );
                foreach (var data in this.passive0003) {
                    json["passive0003"].Array.Add(data); 
                }
                
                return json;
            }

        }
        /// <summary>
        /// 受信データ/replayList/wavesPvp
        /// </summary>
        public class JSONDataReplayListWavesPvp : ApiArrowInterface {
            /// <summary>
            /// Has the same fields as JSONDataReplayListBattleUnits but is a separate type with its
            /// own skillParams type.
            /// </summary>
            public int id;
            public int level;
            public int evolveLv;
            public int promoteLv;
            public int orderNo;
            public List<int> grownParams;
            public JSONDataReplayListWavesPvpSkillParams skillParams;
            public int death;
            public int damage;

            public static JSONDataReplayListWavesPvp Parse(JSONObject json) {
                if (false == IsEmptyObject(json)) {
                    var data = new JSONDataReplayListWavesPvp();
                    data.Read(json);
                    return data;
                }
                return null;
            }

            public void Read(JSONObject json) {
                this.id = CastInt(json["id"]);
                this.level = CastInt(json["level"]);
                this.evolveLv = CastInt(json["evolveLv"]);
                this.promoteLv = CastInt(json["promoteLv"]);
                this.orderNo = CastInt(json["orderNo"]);
                this.grownParams = new List<int>();
                foreach (var list in json["grownParams"].Array) {
                    this.grownParams.Add(CastInt(list)); 
                }
                
                // Follows the battleUnits rule: an empty skillParams object becomes null here.
                this.skillParams = JSONDataReplayListWavesPvpSkillParams.Parse( json["skillParams"].Obj );
                this.death = CastInt(json["death"]);
                this.damage = CastInt(json["damage"]);
                
            }

            // JSONに変換
            public JSONObject ToJSONObject() {
                var json = new JSONObject();
                json["id"] = this.id;
                json["level"] = this.level;
                json["evolveLv"] = this.evolveLv;
                json["promoteLv"] = this.promoteLv;
                json["orderNo"] = this.orderNo;
                json["grownParams"] = new JSONArray( );
                foreach (var data in this.grownParams) {
                    json["grownParams"].Array.Add(data); 
                }
                
                // A null skillParams is written as an empty object, as in
                // JSONDataReplayListBattleUnits.ToJSONObject.
                json["skillParams"] = this.skillParams != null ? this.skillParams.ToJSONObject() : new JSONObject();
                json["death"] = this.death;
                json["damage"] = this.damage;
                return json;
            }

        }
        /// <summary>
        /// 受信データ/replayList/wavesPvp/skillParams
        /// </summary>
        public class JSONDataReplayListWavesPvpSkillParams : ApiArrowInterface {
            /// <summary>
            /// Holds the same five int lists as the battleUnits skill type.
            /// </summary>
            public List<int> attack;
            public List<int> active;
            public List<int> passive0001;
            public List<int> passive0002;
            public List<int> passive0003;

            public static JSONDataReplayListWavesPvpSkillParams Parse(JSONObject json) {
                if (false == IsEmptyObject(json)) {
                    var data = new JSONDataReplayListWavesPvpSkillParams();
                    data.Read(json);
                    return data;
                }
                return null;
            }

            public void Read(JSONObject json) {
                // Every key must be present as an array, and each Read rebuilds the lists.
                this.attack = new List<int>();
                foreach (var list in json["attack"].Array) {
                    this.attack.Add(CastInt(list)); 
                }
                
                this.active = new List<int>();
                foreach (var list in json["active"].Array) {
                    this.active.Add(CastInt(list)); 
                }
                
                this.passive0001 = new List<int>();
                foreach (var list in json["passive0001"].Array) {
                    this.passive0001.Add(CastInt(list)); 
                }
                
                this.passive0002 = new List<int>();
                foreach (var list in json["passive0002"].Array) {
                    this.passive0002.Add(CastInt(list)); 
                }
                
                this.passive0003 = new List<int>();
                foreach (var list in json["passive0003"].Array) {
                    this.passive0003.Add(CastInt(list)); 
                }
                
            }

            // JSONに変換
            public JSONObject ToJSONObject() {
                var json = new JSONObject();
                // Written in Read's key order so the output object mirrors what was read.
                json["attack"] = new JSONArray( );
                foreach (var data in this.attack) {
                    json["attack"].Array.Add(data); 
                }
                
                json["active"] = new JSONArray( );
                foreach (var data in this.active) {
                    json["active"].Array.Add(data); 
                }
                
                json["passive0001"] = new JSONArray( );
                foreach (var data in this.passive0001) {
                    json["passive0001"].Array.Add(data); 
                }
                
                json["passive0002"] = new JSONArray( );
                foreach (var data in this.passive0002) {
                    json["passive0002"].Array.Add(data); 
                }
                
                json["passive0003"] = new JSONArray( );
                foreach (var data in this.passive0003) {
                    json["passive0003"].Array.Add(data); 
                }
                
                return json;
            }

        }
    }
}
