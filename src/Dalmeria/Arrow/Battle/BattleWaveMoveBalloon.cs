/*
 * Shows one of three wave-change balloons. StartBalloon activates the chosen balloon, plays its
 * animator state from the start and plays its sound from the CMN_SE bank. EndBalloon hides every
 * balloon and disables the animator, and Awake calls it so all balloons start hidden.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Audio;

namespace Dalmeria.Arrow.Battle
{
	public class BattleWaveMoveBalloon : MonoBehaviour 
	{
		private const int BALLOON_NUM = 3;

		[SerializeField] private Animator balloon_anime;
		[SerializeField] private GameObject[] balloon = new GameObject[BALLOON_NUM];

		/// <summary>
		/// Both tables are indexed by balloon number and need BALLOON_NUM entries each.
		/// </summary>
		private static string[] s_animation_name_list = new string[]{ 
			"Base Layer.Balloon",
			"Base Layer.Balloon2",
			"Base Layer.Balloon3",
		};
		private static string[]	s_se_list = new string[]{ 
			"CMN_HUKIDASHI_01", 
			"CMN_HUKIDASHI_01", 
			"CMN_HUKIDASHI_02", 
		};

		public void StartBalloon( int no )
		{
			// Out-of-range numbers are clamped, so 5 selects balloon 2 and -1 selects balloon 0.
			no = Mathf.Clamp( no, 0, BALLOON_NUM - 1 );
			balloon[no].SetActive( true );
			balloon_anime.enabled = true;
			balloon_anime.Play( s_animation_name_list[no], 0, 0.0f );
			AudioManager.PlayBank( "CMN_SE", s_se_list[no], 0.0f );
		}

		public void EndBalloon()
		{
			for( int i = 0 ; i < BALLOON_NUM ; i ++ ){
				balloon[i].SetActive( false );
			}
			balloon_anime.enabled = false;
		}

		private void Awake()
		{
			EndBalloon();
		}
	}
}
