/*
 * Shows or hides the rules panel by turning its own GameObject on or off.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Menu.Dig {
    public class MenuDigRule : MonoBehaviour {
        public void Open()
        {
            gameObject.SetActive(true);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
