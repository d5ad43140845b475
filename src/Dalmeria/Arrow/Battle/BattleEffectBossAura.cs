/*
 * Creates an aura effect on nine body nodes of a character. The effect name is picked by the
 * character's AuraSize, which selects the row, and AuraColor, which selects the column. Each frame
 * it hides all the aura effects while the character is dead or apparently dead, and shows them
 * again when the character revives. The effects are deleted when this object is destroyed.
 */
using UnityEngine;
using UnityE = UnityEngine;
using Dalmeria.Arrow.Utility.Effect;

namespace Dalmeria.Arrow.Battle
{
	public class BattleEffectBossAura : BattleObject
	{
		private int m_state;
		private BattleCharacter m_parent_character;
		private GameObject[] m_aura_effects;
		private static string[] s_aura_name_tbl_medium =
		{
			"EF_BT_COM_AURA_M_BLUE",
			"EF_BT_COM_AURA_M_RED",
			"EF_BT_COM_AURA_M_PINK",
			"EF_BT_COM_AURA_M_ICE",
			"EF_BT_COM_AURA_M_GREEN",
			"EF_BT_COM_AURA_M_VIOLET",
			"EF_BT_COM_AURA_M_SILVER",
			"EF_BT_COM_AURA_M_DARK",
			"EF_BT_COM_AURA_M_GOLD",
		};
		private static string[] s_aura_name_tbl_large =
		{
			"EF_BT_COM_AURA_L_BLUE",
			"EF_BT_COM_AURA_L_RED",
			"EF_BT_COM_AURA_L_PINK",
			"EF_BT_COM_AURA_L_ICE",
			"EF_BT_COM_AURA_L_GREEN",
			"EF_BT_COM_AURA_L_VIOLET",
			"EF_BT_COM_AURA_L_SILVER",
			"EF_BT_COM_AURA_L_DARK",
			"EF_BT_COM_AURA_L_GOLD",
		};
		/// <summary>
		/// Row 0 holds the medium auras and row 1 the large ones. Column order matches the colour
		/// order in both rows.
		/// </summary>
		private static string[][] s_aura_name_tbl =
		{
			s_aura_name_tbl_medium,
			s_aura_name_tbl_large,
		};

		private static string[] s_node_list = new string[]
		{
			"Head", 
			"RArm1",
			"RArm2",
			"RLeg2",
			"RFoot",
			"LArm1",
			"LArm2",
			"LLeg2",
			"LFoot",
		};

		public static void CreateEffectBossAura(BattleCharacter parent)
		{
			// An entry whose name is empty creates no aura object.
			if( s_aura_name_tbl[(int)parent.AuraSize][(int)parent.AuraColor].Length <= 0 )
			{
				return;
			}
			GameObject obj = new GameObject("BattleEffectBossAura");
			obj.transform.parent = parent.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localEulerAngles = Vector3.zero;
			BattleEffectBossAura aura = obj.AddComponent<BattleEffectBossAura>();
			// There is one effect slot for each node name, in the same order.
			aura.m_aura_effects = new GameObject[s_node_list.Length];
			aura.m_parent_character = parent;
			string effectName = s_aura_name_tbl[(int)parent.AuraSize][(int)parent.AuraColor];
			for(int i=0;i<s_node_list.Length;i++)
			{
				// Each effect is attached to the named node on the character's own object, not to
				// this aura object.
				aura.m_aura_effects[i] = EffectManager.CreateEffect(effectName,
					parent.gameObject, false, s_node_list[i], "B_COM", parent.EffectManagementType, EffectSettings.AttachType.DEFAULT, null );
			}
		}

		protected override void onAwake()
		{
			m_state = 0;
		}

		protected override void onUpdate()
		{
			// State 0 means the auras are shown and the component waits for death. State 1 means
			// they are hidden and it waits for revival.
			switch(m_state)
			{
			case 0:
				if(m_parent_character.IsDeath() || m_parent_character.IsApparentDeath())
				{
					// Null slots are skipped, so a failed effect creation doesn't stop the
					// toggling.
					foreach(GameObject effect in m_aura_effects) if(effect != null) effect.SetActive(false);
					m_state++;
				}
				break;
			case 1:
				if(!m_parent_character.IsDeath() && !m_parent_character.IsApparentDeath())
				{
					foreach(GameObject effect in m_aura_effects) if(effect != null) effect.SetActive(true);
					m_state = 0;
				}
				break;
			}
		}

		protected override void onDestroy() 
		{
			if( m_aura_effects != null )
			{
				for( int i=0; i < m_aura_effects.Length; i++ )
				{
					if( m_aura_effects[i] != null )
					{
						EffectManager.DeleteEffect( m_aura_effects[i] );
					}
				}
				m_aura_effects = null;
			}
			base.onDestroy();
		}
	}
}
