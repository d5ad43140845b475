/*
 * Displays one reward item. Assigning Item sets the icon and the count text, and appends the
 * active crusade item campaign multiplier. It fills the name only when the constant item table
 * knows the ID.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;


namespace Dalmeria.Arrow.Menu.Crusade
{
	public class MenuCrusadeItemInfoItemPanel : MonoBehaviour
	{
		public MenuCrusadeItemInfo.Item Item {
			get {
				return m_item;
			}
			set {
				m_item = value;

				m_icon.IconId = m_item.ID;
				m_icon.IsDisplayOwnedCount = false;
				m_text.text = m_item.Num.ToString();
				int scale = GameParameter.GetInstance().GetCampaignScale(
					GameParameter.StageIdType.CRUSADE,
					GameParameter.UpEventCampaignType.ITEM
					);

				// A multiplier above 1 is shown next to the count: Num 3 with scale 2 reads "3
				// ×2".
				if (scale > 1) {
					m_text.text += " ×" + scale.ToString();
				}

				GameConstParameter cp = GameConstParameter.GetInstance();
				// Returns early without touching m_name_text, so an unknown ID keeps whatever name
				// was shown before.
				if (null == cp.ItemData) {
					return;
				}
				if (!cp.ItemData.ContainsKey(m_item.ID))
				{
					return;
				}

				m_name_text.text = LocalizeTable.GetText($"ITEMNAME_TXT_{m_item.ID}");
			}
		}

		[SerializeField]
		private CharIcon m_icon;

		[SerializeField]
		private Text m_name_text;

		[SerializeField]
		private Text m_text;

		private MenuCrusadeItemInfo.Item m_item;
	}
}
