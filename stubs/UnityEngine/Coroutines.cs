// Part of the engine stand-in (stubs/UnityEngine): coroutine handle and yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of the objects a coroutine yields to wait (a public bool isDone, if any, is polled).</summary>
	public class YieldInstruction
	{
	}

	/// <summary>A running coroutine; yielding it waits until it ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal int m_waitFrame;
		internal bool m_waitInEndPhase;
		internal float m_resumeTime;
		internal bool m_done;

		internal Coroutine()
		{
		}
	}

	/// <summary>Waits the given seconds of Time.time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	/// <summary>Resumes after LateUpdate of the frame.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>Waits while keepWaiting is true (checked each frame).</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}
}
