/*
 * Sets the battle title text shown on the replay panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Battle.Hud
{
    public class ReplayTitlePanel : MonoBehaviour
    {
        /// <summary>バトルタイトルのTextオブジェクト</summary>
        [SerializeField]
        private Text m_title_text = null;

        /// <summary>
        /// とりあえずタイトルだけ設定する
        /// </summary>
        public void Setup( string titleName )
        {
            m_title_text.text = titleName;
        }
    }
}
