/*
 * Shows one coin purchase icon with a default and a focused look, a grouped coin count and an
 * optional bonus badge. UpdateFocusIcon swaps the looks and, when focused and opened, calls
 * OnStartAnimation, which sets the Animator's Last or Normal bool. The animation calls
 * OnEndAnimation to clear both bools so the next focus can play again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.Exchange
{
	//	購入タブ画面クラス
	public class MenuExchangeCoinIcon : MonoBehaviour {
		
		// アイコン非アクセス時の表示
		[SerializeField] private GameObject m_coin_icon_default;
		// アイコンアクセス時の表示
		[SerializeField] private GameObject m_coin_icon_focus;
		// コインの枚数表示用
		[SerializeField] private Text m_coin_num;
		// ボーナス演出用
		[SerializeField] private GameObject m_bonus;
		[SerializeField] private GameObject m_bonus_img_txt;

		// Awake
		public void Awake() {
			// The bonus stays hidden until SetBonus(true).
			m_bonus.SetActive(false);
			m_bonus_img_txt.SetActive(false);
			
			m_coin_num.gameObject.SetActive(true);
			
		}
		
		// ボーナス演出のオン、オフ
		public void SetBonus(bool is_active = false){
			m_bonus.SetActive(is_active);
			m_bonus_img_txt.SetActive(is_active);
		}
		
		// アイコンのフォーカス状態を更新
		public void UpdateFocusIcon(bool is_focus = false, bool is_last = false , bool is_opened = true){	// フォーカス状態かどうか
			m_coin_icon_default.SetActive(!is_focus);
			m_coin_icon_focus.SetActive(is_focus);

			if (is_focus && is_opened) {
				OnStartAnimation(is_last);
			}
		}

		// コインの枚数をセット
		public void SetCoinNum(long coin_num){
			// "#,0" groups thousands with no decimals, so 1234567 becomes "1,234,567", using the
			// current culture's separator.
			m_coin_num.text = coin_num.ToString("#,0");
			
			
		}


		// 演出用の再生＋アニメイベントウェイトの起動（コルーチン）
		public void OnStartAnimation(bool is_last) {
			if (is_last) {
				// SetBoolで演出用の再生＋アニメイベントウェイトを起動
				gameObject.GetComponent<Animator>().SetBool("Last", true);
			}
			else {
				// SetBoolだけだと同じ演出が再生されないので追加で下記処理を記入
				// 演出用が一度はことなるノーマル表示に戻し、遅らせて設置しているSetBoolを起動こさせる
				
				// 通常演出の表示の場合
				if (gameObject.GetComponent<Animator>().GetBool("Normal")) {
					// 一度はことなる表示に戻す
					gameObject.GetComponent<Animator>().SetBool("Normal", false);

					// 遅らせて設置しているSetBoolを起動
					StartCoroutine(one());
				} else {
					// Setboolを起動
					gameObject.GetComponent<Animator>().SetBool("Normal", true);
				}
			}
		}

		private IEnumerator one() {
			// Waits one frame so the Animator sees Normal as false before it is set true again,
			// which replays the effect.
			yield return 0;

			// 遅らせてSetBoolを起動させて
			gameObject.GetComponent<Animator>().SetBool("Normal", true);
		}

		// 演出終了時にCallBack関数(Animationから呼び出している)
		public void OnEndAnimation() {

			// 演出終了でSetBoolをfalseに戻して次の演出がしっかりセットできるように
			gameObject.GetComponent<Animator>().SetBool("Normal", false);
			gameObject.GetComponent<Animator>().SetBool("Last", false);
		}
	}

}
