/*
 * Switches one UI element on or off according to the kind of icon shown and the display mode.
 * IsDisplay reads serialized flags: one per group of kinds, plus one used for every kind in
 * elementary mode. Apply writes the answer either to one assigned Behaviour's enabled state or,
 * when none is assigned, to this GameObject's active state. CharIconSlave collects these
 * components from its children and calls them whenever the icon ID or display mode changes.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Menu.Common
{
	/// <summary>
	/// IconIdUtilityのIconIdUtility.Kindの表示の有無に従ってアクティブYesNoするデータ
	/// </summary>
	public class CharIconKindDisplayConfig : MonoBehaviour
	{
		public enum SubKind
		{
			FRAME,
			ELEMENTARY,
		}


		#region Exposed Member Variables

		/// <summary>
		/// 自分がアクティブnoのときはコンポーネントのActiveをYesNoする
		/// </summary>
		public Behaviour ComponentOnly
		{
			get
			{
				return m_component_only;
			}

			private set
			{
				m_component_only = value;
			}
		}

		#endregion


		#region Public Methods

		/// <summary>
		/// IconIdUtility.Kindの表示の有無に従ってアクティブYesNoをセットを適用します。
		/// </summary>
		/// <param name="kind">IconIdUtilityのIconIdUtility.Kind。</param>
		public void Apply( IconIdUtility.Kind kind )
		{
			// Uses the frame sub-kind, so the per-kind flags decide.
			this.Apply( kind, SubKind.FRAME );
		}


		/// <summary>
		/// IconIdUtility.Kindの表示の有無に従ってアクティブYesNoをセットを適用します。
		/// </summary>
		/// <param name="kind">IconIdUtilityのIconIdUtility.Kind。</param>
		/// <param name="sub_kind">Kindのサブ。</param>
		public void Apply( IconIdUtility.Kind kind, SubKind sub_kind )
		{
			bool active = IsDisplay( kind, sub_kind );

			// With a component assigned, only that component is toggled and the GameObject stays
			// active. Otherwise the whole GameObject, and everything under it, is switched.
			if( this.m_component_only )
			{
				this.m_component_only.enabled = active;
			}
			else
			{
				this.gameObject.SetActive( active );
			}
		}


		/// <summary>
		/// IconIdUtility.Kindの表示の有無
		/// </summary>
		/// <returns>IconIdUtility.Kindの表示の有無。</returns>
		/// <param name="kind">IconIdUtilityのIconIdUtility.Kind。</param>
		public bool IsDisplay( IconIdUtility.Kind kind )
		{
			return this.IsDisplay( kind, SubKind.FRAME );
		}


		/// <summary>
		/// IconIdUtility.Kindの表示の有無
		/// </summary>
		/// <returns>IconIdUtility.Kindの表示の有無。</returns>
		/// <param name="kind">IconIdUtilityのIconIdUtility.Kind。</param>
		/// <param name="sub_kind">Kindのサブ。</param>
		public bool IsDisplay( IconIdUtility.Kind kind, SubKind sub_kind )
		{
			bool display = false;
			// In elementary mode a single flag answers for every kind, including NONE. For
			// example, SKILL with ELEMENTARY returns m_display_at_unit_elementary, not
			// m_display_at_skill.
			if( sub_kind == SubKind.ELEMENTARY )
			{
				display = this.m_display_at_unit_elementary;
			}
			else
			{
				// Kinds without a case, such as NONE, leave display false, so the element is
				// hidden in frame mode.
				switch( kind )
				{
				case IconIdUtility.Kind.UNIT:
				case IconIdUtility.Kind.SMALL_FRY:
					display = this.m_display_at_unit_frame;
					break;

				case IconIdUtility.Kind.EVENT:
					display = this.m_display_at_event;
					break;

				case IconIdUtility.Kind.SKILL:
					display = this.m_display_at_skill;
					break;

				case IconIdUtility.Kind.EQUIP:
					display = this.m_display_at_equip;
					break;

				case IconIdUtility.Kind.SUPPLY:
					display = this.m_display_at_supply;
					break;

				case IconIdUtility.Kind.SOUL:
					display = this.m_display_at_soul;
					break;

				case IconIdUtility.Kind.BLUEPRINT:
					display = this.m_display_at_blueprint;
					break;

				case IconIdUtility.Kind.EQUIP_FRAGMENT:
					display = this.m_display_at_equip_fragment;
					break;

				case IconIdUtility.Kind.BLUEPRINT_FRAGMENT:
					display = this.m_display_at_blueprint_fragment;
					break;
				}
			}
			return display;
		}


		#endregion


		#region Private Serialize Fields

		/// <summary>
		/// 自分がアクティブnoのときはコンポーネントのActiveをYesNoする
		/// </summary>
		[SerializeField]
		Behaviour m_component_only;


		/// <summary>
		/// Shared by the UNIT and SMALL_FRY kinds in frame mode.
		/// </summary>
		[SerializeField]
		bool m_display_at_unit_frame = true;


		/// <summary>
		/// Used for every kind when the sub-kind is ELEMENTARY; the per-kind flags are then
		/// ignored.
		/// </summary>
		[SerializeField]
		bool m_display_at_unit_elementary = true;


		[SerializeField]
		bool m_display_at_event = true;


		[SerializeField]
		bool m_display_at_skill = true;


		[SerializeField]
		bool m_display_at_equip = true;


		[SerializeField]
		bool m_display_at_supply = true;


		[SerializeField]
		bool m_display_at_soul = true;


		[SerializeField]
		bool m_display_at_blueprint = true;


		[SerializeField]
		bool m_display_at_equip_fragment = true;


		[SerializeField]
		bool m_display_at_blueprint_fragment = true;

		#endregion
	}
}
