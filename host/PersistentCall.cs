// The engine's part of a Button's persistent onClick call that a prefab holds (set in the inspector: a method of
// a component, with an object argument). The engine stand-in keeps run-time listeners only, so this part of the
// prefab (copied by Instantiate, its references pointing into the copy) joins the call to the object's Button
// when the object wakes. No game rule lives here.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Arrow.Host
{
	public class PersistentCall : MonoBehaviour
	{
		[SerializeField]
		private Component m_target;
		[SerializeField]
		private string m_method;
		[SerializeField]
		private GameObject m_argument;

		/// <summary>
		/// Gives a prefab's object a Button whose click calls target.method(argument), once.
		/// </summary>
		public static void Add(GameObject go, Component target, string method, GameObject argument)
		{
			if (go.GetComponent<Button>() == null)
			{
				go.AddComponent<Button>();
			}
			if (go.GetComponents<PersistentCall>().Length == 0)
			{
				PersistentCall call = go.AddComponent<PersistentCall>();
				call.m_target = target;
				call.m_method = method;
				call.m_argument = argument;
			}
		}

		private void Awake()
		{
			UnityAction<GameObject> call = (UnityAction<GameObject>)Delegate.CreateDelegate(typeof(UnityAction<GameObject>), m_target, m_method);
			GetComponent<Button>().onClick.AddListener(() => call(m_argument));
		}
	}
}
