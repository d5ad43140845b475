// Part of the engine stand-in (stubs/UnityEngine): a component that can be enabled and disabled.
namespace UnityEngine
{
	/// <summary>Component with an enabled flag; OnEnable/OnDisable follow it on active objects.</summary>
	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
				{
					return;
				}
				m_enabled = value;
				EngineHost.OnEnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; }
		}
	}
}
