// Plain stand-in for the SmartBeat crash reporter SDK: nothing is reported.
using UnityEngine;

namespace SmartBeat
{
	/// <summary>
	/// Added to the resident object, where the SDK would start crash and error reporting.
	/// </summary>
	public class SmartBeatBehaviour : MonoBehaviour
	{
	}
}
