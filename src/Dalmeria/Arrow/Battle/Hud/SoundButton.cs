/*
 * Shows a sound on/off button whose sprite and localized caption follow IsEnable. Start caches the
 * Image and child Text, then sets IsEnable from AudioManager's mute state.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Battle.Hud
{
    public class SoundButton : MonoBehaviour
    {
        /// <summary>
        /// Index 0 is the off sprite and index 1 the on sprite, so at least two entries are needed.
        /// </summary>
        public Sprite[] sprites;

        private Image m_image;
        private Text m_caption;
        private bool m_is_enable = true;

        public bool IsEnable
        {
            set
            {
                // The setter redraws on every assignment using the components cached in Start, so
                // it should only be set after Start has run.
                m_is_enable = value;
                UpdateView();
            }
            get { return m_is_enable; }
        }

        /// <summary>初期化</summary>
        void Start()
        {
            m_image = GetComponent<Image>();
            m_caption = GetComponentInChildren<Text>();

            // The initial state mirrors the audio manager: enabled unless muted.
            IsEnable = !AudioManager.IsMute();

            UpdateView();
        }

        /// <summary>サウンドボタン更新</summary>
        private void UpdateView()
        {
            if( IsEnable )
            {
                m_image.sprite = sprites[1];
                m_caption.text = LocalizeTable.GetText( "BATTLE_HUD_PAUSE_MENU_SOUND_ON" );
            }
            else
            {
                m_image.sprite = sprites[0];
                m_caption.text = LocalizeTable.GetText( "BATTLE_HUD_PAUSE_MENU_SOUND_OFF" );
            }
        }
    }
}
