/*
 * Turns a JSON response into a tree of plain objects and back. A string is trimmed and sent by its
 * first character to an array or object parser, and each element becomes a JSONData whose Read
 * pulls every key into a typed field. Nested objects and arrays are handed to the matching nested
 * class's Parse. Each nested class pairs a static Parse that returns null for an object with no
 * keys and otherwise calls Read, with a ToJSONObject that rebuilds the same keys. Numeric fields
 * pass through CastInt or CastLong, which accept either a JSON number or a numeric string, while
 * ParseString fills the instance list m_data and ParseStringOne and ParseOne are static and return
 * a single record.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json
{
    /// <summary>
    /// Holds the records from the latest Parse call. The nested classes can call the private static
    /// helpers below because C# lets nested types use their enclosing type's private members.
    /// </summary>
    public class ApiArrowGrandArenaStatusReceive
    {
        /// <summary>
        /// Null until Parse or ParseString runs. Each Parse assigns a fresh list, so a list
        /// reference taken earlier, through this field or Data, keeps the old records.
        /// </summary>
        public List<JSONData> m_data;

        /// <summary>
        /// Returns the same list object as m_data, not a copy, so a caller that adds or removes
        /// entries changes the parsed result itself.
        /// </summary>
        public List<JSONData> Data { get { return m_data; } }

        /// <summary>
        /// Entry point for a response whose top level is an array of records; it replaces m_data
        /// with one JSONData per element.
        /// </summary>
        public void ParseString(string jsonString)
        {
            // After leading whitespace the text must start with '['. An object string makes
            // DeserializeString return a JSONObject, and this cast then throws
            // InvalidCastException.
            JSONArray a = (JSONArray)DeserializeString(jsonString);
            Parse(a);
        }

        /// <summary>
        /// Builds a new list rather than clearing the old one, then converts each array element in
        /// order, so Data[k] matches element k of the input.
        /// </summary>
        public void Parse(JSONArray json)
        {
            m_data = new List<JSONData>();
            foreach (var i in json)
            {
                // An element that is an empty object {} becomes a null entry rather than being
                // skipped, which keeps the indexes aligned; code reading Data must allow for null
                // entries.
                var r = JSONData.Parse(i.Obj); m_data.Add(r);
            }
        }

        /// <summary>
        /// Static counterpart of ParseString for a response whose top level is one object. It
        /// leaves m_data alone and returns the record, or null when the text is {}, and text
        /// starting with '[' makes the cast fail with InvalidCastException.
        /// </summary>
        public static JSONData ParseStringOne(string jsonString)
        {
            JSONObject a = (JSONObject)DeserializeString(jsonString);
            JSONData value = ParseOne(a);
            return value;
        }

        /// <summary>
        /// Wraps JSONData.Parse for an object that is already parsed, so the same rule applies: {}
        /// yields null and any other object yields a filled record.
        /// </summary>
        public static JSONData ParseOne(JSONObject value)
        {
            JSONData value2 = JSONData.Parse(value);
            return value2;
        }

        /// <summary>
        /// Tells whether a value is an object with no keys or an array with no elements. A value of
        /// any other type counts as non-empty, so the Parse methods go on to Read it.
        /// </summary>
        static bool IsEmptyObject(JSONValue value)
        {
            if (value.Type == JSONValueType.Object)
            {
                JSONObject obj = value.Obj;
                // Take(1) stops after the first key, so the check costs the same however many keys
                // the object has; an object with one key gives a count of 1 and returns false.
                return obj.Take(1).Count() == 0;
            }
            if (value.Type == JSONValueType.Array)
            {
                JSONArray arr = value.Array;
                // An array counts as empty only when it has zero elements, so [] gives true and
                // [0] gives false.
                return arr.Length == 0;
            }
            // Values that are neither objects nor arrays never count as empty.
            return false;
        }

        /// <summary>
        /// Accepts both encodings of an integer. A string such as "42" goes through int.Parse,
        /// which throws FormatException for text like "4x" and OverflowException beyond int's
        /// range; otherwise the JSON number is cast, so 7 gives 7 and a fraction such as 3.9 is cut
        /// to 3.
        /// </summary>
        static int CastInt(JSONValue json)
        {
            return json.Str != null ? int.Parse(json.Str) : (int)json.Number;
        }

        /// <summary>
        /// Same two paths as CastInt but with a 64-bit range, so a value like 3000000000, which
        /// int.Parse would reject with OverflowException, parses here. battleId and userId are read
        /// through it.
        /// </summary>
        static long CastLong(JSONValue json)
        {
            return json.Str != null ? long.Parse(json.Str) : (long)json.Number;
        }

        /// <summary>
        /// Reads the value through CastLong as whole seconds after midnight UTC at the Unix epoch,
        /// so either "86400" or 86400 yields one day past the epoch with Kind set to Utc. A
        /// negative count lands before the epoch.
        /// </summary>
        static DateTime StringToDateTime(JSONValue json)
        {
            // AddSeconds throws ArgumentOutOfRangeException when the result falls outside
            // DateTime's range, which a large long second count can exceed.
            DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
            return dateTime;
        }

        /// <summary>
        /// Picks the parser by the first non-whitespace character: '[' selects JSONArray.Parse and
        /// anything else goes to JSONObject.Parse, so the caller's cast decides which shape it
        /// accepts.
        /// </summary>
        static object DeserializeString(String jsonString)
        {
            // Trimming first lets input with leading spaces or newlines, such as " [1]", still be
            // recognised as an array. A null string throws here, and an empty or all-whitespace
            // string leaves nothing at index 0, so the next line throws IndexOutOfRangeException.
            jsonString = jsonString.TrimStart();
            if (jsonString[0] == '[')
            {
                var obj = JSONArray.Parse(jsonString);
                return obj;
            }
            else
            {
                var obj = JSONObject.Parse(jsonString);
                return obj;
            }
        }

        /// <summary>
        /// One top-level record. Read and ToJSONObject use the same key names, so a record written
        /// out and parsed again keeps its values as long as no nested member is null.
        /// </summary>
        public class JSONData : ApiArrowInterface
        {
            public int coolDownSec;
            public int coolDownGem;
            public JSONDataChance chance;
            public int rank;
            public List<int> power;
            public List<int> defensePower;
            public JSONDataUnitIds unitIds;
            public JSONDataDefenseUnitIds defenseUnitIds;
            public List<JSONDataRewards> rewards;
            public List<JSONDataArenaEnemies> arenaEnemies;
            public JSONDataRates rates;
            public int guildId;

            /// <summary>
            /// Returns null for an object with no keys, so callers can tell an empty record from a
            /// filled one. Any non-empty object goes through Read, which looks up every key listed
            /// there.
            /// </summary>
            public static JSONData Parse(JSONObject json)
            {
                if (!IsEmptyObject(json))
                {
                    JSONData r = new JSONData();
                    r.Read(json);
                    return r;
                }
                else
                {
                    return null;
                }
            }

            /// <summary>
            /// Fills every field in one pass. Scalar ints go through CastInt, each list is a new
            /// List so a reused instance does not keep old entries, and nested objects are handed
            /// to the matching class's Parse.
            /// </summary>
            public void Read(JSONObject json)
            {
                // coolDownSec and coolDownGem take the same CastInt path, so "30" and 30 both give
                // 30.
                coolDownSec = ApiArrowGrandArenaStatusReceive.CastInt(json["coolDownSec"]);
                coolDownGem = ApiArrowGrandArenaStatusReceive.CastInt(json["coolDownGem"]);
                // chance, unitIds, defenseUnitIds and rates become null when the input holds {}
                // for them, because their Parse methods share the empty-object rule.
                chance = ApiArrowGrandArenaStatusReceive.JSONDataChance.Parse(json["chance"].Obj);
                rank = ApiArrowGrandArenaStatusReceive.CastInt(json["rank"]);
                power = new List<int>();
                // Each element is converted on its own, so a mixed array such as ["5", 7] becomes
                // the list 5, 7.
                foreach (var i in json["power"].Array)
                {
                    power.Add(ApiArrowGrandArenaStatusReceive.CastInt(i));
                }
                defensePower = new List<int>();
                foreach (var i in json["defensePower"].Array)
                {
                    defensePower.Add(ApiArrowGrandArenaStatusReceive.CastInt(i));
                }
                // unitIds and defenseUnitIds are parsed by different classes that read the same
                // three list keys.
                unitIds = ApiArrowGrandArenaStatusReceive.JSONDataUnitIds.Parse(json["unitIds"].Obj);
                defenseUnitIds = ApiArrowGrandArenaStatusReceive.JSONDataDefenseUnitIds.Parse(json["defenseUnitIds"].Obj);
                rewards = new List<JSONDataRewards>();
                foreach (var i in json["rewards"].Array)
                {
                    // Each reward element goes through JSONDataRewards.Parse, so an {} element is
                    // stored as null and keeps its position.
                    rewards.Add(ApiArrowGrandArenaStatusReceive.JSONDataRewards.Parse(i.Obj));
                }
                arenaEnemies = new List<JSONDataArenaEnemies>();
                foreach (var i in json["arenaEnemies"].Array)
                {
                    arenaEnemies.Add(ApiArrowGrandArenaStatusReceive.JSONDataArenaEnemies.Parse(i.Obj));
                }
                rates = ApiArrowGrandArenaStatusReceive.JSONDataRates.Parse(json["rates"].Obj);
                // Each value is looked up by name, so the order of keys in the input does not
                // matter. If a conversion throws partway, the fields assigned before it keep their
                // new values and the later ones keep their old values.
                guildId = ApiArrowGrandArenaStatusReceive.CastInt(json["guildId"]);
            }

            /// <summary>
            /// Builds a fresh object with the same keys Read consumes, so output fed back through
            /// Parse reproduces the record. Every nested member and list must be non-null, because
            /// each one is dereferenced without a check; a record that parsed a {} member into null
            /// throws NullReferenceException here.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["coolDownSec"] = coolDownSec;
                json["coolDownGem"] = coolDownGem;
                json["chance"] = chance.ToJSONObject();
                json["rank"] = rank;
                // The empty array is stored under its key first and then filled through
                // json["power"].Array, so the elements end up in the array held by the object.
                json["power"] = new JSONArray();
                foreach (var i in power)
                {
                    json["power"].Array.Add(i);
                }
                json["defensePower"] = new JSONArray();
                foreach (var i in defensePower)
                {
                    json["defensePower"].Array.Add(i);
                }
                json["unitIds"] = unitIds.ToJSONObject();
                json["defenseUnitIds"] = defenseUnitIds.ToJSONObject();
                json["rewards"] = new JSONArray();
                foreach (var i in rewards)
                {
                    json["rewards"].Array.Add(i.ToJSONObject());
                }
                json["arenaEnemies"] = new JSONArray();
                foreach (var i in arenaEnemies)
                {
                    json["arenaEnemies"].Array.Add(i.ToJSONObject());
                }
                json["rates"] = rates.ToJSONObject();
                json["guildId"] = guildId;
                return json;
            }
        }
        /// <summary>
        /// Four integers read from the chance object under the keys num, buyNum, buyGem and buyMax.
        /// Like each class here, it pairs a Parse that maps {} to null with a Read and a
        /// ToJSONObject over the same keys.
        /// </summary>
        public class JSONDataChance : ApiArrowInterface
        {
            public int num;
            public int buyNum;
            public int buyGem;
            public int buyMax;

            /// <summary>
            /// An object with no keys returns null instead of a record with zeroed fields, so after
            /// JSONData.Read a null chance means the input held {}.
            /// </summary>
            public static JSONDataChance Parse(JSONObject json)
            {
                if (!IsEmptyObject(json))
                {
                    JSONDataChance r = new JSONDataChance();
                    r.Read(json);
                    return r;
                }
                else
                {
                    return null;
                }
            }

            /// <summary>
            /// Each value may arrive as a number or as a numeric string. ToJSONObject always writes
            /// numbers back, so a "3" read in comes out as 3.
            /// </summary>
            public void Read(JSONObject json)
            {
                num = ApiArrowGrandArenaStatusReceive.CastInt(json["num"]);
                buyNum = ApiArrowGrandArenaStatusReceive.CastInt(json["buyNum"]);
                buyGem = ApiArrowGrandArenaStatusReceive.CastInt(json["buyGem"]);
                buyMax = ApiArrowGrandArenaStatusReceive.CastInt(json["buyMax"]);
            }

            /// <summary>
            /// Writes all four ints as JSON numbers, so string-encoded input comes back as numbers.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["num"] = num;
                json["buyNum"] = buyNum;
                json["buyGem"] = buyGem;
                json["buyMax"] = buyMax;
                return json;
            }
        }
        /// <summary>
        /// Groups three unit lists under the keys units0, units1 and units2, and each list's
        /// elements are parsed by their own class; all three element classes read identical keys.
        /// </summary>
        public class JSONDataUnitIds : ApiArrowInterface
        {
            public List<JSONDataUnitIdsUnits0> units0;
            public List<JSONDataUnitIdsUnits1> units1;
            public List<JSONDataUnitIdsUnits2> units2;

            public static JSONDataUnitIds Parse(JSONObject json)
            {
                if (!IsEmptyObject(json))
                {
                    JSONDataUnitIds r = new JSONDataUnitIds();
                    r.Read(json);
                    return r;
                }
                else
                {
                    return null;
                }
            }

            /// <summary>
            /// Each list is rebuilt from its array in order, so each list's count equals its source
            /// array's length, with {} elements kept as null.
            /// </summary>
            public void Read(JSONObject json)
            {
                units0 = new List<JSONDataUnitIdsUnits0>();
                foreach (var i in json["units0"].Array)
                {
                    units0.Add(ApiArrowGrandArenaStatusReceive.JSONDataUnitIdsUnits0.Parse(i.Obj));
                }
                units1 = new List<JSONDataUnitIdsUnits1>();
                foreach (var i in json["units1"].Array)
                {
                    units1.Add(ApiArrowGrandArenaStatusReceive.JSONDataUnitIdsUnits1.Parse(i.Obj));
                }
                units2 = new List<JSONDataUnitIdsUnits2>();
                foreach (var i in json["units2"].Array)
                {
                    units2.Add(ApiArrowGrandArenaStatusReceive.JSONDataUnitIdsUnits2.Parse(i.Obj));
                }
            }

            /// <summary>
            /// Writes the lists back under their original keys. Every list and element must be
            /// non-null, since each element's ToJSONObject is called directly.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["units0"] = new JSONArray();
                foreach (var i in units0)
                {
                    json["units0"].Array.Add(i.ToJSONObject());
                }
                json["units1"] = new JSONArray();
                foreach (var i in units1)
                {
                    json["units1"].Array.Add(i.ToJSONObject());
                }
                json["units2"] = new JSONArray();
                foreach (var i in units2)
                {
                    json["units2"].Array.Add(i.ToJSONObject());
                }
                return json;
            }
        }
        /// <summary>
        /// One unit entry with id, evolveLv, promoteLv and level, all read through CastInt; the
        /// same four keys appear in every unit class in this file.
        /// </summary>
        public class JSONDataUnitIdsUnits0 : ApiArrowInterface
        {
            public int id;
            public int evolveLv;
            public int promoteLv;
            public int level;

            /// <summary>
            /// As with each Parse here, {} yields null and any other object is passed to Read on a
            /// new instance.
            /// </summary>
            public static JSONDataUnitIdsUnits0 Parse(JSONObject json)
            {
                if (!IsEmptyObject(json))
                {
                    JSONDataUnitIdsUnits0 r = new JSONDataUnitIdsUnits0();
                    r.Read(json);
                    return r;
                }
                else
                {
                    return null;
                }
            }

            /// <summary>
            /// Every one of the four keys is looked up and converted, with no fallback value for
            /// any of them.
            /// </summary>
            public void Read(JSONObject json)
            {
                id = ApiArrowGrandArenaStatusReceive.CastInt(json["id"]);
                evolveLv = ApiArrowGrandArenaStatusReceive.CastInt(json["evolveLv"]);
                promoteLv = ApiArrowGrandArenaStatusReceive.CastInt(json["promoteLv"]);
                level = ApiArrowGrandArenaStatusReceive.CastInt(json["level"]);
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = id;
                json["evolveLv"] = evolveLv;
                json["promoteLv"] = promoteLv;
                json["level"] = level;
                return json;
            }
        }
        /// <summary>
        /// Uses the same keys and conversions as JSONDataUnitIdsUnits0; only the element type of
        /// the units1 list differs.
        /// </summary>
        public class JSONDataUnitIdsUnits1 : ApiArrowInterface
        {
            public int id;
            public int evolveLv;
            public int promoteLv;
            public int level;

            public static JSONDataUnitIdsUnits1 Parse(JSONObject json)
            {
                if (!IsEmptyObject(json))
                {
                    JSONDataUnitIdsUnits1 r = new JSONDataUnitIdsUnits1();
                    r.Read(json);
                    return r;
                }
                else
                {
                    return null;
                }
            }

            public void Read(JSONObject json)
            {
                id = ApiArrowGrandArenaStatusReceive.CastInt(json["id"]);
                evolveLv = ApiArrowGrandArenaStatusReceive.CastInt(json["evolveLv"]);
                promoteLv = ApiArrowGrandArenaStatusReceive.CastInt(json["promoteLv"]);
                level = ApiArrowGrandArenaStatusReceive.CastInt(json["level"]);
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = id;
                json["evolveLv"] = evolveLv;
                json["promoteLv"] = promoteLv;
                json["level"] = level;
                return json;
            }
        }
        /// <summary>
        /// Uses the same keys and conversions as the other unit entry classes; it serves as the
        /// element type of units2.
        /// </summary>
        public class JSONDataUnitIdsUnits2 : ApiArrowInterface
        {
            public int id;
            public int evolveLv;
            public int promoteLv;
            public int level;

            public static JSONDataUnitIdsUnits2 Parse(JSONObject json)
            {
                if (!IsEmptyObject(json))
                {
                    JSONDataUnitIdsUnits2 r = new JSONDataUnitIdsUnits2();
                    r.Read(json);
                    return r;
                }
                else
                {
                    return null;
                }
            }

            public void Read(JSONObject json)
            {
                id = ApiArrowGrandArenaStatusReceive.CastInt(json["id"]);
                evolveLv = ApiArrowGrandArenaStatusReceive.CastInt(json["evolveLv"]);
                promoteLv = ApiArrowGrandArenaStatusReceive.CastInt(json["promoteLv"]);
                level = ApiArrowGrandArenaStatusReceive.CastInt(json["level"]);
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = id;
                json["evolveLv"] = evolveLv;
                json["promoteLv"] = promoteLv;
                json["level"] = level;
                return json;
            }
        }
        /// <summary>
        /// Mirrors JSONDataUnitIds for the defenseUnitIds key, with its own element types for
        /// units0, units1 and units2 but the same keys and the same per-element Parse rule.
        /// </summary>
        public class JSONDataDefenseUnitIds : ApiArrowInterface
        {
            public List<JSONDataDefenseUnitIdsUnits0> units0;
            public List<JSONDataDefenseUnitIdsUnits1> units1;
            public List<JSONDataDefenseUnitIdsUnits2> units2;

            public static JSONDataDefenseUnitIds Parse(JSONObject json)
            {
                if (!IsEmptyObject(json))
                {
                    JSONDataDefenseUnitIds r = new JSONDataDefenseUnitIds();
                    r.Read(json);
                    return r;
                }
                else
                {
                    return null;
                }
            }

            /// <summary>
            /// Replaces all three lists on each call; an element equal to {} adds null rather than
            /// being dropped.
            /// </summary>
            public void Read(JSONObject json)
            {
                units0 = new List<JSONDataDefenseUnitIdsUnits0>();
                foreach (var i in json["units0"].Array)
                {
                    units0.Add(ApiArrowGrandArenaStatusReceive.JSONDataDefenseUnitIdsUnits0.Parse(i.Obj));
                }
                units1 = new List<JSONDataDefenseUnitIdsUnits1>();
                foreach (var i in json["units1"].Array)
                {
                    units1.Add(ApiArrowGrandArenaStatusReceive.JSONDataDefenseUnitIdsUnits1.Parse(i.Obj));
                }
                units2 = new List<JSONDataDefenseUnitIdsUnits2>();
                foreach (var i in json["units2"].Array)
                {
                    units2.Add(ApiArrowGrandArenaStatusReceive.JSONDataDefenseUnitIdsUnits2.Parse(i.Obj));
                }
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["units0"] = new JSONArray();
                foreach (var i in units0)
                {
                    json["units0"].Array.Add(i.ToJSONObject());
                }
                json["units1"] = new JSONArray();
                foreach (var i in units1)
                {
                    json["units1"].Array.Add(i.ToJSONObject());
                }
                json["units2"] = new JSONArray();
                foreach (var i in units2)
                {
                    json["units2"].Array.Add(i.ToJSONObject());
                }
                return json;
            }
        }
        /// <summary>
        /// Defense unit entry that reads and writes the same four integer keys as the other unit
        /// classes, so a numeric string such as "12" for level comes back out as the number 12.
        /// </summary>
        public class JSONDataDefenseUnitIdsUnits0 : ApiArrowInterface
        {
            public int id;
            public int evolveLv;
            public int promoteLv;
            public int level;

            public static JSONDataDefenseUnitIdsUnits0 Parse(JSONObject json)
            {
                if (!IsEmptyObject(json))
                {
                    JSONDataDefenseUnitIdsUnits0 r = new JSONDataDefenseUnitIdsUnits0();
                    r.Read(json);
                    return r;
                }
                else
                {
                    return null;
                }
            }

            public void Read(JSONObject json)
            {
                id = ApiArrowGrandArenaStatusReceive.CastInt(json["id"]);
                evolveLv = ApiArrowGrandArenaStatusReceive.CastInt(json["evolveLv"]);
                promoteLv = ApiArrowGrandArenaStatusReceive.CastInt(json["promoteLv"]);
                level = ApiArrowGrandArenaStatusReceive.CastInt(json["level"]);
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = id;
                json["evolveLv"] = evolveLv;
                json["promoteLv"] = promoteLv;
                json["level"] = level;
                return json;
            }
        }
        /// <summary>
        /// Same four integer keys as the other defense unit entries; it is the element type of the
        /// units1 list.
        /// </summary>
        public class JSONDataDefenseUnitIdsUnits1 : ApiArrowInterface
        {
            public int id;
            public int evolveLv;
            public int promoteLv;
            public int level;

            public static JSONDataDefenseUnitIdsUnits1 Parse(JSONObject json)
            {
                if (!IsEmptyObject(json))
                {
                    JSONDataDefenseUnitIdsUnits1 r = new JSONDataDefenseUnitIdsUnits1();
                    r.Read(json);
                    return r;
                }
                else
                {
                    return null;
                }
            }

            public void Read(JSONObject json)
            {
                id = ApiArrowGrandArenaStatusReceive.CastInt(json["id"]);
                evolveLv = ApiArrowGrandArenaStatusReceive.CastInt(json["evolveLv"]);
                promoteLv = ApiArrowGrandArenaStatusReceive.CastInt(json["promoteLv"]);
                level = ApiArrowGrandArenaStatusReceive.CastInt(json["level"]);
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = id;
                json["evolveLv"] = evolveLv;
                json["promoteLv"] = promoteLv;
                json["level"] = level;
                return json;
            }
        }
        /// <summary>
        /// Same four integer keys as the other defense unit entries; it is the element type of the
        /// units2 list.
        /// </summary>
        public class JSONDataDefenseUnitIdsUnits2 : ApiArrowInterface
        {
            public int id;
            public int evolveLv;
            public int promoteLv;
            public int level;

            public static JSONDataDefenseUnitIdsUnits2 Parse(JSONObject json)
            {
                if (!IsEmptyObject(json))
                {
                    JSONDataDefenseUnitIdsUnits2 r = new JSONDataDefenseUnitIdsUnits2();
                    r.Read(json);
                    return r;
                }
                else
                {
                    return null;
                }
            }

            public void Read(JSONObject json)
            {
                id = ApiArrowGrandArenaStatusReceive.CastInt(json["id"]);
                evolveLv = ApiArrowGrandArenaStatusReceive.CastInt(json["evolveLv"]);
                promoteLv = ApiArrowGrandArenaStatusReceive.CastInt(json["promoteLv"]);
                level = ApiArrowGrandArenaStatusReceive.CastInt(json["level"]);
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = id;
                json["evolveLv"] = evolveLv;
                json["promoteLv"] = promoteLv;
                json["level"] = level;
                return json;
            }
        }
        /// <summary>
        /// One reward entry with the integer keys from and moneyArena; an entry given as {} parses
        /// to null.
        /// </summary>
        public class JSONDataRewards : ApiArrowInterface
        {
            public int from;
            public int moneyArena;

            public static JSONDataRewards Parse(JSONObject json)
            {
                if (!IsEmptyObject(json))
                {
                    JSONDataRewards r = new JSONDataRewards();
                    r.Read(json);
                    return r;
                }
                else
                {
                    return null;
                }
            }

            /// <summary>
            /// Both keys go through CastInt, so from given as "10" and moneyArena given as 500 both
            /// become ints.
            /// </summary>
            public void Read(JSONObject json)
            {
                from = ApiArrowGrandArenaStatusReceive.CastInt(json["from"]);
                moneyArena = ApiArrowGrandArenaStatusReceive.CastInt(json["moneyArena"]);
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["from"] = from;
                json["moneyArena"] = moneyArena;
                return json;
            }
        }
        /// <summary>
        /// One opponent entry that mixes 64-bit ids, plain strings, ints, an int list and a nested
        /// unit group, each read by the path suited to its type.
        /// </summary>
        public class JSONDataArenaEnemies : ApiArrowInterface
        {
            public long battleId;
            public long userId;
            public string name;
            public int icon;
            public int level;
            public int rank;
            public List<int> power;
            public string guildName;
            public JSONDataArenaEnemiesUnitIds unitIds;

            public static JSONDataArenaEnemies Parse(JSONObject json)
            {
                if (!IsEmptyObject(json))
                {
                    JSONDataArenaEnemies r = new JSONDataArenaEnemies();
                    r.Read(json);
                    return r;
                }
                else
                {
                    return null;
                }
            }

            public void Read(JSONObject json)
            {
                // battleId and userId use CastLong, so ids beyond int's range, such as 3000000000,
                // are kept in full.
                battleId = ApiArrowGrandArenaStatusReceive.CastLong(json["battleId"]);
                userId = ApiArrowGrandArenaStatusReceive.CastLong(json["userId"]);
                // name and guildName are taken straight from Str with no conversion, unlike the
                // numeric keys, so a value that is not a JSON string is not turned into text here.
                name = json["name"].Str;
                icon = ApiArrowGrandArenaStatusReceive.CastInt(json["icon"]);
                level = ApiArrowGrandArenaStatusReceive.CastInt(json["level"]);
                rank = ApiArrowGrandArenaStatusReceive.CastInt(json["rank"]);
                power = new List<int>();
                // power is rebuilt on each call, with each element going through CastInt, the same
                // way as the power list of the top-level record.
                foreach (var i in json["power"].Array)
                {
                    power.Add(ApiArrowGrandArenaStatusReceive.CastInt(i));
                }
                guildName = json["guildName"].Str;
                // unitIds becomes null when the input holds {}, and ToJSONObject then throws
                // NullReferenceException when it calls unitIds.ToJSONObject.
                unitIds = ApiArrowGrandArenaStatusReceive.JSONDataArenaEnemiesUnitIds.Parse(json["unitIds"].Obj);
            }

            /// <summary>
            /// Writes the long ids back as numbers and the two strings as they are. The key names
            /// match Read, so when power and unitIds are set, the output parses back into an equal
            /// entry.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["battleId"] = battleId;
                json["userId"] = userId;
                json["name"] = name;
                json["icon"] = icon;
                json["level"] = level;
                json["rank"] = rank;
                json["power"] = new JSONArray();
                foreach (var i in power)
                {
                    json["power"].Array.Add(i);
                }
                json["guildName"] = guildName;
                json["unitIds"] = unitIds.ToJSONObject();
                return json;
            }
        }
        /// <summary>
        /// Same three-list layout as JSONDataUnitIds, read from the unitIds key of an arena enemy
        /// entry.
        /// </summary>
        public class JSONDataArenaEnemiesUnitIds : ApiArrowInterface
        {
            public List<JSONDataArenaEnemiesUnitIdsUnits0> units0;
            public List<JSONDataArenaEnemiesUnitIdsUnits1> units1;
            public List<JSONDataArenaEnemiesUnitIdsUnits2> units2;

            public static JSONDataArenaEnemiesUnitIds Parse(JSONObject json)
            {
                if (!IsEmptyObject(json))
                {
                    JSONDataArenaEnemiesUnitIds r = new JSONDataArenaEnemiesUnitIds();
                    r.Read(json);
                    return r;
                }
                else
                {
                    return null;
                }
            }

            /// <summary>
            /// Each list takes its length from its source array and keeps {} elements as null
            /// entries.
            /// </summary>
            public void Read(JSONObject json)
            {
                units0 = new List<JSONDataArenaEnemiesUnitIdsUnits0>();
                foreach (var i in json["units0"].Array)
                {
                    units0.Add(ApiArrowGrandArenaStatusReceive.JSONDataArenaEnemiesUnitIdsUnits0.Parse(i.Obj));
                }
                units1 = new List<JSONDataArenaEnemiesUnitIdsUnits1>();
                foreach (var i in json["units1"].Array)
                {
                    units1.Add(ApiArrowGrandArenaStatusReceive.JSONDataArenaEnemiesUnitIdsUnits1.Parse(i.Obj));
                }
                units2 = new List<JSONDataArenaEnemiesUnitIdsUnits2>();
                foreach (var i in json["units2"].Array)
                {
                    units2.Add(ApiArrowGrandArenaStatusReceive.JSONDataArenaEnemiesUnitIdsUnits2.Parse(i.Obj));
                }
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["units0"] = new JSONArray();
                foreach (var i in units0)
                {
                    json["units0"].Array.Add(i.ToJSONObject());
                }
                json["units1"] = new JSONArray();
                foreach (var i in units1)
                {
                    json["units1"].Array.Add(i.ToJSONObject());
                }
                json["units2"] = new JSONArray();
                foreach (var i in units2)
                {
                    json["units2"].Array.Add(i.ToJSONObject());
                }
                return json;
            }
        }
        /// <summary>
        /// Opponent unit entry with the shared four integer keys, used for the units0 list.
        /// </summary>
        public class JSONDataArenaEnemiesUnitIdsUnits0 : ApiArrowInterface
        {
            public int id;
            public int evolveLv;
            public int promoteLv;
            public int level;

            public static JSONDataArenaEnemiesUnitIdsUnits0 Parse(JSONObject json)
            {
                if (!IsEmptyObject(json))
                {
                    JSONDataArenaEnemiesUnitIdsUnits0 r = new JSONDataArenaEnemiesUnitIdsUnits0();
                    r.Read(json);
                    return r;
                }
                else
                {
                    return null;
                }
            }

            public void Read(JSONObject json)
            {
                id = ApiArrowGrandArenaStatusReceive.CastInt(json["id"]);
                evolveLv = ApiArrowGrandArenaStatusReceive.CastInt(json["evolveLv"]);
                promoteLv = ApiArrowGrandArenaStatusReceive.CastInt(json["promoteLv"]);
                level = ApiArrowGrandArenaStatusReceive.CastInt(json["level"]);
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = id;
                json["evolveLv"] = evolveLv;
                json["promoteLv"] = promoteLv;
                json["level"] = level;
                return json;
            }
        }
        /// <summary>
        /// Opponent unit entry with the shared four integer keys, used for the units1 list.
        /// </summary>
        public class JSONDataArenaEnemiesUnitIdsUnits1 : ApiArrowInterface
        {
            public int id;
            public int evolveLv;
            public int promoteLv;
            public int level;

            public static JSONDataArenaEnemiesUnitIdsUnits1 Parse(JSONObject json)
            {
                if (!IsEmptyObject(json))
                {
                    JSONDataArenaEnemiesUnitIdsUnits1 r = new JSONDataArenaEnemiesUnitIdsUnits1();
                    r.Read(json);
                    return r;
                }
                else
                {
                    return null;
                }
            }

            public void Read(JSONObject json)
            {
                id = ApiArrowGrandArenaStatusReceive.CastInt(json["id"]);
                evolveLv = ApiArrowGrandArenaStatusReceive.CastInt(json["evolveLv"]);
                promoteLv = ApiArrowGrandArenaStatusReceive.CastInt(json["promoteLv"]);
                level = ApiArrowGrandArenaStatusReceive.CastInt(json["level"]);
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = id;
                json["evolveLv"] = evolveLv;
                json["promoteLv"] = promoteLv;
                json["level"] = level;
                return json;
            }
        }
        /// <summary>
        /// Opponent unit entry with the shared four integer keys, used for the units2 list.
        /// </summary>
        public class JSONDataArenaEnemiesUnitIdsUnits2 : ApiArrowInterface
        {
            public int id;
            public int evolveLv;
            public int promoteLv;
            public int level;

            public static JSONDataArenaEnemiesUnitIdsUnits2 Parse(JSONObject json)
            {
                if (!IsEmptyObject(json))
                {
                    JSONDataArenaEnemiesUnitIdsUnits2 r = new JSONDataArenaEnemiesUnitIdsUnits2();
                    r.Read(json);
                    return r;
                }
                else
                {
                    return null;
                }
            }

            public void Read(JSONObject json)
            {
                id = ApiArrowGrandArenaStatusReceive.CastInt(json["id"]);
                evolveLv = ApiArrowGrandArenaStatusReceive.CastInt(json["evolveLv"]);
                promoteLv = ApiArrowGrandArenaStatusReceive.CastInt(json["promoteLv"]);
                level = ApiArrowGrandArenaStatusReceive.CastInt(json["level"]);
            }

            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = id;
                json["evolveLv"] = evolveLv;
                json["promoteLv"] = promoteLv;
                json["level"] = level;
                return json;
            }
        }
        /// <summary>
        /// Three integer values from the rates object. rateGetTime is read as a plain int through
        /// CastInt, not through StringToDateTime.
        /// </summary>
        public class JSONDataRates : ApiArrowInterface
        {
            public int getRate;
            public int rate;
            public int rateGetTime;

            public static JSONDataRates Parse(JSONObject json)
            {
                if (!IsEmptyObject(json))
                {
                    JSONDataRates r = new JSONDataRates();
                    r.Read(json);
                    return r;
                }
                else
                {
                    return null;
                }
            }

            /// <summary>
            /// All three keys accept a number or a numeric string, and a fractional number is cut
            /// to its whole part by the cast in CastInt.
            /// </summary>
            public void Read(JSONObject json)
            {
                getRate = ApiArrowGrandArenaStatusReceive.CastInt(json["getRate"]);
                rate = ApiArrowGrandArenaStatusReceive.CastInt(json["rate"]);
                rateGetTime = ApiArrowGrandArenaStatusReceive.CastInt(json["rateGetTime"]);
            }

            /// <summary>
            /// Writes the three ints back as JSON numbers under the keys Read looks up, so a rates
            /// object keeps its values through a Read and ToJSONObject round trip, with any string
            /// values turned into numbers.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["getRate"] = getRate;
                json["rate"] = rate;
                json["rateGetTime"] = rateGetTime;
                return json;
            }
        }
    }
}
