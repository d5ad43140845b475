// Part of the engine stand-in (stubs/UnityEngine): base class of the game's scripts.
using System.Collections;

namespace UnityEngine
{
	/// <summary>Script component: coroutines run by EngineHost each frame.</summary>
	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine up to its first yield now; the rest runs in later frames.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineHost.StartCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			EngineHost.StopCoroutines(this, routine, null);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			EngineHost.StopCoroutines(this, null, routine);
		}

		public void StopAllCoroutines()
		{
			EngineHost.StopAllCoroutines(this);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
