/*
 * Shows the stage timer as MM:SS, capped at the wave time, and rewrites the text only when the
 * whole-second value changes.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Battle.Hud
{
	/// <summary>
	/// 制限時間表示用ラベル.
	/// 制限時間が存在するステージでのみ利用
	/// 制限時間が存在しないステージならラベル自体生成しないという意味
	/// </summary>
	public class TimeLabel : MonoBehaviour {

		/// <summary>Label.</summary>
		private UnityEngine.UI.Text label = null;

		/// <summary>表示している時間.</summary>
		private int display_time = int.MinValue;
		
		/// <summary>初期化.</summary>
		void Start () {
			label = GetComponentInChildren<UnityEngine.UI.Text>();
			display_time = int.MinValue;
		}
		
		/// <summary>更新.</summary>
		void Update () 
        {
            // ステージの時間を秒単位で取得
			int date = (int)BattleSystemManager.GetInstance().StageTimer;

            // 表示時間はしっかり補正
			if( date > (int)BattleSystemManager.GetInstance().WaveTime ) {
			    // The timer is truncated to whole seconds and held at WaveTime, so any larger
			    // value is shown as WaveTime.
			    date = (int)BattleSystemManager.GetInstance().WaveTime;
			}

			// display_time starts at int.MinValue, so the first frame always writes the text.
			if( display_time != date ) {
				// Splits into minutes and remaining seconds: 125 gives 2 and 5, shown as 02:05.
				int dm = date / 60;
                int ds = date - dm * 60;
				label.text = string.Format("{0:D2}:{1:D2}", dm, ds);
				display_time = date;
			}
		}
	}
}
