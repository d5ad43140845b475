using UnityEngine;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.PropertyDrawer;

namespace Dalmeria.Arrow.Menu.Home
{
	/// <summary>
	/// 名前, アバター.
	/// </summary>
	public partial class MenuHomeAvatar : MonoBehaviour
	{
		/// <summary>
		/// 引数.
		/// </summary>
		[System.Serializable]
		public class Arg
		{
		}
		
		/// <summary>
		/// プレハブへのパス.
		/// </summary>
		private const string	PREFAB_PATH			= "Menu/Home/Prefabs/MenuHomeAvatar";

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		private MenuHomeAvatar()
		{
		}

		/// <summary>
		/// 名前.
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Text		m_name_text		= null;

		/// <summary>
		/// 名前.
		/// </summary>
		public UnityEngine.UI.Text		NameText
		{
			get { return this.m_name_text; }
			set { this.m_name_text = value; }
		}

		/// <summary>
		/// 名前.
		/// </summary>
		[SerializeField]
		private string				m_name				= string.Empty;

		/// <summary>
		/// アバター.
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Image		m_avatar_image		= null;

		/// <summary>
		/// アバター.
		/// </summary>
		public UnityEngine.UI.Image		AvatarImage
		{
			get { return this.m_avatar_image; }
			set { this.m_avatar_image = value; }
		}

		/// <summary>
		/// アバター.
		/// </summary>
		[SerializeField]
		private int				m_avatar			= int.MinValue;

		/// <summary>
		/// Lv.
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Text		m_level_text		= null;

		/// <summary>
		/// Lv.
		/// </summary>
		public UnityEngine.UI.Text		LevelText
		{
			get { return this.m_level_text; }
			set { this.m_level_text = value; }
		}

		/// <summary>
		/// Lv.
		/// </summary>
		[SerializeField]
		private int				m_level				= int.MinValue;

		/// <summary>
		/// Vip.
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Image		m_vip_image		= null;

		/// <summary>
		/// Vip.
		/// </summary>
		public UnityEngine.UI.Image		VipImage
		{
			get { return this.m_vip_image; }
			set { this.m_vip_image = value; }
		}

		/// <summary>
		/// Vip.
		/// </summary>
		[SerializeField]
		private Sprite[]		m_vip_ref_sprite	= null;

		/// <summary>
		/// 参照スプライトの配列からスプライトを返す.
		/// </summary>
		/// <param name="sprite_index"> スプライトの配列のインデックス. </param>
		/// <param name="ref_sprites"> スプライトの配列. </param>
		private static Sprite getSpriteFromRefSprites( int sprite_index, Sprite[] ref_sprites )
		{
			Sprite	sprite	= null;
			// An index that is negative or past the end falls back to 0, so an unknown VIP level
			// shows the first sprite.
			if ( sprite_index < 0 || ref_sprites.Length <= sprite_index )
			{
				sprite_index	= 0;
			}
			
			// This check catches an empty array; the method then returns null instead of throwing.
			if ( sprite_index < ref_sprites.Length )
			{
				sprite	= ref_sprites[ sprite_index ];
			}
			
			return sprite;
		}

		/// <summary>
		/// Vip.
		/// </summary>
		[SerializeField]
		private int			m_vip				= int.MinValue;

		/// <summary>
		/// 有効化する.
		/// </summary>
		public bool IsInteractable
		{
			// Uses the first CanvasGroup found in the children; this throws if there is none.
			get { return this.GetComponentInChildren<CanvasGroup>().interactable; }
			set { this.GetComponentInChildren<CanvasGroup>().interactable = value; }
		}

		/// <summary>
		/// 引数を設定する.
		/// </summary>
		/// <param name="arg"> 引数. </param>
		private void setArg( Arg arg )
		{
			return;
		}
	}

	/// <summary>
	/// 名前, アバター.
	/// </summary>
	public partial class MenuHomeAvatar : MonoBehaviour
	{
		/// <summary>
		/// 生成する.
		/// </summary>
		/// <param name="arg"> 引数. </param>
		public static MenuHomeAvatar Instantiate( Arg arg )
		{
			// Resources.Load returns null when the prefab path is missing, and the next line then
			// throws.
			GameObject prefab	= Resources.Load( PREFAB_PATH ) as GameObject;
			MenuHomeAvatar instance	= (Object.Instantiate( prefab ) as GameObject).GetComponent<MenuHomeAvatar>();
			instance.setArg( arg );
			
			return instance;
		}

		/// <summary>
		/// 破棄する.
		/// </summary>
		/// <param name="arg"> 対象. </param>
		public static void Destroy( MenuHomeAvatar arg )
		{
			Object.Destroy( arg.gameObject );
		}
	}

	/// <summary>
	/// 名前, アバター.
	/// </summary>
	public partial class MenuHomeAvatar : MonoBehaviour
	{
		/// <summary>
		/// 名前を設定する.
		/// </summary>
		private string Name
		{
			get
			{
				return this.m_name;
			}
			
			set
			{
				// The guard skips repeated updates when the value is unchanged, because Update
				// sets these properties every frame.
				if ( this.m_name != value )
				{
					this.m_name	= value;
					
					this.NameText.text	= this.m_name;
				}
			}
		}

		/// <summary>
		/// アバターを設定する.
		/// </summary>
		private int Avatar
		{
			get
			{
				return this.m_avatar;
			}
			
			set
			{
				if ( this.m_avatar != value )
				{
					this.m_avatar	= value;
					
					// Pads the avatar id to eight digits and adds "_0"; id 42 becomes
					// "00000042_0".
					this.AvatarImage.spriteAssetBundle( "Other/Icon/Versatile", this.m_avatar.ToString( "00000000" ) + "_0" );
				}
			}
		}

		/// <summary>
		/// Lvを設定する.
		/// </summary>
		private int Level
		{
			get
			{
				return this.m_level;
			}
			
			set
			{
				if ( this.m_level != value )
				{
					this.m_level	= value;
					
					this.LevelText.text	= LocalizeTable.GetText( "HOME_STATUS_LEVEL", m_level );
				}
			}
		}

		/// <summary>
		/// Vipを設定する.
		/// </summary>
		private int Vip
		{
			get
			{
				return this.m_vip;
			}
			
			set
			{
				if ( this.m_vip != value )
				{
					this.m_vip		= value;
					// Runs only when the value changes; the fields start at int.MinValue so the
					// first real value always applies.
					this.VipImage.sprite	= getSpriteFromRefSprites( this.m_vip, this.m_vip_ref_sprite );
				}
			}
		}
	}
	
	/// <summary>
	/// 名前, アバター.
	/// </summary>
	public partial class MenuHomeAvatar : MonoBehaviour
	{
		/// <summary>
		/// Awake.
		/// </summary>
		public void Awake()
		{
		}

		/// <summary>
		/// OnDestroy.
		/// </summary>
		public void OnDestroy()
		{
		}

		/// <summary>
		/// 更新する.
		/// </summary>
		public void Update()
		{
			GameParameter instance	= GameParameter.GetInstance();
			if ( instance != null )
			{
				GameParameter.UserInfoType user_info	= instance.UserInfo;
				if ( user_info != null )
				{
					// Writes the text directly rather than through the Name property, so the
					// change guard is skipped and the text is reassigned every frame.
					this.NameText.text	= user_info.Nickname;
					this.Avatar		= user_info.Avatar;
					this.Level		= user_info.TeamLevel;
					this.Vip		= user_info.VipLevel;
				}
			}

			return;
		}

		/// <summary>
		/// アバターボタンが押された.
		/// </summary>
		public void OnAvatar()
		{
			CommonSE.PlayOK();
			
			// Opens the user info screen before asking the home manager to start its contents.
			MenuUserInfo.Instantiate( new MenuUserInfo.Arg() );
			
			MenuHomeManager.RequestStartingContents();
			
			return;
		}
	}
}
