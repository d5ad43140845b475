/*
 * Parses JSON text into nested typed records of units, waves, grand arena units and waves, bonus
 * items and a transaction id, and can turn those records back into JSON. Text is trimmed and sent
 * to an array or object parser based on its first character. Each top-level object becomes a
 * JSONData, whose Read walks five arrays and hands each element to the matching nested type's
 * static Parse. Every nested type works the same way: Parse returns null for an empty object and
 * otherwise builds an instance and calls Read, and ToJSONObject writes the same keys back. Numbers
 * pass through CastInt, which accepts either a JSON number or a numeric string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;


namespace Dalmeria.Arrow.Utility.Json
{
    /// <summary>
    /// Holds the parsed list and the private static helpers IsEmptyObject, CastInt, CastLong and
    /// DeserializeString. The nested record types can call these helpers only because they are
    /// declared inside this class.
    /// </summary>
    public class ApiArrowArenaStartReceive
    {
        /// <summary>
        /// Null until Parse or ParseString runs. Each call replaces it with a fresh list rather
        /// than appending, and an entry is null wherever the input array held an empty object.
        /// </summary>
        public List<JSONData> m_data;
        /// <summary>
        /// Returns the same List instance as m_data, so changes made through it are visible in the
        /// field.
        /// </summary>
        public List<JSONData> Data
        {
            get { return m_data; }
        }

        /// <summary>
        /// Expects a top-level array. DeserializeString returns a JSONObject for text not starting
        /// with '[', and the cast to JSONArray then throws InvalidCastException.
        /// </summary>
        public void ParseString(string jsonString)
        {
            JSONArray obj = (JSONArray)DeserializeString(jsonString);
            Parse(obj);
        }

        /// <summary>
        /// Each element's Obj goes to JSONData.Parse, and an element that is {} adds a null entry,
        /// so the list length always equals the array length. Example: [{...},{}] gives two
        /// entries, the second one null.
        /// </summary>
        public void Parse(JSONArray json)
        {
            m_data = new List<JSONData>();
            foreach (JSONValue jsonValue in json)
            {
                JSONData data = JSONData.Parse(jsonValue.Obj);
                m_data.Add(data);
            }
        }

        /// <summary>
        /// Single-object counterpart of ParseString. Text starting with '[' after trimming yields a
        /// JSONArray, and the cast to JSONObject throws.
        /// </summary>
        public static JSONData ParseStringOne(string jsonString)
        {
            JSONObject obj = (JSONObject)DeserializeString(jsonString);
            return ParseOne(obj);
        }

        /// <summary>
        /// Returns null when the object is {}, so callers must check the result before using it.
        /// </summary>
        public static JSONData ParseOne(JSONObject value)
        {
            JSONData info = JSONData.Parse(value);
            return info;
        }

        /// <summary>
        /// Used by every nested Parse to turn {} into null. For objects, Take(1).Count() only
        /// checks whether at least one key exists, without counting all of them. For arrays it
        /// checks Length, and any other value type, such as a number or string, is never treated as
        /// empty.
        /// </summary>
        static bool IsEmptyObject(JSONValue value)
        {
            if (value.Type == JSONValueType.Object)
            {
                JSONObject obj = value.Obj;
                return 0 == obj.Take(1).Count();
            }
            else if (value.Type == JSONValueType.Array)
            {
                JSONArray arr = value.Array;
                return 0 == arr.Length;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// When the value carries no string, its number is cast, which truncates toward zero: 3.9
        /// gives 3 and -3.9 gives -3. A string value goes through int.Parse, so "42" gives 42,
        /// while "4.5" or "" throws FormatException.
        /// </summary>
        static int CastInt(JSONValue json)
        {
            if (json.Str == null)
            {
                return (int)json.Number;
            }
            return int.Parse(json.Str);
        }

        /// <summary>
        /// Same rule as CastInt but with a 64-bit range, so a value such as "3000000000" that
        /// int.Parse would reject as too large is accepted here.
        /// </summary>
        static long CastLong(JSONValue json)
        {
            if (json.Str == null)
            {
                return (long)json.Number;
            }
            return long.Parse(json.Str);
        }

        /// <summary>
        /// Reads the value as whole seconds since the Unix epoch and returns a DateTime of kind
        /// Utc. For example, 86400 gives exactly one day after the epoch. Any fractional part is
        /// dropped by CastLong before AddSeconds runs.
        /// </summary>
        static DateTime StringToDateTime(JSONValue json)
        {
            DateTime offset = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
            return offset;
        }

        /// <summary>
        /// Only the first non-blank character picks the parser, and anything not starting with '['
        /// goes to JSONObject.Parse. Empty or whitespace-only input has no character at index 0 and
        /// throws IndexOutOfRangeException.
        /// </summary>
        static object DeserializeString(string jsonString)
        {
            // Trimming first means text like "  [..." is still recognised as an array.
            jsonString = jsonString.TrimStart();
            if (jsonString[0] == '[')
            {
                JSONArray m_objArray = JSONArray.Parse(jsonString);
                return m_objArray;
            }
            else
            {
                JSONObject m_objObject = JSONObject.Parse(jsonString);
                return m_objObject;
            }
        }


        /// <summary>
        /// One top-level record. Read assigns all five lists and transactionId, but an instance
        /// made with the constructor alone leaves them null.
        /// </summary>
        public class JSONData : ApiArrowInterface
        {

            public List<JSONDataBattleUnits> battleUnits;
            public List<JSONDataWavesPvp> wavesPvp;
            public List<JSONDataGrandArenaBattleUnits> grandArenaBattleUnits;
            public List<JSONDataGrandArenaWavesPvp> grandArenaWavesPvp;
            public List<JSONDataBonusItems> bonusItems;
            /// <summary>
            /// Read takes the raw Str with no CastInt step, so unlike the numeric fields, this
            /// value is not converted from another JSON type.
            /// </summary>
            public string transactionId;

            /// <summary>
            /// Returns null for {}. Any other object is read in full, and Read has no fallback for
            /// a missing key or for one that is not an array.
            /// </summary>
            public static JSONData Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                JSONData data = new JSONData();
                data.Read(json);
                return data;
            }

            public JSONData()
            {
            }

            /// <summary>
            /// Every list is recreated on each call, so calling Read twice replaces the data rather
            /// than appending. Keys are looked up by name, so their order in the input does not
            /// matter.
            /// </summary>
            public void Read(JSONObject json) {
                battleUnits = new List<JSONDataBattleUnits>();
                foreach (JSONValue jsonValueArrayElement in json["battleUnits"].Array)
                {
                    // An element that is {} becomes a null entry here, and ToJSONObject later
                    // writes it back as {}.
                    battleUnits.Add(JSONDataBattleUnits.Parse(jsonValueArrayElement.Obj));
                }
                wavesPvp = new List<JSONDataWavesPvp>();
                foreach (JSONValue jsonValueArrayElement in json["wavesPvp"].Array)
                {
                    wavesPvp.Add(JSONDataWavesPvp.Parse(jsonValueArrayElement.Obj));
                }
                grandArenaBattleUnits = new List<JSONDataGrandArenaBattleUnits>();
                foreach (JSONValue jsonValueArrayElement in json["grandArenaBattleUnits"].Array)
                {
                    grandArenaBattleUnits.Add(JSONDataGrandArenaBattleUnits.Parse(jsonValueArrayElement.Obj));
                }
                grandArenaWavesPvp = new List<JSONDataGrandArenaWavesPvp>();
                foreach (JSONValue jsonValueArrayElement in json["grandArenaWavesPvp"].Array)
                {
                    grandArenaWavesPvp.Add(JSONDataGrandArenaWavesPvp.Parse(jsonValueArrayElement.Obj));
                }
                bonusItems = new List<JSONDataBonusItems>();
                foreach (JSONValue jsonValueArrayElement in json["bonusItems"].Array)
                {
                    bonusItems.Add(JSONDataBonusItems.Parse(jsonValueArrayElement.Obj));
                }
                transactionId = json["transactionId"].Str;
            }

            /// <summary>
            /// This writes the same keys that Read consumes, so its output can be parsed again by
            /// Parse. Each list must be non-null; a null entry left by an empty object is written
            /// back as an empty object.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["battleUnits"] = new JSONArray();
                foreach (JSONDataBattleUnits battleUnitsElement in battleUnits)
                {
                    json["battleUnits"].Array.Add(battleUnitsElement != null ? battleUnitsElement.ToJSONObject() : new JSONObject());
                }
                json["wavesPvp"] = new JSONArray();
                foreach (JSONDataWavesPvp wavesPvpElement in wavesPvp)
                {
                    json["wavesPvp"].Array.Add(wavesPvpElement != null ? wavesPvpElement.ToJSONObject() : new JSONObject());
                }
                json["grandArenaBattleUnits"] = new JSONArray();
                foreach (JSONDataGrandArenaBattleUnits grandArenaBattleUnitsElement in grandArenaBattleUnits)
                {
                    json["grandArenaBattleUnits"].Array.Add(grandArenaBattleUnitsElement != null ? grandArenaBattleUnitsElement.ToJSONObject() : new JSONObject());
                }
                json["grandArenaWavesPvp"] = new JSONArray();
                foreach (JSONDataGrandArenaWavesPvp grandArenaWavesPvpElement in grandArenaWavesPvp)
                {
                    json["grandArenaWavesPvp"].Array.Add(grandArenaWavesPvpElement != null ? grandArenaWavesPvpElement.ToJSONObject() : new JSONObject());
                }
                json["bonusItems"] = new JSONArray();
                foreach (JSONDataBonusItems bonusItemsElement in bonusItems)
                {
                    json["bonusItems"].Array.Add(bonusItemsElement != null ? bonusItemsElement.ToJSONObject() : new JSONObject());
                }
                json["transactionId"] = transactionId;
                return json;
            }
        }

        /// <summary>
        /// One unit entry with eight integer stats, a list of integers, a nested skill object and a
        /// power value. Every number goes through CastInt, so each may arrive as a JSON number or a
        /// numeric string.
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

            /// <summary>
            /// Same empty-to-null rule as the other Parse methods, so a {} entry in the battleUnits
            /// array becomes null in the owning list.
            /// </summary>
            public static JSONDataBattleUnits Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                JSONDataBattleUnits data = new JSONDataBattleUnits();
                data.Read(json);
                return data;
            }

            public JSONDataBattleUnits()
            {
            }

            /// <summary>
            /// Reads every key unconditionally, so each of the eleven keys must be present in the
            /// input.
            /// </summary>
            public void Read(JSONObject json) {
                id = CastInt(json["id"]);
                level = CastInt(json["level"]);
                evolveLv = CastInt(json["evolveLv"]);
                promoteLv = CastInt(json["promoteLv"]);
                orderNo = CastInt(json["orderNo"]);
                hitPointRate = CastInt(json["hitPointRate"]);
                skillPoint = CastInt(json["skillPoint"]);
                recoverNum = CastInt(json["recoverNum"]);
                // A fresh list is created before the loop, so an empty array yields an empty list,
                // not null.
                grownParams = new List<int>();
                foreach (JSONValue jsonValueArrayElement in json["grownParams"].Array)
                {
                    grownParams.Add(CastInt(jsonValueArrayElement));
                }
                // Parse turns an empty {} into null, so skillParams can be null even after a
                // successful Read.
                skillParams = JSONDataBattleUnitsSkillParams.Parse(json["skillParams"].Obj);
                battlePower = CastInt(json["battlePower"]);
            }

            /// <summary>
            /// Inverse of Read, writing every key Read consumes. Numbers are written as JSON
            /// numbers even if they arrived as strings, so "42" comes back as 42.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = id;
                json["level"] = level;
                json["evolveLv"] = evolveLv;
                json["promoteLv"] = promoteLv;
                json["orderNo"] = orderNo;
                json["hitPointRate"] = hitPointRate;
                json["skillPoint"] = skillPoint;
                json["recoverNum"] = recoverNum;
                json["grownParams"] = new JSONArray();
                // grownParams must be non-null here; an instance filled by Read always satisfies
                // this.
                foreach (int grownParamsElement in grownParams)
                {
                    json["grownParams"].Array.Add(grownParamsElement);
                }
                // Writes {} for a null skillParams so the key is never missing, and reading the
                // output again yields null once more.
                json["skillParams"] = skillParams != null ? skillParams.ToJSONObject() : new JSONObject();
                json["battlePower"] = battlePower;
                return json;
            }
        }

        /// <summary>
        /// Five integer lists for a unit's skills, each element read with CastInt.
        /// </summary>
        public class JSONDataBattleUnitsSkillParams : ApiArrowInterface
        {
            public List<int> attack;
            public List<int> active;
            public List<int> passive0001;
            public List<int> passive0002;
            public List<int> passive0003;

            /// <summary>
            /// Returns null for {}, and the owning unit keeps that null as its skillParams.
            /// </summary>
            public static JSONDataBattleUnitsSkillParams Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                JSONDataBattleUnitsSkillParams data = new JSONDataBattleUnitsSkillParams();
                data.Read(json);
                return data;
            }

            public JSONDataBattleUnitsSkillParams()
            {
            }

            /// <summary>
            /// Each list is created before its loop, so an empty array gives an empty list and
            /// every field is non-null after Read.
            /// </summary>
            public void Read(JSONObject json) {
                attack = new List<int>();
                foreach (JSONValue jsonValueArrayElement in json["attack"].Array)
                {
                    attack.Add(CastInt(jsonValueArrayElement));
                }
                active = new List<int>();
                foreach (JSONValue jsonValueArrayElement in json["active"].Array)
                {
                    active.Add(CastInt(jsonValueArrayElement));
                }
                passive0001 = new List<int>();
                foreach (JSONValue jsonValueArrayElement in json["passive0001"].Array)
                {
                    passive0001.Add(CastInt(jsonValueArrayElement));
                }
                passive0002 = new List<int>();
                foreach (JSONValue jsonValueArrayElement in json["passive0002"].Array)
                {
                    passive0002.Add(CastInt(jsonValueArrayElement));
                }
                passive0003 = new List<int>();
                foreach (JSONValue jsonValueArrayElement in json["passive0003"].Array)
                {
                    passive0003.Add(CastInt(jsonValueArrayElement));
                }
            }

            /// <summary>
            /// All five lists must be non-null, which holds for instances from Parse. Example:
            /// attack read from [1,"2"] is written back as [1,2].
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["attack"] = new JSONArray();
                foreach (int attackElement in attack)
                {
                    json["attack"].Array.Add(attackElement);
                }
                json["active"] = new JSONArray();
                foreach (int activeElement in active)
                {
                    json["active"].Array.Add(activeElement);
                }
                json["passive0001"] = new JSONArray();
                foreach (int passive0001Element in passive0001)
                {
                    json["passive0001"].Array.Add(passive0001Element);
                }
                json["passive0002"] = new JSONArray();
                foreach (int passive0002Element in passive0002)
                {
                    json["passive0002"].Array.Add(passive0002Element);
                }
                json["passive0003"] = new JSONArray();
                foreach (int passive0003Element in passive0003)
                {
                    json["passive0003"].Array.Add(passive0003Element);
                }
                return json;
            }
        }

        /// <summary>
        /// Same keys and shape as JSONDataBattleUnits, but a separate type with its own skill type,
        /// so edits to one class do not carry over to the other.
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
            public int battlePower;

            /// <summary>
            /// Returns null for {}, leaving a null entry in JSONData.wavesPvp.
            /// </summary>
            public static JSONDataWavesPvp Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                JSONDataWavesPvp data = new JSONDataWavesPvp();
                data.Read(json);
                return data;
            }

            public JSONDataWavesPvp()
            {
            }

            /// <summary>
            /// Mirrors JSONDataBattleUnits.Read key for key; every key must exist, and numbers may
            /// be JSON numbers or numeric strings.
            /// </summary>
            public void Read(JSONObject json) {
                id = CastInt(json["id"]);
                level = CastInt(json["level"]);
                evolveLv = CastInt(json["evolveLv"]);
                promoteLv = CastInt(json["promoteLv"]);
                orderNo = CastInt(json["orderNo"]);
                hitPointRate = CastInt(json["hitPointRate"]);
                skillPoint = CastInt(json["skillPoint"]);
                recoverNum = CastInt(json["recoverNum"]);
                grownParams = new List<int>();
                foreach (JSONValue jsonValueArrayElement in json["grownParams"].Array)
                {
                    grownParams.Add(CastInt(jsonValueArrayElement));
                }
                // Uses the wave-specific skill type, which also turns {} into null.
                skillParams = JSONDataWavesPvpSkillParams.Parse(json["skillParams"].Obj);
                battlePower = CastInt(json["battlePower"]);
            }

            /// <summary>
            /// Writes the same eleven keys Read consumes, so the output can be passed back through
            /// Parse.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = id;
                json["level"] = level;
                json["evolveLv"] = evolveLv;
                json["promoteLv"] = promoteLv;
                json["orderNo"] = orderNo;
                json["hitPointRate"] = hitPointRate;
                json["skillPoint"] = skillPoint;
                json["recoverNum"] = recoverNum;
                json["grownParams"] = new JSONArray();
                foreach (int grownParamsElement in grownParams)
                {
                    json["grownParams"].Array.Add(grownParamsElement);
                }
                // A null skillParams becomes {}, keeping the round trip through Read stable.
                json["skillParams"] = skillParams != null ? skillParams.ToJSONObject() : new JSONObject();
                json["battlePower"] = battlePower;
                return json;
            }
        }

        /// <summary>
        /// Mirrors JSONDataBattleUnitsSkillParams key for key, with five integer lists.
        /// </summary>
        public class JSONDataWavesPvpSkillParams : ApiArrowInterface
        {
            public List<int> attack;
            public List<int> active;
            public List<int> passive0001;
            public List<int> passive0002;
            public List<int> passive0003;

            /// <summary>
            /// Returns null for {}, which the owning wave entry keeps as skillParams.
            /// </summary>
            public static JSONDataWavesPvpSkillParams Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                JSONDataWavesPvpSkillParams data = new JSONDataWavesPvpSkillParams();
                data.Read(json);
                return data;
            }

            public JSONDataWavesPvpSkillParams()
            {
            }

            /// <summary>
            /// Each list is rebuilt on every call, and an empty array leaves an empty list.
            /// </summary>
            public void Read(JSONObject json) {
                attack = new List<int>();
                foreach (JSONValue jsonValueArrayElement in json["attack"].Array)
                {
                    attack.Add(CastInt(jsonValueArrayElement));
                }
                active = new List<int>();
                foreach (JSONValue jsonValueArrayElement in json["active"].Array)
                {
                    active.Add(CastInt(jsonValueArrayElement));
                }
                passive0001 = new List<int>();
                foreach (JSONValue jsonValueArrayElement in json["passive0001"].Array)
                {
                    passive0001.Add(CastInt(jsonValueArrayElement));
                }
                passive0002 = new List<int>();
                foreach (JSONValue jsonValueArrayElement in json["passive0002"].Array)
                {
                    passive0002.Add(CastInt(jsonValueArrayElement));
                }
                passive0003 = new List<int>();
                foreach (JSONValue jsonValueArrayElement in json["passive0003"].Array)
                {
                    passive0003.Add(CastInt(jsonValueArrayElement));
                }
            }

            /// <summary>
            /// Requires all five lists to be non-null; Read guarantees this for instances it
            /// filled.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["attack"] = new JSONArray();
                foreach (int attackElement in attack)
                {
                    json["attack"].Array.Add(attackElement);
                }
                json["active"] = new JSONArray();
                foreach (int activeElement in active)
                {
                    json["active"].Array.Add(activeElement);
                }
                json["passive0001"] = new JSONArray();
                foreach (int passive0001Element in passive0001)
                {
                    json["passive0001"].Array.Add(passive0001Element);
                }
                json["passive0002"] = new JSONArray();
                foreach (int passive0002Element in passive0002)
                {
                    json["passive0002"].Array.Add(passive0002Element);
                }
                json["passive0003"] = new JSONArray();
                foreach (int passive0003Element in passive0003)
                {
                    json["passive0003"].Array.Add(passive0003Element);
                }
                return json;
            }
        }

        /// <summary>
        /// Wraps a single array under "units0", whose entries carry only an id.
        /// </summary>
        public class JSONDataGrandArenaBattleUnits : ApiArrowInterface
        {
            public List<JSONDataGrandArenaBattleUnitsUnits0> units0;

            /// <summary>
            /// Returns null for {}, giving a null entry in JSONData.grandArenaBattleUnits.
            /// </summary>
            public static JSONDataGrandArenaBattleUnits Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                JSONDataGrandArenaBattleUnits data = new JSONDataGrandArenaBattleUnits();
                data.Read(json);
                return data;
            }

            public JSONDataGrandArenaBattleUnits()
            {
            }

            /// <summary>
            /// An element that is {} becomes null in units0.
            /// </summary>
            public void Read(JSONObject json) {
                units0 = new List<JSONDataGrandArenaBattleUnitsUnits0>();
                foreach (JSONValue jsonValueArrayElement in json["units0"].Array)
                {
                    units0.Add(JSONDataGrandArenaBattleUnitsUnits0.Parse(jsonValueArrayElement.Obj));
                }
            }

            /// <summary>
            /// Writes each null entry in units0 as {} so array positions are kept; units0 itself
            /// must be non-null.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["units0"] = new JSONArray();
                foreach (JSONDataGrandArenaBattleUnitsUnits0 units0Element in units0)
                {
                    json["units0"].Array.Add(units0Element != null ? units0Element.ToJSONObject() : new JSONObject());
                }
                return json;
            }
        }

        /// <summary>
        /// Holds a single integer id read through CastInt.
        /// </summary>
        public class JSONDataGrandArenaBattleUnitsUnits0 : ApiArrowInterface
        {
            public int id;

            /// <summary>
            /// Returns null for {}, so an entry with no keys leaves a null slot in units0.
            /// </summary>
            public static JSONDataGrandArenaBattleUnitsUnits0 Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                JSONDataGrandArenaBattleUnitsUnits0 data = new JSONDataGrandArenaBattleUnitsUnits0();
                data.Read(json);
                return data;
            }

            public JSONDataGrandArenaBattleUnitsUnits0()
            {
            }

            /// <summary>
            /// "id" is the only key read; any other keys in the object are ignored.
            /// </summary>
            public void Read(JSONObject json) {
                id = CastInt(json["id"]);
            }

            /// <summary>
            /// Writes back just the id, so keys that Read ignored are not kept.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = id;
                return json;
            }
        }

        /// <summary>
        /// Same shape as JSONDataGrandArenaBattleUnits but a separate type, filled from the
        /// "grandArenaWavesPvp" array.
        /// </summary>
        public class JSONDataGrandArenaWavesPvp : ApiArrowInterface
        {
            public List<JSONDataGrandArenaWavesPvpUnits0> units0;

            /// <summary>
            /// Returns null for {}, giving a null entry in JSONData.grandArenaWavesPvp.
            /// </summary>
            public static JSONDataGrandArenaWavesPvp Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                JSONDataGrandArenaWavesPvp data = new JSONDataGrandArenaWavesPvp();
                data.Read(json);
                return data;
            }

            public JSONDataGrandArenaWavesPvp()
            {
            }

            /// <summary>
            /// Rebuilds units0 on each call; an element that is {} becomes null.
            /// </summary>
            public void Read(JSONObject json) {
                units0 = new List<JSONDataGrandArenaWavesPvpUnits0>();
                foreach (JSONValue jsonValueArrayElement in json["units0"].Array)
                {
                    units0.Add(JSONDataGrandArenaWavesPvpUnits0.Parse(jsonValueArrayElement.Obj));
                }
            }

            /// <summary>
            /// A null entry is written as {}, keeping the array length the same as when it was
            /// read.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["units0"] = new JSONArray();
                foreach (JSONDataGrandArenaWavesPvpUnits0 units0Element in units0)
                {
                    json["units0"].Array.Add(units0Element != null ? units0Element.ToJSONObject() : new JSONObject());
                }
                return json;
            }
        }

        /// <summary>
        /// Holds a single integer id read through CastInt.
        /// </summary>
        public class JSONDataGrandArenaWavesPvpUnits0 : ApiArrowInterface
        {
            public int id;

            /// <summary>
            /// Returns null for {}.
            /// </summary>
            public static JSONDataGrandArenaWavesPvpUnits0 Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                JSONDataGrandArenaWavesPvpUnits0 data = new JSONDataGrandArenaWavesPvpUnits0();
                data.Read(json);
                return data;
            }

            public JSONDataGrandArenaWavesPvpUnits0()
            {
            }

            /// <summary>
            /// Only "id" is read, as a number or a numeric string; 5.7 becomes 5.
            /// </summary>
            public void Read(JSONObject json) {
                id = CastInt(json["id"]);
            }

            /// <summary>
            /// Writes back just the id.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = id;
                return json;
            }
        }

        /// <summary>
        /// An id and count pair for one bonus item.
        /// </summary>
        public class JSONDataBonusItems : ApiArrowInterface
        {
            public int id;
            public int num;

            /// <summary>
            /// Returns null for {}, giving a null entry in JSONData.bonusItems.
            /// </summary>
            public static JSONDataBonusItems Parse(JSONObject json)
            {
                if (IsEmptyObject(json))
                {
                    return null;
                }
                JSONDataBonusItems data = new JSONDataBonusItems();
                data.Read(json);
                return data;
            }

            public JSONDataBonusItems()
            {
            }

            /// <summary>
            /// Both values go through CastInt, so "5" and 5 both give 5, and both keys must be
            /// present.
            /// </summary>
            public void Read(JSONObject json) {
                id = CastInt(json["id"]);
                num = CastInt(json["num"]);
            }

            /// <summary>
            /// Writes both values as JSON numbers, matching the keys Read consumes.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = id;
                json["num"] = num;
                return json;
            }
        }
    }
}
