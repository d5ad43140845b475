/*
 * Shows one banner at a time from a list and reacts to taps on it. The Banners setter fixes a null
 * list and hides the object when the list is empty; Start shows the first banner. Each time
 * OnAnimationEnd runs, it moves to the next banner, wrapping around, and retriggers the animator.
 * OnClick reads the current banner's Action. Actions without the "Home/" prefix change the scene.
 * "Home/" actions open an in-app web view, an external browser, a prefab, or a home scene.
 * Placeholder tokens in the parameter are expanded before use.
 */
using System;
using UnityEngine;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Network;

namespace Dalmeria.Arrow.Menu.Home
{
	/// <summary>
	/// バナー.
	/// </summary>
	public partial class MenuHomeBanner : MonoBehaviour
	{
		/// <summary>
		/// アセットバンドルへのパス.
		/// </summary>
		private const string ASSET_BUNDLE_PATH = "Menu/Home/AssetBundle";
		
		/// <summary>
		/// バナー情報.
		/// </summary>
		[Serializable]
		public class Banner
		{
			/// <summary>
			/// スプライトへのパス.
			/// </summary>
			public string	SpritePath	= default( string );
			
			/// <summary>
			/// アクション.
			/// </summary>
			public string	Action		= default( string );
			
			/// <summary>
			/// パラメータ.
			/// </summary>
			public string	Parameter	= default( string );
			
			/// <summary>
			/// コンストラクタ.
			/// </summary>
			/// <param name="sprite_path"> スプライトへのパス. </param>
			/// <param name="action"> アクション. </param>
			/// <param name="parameter"> パラメータ. </param>
			public Banner
			(
				string sprite_path,
				string action,
				string parameter
			)
			{
				// SpritePath is looked up in the asset bundle at ASSET_BUNDLE_PATH. An empty
				// Action makes the banner ignore taps (see apply).
				this.SpritePath	= sprite_path;
				this.Action	= action;
				this.Parameter	= parameter;

				return;
			}
			
			/// <summary>
			/// コンストラクタ.
			/// </summary>
			/// <param name="sprite_path"> スプライトへのパス. </param>
			/// <param name="action"> アクション. </param>
			public Banner
			(
				string sprite_path,
				string action
			) : this
			(
				sprite_path,
				action,
				string.Empty
			)
			{
			}
		}
	}

	/// <summary>
	/// バナー.
	/// </summary>
	public partial class MenuHomeBanner : MonoBehaviour
	{
		/// <summary>
		/// 現在のインデックス.
		/// </summary>
		[HideInInspector]
		[SerializeField]
		private int			m_current_index	= default( int );

		/// <summary>
		/// バナー群.
		/// </summary>
		[HideInInspector]
		[SerializeField]
		private Banner[]		m_banners	= default( Banner[] );

		/// <summary>
		/// バナー群.
		/// </summary>
		public Banner[]			Banners
		{
			get { return this.m_banners; }
			set
			{
				this.m_banners		= value;
				// Null becomes an empty array, so Start, OnAnimationEnd and apply can read Length
				// without a null check.
				if ( this.m_banners == null )
				{
					this.m_banners = new Banner[ 0 ];
				}
				
				{
					// An empty list hides the whole banner object instead of showing a stale
					// image.
					this.gameObject.SetActive( 0 < this.m_banners.Length );
				}
			}
		}

		/// <summary>
		/// 経過時間.
		/// </summary>
		[HideInInspector]
		[SerializeField]
		private float			m_time		= default( float );

		/// <summary>
		/// アニメーター.
		/// </summary>
		[SerializeField]
		private Animator		m_animator	= default( Animator );

		/// <summary>
		/// イメージ.
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Image	m_image		= default( UnityEngine.UI.Image );
		
		/// <summary>
		/// イメージのキャンバスグループ.
		/// </summary>
		[SerializeField]
		private CanvasGroup	m_canvas_group_in_image	= default( CanvasGroup );

		/// <summary>
		/// Start.
		/// </summary>
		public void Start()
		{
			{
				// Always begins at the first banner, whatever index was serialized.
				this.m_current_index	= 0;
				
				if ( 0 < this.m_banners.Length )
				{
					this.apply();
				
					this.gameObject.SetActive( true );
				}
				else
				{
					this.gameObject.SetActive( false );
				}
			}

			return;
		}

		/// <summary>
		/// アニメーション終了時に呼ばれる.
		/// </summary>
		public void OnAnimationEnd()
		{
			++this.m_current_index;
			// Wraps around. With 3 banners, index 2 becomes 3, which is not below Length, so it
			// resets to 0.
			if ( this.m_banners.Length <= this.m_current_index )
			{
				this.m_current_index	= 0;
			}

			this.apply();

			// The "Restart" trigger makes the animator replay its cycle for the banner just
			// applied.
			this.restart();
			
			return;
		}

		/// <summary>
		/// クリック.
		/// </summary>
		public void OnClick()
		{
			Banner banner	= this.m_banners[ this.m_current_index ];
			string action	= banner.Action;
			// Any action without the "Home/" prefix is treated as a scene name, so all audio stops
			// before the scene changes.
			if ( action.StartsWith( "Home/" ) == false )
			{
				AudioManager.StopAll();
				SceneManager.ChangeScene( action );
			}
			else
			if ( action.StartsWith( "Home/WebView" ) && !string.IsNullOrEmpty( banner.Parameter ) )
			{
				this.bootWebView( banner.Parameter );
			}
			else
			if ( action.StartsWith( "Home/Web" ) && !string.IsNullOrEmpty( banner.Parameter ) )
			{
				this.bootWeb( banner.Parameter );
			}
			else
			if ( action.StartsWith( "Home/Prefab" ) && !string.IsNullOrEmpty( banner.Parameter ) )
			{
				this.bootPrefab( banner.Parameter );
			}
			else
			{
				// If a Home/WebView, Home/Web or Home/Prefab action has an empty Parameter, it
				// also ends up here. The 5-character "Home/" prefix is removed and the rest is
				// booted as a scene; the error sound plays if that fails.
				string scene_name	= action.Substring( 5 );
				if ( MenuHomeSceneBooter.BootScene( scene_name, false ) )
				{
					CommonSE.PlaySceneChange();
				}
				else
				{
					CommonSE.PlayError();
				}
			}
		}


		
		/// <summary>
		/// 反映する.
		/// </summary>
		private void apply()
		{
			if ( this.m_current_index < this.m_banners.Length )
			{
				Banner banner		= this.m_banners[ this.m_current_index ];

				this.m_image.spriteAssetBundle( ASSET_BUNDLE_PATH, banner.SpritePath );
				// With an empty Action the image stops blocking raycasts, so the banner can't be
				// clicked.
				this.m_canvas_group_in_image.blocksRaycasts	= string.IsNullOrEmpty( banner.Action ) == false;
			}

			return;
		}

		/// <summary>
		/// 再起動する.
		/// </summary>
		private void restart()
		{
			this.m_animator.SetTrigger( "Restart" );
			
			return;
		}


		/// <summary>
		/// Web Viewを起動する.
		/// </summary>
		/// <param name="url"> URL. </param>
		private void bootWebView( string url )
		{
			url	= replaceUrl( url );
			
			string	title	= string.Empty;
			// An optional title can come before the address. "[KEY]page" uses KEY as a
			// localization key. "<Caption>page" uses Caption as written.
			if ( url[ 0 ] == '[' || url[ 0 ] == '<' )
			{
				int end	= -1;
				if ( url[ 0 ] == '[' )
				{
					end	= url.IndexOf( ']' );
				}
				else
				if ( url[ 0 ] == '<' )
				{
					end	= url.IndexOf( '>' );
				}
				
				// If there is no closing bracket, end is -1. The title stays empty, and
				// Substring(0) below keeps the whole string as the address.
				if ( 1 <= end )
				{
					title	= url.Substring( 1, end - 1 );
				}

				if ( url[ 0 ] == '[' )
				{
					title	= LocalizeTable.GetText( title );
				}
				
				// Drops the bracketed title along with its closing bracket. For "<News>page" end
				// is 5, so url becomes "page".
				url	= url.Substring( end + 1 );
			}

			EventInfo.EventInfoManager.Instantiate( new EventInfo.EventInfoManager.Arg( EventInfo.EventInfoManager.WebType.URL, url, title ) );

			return;
		}

		/// <summary>
		/// Webを起動する.
		/// </summary>
		/// <param name="url"> URL. </param>
		private void bootWeb( string url )
		{
			url	= replaceUrl( url );

			Application.OpenURL( url );

			return;
		}

		/// <summary>
		/// Prefabを起動する.
		/// </summary>
		/// <param name="path"> パス. </param>
		private void bootPrefab( string path )
		{
			path	= replaceUrl( path );
			
			// The prefab is looked up in the same asset bundle as the banner sprites, by the
			// expanded path.
			GameObject asset	= AssetCacheManager.GetAssetBundleContent<GameObject>( ASSET_BUNDLE_PATH, path );
			if ( asset != null )
			{
				GameObject instance	= UnityEngine.Object.Instantiate( asset ) as GameObject;
				if ( instance != null )
				{
					RectTransform instance_rect_transform	= instance.GetComponent<RectTransform>();
					if ( instance_rect_transform != null )
					{
						GameObject main		= ResidentUI2D.GetMainGameObject();
						if ( main != null )
						{
							RectTransform main_rect_transform	= main.GetComponent<RectTransform>();
							
							// Passing false keeps the prefab's anchored layout relative to the
							// main UI object. The prefab is only attached if it has a
							// RectTransform and the main object exists.
							instance_rect_transform.SetParent( main_rect_transform, false );
						}
					}
				}
			}

			return;
		}

		/// <summary>
		/// URLパラメータを置換する.
		/// </summary>
		/// <param name="url"> URL. </param>
		private static string replaceUrl( string url )
		{
			GameParameter.AccountInfoType account	= GameParameter.GetInstance().AccountInfo;
			
			// Replaces each %TOKEN% with its live value. For example, "%VIEW_URL%info?u=%USER_ID%"
			// becomes the view URL, then "info?u=", then the account's user id.
			url	= url
					.Replace( "%USER_ID%", account.UserId.ToString() )
					.Replace( "%WORLD_ID%", account.WorldId.ToString() )
					.Replace( "%API_URL%", HTTPManager.ApiUrl )
					.Replace( "%ASSET_BASE_URL%", HTTPManager.AssetBaseUrl )
					.Replace( "%VIEW_URL%", HTTPManager.ViewUrl )
					.Replace( "%PREFABS_PATH%", "Prefabs/" )
					.Replace( "%REGION%", RomInfo.RegionString )
					.Replace( "%LANGUAGE%", LocalizeTable.UseCode.ToLower() )
					.Replace( "%ROM_VERSION%", Title.MenuTitleRomVersion.GetDetailRomVersion() );

			return url;
		}
	}
}
