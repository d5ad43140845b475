/*
 * Shows a plus or minus sign sprite and exposes the caption speed of whichever sign is shown.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Battle.Hud
{
    /// <summary>
    /// 数値の+-記号を表示するクラス
    /// </summary>
    public class SignSprite : MonoBehaviour
    {
        /// <summary>レンダラー</summary>
        [SerializeField]
        private SpriteRenderer m_sprite_renderer;

        /// <summary>スプライト(+)</summary>
        [SerializeField]
        private Sign m_positive_sign;

        /// <summary>スプライト(-)</summary>
        [SerializeField]
        private Sign m_negative_sign;

        /// <summary>正の記号かどうか</summary>
        private bool m_is_positinve = true;

        /// <summary>
        /// テキストが正負
        /// </summary>
        public bool IsPositive
        {
            set
            {
                // m_is_positinve starts true, so the sprite changes only on a real flip; setting
                // true first leaves the sprite placed in the scene.
                if( m_is_positinve != value )
                {
                    m_is_positinve = value;
                    ( this.GetComponent<SpriteRenderer>() ).sprite = ( ( m_is_positinve ) ? m_positive_sign.sprite : m_negative_sign.sprite);
                }
            }
            get { return m_is_positinve; }
        }

        /// <summary>カウントアップ速度</summary>
        public float CaptionSpeed
        {
            // The speed is read from the serialized Sign entry that matches the current sign.
            get { return ( ( m_is_positinve ) ? m_positive_sign.caption_speed : m_negative_sign.caption_speed ); }
        }

        /// <summary>レンダラー</summary>
        public SpriteRenderer Renderer
        {
            get { return m_sprite_renderer; }
        }

        [System.Serializable]
        public class Sign
        {
            public Sprite sprite;
            public float caption_speed;
        }
    }
}
