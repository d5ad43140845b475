/*
 * An empty component with no fields or behaviour of its own.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Effect;

namespace Dalmeria.Arrow.Battle
{
	public class BattleDebugTutorialParamData : MonoBehaviour
	{
	}
}
