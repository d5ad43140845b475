/*
 * Calls the virtual updateView once in Start, so subclasses render their initial state.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Menu.Crusade
{
	public abstract class MenuCrusadeIconBase : MonoBehaviour
	{
		protected MenuCrusadeIconBase()
		{
		}
		protected virtual void updateView()
		{
		}
		private void Start()
		{
			updateView();
		}
	}
}
