/*
 * Picks, once in Awake, which of six serialized sprites Logo returns, based on Screen.dpi. Each
 * sprite covers the range above the previous threshold up to its own. A dpi at or below 132,
 * including 0, keeps the 132 sprite, and anything above 326 gets the 468 sprite.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Menu.Splash
{
	public class MenuSplashDORBETORLogo : MonoBehaviour
	{
		private Sprite m_logo;

		public Sprite Logo
		{
			get
			{
				return m_logo;
			}
		}

		[SerializeField]
		private Sprite m_logo_132_ppi;
		[SerializeField]
		private Sprite m_logo_163_ppi;
		[SerializeField]
		private Sprite m_logo_216_ppi;
		[SerializeField]
		private Sprite m_logo_264_ppi;
		[SerializeField]
		private Sprite m_logo_326_ppi;
		[SerializeField]
		private Sprite m_logo_468_ppi;

		public void Awake()
		{
			float dpi = Screen.dpi;

			m_logo = m_logo_132_ppi;

			// Example: a dpi of 200 fails this test and matches 163 < dpi <= 216, which selects
			// m_logo_216_ppi.
			if (dpi > 132 && dpi <= 163)
			{
				m_logo = m_logo_163_ppi;
			}
			else if (dpi > 163 && dpi <= 216)
			{
				m_logo = m_logo_216_ppi;
			}
			else if (dpi > 216 && dpi <= 264)
			{
				m_logo = m_logo_264_ppi;
			}
			else if (dpi > 264 && dpi <= 326)
			{
				m_logo = m_logo_326_ppi;
			}
			else if (dpi > 326 && dpi <= 468)
			{
				m_logo = m_logo_468_ppi;
			}
			else if (dpi > 468)
			{
				m_logo = m_logo_468_ppi;
			}
		}
	}
}
