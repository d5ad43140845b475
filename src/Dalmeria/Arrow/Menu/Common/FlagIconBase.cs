using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.Common
{
		/// <summary>
		/// アイコンと文字を表示する旗アイコンの基底
		///  JAPAN = 392
		///  USA = 840
		/// </summary>
		public class FlagIconBase : MonoBehaviour
		{
				/// <summary>
				/// アイコン(IDに応じて画像をアタッチ)
				/// </summary>
				[SerializeField]
				private Image m_icon_image;

				/// <summary>
				/// 文章表示フレーム
				/// </summary>
				[SerializeField]
				private Text m_caption_text;

				/// <summary>
				/// 各アイコン画像
				/// </summary>
				[SerializeField]
				private Sprite[] m_sprites = null;


				/// <summary>
				/// 文字の表示/非表示
				/// </summary>
				public bool CaptionVisible
				{
						// This reports the caption's own active flag, not whether it is visible in
						// the hierarchy.
						get { return m_caption_text.gameObject.activeSelf; }
						set{ m_caption_text.gameObject.SetActive(value); }
				}

				/// <summary>
				/// アイコンID
				/// </summary>
				protected string IconID
				{
						get { return m_icon_id; }

						set
						{
								m_icon_id = value;

								// The sprite is chosen by name suffix, and the first match wins.
								// An empty id (no flag) or no match makes the image sprite null.
								// Null entries in m_sprites throw.
								m_icon_image.sprite = string.IsNullOrEmpty(m_icon_id) ? null : m_sprites.FirstOrDefault(e => e.name.EndsWith(m_icon_id));
						}
				}

				/// <summary>
				/// 文字
				/// </summary>
				protected string Caption
				{
						get { return m_caption_text.text; }

						set
						{
								m_caption_text.text = value;
						}
				}

				/// <summary>
				/// アイコンID
				/// </summary>
				private string m_icon_id = string.Empty;
		}
}
