/*
 * Parental consent dialog. Agree and Disagree end the wait with Result true or false, while the
 * terms button opens the terms page through EventInfoManager and leaves the dialog open.
 */
using Dalmeria.Arrow.Utility.Audio;
using UnityEngine;
using Dalmeria.Arrow.Menu.EventInfo;

namespace Dalmeria.Arrow.Menu.PurchaseShop {
	public class MenuPurchaseParentAgreementDialog : MenuPurchaseDialogBase<bool> {

		public void AgreeButtonOnClick() {
			this.Result = true;
			isEnd = true;
			AudioManager.PlaySECommon("MENU_NORMAL_DESIDE");
		}


		public void DisagreeButtonOnClick() {
			this.Result = false;
			isEnd = true;
			AudioManager.PlaySECommon("MENU_CANCEL");
		}


		public void TermsOfUseButtonOnClick() {
			EventInfoManager.Instantiate(new EventInfoManager.Arg(EventInfoManager.WebType.TERMS, null));
			AudioManager.PlaySECommon("MENU_SELECT");
		}
	}
}
