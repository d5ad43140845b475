/*
 * Moves one cloud by its Speed every frame. The cloud destroys itself once it is fully outside its
 * parent rect, which lets MenuHomeCloud spawn a replacement.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Home
{
	/// <summary>
	/// 雲.
	/// </summary>
	public partial class MenuHomeCloudChild : MonoBehaviour
	{
		/// <summary>
		/// 速度.
		/// </summary>
		[SerializeField]
		private Vector3		m_speed		= default( Vector3 );

		/// <summary>
		/// 速度を取得する.
		/// </summary>
		public Vector3 Speed
		{
			get { return this.m_speed; }
			set { this.m_speed = value; }
		}

		/// <summary>
		/// 矩形座標変換.
		/// </summary>
		[HideInInspector]
		[SerializeField]
		private RectTransform	m_rect_transform	= default( RectTransform );

		/// <summary>
		/// 矩形座標変換・親.
		/// </summary>
		[HideInInspector]
		[SerializeField]
		private RectTransform	m_parent_rect_transform	= default( RectTransform );

		/// <summary>
		/// Awake.
		/// </summary>
		public void Awake()
		{
			this.m_rect_transform	= this.GetComponent<RectTransform>();

			return;
		}

		/// <summary>
		/// 矩形座標変換.
		/// </summary>
		public void Start()
		{
			// This runs in Start, not Awake, because Instantiate calls Awake before MenuHomeCloud
			// reparents the cloud.
			this.m_parent_rect_transform	= this.m_rect_transform.parent.GetComponent<RectTransform>();
		}

		/// <summary>
		/// 更新する.
		/// </summary>
		public void Update()
		{
			this.m_rect_transform.anchoredPosition3D	+= this.m_speed * Time.deltaTime;

			Vector2 half_rect_size			= this.m_rect_transform.rect.size * 0.5f;
			Vector2 half_parent_rect_size		= this.m_parent_rect_transform.rect.size * 0.5f;
			
			// The cloud is destroyed once its centre is more than half its own size plus half the
			// parent's size from the centre. With a parent 800 wide and a cloud 100 wide, that is
			// |x| > 450. A cloud spawned at exactly -450 survives, because the test is strict.
			if ( half_rect_size.x + half_parent_rect_size.x < Mathf.Abs( this.m_rect_transform.anchoredPosition.x ) )
			{
				Object.Destroy( this.gameObject );
			}
			else
			if ( half_rect_size.y + half_parent_rect_size.y < Mathf.Abs( this.m_rect_transform.anchoredPosition.y ) )
			{
				Object.Destroy( this.gameObject );
			}
		}
	}
}
