/*
 * Holds references to one mercenary button's icon, labels and two buttons and exposes them as
 * properties. It has no behaviour of its own, so callers fill in the texts and attach click
 * listeners.
 */
using UnityEngine;

using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;

using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.Guild
{
	/// <summary>
	/// 傭兵選択/一括操作ボタン
	/// populateヒエラルキーに複製して使用
	/// </summary>
    public class MenuGuildMercenaryButton : MonoBehaviour
    {
		/// <summary>キャラアイコン</summary>
		[SerializeField]
		private Dalmeria.Arrow.Menu.Common.CharIcon m_char_icon = null;

		/// <summary>説明文</summary>
		[SerializeField]
		private Text m_info_text = null;

		/// <summary>ボタン文</summary>
		[SerializeField]
		private Text m_button_text = null;

		/// <summary>ボタン（選択確定、一括操作決定</summary>
		[SerializeField]
		private Button m_button = null;

		/// <summary>ボタン(キャラアイコンタップ)</summary>
		[SerializeField]
		private Button m_button_chara = null;

		/// <summary>キャラ名テキスト</summary>
		[SerializeField]
		private Text m_chara_name_text = null;

		/// <summary>コイン数テキスト</summary>
		[SerializeField]
		private Text m_coin_num_text = null;


		/// <summary>キャラアイコン</summary>
		public Dalmeria.Arrow.Menu.Common.CharIcon Icon 
		{
			get { return m_char_icon; }
		}
		/// <summary>説明テキスト</summary>
		public string InfoText {
			// The text properties read and write the UI labels directly, so the value read back is
			// whatever the label currently shows.
			get { return m_info_text.text; }
			set { m_info_text.text = value; }
		}

		/// <summary>ボタンテキスト</summary>
		public string ButtonText {
			get { return m_button_text.text; }
			set { m_button_text.text = value; }
		}

		/// <summary>キャラクター名テキスト</summary>
		public string CharaNameText {
			get { return m_chara_name_text.text; }
			set { m_chara_name_text.text = value; }
		}

		/// <summary>コイン数</summary>
		public string CoinNumText {
			// Takes a string, so any number formatting is left to the caller.
			get { return m_coin_num_text.text; }
			set { m_coin_num_text.text = value; }
		}

		/// <summary>ボタンをクリックした時の挙動</summary>
		public Button.ButtonClickedEvent onClickButton {
			// Returns the Button's own onClick event, so listeners added here attach to that
			// Button directly.
			get { return m_button.onClick; }
		}

		/// <summary>キャラクターのアイコンをクリックした時の挙動</summary>
		public Button.ButtonClickedEvent onClickButtonChara {
			// This is a separate event from onClickButton, so taps on the character icon do not
			// trigger the main button's listeners.
			get { return m_button_chara.onClick; }
		}
    }
}
