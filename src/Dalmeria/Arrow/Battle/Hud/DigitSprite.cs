/*
 * Shows one decimal digit as a sprite taken from a serialized table indexed by the digit, and
 * exposes the caption speed stored for that digit in the same table.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Battle.Hud {
    public class DigitSprite : MonoBehaviour
    {
        /// <summary>スプライトレンダラー</summary>
        [SerializeField]
        private SpriteRenderer m_sprite_renderer;

        /// <summary>数字スプライトテーブル</summary>
        [SerializeField]
        private Digit[] m_digit;

        /// <summary>表示数値</summary>
        private int m_value;

        /// <summary>表示数値</summary>
        public int Value
        {
            set
            {
                // Values outside 0 to 9 are ignored, as is the current value; since m_value starts
                // at 0, setting 0 before any other digit leaves the sprite as placed in the scene.
                if( m_value != value && value >= 0 && value < 10 )
                {
                    m_value = value;

                    // The sprite is changed on the SpriteRenderer found on this object rather than
                    // through m_sprite_renderer, and nothing changes if none is found.
                    SpriteRenderer renderer = GetComponent<SpriteRenderer>();
                    if( renderer != null )
                    {
                        renderer.sprite = m_digit[m_value].sprite;
                    }
                }
            }
            get { return m_value; }
        }

        /// <summary>カウントアップ速度</summary>
        public float CaptionSpeed
        {
            // The speed comes from the table entry for the current digit, so m_digit needs an
            // entry for each digit from 0 to 9.
            get { return m_digit[m_value].caption_speed; }
        }

        /// <summary>レンダラー</summary>
        public SpriteRenderer Renderer
        {
            get { return m_sprite_renderer; }
        }

        [System.Serializable]
        public class Digit
        {
            public Sprite sprite;
            public float caption_speed;
        }
    }
}
