using UnityEngine;

namespace Dalmeria.Arrow.Menu.ChallengeQuest
{
	/// <summary>
	/// Governing component of the challenge quest screens; the main and schedule panels keep it in their Arg.
	/// </summary>
	public class MenuChallengeQuest : MonoBehaviour
	{
	}
}
