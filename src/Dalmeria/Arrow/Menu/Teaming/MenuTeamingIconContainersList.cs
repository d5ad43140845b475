/*
 * Switches between two tabs of icon containers, each holding a MenuTeamingIconContainers. It
 * forwards placement, listing and selection checks to the container of the given tab or of the
 * current one. m_now_tab is its only state; ChangeTab sets it and shows only the matching
 * container.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Dalmeria.Arrow.Menu.Teaming
{
	public class MenuTeamingIconContainersList : MonoBehaviour
	{
 
		[SerializeField]
		private GameObject[] m_containers;

		private Tabs m_now_tab;
		public Tabs NowTab { set { m_now_tab = value; } }

		#region Getter
		public GameObject GetContainerObj(int index) { return m_containers[index]; }

		/// <summary>
		/// Reads the given tab's container whether or not it is the one shown.
		/// </summary>
		public List<GameObject> GetIconList(Tabs tab, Kind kind)  // 3種固定のにそれらを取り出す関数
		{
			// タブに紐づくコンテナから該当するのを探して返す
			return m_containers[(int)tab].GetComponent<MenuTeamingIconContainers>().GetIconList(kind);
		}

		public List<GameObject> GetIconList(Tabs tab)  // 3種固定のにそれらを取り出す関数
		{
			List<GameObject> icon_all_list = new List<GameObject>();
			MenuTeamingIconContainers icon_container = m_containers[(int)tab].GetComponent<MenuTeamingIconContainers>();
			// Joins the three kinds in Front, Center, Rear order.
			icon_all_list.AddRange(icon_container.GetIconList(Kind.Front));
			icon_all_list.AddRange(icon_container.GetIconList(Kind.Center));
			icon_all_list.AddRange(icon_container.GetIconList(Kind.Rear));
			return icon_all_list;
		}
		#endregion

		public void Awake()
		{
			m_containers[0].SetActive(true);
			m_containers[1].SetActive(false);
			
			// Starts on the Own tab, so icons arranged before any ChangeTab go into the Own
			// container.
			m_now_tab = Tabs.Own;
			ChangeTab(Tabs.Own);
		}
		
		/// <summary>
		/// [生成時に必ず呼ばれるぜ]起動クラスから、それぞれのコンテナクラスのArrangeIconを読んでチャッカリ設定させる
		/// </summary>
		/// <param name="icon">Icon.</param>
		/// <param name="kind">Kind.</param>
		public void ArrangeIcon(GameObject icon, Kind kind)
		{
			// Uses the current tab, so ChangeTab must be called first to fill the Sup container.
			m_containers[(int)m_now_tab].GetComponent<MenuTeamingIconContainers>().ArrangeIcon(icon, kind);
		}

		/// <summary>
		/// タブ切り替え
		/// </summary>
		/// <param name="tab">Tab.</param>
		public void ChangeTab(Tabs tab = 0)
		{
			NowTab = tab;
			// Own shows container 0 and Sup shows container 1; the other container is hidden.
			m_containers[0].GetComponent<RectTransform>().gameObject.SetActive(tab == Tabs.Own);
			m_containers[1].GetComponent<RectTransform>().gameObject.SetActive(tab == Tabs.Sup);
		}

		/// <summary>
		/// 選択状態の確認
		/// </summary>
		public void CheckSelectedSubIcons(GameObject regular_icons)
		{
			// Only the current tab's icons are rechecked.
			m_containers[(int)m_now_tab].GetComponent<MenuTeamingIconContainers>().CheckSelectedSubIcons(regular_icons);
		}
	}
}
