/*
 * Turns JSON response text into a tree of typed records and turns each record back into a JSON
 * object. DeserializeString picks array or object parsing from the first non-blank character;
 * ParseString fills m_data with one JSONData per array element, while ParseStringOne returns a
 * single JSONData. Each nested record type has a static Parse that returns null for an object with
 * no keys and otherwise calls Read, which reads each listed key, converting integers through the
 * shared CastInt and descending into children through their own Parse. ToJSONObject reverses Read
 * key by key, writing an empty object for a null child so a later Parse gives null again.
 */
namespace Dalmeria.Arrow.Utility.Json {
    /// <summary>
    /// Holds the parsed list and the static helpers that all nested record types use; the nested
    /// classes can call the private helpers because C# gives nested types access to their outer
    /// class's private static members.
    /// </summary>
    public class ApiArrowCrusadeStartReceive {

        /// <summary>
        /// Null until Parse or ParseString runs; each run swaps in a fresh list rather than
        /// appending, so earlier results are dropped from this field. Elements may be null where
        /// the source array held an empty object.
        /// </summary>
        public System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONData> m_data;

        /// <summary>
        /// Returns the same list instance as m_data, not a copy, so changes made through either one
        /// are seen through the other.
        /// </summary>
        public System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONData> Data {
            get { return m_data; }
        }

        /// <summary>
        /// Expects the text to be a JSON array: when DeserializeString hands back an object, for
        /// example for text starting with a brace, the cast throws InvalidCastException.
        /// </summary>
        public void ParseString(string jsonString)
        {
            // The cast happens before Parse, so on a failed cast m_data keeps whatever it held
            // before this call.
            Boomlagoon.JSON.JSONArray json = (Boomlagoon.JSON.JSONArray)DeserializeString(jsonString);
            Parse(json);
        }

        /// <summary>
        /// Rebuilds m_data from an already parsed array, one entry per element in source order.
        /// Each element is read through its Obj view and handed to JSONData.Parse, so an element
        /// that is an empty object becomes a null entry and positions stay aligned with the source;
        /// for input [{}, {...}] the list holds null and then a filled record.
        /// </summary>
        public void Parse(Boomlagoon.JSON.JSONArray json)
        {
            // Replaced before the loop, so an exception thrown while reading an element leaves
            // m_data holding only the elements parsed before it.
            m_data = new System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONData>();
            foreach (Boomlagoon.JSON.JSONValue jsonValue in json){
                var temp = JSONData.Parse(jsonValue.Obj);
                m_data.Add(temp);
            }
        }

        /// <summary>
        /// Static counterpart of ParseString for a single record: after leading whitespace the text
        /// must start with an object, otherwise the cast to JSONObject throws. It leaves m_data
        /// untouched and returns null when the object is empty, for example for the text {}.
        /// </summary>
        public static ApiArrowCrusadeStartReceive.JSONData ParseStringOne(string jsonString)
        {
            Boomlagoon.JSON.JSONObject json = (Boomlagoon.JSON.JSONObject)DeserializeString(jsonString);
            return ParseOne(json);
        }

        /// <summary>
        /// Thin wrapper over JSONData.Parse for callers that already hold a parsed object; the
        /// null-on-empty rule passes through unchanged.
        /// </summary>
        public static ApiArrowCrusadeStartReceive.JSONData ParseOne(Boomlagoon.JSON.JSONObject value)
        {
            var temp = JSONData.Parse(value);
            return temp;
        }

        /// <summary>
        /// Decides whether a value counts as holding no data for the Parse methods. An object is
        /// empty when it yields no key/value pair, an array when its length is zero, and every
        /// other value type, including strings and numbers, counts as not empty.
        /// </summary>
        private static bool IsEmptyObject(Boomlagoon.JSON.JSONValue value)
        {
            // Type is checked before Obj or Array is read, so each branch only touches the view
            // that matches the value.
            if(value.Type == Boomlagoon.JSON.JSONValueType.Object){
                Boomlagoon.JSON.JSONObject obj = value.Obj;
                // Take(obj, 1) stops after the first pair, so the count is 0 or 1 whatever the
                // object's size; a 0 means the object has no keys.
                return (0 == System.Linq.Enumerable.Count(System.Linq.Enumerable.Take(obj, 1)));
            }
            if(value.Type == Boomlagoon.JSON.JSONValueType.Array){
                Boomlagoon.JSON.JSONArray arr = value.Array;
                return (0 == arr.Length);
            }
            return false;
        }

        /// <summary>
        /// Accepts integers sent either as JSON numbers or as numeric strings. When Str is null the
        /// Number view is cast to int, which drops any fraction toward zero, so 7.9 becomes 7 and
        /// -7.9 becomes -7. Otherwise the string is parsed: "42" gives 42, while "4.2" or "abc"
        /// makes int.Parse throw FormatException and "3000000000" throws OverflowException.
        /// </summary>
        private static int CastInt(Boomlagoon.JSON.JSONValue json)
        {
            return ((Boomlagoon.JSON.JSONValue)json).Str == null ? (int)((Boomlagoon.JSON.JSONValue)json).Number : int.Parse(((Boomlagoon.JSON.JSONValue)json).Str);
        }

        /// <summary>
        /// Same two-way rule as CastInt with a 64-bit target, so a numeric string such as
        /// "3000000000" that CastInt rejects parses here; a fractional number is again truncated
        /// toward zero by the cast.
        /// </summary>
        private static long CastLong(Boomlagoon.JSON.JSONValue json)
        {
            return ((Boomlagoon.JSON.JSONValue)json).Str == null ? (long)((Boomlagoon.JSON.JSONValue)json).Number : long.Parse(((Boomlagoon.JSON.JSONValue)json).Str);
        }

        /// <summary>
        /// Reads a count of whole seconds through CastLong, so either number or string form works,
        /// and adds it to the Unix epoch; 60 yields one minute past the epoch and a negative count
        /// moves before it.
        /// </summary>
        private static System.DateTime StringToDateTime(Boomlagoon.JSON.JSONValue json)
        {
            // The epoch is built with DateTimeKind.Utc and AddSeconds keeps that Kind, so the
            // result is a UTC time and needs converting before it is shown as local time.
            return new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(CastLong(json));

        }
        /// <summary>
        /// Chooses the parser by peeking at the first character after leading whitespace: '['
        /// selects JSONArray.Parse and anything else goes to JSONObject.Parse. The trimmed text
        /// must be non-empty, because reading index 0 of an empty string throws
        /// IndexOutOfRangeException; a null argument fails at TrimStart with
        /// NullReferenceException.
        /// </summary>
        private static object DeserializeString(string jsonString)
        {
            // Trimming first lets text that begins with spaces or a newline before its '[' still
            // be recognised as an array; trailing whitespace is left for the parser.
            jsonString = jsonString.TrimStart();
            // Only '[' is tested; text starting with '{' or any other character takes the object
            // branch, and the object parser decides whether it is valid.
            if (jsonString[0] == '[')
            {
                Boomlagoon.JSON.JSONArray json = Boomlagoon.JSON.JSONArray.Parse(jsonString);
                return json;
            }
            else
            {
                Boomlagoon.JSON.JSONObject json = Boomlagoon.JSON.JSONObject.Parse(jsonString);
                return json;
            }

        }

        /// <summary>
        /// Top-level record, one instance per element of the response array. Its six lists mirror
        /// six array keys whose elements are parsed by the matching nested types, and transactionId
        /// is kept as text.
        /// </summary>
        public class JSONData : ApiArrowInterface {
            public System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONDataBattleUnits> battleUnits; 
            public System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONDataWaves> waves; 
            public System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONDataWavesPvp> wavesPvp; 
            public System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONDataGrandArenaBattleUnits> grandArenaBattleUnits; 
            public System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONDataGrandArenaWavesPvp> grandArenaWavesPvp; 
            public System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONDataBonusItems> bonusItems; 
            /// <summary>
            /// Read from the value's Str view rather than through CastInt, so no numeric conversion
            /// is applied to it.
            /// </summary>
            public string transactionId; 

            /// <summary>
            /// Used by the outer class and by ParseOne: returning null for an object without keys
            /// lets callers tell a missing record from one whose fields are all zero; otherwise a
            /// fresh instance is filled through Read.
            /// </summary>
            public static ApiArrowCrusadeStartReceive.JSONData Parse(Boomlagoon.JSON.JSONObject json)
            {
                // The JSONObject is converted to a JSONValue here so the shared helper can inspect
                // its type.
                if(!IsEmptyObject(json)){
                    var ret = new ApiArrowCrusadeStartReceive.JSONData();
                    ret.Read(json);
                    return ret;
                }
                // Null, not an empty record, marks the missing entry; the parent's ToJSONObject
                // turns it back into {}.
                return null;
            }

            /// <summary>
            /// Fills the fields from the object in the same key order that ToJSONObject writes.
            /// Each list is newly created here, so calling Read twice on one instance replaces the
            /// lists rather than merging them. All seven keys are read on every call, and each
            /// array key is walked through its Array view.
            /// </summary>
            public void Read(Boomlagoon.JSON.JSONObject json)
            {
                // Elements go through JSONDataBattleUnits.Parse, so an empty object in the array
                // is stored as a null placeholder instead of being skipped; each list therefore
                // has one entry per source element.
                battleUnits = new System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONDataBattleUnits>();
                foreach(Boomlagoon.JSON.JSONValue temp1 in json["battleUnits"].Array){
                    battleUnits.Add(JSONDataBattleUnits.Parse(temp1.Obj));
                }
                waves = new System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONDataWaves>();
                foreach(Boomlagoon.JSON.JSONValue temp2 in json["waves"].Array){
                    waves.Add(JSONDataWaves.Parse(temp2.Obj));
                }
                wavesPvp = new System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONDataWavesPvp>();
                foreach(Boomlagoon.JSON.JSONValue temp3 in json["wavesPvp"].Array){
                    wavesPvp.Add(JSONDataWavesPvp.Parse(temp3.Obj));
                }
                grandArenaBattleUnits = new System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONDataGrandArenaBattleUnits>();
                foreach(Boomlagoon.JSON.JSONValue temp4 in json["grandArenaBattleUnits"].Array){
                    grandArenaBattleUnits.Add(JSONDataGrandArenaBattleUnits.Parse(temp4.Obj));
                }
                grandArenaWavesPvp = new System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONDataGrandArenaWavesPvp>();
                foreach(Boomlagoon.JSON.JSONValue temp5 in json["grandArenaWavesPvp"].Array){
                    grandArenaWavesPvp.Add(JSONDataGrandArenaWavesPvp.Parse(temp5.Obj));
                }
                bonusItems = new System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONDataBonusItems>();
                foreach(Boomlagoon.JSON.JSONValue temp6 in json["bonusItems"].Array){
                    bonusItems.Add(JSONDataBonusItems.Parse(temp6.Obj));
                }
                // Read after all six lists, so a failure in any list stops Read before
                // transactionId is set.
                transactionId = ((Boomlagoon.JSON.JSONValue)json["transactionId"]).Str;
            }

            /// <summary>
            /// Builds a new object from the current fields without changing them. Each list key
            /// starts as a fresh empty array and gains one entry per list element; a null element
            /// is written as {}, which the child Parse methods turn back into null, so reading this
            /// output reproduces the same nulls at the same positions. Every list must be non-null
            /// before this runs, as it is after Read.
            /// </summary>
            public Boomlagoon.JSON.JSONObject ToJSONObject()
            {
                Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject();
                // The array is stored under the key before the loop, and the loop reaches it again
                // through the indexer for each Add.
                json["battleUnits"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(ApiArrowCrusadeStartReceive.JSONDataBattleUnits temp1 in this.battleUnits){
                    ((Boomlagoon.JSON.JSONValue)json["battleUnits"]).Array.Add((Boomlagoon.JSON.JSONValue)(temp1 != null ? temp1.ToJSONObject() : new Boomlagoon.JSON.JSONObject()));
                }
                json["waves"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(ApiArrowCrusadeStartReceive.JSONDataWaves temp2 in this.waves){
                    ((Boomlagoon.JSON.JSONValue)json["waves"]).Array.Add((Boomlagoon.JSON.JSONValue)(temp2 != null ? temp2.ToJSONObject() : new Boomlagoon.JSON.JSONObject()));
                }
                json["wavesPvp"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(ApiArrowCrusadeStartReceive.JSONDataWavesPvp temp3 in this.wavesPvp){
                    ((Boomlagoon.JSON.JSONValue)json["wavesPvp"]).Array.Add((Boomlagoon.JSON.JSONValue)(temp3 != null ? temp3.ToJSONObject() : new Boomlagoon.JSON.JSONObject()));
                }
                json["grandArenaBattleUnits"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(ApiArrowCrusadeStartReceive.JSONDataGrandArenaBattleUnits temp4 in this.grandArenaBattleUnits){
                    ((Boomlagoon.JSON.JSONValue)json["grandArenaBattleUnits"]).Array.Add((Boomlagoon.JSON.JSONValue)(temp4 != null ? temp4.ToJSONObject() : new Boomlagoon.JSON.JSONObject()));
                }
                json["grandArenaWavesPvp"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(ApiArrowCrusadeStartReceive.JSONDataGrandArenaWavesPvp temp5 in this.grandArenaWavesPvp){
                    ((Boomlagoon.JSON.JSONValue)json["grandArenaWavesPvp"]).Array.Add((Boomlagoon.JSON.JSONValue)(temp5 != null ? temp5.ToJSONObject() : new Boomlagoon.JSON.JSONObject()));
                }
                json["bonusItems"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(ApiArrowCrusadeStartReceive.JSONDataBonusItems temp6 in this.bonusItems){
                    ((Boomlagoon.JSON.JSONValue)json["bonusItems"]).Array.Add((Boomlagoon.JSON.JSONValue)(temp6 != null ? temp6.ToJSONObject() : new Boomlagoon.JSON.JSONObject()));
                }
                // Cast from string, so the value is emitted as a JSON string rather than a number.
                json["transactionId"] = (Boomlagoon.JSON.JSONValue)this.transactionId;
                return json;
            }
        }

        /// <summary>
        /// Shape shared with JSONDataWavesPvp: eight integer fields, an integer list and one nested
        /// skill record. Each integer goes through CastInt on the way in and is written as a plain
        /// number on the way out, so a field sent as the string "5" comes back as the number 5
        /// after a round trip.
        /// </summary>
        public class JSONDataBattleUnits : ApiArrowInterface {
            /// <summary>ID</summary>
            public int id; 
            public int level; 
            public int evolveLv; 
            public int promoteLv; 
            public int orderNo; 
            public int hitPointRate; 
            public int skillPoint; 
            public int recoverNum; 
            /// <summary>
            /// One int per element of the grownParams array, in source order; an empty array gives
            /// an empty list, not null.
            /// </summary>
            public System.Collections.Generic.List<int> grownParams; 
            /// <summary>
            /// Null when the payload's skillParams object has no keys.
            /// </summary>
            public ApiArrowCrusadeStartReceive.JSONDataBattleUnitsSkillParams skillParams; 

            public static ApiArrowCrusadeStartReceive.JSONDataBattleUnits Parse(Boomlagoon.JSON.JSONObject json)
            {
                if(!IsEmptyObject(json)){
                    var ret = new ApiArrowCrusadeStartReceive.JSONDataBattleUnits();
                    ret.Read(json);
                    return ret;
                }
                return null;
            }

            /// <summary>
            /// Reads the keys one by one; the first conversion failure, such as a non-numeric
            /// string, throws out of Read and leaves the fields read before it already assigned,
            /// and Parse then never returns the instance.
            /// </summary>
            public void Read(Boomlagoon.JSON.JSONObject json)
            {
                // Each key is converted on its own, so an id sent as "10" and a level sent as 10
                // both end up as ints.
                id = CastInt(json["id"]);
                level = CastInt(json["level"]);
                evolveLv = CastInt(json["evolveLv"]);
                promoteLv = CastInt(json["promoteLv"]);
                orderNo = CastInt(json["orderNo"]);
                hitPointRate = CastInt(json["hitPointRate"]);
                skillPoint = CastInt(json["skillPoint"]);
                recoverNum = CastInt(json["recoverNum"]);
                // Rebuilt from scratch so repeated reads do not accumulate values.
                grownParams = new System.Collections.Generic.List<int>();
                foreach(Boomlagoon.JSON.JSONValue temp1 in json["grownParams"].Array){
                    grownParams.Add(CastInt(temp1));
                }
                // The value is read through its Obj view, and the child's Parse maps an empty
                // object to null.
                skillParams = ApiArrowCrusadeStartReceive.JSONDataBattleUnitsSkillParams.Parse(json["skillParams"].Obj);
            }

            /// <summary>
            /// Writes the same keys that Read consumes, so the output can be fed straight back into
            /// Parse.
            /// </summary>
            public Boomlagoon.JSON.JSONObject ToJSONObject()
            {
                Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject();
                json["id"] = (Boomlagoon.JSON.JSONValue)this.id;
                json["level"] = (Boomlagoon.JSON.JSONValue)this.level;
                json["evolveLv"] = (Boomlagoon.JSON.JSONValue)this.evolveLv;
                json["promoteLv"] = (Boomlagoon.JSON.JSONValue)this.promoteLv;
                json["orderNo"] = (Boomlagoon.JSON.JSONValue)this.orderNo;
                json["hitPointRate"] = (Boomlagoon.JSON.JSONValue)this.hitPointRate;
                json["skillPoint"] = (Boomlagoon.JSON.JSONValue)this.skillPoint;
                json["recoverNum"] = (Boomlagoon.JSON.JSONValue)this.recoverNum;
                // Starts as an empty array and receives each int in list order.
                json["grownParams"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(int temp1 in this.grownParams){
                    ((Boomlagoon.JSON.JSONValue)json["grownParams"]).Array.Add((Boomlagoon.JSON.JSONValue)temp1);
                }
                // A null skillParams is emitted as an empty object, exactly the input that Parse
                // maps back to null, so the round trip keeps it null.
                json["skillParams"] = (Boomlagoon.JSON.JSONValue)(this.skillParams != null ? this.skillParams.ToJSONObject() : new Boomlagoon.JSON.JSONObject());
                return json;
            }
        }

        /// <summary>
        /// Five integer lists read and written the same way; the same shape appears as
        /// JSONDataWavesEnemiesSkillParams and JSONDataWavesPvpSkillParams, which are separate
        /// classes, so changing one leaves the others as they are.
        /// </summary>
        public class JSONDataBattleUnitsSkillParams : ApiArrowInterface {
            public System.Collections.Generic.List<int> attack; 
            public System.Collections.Generic.List<int> active; 
            /// <summary>Passive0001</summary>
            public System.Collections.Generic.List<int> passive0001; 
            /// <summary>Passive0002</summary>
            public System.Collections.Generic.List<int> passive0002; 
            /// <summary>Passive0003</summary>
            public System.Collections.Generic.List<int> passive0003; 

            /// <summary>
            /// Returns null for {} and a filled record for any object with at least one key; such
            /// an object still has all five lists read by Read.
            /// </summary>
            public static ApiArrowCrusadeStartReceive.JSONDataBattleUnitsSkillParams Parse(Boomlagoon.JSON.JSONObject json)
            {
                if(!IsEmptyObject(json)){
                    var ret = new ApiArrowCrusadeStartReceive.JSONDataBattleUnitsSkillParams();
                    ret.Read(json);
                    return ret;
                }
                return null;
            }

            /// <summary>
            /// Each list is recreated, then filled element by element with CastInt, so an array may
            /// mix numbers and numeric strings: [1, "2"] becomes [1, 2].
            /// </summary>
            public void Read(Boomlagoon.JSON.JSONObject json)
            {
                attack = new System.Collections.Generic.List<int>();
                foreach(Boomlagoon.JSON.JSONValue temp1 in json["attack"].Array){
                    attack.Add(CastInt(temp1));
                }
                active = new System.Collections.Generic.List<int>();
                foreach(Boomlagoon.JSON.JSONValue temp2 in json["active"].Array){
                    active.Add(CastInt(temp2));
                }
                passive0001 = new System.Collections.Generic.List<int>();
                foreach(Boomlagoon.JSON.JSONValue temp3 in json["passive0001"].Array){
                    passive0001.Add(CastInt(temp3));
                }
                passive0002 = new System.Collections.Generic.List<int>();
                foreach(Boomlagoon.JSON.JSONValue temp4 in json["passive0002"].Array){
                    passive0002.Add(CastInt(temp4));
                }
                passive0003 = new System.Collections.Generic.List<int>();
                foreach(Boomlagoon.JSON.JSONValue temp5 in json["passive0003"].Array){
                    passive0003.Add(CastInt(temp5));
                }
            }

            /// <summary>
            /// Emits every list as an array of plain numbers. All five lists must be non-null, as
            /// they are after Read; an instance built with new and never read leaves them null.
            /// </summary>
            public Boomlagoon.JSON.JSONObject ToJSONObject()
            {
                Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject();
                json["attack"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(int temp1 in this.attack){
                    ((Boomlagoon.JSON.JSONValue)json["attack"]).Array.Add((Boomlagoon.JSON.JSONValue)temp1);
                }
                json["active"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(int temp1 in this.active){
                    ((Boomlagoon.JSON.JSONValue)json["active"]).Array.Add((Boomlagoon.JSON.JSONValue)temp1);
                }
                json["passive0001"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(int temp1 in this.passive0001){
                    ((Boomlagoon.JSON.JSONValue)json["passive0001"]).Array.Add((Boomlagoon.JSON.JSONValue)temp1);
                }
                json["passive0002"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(int temp1 in this.passive0002){
                    ((Boomlagoon.JSON.JSONValue)json["passive0002"]).Array.Add((Boomlagoon.JSON.JSONValue)temp1);
                }
                json["passive0003"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(int temp1 in this.passive0003){
                    ((Boomlagoon.JSON.JSONValue)json["passive0003"]).Array.Add((Boomlagoon.JSON.JSONValue)temp1);
                }
                return json;
            }
        }

        /// <summary>
        /// One wave: a list of enemy records plus a single integer under boss, read in that order
        /// and written back in the same order.
        /// </summary>
        public class JSONDataWaves : ApiArrowInterface {
            public System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONDataWavesEnemies> enemies; 
            /// <summary>
            /// Parsed with CastInt like the other integers; its meaning is not interpreted anywhere
            /// here.
            /// </summary>
            public int boss; 

            public static ApiArrowCrusadeStartReceive.JSONDataWaves Parse(Boomlagoon.JSON.JSONObject json)
            {
                if(!IsEmptyObject(json)){
                    var ret = new ApiArrowCrusadeStartReceive.JSONDataWaves();
                    ret.Read(json);
                    return ret;
                }
                return null;
            }

            public void Read(Boomlagoon.JSON.JSONObject json)
            {
                // Empty enemy objects become null entries, matching how the top-level lists treat
                // them.
                enemies = new System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONDataWavesEnemies>();
                foreach(Boomlagoon.JSON.JSONValue temp1 in json["enemies"].Array){
                    enemies.Add(JSONDataWavesEnemies.Parse(temp1.Obj));
                }
                // Read after enemies, so a conversion failure in the enemy list stops Read before
                // boss is set.
                boss = CastInt(json["boss"]);
            }

            public Boomlagoon.JSON.JSONObject ToJSONObject()
            {
                Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject();
                json["enemies"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(ApiArrowCrusadeStartReceive.JSONDataWavesEnemies temp1 in this.enemies){
                    ((Boomlagoon.JSON.JSONValue)json["enemies"]).Array.Add((Boomlagoon.JSON.JSONValue)(temp1 != null ? temp1.ToJSONObject() : new Boomlagoon.JSON.JSONObject()));
                }
                json["boss"] = (Boomlagoon.JSON.JSONValue)this.boss;
                return json;
            }
        }

        /// <summary>
        /// Extends the battle-unit shape with specialEffect, a list of item records and attackType.
        /// Read takes thirteen keys and ToJSONObject writes the same thirteen, with null item
        /// entries and a null skillParams both emitted as empty objects.
        /// </summary>
        public class JSONDataWavesEnemies : ApiArrowInterface {
            public int id; 
            public int level; 
            public int evolveLv; 
            public int promoteLv; 
            public int orderNo; 
            public int hitPointRate; 
            public int skillPoint; 
            public int recoverNum; 
            public int specialEffect; 
            public System.Collections.Generic.List<int> grownParams; 
            public ApiArrowCrusadeStartReceive.JSONDataWavesEnemiesSkillParams skillParams; 
            /// <summary>
            /// Each entry is a JSONDataWavesEnemiesItems, or null where the source element was an
            /// empty object.
            /// </summary>
            public System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONDataWavesEnemiesItems> items; 
            public int attackType; 

            public static ApiArrowCrusadeStartReceive.JSONDataWavesEnemies Parse(Boomlagoon.JSON.JSONObject json)
            {
                if(!IsEmptyObject(json)){
                    var ret = new ApiArrowCrusadeStartReceive.JSONDataWavesEnemies();
                    ret.Read(json);
                    return ret;
                }
                return null;
            }

            /// <summary>
            /// Key order here matches ToJSONObject; a field added to one of the two methods needs
            /// adding to the other for the output to stay readable by this method.
            /// </summary>
            public void Read(Boomlagoon.JSON.JSONObject json)
            {
                id = CastInt(json["id"]);
                level = CastInt(json["level"]);
                evolveLv = CastInt(json["evolveLv"]);
                promoteLv = CastInt(json["promoteLv"]);
                orderNo = CastInt(json["orderNo"]);
                hitPointRate = CastInt(json["hitPointRate"]);
                skillPoint = CastInt(json["skillPoint"]);
                recoverNum = CastInt(json["recoverNum"]);
                // One of the three keys this shape has beyond JSONDataBattleUnits, read with the
                // same CastInt rule.
                specialEffect = CastInt(json["specialEffect"]);
                grownParams = new System.Collections.Generic.List<int>();
                foreach(Boomlagoon.JSON.JSONValue temp1 in json["grownParams"].Array){
                    grownParams.Add(CastInt(temp1));
                }
                // The nested object is reached through its Obj view; an empty one leaves
                // skillParams null.
                skillParams = ApiArrowCrusadeStartReceive.JSONDataWavesEnemiesSkillParams.Parse(json["skillParams"].Obj);
                // Rebuilt on each Read; element order follows the source array.
                items = new System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONDataWavesEnemiesItems>();
                foreach(Boomlagoon.JSON.JSONValue temp3 in json["items"].Array){
                    items.Add(JSONDataWavesEnemiesItems.Parse(temp3.Obj));
                }
                // Last key read; ToJSONObject writes it last as well.
                attackType = CastInt(json["attackType"]);
            }

            public Boomlagoon.JSON.JSONObject ToJSONObject()
            {
                Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject();
                json["id"] = (Boomlagoon.JSON.JSONValue)this.id;
                json["level"] = (Boomlagoon.JSON.JSONValue)this.level;
                json["evolveLv"] = (Boomlagoon.JSON.JSONValue)this.evolveLv;
                json["promoteLv"] = (Boomlagoon.JSON.JSONValue)this.promoteLv;
                json["orderNo"] = (Boomlagoon.JSON.JSONValue)this.orderNo;
                json["hitPointRate"] = (Boomlagoon.JSON.JSONValue)this.hitPointRate;
                json["skillPoint"] = (Boomlagoon.JSON.JSONValue)this.skillPoint;
                json["recoverNum"] = (Boomlagoon.JSON.JSONValue)this.recoverNum;
                json["specialEffect"] = (Boomlagoon.JSON.JSONValue)this.specialEffect;
                json["grownParams"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(int temp1 in this.grownParams){
                    ((Boomlagoon.JSON.JSONValue)json["grownParams"]).Array.Add((Boomlagoon.JSON.JSONValue)temp1);
                }
                json["skillParams"] = (Boomlagoon.JSON.JSONValue)(this.skillParams != null ? this.skillParams.ToJSONObject() : new Boomlagoon.JSON.JSONObject());
                // Reuses the name temp1 for the loop variable; each foreach scopes its own
                // variable, so this does not clash with the grownParams loop above.
                json["items"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(ApiArrowCrusadeStartReceive.JSONDataWavesEnemiesItems temp1 in this.items){
                    ((Boomlagoon.JSON.JSONValue)json["items"]).Array.Add((Boomlagoon.JSON.JSONValue)(temp1 != null ? temp1.ToJSONObject() : new Boomlagoon.JSON.JSONObject()));
                }
                json["attackType"] = (Boomlagoon.JSON.JSONValue)this.attackType;
                return json;
            }
        }

        /// <summary>
        /// Same five-list shape as JSONDataBattleUnitsSkillParams but a separate type, so
        /// ToJSONObject output of one carries the keys the other's Read expects, while edits to one
        /// class leave the other untouched.
        /// </summary>
        public class JSONDataWavesEnemiesSkillParams : ApiArrowInterface {
            public System.Collections.Generic.List<int> attack; 
            public System.Collections.Generic.List<int> active; 
            /// <summary>Passive0001</summary>
            public System.Collections.Generic.List<int> passive0001; 
            /// <summary>Passive0002</summary>
            public System.Collections.Generic.List<int> passive0002; 
            /// <summary>Passive0003</summary>
            public System.Collections.Generic.List<int> passive0003; 

            /// <summary>
            /// The empty-object check runs before any key is read, so {} never reaches Read.
            /// </summary>
            public static ApiArrowCrusadeStartReceive.JSONDataWavesEnemiesSkillParams Parse(Boomlagoon.JSON.JSONObject json)
            {
                if(!IsEmptyObject(json)){
                    var ret = new ApiArrowCrusadeStartReceive.JSONDataWavesEnemiesSkillParams();
                    ret.Read(json);
                    return ret;
                }
                return null;
            }

            /// <summary>
            /// Each of the five keys is walked as an array and each element passes through CastInt,
            /// so a fractional number such as 2.5 is stored as 2.
            /// </summary>
            public void Read(Boomlagoon.JSON.JSONObject json)
            {
                attack = new System.Collections.Generic.List<int>();
                foreach(Boomlagoon.JSON.JSONValue temp1 in json["attack"].Array){
                    attack.Add(CastInt(temp1));
                }
                active = new System.Collections.Generic.List<int>();
                foreach(Boomlagoon.JSON.JSONValue temp2 in json["active"].Array){
                    active.Add(CastInt(temp2));
                }
                passive0001 = new System.Collections.Generic.List<int>();
                foreach(Boomlagoon.JSON.JSONValue temp3 in json["passive0001"].Array){
                    passive0001.Add(CastInt(temp3));
                }
                passive0002 = new System.Collections.Generic.List<int>();
                foreach(Boomlagoon.JSON.JSONValue temp4 in json["passive0002"].Array){
                    passive0002.Add(CastInt(temp4));
                }
                passive0003 = new System.Collections.Generic.List<int>();
                foreach(Boomlagoon.JSON.JSONValue temp5 in json["passive0003"].Array){
                    passive0003.Add(CastInt(temp5));
                }
            }

            /// <summary>
            /// Output arrays hold only numbers, even where the input held numeric strings.
            /// </summary>
            public Boomlagoon.JSON.JSONObject ToJSONObject()
            {
                Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject();
                json["attack"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(int temp1 in this.attack){
                    ((Boomlagoon.JSON.JSONValue)json["attack"]).Array.Add((Boomlagoon.JSON.JSONValue)temp1);
                }
                json["active"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(int temp1 in this.active){
                    ((Boomlagoon.JSON.JSONValue)json["active"]).Array.Add((Boomlagoon.JSON.JSONValue)temp1);
                }
                json["passive0001"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(int temp1 in this.passive0001){
                    ((Boomlagoon.JSON.JSONValue)json["passive0001"]).Array.Add((Boomlagoon.JSON.JSONValue)temp1);
                }
                json["passive0002"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(int temp1 in this.passive0002){
                    ((Boomlagoon.JSON.JSONValue)json["passive0002"]).Array.Add((Boomlagoon.JSON.JSONValue)temp1);
                }
                json["passive0003"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(int temp1 in this.passive0003){
                    ((Boomlagoon.JSON.JSONValue)json["passive0003"]).Array.Add((Boomlagoon.JSON.JSONValue)temp1);
                }
                return json;
            }
        }

        /// <summary>
        /// Pairs two integers, id and num, read and written with no range checks, so zero or
        /// negative values pass through unchanged.
        /// </summary>
        public class JSONDataWavesEnemiesItems : ApiArrowInterface {
            public int id; 
            public int num; 

            /// <summary>
            /// Returns null for {}; an object holding just one of id or num still goes to Read,
            /// which reads both keys.
            /// </summary>
            public static ApiArrowCrusadeStartReceive.JSONDataWavesEnemiesItems Parse(Boomlagoon.JSON.JSONObject json)
            {
                if(!IsEmptyObject(json)){
                    var ret = new ApiArrowCrusadeStartReceive.JSONDataWavesEnemiesItems();
                    ret.Read(json);
                    return ret;
                }
                return null;
            }

            public void Read(Boomlagoon.JSON.JSONObject json)
            {
                id = CastInt(json["id"]);
                num = CastInt(json["num"]);
            }

            public Boomlagoon.JSON.JSONObject ToJSONObject()
            {
                Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject();
                json["id"] = (Boomlagoon.JSON.JSONValue)this.id;
                json["num"] = (Boomlagoon.JSON.JSONValue)this.num;
                return json;
            }
        }

        /// <summary>
        /// Field for field the same as JSONDataBattleUnits, with its own skill type
        /// JSONDataWavesPvpSkillParams; the top-level wavesPvp list holds these directly, one per
        /// array element, rather than grouping them inside wave records as the waves list does.
        /// </summary>
        public class JSONDataWavesPvp : ApiArrowInterface {
            /// <summary>ID</summary>
            public int id; 
            public int level; 
            public int evolveLv; 
            public int promoteLv; 
            public int orderNo; 
            public int hitPointRate; 
            public int skillPoint; 
            public int recoverNum; 
            public System.Collections.Generic.List<int> grownParams; 
            public ApiArrowCrusadeStartReceive.JSONDataWavesPvpSkillParams skillParams; 

            public static ApiArrowCrusadeStartReceive.JSONDataWavesPvp Parse(Boomlagoon.JSON.JSONObject json)
            {
                if(!IsEmptyObject(json)){
                    var ret = new ApiArrowCrusadeStartReceive.JSONDataWavesPvp();
                    ret.Read(json);
                    return ret;
                }
                return null;
            }

            /// <summary>
            /// Reads ten keys in the same order as JSONDataBattleUnits.Read, so the two stay
            /// interchangeable at the JSON level.
            /// </summary>
            public void Read(Boomlagoon.JSON.JSONObject json)
            {
                id = CastInt(json["id"]);
                level = CastInt(json["level"]);
                evolveLv = CastInt(json["evolveLv"]);
                promoteLv = CastInt(json["promoteLv"]);
                orderNo = CastInt(json["orderNo"]);
                hitPointRate = CastInt(json["hitPointRate"]);
                skillPoint = CastInt(json["skillPoint"]);
                recoverNum = CastInt(json["recoverNum"]);
                grownParams = new System.Collections.Generic.List<int>();
                foreach(Boomlagoon.JSON.JSONValue temp1 in json["grownParams"].Array){
                    grownParams.Add(CastInt(temp1));
                }
                skillParams = ApiArrowCrusadeStartReceive.JSONDataWavesPvpSkillParams.Parse(json["skillParams"].Obj);
            }

            public Boomlagoon.JSON.JSONObject ToJSONObject()
            {
                Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject();
                json["id"] = (Boomlagoon.JSON.JSONValue)this.id;
                json["level"] = (Boomlagoon.JSON.JSONValue)this.level;
                json["evolveLv"] = (Boomlagoon.JSON.JSONValue)this.evolveLv;
                json["promoteLv"] = (Boomlagoon.JSON.JSONValue)this.promoteLv;
                json["orderNo"] = (Boomlagoon.JSON.JSONValue)this.orderNo;
                json["hitPointRate"] = (Boomlagoon.JSON.JSONValue)this.hitPointRate;
                json["skillPoint"] = (Boomlagoon.JSON.JSONValue)this.skillPoint;
                json["recoverNum"] = (Boomlagoon.JSON.JSONValue)this.recoverNum;
                json["grownParams"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(int temp1 in this.grownParams){
                    ((Boomlagoon.JSON.JSONValue)json["grownParams"]).Array.Add((Boomlagoon.JSON.JSONValue)temp1);
                }
                // Same null-to-{} rule as the other records, keeping a missing skill record
                // missing after a round trip.
                json["skillParams"] = (Boomlagoon.JSON.JSONValue)(this.skillParams != null ? this.skillParams.ToJSONObject() : new Boomlagoon.JSON.JSONObject());
                return json;
            }
        }

        /// <summary>
        /// Third copy of the five-list skill shape; parsing and writing behave exactly as in the
        /// other two.
        /// </summary>
        public class JSONDataWavesPvpSkillParams : ApiArrowInterface {
            public System.Collections.Generic.List<int> attack; 
            public System.Collections.Generic.List<int> active; 
            /// <summary>Passive0001</summary>
            public System.Collections.Generic.List<int> passive0001; 
            /// <summary>Passive0002</summary>
            public System.Collections.Generic.List<int> passive0002; 
            /// <summary>Passive0003</summary>
            public System.Collections.Generic.List<int> passive0003; 

            public static ApiArrowCrusadeStartReceive.JSONDataWavesPvpSkillParams Parse(Boomlagoon.JSON.JSONObject json)
            {
                if(!IsEmptyObject(json)){
                    var ret = new ApiArrowCrusadeStartReceive.JSONDataWavesPvpSkillParams();
                    ret.Read(json);
                    return ret;
                }
                return null;
            }

            /// <summary>
            /// Lists are filled in the order attack, active, then passive0001 to passive0003; a
            /// failure on a later key leaves the earlier lists already filled.
            /// </summary>
            public void Read(Boomlagoon.JSON.JSONObject json)
            {
                attack = new System.Collections.Generic.List<int>();
                foreach(Boomlagoon.JSON.JSONValue temp1 in json["attack"].Array){
                    attack.Add(CastInt(temp1));
                }
                active = new System.Collections.Generic.List<int>();
                foreach(Boomlagoon.JSON.JSONValue temp2 in json["active"].Array){
                    active.Add(CastInt(temp2));
                }
                passive0001 = new System.Collections.Generic.List<int>();
                foreach(Boomlagoon.JSON.JSONValue temp3 in json["passive0001"].Array){
                    passive0001.Add(CastInt(temp3));
                }
                passive0002 = new System.Collections.Generic.List<int>();
                foreach(Boomlagoon.JSON.JSONValue temp4 in json["passive0002"].Array){
                    passive0002.Add(CastInt(temp4));
                }
                passive0003 = new System.Collections.Generic.List<int>();
                foreach(Boomlagoon.JSON.JSONValue temp5 in json["passive0003"].Array){
                    passive0003.Add(CastInt(temp5));
                }
            }

            public Boomlagoon.JSON.JSONObject ToJSONObject()
            {
                Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject();
                json["attack"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(int temp1 in this.attack){
                    ((Boomlagoon.JSON.JSONValue)json["attack"]).Array.Add((Boomlagoon.JSON.JSONValue)temp1);
                }
                json["active"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(int temp1 in this.active){
                    ((Boomlagoon.JSON.JSONValue)json["active"]).Array.Add((Boomlagoon.JSON.JSONValue)temp1);
                }
                json["passive0001"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(int temp1 in this.passive0001){
                    ((Boomlagoon.JSON.JSONValue)json["passive0001"]).Array.Add((Boomlagoon.JSON.JSONValue)temp1);
                }
                json["passive0002"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(int temp1 in this.passive0002){
                    ((Boomlagoon.JSON.JSONValue)json["passive0002"]).Array.Add((Boomlagoon.JSON.JSONValue)temp1);
                }
                json["passive0003"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(int temp1 in this.passive0003){
                    ((Boomlagoon.JSON.JSONValue)json["passive0003"]).Array.Add((Boomlagoon.JSON.JSONValue)temp1);
                }
                return json;
            }
        }

        /// <summary>
        /// Wraps a single list under the key units0, so each grandArenaBattleUnits element is
        /// itself a group holding a list of id-only records.
        /// </summary>
        public class JSONDataGrandArenaBattleUnits : ApiArrowInterface {
            public System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONDataGrandArenaBattleUnitsUnits0> units0; 

            /// <summary>
            /// An element {} becomes null, while an object with units0 set to an empty array has a
            /// key and so yields a record with an empty list.
            /// </summary>
            public static ApiArrowCrusadeStartReceive.JSONDataGrandArenaBattleUnits Parse(Boomlagoon.JSON.JSONObject json)
            {
                if(!IsEmptyObject(json)){
                    var ret = new ApiArrowCrusadeStartReceive.JSONDataGrandArenaBattleUnits();
                    ret.Read(json);
                    return ret;
                }
                return null;
            }

            public void Read(Boomlagoon.JSON.JSONObject json)
            {
                units0 = new System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONDataGrandArenaBattleUnitsUnits0>();
                // Units0 entries that are empty objects become nulls in units0.
                foreach(Boomlagoon.JSON.JSONValue temp1 in json["units0"].Array){
                    units0.Add(JSONDataGrandArenaBattleUnitsUnits0.Parse(temp1.Obj));
                }
            }

            /// <summary>
            /// Writes units0 as an array even when the list is empty, so the key is present in
            /// every output.
            /// </summary>
            public Boomlagoon.JSON.JSONObject ToJSONObject()
            {
                Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject();
                json["units0"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(ApiArrowCrusadeStartReceive.JSONDataGrandArenaBattleUnitsUnits0 temp1 in this.units0){
                    ((Boomlagoon.JSON.JSONValue)json["units0"]).Array.Add((Boomlagoon.JSON.JSONValue)(temp1 != null ? temp1.ToJSONObject() : new Boomlagoon.JSON.JSONObject()));
                }
                return json;
            }
        }

        /// <summary>
        /// Holds only an id, read through CastInt and written back as a number.
        /// </summary>
        public class JSONDataGrandArenaBattleUnitsUnits0 : ApiArrowInterface {
            public int id; 

            /// <summary>
            /// With id as the only key, {} returns null while an object with id 0 returns a record
            /// whose id is 0.
            /// </summary>
            public static ApiArrowCrusadeStartReceive.JSONDataGrandArenaBattleUnitsUnits0 Parse(Boomlagoon.JSON.JSONObject json)
            {
                if(!IsEmptyObject(json)){
                    var ret = new ApiArrowCrusadeStartReceive.JSONDataGrandArenaBattleUnitsUnits0();
                    ret.Read(json);
                    return ret;
                }
                return null;
            }

            public void Read(Boomlagoon.JSON.JSONObject json)
            {
                id = CastInt(json["id"]);
            }

            /// <summary>
            /// Returns a new object on each call; the instance itself is not changed.
            /// </summary>
            public Boomlagoon.JSON.JSONObject ToJSONObject()
            {
                Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject();
                json["id"] = (Boomlagoon.JSON.JSONValue)this.id;
                return json;
            }
        }

        /// <summary>
        /// Mirrors JSONDataGrandArenaBattleUnits with its own element type, for the
        /// grandArenaWavesPvp key.
        /// </summary>
        public class JSONDataGrandArenaWavesPvp : ApiArrowInterface {
            public System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONDataGrandArenaWavesPvpUnits0> units0; 

            public static ApiArrowCrusadeStartReceive.JSONDataGrandArenaWavesPvp Parse(Boomlagoon.JSON.JSONObject json)
            {
                if(!IsEmptyObject(json)){
                    var ret = new ApiArrowCrusadeStartReceive.JSONDataGrandArenaWavesPvp();
                    ret.Read(json);
                    return ret;
                }
                return null;
            }

            public void Read(Boomlagoon.JSON.JSONObject json)
            {
                units0 = new System.Collections.Generic.List<ApiArrowCrusadeStartReceive.JSONDataGrandArenaWavesPvpUnits0>();
                foreach(Boomlagoon.JSON.JSONValue temp1 in json["units0"].Array){
                    units0.Add(JSONDataGrandArenaWavesPvpUnits0.Parse(temp1.Obj));
                }
            }

            /// <summary>
            /// Mirrors JSONDataGrandArenaBattleUnits.ToJSONObject: null units are written as {}.
            /// </summary>
            public Boomlagoon.JSON.JSONObject ToJSONObject()
            {
                Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject();
                json["units0"] = (Boomlagoon.JSON.JSONValue)new Boomlagoon.JSON.JSONArray();
                foreach(ApiArrowCrusadeStartReceive.JSONDataGrandArenaWavesPvpUnits0 temp1 in this.units0){
                    ((Boomlagoon.JSON.JSONValue)json["units0"]).Array.Add((Boomlagoon.JSON.JSONValue)(temp1 != null ? temp1.ToJSONObject() : new Boomlagoon.JSON.JSONObject()));
                }
                return json;
            }
        }

        /// <summary>
        /// Same single-id record as JSONDataGrandArenaBattleUnitsUnits0 under a different type
        /// name.
        /// </summary>
        public class JSONDataGrandArenaWavesPvpUnits0 : ApiArrowInterface {
            public int id; 

            public static ApiArrowCrusadeStartReceive.JSONDataGrandArenaWavesPvpUnits0 Parse(Boomlagoon.JSON.JSONObject json)
            {
                if(!IsEmptyObject(json)){
                    var ret = new ApiArrowCrusadeStartReceive.JSONDataGrandArenaWavesPvpUnits0();
                    ret.Read(json);
                    return ret;
                }
                return null;
            }

            public void Read(Boomlagoon.JSON.JSONObject json)
            {
                id = CastInt(json["id"]);
            }

            public Boomlagoon.JSON.JSONObject ToJSONObject()
            {
                Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject();
                json["id"] = (Boomlagoon.JSON.JSONValue)this.id;
                return json;
            }
        }

        /// <summary>
        /// Read from the top-level bonusItems array; the shape matches JSONDataWavesEnemiesItems,
        /// with id and num both taken through CastInt.
        /// </summary>
        public class JSONDataBonusItems : ApiArrowInterface {
            public int id; 
            public int num; 

            /// <summary>
            /// A bonus entry sent as {} is kept as a null slot in JSONData.bonusItems rather than
            /// dropped, so code iterating that list has to allow for null entries.
            /// </summary>
            public static ApiArrowCrusadeStartReceive.JSONDataBonusItems Parse(Boomlagoon.JSON.JSONObject json)
            {
                if(!IsEmptyObject(json)){
                    var ret = new ApiArrowCrusadeStartReceive.JSONDataBonusItems();
                    ret.Read(json);
                    return ret;
                }
                return null;
            }

            /// <summary>
            /// Both fields accept number or numeric-string input; a value sent as "3" becomes 3.
            /// </summary>
            public void Read(Boomlagoon.JSON.JSONObject json)
            {
                id = CastInt(json["id"]);
                num = CastInt(json["num"]);
            }

            /// <summary>
            /// Writes id before num, matching Read; both come out as JSON numbers.
            /// </summary>
            public Boomlagoon.JSON.JSONObject ToJSONObject()
            {
                Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject();
                json["id"] = (Boomlagoon.JSON.JSONValue)this.id;
                json["num"] = (Boomlagoon.JSON.JSONValue)this.num;
                return json;
            }
        }
    }
}
