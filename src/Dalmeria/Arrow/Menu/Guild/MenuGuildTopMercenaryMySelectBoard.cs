/*
 * A unit board that keeps its defending state in its Button's interactable flag. A defending board
 * cannot be clicked, and it shows an optional marker object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.Guild
{
    /// <summary>
    /// 援軍に出す傭兵選択クラス（ボードバージョン）
    /// </summary>
    public class MenuGuildTopMercenaryMySelectBoard : MenuGuildMercenaryBoardBase
    {
        //----------------- serialize --------------------
        #region 参照

        [SerializeField]
        private GameObject m_defending_go = null;

        #endregion

        #region property

        /// <summary>
        /// 防衛中かフラグ
        /// </summary>
        public bool IsDefending
        {
            get
            {
                // 反転したフラグを返す
                return !(GetComponent<Button>().interactable);
            }
            set
            {
                // ボタンのフラグ反転
                GetComponent<Button>().interactable = !value;

                // ゲームオブジェクトがあれば、オンオフ
                if (m_defending_go != null)
                {
                    // The marker is optional. Without it, a defending unit is marked only by the
                    // disabled button.
                    m_defending_go.SetActive(value);
                }
            }
        }

        #endregion
    }
}
