/*
 * Converts the game's constant tables between JSON objects and typed structs nested in
 * GameConstParameter. Each top-level struct implements ISerializableJSONObject: FromJSONObject
 * reads named keys into its fields and returns the filled value, and ToJSONObject writes the same
 * keys back in the same order. A record read and then written therefore keeps its key names.
 * Nested element structs (drop items, enemies, equipment items) are each built by a constructor
 * from one JSONObject, and their parents map JSON arrays onto them element by element. Integer
 * arrays are read as JSON numbers and cast to int, which drops any fraction.
 */
using UnityEngine;

using System;

using System.Linq;
using Boomlagoon.JSON;
using Dalmeria.Arrow.Utility.Lib.JSON;
using Dalmeria.Arrow.Utility.Linq.ForEach;
using GCP = GameConstParameter;

public partial class GameConstParameter {

    /// <summary>
    /// Pairs a string id with an ordered list of integer costs taken from the requireCostList
    /// array.
    /// </summary>
    public struct ResetDataType : ISerializableJSONObject<ResetDataType> {
        public string Id;
        public int[] RequireCostList;

        /// <summary>
        /// Writes into the struct it is called on and returns a copy of it, so new
        /// ResetDataType().FromJSONObject(obj) yields a filled value. Every FromJSONObject in this
        /// file follows the same pattern.
        /// </summary>
        public ResetDataType FromJSONObject(JSONObject jobj) {
            jobj.TryGetString("id", out this.Id);
            JSONArray require_cost_list;
            jobj.TryGetArray("requireCostList", out require_cost_list);
            // Each array element is read as a JSON number, which is a double, and cast to int,
            // truncating toward zero. So 12.9 becomes 12, -1.5 becomes -1, and element order is
            // kept.
            this.RequireCostList = require_cost_list.Select(x => (int)x.Number).ToArray();
            return this;
        }

        public JSONObject ToJSONObject() {
            var jobj = new JSONObject();
            jobj.Add("id", new JSONValue(Id));
            {
                // The braces limit this temporary array to building the one key, a pattern
                // repeated for every array field below.
                var require_cost_list = new JSONArray();
                // Each cost is widened to double before it is added. Any int fits a double
                // exactly, so 300 read back through the cast in FromJSONObject is still 300.
                RequireCostList.ForEach(x => require_cost_list.Add((double)x));
                jobj.Add("requireCostList", require_cost_list);
            }
            return jobj;
        }
    }

    /// <summary>
    /// Flat record of integer shop fields under a string id. Each field maps to a JSON key with the
    /// same name in lower camel case.
    /// </summary>
    public struct ShopItemListType : ISerializableJSONObject<ShopItemListType> {
        public string Id;
        public int From;
        public int To;
        public int ItemId;
        public int ItemNum;
        public int Rate;
        public int ItemPay;
        public int ItemPrice;

        /// <summary>
        /// Reads only scalar keys, so no array handling or element casting is needed.
        /// </summary>
        public ShopItemListType FromJSONObject(JSONObject jobj) {
            jobj.TryGetString("id", out this.Id);
            jobj.TryGetInt("from", out this.From);
            jobj.TryGetInt("to", out this.To);
            jobj.TryGetInt("itemId", out this.ItemId);
            jobj.TryGetInt("itemNum", out this.ItemNum);
            jobj.TryGetInt("rate", out this.Rate);
            jobj.TryGetInt("itemPay", out this.ItemPay);
            jobj.TryGetInt("itemPrice", out this.ItemPrice);
            return this;
        }

        public JSONObject ToJSONObject() {
            var jobj = new JSONObject();
            // Keys are written in the same order FromJSONObject reads them, so output follows the
            // same layout as the input.
            jobj.Add("id", new JSONValue(Id));
            jobj.Add("from", new JSONValue(From));
            jobj.Add("to", new JSONValue(To));
            jobj.Add("itemId", new JSONValue(ItemId));
            jobj.Add("itemNum", new JSONValue(ItemNum));
            jobj.Add("rate", new JSONValue(Rate));
            jobj.Add("itemPay", new JSONValue(ItemPay));
            jobj.Add("itemPrice", new JSONValue(ItemPrice));
            return jobj;
        }
    }

    /// <summary>
    /// Holds a three-level tree: the record, its Enemies, and each enemy's DropItems. Each level
    /// has its own ToJSONObject and is built from JSON by a constructor or FromJSONObject.
    /// </summary>
    public struct TimeriftDataType : ISerializableJSONObject<TimeriftDataType> {
        public struct EnemyType {
            public struct DropItemType {
                public int Id;
                public int Num;
                public int Rate;

                /// <summary>
                /// Uses a constructor rather than FromJSONObject, so it can be called directly
                /// inside the Select projection in EnemyType. A struct constructor must assign
                /// every field, and the three out arguments do that.
                /// </summary>
                public DropItemType (JSONObject jobj) {
                    jobj.TryGetInt("id", out this.Id);
                    jobj.TryGetInt("num", out this.Num);
                    jobj.TryGetInt("rate", out this.Rate);
                }

                public JSONObject ToJSONObject() {
                    var jobj = new JSONObject();
                    jobj.Add("id", new JSONValue(Id));
                    jobj.Add("num", new JSONValue(Num));
                    jobj.Add("rate", new JSONValue(Rate));
                    return jobj;
                }
            }

            public int Wave;
            public int Id;
            public int Boss;
            public DropItemType[] DropItems;

            /// <summary>
            /// Reads its scalar keys, then maps each element of dropItems through x.Obj into a
            /// DropItemType, keeping array order. An enemy whose JSON has two drop entries gets a
            /// two-element DropItems.
            /// </summary>
            public EnemyType (JSONObject jobj) {
                jobj.TryGetInt("wave", out this.Wave);
                jobj.TryGetInt("id", out this.Id);
                jobj.TryGetInt("boss", out this.Boss);
                JSONArray drop_items;
                jobj.TryGetArray("dropItems", out drop_items);
                this.DropItems = drop_items.Select(x => new DropItemType(x.Obj)).ToArray();
            }

            public JSONObject ToJSONObject() {
                var jobj = new JSONObject();
                jobj.Add("wave", new JSONValue(Wave));
                jobj.Add("id", new JSONValue(Id));
                jobj.Add("boss", new JSONValue(Boss));
                {
                    var drop_items = new JSONArray();
                    // Each drop item is written as its own nested object, matching how the
                    // constructor reads items back through x.Obj.
                    DropItems.ForEach(x => drop_items.Add(x.ToJSONObject()));
                    jobj.Add("dropItems", drop_items);
                }
                return jobj;
            }
        }

        public string Id;
        public int Kind;
        public int Level;
        public int Stamina;
        public int TeamExp;
        public int HeroExp;
        public int Money;
        public EnemyType[] Enemies;

        public TimeriftDataType FromJSONObject(JSONObject jobj) {
            jobj.TryGetString("id", out this.Id);
            jobj.TryGetInt("kind", out this.Kind);
            jobj.TryGetInt("level", out this.Level);
            jobj.TryGetInt("stamina", out this.Stamina);
            jobj.TryGetInt("teamExp", out this.TeamExp);
            jobj.TryGetInt("heroExp", out this.HeroExp);
            jobj.TryGetInt("money", out this.Money);
            JSONArray enemies;
            jobj.TryGetArray("enemies", out enemies);
            // Each element of enemies is treated as an object. x.Obj passes it to EnemyType, which
            // in turn builds that enemy's DropItems, so one call reads the whole tree.
            this.Enemies = enemies.Select(x => new EnemyType(x.Obj)).ToArray();
            return this;
        }

        public JSONObject ToJSONObject() {
            var jobj = new JSONObject();
            jobj.Add("id", new JSONValue(Id));
            jobj.Add("kind", new JSONValue(Kind));
            jobj.Add("level", new JSONValue(Level));
            jobj.Add("stamina", new JSONValue(Stamina));
            jobj.Add("teamExp", new JSONValue(TeamExp));
            jobj.Add("heroExp", new JSONValue(HeroExp));
            jobj.Add("money", new JSONValue(Money));
            {
                var enemies = new JSONArray();
                // Serialization runs top-down: each EnemyType.ToJSONObject writes its own
                // dropItems array before that enemy is appended here.
                Enemies.ForEach(x => enemies.Add(x.ToJSONObject()));
                jobj.Add("enemies", enemies);
            }
            return jobj;
        }
    }

    public struct UnitDataType : ISerializableJSONObject<UnitDataType> {
        public string Id;
        public int UnitId;
        public int UnitKind;
        public int EvolveLv;
        public int UnlockFlg;
        public string Name;
        public int Power;
        public int Intellect;
        public int Speed;
        public int LevelUpType;
        public int UnitType;
        public int[] UnitSubType;
        public int BattlerType;
        public int PowerRate;
        public int IntellectRate;
        public int SpeedRate;
        public int[] Base;
        public int OrderNo;
        public int ShowFlg;

        public UnitDataType FromJSONObject (JSONObject jobj) {
            jobj.TryGetString("id", out this.Id);
            // The key is spelled unitid in lowercase, both here and in ToJSONObject, unlike unitId
            // in SkillDataType. Renaming it on one side alone would stop the field from
            // round-tripping.
            jobj.TryGetInt("unitid", out this.UnitId);
            jobj.TryGetInt("unitKind", out this.UnitKind);
            jobj.TryGetInt("evolveLv", out this.EvolveLv);
            jobj.TryGetInt("unlockFlg", out this.UnlockFlg);
            jobj.TryGetString("name", out this.Name);
            jobj.TryGetInt("power", out this.Power);
            jobj.TryGetInt("intellect", out this.Intellect);
            jobj.TryGetInt("speed", out this.Speed);
            jobj.TryGetInt("levelUpType", out this.LevelUpType);
            jobj.TryGetInt("unitType", out this.UnitType);
            JSONArray unit_sub_type;
            jobj.TryGetArray("unitSubType", out unit_sub_type);
            // unitSubType and base below use the same number-to-int cast, so an entry of 2.0
            // becomes 2 and 2.7 also becomes 2.
            this.UnitSubType = unit_sub_type.Select(x => (int)x.Number).ToArray();
            jobj.TryGetInt("battlerType", out this.BattlerType);
            jobj.TryGetInt("powerRate", out this.PowerRate);
            jobj.TryGetInt("intellectRate", out this.IntellectRate);
            jobj.TryGetInt("speedRate", out this.SpeedRate);
            // The local is named base_param because base is a C# keyword; it still reads the JSON
            // key base.
            JSONArray base_param;
            jobj.TryGetArray("base", out base_param);
            this.Base = base_param.Select(x => (int)x.Number).ToArray();
            jobj.TryGetInt("orderNo", out this.OrderNo);
            jobj.TryGetInt("showFlg", out this.ShowFlg);
            return this;
        }

        public JSONObject ToJSONObject() {
            var jobj = new JSONObject();
            jobj.Add("id", new JSONValue(Id));
            jobj.Add("unitid", new JSONValue(UnitId));
            jobj.Add("unitKind", new JSONValue(UnitKind));
            jobj.Add("evolveLv", new JSONValue(EvolveLv));
            jobj.Add("unlockFlg", new JSONValue(UnlockFlg));
            jobj.Add("name", new JSONValue(Name));
            jobj.Add("power", new JSONValue(Power));
            jobj.Add("intellect", new JSONValue(Intellect));
            jobj.Add("speed", new JSONValue(Speed));
            jobj.Add("levelUpType", new JSONValue(LevelUpType));
            jobj.Add("unitType", new JSONValue(UnitType));
            {
                var unit_sub_type = new JSONArray();
                // Sub-types are written back in array order, so each index matches the position
                // FromJSONObject filled.
                UnitSubType.ForEach(x => unit_sub_type.Add(x));
                jobj.Add("unitSubType", unit_sub_type);
            }
            jobj.Add("battlerType", new JSONValue(BattlerType));
            jobj.Add("powerRate", new JSONValue(PowerRate));
            jobj.Add("intellectRate", new JSONValue(IntellectRate));
            jobj.Add("speedRate", new JSONValue(SpeedRate));
            {
                var base_param = new JSONArray();
                // Base values are written in stored order, mirroring the base array read in
                // FromJSONObject.
                Base.ForEach(x => base_param.Add(x));
                jobj.Add("base", base_param);
            }
            jobj.Add("orderNo", new JSONValue(OrderNo));
            jobj.Add("showFlg", new JSONValue(ShowFlg));
            return jobj;
        }
    }

    /// <summary>
    /// Lists the equipment items for one unit and promote level. Each item carries only an id but
    /// is still stored as an object with an id key, not as a bare number.
    /// </summary>
    public struct UnitEquipType : ISerializableJSONObject<UnitEquipType> {
        public struct ItemType {
            public int Id;

            /// <summary>
            /// Uses a constructor form so items can be built inside the Select in FromJSONObject.
            /// </summary>
            public ItemType(JSONObject jobj) {
                jobj.TryGetInt("id", out this.Id);
            }

            public JSONObject ToJSONObject() {
                var jobj = new JSONObject();
                jobj.Add("id", new JSONValue(Id));
                return jobj;
            }
        }

        public string Id;
        public int UnitId;
        public int UnitKind;
        public int PromoteLv;
        public ItemType[] Item;

        public UnitEquipType FromJSONObject(JSONObject jobj) {
            jobj.TryGetString("id", out this.Id);
            jobj.TryGetInt("unitid", out this.UnitId);
            jobj.TryGetInt("unitKind", out this.UnitKind);
            jobj.TryGetInt("promoteLv", out this.PromoteLv);
            JSONArray items;
            jobj.TryGetArray("item", out items);
            // Each element of the item array goes through x.Obj, so the array holds objects such
            // as {id: 5}, and each becomes an ItemType with Id 5.
            this.Item = items.Select(x => new ItemType(x.Obj)).ToArray();
            return this;
        }

        public JSONObject ToJSONObject() {
            var jobj = new JSONObject();
            jobj.Add("id", new JSONValue(Id));
            jobj.Add("unitid", new JSONValue(UnitId));
            jobj.Add("unitKind", new JSONValue(UnitKind));
            jobj.Add("promoteLv", new JSONValue(PromoteLv));
            {
                var items = new JSONArray();
                // Each ItemType is wrapped back into a one-key object, giving the same shape that
                // FromJSONObject reads.
                Item.ForEach(x => items.Add(x.ToJSONObject()));
                jobj.Add("item", items);
            }
            return jobj;
        }
    }

    /// <summary>
    /// Flat record of type, level and exp integers under a string id, read and written with
    /// matching keys.
    /// </summary>
    public struct UnitLevelType : ISerializableJSONObject<UnitLevelType> {
        public string Id;
        public int Type;
        public int Level;
        public int Exp;

        public UnitLevelType FromJSONObject(JSONObject jobj) {
            jobj.TryGetString("id", out this.Id);
            jobj.TryGetInt("type", out this.Type);
            jobj.TryGetInt("level", out this.Level);
            jobj.TryGetInt("exp", out this.Exp);
            return this;
        }

        public JSONObject ToJSONObject() {
            var jobj = new JSONObject();
            jobj.Add("id", new JSONValue(Id));
            jobj.Add("type", new JSONValue(Type));
            jobj.Add("level", new JSONValue(Level));
            jobj.Add("exp", new JSONValue(Exp));
            return jobj;
        }
    }

    /// <summary>
    /// Integer attribute and stat record under a string id, with one field stored under a JSON key
    /// that differs from its name.
    /// </summary>
    public struct UnitScaleType : ISerializableJSONObject<UnitScaleType> {
        public string Id;
        public int Attribute;
        public int Power;
        public int Psycho;
        public int Speed;

        public UnitScaleType FromJSONObject(JSONObject jobj) {
            jobj.TryGetString("id", out this.Id);
            jobj.TryGetInt("attribute", out this.Attribute);
            jobj.TryGetInt("power", out this.Power);
            // The field Psycho is stored under the JSON key intellect, here and in the matching
            // position in ToJSONObject. A lookup of a psycho key in the data would find nothing.
            jobj.TryGetInt("intellect", out this.Psycho);
            jobj.TryGetInt("speed", out this.Speed);
            return this;
        }

        public JSONObject ToJSONObject() {
            var jobj = new JSONObject();
            jobj.Add("id", new JSONValue(Id));
            jobj.Add("attribute", new JSONValue(Attribute));
            jobj.Add("power", new JSONValue(Power));
            // Writing Psycho back under intellect keeps the round trip symmetric with
            // FromJSONObject.
            jobj.Add("intellect", new JSONValue(Psycho));
            jobj.Add("speed", new JSONValue(Speed));
            return jobj;
        }
    }

    /// <summary>
    /// Skill record combining the owning unit's kind and id, integer power and rate values, and an
    /// array of effect ids.
    /// </summary>
    public struct SkillDataType : ISerializableJSONObject<SkillDataType> {
        public string Id;
        public int UnitKind;
        public int UnitId;
        public int SkillType;
        public int Kind;
        public int[] EffectId;
        public int SkillPowerBase;
        public int SkillPowerRate;
        public int AttackPowerRate;
        public int Attenuate;
        public int CounterRate;
        public int LastPowerRate;
        public int SubParam;

        public SkillDataType FromJSONObject(JSONObject jobj) {
            jobj.TryGetString("id", out this.Id);
            jobj.TryGetInt("unitKind", out this.UnitKind);
            // Uses unitId with a capital I, unlike the unitid key in UnitDataType and
            // UnitEquipType. Each struct has to keep its own spelling to match its data.
            jobj.TryGetInt("unitId", out this.UnitId);
            jobj.TryGetInt("skillType", out this.SkillType);
            jobj.TryGetInt("kind", out this.Kind);
            JSONArray effect_id;
            jobj.TryGetArray("effectId", out effect_id);
            // Effect ids use the same double-to-int cast as the other integer arrays, so each
            // entry loses any fraction and the order is preserved.
            this.EffectId = effect_id.Select(x => (int)x.Number).ToArray();
            jobj.TryGetInt("skillPowerBase", out this.SkillPowerBase);
            jobj.TryGetInt("skillPowerRate", out this.SkillPowerRate);
            jobj.TryGetInt("attackPowerRate", out this.AttackPowerRate);
            jobj.TryGetInt("attenuate", out this.Attenuate);
            jobj.TryGetInt("counterRate", out this.CounterRate);
            jobj.TryGetInt("lastPowerRate", out this.LastPowerRate);
            jobj.TryGetInt("subParam", out this.SubParam);
            return this;
        }

        public JSONObject ToJSONObject() {
            var jobj = new JSONObject();
            jobj.Add("id", new JSONValue(Id));
            jobj.Add("unitKind", new JSONValue(UnitKind));
            jobj.Add("unitId", new JSONValue(UnitId));
            jobj.Add("skillType", new JSONValue(SkillType));
            jobj.Add("kind", new JSONValue(Kind));
            {
                var effect_id = new JSONArray();
                // Effect ids are written in stored order, so a list read as [3, 7] is written back
                // as [3, 7].
                EffectId.ForEach(x => effect_id.Add(x));
                jobj.Add("effectId", effect_id);
            }
            jobj.Add("skillPowerBase", new JSONValue(SkillPowerBase));
            jobj.Add("skillPowerRate", new JSONValue(SkillPowerRate));
            jobj.Add("attackPowerRate", new JSONValue(AttackPowerRate));
            jobj.Add("attenuate", new JSONValue(Attenuate));
            jobj.Add("counterRate", new JSONValue(CounterRate));
            jobj.Add("lastPowerRate", new JSONValue(LastPowerRate));
            jobj.Add("subParam", new JSONValue(SubParam));
            return jobj;
        }
    }
}
