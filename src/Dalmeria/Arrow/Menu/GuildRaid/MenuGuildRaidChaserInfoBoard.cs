/*
 * Shows or hides the chaser info objects and swaps the back board sprite; its Awake and OnDestroy
 * hooks are empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.GuildRaid
{
	public class MenuGuildRaidChaserInfoBoard : MonoBehaviour
	{
		[SerializeField]
		Image m_backboard;
		[SerializeField]
		GameObject m_appear_objects;

		public void Awake()
		{
		}
		
		public void OnDestroy()
		{
		}

		public void SetActiveChaserInfo(bool is_active)
		{
			m_appear_objects.SetActive(is_active);
		}

		public void SetBackBoard(Sprite image)
		{
			m_backboard.sprite = image;
		}
	}
}
