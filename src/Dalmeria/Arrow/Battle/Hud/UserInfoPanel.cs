/*
 * Fills the left and right player names and the avatar icons, with their levels, for a two-sided
 * battle.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;

namespace Dalmeria.Arrow.Battle.Hud
{
    public class UserInfoPanel : MonoBehaviour
    {
        /// <summary>左右のプレイヤー名表示用(0:left 1:right)</summary>
        [SerializeField]
        private Text[] m_name_text = null;

        /// <summary>
        /// 左右のアバターアイコン表示用(0:left 1:right)
        /// </summary>
        [SerializeField]
        private AvatarIcon[] m_avatar_icon = null;

        /// <summary>キャラクター情報のセットアップ</summary>
        public void Setup( string playerNameL, string playerNameR, int avatarIconL, int avatarIconR, int levelL, int levelR )
        {
            // プレイヤー名表示
            m_name_text[0].text = playerNameL;
            // Index 0 is the left side and index 1 the right in both arrays, so each needs at
            // least two entries.
            m_name_text[1].text = playerNameR;

            //レベル表示
            m_avatar_icon[0].IconId = avatarIconL;
            // Each side's avatar id and level go onto the same AvatarIcon.
            m_avatar_icon[0].Level = levelL;

            m_avatar_icon[1].IconId = avatarIconR;
            m_avatar_icon[1].Level = levelR;
        }
    }
}
