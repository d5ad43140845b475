/*
 * Shows one exp item with its effect value, icon and owned count, and spends it on a unit while
 * its button is held. Pointer events toggle m_flag_pointer. While it is set, Update spends one
 * item at a time through UseExpItem, first at once and then at a shrinking interval, and counts
 * the uses in m_use_num. After release, the parent's per-frame UseItem call starts a coroutine
 * that sends the count to item/use and writes back the returned level and exp. If a local use
 * reported a level-up, the coroutine then fetches unit/status. FlagUseItem tells the parent to
 * refresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Json;


namespace Dalmeria.Arrow.Menu.Unit
{

    //**********************************************************************
    /// <summary>
    /// 経験値アイテム
    /// </summary>
    //**********************************************************************
    public class MenuUnitExpItem : MonoBehaviour
    {
        //**********************************************************************
        // 定数
        //**********************************************************************
        #region Constants

        // パス
        private const string PREFAB_PATH = "Menu/Unit/Prefabs/MenuUnitExpItem";

        #endregion Constants



        //**********************************************************************
        // パブリック メンバ変数(インスペクタから設定すること)
        //**********************************************************************
        #region Public Member Variables

        // 効果値Widget
        public Text m_text_value;
        // 使用可能数Widget
        public Text m_text_num;
        // アイコンWidget
        public CharIcon m_chara_icon;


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
            public RectTransform Parent { get { return m_parent; } private set { m_parent = value; } }
            // ユニットID
            [SerializeField]
            private int m_unit_id;
            public int UnitId { get { return m_unit_id; } private set { m_unit_id = value; } }
            // アイテムID
            [SerializeField]
            private int m_item_id;
            public int ItemId { get { return m_item_id; } private set { m_item_id = value; } }

            // コンストラクタ
            public Arg(RectTransform parent, int unit_id, int item_id)
            {
                Parent = parent;
                UnitId = unit_id;
                // The item id has no setter method, so it stays fixed for the row.
                m_item_id = item_id;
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

        public static MenuUnitExpItem Instantiate(Arg arg)
        {
            // プレハブを読み込み、インスタンスを生成
            var go = (GameObject)GameObject.Instantiate(Resources.Load(PREFAB_PATH));
            // スクリプトを取得
            var instance = go.GetComponent<MenuUnitExpItem>();
            // m_arg is set before Start runs, and Start depends on it.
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



        // ボタン使用量
        private int m_use_num = 0;
        // ポインタ押下中
        private bool m_flag_pointer = false;

        // 使用中コマンド
        private bool m_flag_use_item = false;
        /// <summary>
        /// Raised while spending and after server results are applied; the parent reads and clears
        /// it every frame.
        /// </summary>
        public bool FlagUseItem { get { return m_flag_use_item; } set { m_flag_use_item = value; } }

        /// <summary>
        /// Combines with OR the level-up results of every local use since the last completed status
        /// refresh.
        /// </summary>
        private bool m_flag_level_up = false;
        /// <summary>
        /// Seconds accumulated toward the next repeated use while the button is held.
        /// </summary>
        private float m_elapsed;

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
            // The labels and icon are filled once here; after that, only updateUseNum updates the
            // count label.
            setItem(m_arg.ItemId);
        }

        void Update()
        {
            updateUseNum();
        }

        #endregion MonoBehaviour Methods


        //**********************************************************************
        // ボタン処理
        //**********************************************************************
        #region Button Processes

        /// <summary>
        /// ボタン押下(down)
        /// </summary>
        public void OnClickPointerDown()
        {
            // Holding the button keeps updateUseNum spending on each frame.
            m_flag_pointer = true;
        }

        /// <summary>
        /// ボタン押下(up)
        /// </summary>
        public void OnClickPointerUp()
        {
            m_flag_pointer = false;
        }
        #endregion Button Processes

        //**********************************************************************
        // パブリック メソッド
        //**********************************************************************
        #region Public Methods

        /// <summary>
        /// アイテム使用
        /// </summary>
        public bool UseItem()
        {
            // Nothing is sent while the button is still held. The parent calls this every frame,
            // so the send waits for release.
            if (m_flag_pointer)
            {
                return false;
            }

            if (m_use_num <= 0)
            {
                return false;
            }

            // The count is passed by value, so clearing m_use_num right after lets a new press
            // start a fresh batch while the request is in flight.
            StartCoroutine(procExecuteUseItem(m_use_num));

            m_use_num = 0;
            return true;
        }


        /// <summary>
        /// ユニット変更
        /// </summary>
        /// <param name="unit_id"></param>
        public void ChangeUnit(int unit_id)
        {
            // Only the Arg is updated and the labels are not refreshed; later uses and requests
            // target the new unit.
            m_arg.SetUnitId(unit_id);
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

            // With no parent the row stays at the scene root. Passing false keeps its local layout
            // values under the new parent.
            if (m_arg.Parent)
            {
                this.transform.SetParent(m_arg.Parent, false);
            }
        }

        /// <summary>
        /// アイテム設定
        /// </summary>
        /// <param name="item_id"></param>
        private void setItem(int item_id)
        {
            var param = GameConstParameter.GetInstance();
            if (param.ItemData == null)
            {
                return;
            }
            // Item ids missing from the table leave every widget at its prefab default.
            if (!param.ItemData.ContainsKey(item_id))
            {
                return;
            }
            // 効果値
            if (m_text_value != null)
            {
                string text_value = "+";
                var item_data = param.ItemData[item_id];
                // Shows the first effect value with a plus sign; for example, 500 becomes +500.
                text_value += item_data.Effect.Value[0];
                m_text_value.text = text_value;
            }

            if (m_chara_icon != null)
            {
                MenuUnitListManager.SetItemIcon(m_chara_icon, item_id, true);
            }
            if (m_text_num != null)
            {
                // The count label shows the stock with a × prefix, for example ×3.
                int num = MenuUnitListManager.GetItemNum(m_arg.ItemId);
                m_text_num.text = "×" + num;
            }
        }

        /// <summary>
        /// 使用量更新
        /// </summary>
        private void updateUseNum()
        {
            if (!m_flag_pointer)
            {
                return;
            }
            // The stock is read fresh each frame, so the manager's count decides when spending
            // stops.
            int num = MenuUnitListManager.GetItemNum(m_arg.ItemId);
            if (num <= 0)
            {
                return;
            }
            var unit_info = MenuUnitListManager.GetInstance().GetUnitInfo(m_arg.UnitId);
            if (unit_info == null)
            {
                return;
            }

            // レベル上限以上の場合は使わない
            int level_max = MenuUnitListManager.CalcUnitLevelMax(m_arg.UnitId);
            // Example: if CalcNeedExp gives 5000 for level_max + 1, spending stops once Exp is
            // 4999 or more.
            int need_exp_max = MenuUnitListManager.GetInstance().CalcNeedExp(m_arg.UnitId, unit_info.Rank, level_max + 1);
            var unit_exp = unit_info.Exp;
            if (need_exp_max - 1 <= unit_exp)
            {
                return;
            }
            // Raised before the timing check, so the parent refreshes on every frame of a press
            // that can still spend, not only on frames that use an item.
            FlagUseItem = true;

            // 初回思考から遅らせる
            if (m_use_num > 0)
            {
                // The first use of a press happens at once; after that, time has to build up
                // between uses.
                m_elapsed += Time.deltaTime;
                // 時間経過量
                var time_elapsed = System.Math.Max(1.0f / (float)(m_use_num + 1), 0.05f);
                // The wait is max(1/(n+1), 0.05) seconds after n uses: 0.5 s after the first, 0.25
                // s after three, and 0.05 s from nineteen on.
                if (time_elapsed > m_elapsed)
                {
                    return;
                }

                // 経過時間クリア
                m_elapsed = 0;
            }

            // The exp is applied locally right away and the batch count grows; the server receives
            // the total only on release.
            m_use_num++;
            // num is this frame's local copy, so the label shows one fewer than the stock read
            // above.
            num--;
            // Once any use reports true, the flag stays set until a status refresh completes.
            m_flag_level_up |= MenuUnitListManager.GetInstance().UseExpItem(m_arg.UnitId, m_arg.ItemId, 1);

            if (m_text_num != null)
            {
                m_text_num.text = "×" + num;
            }
        }

        /// <summary>
        /// 経験値アイテム使用
        /// </summary>
        /// <param name="level"></param>
        /// <param name="exp"></param>
        public void executeUseExpItem(int level, int exp)
        {
            // The server's level and exp replace the locally applied values, and then the parent
            // is told to refresh.
            MenuUnitListManager.GetInstance().SetUnitExpInfo(m_arg.UnitId, level, exp);
            FlagUseItem = true;
        }

        /// <summary>
        /// ユニットステータス更新
        /// </summary>
        /// <param name="battle_power"></param>
        /// <param name="rank"></param>
        /// <param name="grade"></param>
        /// <param name="level"></param>
        /// <param name="grow_param"></param>
        public void executeUnitStatus(int battle_power, int rank, int grade, int level, int[] grow_param)
        {
            // Skips every update when the unit is unknown.
            var unit_info = MenuUnitListManager.GetInstance().GetUnitInfo(m_arg.UnitId);
            if (unit_info == null)
            {
                return;
            }

            MenuUnitListManager.GetInstance().SetUnitStatus(m_arg.UnitId, battle_power, rank, grade, level, grow_param);
            // Rebuilds the manager's derived unit data from the newly stored status.
            MenuUnitListManager.GetInstance().SetupUnitInfo(unit_info, unit_info.UnitId, unit_info.UnitType);

            // リスト
            var list_item = unit_info.ObjectListItem.GetComponent<MenuUnitListItem>();
            // Also refreshes this unit's entry in the unit list as unlocked, when that object has
            // a MenuUnitListItem.
            if (list_item != null)
            {
                list_item.SetupUnitInfo(MenuUnitListItem.LockType.LOCK_TYPE_UNLOCKED, m_arg.UnitId);
            }
            FlagUseItem = true;
        }

        /// <summary>
        /// アイテム使用
        /// </summary>
        private IEnumerator procExecuteUseItem(int use_count)
        {

            ApiArrowItemUseSend.JSONData json_send_item_use = new ApiArrowItemUseSend.JSONData();
            ApiArrowItemUseReceive.JSONData json_recv_item_use = new ApiArrowItemUseReceive.JSONData();

            json_send_item_use.itemId = m_arg.ItemId;
            json_send_item_use.num = use_count;
            json_send_item_use.unitId = m_arg.UnitId;

            // One request covers the whole batch: item id, use count and unit id.
            HTTPConnection http_recv_item_use = HTTPConnection.Run("item/use", json_send_item_use, json_recv_item_use);

            // Polls once per frame until the connection finishes.
            while (!http_recv_item_use.IsComplete)
            {
                yield return null;
            }

            if (http_recv_item_use.IsSuccess)
            {
                Debug.Log("data:" + json_recv_item_use);

                ApiArrowItemUseReceive.JSONData res_item_use = (ApiArrowItemUseReceive.JSONData)(http_recv_item_use.Responce);
                // The response is read from Responce and cast; its nowLevel and nowExp replace the
                // local values.
                executeUseExpItem(res_item_use.nowLevel, res_item_use.nowExp);
            }
            else
            {
                // On failure the status request is skipped and m_flag_level_up stays set, so a
                // later batch fetches status again.
                Debug.LogError("Item Use error");
                yield break;
            }

            // Without a local level-up only exp has changed, so the status request is skipped.
            if (!m_flag_level_up)
            {
                yield break;
            }

            ApiArrowUnitStatusSend.JSONData json_send_unit_status = new ApiArrowUnitStatusSend.JSONData();
            ApiArrowUnitStatusReceive.JSONData json_recv_unit_status = new ApiArrowUnitStatusReceive.JSONData();

            json_send_unit_status.unitIds = new List<int>();
            // Only this unit's status is requested.
            json_send_unit_status.unitIds.Add(m_arg.UnitId);

            HTTPConnection http_recv_unit_status = HTTPConnection.Run("unit/status", json_send_unit_status, json_recv_unit_status);

            while (!http_recv_unit_status.IsComplete)
            {
                yield return null;
            }

            if (http_recv_unit_status.IsSuccess)
            {
                Debug.Log("data:" + json_recv_unit_status);

                ApiArrowUnitStatusReceive.JSONData res_unit_status = (ApiArrowUnitStatusReceive.JSONData)(http_recv_unit_status.Responce);
                // An empty unit list ends the coroutine here without clearing m_flag_level_up.
                if (res_unit_status.units.Count <= 0)
                {
                    yield break;
                }
                // Fields are passed by position: evolveLv becomes rank and promoteLv becomes
                // grade.
                executeUnitStatus(res_unit_status.units[0].battlePower, res_unit_status.units[0].evolveLv, res_unit_status.units[0].promoteLv, res_unit_status.units[0].level, res_unit_status.units[0].grownParams.ToArray());
            }
            else
            {
                Debug.LogError("Unit Status error");
                yield break;
            }
            // Cleared only after a successful status update.
            m_flag_level_up = false;
        }


        #endregion Private Methods
    }
}
