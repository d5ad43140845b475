/*
 * Each frame reads the battle type and stage wave number and updates the round images when the
 * number changes. Arena mode turns on its single image; grand arena mode shows only the image
 * whose index equals the wave number.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Battle.Hud
{
	public class RoundNoPanel : MonoBehaviour {
		/// <summary>アリーナ用RoundImage</summary>
		[SerializeField]
		private Image m_arena_image = null;

		/// <summary>グランドアリーナ用RoundImage(１、２、３で３つ)</summary>
		[SerializeField]
		private Image[] m_round_images = null;

        /// <summary>表示しているラウンド数</summary>
        private int m_round_num_disp;

        /// <summary>初回化</summary>
		private void Awake () 
        {
            // 表示用の変数は適当に初期化
            m_round_num_disp = -1;
		}
		
        /// <summary>更新</summary>
		private void Update() 
        {
            // Battle types other than these two leave the images untouched.
            switch( BattleSystemManager.GetInstance().BattleSystemType )
            {
            case BattleSystemManager.SystemType.ARENA:
                {
                    int round_no = BattleSystemManager.GetInstance().StageWaveNo;
                    // m_round_num_disp starts at -1 from Awake, so the first frame with any other
                    // wave number always updates.
                    if( round_no != m_round_num_disp )
                    {
                        m_round_num_disp = round_no;
                        if( m_arena_image != null )
                        {
                            // Arena mode only ever turns its image on and never hides it.
                            m_arena_image.gameObject.SetActive( true );
                        }
                    }
                }
                break;
            case BattleSystemManager.SystemType.GRAND_ARENA:
                {
                    int round_no = BattleSystemManager.GetInstance().StageWaveNo;
                    if( round_no != m_round_num_disp )
                    {
                        m_round_num_disp = round_no;
                        for( int i = 0; i < m_round_images.Length; i++ )
                        {
                            if( m_round_images[i] != null )
                            {
                                // The wave number is compared directly with the index: wave 0
                                // shows the first image, wave 2 the third, and a wave number
                                // outside the array hides them all.
                                m_round_images[i].gameObject.SetActive( round_no == i );
                            }
                        }
                    }
                }
                break;
            }
		}
	}
}
