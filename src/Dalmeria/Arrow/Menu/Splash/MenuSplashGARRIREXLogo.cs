/*
 * Picks, in Awake, which of six logo sprites Logo returns, based on the DPI the screen reports.
 */
using UnityEngine;


namespace Dalmeria.Arrow.Menu.Splash
{
	public class MenuSplashGARRIREXLogo : MonoBehaviour
	{
		/// <summary>
		/// Assigned only in Awake; before that, Logo returns null.
		/// </summary>
		private Sprite m_logo;
		public Sprite Logo
		{
			get {
				return m_logo;
			}
		}
		
		[SerializeField] private Sprite m_logo_132_ppi;
		[SerializeField] private Sprite m_logo_163_ppi;
		[SerializeField] private Sprite m_logo_216_ppi;
		[SerializeField] private Sprite m_logo_264_ppi;
		[SerializeField] private Sprite m_logo_326_ppi;
		[SerializeField] private Sprite m_logo_468_ppi;

		public void Awake()
		{
			float dpi = Screen.dpi;

			// The fallback for a DPI at or below 132, which includes 0, reported when Unity cannot
			// determine the DPI.
			m_logo = m_logo_132_ppi;

			// Each band includes its upper bound. For example, dpi 163 uses the 163 sprite, 300
			// uses the 326 sprite, and anything above 326 uses the 468 sprite.
			if (132 < dpi && dpi <= 163)
			{
				m_logo = m_logo_163_ppi;
			}
			else if (163 < dpi && dpi <= 216)
			{
				m_logo = m_logo_216_ppi;
			}
			else if (216 < dpi && dpi <= 264)
			{
				m_logo = m_logo_264_ppi;
			}
			else if (264 < dpi && dpi <= 326)
			{
				m_logo = m_logo_326_ppi;
			}
			else if (326 < dpi && dpi <= 468)
			{
				m_logo = m_logo_468_ppi;
			}
			else if (468 < dpi)
			{
				m_logo = m_logo_468_ppi;
			} 

		}

	}
}
