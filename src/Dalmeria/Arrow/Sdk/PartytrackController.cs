/*
 * Wraps the Partytrack SDK's static calls for this game, writing each entry point's name to the
 * release log first. Initialize starts the SDK with an app id and token, SendTutorialEvent sends
 * one fixed event id, and the two payment overloads report a single purchase. The string overload
 * reduces a price text to a number and forwards it to the double overload.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Sdk {
	public class PartytrackController {
		/* コンストラクタ */
		public PartytrackController () {}
	
		/* 初期化 */
		public static void Initialize () {
			Dalmeria.Arrow.Utility.Debug.DebugLog.ReleaseLog ("Initialize");

			/* 変数の定義 */
			int app_id = 0;
			string token = string.Empty;

			/***********/
			/* Release */
			/***********/
			app_id = 0;
			// The token and app id are passed together to Partytrack.start.
			token = "YOUR_PARTYTRACK_APP_KEY";

			/* 初期化処理 */
			Partytrack.start (app_id, token);
		}

		/**********************************/
		/* チュートリアル終了時のイベント送信 */
		/**********************************/
		public static void SendTutorialEvent () {
			Dalmeria.Arrow.Utility.Debug.DebugLog.ReleaseLog ("SendTutorialEvent");

			/* 変数の定義 */
			int event_mst_id = 0;

			/********************/
			/* パーティトラック */
			/********************/
			/* イベントIDの定義 */
			event_mst_id = 39791;	// 本番イベント

			/* 送信 */
			Partytrack.sendEvent (event_mst_id);
		}

		/****************************/
		/* 購入時のイベント送信【String版】 */
		/****************************/
		public static void SendPaymentEvent (string item_name, string item_price) {
			/* 変数の定義 */
			string item_price_number_part = string.Empty;
			
			/* 「item_price」から数値だけ抽出する */
			for (int i = 0; i < item_price.Length; i++) {
				// Throws on a null item_price, since its Length is read.
				char one_letter = item_price [i];
				// Keeps only ASCII digits and dots, so "¥1,200" becomes "1200"; "1.2.3" or an
				// empty result fails TryParse, leaving the price 0.
				if ((('0' <= one_letter) && (one_letter <= '9')) || (one_letter == '.')) { item_price_number_part += one_letter; }
			}

			/* パーティトラックに渡す商品価格用の変数を用意する */
			double item_price_double = 0;

			/* 「String型」から「double型」へ変換して格納する */
			double.TryParse (item_price_number_part, out item_price_double);
			
			/* 送信処理 */
			SendPaymentEvent (item_name, item_price_double);
		}
		
		/*******************************/
		/* 購入時のイベント送信【double版】 */
		/*******************************/
		public static void SendPaymentEvent (string item_name, double item_price) {
			// Every purchase is sent as quantity 1 in JPY, whatever the price text's currency sign
			// was.
			Dalmeria.Arrow.Utility.Debug.DebugLog.ReleaseLog ("SendPaymentEvent");

			/* 変数の定義 */
			string item_currency = string.Empty;		// 日本のみの対応

			/* 「item_currency」に通貨をセットする */
			item_currency = "JPY";

			/* パーティトラックに送信 */
			Partytrack.sendPayment (item_name, 1, item_currency, item_price);
		}
	}
}
