/*
 * Widens or narrows the camera's field of view once, on Awake, according to the screen's aspect
 * ratio.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Battle
{
	// 画面の縦横比に合わせて画角を調整する
  public class BattleCameraAdjuster : MonoBehaviour
	{
		static private int HEIGHT = 640;
		static private int WIDTH = 1136;
		
		private void Awake()
		{
			float fitHeight = (float)WIDTH / (float)Screen.width * (float)Screen.height;
			
			// For example, a 1136x852 screen gives fitHeight 852 and adjust of about 0.75, so the
			// field of view grows by a third.
			float adjust = (float)HEIGHT / fitHeight;
			
			Camera camera = this.GetComponent<Camera>();
			
			float fov = camera.fieldOfView;

			camera.fieldOfView = fov / adjust;
		}
	}
}
