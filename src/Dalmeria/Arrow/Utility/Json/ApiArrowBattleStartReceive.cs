/*
 * Turns a battle-start reply, given as JSON text or as already parsed Boomlagoon values, into a
 * tree of plain classes, and can write that tree back out as JSONObjects. ParseString and
 * ParseStringOne pass the text through DeserializeString, which chooses array or object parsing
 * from the first non-blank character. The instance path fills m_data with one JSONData per array
 * element, while the static path returns a single JSONData and keeps no state. Every nested class
 * repeats one pattern: a static Parse that returns null for an empty object, a Read that pulls
 * fields by key, and a ToJSONObject that writes the same keys back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

namespace Dalmeria.Arrow.Utility.Json
{
    /// <summary>
    /// Holds the parsed records of a reply whose top level is a JSON array. ParseStringOne and
    /// ParseOne are static, serve replies whose top level is a single object, and never touch
    /// m_data. The private static helpers below are shared by every nested class, which can call
    /// them because a nested type can reach the private members of its enclosing type.
    /// </summary>
    public class ApiArrowBattleStartReceive
    {
        /// <summary>
        /// アクセスポイント
        /// </summary>
        public List<JSONData> m_data;

        /// <summary>
        /// Returns the same list that m_data holds, so it is null until ParseString or Parse has
        /// run, and it follows m_data when either method is called again.
        /// </summary>
        public List<JSONData> Data
        {
            get { return m_data; }
        }

        /// <summary>
        /// Expects text whose first non-blank character is '['. For text that starts with '{',
        /// DeserializeString returns a JSONObject and the cast to JSONArray throws
        /// InvalidCastException.
        /// </summary>
        public void ParseString(string jsonString)
        {
            var json = (JSONArray) DeserializeString(jsonString);
            // If the cast above throws, this call never runs and m_data keeps whatever an earlier
            // parse left in it.
            Parse(json);
        }

		public void Parse(JSONArray json)
		{
            // A new list is made on every call, so parsing a second reply replaces the records of
            // the first rather than adding to them.
            m_data = new List<JSONData>();
            foreach (var value in json)
            {
                // An element that is an empty object comes back from JSONData.Parse as null and is
                // still added, so m_data keeps one entry per array element, in order; for example
                // a two-element array whose first element is {} yields a list of two whose first
                // entry is null.
                var jsonData = JSONData.Parse(value.Obj);
                m_data.Add(jsonData);
            }
		}

        /// <summary>
        /// Counterpart of ParseString for text whose top level is an object; it leaves m_data
        /// untouched. Text starting with '[' makes the cast to JSONObject throw
        /// InvalidCastException, and text that is just {} gives null.
        /// </summary>
        public static JSONData ParseStringOne(string jsonString)
        {
            var json = (JSONObject) DeserializeString(jsonString);
            return ParseOne(json);
        }

        /// <summary>
        /// Returns the same result as JSONData.Parse, for callers that already hold a parsed
        /// JSONObject; the result is null when the object has no keys.
        /// </summary>
        public static JSONData ParseOne(JSONObject value)
        {
            var jsonData = JSONData.Parse(value);
            return jsonData;
        }

        /// <summary>
        /// Tells whether a value is an object with no keys or an array with no elements; any other
        /// type, such as a string or a number, counts as not empty. Every nested Parse uses it to
        /// turn {} into null instead of an instance full of default values.
        /// </summary>
        private static bool IsEmptyObject(JSONValue value)
        {
            if (value.Type == JSONValueType.Object)
            {
                var obj = value.Obj;
                // Take(1) stops after the first key, so the test costs the same however many keys
                // the object has; taking zero keys means the object is {}.
                return (0 == obj.Take(1).Count());
            }

            if (value.Type == JSONValueType.Array)
            {
                var obj = value.Array;
                // The array's Length counts its elements, so [] is empty while [0] is not.
                return (0 == obj.Length);
            }

            return false;
        }

        /// <summary>
        /// Accepts an integer sent either as a JSON number or as a numeric string. A number is cast
        /// from its double form, which drops any fraction toward zero, so 3.9 becomes 3 and -3.9
        /// becomes -3. A string goes through int.Parse, so "42" becomes 42, while "4.2" or "abc"
        /// throws FormatException and a string beyond the int range throws OverflowException.
        /// </summary>
        private static int CastInt(JSONValue json)
        {
            return (json.Str == null)
                ? (int) json.Number
                : int.Parse(json.Str);
        }

        /// <summary>
        /// Same rule as CastInt with a 64-bit result, for values too large for int; "3000000000"
        /// parses here but would throw OverflowException in CastInt.
        /// </summary>
        private static long CastLong(JSONValue json)
        {
            return (json.Str == null)
                ? (long) json.Number
                : long.Parse(json.Str);
        }

        /// <summary>
        /// Reads a count of whole seconds after the Unix epoch, given as a number or a numeric
        /// string, and returns it as a UTC DateTime; for example 90 gives the epoch plus one minute
        /// and thirty seconds. AddSeconds throws ArgumentOutOfRangeException when the result falls
        /// outside the range DateTime can hold.
        /// </summary>
        private static DateTime StringToDateTime(JSONValue json)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(CastLong(json));
        }

        /// <summary>
        /// Returns either a JSONArray or a JSONObject typed as object, leaving the caller to cast
        /// it to the type it expects.
        /// </summary>
        private static object DeserializeString(string jsonString)
        {
            // Leading whitespace is dropped so that a reply such as "  [ ... ]" is still
            // recognised as an array. An empty or all-whitespace string leaves nothing at index 0,
            // and the next line throws IndexOutOfRangeException; a null string throws
            // NullReferenceException at TrimStart.
            jsonString = jsonString.TrimStart();
            // Only '[' selects array parsing; every other first character, including '{' and any
            // character that begins no JSON at all, is handed to JSONObject.Parse.
            if (jsonString[0] == '[')
            {
                // [ ] の時
                var json_ary = JSONArray.Parse(jsonString);
                return json_ary;
            }
            else
            {
                // { } の時
                var json_obj = JSONObject.Parse(jsonString);
                return json_obj;
            }
        }

		/// <summary>
		/// One battle-start record: six lists of nested records plus a transaction id. Read expects
		/// every one of the seven keys to be present, and every list key to hold an array, even an
		/// empty one.
		/// </summary>
		public class JSONData : ApiArrowInterface
		{
			/// <summary>
			/// 味方ユニット情報
			/// </summary>
			public List<JSONDataBattleUnits> battleUnits;
			/// <summary>
			/// ウェーブ情報（冒険/交流試合）
			/// </summary>
			public List<JSONDataWaves> waves;
			/// <summary>
			/// 敵プレイヤー情報
			/// </summary>
			public List<JSONDataWavesPvp> wavesPvp;
			/// <summary>
			/// 味方ユニット情報（グランド闘技場）
			/// </summary>
			public List<JSONDataGrandArenaBattleUnits> grandArenaBattleUnits;
			/// <summary>
			/// 敵プレイヤー情報（グランド闘技場）
			/// </summary>
			public List<JSONDataGrandArenaWavesPvp> grandArenaWavesPvp;
			/// <summary>
			/// 取得アイテム（冒険）
			/// </summary>
			public List<JSONDataBonusItems> bonusItems;
			/// <summary>
			/// トランザクションID
			/// </summary>
			public string transactionId;

			/// <summary>
			/// Returns null for {} so callers can tell an empty record from a filled one; otherwise
			/// it creates an instance and fills it through Read. Code that uses this or any other
			/// nested Parse has to allow for a null result.
			/// </summary>
			public static JSONData Parse(JSONObject json)
			{
				if(IsEmptyObject(json))
				{
					return null;
				}

				var	__Data = new JSONData();
				__Data.Read(json);
				return __Data;
			}

			/// <summary>
			/// Fills each list in key order, passing every element to its own class's Parse, so an
			/// element that is {} is stored as null at its position. Every field is assigned anew,
			/// so calling Read again on the same instance discards what an earlier call read.
			/// </summary>
			public void Read(JSONObject json)
			{
                battleUnits = new List<JSONDataBattleUnits>();
                foreach (var v in json["battleUnits"].Array)
                {
                    battleUnits.Add(JSONDataBattleUnits.Parse(v.Obj));
                }

                waves = new List<JSONDataWaves>();
                foreach (var v in json["waves"].Array)
                {
                    waves.Add(JSONDataWaves.Parse(v.Obj));
                }

                wavesPvp = new List<JSONDataWavesPvp>();
                foreach (var v in json["wavesPvp"].Array)
                {
                    wavesPvp.Add(JSONDataWavesPvp.Parse(v.Obj));
                }

                grandArenaBattleUnits = new List<JSONDataGrandArenaBattleUnits>();
                foreach (var v in json["grandArenaBattleUnits"].Array)
                {
                    grandArenaBattleUnits.Add(JSONDataGrandArenaBattleUnits.Parse(v.Obj));
                }

                grandArenaWavesPvp = new List<JSONDataGrandArenaWavesPvp>();
                foreach (var v in json["grandArenaWavesPvp"].Array)
                {
                    grandArenaWavesPvp.Add(JSONDataGrandArenaWavesPvp.Parse(v.Obj));
                }

                bonusItems = new List<JSONDataBonusItems>();
                foreach (var v in json["bonusItems"].Array)
                {
                    bonusItems.Add(JSONDataBonusItems.Parse(v.Obj));
                }

                // Unlike the integer fields, this value is not passed through CastInt; it is taken
                // from the value's string form as it stands.
                transactionId = json["transactionId"].Str;
			}
			/// <summary>
			/// Writes the record back with the same keys Read reads, so a JSONData can be parsed,
			/// changed and serialised again. The lists must not be null: on an instance made with
			/// new and never read, the first foreach throws NullReferenceException.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();

                json["battleUnits"] = new JSONArray();
                foreach (var v in battleUnits)
                {
                    // A null element, which Parse produces for {}, is written as a new empty
                    // object, so the array keeps its length and the position of every element.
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

				json["transactionId"] = transactionId;
				return json;
			}
		}

		/// <summary>
		/// One of the player's units at battle start: eight integer values, a list of integer
		/// growth values and a nested skill parameter object. Its keys match JSONDataWavesPvp
		/// exactly and differ from the grand arena units only by battlePower.
		/// </summary>
		public class JSONDataBattleUnits : ApiArrowInterface
		{
			/// <summary>
			/// ユニットID
			/// </summary>
			public int id;
			/// <summary>
			/// ユニットレベル
			/// </summary>
			public int level;
			/// <summary>
			/// 進化Lv
			/// </summary>
			public int evolveLv;
			/// <summary>
			/// 限界突破Lv
			/// </summary>
			public int promoteLv;
			/// <summary>
			/// 配置箇所
			/// </summary>
			public int orderNo;
			/// <summary>
			/// 与HP倍率
			/// </summary>
			public int hitPointRate;
			/// <summary>
			/// 開始ゲージ値
			/// </summary>
			public int skillPoint;
			/// <summary>
			/// 回復倍率
			/// </summary>
			public int recoverNum;
			/// <summary>
			/// 覚醒で倍率が変わるステータス
			/// </summary>
			public List<int> grownParams;
			/// <summary>
			/// スキルパラメーター
			/// </summary>
			public JSONDataBattleUnitsSkillParams skillParams;

			/// <summary>
			/// Null for {}; JSONData.Read stores that null in battleUnits at the element's
			/// position.
			/// </summary>
			public static JSONDataBattleUnits Parse(JSONObject json)
			{
				if(IsEmptyObject(json))
				{
					return null;
				}

				var	__Data = new JSONDataBattleUnits();
				__Data.Read(json);
				return __Data;
			}

			/// <summary>
			/// Each integer accepts a number or a numeric string through CastInt. A string that is
			/// not an integer throws FormatException and stops the read partway, with the earlier
			/// fields already set.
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

                grownParams = new List<int>();
                // Values keep the order the reply gives them, so index n of grownParams matches
                // element n of the JSON array.
                foreach (var v in json["grownParams"].Array)
                {
                    grownParams.Add(CastInt(v));
                }

                // An empty skillParams object leaves this field null rather than an instance with
                // empty lists.
                skillParams = JSONDataBattleUnitsSkillParams.Parse(json["skillParams"].Obj);
			}
			/// <summary>
			/// Integers are written back as JSON numbers even when they were read from strings, so
			/// a value sent as "5" comes out as 5.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json["id"] = id;
				json["level"] = level;
				json["evolveLv"] = evolveLv;
				json["promoteLv"] = promoteLv;
				json["orderNo"] = orderNo;
				json["hitPointRate"] = hitPointRate;
				json["skillPoint"] = skillPoint;
				json["recoverNum"] = recoverNum;

                json["grownParams"] = new JSONArray();
                foreach (var v in grownParams)
                {
                    json["grownParams"].Array.Add(v);
                }

				// Writes {} when skillParams is null, as it is for a {} reply.
				json["skillParams"] = skillParams != null ? skillParams.ToJSONObject() : new JSONObject();
				return json;
			}
		}

		/// <summary>
		/// Five integer lists, one per skill slot: normal attack, active skill and three passives.
		/// Three other classes share this exact layout for enemies, PvP opponents and both grand
		/// arena sides; they are separate types, so a value of one cannot be assigned where another
		/// is expected.
		/// </summary>
		public class JSONDataBattleUnitsSkillParams : ApiArrowInterface
		{
			/// <summary>
			/// 通常攻撃パラメータ
			/// </summary>
			public List<int> attack;
			/// <summary>
			/// アクティブスキルパラメータ
			/// </summary>
			public List<int> active;
			/// <summary>
			/// パッシブ1 パラメータ
			/// </summary>
			public List<int> passive0001;
			/// <summary>
			/// パッシブ2 パラメータ
			/// </summary>
			public List<int> passive0002;
			/// <summary>
			/// パッシブ3 パラメータ
			/// </summary>
			public List<int> passive0003;

			/// <summary>
			/// Null for {}, which is how JSONDataBattleUnits.Read ends up with a null skillParams.
			/// </summary>
			public static JSONDataBattleUnitsSkillParams Parse(JSONObject json)
			{
				if(IsEmptyObject(json))
				{
					return null;
				}

				var	__Data = new JSONDataBattleUnitsSkillParams();
				__Data.Read(json);
				return __Data;
			}

			/// <summary>
			/// All five keys must hold arrays. An array that is present but empty gives an empty
			/// list, not null, unlike an empty object one level up.
			/// </summary>
			public void Read(JSONObject json)
			{
                attack = new List<int>();
                foreach (var v in json["attack"].Array)
                {
                    attack.Add(CastInt(v));
                }

                active = new List<int>();
                foreach (var v in json["active"].Array)
                {
                    active.Add(CastInt(v));
                }

                passive0001 = new List<int>();
                foreach (var v in json["passive0001"].Array)
                {
                    passive0001.Add(CastInt(v));
                }

                passive0002 = new List<int>();
                foreach (var v in json["passive0002"].Array)
                {
                    passive0002.Add(CastInt(v));
                }

                passive0003 = new List<int>();
                foreach (var v in json["passive0003"].Array)
                {
                    passive0003.Add(CastInt(v));
                }
			}
			/// <summary>
			/// Writes all five lists in the key order Read uses. Every list must be non-null, which
			/// holds after Read but not on an instance built with new.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();

                json["attack"] = new JSONArray();
                foreach (var v in attack)
                {
                    json["attack"].Array.Add(v);
                }

                json["active"] = new JSONArray();
                foreach (var v in active)
                {
                    json["active"].Array.Add(v);
                }

                json["passive0001"] = new JSONArray();
                foreach (var v in passive0001)
                {
                    json["passive0001"].Array.Add(v);
                }

                json["passive0002"] = new JSONArray();
                foreach (var v in passive0002)
                {
                    json["passive0002"].Array.Add(v);
                }

                json["passive0003"] = new JSONArray();
                foreach (var v in passive0003)
                {
                    json["passive0003"].Array.Add(v);
                }
				return json;
			}
		}

		/// <summary>
		/// One wave of opponents: its enemy units and a boss value read as an integer.
		/// </summary>
		public class JSONDataWaves : ApiArrowInterface
		{
			/// <summary>
			/// 対戦相手ユニット情報
			/// </summary>
			public List<JSONDataWavesEnemies> enemies;
			/// <summary>
			/// ボスフラグ
			/// </summary>
			public int boss;

			/// <summary>
			/// Null for {}, which JSONData.Read keeps as a null entry in waves.
			/// </summary>
			public static JSONDataWaves Parse(JSONObject json)
			{
				if(IsEmptyObject(json))
				{
					return null;
				}

				var	__Data = new JSONDataWaves();
				__Data.Read(json);
				return __Data;
			}

			/// <summary>
			/// An enemy given as {} becomes a null entry, so enemies can hold nulls between real
			/// units.
			/// </summary>
			public void Read(JSONObject json)
			{
                enemies = new List<JSONDataWavesEnemies>();
                foreach (var v in json["enemies"].Array)
                {
                    enemies.Add(JSONDataWavesEnemies.Parse(v.Obj));
                }

                // boss is read after the enemy list, so a malformed boss value throws only after
                // enemies has already been filled.
                boss = CastInt(json["boss"]);
			}
			/// <summary>
			/// Null enemies are written as {}, which Parse reads back as null, so a round trip
			/// keeps every position.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();

                json["enemies"] = new JSONArray();
                foreach (var v in enemies)
                {
                    json["enemies"].Array.Add(v != null ? v.ToJSONObject() : new JSONObject());
                }

				json["boss"] = boss;
				return json;
			}
		}

		/// <summary>
		/// An opposing unit in a wave. It carries the same core values as a player unit plus a
		/// special effect value, drop items, an attack type, two added rates and a raid hit point
		/// value, all read through CastInt.
		/// </summary>
		public class JSONDataWavesEnemies : ApiArrowInterface
		{
			/// <summary>
			/// ユニットID
			/// </summary>
			public int id;
			/// <summary>
			/// ユニットレベル
			/// </summary>
			public int level;
			/// <summary>
			/// 進化Lv
			/// </summary>
			public int evolveLv;
			/// <summary>
			/// 限界突破Lv
			/// </summary>
			public int promoteLv;
			/// <summary>
			/// 配置箇所
			/// </summary>
			public int orderNo;
			/// <summary>
			/// 与HP倍率
			/// </summary>
			public int hitPointRate;
			/// <summary>
			/// 開始ゲージ値
			/// </summary>
			public int skillPoint;
			/// <summary>
			/// 回復倍率
			/// </summary>
			public int recoverNum;
			/// <summary>
			/// 特殊効果
			/// </summary>
			public int specialEffect;
			/// <summary>
			/// 覚醒で倍率が変わるステータス
			/// </summary>
			public List<int> grownParams;
			/// <summary>
			/// スキルパラメーター
			/// </summary>
			public JSONDataWavesEnemiesSkillParams skillParams;
			/// <summary>
			/// ドロップアイテム
			/// </summary>
			public List<JSONDataWavesEnemiesItems> items;
			/// <summary>
			/// 敵属性タイプ
			/// </summary>
			public int attackType;
			/// <summary>
			/// 経験値加算倍率
			/// </summary>
			public int addKill;
			/// <summary>
			/// 攻撃力加算倍率
			/// </summary>
			public int addAttack;
			/// <summary>
			/// 対戦相手専用（レイドHP置換え属性）
			/// </summary>
			public int raidHitPoint;

			/// <summary>
			/// Null for {}, stored as a null entry in the wave's enemies list.
			/// </summary>
			public static JSONDataWavesEnemies Parse(JSONObject json)
			{
				if(IsEmptyObject(json))
				{
					return null;
				}

				var	__Data = new JSONDataWavesEnemies();
				__Data.Read(json);
				return __Data;
			}

			/// <summary>
			/// Fields are read in the order listed, the nested skill parameters and drop items
			/// included; a throw on any key leaves every later field unset.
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
                specialEffect = CastInt(json["specialEffect"]);

                grownParams = new List<int>();
                foreach (var v in json["grownParams"].Array)
                {
                    grownParams.Add(CastInt(v));
                }

                // An empty object for skillParams leaves this field null.
                skillParams = JSONDataWavesEnemiesSkillParams.Parse(json["skillParams"].Obj);
                
                items = new List<JSONDataWavesEnemiesItems>();
                // Each drop item goes through JSONDataWavesEnemiesItems.Parse, so an item sent as
                // {} becomes a null entry.
                foreach (var v in json["items"].Array)
                {
                    items.Add(JSONDataWavesEnemiesItems.Parse(v.Obj));
                }

                attackType = CastInt(json["attackType"]);
                addKill = CastInt(json["addKill"]);
                addAttack = CastInt(json["addAttack"]);
                raidHitPoint = CastInt(json["raidHitPoint"]);
			}
			/// <summary>
			/// Writes the keys Read reads, in the same order. items must be non-null, and a null
			/// entry in it becomes {}.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json["id"] = id;
				json["level"] = level;
				json["evolveLv"] = evolveLv;
				json["promoteLv"] = promoteLv;
				json["orderNo"] = orderNo;
				json["hitPointRate"] = hitPointRate;
				json["skillPoint"] = skillPoint;
				json["recoverNum"] = recoverNum;
				json["specialEffect"] = specialEffect;

                json["grownParams"] = new JSONArray();
                foreach (var v in grownParams)
                {
                    json["grownParams"].Array.Add(v);
                }

				// Writes {} when skillParams is null.
				json["skillParams"] = skillParams != null ? skillParams.ToJSONObject() : new JSONObject();

                json["items"] = new JSONArray();
                foreach (var v in items)
                {
                    json["items"].Array.Add(v != null ? v.ToJSONObject() : new JSONObject());
                }

				json["attackType"] = attackType;
				json["addKill"] = addKill;
				json["addAttack"] = addAttack;
				json["raidHitPoint"] = raidHitPoint;
				return json;
			}
		}

		/// <summary>
		/// The enemy copy of the five-list skill parameter layout; JSONDataWavesEnemies.Read fills
		/// its skillParams field with this type.
		/// </summary>
		public class JSONDataWavesEnemiesSkillParams : ApiArrowInterface
		{
			/// <summary>
			/// 通常攻撃パラメータ
			/// </summary>
			public List<int> attack;
			/// <summary>
			/// アクティブスキルパラメータ
			/// </summary>
			public List<int> active;
			/// <summary>
			/// パッシブ1 パラメータ
			/// </summary>
			public List<int> passive0001;
			/// <summary>
			/// パッシブ2 パラメータ
			/// </summary>
			public List<int> passive0002;
			/// <summary>
			/// パッシブ3 パラメータ
			/// </summary>
			public List<int> passive0003;

			/// <summary>
			/// Null for {}.
			/// </summary>
			public static JSONDataWavesEnemiesSkillParams Parse(JSONObject json)
			{
				if(IsEmptyObject(json))
				{
					return null;
				}

				var	__Data = new JSONDataWavesEnemiesSkillParams();
				__Data.Read(json);
				return __Data;
			}

			/// <summary>
			/// Each key must hold an array, and CastInt turns every entry into an int, so an array
			/// holding "1" and 2.5 becomes the list 1, 2.
			/// </summary>
			public void Read(JSONObject json)
			{
                attack = new List<int>();
                foreach (var v in json["attack"].Array)
                {
                    attack.Add(CastInt(v));
                }

                active = new List<int>();
                foreach (var v in json["active"].Array)
                {
                    active.Add(CastInt(v));
                }

                passive0001 = new List<int>();
                foreach (var v in json["passive0001"].Array)
                {
                    passive0001.Add(CastInt(v));
                }

                passive0002 = new List<int>();
                foreach (var v in json["passive0002"].Array)
                {
                    passive0002.Add(CastInt(v));
                }

                passive0003 = new List<int>();
                foreach (var v in json["passive0003"].Array)
                {
                    passive0003.Add(CastInt(v));
                }
			}
			/// <summary>
			/// Emits the five lists in Read's key order, every entry as a JSON number.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();

                json["attack"] = new JSONArray();
                foreach (var v in attack)
                {
                    json["attack"].Array.Add(v);
                }

                json["active"] = new JSONArray();
                foreach (var v in active)
                {
                    json["active"].Array.Add(v);
                }

                json["passive0001"] = new JSONArray();
                foreach (var v in passive0001)
                {
                    json["passive0001"].Array.Add(v);
                }

                json["passive0002"] = new JSONArray();
                foreach (var v in passive0002)
                {
                    json["passive0002"].Array.Add(v);
                }

                json["passive0003"] = new JSONArray();
                foreach (var v in passive0003)
                {
                    json["passive0003"].Array.Add(v);
                }
				return json;
			}
		}

		/// <summary>
		/// A drop item held by an enemy: an item id and a count, both read through CastInt.
		/// </summary>
		public class JSONDataWavesEnemiesItems : ApiArrowInterface
		{
			/// <summary>
			/// 道具ID
			/// </summary>
			public int id;
			/// <summary>
			/// 取得数
			/// </summary>
			public int num;

			/// <summary>
			/// An item sent as {} gives null rather than an item with zeros, so a zero count stays
			/// distinct from an absent item.
			/// </summary>
			public static JSONDataWavesEnemiesItems Parse(JSONObject json)
			{
				if(IsEmptyObject(json))
				{
					return null;
				}

				var	__Data = new JSONDataWavesEnemiesItems();
				__Data.Read(json);
				return __Data;
			}

			/// <summary>
			/// Both keys are required; a count sent as "3" is stored as 3.
			/// </summary>
			public void Read(JSONObject json)
			{
                id = CastInt(json["id"]);
                num = CastInt(json["num"]);
			}
			/// <summary>
			/// Writes id and num as JSON numbers, in Read's order.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json["id"] = id;
				json["num"] = num;
				return json;
			}
		}

		/// <summary>
		/// A unit of an opposing player. It has the same keys as JSONDataBattleUnits but its own
		/// skill parameter type, so instances of the two cannot stand in for each other.
		/// </summary>
		public class JSONDataWavesPvp : ApiArrowInterface
		{
			/// <summary>
			/// ユニットID
			/// </summary>
			public int id;
			/// <summary>
			/// ユニットレベル
			/// </summary>
			public int level;
			/// <summary>
			/// 進化Lv
			/// </summary>
			public int evolveLv;
			/// <summary>
			/// 限界突破Lv
			/// </summary>
			public int promoteLv;
			/// <summary>
			/// 配置箇所
			/// </summary>
			public int orderNo;
			/// <summary>
			/// 与HP倍率
			/// </summary>
			public int hitPointRate;
			/// <summary>
			/// 開始ゲージ値
			/// </summary>
			public int skillPoint;
			/// <summary>
			/// 回復倍率
			/// </summary>
			public int recoverNum;
			/// <summary>
			/// 覚醒で倍率が変わるステータス
			/// </summary>
			public List<int> grownParams;
			/// <summary>
			/// スキルパラメーター
			/// </summary>
			public JSONDataWavesPvpSkillParams skillParams;

			/// <summary>
			/// Null for {}, which JSONData.Read stores in wavesPvp at that index.
			/// </summary>
			public static JSONDataWavesPvp Parse(JSONObject json)
			{
				if(IsEmptyObject(json))
				{
					return null;
				}

				var	__Data = new JSONDataWavesPvp();
				__Data.Read(json);
				return __Data;
			}

			/// <summary>
			/// Reads the eight integers, then the growth list, then the skill parameters;
			/// skillParams ends up null when the reply gives {}.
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

                grownParams = new List<int>();
                foreach (var v in json["grownParams"].Array)
                {
                    grownParams.Add(CastInt(v));
                }

                skillParams = JSONDataWavesPvpSkillParams.Parse(json["skillParams"].Obj);
			}
			/// <summary>
			/// A null skillParams is written as {}, matching how Read turned {} into null.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json["id"] = id;
				json["level"] = level;
				json["evolveLv"] = evolveLv;
				json["promoteLv"] = promoteLv;
				json["orderNo"] = orderNo;
				json["hitPointRate"] = hitPointRate;
				json["skillPoint"] = skillPoint;
				json["recoverNum"] = recoverNum;

                json["grownParams"] = new JSONArray();
                foreach (var v in grownParams)
                {
                    json["grownParams"].Array.Add(v);
                }

				json["skillParams"] = skillParams != null ? skillParams.ToJSONObject() : new JSONObject();
				return json;
			}
		}

		/// <summary>
		/// The PvP copy of the five-list layout, used as the skillParams of JSONDataWavesPvp.
		/// </summary>
		public class JSONDataWavesPvpSkillParams : ApiArrowInterface
		{
			/// <summary>
			/// 通常攻撃パラメータ
			/// </summary>
			public List<int> attack;
			/// <summary>
			/// アクティブスキルパラメータ
			/// </summary>
			public List<int> active;
			/// <summary>
			/// パッシブ1 パラメータ
			/// </summary>
			public List<int> passive0001;
			/// <summary>
			/// パッシブ2 パラメータ
			/// </summary>
			public List<int> passive0002;
			/// <summary>
			/// パッシブ3 パラメータ
			/// </summary>
			public List<int> passive0003;

			/// <summary>
			/// Null for {}.
			/// </summary>
			public static JSONDataWavesPvpSkillParams Parse(JSONObject json)
			{
				if(IsEmptyObject(json))
				{
					return null;
				}

				var	__Data = new JSONDataWavesPvpSkillParams();
				__Data.Read(json);
				return __Data;
			}

			/// <summary>
			/// An empty array for a key gives an empty list, so a caller can check Count without a
			/// null test.
			/// </summary>
			public void Read(JSONObject json)
			{
                attack = new List<int>();
                foreach (var v in json["attack"].Array)
                {
                    attack.Add(CastInt(v));
                }

                active = new List<int>();
                foreach (var v in json["active"].Array)
                {
                    active.Add(CastInt(v));
                }

                passive0001 = new List<int>();
                foreach (var v in json["passive0001"].Array)
                {
                    passive0001.Add(CastInt(v));
                }

                passive0002 = new List<int>();
                foreach (var v in json["passive0002"].Array)
                {
                    passive0002.Add(CastInt(v));
                }

                passive0003 = new List<int>();
                foreach (var v in json["passive0003"].Array)
                {
                    passive0003.Add(CastInt(v));
                }
			}
			/// <summary>
			/// Needs all five lists to be non-null.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();

                json["attack"] = new JSONArray();
                foreach (var v in attack)
                {
                    json["attack"].Array.Add(v);
                }

                json["active"] = new JSONArray();
                foreach (var v in active)
                {
                    json["active"].Array.Add(v);
                }

                json["passive0001"] = new JSONArray();
                foreach (var v in passive0001)
                {
                    json["passive0001"].Array.Add(v);
                }

                json["passive0002"] = new JSONArray();
                foreach (var v in passive0002)
                {
                    json["passive0002"].Array.Add(v);
                }

                json["passive0003"] = new JSONArray();
                foreach (var v in passive0003)
                {
                    json["passive0003"].Array.Add(v);
                }
				return json;
			}
		}

		/// <summary>
		/// The player's side in the grand arena, grouped into teams; each team in turn holds its
		/// units.
		/// </summary>
		public class JSONDataGrandArenaBattleUnits : ApiArrowInterface
		{
			/// <summary>
			/// チーム情報
			/// </summary>
			public List<JSONDataGrandArenaBattleUnitsTeams> teams;

			/// <summary>
			/// Null for {}.
			/// </summary>
			public static JSONDataGrandArenaBattleUnits Parse(JSONObject json)
			{
				if(IsEmptyObject(json))
				{
					return null;
				}

				var	__Data = new JSONDataGrandArenaBattleUnits();
				__Data.Read(json);
				return __Data;
			}

			/// <summary>
			/// A team sent as {} is kept as a null entry, so teams[n] still matches the n-th JSON
			/// element.
			/// </summary>
			public void Read(JSONObject json)
			{
                teams = new List<JSONDataGrandArenaBattleUnitsTeams>();
                foreach (var v in json["teams"].Array)
                {
                    teams.Add(JSONDataGrandArenaBattleUnitsTeams.Parse(v.Obj));
                }
			}
			/// <summary>
			/// Null teams are written as {}, keeping each team's position.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();

                json["teams"] = new JSONArray();
                foreach (var v in teams)
                {
                    json["teams"].Array.Add(v != null ? v.ToJSONObject() : new JSONObject());
                }

				return json;
			}
		}

		/// <summary>
		/// One grand arena team of the player's units.
		/// </summary>
		public class JSONDataGrandArenaBattleUnitsTeams : ApiArrowInterface
		{
			/// <summary>
			/// ユニット情報
			/// </summary>
			public List<JSONDataGrandArenaBattleUnitsTeamsUnits> units;

			/// <summary>
			/// Null for {}, which leaves a null entry in the enclosing teams list.
			/// </summary>
			public static JSONDataGrandArenaBattleUnitsTeams Parse(JSONObject json)
			{
				if(IsEmptyObject(json))
				{
					return null;
				}

				var	__Data = new JSONDataGrandArenaBattleUnitsTeams();
				__Data.Read(json);
				return __Data;
			}

			/// <summary>
			/// Units keep the order the reply gives them; an empty object becomes a null entry.
			/// </summary>
			public void Read(JSONObject json)
			{
                units = new List<JSONDataGrandArenaBattleUnitsTeamsUnits>();
                foreach (var v in json["units"].Array)
                {
                    units.Add(JSONDataGrandArenaBattleUnitsTeamsUnits.Parse(v.Obj));
                }
			}
			/// <summary>
			/// Null units are written as {}.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();

                json["units"] = new JSONArray();
                foreach (var v in units)
                {
                    json["units"].Array.Add(v != null ? v.ToJSONObject() : new JSONObject());
                }

				return json;
			}
		}

		/// <summary>
		/// A player unit in a grand arena team: the usual unit fields plus battlePower, which is
		/// read after skillParams.
		/// </summary>
		public class JSONDataGrandArenaBattleUnitsTeamsUnits : ApiArrowInterface
		{
			/// <summary>
			/// ユニットID
			/// </summary>
			public int id;
			/// <summary>
			/// ユニットレベル
			/// </summary>
			public int level;
			/// <summary>
			/// 進化Lv
			/// </summary>
			public int evolveLv;
			/// <summary>
			/// 限界突破Lv
			/// </summary>
			public int promoteLv;
			/// <summary>
			/// 配置箇所
			/// </summary>
			public int orderNo;
			/// <summary>
			/// 与HP倍率
			/// </summary>
			public int hitPointRate;
			/// <summary>
			/// 開始ゲージ値
			/// </summary>
			public int skillPoint;
			/// <summary>
			/// 回復倍率
			/// </summary>
			public int recoverNum;
			/// <summary>
			/// 覚醒で倍率が変わるステータス
			/// </summary>
			public List<int> grownParams;
			/// <summary>
			/// スキルパラメーター
			/// </summary>
			public JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams skillParams;
			/// <summary>
			/// 隠し戦力
			/// </summary>
			public int battlePower;

			/// <summary>
			/// Null for {}.
			/// </summary>
			public static JSONDataGrandArenaBattleUnitsTeamsUnits Parse(JSONObject json)
			{
				if(IsEmptyObject(json))
				{
					return null;
				}

				var	__Data = new JSONDataGrandArenaBattleUnitsTeamsUnits();
				__Data.Read(json);
				return __Data;
			}

			/// <summary>
			/// battlePower is read last, so if it is malformed CastInt throws after every other
			/// field has been set.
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

                grownParams = new List<int>();
                foreach (var v in json["grownParams"].Array)
                {
                    grownParams.Add(CastInt(v));
                }

                // An empty object for skillParams leaves the field null.
                skillParams = JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams.Parse(json["skillParams"].Obj);
                battlePower = CastInt(json["battlePower"]);
			}
			/// <summary>
			/// Writes battlePower after skillParams, in Read's order; a null skillParams becomes
			/// {}.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json["id"] = id;
				json["level"] = level;
				json["evolveLv"] = evolveLv;
				json["promoteLv"] = promoteLv;
				json["orderNo"] = orderNo;
				json["hitPointRate"] = hitPointRate;
				json["skillPoint"] = skillPoint;
				json["recoverNum"] = recoverNum;

                json["grownParams"] = new JSONArray();
                foreach (var v in grownParams)
                {
                    json["grownParams"].Array.Add(v);
                }

				json["skillParams"] = skillParams != null ? skillParams.ToJSONObject() : new JSONObject();
				json["battlePower"] = battlePower;
				return json;
			}
		}

		/// <summary>
		/// The grand arena player copy of the five-list skill parameter layout.
		/// </summary>
		public class JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams : ApiArrowInterface
		{
			/// <summary>
			/// 通常攻撃パラメータ
			/// </summary>
			public List<int> attack;
			/// <summary>
			/// アクティブスキルパラメータ
			/// </summary>
			public List<int> active;
			/// <summary>
			/// パッシブ1 パラメータ
			/// </summary>
			public List<int> passive0001;
			/// <summary>
			/// パッシブ2 パラメータ
			/// </summary>
			public List<int> passive0002;
			/// <summary>
			/// パッシブ3 パラメータ
			/// </summary>
			public List<int> passive0003;

			/// <summary>
			/// Null for {}.
			/// </summary>
			public static JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams Parse(JSONObject json)
			{
				if(IsEmptyObject(json))
				{
					return null;
				}

				var	__Data = new JSONDataGrandArenaBattleUnitsTeamsUnitsSkillParams();
				__Data.Read(json);
				return __Data;
			}

			/// <summary>
			/// A JSON number with a fraction is truncated by CastInt, so 7.8 is stored as 7.
			/// </summary>
			public void Read(JSONObject json)
			{
                attack = new List<int>();
                foreach (var v in json["attack"].Array)
                {
                    attack.Add(CastInt(v));
                }

                active = new List<int>();
                foreach (var v in json["active"].Array)
                {
                    active.Add(CastInt(v));
                }

                passive0001 = new List<int>();
                foreach (var v in json["passive0001"].Array)
                {
                    passive0001.Add(CastInt(v));
                }

                passive0002 = new List<int>();
                foreach (var v in json["passive0002"].Array)
                {
                    passive0002.Add(CastInt(v));
                }

                passive0003 = new List<int>();
                foreach (var v in json["passive0003"].Array)
                {
                    passive0003.Add(CastInt(v));
                }
			}
			/// <summary>
			/// All five lists must be non-null.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();

                json["attack"] = new JSONArray();
                foreach (var v in attack)
                {
                    json["attack"].Array.Add(v);
                }

                json["active"] = new JSONArray();
                foreach (var v in active)
                {
                    json["active"].Array.Add(v);
                }

                json["passive0001"] = new JSONArray();
                foreach (var v in passive0001)
                {
                    json["passive0001"].Array.Add(v);
                }

                json["passive0002"] = new JSONArray();
                foreach (var v in passive0002)
                {
                    json["passive0002"].Array.Add(v);
                }

                json["passive0003"] = new JSONArray();
                foreach (var v in passive0003)
                {
                    json["passive0003"].Array.Add(v);
                }
				return json;
			}
		}

		/// <summary>
		/// The opponent's side in the grand arena, built the same way as
		/// JSONDataGrandArenaBattleUnits but from its own nested types.
		/// </summary>
		public class JSONDataGrandArenaWavesPvp : ApiArrowInterface
		{
			/// <summary>
			/// チーム情報
			/// </summary>
			public List<JSONDataGrandArenaWavesPvpTeams> teams;

			/// <summary>
			/// Null for {}, stored as a null entry in grandArenaWavesPvp.
			/// </summary>
			public static JSONDataGrandArenaWavesPvp Parse(JSONObject json)
			{
				if(IsEmptyObject(json))
				{
					return null;
				}

				var	__Data = new JSONDataGrandArenaWavesPvp();
				__Data.Read(json);
				return __Data;
			}

			/// <summary>
			/// A team sent as {} becomes a null entry at its position.
			/// </summary>
			public void Read(JSONObject json)
			{
                teams = new List<JSONDataGrandArenaWavesPvpTeams>();
                foreach (var v in json["teams"].Array)
                {
                    teams.Add(JSONDataGrandArenaWavesPvpTeams.Parse(v.Obj));
                }
			}
			/// <summary>
			/// Null teams are written as {}.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();

                json["teams"] = new JSONArray();
                foreach (var v in teams)
                {
                    json["teams"].Array.Add(v != null ? v.ToJSONObject() : new JSONObject());
                }

				return json;
			}
		}

		/// <summary>
		/// One grand arena team of the opponent's units.
		/// </summary>
		public class JSONDataGrandArenaWavesPvpTeams : ApiArrowInterface
		{
			/// <summary>
			/// ユニット情報
			/// </summary>
			public List<JSONDataGrandArenaWavesPvpTeamsUnits> units;

			/// <summary>
			/// Null for {}.
			/// </summary>
			public static JSONDataGrandArenaWavesPvpTeams Parse(JSONObject json)
			{
				if(IsEmptyObject(json))
				{
					return null;
				}

				var	__Data = new JSONDataGrandArenaWavesPvpTeams();
				__Data.Read(json);
				return __Data;
			}

			/// <summary>
			/// Units keep the reply's order; an empty object becomes null.
			/// </summary>
			public void Read(JSONObject json)
			{
                units = new List<JSONDataGrandArenaWavesPvpTeamsUnits>();
                foreach (var v in json["units"].Array)
                {
                    units.Add(JSONDataGrandArenaWavesPvpTeamsUnits.Parse(v.Obj));
                }
			}
			/// <summary>
			/// Null units are written as {}.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();

                json["units"] = new JSONArray();
                foreach (var v in units)
                {
                    json["units"].Array.Add(v != null ? v.ToJSONObject() : new JSONObject());
                }

				return json;
			}
		}

		/// <summary>
		/// An opponent unit in a grand arena team, with the same keys as the player's grand arena
		/// unit, battlePower included.
		/// </summary>
		public class JSONDataGrandArenaWavesPvpTeamsUnits : ApiArrowInterface
		{
			/// <summary>
			/// ユニットID
			/// </summary>
			public int id;
			/// <summary>
			/// ユニットレベル
			/// </summary>
			public int level;
			/// <summary>
			/// 進化Lv
			/// </summary>
			public int evolveLv;
			/// <summary>
			/// 限界突破Lv
			/// </summary>
			public int promoteLv;
			/// <summary>
			/// 配置箇所
			/// </summary>
			public int orderNo;
			/// <summary>
			/// 与HP倍率
			/// </summary>
			public int hitPointRate;
			/// <summary>
			/// 開始ゲージ値
			/// </summary>
			public int skillPoint;
			/// <summary>
			/// 回復倍率
			/// </summary>
			public int recoverNum;
			/// <summary>
			/// 覚醒で倍率が変わるステータス
			/// </summary>
			public List<int> grownParams;
			/// <summary>
			/// スキルパラメーター
			/// </summary>
			public JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams skillParams;
			/// <summary>
			/// 隠し戦力
			/// </summary>
			public int battlePower;

			/// <summary>
			/// Null for {}.
			/// </summary>
			public static JSONDataGrandArenaWavesPvpTeamsUnits Parse(JSONObject json)
			{
				if(IsEmptyObject(json))
				{
					return null;
				}

				var	__Data = new JSONDataGrandArenaWavesPvpTeamsUnits();
				__Data.Read(json);
				return __Data;
			}

			/// <summary>
			/// Reads the integers, the growth list and the skill parameters, then battlePower; a
			/// bad value in any key stops the read there.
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

                grownParams = new List<int>();
                foreach (var v in json["grownParams"].Array)
                {
                    grownParams.Add(CastInt(v));
                }

                // An empty object for skillParams leaves the field null.
                skillParams = JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams.Parse(json["skillParams"].Obj);
                battlePower = CastInt(json["battlePower"]);
			}
			/// <summary>
			/// Writes the keys in Read's order; a null skillParams becomes {}.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json["id"] = id;
				json["level"] = level;
				json["evolveLv"] = evolveLv;
				json["promoteLv"] = promoteLv;
				json["orderNo"] = orderNo;
				json["hitPointRate"] = hitPointRate;
				json["skillPoint"] = skillPoint;
				json["recoverNum"] = recoverNum;

                json["grownParams"] = new JSONArray();
                foreach (var v in grownParams)
                {
                    json["grownParams"].Array.Add(v);
                }

				json["skillParams"] = skillParams != null ? skillParams.ToJSONObject() : new JSONObject();
				json["battlePower"] = battlePower;
				return json;
			}
		}

		/// <summary>
		/// The grand arena opponent copy of the five-list skill parameter layout.
		/// </summary>
		public class JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams : ApiArrowInterface
		{
			/// <summary>
			/// 通常攻撃パラメータ
			/// </summary>
			public List<int> attack;
			/// <summary>
			/// アクティブスキルパラメータ
			/// </summary>
			public List<int> active;
			/// <summary>
			/// パッシブ1 パラメータ
			/// </summary>
			public List<int> passive0001;
			/// <summary>
			/// パッシブ2 パラメータ
			/// </summary>
			public List<int> passive0002;
			/// <summary>
			/// パッシブ3 パラメータ
			/// </summary>
			public List<int> passive0003;

			/// <summary>
			/// Null for {}.
			/// </summary>
			public static JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams Parse(JSONObject json)
			{
				if(IsEmptyObject(json))
				{
					return null;
				}

				var	__Data = new JSONDataGrandArenaWavesPvpTeamsUnitsSkillParams();
				__Data.Read(json);
				return __Data;
			}

			/// <summary>
			/// Each entry may be a number or a numeric string; both end up as int.
			/// </summary>
			public void Read(JSONObject json)
			{
                attack = new List<int>();
                foreach (var v in json["attack"].Array)
                {
                    attack.Add(CastInt(v));
                }

                active = new List<int>();
                foreach (var v in json["active"].Array)
                {
                    active.Add(CastInt(v));
                }

                passive0001 = new List<int>();
                foreach (var v in json["passive0001"].Array)
                {
                    passive0001.Add(CastInt(v));
                }

                passive0002 = new List<int>();
                foreach (var v in json["passive0002"].Array)
                {
                    passive0002.Add(CastInt(v));
                }

                passive0003 = new List<int>();
                foreach (var v in json["passive0003"].Array)
                {
                    passive0003.Add(CastInt(v));
                }
			}
			/// <summary>
			/// All five lists must be non-null.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();

                json["attack"] = new JSONArray();
                foreach (var v in attack)
                {
                    json["attack"].Array.Add(v);
                }

                json["active"] = new JSONArray();
                foreach (var v in active)
                {
                    json["active"].Array.Add(v);
                }

                json["passive0001"] = new JSONArray();
                foreach (var v in passive0001)
                {
                    json["passive0001"].Array.Add(v);
                }

                json["passive0002"] = new JSONArray();
                foreach (var v in passive0002)
                {
                    json["passive0002"].Array.Add(v);
                }

                json["passive0003"] = new JSONArray();
                foreach (var v in passive0003)
                {
                    json["passive0003"].Array.Add(v);
                }
				return json;
			}
		}

		/// <summary>
		/// An item granted as a bonus, with the same id and count keys as an enemy drop item but as
		/// a separate type.
		/// </summary>
		public class JSONDataBonusItems : ApiArrowInterface
		{
			/// <summary>
			/// 道具ID
			/// </summary>
			public int id;
			/// <summary>
			/// 取得数
			/// </summary>
			public int num;

			/// <summary>
			/// Null for {}, kept as a null entry in bonusItems.
			/// </summary>
			public static JSONDataBonusItems Parse(JSONObject json)
			{
				if(IsEmptyObject(json))
				{
					return null;
				}

				var	__Data = new JSONDataBonusItems();
				__Data.Read(json);
				return __Data;
			}

			/// <summary>
			/// Both keys are required and read through CastInt.
			/// </summary>
			public void Read(JSONObject json)
			{
                id = CastInt(json["id"]);
                num = CastInt(json["num"]);
			}
			/// <summary>
			/// Writes id and num as JSON numbers.
			/// </summary>
			public JSONObject ToJSONObject()
			{
				var json = new JSONObject();
				json["id"] = id;
				json["num"] = num;
				return json;
			}
		}
    }
}
