/*
 * Shows the player's avatar on the result screen. Update keeps polling GameParameter until user
 * info exists, then sets the icon once. A level passed to SetLevel takes priority over the team
 * level from user info, whichever of the two runs first.
 */
using UnityEngine;

// =====
// MenuResultAvatar
// =====
namespace Dalmeria.Arrow.Menu.Result
{
	public class MenuResultAvatar : MonoBehaviour
	{
		[SerializeField] private Dalmeria.Arrow.Menu.Common.AvatarIcon m_avatar_icon = null;

		private bool m_update_icon = false;
		/// <summary>
		/// int.MinValue marks that SetLevel has not been called yet, so Update knows to fall back
		/// to the team level.
		/// </summary>
		private int  m_level       = int.MinValue;

		public void SetLevel(int level)
		{
			if (m_level != level)
			{
				m_level = level;
				m_avatar_icon.Level = m_level;
			}
		}
		private void Start()
		{
		}
		private void Update()
		{
			var param = GameParameter.GetInstance();
			if (param != null)
			{
				// ユーザーデータ情報
				var user_info = param.UserInfo;
				if (user_info != null)
				{
					// アイコンの更新 (ユーザー情報取得済みであることを想定)
					if (m_update_icon == false)
					{
						m_avatar_icon.IconId = user_info.Avatar;
						if (m_level == int.MinValue)
						{
							m_avatar_icon.Level = user_info.TeamLevel;
						}
						m_update_icon = true;
					}
				}
			}
		}
	}
}
