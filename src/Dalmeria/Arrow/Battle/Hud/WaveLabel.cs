/*
 * Shows the current wave over the maximum wave, rewriting the label only when either value
 * changes.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Battle.Hud {
    public class WaveLabel : MonoBehaviour {

        /// <summary>Label.</summary>
        private UnityEngine.UI.Text label = null;

        /// <summary>現在のウェーブ表示</summary>
        private int display_num = int.MinValue;

        /// <summary>ウェーブ最大値表示</summary>
        private int display_max = int.MinValue;

        // Use this for initialization
        void Start() {
            label = GetComponentInChildren<UnityEngine.UI.Text>();
            display_num = int.MinValue;
            display_max = int.MinValue;
        }

        // Update is called once per frame
        void Update() {
            // 現在のウェーブ数とウェーブ最大値取得

            var num = BattleSystemManager.GetInstance().StageWaveNo + 1;
            // StageWaveNo counts from 0 and is shown from 1: wave number 0 with a maximum of 3
            // reads 1/3.
            var max = BattleSystemManager.GetInstance().StageWaveMax;

            // Both sentinels start at int.MinValue, so the first frame always writes the text.
            if( display_num != num || display_max != max ) {
                label.text = string.Format( "{0}/{1}", num, max );
                display_num = num;
                display_max = max;
            }
        }
    }
}
