/*
 * Shows and hides the battle pause menu with three on/off sound switches, for BGM, SE and voice.
 * PauseStart activates the menu and runs setup, which registers the switch listeners on the first
 * call only and then sets each switch from the saved volume. Each listener writes a volume of 0 or
 * 1 to the save data and to AudioManager. PauseEnd hides the menu and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Battle.Hud
{

    public class PauseMenu : MonoBehaviour
    {
        /// <summary>ボタン選択状態管理BGM</summary>
        [SerializeField]
        private Utility.UI.RadioButton m_sound_button_bgm;

        /// <summary>ボタン選択状態管理SE</summary>
        [SerializeField]
        private Utility.UI.RadioButton m_sound_button_se;

        /// <summary>ボタン選択状態管理VOICE</summary>
        [SerializeField]
        private Utility.UI.RadioButton m_sound_button_voice;

        /// <summary>
        /// リスナーを設定したかどうか
        /// </summary>
        private bool m_setup_listner = false;

        /// <summary>ポーズメニュー開始</summary>
        public void PauseStart()
        {
            gameObject.SetActive( true );
            // setup runs on every open, so the switches reflect the current save data each time.
            this.setup();
        }

        /// <summary>ポーズメニュー終了</summary>
        public void PauseEnd()
        {
            gameObject.SetActive( false );
            // The listeners update SaveData as switches change; writing it out happens here, on
            // close.
            SaveData.Save();
        }

        /// <summary>セットアップ処理</summary>
        private void setup()
        {
            var sav_data = SaveData.GetInstance();

            // リスナーまだ設定していなかったら設定する
            if( !m_setup_listner )
            {
                // BGM
                m_sound_button_bgm.OnSelectedChanged.AddListener( x =>
                {
                    // Any selection other than 0 means on at full volume 1; selection 0 means
                    // muted.
                    float vol = ( x != 0 ) ? 1 : 0;

                    // セーブデータ更新
                    SaveData.GetInstance().AudioVolumeBgm = vol;

                    // 音声に反映
                    AudioManager.SetVolume( AudioManager.CategoryType.BGM, vol );
                } );

                // SE
                m_sound_button_se.OnSelectedChanged.AddListener( x =>
                {
                    // 今は演出とSEを分けない
                    float vol = ( x != 0 ) ? 1 : 0;

                    // セーブデータ更新

                    SaveData.GetInstance().AudioVolumeSe = vol;

                    // 音声に反映
                    AudioManager.SetVolume( AudioManager.CategoryType.SE, vol );
                } );

                // ボイス
                m_sound_button_voice.OnSelectedChanged.AddListener( x =>
                {
                    float vol = ( x != 0 ) ? 1 : 0;

                    // セーブデータ更新
                    SaveData.GetInstance().AudioVolumeVoice = vol;

                    // 音声に反映
                    AudioManager.SetVolume( AudioManager.CategoryType.VOICE, vol );
                } );

                // The flag keeps later PauseStart calls from adding the same listeners again.
                m_setup_listner = true;
            }

            // セーブデータから現在の設定を読んでボタンの状態を反映


            m_sound_button_bgm.Selected = ( sav_data.AudioVolumeBgm < float.Epsilon ) ? 0 : 1;
            // For each category, a saved volume below float.Epsilon, such as 0, selects off (0)
            // and any larger volume selects on (1).
            m_sound_button_se.Selected = ( sav_data.AudioVolumeSe < float.Epsilon ) ? 0 : 1;
            m_sound_button_voice.Selected = ( sav_data.AudioVolumeVoice < float.Epsilon ) ? 0 : 1;
        }

   }
}
