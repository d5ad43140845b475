/*
 * Static shortcuts that play shared menu sound effects by passing fixed key strings to
 * AudioManager.PlaySECommon; no instance state is used.
 */
using UnityEngine;

using Dalmeria.Arrow.Utility.Audio;
namespace Dalmeria.Arrow.Utility.Miscellaneous
{
	public class CommonSE : MonoBehaviour
	{
		public static void PlayOK()
		{
			// Each key is passed as it is, so changing a key here changes the sound for every
			// caller of that method.
			AudioManager.PlaySECommon("MENU_NORMAL_DESIDE");
		}
		public static void PlayCancel()
		{
			AudioManager.PlaySECommon("MENU_CANCEL");
		}
		public static void PlaySelect()
		{
			AudioManager.PlaySECommon("MENU_SELECT");
		}
		public static void PlaySceneChange()
		{
			AudioManager.PlaySECommon("MENU_FINAL_DESIDE");
		}

		public static void PlayError()
		{
			AudioManager.PlaySECommon("MENU_ERROR");
		}

		public static void PlaySell()
		{
			AudioManager.PlaySECommon("MENU_SELL");
		}

		public static void PlayBuy()
		{
			AudioManager.PlaySECommon("MENU_BUY");
		}

		public static void PlayGameStart()
		{
			AudioManager.PlaySECommon("MENU_TITLE_DESIDE");
		}
	}
}
