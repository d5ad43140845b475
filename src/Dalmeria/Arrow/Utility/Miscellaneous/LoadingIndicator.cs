/*
 * Spawns a loading indicator prefab from Resources; its Awake adds a child image built from
 * m_loading_image_prefab.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Utility.Miscellaneous
{
	public class LoadingIndicator : MonoBehaviour
	{
		public static GameObject Instantiate( Transform parent = null)
		{
			var indicator = Object.Instantiate(Resources.Load("Other/LoadingIndicator")) as GameObject;
			indicator.name = "LoadingIndicator";
			// A null parent leaves the indicator at the scene root, and false keeps its
			// RectTransform layout.
			indicator.GetComponent<RectTransform>().SetParent(parent, false);
			return indicator;
		}

		[SerializeField]
		private GameObject m_loading_image_prefab;
		private void Awake()
		{
			// A GameObject argument binds to Object.Instantiate, not to the static
			// Instantiate(Transform) above.
			var rt = Instantiate(m_loading_image_prefab) as GameObject;
			rt.GetComponent<RectTransform>().SetParent(this.transform, false);
		}
	}
}
