/*
 * Turns arena replay-list JSON text into typed objects and back again. DeserializeString picks the
 * array or object parser from the first non-space character, and ParseString or ParseStringOne
 * casts that result. Each nested class's static Parse checks for an empty object before its Read
 * fills the fields, so at every level an empty object becomes a null entry. Read walks the replay
 * list, each replay's battleUnits and wavesPvp, and each unit's skillParams. ToJSONObject walks
 * the same tree the other way and writes {} wherever a null sits, which Parse turns back into
 * null.
 */
#pragma warning disable 414, 3021

using System.Linq;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json {

/// <summary>
/// Holds the result of the last ParseString or Parse call in m_data, which stays null until one of
/// them runs.
/// </summary>
public class ApiArrowArenaReplayListReceive
{
    /// <summary>
    /// Data returns this same list reference rather than a copy, so changes made through either are
    /// seen by both.
    /// </summary>
    public List<JSONData> m_data;
    public List<JSONData> Data
    {
        get { return m_data; }
    }

    /// Parse (explicit type)
    public void ParseString(string jsonString)
    {
        // The text must start with '[' after any leading whitespace; otherwise DeserializeString
        // returns a JSONObject and this cast throws InvalidCastException.
        var json = (JSONArray)DeserializeString(jsonString);
        this.Parse(json);
    }

    public void Parse(JSONArray json)
    {
        // A fresh list replaces the old one on every call, so repeated calls do not pile up
        // entries from earlier input.
        m_data = new List<JSONData>();
        foreach (JSONValue jsonObj in json)
        {
            // An empty-object element yields a null entry, which keeps list positions aligned with
            // the array: [{}, {"replayList":[]}] gives [null, item].
            JSONData itemList = JSONData.Parse(jsonObj.Obj);
            m_data.Add(itemList);
        }
    }

    /// Parse (implicit type)
    public static JSONData ParseStringOne(string jsonString)
    {
        // Single-object counterpart of ParseString; text that starts with '[' makes this cast
        // throw InvalidCastException.
        var json = (JSONObject)DeserializeString(jsonString);
        return ParseOne(json);
    }

    public static JSONData ParseOne(JSONObject value)
    {
        // Returns null when the object has no pairs.
        var result = JSONData.Parse(value);
        return result;
    }

    /// <summary>
    /// Returns true only for an object with no pairs or an array with no elements; strings,
    /// numbers, booleans and null all count as not empty.
    /// </summary>
    private static bool IsEmptyObject(JSONValue value)
    {
        if(value.Type == JSONValueType.Object)
        {
            var obj = value.Obj;
            // Take(1) stops after the first pair, so the check never walks a large object just to
            // learn that it is not empty.
            return 0 == obj.Take(1).Count();
        }
        else if(value.Type == JSONValueType.Array)
        {
            var arr = value.Array;
            return 0 == arr.Length;
        }
        return false;
    }

    /// <summary>
    /// Accepts a value sent either as a JSON string or as a JSON number: "42" and 42 both give 42.
    /// The string path uses int.Parse, so "4.5" throws, while the numeric path truncates, so 4.5
    /// gives 4.
    /// </summary>
    private static int CastInt(JSONValue json) => json.Str != null ? int.Parse(json.Str) : (int)json.Number;
    /// <summary>
    /// Same rule as CastInt but for 64-bit values; here it reads enemyUserId and feeds
    /// StringToDateTime.
    /// </summary>
    private static long CastLong(JSONValue json) => json.Str != null ? long.Parse(json.Str) : (long)json.Number;
    private static System.DateTime StringToDateTime(JSONValue json)
    {
        // Treats the value as whole seconds since the start of 1970 in UTC: 86400 gives midnight
        // one day later, still with Kind set to Utc.
        var date = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(CastLong(json));
        return date;
    }

    private static object DeserializeString(string jsonString)
    {
        // Leading whitespace is dropped so that the first character tells an array from an object;
        // an empty or all-whitespace string has no index 0 and throws IndexOutOfRangeException.
        jsonString = jsonString.TrimStart();
        if(jsonString[0] == '[')
        {
            var json = JSONArray.Parse(jsonString);
            return json;
        }
        else
        {
            // Any first character other than '[' is sent to the object parser.
            var json = JSONObject.Parse(jsonString);
            return json;
        }
    }


    /// <summary>
    /// One response object, whose only content is the replayList array.
    /// </summary>
    public class JSONData : ApiArrowInterface
    {
        public List<JSONDataReplayList> replayList;

        public static JSONData Parse(JSONObject json)
        {
            if (!IsEmptyObject(json))
            {
                // Created only for an object with at least one pair, so callers must handle a null
                // result for {}.
                JSONData result = new JSONData();
                result.Read(json);
                return result;
            }

            return null;
        }

        public void Read(JSONObject json)
        {
            replayList = new List<JSONDataReplayList>();
            // Expects "replayList" to hold an array; each element goes through
            // JSONDataReplayList.Parse, so an empty element becomes a null entry in the list.
            foreach (JSONValue jsonObj in json["replayList"].Array)
            {
                replayList.Add(JSONDataReplayList.Parse(jsonObj.Obj));
            }
        }

        public JSONObject ToJSONObject()
        {
            JSONObject jsonObject = new JSONObject();
            jsonObject["replayList"] = new JSONArray();
            // A null entry, left by Read for an empty object, is written back as an empty object.
            foreach (JSONDataReplayList item in this.replayList)
            {
                jsonObject["replayList"].Array.Add(item != null ? item.ToJSONObject() : new JSONObject());
            }
            return jsonObject;
        }
    }

    /// <summary>
    /// One replay entry, made of flat numbers and strings plus two unit lists with the same shape.
    /// </summary>
    public class JSONDataReplayList : ApiArrowInterface
    {
        public int attack;
        public int played;
        public long enemyUserId;
        public string transactionId;
        public int battleStartTime;
        public List<JSONDataReplayListBattleUnits> battleUnits;
        public List<JSONDataReplayListWavesPvp> wavesPvp;
        public string name;
        public int icon;
        public int level;
        public int power;
        public int rank;
        public int rankChange;
        public int seed;
        public int win;
        public string attackName;
        public int attackIcon;
        public int attackLevel;
        public int attackRank;
        public int attackRankChange;

        public static JSONDataReplayList Parse(JSONObject json)
        {
            if (!IsEmptyObject(json))
            {
                JSONDataReplayList result = new JSONDataReplayList();
                result.Read(json);
                return result;
            }

            return null;
        }

        public void Read(JSONObject json)
        {
            // Numeric fields go through CastInt or CastLong, so each may arrive either as a number
            // or as a numeric string.
            attack = CastInt(json["attack"]);
            played = CastInt(json["played"]);
            enemyUserId = CastLong(json["enemyUserId"]);
            // String fields take .Str directly, with no conversion from numbers.
            transactionId = json["transactionId"].Str;
            battleStartTime = CastInt(json["battleStartTime"]);
            // Both unit lists are rebuilt on each Read; empty-object elements become nulls, which
            // ToJSONObject later writes back as {}.
            battleUnits = new List<JSONDataReplayListBattleUnits>();
            foreach (JSONValue jsonObj in json["battleUnits"].Array)
            {
                battleUnits.Add(JSONDataReplayListBattleUnits.Parse(jsonObj.Obj));
            }
            wavesPvp = new List<JSONDataReplayListWavesPvp>();
            foreach (JSONValue jsonObj in json["wavesPvp"].Array)
            {
                wavesPvp.Add(JSONDataReplayListWavesPvp.Parse(jsonObj.Obj));
            }
            name = json["name"].Str;
            icon = CastInt(json["icon"]);
            level = CastInt(json["level"]);
            power = CastInt(json["power"]);
            rank = CastInt(json["rank"]);
            rankChange = CastInt(json["rankChange"]);
            seed = CastInt(json["seed"]);
            win = CastInt(json["win"]);
            attackName = json["attackName"].Str;
            attackIcon = CastInt(json["attackIcon"]);
            attackLevel = CastInt(json["attackLevel"]);
            attackRank = CastInt(json["attackRank"]);
            attackRankChange = CastInt(json["attackRankChange"]);
        }

        public JSONObject ToJSONObject()
        {
            JSONObject jsonObject = new JSONObject();
            jsonObject["attack"] = this.attack;
            jsonObject["played"] = this.played;
            // The long is stored as a double JSON number, and CastLong reads it back by casting
            // that number to long.
            jsonObject["enemyUserId"] = (double)this.enemyUserId;
            jsonObject["transactionId"] = this.transactionId;
            jsonObject["battleStartTime"] = this.battleStartTime;
            // Lists are written in their stored order, so Read followed by ToJSONObject keeps each
            // element in the same position.
            jsonObject["battleUnits"] = new JSONArray();
            foreach (JSONDataReplayListBattleUnits item in this.battleUnits)
            {
                jsonObject["battleUnits"].Array.Add(item != null ? item.ToJSONObject() : new JSONObject());
            }
            jsonObject["wavesPvp"] = new JSONArray();
            foreach (JSONDataReplayListWavesPvp item in this.wavesPvp)
            {
                jsonObject["wavesPvp"].Array.Add(item != null ? item.ToJSONObject() : new JSONObject());
            }
            jsonObject["name"] = this.name;
            jsonObject["icon"] = this.icon;
            jsonObject["level"] = this.level;
            jsonObject["power"] = this.power;
            jsonObject["rank"] = this.rank;
            jsonObject["rankChange"] = this.rankChange;
            jsonObject["seed"] = this.seed;
            jsonObject["win"] = this.win;
            jsonObject["attackName"] = this.attackName;
            jsonObject["attackIcon"] = this.attackIcon;
            jsonObject["attackLevel"] = this.attackLevel;
            jsonObject["attackRank"] = this.attackRank;
            jsonObject["attackRankChange"] = this.attackRankChange;
            return jsonObject;
        }
    }

    /// <summary>
    /// A unit on one side of a replay; JSONDataReplayListWavesPvp holds the same fields and follows
    /// the same parse and write rules.
    /// </summary>
    public class JSONDataReplayListBattleUnits : ApiArrowInterface
    {
        public int id;
        public int level;
        public int evolveLv;
        public int promoteLv;
        public int orderNo;
        public List<int> grownParams;
        public JSONDataReplayListBattleUnitsSkillParams skillParams;
        public int death;
        public int damage;

        public static JSONDataReplayListBattleUnits Parse(JSONObject json)
        {
            if (!IsEmptyObject(json))
            {
                JSONDataReplayListBattleUnits result = new JSONDataReplayListBattleUnits();
                result.Read(json);
                return result;
            }

            return null;
        }

        public void Read(JSONObject json)
        {
            id = CastInt(json["id"]);
            level = CastInt(json["level"]);
            evolveLv = CastInt(json["evolveLv"]);
            promoteLv = CastInt(json["promoteLv"]);
            orderNo = CastInt(json["orderNo"]);
            // Each element of grownParams goes through CastInt, so ["3", 4] gives [3, 4].
            grownParams = new List<int>();
            foreach (JSONValue value in json["grownParams"].Array)
            {
                grownParams.Add(CastInt(value));
            }
            // Null when "skillParams" is an empty object.
            skillParams = JSONDataReplayListBattleUnitsSkillParams.Parse(json["skillParams"].Obj);
            death = CastInt(json["death"]);
            damage = CastInt(json["damage"]);
        }

        public JSONObject ToJSONObject()
        {
            JSONObject jsonObject = new JSONObject();
            jsonObject["id"] = this.id;
            jsonObject["level"] = this.level;
            jsonObject["evolveLv"] = this.evolveLv;
            jsonObject["promoteLv"] = this.promoteLv;
            jsonObject["orderNo"] = this.orderNo;
            jsonObject["grownParams"] = new JSONArray();
            foreach (int value in this.grownParams)
            {
                jsonObject["grownParams"].Array.Add(value);
            }
            // A null skillParams is written as {}, which Parse's empty-object check turns back
            // into null on the next Read.
            jsonObject["skillParams"] = this.skillParams != null ? this.skillParams.ToJSONObject() : new JSONObject();
            jsonObject["death"] = this.death;
            jsonObject["damage"] = this.damage;
            return jsonObject;
        }
    }

    /// <summary>
    /// Five integer lists, one per key; Read expects all five keys to hold arrays.
    /// </summary>
    public class JSONDataReplayListBattleUnitsSkillParams : ApiArrowInterface
    {
        public List<int> attack;
        public List<int> active;
        public List<int> passive0001;
        public List<int> passive0002;
        public List<int> passive0003;

        public static JSONDataReplayListBattleUnitsSkillParams Parse(JSONObject json)
        {
            if (!IsEmptyObject(json))
            {
                JSONDataReplayListBattleUnitsSkillParams result = new JSONDataReplayListBattleUnitsSkillParams();
                result.Read(json);
                return result;
            }

            return null;
        }

        public void Read(JSONObject json)
        {
            // Each list is replaced rather than appended to, so calling Read twice keeps only the
            // second object's values.
            attack = new List<int>();
            foreach (JSONValue value in json["attack"].Array)
            {
                attack.Add(CastInt(value));
            }
            active = new List<int>();
            foreach (JSONValue value in json["active"].Array)
            {
                active.Add(CastInt(value));
            }
            passive0001 = new List<int>();
            foreach (JSONValue value in json["passive0001"].Array)
            {
                passive0001.Add(CastInt(value));
            }
            passive0002 = new List<int>();
            foreach (JSONValue value in json["passive0002"].Array)
            {
                passive0002.Add(CastInt(value));
            }
            passive0003 = new List<int>();
            foreach (JSONValue value in json["passive0003"].Array)
            {
                passive0003.Add(CastInt(value));
            }
        }

        public JSONObject ToJSONObject()
        {
            JSONObject jsonObject = new JSONObject();
            jsonObject["attack"] = new JSONArray();
            // Read sets all five lists, so an instance filled by Parse has every list this method
            // iterates.
            foreach (int value in this.attack)
            {
                jsonObject["attack"].Array.Add(value);
            }
            jsonObject["active"] = new JSONArray();
            foreach (int value in this.active)
            {
                jsonObject["active"].Array.Add(value);
            }
            jsonObject["passive0001"] = new JSONArray();
            foreach (int value in this.passive0001)
            {
                jsonObject["passive0001"].Array.Add(value);
            }
            jsonObject["passive0002"] = new JSONArray();
            foreach (int value in this.passive0002)
            {
                jsonObject["passive0002"].Array.Add(value);
            }
            jsonObject["passive0003"] = new JSONArray();
            foreach (int value in this.passive0003)
            {
                jsonObject["passive0003"].Array.Add(value);
            }
            return jsonObject;
        }
    }

    /// <summary>
    /// Same key set, and same parse and write rules, as JSONDataReplayListBattleUnits, but used for
    /// the wavesPvp list.
    /// </summary>
    public class JSONDataReplayListWavesPvp : ApiArrowInterface
    {
        public int id;
        public int level;
        public int evolveLv;
        public int promoteLv;
        public int orderNo;
        public List<int> grownParams;
        public JSONDataReplayListWavesPvpSkillParams skillParams;
        public int death;
        public int damage;

        public static JSONDataReplayListWavesPvp Parse(JSONObject json)
        {
            if (!IsEmptyObject(json))
            {
                JSONDataReplayListWavesPvp result = new JSONDataReplayListWavesPvp();
                result.Read(json);
                return result;
            }

            return null;
        }

        public void Read(JSONObject json)
        {
            id = CastInt(json["id"]);
            level = CastInt(json["level"]);
            evolveLv = CastInt(json["evolveLv"]);
            promoteLv = CastInt(json["promoteLv"]);
            orderNo = CastInt(json["orderNo"]);
            // Numeric strings and numbers are both accepted here, as in the battleUnits
            // grownParams.
            grownParams = new List<int>();
            foreach (JSONValue value in json["grownParams"].Array)
            {
                grownParams.Add(CastInt(value));
            }
            // Null when "skillParams" is an empty object.
            skillParams = JSONDataReplayListWavesPvpSkillParams.Parse(json["skillParams"].Obj);
            death = CastInt(json["death"]);
            damage = CastInt(json["damage"]);
        }

        public JSONObject ToJSONObject()
        {
            JSONObject jsonObject = new JSONObject();
            jsonObject["id"] = this.id;
            jsonObject["level"] = this.level;
            jsonObject["evolveLv"] = this.evolveLv;
            jsonObject["promoteLv"] = this.promoteLv;
            jsonObject["orderNo"] = this.orderNo;
            jsonObject["grownParams"] = new JSONArray();
            foreach (int value in this.grownParams)
            {
                jsonObject["grownParams"].Array.Add(value);
            }
            // Writing {} for null lets a later Parse restore the null value.
            jsonObject["skillParams"] = this.skillParams != null ? this.skillParams.ToJSONObject() : new JSONObject();
            jsonObject["death"] = this.death;
            jsonObject["damage"] = this.damage;
            return jsonObject;
        }
    }

    /// <summary>
    /// Same five integer lists as JSONDataReplayListBattleUnitsSkillParams, kept as a separate type
    /// for wave units.
    /// </summary>
    public class JSONDataReplayListWavesPvpSkillParams : ApiArrowInterface
    {
        public List<int> attack;
        public List<int> active;
        public List<int> passive0001;
        public List<int> passive0002;
        public List<int> passive0003;

        public static JSONDataReplayListWavesPvpSkillParams Parse(JSONObject json)
        {
            if (!IsEmptyObject(json))
            {
                JSONDataReplayListWavesPvpSkillParams result = new JSONDataReplayListWavesPvpSkillParams();
                result.Read(json);
                return result;
            }

            return null;
        }

        public void Read(JSONObject json)
        {
            // Lists are rebuilt on each Read, as in the battle-unit skill parameters.
            attack = new List<int>();
            foreach (JSONValue value in json["attack"].Array)
            {
                attack.Add(CastInt(value));
            }
            active = new List<int>();
            foreach (JSONValue value in json["active"].Array)
            {
                active.Add(CastInt(value));
            }
            passive0001 = new List<int>();
            foreach (JSONValue value in json["passive0001"].Array)
            {
                passive0001.Add(CastInt(value));
            }
            passive0002 = new List<int>();
            foreach (JSONValue value in json["passive0002"].Array)
            {
                passive0002.Add(CastInt(value));
            }
            passive0003 = new List<int>();
            foreach (JSONValue value in json["passive0003"].Array)
            {
                passive0003.Add(CastInt(value));
            }
        }

        public JSONObject ToJSONObject()
        {
            JSONObject jsonObject = new JSONObject();
            // Values are written as plain JSON numbers, which CastInt accepts on the way back in.
            jsonObject["attack"] = new JSONArray();
            foreach (int value in this.attack)
            {
                jsonObject["attack"].Array.Add(value);
            }
            jsonObject["active"] = new JSONArray();
            foreach (int value in this.active)
            {
                jsonObject["active"].Array.Add(value);
            }
            jsonObject["passive0001"] = new JSONArray();
            foreach (int value in this.passive0001)
            {
                jsonObject["passive0001"].Array.Add(value);
            }
            jsonObject["passive0002"] = new JSONArray();
            foreach (int value in this.passive0002)
            {
                jsonObject["passive0002"].Array.Add(value);
            }
            jsonObject["passive0003"] = new JSONArray();
            foreach (int value in this.passive0003)
            {
                jsonObject["passive0003"].Array.Add(value);
            }
            return jsonObject;
        }
    }
}
}
