/*
 * Moves to the Title scene once SceneManager accepts the change, retrying every frame until
 * ChangeScene returns true.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;


namespace Dalmeria.Arrow.Menu.OPMovie {
	public class OPMovieManager : MonoBehaviour {
		private int m_step;

		private void Start() {
			m_step = 0;
		}

		private void Update() {
			if (m_step == 0) {
				if (SceneManager.ChangeScene("Title")) {
					m_step++;
				}
			}
		}
	}
}
