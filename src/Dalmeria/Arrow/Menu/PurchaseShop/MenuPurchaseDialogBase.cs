/*
 * Base class for purchase dialogs that a caller waits on. Open moves the dialog under the front UI
 * object, shows it, and returns a coroutine that finishes once a subclass sets isEnd. The caller
 * then reads Result and calls Close, which passes on to BaseWindow.OnClose.
 */
using UnityEngine;
using System.Collections;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Audio;

namespace Dalmeria.Arrow.Menu.PurchaseShop {

	[RequireComponent(typeof(BaseWindow))]
	public class MenuPurchaseDialogBase<T> : MonoBehaviour {

		/// <summary>
		/// リザルト
		/// 
		/// サブクラスのOKボタンで望むリザルトをセットすること
		/// </summary>
		public T Result { get; protected set; }

		protected bool isEnd { get; set; }


		/// <summary>
		/// ダイアログを開く
		/// </summary>
		/// <returns>ダイアログが閉じるまで待つコルーチン</returns>
		public Coroutine Open() {
			var parent = ResidentUI2D.GetFrontGameObject().transform;
			var rect = GetComponent<RectTransform>();
			rect.SetParent(parent, false);
			gameObject.SetActive(true);

			return StartCoroutine(mainProc());
		}


		/// <summary>
		/// ダイアログを閉じる
		/// </summary>
		public void Close() {
			var window = GetComponent<BaseWindow>();
			window.OnClose();
		}


		protected IEnumerator mainProc() {
			// StartCoroutine runs this line inside Open, so an isEnd that was set before opening
			// is cleared.
			isEnd = false;

			while (!isEnd) {
				yield return null;
			}
		}
	}
}
