/*
 * Renders one character battle icon: the face sprite, frame and rank chosen by icon id, the level
 * text, a material effect, skill tag sprites, the gauge, attack-up visibility and a set of small
 * rotating marks. Most properties act directly on serialized child references and skip any
 * reference that is unassigned. The mercenary and effective marks are kept in m_display_type_list;
 * applyDisplayType shows the first entry, and Update then cycles through the list, one mark per
 * second. It reports the same fixed layout size as CharBattleIcon.
 */
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Battle.Hud
{
	[RequireComponent(typeof(RectTransform))]
	public class CharBattleIconSlave : MonoBehaviour, ILayoutElement
	{
        private enum DisplayType : int
        {
            MERCENARY = 0,
            EFFECTIVE,

            NUM
        }

		#region public property
		public bool IsDisplayLv
		{
			// Visibility is read back from the child object's activeSelf, and reads false when no
			// Lv image is assigned.
			get { return this.LvImage? this.LvImage.gameObject.activeSelf : false; }
			set { if(this.LvImage) { this.LvImage.gameObject.SetActive(value); } }
		}
		public int Lv
		{
			set { if(this.LvText) { this.LvText.text = value.ToString(); } }
		}
		public bool IsDisplayRank
		{
			get { return this.RankImage ? this.RankImage.gameObject.activeSelf : false; }
			set { if(this.RankImage) { this.RankImage.gameObject.SetActive(value); } }
		}

		public bool IsDisplayMercenary
		{
			get { return this.isDisplayType(DisplayType.MERCENARY); }
			set { this.setDisplayType(DisplayType.MERCENARY, value); }
		}

		public bool IsDisplayEffective
		{
			get { return this.isDisplayType(DisplayType.EFFECTIVE); }
			set { this.setDisplayType(DisplayType.EFFECTIVE, value); }
		}

		public int Effect
		{
			set
			{
				// The int is an index into m_effect_ref_material; an out-of-range index falls back
				// to element 0, and an empty table gives a null material.
				Material m = getElementFromReferences(value, m_effect_ref_material);
				if (this.IconImage)
				{
					this.IconImage.material = m;
				}
			}
		}

		public bool IsDisplayGauge
		{
			get { return (this.GaugeObj != null) ? this.GaugeObj.activeSelf : false; }
			set
			{
				if (this.GaugeObj != null)
				{
					this.GaugeObj.SetActive(value);
				}
			}
		}

		public bool IsDisplayAttackUpIcon
		{
			get { return (this.m_attack_up_icon != null) ? this.m_attack_up_icon.activeSelf : false; }
			set
			{
				if (this.m_attack_up_icon != null)
				{
					this.m_attack_up_icon.SetActive(value);
				}
			}
		}

	    public int SkillTag
	    {
	        set { setSkillTag(value); }
	    }

		public Image IconImage { get { return this.m_icon_image; } private set { this.m_icon_image = value; } }
		public Image LvImage { get { return this.m_lv_image; } private set { this.m_lv_image = value; } }
		public Text LvText { get { return this.m_lv_text; } private set { this.m_lv_text = value; } }
		public Image FrameImage { get { return this.m_frame_image; } private set { this.m_frame_image = value; } }
		public Image RankImage { get { return this.m_rank_image; } private set { this.m_rank_image = value; } }
		public Image MercenaryImage { get { return this.m_mercenary_image; } private set { this.m_mercenary_image = value; } }
		public Image EffectiveImage { get { return this.m_effective_image; } private set { this.m_effective_image = value; } }

		public GameObject GaugeObj { get { return this.m_gauge_obj; } }

		public CharaStateGauge LifeGauge { get { return this.m_life_gauge; } }
        public CharaStateGauge CosmoGauge { get { return this.m_cosmo_gauge; } }

		public Animator IconAnimator { get { return this.m_icon_animator; } }

		public CharBattleIconSkillCharge SkillCharge { get { return this.m_skill_charge; } }
		#endregion

		#region ILayoutElement
		/// <summary>
		/// 親の残りサイズに合わせて、自動でサイズを伸ばす
		/// </summary>
		public float flexibleHeight { get { return -1; } }
		/// <summary>
		/// 親の残りサイズに合わせて、自動でサイズを伸ばす
		/// </summary>
		public float flexibleWidth { get { return -1; } }
		/// <summary>
		/// flexibleなサイズ決定時の優先順
		/// </summary>
		public int layoutPriority { get { return 0; } }
		/// <summary>
		/// 最低立幅
		/// </summary>
		public float minHeight { get { return -1; } }
		/// <summary>
		/// 最低横幅
		/// </summary>
		public float minWidth { get { return -1; } }
		/// <summary>
		/// 高さ
		/// </summary>
		public float preferredHeight { get { return 255; } }
		/// <summary>
		/// 横幅
		/// </summary>
		public float preferredWidth { get { return 163; } }
		public void CalculateLayoutInputHorizontal()
		{
		}
		public void CalculateLayoutInputVertical()
		{
		}
		#endregion

		#region public function
		// アイコンIDを元に画像を設定
		public void SetIcon(int icon_id, int icon_sub_id)
		{
			// An id of 0 hides the whole icon and leaves the images untouched.
			if (icon_id == 0)
			{
				this.gameObject.SetActive(false);
				return;
			}
			int id = icon_id;
			switch (IconIdUtility.GetCategory(icon_id))
			{
			case IconIdUtility.Category.UNIT:
				// Unit and small-fry ids are rebuilt into a face id from their mini item id: a
				// mini item id of 23 gives 10000000 + 2300 + 1 = 10002301 for units and 40002301
				// for small fry. Other categories use the icon id as given.
				id = 10000000 + IconIdUtility.GetMiniItemId(icon_id) * 100 + 1;
				setIconForUnit(icon_id);
				break;
            case IconIdUtility.Category.SMALL_FRY:
				id = 40000000 + IconIdUtility.GetMiniItemId(icon_id) * 100 + 1;
				setIconForUnit(icon_id);
				break;
			default:
				break;
			}

			if(this.IconImage)
			{
				// The id is padded to eight digits, so id 10002301 with sub id 0 requests
				// BattleCharaIcon_Face_10002301_0.
				string name = "BattleCharaIcon_Face_" + id.ToString("00000000") + "_" + icon_sub_id.ToString();

				this.IconImage.spriteAssetBundle("Other/Icon/Battle", name);
				this.IconImage.gameObject.SetActive(true);

				if (this.m_icon_image_effects != null)
				{
					for (int i = 0; i < this.m_icon_image_effects.Length; i++)
					{
						// The effect overlay images are given the same sprite as the icon image.
						this.m_icon_image_effects[i].sprite = this.IconImage.sprite;
					}
				}
			}

			// Reactivates the icon, which an earlier id of 0 may have hidden.
			this.gameObject.SetActive(true);
		}
		#endregion

		#region private function
		// 表示するアイコン追加or削除
		private void setDisplayType(DisplayType dtype, bool is_display)
		{
			if (is_display)
			{
				// Adding is skipped if the type is already listed, so each type appears at most
				// once.
				if (m_display_type_list.FindIndex((x) => { return (x == dtype); }) < 0)
				{
					m_display_type_list.Add(dtype);
				}
			}
			else
			{
				if(m_display_type_list.Contains(dtype))
				{
					m_display_type_list.Remove(dtype);
				}
			}

			// Any change restarts the rotation from the first listed mark.
			applyDisplayType();
		}

	    private void setSkillTag(int tag_index)
	    {
	        if (this.m_skill_tag_image == null || this.m_skill_tag_set_target_image == null)
	        {
	            return;
	        }

	        int tag_image_max = this.m_skill_tag_image.Length;
	        // An out-of-range tag falls back to the first tag image; with two tag images, tag 2
	        // shows tag 0's sprite.
	        if (tag_index < 0 || tag_index >= tag_image_max)
	        {
	            tag_index = 0;
	        }

	        for (int i = 0; i < m_skill_tag_set_target_image.Length; i++)
	        {
	            // Every target image receives the sprite of the chosen source image.
	            m_skill_tag_set_target_image[i].sprite = m_skill_tag_image[tag_index].sprite;
	        }
	    }

        private bool isDisplayType(DisplayType dtype)
        {
            return (m_display_type_list.Contains(dtype));
        }
		// unit用表示設定
		private void setIconForUnit(int icon_id)
		{
			if (this.FrameImage)
			{
				// Grade selects the frame sprite and rank selects the rank sprite, each through
				// getElementFromReferences.
				int type_num = IconIdUtility.GetGrade(icon_id);
				this.FrameImage.sprite = getElementFromReferences(type_num, m_frame_ref_sprites);
			}

			if (this.m_rank_image)
			{
				int kind = IconIdUtility.GetRank(icon_id);
				this.RankImage.sprite = getElementFromReferences(kind, m_rank_ref_sprites);
			}
		}

		// 指定インデックスでmaterialを取得
		static private T getElementFromReferences<T>(int sprite_index, T[] ref_sprites) where T : UnityEngine.Object
		{
			T ret = null;

			// An index outside the array falls back to 0; for example, index 5 with three entries
			// returns entry 0. The second check then returns null only when the array is empty.
			if (sprite_index < 0 || ref_sprites.Length <= sprite_index)
			{
				sprite_index = 0;
			}

			if (sprite_index < ref_sprites.Length)
			{
				ret = ref_sprites[sprite_index];
			}
			return ret;
		}

		// 表示に適用
		private void applyDisplayType()
		{
			// Rebuilt on every call so the slots follow the current image references; the slot
			// order must match the DisplayType values used as indices.
			m_display_image[0] = this.m_mercenary_image;
			m_display_image[1] = this.m_effective_image;
			
			for (int i = 0; i < m_display_image.Length; i++)
			{
				m_display_image[i].enabled = false;
			}

			// With nothing listed, index -1 stops the rotation in Update and all marks stay
			// hidden.
			if (m_display_type_list.Count <= 0)
			{
				this.m_display_index = -1;
				return;
			}

			this.m_display_index = 0;
			this.m_display_time = 0.0f;
			m_display_image[(int)m_display_type_list[0]].enabled = true;
		}
		#endregion

		#region MonoBehaviour function
		private void Awake()
		{
		}

		// Update is called once per frame
		void Update()
		{
			if(this.m_display_index < 0)
			{
				return;
			}

			// Each time more than one second accumulates, the current mark is hidden and the next
			// is shown, wrapping back to the first. With a single entry, the same mark is hidden
			// and shown again.
			this.m_display_time += Time.deltaTime;
			if(this.m_display_time > 1.0f)
			{
				this.m_display_time = 0.0f;

				m_display_image[(int)m_display_type_list[this.m_display_index]].enabled = false;

				this.m_display_index += 1;
				if (this.m_display_index >= m_display_type_list.Count)
				{
					this.m_display_index = 0;
				}

				m_display_image[(int)m_display_type_list[this.m_display_index]].enabled = true;
			}
		}
		#endregion

		#region protected property
		[SerializeField]
		private Image m_icon_image;

        [SerializeField]
        private Image[] m_icon_image_effects;

        [SerializeField]
		private Image m_lv_image;

		[SerializeField]
		private Text m_lv_text;

		[SerializeField]
		private Image m_frame_image;

		[SerializeField]
		private Image m_rank_image;

		[SerializeField]
		private Image m_mercenary_image;

		[SerializeField]
		private Image m_effective_image;

		[SerializeField]
		private GameObject m_gauge_obj;

		[SerializeField]
		private CharaStateGauge m_life_gauge;

        [SerializeField]
        private CharaStateGauge m_cosmo_gauge;

		[SerializeField]
		private Material[] m_effect_ref_material;

		[SerializeField]
		private Sprite[] m_frame_ref_sprites;

		[SerializeField]
		private Sprite[] m_rank_ref_sprites;

		[SerializeField]
		private Animator m_icon_animator;

		[SerializeField]
		private CharBattleIconSkillCharge m_skill_charge;

		[SerializeField]
		private GameObject m_attack_up_icon;

		[SerializeField]
		private Image[] m_skill_tag_image;

        [SerializeField]
        private Image[] m_skill_tag_set_target_image;

        /// <summary>
        /// Serialized, so entries can come from the inspector, but they are only shown after a
        /// setter calls applyDisplayType.
        /// </summary>
        [SerializeField]
        private List<DisplayType> m_display_type_list = new List<DisplayType>();

		/// <summary>
		/// Slots indexed by DisplayType, filled by applyDisplayType.
		/// </summary>
		private Image[] m_display_image = new Image[(int)DisplayType.NUM];
		/// <summary>
		/// -1 means no rotation; otherwise it holds the position in m_display_type_list of the mark
		/// being shown.
		/// </summary>
		private int m_display_index = -1;
		private float m_display_time;
		#endregion
	}
}
