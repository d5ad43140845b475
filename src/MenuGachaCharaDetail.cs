/*
 * Fills one weekly and several daily gacha character slots from an icon id. Each slot sets its
 * icon, derives character and unit ids from the icon id, and shows localized name and status text.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Menu.Common;

public class MenuGachaCharaDetail : MonoBehaviour {
	[System.Serializable]
	private struct ListItem
	{
		public CharIcon icon;
		public UnityEngine.UI.Text name;
		public UnityEngine.UI.Text status;
		
		public void setId(int icon_id) {
			icon.IconId = icon_id;
			int chara_id = icon_id / 100; // アイコンIDを前部分だけ切り出す
			// For example, icon id 1234501 gives character id 12345 and unit id 345, so the name
			// key becomes CHARA_NAME_345.
			int unit_id = chara_id % 1000;
			System.Collections.Generic.Dictionary<int, GameParameter.UserInfoType.UnitType> units = GameParameter.GetInstance().UserInfo.Units;
			int lv = units.ContainsKey(chara_id) ? units[chara_id].Level : 1; 

			name.text = LocalizeTable.GetText(string.Format("CHARA_NAME_{0:000}", unit_id));
			status.text= LocalizeTable.GetText( string.Format("UNIT_TXT_{0:00000000}", icon_id));
		}
	}
	[SerializeField]
	ListItem m_weekly_item;
	[SerializeField]
	ListItem[] m_daily_item;

	
	
	// IconIdに合ったキャラ情報を取ってくる
	public void SetWeeklyId (int icon_id) {
		m_weekly_item.setId(icon_id);
	}
	
	// IconIdに合ったキャラ情報を取ってくる
	public void SetDailyId (int index,int icon_id) {
		// The index must lie within the serialized daily array, or an IndexOutOfRangeException is
		// thrown.
		m_daily_item[index].setId(icon_id);
	}

	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
