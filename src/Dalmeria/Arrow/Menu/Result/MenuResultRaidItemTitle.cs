/*
 * Creates a result section title from one prefab, either a numbered drop title or a bonus title,
 * and attaches it under the given parent with its local layout kept.
 */
using UnityEngine;
using UnityEngine.UI;

using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Audio;

namespace Dalmeria.Arrow.Menu.Result
{
	public class MenuResultRaidItemTitle : MonoBehaviour
	{
		private const string PATH = "Menu/Result/MenuResultRaidItemTitle";

		[SerializeField]
		private Text m_text_title;
		
		/// <summary>
		/// no is passed as the format argument of the drop title key; this static method can set
		/// the private text field because it is declared in the same class.
		/// </summary>
		public static void CreateTitleDrop( Transform t_parent , int no )
		{
			GameObject t_prefab = Instantiate( Resources.Load( PATH ) ) as GameObject;
			t_prefab.name.Replace( "(Clone)" , string.Empty );
			MenuResultRaidItemTitle title = t_prefab.GetComponent<MenuResultRaidItemTitle>();
			title.m_text_title.text = LocalizeTable.GetText( "REID_RESULT_TOTAL_GAIN_BONUS" , no );
			title.transform.SetParent( t_parent , false );
		}
		
		public static void CreateTitleBonus( Transform t_parent )
		{
			GameObject t_prefab = Instantiate( Resources.Load( PATH ) ) as GameObject;
			t_prefab.name.Replace( "(Clone)" , string.Empty );
			MenuResultRaidItemTitle title = t_prefab.GetComponent<MenuResultRaidItemTitle>();
			title.m_text_title.text = LocalizeTable.GetText( "REID_RESULT_TOTAL_BONUS" );
			title.transform.SetParent( t_parent , false );
		}
	}
}
