using UnityEngine;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// The resistance icons over a character (a HUD part the character holds).
	/// </summary>
	public class BattleHudResIcons : MonoBehaviour
	{
	}
}
