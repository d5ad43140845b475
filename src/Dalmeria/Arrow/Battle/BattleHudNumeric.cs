/*
 * Makes floating battle numbers. Each Create call builds a new object with a Text showing the
 * value, parents it to the HUD's effect canvas when one exists, and records its type and value.
 * Update then counts DISP_TIME down on each object and destroys the object at zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// The numbers that pop up over a character: damage (critical), heal, and SP (cosmo) changes.
	/// Each is a short-lived Text under the HUD's effect canvas; the last one made is kept for reading.
	/// </summary>
	public class BattleHudNumeric : MonoBehaviour
	{
		public enum NumericType
		{
			DAMAGE,
			CRITICAL,
			HEAL,
			COSMO,
		}

		// 表示時間（秒）
		private const float DISP_TIME = 0.8f;

		private float			m_timer		= DISP_TIME;
		private NumericType		m_type;
		private int				m_value;

		/// <summary>
		/// Overwritten by each create; once its object is destroyed, Unity's overloaded null check
		/// makes it compare equal to null.
		/// </summary>
		private static BattleHudNumeric s_last = null;

		public NumericType Type { get { return m_type; } }
		public int Value { get { return m_value; } }

		public static BattleHudNumeric GetLast()
		{
			return s_last;
		}

		public static BattleHudNumeric CreateDamage( BattleCharacter target, int damage, bool enemy, bool critical )
		{
			return create( target, critical ? NumericType.CRITICAL : NumericType.DAMAGE, damage );
		}

		public static BattleHudNumeric CreateHeal( BattleCharacter target, int heal, bool enemy )
		{
			return create( target, NumericType.HEAL, heal );
		}

		public static BattleHudNumeric CreateCosmo( BattleCharacter target, int sp, bool enemy )
		{
			return create( target, NumericType.COSMO, sp );
		}

		private static BattleHudNumeric create( BattleCharacter target, NumericType type, int value )
		{
			// Makes nothing and returns null when there is no target or no manager, or when the
			// manager reports that status effects are hidden.
			if( target == null || !BattleSystemManager.GetInstance() || !BattleSystemManager.GetInstance().IsDispStatusEffect() ) {
				return null;
			}
			GameObject obj = new GameObject( "Numeric" );
			BattleHud hud = BattleHud.GetInstance();
			// With no HUD or no effect canvas, the object stays at the scene root.
			if( hud != null && hud.effect_canvas != null ) {
				obj.transform.SetParent( hud.effect_canvas.transform, false );
			}
			Text text = obj.AddComponent<Text>();
			text.text = value.ToString();
			BattleHudNumeric numeric = obj.AddComponent<BattleHudNumeric>();
			numeric.m_type = type;
			numeric.m_value = value;
			s_last = numeric;
			return numeric;
		}

		private void Update()
		{
			// For example, with 0.8 s left and a deltaTime of 0.5, the timer goes to 0.3 and then
			// to -0.2, and the object is destroyed on the second frame.
			m_timer -= Time.deltaTime;
			if( m_timer <= 0.0f ) {
				Destroy( gameObject );
			}
		}
	}
}
