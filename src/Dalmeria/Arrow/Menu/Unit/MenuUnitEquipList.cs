/*
 * Shows a list of equip rows for one unit, built from the MenuUnitEquipList prefab and filled in
 * over several frames. Instantiate loads the prefab, stores the Arg and reparents the object.
 * Start then applies the unit id, and each Update appends at most one MenuUnitEquipListItem until
 * 14 rows exist. A row's index is also the grade it shows, and rows whose index is below the
 * unit's current Grade are hidden. ChangeUnit pushes a new unit id to existing rows and applies
 * that visibility rule again, while rows created later read the id from the stored Arg.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;


namespace Dalmeria.Arrow.Menu.Unit
{
    //**********************************************************************
    /// <summary>
    /// 進化メニュー
    /// </summary>
    //**********************************************************************
    public class MenuUnitEquipList : MonoBehaviour
    {

        //**********************************************************************
        // 定数
        //**********************************************************************
        #region Constants

        // パス
        private const string PREFAB_PATH = "Menu/Unit/Prefabs/MenuUnitEquipList";

        #endregion Constants



        //**********************************************************************
        // パブリック メンバ変数(インスペクタから設定すること)
        //**********************************************************************
        #region Public Member Variables

        // メインパネル
        public GameObject m_panel_main;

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
            /// The setters are private, so after construction these values change only through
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

        public static MenuUnitEquipList Instantiate(Arg arg)
        {
            // プレハブを読み込み、インスタンスを生成
            var go = (GameObject)GameObject.Instantiate(Resources.Load(PREFAB_PATH));
            // スクリプトを取得
            var instance = go.GetComponent<MenuUnitEquipList>();
            // setArg runs before the caller gets the instance and before Unity calls Start, so
            // Start can rely on m_arg being set. Arg is a class, so the stored reference is the
            // caller's object, and later SetUnitId calls change that object too.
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

        // アイテムリスト
        List<MenuUnitEquipListItem> m_equip_list = new List<MenuUnitEquipListItem>();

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
            // The list is still empty at this point, so this mainly records the unit id. Rows are
            // added later by Update and read m_arg.UnitId when they are created.
            ChangeUnit(m_arg.UnitId);
        }

        void Update()
        {
            // Runs every frame while the object is active, so closing the menu also pauses list
            // growth.
            updateList();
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
            // parameterless method, so it does not recurse. Unity removes the object at the end of
            // the frame.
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
            // Unity's bool check treats a missing or destroyed panel as false. In that case the
            // unit id in m_arg is also left unchanged.
            if (!m_panel_main)
            {
                return;
            }

            // The id is stored before the unit lookup, so an id with no unit info is still
            // recorded, and updateList then adds nothing while that id stays unknown.
            m_arg.SetUnitId(unit_id);
            var unit_info = MenuUnitListManager.GetInstance().GetUnitInfo(unit_id);
            if (unit_info == null)
            {
                return;
            }

            // Null entries are skipped rather than removed, so index i still matches the grade
            // each row was created with.
            for (int i = 0; m_equip_list.Count > i; ++i)
            {
                if (m_equip_list[i] == null)
                {
                    continue;
                }

                m_equip_list[i].ChangeUnit(unit_id);
                bool flag_active = true;
                // Example: with Grade 3, rows 0, 1 and 2 are hidden and rows 3 onward stay
                // visible. With Grade 0, every row is shown.
                if (unit_info.Grade > i)
                {
                    flag_active = false;
                }
                if (m_equip_list[i].gameObject.activeSelf != flag_active)
                {
                    m_equip_list[i].gameObject.SetActive(flag_active);
                }
            }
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

            // Uses Unity's implicit bool, so with no parent the instance stays at the scene root.
            // Passing false keeps the prefab's local position, rotation and scale under the new
            // parent.
            if (m_arg.Parent)
            {
                this.transform.SetParent(m_arg.Parent, false);
            }
        }

        /// <summary>
        /// リスト更新
        /// </summary>
        private void updateList()
        {
            // Returns before adding anything while the current unit id has no info, so growth
            // waits until the id resolves.
            var unit_info = MenuUnitListManager.GetInstance().GetUnitInfo(m_arg.UnitId);
            if (unit_info == null)
            {
                return;
            }

            // The next row's index equals the current count, so rows are built in order 0, 1, 2
            // and so on, one per frame, and growth stops at 14 rows.
            int idx = m_equip_list.Count;
            // 既に最大の場合は抜ける
            if (14 <= idx)
            {
                return;
            }

            // Each row gets a new Arg of its own, with the main panel's RectTransform as parent
            // and idx as its grade.
            var item = MenuUnitEquipListItem.Instantiate(new MenuUnitEquipListItem.Arg(m_panel_main.GetComponent<RectTransform>(), m_arg.UnitId, idx));
            // A null row means the item reported no equip for this grade. Nothing is added, so the
            // same idx is tried again next frame.
            if (item == null)
            {
                return;
            }
            bool flag_active = true;
            // This is the same visibility rule as in ChangeUnit, applied once when the row is
            // created.
            if (unit_info.Grade > idx)
            {
                flag_active = false;
            }
            if (item.gameObject.activeSelf != flag_active)
            {
                item.gameObject.SetActive(flag_active);
            }
            m_equip_list.Add(item);
        }
        #endregion Private Methods
    }
}
