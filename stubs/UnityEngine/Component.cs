// Part of the engine stand-in (stubs/UnityEngine): base of everything attached to a GameObject.
using System;

namespace UnityEngine
{
	/// <summary>Attached to a GameObject; lifecycle methods are found by reflection (EngineHost).</summary>
	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken;
		internal bool m_started;
		internal bool m_enableCalled;

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		/// <summary>
		/// m_gameObject stays set after DestroyNow, so this still returns the Transform of a
		/// destroyed component. Unity throws a MissingReferenceException there.
		/// </summary>
		public Transform transform
		{
			get { return m_gameObject.m_transform; }
		}

		/// <summary>Old name (Unity 4): the Renderer on this object.</summary>
		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		internal override string GetName()
		{
			return m_gameObject != null ? m_gameObject.name : base.GetName();
		}

		internal override void SetName(string value)
		{
			if (m_gameObject != null)
			{
				m_gameObject.name = value;
			}
			else
			{
				base.SetName(value);
			}
		}

		public T GetComponent<T>()
		{
			return m_gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return m_gameObject.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return m_gameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return m_gameObject.GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return m_gameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_gameObject.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return m_gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return m_gameObject.GetComponentInParent<T>();
		}

		public void SendMessage(string methodName)
		{
			m_gameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			m_gameObject.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			m_gameObject.SendMessage(methodName, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			m_gameObject.SendMessage(methodName, value, options);
		}
	}
}
