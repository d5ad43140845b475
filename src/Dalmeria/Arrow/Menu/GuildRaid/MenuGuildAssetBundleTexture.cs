/*
 * Exposes the sprites for one raid area through read-only properties so area screens can take
 * their background, board panel image and chaser dialog background from the area's asset.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Menu.GuildRaid
{
	/// <summary>
	/// レイドエリアごとの画像をまとめたコンポーネント (エリアのアセットのルートに付く)
	/// </summary>
	public class MenuGuildAssetBundleTexture : MonoBehaviour
	{
		[SerializeField]
		private Sprite m_main_bg = null;
		[SerializeField]
		private Sprite m_select_title_image = null;
		[SerializeField]
		private Sprite m_repel_chaser_dialog_bg = null;

		/// <summary>エリア画面の背景</summary>
		public Sprite MainBG { get { return m_main_bg; } }
		/// <summary>エリアボードのパネル画像</summary>
		public Sprite SelectTitleImage { get { return m_select_title_image; } }
		/// <summary>追跡者ダイアログの背景</summary>
		public Sprite RepelChaserDialogBG { get { return m_repel_chaser_dialog_bg; } }
	}
}
