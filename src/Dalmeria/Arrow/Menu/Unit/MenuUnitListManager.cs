/*
 * Keeps an in-memory catalogue of every unit the menu can show and answers the menu's questions
 * about unlocking, evolving, promoting, leveling, equipment and skills. A lazily created singleton
 * builds one UnitInfo per unit id from the player's owned units and from the constant unit table.
 * Each shown unit is also filed into one of three ordered lists (unlocked, unlockable or locked),
 * and its position is mirrored in UnitInfo.Index. Methods that change a unit write to both the
 * shared player data from GameParameter and the cached UnitInfo, so the two views agree, and the
 * Change methods move entries between lists while renumbering indexes. Static helpers derive ids,
 * costs, thresholds and equipment states from the constant tables and set up icons. Skill point
 * recovery is computed from a stored recovery end time and a per-point term in seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Menu.Exchange;
using Dalmeria.Arrow.Menu.Common;

namespace Dalmeria.Arrow.Menu.Unit
{
    /// <summary>
    /// 聖衣管理
    /// </summary>
    public class MenuUnitListManager
    {
        //--------------------------------------
        // const
        //--------------------------------------
        public const int EQUIP_NUM = 6;
        /// <summary>
        /// Slot counts that size each unit's lists. SetupUnitInfo fills exactly EQUIP_NUM equipment
        /// entries and SKILL_NUM skill entries when the constant tables are present, and the
        /// setters ignore indexes outside what was filled.
        /// </summary>
        public const int SKILL_NUM = 5;
        public const int SKILL_EFFECT_NUM = 4;
        /// <summary>
        /// CheckEvolveMax reports a unit as fully evolved once it reaches RANK_NUM.
        /// GetStoneMaxEvolve also gives 0 stones for rank 5, so checkStone refuses evolution there
        /// as well.
        /// </summary>
        public const int RANK_NUM = 5;
        /// <summary>
        /// CheckPromoteMax reports the maximum at or above GRADE_NUM, so CheckPromoteUnit stops
        /// allowing promotion once a unit reaches grade 15.
        /// </summary>
        public const int GRADE_NUM = 15;
        public const int ATTRIBUTE_SUB_NUM = 4;
        public const int EQUIP_UPGRAGE_LV_MAX = 4;
        public const string ASSET_BUNDLE_NAME_CARD_IMAGE = "Other/Card/Image";

        /// <summary>
        /// SetAttributeIcon uses the numeric value, where Main (0) and Sub (1) become 3 or 4 in the
        /// hundreds place of the icon id.
        /// </summary>
        public enum AttributeType
        {
            Main = 0,
            Sub,
            Num,
        }

        /// <summary>
        /// GetEquipState returns one of the first seven values. A filled slot gives EQUIPED or
        /// ABLE_REINFORCE. An owned but unfilled item gives ABLE_EQUIP or ENABLE_EQUIP, depending
        /// on the unit level. An unowned but craftable item gives ABLE_CRAFT or ENABLE_CRAFT.
        /// Anything else gives NONE.
        /// </summary>
        public enum EquipStateType
        {
            NONE = 0,
            EQUIPED,
            ABLE_EQUIP,
            ABLE_CRAFT,
            ENABLE_EQUIP,
            ENABLE_CRAFT,
            ABLE_REINFORCE,
            NUM,
            INVALID = -1,
        }

        /// <summary>
        /// Each color covers a run of grades starting at the matching entry of GRADE_COLOR_START.
        /// NUM is a count with no start entry, so passing it to CalcGradeColorStart indexes past
        /// the end of the array.
        /// </summary>
        public enum GradeColorType
        {
            BLUE = 0,
            BRONZE,
            SILVER,
            PURPLE,
            GOLD,
            NUM,
        }
        /// <summary>
        /// First grade of each color, indexed by GradeColorType: BLUE covers grade 0, BRONZE 1 to
        /// 2, SILVER 3 to 5, PURPLE 6 to 9 and GOLD 10 upward. CalcGradeColorType scans it from the
        /// top, and GetSkillUnlockGrade uses these starts as skill unlock grades, so editing it
        /// shifts both the colors and the skill unlocks.
        /// </summary>
        private static int[] GRADE_COLOR_START = new int[] 
        {
            0,
            1,
            3,
            6,
            10,
        };

        //--------------------------------------
        // class 
        //--------------------------------------
        public class UnitInfo
        {
            /// <summary>
            /// Key of the manager's dictionary. addUnitInfo stores the object under this value
            /// right after SetupUnitInfo sets it, so changing it later leaves the dictionary key
            /// out of step.
            /// </summary>
            int m_unit_id = 0;
            GameParameter.CharacterParam.AreaType m_area_type = GameParameter.CharacterParam.AreaType.NONE;
            /// <summary>
            /// Grade, rank and level mirror PromoteLv, EvolveLv and Level of the player's record. A
            /// rank of 0 marks a unit the player has not unlocked, and checkUnlocked depends on
            /// that.
            /// </summary>
            int m_grade = 0;
            int m_rank = 0;
            int m_level = 0;
            int m_exp = 0;
            /// <summary>
            /// Mirrors BattlePower of the player's record; SetUnitStatus and ApplyEquip refresh it.
            /// </summary>
            int m_saint_power = 0;
            /// <summary>
            /// Count of this unit's soul stone item, read through GetItemNum. EvolveUnit and
            /// ChangeUnitUnlocked subtract from it directly as well as from the player's item
            /// table.
            /// </summary>
            int m_stone = 0;
            /// <summary>
            /// Copied from the constant data's ShowFlg. The constructor leaves units with 0 out of
            /// all three lists, though they stay in the dictionary and are counted by GetItemCount.
            /// </summary>
            int m_flag_show = 0;
            /// <summary>
            /// Position in whichever of the three lists holds the unit, or -1 before it is filed.
            /// The sort and Change methods renumber it, and GetUnitInfoNext starts its search from
            /// it.
            /// </summary>
            int m_index = -1;
            /// <summary>
            /// List row object for this unit. UpdateUnitEquipState does nothing while it is null;
            /// otherwise it refreshes the MenuUnitListItem component on it.
            /// </summary>
            GameObject m_object_list_item = null;
            /// <summary>
            /// The player's own record for this unit, null for units known only from the constant
            /// table. Methods that write stats return false while it is null.
            /// </summary>
            GameParameter.UserInfoType.UnitType m_unit_type = null;
            /// <summary>
            /// SetupUnitInfo sizes these to EQUIP_NUM and SKILL_NUM entries when the tables exist.
            /// SetEquipInfo and SetSkillInfo only overwrite existing entries and never grow the
            /// lists.
            /// </summary>
            List<EquipInfo> m_equip_list = new List<EquipInfo>();
            List<SkillInfo> m_skill_list = new List<SkillInfo>();

            /// <summary>
            /// EquipInfo and SkillInfo are structs, so reading one from a List yields a copy. The
            /// code here therefore builds a whole new value and assigns it back through the list
            /// indexer instead of changing a field in place.
            /// </summary>
            public struct EquipInfo
            {
                public int id;
                public EquipStateType state_type;
                public int upgrade_lv;
            }

            public struct SkillInfo
            {
                public int id;
                public int level;
            }

            //------------------------------------------
            public UnitInfo()
            {
            }

            //------------------------------------------
            public int UnitId
            {
                get { return m_unit_id; }
                set { m_unit_id = value; }
            }

            public GameParameter.CharacterParam.AreaType AreaType
            {
                get { return m_area_type; }
                set { m_area_type = value; }
            }

            public int Grade
            {
                get { return m_grade; }
                set { m_grade = value; }
            }

            public int Rank
            {
                get { return m_rank; }
                set { m_rank = value; }
            }

            public int Level
            {
                get { return m_level; }
                set { m_level = value; }
            }

            public int Exp
            {
                get { return m_exp; }
                set { m_exp = value; }
            }

            public int SaintPower
            {
                get { return m_saint_power; }
                set { m_saint_power = value; }
            }

            public int Stone
            {
                get { return m_stone; }
                set { m_stone = value; }
            }

            public List<EquipInfo> EquipList
            {
                get { return m_equip_list; }
                set { m_equip_list = value; }
            }

            public List<SkillInfo> SkillList
            {
                get { return m_skill_list; }
                set { m_skill_list = value; }
            }

            public int FlagShow
            {
                get { return m_flag_show; }
                set { m_flag_show = value; }
            }

            public int Index
            {
                get { return m_index; }
                set { m_index = value; }
            }

            public GameObject ObjectListItem
            {
                get { return m_object_list_item; }
                set { m_object_list_item = value; }
            }

            public GameParameter.UserInfoType.UnitType UnitType
            {
                get { return m_unit_type; }
                set { m_unit_type = value; }
            }

            /// <summary>
            /// Replaces the equipment entry at index. An index below 0 or past the end is ignored
            /// without error, so SetupUnitInfo must have filled the list first.
            /// </summary>
            public void SetEquipInfo(int index, int id, EquipStateType state_type, int upgrade_lv)
            {
                if (index < 0)
                {
                    return;
                }

                if (m_equip_list.Count <= index)
                {
                    return;
                }

                EquipInfo info;

                info.id = id;
                info.state_type = state_type;
                info.upgrade_lv = upgrade_lv;
                m_equip_list[index] = info;
            }

            /// <summary>
            /// Same contract as SetEquipInfo for the skill list: out-of-range indexes are dropped
            /// silently and the list never grows.
            /// </summary>
            public void SetSkillInfo(int index, int id, int level)
            {
                if (index < 0)
                {
                    return;
                }

                if (m_skill_list.Count <= index)
                {
                    return;
                }

                SkillInfo info;

                info.id = id;
                info.level = level;
                m_skill_list[index] = info;
            }

        }; /* public class UnitInfo */

        //--------------------------------------
        // メンバ変数
        //--------------------------------------
        private static MenuUnitListManager s_instance = null;
        /// <summary>
        /// Every unit known to the menu, keyed by unit id, including hidden ones. The three lists
        /// below hold references to the same UnitInfo objects, so a change made through either view
        /// is seen by the other.
        /// </summary>
        Dictionary<int, UnitInfo> m_unit_dic = new Dictionary<int, UnitInfo>();

        /// <summary>
        /// Partition of the shown units. Unlocked units have a rank above 0, unlockable ones hold
        /// enough stones to unlock, and locked ones are the rest. Each UnitInfo's Index must equal
        /// its position in the list that holds it, because the Change methods remove by Index.
        /// </summary>
        List<UnitInfo> m_unit_list_unlocked = new List<UnitInfo>();
        List<UnitInfo> m_unit_list_unlockable = new List<UnitInfo>();
        List<UnitInfo> m_unit_list_locked = new List<UnitInfo>();
        GameParameter.CharacterParam m_character_param;
        GameParameter.CharacterParam.AreaType m_select_area_type = GameParameter.CharacterParam.AreaType.ALL;
        int m_request_unit_id = -1;

        /// <summary>
        /// Seconds per recovered skill point, and the point cap. These defaults stand until
        /// SetupSkillPoint copies the player's values. The recovery methods use the term as a
        /// divisor only when it is above 0.
        /// </summary>
        int m_skill_point_term = 45;
        int m_skill_point_max = 10;
        //--------------------------------------
        // get/set
        //--------------------------------------
        public GameParameter.CharacterParam.AreaType SelectAreaType
        {
            // Stored area filter, ALL until set. The navigation methods take the area as an
            // argument and do not read this field.
            get { return m_select_area_type; }
            set { m_select_area_type = value; }
        }

        public int SkillPointMax
        {
            get { return m_skill_point_max; }
            set { m_skill_point_max = value; }
        }

        public int SkillPointTerm
        {
            get { return m_skill_point_term; }
            set { m_skill_point_term = value; }
        }

        //---------------------------------------
        /// <summary>
        /// 使用するコンポーネントの生成
        /// </summary>
        public static MenuUnitListManager GetInstance()
        {
            // Builds the manager on the first call, which reads the current player and constant
            // data to build the unit catalogue once. Later calls return the same object until
            // Destroy clears it, so units added to the data afterwards appear only after a
            // rebuild.
            if (s_instance != null)
            {
                return s_instance;
            }

            s_instance = new MenuUnitListManager();

            return s_instance;
        }

        //---------------------------------------
        // 破棄
        //---------------------------------------
        public static void Destroy()
        {
            // Drops the cached instance, so the next GetInstance rebuilds the catalogue and all
            // three lists from the data present at that time.
            s_instance = null;
        }

        //---------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MenuUnitListManager()
        {
            // Builds the catalogue in three passes: owned units from the player's data, then
            // unowned units derived from the constant table, then filing each shown unit into a
            // list and sorting every list. The owned pass must run first, so owned units keep
            // their UnitType and the table pass skips their ids.
            GameConstParameter const_param = GameConstParameter.GetInstance();
            GameParameter param = GameParameter.GetInstance();

            // ユーザー情報参照
            if (param != null)
            {
                // Each owned unit is set up from its player record, so its stats, equipment and
                // skill levels come from that record.
                GameParameter.UserInfoType user_info = param.UserInfo;
                if (user_info.Units != null)
                {
                    foreach (int unit_id in user_info.Units.Keys)
                    {
                        addUnitInfo(unit_id, user_info.Units[unit_id]);
                    }
                }
            }

            // 情報をまとめたデータから
            Dictionary<int, GameConstParameter.UnitDataType> unit_data_list = const_param.UnitData;
            if (unit_data_list != null)
            {
                foreach (int data_id in unit_data_list.Keys)
                {
                    GameConstParameter.UnitDataType const_data = const_param.UnitData[data_id];
                    // Only rows whose UnitKind is 1 produce catalogue units; rows of any other
                    // kind are skipped.
                    if (const_data.UnitKind != 1)
                    {
                        continue;
                    }

                    // Maps a data id to a unit id by taking the third to fifth digits from the
                    // right. For example, 1234567 becomes 12345 after dividing by 100, then 345
                    // after the modulo, so the unit id is 10000345. CalcUnitNo on that id returns
                    // 345 again.
                    int unit_id = 10000000 + data_id / 100 % 1000;
                    // Several table rows can map to the same id, and owned units are already
                    // present, so this check keeps one entry per id.
                    if (m_unit_dic.ContainsKey(unit_id))
                    {
                        continue;
                    }

                    // Unowned units get a null UnitType, so SetupUnitInfo leaves their stats at 0
                    // and their skill levels at 1.
                    addUnitInfo(unit_id, null);
                }
            }

            // 入手済み
            foreach (UnitInfo unit_info in m_unit_dic.Values)
            {
                // Units whose ShowFlg is 0 are kept out of all three lists.
                if (unit_info.FlagShow == 0) continue;

                // The order of tests matters. An unlocked unit always goes to the unlocked list
                // even if it holds enough stones, and only units that are not unlocked are tested
                // against the unlock stone cost.
                if (checkUnlocked(unit_info))
                {
                    unit_info.Index = m_unit_list_unlocked.Count;
                    m_unit_list_unlocked.Add(unit_info);
                }
                else if (checkStone(unit_info, false))
                {
                    unit_info.Index = m_unit_list_unlockable.Count;
                    m_unit_list_unlockable.Add(unit_info);
                }
                else
                {
                    unit_info.Index = m_unit_list_locked.Count;
                    m_unit_list_locked.Add(unit_info);
                }
            }

            // The Index values set above follow dictionary order. Each sort reorders its list and
            // rewrites Index to match the sorted positions.
            SortUnitUnlockable();
            SortUnitUnlocked();
            SortUnitLocked();
        }

        //---------------------------------------
        // ソート 開封可能
        //---------------------------------------
        public void SortUnitUnlockable()
        {
            // Units with no unlock cost come first, ordered by id. The rest are ordered by the
            // fraction of required stones held, highest first, as defined in sortNotUnitUnlocked.
            m_unit_list_unlockable.Sort(
                delegate(UnitInfo x, UnitInfo y)
                {
                    return sortNotUnitUnlocked(x, y);
                }
            );

            // Sort moves entries, so every Index is rewritten to keep Index equal to the list
            // position, which the RemoveAt calls in the Change methods depend on.
            for (int i = 0; i < m_unit_list_unlockable.Count; ++i)
            {
                m_unit_list_unlockable[i].Index = i;
            }
        }

        //---------------------------------------
        // ソート 開封済
        //---------------------------------------
        public void SortUnitUnlocked()
        {
            // Orders by level, then rank, then grade, each highest first, and finally by unit id
            // ascending.
            m_unit_list_unlocked.Sort(
                delegate(UnitInfo x, UnitInfo y)
                {
                    return sortUnitUnlocked(x, y);
                }
            );

            // Same renumbering as the unlockable list, for the same reason.
            for (int i = 0; i < m_unit_list_unlocked.Count; ++i)
            {
                m_unit_list_unlocked[i].Index = i;
            }
        }

        //---------------------------------------
        // ソート 未開封
        //---------------------------------------
        public void SortUnitLocked()
        {
            // Locked units use the same stone-fraction order as unlockable ones.
            m_unit_list_locked.Sort(
                delegate(UnitInfo x, UnitInfo y)
                {
                    return sortNotUnitUnlocked(x, y);
                }
            );

            for (int i = 0; i < m_unit_list_locked.Count; ++i)
            {
                m_unit_list_locked[i].Index = i;
            }
        }

        //---------------------------------------
        // 情報の更新
        //---------------------------------------
        public void SetupUnitInfo(UnitInfo unit_info, int unit_id, GameParameter.UserInfoType.UnitType unit_type)
        {
            // Fills unit_info from the player's record, or with zeros when unit_type is null. It
            // then uses the constant tables to set the show flag, area, equipment and skill
            // entries, and finally reads the soul stone count. The manager's three lists are not
            // touched here.
            GameParameter param = GameParameter.GetInstance();
            unit_info.UnitType = unit_type;

            int unit_grade = 0;
            int unit_rank = 0;
            int unit_level = 0;
            int unit_exp = 0;
            int unit_saint_power = 0;
            List<int> equip_list = new List<int>();
            List<int> skill_list = new List<int>();
            // Copies the record's arrays into local lists, so arrays shorter than EQUIP_NUM or
            // SKILL_NUM can be filled with defaults below.
            if (unit_type != null)
            {
                // 倍力レベル
                unit_grade = unit_type.PromoteLv;

                // 進化レベル
                unit_rank = unit_type.EvolveLv;

                // レベル
                unit_level = unit_type.Level;

                // 経験値
                unit_exp = unit_type.Exp;

                // 戦闘力
                unit_saint_power = unit_type.BattlePower;

                // 装備
                for (int i = 0; unit_type.Equip.Length > i; i++)
                {
                    equip_list.Add(unit_type.Equip[i]);
                }

                // スキルレベル
                for (int i = 0; unit_type.SkillLv.Length > i; i++)
                {
                    skill_list.Add(unit_type.SkillLv[i]);
                }
            }

            // 情報セット
            unit_info.UnitId = unit_id;
            // Stores the raw values, so an unowned unit keeps Rank 0, which checkUnlocked reads as
            // not unlocked.
            unit_info.Grade = unit_grade;
            unit_info.Rank = unit_rank;
            unit_info.Level = unit_level;
            unit_info.Exp = unit_exp;
            unit_info.SaintPower = unit_saint_power;

            // 進化レベル
            if (unit_rank <= 0)
            {
                // The clamp affects only the table lookup below. A rank-0 unit is looked up with
                // its rank-1 data, while unit_info.Rank stays 0.
                unit_rank = 1;
            }

            GameConstParameter const_param = GameConstParameter.GetInstance();
            if (const_param != null)
            {
                // キャラクターデータ
                Dictionary<int, GameConstParameter.UnitDataType> unit_data_list = const_param.UnitData;
                
                if (unit_data_list != null)
                {
                    // The data id combines unit id and rank. When no row exists for it, the show
                    // flag, area, equipment and skills all keep their previous or default values,
                    // and a FlagShow of 0 keeps the unit out of the lists.
                    int unit_data_id = GameParameter.GetUnitDataID(unit_id, unit_rank);
                    if (unit_data_list.ContainsKey(unit_data_id))
                    {
                        GameConstParameter.UnitDataType unit_data = const_param.UnitData[unit_data_id];

                        // キャラ一覧への表示フラグ
                        unit_info.FlagShow = unit_data.ShowFlg;

                        // The area comes from the thousands digit of OrderNo; see calcAreaType.
                        unit_info.AreaType = calcAreaType(unit_data.OrderNo);

                        // 装備
                        Dictionary<int, GameConstParameter.UnitEquipType> unit_equip_list = const_param.UnitEquip;
                       
                        if (unit_equip_list != null)
                        {
                            // Builds all EQUIP_NUM slots even when the player's array is shorter.
                            // Missing slots get state NONE and upgrade level 0.
                            for (int i = 0; EQUIP_NUM > i; ++i)
                            {
                                UnitInfo.EquipInfo equip_info;

                                // 装備id
                                equip_info.id = GetEquipUniqueId(unit_info.UnitId, unit_info.Grade, i);

                                // 装備状態
                                EquipStateType state_type = EquipStateType.NONE;
                                // An upgrade value of 1 or more counts as equipped, and the same
                                // value is stored as the upgrade level, so 0 means an empty slot.
                                int upgrade_lv = 0;
                                if (equip_list.Count > i)
                                {
                                    bool flag_equiped = false;

                                    if (equip_list[i] >= 1)
                                    {
                                        flag_equiped = true;
                                    }

                                    // Reads the grade, rank and level already stored on unit_info,
                                    // which is why the values are set before this loop runs.
                                    state_type = GetEquipState(unit_info.UnitId, unit_info.Grade, unit_info.Rank, unit_info.Level, i, flag_equiped);

                                    upgrade_lv = equip_list[i];
                                }
                                equip_info.state_type = state_type;
                                equip_info.upgrade_lv = upgrade_lv;

                                // Overwrites the slot when the info is set up again and appends on
                                // first setup, so repeated calls keep the list at EQUIP_NUM
                                // entries.
                                if (unit_info.EquipList.Count > i)
                                {
                                    unit_info.EquipList[i] = equip_info;
                                }
                                else
                                {
                                    unit_info.EquipList.Add(equip_info);
                                }
                            }
                        }

                        // スキル
                        Dictionary<int, GameConstParameter.SkillDataType> skill_data_list = const_param.SkillData;

                        if (skill_data_list != null)
                        {
                            for (int i = 0; SKILL_NUM > i; ++i)
                            {
                                // Skill ids depend only on the unit number and the slot, not on
                                // rank or grade; see CalcSkillId.
                                int skill_id = CalcSkillId(unit_info.UnitId, i);
                                UnitInfo.SkillInfo skill_info;

                                // スキルid
                                skill_info.id = skill_id;

                                // スキルレベル
                                int skill_level = 1;
                                // Slots beyond the player's SkillLv array, and every slot of an
                                // unowned unit, default to level 1.
                                if (skill_list.Count > i)
                                {
                                    skill_level = skill_list[i];
                                }
                                skill_info.level = skill_level;

                                if (unit_info.SkillList.Count > i)
                                {
                                    unit_info.SkillList[i] = skill_info;
                                }
                                else
                                {
                                    unit_info.SkillList.Add(skill_info);
                                }
                            }
                        }
                    }
                }
            }

            // 聖魂石
            int item_id = CalcSoulStoneId(unit_info.UnitId);
            // Runs even when the table lookup failed, so Stone is refreshed on every setup. The
            // stone item id derives from the unit number; for example, unit 10000345 reads item
            // 20230345.
            unit_info.Stone = GetItemNum(item_id);
        }

        //---------------------------------------
        // リストアイテムの情報更新
        //---------------------------------------
        public void UpdateUnitEquipState(int unit_id)
        {
            // Recomputes each equipment slot's id and state from the player's record and tells the
            // list row about each slot. Without a row object or an owned record it returns before
            // changing anything. The loop reads UnitType.Equip at every EquipList index, so the
            // record's array must be at least as long as EquipList.
            UnitInfo unit_info = GetUnitInfo(unit_id);

            if (unit_info == null)
            {
                return;
            }

            if (unit_info.ObjectListItem == null)
            {
                return;
            }

            if (unit_info.UnitType == null)
            {
                return;
            }

            MenuUnitListItem item = unit_info.ObjectListItem.GetComponent<MenuUnitListItem>();
            for (int i = 0; unit_info.EquipList.Count > i; ++i )
            {
                // 装備
                int equip_id = GetEquipUniqueId(unit_info.UnitId, unit_info.Grade, i);

                // 装備状態とアップグレードレベル

                bool flag_equiped = false;
                if (unit_info.UnitType.Equip[i] >= 1)
                {
                    flag_equiped = true;
                }

                EquipStateType equip_state = GetEquipState(unit_info.UnitId, unit_info.Grade, unit_info.Rank, unit_info.Level, i, flag_equiped);

                // The equipment id follows the current grade, so after a promotion the slots point
                // at the new grade's items.
                unit_info.SetEquipInfo(i, equip_id, equip_state, unit_info.UnitType.Equip[i]);

                if (item != null)
                {
                    item.ChangeEquipInfo(i);
                }
            }
        }

        //---------------------------------------
        // Unlockキャラクターの装備情報一括更新
        //---------------------------------------
        public void UpdateUnlockedUnitEquipState()
        {
            // Refreshes every unlocked unit in turn through the singleton. Units without a row
            // object or a record are passed over inside UpdateUnitEquipState.
            for (int i = 0; m_unit_list_unlocked.Count > i; ++i )
            {
                UnitInfo unit_info = m_unit_list_unlocked[i];
                if (unit_info == null)
                {
                    continue;
                }

                GetInstance().UpdateUnitEquipState(unit_info.UnitId);
            }
        }

        //---------------------------------------
        // 開封必要数が貯まっているか
        //---------------------------------------
        public bool CheckUnlockableUnit(int unit_id)
        {
            // True only for a known unit that is not yet unlocked and holds at least the unlock
            // stone cost. A cost of 0 from missing data gives false.
            UnitInfo unit_info = GetUnitInfo(unit_id);

            if (unit_info == null)
            {
                return false;
            }

            // 開封済み
            if (checkUnlocked(unit_info))
            {
                return false;
            }

            return checkStone(unit_info, false);
        }

        //---------------------------------------
        // 未開封から開封可に変更
        //---------------------------------------
        public UnitInfo ChangeUnitUnlockable(int unit_id)
        {
            // Moves a unit from the locked list to the end of the unlockable list. It relies on
            // unit_info.Index being the unit's position in the locked list; for a unit held in
            // another list, RemoveAt would take out whatever entry sits at that position.
            UnitInfo unit_info = GetUnitInfo(unit_id);
            if (unit_info == null)
            {
                return null;
            }
            
            // 未開封リストから削除して再設定
            m_unit_list_locked.RemoveAt(unit_info.Index);
            // Entries after the removed one shift down by one, so their Index is rewritten from
            // the removed position to the end. For example, removing index 2 from five entries
            // renumbers the old 3 and 4 as 2 and 3.
            for (int i = unit_info.Index; m_unit_list_locked.Count > i; ++i)
            {
                UnitInfo tmp_unit_info = m_unit_list_locked[i];
                if (tmp_unit_info == null)
                {
                    continue;
                }

                tmp_unit_info.Index = i;
            }

            // 開封第可リストに登録
            unit_info.Index = m_unit_list_unlockable.Count;
            // The unit is appended, not sorted in; SortUnitUnlockable would reorder the list and
            // renumber it.
            m_unit_list_unlockable.Add(unit_info);

            return unit_info;
        }

        //---------------------------------------
        // 開封可から開封済に変更
        //---------------------------------------
        public UnitInfo ChangeUnitUnlocked(
            int unit_id,
            int saint_power,
            int rank,
            int grade,
            int level,
            int[] grow_param)
        {
            // Turns an unlockable unit into an owned, unlocked one. It attaches a player record,
            // moves the unit to the unlocked list, applies the given stats, resets equipment and
            // skills, stores the record in the player's units, subtracts the unlock stone cost and
            // refreshes equipment states. It returns null before changing anything when the unit
            // or the player data is missing.
            UnitInfo unit_info = GetUnitInfo(unit_id);
            if (unit_info == null)
            {
                return null;
            }

            GameParameter param = GameParameter.GetInstance();
            if (param == null) return null;

            GameParameter.UserInfoType user_info = param.UserInfo;
            if (user_info == null) return null;
            if (user_info.Units == null) return null;

            GameParameter.UserInfoType.UnitType unit_type = null;
            // With no player record yet, the record is
            // GameParameter.UserInfoType.UnitType.identity; it is filled and stored under the unit
            // id further down.
            if (!user_info.Units.ContainsKey(unit_id)) unit_type = GameParameter.UserInfoType.UnitType.identity;
            else unit_type = user_info.Units[unit_id];

            // Must be set before SetUnitStatus runs, because that method returns false without a
            // record.
            unit_info.UnitType = unit_type;

            // 開封可リストから削除して再設定
            m_unit_list_unlockable.RemoveAt(unit_info.Index);
            // Same renumbering as in ChangeUnitUnlockable; unit_info.Index must be the unit's
            // position in the unlockable list.
            for (int i = unit_info.Index; m_unit_list_unlockable.Count > i; ++i )
            {
                UnitInfo tmp_unit_info = m_unit_list_unlockable[i];
                if (tmp_unit_info == null)
                {
                    continue;
                }

                tmp_unit_info.Index = i;
            }

            // unlockedリストに登録
            unit_info.Index = m_unit_list_unlocked.Count;
            m_unit_list_unlocked.Add(unit_info);

            // 情報更新
            SetUnitStatus(
                unit_id,
                saint_power,
                rank,
                grade,
                level,
                grow_param);

            // 初期状態
            for (int i = 0; unit_type.Equip.Length > i; i++)
            {
                // Every upgrade level is set to 0, which GetEquipState reads as an empty slot.
                unit_type.Equip[i] = 0;
            }
            for (int i = 0; unit_type.SkillLv.Length > i; i++)
            {
                // Every skill starts at level 1.
                unit_type.SkillLv[i] = 1;
            }
            // The indexer adds the unit or replaces an entry already present.
            user_info.Units[unit_id] = unit_type;

            // 所持数管理
            int use_stone = GetStoneMaxUnlock(unit_info.UnitId);
            // The cost depends on the unit's default rank: a default rank of 2 costs 30, so 35
            // held stones leave 5. The item entry is written only if it exists, but Stone on
            // unit_info is set either way.
            int now_stone = unit_info.Stone - use_stone;
            if (user_info.Items != null)
            {
                int item_id = CalcSoulStoneId(unit_info.UnitId);
                if (user_info.Items.ContainsKey(item_id))
                {
                    user_info.Items[item_id].Num = now_stone;
                }
            }

            unit_info.Stone = now_stone;

            // 装備状態更新
            UpdateUnitEquipState(unit_info.UnitId);

            return unit_info;
        }

        //---------------------------------------
        // ステータス設定
        //---------------------------------------
        public bool SetUnitStatus(
            int unit_id,
            int saint_power,
            int rank,
            int grade,
            int level,
            int[] grow_param)
        {
            // Writes the given stats to both the player's record and the cached UnitInfo, so
            // lists, sorts and checks see the same values; experience is left alone. The
            // grow_param array is stored by reference, so later changes to the caller's array show
            // through GrownParams. Returns false without changes when the unit or its record is
            // missing.
            UnitInfo unit_info = GetUnitInfo(unit_id);

            // 情報更新
            if (unit_info == null)
            {
                return false;
            }

            if (unit_info.UnitType == null)
            {
                return false;
            }

            unit_info.UnitType.BattlePower = saint_power;
            unit_info.UnitType.EvolveLv = rank;
            unit_info.UnitType.PromoteLv = grade;
            unit_info.UnitType.Level = level;
            unit_info.UnitType.GrownParams = grow_param;

            unit_info.SaintPower = saint_power;
            unit_info.Rank = rank;
            unit_info.Grade = grade;
            unit_info.Level = level;

            return true;
        }

        //---------------------------------------
        // 経験値情報設定
        //---------------------------------------
        public bool SetUnitExpInfo(
            int unit_id,
            int level,
            int exp)
        {
            // Same two-place write as SetUnitStatus, but for level and experience only; rank,
            // grade and power stay as they were.
            UnitInfo unit_info = GetUnitInfo(unit_id);

            // 情報更新
            if (unit_info == null)
            {
                return false;
            }

            if (unit_info.UnitType == null)
            {
                return false;
            }

            unit_info.UnitType.Level = level;
            unit_info.UnitType.Exp = exp;

            unit_info.Level = level;
            unit_info.Exp = exp;

            return true;
        }

        //---------------------------------------
        // 装備反映
        //---------------------------------------
        public bool ApplyEquip(
            int unit_id,
            int equip_index)
        {
            // Takes the power value already in the player's record as the cached SaintPower. It
            // then refreshes the equipment states of every unlocked unit, because GetEquipState
            // depends on shared item counts that other units read too.
            UnitInfo unit_info = GetUnitInfo(unit_id);

            // 情報更新
            if (unit_info == null)
            {
                return false;
            }

            if (unit_info.UnitType == null)
            {
                return false;
            }

            unit_info.SaintPower = unit_info.UnitType.BattlePower;

            UpdateUnlockedUnitEquipState();

            return true;
        }

        //---------------------------------------
        // 昇格
        //---------------------------------------
        public bool PromoteUnit(
            int unit_id,
            int saint_power,
            int rank,
            int grade,
            int level,
            int[] grow_param,
            List<int> gain_item_id,
            List<int> gain_item_num)
        {
            // Applies the new stats, adds the gained items, clears every equipment slot and
            // recomputes the slot states for the new grade, then grants the skill that unlocks at
            // the new grade. Returns false when the unit or its record is missing.
            UnitInfo unit_info = GetUnitInfo(unit_id);

            // 情報更新
            if (unit_info == null)
            {
                return false;
            }

            if (unit_info.UnitType == null)
            {
                return false;
            }

            SetUnitStatus(
                unit_id, 
                saint_power,
                rank,
                grade,
                level,
                grow_param);

            // スキル取得
            int add_index = -1;
            // Finds the skill slot whose unlock grade equals the new grade. With starts 0, 1, 3
            // and 6, grade 1 gives slot 2, grade 3 gives slot 3 and grade 6 gives slot 4; other
            // grades give none. Grade 0 matches slot 0 first, and slot 0 is excluded by the
            // add_index > 0 test below.
            for (int skill_index = 0; SKILL_NUM > skill_index; ++skill_index )
            {
                int unlock_grade = GetSkillUnlockGrade(skill_index);
                if (grade == unlock_grade)
                {
                    add_index = skill_index;
                    break;
                }
            }

            // アイテム取得
            GameParameter param = GameParameter.GetInstance();
            if (param != null)
            {
                // ポジションアイテム
                if (gain_item_id != null && gain_item_num != null)
                {
                    // Item ids and counts are paired by position. Pairs past the end of the
                    // shorter list, or with an id or count of 0 or less, are skipped.
                    for (int i = 0; gain_item_id.Count > i; ++i)
                    {
                        if (gain_item_num.Count <= i)
                        {
                            continue;
                        }

                        int item_id = gain_item_id[i];
                        int item_num = gain_item_num[i];
                        if (item_id <= 0 || item_num <= 0 )
                        {
                            continue;
                        }

                        param.AddItem(item_id, item_num);
                    }
                }
            }

            // 装備初期状態
            for (int i = 0; EQUIP_NUM > i; ++i)
            {
                // 装備アップグレード
                if (unit_info.UnitType.Equip.Length > i)
                {
                    // Promotion empties every slot in the player's record up to EQUIP_NUM.
                    unit_info.UnitType.Equip[i] = 0;
                }

                if (unit_info.EquipList.Count > i)
                {
                    // 装備状態更新
                    int equip_id = GetEquipUniqueId(unit_id, unit_info.Grade, i);

                    // The slots were just cleared, so flag_equiped comes out false here, and each
                    // state depends on owned and craftable items for the new grade's equipment.
                    bool flag_equiped = false;
                    if (unit_info.UnitType.Equip.Length > i)
                    {
                        if (unit_info.UnitType.Equip[i] >= 1)
                        {
                            flag_equiped = true;
                        }
                    }

                    EquipStateType equip_state = GetEquipState(unit_id, unit_info.Grade, unit_info.Rank, unit_info.Level, i, flag_equiped);
                    // unit_info.Grade already holds the new grade because SetUnitStatus ran above,
                    // so the equipment ids are the new grade's.
                    unit_info.SetEquipInfo(i, equip_id, equip_state, 0);
                }
            }

            // スキル取得
            if (add_index > 0)
            {
                // The record's level is written only if its array reaches the slot. SkillList is
                // indexed directly, so it needs more than add_index entries.
                if (unit_info.UnitType.SkillLv.Length > add_index)
                {
                    unit_info.UnitType.SkillLv[add_index] = 1;
                }

                UnitInfo.SkillInfo skill_info;
                skill_info.id = unit_info.SkillList[add_index].id;
                skill_info.level = 1;

                unit_info.SkillList[add_index] = skill_info;
            }

            return true;
        }

        //---------------------------------------
        // 昇格(マックス)
        //---------------------------------------
        public bool CheckPromoteMax(int unit_id)
        {
            // True once the grade is at least GRADE_NUM (15); false for unknown units.
            UnitInfo unit_info = GetUnitInfo(unit_id);
            if (unit_info == null)
            {
                return false;
            }
            
            // グレードがマックスかどうか
            if (MenuUnitListManager.GRADE_NUM > unit_info.Grade)
            {
                return false;
            }

            return true;
        }

        //---------------------------------------
        // 昇格
        //---------------------------------------
        public bool CheckPromoteUnit(int unit_id)
        {
            // Below the maximum grade, promotion is allowed when every equipment slot is EQUIPED
            // or ABLE_REINFORCE, and one slot in any other state blocks it. An empty EquipList
            // passes the loop, so the result is true.
            UnitInfo unit_info = GetUnitInfo(unit_id);
            if (unit_info == null)
            {
                return false;
            }

            // グレードがマックスかどうか
            if (CheckPromoteMax(unit_id))
            {
                return false;
            }

            for (int i = 0; unit_info.EquipList.Count > i; ++i)
            {
                // 装備が不足している
                if (unit_info.EquipList[i].state_type != EquipStateType.EQUIPED
                 && unit_info.EquipList[i].state_type != EquipStateType.ABLE_REINFORCE
                )
                {
                    return false;
                }
            }

            return true;
        }

        //---------------------------------------
        // 進化
        //---------------------------------------
        public bool EvolveUnit(
            int unit_id,
            int saint_power,
            int rank,
            int grade,
            int level,
            int[] grow_param)
        {
            // Applies the new stats first, then consumes stones for the step just taken.
            // unit_info.Rank now holds the new rank, so Rank minus 1 is the previous one; evolving
            // to rank 3 consumes GetStoneMaxEvolve(2), which is 50 stones. The item table is
            // reduced only when its entry exists, while the cached Stone is reduced either way.
            UnitInfo unit_info = GetUnitInfo(unit_id);

            // 情報更新
            if (unit_info == null)
            {
                return false;
            }

            SetUnitStatus(
                unit_id, 
                saint_power,
                rank,
                grade,
                level,
                grow_param);

            // 進化素材の消費
            int use_stone = GetStoneMaxEvolve(unit_info.Rank - 1);

            // アイテム取得
            GameParameter param = GameParameter.GetInstance();
            if (param != null)
            {
                GameParameter.UserInfoType user_info = param.UserInfo;
                if (user_info != null)
                {
                    if (user_info.Units != null && user_info.Items != null)
                    {
                        int item_id = CalcSoulStoneId(unit_info.UnitId);
                        if (user_info.Items.ContainsKey(item_id))
                        {
                            user_info.Items[item_id].Num -= use_stone;
                        }
                    }
                }
            }

            unit_info.Stone -= use_stone;

            return true;
        }

        //---------------------------------------
        // 進化(マックス)
        //---------------------------------------
        public bool CheckEvolveMax(int unit_id)
        {
            // True once the rank reaches RANK_NUM (5).
            UnitInfo unit_info = GetUnitInfo(unit_id);
            if (unit_info == null)
            {
                return false;
            }

            // 進化段階がマックスかどうか
            if (RANK_NUM > unit_info.Rank)
            {
                return false;
            }
            return true;
        }

        //---------------------------------------
        // 進化
        //---------------------------------------
        public bool CheckEvolveUnit(int unit_id)
        {
            // Requires a rank below the maximum, an unlocked unit and enough stones for the step
            // from the current rank; rank 2 needs 50. This matches EvolveUnit, which charges the
            // same amount after the rank has gone up by one.
            UnitInfo unit_info = GetUnitInfo(unit_id);
            if (unit_info == null)
            {
                return false;
            }

            // 進化段階がマックスかどうか
            if (CheckEvolveMax(unit_id))
            {
                return false;
            }

            // 開封済み
            if (checkUnlocked(unit_info) == false)
            {
                return false;
            }

            return checkStone(unit_info, true);
        }

        //---------------------------------------
        // 進化金
        //---------------------------------------
        public bool CheckMoneyEvolveUnit(int unit_id)
        {
            // Compares money with the price of the next rank, so a unit at rank 2 needs 120000 to
            // reach rank 3. If the player data cannot be read, the check returns true.
            UnitInfo unit_info = GetUnitInfo(unit_id);
            if (unit_info == null)
            {
                return false;
            }

            GameParameter param = GameParameter.GetInstance();
            if (param != null)
            {
                GameParameter.UserInfoType user_info = param.UserInfo;
                if (user_info != null)
                {                
                    if ( user_info.Money < GetMoneyEvolve(unit_info.Rank + 1) )
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        //---------------------------------------
        // 情報セットアップ
        //---------------------------------------
        public void SetupSkillPoint()
        {
            // Copies the cap and term from the player's data into the fields the recovery methods
            // use. A term of 0 or below is raised to 1, so the per-point divisions get a positive
            // divisor.
            GameParameter param = GameParameter.GetInstance();
            if (param == null)
            {
                return;
            }

            GameParameter.UserInfoType user_info = param.UserInfo;
            if (user_info == null)
            {
                return;
            }

            SkillPointMax = user_info.SkillPointMax;
            SkillPointTerm = user_info.SkillPointTerm;
            if (SkillPointTerm <= 0)
            {
                SkillPointTerm = 1;
            }
        }

        //---------------------------------------
        // スキルポイント取得
        //---------------------------------------
        public static int GetSkillPont()
        {
            // Returns 0 when the player data is missing, which SkillUp treats the same as having
            // no points.
            int skill_point = 0;

            GameParameter param = GameParameter.GetInstance();
            if (param != null)
            {
                GameParameter.UserInfoType user_info = param.UserInfo;
                if (user_info != null)
                {
                    skill_point = user_info.SkillPoint;
                }
            }

            return skill_point;
        }

        //---------------------------------------
        // スキルアップ
        //---------------------------------------
        public bool CheckSkillUp(int unit_id, int skill_index)
        {
            // Checks, in this order, that the slot is unlocked at the unit's grade, that the slot
            // exists, and that its level is below the cap for the unit's level. GetSkillLevelMax
            // gives -1 for slot 0 or a missing level row, so those cases return false.
            if (CheckSkillUnlocked(unit_id, skill_index) == false)
            {
                return false;
            }

            UnitInfo unit_info = GetUnitInfo(unit_id);
            if (unit_info == null)
            {
                return false;
            }

            if (skill_index < 0 || unit_info.SkillList.Count <= skill_index)
            {
                return false;
            }

            int skill_level_max = GetSkillLevelMax(unit_info.Level, skill_index);
            if (skill_level_max <= unit_info.SkillList[skill_index].level)
            {
                return false;
            }

            return true;
        }

        //---------------------------------------
        // スキルマネー
        //---------------------------------------
        public bool CheckMoneySkillUp(int unit_id, int skill_index)
        {
            // skill_index is used on SkillList directly, so it must be a valid slot. The result is
            // true when the player data cannot be read.
            UnitInfo unit_info = GetUnitInfo(unit_id);
            if (unit_info == null)
            {
                return false;
            }

            GameParameter param = GameParameter.GetInstance();
            if (param != null)
            {
                GameParameter.UserInfoType user_info = param.UserInfo;
                if (user_info != null)
                {
                    int skill_level = unit_info.SkillList[skill_index].level;

                    if( user_info.Money < GetMoneySkillUp(skill_index, skill_level))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        //---------------------------------------
        // スキルアップ
        //---------------------------------------
        public bool SkillUp(int unit_id, int skill_index, int result_skill_point, int result_recovery_time)
        {
            // スキルレベルチェック
            if (CheckSkillUp(unit_id, skill_index) == false)
            {
                return false;
            }

            // スキルポイントチェック
            int skill_point = GetSkillPont();
            // Besides the level check, the player needs at least one point. The price is checked
            // against money before anything is written, so every false result leaves all data
            // unchanged.
            if (skill_point <= 0)
            {
                return false;
            }

            UnitInfo unit_info = GetUnitInfo(unit_id);
            if (unit_info == null)
            {
                return false;
            }

            if (unit_info.UnitType == null)
            {
                return false;
            }

            // スキルアップ後レベル
            int skill_level = unit_info.SkillList[skill_index].level + 1;

            // 情報更新
            GameParameter param = GameParameter.GetInstance();
            if (param != null)
            {
                GameParameter.UserInfoType user_info = param.UserInfo;
                if (user_info != null)
                {
                    // コストチェック
                    int need_money = GetMoneySkillUp(skill_index,unit_info.SkillList[skill_index].level);
                    if (need_money > user_info.Money)
                    {
                        return false;
                    }

                    // サーバで管理されているためローカルはサーバから受けた値で反映させる
                    // スキルポイント,回復時間
                    if (result_skill_point< 0 )
                    {
                        // A negative argument means the server sent no value, so the local
                        // fallback spends one point.
                        result_skill_point = user_info.SkillPoint -1;
                    }

                    if (result_recovery_time< 0)
                    {
                        // The next recovery is counted from now when the stored time has already
                        // passed, otherwise from the stored time. With a term of 45, stored 1000
                        // and now 1200 gives 1245, while stored 1300 gives 1345.
                        int time_now = (int)Dalmeria.Arrow.Utility.Miscellaneous.TimeHelper.GetNowUnixTime();
                        if (time_now > user_info.SkillPointRecoveryTime)
                        {
                            user_info.SkillPointRecoveryTime = time_now;
                        }

                        result_recovery_time = user_info.SkillPointRecoveryTime+m_skill_point_term;
                    }

                    // The values from the server, or from the fallback, replace the player's point
                    // count and recovery time.
                    user_info.SkillPoint = result_skill_point;
                    user_info.SkillPointRecoveryTime = result_recovery_time;
                }
            }

            // スキルアップ処理
            if (unit_info.UnitType.SkillLv.Length > skill_index )
            {
                // The record is written only if its array reaches the slot; the cached SkillList
                // entry always gets the new level.
                unit_info.UnitType.SkillLv[skill_index] = skill_level;
            }

            UnitInfo.SkillInfo skill_info;
            skill_info.id = unit_info.SkillList[skill_index].id;
            skill_info.level = skill_level;
            unit_info.SkillList[skill_index] = skill_info;

            return true;
        }

        //---------------------------------------
        //スキル回復時間(M)計算処理
        //---------------------------------------
        public int CalcSkillPointRecoverTimeM(int time_now)
        {
            // Returns the minutes part of the wait for the next point. The time left to full
            // recovery is taken modulo the term, with 0 mapped to a full term, then divided by 60.
            // With a 300 second term and 700 seconds left, 700 mod 300 is 100, giving 1 minute;
            // CalcSkillPointRecoverTimeS gives the remaining 40 seconds. Returns 0 once the
            // recovery time has passed.
            int skill_recover_time = 0;

            GameParameter param = GameParameter.GetInstance();
            if (param != null)
            {
                GameParameter.UserInfoType user_info = param.UserInfo;
                if (user_info != null)
                {
                    // 回復完了時刻までの残り時間から、次の1ポイント回復までの時間を算出する
                    if (user_info.SkillPointRecoveryTime > time_now)
                    {
                        skill_recover_time = user_info.SkillPointRecoveryTime - time_now;

                        if (m_skill_point_term > 0)
                        {
                            skill_recover_time %= m_skill_point_term;
                            if (skill_recover_time == 0)
                            {
                                skill_recover_time = m_skill_point_term;
                            }
                        }

                        skill_recover_time /= 60;
                    }
                }
            }

            return skill_recover_time;
        }

        //-------------------------------
        //スキル回復時間(S)計算処理
        //-------------------------------
        public int CalcSkillPointRecoverTimeS(int time_now)
        {
            // Seconds part, with the same steps as CalcSkillPointRecoverTimeM but taking the
            // remainder modulo 60. With 600 seconds left and a 300 second term, the wait is a full
            // 300, giving 5 minutes and 0 seconds.
            int skill_recover_time = 0;

            GameParameter param = GameParameter.GetInstance();
            if (param != null)
            {
                GameParameter.UserInfoType user_info = param.UserInfo;
                if (user_info != null)
                {
                    // 回復完了時刻までの残り時間から、次の1ポイント回復までの時間を算出する
                    if (user_info.SkillPointRecoveryTime > time_now)
                    {
                        skill_recover_time = user_info.SkillPointRecoveryTime - time_now;

                        if (m_skill_point_term > 0)
                        {
                            skill_recover_time %= m_skill_point_term;
                            if (skill_recover_time == 0)
                            {
                                skill_recover_time = m_skill_point_term;
                            }
                        }

                        skill_recover_time %= 60;
                    }
                }
            }

            return skill_recover_time;
        }

        //-------------------------------
        // スキル回復更新処理
        //-------------------------------
        public void UpdateSkillPointRecoverTime(int time_now)
        {
            // Derives the point count from the time left to full recovery: each started term still
            // pending costs one point below the cap. With a cap of 10, a term of 45 and 100
            // seconds left, 100 / 45 is 2 and the remainder of 10 costs one more, giving 7. The
            // count is only raised, never lowered, so points the player already holds above this
            // value stay.
            GameParameter param = GameParameter.GetInstance();
            if (param == null)
            {
                return;
            }

            GameParameter.UserInfoType user_info = param.UserInfo;
            if (user_info == null)
            {
                return;
            }

            int rest_time = user_info.SkillPointRecoveryTime - time_now;

            // A recovery time already passed counts as no time left, which yields the full cap.
            if (user_info.SkillPointRecoveryTime < time_now)
            {
                rest_time = 0;
            }

            int skill_point = 0;
            // With a term of 0 or below the computed value stays 0, so no points are added.
            if (m_skill_point_term > 0)
            {
                skill_point = m_skill_point_max - rest_time / m_skill_point_term;

                if (rest_time % m_skill_point_term > 0)
                {
                    skill_point--;
                }
            }

            if (user_info.SkillPoint < skill_point)
            {
                user_info.SkillPoint = skill_point;
            }
        }

        //---------------------------------------
        //スキルポイント料金
        //---------------------------------------
        public static int GetPointBuySkillPoint()
        {
            // Fixed value that does not depend on any state.
            return 10;
        }

        //---------------------------------------
        //スキルポイント購入回数取得
        //---------------------------------------
        public static int GetCountBuySKillPoint()
        {
            // Number of purchases recorded in the player's data, or 0 when that data cannot be
            // read.
            GameParameter param = GameParameter.GetInstance();
            if (param == null)
            {
                return 0;
            }

            GameParameter.UserInfoType user_info = param.UserInfo;
            if (user_info == null)
            {
                return 0;
            }

            return user_info.SkillPointBuyNum;
        }

        //---------------------------------------
        //スキルポイントの購入価格
        //---------------------------------------
        public static int GetGemBuySkillPoint()
        {
            // Price of the next purchase. The table is keyed by purchase number starting at 1, so
            // a player with 2 purchases looks up key 3. Returns -1 when the constant data or that
            // row is missing.
            int buy_num = GetCountBuySKillPoint() + 1;
            GameConstParameter const_param = GameConstParameter.GetInstance();
            if (const_param == null)
            {
                return -1;
            }

            if (const_param.SkillPoint.ContainsKey(buy_num) == false)
            {
                return -1;
            }

            return const_param.SkillPoint[buy_num].Gems;
        }

        //---------------------------------------
        //スキルポイントの購入価格チェック
        //---------------------------------------
        public static bool CheckGemBuySkillPoint()
        {
            // Compares the player's gem count with the next purchase price; false when player data
            // is missing.
            GameParameter param = GameParameter.GetInstance();
            if (param == null)
            {
                return false;
            }

            GameParameter.UserInfoType user_info = param.UserInfo;
            if (user_info == null)
            {
                return false;
            }

            int user_gem = user_info.Gem;

            int cost_gem = GetGemBuySkillPoint();
            if (cost_gem > user_gem)
            {
                return false;
            }
            return true;
        }

        //---------------------------------------
        //スキルポイントの購入回数チェック
        //---------------------------------------
        public static bool CheckCountBuySkillPoint()
        {
            // 購入回数
            int buy_num = GetCountBuySKillPoint();

            // ユーザーVip情報から算出
            GameParameter param = GameParameter.GetInstance();
            if (param == null)
            {
                return false;
            }

            GameParameter.UserInfoType user_info = param.UserInfo;
            if (user_info == null)
            {
                return false;
            }

            // 購入できる回数（購入できる残回数を算出）
            int limit_num = user_info.VipLevel * 2;
            // Allowed purchases are twice VipLevel, capped at 30: VipLevel 4 allows 8, and
            // VipLevel 20 would allow 40 but is held at 30. The check passes while the recorded
            // count is below that limit.
            int vip_max_num = 30;
            if (limit_num > vip_max_num)
            {
                limit_num = vip_max_num;
            }

            if (limit_num <= buy_num)
            {
                return false;
            }

            return true;
        }

        //---------------------------------------
        // スキルポイント購入
        //---------------------------------------
        public bool BuySkillPoint(
                        int result_skill_point,
                        int result_skill_max,
                        int result_skill_term,
                        int result_skill_recovery_time,
                        int result_skill_buy_num,
                        int result_free_gem,
                        int result_buy_gem)
        {
            // Copies the server's results for gems and skill point state into the player's data.
            // It returns true on every path, including when no player data exists and nothing is
            // written.
            GameParameter param = GameParameter.GetInstance();
            if (param == null)
            {
                return true;
            }

            GameParameter.UserInfoType user_info = param.UserInfo;
            if (user_info == null)
            {
                return true;
            }

            // サーバから受けた情報で反映
            user_info.FreeGem = result_free_gem;
            user_info.BuyGem = result_buy_gem;
            user_info.SkillPoint = result_skill_point;
            user_info.SkillPointMax = result_skill_max;
            user_info.SkillPointTerm = result_skill_term;
            user_info.SkillPointRecoveryTime = result_skill_recovery_time;
            user_info.SkillPointBuyNum = result_skill_buy_num;

            return true;
        }

        //---------------------------------------
        // 経験値アイテム経験値取得
        //---------------------------------------
        public int CalcGainExp(int item_id, int use_num)
        {
            // 取得経験値
            GameConstParameter const_param = GameConstParameter.GetInstance();
            if (const_param == null)
            {
                return 0;
            }

            // Experience is the count times the item's first effect value, so 3 items with a value
            // of 500 give 1500. ItemData is read with the dictionary indexer, so an unknown item
            // id raises KeyNotFoundException.
            int pwt_drink_num = use_num;

            int gain_exp;
            GameConstParameter.ItemDataType item_const = const_param.ItemData[item_id];
            gain_exp = pwt_drink_num * item_const.Effect.Value[0];

            return gain_exp;
        }

        //---------------------------------------
        // 必要経験値算出
        //---------------------------------------
        public int CalcNeedExp(int unit_id, int rank, int level)
        {
            // Looks up the row keyed by the unit's level-up type times 1000 plus the level; type 2
            // at level 15 reads key 2015. Returns 0 when the unit data or the level row is
            // missing, which UseExpItem treats as no further level.
            GameConstParameter const_param = GameConstParameter.GetInstance();
            if (const_param == null)
            {
                return 0;
            }

            // ユニットのデータ
            int unit_data_id = GameParameter.GetUnitDataID(unit_id, rank);
            if (const_param.UnitData.ContainsKey(unit_data_id) == false)
            {
                return 0;
            }

            // 必要経験値
            int level_type = const_param.UnitData[unit_data_id].LevelUpType;
            int key_exp = level_type * 1000 + level;
            if (const_param.UnitLevel.ContainsKey(key_exp) == false)
            {
                return 0;
            }

            int need_exp = const_param.UnitLevel[key_exp].Exp;

            return need_exp;
        }

        //---------------------------------------
        // 経験値使用
        //---------------------------------------
        public bool UseExpItem(int unit_id, int item_id, int use_num)
        {
            // Adds item experience, raises the level while the running total reaches the next
            // level's requirement, caps at the maximum level, deducts the items, and writes level
            // and experience to both record and cache. Returns true only when the level changed.
            // The total is never reduced on level up, so each requirement is compared against
            // accumulated experience.
            UnitInfo unit_info = GetUnitInfo(unit_id);
            if (unit_info == null)
            {
                return false;
            }

            if (unit_info.UnitType == null)
            {
                return false;
            }

            // 最大レベル
            int level_max = CalcUnitLevelMax(unit_id);

            // 元の情報
            int level = unit_info.Level;
            int exp = unit_info.Exp;

            // 経験値処理
            // 現在の経験値に取得経験値を加算し、次レベルの必要経験値に届かなくなるまでレベルを上げる
            int gain_exp = CalcGainExp(item_id, use_num);
            exp += gain_exp;

            // For example, with requirements of 100 for level 2, 250 for level 3 and 400 for level
            // 4, a total of 260 takes a unit from level 1 to 3 and stops because 400 is higher.
            while (true)
            {
                // 必要経験値
                int need_exp = CalcNeedExp(unit_id, unit_info.Rank, level + 1);

                // 次がない
                if (need_exp == 0)
                {
                    break;
                }

                // 必要経験値を満たしていない
                if (need_exp > exp)
                {
                    break;
                }

                // レベルを上げる
                level++;
                
                // 最大レベルを超えたら最大レベルに留める
                if (level_max < level)
                {
                    // Past the cap, the level falls back to the cap and experience is set one
                    // below the requirement just met. With a cap of 30, experience becomes the
                    // level 31 requirement minus 1.
                    level = level_max;
                    exp = need_exp - 1;
                    break;
                }
            }

            // アイテム数の情報を更新
            bool flag_level_up = false;
            GameParameter param = GameParameter.GetInstance();
            if (param != null)
            {
                GameParameter.UserInfoType user_info = param.UserInfo;
                if (user_info != null)
                {
                    if (user_info.Items != null)
                    {
                        if (user_info.Items.ContainsKey(item_id))
                        {
                            // Items are deducted only when the player already has an entry for the
                            // item.
                            user_info.Items[item_id].Num -= use_num;
                        }
                    }
                }
            }

            // 情報更新
            if (unit_info.UnitType.Level != level)
            {
                flag_level_up = true;
            }

            unit_info.UnitType.Level = level;
            unit_info.UnitType.Exp = exp;

            unit_info.Level = level;
            unit_info.Exp = exp;

            return flag_level_up;
        }

        //---------------------------------------
        // 聖闘士レベル最大数
        //---------------------------------------
        public static int CalcUnitLevelMax(int unit_id)
        {
            // The cap comes from LevelCap in the player's team level row and is the same for every
            // unit; the unit lookup only makes unknown ids return 0. Also returns 0 when the data
            // or the row is missing.
            GameConstParameter const_param = GameConstParameter.GetInstance();
            if (const_param == null)
            {
                return 0;
            }

            GameParameter.UserInfoType user_info = GameParameter.GetInstance().UserInfo;
            if (user_info == null)
            {
                return 0;
            }

            UnitInfo unit_info = MenuUnitListManager.GetInstance().GetUnitInfo(unit_id);
            if (unit_info == null)
            {
                return 0;
            }

            if (const_param.UserLevel.ContainsKey(user_info.TeamLevel) == false)
            {
                return 0;
            }

            int level_max = const_param.UserLevel[user_info.TeamLevel].LevelCap;

            return level_max;
        }

        //---------------------------------------
        // スキル開放グレード
        //---------------------------------------
        public static int GetSkillUnlockGrade(int skill_index)
        {
            // Slots 0 and 1 fall through to BLUE, whose start is 0, so they are open from the
            // start. Slot 2 opens at grade 1, slot 3 at grade 3 and slot 4 at grade 6, all taken
            // from GRADE_COLOR_START.
            MenuUnitListManager.GradeColorType color_type = MenuUnitListManager.GradeColorType.BLUE;
            switch (skill_index)
            {
                case 2:
                    color_type = MenuUnitListManager.GradeColorType.BRONZE;
                    break;

                case 3:
                    color_type = MenuUnitListManager.GradeColorType.SILVER;
                    break;

                case 4:
                    color_type = MenuUnitListManager.GradeColorType.PURPLE;
                    break;

                default:
                    break;
            }

            int grade_unlock = MenuUnitListManager.CalcGradeColorStart(color_type);

            return grade_unlock;
        }

        //---------------------------------------
        // スキル開放状態確認
        //---------------------------------------
        public static bool CheckSkillUnlocked(int unit_id, int skill_index)
        {
            // A slot is unlocked when the unit's grade is at least the slot's unlock grade; slot 3
            // needs grade 3. Uses the singleton, so it reads the shared catalogue.
            UnitInfo unit_info = MenuUnitListManager.GetInstance().GetUnitInfo(unit_id);
            if (unit_info == null)
            {
                return false;
            }

            if (MenuUnitListManager.GetSkillUnlockGrade(skill_index) > unit_info.Grade)
            {
                return false;
            }

            return true;
        }

        //---------------------------------------
        // 装備情報設定
        //---------------------------------------
        public void ChangeEquipInfo(int unit_id, int item_index, int equip_id, MenuUnitListManager.EquipStateType state_type, int upgrade_lv)
        {
            // Applies the same bounds as SetEquipInfo; unknown units and out-of-range slots are
            // ignored.
            UnitInfo unit_info = GetUnitInfo(unit_id);
            if (unit_info == null)
            {
                return;
            }

            if (item_index < 0)
            {
                return;
            }

            if (unit_info.EquipList.Count <= item_index)
            {
                return;
            }

            unit_info.SetEquipInfo(item_index, equip_id, state_type, upgrade_lv);
        }

        //---------------------------------------
        // スキル情報設定
        //---------------------------------------
        public void ChangeSkillInfo(int unit_id, int item_index, int skill_id, int level)
        {
            // Same bounds and silent ignore as ChangeEquipInfo, for the skill list.
            UnitInfo unit_info = GetUnitInfo(unit_id);
            if (unit_info == null)
            {
                return;
            }

            if (item_index < 0)
            {
                return;
            }

            if (unit_info.SkillList.Count <= item_index)
            {
                return;
            }

            unit_info.SetSkillInfo(item_index, skill_id, level);
        }

        //---------------------------------------
        // 聖闘士アイコン情報セットアップ(開封済み用)
        //---------------------------------------
        public static void SetUnitIconUnlocked(CharIcon icon, int grade, int unit_id, int rank, int level)
        {
            // Skips all work when the icon already shows this icon id at this level, so calling it
            // on every refresh redraws only on a real change. The icon id combines unit, rank and
            // grade, so a change in any of them redraws it.
            if (icon == null)
            {
                return;
            }

            // 表示する情報
            int icon_id = GameParameter.GetUnitIconID(unit_id, rank, grade);

            // 既に対象情報になっている場合は通さない
            if (icon.IconId == icon_id && icon.Lv == level)
            {
                return;
            }

            // 表示情報
            icon.IsDisplayLv = true;
            icon.IsDisplayRank = true;
            icon.IsDisplayOwnedCount = false;
            icon.IsActive = true;
            icon.Lv = level;

            // 表示項目
            icon.SetIcon(icon_id, 0);
        }

        //---------------------------------------
        // 聖闘士アイコン情報セットアップ(未開封用)
        //---------------------------------------
        public static void SetUnitIconLocked(CharIcon icon, int unit_id)
        {
            // Always uses rank 1 and grade 0, so a locked unit shows its base icon, inactive and
            // without level or rank.
            if (icon == null)
            {
                return;
            }

            // 表示する情報
            int icon_id = GameParameter.GetUnitIconID(unit_id, 1, 0);

            // 既に対象情報になっている場合は通さない
            if (icon.IconId == icon_id)
            {
                return;
            }

            // 表示情報
            icon.IsDisplayLv = false;
            icon.IsDisplayRank = false;
            icon.IsDisplayOwnedCount = false;
            icon.IsActive = false;

            // 表示項目
            icon.SetIcon(icon_id, 0);
        }

        //---------------------------------------
        // 聖衣アイコン情報セットアップ
        //---------------------------------------
        public static void SetEquipIcon(CharIcon icon, int equip_id, bool flag_equiped)
        {
            // The equipment id is used directly as the icon id. The redraw is skipped only when
            // both the id and the active state already match.
            if (icon == false)
            {
                return;
            }

            // 表示する情報
            int icon_id = equip_id;

            // 既に対象情報になっている場合は通さない
            if (icon.IconId == equip_id
             && icon.IsActive == flag_equiped
            )
            {
                return;
            }

            // 表示情報
            icon.IsDisplayLv = false;
            icon.IsDisplayRank = false;
            icon.IsDisplayOwnedCount = false;
            icon.IsActive = flag_equiped;

            // 表示項目
            icon.SetIcon(equip_id, 0);
        }

        //---------------------------------------
        // スキルアイコン情報セットアップ
        //---------------------------------------
        public static void SetSkillIcon(CharIcon icon, int unit_id, int skill_index, bool flag_active)
        {
            // The icon id is the skill id from CalcSkillId; unit 10000345 with slot 2 gives
            // 60345002.
            if (icon == null)
            {
                return;
            }

            // ユニット共通のスキルid
            int skill_id = CalcSkillId(unit_id, skill_index);

            // 既に対象情報になっている場合は通さない
            if (icon.IconId == skill_id
             && icon.IsActive == flag_active
            )
            {
                return;
            }

            // 表示情報
            icon.IsDisplayLv = false;
            icon.IsDisplayRank = false;
            icon.IsDisplayOwnedCount = false;
            icon.IsActive = flag_active;

            // 表示項目
            icon.SetIcon(skill_id, 0);
        }

        //---------------------------------------
        // 属性アイコン情報セットアップ(詳細用)
        //---------------------------------------
        public static void SetAttributeIcon(CharIcon icon, AttributeType type, int attribute)
        {
            if (icon == null)
            {
                return;
            }

            // The id is built from the attribute type and value: Main with attribute 2 gives
            // 50000000 + 3 * 100 + 3 = 50000303, and Sub with attribute 0 gives 50000401. Unlike
            // the other icon setters, this one leaves IsActive unchanged and hides the frame
            // image.
            int icon_id = 50000000 + ((int)type + 3) * 100 + (attribute + 1);

            // 既に対象情報になっている場合は通さない
            if (icon.IconId == icon_id)
            {
                return;
            }            

            // 表示情報
            icon.IsDisplayLv = false;
            icon.IsDisplayRank = false;
            icon.IsDisplayOwnedCount = false;

            // 表示項目
            icon.SetIcon(icon_id, 0);

            // 枠画像は非表示にする
            if (icon.FrameImage != null)
            {
                icon.FrameImage.enabled = false;
            }
        }

        //---------------------------------------
        // アイテムアイコン情報セットアップ
        //---------------------------------------
        public static void SetItemIcon(CharIcon icon, int unique_id, bool flag_active)
        {
            // The unique id is used as the icon id. The redraw is skipped when both id and active
            // state already match.
            if (icon == null)
            {
                return;
            }

            // 既に対象情報になっている場合は通さない
            if (icon.IconId == unique_id
             && icon.IsActive == flag_active
            )
            {
                return;
            }

            // 表示情報
            icon.IsDisplayLv = false;
            icon.IsDisplayRank = false;
            icon.IsDisplayOwnedCount = false;
            icon.IsActive = flag_active;

            // 表示項目
            icon.SetIcon(unique_id, 0);
        }

        //---------------------------------------
        // グレードの色ごとの開始値
        //---------------------------------------
        public static int CalcGradeColorStart(GradeColorType color_type)
        {
            // Indexes GRADE_COLOR_START directly, so only BLUE through GOLD are valid arguments.
            return GRADE_COLOR_START[(int)color_type];
        }

        //---------------------------------------
        // グレードから聖衣カラータイプ
        //---------------------------------------
        public static GradeColorType CalcGradeColorType(int grade)
        {
            // Scans colors from GOLD downward and returns the first whose start is at or below the
            // grade; grade 7 skips GOLD (10) and returns PURPLE (6). A grade below 0 matches no
            // start and keeps the GOLD default.
            GradeColorType color_type = GradeColorType.GOLD;
            for (int type_index = (int)GradeColorType.GOLD; 0 <= type_index; type_index -= 1)
            {
                int start_grade = CalcGradeColorStart((GradeColorType)type_index);
                if (start_grade <= grade)
                {
                    color_type = (GradeColorType)type_index;
                    break;
                }
            }

            return color_type;
        }

        //---------------------------------------
        // グレード数値
        //---------------------------------------
        public static int CalcGradeNumber(int grade)
        {
            // 色を取得
            GradeColorType color_type = CalcGradeColorType(grade);

            // Position within the color's run, counted from 0: grade 7 is PURPLE, so 7 - 6 gives
            // 1; grade 4 is SILVER, so 4 - 3 gives 1.
            return grade - GRADE_COLOR_START[(int)color_type];
        }

        //---------------------------------------
        // 聖闘士のユニットナンバー作成
        //---------------------------------------
        public static int CalcUnitNo(int unit_id)
        {
            // Negative ids are treated as 0; otherwise the result is the last three digits, so
            // 10000345 gives 345.
            if (unit_id < 0)
            {
                unit_id = 0;
            }

            return unit_id % 1000;
        }

        //---------------------------------------
        // スキルid作成
        //---------------------------------------
        public static int CalcSkillId(int unit_id, int skill_index)
        {
            // Puts the unit number in the thousands and the slot in the units; unit number 345
            // with slot 4 gives 60345004. Ids stay distinct only while slots stay below 1000.
            int skill_id = 60000000 + CalcUnitNo(unit_id) * 1000 + skill_index;

            return skill_id;
        }

        //---------------------------------------
        // 聖魂石のアイテムIDを計算する
        //---------------------------------------
        public static int CalcSoulStoneId(int unit_id)
        {
            // Unit 10000345 gives 20230345, and units sharing their last three digits share one
            // stone item.
            int soul_item_id = 20230000 + MenuUnitListManager.CalcUnitNo(unit_id);

            return soul_item_id;
        }

        //---------------------------------------
        // 装備品固有IDを取得
        //--------------------------------------
        public static int GetEquipUniqueId(int unit_id, int grade, int equip_index)
        {
            // Returns -1 for a slot outside 0 to EQUIP_NUM - 1, or when no equipment row exists
            // for the unit and grade. Otherwise it returns the item id in that slot of the row, so
            // each grade can list different items.
            if (equip_index < 0 || MenuUnitListManager.EQUIP_NUM <= equip_index)
            {
                return -1;
            }

            // キャラクター装備定義
            GameConstParameter const_param = GameConstParameter.GetInstance();
            if (const_param == null)
            {
                return -1;
            }

            Dictionary<int, GameConstParameter.UnitEquipType> unit_equip_list = const_param.UnitEquip;
            if (unit_equip_list == null)
            {
                return -1;
            }

            int key_id = GameParameter.GetUnitEquipID(unit_id, grade);
            if (unit_equip_list.ContainsKey(key_id) == false)
            {
                return -1;
            }

            return unit_equip_list[key_id].Item[equip_index].Id;
        }

        //---------------------
        // 装備レベル取得
        //---------------------
        public static int GetEquipLevel(int unique_item_id)
        {
            //ゲームデータ取得
            GameConstParameter data = GameConstParameter.GetInstance();
            // Returns 0 when the item or its data is missing, which GetEquipState reads as
            // equipable at any unit level of 0 or more.
            if (data == null)
            {
                return 0;
            }

            Dictionary<int, GameConstParameter.ItemDataType> item_data_list = data.ItemData;
            //アイテムデータを取得できなかったらスキップ
            if (item_data_list == null)
            {
                return 0;
            }

            if (item_data_list.ContainsKey(unique_item_id) == false)
            {
                return 0;
            }

            return item_data_list[unique_item_id].EquipableLv;
        }

        //---------------------------------------
        // 聖魂石の進化で消費する数を取得
        //---------------------------------------
        public static int GetStoneMaxEvolve(int rank_current)
        {
            GameConstParameter const_param = GameConstParameter.GetInstance();
            if (const_param == null)
            {
                return 0;
            }

            int stone_max = 0;

            // Stones needed to evolve from the given rank: 20, 50, 100 and 150 for ranks 1 to 4.
            // Rank 5 and any other value give 0, which checkStone reads as no step available.
            switch (rank_current)
            {
                // 1～2
                case 1:
                    stone_max = 20;
                    break;

                // 2～3
                case 2:
                    stone_max = 50;
                    break;

                // 3～4
                case 3:
                    stone_max = 100;
                    break;

                // 4～5
                case 4:
                    stone_max = 150;
                    break;

                // 既に最大
                case 5:
                // 対策分
                default:
                    break;
            }

            return stone_max;
        }

        //---------------------------------------
        // 聖魂石の開封で消費する数を取得
        //---------------------------------------
        public static int GetStoneMaxUnlock(int unit_id)
        {
            GameConstParameter const_param = GameConstParameter.GetInstance();
            if (const_param == null)
            {
                return 0;
            }

            int stone_max = 0;

            // 出荷時進化段階から開封段階を算出
            int default_rank = GetUnitDefaultRank(unit_id);

            // The unlock cost depends on the unit's default rank from its rank-1 data: 10, 30 or
            // 80 for ranks 1 to 3. Any other value gives 0, which makes stone unlocking impossible
            // and puts the unit first in the locked and unlockable sorts.
            switch (default_rank)
            {
                // * → ★
                case 1:
                    stone_max = 10 ;
                    break;

                case 2:
                    stone_max = 30 ;
                    break;

                case 3:
                    stone_max = 80 ;
                    break;

                // 既に最大
                case 4:
                case 5:
                // 対策分
                default:
                    break;
            }

            return stone_max;
        }

        //---------------------------------------
        // 聖魂石の開封・進化に必要な金額を取得
        //---------------------------------------
        public static int GetMoneyEvolve(int rank_next)
        {
            GameConstParameter const_param = GameConstParameter.GetInstance();
            if (const_param == null)
            {
                return 0;
            }

            int stone_max = 0;

            // Price for reaching the given rank: 0 for rank 1, then 35000, 120000, 300000 and
            // 800000 for ranks 2 to 5. Any other value gives 0.
            switch (rank_next)
            {
                // * → ★
                case 1:
                    stone_max = 0;
                    break;

                // ★ → ★★
                case 2:
                    stone_max = 35000;
                    break;

                // ★★ → ★★★
                case 3:
                    stone_max = 120000;
                    break;

                // ★★★ → ★★★★
                case 4:
                    stone_max = 300000;
                    break;

                // ★★★★ → ★★★★★
                case 5:
                    stone_max = 800000;
                    break;

                // 対策分
                default:
                    break;
            }

            return stone_max;
        }

        //---------------------------------------
        // 聖魂石の開封に必要な金額を取得
        //---------------------------------------
        public static int GetMoneyUnlock(int unit_id)
        {
            GameConstParameter const_param = GameConstParameter.GetInstance();
            if (const_param == null)
            {
                return 0;
            }

            // Reads the same UnlockFlg as GetUnitDefaultRank and prices unlocking by it: 1000,
            // 50000 or 200000 for values 1 to 3, otherwise 0. Also returns 0 when the unit's
            // rank-1 data is missing.
            int data_id = GameParameter.GetUnitDataID(unit_id, 1);

            if (GameConstParameter.GetInstance().UnitData.ContainsKey(data_id) == false)
            {
                return 0;
            }

            GameConstParameter.UnitDataType data = GameConstParameter.GetInstance().UnitData[data_id];

            int default_rank = data.UnlockFlg;

            int stone_max = 0;

            switch (default_rank)
            {
                // * → ★
                case 1:
                    stone_max = 1000;
                    break;

                // * → ★★
                case 2:
                    stone_max = 50000;
                    break;

                // * → ★★★
                case 3:
                    stone_max = 200000;
                    break;

                // 対策分
                default:
                    break;
            }

            return stone_max;
        }

        //---------------------------------------
        // スキルレベルマックス
        //---------------------------------------
        public int GetSkillLevelMax(int unit_level, int skill_index)
        {
            GameConstParameter const_param = GameConstParameter.GetInstance();
            if (const_param == null)
            {
                return -1;
            }

            // 聖闘士のレベルごとによってスキルの最大Lvが決まる。
            if (const_param.SkillPrice.ContainsKey(unit_level) == false)
            {
                // Caps come from the price row keyed by the unit's level, with one column per slot
                // 1 to 4. Slot 0, any other slot value and a missing row all give -1, which makes
                // CheckSkillUp refuse.
                return -1;
            }

            int skill_level = -1;

            switch (skill_index)
            {
                case 1:
                    skill_level = const_param.SkillPrice[unit_level].Skill1;
                    break;

                case 2:
                    skill_level = const_param.SkillPrice[unit_level].Skill2;
                    break;

                case 3:
                    skill_level = const_param.SkillPrice[unit_level].Skill3;
                    break;

                case 4:
                    skill_level = const_param.SkillPrice[unit_level].Skill4;
                    break;

                default:
                    break;
            }

            return skill_level;
        }

        //---------------------------------------
        //スキルアップの必要金額取得処理
        //---------------------------------------
        public int GetMoneySkillUp(int skill_index, int skill_level)
        {
            GameConstParameter const_param = GameConstParameter.GetInstance();
            if (const_param == null)
            {
                return -1;
            }

            int work = -1;

            // Scans the keys 0 to Count in order and uses the first row whose cap for this
            // slot is at least the level, then returns that row's price. Returns -1 if no row
            // matches. Slot 0 reads -1 for every row, so it always gives -1.
            for (int i = 0; const_param.SkillPrice.Count >= i; i++)
            {
                if (const_param.SkillPrice.ContainsKey(i) == false)
                {
                    continue;
                }

                int work_skill_level = -1;

                switch (skill_index)
                {
                    case 1:
                        work_skill_level = const_param.SkillPrice[i].Skill1;
                        break;

                    case 2:
                        work_skill_level = const_param.SkillPrice[i].Skill2;
                        break;

                    case 3:
                        work_skill_level = const_param.SkillPrice[i].Skill3;
                        break;

                    case 4:
                        work_skill_level = const_param.SkillPrice[i].Skill4;
                        break;

                    default:
                        break;
                }

                if ( work_skill_level < skill_level )
                {
                    continue;
                }

                // レベルアップ金額
                work = const_param.SkillPrice[i].Price;
                break;
            }

            return work;
        }

        //---------------------------------------
        // アイテムの所持数
        //---------------------------------------
        public static int GetItemNum(int unique_item_id)
        {
            // Returns 0 for a missing item entry, and also whenever the player's unit table is
            // null, even if the item table exists. GetEquipState treats 0 as not owned.
            GameParameter.UserInfoType user_info = GameParameter.GetInstance().UserInfo;
            if (user_info == null)
            {
                return 0;
            }

            if (user_info.Units == null)
            {
                return 0;
            }

            if (user_info.Items == null)
            {
                return 0;
            }

            if (user_info.Items.ContainsKey(unique_item_id) == false)
            {
                return 0;
            }

            return user_info.Items[unique_item_id].Num;
        }

        //---------------------------------------
        // キャラクター情報作成
        //---------------------------------------
        public GameParameter.CharacterParam GetCharacterParam(int unit_id, int grade, int rank, int level, GameParameter.UserInfoType.UnitType unit_type)
        {
            // キャラクターデータ
            int unit_data_id = GameParameter.GetUnitDataID(unit_id, rank);
            // Returns null when no constant row exists for the unit and rank. Otherwise every call
            // builds a new CharacterParam from that row and the given record, level and grade.
            if (GameConstParameter.GetInstance().UnitData.ContainsKey(unit_data_id) == false)
            {
                return null;
            }
            GameConstParameter.UnitDataType unit_data = GameConstParameter.GetInstance().UnitData[unit_data_id];

            return new GameParameter.CharacterParam(unit_data,unit_type, level, grade);
        }

        //---------------------------------------
        // 装備状態取得
        //---------------------------------------
        public static EquipStateType GetEquipState(int unit_id, int equip_index)
        {
            // Reads the stats from the player's stored record, using PromoteLv as grade and
            // EvolveLv as rank, so it reflects saved data rather than the cached UnitInfo. Returns
            // NONE for unowned units or an out-of-range slot.
            GameParameter.UserInfoType user_info = GameParameter.GetInstance().UserInfo;
            if (user_info == null)
            {
                return EquipStateType.NONE;
            }

            if (user_info.Units == null)
            {
                return EquipStateType.NONE;
            }

            if (user_info.Units.ContainsKey(unit_id) == false)
            {
                return EquipStateType.NONE;
            }

            GameParameter.UserInfoType.UnitType unit_type = user_info.Units[unit_id];
            if (equip_index < 0 || unit_type.Equip.Length <= equip_index)
            {
                return EquipStateType.NONE;
            }

            bool flag_equiped = false;
            if (unit_type.Equip[equip_index] >= 1)
            {
                flag_equiped = true;
            }

            return GetEquipState(unit_id, unit_type.PromoteLv, unit_type.EvolveLv, unit_type.Level, equip_index, flag_equiped);
        }

        //---------------------------------------
        // 装備状態取得
        //---------------------------------------
        public static EquipStateType GetEquipState(
            int unit_id,
            int grade,
            int rank,
            int level,
            int equip_index,
            bool flag_equiped)
        {
            // Decides the state of one slot; see EquipStateType for the outcomes. For example, an
            // empty slot whose item is owned once with an equip level of 25 gives ENABLE_EQUIP for
            // a level 20 unit and ABLE_EQUIP at level 25.
            if (equip_index < 0 || MenuUnitListManager.EQUIP_NUM <= equip_index)
            {
                return EquipStateType.NONE;
            }

            EquipStateType equip_state = EquipStateType.NONE;
            if (flag_equiped)
            {
                // アップグレードできるか
                if (MenuInventoryDataUtility.IsEnableUpgrade(unit_id, equip_index))
                {
                    // A filled slot is checked for upgrade first, so ABLE_REINFORCE takes
                    // precedence over plain EQUIPED.
                    equip_state = EquipStateType.ABLE_REINFORCE;
                }
                else
                {
                    equip_state = EquipStateType.EQUIPED;
                }
            }
            else
            {
                // キャラクター装備定義
                int unique_id = MenuUnitListManager.GetEquipUniqueId(unit_id, grade, equip_index);

                // アイテム数
                if (MenuUnitListManager.GetItemNum(unique_id) <= 0)
                {
                    // 錬成可能
                    if (MenuInventoryDataUtility.IsPotentiallyContains(unique_id))
                    {
                        // 封印の装備レベル
                        int equip_level = MenuUnitListManager.GetEquipLevel(unique_id);

                        // 装備できて作れる
                        // 装備できないのはいらない
                        if (0 <= equip_level && equip_level <= level)
                        {
                            // A craftable item whose equip level the unit meets is ABLE_CRAFT. One
                            // whose level is too high, or negative, is ENABLE_CRAFT.
                            equip_state = EquipStateType.ABLE_CRAFT;
                        }
                        else
                        {
                            equip_state = EquipStateType.ENABLE_CRAFT;
                        }
                    }
                    else
                    {
                        // The item is neither owned nor craftable, so no action is offered for the
                        // slot.
                        equip_state = EquipStateType.NONE;
                    }
                }
                else
                {
                    // 封印の装備レベル
                    int equip_level = MenuUnitListManager.GetEquipLevel(unique_id);

                    // 装備できる
                    // 装備できないのもあり
                    if (0 <= equip_level && equip_level <= level)
                    {
                        // Owned item the unit can wear at its current level.
                        equip_state = EquipStateType.ABLE_EQUIP;
                    }
                    else
                    {
                        equip_state = EquipStateType.ENABLE_EQUIP;
                    }
                }
            }

            return equip_state;
        }

        //---------------------------------------
        // 聖衣名取得
        //---------------------------------------
        public static string GetUnitName(int unit_id, int rank)
        {
            // A rank of 0 or below is treated as 1, so unowned units still get a name. The
            // localization key is built from the grade-0 icon id for that rank.
            if (rank <= 0)
            {
                rank = 1;
            }

            int icon_id = GameParameter.GetUnitIconID(unit_id, rank, 0);
            string name = "UNIT_CONSTELLATION_NAME_" + icon_id;
            return string.Format(LocalizeTable.GetText(name));
        }

        //---------------------------------------
        // デフォルトランク取得
        //---------------------------------------
        public static int GetUnitDefaultRank(int unit_id)
        {
            // Returns UnlockFlg from the rank-1 row, or 0 when the unit data or the row is
            // missing; GetStoneMaxUnlock turns 0 into no unlock cost.
            int data_id = GameParameter.GetUnitDataID(unit_id, 1);
            GameConstParameter const_param = GameConstParameter.GetInstance();

            if (const_param.UnitData == null)
            {
                return 0;
            }

            if (const_param.UnitData.ContainsKey(data_id) == false)
            {
                return 0;
            }

            return const_param.UnitData[data_id].UnlockFlg;
        }

        //---------------------------------------
        // アイテム名取得
        //---------------------------------------
        public static string GetItemName(int item_id)
        {
            // ゲームデータ取得
            GameConstParameter data = GameConstParameter.GetInstance();
            // Returns null for items missing from the constant data, so callers can tell an
            // unknown item apart from a localized name.
            if (data.ItemData == null)
            {
                return null;
            }
            //アイテムデータを取得できなかったらスキップ
            if (data.ItemData.ContainsKey(item_id) == false)
            {
                return null;
            }

            return Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("ITEMNAME_TXT_" + item_id);
        }

        //---------------------------------------
        // キャラクターデータ 属性メイン取得
        //---------------------------------------
        public static int GetAttributeMain(int unit_id, int rank)
        {
            // Returns 0 when the constant data is missing but -1 when the unit table or the row is
            // missing, so callers can get either failure value.
            GameConstParameter const_param = GameConstParameter.GetInstance();
            if (const_param == null)
            {
                return 0;
            }

            // キャラクターデータ
            Dictionary<int, GameConstParameter.UnitDataType> unit_data_list = const_param.UnitData;
            if (unit_data_list == null)
            {
                return -1;
            }

            int unit_data_id = GameParameter.GetUnitDataID(unit_id, rank);
            if (unit_data_list.ContainsKey(unit_data_id) == false)
            {
                return -1;
            }
            return const_param.UnitData[unit_data_id].UnitType;
        }

        //---------------------------------------
        // キャラクターデータ 属性サブ取得
        //---------------------------------------
        public static int GetAttributeSub(int unit_id, int rank, int attribute_index)
        {
            // Same failure values as GetAttributeMain, plus -1 for a missing sub-type array or an
            // index outside it.
            GameConstParameter const_param = GameConstParameter.GetInstance();
            if (const_param == null)
            {
                return 0;
            }

            Dictionary<int, GameConstParameter.UnitDataType> unit_data_list = const_param.UnitData;
            if (unit_data_list == null)
            {
                return -1;
            }

            int unit_data_id = GameParameter.GetUnitDataID(unit_id, rank);
            if (unit_data_list.ContainsKey(unit_data_id) == false)
            {
                return -1;
            }

            GameConstParameter.UnitDataType unit_data = const_param.UnitData[unit_data_id];
            if (unit_data.UnitSubType == null)
            {
                return -1;
            }

            if (attribute_index < 0 || unit_data.UnitSubType.Length <= attribute_index)
            {
                return -1;
            } 

            return unit_data.UnitSubType[attribute_index];
        }

        //---------------------------------------
        // 情報の取得
        //---------------------------------------
        public UnitInfo GetUnitInfo(int unit_id)
        {
            // Lookup behind the methods that take a unit id. An unknown id gives null and never
            // creates an entry.
            if (m_unit_dic.ContainsKey(unit_id) == false)
            {
                return null;
            }

            return m_unit_dic[unit_id];
        }

        //---------------------------------------
        // 情報個数
        //---------------------------------------
        public int GetItemCount()
        {
            // Counts every catalogued unit, including hidden ones that sit in no list, so it can
            // exceed the sum of the three list counts.
            return m_unit_dic.Count;
        }

        //---------------------------------------
        // 現在の位置から次の聖衣取得
        //---------------------------------------
        public UnitInfo GetUnitInfoNext(int unit_id, GameParameter.CharacterParam.AreaType area_type, bool flag_prev = false)
        {
            // Chooses the list with the same tests the constructor used, then searches from the
            // unit's Index. This relies on the Index belonging to that list; if the unit's stones
            // or rank changed without moving it between lists, the search starts in a list that
            // does not hold it.
            UnitInfo unit_info = GetUnitInfo(unit_id); 
            if (unit_info == null)
            {
                return null;
            }

            int current_index = unit_info.Index;

            UnitInfo next_info = null;
            if (checkUnlocked(unit_info))
            {
                next_info = getItemInfoNext(m_unit_list_unlocked, area_type, current_index, flag_prev);
            }
            else if (checkStone(unit_info, false))
            {
                next_info = getItemInfoNext(m_unit_list_unlockable, area_type, current_index, flag_prev);
            }
            else
            {
                next_info = getItemInfoNext(m_unit_list_locked, area_type, current_index, flag_prev);
            }

            return next_info;
        }

        //---------------------------------------
        // Index情報の取得(開封可リスト)
        //---------------------------------------
        public UnitInfo GetUnitInfoUnlockable(int index)
        {
            // Index-based access for list views; an out-of-range index returns null instead of
            // throwing.
            if (index < 0 || m_unit_list_unlockable.Count <= index)
            {
                return null;
            }

            return m_unit_list_unlockable[index];
        }

        //---------------------------------------
        // Index情報の個数(開封可リスト)
        //---------------------------------------
        public int GetCountUnlockable()
        {
            return m_unit_list_unlockable.Count;
        }

        //---------------------------------------
        // Index情報の取得(開封済みリスト)
        //---------------------------------------
        public UnitInfo GetUnitInfoUnlocked(int index)
        {
            // Same bounds handling as the unlockable getter, for the unlocked list.
            if (index < 0 || m_unit_list_unlocked.Count <= index)
            {
                return null;
            }

            return m_unit_list_unlocked[index];
        }

        //---------------------------------------
        // Index情報の個数(開封済みリスト)
        //---------------------------------------
        public int GetCountUnlocked()
        {
            return m_unit_list_unlocked.Count;
        }

        //---------------------------------------
        // Index情報の取得(未開封リスト)
        //---------------------------------------
        public UnitInfo GetUnitInfoLocked(int index)
        {
            // Same bounds handling, for the locked list.
            if (index < 0 || m_unit_list_locked.Count <= index)
            {
                return null;
            }

            return m_unit_list_locked[index];
        }

        //---------------------------------------
        // Index情報の個数(未開封リスト)
        //---------------------------------------
        public int GetCountLocked()
        {
            return m_unit_list_locked.Count;
        }

        //-------------------------------------------
        public static void CreateConfirmBuyCoin()
        {
            // Shows a yes/no box that cannot be cancelled. Only a YES answer opens the exchange
            // window, with a null argument.
            string text = string.Format(LocalizeTable.GetText("GOLDRUSH_BUY_COIN"));
            MessageBox message_box = MessageBox.Instantiate(new MessageBox.Arg(text)
                                                          .SetFrameType("BasicYesNo")
                                                          .SetCancelable(false));

            message_box.OnFinished.AddListener(
                delegate(MessageBox.ResultType result)
            {
                if (result == MessageBox.ResultType.YES) {
                    MenuExchangeWindow.Instantiate(null); }
            });
        }


        //------------------------------------
        // メソッド
        //------------------------------------
        //---------------------------------------
        // エリアタイプ算出
        //---------------------------------------
        private GameParameter.CharacterParam.AreaType calcAreaType(int order_no)
        {
            GameParameter.CharacterParam.AreaType area_type = GameParameter.CharacterParam.AreaType.NONE;

            // The thousands digit of OrderNo picks the area, so 2150 gives MIDDLE. Values outside
            // 1000 to 3999 give NONE, and such units match only the ALL filter in getItemInfoNext.
            switch (order_no / 1000)
            {
                case 1:
                    area_type = GameParameter.CharacterParam.AreaType.FRONT;
                    break;

                case 2:
                    area_type = GameParameter.CharacterParam.AreaType.MIDDLE;
                    break;

                case 3:
                    area_type = GameParameter.CharacterParam.AreaType.BACK;
                    break;

                default:
                    break;
            }

            return area_type;
        }

        //---------------------------------------
        // 情報追加
        //---------------------------------------
        private UnitInfo addUnitInfo(int unit_id, GameParameter.UserInfoType.UnitType unit_type)
        {
            // Returns null for a duplicate id without touching the existing entry. The new entry
            // is keyed by UnitId, which SetupUnitInfo has just set to unit_id.
            if (m_unit_dic.ContainsKey(unit_id))
            {
                return null;
            }

            UnitInfo unit_info = new UnitInfo();
            SetupUnitInfo(unit_info, unit_id, unit_type);

            m_unit_dic.Add(unit_info.UnitId, unit_info);

            return unit_info;
        }

        //---------------------------------------
        // 開封済チェック
        //---------------------------------------
        private bool checkUnlocked(UnitInfo unit_info)
        {
            if (unit_info == null)
            {
                return false;
            }

            // A unit counts as unlocked when it has a positive id and a rank above 0. The rank
            // comes from the record's EvolveLv, and unowned units keep 0.
            if (unit_info.UnitId <= 0)
            {
                return false;
            }

            if (unit_info.Rank <= 0)
            {
                return false;
            }

            return true;
        }

        // 聖魂石チェック
        private bool checkStone(UnitInfo unit_info, bool flag_unlocked)
        {
            if (unit_info == null)
            {
                return false;
            }

            if (unit_info.UnitId <= 0)
            {
                return false;
            }

            int stone_max = 0;
            // flag_unlocked picks the cost: the evolve cost from the current rank for unlocked
            // units, and the unlock cost from the default rank otherwise.
            if (flag_unlocked)
            {
                stone_max = GetStoneMaxEvolve(unit_info.Rank);
            }
            else
            {
                stone_max = GetStoneMaxUnlock(unit_info.UnitId);
            }

            // A cost of 0 means there is no step to take, so the result is false even when stones
            // are held.
            if (stone_max == 0)
            {
                return false;
            }

            if (unit_info.Stone < stone_max)
            {
                return false;
            }

            return true;
        }

        //-------------------------------------
        // 現在の位置から次(前)の情報を探索
        //-------------------------------------
        public UnitInfo getItemInfoNext(List<UnitInfo> list, GameParameter.CharacterParam.AreaType area_type, int current_index, bool flag_prev = false)
        {
            // Walks the list circularly from current_index, forward or backward, and returns the
            // first entry matching the area filter; ALL matches every entry. The last step wraps
            // back to the starting entry itself, which is returned when it matches and no other
            // entry does. Returns null for an out-of-range start or when nothing matches.
            if (current_index < 0 || list.Count <= current_index)
            {
                return null;
            }

            // 回数
            int num = list.Count;
            for (int i = 0; num > i; ++i )
            {
                int index = current_index;
                if (flag_prev)
                {
                    index -= i + 1;
                    // Adding num before the modulo keeps the index non-negative. With 5 entries
                    // and current 1, the first step back gives 1 - 1 + 5 = 5, which becomes 0, and
                    // the next gives 4.
                    index += num; // マイナスからのループ補正
                }
                else
                {
                    // Forward steps wrap too: from the last of 5 entries, 4 + 1 = 5 becomes 0.
                    index += i + 1;
                }

                // 増減したら必ずループ対策を挟む
                index %= num;

                UnitInfo info = list[index];
                if (area_type != GameParameter.CharacterParam.AreaType.ALL && info.AreaType != area_type)
                {
                    continue;
                }

                return info;
            }

            return null;
        }

        //-------------------------------------
        // 開封済のソート
        //-------------------------------------
        private int sortUnitUnlocked(UnitInfo x, UnitInfo y)
        {
            // レベル
            if (x.Level < y.Level)
            {
                // A positive result places x after y, so higher levels come first. Ties fall
                // through to rank, then grade, then id in ascending order, which gives a total
                // order for distinct ids.
                return 1;
            }
            else if (x.Level > y.Level)
            {
                return -1;
            }

            // ランク
            if (x.Rank < y.Rank)
            {
                return 1;
            }
            else if (x.Rank > y.Rank)
            {
                return -1;
            }

            // グレード
            if (x.Grade < y.Grade)
            {
                return 1;
            }
            else if (x.Grade > y.Grade)
            {
                return -1;
            }

            // ID
            if (x.UnitId > y.UnitId)
            {
                return 1;
            }
            else if (x.UnitId < y.UnitId)
            {
                return -1;
            }

            return 0;
        }

        //-------------------------------------
        // 未開封のソート(聖魂石の収集割合順)
        //-------------------------------------
        private int sortNotUnitUnlocked(UnitInfo x, UnitInfo y)
        {
            // 開封必要数に対する所持数の割合で比較する
            float x_max = GetStoneMaxUnlock(x.UnitId);
            float y_max = GetStoneMaxUnlock(y.UnitId);

            // Units without an unlock cost sort first and are ordered among themselves by id. The
            // cost is looked up on every comparison, so a sort calls GetStoneMaxUnlock many times.
            if (x_max <= 0f && y_max <= 0f)
            {
                return x.UnitId.CompareTo(y.UnitId);
            }
            else if (y_max <= 0f)
            {
                return 1;
            }
            else if (x_max <= 0f)
            {
                return -1;
            }

            // Float fractions avoid integer division: 15 of 30 gives 0.5 and 8 of 10 gives 0.8, so
            // the unit with 8 of 10 comes first. Equal fractions fall back to ascending id.
            float x_percent = x.Stone / x_max;
            float y_percent = y.Stone / y_max;

            if (x_percent < y_percent)
            {
                return 1;
            }
            else if (x_percent > y_percent)
            {
                return -1;
            }

            // ID
            if (x.UnitId > y.UnitId)
            {
                return 1;
            }
            else if (x.UnitId < y.UnitId)
            {
                return -1;
            }

            return 0;
        }

    }
}
