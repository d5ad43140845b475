/*
 * Acts as an icon in the upgrade saint list. The list hands it a manager and an index through
 * SetIconInfo or the two properties. On selection it reports that index back through the manager's
 * OnSaintSelect. On Awake it scales the child CharIconSlave so that its preferred width fills the
 * CharIcon's rect width. IconScale computes the same factor on demand without applying it.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Menu.Common;

namespace Dalmeria.Arrow.Menu.Upgrade
{
	/// <summary>
	/// セインとアイコンスクリプト.
	/// </summary>
	public class MenuUpgradeCharaIcon : MonoBehaviour
    {
        /** 親スクリプト */
        private MenuUpgradeSaintList m_manager_class;

        /** 親スクリプト */
        public MenuUpgradeSaintList ManagerClass
        {
            set { m_manager_class = value; }
            get { return m_manager_class; }
        }

        /** 自分の番号(親から与えられる値) */
        private int m_my_no;

        /** 自分の番号 */
        public int MyNo
        {
            set { m_my_no = value; }
            get { return m_my_no; }
        }

        /// <summary>
        /// アイコンをセットアップ
        /// </summary>
        public void SetIconInfo(MenuUpgradeSaintList manager, int my_no)
        {
            // Both values must be set before OnSaintSelect runs, because that method calls the
            // stored manager directly.
            m_manager_class = manager;
            m_my_no = my_no;
        }

		public void OnSaintSelect()
        {
			DebugLog.Use9523("OnSaintSelect", DebugLog.Level.INFO);
			// The parent list learns which icon was picked only from the index it assigned
			// earlier.
			m_manager_class.OnSaintSelect(m_my_no);
        }

        //------------------------------------
        // アイコンスケール計算
        //------------------------------------
        public Vector3 IconScale
        {
            get
            {
                CharIconSlave Slave = m_char_icon.GetComponentInChildren<CharIconSlave>();
                RectTransform CharIcon_RT = m_char_icon.GetComponent<RectTransform>();
                RectTransform Slave_RT = Slave.GetComponent<RectTransform>();
                // The scale is the rect width divided by the child's preferred width, so 100 / 200
                // gives a uniform 0.5.
                float Scale = CharIcon_RT.sizeDelta.x / Slave.preferredWidth;
                return new Vector3(Scale, Scale, Scale);
            }
        }
        [SerializeField]
        private CharIcon m_char_icon;

        //------------------------------------
        // 生成時にアイコンスケール計算
        //------------------------------------
        private void Awake()
        {
            CharIconSlave Slave = m_char_icon.GetComponentInChildren<CharIconSlave>();
            RectTransform CharIcon_RT = m_char_icon.GetComponent<RectTransform>();
            RectTransform Slave_RT = Slave.GetComponent<RectTransform>();
            float Scale = CharIcon_RT.sizeDelta.x / Slave.preferredWidth;
            // Scaling all three axes by the same factor keeps the child's proportions while it
            // fits the icon's width.
            Slave_RT.transform.localScale = new Vector3(Scale, Scale, Scale);
        }
        // Use this for initialization
        private void Start()
		{
        }

        // Update is called once per frame
        private void Update()
		{
        }
	}
}
