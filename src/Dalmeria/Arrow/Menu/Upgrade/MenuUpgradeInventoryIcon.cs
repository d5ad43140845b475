/*
 * Links one inventory icon to a MenuUpgradeInventoryList by slot number: a click is logged and
 * forwarded as OnAddInventory with that number, while a selection is only logged.
 */
using Dalmeria.Arrow.Utility.Debug;
using UnityEngine;

namespace Dalmeria.Arrow.Menu.Upgrade {
    public class MenuUpgradeInventoryIcon : MonoBehaviour {
        [SerializeField]
        private int m_my_no = 0;
        [SerializeField]
        private MenuUpgradeInventoryList m_manager_class;

        public int MyNo {
            get { return this.m_my_no; }
            // The slot number can be changed from outside only through setInfo.
            private set { this.m_my_no = value; }
        }
        public MenuUpgradeInventoryList ManagerClass {
            get { return this.m_manager_class; }
            set { this.m_manager_class = value; }
        }
        public void OnInventorySelect(int icon_id) {
            DebugLog.Log("OnInventorySelect", DebugLog.Level.INFO);
        }
        public void OnIconClicked(int icon_id) {
            DebugLog.Log("OnIconClicked: " + icon_id, DebugLog.Level.INFO);
            // ManagerClass must be set, in the inspector or by setInfo, before a click arrives.
            ManagerClass.OnAddInventory(MyNo);
        }
        /// <summary>
        /// 管理クラスなどの情報設定
        /// </summary>
        public void setInfo(MenuUpgradeInventoryList manager, int myNo) {
            this.ManagerClass = manager;
            this.MyNo = myNo;

        }

        // Use this for initialization
        void Awake() {

        }

        // Use this for initialization
        void Start() {

        }

        // Update is called once per frame
        void Update() {

        }
    }
}
