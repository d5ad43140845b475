/*
 * Holds the sub icon containers of one tab, one container per Kind. It lists and places their
 * child icons and sets each icon's selection state. It also turns off scrolling while the
 * STORY_QUEST tutorial is incomplete.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Dalmeria.Arrow.Menu.Teaming
{
	public class MenuTeamingIconContainers : MonoBehaviour
	{
		[SerializeField]
		private GameObject[] m_container_list;

		[SerializeField]
		private ScrollRect[] m_scroll_rect_list;

		public List<GameObject> GetIconList(Kind kind)
		{
			List<GameObject> icon_list = new List<GameObject>();
			// Kind is cast to an index, so m_container_list must be ordered by the enum's values.
			foreach (Transform child in m_container_list[(int)kind].transform)
			{
				icon_list.Add(child.gameObject);
			}
			return icon_list;
		}

		public void Awake()
		{
			setTutorial();		// チュートリアル
		}

		/// <param name="icon">Icon.</param>
		/// <param name="kind">Kind.</param>
		public void ArrangeIcon(GameObject icon, Kind kind)
		{
			GameObject target = m_container_list[(int)kind];

			icon.GetComponent<RectTransform>().SetParent(target.transform, false);
		}

		public void CheckSelectedSubIcons(GameObject regular_icons)
		{
			for (int k = 0; k < m_container_list.Length; k++) 
			{
				foreach (Transform container in m_container_list[k].transform)
				{
					// Each icon is reset first, then marked selected if any regular icon shares
					// its unit index. Its button is enabled either way.
					container.GetComponent<MenuTeamingSubIcon>().InitIconSelectedState();
					
					// あーん2重ループだ
					foreach(Transform regular_icon in regular_icons.transform)
					{
						int regular_icon_id = getUnitIndex(regular_icon.GetComponent<Battle.Hud.CharBattleIcon>().IconId);
						int container_icon_id = getUnitIndex(container.GetComponent<MenuTeamingSubIcon>().IconId);
						
						if(regular_icon_id == container_icon_id)
						{
							container.GetComponent<MenuTeamingSubIcon>().SetIconSelectedState();
						}
					}

					// ボタン有効化
					container.GetComponent<MenuTeamingSubIcon>().SetButtonEnable();
				}
			}
		}

		private void setTutorial()
		{
			if(Tutorial.TutorialManager.IsComplete(Tutorial.TutorialManager.Id.STORY_QUEST) == false)
			{
				for (int i = 0; i < m_container_list.Length; i++)
				{
					// Assumes one scroll rect for each container.
					m_scroll_rect_list[i].enabled = false;
				}
			}
		}

		private int getUnitIndex(int icon_id)
		{
			// Drops the last two digits and keeps the next three: 1234567 / 100 = 12345, and 12345
			// % 1000 = 345. Icons that differ only outside those digits compare as the same unit.
			return (icon_id/100)%1000;
		} 
	}
}
