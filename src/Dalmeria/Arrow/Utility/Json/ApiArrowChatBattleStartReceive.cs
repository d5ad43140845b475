/*
 * Maps a JSON record with battleUnits, wavesPvp, transactionId and battleStartTime onto nested
 * classes and back. Elements of both lists have the same shape: eight integer stats, an integer
 * list grownParams and a skillParams object of five integer lists, each level with its own Parse,
 * Read and ToJSONObject. Parsing descends from JSONData.Read to each element's Parse and then to
 * its skillParams Parse, and every Parse returns null for an empty object, so nulls can sit in the
 * lists or in skillParams; ToJSONObject writes them back as {}. Text enters through ParseString
 * for a top-level array or ParseStringOne for a single object, both via DeserializeString.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
    public class ApiArrowChatBattleStartReceive
    {
        /// <summary>
        /// Stays null until a Parse call; each call swaps in a new list rather than appending, so
        /// earlier results are dropped.
        /// </summary>
        public List<JSONData> m_data;
        public List<JSONData> Data { get { return m_data; } }

        public void ParseString(string jsonString)
        {
            // Throws InvalidCastException when the text starts with '{', since DeserializeString
            // then returns a JSONObject.
            JSONArray json = (JSONArray)DeserializeString(jsonString);
            this.Parse(json);
        }
        
        public void Parse(JSONArray json)
        {
            this.m_data = new List<JSONData>();
            foreach(JSONValue val in json)
            {
                // Each element adds exactly one entry, so the list length matches the array
                // length, but an element that is {} adds null and entries need null checks.
                JSONData dat = JSONData.Parse(val.Obj);
                this.m_data.Add(dat);
            }
        }

        public static JSONData ParseStringOne(string jsonString)
        {
        	// The single-object counterpart of ParseString; text starting with '[' fails this
        	// cast.
        	JSONObject jsonObj = (JSONObject)DeserializeString(jsonString);
            return ParseOne(jsonObj);
        }

        public static JSONData ParseOne(JSONObject value)
        {
            JSONData res = JSONData.Parse(value);
            return res;
        }

        static bool IsEmptyObject(JSONValue value)
        {
            if (value.Type == JSONValueType.Object)
            {
                JSONObject obj = value.Obj;
                // Count after Take(1) is 0 or 1, so the check reads at most one pair even for
                // large objects.
                return 0 == (from pair in obj select pair).Take(1).Count();
            } else if (value.Type == JSONValueType.Array)
            {
                JSONArray arr = value.Array;
                return 0 == arr.Length;
            } else
            {
                return false;
            }
        }
        /// <summary>
        /// Numbers are truncated toward zero (7.8 becomes 7); string values must be plain integers
        /// for int.Parse, so "7.8" throws FormatException.
        /// </summary>
        static int CastInt(JSONValue json)
        {
            if (json.Str == null)
            {
                return (int)(json.Number);
            }
            return int.Parse(json.Str);
        }

        static long CastLong(JSONValue json)
        {
            // Same two paths as CastInt with a 64-bit result; battleStartTime is read with
            // CastInt, not this.
            if (json.Str == null)
            {
                return (long)(json.Number);
            }
            return long.Parse(json.Str);
        }

        static DateTime StringToDateTime(JSONValue json)
        {
            // Adds the value as seconds to 1970-01-01 UTC, so 3600 maps to 01:00 UTC that day.
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
        }
        
        static object DeserializeString(string jsonString)
        {
            var streamStr = jsonString.TrimStart();
			// Only the first non-whitespace character decides: '[' goes to the array parser,
			// anything else, malformed text included, to the object parser.
			if (streamStr[0] == '[')
			{
                JSONArray jsonArray = JSONArray.Parse(streamStr);
                return jsonArray;
            }
			else
            {
                JSONObject jsonObject = JSONObject.Parse(streamStr);
                return jsonObject;
            }
        }

        
        public class JSONData : ApiArrowInterface
        {
            /// <summary>
            /// May hold null entries where the input element was {}.
            /// </summary>
            public List<JSONDataBattleUnits> battleUnits;
            public List<JSONDataWavesPvp> wavesPvp;
            /// <summary>
            /// Taken as the raw string value, with no numeric coercion.
            /// </summary>
            public string transactionId;
            /// <summary>
            /// Read through CastInt, so a numeric string is accepted as well; it is held as a
            /// 32-bit int.
            /// </summary>
            public int battleStartTime;
            
            public JSONData()
            {
            }
            
            public static JSONData Parse(JSONObject json)
            {
                // An object with zero pairs returns null instead of an instance whose fields are
                // all defaults.
                if (!IsEmptyObject(json)) {
                    JSONData obj = new JSONData();
                    obj.Read(json);
                    return obj;
                } else
                {
                    return null;
                }
            }
            
            public void Read(JSONObject json)
            {
                // Both lists are rebuilt on every Read, so reading twice into one instance
                // replaces them rather than appending.
                this.battleUnits = new List<JSONDataBattleUnits>();
                foreach(JSONValue val in json["battleUnits"].Array)
                {
                    // Each element is parsed as an object; an empty one becomes a null entry via
                    // JSONDataBattleUnits.Parse.
                    this.battleUnits.Add(JSONDataBattleUnits.Parse(val.Obj));
                }
                this.wavesPvp = new List<JSONDataWavesPvp>();
                foreach(JSONValue val in json["wavesPvp"].Array)
                {
                    this.wavesPvp.Add(JSONDataWavesPvp.Parse(val.Obj));
                }
                this.transactionId = json["transactionId"].Str;
                // Fields are assigned in this order, so an exception partway leaves the earlier
                // fields already set.
                this.battleStartTime = CastInt(json["battleStartTime"]);
            }
            
            /// <summary>
            /// Every list must be non-null. A null unit entry, e.g. one parsed from {}, is written
            /// back as {}.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["battleUnits"] = (JSONValue)new JSONArray();
                foreach(JSONDataBattleUnits val in this.battleUnits)
                {
                    // The null branch keeps positions aligned, so index i of the output array
                    // matches index i of battleUnits.
                    json["battleUnits"].Array.Add(val != null ? val.ToJSONObject() : new JSONObject());
                }
                json["wavesPvp"] = (JSONValue)new JSONArray();
                foreach(JSONDataWavesPvp val in this.wavesPvp)
                {
                    json["wavesPvp"].Array.Add(val != null ? val.ToJSONObject() : new JSONObject());
                }
                json["transactionId"] = (JSONValue)this.transactionId;
                json["battleStartTime"] = (JSONValue)this.battleStartTime;
                return json;
            }
        }
        /// <summary>
        /// One battleUnits element: eight integer stats, the grownParams list and an optional
        /// skillParams.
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
            
            public JSONDataBattleUnits()
            {
            }
            
            public static JSONDataBattleUnits Parse(JSONObject json)
            {
                if (!IsEmptyObject(json)) {
                    JSONDataBattleUnits obj = new JSONDataBattleUnits();
                    obj.Read(json);
                    return obj;
                } else
                {
                    return null;
                }
            }
            
            public void Read(JSONObject json)
            {
                // Every stat goes through CastInt: 12 stays 12, "12" parses to 12 and 12.5
                // truncates to 12.
                this.id = CastInt(json["id"]);
                this.level = CastInt(json["level"]);
                this.evolveLv = CastInt(json["evolveLv"]);
                this.promoteLv = CastInt(json["promoteLv"]);
                this.orderNo = CastInt(json["orderNo"]);
                this.hitPointRate = CastInt(json["hitPointRate"]);
                this.skillPoint = CastInt(json["skillPoint"]);
                this.recoverNum = CastInt(json["recoverNum"]);
                this.grownParams = new List<int>();
                // Element order is kept, so grownParams[i] matches the i-th JSON element.
                foreach(JSONValue val in json["grownParams"].Array)
                {
                    this.grownParams.Add(CastInt(val));
                }
                // An empty object leaves skillParams null rather than an instance with five empty
                // lists.
                this.skillParams = JSONDataBattleUnitsSkillParams.Parse(json["skillParams"].Obj);
            }
            
            /// <summary>
            /// A null skillParams, left by an empty object, is written as an empty object.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = (JSONValue)this.id;
                json["level"] = (JSONValue)this.level;
                json["evolveLv"] = (JSONValue)this.evolveLv;
                json["promoteLv"] = (JSONValue)this.promoteLv;
                json["orderNo"] = (JSONValue)this.orderNo;
                json["hitPointRate"] = (JSONValue)this.hitPointRate;
                json["skillPoint"] = (JSONValue)this.skillPoint;
                json["recoverNum"] = (JSONValue)this.recoverNum;
                json["grownParams"] = (JSONValue)new JSONArray();
                // grownParams must be non-null here; a null list makes this foreach throw
                // NullReferenceException.
                foreach(int val in this.grownParams)
                {
                    json["grownParams"].Array.Add(new JSONValue((int)val));
                }
                json["skillParams"] = (JSONValue)(this.skillParams != null ? this.skillParams.ToJSONObject() : new JSONObject());
                return json;
            }
        }
        /// <summary>
        /// Five integer lists stored under attack, active, passive0001, passive0002 and
        /// passive0003.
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
                // {} returns null, while {"attack":[],"active":[],...} with all five keys yields
                // an instance whose five lists are empty.
                if (!IsEmptyObject(json)) {
                    JSONDataBattleUnitsSkillParams obj = new JSONDataBattleUnitsSkillParams();
                    obj.Read(json);
                    return obj;
                } else
                {
                    return null;
                }
            }
            
            public void Read(JSONObject json)
            {
                // Each list is rebuilt in array order; an empty object never gets here because
                // Parse returns null first.
                this.attack = new List<int>();
                foreach(JSONValue val in json["attack"].Array)
                {
                    this.attack.Add(CastInt(val));
                }
                this.active = new List<int>();
                foreach(JSONValue val in json["active"].Array)
                {
                    this.active.Add(CastInt(val));
                }
                this.passive0001 = new List<int>();
                foreach(JSONValue val in json["passive0001"].Array)
                {
                    this.passive0001.Add(CastInt(val));
                }
                this.passive0002 = new List<int>();
                foreach(JSONValue val in json["passive0002"].Array)
                {
                    this.passive0002.Add(CastInt(val));
                }
                this.passive0003 = new List<int>();
                foreach(JSONValue val in json["passive0003"].Array)
                {
                    this.passive0003.Add(CastInt(val));
                }
            }
            
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["attack"] = (JSONValue)new JSONArray();
                // All five lists must be non-null; a Read that completes sets every one, but the
                // bare constructor leaves them null.
                foreach(int val in this.attack)
                {
                    json["attack"].Array.Add(new JSONValue((int)val));
                }
                json["active"] = (JSONValue)new JSONArray();
                foreach(int val in this.active)
                {
                    json["active"].Array.Add(new JSONValue((int)val));
                }
                json["passive0001"] = (JSONValue)new JSONArray();
                foreach(int val in this.passive0001)
                {
                    json["passive0001"].Array.Add(new JSONValue((int)val));
                }
                json["passive0002"] = (JSONValue)new JSONArray();
                foreach(int val in this.passive0002)
                {
                    json["passive0002"].Array.Add(new JSONValue((int)val));
                }
                json["passive0003"] = (JSONValue)new JSONArray();
                foreach(int val in this.passive0003)
                {
                    json["passive0003"].Array.Add(new JSONValue((int)val));
                }
                return json;
            }
        }
        /// <summary>
        /// Same fields and conversions as JSONDataBattleUnits, filled from wavesPvp elements and
        /// using its own skill-parameter type.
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
            
            public JSONDataWavesPvp()
            {
            }
            
            public static JSONDataWavesPvp Parse(JSONObject json)
            {
                if (!IsEmptyObject(json)) {
                    JSONDataWavesPvp obj = new JSONDataWavesPvp();
                    obj.Read(json);
                    return obj;
                } else
                {
                    return null;
                }
            }
            
            public void Read(JSONObject json)
            {
                // Stats go through CastInt, so a JSON number or an integer string is accepted and
                // fractions are truncated.
                this.id = CastInt(json["id"]);
                this.level = CastInt(json["level"]);
                this.evolveLv = CastInt(json["evolveLv"]);
                this.promoteLv = CastInt(json["promoteLv"]);
                this.orderNo = CastInt(json["orderNo"]);
                this.hitPointRate = CastInt(json["hitPointRate"]);
                this.skillPoint = CastInt(json["skillPoint"]);
                this.recoverNum = CastInt(json["recoverNum"]);
                this.grownParams = new List<int>();
                // Rebuilt on each Read so repeated calls do not append.
                foreach(JSONValue val in json["grownParams"].Array)
                {
                    this.grownParams.Add(CastInt(val));
                }
                // An empty skillParams object leaves this null.
                this.skillParams = JSONDataWavesPvpSkillParams.Parse(json["skillParams"].Obj);
            }
            
            /// <summary>
            /// grownParams must be non-null before serialising.
            /// </summary>
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                json["id"] = (JSONValue)this.id;
                json["level"] = (JSONValue)this.level;
                json["evolveLv"] = (JSONValue)this.evolveLv;
                json["promoteLv"] = (JSONValue)this.promoteLv;
                json["orderNo"] = (JSONValue)this.orderNo;
                json["hitPointRate"] = (JSONValue)this.hitPointRate;
                json["skillPoint"] = (JSONValue)this.skillPoint;
                json["recoverNum"] = (JSONValue)this.recoverNum;
                json["grownParams"] = (JSONValue)new JSONArray();
                foreach(int val in this.grownParams)
                {
                    json["grownParams"].Array.Add(new JSONValue((int)val));
                }
                // A null skillParams is written as {}, which Parse turns back into null, so null
                // survives a round trip.
                json["skillParams"] = (JSONValue)(this.skillParams != null ? this.skillParams.ToJSONObject() : new JSONObject());
                return json;
            }
        }
        /// <summary>
        /// The same five integer lists as JSONDataBattleUnitsSkillParams, kept as a separate type
        /// for wavesPvp elements.
        /// </summary>
        public class JSONDataWavesPvpSkillParams : ApiArrowInterface
        {
            public List<int> attack;
            public List<int> active;
            public List<int> passive0001;
            public List<int> passive0002;
            public List<int> passive0003;
            
            public JSONDataWavesPvpSkillParams()
            {
            }
            
            public static JSONDataWavesPvpSkillParams Parse(JSONObject json)
            {
                if (!IsEmptyObject(json)) {
                    JSONDataWavesPvpSkillParams obj = new JSONDataWavesPvpSkillParams();
                    obj.Read(json);
                    return obj;
                } else
                {
                    return null;
                }
            }
            
            public void Read(JSONObject json)
            {
                // Lists are filled in array order; an input of {} already returned null from
                // Parse, so Read only sees objects with at least one key.
                this.attack = new List<int>();
                foreach(JSONValue val in json["attack"].Array)
                {
                    this.attack.Add(CastInt(val));
                }
                this.active = new List<int>();
                foreach(JSONValue val in json["active"].Array)
                {
                    this.active.Add(CastInt(val));
                }
                this.passive0001 = new List<int>();
                foreach(JSONValue val in json["passive0001"].Array)
                {
                    this.passive0001.Add(CastInt(val));
                }
                this.passive0002 = new List<int>();
                foreach(JSONValue val in json["passive0002"].Array)
                {
                    this.passive0002.Add(CastInt(val));
                }
                this.passive0003 = new List<int>();
                foreach(JSONValue val in json["passive0003"].Array)
                {
                    this.passive0003.Add(CastInt(val));
                }
            }
            
            public JSONObject ToJSONObject()
            {
                JSONObject json = new JSONObject();
                // Each key gets a fresh array filled element by element; all five lists must be
                // non-null.
                json["attack"] = (JSONValue)new JSONArray();
                foreach(int val in this.attack)
                {
                    json["attack"].Array.Add(new JSONValue((int)val));
                }
                json["active"] = (JSONValue)new JSONArray();
                foreach(int val in this.active)
                {
                    json["active"].Array.Add(new JSONValue((int)val));
                }
                json["passive0001"] = (JSONValue)new JSONArray();
                foreach(int val in this.passive0001)
                {
                    json["passive0001"].Array.Add(new JSONValue((int)val));
                }
                json["passive0002"] = (JSONValue)new JSONArray();
                foreach(int val in this.passive0002)
                {
                    json["passive0002"].Array.Add(new JSONValue((int)val));
                }
                json["passive0003"] = (JSONValue)new JSONArray();
                foreach(int val in this.passive0003)
                {
                    json["passive0003"].Array.Add(new JSONValue((int)val));
                }
                return json;
            }
        }
    }
}
