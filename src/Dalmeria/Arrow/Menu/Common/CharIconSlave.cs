/*
 * Draws an icon through child references wired in the prefab. SetIcon classifies the ID with
 * IconIdUtility, picks frame and rank sprites from serialized lookup arrays, and loads the icon
 * sprite from an asset bundle by a name built from the ID. It also runs the child
 * CharIconKindDisplayConfig components to show or hide parts. The two applyDisplayConfigs
 * overloads share the stored kind and display mode, so a later mode change re-evaluates the
 * configs for the last kind set. Each setter does nothing when its referenced child is missing,
 * and sprite lookups fall back to index 0 when out of range.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Linq.ForEach;

namespace Dalmeria.Arrow.Menu.Common
{
	[RequireComponent (typeof (RectTransform))]
	public class CharIconSlave : MonoBehaviour, ILayoutElement
	{
		public bool IsDisplayLv
		{
			get
			{
				// Reads activeSelf, so a hidden parent still reports true. With no image assigned
				// it reports false.
				return this.LvImage ? this.LvImage.gameObject.activeSelf : false;
			}

			set
			{
				if( this.LvImage )
				{
					this.LvImage.gameObject.SetActive( value );
				}
			}
		}


		public int Lv
		{
			set
			{
				if( this.LvText )
				{
					this.LvText.text = value.ToString();
				}
			}
		}


		public bool IsDisplayRank
		{
			get
			{
				return this.RankImage ? this.RankImage.gameObject.activeSelf : false;
			}

			set
			{
				if( this.RankImage )
				{
					this.RankImage.gameObject.SetActive( value );
				}
			}
		}


		public bool IsDisplayMercenary
		{
			get
			{
				return this.MercenaryImage ? this.MercenaryImage.gameObject.activeSelf : false;
			}

			set
			{
				if( this.MercenaryImage )
				{
					this.MercenaryImage.gameObject.SetActive( value );
				}
			}
		}


		public bool IsActive
		{
			get
			{
				// Inverted: an inactive overlay means the icon is active, and with no overlay
				// assigned the icon counts as active.
				return this.InactiveImage ? !this.InactiveImage.gameObject.activeSelf : true;
			}

			set
			{
				if( this.InactiveImage )
				{
					this.InactiveImage.gameObject.SetActive( !value );
				}
			}
		}


		public int Effect
		{
			set
			{
				// The background and icon share one material. An index past the array end uses the
				// first material, and an empty array sets null on both.
				Material ref_material = getElementFromReferences( value, this.m_effect_ref_material );

				if( this.BgImage )
				{
					this.BgImage.material = ref_material;
				}
				if( this.IconImage )
				{
					this.IconImage.material = ref_material;
				}
			}
		}


		public bool IsDisplayOwnedCount
		{
			get
			{
				return this.OwnedCountObject ? this.OwnedCountObject.activeSelf : false;
			}

			set
			{
				if( this.OwnedCountObject )
				{
					this.OwnedCountObject.SetActive( value );
				}
			}
		}


		public int OwnedCount
		{
			set
			{
				if( this.OwnedCountText )
				{
					this.OwnedCountText.text = value.ToString();
				}
			}
		}


		public CharIcon.DisplayModeType DisplayMode
		{
			get
			{
				return this.m_display_mode;
			}

			// Only the mode is passed; the configs are re-evaluated against the kind stored by the
			// last SetIcon.
			set
			{
				applyDisplayConfigs( value );
			}
		}


		public Image BgImage
		{
			get
			{
				return this.m_bg_image;
			}

			private set
			{
				this.m_bg_image = value;
			}
		}


		public Image IconImage
		{
			get
			{
				return this.m_icon_image;
			}

			private set
			{
				this.m_icon_image = value;
			}
		}


		public Mask IconMask
		{
			get
			{
				return this.m_icon_mask;
			}

			private set
			{
				this.m_icon_mask = value;
			}
		}


		public Image LvImage
		{
			get
			{
				return this.m_lv_image;
			}

			private set
			{
				this.m_lv_image = value;
			}
		}


		public Text LvText
		{
			get
			{
				return this.m_lv_text;
			}

			private set
			{
				this.m_lv_text = value;
			}
		}


		public Image InactiveImage
		{
			get
			{
				return this.m_inactive_image;
			}

			private set
			{
				this.m_inactive_image = value;
			}
		}


		public Image FrameImage
		{
			get
			{
				return this.m_frame_image;
			}

			private set
			{
				this.m_frame_image = value;
			}
		}


		public Image RankImage
		{
			get
			{
				return this.m_rank_image;
			}

			private set
			{
				this.m_rank_image = value;
			}
		}


		public GameObject OwnedCountObject
		{
			get
			{
				return this.m_owned_count_object;
			}

			private set
			{
				this.m_owned_count_object = value;
			}
		}


		public Text OwnedCountText
		{
			get
			{
				return this.m_owned_count_text;
			}

			private set
			{
				this.m_owned_count_text = value;
			}
		}


		public Image MercenaryImage
		{
			get
			{
				return this.m_mercenary_image;
			}


			private set
			{
				this.m_mercenary_image = value;
			}
		}


		public CharIconKindDisplayConfig[] DisplayConfigs
		{
			get
			{
				// Filled lazily from all children, inactive ones included, whenever the cached
				// array is empty. Configs added later are not picked up while the cache has
				// entries.
				if( this.m_display_configs.Length == 0 )
				{
					this.m_display_configs = base.GetComponentsInChildren<CharIconKindDisplayConfig>( true );
				}
				return this.m_display_configs;
			}

			private set
			{
				this.m_display_configs = value;
			}
		}


		/// マスク画像のスプライトのインデックス定数
		private enum MaskSpriteIndex
		{
			/// <summary>
			/// The values double as indices into m_mask_ref_sprites.
			/// </summary>
			NORMAL,
			ELEMENTARY,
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
				// Same fixed 118 size as CharIcon, so the slave asks layout groups for the same
				// space as its owner.
				return 118f;
			}
		}


		public float preferredWidth
		{
			get
			{
				return 118f;
			}
		}


		public void CalculateLayoutInputHorizontal()
		{
		}


		public void CalculateLayoutInputVertical()
		{
		}

		#endregion

		#region ポジション項目
		#region ポジションメンバ
		/// <summary>
		/// The bg image.
		/// </summary>
		[SerializeField]
		Image m_bg_image;
		/// <summary>
		/// The icon image.
		/// </summary>
		[SerializeField]
		Image m_icon_image;
		/// <summary>
		/// The icon mask.
		/// </summary>
		[SerializeField]
		Mask m_icon_mask;
		/// <summary>
		/// The lv image.
		/// </summary>
		[SerializeField]
		private Image m_lv_image;
		/// <summary>
		/// The lv text.
		/// </summary>
		[SerializeField]
		private Text m_lv_text;
		/// <summary>
		/// The inactive image.
		/// </summary>
		[SerializeField]
		private Image m_inactive_image;
		/// <summary>
		/// The frame image.
		/// </summary>
		[SerializeField]
		private Image m_frame_image;
		/// <summary>
		/// The rank image.
		/// </summary>
		[SerializeField]
		private Image m_rank_image;
		/// <summary>
		/// The owned count object.
		/// </summary>
		[SerializeField]
		private GameObject m_owned_count_object;
		/// <summary>
		/// The owned count text.
		/// </summary>
		[SerializeField]
		private Text m_owned_count_text;
		/// <summary>
		/// The mercenary image.
		/// </summary>
		[SerializeField]
		Image m_mercenary_image;

		/// <summary>
		/// ユニットフレームのスプライト
		/// </summary>
		[SerializeField]
		Sprite[] m_unit_frame_ref_sprites;


		/// <summary>
		/// イベントアイコンのフレームのスプライト
		/// </summary>
		[SerializeField]
		Sprite[] m_event_frame_ref_sprites;


		/// <summary>
		/// スキルのフレームのスプライト
		/// </summary>
		[SerializeField]
		Sprite[] m_skill_frame_ref_sprites;


		/// <summary>
		/// ピースの枠のスプライト
		/// </summary>
		[SerializeField]
		Sprite[] m_fragment_frame_ref_sprites;


		/// <summary>
		/// 魂のフレームのスプライト
		/// </summary>
		[SerializeField]
		Sprite[] m_soul_frame_ref_sprites;


		/// <summary>
		/// アイテムのフレームのスプライト
		/// </summary>
		[SerializeField]
		Sprite[] m_item_frame_ref_sprites;


		/// <summary>
		/// ランク画像のスプライト
		/// </summary>
		[SerializeField]
		Sprite[] m_rank_ref_sprites;


		/// <summary>
		/// エフェクト処理用マテリアル
		/// </summary>
		[SerializeField]
		Material[] m_effect_ref_material;

		/// <summary>
		/// マスク画像のスプライト
		/// </summary>
		[SerializeField]
		Sprite[] m_mask_ref_sprites;
		#endregion

		#region ポジションメソッド
		/// <summary>
		/// アイコンのIDをセットします。
		/// </summary>
		/// <param name="icon_id">アイコンのID。</param>
		/// <param name="icon_sub_id">アイコンのサブID。</param>
		public void SetIcon( int icon_id, int icon_sub_id = 0 )
		{
			// An ID of 0 deactivates the whole slave and records the kind as NONE. The NONE path
			// leaves every display config as it was.
			if( icon_id == 0 )
			{
				// IDが0のときは非表示にする
				this.gameObject.SetActive( false );
				applyDisplayConfigs( IconIdUtility.Kind.NONE );
			}
			else
			{
				// Runs the configs for the new kind first. The frame and rank sprites below are
				// set whether or not those parts end up visible.
				applyDisplayConfigs( IconIdUtility.GetKind( icon_id ) );

				// 名前付けに使うID
				int file_icon_id = icon_id;

				#region カテゴリ毎にスプライトの処理を詳細設定
				switch( IconIdUtility.GetCategory( icon_id ) )
				{
				case IconIdUtility.Category.UNIT:
					// Units use a normalized file ID: 10000000 plus the mini item ID times 100
					// plus 1. For example, mini ID 23 gives 10002301, so every unit ID with that
					// mini ID loads the same file.
					file_icon_id = 10000000 + IconIdUtility.GetMiniItemId( icon_id ) * 100 + 1;
					setIconForUnit( icon_id );
					break;

				case IconIdUtility.Category.SMALL_FRY:
					// Same formula with a 40000000 base; mini ID 23 gives 40002301.
					file_icon_id = 40000000 + IconIdUtility.GetMiniItemId( icon_id ) * 100 + 1;
					setIconForUnit( icon_id );
					break;

				// Events and skills keep the raw icon ID as the file ID.
				case IconIdUtility.Category.EVENT:
					setIconForEvent( icon_id );
					break;

				case IconIdUtility.Category.SKILL:
					setIconForSkill( icon_id );
					break;

				case IconIdUtility.Category.ITEM:
					setIconForItem( icon_id );

					// 魂だけ例外的にここでfile_icon_id指定
					if( IconIdUtility.GetKind( icon_id ) == IconIdUtility.Kind.SOUL )
					{
						// Souls use the unit numbering, so a soul with mini ID 23 loads file
						// 10002301, the same name a unit with that mini ID loads.
						file_icon_id = 10000000 + IconIdUtility.GetMiniItemId( icon_id ) * 100 + 1;
					}
					break;
				}
				#endregion

				#region スプライトセット
				if( IconImage )
				{
					// The name is the file ID zero-padded to eight digits, an underscore and the
					// sub ID. For example, 10002301 with sub ID 2 gives 10002301_2.
					string icon_image_name = file_icon_id.ToString( "00000000" ) + "_" + icon_sub_id.ToString();
					IconImage.spriteAssetBundle( "Other/Icon/Versatile", icon_image_name );
					// Reactivated on every non-zero ID, so an icon image hidden earlier becomes
					// visible again.
					IconImage.gameObject.SetActive( true );
				}
				#endregion

				// Reverses the deactivation done for ID 0.
				this.gameObject.SetActive( true );
			}
		}


		/// <summary>
		/// ユニットのアイコンのセットをセットアップします。
		/// </summary>
		/// <param name="icon_id">アイコンのID。</param>
		private void setIconForUnit( int icon_id )
		{
			#region グレード
			if( FrameImage )
			{
				int grade = IconIdUtility.GetGrade( icon_id );
				FrameImage.sprite = getElementFromReferences( grade, this.m_unit_frame_ref_sprites );
			}
			#endregion

			#region ユニットランク
			// Checks the field directly, which is the same reference that RankImage returns.
			if( m_rank_image )
			{
				int rank = IconIdUtility.GetRank( icon_id );
				RankImage.sprite = getElementFromReferences( rank, this.m_rank_ref_sprites );
			}
			#endregion
		}

		/// <summary>
		/// イベントアイコンのセットをセットアップします。
		/// </summary>
		/// <param name="icon_id">アイコンのID。</param>
		private void setIconForEvent( int icon_id )
		{
			#region グレード
			if( FrameImage )
			{
				int grade = IconIdUtility.GetGrade( icon_id );
				FrameImage.sprite = getElementFromReferences( grade, this.m_event_frame_ref_sprites );
			}
			#endregion
		}

		/// <summary>
		/// スキルのセットをセットアップします。
		/// </summary>
		/// <param name="icon_id">アイコンのID。</param>
		private void setIconForSkill( int icon_id )
		{
			#region グレード
			if( FrameImage )
			{
				int grade = IconIdUtility.GetGrade( icon_id );
				FrameImage.sprite = getElementFromReferences( grade, this.m_skill_frame_ref_sprites );
			}
			#endregion
		}

		/// <summary>
		/// アイテムアイコンのセットをセットアップします。
		/// </summary>
		/// <param name="icon_id">アイコンのID。</param>
		private void setIconForItem( int icon_id )
		{
			#region グレード
			if( FrameImage )
			{
				int grade = IconIdUtility.GetGrade( icon_id );

				// Item kinds not listed here leave the frame sprite as the previous icon set it.
				switch( IconIdUtility.GetKind( icon_id ) )
				{
				case IconIdUtility.Kind.SOUL:
					FrameImage.sprite = getElementFromReferences( grade, this.m_soul_frame_ref_sprites );
					break;
				case IconIdUtility.Kind.EQUIP_FRAGMENT:
				case IconIdUtility.Kind.BLUEPRINT_FRAGMENT:
					FrameImage.sprite = getElementFromReferences( grade, this.m_fragment_frame_ref_sprites );
					break;
				case IconIdUtility.Kind.EQUIP:
				case IconIdUtility.Kind.SUPPLY:
				case IconIdUtility.Kind.BLUEPRINT:
					FrameImage.sprite = getElementFromReferences( grade, this.m_item_frame_ref_sprites );
					break;
				}
			}
			#endregion
		}


		/// <summary>
		/// 対応する参照テーブルからガッと出力
		/// </summary>
		/// <param name="sprite_index"></param>
		/// <param name="ref_sprites"></param>
		/// <typeparam name="T"></typeparam>
		private static T getElementFromReferences<T>( int sprite_index, T[] ref_sprites ) where T : Object
		{
			// Negative or too-large indices fall back to 0; for example, grade 7 with five sprites
			// returns sprite 0. With an empty array the second check fails and null is returned.
			T sprite = null;

			// 範囲外参照の補正
			if( sprite_index < 0 || ref_sprites.Length <= sprite_index )
			{
				sprite_index = 0;
			}

			if( sprite_index < ref_sprites.Length )
			{
				sprite = ref_sprites[sprite_index];
			}

			return sprite;
		}

		#endregion
		#endregion

		#region Common Utility
		/// <summary>
		/// アイコンの表示の適用
		/// </summary>
		/// <param name="kind">アイコンの表示の kind。</param>
		private void applyDisplayConfigs( IconIdUtility.Kind kind )
		{
			this.m_kind = kind;
			// This if clause prevents recursive calling through applyDisplayConfigs( this.m_display_mode );
			if( this.m_kind != IconIdUtility.Kind.NONE )
			{
				// Every config is first set by the frame rules for this kind. The mode overload
				// then re-applies only the configs whose frame and elementary answers differ.
				this.DisplayConfigs
					.ForEach( ( x ) =>
				{
					x.Apply( kind );
				} );
				this.applyDisplayConfigs( this.m_display_mode );
			}
		}


		/// <summary>
		/// アイコンの表示の適用
		/// </summary>
		/// <param name="unit_display_mode">ユニットの表示の様式。</param>
		private void applyDisplayConfigs( CharIcon.DisplayModeType unit_display_mode )
		{
			this.m_display_mode = unit_display_mode;
			MaskSpriteIndex mask_sprite_index = MaskSpriteIndex.NORMAL;

			CharIconKindDisplayConfig.SubKind sub_kind;
			switch( this.m_display_mode )
			{
			case CharIcon.DisplayModeType.ELEMENTARY:
				sub_kind = CharIconKindDisplayConfig.SubKind.ELEMENTARY;
				mask_sprite_index = MaskSpriteIndex.ELEMENTARY;
				break;
			default:
				sub_kind = CharIconKindDisplayConfig.SubKind.FRAME;
				break;
			}

			// Configs whose frame and elementary answers agree are skipped. Example: a config
			// shown for UNIT in frame mode but hidden in elementary mode is switched on by the
			// kind pass, then switched off here when the mode is ELEMENTARY.
			this.DisplayConfigs
				.Where( ( x ) => x.IsDisplay( this.m_kind, CharIconKindDisplayConfig.SubKind.FRAME ) !=
							( x.IsDisplay( this.m_kind, CharIconKindDisplayConfig.SubKind.ELEMENTARY ) ) )
				.ForEach( ( x ) => x.Apply( this.m_kind, sub_kind ) );

			// The mask's Image gets mask sprite 1 for ELEMENTARY and 0 otherwise, with the same
			// fallback to 0 when out of range.
			var mask_image = this.m_icon_mask.GetComponent<Image>();
			if( mask_image != null )
			{
				mask_image.sprite = getElementFromReferences( ( int )mask_sprite_index, this.m_mask_ref_sprites );
			}
		}

		#endregion


		#region Hidden Member Variables

		/// <summary>
		/// ユニットに対応するアイコンの区分
		/// This is occasionally undefined, so this class allows NONE as the value
		/// </summary>
		[SerializeField, HideInInspector]
		private IconIdUtility.Kind m_kind = IconIdUtility.Kind.NONE;


		/// <summary>
		/// ユニットの表示の様式のセットごとにUIのONOFFを適用させるためのリスト
		/// </summary>
		[SerializeField, HideInInspector]
		CharIconKindDisplayConfig[] m_display_configs;


		/// <summary>
		/// ユニットの表示のオプションを取得、あるいは設定する
		/// </summary>
		[SerializeField, HideInInspector]
		CharIcon.DisplayModeType m_display_mode;

		#endregion
	}
}
