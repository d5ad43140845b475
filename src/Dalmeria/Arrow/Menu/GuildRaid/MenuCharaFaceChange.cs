/*
 * Swaps a character image to its sub-enemy sprite when one is assigned; with none set, the image
 * stays as it is.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.GuildRaid
{
	/// <summary>
	/// キャラクター画像の表情差し替え
	/// </summary>
	public class MenuCharaFaceChange : MonoBehaviour
	{
		[SerializeField]
		private Image m_image = null;
		/// <summary>サブの敵として出す時の画像</summary>
		[SerializeField]
		private Sprite m_sub_enemy_sprite = null;

		/// <summary>サブの敵の画像にする</summary>
		public void SetSubEnemyImage()
		{
			if (m_sub_enemy_sprite != null)
			{
				m_image.sprite = m_sub_enemy_sprite;
			}
		}
	}
}
