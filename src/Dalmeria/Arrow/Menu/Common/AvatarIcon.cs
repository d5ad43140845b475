/*
 * AvatarIcon is a layout placeholder. In Awake it loads a prefab from Resources, creates an
 * AvatarIconSlave under itself and, through its property setters, passes icon ID, level visibility
 * and level on to that slave. In Start it pushes every value across, makes its own Image
 * transparent and points a Button on the same object at the slave's icon. When Self is set, icon
 * and level come from GameParameter user info, and Update keeps the icon ID in step with it. The
 * slave turns an icon ID into sprite names and loads the icon and frame sprites from asset
 * bundles; an ID of 0 hides it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.Common
{
[AddComponentMenu("UI/ProjectOrderMade/AvatarIcon", 1011)]
[RequireComponent(typeof(RectTransform),typeof(Image))]
/// <summary>アバター用のアイコン(プレハブ版)</summary>
public class AvatarIcon : MonoBehaviour, ILayoutElement
{
	///<summary>プレハブのPATH</summary>
	private const string PREFAB_PATH = "Menu/Common/Prefabs/AvatarIcon";

	///<summary>スレイブ(先端)インスタンス</summary>
	[HideInInspector][SerializeField]
	private AvatarIconSlave m_slave;


	///<summary>自身か</summary>
	[SerializeField]
	private bool m_self;
	///<summary>自身か</summary>
	public  bool Self { get{return( this.m_self );} set{this.m_self=value;if(m_self && m_slave) setSelfStatus(false);} }

	///<summary>アイコンID</summary>
	[SerializeField]
	private int m_icon_id=10000101;
	///<summary>アイコンIDの取得設定</summary>
	///<exception cref="System.ArgumentException">対象が取得できません</exception>
	public  int IconId{
		get{return(this.m_icon_id );}
		set{
			// The value is always stored, but it is forwarded only once the slave exists.
			this.m_icon_id = value;
			if( m_slave ){ this.m_slave.IconId = this.IconId; }
		}
	}
	
	///<summary>レベル表示フラグ</summary>
	[SerializeField]
	private bool m_is_display_lv=true;
	///<summary>レベル表示フラグ</summary>
	public  bool IsDisplayLv {
		get{return(this.m_is_display_lv);}
		set{
			this.m_is_display_lv = value;
			// Forwarded to the slave only when it exists; the stored flag is what Start sends
			// over.
			if( m_slave ){ this.m_slave.IsDisplayLv = this.IsDisplayLv; }
		}
	}

	///<summary>レベル</summary>
	[SerializeField]
	private int m_lv=1;
	///<summary>レベル</summary>
	public  int Level {
		get{return(this.m_lv);}
		set{
			this.m_lv = value;
			// Forwarded to the slave only when it exists, as with IconId.
			if( m_slave ){ this.m_slave.Level = this.Level; }
		}
	}


	//---------------------------------------------------------------------------------------------

	/// <summary>Unity標準メソッド。最初期に一回呼ばれる</summary>
	///<exception cref="System.Exception">プレハブのパスが正しくありません</exception>
	public void Awake(){
		// The slave must exist before setSelfStatus, whose Level assignment forwards to it.
		createSlave();
		if( this.Self ){
			// Lazy mode only stores the user's avatar ID; Start sends it to the slave.
			this.setSelfStatus(true);
		}
	}

	/// <summary>Unity標準メソッド。初期値設定後、ゲームの開始時に一回呼ばれる。</summary>
	public void Start(){
		this.transferToSlave();
	}

	/// <summary>Unity標準メソッド。描画毎に呼ばれる。</summary>
	public void Update(){
		// Assigns only when the user's avatar changed, so the sprites are not reloaded every
		// frame.
		if( this.Self ){
			var manager = GameParameter.GetInstance();
			if( manager != null ){
				var user_info = manager.UserInfo;
				int changed_icon_id = user_info.Avatar;

				if( this.IconId != changed_icon_id ){ this.IconId = changed_icon_id; }
			}
		}
	}

	/// <summary>Unity標準メソッド。エディタ上で値が変更された際に呼ばれる。</summary>
	public void OnValidate(){
		if( this.m_slave ){
			// Reassigning each property reruns its setter, so inspector edits reach the slave; for
			// Self this also pulls fresh user info.
			if( this.Self ){ this.Self = this.Self; }
			else{
				this.IconId = this.IconId;
				this.IsDisplayLv = this.IsDisplayLv;
				this.Level = this.Level;
			}
		}
	}


	//-----------------------------------------------
	//interface関係

	/// <summary>どのくらいフレキシブルに伸縮できるか</summary>
	public float flexibleHeight{ get{ return( -1f ); } }
	/// <summary>優先して伸縮する向きはどっち？</summary>
	public float flexibleWidth{ get{ return( -1f ); } }
	/// <summary>重要度は？</summary>
	public int layoutPriority{ get{ return( 0 ); } }
	/// <summary>縦幅の最低値</summary>
	public float minHeight{ get{ return( -1f ); } }
	/// <summary>横幅の最低値</summary>
	public float minWidth{ get{ return( -1f ); } }
	/// <summary>縦幅の好ましい値</summary>
	public float preferredHeight{ get{ return( 74f ); } }
	/// <summary>横幅の好ましい値</summary>
	public float preferredWidth{ get{ return( 74f ); } }

	/// <summary>
	/// Layout values are constant, so there is nothing to compute; both classes report a 74 by 74
	/// preferred size and leave minimum and flexible sizes unset with -1.
	/// </summary>
	public void CalculateLayoutInputHorizontal(){}
	public void CalculateLayoutInputVertical(){}


	//-----------------------------------------------------


	///<summary>プレハブからスレイブ(先端)インスタンスを作成して返す</summary>
	///<exception cref="System.Exception">プレハブのパスが正しくありません</exception>
	private void createSlave(){
		// A new slave is loaded and created on every Awake, parented with worldPositionStays false
		// so the prefab's local layout is kept.
		this.m_slave = ( Object.Instantiate( Resources.Load( PREFAB_PATH ) ) as GameObject ).GetComponent<AvatarIconSlave>();
		this.m_slave.transform.SetParent( this.transform , false );
	}

	/// <summary>自インスタンスの情報を、スレイブに転送する。</summary>
	private void transferToSlave(){
		//自分が非表示になり、ターゲットもこいつを消すのでRayPickしなくなる。なのでセルフ。
		IconId = IconId;
		// Self-assignments rerun the setters to push the stored values into the slave.
		IsDisplayLv = IsDisplayLv;
		Level = Level;

		var image =this.GetComponent<Image>();
		// Alpha 0 hides this Image while keeping the component in place.
		image.color = new Color( 1f, 1f, 1f, 0f );

		var button = this.GetComponent<Button>();
		// The Button is retargeted only if it was using this Image, so its press states show on
		// the visible slave icon instead.
		if( button && (button.targetGraphic==image) ){
			button.targetGraphic = this.m_slave.IconImage;
		}
	}

	/// <summary>
	/// true writes the icon ID field without forwarding it; false goes through the IconId setter,
	/// which updates the slave at once; the level is always set through its setter.
	/// </summary>
	private void setSelfStatus(bool is_lazy_evaluation){
		//自分自身は情報をshareInfoから受け取る
		GameParameter manager = GameParameter.GetInstance();
		if(manager != null ){
			var user_info = manager.UserInfo;
			if(is_lazy_evaluation){ this.m_icon_id=user_info.Avatar; }
			else                  { this.IconId   =user_info.Avatar; }
			this.Level = user_info.TeamLevel;
		}
	}
}



/// <summary>アバター用のアイコン</summary>
[RequireComponent(typeof(RectTransform))]
public class AvatarIconSlave : MonoBehaviour, ILayoutElement
{
	///<summary>アセットPATHの定義。Q.なんでAsssetBundleが"Other/Icon/AvatarFrame"なの？</summary>
	private const string ASSET_BUNDLE_PATH="Other/Icon/AvatarFrame";
	///<summary>テクスチャPATHの定義</summary>
	private const string FRAME_SPRITE_PATH     = "AvatarIcon_frame_{0:00}";
	/// <summary>
	/// {0:00} pads the grade to two digits, e.g. grade 3 gives "AvatarIcon_framebase_03".
	/// </summary>
	private const string FRAME_BASE_SPRITE_PATH= "AvatarIcon_framebase_{0:00}";


	///<summary>アイコン画像(丸い方)</summary>
	[SerializeField]
	private Image m_icon_image;
	///<summary>アイコン画像(丸い方)</summary>
	public  Image IconImage{ get{return( this.m_icon_image );} private set{ this.m_icon_image=value;} }

	///<summary>アイコン（円形）用のマスク</summary>
	[SerializeField]
	private Mask  m_icon_mask;
	///<summary>アイコン画像（円形）用のマスク</summary>
	public  Mask  IconMask { get{return( this.m_icon_mask );} private set{this.m_icon_mask=value;} }


	///<summary>フレーム画像</summary>
	[SerializeField]
	private Image m_frame_image;
	///<summary>フレーム画像</summary>
	public  Image FrameImage { get{return( this.m_frame_image );} private set{this.m_frame_image=value;} }

	///<summary>フレーム画像</summary>
	[SerializeField]
	private Image m_frame_base_image;
	///<summary>フレーム画像</summary>
	public  Image FrameBaseImage { get{return( this.m_frame_base_image );} private set{this.m_frame_base_image=value;} }


	///<summary>レベル用画像</summary>
	[SerializeField]
	private Image m_lv_image;
	///<summary>レベル用画像</summary>
	public  Image LvImage { get{return( this.m_lv_image );} private set{this.m_lv_image=value;} }

	///<summary>レベルテキスト</summary>
	[SerializeField]
	private Text m_lv_text;
	///<summary>レベルテキスト</summary>
	public  Text LvText { get{return( this.m_lv_text );} private set{this.m_lv_text=value;} }



	///[設定項目](def:m_icon_image)アイコン画像(丸い方)
	///[設定項目](def:m_icon_mask)アイコン（円形）用のマスク
	///[設定項目](def:m_frame_image)フレーム画像
	///[設定項目](def:m_frame_base_image)フレーム画像
	///[設定項目](def:m_lv_image)レベル用画像
	///[設定項目](def:m_lv_text)レベルテキスト

	//---------------------------------
	///<summary>アイコンIDの設定</summary>
	///<exception cref="System.ArgumentException">対象が取得できません</exception>
	public  int IconId{
		set{
			// An ID of 0 hides the whole slave and skips all sprite loading.
			if( value == 0 ){
				this.gameObject.SetActive( false );
				return;
			}

			//画像の差し替え
			if( this.IconImage ){
				int main_icon_no = IconIdUtility.GetMiniItemId(value);
				// e.g. a main icon number of 23 gives 10000000 + 2300 + 1 = 10002301, and the file
				// name "10002301_0".
				int path_id = 10000000 + main_icon_no * 100 + 1;	//001は","を表すパス
				string file_name = path_id.ToString( "00000000" ) +"_0";
				Dalmeria.Arrow.Utility.UI.LocalizeImageExtensionMethods.spriteAssetBundle(
					IconImage , "Other/Icon/Versatile" , file_name
				);
				this.IconImage.gameObject.SetActive( true );
			}

			//背景画像の差し替え
			if( this.FrameImage || this.FrameBaseImage){
				// The same grade picks both the frame and the frame-base sprite.
				int sp_index = IconIdUtility.GetGrade(value);
				if(this.FrameImage){
					var pathFrame = string.Format(FRAME_SPRITE_PATH,sp_index);
					Dalmeria.Arrow.Utility.UI.LocalizeImageExtensionMethods.spriteAssetBundle(
						FrameImage, ASSET_BUNDLE_PATH, pathFrame);
				}
				if(this.FrameBaseImage){
					var pathFrame = string.Format(FRAME_BASE_SPRITE_PATH,sp_index);
					Dalmeria.Arrow.Utility.UI.LocalizeImageExtensionMethods.spriteAssetBundle(
						FrameBaseImage, ASSET_BUNDLE_PATH, pathFrame);
				}

			}
			
			// Reactivates the slave in case an earlier ID of 0 hid it.
			this.gameObject.SetActive( true );
		}
	}
	
	///<summary>レベル表示フラグ</summary>
	public  bool IsDisplayLv {
		// Reports the level image's own active flag, or false when there is no level image.
		get{ return( (this.LvImage) ? (this.LvImage).gameObject.activeSelf : false ); }
		set{ if( this.LvImage ){ (this.LvImage).gameObject.SetActive( value ); } }
	}

	///<summary>レベル</summary>
	public int Level{
		// Ignored when no level text is assigned.
		set{ if( this.LvText ){ this.LvText.text = value.ToString(); } }
	}



	//-----------------------------------------------
	//interface関係

	/// <summary>どのくらいフレキシブルに伸縮できるか</summary>
	public float flexibleHeight{ get{ return( -1f ); } }
	/// <summary>優先して伸縮する向きはどっち？</summary>
	public float flexibleWidth{ get{ return( -1f ); } }
	/// <summary>重要度は？</summary>
	public int layoutPriority{ get{ return( 0 ); } }
	/// <summary>縦幅の最低値</summary>
	public float minHeight{ get{ return( -1f ); } }
	/// <summary>横幅の最低値</summary>
	public float minWidth{ get{ return( -1f ); } }
	/// <summary>縦幅の好ましい値</summary>
	public float preferredHeight{ get{ return( 74f ); } }
	/// <summary>横幅の好ましい値</summary>
	public float preferredWidth{ get{ return( 74f ); } }

	public void CalculateLayoutInputHorizontal(){}
	public void CalculateLayoutInputVertical(){}



	//--------------------------------------
	///<summary>使用するスプライトを refSprites から取得する</summary>
	static private Sprite getSpriteFromRefSprites( int sprite_index , Sprite[] ref_sprites){
		Sprite outSprite=null;
		if( (sprite_index < 0 ) ||  ((uint)(ref_sprites.Length-1) < (uint)sprite_index)  ){
			sprite_index = 0;
		}
		if(sprite_index < ref_sprites.Length){ outSprite = ref_sprites[sprite_index]; }
		return( outSprite );
	}
}
}
