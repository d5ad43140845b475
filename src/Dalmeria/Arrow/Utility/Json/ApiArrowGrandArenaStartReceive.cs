/*
 * Turns JSON text into a tree of plain objects and can write that tree back out as JSON.
 * ParseString and ParseStringOne pass the text to DeserializeString, which picks the array parser
 * or the object parser from the first non-blank character. Parse or ParseOne then hands each
 * top-level object to JSONData.Parse. Every nested class follows one pattern: a static Parse that
 * returns null for an empty object and otherwise calls Read, a Read that fills fields from fixed
 * keys, and a ToJSONObject that writes the same keys back. The private static helpers at the end
 * sit in the outer class, so every nested class can call them.
 */
namespace Dalmeria.Arrow.Utility.Json {
    using System;
    using System.Collections.Generic;
    using Boomlagoon.JSON;
    using UnityEngine;
    using System.Linq;
    /// <summary>
    /// An instance keeps only the list built by its last Parse call. The static ParseStringOne and
    /// ParseOne return a single JSONData and do not touch any instance.
    /// </summary>
    public class ApiArrowGrandArenaStartReceive {
        /// <summary>
        /// Null until Parse runs. Each Parse call replaces it with a new list instead of appending.
        /// Entries are null where the input held an empty object.
        /// </summary>
        public List<JSONData> m_data; 
        /// <summary>
        /// Returns the same list object as m_data, so changes made through it show in the field. It
        /// is null before the first Parse.
        /// </summary>
        public List<JSONData> Data {
            get {
                return this.m_data;
            }
        }
        /// <summary>
        /// The text must hold a JSON array. When the first non-blank character is not '[',
        /// DeserializeString returns a JSONObject and the cast on the next line throws
        /// InvalidCastException. For example, an array of one filled object and one {} yields a
        /// two-entry list whose second entry is null.
        /// </summary>
        public void ParseString(string jsonString) {
            JSONArray json = (JSONArray) DeserializeString(jsonString);
            Parse(json);
        }
        /// <summary>
        /// Builds a fresh list in input order. An empty array leaves m_data as an empty list, not
        /// null.
        /// </summary>
        public void Parse(JSONArray json) {
            m_data = new List<JSONData>();
            // Each element goes through JSONData.Parse, so an element written as {} becomes a null
            // entry instead of being skipped. This keeps list indices aligned with array
            // positions.
            foreach (JSONValue jval in json) {
                JSONData temp = JSONData.Parse(jval.Obj);
                m_data.Add(temp);
            }
        }
        /// <summary>
        /// Counterpart of ParseString for text holding one JSON object. Text starting with '['
        /// makes DeserializeString return a JSONArray, and the cast then throws
        /// InvalidCastException. Returns null when the text is {}.
        /// </summary>
        public static JSONData ParseStringOne(string jsonString) {
            JSONObject json = (JSONObject) DeserializeString(jsonString);
            return ParseOne(json);
        }
        /// <summary>
        /// Forwards to JSONData.Parse, so it returns null for an object with no keys and a filled
        /// JSONData otherwise.
        /// </summary>
        public static JSONData ParseOne(JSONObject value) {
            JSONData ret = JSONData.Parse(value);
            return ret;
        }
        
        /// <summary>
        /// Root record of one response: six lists of nested records plus a transaction id kept as
        /// text. ToJSONObject writes exactly the keys that Read expects. A filled instance can
        /// therefore be written out and read back with the same shape.
        /// </summary>
        public class JSONData : ApiArrowInterface
        {
            public List<JSONDataBattleUnits> battleUnits; 
            public List<JSONDataWaves> waves; 
            public List<JSONDataWavesPvp> wavesPvp; 
            public List<JSONDataGrandArenaBattleUnits> grandArenaBattleUnits; 
            public List<JSONDataGrandArenaWavesPvp> grandArenaWavesPvp; 
            public List<JSONDataBonusItems> bonusItems; 
            public string transactionId; 
            /// <summary>
            /// IsEmptyObject treats an object with no keys as absent, so {} maps to null. Any
            /// object with at least one key goes to Read, which then needs every key it looks up.
            /// Each nested Parse below repeats this check.
            /// </summary>
            public static JSONData Parse(JSONObject json)
            {
                if (!IsEmptyObject(json)) {
                    var ret = new JSONData();
                    ret.Read(json);
                    return ret;
                } else {
                    return null;
                }
            }
            /// <summary>
            /// Looks up each key without checking that it exists, so a non-empty input must carry
            /// all seven keys. Every list is allocated again here, so calling Read twice on one
            /// instance replaces the earlier contents instead of merging them.
            /// </summary>
            public void Read(JSONObject json)
            {
                this.battleUnits = new List<JSONDataBattleUnits>(); 
                // Each element is passed as its Obj to the nested Parse. An empty object in the
                // array therefore becomes a null entry at the same index, and later code walking
                // these lists must allow for null.
                foreach(JSONValue key in json["battleUnits"].Array) {
                    this.battleUnits.Add(JSONDataBattleUnits.Parse(key.Obj)); 
                } 
                this.waves = new List<JSONDataWaves>(); 
                foreach(JSONValue key in json["waves"].Array) {
                    this.waves.Add(JSONDataWaves.Parse(key.Obj)); 
                } 
                this.wavesPvp = new List<JSONDataWavesPvp>(); 
                foreach(JSONValue key in json["wavesPvp"].Array) {
                    this.wavesPvp.Add(JSONDataWavesPvp.Parse(key.Obj)); 
                } 
                // grandArenaBattleUnits and grandArenaWavesPvp hold records that each wrap teams,
                // which in turn wrap units, two levels deeper than battleUnits and wavesPvp.
                this.grandArenaBattleUnits = new List<JSONDataGrandArenaBattleUnits>(); 
                foreach(JSONValue key in json["grandArenaBattleUnits"].Array) {
                    this.grandArenaBattleUnits.Add(JSONDataGrandArenaBattleUnits.Parse(key.Obj)); 
                } 
                this.grandArenaWavesPvp = new List<JSONDataGrandArenaWavesPvp>(); 
                foreach(JSONValue key in json["grandArenaWavesPvp"].Array) {
                    this.grandArenaWavesPvp.Add(JSONDataGrandArenaWavesPvp.Parse(key.Obj)); 
                } 
                this.bonusItems = new List<JSONDataBonusItems>(); 
                foreach(JSONValue key in json["bonusItems"].Array) {
                    this.bonusItems.Add(JSONDataBonusItems.Parse(key.Obj)); 
                } 
                // Taken through Str and not CastInt, so the id stays text and is never converted
                // to a number.
                this.transactionId = json["transactionId"].Str; 
            }
            /// <summary>
            /// Needs every list to be non-null, because foreach over a null list throws
            /// NullReferenceException. A new instance that never went through Read has all six
            /// lists null. Keys are written in the order Read reads them, although Read looks keys
            /// up by name, so order does not affect reading.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject ret = new JSONObject(); 
                ret["battleUnits"] = new JSONArray();
                foreach(var key in this.battleUnits) {
                    // A null entry is written as {} so that Parse turns it back into null on the
                    // way in. This keeps the entry count and indices the same across a round trip.
                    ret["battleUnits"].Array.Add((key != null) ? key.ToJSONObject() : new JSONObject()); 
                }
                ret["waves"] = new JSONArray();
                foreach(var key in this.waves) {
                    ret["waves"].Array.Add((key != null) ? key.ToJSONObject() : new JSONObject()); 
                }
                ret["wavesPvp"] = new JSONArray();
                foreach(var key in this.wavesPvp) {
                    ret["wavesPvp"].Array.Add((key != null) ? key.ToJSONObject() : new JSONObject()); 
                }
                ret["grandArenaBattleUnits"] = new JSONArray();
                foreach(var key in this.grandArenaBattleUnits) {
                    ret["grandArenaBattleUnits"].Array.Add((key != null) ? key.ToJSONObject() : new JSONObject()); 
                }
                ret["grandArenaWavesPvp"] = new JSONArray();
                foreach(var key in this.grandArenaWavesPvp) {
                    ret["grandArenaWavesPvp"].Array.Add((key != null) ? key.ToJSONObject() : new JSONObject()); 
                }
                ret["bonusItems"] = new JSONArray();
                foreach(var key in this.bonusItems) {
                    ret["bonusItems"].Array.Add((key != null) ? key.ToJSONObject() : new JSONObject()); 
                }
                // A null transactionId is passed through as is. Read, however, always takes this
                // key as a string.
                ret["transactionId"] = this.transactionId;
                return ret;
            }
        }
        /// <summary>
        /// One unit record: eight integer stats, a list of integers and a nested skill record.
        /// JSONDataWavesPvp carries the same field set, and the two grand arena unit classes add
        /// battlePower to it.
        /// </summary>
        public class JSONDataBattleUnits : ApiArrowInterface
        {
            public int id; 
            public int level; 
            public int evolveLv; 
            public int promoteLv; 
            public int orderNo; 
            public int hitPointRate; 
            public int skillPoint; 
            public int recoverNum; 
            public List<int> grownParams; 
            public JSONDataBattleUnitsSkillParams skillParams; 
            /// <summary>
            /// Returns null for {}, so code walking battleUnits has to check each entry before
            /// using it.
            /// </summary>
            public static JSONDataBattleUnits Parse(JSONObject json)
            {
                if (!IsEmptyObject(json)) {
                    var ret = new JSONDataBattleUnits();
                    ret.Read(json);
                    return ret;
                } else {
                    return null;
                }
            }
            /// <summary>
            /// Every integer goes through CastInt, which accepts both JSON numbers and numeric
            /// strings. For example, 5 and "5" both give 5, while 7.8 gives 7 because the cast
            /// truncates.
            /// </summary>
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
                // An empty array gives an empty list. Elements keep their order, so index i in
                // grownParams matches index i in the JSON array.
                this.grownParams = new List<int>(); 
                foreach(JSONValue key in json["grownParams"].Array) {
                    this.grownParams.Add(CastInt(key)); 
                } 
                // A {} value leaves skillParams null, so code reading its lists has to check it
                // first.
                this.skillParams = JSONDataBattleUnitsSkillParams.Parse(json["skillParams"].Obj); 
            }
            /// <summary>
            /// grownParams must be non-null here, while a null skillParams is tolerated.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject ret = new JSONObject(); 
                ret["id"] = this.id;
                ret["level"] = this.level;
                ret["evolveLv"] = this.evolveLv;
                ret["promoteLv"] = this.promoteLv;
                ret["orderNo"] = this.orderNo;
                ret["hitPointRate"] = this.hitPointRate;
                ret["skillPoint"] = this.skillPoint;
                ret["recoverNum"] = this.recoverNum;
                ret["grownParams"] = new JSONArray();
                foreach(var key in this.grownParams) {
                    ret["grownParams"].Array.Add(key); 
                }
                // When skillParams is null, an empty object is written, which Read turns back
                // into null.
                ret["skillParams"] = (this.skillParams != null) ? this.skillParams.ToJSONObject() : new JSONObject(); 
                return ret;
            }
        }
        /// <summary>
        /// Five integer lists under fixed keys. The same five keys are read by four other skill
        /// classes below, each a separate type.
        /// </summary>
        public class JSONDataBattleUnitsSkillParams : ApiArrowInterface
        {
            public List<int> attack; 
            public List<int> active; 
            public List<int> passive0001; 
            public List<int> passive0002; 
            public List<int> passive0003; 
            /// <summary>
            /// A skill object with at least one key goes to Read, which then looks up all five
            /// keys.
            /// </summary>
            public static JSONDataBattleUnitsSkillParams Parse(JSONObject json)
            {
                if (!IsEmptyObject(json)) {
                    var ret = new JSONDataBattleUnitsSkillParams();
                    ret.Read(json);
                    return ret;
                } else {
                    return null;
                }
            }
            /// <summary>
            /// Each element goes through CastInt, so the string "12" and the number 12 both give
            /// 12. A string that is not a whole number, such as "1.5", makes int.Parse throw
            /// FormatException.
            /// </summary>
            public void Read(JSONObject json)
            {
                this.attack = new List<int>(); 
                foreach(JSONValue key in json["attack"].Array) {
                    this.attack.Add(CastInt(key)); 
                } 
                this.active = new List<int>(); 
                foreach(JSONValue key in json["active"].Array) {
                    this.active.Add(CastInt(key)); 
                } 
                this.passive0001 = new List<int>(); 
                foreach(JSONValue key in json["passive0001"].Array) {
                    this.passive0001.Add(CastInt(key)); 
                } 
                this.passive0002 = new List<int>(); 
                foreach(JSONValue key in json["passive0002"].Array) {
                    this.passive0002.Add(CastInt(key)); 
                } 
                this.passive0003 = new List<int>(); 
                foreach(JSONValue key in json["passive0003"].Array) {
                    this.passive0003.Add(CastInt(key)); 
                } 
            }
            /// <summary>
            /// Requires all five lists to be non-null. This holds after Read, since Read allocates
            /// each list before filling it.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject ret = new JSONObject(); 
                ret["attack"] = new JSONArray();
                foreach(var key in this.attack) {
                    ret["attack"].Array.Add(key); 
                }
                ret["active"] = new JSONArray();
                foreach(var key in this.active) {
                    ret["active"].Array.Add(key); 
                }
                ret["passive0001"] = new JSONArray();
                foreach(var key in this.passive0001) {
                    ret["passive0001"].Array.Add(key); 
                }
                ret["passive0002"] = new JSONArray();
                foreach(var key in this.passive0002) {
                    ret["passive0002"].Array.Add(key); 
                }
                ret["passive0003"] = new JSONArray();
                foreach(var key in this.passive0003) {
                    ret["passive0003"].Array.Add(key); 
                }
                return ret;
            }
        }
        /// <summary>
        /// One wave: a list of enemy records plus an integer boss value.
        /// </summary>
        public class JSONDataWaves : ApiArrowInterface
        {
            public List<JSONDataWavesEnemies> enemies; 
            public int boss; 
            public static JSONDataWaves Parse(JSONObject json)
            {
                if (!IsEmptyObject(json)) {
                    var ret = new JSONDataWaves();
                    ret.Read(json);
                    return ret;
                } else {
                    return null;
                }
            }
            /// <summary>
            /// enemies can hold null entries where the array had {}. boss is read as a plain
            /// integer, and nothing here checks it against the enemies list.
            /// </summary>
            public void Read(JSONObject json)
            {
                this.enemies = new List<JSONDataWavesEnemies>(); 
                foreach(JSONValue key in json["enemies"].Array) {
                    this.enemies.Add(JSONDataWavesEnemies.Parse(key.Obj)); 
                } 
                this.boss = CastInt(json["boss"]);
            }
            /// <summary>
            /// Writes {} for null enemies so that the number of enemies survives a round trip
            /// through Parse.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject ret = new JSONObject(); 
                ret["enemies"] = new JSONArray();
                foreach(var key in this.enemies) {
                    ret["enemies"].Array.Add((key != null) ? key.ToJSONObject() : new JSONObject()); 
                }
                ret["boss"] = this.boss;
                return ret;
            }
        }
        /// <summary>
        /// Enemy record with fifteen fields: the unit stats plus hitPoint, specialEffect,
        /// attackType, raidHitPoint and a list of item records.
        /// </summary>
        public class JSONDataWavesEnemies : ApiArrowInterface
        {
            public int id; 
            public int level; 
            public int evolveLv; 
            public int promoteLv; 
            public int orderNo; 
            public int hitPointRate; 
            public int hitPoint; 
            public int skillPoint; 
            public int recoverNum; 
            public int specialEffect; 
            public List<int> grownParams; 
            public JSONDataWavesEnemiesSkillParams skillParams; 
            public List<JSONDataWavesEnemiesItems> items; 
            public int attackType; 
            public int raidHitPoint; 
            public static JSONDataWavesEnemies Parse(JSONObject json)
            {
                if (!IsEmptyObject(json)) {
                    var ret = new JSONDataWavesEnemies();
                    ret.Read(json);
                    return ret;
                } else {
                    return null;
                }
            }
            /// <summary>
            /// Reads fifteen keys, and all of them must be present once the object is non-empty.
            /// hitPointRate and hitPoint are read as separate integers, and neither is derived from
            /// the other here.
            /// </summary>
            public void Read(JSONObject json)
            {
                this.id = CastInt(json["id"]);
                this.level = CastInt(json["level"]);
                this.evolveLv = CastInt(json["evolveLv"]);
                this.promoteLv = CastInt(json["promoteLv"]);
                this.orderNo = CastInt(json["orderNo"]);
                this.hitPointRate = CastInt(json["hitPointRate"]);
                this.hitPoint = CastInt(json["hitPoint"]);
                this.skillPoint = CastInt(json["skillPoint"]);
                this.recoverNum = CastInt(json["recoverNum"]);
                this.specialEffect = CastInt(json["specialEffect"]);
                this.grownParams = new List<int>(); 
                foreach(JSONValue key in json["grownParams"].Array) {
                    this.grownParams.Add(CastInt(key)); 
                } 
                // Uses the enemy-specific skill class. Its layout matches the other skill classes,
                // but the types are distinct, so instances cannot be assigned across them.
                this.skillParams = JSONDataWavesEnemiesSkillParams.Parse(json["skillParams"].Obj); 
                // Item entries become null where the array held {}, as with the other record
                // lists.
                this.items = new List<JSONDataWavesEnemiesItems>(); 
                foreach(JSONValue key in json["items"].Array) {
                    this.items.Add(JSONDataWavesEnemiesItems.Parse(key.Obj)); 
                } 
                this.attackType = CastInt(json["attackType"]);
                this.raidHitPoint = CastInt(json["raidHitPoint"]);
            }
            /// <summary>
            /// Needs grownParams and items to be non-null. Null item entries are written as {}.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject ret = new JSONObject(); 
                ret["id"] = this.id;
                ret["level"] = this.level;
                ret["evolveLv"] = this.evolveLv;
                ret["promoteLv"] = this.promoteLv;
                ret["orderNo"] = this.orderNo;
                ret["hitPointRate"] = this.hitPointRate;
                ret["hitPoint"] = this.hitPoint;
                ret["skillPoint"] = this.skillPoint;
                ret["recoverNum"] = this.recoverNum;
                ret["specialEffect"] = this.specialEffect;
                ret["grownParams"] = new JSONArray();
                foreach(var key in this.grownParams) {
                    ret["grownParams"].Array.Add(key); 
                }
                // A null skillParams is written as an empty object.
                ret["skillParams"] = (this.skillParams != null) ? this.skillParams.ToJSONObject() : new JSONObject(); 
                ret["items"] = new JSONArray();
                foreach(var key in this.items) {
                    ret["items"].Array.Add((key != null) ? key.ToJSONObject() : new JSONObject()); 
                }
                ret["attackType"] = this.attackType;
                ret["raidHitPoint"] = this.raidHitPoint;
                return ret;
            }
        }
        /// <summary>
        /// Enemy skill lists, read and written under the same five keys as
        /// JSONDataBattleUnitsSkillParams.
        /// </summary>
        public class JSONDataWavesEnemiesSkillParams : ApiArrowInterface
        {
            public List<int> attack; 
            public List<int> active; 
            public List<int> passive0001; 
            public List<int> passive0002; 
            public List<int> passive0003; 
            public static JSONDataWavesEnemiesSkillParams Parse(JSONObject json)
            {
                if (!IsEmptyObject(json)) {
                    var ret = new JSONDataWavesEnemiesSkillParams();
                    ret.Read(json);
                    return ret;
                } else {
                    return null;
                }
            }
            /// <summary>
            /// Once the object has any key, all five lookups happen unconditionally, so a partial
            /// skill object cannot be read.
            /// </summary>
            public void Read(JSONObject json)
            {
                this.attack = new List<int>(); 
                foreach(JSONValue key in json["attack"].Array) {
                    this.attack.Add(CastInt(key)); 
                } 
                this.active = new List<int>(); 
                foreach(JSONValue key in json["active"].Array) {
                    this.active.Add(CastInt(key)); 
                } 
                this.passive0001 = new List<int>(); 
                foreach(JSONValue key in json["passive0001"].Array) {
                    this.passive0001.Add(CastInt(key)); 
                } 
                this.passive0002 = new List<int>(); 
                foreach(JSONValue key in json["passive0002"].Array) {
                    this.passive0002.Add(CastInt(key)); 
                } 
                this.passive0003 = new List<int>(); 
                foreach(JSONValue key in json["passive0003"].Array) {
                    this.passive0003.Add(CastInt(key)); 
                } 
            }
            /// <summary>
            /// Writes the five arrays in the order Read reads them. Any of them may be empty.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject ret = new JSONObject(); 
                ret["attack"] = new JSONArray();
                foreach(var key in this.attack) {
                    ret["attack"].Array.Add(key); 
                }
                ret["active"] = new JSONArray();
                foreach(var key in this.active) {
                    ret["active"].Array.Add(key); 
                }
                ret["passive0001"] = new JSONArray();
                foreach(var key in this.passive0001) {
                    ret["passive0001"].Array.Add(key); 
                }
                ret["passive0002"] = new JSONArray();
                foreach(var key in this.passive0002) {
                    ret["passive0002"].Array.Add(key); 
                }
                ret["passive0003"] = new JSONArray();
                foreach(var key in this.passive0003) {
                    ret["passive0003"].Array.Add(key); 
                }
                return ret;
            }
        }
        /// <summary>
        /// A pair of integers, id and num, both read through CastInt.
        /// </summary>
        public class JSONDataWavesEnemiesItems : ApiArrowInterface
        {
            public int id; 
            public int num; 
            /// <summary>
            /// An item written as {} becomes null in the enemy's items list.
            /// </summary>
            public static JSONDataWavesEnemiesItems Parse(JSONObject json)
            {
                if (!IsEmptyObject(json)) {
                    var ret = new JSONDataWavesEnemiesItems();
                    ret.Read(json);
                    return ret;
                } else {
                    return null;
                }
            }
            public void Read(JSONObject json)
            {
                this.id = CastInt(json["id"]);
                this.num = CastInt(json["num"]);
            }
            /// <summary>
            /// Writes id and num as JSON numbers even when Read received them as strings, so an
            /// input of "3" comes back out as 3.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject ret = new JSONObject(); 
                ret["id"] = this.id;
                ret["num"] = this.num;
                return ret;
            }
        }
        /// <summary>
        /// Unit record found in wavesPvp. It has the same fields as JSONDataBattleUnits but is a
        /// separate type with its own skill class.
        /// </summary>
        public class JSONDataWavesPvp : ApiArrowInterface
        {
            public int id; 
            public int level; 
            public int evolveLv; 
            public int promoteLv; 
            public int orderNo; 
            public int hitPointRate; 
            public int skillPoint; 
            public int recoverNum; 
            public List<int> grownParams; 
            public JSONDataWavesPvpSkillParams skillParams; 
            public static JSONDataWavesPvp Parse(JSONObject json)
            {
                if (!IsEmptyObject(json)) {
                    var ret = new JSONDataWavesPvp();
                    ret.Read(json);
                    return ret;
                } else {
                    return null;
                }
            }
            /// <summary>
            /// Same eight integer keys, list and skill object as the battle unit Read. A {} skill
            /// object leaves skillParams null.
            /// </summary>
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
                this.grownParams = new List<int>(); 
                foreach(JSONValue key in json["grownParams"].Array) {
                    this.grownParams.Add(CastInt(key)); 
                } 
                this.skillParams = JSONDataWavesPvpSkillParams.Parse(json["skillParams"].Obj); 
            }
            /// <summary>
            /// grownParams must be non-null. A null skillParams is written as {}.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject ret = new JSONObject(); 
                ret["id"] = this.id;
                ret["level"] = this.level;
                ret["evolveLv"] = this.evolveLv;
                ret["promoteLv"] = this.promoteLv;
                ret["orderNo"] = this.orderNo;
                ret["hitPointRate"] = this.hitPointRate;
                ret["skillPoint"] = this.skillPoint;
                ret["recoverNum"] = this.recoverNum;
                ret["grownParams"] = new JSONArray();
                foreach(var key in this.grownParams) {
                    ret["grownParams"].Array.Add(key); 
                }
                ret["skillParams"] = (this.skillParams != null) ? this.skillParams.ToJSONObject() : new JSONObject(); 
                return ret;
            }
        }
        /// <summary>
        /// Skill lists for wavesPvp units, under the same five keys as the other skill classes.
        /// </summary>
        public class JSONDataWavesPvpSkillParams : ApiArrowInterface
        {
            public List<int> attack; 
            public List<int> active; 
            public List<int> passive0001; 
            public List<int> passive0002; 
            public List<int> passive0003; 
            public static JSONDataWavesPvpSkillParams Parse(JSONObject json)
            {
                if (!IsEmptyObject(json)) {
                    var ret = new JSONDataWavesPvpSkillParams();
                    ret.Read(json);
                    return ret;
                } else {
                    return null;
                }
            }
            /// <summary>
            /// Each list is rebuilt from the matching array, and an empty array gives an empty
            /// list.
            /// </summary>
            public void Read(JSONObject json)
            {
                this.attack = new List<int>(); 
                foreach(JSONValue key in json["attack"].Array) {
                    this.attack.Add(CastInt(key)); 
                } 
                this.active = new List<int>(); 
                foreach(JSONValue key in json["active"].Array) {
                    this.active.Add(CastInt(key)); 
                } 
                this.passive0001 = new List<int>(); 
                foreach(JSONValue key in json["passive0001"].Array) {
                    this.passive0001.Add(CastInt(key)); 
                } 
                this.passive0002 = new List<int>(); 
                foreach(JSONValue key in json["passive0002"].Array) {
                    this.passive0002.Add(CastInt(key)); 
                } 
                this.passive0003 = new List<int>(); 
                foreach(JSONValue key in json["passive0003"].Array) {
                    this.passive0003.Add(CastInt(key)); 
                } 
            }
            /// <summary>
            /// Requires the five lists to be allocated, which Read guarantees.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject ret = new JSONObject(); 
                ret["attack"] = new JSONArray();
                foreach(var key in this.attack) {
                    ret["attack"].Array.Add(key); 
                }
                ret["active"] = new JSONArray();
                foreach(var key in this.active) {
                    ret["active"].Array.Add(key); 
                }
                ret["passive0001"] = new JSONArray();
                foreach(var key in this.passive0001) {
                    ret["passive0001"].Array.Add(key); 
                }
                ret["passive0002"] = new JSONArray();
                foreach(var key in this.passive0002) {
                    ret["passive0002"].Array.Add(key); 
                }
                ret["passive0003"] = new JSONArray();
                foreach(var key in this.passive0003) {
                    ret["passive0003"].Array.Add(key); 
                }
                return ret;
            }
        }
        /// <summary>
        /// Wraps a list of teams, each of which wraps a list of units. A unit is reached as
        /// teams[j].units[k], and null is possible at each level where the JSON held {}.
        /// </summary>
        public class JSONDataGrandArenaBattleUnits : ApiArrowInterface
        {
            public List<JSONDataGrandArenaBattleUnitsTeams> teams; 
            public static JSONDataGrandArenaBattleUnits Parse(JSONObject json)
            {
                if (!IsEmptyObject(json)) {
                    var ret = new JSONDataGrandArenaBattleUnits();
                    ret.Read(json);
                    return ret;
                } else {
                    return null;
                }
            }
            /// <summary>
            /// Only the teams key is read. Each team element goes through its own Parse and
            /// IsEmptyObject check.
            /// </summary>
            public void Read(JSONObject json)
            {
                this.teams = new List<JSONDataGrandArenaBattleUnitsTeams>(); 
                foreach(JSONValue key in json["teams"].Array) {
                    this.teams.Add(JSONDataGrandArenaBattleUnitsTeams.Parse(key.Obj)); 
                } 
            }
            /// <summary>
            /// teams must be non-null. Null teams are written as {}.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject ret = new JSONObject(); 
                ret["teams"] = new JSONArray();
                foreach(var key in this.teams) {
                    ret["teams"].Array.Add((key != null) ? key.ToJSONObject() : new JSONObject()); 
                }
                return ret;
            }
        }
        /// <summary>
        /// One team: a list of unit records.
        /// </summary>
        public class JSONDataGrandArenaBattleUnitsTeams : ApiArrowInterface
        {
            public List<JSONDataGrandArenaBattleUnitsTeamsUnits> units; 
            public static JSONDataGrandArenaBattleUnitsTeams Parse(JSONObject json)
            {
                if (!IsEmptyObject(json)) {
                    var ret = new JSONDataGrandArenaBattleUnitsTeams();
                    ret.Read(json);
                    return ret;
                } else {
                    return null;
                }
            }
            /// <summary>
            /// An empty units array gives a team with an empty list. A team written as {} is
            /// instead null in the parent list.
            /// </summary>
            public void Read(JSONObject json)
            {
                this.units = new List<JSONDataGrandArenaBattleUnitsTeamsUnits>(); 
                foreach(JSONValue key in json["units"].Array) {
                    this.units.Add(JSONDataGrandArenaBattleUnitsTeamsUnits.Parse(key.Obj)); 
                } 
            }
            public JSONObject ToJSONObject()
            {
                JSONObject ret = new JSONObject(); 
                ret["units"] = new JSONArray();
                foreach(var key in this.units) {
                    ret["units"].Array.Add((key != null) ? key.ToJSONObject() : new JSONObject()); 
                }
                return ret;
            }
        }
        /// <summary>
        /// Grand arena unit: the battle unit fields plus battlePower.
        /// </summary>
        public class JSONDataGrandArenaBattleUnitsTeamsUnits : ApiArrowInterface
        {
            public int id; 
            public int level; 
            public int evolveLv; 
            public int promoteLv; 
            public int orderNo; 
            public int hitPointRate; 
            public int skillPoint; 
            public int recoverNum; 
            public List<int> grownParams; 
            public JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams skillParams; 
            public int battlePower; 
            public static JSONDataGrandArenaBattleUnitsTeamsUnits Parse(JSONObject json)
            {
                if (!IsEmptyObject(json)) {
                    var ret = new JSONDataGrandArenaBattleUnitsTeamsUnits();
                    ret.Read(json);
                    return ret;
                } else {
                    return null;
                }
            }
            /// <summary>
            /// Reads eleven keys, and all of them must be present in a non-empty object.
            /// </summary>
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
                this.grownParams = new List<int>(); 
                foreach(JSONValue key in json["grownParams"].Array) {
                    this.grownParams.Add(CastInt(key)); 
                } 
                this.skillParams = JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams.Parse(json["skillParams"].Obj); 
                // Read after skillParams as a plain integer from the payload. It is not computed
                // from the other stats here.
                this.battlePower = CastInt(json["battlePower"]);
            }
            /// <summary>
            /// grownParams must be non-null, a null skillParams becomes {}, and battlePower is
            /// written last.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject ret = new JSONObject(); 
                ret["id"] = this.id;
                ret["level"] = this.level;
                ret["evolveLv"] = this.evolveLv;
                ret["promoteLv"] = this.promoteLv;
                ret["orderNo"] = this.orderNo;
                ret["hitPointRate"] = this.hitPointRate;
                ret["skillPoint"] = this.skillPoint;
                ret["recoverNum"] = this.recoverNum;
                ret["grownParams"] = new JSONArray();
                foreach(var key in this.grownParams) {
                    ret["grownParams"].Array.Add(key); 
                }
                ret["skillParams"] = (this.skillParams != null) ? this.skillParams.ToJSONObject() : new JSONObject(); 
                ret["battlePower"] = this.battlePower;
                return ret;
            }
        }
        /// <summary>
        /// Skill lists for grand arena units, same five keys.
        /// </summary>
        public class JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams : ApiArrowInterface
        {
            public List<int> attack; 
            public List<int> active; 
            public List<int> passive0001; 
            public List<int> passive0002; 
            public List<int> passive0003; 
            public static JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams Parse(JSONObject json)
            {
                if (!IsEmptyObject(json)) {
                    var ret = new JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams();
                    ret.Read(json);
                    return ret;
                } else {
                    return null;
                }
            }
            /// <summary>
            /// Each of the five arrays must exist in a non-empty skill object.
            /// </summary>
            public void Read(JSONObject json)
            {
                this.attack = new List<int>(); 
                foreach(JSONValue key in json["attack"].Array) {
                    this.attack.Add(CastInt(key)); 
                } 
                this.active = new List<int>(); 
                foreach(JSONValue key in json["active"].Array) {
                    this.active.Add(CastInt(key)); 
                } 
                this.passive0001 = new List<int>(); 
                foreach(JSONValue key in json["passive0001"].Array) {
                    this.passive0001.Add(CastInt(key)); 
                } 
                this.passive0002 = new List<int>(); 
                foreach(JSONValue key in json["passive0002"].Array) {
                    this.passive0002.Add(CastInt(key)); 
                } 
                this.passive0003 = new List<int>(); 
                foreach(JSONValue key in json["passive0003"].Array) {
                    this.passive0003.Add(CastInt(key)); 
                } 
            }
            public JSONObject ToJSONObject()
            {
                JSONObject ret = new JSONObject(); 
                ret["attack"] = new JSONArray();
                foreach(var key in this.attack) {
                    ret["attack"].Array.Add(key); 
                }
                ret["active"] = new JSONArray();
                foreach(var key in this.active) {
                    ret["active"].Array.Add(key); 
                }
                ret["passive0001"] = new JSONArray();
                foreach(var key in this.passive0001) {
                    ret["passive0001"].Array.Add(key); 
                }
                ret["passive0002"] = new JSONArray();
                foreach(var key in this.passive0002) {
                    ret["passive0002"].Array.Add(key); 
                }
                ret["passive0003"] = new JSONArray();
                foreach(var key in this.passive0003) {
                    ret["passive0003"].Array.Add(key); 
                }
                return ret;
            }
        }
        /// <summary>
        /// Same two-level team and unit nesting as JSONDataGrandArenaBattleUnits, built from its
        /// own types.
        /// </summary>
        public class JSONDataGrandArenaWavesPvp : ApiArrowInterface
        {
            public List<JSONDataGrandArenaWavesPvpTeams> teams; 
            public static JSONDataGrandArenaWavesPvp Parse(JSONObject json)
            {
                if (!IsEmptyObject(json)) {
                    var ret = new JSONDataGrandArenaWavesPvp();
                    ret.Read(json);
                    return ret;
                } else {
                    return null;
                }
            }
            /// <summary>
            /// Fills teams in input order, with null where a team is {}.
            /// </summary>
            public void Read(JSONObject json)
            {
                this.teams = new List<JSONDataGrandArenaWavesPvpTeams>(); 
                foreach(JSONValue key in json["teams"].Array) {
                    this.teams.Add(JSONDataGrandArenaWavesPvpTeams.Parse(key.Obj)); 
                } 
            }
            public JSONObject ToJSONObject()
            {
                JSONObject ret = new JSONObject(); 
                ret["teams"] = new JSONArray();
                foreach(var key in this.teams) {
                    ret["teams"].Array.Add((key != null) ? key.ToJSONObject() : new JSONObject()); 
                }
                return ret;
            }
        }
        /// <summary>
        /// One team of grandArenaWavesPvp: a list of unit records.
        /// </summary>
        public class JSONDataGrandArenaWavesPvpTeams : ApiArrowInterface
        {
            public List<JSONDataGrandArenaWavesPvpTeamsUnits> units; 
            public static JSONDataGrandArenaWavesPvpTeams Parse(JSONObject json)
            {
                if (!IsEmptyObject(json)) {
                    var ret = new JSONDataGrandArenaWavesPvpTeams();
                    ret.Read(json);
                    return ret;
                } else {
                    return null;
                }
            }
            /// <summary>
            /// Null units appear where the array held {}.
            /// </summary>
            public void Read(JSONObject json)
            {
                this.units = new List<JSONDataGrandArenaWavesPvpTeamsUnits>(); 
                foreach(JSONValue key in json["units"].Array) {
                    this.units.Add(JSONDataGrandArenaWavesPvpTeamsUnits.Parse(key.Obj)); 
                } 
            }
            public JSONObject ToJSONObject()
            {
                JSONObject ret = new JSONObject(); 
                ret["units"] = new JSONArray();
                foreach(var key in this.units) {
                    ret["units"].Array.Add((key != null) ? key.ToJSONObject() : new JSONObject()); 
                }
                return ret;
            }
        }
        /// <summary>
        /// Unit record with the same eleven fields as JSONDataGrandArenaBattleUnitsTeamsUnits.
        /// </summary>
        public class JSONDataGrandArenaWavesPvpTeamsUnits : ApiArrowInterface
        {
            public int id; 
            public int level; 
            public int evolveLv; 
            public int promoteLv; 
            public int orderNo; 
            public int hitPointRate; 
            public int skillPoint; 
            public int recoverNum; 
            public List<int> grownParams; 
            public JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams skillParams; 
            public int battlePower; 
            public static JSONDataGrandArenaWavesPvpTeamsUnits Parse(JSONObject json)
            {
                if (!IsEmptyObject(json)) {
                    var ret = new JSONDataGrandArenaWavesPvpTeamsUnits();
                    ret.Read(json);
                    return ret;
                } else {
                    return null;
                }
            }
            /// <summary>
            /// battlePower is read last, after the nested skill object.
            /// </summary>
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
                this.grownParams = new List<int>(); 
                foreach(JSONValue key in json["grownParams"].Array) {
                    this.grownParams.Add(CastInt(key)); 
                } 
                this.skillParams = JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams.Parse(json["skillParams"].Obj); 
                this.battlePower = CastInt(json["battlePower"]);
            }
            public JSONObject ToJSONObject()
            {
                JSONObject ret = new JSONObject(); 
                ret["id"] = this.id;
                ret["level"] = this.level;
                ret["evolveLv"] = this.evolveLv;
                ret["promoteLv"] = this.promoteLv;
                ret["orderNo"] = this.orderNo;
                ret["hitPointRate"] = this.hitPointRate;
                ret["skillPoint"] = this.skillPoint;
                ret["recoverNum"] = this.recoverNum;
                ret["grownParams"] = new JSONArray();
                foreach(var key in this.grownParams) {
                    ret["grownParams"].Array.Add(key); 
                }
                ret["skillParams"] = (this.skillParams != null) ? this.skillParams.ToJSONObject() : new JSONObject(); 
                ret["battlePower"] = this.battlePower;
                return ret;
            }
        }
        /// <summary>
        /// Skill lists for these units, same five keys as the other skill classes.
        /// </summary>
        public class JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams : ApiArrowInterface
        {
            public List<int> attack; 
            public List<int> active; 
            public List<int> passive0001; 
            public List<int> passive0002; 
            public List<int> passive0003; 
            public static JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams Parse(JSONObject json)
            {
                if (!IsEmptyObject(json)) {
                    var ret = new JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams();
                    ret.Read(json);
                    return ret;
                } else {
                    return null;
                }
            }
            /// <summary>
            /// Each array element goes through CastInt, so numbers and numeric strings are both
            /// accepted.
            /// </summary>
            public void Read(JSONObject json)
            {
                this.attack = new List<int>(); 
                foreach(JSONValue key in json["attack"].Array) {
                    this.attack.Add(CastInt(key)); 
                } 
                this.active = new List<int>(); 
                foreach(JSONValue key in json["active"].Array) {
                    this.active.Add(CastInt(key)); 
                } 
                this.passive0001 = new List<int>(); 
                foreach(JSONValue key in json["passive0001"].Array) {
                    this.passive0001.Add(CastInt(key)); 
                } 
                this.passive0002 = new List<int>(); 
                foreach(JSONValue key in json["passive0002"].Array) {
                    this.passive0002.Add(CastInt(key)); 
                } 
                this.passive0003 = new List<int>(); 
                foreach(JSONValue key in json["passive0003"].Array) {
                    this.passive0003.Add(CastInt(key)); 
                } 
            }
            public JSONObject ToJSONObject()
            {
                JSONObject ret = new JSONObject(); 
                ret["attack"] = new JSONArray();
                foreach(var key in this.attack) {
                    ret["attack"].Array.Add(key); 
                }
                ret["active"] = new JSONArray();
                foreach(var key in this.active) {
                    ret["active"].Array.Add(key); 
                }
                ret["passive0001"] = new JSONArray();
                foreach(var key in this.passive0001) {
                    ret["passive0001"].Array.Add(key); 
                }
                ret["passive0002"] = new JSONArray();
                foreach(var key in this.passive0002) {
                    ret["passive0002"].Array.Add(key); 
                }
                ret["passive0003"] = new JSONArray();
                foreach(var key in this.passive0003) {
                    ret["passive0003"].Array.Add(key); 
                }
                return ret;
            }
        }
        /// <summary>
        /// Same id and num layout as JSONDataWavesEnemiesItems, as a separate type.
        /// </summary>
        public class JSONDataBonusItems : ApiArrowInterface
        {
            public int id; 
            public int num; 
            public static JSONDataBonusItems Parse(JSONObject json)
            {
                if (!IsEmptyObject(json)) {
                    var ret = new JSONDataBonusItems();
                    ret.Read(json);
                    return ret;
                } else {
                    return null;
                }
            }
            /// <summary>
            /// Both keys must be present once the object has any key.
            /// </summary>
            public void Read(JSONObject json)
            {
                this.id = CastInt(json["id"]);
                this.num = CastInt(json["num"]);
            }
            public JSONObject ToJSONObject()
            {
                JSONObject ret = new JSONObject(); 
                ret["id"] = this.id;
                ret["num"] = this.num;
                return ret;
            }
        }
        /// <summary>
        /// Takes a JSONValue, so the JSONObject each Parse passes goes through the library's
        /// implicit conversion. An array with no elements also counts as empty. Any other value
        /// type, such as a number or a string, returns false.
        /// </summary>
        private static bool IsEmptyObject(JSONValue value) {
            if ((value.Type == JSONValueType.Object)) {
                JSONObject obj = value.Obj;
                // Take(1).Count() only checks for a first key without walking the rest. For
                // example, {} gives true and an object holding just an id gives false.
                return (0 == obj.Take(1).Count());
            }
            else if ((value.Type == JSONValueType.Array)) {
                JSONArray arry = value.Array;
                return (0 == arry.Length);
            }
            return false;
        }
        
        /// <summary>
        /// Picks the conversion by whether the value carries a string.
        /// </summary>
        private static int CastInt(JSONValue json ) {
            JSONValue val = json;
            if ((null == val.Str)) {
                // A value without a string is taken as its Number and cast to int, which drops the
                // fraction toward zero: 2.9 gives 2 and -2.9 gives -2.
                return ((int)(val.Number));
            }
            else {
                // A string goes through int.Parse, so "42" gives 42, "42.0" throws FormatException
                // and "3000000000" throws OverflowException.
                return int.Parse(val.Str);
            }
        }
        
        /// <summary>
        /// Same two branches as CastInt but into long, so a string such as "3000000000", which
        /// int.Parse rejects, is accepted here.
        /// </summary>
        private static long CastLong(JSONValue json ) {
            JSONValue val = json;
            if ((null == val.Str)) {
                return ((long)(val.Number));
            }
            else {
                return long.Parse(val.Str);
            }
        }
        
        /// <summary>
        /// Treats the value as whole seconds after the Unix epoch, read through CastLong. For
        /// example, 0 gives the epoch itself and 86400 gives exactly one day later. The result has
        /// Kind Utc, because the epoch is built with DateTimeKind.Utc and AddSeconds keeps that
        /// kind.
        /// </summary>
        private static System.DateTime StringToDateTime(JSONValue json) {
            System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            return epoch.AddSeconds(CastLong(json));
        }
        
        /// <summary>
        /// Returns either a JSONArray or a JSONObject as object. Callers cast the result to the
        /// type they expect, and the cast fails when the text has the other shape.
        /// </summary>
        private static object DeserializeString(string jsonString) {
            // Without the trim, leading spaces or newlines before '[' would send an array to the
            // object parser. An empty or all-blank string leaves nothing at index 0, so the next
            // check throws IndexOutOfRangeException.
            jsonString = jsonString.TrimStart();
            // Only the first character is inspected. Any text not starting with '[', including
            // plain garbage, goes to JSONObject.Parse.
            if ((jsonString[0] == '[')) {
                JSONArray json = JSONArray.Parse(jsonString);
                return json;
            }
            else {
                JSONObject json = JSONObject.Parse(jsonString);
                return json;
            }
        }
    }
}
