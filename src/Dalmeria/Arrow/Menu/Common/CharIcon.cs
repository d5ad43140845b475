/*
 * Keeps an icon's settings in serialized fields and forwards them to a child CharIconSlave that
 * does the actual drawing. Awake instantiates the slave from a Resources prefab, and Start pushes
 * every stored value to it. After that, each property setter stores its value and, once the slave
 * exists, passes it on. The order inside SetIcon matters: the slave first applies its kind-based
 * display configs, and then this component's mode and display flags are laid on top, where each
 * flag can only keep a part visible or hide it. Layout always reports a fixed 118 by 118 preferred
 * size.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.Common
{
	[AddComponentMenu ("UI/ProjectOrderMade/CharIcon", 1001)]
	[RequireComponent (typeof (RectTransform))]
	[RequireComponent (typeof (Image))]
	public class CharIcon : MonoBehaviour, ILayoutElement
	{
		/// <summary>
		/// ユニット表示の方式のオプションを示す列挙型です
		/// </summary>
		public enum DisplayModeType
		{
			/// <summary>
			/// 装備・スキル・身内等（フレームアイコン）の様式で表示する
			/// </summary>
			FRAME,

			/// <summary>
			/// ユニット画面（正四角形だが除算によって円に近づいたアイコン）の様式で表示する
			/// </summary>
			ELEMENTARY,
		}

		/// <summary>
		/// エフェクトのオプションを示す列挙型です
		/// </summary>
		public enum EffectType
		{
			NONE,
			GRAYSCALE,
			None = NONE,
			NotEnough = GRAYSCALE,
			/// <summary>
			/// FRAME follows NotEnough, which is an alias of GRAYSCALE (1), so FRAME takes the
			/// value 2. The aliases add no new values.
			/// </summary>
			FRAME,
		}


		#region Control Variables (Public)

		/// <summary>
		/// アイコンのIDを取得、あるいは設定する
		/// </summary>
		public int IconId
		{
			get
			{
				return m_icon_id;
			}

			// Goes through SetIcon with the sub ID left at its default, so assigning IconId also
			// resets IconSubId to 0.
			set
			{
				SetIcon( value );
			}
		}


		/// <summary>
		/// アイコンのサブIDを取得、あるいは設定する
		/// </summary>
		public int IconSubId
		{
			get
			{
				return m_icon_sub_id;
			}

			// Keeps the current main ID and re-runs the whole SetIcon sequence with the new sub
			// ID.
			set
			{
				SetIcon( m_icon_id, value );
			}
		}


		/// <summary>
		/// レベル欄の表示の有無を取得、あるいは設定する
		/// </summary>
		public bool IsDisplayLv
		{
			get
			{
				return m_is_display_lv;
			}

			set
			{
				setDisplayLv( value );
			}
		}


		/// <summary>
		/// レベルを取得、あるいは設定する
		/// </summary>
		public int Lv
		{
			get
			{
				return m_lv;
			}

			set
			{
				setLv( value );
			}
		}


		/// <summary>
		/// ランクの表示の有無を取得、あるいは設定する
		/// </summary>
		public bool IsDisplayRank
		{
			get
			{
				return m_is_display_rank;
			}

			set
			{
				setDisplayRank( value );
			}
		}


		/// <summary>
		/// 傭兵の表示の有無を取得、あるいは設定する
		/// </summary>
		public bool IsDisplayMercenary
		{
			get
			{
				return m_is_display_mercenary;
			}

			set
			{
				setDisplayMercenary( value );
			}
		}


		/// <summary>
		/// 有効・無効の表示の有無を取得、あるいは設定する
		/// </summary>
		public bool IsActive
		{
			get
			{
				return m_is_active;
			}

			set
			{
				setActive( value );
			}
		}


		/// <summary>
		/// エフェクトのオプションを取得、あるいは設定する
		/// </summary>
		public EffectType Effect
		{
			get
			{
				return m_effect;
			}

			set
			{
				setEffect( value );
			}
		}


		/// <summary>
		/// 所持数表示の表示の有無を取得、あるいは設定する
		/// </summary>
		public bool IsDisplayOwnedCount
		{
			get
			{
				return m_is_display_owned_count;
			}

			set
			{
				setDisplayOwnedCount( value );
			}
		}


		/// <summary>
		/// 所持数を取得、あるいは設定する
		/// </summary>
		public int OwnedCount
		{
			get
			{
				return m_owned_count;
			}

			set
			{
				setOwnedCount( value );
			}
		}


		/// <summary>
		/// ユニットの表示の様式を取得、あるいは設定する
		/// </summary>
		public DisplayModeType DisplayMode
		{
			get
			{
				return m_display_mode;
			}

			set
			{
				setDisplayMode( value );
			}
		}


		/// <summary>
		/// フレーム画像を取得する
		/// </summary>
		/// <value>The frame image.</value>
		public Image FrameImage
		{
			get
			{
				// Null until Awake has created the slave.
				return m_slave != null ? m_slave.FrameImage : null;
			}
		}

		#endregion


		#region Control Variables (Private)

		/// <summary>
		/// アイコンのIDをセットします。
		/// </summary>
		/// <param name="icon_id">アイコンのID。</param>
		/// <param name="icon_sub_id">アイコンのサブID。</param>
		public void SetIcon( int icon_id, int icon_sub_id = 0 )
		{
			m_icon_id = icon_id;
			m_icon_sub_id = icon_sub_id;

			// Before Awake there is no slave, so values are only stored here and are pushed later
			// by Start.
			if( m_slave )
			{
				// The slave's SetIcon applies its kind-based display configs first, which may
				// switch parts on or off. The calls below then re-apply this component's settings
				// on top of that result.
				m_slave.SetIcon( IconId, IconSubId );
				// The slave keeps its own copy of the mode. This pushes this component's value
				// after the slave has applied its configs using whatever mode it already held.
				setDisplayMode( DisplayMode );
				setDisplayLv( IsDisplayLv );
				setDisplayRank( IsDisplayRank );
				setDisplayMercenary( IsDisplayMercenary );
				setActive( IsActive );
				setDisplayOwnedCount( IsDisplayOwnedCount );
			}
		}

		#endregion


		/// <summary>
		/// 組み立てられたプレハブの断片のパスを表す定数
		/// </summary>
		private const string PREFAB_PATH = "Menu/Common/Prefabs/CharIcon";


		#region Private Serialize Fields

		/// <summary>
		/// 所有するスレーブゲームオブジェクトに対応するスクリプト
		/// </summary>
		[SerializeField, HideInInspector]
		CharIconSlave m_slave;


		/// <summary>
		/// アイコンのID
		/// </summary>
		[SerializeField]
		int m_icon_id = 10000101;


		/// <summary>
		/// アイコンのサブID
		/// </summary>
		[SerializeField]
		int m_icon_sub_id = 0;


		/// <summary>
		/// レベル欄表示の有無
		/// </summary>
		[SerializeField]
		bool m_is_display_lv = true;


		/// <summary>
		/// レベル
		/// </summary>
		[SerializeField]
		int m_lv = 1;


		/// <summary>
		/// ランク表示の有無
		/// </summary>
		[SerializeField]
		bool m_is_display_rank = true;


		/// <summary>
		/// 傭兵表示の有無
		/// </summary>
		[SerializeField]
		bool m_is_display_mercenary = false;


		/// <summary>
		/// 有効か無効かの状態がアイコンセットに投影されているかどうか
		/// </summary>
		[SerializeField]
		bool m_is_active = true;


		/// <summary>
		/// エフェクトのオプション
		/// </summary>
		[SerializeField]
		EffectType m_effect = EffectType.NONE;


		/// <summary>
		/// 所持数表示の有無
		/// </summary>
		[SerializeField]
		bool m_is_display_owned_count = true;


		/// <summary>
		/// 所持数
		/// </summary>
		[SerializeField]
		int m_owned_count = 1;


		/// <summary>
		/// ユニットの表示のオプションを取得、あるいは設定する
		/// </summary>
		[SerializeField, FormerlySerializedAs( "m_unit_display_mode" )]
		DisplayModeType m_display_mode = DisplayModeType.FRAME;

		#endregion


		/// <summary>
		/// Creating the slave here means any setter called after Awake reaches it immediately.
		/// </summary>
		public void Awake()
		{
			createSlave();
		}


		/// <summary>
		/// Pushes every stored value to the slave, including values set in the inspector or by
		/// other code between Awake and Start.
		/// </summary>
		public void Start()
		{
			transferToSlave();
		}


		/// <summary>
		/// Runs when inspector values change in the editor, and does nothing until a slave exists.
		/// Lv, OwnedCount and Effect are sent separately because SetIcon does not forward them.
		/// </summary>
		public void OnValidate()
		{
			if( m_slave )
			{
				SetIcon( IconId, IconSubId );
				setLv( Lv );
				setOwnedCount( OwnedCount );
				setEffect( Effect );
			}
		}


		#region ILayoutElement

		public float flexibleHeight
		{
			get
			{
				return -1.0f;
			}
		}


		public float flexibleWidth
		{
			get
			{
				return -1.0f;
			}
		}


		public int layoutPriority
		{
			get
			{
				return 0;
			}
		}


		public float minHeight
		{
			get
			{
				return -1.0f;
			}
		}


		public float minWidth
		{
			get
			{
				return -1.0f;
			}
		}


		/// <summary>
		/// Fixed 118 by 118 preferred size. The -1 values above leave the min and flexible sizes
		/// unset for layout groups.
		/// </summary>
		public float preferredHeight
		{
			get
			{
				return 118.0f;
			}
		}


		public float preferredWidth
		{
			get
			{
				return 118.0f;
			}
		}


		/// <summary>
		/// Nothing to compute, since every size is a constant.
		/// </summary>
		public void CalculateLayoutInputHorizontal()
		{
		}


		public void CalculateLayoutInputVertical()
		{
		}

		#endregion


		#region Private Methods

		/// <summary>
		/// Create the slave.
		/// </summary>
		private void createSlave()
		{
			// プレハブからスレーブをインスタンス化
			GameObject slave_obj = ( GameObject )Instantiate( Resources.Load( PREFAB_PATH ) );
			// Resources.Load returns null when nothing exists at the path, and Instantiate then
			// throws. The slave is parented with worldPositionStays false, so it keeps its local
			// placement inside this icon.
			m_slave = slave_obj.GetComponent<CharIconSlave>();

			// スレーブを自身の子に登録
			m_slave.transform.SetParent( transform, false );
		}


		/// <summary>
		/// 自身の内容の一切合財をスレーブに移行する
		/// </summary>
		private void transferToSlave()
		{
			// Same order as OnValidate: the icon and display flags go first, then level, count and
			// effect, which SetIcon does not send.
			SetIcon( IconId, IconSubId );
			setLv( Lv );
			setOwnedCount( OwnedCount );
			setEffect( Effect );

			{
				// The own Image is made fully transparent rather than disabled. The component
				// stays enabled while only the slave's graphics are seen.
				Image my_image = GetComponent<Image>();
				my_image.color = new Color( 1.0f, 1.0f, 1.0f, 0.0f );

				Button my_button = GetComponent<Button>();
				// A Button that tinted this now-invisible Image is pointed at the slave's icon
				// image, so its colour transitions stay visible. A Button targeting any other
				// graphic is left alone.
				if( my_button && my_button.targetGraphic == my_image )
				{
					my_button.targetGraphic = m_slave.IconImage;
				}
			}
		}


		/// <summary>
		/// レベル欄の表示の有無を設定する
		/// </summary>
		/// <param name="is_display_lv">レベル欄の表示の有無。</param>
		private void setDisplayLv( bool is_display_lv )
		{
			m_is_display_lv = is_display_lv;

			if( m_slave )
			{
				// ANDed with the slave's current state, so false hides the level image while true
				// only keeps what the slave's display configs left. For example, if a config
				// already hid the image, setting true keeps it hidden.
				m_slave.IsDisplayLv = IsDisplayLv && m_slave.IsDisplayLv;
			}
		}


		/// <summary>
		/// レベル数を設定する
		/// </summary>
		/// <param name="lv">レベル数。</param>
		private void setLv( int lv )
		{
			m_lv = lv;

			if( m_slave )
			{
				m_slave.Lv = Lv;
			}
		}


		/// <summary>
		/// ユニットランク欄の表示の有無を設定する
		/// </summary>
		/// <param name="is_display_rank">ユニットランク欄の表示の有無。</param>
		private void setDisplayRank( bool is_display_rank )
		{
			m_is_display_rank = is_display_rank;

			if( m_slave )
			{
				// Same AND rule as the level flag: this can hide the rank image but not bring it
				// back.
				m_slave.IsDisplayRank = IsDisplayRank && m_slave.IsDisplayRank;
			}
		}


		/// <summary>
		/// 傭兵の表示の有無を設定する
		/// </summary>
		/// <param name="is_display_mercenary">傭兵の表示の有無。</param>
		private void setDisplayMercenary( bool is_display_mercenary )
		{
			m_is_display_mercenary = is_display_mercenary;

			if( m_slave )
			{
				// Same AND rule as the level flag, applied to the mercenary image.
				m_slave.IsDisplayMercenary = IsDisplayMercenary && m_slave.IsDisplayMercenary;
			}
		}


		/// <summary>
		/// 有効・無効の表示の有無を設定する
		/// </summary>
		/// <param name="is_active">有効・無効の表示の有無。</param>
		private void setActive( bool is_active )
		{
			m_is_active = is_active;

			if( m_slave )
			{
				// This is assigned directly, unlike the display flags. Passing false shows the
				// inactive overlay and passing true hides it.
				m_slave.IsActive = IsActive;
			}
		}


		/// <summary>
		/// エフェクトのオプションの有無を設定する
		/// </summary>
		/// <param name="effect">エフェクトのオプション。</param>
		private void setEffect( EffectType effect )
		{
			m_effect = effect;

			if( m_slave )
			{
				// The enum's integer value picks the slave's material: NONE 0, GRAYSCALE 1, FRAME
				// 2.
				m_slave.Effect = ( int )Effect;
			}
		}


		/// <summary>
		/// 所持数の表示の有無を設定する
		/// </summary>
		/// <param name="is_display_owned_count">所持数の表示の有無。</param>
		private void setDisplayOwnedCount( bool is_display_owned_count )
		{
			m_is_display_owned_count = is_display_owned_count;

			if( m_slave )
			{
				// Same AND rule as the level flag, applied to the owned-count object.
				m_slave.IsDisplayOwnedCount = IsDisplayOwnedCount && m_slave.IsDisplayOwnedCount;
			}
		}


		/// <summary>
		/// 所持数を設定する
		/// </summary>
		/// <param name="owned_count">所持数。</param>
		private void setOwnedCount( int owned_count )
		{
			m_owned_count = owned_count;

			if( m_slave )
			{
				m_slave.OwnedCount = OwnedCount;
			}
		}


		/// <summary>
		/// ユニットの表示の様式を設定する
		/// </summary>
		/// <param name="display_mode">ユニットの表示の様式。</param>
		private void setDisplayMode( DisplayModeType display_mode )
		{
			m_display_mode = display_mode;

			if( m_slave )
			{
				// The slave re-evaluates its display configs for its stored kind with this mode
				// and swaps its mask sprite.
				m_slave.DisplayMode = DisplayMode;
			}
		}
		#endregion
	}
}
