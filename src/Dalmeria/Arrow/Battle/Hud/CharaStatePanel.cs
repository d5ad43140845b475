/*
 * Fills a fixed row of ICON_NUM character icons from an array of battle characters.
 * SetBattleCharacters first creates any missing icon from a prefab and hides every slot. It then
 * assigns characters by index and shows only the first BattleHud IconUseNum of them. Each icon
 * then updates itself from its character.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Battle.Hud
{
    /// <summary>
    /// キャラクターの状態を表示するパネル
    /// </summary>
    public class CharaStatePanel: MonoBehaviour
    {
        /// <summary>アイコンの数</summary>
        private const int ICON_NUM = 5;

        /// <summary>キャラクターのアイコン配列</summary>
        public CharaStateIcon[] icons;

        /// <summary>アイコンのルート</summary>
        public GameObject icon_root;

        /// <summary>アイコンのプレハブ</summary>
        [SerializeField]
        private GameObject m_state_icon_prefab = null;

        /// <summary>キャラクター情報のセットアップ</summary>
        public void SetBattleCharacters( BattleCharacter[] characters )
        {
            // 一旦全部解除
            for( int i = ICON_NUM - 1; i >= 0; i-- )
            {
                // Empty slots are filled from the prefab and existing icons are reused, so
                // repeated calls do not create duplicates.
                if( icons[i] == null )
                {
                    GameObject icon = (GameObject)Instantiate( m_state_icon_prefab );
                    icons[i] = icon.GetComponent<CharaStateIcon>();
                    // A new icon has no character yet, so this assignment matches the current
                    // value and the setter skips SetupCharacter.
                    icons[i].Character = null;
                    // Each new icon is appended under icon_root; when every slot is empty, the
                    // reverse loop adds Icon5 first and Icon1 last.
                    icon.transform.SetParent( icon_root.transform );
                    icon.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                    icon.transform.localScale = Vector3.one;
                    // Names run Icon1 to Icon5 by slot index.
                    icon.name = "Icon" + (i + 1);

                    // ON! OFF! ボタン
                    UnityEngine.UI.Button button_active = icons[i].chara_icon.gameObject.GetComponent<UnityEngine.UI.Button>();
                    if( button_active != null )
                    {
                        // The lambda captures this iteration's icon variable, so each button
                        // reports its own icon GameObject to BattleHud.
                        button_active.onClick.AddListener( () =>
                        {
                            BattleHud.GetInstance().OnClickActiveSkill( icon );
                        } );
                    }
                }

                // Every slot is hidden first, including icons kept from an earlier call.
                icons[i].gameObject.SetActive( false );
            }

            // 必要数分設定する
            for( int i = 0; i < characters.Length; i++ )
            {
                // Slots are matched to characters by index, so characters can hold at most
                // ICON_NUM entries. Slots past its length keep whatever character they had before,
                // but stay hidden.
                icons[i].Character = characters[i];
            }

            // 使用するアイコン数分だけ表示する
            for( int i = 0; i < characters.Length; i++ )
            {
                // Only slots below IconUseNum are shown: with 3 characters and IconUseNum 2, slots
                // 0 and 1 appear and slot 2 holds its character while hidden.
                if( i < BattleHud.GetInstance().IconUseNum )
                {
                    icons[i].gameObject.SetActive( true );
                }
            }
        }

        /// <summary>初期化</summary>
        void Start()
        {
        }

        /// <summary>更新</summary>
        void Update()
        {
        }
    }
}
