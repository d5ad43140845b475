/*
 * Converts a grand arena replay list response into nested typed objects and back into JSON. The
 * top-level instance parses a JSON array string into a list of JSONData, each holding replay
 * entries. Every level below follows one pattern: a static Parse returns null for an empty object,
 * or else builds an instance and calls Read, which fills fields key by key and recurses into the
 * child types' Parse. ToJSONObject walks the same tree the other way, writing an empty object
 * wherever a child is null, which Parse turns back into null. Integers go through CastInt or
 * CastLong, so each may arrive either as a JSON number or as a numeric string.
 */
using System;
using System.Linq;

namespace Dalmeria.Arrow.Utility.Json {
/// <summary>
/// Outer holder. Its nested classes model each level of the payload. The members declared after
/// them hold the parsed list and the shared static helpers IsEmptyObject, CastInt, CastLong and
/// DeserializeString, which the nested classes call.
/// </summary>
public class ApiArrowGrandArenaReplayListReceive {
    /// <summary>
    /// One element of the top-level response array; it carries only the replay list.
    /// </summary>
    public class JSONData : ApiArrowInterface {

        /// <summary>
        /// May contain null entries wherever the input array held an empty object.
        /// </summary>
        public System.Collections.Generic.List<JSONDataReplayList> replayList;

        /// <summary>
        /// Returns null instead of an instance when json has no entries, so callers and parent
        /// lists must accept null elements; any non-empty object is passed on to Read.
        /// </summary>
        public static JSONData Parse(Boomlagoon.JSON.JSONObject json) {
            if (!ApiArrowGrandArenaReplayListReceive.IsEmptyObject(json)) {
                var ret = new JSONData();
                ret.Read(json);
                return ret;
            } else {
                return null;
            }
        }

        /// <summary>
        /// Builds a fresh list on each call, so reading twice replaces the earlier entries instead
        /// of appending to them. No check is made on the replayList key before its Array is
        /// iterated.
        /// </summary>
        public void Read(Boomlagoon.JSON.JSONObject json) {

            this.replayList = new System.Collections.Generic.List<JSONDataReplayList>();
            // Each element is taken as an object through .Obj, and Parse turns an empty one into a
            // null entry at the same index.
            foreach(var jsonData in json["replayList"].Array) {
                this.replayList.Add(
                    JSONDataReplayList.Parse(jsonData.Obj)
                );
            }

        }

        /// <summary>
        /// Writes the list in its current order. A null entry becomes {} so the array length is
        /// kept, and on reading back that {} parses to null again. replayList must be non-null
        /// here, because the loop iterates it directly.
        /// </summary>
        public Boomlagoon.JSON.JSONObject ToJSONObject() {
            var ret = new Boomlagoon.JSON.JSONObject();

            ret["replayList"] = new Boomlagoon.JSON.JSONArray();
            foreach(var data in this.replayList) {
                ret["replayList"].Array.Add(data != null ? data.ToJSONObject() : new Boomlagoon.JSON.JSONObject());
            }

            return ret;
        }

    }
    
    /// <summary>
    /// One recorded match: plain fields for name, icon, level, power, rank and rankChange; a second
    /// set under attack-prefixed keys; a seed; a win list; and two unit trees, battleUnits and
    /// wavesPvp.
    /// </summary>
    public class JSONDataReplayList : ApiArrowInterface {

        public int attack;

        public int played;

        /// <summary>
        /// The only 64-bit field, read through CastLong so values beyond the int range are kept.
        /// </summary>
        public long enemyUserId;

        public string transactionId;

        /// <summary>
        /// Held as int through CastInt, so a string above Int32.MaxValue makes Int32.Parse throw
        /// OverflowException.
        /// </summary>
        public int battleStartTime;

        /// <summary>
        /// Entries are null where the input list held {}.
        /// </summary>
        public System.Collections.Generic.List<JSONDataReplayListBattleUnits> battleUnits;

        public System.Collections.Generic.List<JSONDataReplayListWavesPvp> wavesPvp;

        public string name;

        public int icon;

        public int level;

        public int power;

        public int rank;

        public int rankChange;

        public int seed;

        /// <summary>
        /// One int per element of the win array, in input order.
        /// </summary>
        public System.Collections.Generic.List<int> win;

        public string attackName;

        public int attackIcon;

        public int attackLevel;

        public int attackRank;

        public int attackRankChange;

        /// <summary>
        /// Same empty-object rule as JSONData.Parse: {} gives null, and anything else is read field
        /// by field.
        /// </summary>
        public static JSONDataReplayList Parse(Boomlagoon.JSON.JSONObject json) {
            if (!ApiArrowGrandArenaReplayListReceive.IsEmptyObject(json)) {
                var ret = new JSONDataReplayList();
                ret.Read(json);
                return ret;
            } else {
                return null;
            }
        }

        /// <summary>
        /// Reads keys in declaration order and defaults none of them. A value CastInt cannot parse,
        /// such as the string "abc", throws FormatException partway through. The fields assigned
        /// before that point stay set, and the later ones keep their previous values.
        /// </summary>
        public void Read(Boomlagoon.JSON.JSONObject json) {

            this.attack = ApiArrowGrandArenaReplayListReceive.CastInt(json["attack"]);
        
            this.played = ApiArrowGrandArenaReplayListReceive.CastInt(json["played"]);
        
            this.enemyUserId = ApiArrowGrandArenaReplayListReceive.CastLong(json["enemyUserId"]);
        
            this.transactionId = json["transactionId"].Str;
        
            this.battleStartTime = ApiArrowGrandArenaReplayListReceive.CastInt(json["battleStartTime"]);
        

            // battleUnits and wavesPvp share the same nested shape (teams, then units, then skill
            // params) but use separate classes. A field change in one chain is not reflected in
            // the other.
            this.battleUnits = new System.Collections.Generic.List<JSONDataReplayListBattleUnits>();
            foreach(var jsonData in json["battleUnits"].Array) {
                this.battleUnits.Add(
                    JSONDataReplayListBattleUnits.Parse(jsonData.Obj)
                );
            }
            

            this.wavesPvp = new System.Collections.Generic.List<JSONDataReplayListWavesPvp>();
            foreach(var jsonData in json["wavesPvp"].Array) {
                this.wavesPvp.Add(
                    JSONDataReplayListWavesPvp.Parse(jsonData.Obj)
                );
            }
            
        
            this.name = json["name"].Str;
        
            this.icon = ApiArrowGrandArenaReplayListReceive.CastInt(json["icon"]);
        
            this.level = ApiArrowGrandArenaReplayListReceive.CastInt(json["level"]);
        
            this.power = ApiArrowGrandArenaReplayListReceive.CastInt(json["power"]);
        
            this.rank = ApiArrowGrandArenaReplayListReceive.CastInt(json["rank"]);
        
            this.rankChange = ApiArrowGrandArenaReplayListReceive.CastInt(json["rankChange"]);
        
            this.seed = ApiArrowGrandArenaReplayListReceive.CastInt(json["seed"]);
        

            // Elements are cast one at a time, and each may be a number or a numeric string, so
            // [1,"0",1] yields 1, 0, 1.
            this.win = new System.Collections.Generic.List<System.Int32>();
            foreach(var jsonData in json["win"].Array) {
                this.win.Add(
                    ApiArrowGrandArenaReplayListReceive.CastInt(jsonData)
                );
            }
            
        
            this.attackName = json["attackName"].Str;
        
            this.attackIcon = ApiArrowGrandArenaReplayListReceive.CastInt(json["attackIcon"]);
        
            this.attackLevel = ApiArrowGrandArenaReplayListReceive.CastInt(json["attackLevel"]);
        
            this.attackRank = ApiArrowGrandArenaReplayListReceive.CastInt(json["attackRank"]);
        
            this.attackRankChange = ApiArrowGrandArenaReplayListReceive.CastInt(json["attackRankChange"]);
        
        }

        /// <summary>
        /// Emits keys in the same order that Read consumes them. battleUnits, wavesPvp and win must
        /// be non-null, since each loop iterates them without a check. String fields are assigned
        /// as they are.
        /// </summary>
        public Boomlagoon.JSON.JSONObject ToJSONObject() {
            var ret = new Boomlagoon.JSON.JSONObject();
            ret["attack"] = this.attack;
        
            ret["played"] = this.played;
        
            ret["enemyUserId"] = this.enemyUserId;
        
            ret["transactionId"] = this.transactionId;
        
            ret["battleStartTime"] = this.battleStartTime;
        

            ret["battleUnits"] = new Boomlagoon.JSON.JSONArray();
            foreach(var data in this.battleUnits) {
                ret["battleUnits"].Array.Add(data != null ? data.ToJSONObject() : new Boomlagoon.JSON.JSONObject());
            }
            

            ret["wavesPvp"] = new Boomlagoon.JSON.JSONArray();
            foreach(var data in this.wavesPvp) {
                ret["wavesPvp"].Array.Add(data != null ? data.ToJSONObject() : new Boomlagoon.JSON.JSONObject());
            }
            
        
            ret["name"] = this.name;
        
            ret["icon"] = this.icon;
        
            ret["level"] = this.level;
        
            ret["power"] = this.power;
        
            ret["rank"] = this.rank;
        
            ret["rankChange"] = this.rankChange;
        
            ret["seed"] = this.seed;
        

            ret["win"] = new Boomlagoon.JSON.JSONArray();
            foreach(var data in this.win) {
                // The ints are written as JSON numbers even when they arrived as strings, so a
                // round trip turns "5" into 5.
                ret["win"].Array.Add(data);
            }
            
        
            ret["attackName"] = this.attackName;
        
            ret["attackIcon"] = this.attackIcon;
        
            ret["attackLevel"] = this.attackLevel;
        
            ret["attackRank"] = this.attackRank;
        
            ret["attackRankChange"] = this.attackRankChange;
        

            return ret;
        }
    }
    
    /// <summary>
    /// One entry of battleUnits, holding just a list of teams.
    /// </summary>
    public class JSONDataReplayListBattleUnits : ApiArrowInterface {

        public System.Collections.Generic.List<JSONDataReplayListBattleUnitsTeams> teams;

        /// <summary>
        /// {} gives null, which Read in JSONDataReplayList keeps as a list entry.
        /// </summary>
        public static JSONDataReplayListBattleUnits Parse(Boomlagoon.JSON.JSONObject json) {
            if (!ApiArrowGrandArenaReplayListReceive.IsEmptyObject(json)) {
                var ret = new JSONDataReplayListBattleUnits();
                ret.Read(json);
                return ret;
            } else {
                return null;
            }
        }

        public void Read(Boomlagoon.JSON.JSONObject json) {

            this.teams = new System.Collections.Generic.List<JSONDataReplayListBattleUnitsTeams>();
            // An empty team object becomes a null entry and keeps its index in the list.
            foreach(var jsonData in json["teams"].Array) {
                this.teams.Add(
                    JSONDataReplayListBattleUnitsTeams.Parse(jsonData.Obj)
                );
            }

        }

        public Boomlagoon.JSON.JSONObject ToJSONObject() {
            var ret = new Boomlagoon.JSON.JSONObject();

            ret["teams"] = new Boomlagoon.JSON.JSONArray();
            foreach(var data in this.teams) {
                ret["teams"].Array.Add(data != null ? data.ToJSONObject() : new Boomlagoon.JSON.JSONObject());
            }

            return ret;
        }

    }
    
    /// <summary>
    /// A team within battleUnits, holding its unit list.
    /// </summary>
    public class JSONDataReplayListBattleUnitsTeams : ApiArrowInterface {

        public System.Collections.Generic.List<JSONDataReplayListBattleUnitsTeamsUnits> units;

        /// <summary>
        /// Same null-for-empty rule as the other Parse methods.
        /// </summary>
        public static JSONDataReplayListBattleUnitsTeams Parse(Boomlagoon.JSON.JSONObject json) {
            if (!ApiArrowGrandArenaReplayListReceive.IsEmptyObject(json)) {
                var ret = new JSONDataReplayListBattleUnitsTeams();
                ret.Read(json);
                return ret;
            } else {
                return null;
            }
        }

        public void Read(Boomlagoon.JSON.JSONObject json) {

            this.units = new System.Collections.Generic.List<JSONDataReplayListBattleUnitsTeamsUnits>();
            // Each unit object goes through its own Parse, so {} here is stored as null.
            foreach(var jsonData in json["units"].Array) {
                this.units.Add(
                    JSONDataReplayListBattleUnitsTeamsUnits.Parse(jsonData.Obj)
                );
            }

        }

        public Boomlagoon.JSON.JSONObject ToJSONObject() {
            var ret = new Boomlagoon.JSON.JSONObject();

            ret["units"] = new Boomlagoon.JSON.JSONArray();
            foreach(var data in this.units) {
                ret["units"].Array.Add(data != null ? data.ToJSONObject() : new Boomlagoon.JSON.JSONObject());
            }

            return ret;
        }

    }
    
    /// <summary>
    /// A single unit's state in a battleUnits team: numeric stats, a grownParams int list, one
    /// skillParams object, and the death and damage values.
    /// </summary>
    public class JSONDataReplayListBattleUnitsTeamsUnits : ApiArrowInterface {

        public int id;

        public int level;

        public int evolveLv;

        public int promoteLv;

        public int orderNo;

        public System.Collections.Generic.List<int> grownParams;

        public JSONDataReplayListBattleUnitsTeamsUnitsSkillParams skillParams;

        public int death;

        public int damage;

        /// <summary>
        /// Called per element of a team's units array; {} yields null.
        /// </summary>
        public static JSONDataReplayListBattleUnitsTeamsUnits Parse(Boomlagoon.JSON.JSONObject json) {
            if (!ApiArrowGrandArenaReplayListReceive.IsEmptyObject(json)) {
                var ret = new JSONDataReplayListBattleUnitsTeamsUnits();
                ret.Read(json);
                return ret;
            } else {
                return null;
            }
        }

        public void Read(Boomlagoon.JSON.JSONObject json) {

            this.id = ApiArrowGrandArenaReplayListReceive.CastInt(json["id"]);
        
            this.level = ApiArrowGrandArenaReplayListReceive.CastInt(json["level"]);
        
            this.evolveLv = ApiArrowGrandArenaReplayListReceive.CastInt(json["evolveLv"]);
        
            this.promoteLv = ApiArrowGrandArenaReplayListReceive.CastInt(json["promoteLv"]);
        
            this.orderNo = ApiArrowGrandArenaReplayListReceive.CastInt(json["orderNo"]);
        

            // Rebuilt on every Read; each element may be a number or a numeric string.
            this.grownParams = new System.Collections.Generic.List<System.Int32>();
            foreach(var jsonData in json["grownParams"].Array) {
                this.grownParams.Add(
                    ApiArrowGrandArenaReplayListReceive.CastInt(jsonData)
                );
            }
            

            // Unlike the list children, skillParams is a single object. An empty {} sets it to
            // null, and ToJSONObject writes {} back for null.
            this.skillParams = JSONDataReplayListBattleUnitsTeamsUnitsSkillParams.Parse(json["skillParams"].Obj);
        
            this.death = ApiArrowGrandArenaReplayListReceive.CastInt(json["death"]);
        
            this.damage = ApiArrowGrandArenaReplayListReceive.CastInt(json["damage"]);
        
        }

        public Boomlagoon.JSON.JSONObject ToJSONObject() {
            var ret = new Boomlagoon.JSON.JSONObject();
            ret["id"] = this.id;
        
            ret["level"] = this.level;
        
            ret["evolveLv"] = this.evolveLv;
        
            ret["promoteLv"] = this.promoteLv;
        
            ret["orderNo"] = this.orderNo;
        

            ret["grownParams"] = new Boomlagoon.JSON.JSONArray();
            foreach(var data in this.grownParams) {
                ret["grownParams"].Array.Add(data);
            }
            

            // A null skillParams is written as {} so the key is always present. Read then turns
            // that {} back into null, which keeps a round trip stable.
            ret["skillParams"] = this.skillParams != null ? this.skillParams.ToJSONObject() : new Boomlagoon.JSON.JSONObject();
        
            ret["death"] = this.death;
        
            ret["damage"] = this.damage;
        

            return ret;
        }
    }
    
    /// <summary>
    /// Five int lists under the keys attack, active, and passive0001 to passive0003. Read rebuilds
    /// all five, and ToJSONObject writes all five.
    /// </summary>
    public class JSONDataReplayListBattleUnitsTeamsUnitsSkillParams : ApiArrowInterface {

        public System.Collections.Generic.List<int> attack;

        public System.Collections.Generic.List<int> active;

        public System.Collections.Generic.List<int> passive0001;

        public System.Collections.Generic.List<int> passive0002;

        public System.Collections.Generic.List<int> passive0003;

        public static JSONDataReplayListBattleUnitsTeamsUnitsSkillParams Parse(Boomlagoon.JSON.JSONObject json) {
            if (!ApiArrowGrandArenaReplayListReceive.IsEmptyObject(json)) {
                var ret = new JSONDataReplayListBattleUnitsTeamsUnitsSkillParams();
                ret.Read(json);
                return ret;
            } else {
                return null;
            }
        }

        /// <summary>
        /// Each of the five keys must hold an array. An empty array yields an empty list rather
        /// than null, unlike an empty object one level up, which makes skillParams itself null.
        /// </summary>
        public void Read(Boomlagoon.JSON.JSONObject json) {

            this.attack = new System.Collections.Generic.List<System.Int32>();
            foreach(var jsonData in json["attack"].Array) {
                this.attack.Add(
                    ApiArrowGrandArenaReplayListReceive.CastInt(jsonData)
                );
            }
            

            this.active = new System.Collections.Generic.List<System.Int32>();
            foreach(var jsonData in json["active"].Array) {
                this.active.Add(
                    ApiArrowGrandArenaReplayListReceive.CastInt(jsonData)
                );
            }
            

            this.passive0001 = new System.Collections.Generic.List<System.Int32>();
            foreach(var jsonData in json["passive0001"].Array) {
                this.passive0001.Add(
                    ApiArrowGrandArenaReplayListReceive.CastInt(jsonData)
                );
            }
            

            this.passive0002 = new System.Collections.Generic.List<System.Int32>();
            foreach(var jsonData in json["passive0002"].Array) {
                this.passive0002.Add(
                    ApiArrowGrandArenaReplayListReceive.CastInt(jsonData)
                );
            }
            

            this.passive0003 = new System.Collections.Generic.List<System.Int32>();
            foreach(var jsonData in json["passive0003"].Array) {
                this.passive0003.Add(
                    ApiArrowGrandArenaReplayListReceive.CastInt(jsonData)
                );
            }
            

        }

        /// <summary>
        /// All five lists must be non-null here, because each loop iterates its list without a
        /// check.
        /// </summary>
        public Boomlagoon.JSON.JSONObject ToJSONObject() {
            var ret = new Boomlagoon.JSON.JSONObject();

            ret["attack"] = new Boomlagoon.JSON.JSONArray();
            foreach(var data in this.attack) {
                ret["attack"].Array.Add(data);
            }
            

            ret["active"] = new Boomlagoon.JSON.JSONArray();
            foreach(var data in this.active) {
                ret["active"].Array.Add(data);
            }
            

            ret["passive0001"] = new Boomlagoon.JSON.JSONArray();
            foreach(var data in this.passive0001) {
                ret["passive0001"].Array.Add(data);
            }
            

            ret["passive0002"] = new Boomlagoon.JSON.JSONArray();
            foreach(var data in this.passive0002) {
                ret["passive0002"].Array.Add(data);
            }
            

            ret["passive0003"] = new Boomlagoon.JSON.JSONArray();
            foreach(var data in this.passive0003) {
                ret["passive0003"].Array.Add(data);
            }
            

            return ret;
        }
    }
    
    /// <summary>
    /// The second unit tree of a replay, matching battleUnits in shape: a list of teams.
    /// </summary>
    public class JSONDataReplayListWavesPvp : ApiArrowInterface {

        public System.Collections.Generic.List<JSONDataReplayListWavesPvpTeams> teams;

        public static JSONDataReplayListWavesPvp Parse(Boomlagoon.JSON.JSONObject json) {
            if (!ApiArrowGrandArenaReplayListReceive.IsEmptyObject(json)) {
                var ret = new JSONDataReplayListWavesPvp();
                ret.Read(json);
                return ret;
            } else {
                return null;
            }
        }

        /// <summary>
        /// Rebuilds teams from scratch; an empty team object is stored as a null entry.
        /// </summary>
        public void Read(Boomlagoon.JSON.JSONObject json) {

            this.teams = new System.Collections.Generic.List<JSONDataReplayListWavesPvpTeams>();
            foreach(var jsonData in json["teams"].Array) {
                this.teams.Add(
                    JSONDataReplayListWavesPvpTeams.Parse(jsonData.Obj)
                );
            }

        }

        public Boomlagoon.JSON.JSONObject ToJSONObject() {
            var ret = new Boomlagoon.JSON.JSONObject();

            ret["teams"] = new Boomlagoon.JSON.JSONArray();
            foreach(var data in this.teams) {
                ret["teams"].Array.Add(data != null ? data.ToJSONObject() : new Boomlagoon.JSON.JSONObject());
            }

            return ret;
        }

    }
    
    /// <summary>
    /// A team inside wavesPvp, holding its unit list.
    /// </summary>
    public class JSONDataReplayListWavesPvpTeams : ApiArrowInterface {

        public System.Collections.Generic.List<JSONDataReplayListWavesPvpTeamsUnits> units;

        public static JSONDataReplayListWavesPvpTeams Parse(Boomlagoon.JSON.JSONObject json) {
            if (!ApiArrowGrandArenaReplayListReceive.IsEmptyObject(json)) {
                var ret = new JSONDataReplayListWavesPvpTeams();
                ret.Read(json);
                return ret;
            } else {
                return null;
            }
        }

        public void Read(Boomlagoon.JSON.JSONObject json) {

            this.units = new System.Collections.Generic.List<JSONDataReplayListWavesPvpTeamsUnits>();
            // Each element goes through the wavesPvp unit Parse, never the battleUnits one, so the
            // two trees stay typed apart.
            foreach(var jsonData in json["units"].Array) {
                this.units.Add(
                    JSONDataReplayListWavesPvpTeamsUnits.Parse(jsonData.Obj)
                );
            }

        }

        public Boomlagoon.JSON.JSONObject ToJSONObject() {
            var ret = new Boomlagoon.JSON.JSONObject();

            ret["units"] = new Boomlagoon.JSON.JSONArray();
            foreach(var data in this.units) {
                ret["units"].Array.Add(data != null ? data.ToJSONObject() : new Boomlagoon.JSON.JSONObject());
            }

            return ret;
        }

    }
    
    /// <summary>
    /// Field for field the same as JSONDataReplayListBattleUnitsTeamsUnits, except that skillParams
    /// uses the wavesPvp skill class.
    /// </summary>
    public class JSONDataReplayListWavesPvpTeamsUnits : ApiArrowInterface {

        public int id;

        public int level;

        public int evolveLv;

        public int promoteLv;

        public int orderNo;

        public System.Collections.Generic.List<int> grownParams;

        public JSONDataReplayListWavesPvpTeamsUnitsSkillParams skillParams;

        public int death;

        public int damage;

        /// <summary>
        /// {} yields null, which the team's units list keeps at that index.
        /// </summary>
        public static JSONDataReplayListWavesPvpTeamsUnits Parse(Boomlagoon.JSON.JSONObject json) {
            if (!ApiArrowGrandArenaReplayListReceive.IsEmptyObject(json)) {
                var ret = new JSONDataReplayListWavesPvpTeamsUnits();
                ret.Read(json);
                return ret;
            } else {
                return null;
            }
        }

        /// <summary>
        /// Same read order and the same exception behavior as the battleUnits unit: a bad numeric
        /// string throws partway and leaves later fields unchanged.
        /// </summary>
        public void Read(Boomlagoon.JSON.JSONObject json) {

            this.id = ApiArrowGrandArenaReplayListReceive.CastInt(json["id"]);
        
            this.level = ApiArrowGrandArenaReplayListReceive.CastInt(json["level"]);
        
            this.evolveLv = ApiArrowGrandArenaReplayListReceive.CastInt(json["evolveLv"]);
        
            this.promoteLv = ApiArrowGrandArenaReplayListReceive.CastInt(json["promoteLv"]);
        
            this.orderNo = ApiArrowGrandArenaReplayListReceive.CastInt(json["orderNo"]);
        

            this.grownParams = new System.Collections.Generic.List<System.Int32>();
            foreach(var jsonData in json["grownParams"].Array) {
                this.grownParams.Add(
                    ApiArrowGrandArenaReplayListReceive.CastInt(jsonData)
                );
            }
            

            // An empty skillParams object leaves this field null.
            this.skillParams = JSONDataReplayListWavesPvpTeamsUnitsSkillParams.Parse(json["skillParams"].Obj);
        
            this.death = ApiArrowGrandArenaReplayListReceive.CastInt(json["death"]);
        
            this.damage = ApiArrowGrandArenaReplayListReceive.CastInt(json["damage"]);
        
        }

        /// <summary>
        /// Writes {} for a null skillParams; grownParams must be non-null.
        /// </summary>
        public Boomlagoon.JSON.JSONObject ToJSONObject() {
            var ret = new Boomlagoon.JSON.JSONObject();
            ret["id"] = this.id;
        
            ret["level"] = this.level;
        
            ret["evolveLv"] = this.evolveLv;
        
            ret["promoteLv"] = this.promoteLv;
        
            ret["orderNo"] = this.orderNo;
        

            ret["grownParams"] = new Boomlagoon.JSON.JSONArray();
            foreach(var data in this.grownParams) {
                ret["grownParams"].Array.Add(data);
            }
            

            ret["skillParams"] = this.skillParams != null ? this.skillParams.ToJSONObject() : new Boomlagoon.JSON.JSONObject();
        
            ret["death"] = this.death;
        
            ret["damage"] = this.damage;
        

            return ret;
        }
    }
    
    /// <summary>
    /// The skill-parameter class for the wavesPvp chain, with the same five int lists as the
    /// battleUnits one.
    /// </summary>
    public class JSONDataReplayListWavesPvpTeamsUnitsSkillParams : ApiArrowInterface {

        public System.Collections.Generic.List<int> attack;

        public System.Collections.Generic.List<int> active;

        public System.Collections.Generic.List<int> passive0001;

        public System.Collections.Generic.List<int> passive0002;

        public System.Collections.Generic.List<int> passive0003;

        public static JSONDataReplayListWavesPvpTeamsUnitsSkillParams Parse(Boomlagoon.JSON.JSONObject json) {
            if (!ApiArrowGrandArenaReplayListReceive.IsEmptyObject(json)) {
                var ret = new JSONDataReplayListWavesPvpTeamsUnitsSkillParams();
                ret.Read(json);
                return ret;
            } else {
                return null;
            }
        }

        /// <summary>
        /// Every key must hold an array; an empty array yields an empty list.
        /// </summary>
        public void Read(Boomlagoon.JSON.JSONObject json) {

            this.attack = new System.Collections.Generic.List<System.Int32>();
            foreach(var jsonData in json["attack"].Array) {
                this.attack.Add(
                    ApiArrowGrandArenaReplayListReceive.CastInt(jsonData)
                );
            }
            

            this.active = new System.Collections.Generic.List<System.Int32>();
            foreach(var jsonData in json["active"].Array) {
                this.active.Add(
                    ApiArrowGrandArenaReplayListReceive.CastInt(jsonData)
                );
            }
            

            this.passive0001 = new System.Collections.Generic.List<System.Int32>();
            foreach(var jsonData in json["passive0001"].Array) {
                this.passive0001.Add(
                    ApiArrowGrandArenaReplayListReceive.CastInt(jsonData)
                );
            }
            

            this.passive0002 = new System.Collections.Generic.List<System.Int32>();
            foreach(var jsonData in json["passive0002"].Array) {
                this.passive0002.Add(
                    ApiArrowGrandArenaReplayListReceive.CastInt(jsonData)
                );
            }
            

            this.passive0003 = new System.Collections.Generic.List<System.Int32>();
            foreach(var jsonData in json["passive0003"].Array) {
                this.passive0003.Add(
                    ApiArrowGrandArenaReplayListReceive.CastInt(jsonData)
                );
            }
            

        }

        /// <summary>
        /// Writes all five arrays in the order Read consumes them; none of the lists may be null.
        /// </summary>
        public Boomlagoon.JSON.JSONObject ToJSONObject() {
            var ret = new Boomlagoon.JSON.JSONObject();

            ret["attack"] = new Boomlagoon.JSON.JSONArray();
            foreach(var data in this.attack) {
                ret["attack"].Array.Add(data);
            }
            

            ret["active"] = new Boomlagoon.JSON.JSONArray();
            foreach(var data in this.active) {
                ret["active"].Array.Add(data);
            }
            

            ret["passive0001"] = new Boomlagoon.JSON.JSONArray();
            foreach(var data in this.passive0001) {
                ret["passive0001"].Array.Add(data);
            }
            

            ret["passive0002"] = new Boomlagoon.JSON.JSONArray();
            foreach(var data in this.passive0002) {
                ret["passive0002"].Array.Add(data);
            }
            

            ret["passive0003"] = new Boomlagoon.JSON.JSONArray();
            foreach(var data in this.passive0003) {
                ret["passive0003"].Array.Add(data);
            }
            

            return ret;
        }
    }
    
        /// <summary>
        /// The result of the last Parse or ParseString call, null until one of them runs. Entries
        /// are null where the input array held an empty object.
        /// </summary>
        public System.Collections.Generic.List<JSONData> m_data;


        /// <summary>
        /// Returns the stored list itself, so edits made through Data change m_data.
        /// </summary>
        public System.Collections.Generic.List<JSONData> Data {
            get { return this.m_data; }
        }

        public ApiArrowGrandArenaReplayListReceive() {
        }
        
        /// <summary>
        /// Expects a top-level JSON array. If the trimmed text starts with anything but '[',
        /// DeserializeString returns a JSONObject, and the cast throws InvalidCastException.
        /// </summary>
        public void ParseString(string jsonString) {
            var jsonObject = (Boomlagoon.JSON.JSONArray)DeserializeString(jsonString);
            this.Parse(jsonObject);
        }

        /// <summary>
        /// Replaces m_data with a new list on each call. Elements are converted with .Obj, and an
        /// empty object is stored as null, so [{},{"replayList":[]}] gives a two-item list whose
        /// first item is null.
        /// </summary>
        public void Parse(Boomlagoon.JSON.JSONArray json) {
            this.m_data = new System.Collections.Generic.List<JSONData>();
            foreach(var value in json) {
                var obj = JSONData.Parse(value.Obj);
                this.m_data.Add(obj);
            }
        }

    
        /// <summary>
        /// Counterpart for a single top-level object. Text starting with '[' reaches the cast as a
        /// JSONArray and throws InvalidCastException. The result is returned without touching any
        /// instance's m_data.
        /// </summary>
        public static JSONData ParseStringOne(string jsonString) {
            var jsonObject = (Boomlagoon.JSON.JSONObject)DeserializeString(jsonString);
            return ParseOne(jsonObject);
        }

        /// <summary>
        /// Returns null for an empty object, exactly as JSONData.Parse does.
        /// </summary>
        public static JSONData ParseOne(Boomlagoon.JSON.JSONObject value) {
            var ret = JSONData.Parse(value);
            return ret;
        }
    
        /// <summary>
        /// Emptiness test behind every Parse. An object with no entries, or an array of length
        /// zero, counts as empty; any other value type returns false and goes on to Read.
        /// Take(1).Count() stops after the first entry instead of counting them all.
        /// </summary>
        private static bool IsEmptyObject(Boomlagoon.JSON.JSONValue value) {
            if (value.Type == Boomlagoon.JSON.JSONValueType.Object) {
                var jsonObject = value.Obj;
                return 0 == jsonObject.Take(1).Count();
            } else if (value.Type == Boomlagoon.JSON.JSONValueType.Array) {
                var jsonArray = value.Array;
                return 0 == jsonArray.Length;
            }
            return false;
        }

        /// <summary>
        /// A string value goes through Int32.Parse, so "42" gives 42 and "4.2" throws
        /// FormatException. Otherwise Number is cast to int, which truncates toward zero: 4.9 gives
        /// 4 and -4.9 gives -4.
        /// </summary>
        private static int CastInt(Boomlagoon.JSON.JSONValue json) {
            return (json.Str != null) ? Int32.Parse(json.Str) : (int)json.Number;
        }

        /// <summary>
        /// Same rule with 64-bit types: a string goes through Int64.Parse, and a number is cast to
        /// long, dropping any fraction.
        /// </summary>
        private static long CastLong(Boomlagoon.JSON.JSONValue json) {
            return (json.Str != null) ? Int64.Parse(json.Str) : (long)json.Number;
        }

        /// <summary>
        /// Treats the value as whole seconds since the Unix epoch, read through CastLong. A value
        /// of 90 gives one minute thirty seconds after the epoch, and a negative value falls before
        /// it. The result keeps DateTimeKind.Utc.
        /// </summary>
        private static DateTime StringToDateTime(Boomlagoon.JSON.JSONValue json) {
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return epoch.AddSeconds(CastLong(json));
        }

        /// <summary>
        /// Chooses the parser by the first character after leading whitespace: '[' means an array,
        /// and anything else is parsed as an object. Callers cast the result to the type they
        /// expect.
        /// </summary>
        private static object DeserializeString(string jsonString)
        {
            // Trimming first lets input such as "  [{}]" still be detected as an array. An empty
            // or all-whitespace string leaves nothing at index 0, so the index check throws
            // IndexOutOfRangeException.
            jsonString = jsonString.TrimStart();
            if (jsonString[0] == '[')
            {
                return Boomlagoon.JSON.JSONArray.Parse(jsonString);
            }
            else
            {
                return Boomlagoon.JSON.JSONObject.Parse(jsonString);
            }
        }
    }
}
