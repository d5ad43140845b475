/** ドロップアイテム */

using UnityEngine;
using Dalmeria.Arrow.Utility.Effect;
using Dalmeria.Arrow.Utility.Audio;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// A dropped item spawns at a character and bounces under gravity until it settles. It then
	/// flies to its HUD counter, credits the counter and destroys itself.
	/// </summary>
	public class BattleDropItem : BattleGameObject
	{
		/// <summary>
		/// The value indexes s_effect_name_tbl. NUM is a count and has no table entry.
		/// </summary>
		public enum ItemType
		{
			NORMAL = 0,
			FRAGMENT,
			NUM,
		}

		/// <summary>
		/// The item moves through the states in order: DROP, then ABSORB, then GET, then END.
		/// </summary>
		private enum State
		{
			DROP = 0,
			ABSORB,
			GET,
			END,
			NUM,
		}

		private static string[] s_effect_name_tbl =
		{
			"EF_BT_COM_DROP_NORMAL",
			"EF_BT_COM_DROP_FRAGMENT",
		};

		private ItemType m_item_type;
		private BattleCharacter m_parent_character;
		private int m_item_num;

		private GameObject m_effect;
		private State m_state;

		private float m_timer;
		private float m_first_speed;
		private Vector3 m_start_pos;
		private float m_camera_dist;
		private int m_bound_num;

		/// <summary>
		/// The caller gets no reference back, because the item runs and removes itself.
		/// </summary>
		public static void CreateDropItem( BattleCharacter parent_character, ItemType item_type, int item_num )
		{
			GameObject gobj = new GameObject("BattleDropItem");
			BattleDropItem obj = gobj.AddComponent<BattleDropItem>();
			obj.setup( parent_character, item_type, item_num );
		}

		protected override void onAwake()
		{
			m_state = State.DROP;
		}

		protected override void onUpdate()
		{
			switch(m_state)
			{
			case State.DROP:
				// An impact at or above the limit speed bounces again. A slower one ends the
				// bounce phase.
				if( GroundHit )
				{
					//	反発が小さかったら次のステートへ
					if(PrevSpeed.y <= -BattleSystemManager.DropItemJumpBoundLimitSpeed)
					{
						//	反発した回数
						m_bound_num++;

						float reboundSpeed = PrevSpeed.y;
						// When the impact is faster than the maximum jump speed, the rebound comes
						// from the maximum, scaled down per bounce with the exponent capped at 3.
						// For example, with a maximum of 10 and a scale of 0.5, the second bounce
						// gives -10 × 0.25 = -2.5, the same sign convention setup uses.
						if(reboundSpeed < -BattleSystemManager.DropItemJumpSpeedMax)
						{
							//	跳ね返った数に応じてスピードを減らす(跳ね返った数が３以下)
							int boundLimit = (m_bound_num <= 3 ) ? m_bound_num : 3;

							reboundSpeed = -BattleSystemManager.DropItemJumpSpeedMax * Mathf.Pow(BattleSystemManager.DropItemJumpBoundSpeedDecScale, boundLimit);
						}
						else
						{
							// Slower impacts just scale their own speed by the same factor.
							reboundSpeed *= BattleSystemManager.DropItemJumpBoundSpeedDecScale;								
						}

						JumpStart( true, reboundSpeed, false ); //	跳ね返り、確実に接地するように再ジャンプの場合は最初の接地判定を消さない(第三引数にfalseを指定)
						// The horizontal drift keeps the random speed picked in setup on every
						// bounce.
						Speed = m_first_speed;	//	元の速さに戻す
					}
					else
					{
						Speed = 0;
						// This turns off automatic motion so that ABSORB can set the position by
						// hand.
						auto_position_update = false;
						Camera main_camera = BattleSystemManager.GetInstance().battle_camera.main_camera;
						// This distance becomes the viewport depth in getEndPos. It is zero until
						// this point.
						m_camera_dist = (transform.position - main_camera.transform.position).magnitude;
						m_start_pos = transform.position;
						m_timer = 0;
						m_state = State.ABSORB;
					}
				}	
				break;
			case State.ABSORB:
				m_timer += BattleObjectManager.DeltaTime;
				// When the absorb time runs out, the item snaps to the counter, credits it once by
				// type and moves to GET.
				if(m_timer >= BattleSystemManager.DropItemAbsorbTime)
				{
					transform.position = getEndPos();
					switch( m_item_type )
					{
					case ItemType.NORMAL:
					default:
						BattleHud.GetInstance().AddGetItemNum( m_item_num );
						break;
					case ItemType.FRAGMENT:
						BattleHud.GetInstance().GetFragment();
						break;
					}
					AudioManager.PlayBank("CMN_SE", "CMN_ITEM_DROP_RELEASE", 0f);
					m_state = State.GET;
				}
				else
				{
					Vector3 end_pos = getEndPos();
					// For example, with an absorb time of 0.5 and m_timer at 0.25, v is 0.5 and
					// the item is halfway. The end point is worked out again each frame, so it
					// follows the camera.
					float v = m_timer / BattleSystemManager.DropItemAbsorbTime;
					Vector3 move_pos = new Vector3(
						Mathf.SmoothStep(m_start_pos.x, end_pos.x, v),
						Mathf.SmoothStep(m_start_pos.y, end_pos.y, v),
						Mathf.SmoothStep(m_start_pos.z, end_pos.z, v) );

					transform.position = move_pos;
				}
				break;
			case State.GET:
				// Destruction happens on the frame after the credit. END keeps later updates from
				// doing anything.
				Destroy( gameObject );
				m_state = State.END;
				break;
			}
		}

		protected override void onDestroy()
		{
			if( m_effect != null )
			{
				EffectManager.DeleteEffect( m_effect );
			}

			base.onDestroy();
		}

		private void setup( BattleCharacter parent_character, BattleDropItem.ItemType item_type, int item_num )
		{
			// The item is parented to the battle system and not to the character, so it stays in
			// place when the character moves.
			transform.parent = BattleSystemManager.GetInstance().transform;
			transform.position = parent_character.transform.position;
			transform.localEulerAngles = Vector3.zero;
			m_item_type   = item_type;
			m_parent_character = parent_character;
			m_item_num = item_num;

			// The effect name comes from the item type's index in s_effect_name_tbl.
			m_effect = EffectManager.CreateEffect( s_effect_name_tbl[(int)item_type], gameObject, false, null, "B_COM", EffectPlayer.ManagementType.STANDARD, EffectSettings.AttachType.DEFAULT, null );

			auto_front = false;	//	飛んでくるアイテムのフロントは固定なのでfrontのオートを切る

			//	初期移動方向を設定
			JumpStart
			(
				true,	//	一応、強制設定(第二引数のtrue)
				-BattleSystemManager.GetEffectRandomRange( BattleSystemManager.DropItemJumpSpeedMin, BattleSystemManager.DropItemJumpSpeedMax ),	//	鉛直方向の初速
				false	//	着地判定を最初は確実にするために初ジャンプ扱いにする(第三引数のfalse)
			);
			Gravity = BattleSystemManager.DropItemJumpGravity;

			//	移動方向
			MoveFront = new Vector3( BattleSystemManager.GetEffectRandomRange( -1.0f, 1.0f ), 0, BattleSystemManager.GetEffectRandomRange( -1.0f, 1.0f ) );
			Speed = BattleSystemManager.GetEffectRandomRange( BattleSystemManager.DropItemJumpMoveSpeedMin, BattleSystemManager.DropItemJumpMoveSpeedMax );
			m_first_speed = Speed;
			
		}

		private Vector3 getEndPos()
		{
			Vector2 pos;
			switch(m_item_type)
			{
			default:
			case ItemType.NORMAL:
				pos = BattleHud.GetInstance().NormalItemCounterPos;
				break;
			case ItemType.FRAGMENT:
				pos = BattleHud.GetInstance().FragmentItemCounterPos;
				break;
			}
			RectTransform canvRect = BattleHud.GetInstance().HudRootCanvas.GetComponent<RectTransform>();
			// Adding the canvas height to pos.y measures y from the canvas top. Dividing by the
			// canvas size then gives viewport coordinates. For example, on a 1000×2000 canvas,
			// (250, -500) becomes y = 1500, which gives viewport (0.25, 0.75).
			pos.y = canvRect.rect.height + pos.y;
			pos.x = pos.x / canvRect.rect.width;
			pos.y = pos.y / canvRect.rect.height;
			// Using m_camera_dist as z keeps the target at the same camera distance the item had
			// when ABSORB began.
			Vector3 world_pos = new Vector3(pos.x, pos.y, m_camera_dist);
			Camera camera = BattleSystemManager.GetInstance().battle_camera.main_camera;
			world_pos = camera.ViewportToWorldPoint(world_pos);
			return world_pos;
		}
	}
}
