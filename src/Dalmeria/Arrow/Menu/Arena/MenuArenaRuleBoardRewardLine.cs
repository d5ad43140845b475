/*
 * Fills one rules reward row from a reward entry, setting the rank, money, arena money and gem
 * texts plus item icons with their counts.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;

namespace Dalmeria.Arrow.Menu.Arena
{
	public class MenuArenaRuleBoardRewardLine : MonoBehaviour
	{
		[SerializeField] private GameObject[] m_item_icon_go;
		[SerializeField] private Text[] m_item_num_text;
		[SerializeField] private Text m_gem_num_text;
		[SerializeField] private Text m_money_num_text;
		[SerializeField] private Text m_arena_money_num_text;
		[SerializeField] private Text m_rank_num_text;

		public void Setup(MenuArena.InMenuShareInfo.InMenuRewardInfo rw)
		{
			m_rank_num_text.text = rw.From.ToString();
			m_money_num_text.text = rw.Money.ToString();
			m_arena_money_num_text.text = rw.MoneyArena.ToString();
			m_gem_num_text.text = rw.Gem.ToString();

			int i = 0;
			// Each item fills slot i. ItemId must fit the slot arrays, and ItemNum must be at
			// least as long as ItemId.
			for(; i < rw.ItemId.Length; ++i)
			{
				m_item_num_text[i].text = rw.ItemNum[i].ToString();
				
				CharIcon cico = m_item_icon_go[i].GetComponent<CharIcon>();
				cico.IconId = rw.ItemId[i];
			}

			// i carries over from the item loop, so only the leftover slots are hidden. With 4
			// slots and 2 items, slots 2 and 3 are hidden.
			for(; i < m_item_icon_go.Length; ++i)
			{
				m_item_num_text[i].gameObject.SetActive(false);
				m_item_icon_go[i].SetActive(false);
			}
		}
	}
}
