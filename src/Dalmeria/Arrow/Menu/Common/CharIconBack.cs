/*
 * Shows a background sprite chosen from serialized sprite arrays according to the icon ID. Setting
 * IconId and inspector validation both run refresh, which enables the Image only for positive IDs
 * and asks the nested Sprites struct which sprite to use. Layout reports a fixed 118 by 118
 * preferred size.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.Common
{
	/// <summary>
	/// Collection of icon background images
	/// </summary>
	public class CharIconBack : MonoBehaviour, ILayoutElement
	{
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

			set
			{
				m_icon_id = value;
				refresh();
			}
		}

		#endregion


		#region Private Serialize Fields

		/// <summary>
		/// ユニットのID
		/// </summary>
		[SerializeField]
		int m_icon_id;


		/// <summary>
		/// ユニットのイメージ
		/// </summary>
		[SerializeField]
		Image m_image;


		/// <summary>
		/// ユニットのスプライト
		/// </summary>
		[SerializeField]
		Sprites m_sprite;


		[Serializable]
		private struct Sprites
		{
			#region Fields

			/// <summary>
			/// 聖闘士のスプライト
			/// </summary>
			public Sprite[] saint;

			/// <summary>
			/// 青銅聖衣のスプライト
			/// </summary>
			public Sprite[] cosmo;

			/// <summary>
			/// アイテムのスプライト
			/// </summary>
			public Sprite[] item;

			/// <summary>
			/// ピースのスプライト
			/// </summary>
			public Sprite[] fragment;

			#endregion


			/// <summary>
			/// 背景画像を取得する
			/// </summary>
			/// <returns>適切な背景を取得する。</returns>
			public Sprite GetSuitableSprite( int id )
			{
				// Playable units get the first saint sprite. For other IDs, Soul uses the first
				// cosmo sprite, while Fragment and every other inventory type are indexed by
				// IconIdUtility.GetGrade5. Those two arrays therefore need an entry for every
				// grade that method can return.
				if( GameParameter.GetUnitKind( id ) == GameParameter.UnitKind.PLAYABLE )
				{
					return this.saint[0];
				}
				else
				{
					MenuInventoryDataUtility.ItemType type = MenuInventoryDataUtility.GetInventoryType( id );
					switch( type )
					{
					case MenuInventoryDataUtility.ItemType.Soul:
						return this.cosmo[0];
					case MenuInventoryDataUtility.ItemType.Fragment:
						return this.fragment[IconIdUtility.GetGrade5( id )];
					}
					return this.item[IconIdUtility.GetGrade5( id )];
				}
			}
		}

		#endregion


		void OnValidate()
		{
			refresh();
		}


		void Start()
		{
		}


		void Update()
		{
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


		public void CalculateLayoutInputHorizontal()
		{
		}


		public void CalculateLayoutInputVertical()
		{
		}

		#endregion


		private void refresh()
		{
			// With no Image assigned there is nothing to update; this also covers OnValidate on a
			// freshly added component.
			if( m_image == null )
			{
				return;
			}

			// An ID of 0 or below hides the Image, but the sprite lookup below still runs for that
			// ID.
			m_image.enabled = 0 < m_icon_id;
			m_image.sprite = this.m_sprite.GetSuitableSprite( this.m_icon_id );
		}
	}
}
