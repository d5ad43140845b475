/*
 * Converts between JSON text and a tree of typed records, in both directions. DeserializeString
 * decides from the first non-blank character whether the text is an array or an object.
 * ParseString sends an array to Parse, which stores one JSONData per element in m_data;
 * ParseStringOne and ParseOne return a single JSONData. Each nested record type has a static Parse
 * that returns null for an empty object and otherwise fills a new instance with Read, which
 * recurses into child types. ToJSONObject walks the same tree back, writing each null child as an
 * empty object so the nulls survive another parse.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
    /// <summary>
    /// Holds the JSONData list from the last array parse. The static helpers below are shared by
    /// every nested record type for emptiness checks and number conversion.
    /// </summary>
    public class ApiArrowPortalStartReceive 
    {
        /// <summary>
        /// Null until Parse or ParseString runs. After that it holds one entry per array element,
        /// in array order, and an entry may be null where the element was an empty object.
        /// </summary>
        public List<JSONData> m_data;

        public ApiArrowPortalStartReceive()
        {
        }

        /// <summary>
        /// Returns the m_data list itself rather than a copy, so changes made through it are seen
        /// by later readers of this instance.
        /// </summary>
        public List<JSONData> Data
        {
            get { return m_data; }
        }

        /// <summary>
        /// The text must start, after leading whitespace, with '['. Otherwise DeserializeString
        /// returns a JSONObject and the cast below throws InvalidCastException.
        /// </summary>
        public void ParseString(string jsonString)
        {
            // The cast needs the array branch of DeserializeString. Its result goes straight into
            // Parse, which replaces any earlier m_data.
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            Parse(json);
        }

        /// <summary>
        /// Rebuilds m_data from scratch, so a second call drops the results of the first rather
        /// than appending to them.
        /// </summary>
        public void Parse(JSONArray json)
        {
            // A fresh list is assigned before the loop so that an empty array still leaves m_data
            // non-null, with zero entries.
            m_data = new List<JSONData>();
            foreach (var v in json)
            {
                // Each element is read through its object view. JSONData.Parse returns null for
                // {}, so an input such as [{}, {...}] gives a list whose first entry is null.
                var data = JSONData.Parse(v.Obj);
                m_data.Add(data);
            }
        }

        /// <summary>
        /// Counterpart of ParseString for text holding a single object. Text starting with '['
        /// makes the cast throw InvalidCastException.
        /// </summary>
        public static ApiArrowPortalStartReceive.JSONData ParseStringOne(string jsonString)
        {
            JSONObject json = (JSONObject)DeserializeString(jsonString);
            return ParseOne(json);
        }

        /// <summary>
        /// Delegates to JSONData.Parse, so an empty object {} yields null rather than a JSONData
        /// with empty lists.
        /// </summary>
        public static ApiArrowPortalStartReceive.JSONData ParseOne(JSONObject value)
        {
            var data = JSONData.Parse(value);
            return data;
        }

        /// <summary>
        /// Decides which inputs the record Parse methods turn into null. Objects with no keys and
        /// arrays with no elements count as empty; every other value type returns false.
        /// </summary>
        private static bool IsEmptyObject(JSONValue value)
        {
            switch (value.Type)
            {
                case JSONValueType.Object:
                {
                    var obj = value.Obj;
                    // Take(1) stops after at most one key, so the emptiness test does not
                    // enumerate the whole object. Zero keys taken means the object is empty.
                    return 0 == obj.Take(1).Count();
                }
                case JSONValueType.Array:
                {
                    var array = value.Array;
                    return 0 == array.Length;
                }
            }
            // Strings, numbers, booleans and null-typed values are never treated as empty here. An
            // empty string or the number 0 therefore does not make a Parse return null.
            return false;
        }

        /// <summary>
        /// Accepts integers encoded either as JSON numbers or as JSON strings, so the server may
        /// send id as 5 or as "5".
        /// </summary>
        private static int CastInt(JSONValue json)
        {
            var value = json;
            // When the value carries a string, int.Parse is used, so "42" gives 42, while "4.2" or
            // text outside the int range throws. Otherwise the double is cast, which truncates
            // toward zero: 7.9 gives 7 and -7.9 gives -7.
            return value.Str != null ? int.Parse(value.Str) : (int)value.Number;
        }

        /// <summary>
        /// Same string-or-number rule as CastInt but with long range. "3000000000" parses here,
        /// while CastInt would throw OverflowException on it.
        /// </summary>
        private static long CastLong(JSONValue json)
        {
            var value = json;
            return value.Str != null ? long.Parse(value.Str) : (long)value.Number;
        }

        /// <summary>
        /// Reads the value as whole seconds since the Unix epoch through CastLong. For example, 90
        /// gives 90 seconds past midnight of the epoch, and the result has DateTimeKind.Utc.
        /// </summary>
        private static DateTime StringToDateTime(JSONValue json)
        {
            var date = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(CastLong(json));
            return date;
        }

        /// <summary>
        /// Returns either a JSONArray or a JSONObject as object, and callers cast to the type they
        /// expect. Text that is empty, or only whitespace, makes the index below throw
        /// IndexOutOfRangeException.
        /// </summary>
        private static object DeserializeString(string jsonString)
        {
            // Trimming first lets input with leading spaces or newlines, such as "\n [..]", still
            // be recognised by its first real character.
            jsonString = jsonString.TrimStart();
            return jsonString[0] == '['
                ? (object)JSONArray.Parse(jsonString)
                : (object)JSONObject.Parse(jsonString);
        }

        /// <summary>
        /// Root
        /// </summary>
        public class JSONData : ApiArrowInterface
        {
            /// <summary>
            /// Each list holds one entry per element of the matching JSON array, in order. An entry
            /// is null where the element was {}.
            /// </summary>
            public List<JSONDataBattleUnits> battleUnits;
            public List<JSONDataWaves> waves;
            public List<JSONDataWavesPvp> wavesPvp;
            public List<JSONDataGrandArenaBattleUnits> grandArenaBattleUnits;
            public List<JSONDataGrandArenaWavesPvp> grandArenaWavesPvp;
            public List<JSONDataBonusItems> bonusItems;
            /// <summary>
            /// Taken from the string view of the transactionId value. A numeric transactionId is
            /// not converted to text here.
            /// </summary>
            public string transactionId;

            public JSONData()
            {
            }
            /// <summary>
            /// Shared pattern for every record type: an empty object gives null, so callers must
            /// handle null entries; anything else gets a new instance filled by Read.
            /// </summary>
            public static JSONData Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                var val = new JSONData();
                // Read fills a fresh instance, so no state carries over from other parses.
                val.Read(json);
                return val;
            }
            /// <summary>
            /// Every list field is replaced by a new list, so calling Read again on the same
            /// instance discards the earlier contents. Child objects are parsed through their own
            /// Parse, so empty children become null entries.
            /// </summary>
            public void Read(JSONObject json)
            {

                battleUnits = new List<JSONDataBattleUnits>();
                // The value is read through its array view and each element through its object
                // view. The expected shape is therefore an array of objects, for example
                // "battleUnits": [{"id":1,...}].
                foreach (var a in json["battleUnits"].Array)
                {
                    battleUnits.Add(JSONDataBattleUnits.Parse(a.Obj));
                }

                waves = new List<JSONDataWaves>();
                foreach (var a in json["waves"].Array)
                {
                    waves.Add(JSONDataWaves.Parse(a.Obj));
                }

                wavesPvp = new List<JSONDataWavesPvp>();
                foreach (var a in json["wavesPvp"].Array)
                {
                    wavesPvp.Add(JSONDataWavesPvp.Parse(a.Obj));
                }

                grandArenaBattleUnits = new List<JSONDataGrandArenaBattleUnits>();
                foreach (var a in json["grandArenaBattleUnits"].Array)
                {
                    grandArenaBattleUnits.Add(JSONDataGrandArenaBattleUnits.Parse(a.Obj));
                }

                grandArenaWavesPvp = new List<JSONDataGrandArenaWavesPvp>();
                foreach (var a in json["grandArenaWavesPvp"].Array)
                {
                    grandArenaWavesPvp.Add(JSONDataGrandArenaWavesPvp.Parse(a.Obj));
                }

                bonusItems = new List<JSONDataBonusItems>();
                foreach (var a in json["bonusItems"].Array)
                {
                    bonusItems.Add(JSONDataBonusItems.Parse(a.Obj));
                }

                // Str is used directly, without the string-or-number handling that CastInt gives
                // integer fields.
                transactionId = json["transactionId"].Str;

            }

            /// <summary>
            /// Rebuilds the JSON shape that Read expects, key by key. Every list field must be
            /// non-null, which holds after Read but not on a default-constructed instance, where
            /// the first foreach would throw NullReferenceException.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                var json = new JSONObject();

                // Each key is first set to a new empty array and then filled through the indexer,
                // so an empty list still produces "battleUnits": [] rather than omitting the key.
                json["battleUnits"] = new JSONArray();
                foreach (var v in battleUnits)
                {
                    // A null entry is written as {}, which IsEmptyObject sees as empty on the next
                    // parse. For example, [null, unit] is written as [{}, {...}] and reads back as
                    // [null, unit].
                    json["battleUnits"].Array.Add(v != null ? v.ToJSONObject() : new JSONObject());
                }

                json["waves"] = new JSONArray();
                foreach (var v in waves)
                {
                    json["waves"].Array.Add(v != null ? v.ToJSONObject() : new JSONObject());
                }

                json["wavesPvp"] = new JSONArray();
                foreach (var v in wavesPvp)
                {
                    json["wavesPvp"].Array.Add(v != null ? v.ToJSONObject() : new JSONObject());
                }

                json["grandArenaBattleUnits"] = new JSONArray();
                foreach (var v in grandArenaBattleUnits)
                {
                    json["grandArenaBattleUnits"].Array.Add(v != null ? v.ToJSONObject() : new JSONObject());
                }

                json["grandArenaWavesPvp"] = new JSONArray();
                foreach (var v in grandArenaWavesPvp)
                {
                    json["grandArenaWavesPvp"].Array.Add(v != null ? v.ToJSONObject() : new JSONObject());
                }

                json["bonusItems"] = new JSONArray();
                foreach (var v in bonusItems)
                {
                    json["bonusItems"].Array.Add(v != null ? v.ToJSONObject() : new JSONObject());
                }

                // Written back as a string value, matching the Str read in Read.
                json["transactionId"] = transactionId;

                return json;

            }
        }

        /// <summary>
        /// One unit record: integer stats, a list of integers, and a nested skill parameter object
        /// that is null when the JSON holds {}.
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
            public int battlePower;

            public JSONDataBattleUnits()
            {
            }
            public static JSONDataBattleUnits Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                var val = new JSONDataBattleUnits();
                val.Read(json);
                return val;
            }
            /// <summary>
            /// Reads every integer field through CastInt, so each may arrive as a number or as a
            /// numeric string. A value that is neither a number nor such a string ends up in the
            /// numeric cast branch.
            /// </summary>
            public void Read(JSONObject json)
            {

                // id is read first, but the fields do not depend on one another, so their order in
                // Read does not matter.
                id = CastInt(json["id"]);

                level = CastInt(json["level"]);

                evolveLv = CastInt(json["evolveLv"]);

                promoteLv = CastInt(json["promoteLv"]);

                orderNo = CastInt(json["orderNo"]);

                hitPointRate = CastInt(json["hitPointRate"]);

                skillPoint = CastInt(json["skillPoint"]);

                recoverNum = CastInt(json["recoverNum"]);

                // Each element goes through CastInt separately, so mixed arrays such as [1, "2"]
                // read as [1, 2].
                grownParams = new List<int>();
                foreach (var a in json["grownParams"].Array)
                {
                    grownParams.Add(CastInt(a));
                }

                // An empty skillParams object {} leaves skillParams null.
                skillParams = JSONDataBattleUnitsSkillParams.Parse(json["skillParams"].Obj);

                // Read last, after skillParams; like every other field here it has no dependency
                // on earlier ones.
                battlePower = CastInt(json["battlePower"]);

            }

            /// <summary>
            /// Writes integers as doubles, the numeric type of the JSON value. Every int fits
            /// exactly in a double, so reading the output back through CastInt returns the same
            /// integers.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                var json = new JSONObject();

                // The cast to double selects the numeric JSON value, so ids are written as numbers
                // even when they were received as strings.
                json["id"] = (double)id;

                json["level"] = (double)level;

                json["evolveLv"] = (double)evolveLv;

                json["promoteLv"] = (double)promoteLv;

                json["orderNo"] = (double)orderNo;

                json["hitPointRate"] = (double)hitPointRate;

                json["skillPoint"] = (double)skillPoint;

                json["recoverNum"] = (double)recoverNum;

                json["grownParams"] = new JSONArray();
                foreach (var v in grownParams)
                {
                    // Elements are written in list order as numbers, so a received [1, "2"] is
                    // written back as [1, 2].
                    json["grownParams"].Array.Add((double)v);
                }

                // A null skillParams is written as {}, which Parse turns back into null, so the
                // absence survives a round trip.
                json["skillParams"] = skillParams != null ? skillParams.ToJSONObject() : new JSONObject();

                json["battlePower"] = (double)battlePower;

                return json;

            }
        }

        /// <summary>
        /// Five integer lists keyed by skill slot. Each list keeps the order of its JSON array.
        /// </summary>
        public class JSONDataBattleUnitsSkillParams : ApiArrowInterface
        {
            public List<int> attack;
            public List<int> active;
            public List<int> passive0001;
            public List<int> passive0002;
            public List<int> passive0003;

            public JSONDataBattleUnitsSkillParams()
            {
            }
            public static JSONDataBattleUnitsSkillParams Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                var val = new JSONDataBattleUnitsSkillParams();
                val.Read(json);
                return val;
            }
            /// <summary>
            /// All five keys are read as arrays of integers through CastInt. An empty array gives
            /// an empty list, not null.
            /// </summary>
            public void Read(JSONObject json)
            {

                attack = new List<int>();
                foreach (var a in json["attack"].Array)
                {
                    attack.Add(CastInt(a));
                }

                active = new List<int>();
                foreach (var a in json["active"].Array)
                {
                    active.Add(CastInt(a));
                }

                passive0001 = new List<int>();
                foreach (var a in json["passive0001"].Array)
                {
                    passive0001.Add(CastInt(a));
                }

                passive0002 = new List<int>();
                foreach (var a in json["passive0002"].Array)
                {
                    passive0002.Add(CastInt(a));
                }

                passive0003 = new List<int>();
                foreach (var a in json["passive0003"].Array)
                {
                    passive0003.Add(CastInt(a));
                }

            }

            /// <summary>
            /// All five lists must be non-null. They are after Read, since Read assigns each one
            /// before filling it.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                var json = new JSONObject();

                json["attack"] = new JSONArray();
                foreach (var v in attack)
                {
                    json["attack"].Array.Add((double)v);
                }

                json["active"] = new JSONArray();
                foreach (var v in active)
                {
                    json["active"].Array.Add((double)v);
                }

                json["passive0001"] = new JSONArray();
                foreach (var v in passive0001)
                {
                    json["passive0001"].Array.Add((double)v);
                }

                json["passive0002"] = new JSONArray();
                foreach (var v in passive0002)
                {
                    json["passive0002"].Array.Add((double)v);
                }

                json["passive0003"] = new JSONArray();
                foreach (var v in passive0003)
                {
                    json["passive0003"].Array.Add((double)v);
                }

                return json;

            }
        }

        /// <summary>
        /// One wave: its enemy records plus the integer boss value.
        /// </summary>
        public class JSONDataWaves : ApiArrowInterface
        {
            public List<JSONDataWavesEnemies> enemies;
            public int boss;

            public JSONDataWaves()
            {
            }
            public static JSONDataWaves Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                var val = new JSONDataWaves();
                val.Read(json);
                return val;
            }
            /// <summary>
            /// Enemies are read first and boss afterwards, but the two reads are independent.
            /// </summary>
            public void Read(JSONObject json)
            {

                enemies = new List<JSONDataWavesEnemies>();
                foreach (var a in json["enemies"].Array)
                {
                    // Empty enemy objects become null entries, so code walking enemies must allow
                    // for null.
                    enemies.Add(JSONDataWavesEnemies.Parse(a.Obj));
                }

                // boss is read as a single integer through CastInt and is not checked against the
                // enemies list.
                boss = CastInt(json["boss"]);

            }

            /// <summary>
            /// The enemies list must be non-null, and a null enemy is written as {} so it reads
            /// back as null.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                var json = new JSONObject();

                json["enemies"] = new JSONArray();
                foreach (var v in enemies)
                {
                    json["enemies"].Array.Add(v != null ? v.ToJSONObject() : new JSONObject());
                }

                json["boss"] = (double)boss;

                return json;

            }
        }

        /// <summary>
        /// Enemy record with the same integer stats as a battle unit plus several extra integers, a
        /// skill parameter object and a list of dropped item records.
        /// </summary>
        public class JSONDataWavesEnemies : ApiArrowInterface
        {
            public int id;
            public int level;
            public int evolveLv;
            public int promoteLv;
            public int orderNo;
            public int hitPointRate;
            public int skillPoint;
            public int recoverNum;
            public int specialEffect;
            public List<int> grownParams;
            public JSONDataWavesEnemiesSkillParams skillParams;
            public List<JSONDataWavesEnemiesItems> items;
            public int attackType;
            public int addKill;
            public int addAttack;

            public JSONDataWavesEnemies()
            {
            }
            public static JSONDataWavesEnemies Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                var val = new JSONDataWavesEnemies();
                val.Read(json);
                return val;
            }
            /// <summary>
            /// Read the same way as a battle unit, with additional keys. Every integer goes through
            /// CastInt and nested objects through their own Parse.
            /// </summary>
            public void Read(JSONObject json)
            {

                id = CastInt(json["id"]);

                level = CastInt(json["level"]);

                evolveLv = CastInt(json["evolveLv"]);

                promoteLv = CastInt(json["promoteLv"]);

                orderNo = CastInt(json["orderNo"]);

                hitPointRate = CastInt(json["hitPointRate"]);

                skillPoint = CastInt(json["skillPoint"]);

                recoverNum = CastInt(json["recoverNum"]);

                // Read like the other integers. A string value must be a whole number, or
                // int.Parse throws.
                specialEffect = CastInt(json["specialEffect"]);

                grownParams = new List<int>();
                foreach (var a in json["grownParams"].Array)
                {
                    grownParams.Add(CastInt(a));
                }

                // An empty skillParams object {} leaves this null.
                skillParams = JSONDataWavesEnemiesSkillParams.Parse(json["skillParams"].Obj);

                // Each element is parsed as an item record, and empty objects become null entries.
                items = new List<JSONDataWavesEnemiesItems>();
                foreach (var a in json["items"].Array)
                {
                    items.Add(JSONDataWavesEnemiesItems.Parse(a.Obj));
                }

                attackType = CastInt(json["attackType"]);

                addKill = CastInt(json["addKill"]);

                // addAttack is the last key read.
                addAttack = CastInt(json["addAttack"]);

            }

            /// <summary>
            /// Mirrors Read key for key, so its output can be passed back through Parse and Read.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                var json = new JSONObject();

                json["id"] = (double)id;

                json["level"] = (double)level;

                json["evolveLv"] = (double)evolveLv;

                json["promoteLv"] = (double)promoteLv;

                json["orderNo"] = (double)orderNo;

                json["hitPointRate"] = (double)hitPointRate;

                json["skillPoint"] = (double)skillPoint;

                json["recoverNum"] = (double)recoverNum;

                json["specialEffect"] = (double)specialEffect;

                json["grownParams"] = new JSONArray();
                foreach (var v in grownParams)
                {
                    json["grownParams"].Array.Add((double)v);
                }

                json["skillParams"] = skillParams != null ? skillParams.ToJSONObject() : new JSONObject();

                // items must be non-null; a null entry is written as an empty object.
                json["items"] = new JSONArray();
                foreach (var v in items)
                {
                    json["items"].Array.Add(v != null ? v.ToJSONObject() : new JSONObject());
                }

                json["attackType"] = (double)attackType;

                json["addKill"] = (double)addKill;

                json["addAttack"] = (double)addAttack;

                return json;

            }
        }

        /// <summary>
        /// Same shape and behaviour as JSONDataBattleUnitsSkillParams, but used for enemy records.
        /// </summary>
        public class JSONDataWavesEnemiesSkillParams : ApiArrowInterface
        {
            public List<int> attack;
            public List<int> active;
            public List<int> passive0001;
            public List<int> passive0002;
            public List<int> passive0003;

            public JSONDataWavesEnemiesSkillParams()
            {
            }
            public static JSONDataWavesEnemiesSkillParams Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                var val = new JSONDataWavesEnemiesSkillParams();
                val.Read(json);
                return val;
            }
            /// <summary>
            /// Each key is expected to hold an array of integers or integer strings.
            /// </summary>
            public void Read(JSONObject json)
            {

                attack = new List<int>();
                foreach (var a in json["attack"].Array)
                {
                    attack.Add(CastInt(a));
                }

                active = new List<int>();
                foreach (var a in json["active"].Array)
                {
                    active.Add(CastInt(a));
                }

                passive0001 = new List<int>();
                foreach (var a in json["passive0001"].Array)
                {
                    passive0001.Add(CastInt(a));
                }

                passive0002 = new List<int>();
                foreach (var a in json["passive0002"].Array)
                {
                    passive0002.Add(CastInt(a));
                }

                passive0003 = new List<int>();
                foreach (var a in json["passive0003"].Array)
                {
                    passive0003.Add(CastInt(a));
                }

            }

            /// <summary>
            /// Writes each list back as an array of numbers, in list order.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                var json = new JSONObject();

                json["attack"] = new JSONArray();
                foreach (var v in attack)
                {
                    json["attack"].Array.Add((double)v);
                }

                json["active"] = new JSONArray();
                foreach (var v in active)
                {
                    json["active"].Array.Add((double)v);
                }

                json["passive0001"] = new JSONArray();
                foreach (var v in passive0001)
                {
                    json["passive0001"].Array.Add((double)v);
                }

                json["passive0002"] = new JSONArray();
                foreach (var v in passive0002)
                {
                    json["passive0002"].Array.Add((double)v);
                }

                json["passive0003"] = new JSONArray();
                foreach (var v in passive0003)
                {
                    json["passive0003"].Array.Add((double)v);
                }

                return json;

            }
        }

        /// <summary>
        /// An id and count pair attached to an enemy. An empty object reads as null rather than as
        /// an item with zeros.
        /// </summary>
        public class JSONDataWavesEnemiesItems : ApiArrowInterface
        {
            public int id;
            public int num;

            public JSONDataWavesEnemiesItems()
            {
            }
            public static JSONDataWavesEnemiesItems Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                var val = new JSONDataWavesEnemiesItems();
                val.Read(json);
                return val;
            }
            /// <summary>
            /// Both values go through CastInt, so "num": "3" and "num": 3 both give 3.
            /// </summary>
            public void Read(JSONObject json)
            {

                id = CastInt(json["id"]);

                num = CastInt(json["num"]);

            }

            /// <summary>
            /// Writes both fields as numbers whatever their received form.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                var json = new JSONObject();

                json["id"] = (double)id;

                json["num"] = (double)num;

                return json;

            }
        }

        /// <summary>
        /// Holds only an integer id; an empty object reads as null.
        /// </summary>
        public class JSONDataWavesPvp : ApiArrowInterface
        {
            public int id;

            public JSONDataWavesPvp()
            {
            }
            public static JSONDataWavesPvp Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                var val = new JSONDataWavesPvp();
                val.Read(json);
                return val;
            }
            public void Read(JSONObject json)
            {

                id = CastInt(json["id"]);

            }

            public JSONObject ToJSONObject()
            {
                var json = new JSONObject();

                json["id"] = (double)id;

                return json;

            }
        }

        /// <summary>
        /// Wraps a single units0 list of id-only records.
        /// </summary>
        public class JSONDataGrandArenaBattleUnits : ApiArrowInterface
        {
            public List<JSONDataGrandArenaBattleUnitsUnits0> units0;

            public JSONDataGrandArenaBattleUnits()
            {
            }
            public static JSONDataGrandArenaBattleUnits Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                var val = new JSONDataGrandArenaBattleUnits();
                val.Read(json);
                return val;
            }
            /// <summary>
            /// Each units0 element is parsed separately, and {} elements become null entries.
            /// </summary>
            public void Read(JSONObject json)
            {

                units0 = new List<JSONDataGrandArenaBattleUnitsUnits0>();
                foreach (var a in json["units0"].Array)
                {
                    units0.Add(JSONDataGrandArenaBattleUnitsUnits0.Parse(a.Obj));
                }

            }

            /// <summary>
            /// units0 must be non-null when writing; a null entry is written as an empty object.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                var json = new JSONObject();

                json["units0"] = new JSONArray();
                foreach (var v in units0)
                {
                    json["units0"].Array.Add(v != null ? v.ToJSONObject() : new JSONObject());
                }

                return json;

            }
        }

        /// <summary>
        /// id-only record inside a units0 list. An empty object reads as null.
        /// </summary>
        public class JSONDataGrandArenaBattleUnitsUnits0 : ApiArrowInterface
        {
            public int id;

            public JSONDataGrandArenaBattleUnitsUnits0()
            {
            }
            public static JSONDataGrandArenaBattleUnitsUnits0 Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                var val = new JSONDataGrandArenaBattleUnitsUnits0();
                val.Read(json);
                return val;
            }
            public void Read(JSONObject json)
            {

                id = CastInt(json["id"]);

            }

            public JSONObject ToJSONObject()
            {
                var json = new JSONObject();

                json["id"] = (double)id;

                return json;

            }
        }

        /// <summary>
        /// Same shape as JSONDataGrandArenaBattleUnits but uses its own element type for units0.
        /// </summary>
        public class JSONDataGrandArenaWavesPvp : ApiArrowInterface
        {
            public List<JSONDataGrandArenaWavesPvpUnits0> units0;

            public JSONDataGrandArenaWavesPvp()
            {
            }
            public static JSONDataGrandArenaWavesPvp Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                var val = new JSONDataGrandArenaWavesPvp();
                val.Read(json);
                return val;
            }
            /// <summary>
            /// Builds a new units0 list, so earlier contents of this instance are discarded.
            /// </summary>
            public void Read(JSONObject json)
            {

                units0 = new List<JSONDataGrandArenaWavesPvpUnits0>();
                foreach (var a in json["units0"].Array)
                {
                    units0.Add(JSONDataGrandArenaWavesPvpUnits0.Parse(a.Obj));
                }

            }

            /// <summary>
            /// Each null element in units0 is written as {} so it reads back as null, and the list
            /// itself must be non-null.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                var json = new JSONObject();

                json["units0"] = new JSONArray();
                foreach (var v in units0)
                {
                    json["units0"].Array.Add(v != null ? v.ToJSONObject() : new JSONObject());
                }

                return json;

            }
        }

        /// <summary>
        /// id-only element of the units0 list inside JSONDataGrandArenaWavesPvp.
        /// </summary>
        public class JSONDataGrandArenaWavesPvpUnits0 : ApiArrowInterface
        {
            public int id;

            public JSONDataGrandArenaWavesPvpUnits0()
            {
            }
            public static JSONDataGrandArenaWavesPvpUnits0 Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                var val = new JSONDataGrandArenaWavesPvpUnits0();
                val.Read(json);
                return val;
            }
            public void Read(JSONObject json)
            {

                id = CastInt(json["id"]);

            }

            public JSONObject ToJSONObject()
            {
                var json = new JSONObject();

                json["id"] = (double)id;

                return json;

            }
        }

        /// <summary>
        /// id and count pair listed under bonusItems at the root. An empty object reads as null.
        /// </summary>
        public class JSONDataBonusItems : ApiArrowInterface
        {
            public int id;
            public int num;

            public JSONDataBonusItems()
            {
            }
            public static JSONDataBonusItems Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                var val = new JSONDataBonusItems();
                val.Read(json);
                return val;
            }
            /// <summary>
            /// Same read as JSONDataWavesEnemiesItems: both values go through CastInt.
            /// </summary>
            public void Read(JSONObject json)
            {

                id = CastInt(json["id"]);

                num = CastInt(json["num"]);

            }

            /// <summary>
            /// Writes the pair as numbers, so a round trip through Parse gives the same id and num.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                var json = new JSONObject();

                json["id"] = (double)id;

                json["num"] = (double)num;

                return json;

            }
        }

    }
}
