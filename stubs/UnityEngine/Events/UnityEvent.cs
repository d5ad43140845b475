// Part of the engine stand-in (stubs/UnityEngine): UnityEvent and UnityAction.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
	public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

	/// <summary>Listener list shared by the UnityEvent family (run-time listeners only).</summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		private List<Delegate> m_listeners = new List<Delegate>();

		public void RemoveAllListeners()
		{
			m_listeners.Clear();
		}

		internal void Add(Delegate call)
		{
			if (call != null)
			{
				m_listeners.Add(call);
			}
		}

		/// <summary>Removes every listener equal to call (same method and target).</summary>
		internal void Remove(Delegate call)
		{
			m_listeners.RemoveAll(x => x.Equals(call));
		}

		/// <summary>Copy of the listeners, so a listener may add or remove listeners while the event runs.</summary>
		internal Delegate[] Snapshot()
		{
			return m_listeners.ToArray();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }

		public void Invoke()
		{
			foreach (Delegate d in Snapshot())
			{
				((UnityAction)d)();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in Snapshot())
			{
				((UnityAction<T0>)d)(arg0);
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }

		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach (Delegate d in Snapshot())
			{
				((UnityAction<T0, T1>)d)(arg0, arg1);
			}
		}
	}
}
