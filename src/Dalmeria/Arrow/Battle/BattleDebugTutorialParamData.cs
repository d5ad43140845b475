using UnityEngine;
using SimpleJSON;
using Dalmeria.Arrow.Component;
using Dalmeria.Arrow.Utility.Effect;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// Empty component with no fields or behaviour of its own.
	/// </summary>
	public class BattleDebugTutorialParamData : MonoBehaviour
	{
	}
}
