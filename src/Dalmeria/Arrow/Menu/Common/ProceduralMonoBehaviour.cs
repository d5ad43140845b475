/*
 * Runs one coroutine "procedure" at a time on a MonoBehaviour and exposes how many frames and
 * seconds that procedure has been running. SetProcedure only queues the enumerator. The next
 * Update stops the running coroutine, resets the counter and start time, and starts the queued
 * one. Subclasses that override Awake or Update must call the base versions, or nothing gets set
 * up or started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dalmeria.Arrow.Menu.Common
{
	public class ProceduralMonoBehaviour : MonoBehaviour
	{

		public float ProceduralCounter {
			get {
				// Frames counted since Awake or since the last procedure switch; the count is
				// reset to 0 in the same Update that starts the new procedure.
				return (float)m_counter;
			}
		}
		public float ProceduralTime {
			get {
				return Time.time - m_time;
			}
		}

		[SerializeField, HideInInspector]
		private Coroutine m_crnt;

		[SerializeField, HideInInspector]
		private IEnumerator<object> m_next;

		[SerializeField, HideInInspector]
		private uint m_counter;
		[SerializeField, HideInInspector]
		private float m_time;

		public virtual void Awake()
		{
			m_crnt = null;
			m_next = null;
			m_counter = 0;
			// Start time for ProceduralTime before any procedure has been set.
			m_time = Time.time;
		}
		public virtual void Update()
		{
			m_counter++;

			if (m_next != null) {
				if (m_crnt != null) {
					StopCoroutine(m_crnt);
				}

				m_counter = 0;
				m_time = Time.time;
				m_crnt = StartCoroutine(m_next);
				m_next = null;
			}
		}

		protected void SetProcedure(IEnumerator<object> procedure)
		{
			// If this is called more than once before the next Update, only the last enumerator
			// runs; the earlier ones are dropped without starting.
			m_next = procedure;
		}
	}
}
