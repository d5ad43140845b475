/*
 * Acts as an equipment icon on the upgrade screen. On Awake it scales its child CharIconSlave to
 * fit the CharIcon's rect width. On selection it passes the CharIcon's IconId to the
 * MenuUpgradeManager assigned in the inspector.
 */
using UnityEngine;
using Dalmeria.Arrow.Menu.Common;
//装備アイコンスクリプト

namespace Dalmeria.Arrow.Menu.Upgrade
{
	public class MenuUpgradeEquipmentIcon : MonoBehaviour
	{
		// Use this for initialization
		void Start(){
		}
		// Update is called once per frame
		void Update()
		{
		}

		//アップグレードインスタンス参照
		[SerializeField]
		private MenuUpgradeManager m_upgrade = null;

		public MenuUpgradeManager Upgrade
		{
			get { return m_upgrade; }
			private set { m_upgrade = value; }
		}

		public void OnEquipmentSelect()
        { 
			// The equipment is identified by the icon's own IconId, not by an index handed down
			// from a parent.
			m_upgrade.OnEquipmentSelect(m_char_icon.IconId);
		}

		[SerializeField]
		private CharIcon m_char_icon;

		/// <summary>
		/// 生成時にアイコンスケール計算
		/// </summary>
		void Awake()
		{
			//-------------------
			//スケール計算
			CharIconSlave Slave = m_char_icon.GetComponentInChildren<CharIconSlave>();
			RectTransform CharIcon_RT = m_char_icon.GetComponent<RectTransform>();
			RectTransform Slave_RT = Slave.GetComponent<RectTransform>();

			float Scale = CharIcon_RT.sizeDelta.x / Slave.preferredWidth;
			Slave_RT.transform.localScale = new Vector3(Scale, Scale, Scale);
		}
	}
}
