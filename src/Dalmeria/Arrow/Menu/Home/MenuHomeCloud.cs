/*
 * Keeps a drifting field of clouds inside this rect. Start caches the prefabs and then fills the
 * rect up to m_count clouds, spread across its width. Update spawns a replacement at the left edge
 * whenever a MenuHomeCloudChild has destroyed itself after leaving the area. Each cloud uses one
 * random value for height, scale and speed together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.PropertyDrawer;

namespace Dalmeria.Arrow.Menu.Home
{
	/// <summary>
	/// 雲.
	/// </summary>
	[RequireComponent( typeof( RectTransform ) )]
	public partial class MenuHomeCloud : MonoBehaviour
	{
	}
	
	/// <summary>
	/// 雲.
	/// </summary>
	public partial class MenuHomeCloud : MonoBehaviour
	{
		/// <summary>
		/// イン・グラデーション・秒数.
		/// </summary>
		private const float		IN_GRADATION_SECOND		= 3.0f;
		
		/// <summary>
		/// スピード.
		/// </summary>
		[SerializeField]
		[MinMaxSlider( float.Epsilon, 300.0f )]
		private Vector2		m_speed			= new Vector2( 10.0f, 40.0f );
		
		/// <summary>
		/// スケール.
		/// </summary>
		[MinMaxSlider( float.Epsilon, 2.0f )]
		[SerializeField]
		private Vector2		m_scale			= new Vector2( 0.5f, 1.2f );

		/// <summary>
		/// 数.
		/// </summary>
		[SerializeField]
		private int			m_count			= default( int );
		
		/// <summary>
		/// 雲・プレハブ.
		/// </summary>
		[SerializeField]
		private GameObject[]	m_cloud_prefabs		= default( GameObject[] );
		
		/// <summary>
		/// 矩形座標変換.
		/// </summary>
		[HideInInspector]
		[SerializeField]
		private RectTransform	m_rect_transform	= default( RectTransform );
		
		/// <summary>
		/// 矩形座標変換・サイズ・半分.
		/// </summary>
		[HideInInspector]
		[SerializeField]
		private Vector2		m_rect_transform_size_half	= default( Vector2 );
		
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
			// The half size is cached once, so spawn positions use the rect's size as it is at
			// Start.
			this.m_rect_transform_size_half	= Vector2.Scale( this.m_rect_transform.rect.size, new Vector2( 0.5f, 0.5f ) );

			// StartCoroutine runs the coroutine up to its first yield, so the cached copies are
			// already children here and count toward m_count in the loop below.
			this.StartCoroutine( this.createPrefabsCache() );
			
			for ( int i = this.m_rect_transform.childCount, end = this.m_count; i < end; ++i )
			{
				RectTransform cloud	= this.createCloud().GetComponent<RectTransform>();
				
				Vector2 position	= cloud.anchoredPosition;
				// Initial clouds are spread over the full width, not all placed at the left edge.
				position.x		+= UnityEngine.Random.Range( 0.0f, this.m_rect_transform.rect.width );
				cloud.anchoredPosition	= position;
			}
			
			return;
		}

		/// <summary>
		/// 更新する.
		/// </summary>
		public void Update()
		{
			// Tops the child count back up to m_count each frame. Clouds that left the area have
			// already removed themselves.
			for ( int i = this.m_rect_transform.childCount, end = this.m_count; i < end; ++i )
			{
				this.createCloud();
			}

			return;
		}
		
		/// <summary>
		/// 雲を生成する.
		/// </summary>
		/// <returns> 生成した雲. </returns>
		private GameObject createCloud()
		{
			GameObject	result			= null;
			
			// Returns null when there are no prefabs.
			if ( 0 < this.m_cloud_prefabs.Length )
			{
				result					= UnityEngine.Object.Instantiate( this.m_cloud_prefabs[ UnityEngine.Random.Range( 0, this.m_cloud_prefabs.Length ) ] ) as GameObject;
				
				RectTransform result_rect_transform	= result.GetComponent<RectTransform>();
				
				result_rect_transform.SetParent( this.m_rect_transform, false );
				
				float gray		= UnityEngine.Random.Range( 0.0f, 1.0f );
				// x puts the cloud just off the left edge. y maps gray from 0 to the bottom and 1
				// to the top. With a rect height of 400, gray 0.25 gives y = -100.
				result_rect_transform.anchoredPosition	= new Vector2( -this.m_rect_transform_size_half.x - result_rect_transform.rect.width * 0.5f, ( gray - 0.5f ) * this.m_rect_transform_size_half.y * 2.0f );
				// Counts the leading children whose y is not above the new cloud's y, and places
				// the cloud after them. This keeps clouds higher on screen drawn in front.
				int sibling_index			= Enumerable.Range( 0, this.m_rect_transform.childCount ).Select( x => this.m_rect_transform.GetChild( x ) ).Select( x => x.GetComponent<RectTransform>() ).TakeWhile( x => x.anchoredPosition3D.y <= result_rect_transform.anchoredPosition.y ).Count();
				result_rect_transform.SetSiblingIndex( sibling_index );

				// The same gray links scale to height. With the default range, gray 0.25 gives
				// scale 0.675 and speed 17.5.
				result_rect_transform.localScale	= Vector3.one * Mathf.Lerp( this.m_scale.x, this.m_scale.y, gray );
				
				MenuHomeCloudChild cloud_child		= result.GetComponent<MenuHomeCloudChild>();
				cloud_child.Speed			= new Vector3( Mathf.Lerp( this.m_speed.x, this.m_speed.y, gray ), 0.0f, 0.0f );

				Animator animator			= result.GetComponent<Animator>();
				if ( animator != null )
				{
					animator.SetFloat( "Random", UnityEngine.Random.Range( 0.0f, 1.0f ) );
				}
			}

			return result;
		}

		/// <summary>
		/// 雲プレハブのキャッシュを生成する.
		/// </summary>
		/// <returns> コールチン. </returns>
		private IEnumerator<object> createPrefabsCache()
		{
			// Instantiates every prefab once under this rect and destroys the copies at the end of
			// the frame.
			List<GameObject> objects	= this.m_cloud_prefabs.Select( x => UnityEngine.Object.Instantiate( x ) as GameObject ).Select( x => { x.GetComponent<RectTransform>().SetParent( this.m_rect_transform, false ) ;return x; } ).ToList();
			
			yield return new WaitForEndOfFrame();
			
			objects.ForEach( x => { UnityEngine.Object.Destroy( x );} );

			yield break;
		}
	}
}
