/*
 * Asks for the buyer's age bracket. Any button ends the dialog's wait, and Result holds the chosen
 * bracket, or INVALID when the dialog is closed.
 */
using Dalmeria.Arrow.Utility.Audio;
using UnityEngine;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.PurchaseShop {
	public class MenuPurchaseAgeVerificationDialog : MenuPurchaseDialogBase<MenuPurchaseAgeVerificationDialog.ResultType> {

		public enum ResultType {
			//--保護者
			LOW_TEEN,		// 13才以下
			HIGH_TEEN,		// 13才以上17才以下
			ADLUT,			// 18才以上

			INVALID,

			NUM,
		}

		[SerializeField]
		private GameObject m_info = null;

		public void ButtonOnClick(GameObject sender) {

			//--各ボタン判定
			//--保護者
			switch (sender.name) {

			case "LowTeenButton":
				this.Result = ResultType.LOW_TEEN;
				break;

			case "HighTeenButton":
				this.Result = ResultType.HIGH_TEEN;
				break;

			case "AdlutButton":
				this.Result = ResultType.ADLUT;
				break;

			// An unknown button name leaves Result unchanged but still ends the dialog. With no
			// earlier value, Result is the default LOW_TEEN, the first enum member.
			default:
				break;
			}

			isEnd = true;
			AudioManager.PlaySECommon("MENU_NORMAL_DESIDE");
		}


		public void CloseButtonOnClick() {
			this.Result = ResultType.INVALID;
			isEnd = true;
			AudioManager.PlaySECommon("MENU_CANCEL");
		}
	
		
		public void Start() {
			if ((m_info != null) && !m_info.activeSelf) {
				m_info.SetActive(true);
			}
		}
	}
}
