/*
 * Places an effect under a character at a fixed offset and pushes it adjust_dist along local z.
 * Each frame it turns the holder to face the camera's ground position, so the effect sits on the
 * camera side of the character. The holder destroys itself, and deletes the effect, once the
 * effect stops.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Effect;

namespace Dalmeria.Arrow.Battle
{
	//	エフェクトのポジションをカメラ位置にビルボード
	public class BattleEffectCamPosBillboard : BattleObject
	{
		private int m_state;

		private BattleCharacter m_parent_character;

		private GameObject m_effect;

		public static GameObject CreateEffectActiveSkill(BattleCharacter parent)
		{
			return CreateEffectPosBillboard(
				parent,
				"BattleEffectActiveSkill",
				"EF_BT_COM_CHARGE",
				"B_COM",
				parent.EffectManagementType,
				BattleSystemManager.ActiveSkillEffectOffset,
				BattleSystemManager.ActiveSkillEffectCameraAdjust);
		}

		public static GameObject CreateEffectCounterChance(BattleCharacter parent)
		{
			return CreateEffectPosBillboard(
				parent,
				"BattleEffectCounterChance",
				"EF_BT_COM_SHINE",
				"B_COM",
				parent.EffectManagementType,
				BattleSystemManager.CounterChanceEffectOffset,
				BattleSystemManager.CounterChanceEffectCameraAdjust);
		}

		public static GameObject CreateEffectPosBillboard(BattleCharacter parent,
			string obj_name,
			string effect_name,
			string identifier,
			EffectPlayer.ManagementType management_type,
			Vector3 offset,
			float adjust_dist)
		{
			GameObject obj = new GameObject(obj_name);
			obj.transform.parent = parent.transform;
			// The offset is in the character's local space.
			obj.transform.localPosition = new Vector3(offset.x, offset.y, offset.z);
			obj.transform.localEulerAngles = Vector3.zero;

			BattleEffectCamPosBillboard billboard = obj.AddComponent<BattleEffectCamPosBillboard>();
			billboard.m_parent_character = parent;
			billboard.m_effect = EffectManager.CreateEffect( effect_name, obj, false, null, identifier, management_type, EffectSettings.AttachType.DEFAULT, null );
			// LookAt points local z at the camera, so a positive adjust_dist moves the effect
			// toward the camera.
			billboard.m_effect.transform.localPosition = new Vector3(0,0,adjust_dist);
			// The holder is aimed once right away, so the first frame is not drawn facing the
			// wrong way.
			billboard.positionUpdate();
			return obj;
		}

		protected override void onAwake()
		{
			m_state = 0;
		}

		protected override void onUpdate()
		{
			// The effect stopping is the only trigger in this class that ends the holder's life.
			if( EffectManager.IsEffectStoped( m_effect ) )
			{
				Destroy( gameObject );
				return;
			}
			positionUpdate();
		}

		protected override void onDestroy()
		{
			if( m_effect != null )
			{
				EffectManager.DeleteEffect( m_effect );
			}
			base.onDestroy();
		}

		private void positionUpdate()
		{
			Transform trans = BattleSystemManager.GetInstance().MainCamera.transform;
			// Dropping y puts the target on the ground plane. For example, a camera at (3, 5, -10)
			// gives a target of (3, 0, -10), which removes the camera's height from the holder's
			// yaw.
			Vector3 camPos = new Vector3(
				trans.position.x,
				0,
				trans.position.z );
			gameObject.transform.LookAt(camPos);
		}
	}
}
