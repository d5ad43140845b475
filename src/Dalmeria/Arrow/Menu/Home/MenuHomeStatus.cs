/*
 * Shows the player's money, crystal and stamina in the home menu's status bar, and opens a related
 * scene when one of them is tapped. Each frame Update reads the user info from GameParameter and
 * assigns it to the private Money, Crystal and Stamina properties. Their setters rebuild a
 * localized label only when the value differs from the one last shown. A rise in stamina also
 * starts a coroutine that shows a short-lived effect under the stamina effect parent. Instances
 * are made from a Resources prefab through the static Instantiate and removed with the static
 * Destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Home
{
	// ************************************
	//        MenuHomeStatusクラス
	// ************************************
	public class MenuHomeStatus : MonoBehaviour
	{
		//  ******************************
		//  *          定数定義          *
		//  ******************************
		private const string PREFAB_PATH = "Menu/Home/Prefabs/MenuHomeStatus";

		//  ******************************
		//  *      インスペクタ表示      *
		//  ******************************
		[ SerializeField ]
		private UnityEngine.UI.Text		m_money_text;					// マネーテキスト
		[ SerializeField ]
		private RectTransform			m_money_up_effect_parent;		// マネー増加エフェクトの親
		[ SerializeField ]
		private UnityEngine.UI.Text		m_crystal_text;					// クリスタルテキスト
		[ SerializeField ]
		private RectTransform			m_crystal_up_effect_parent;		// クリスタル増加エフェクトの親
		[ SerializeField ]
		private UnityEngine.UI.Text		m_stamina_text;					// スタミナテキスト
		[ SerializeField ]
		private RectTransform			m_stamina_up_effect_parent;		// スタミナ増加エフェクトの親

		[ SerializeField ]
		private CanvasGroup				m_canvas_group;					// キャンバスグループ
		[ SerializeField ]
		private GameObject				m_up_effect_prefab;				// プレイヤー宝石数増加エフェクト

		/// <summary>
		/// The displayed values start at int.MinValue, so the first real value read in Update
		/// differs from them and the label is written on that first frame.
		/// </summary>
		[ SerializeField ]
		private int						m_money		= int.MinValue;		// 表示中のお金
		[ SerializeField ]
		private int						m_crystal	= int.MinValue;		// 表示中のクリスタル数
		[ SerializeField ]
		private int						m_stamina	= int.MinValue;		// 表示中のスタミナ数

		/// <summary>
		/// Private so other code cannot construct the component with new; instances come from the
		/// prefab in Instantiate.
		/// </summary>
		private MenuHomeStatus()
		{
		}

		//  ******************************
		//  *      プロパティ定義        *
		//  ******************************
		// ------ マネーテキスト ------
		public UnityEngine.UI.Text MoneyText
		{
			get{ return m_money_text; }
			set{ m_money_text = value; }
		}
		// ------ クリスタルテキスト ------
		public UnityEngine.UI.Text CrystalText
		{
			get{ return m_crystal_text; }
			set{ m_crystal_text = value; }
		}
		// ------ スタミナテキスト ------
		public UnityEngine.UI.Text StaminaText
		{
			get{ return m_stamina_text; }
			set{ m_stamina_text = value; }
		}
		// ------ アルファ値 ------
		public float Alpha
		{
			get{ return m_canvas_group.alpha; }
			set{ m_canvas_group.alpha = value; }
		}
		// ------ インタラクタブルフラグ ------
		public bool IsInteractable
		{
			// Looks up the first CanvasGroup on this object or its children on every get and set,
			// rather than using the serialized m_canvas_group.
			get{ return( GetComponentInChildren<CanvasGroup>().interactable ); }
			set{ GetComponentInChildren<CanvasGroup>().interactable = value; }
		}
		//  ******************************
		//  *        初期化パラメータ      *
		//  ******************************
		[System.Serializable]
		public class Arg
		{
		}

		//  ******************************
		//  *          公開処理          *
		//  ******************************
		// ------ プレハブを元に生成 ------
		public static MenuHomeStatus Instantiate( Arg arg )
		{
			// Loads the prefab by path from Resources and clones it; the clone's MenuHomeStatus
			// component is then handed the argument and returned.
			GameObject	instance	= (GameObject)Instantiate( Resources.Load( PREFAB_PATH ) ); 
			MenuHomeStatus	pulldown_menu	= instance.GetComponent<MenuHomeStatus>();
			pulldown_menu.setArg( arg );
			return( pulldown_menu );
		}
		// ------ 破棄 ------
		public static void Destroy( MenuHomeStatus arg )
		{
			// Destroys the whole GameObject, not just the component.
			Destroy( arg.gameObject );
		}

		//  ******************************
		//  *      アンビルドクラス      *
		//  ******************************
		// ------ 構築完了 ------
		public void Awake()
		{
		}

		// -------------------------------
		//   ステータスウィンドウ
		// -------------------------------
		public void OnDestroy()
		{
		}
		public void Update()
		{
			// Polls every frame; if either the parameter singleton or its user info is null,
			// nothing changes and the previous labels stay.
			GameParameter	param	= GameParameter.GetInstance();
			if( param != null )
			{
				GameParameter.UserInfoType	userinfo	= param.UserInfo;
				if( userinfo != null )
				{
					Money	= userinfo.Money;
					Crystal	= userinfo.Gem;
					Stamina	= userinfo.Stamina;
				}
			}
		}
		// ------ マネー ------
		public void OnMoney()
		{
			// BootScene reports whether the scene was started, and that result picks the OK or the
			// error sound.
			if( MenuHomeSceneBooter.BootScene( "Exchange" ) )
			{
				CommonSE.PlayOK();
			}
			else
			{
				CommonSE.PlayError();
			}
		}
		// ------ クリスタル ------
		public void OnCrystal()
		{
	
			if( MenuHomeSceneBooter.BootScene( "PurchaseShop" ) )
			{
				CommonSE.PlayOK();
			}
			else
			{
				CommonSE.PlayError();
			}
		}
		// ------ スタミナ ------
		public void OnStamina()
		{
			if( MenuHomeSceneBooter.BootScene( "Stamina" ) )
			{
				CommonSE.PlayOK();
			}
			else
			{
				CommonSE.PlayError();
			}
		}
		// ------ インアニメーション終了時に呼ばれる ------
		public void InStaminaStatus()
		{
		}
		// ------ アウトアニメーション終了時に呼ばれる ------
		public void OutStaminaStatus()
		{
		}
		//  ******************************
		//  *        プロパティ            *
		//  ******************************
		// ------ お金プロパティ ------
		private int Money
		{
			set
			{
				setMoney( value );
			}
			get
			{
				return( m_money );
			}
		}
		// ------ クリスタルプロパティ ------
		private int Crystal
		{
			set
			{
				setCrystal( value );
			}
			get
			{
				return( m_crystal );
			}
		}
		// ------ スタミナプロパティ ------
		private int Stamina
		{
			set
			{
				setStamina( value );
			}
			get
			{
				return( m_stamina );
			}
		}
		//  ******************************
		//  *      プライベート処理      *
		//  ******************************
		// ------ 初期化 ------
		private void setArg( Arg arg )
		{
		}

		// ------ マネーのステータス切り替え ------
		private void setMoney( int value )
		{
			// Skipping equal values keeps the localized string from being rebuilt every frame.
			if( m_money != value )
			{
				m_money		= value;
				MoneyText.text	= LocalizeTable.GetText(
										"HOME_STATUS_MONEY",
										m_money
									);
			}
		}
		// ------ クリスタルのステータス切り替え ------
		private void setCrystal( int value )
		{
			if( m_crystal != value )
			{
				m_crystal		= value;
				CrystalText.text	= LocalizeTable.GetText(
											"HOME_STATUS_CRYSTAL",
											m_crystal
										);
			}
		}
		// ------ スタミナのステータス切り替え ------
		private void setStamina( int value )
		{
			if( m_stamina != value )
			{
				// Only an increase plays the effect; because m_stamina starts at int.MinValue, the
				// first value read also counts as an increase.
				if( m_stamina < value )
				{
					StartCoroutine( upEffect( m_stamina_up_effect_parent ) );
				}
				m_stamina	= value;
				int		stamina		= m_stamina;
				int		stamina_max	= GameParameter.GetInstance().UserInfo.StaminaMax;
				// The limit-break key is chosen only when stamina exceeds the maximum: 120 of 100
				// uses HOME_STATUS_STAMINA_LIMIT_BREAK, while 100 of 100 uses HOME_STATUS_STAMINA;
				// both keys receive the current value and the maximum.
				string	key			= stamina_max < stamina ? "HOME_STATUS_STAMINA_LIMIT_BREAK" : "HOME_STATUS_STAMINA";
				StaminaText.text	= LocalizeTable.GetText(
											key,
											stamina,
											stamina_max
										);
			}
		}
		private IEnumerator<object> upEffect( RectTransform parent )
		{
			GameObject	up_effect		= (GameObject)Instantiate( m_up_effect_prefab );
			// Passing false keeps the prefab's local position, rotation and scale, so the effect
			// is placed relative to the parent instead of keeping its world placement.
			up_effect.transform.SetParent( parent, false );
			// The effect lives for 0.2 seconds and is then destroyed by the same coroutine.
			yield return new WaitForSeconds( 0.2f );
			Destroy( up_effect );
		}

	} // class MenuHomeStatus
} // namespace
