/*
 * Loads the empty-drop message prefab from Resources and attaches it under the given parent,
 * keeping the prefab's local position, rotation and scale.
 */
using UnityEngine;
using UnityEngine.UI;

using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Audio;

namespace Dalmeria.Arrow.Menu.Result
{
	public class MenuResultRaidItemEmptyMessage : MonoBehaviour
	{
		private const string PATH = "Menu/Result/MenuResultRaidItemEmptyMessage";
		
		public static void CreateEmptyMessage( Transform t_parent )
		{
			GameObject t_prefab = Instantiate( Resources.Load( PATH ) ) as GameObject;
			t_prefab.name.Replace( "(Clone)" , string.Empty );
			t_prefab.transform.SetParent( t_parent , false );
		}
	}
}
