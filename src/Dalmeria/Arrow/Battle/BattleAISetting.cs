using UnityEngine;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// A character's AI setting object (loaded with the character's data).
	/// </summary>
	public class BattleAISetting : MonoBehaviour
	{
	}
}
