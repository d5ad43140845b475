/*
 * Shows one equip row for a single unit and grade: a localized title plus up to six equip icons.
 * Instantiate first asks MenuUnitListManager for the slot-0 equip id. When that id is negative, it
 * returns null without loading the prefab; otherwise it loads the prefab, stores the Arg and
 * reparents the object. Start, and later ChangeUnit calls from the list, refresh the title and
 * every icon for the given unit id. The grade stays fixed from creation.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;


namespace Dalmeria.Arrow.Menu.Unit
{
    //**********************************************************************
    /// <summary>
    /// 進化装備リストアイテム
    /// </summary>
    //**********************************************************************
    public class MenuUnitEquipListItem : MonoBehaviour
    {
        //**********************************************************************
        // 定数
        //**********************************************************************
        #region Constants

        // パス
        private const string PREFAB_PATH = "Menu/Unit/Prefabs/MenuUnitEquipListItem";

        #endregion Constants



        //**********************************************************************
        // パブリック メンバ変数(インスペクタから設定すること)
        //**********************************************************************
        #region Public Member Variables

        // タイトルWidget
        public Text m_text_title;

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
            /// The setters are private and only SetUnitId changes the Arg after construction, so
            /// Grade is fixed for the row's lifetime.
            /// </summary>
            public RectTransform Parent { get { return m_parent; } private set { m_parent = value; } }
            // ユニットID
            [SerializeField]
            private int m_unit_id;
            public int UnitId { get { return m_unit_id; } private set { m_unit_id = value; } }

            // 進化ランク
            [SerializeField]
            private int m_grade;
            public int Grade { get { return m_grade; } private set { m_grade = value; } }

            // コンストラクタ
            public Arg(RectTransform parent, int unit_id, int grade)
            {
                Parent = parent;
                UnitId = unit_id;
                // Here grade is the row index chosen by the list, not a value read from the unit.
                Grade = grade;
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

        public static MenuUnitEquipListItem Instantiate(Arg arg)
        {
            // Only slot 0 is checked. A negative id means there is no equip at this grade, no
            // GameObject is created, and the caller receives null.
            int unique_id = MenuUnitListManager.GetEquipUniqueId(arg.UnitId, arg.Grade, 0);
            if (unique_id < 0)
            {
                return null;
            }
            // プレハブを読み込み、インスタンスを生成
            var go = (GameObject)GameObject.Instantiate(Resources.Load(PREFAB_PATH));
            // スクリプトを取得
            var instance = go.GetComponent<MenuUnitEquipListItem>();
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

        // キャラアイコンWidget(進化アイコン順に)
        public CharIcon[] m_chara_icon = new CharIcon[6];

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
            // The first refresh of the title and icons uses the id stored by Instantiate.
            ChangeUnit(m_arg.UnitId);
        }

        void Update()
        {
        }

        #endregion MonoBehaviour Methods


        //**********************************************************************
        // ボタン処理
        //**********************************************************************
        #region Button Processes

        /// <summary>
        /// ボタン押下
        /// </summary>
        public void OnClickButton()
        {
        }

        #endregion Button Processes

        //**********************************************************************
        // パブリック メソッド
        //**********************************************************************
        #region Public Methods

        public void ChangeUnit(int unit_id)
        {
            // Each row owns the Arg the list built for it, so this change does not reach other
            // rows.
            m_arg.SetUnitId(unit_id);
            setTitle(unit_id, m_arg.Grade);
            // The loop covers six slots, so the inspector-assigned array must hold at least six
            // entries; unassigned slots are skipped. Icon i shows the equip id for (unit, grade,
            // i); for example, grade 2 slot 4 looks up GetEquipUniqueId(unit_id, 2, 4).
            for (int i = 0; 6 > i; ++i)
            {
                if (m_chara_icon[i] == null)
                {
                    continue;
                }
                int item_id = MenuUnitListManager.GetEquipUniqueId(unit_id, m_arg.Grade, i);
                MenuUnitListManager.SetEquipIcon(m_chara_icon[i], item_id, true);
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

            // With no parent the row stays at the scene root. Passing false keeps its local layout
            // values under the new parent.
            if (m_arg.Parent)
            {
                this.transform.SetParent(m_arg.Parent, false);
            }
        }

        /// <summary>
        /// タイトル更新
        /// </summary>
        /// <param name="unit_id"></param>
        /// <param name="grade"></param>
        private void setTitle(int unit_id, int grade)
        {
            // Returns quietly when no title widget is assigned, so rows without one still get
            // their icons.
            if (m_text_title == null)
            {
                return;
            }

            // Text keys are one-based while grades are zero-based: grade 0 reads
            // UNIT_PROMOTE_GRADE_1, and grade 13 reads UNIT_PROMOTE_GRADE_14.
            string text_id = string.Format("UNIT_PROMOTE_GRADE_{0}", grade + 1);
            m_text_title.text = LocalizeTable.GetText(text_id);
        }
        #endregion Private Methods
    }
}
