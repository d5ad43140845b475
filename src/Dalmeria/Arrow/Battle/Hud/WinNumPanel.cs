/*
 * Shows win stars for both sides in grand arena mode. Update compares the left win count and the
 * right lose count from BattleSystemManager with the values last shown. On a change it calls
 * updateWinImage, which shows the first num images for that side and hides the rest.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Battle.Hud
{
	public class WinNumPanel : MonoBehaviour {

		/// <summary>左右表示用</summary>
		private enum WinDisp {
			LEFT,
			RIGHT,
			/// <summary>
			/// NUM is the number of sides and sizes m_win_num_disp.
			/// </summary>
			NUM
		}

		/// <summary>グランドアリーナ用 勝利数表示用画像 左プレイヤー</summary>
		[SerializeField]
		private Image[] m_win_star_image_l = null;

		/// <summary>グランドアリーナ用 勝利数表示用画像 右プレイヤー</summary>
		[SerializeField]
		private Image[] m_win_star_image_r = null;

        /// <summary>表示用の変数</summary>
        private int[] m_win_num_disp = new int[(int)WinDisp.NUM];

        /// <summary>初期化処理</summary>
		private void Awake () 
        {
            // 表示用の変数は適当に初期化
            m_win_num_disp[(int)WinDisp.LEFT] = -1;
            // -1 differs from a count of 0, so the first Update draws both sides.
            m_win_num_disp[(int)WinDisp.RIGHT] = -1;
		}
		
        /// <summary>更新処理</summary>
		private void Update () 
        {
            // 左 プレイヤー勝利数を参照
            if( m_win_num_disp[(int)WinDisp.LEFT] != BattleSystemManager.GetInstance().GrandArenaWinCount )
            {
                // 更新する
                m_win_num_disp[(int)WinDisp.LEFT] = BattleSystemManager.GetInstance().GrandArenaWinCount;
                // The left side follows GrandArenaWinCount and the right side GrandArenaLoseCount.
                updateWinImage( m_win_num_disp[(int)WinDisp.LEFT], m_win_star_image_l );
            }

            // 右 敵勝利数を参照
            if( m_win_num_disp[(int)WinDisp.RIGHT] != BattleSystemManager.GetInstance().GrandArenaLoseCount )
            {
                // 更新する
                m_win_num_disp[(int)WinDisp.RIGHT] = BattleSystemManager.GetInstance().GrandArenaLoseCount;
                updateWinImage( m_win_num_disp[(int)WinDisp.RIGHT], m_win_star_image_r );
            }
		}

        /// <summary>指定した値に合わせて画像表示を更新する</summary>
        private void updateWinImage( int num, Image[] images )
        {
            // 画像が無ければ何もしない
            if( images == null )
            {
                // m_win_num_disp is updated before this check, so a null array is not retried
                // until the count changes again.
                return;
            }

            // 表示できる数に丸める
            if( num > images.Length )
            {
                // Counts above the number of images are capped: 5 wins with 3 images shows all
                // three.
                num = images.Length;
            }

            for( int i = 0; i < num; i++ )
            {
                // nullチェックを付けて処理
                if( images[i] != null )
                {
                    images[i].gameObject.SetActive( true );
                }
            }

            // Images from num onward are hidden, so a lower count also turns stars off: num 1 with
            // 3 images shows the first and hides the other two.
            for( int i = num; i < images.Length; i++ )
            {
                // nullチェックを付けて処理
                if( images[i] != null )
                {
                    images[i].gameObject.SetActive( false );
                }
            }
        }
    }
}
