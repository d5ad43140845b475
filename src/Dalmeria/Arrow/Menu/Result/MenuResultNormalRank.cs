/*
 * Provides one public method per result rank, each playing the matching battle result sound from
 * the CMN_SE bank.
 */
using UnityEngine;

using Dalmeria.Arrow.Utility.Audio;

namespace Dalmeria.Arrow.Menu.Result
{
	public class MenuResultNormalRank : MonoBehaviour
	{
		public void OnSeCallPerfect()
		{
			AudioManager.PlayBank( "CMN_SE" , "BATTLE_RESULT_PERFECT" , 0.0f );
		}

		public void OnSeCallGood()
		{
			AudioManager.PlayBank( "CMN_SE" , "BATTLE_RESULT_GOOD" , 0.0f );
		}
		
		public void OnSeCallNormal()
		{
			AudioManager.PlayBank( "CMN_SE" , "BATTLE_RESULT_NORMAL" , 0.0f );
		}

	}
}
