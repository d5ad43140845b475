/*
 * Defers creation of a scene prefab until the resident 2D UI exists. Awake and then each Update
 * retry the creation. Once ResidentUI2D reports that it exists, the prefab is instantiated and
 * parented under the main, front or UI-root object chosen by Connect, and this bootstrap object
 * destroys itself. NONE leaves the instance at the scene root.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.PropertyDrawer;

namespace Dalmeria.Arrow.Menu.Common
{
	public class SceneStart : MonoBehaviour
	{
		/// <summary>生成したシーンの生成元</summary>
		public GameObject Prefab {
			get {
				return m_prefab;
			}
			private set {
				m_prefab = value;
			}
		}
		/// <summary>生成したシーンの接続先</summary>
		public ConnectType Connect {
			get {
				return m_connect;
			}
			private set {
				m_connect = value;
			}
		}



		[SerializeField, ResourcesLoadable]
		private GameObject m_prefab = null;
		[SerializeField]
		[Tooltip(
			"MAIN_2D\tCanvasを自前で持たない場合のUI接続先"
			+ "\nFRONT_2D\t最前面接続先"
			+ "\nROOT_UI\tCanvasを自前で持つ場合のUI接続先"
			+ "\nNONE\t特に接続しない"
			)]
		private ConnectType m_connect = ConnectType.MAIN_2D;

		public enum ConnectType
		{
			MAIN_2D = 0,
			FRONT_2D,
			ROOT_UI,

			NONE
		}


		public void Awake()
		{
			InstantiateScene();
		}
		public void Update()
		{
			InstantiateScene();
		}


		private void InstantiateScene()
		{
			// 常駐シーンが読み込まれていない場合は、常駐シーンの読み込みを優先
			if (Utility.Residence.ResidentUI2D.IsExist()) {
				GameObject instantiated = (GameObject)Instantiate(Prefab);

				switch (Connect) {
				case ConnectType.MAIN_2D:
					// Passing false to SetParent keeps the prefab's local position, rotation and
					// scale relative to the new parent, instead of its world placement.
					instantiated.transform.SetParent(Utility.Residence.ResidentUI2D.GetMainGameObject().transform, false);
					break;

				case ConnectType.FRONT_2D:
					instantiated.transform.SetParent(Utility.Residence.ResidentUI2D.GetFrontGameObject().transform, false);
					break;

				case ConnectType.ROOT_UI:
					instantiated.transform.SetParent(Utility.Residence.ResidentUI2D.GetUIRootGameObject().transform, false);
					break;

				case ConnectType.NONE:
				default:
					break;
				}

				// Destroys the whole host GameObject, not just this component, so the retry loop
				// in Update ends.
				Destroy(gameObject);
			}
		}
	}
}
