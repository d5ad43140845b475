/**
 * @file   ShopBuy.cs
 * @brief  ショップで商品を購入する画面のスクリプト
 */

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Linq.ForEach;
using ApiArrow = Dalmeria.Arrow.Utility.Json.ApiArrowInterface;
using ApiArrowReq1 = Dalmeria.Arrow.Utility.Json.ApiArrowShopBuySend;
using ApiArrowRes1 = Dalmeria.Arrow.Utility.Json.ApiArrowShopBuyReceive;

namespace Dalmeria.Arrow.Menu.Shop
{
	/**
	 * ショップで商品を購入する画面のスクリプト
	 */
	public class ShopBuy : MonoBehaviour
	{
			/// プレハブのディレクトリ
			const string m_prefab_dir = "Menu/Shop/";

			/// 引数
			[SerializeField]
			ShopBuy.Arg m_arg;
		
			/// 表示するフレーム
			[SerializeField]
			bool m_is_frame_display;
		
			/// 表示するテキスト
			[SerializeField]
			bool m_is_text_display;

			/// アニメーター
			[SerializeField]
			Animator m_animator;
		
			/// テキスト
			[SerializeField]
			UnityEngine.UI.Text  m_message_text;

			/// <summary>
			/// Receives Title in setArg, only when the title is non-empty; otherwise the prefab's
			/// own text stays.
			/// </summary>
			[SerializeField]
		    UnityEngine.UI.Text  m_title_text;

			/// <summary>
			/// Shows ItemData.stock, written only when the stock is zero or more, so a negative
			/// stock leaves the prefab text unchanged.
			/// </summary>
			[SerializeField]
			UnityEngine.UI.Text m_stock_num_text;

			/// <summary>
			/// Shows ItemData.num under the same zero-or-more rule; the same count also feeds the
			/// icon's OwnedCount in Instantiate(Arg).
			/// </summary>
			[SerializeField]
			UnityEngine.UI.Text m_buy_num_text;

			/// <summary>
			/// Shows ItemData.price; setArg turns it red when the price exceeds the currency that
			/// MoneyForCoinType picks for the item's pay value.
			/// </summary>
			[SerializeField]
			UnityEngine.UI.Text m_price_text;

			/// <summary>
			/// Must carry a Menu.Common.CharIcon component, because Instantiate(Arg) reads it and
			/// sets the item icon on it.
			/// </summary>
			[SerializeField]
			UnityEngine.GameObject m_set_icon;

			/// <summary>
			/// One image per payment type, indexed by pay minus one, so the array needs at least as
			/// many entries as the highest pay value in use (7 for grand arena).
			/// </summary>
			[SerializeField]
			UnityEngine.GameObject[] m_price_image;

			/// <summary>
			/// Cloned by procSyncShopBuy while the buy request runs, then destroyed once the
			/// response is handled.
			/// </summary>
			[SerializeField]
			GameObject m_loading_indicator_prefab;

			/// 必要レベル
			[SerializeField]
			UnityEngine.UI.Text m_required_lv;

			/// 結果
			[SerializeField]
			ShopBuy.ResultType m_result = ResultType.CANCEL;

			public static int coin = 0;

			/**
		 * コンストラクタ
		 */
			private ShopBuy()
			{
			}

			/**
			 * コンテンツ
			 */
			public Dalmeria.Arrow.Utility.Json.ApiArrowShopGetShopReceive.JSONDataShopItems ItemData
			{
				// Reads through m_arg, so this is only meaningful after setArg has stored an Arg
				// with item data.
				get { return m_arg.ItemData; }
			}

			/**
		 * メッセージ
		 */
			public string Message
			{
				get { return m_arg.Message; }
			}

			/**
			 * タイトル
			 */
			public string Title
			{
				get { return m_arg.Title; }
			}

			/**
		 * キャンセル可能フラグ
		 */
			public bool IsCancelable
			{
				get { return m_arg.IsCancelable; }
				// Writes into the shared Arg object, so the caller's Arg instance sees the change
				// too.
				set { m_arg.IsCancelable = value; }
			}

			/**
		 * 終了イベント
		 */
			public OnFinishedEvent OnFinished
			{
				// The event OnDestroy fires with Result; listeners are normally added via
				// Arg.AddOnFinished before Instantiate.
				get{ return m_arg.OnFinished;}
				set { m_arg.OnFinished = value; }
			}

			/**
		 * フレーム表示フラグを取得する
		 */
			public bool IsFrameDisplay
			{
				get { return m_is_frame_display; }
				set { m_is_frame_display = value; }
			}

		/**
	 * テキスト表示フラグを取得する
	 */
		public bool IsTextDisplay
		{
			get { return m_is_text_display; }
			set { m_is_text_display = value; }
		}

			/**
		 * 結果を取得する
		 */
			public ShopBuy.ResultType Result
			{
				// Starts as CANCEL from the field initializer, so a window destroyed without any
				// button press reports CANCEL.
				get{ return m_result;}
				private set { m_result = value; }
			}

			public UnityEngine.GameObject SetIconObj
			{
				set { m_set_icon = value; }
				get { return m_set_icon; }
			}

			/**
		 * ShopBuyクラスのインスタンスを作成する
		 *
		 * @param[in] arg 引数
		 * @return ShopBuyクラスのインスタンス
		 */
			public static ShopBuy
		Instantiate(ShopBuy.Arg arg)
		{

			{
				// With the default FrameType the path is "Menu/Shop/ShopBuy", a resource loaded
				// from Resources.
				string path = m_prefab_dir + arg.FrameType;

				Object obj = Object.Instantiate(Resources.Load(path));
				ShopBuy com = ((GameObject)obj).GetComponent<ShopBuy>();
				
				// Fills texts, price colour and price image before the window is parented, so it
				// never shows prefab defaults.
				com.setArg(arg);

				GameObject ret = Utility.Residence.ResidentUI2D.GetFrontGameObject();
				if (ret)
				{
					// The new window is not yet a child of the front object when this search runs,
					// so only older ShopBuy windows are destroyed, leaving at most one open.
					ret.GetComponentsInChildren<ShopBuy>().ForEach((x) => { ShopBuy.Destroy(x); });
					// worldPositionStays false keeps the prefab's local layout under the new
					// parent.
					com.transform.SetParent(ret.transform, false);
				}

				Menu.Common.CharIcon icon = com.SetIconObj.GetComponent<Menu.Common.CharIcon>();
				icon.OwnedCount = com.ItemData.num;
				// The second argument is passed as 0 here.
				icon.SetIcon(com.ItemData.id, 0);
				
				
				return com;
			}
		}

		/**
		 * ShopBuyクラスのインスタンスを作成する
		 *
		 * @param[in] kind ショップ種別
		 * @return ShopBuyクラスのインスタンス
		 */
			public static ShopBuy
		Instantiate(ShopMain.ShopType kind)
		{
					// Unlike the Arg overload, this one calls neither setArg nor the icon setup;
					// kind is not used, and m_arg keeps its serialized value.
					string path = "Menu/Shop/ShopBuy";					
					ShopBuy com = ((GameObject)(Object.Instantiate(Resources.Load(path)))).GetComponent<ShopBuy>();
					
					GameObject ret = Utility.Residence.ResidentUI2D.GetFrontGameObject();
					if (ret)
					{
						ret.GetComponentsInChildren<ShopBuy>().ForEach((x) => { ShopBuy.Destroy(x); });
						com.transform.SetParent(ret.transform, false);
					}
					
					return com;
				
		}

		/**
		 * ショップ購入API
		 *
		 * @return IEnumerator
		 */
		private IEnumerator<object> procSyncShopBuy()
			{

				GameObject indicator = Instantiate(m_loading_indicator_prefab) as GameObject;
				GameObject ui_2d_front = Utility.Residence.ResidentUI2D.GetFrontGameObject();
				if (ui_2d_front)
				{
					indicator.transform.SetParent(ui_2d_front.transform, false);
				}
				
				// The two-argument Vector3 constructor sets z to 0, placing the indicator 80 units
				// below the parent's origin.
				indicator.transform.localPosition = new Vector3(0, -80);
				indicator.SetActive(true);

				var jsonsend = new ApiArrowReq1.JSONData();
				var jreceive = new ApiArrowRes1.JSONData();
				jsonsend.kind = (int)m_arg.Kind;
				// The server identifies the item by shop kind plus orderNo, not by item id.
				jsonsend.orderNo = m_arg.ItemData.orderNo;
				
				Dalmeria.Arrow.Utility.Network.HTTPConnection http
					= Dalmeria.Arrow.Utility.Network.HTTPConnection.Run(
					"shop/buy", jsonsend, jreceive);
				
				// Polls once per frame until the HTTP request finishes; the window stays open
				// meanwhile.
				while (!http.IsComplete)
				{
					yield return null;
				}
					
				if (http.IsSuccess)
				{

					Boomlagoon.JSON.JSONObject jobj = jreceive.ToJSONObject();
					// Hands the parsed response to ShopMain before UpdateUserInfo, so the
					// refreshed user info and shortage state reflect the purchase.
					m_arg.ScriptShopMain.SetJsonCommonData(jobj, http);
				
					Dalmeria.Arrow.Utility.Debug.DebugLog.Use9528("ShopBuy: OnSuccess", Dalmeria.Arrow.Utility.Debug.DebugLog.Level.INFO);

					m_arg.ScriptShopMain.UpdateUserInfo();
					m_arg.ScriptShopMain.UpdateShortageCostState();
					
					this.Result = ResultType.OK;
					startFadeout();
				}
				else
				{
					Dalmeria.Arrow.Utility.Debug.DebugLog.Use9528("ShopBuy: OnError", Dalmeria.Arrow.Utility.Debug.DebugLog.Level.INFO);
					// A failed request also reports OK and fades out, so OnFinished listeners
					// cannot tell success from failure by Result alone.
					this.Result = ResultType.OK;
					startFadeout();
				}

				// Runs after startFadeout, so the indicator is removed while the close animation
				// is playing.
				Destroy(indicator);
				
				yield break;
			}
			
			/**
		 * 指定したインスタンスを破棄する
		 *
		 * @param[in] arg インスタンス
		 */
			public static void
		Destroy(ShopBuy arg)
		{
			// Destroys the whole GameObject, not just the component, which triggers OnDestroy and
			// so OnFinished.
			Object.Destroy(arg.gameObject);
		}

		public void Awake()
		{
				// Input stays disabled until OnOpenEnd sets IsTextDisplay.
				IsFrameDisplay = true;
				IsTextDisplay = false;
		}

		public void OnDestroy()
		{
				// Every registered listener receives the final Result exactly when the window
				// object is destroyed.
				OnFinished.Invoke(Result);
				IsFrameDisplay = false;
		}

		// Update is called once per frame
		void Update()
		{
				if (IsFrameDisplay && IsTextDisplay)
				{                  
						

				}
		}

		/**
		 * ウィンドウが開き終わった
		 */
		public void OnOpenEnd( )
		{
				// Enables the OK, Cancel and Close handlers, all of which check IsTextDisplay.
				IsTextDisplay = true;
		}

		/**
		 * ウィンドウが閉じ終わった
		 */
		public void OnCloseEnd( )
		{
				// Overload resolution picks the static Destroy(ShopBuy), so the whole window
				// object is destroyed.
				Destroy(this);
		}

		/**
		 * OKボタンが押された
		 */
		public void OnOk()
		{
			// Checked before IsTextDisplay, so a shortage dialog can appear even while input is
			// disabled.
			if(ItemData.price > MoneyForCoinType()) // 所持通貨不足
			{
				ShortageDialogCreate();
			}
			else if (IsTextDisplay)
			{
				// Runs procSyncShopBuy as a coroutine; clearing IsTextDisplay right after blocks a
				// second tap from sending a duplicate request.
				StartCoroutine(procSyncShopBuy());
					
				Dalmeria.Arrow.Utility.Miscellaneous.CommonSE.PlayBuy();				
				IsTextDisplay = false;			
			}
		}

		/**
		 * 支払い手段ごとの通貨取得
		 */
		private int MoneyForCoinType()
		{
			var temp = GameParameter.GetInstance().UserInfo;

			// Maps pay to a balance: for example pay 4 returns MoneyGuild, while pay 6 or any
			// unlisted value falls back to Money.
			switch (ItemData.pay)
			{
			case 1:	// ジェム
				return temp.Gem;
			case 2: // コイン
				return temp.Money;
			case 3: // アリーナ
				return temp.MoneyArena;
			case 4: // ギルド
				return temp.MoneyGuild;
			case 5: // コスモ
				return temp.MoneyCrusade;
			case 7: // グランドアリーナ
				return temp.MoneyGrandArena;
			default:
				return temp.Money;
			}
		}

		/**
		 * Shortageダイアログ生成
		 */
		private void ShortageDialogCreate()
		{
			// This coin message is the text for pay 2 and the default case; the gem case replaces
			// it.
			string text = Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("GOLDRUSH_BUY_COIN");

			Utility.Miscellaneous.CommonSE.PlayError();

			switch (ItemData.pay)
			{
			case 1:	// ジェム
				text = Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("EXCHANGE_NO_JEWEL_NOTICE");

				// Yes on this non-cancelable dialog opens the purchase shop window, and No just
				// closes it.
				Dalmeria.Arrow.Utility.UI.MessageBox message = Dalmeria.Arrow.Utility.UI.MessageBox.Instantiate(
					new Dalmeria.Arrow.Utility.UI.MessageBox.Arg(text).SetFrameType("BasicYesNo").SetCancelable(false));
				message.OnFinished.AddListener((Dalmeria.Arrow.Utility.UI.MessageBox.ResultType btnPressed) =>
				{
					if (btnPressed == Dalmeria.Arrow.Utility.UI.MessageBox.ResultType.YES)
					{
						Menu.PurchaseShop.MenuPurchaseShopWindow.Instantiate(null);
					}
				});
			break;

			case 2: // コイン
				Dalmeria.Arrow.Utility.UI.MessageBox message1 = Dalmeria.Arrow.Utility.UI.MessageBox.Instantiate(
					new Dalmeria.Arrow.Utility.UI.MessageBox.Arg(text).SetFrameType("BasicYesNo").SetCancelable(false));
				message1.OnFinished.AddListener((Dalmeria.Arrow.Utility.UI.MessageBox.ResultType btnPressed) =>
				{
					if (btnPressed == Dalmeria.Arrow.Utility.UI.MessageBox.ResultType.YES)
					{
						Menu.Exchange.MenuExchangeWindow.Instantiate(null);
					}
				});

				break;

			case 3: // アリーナ
				// Medal currencies only get a toast, with no route to obtain more.
				Dalmeria.Arrow.Utility.UI.Toast.Instantiate(new Dalmeria.Arrow.Utility.UI.Toast.Arg(Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("NETWORK_ERROR_FAIL_ARENA_MEDAL")));
				break;
			
			case 4: // ギルド
				Dalmeria.Arrow.Utility.UI.Toast.Instantiate(new Dalmeria.Arrow.Utility.UI.Toast.Arg(Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("NETWORK_ERROR_FAIL_GUILD_MEDAL")));
				break;
				
			case 5: // コスモ
				Dalmeria.Arrow.Utility.UI.Toast.Instantiate(new Dalmeria.Arrow.Utility.UI.Toast.Arg(Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("NETWORK_ERROR_FAIL_COSMO_MEDAL")));
				break;

			case 7: // グランドアリーナ
				Dalmeria.Arrow.Utility.UI.Toast.Instantiate(new Dalmeria.Arrow.Utility.UI.Toast.Arg(Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("NETWORK_ERROR_FAIL_GRAND_MEDAL")));
				break;

			default:
				Dalmeria.Arrow.Utility.UI.MessageBox message2 = Dalmeria.Arrow.Utility.UI.MessageBox.Instantiate(
					new Dalmeria.Arrow.Utility.UI.MessageBox.Arg(text).SetFrameType("BasicYesNo").SetCancelable(false));
				message2.OnFinished.AddListener((Dalmeria.Arrow.Utility.UI.MessageBox.ResultType btnPressed) =>
				{
					if (btnPressed == Dalmeria.Arrow.Utility.UI.MessageBox.ResultType.YES)
					{
						Menu.Exchange.MenuExchangeWindow.Instantiate(null);
					}
				});

				break;
			}			
		}

		/**
		 * Cancelボタンが押された
		 */
		public void OnCancel()
		{
				// Both the opened state and the Arg's cancelable flag must hold; otherwise the
				// press is ignored silently.
				if (IsTextDisplay && IsCancelable)
				{
						Dalmeria.Arrow.Utility.Miscellaneous.CommonSE.PlayCancel();
						Result = ResultType.CANCEL;
						startFadeout();
				}
		}
	
		/**
		 * Closeボタンが押された
		 */
		public void OnClose()
		{
				// Unlike OnCancel, closing ignores IsCancelable.
				if (IsTextDisplay)
				{
						Dalmeria.Arrow.Utility.Miscellaneous.CommonSE.PlayCancel();
						Result = ResultType.CLOSE;
						startFadeout();
				}
		}

		/**
	 * 引数をセットする
	 *
	 * @param[in] arg 引数
	 */
		private
			void setArg(ShopBuy.Arg arg)
		{
				// Stored first because the properties used below all read from m_arg.
				m_arg = arg;
			
				if (m_message_text && !string.IsNullOrEmpty(Message))
				{
						m_message_text.text = Message;
				}

				if (m_title_text && !string.IsNullOrEmpty(Title))
				{
						m_title_text.text = Title;
				}
				
				if (m_stock_num_text && ItemData.stock >= 0)
				{
						m_stock_num_text.text = ItemData.stock.ToString();
				}
				
				if (m_buy_num_text && ItemData.num >= 0)
				{
						m_buy_num_text.text = ItemData.num.ToString();
				}
				
				if (m_price_text && ItemData.price >= 0)
				{
						m_price_text.text = ItemData.price.ToString();
						// For example price 500 with 300 of the matching currency turns the text
						// red (1, 0, 0).
						if (ItemData.price > MoneyForCoinType())
						{
								m_price_text.color = new Color(1, 0, 0); 
						}
				}
			
				if (m_required_lv)
				{
					int requeired_lv = MenuInventoryDataUtility.GetRequiredLevel(ItemData.id);
						// Zero or less hides the required-level text entirely.
						if (requeired_lv > 0)
						{
								m_required_lv.text = string.Format(Dalmeria.Arrow.Utility.Miscellaneous.LocalizeTable.GetText("INVENTORY_DETAIL_REQUIRED_LEVEL"), requeired_lv);
								m_required_lv.enabled = true;
						}
						else 
						{
								m_required_lv.enabled = false;
						}
				}
				
				foreach (GameObject price_image in m_price_image)
				{
					// Every image is hidden first so only the matching payment icon stays visible.
					price_image.SetActive(false);
				}
				
				// For example pay 2 (coin) activates element 1; a pay of 0 or less would index
				// outside the array.
				m_price_image[ItemData.pay -1].SetActive(true);

		}

		/**
		 * フェードアウト演出の開始
		 */
		private void 
			startFadeout()
		{
				// The Exit transition ends the window; OnCloseEnd then destroys it.
				m_animator.SetBool("Exit", true);
				IsTextDisplay = false;
		}


			/**
		 * 引数
		 */
		[System.Serializable]
		public class Arg
		{
			/// メッセージ
			[SerializeField]
			string m_message;

			/// タイトル
			[SerializeField]
			string m_title;

			/// 商品データ
			[SerializeField]
			ApiArrowShopGetShopReceive.JSONDataShopItems m_itemdata;

			/// 商品カテゴリ
			[SerializeField]
			ShopMain.ShopType m_kind;

			/// ShopMainスクリプト
			[SerializeField]
			ShopMain m_main;
			
			/// フレームタイプ
			[SerializeField]
			string m_frame_type = "ShopBuy";
			
			/// キャンセル可能フラグ
			[SerializeField]
			bool m_is_cancelable = true;
			
			/// 終了イベント
			[SerializeField]
			OnFinishedEvent m_on_finished = new OnFinishedEvent();

			/**
		 * 引数のみのコンストラクタ
		 *
		 * @param[in] message メッセージ
		 */
			public
				Arg(string message)
			{
				// Leaves item data, kind and ShopMain unset, and FrameType at "ShopBuy".
				Message = message;
			}

			/**
		 * 引数のみのコンストラクタ
		 *
		 * @param[in] message メッセージ
		 * @param[in] title タイトル
		 */
			public
				Arg(string message, string title)
			{
				Message = message;
				Title = title;
			}
			
			/**
		 * 引数のみのコンストラクタ
		 *
		 * @param[in] message メッセージ
		 */
			public
				Arg(string message, string title, ApiArrowShopGetShopReceive.JSONDataShopItems itemdata, ShopMain.ShopType kind = ShopMain.ShopType.SHOP_TYPE_BASE, ShopMain scmain = null)
			{
				// kind defaults to SHOP_TYPE_BASE and scmain to null, but the buy request needs a
				// ShopMain on success.
				Message = message;
				Title = title;
				ItemData = itemdata;
				Kind = kind;
				ScriptShopMain = scmain;
			}


			#region Property

			/**
		 * メッセージ
		 */
			public string Message
			{
				get { return m_message; }
				private set { m_message = value; }
			}

			/**
		 * タイトル
		 */
			public string Title
			{
				get { return m_title; }
				private set { m_title = value; }
			}

			/**
			 * 購入商品
			 */
			public ApiArrowShopGetShopReceive.JSONDataShopItems ItemData
			{
				get { return m_itemdata; }
				private set { m_itemdata = value; }
			}

			/**
			 * ショップ商品ジャンル
			 */
			public ShopMain.ShopType Kind
			{
				get { return m_kind; }
				private set { m_kind = value; }
			}

			/**
			 * ShopMainスクリプト
			 */
			public ShopMain ScriptShopMain
			{
				get { return m_main; }
				// Public setter, so ShopMain can be attached after the Arg is built.
				set { m_main = value; }
			}

			/**
		 * フレームタイプ
		 */
			public string FrameType
			{
				// Private setter: outside code cannot change it, so the prefab path is the
				// serialized value or "ShopBuy".
				get { return m_frame_type; }
				private set { m_frame_type = value; }
			}

			/**
		 * キャンセル可能フラグ
		 */
			public bool IsCancelable
			{
				get { return m_is_cancelable; }
				set { m_is_cancelable = value; }
			}
			/**
		 * 終了イベント
		 */
			public OnFinishedEvent OnFinished
			{
				get { return m_on_finished; }
				set { m_on_finished = value; }
			}

#endregion

			#region EasySetter
			/**
		 * タイトルを設定する
		 *
		 * @param[in] title タイトル
		 * @return Arg
		 */
			public
				Arg SetTitle(string title)
			{
				Title = title;
				// Returns this so setters can be chained onto a constructor call.
				return this;
			}

#endregion

			/**
		 * result情報を追加
		 *
		 * @param[in] call result情報を受け取るdelegateメソッド
		 * @return Arg
		 */
			public Arg AddOnFinished(UnityEngine.Events.UnityAction<ResultType> call)
			{
				// Adds the listener to the Arg's event; setArg shares this event with the window,
				// so listeners added before Instantiate still fire.
				OnFinished.AddListener(call);
				return this;
			}
		}

		/**
		 * 終了イベント
		 */
		[System.Serializable]
		public class
			OnFinishedEvent : UnityEngine.Events.UnityEvent<ResultType>
		{
		}

		/**
		 * 結果
		 */
		public enum ResultType
		{
		    /// 決定
			OK,
			
		    /// 閉じる
			CLOSE,
			
		    /// キャンセル
			CANCEL
		}


	}
}
