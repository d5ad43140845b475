/*
 * Builds a row of item icons for a raid result and also credits each item through
 * GameParameter.AddItem, so every call both displays and grants the items.
 */
using UnityEngine;
using UnityEngine.UI;

using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Audio;

namespace Dalmeria.Arrow.Menu.Result
{
	public class MenuResultRaidItemPanel : MonoBehaviour
	{
		private const string PATH = "Menu/Result/MenuResultRaidItemPanel";
		
		/// <summary>
		/// Does nothing for an empty id_list. num_list needs at least as many entries as id_list
		/// because both are read at the same index. Icons are named ItemIcon_00, ItemIcon_01 and so
		/// on, and the panel is attached to t_parent only after all icons are filled.
		/// </summary>
		public static void CreateItemPanel( Transform t_parent , GameObject info_parent , int[] id_list , int[] num_list , GameObject icon_prefab , float icon_scale , bool bonus )
		{
			if( id_list.Length > 0 )
			{
				GameObject t_prefab = Instantiate( Resources.Load( PATH ) ) as GameObject;
				t_prefab.name.Replace( "(Clone)" , string.Empty );
				Transform tf_icon = t_prefab.transform;
				MenuResultRaidItemPanel panel = t_prefab.GetComponent<MenuResultRaidItemPanel>();

				for( int i = 0; i < id_list.Length; i++ )
				{
					GameObject t_obj_icon = Instantiate( icon_prefab ) as GameObject;
					t_obj_icon.name = "ItemIcon_" + i.ToString( "00" );
					CharIcon charIcon = t_obj_icon.GetComponent<CharIcon>();
					charIcon.transform.localScale = new Vector3( icon_scale , icon_scale , 1.0f );
					charIcon.transform.SetParent( tf_icon , false );
					charIcon.IconId              = id_list[ i ];
					charIcon.IsDisplayRank       = false;
					charIcon.IsDisplayOwnedCount = true;
					charIcon.OwnedCount = num_list[ i ];
					MenuResultItemIconSupport icon_support = charIcon.GetComponent<MenuResultItemIconSupport>();
					icon_support.SetParent( info_parent );
					icon_support.SetInfoPosType( MenuResultItemIconSupport.InfoPosType.LR_FREE );
					icon_support.SetCampaign2x( bonus );

					GameParameter.GetInstance().AddItem( id_list[ i ] , num_list[ i ] );
				}

				tf_icon.SetParent( t_parent , false );
			}
		}
	}
}
