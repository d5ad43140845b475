/*
 * Keeps at most one loading screen object in a static field. CreateInstance destroys any previous
 * one before loading the Other/LoadingScreen prefab, and the instance's Awake adds an image under
 * m_loading_image_root.
 */
using UnityEngine;
namespace Dalmeria.Arrow.Utility.Miscellaneous
{
	public class LoadingScreen : MonoBehaviour
	{
		private static GameObject s_instance;

		public static void DestoryInstance()
		{
			if (s_instance != null) {
				// Object.Destroy takes effect at the end of the frame, so the old screen can still
				// be drawn alongside a new one during that frame.
				Object.Destroy(s_instance);
				s_instance = null;
			}
		}

		public static GameObject CreateInstance( GameObject parent )
		{
			if (s_instance != null) {
				DestoryInstance();
			}
			s_instance = Instantiate(Resources.Load("Other/LoadingScreen")) as GameObject;
			s_instance.name = "LoadingScreen";
			// parent must not be null, and SetParent without a second argument keeps the screen's
			// world position.
			s_instance.transform.SetParent(parent.transform);
			return s_instance;
		}

		public static GameObject GetInstance()
		{
			return s_instance;
		}

		[SerializeField]
		private RectTransform m_loading_image_root;
		[SerializeField]
		private GameObject m_loading_image_prefab;
		private LoadingScreen()
		{
		}

		private void Awake()
		{
			var rt = Instantiate(m_loading_image_prefab) as GameObject;
			rt.GetComponent<RectTransform>().SetParent(this.m_loading_image_root, false);
		}
	}
}
