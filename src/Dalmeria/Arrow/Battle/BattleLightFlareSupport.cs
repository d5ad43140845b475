/*
 * Hides this object's mesh each frame when any physics collider lies between the battle camera and
 * the object, by setting its material's _Opacity to 0; otherwise it sets _Opacity to 1.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Battle
{
	public class BattleLightFlareSupport : MonoBehaviour
	{
		private GameObject m_camera;

		// Use this for initialization
		void Start () 
		{
			
		}
		
		// Update is called once per frame
		void Update () 
		{
			GameObject camera = getCamera();
			MeshRenderer meshRenderer = GetComponent< MeshRenderer >();
			if(meshRenderer == null){
				return;
			}

			Vector3 ray_vector = this.transform.position - camera.transform.position;

			// The ray stops at the object's own distance, so colliders behind the object do not
			// count, while any collider on the segment between them, including one on this object,
			// does.
			if(Physics.Raycast(camera.transform.position, ray_vector.normalized, ray_vector.magnitude)){
				meshRenderer.material.SetFloat("_Opacity", 0f);
			}else{
				meshRenderer.material.SetFloat("_Opacity", 1f);
			}

		}

		private GameObject getCamera()
		{
			// The battle manager's camera is cached once found, but the Camera.main fallback is
			// not cached, so it is looked up again each frame while no manager exists.
			if( m_camera == null ){
				if( BattleSystemManager.GetInstance() != null ){
					m_camera = BattleSystemManager.GetInstance().battle_camera.main_camera.gameObject;
				} else {
					return Camera.main.gameObject;
				}
			}
			return m_camera;
		}
	}
}
