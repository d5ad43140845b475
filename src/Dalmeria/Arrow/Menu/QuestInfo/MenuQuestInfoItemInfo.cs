using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.QuestInfo
{
	/// <summary>
	/// Popup that names the item under an item icon.
	/// </summary>
	public class MenuQuestInfoItemInfo : MonoBehaviour
	{
		[SerializeField]
		private Text m_name;

		[SerializeField]
		private CharIcon m_icon;

		/// <summary>
		/// Shows the item's name (MASTER_ITEM_DATA_NAME_&lt;id&gt;) and icon.
		/// </summary>
		public void SetItemInfo(int item_id)
		{
			m_name.text = LocalizeTable.GetText("MASTER_ITEM_DATA_NAME_" + item_id);
			m_icon.IconId = item_id;
			m_icon.IsDisplayOwnedCount = false;
		}
	}
}
