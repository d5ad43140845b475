/*
 * Shows a unit's icon, name, level, experience gauge and attribute, along with a row of exp items
 * that can be spent on it. Start sets up the gauge, fills in the unit display and collects the ids
 * of items whose effect id is 1. Update adds one MenuUnitExpItem per frame for those ids. It also
 * gathers and clears each item's FlagUseItem; when any was raised, it refreshes the display, plays
 * the level-up sound and animation if the level rose, and shows the gauge effect. Finally it calls
 * UseItem on every row, which sends any uses that were queued before the button was released.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Battle.Hud;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Json;


namespace Dalmeria.Arrow.Menu.Unit
{
    //**********************************************************************
    /// <summary>
    /// 経験値メニュー
    /// </summary>
    //**********************************************************************
    public class MenuUnitExp : MonoBehaviour
    {
        //**********************************************************************
        // 定数
        //**********************************************************************
        #region Constants

        // パス
        private const string PREFAB_PATH = "Menu/Unit/Prefabs/MenuUnitExp";
        // パス(ゲージアップエフェクト)
        private const string PREFAB_PATH_ICON_UP_EFFECT = "Menu/Common/Prefabs/CMN_GaugeUPEffect";

        #endregion Constants


        //**********************************************************************
        // パブリック メンバ変数(インスペクタから設定すること)
        //**********************************************************************
        #region Public Member Variables

        // メインパネル
        public GameObject m_panel_main;
        // キャラアイコンWidget
        public CharIcon m_chara_icon;
        // ユニット名Widget
        public Text m_text_name;
        // レベルWidget
        public Text m_text_level;
        // 経験値Widget
        public Text m_text_exp;
        // 経験値ゲージ
        public GameObject m_exp_gauge;

        // 属性アイコンWidget
        public CharIcon m_chara_icon_attribute;

        // キャラステータス                                          
        public Battle.Hud.CharaStateGauge m_gauge;

        //レベルアップ
        public GameObject m_level_up;
        #endregion Public Member Variables


        //**********************************************************************
        // 引数
        //**********************************************************************
        #region Argument

        [System.Serializable]
        public class Arg
        {
            // 親(nullの場合、nullを設定した状態で生成する)
            [SerializeField]
            private RectTransform m_parent;
            /// <summary>
            /// The setters are private, so after construction the values change only through
            /// SetParent and SetUnitId.
            /// </summary>
            public RectTransform Parent { get { return m_parent; } private set { m_parent = value; } }
            // ユニットID
            [SerializeField]
            private int m_unit_id;
            public int UnitId { get { return m_unit_id; } private set { m_unit_id = value; } }

            // コンストラクタ
            public Arg(RectTransform parent, int unit_id)
            {
                Parent = parent;
                UnitId = unit_id;
            }

            // 親を設定する
            public Arg SetParent(RectTransform parent)
            {
                // Returns the same Arg so calls can be chained.
                Parent = parent;
                return this;
            }

            // ユニットIDを設定する
            public void SetUnitId(int unit_id)
            {
                UnitId = unit_id;
            }
        }

        #endregion Argument

        //**********************************************************************
        // インスタンス化処理
        //**********************************************************************
        #region Instantiate

        public static MenuUnitExp Instantiate(Arg arg)
        {
            // プレハブを読み込み、インスタンスを生成
            var go = (GameObject)GameObject.Instantiate(Resources.Load(PREFAB_PATH));
            // スクリプトを取得
            var instance = go.GetComponent<MenuUnitExp>();
            // setArg runs before Unity calls Start, which reads m_arg.UnitId.
            instance.setArg(arg);
            return instance;
        }

        #endregion Instantiate

        //**********************************************************************
        // プライベート メンバ変数
        //**********************************************************************
        #region Private Member Variables

        // 引数
        Arg m_arg;

        // 使用中コマンド
        private bool m_flag_use_item = false;
        /// <summary>
        /// Raised in Update after item activity has been handled, and readable by other code;
        /// nothing in this class clears it.
        /// </summary>
        public bool FlagUseItem { get { return m_flag_use_item; } set { m_flag_use_item = value; } }

        // エフェクトオブジェクト
        private GameObject m_effect_up;

        // 経験値アイテムID
        private List<int> m_exp_item_list = new List<int>();

        // 現在レベル(レベルアップ判定に使用)
        private int m_level_current = 0;

        // リスト
        List<MenuUnitExpItem> m_exp_list = new List<MenuUnitExpItem>();
        #endregion Private Member Variables



        //**********************************************************************
        // Mono.Behaviourメソッド
        //**********************************************************************
        #region MonoBehaviour Methods

        void Awake()
        {
        }

        void Start()
        {
            // The gauge works on a 0 to 1 scale, matching the rate_exp that setUnitInfo writes.
            m_gauge.MaxValue = 1.0f;
            m_gauge.Value = 0.0f;
            m_gauge.AddActSmooth = true;
            m_gauge.DecActSmooth = false;
            setUnitInfo(m_arg.UnitId);
            // Runs after setUnitInfo and before the first Update, so updateList already sees the
            // full id list.
            setItemInfo();
        }

        void Update()
        {
            bool flag_level_up = false;
            // Each item's flag is read and cleared here, so activity from any number of items is
            // handled once per frame.
            for (int i = 0; m_exp_list.Count > i; ++i)
            {
                if (m_exp_list[i] == null)
                {
                    continue;
                }

                if (!m_exp_list[i].FlagUseItem)
                {
                    continue;
                }

                flag_level_up = true;
                m_exp_list[i].FlagUseItem = false;
            }
            if (flag_level_up)
            {
                var unit_info = MenuUnitListManager.GetInstance().GetUnitInfo(m_arg.UnitId);
                if (unit_info != null)
                {
                    // m_level_current holds the level shown at the last refresh. For example, if 5
                    // was shown and the unit is now at 6, the sound and animation play.
                    if (m_level_current < unit_info.Level)
                    {
                        Dalmeria.Arrow.Utility.Audio.AudioManager.PlaySECommon("MENU_SAINT_LEVEL_UP", 0.0f);

                        if (m_level_up)
                        {
                            // Turning the object off and then on restarts whatever plays when it
                            // is enabled. Moving it to the last sibling draws it above the other
                            // children.
                            m_level_up.SetActive(false);
                            m_level_up.SetActive(true);
                            m_level_up.GetComponent<Transform>().SetAsLastSibling();
                        }
                    }
                }

                // Refreshing also updates m_level_current, so the same level rise is not announced
                // twice.
                setUnitInfo(m_arg.UnitId);
                // Signals outward that exp was spent this frame.
                FlagUseItem = true;
            }

            if (m_effect_up != null)
            {
                // The effect shows only in frames where some item raised its flag. An item raises
                // it every frame while its button is held, so the effect stays on for the whole
                // press.
                if (m_effect_up.activeSelf != flag_level_up)
                {
                    m_effect_up.SetActive(flag_level_up);
                }
            }

            // List growth comes before UseItem, so a row added this frame is polled in the same
            // frame.
            updateList();
            updateUseItem();
        }

        #endregion MonoBehaviour Methods


        //**********************************************************************
        // パブリック メソッド
        //**********************************************************************
        #region Public Methods

        /// <summary>
        /// クラス削除
        /// </summary>
        public void Destroy()
        {
            // This resolves to the inherited static Object.Destroy rather than to this
            // parameterless method, so it does not recurse.
            Destroy(gameObject);
        }

        /// <summary>
        /// ボタンクローズ
        /// </summary>
        public void OnClickButtonClose()
        {
            // The cancel sound plays even when the menu is already hidden; the active check guards
            // only SetActive.
            Utility.Audio.AudioManager.PlaySECommon("MENU_CANCEL", 0);
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// ユニット変更
        /// </summary>
        /// <param name="unit_id"></param>
        public void ChangeUnit(int unit_id)
        {
            // Hides any running level-up animation before showing the new unit; this requires
            // m_level_up to be assigned.
            m_level_up.SetActive(false);
            setUnitInfo(unit_id);
        }
        #endregion Public Methods


        //**********************************************************************
        // プライベート メソッド
        //**********************************************************************
        #region Private Methods


        /// <summary>
        /// 引数セット
        /// </summary>
        /// <param name="arg"></param>
        private void setArg(Arg arg)
        {
            m_arg = arg;

            if (m_arg.Parent)
            {
                this.transform.SetParent(m_arg.Parent, false);
            }
        }


        /// <summary>
        /// アイテム(exp)の情報を取得
        /// </summary>
        private void setItemInfo()
        {
            // Returns with an empty id list when the item table is not loaded. Because only Start
            // calls this method, no rows are ever created in that case.
            var param = GameConstParameter.GetInstance();
            if (param.ItemData == null)
            {
                return;
            }

            foreach (var item_data in param.ItemData.Values)
            {
                // Only items whose effect id is 1 become rows, and their Id string must parse as
                // an int or int.Parse throws.
                if (item_data.Effect.Id != 1)
                {
                    continue;
                }

                // エンハンス用アイテムID
                int id = int.Parse(item_data.Id);
                // Row order follows the enumeration order of ItemData.Values. Calling this method
                // again would append duplicate ids.
                m_exp_item_list.Add(id);
            }
        }


        /// <summary>
        /// ユニット情報設定
        /// </summary>
        /// <param name="unit_id"></param>
        private void setUnitInfo(int unit_id)
        {
            // An unknown unit id leaves everything unchanged, including m_arg.UnitId.
            var unit_info = MenuUnitListManager.GetInstance().GetUnitInfo(unit_id);
            if (unit_info == null)
            {
                return;
            }
            // アイコン
            if (m_chara_icon != null)
            {
                MenuUnitListManager.SetUnitIconUnlocked(m_chara_icon, unit_info.Grade, unit_id, unit_info.Rank, unit_info.Level);
            }
            // 名前
            if (m_text_name != null)
            {
                m_text_name.text = MenuUnitListManager.GetUnitName(unit_id, unit_info.Rank);
            }
            // レベル
            if (m_text_level != null)
            {
                string text_main_lv = LocalizeTable.GetText("UNIT_INFO_MAIN_LV");
                string text_level = text_main_lv + unit_info.Level.ToString();
                m_text_level.text = text_level.ToString();
                // The level-up check in Update compares against this value, which is updated only
                // when the level widget is assigned.
                m_level_current = unit_info.Level;
            }

            // 経験値
            float rate_exp = 1.0f;
            if (m_text_exp != null)
            {
                // 必要値
                int need_exp_level = MenuUnitListManager.GetInstance().CalcNeedExp(unit_id, unit_info.Rank, unit_info.Level);
                // Both values come from CalcNeedExp for the current and the next level, so the
                // gauge shows progress within the current level.
                int need_exp_level_next = MenuUnitListManager.GetInstance().CalcNeedExp(unit_id, unit_info.Rank, unit_info.Level + 1);

                // Example: a need of 100 at level 5, a need of 160 at level 6 and Exp 130 give
                // base 30, span 60, ratio 0.5 and the text 30/60.
                int rate_exp_base = unit_info.Exp - need_exp_level;
                int rate_exp_mod = need_exp_level_next - need_exp_level;

                // The ratio is computed only when a gauge exists and the span is positive;
                // otherwise rate_exp stays 1.0 and the gauge keeps its old value. This whole block
                // sits inside the m_text_exp check, so the gauge also needs that widget.
                if ((m_exp_gauge) && (rate_exp_mod > 0))
                {
                    rate_exp = (float)rate_exp_base / (float)rate_exp_mod;
                    // Clamped to the range 0 to 1; for example, Exp beyond the next level's need
                    // gives 1.0.
                    if (rate_exp > 1.0f)
                    {
                        rate_exp = 1.0f;
                    }
                    else if (rate_exp < 0.0f)
                    {
                        rate_exp = 0.0f;
                    }

                    m_gauge.Value = rate_exp;
                }
                if (m_text_exp)
                {
                    // The text shows the raw numbers rather than the clamped ratio, and it is
                    // written even when the span is zero or less.
                    m_text_exp.text = string.Format("{0}/{1}", rate_exp_base, rate_exp_mod);
                }
            }

            // The effect is created once and then reused. It is parented to the gauge without a
            // second argument to SetParent, so it keeps its world position at that moment.
            if (m_effect_up == null)
            {
                var effect_obj = (GameObject)(UnityEngine.Object.Instantiate(Resources.Load(PREFAB_PATH_ICON_UP_EFFECT)));
                effect_obj.transform.SetParent(m_exp_gauge.transform);
                m_effect_up = effect_obj;
            }
            // Shifts the effect left from its anchor by the unfilled share of the gauge width: a
            // width of 200 and a ratio of 0.5 give x = -100, and a full gauge gives 0.
            float pos_x = m_exp_gauge.GetComponent<RectTransform>().rect.width * (rate_exp - 1);
            m_effect_up.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos_x, 0);
            float scale = 1.0f;
            if (rate_exp > 0)
            {
                scale = 1.0f / rate_exp;
            }


            // 属性
            if (m_chara_icon_attribute != null)
            {
                // The attribute icon uses the main attribute for this unit and rank.
                int item_id = MenuUnitListManager.GetAttributeMain(unit_id, unit_info.Rank);
                MenuUnitListManager.SetAttributeIcon(m_chara_icon_attribute, MenuUnitListManager.AttributeType.Main, item_id);
            }

            // Rows receive the new unit id before m_arg is updated. Rows only store the id, so
            // their later uses and requests target the new unit.
            for (int i = 0; m_exp_list.Count > i; ++i)
            {
                var item = m_exp_list[i];
                if (item == null)
                {
                    continue;
                }

                item.ChangeUnit(unit_id);
            }
            // Set last, so an unknown id returns earlier in this method without switching units.
            m_arg.SetUnitId(unit_id);
        }

        /// <summary>
        /// リスト更新
        /// </summary>
        private void updateList()
        {
            // Growth waits while the current unit id has no info.
            var unit_info = MenuUnitListManager.GetInstance().GetUnitInfo(m_arg.UnitId);
            if (unit_info == null)
            {
                return;
            }

            // Adds one row per frame, in the order of m_exp_item_list, until every collected id
            // has a row.
            int idx = m_exp_list.Count;
            // 既に最大の場合は抜ける
            if (m_exp_item_list.Count <= idx)
            {
                return;
            }

            int item_id = m_exp_item_list[idx];
            // Each row gets a new Arg with the main panel as parent, the current unit id and its
            // own item id.
            var item = MenuUnitExpItem.Instantiate(new MenuUnitExpItem.Arg(m_panel_main.GetComponent<RectTransform>(), m_arg.UnitId, item_id));
            if (item == null)
            {
                return;
            }
            m_exp_list.Add(item);
        }


        /// <summary>
        /// アイテム使用
        /// </summary>
        private void updateUseItem()
        {
            // Called every frame. Each row's UseItem does nothing while its button is held or
            // nothing is queued, so a send happens on the first frame after release.
            for (int i = 0; m_exp_list.Count > i; ++i)
            {
                if (m_exp_list[i] == null)
                {
                    continue;
                }

                m_exp_list[i].UseItem();
            }
        }

        #endregion Private Methods
    }
}
