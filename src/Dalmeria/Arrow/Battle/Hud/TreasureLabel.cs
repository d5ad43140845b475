/*
 * Shows the treasure count from BattleSystemManager, rewriting the label only when the count
 * changes.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Battle.Hud {
    public class TreasureLabel : MonoBehaviour {

        /// <summary>Label.</summary>
        private UnityEngine.UI.Text label = null;

        /// <summary>現在の獲得宝箱数</summary>
        private int display_num = int.MinValue;

        // Use this for initialization
        void Start() {
            label = GetComponentInChildren<UnityEngine.UI.Text>();
            display_num = int.MinValue;
        }

        // Update is called once per frame
        void Update() {
            // 宝箱数取得
            var num = BattleSystemManager.GetInstance().TreasureNum;

            // display_num starts at int.MinValue, so the first frame always writes the count.
            if( display_num != num ) {
                label.text = num.ToString();
                display_num = num;
            }
        }
    }
}
