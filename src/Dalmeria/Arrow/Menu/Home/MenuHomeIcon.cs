/*
 * Shows badge overlays on a menu icon: an attention mark, a lock mark with a tint on the icon's
 * own Image, and one of three event/sale images. Each setter updates the matching child objects.
 * Awake assigns each property to itself, so the serialized values take effect at startup.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Menu.Home
{
	/// <summary>
	/// 注目, リボン等.
	/// </summary>
	public partial class MenuHomeIcon : MonoBehaviour
	{
		/// <summary>
		/// EventSale.
		/// </summary>
		public enum EventSaleType
		{
			/// <summary>
			/// Shows no event or sale image.
			/// </summary>
			NULL,
			EVENT,
			SALE,
			/// <summary>
			/// Has its own image and does not turn on both the EVENT and SALE images.
			/// </summary>
			EVENT_AND_SALE,
		}

		/// <summary>
		/// 注目しているかどうか.
		/// </summary>
		[SerializeField]
		private bool		m_is_attention		= false;

		/// <summary>
		/// 注目しているかどうか.
		/// </summary>
		public bool Attention
		{
			get { return this.m_is_attention; }
			set { this.m_is_attention = value; if ( this.m_attention != null ) { this.m_attention.gameObject.SetActive( this.m_is_attention ); } }
		}

		/// <summary>
		/// 注目している.
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Image		m_attention	= null;

		/// <summary>
		/// ロックされているかどうか.
		/// </summary>
		[SerializeField]
		private bool		m_is_lock		= false;

		/// <summary>
		/// ロックされているかどうか.
		/// </summary>
		public bool Lock
		{
			get { return this.m_is_lock; }
			set
			{
				this.m_is_lock = value;

				// Each overlay object is optional and skipped when unassigned.
				if ( this.m_lock != null ) { this.m_lock.gameObject.SetActive( this.m_is_lock ); }

				UnityEngine.UI.Image image = this.GetComponent<UnityEngine.UI.Image>();
				// Tints the icon's own Image, if it has one, with the lock or open colour.
				if ( image != null ) { image.color = this.m_is_lock ? this.m_lock_color : this.m_open_color; }
			}
		}
		
		/// <summary>
		/// ロック中を示す.
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Image		m_lock			= null;

		/// <summary>
		/// イベントとセールの状態.
		/// </summary>
		[SerializeField]
		private EventSaleType	m_event_sale_state	= EventSaleType.NULL;
		
		/// <summary>
		/// イベントを示すImage.
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Image	m_event			= null;
		
		/// <summary>
		/// セールを示すImage.
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Image	m_sale			= null;

		/// <summary>
		/// EVENTとSALEを両方持っている時のImage.
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Image	m_event_sale		= null;

		/// <summary>
		/// EventSaleの状態.
		/// </summary>
		public EventSaleType EventSale
		{
			get { return this.m_event_sale_state; }
			set
			{
				this.m_event_sale_state = value;

				// Only the image matching the state is shown; NULL hides all three.
				if ( this.m_event != null ) { this.m_event.gameObject.SetActive( this.m_event_sale_state == EventSaleType.EVENT ); }
				if ( this.m_sale != null ) { this.m_sale.gameObject.SetActive( this.m_event_sale_state == EventSaleType.SALE ); }
				if ( this.m_event_sale != null ) { this.m_event_sale.gameObject.SetActive( this.m_event_sale_state == EventSaleType.EVENT_AND_SALE ); }
			}
		}

		/// <summary>
		/// 開いているときのカラー.
		/// </summary>
		[SerializeField]
		private Color		m_open_color		= Color.white;
		/// <summary>
		/// ロックされているときのカラー.
		/// </summary>
		[SerializeField]
		private Color		m_lock_color		= Color.gray;

		/// <summary>
		/// Awake.
		/// </summary>
		public void Awake()
		{
			// Assigning each property to itself runs its setter, so the child objects and tint
			// match the serialized flags.
			this.Attention	= this.Attention;
			this.Lock	= this.Lock;
			this.EventSale	= this.EventSale;
		}
	}
}
