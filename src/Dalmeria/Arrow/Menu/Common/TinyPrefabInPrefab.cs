/*
 * Instantiates the assigned prefab as a child in Awake, keeping its local layout. Start then
 * removes only this component, so the spawned child stays in place.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Menu.Common
{
	public class TinyPrefabInPrefab : MonoBehaviour
	{
		public GameObject Prefab {
			get {
				return m_prefab;
			}
			private set {
				m_prefab = value;
			}
		}


		[SerializeField]
		private GameObject m_prefab = null;


		public void Awake()
		{
			GameObject instantiated = (GameObject)Instantiate(Prefab);
			instantiated.transform.SetParent(transform, false);
		}

		public void Start()
		{
			//自ら破棄
			Destroy(this);
		}
	}
}
