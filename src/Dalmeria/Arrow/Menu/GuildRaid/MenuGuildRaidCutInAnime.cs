/*
 * On Start, sets the animator's ChaserFlag when an animator is assigned; OnAnimeEnd hides this
 * object, and Update and PlaySE do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.GuildRaid
{
	public class MenuGuildRaidCutInAnime : MonoBehaviour
	{
		[SerializeField]
		Animator m_animator;

		void Update()
		{
		}

		public void OnAnimeEnd()
		{
			gameObject.SetActive(false);
		}

		void Start()
		{
			if (m_animator != null)
			{
				m_animator.SetBool("ChaserFlag", true);
			}
		}

		public void PlaySE()
		{
		}
	}
}
