/*
 * Sets up one reward row. Awake hides the three icon objects, and then a Set method turns on the
 * icon that fits the reward and fills the amount and name texts. The amount is written as "×" plus
 * the number with digit grouping, so 12345 shows as ×12,345 under a culture that groups with
 * commas, and 0 shows as ×0.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Mission {
	public class MenuMissionRewardElement : MonoBehaviour {

		[SerializeField]
		private Sprite m_premium_image = null;

		[SerializeField]
		private Text m_name_text = null;

		[SerializeField]
		private GameObject m_char_icon = null;
		[SerializeField]
		private GameObject m_avatar_icon = null;
		[SerializeField]
		private GameObject m_normal_img = null;

		[SerializeField]
		private Sprite[] m_currency_sprites = null;
		[SerializeField]
		private Sprite m_stamina_sprites = null;

		[SerializeField]
		private Text m_num_txt = null;


		/// <summary>
		/// If the prefab is active, Awake runs during Instantiate, before the caller's Set call, so
		/// this reset does not hide an icon that a Set method has just shown.
		/// </summary>
		public void Awake() {
			m_normal_img.SetActive(false);
			m_char_icon.SetActive(false);
			m_avatar_icon.SetActive(false);
		}


		/// <summary>
		/// チーム経験値要素のセットアップ
		/// </summary>
        /// <param name="num">経験値ポイント</param>
		public void SetTeamExp(int num = 0) {
			m_avatar_icon.SetActive(true);
			m_num_txt.text = "×" + num.ToString("#,0");
			m_name_text.text = LocalizeTable.GetText("DESAIN_FONT_000");
		}


		/// <summary>
		/// スタミナ要素のセットアップ
		/// </summary>
        /// <param name="num">スタミナポイント</param>
		public void SetStamina(int num = 0) {
			m_normal_img.GetComponent<Image>().sprite = m_stamina_sprites;
			m_normal_img.SetActive(true);
			m_num_txt.text = "×" + num.ToString("#,0");
			m_name_text.text = LocalizeTable.GetText("GUILD_RAID_CONSUME_STAMINA_NUM", "");
		}


		/// <summary>
		/// 通貨要素のセットアップ
		/// </summary>
        /// <param name="num">所持数</param>
        /// <param name="type">通貨タイプ</param>
		public void SetCurrency(int num, int type) {
			// The type is used directly as an index into m_currency_sprites, so the array needs at
			// least type + 1 entries, for example eight for type 7. A larger type throws
			// IndexOutOfRangeException.
			m_normal_img.GetComponent<Image>().sprite = m_currency_sprites[type];
			m_normal_img.SetActive(true);
			m_num_txt.text = "×" + num.ToString("#,0");


			switch (type) {
			case 1:
				m_name_text.text = LocalizeTable.GetText("MASTER_ITEM_DATA_NAME_20499999");
				break;

			case 2:
				m_name_text.text = LocalizeTable.GetText("QUEST_RESULT_GET_CLEAR_COIN");
				break;

			case 3:
				m_name_text.text = LocalizeTable.GetText("INVENTORY_ARENA_MEDAL");
				break;

			case 4:
				m_name_text.text = LocalizeTable.GetText("INVENTORY_GUILD_MEDAL");
				break;

			case 5:
				m_name_text.text = LocalizeTable.GetText("INVENTORY_COSMO_MEDAL");
				break;

			// For 6, and for any type outside 1 to 7, the name text keeps whatever it held before.
			case 6:
				//--なし
				break;

			case 7:
				m_name_text.text = LocalizeTable.GetText("INVENTORY_GARENA_MEDAL");
				break;

			default:

				break;
			}
		}


		/// <summary>
		/// アイテムの要素をセットアップする
		/// </summary>
        /// <param name="num">所持数</param>
        /// <param name="item_id">アイテムID</param>
		public void SetItem(int num, int item_id) {

			//--プレミアムか？
			if (item_id == 20499998) {
				// Only this one id takes the sprite path; every other id is drawn through CharIcon
				// with the owned count hidden. On both paths the name key is the prefix plus the
				// id, so id 123 looks up MASTER_ITEM_DATA_NAME_123.
				m_normal_img.GetComponent<Image>().sprite = m_premium_image;
				m_normal_img.SetActive(true);
				m_num_txt.text = "×" + num.ToString("#,0");
				m_name_text.text = LocalizeTable.GetText("MASTER_ITEM_DATA_NAME_" + item_id.ToString());
			}
			else {
				m_char_icon.SetActive(true);
				m_char_icon.GetComponent<Menu.Common.CharIcon>().SetIcon(item_id, 0);
				m_char_icon.GetComponent<Menu.Common.CharIcon>().IsDisplayOwnedCount = false;
				m_num_txt.text = "×" + num.ToString("#,0");
				m_name_text.text = LocalizeTable.GetText("MASTER_ITEM_DATA_NAME_" + item_id.ToString());
			}
		}
	}
}
