using UnityEngine;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// The life gauge over a character (a HUD part the character holds).
	/// </summary>
	public class BattleHudLifeGauge : MonoBehaviour
	{
	}
}
