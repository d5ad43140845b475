// The engine's part of a battle, which Unity does from the battle assets: the characters' animator
// controllers (a trigger moves the animator to its state, t_passive to the passive_no's Passive clip, a contact's
// hit reaction only from Fw or Damage; a clip plays CLIP_TIME, then back to Fw; the entrance's end trigger back to
// Fw), the clips' events on the model's receptor (the attack and passive clips raise CallBullet, the active clip
// CallActiveBullet half-way and CallActiveActEnd at its end), the
// character prefabs' bullet data (one ATTACK, ACTIVE and PASSIVE bullet, as an inspector would set them) and
// the physics trigger between a bullet's collider and a character's (within HIT_DIST: OnTriggerStay),
// the battle's common effect set ("B_COM", blank effect objects under the names the battle uses), the
// boss counter chance prefab's star positions (STAR_POS_NUM under the tap's star root). The story scene
// player's part is host/AdventureEngine.cs, on its prefab.
// The scene builder adds it to the battle scenes; no game rule lives here.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Dalmeria.Arrow.Battle;
using Dalmeria.Arrow.Utility.Effect;

namespace Arrow.Host
{
	public class BattleEngine : MonoBehaviour
	{
		private class Track
		{
			public string state = "Fw";
			public float time;
			public bool event_done = true;
		}

		private const float CLIP_TIME = 0.5f;
		private const float HIT_DIST = 1.0f;
		private const int STAR_POS_NUM = 3;

		// trigger → state the controller moves to
		private static readonly string[][] s_transitions =
		{
			new[] { "t_attack", "Attack001_00" }, new[] { "t_active", "Active001_00" }, new[] { "t_death", "Death_1" },
			new[] { "t_win", "Win_1" }, new[] { "t_lose", "Lose" }, new[] { "t_damage", "Damage" },
			new[] { "t_damage_kb", "DamageKB" }, new[] { "t_damage_blow", "DamageBlow" }, new[] { "t_bound", "Bound" },
			new[] { "t_damage_another_blow", "DamageAnotherBlow" }, new[] { "t_stun", "Stun" }, new[] { "t_stop", "Stop" },
			new[] { "t_back_step", "BackStep_00" }, new[] { "t_front_step", "FrontStep" }, new[] { "t_end_out", "EndOut" },
			new[] { "t_counter_boss", "CounterBoss" }, new[] { "t_counter_player", "CounterPlayer" },
			new[] { "t_kurumada_blow", "KurumadaBlow" }, new[] { "t_kurumada_finish", "KurumadaFinish" },
			new[] { "t_counter_boss_2_start", "CounterBoss2" }, new[] { "t_counter_boss_lose", "CounterBossLose" },
			new[] { "t_counter_boss_lose_end", "Fw" }, new[] { "t_counter_active_start", "Active001_00" }, new[] { "t_passive", "Passive" },
			new[] { "t_start_in_end", "Fw" },
		};

		// the hit reaction of a bullet's contact leaves from these states only (a clip under way plays on; the trigger waits)
		private static readonly HashSet<string> s_damage_from = new HashSet<string> { "Fw", "Damage" };

		// states whose clip holds its last frame (the boss's counter chance states wait for the next trigger)
		private static readonly HashSet<string> s_holding = new HashSet<string> { "Fw", "Death_1", "Win_1", "Lose", "EndOut", "CounterBoss", "CounterBoss2", "CounterBossLose" };

		private readonly Dictionary<BattleCharacter, Track> m_tracks = new Dictionary<BattleCharacter, Track>();

		private static readonly string[] s_common_effects =
		{
			"EF_BT_COM_CHARGE", "EF_BT_COM_CHARGE_SKILL", "EF_BT_COM_SHINE", "EF_BT_COM_STUN", "EF_BT_COM_ICE", "EF_BT_COM_POISON",
			"EF_BT_COM_MOYA", "EF_BT_COM_DROP_FRAGMENT", "EF_BT_COM_DROP_NORMAL", "EF_BT_COM_SMOKE_DOWN", "EF_BT_COM_SMOKE_KNOCKBACK",
			"EF_BT_COM_SMOKE_RUN", "EF_BT_COM_SMOKE_RUN_LOOP", "EF_BT_COM_STONE_END",
		};

		private void Awake()
		{
			EffectSettings settings = gameObject.AddComponent<EffectSettings>();
			foreach (string name in s_common_effects)
			{
				EffectSettings.EffectSettingData data = new EffectSettings.EffectSettingData();
				data.name = name;
				data.effect_obj = GameObject.CreatePlaceholderPrefab(name);
				settings.AddData(data);
			}
			EffectManager.SetEffectData(settings, BattleSystemManager.BATTLE_COM_EFFECT_IDENTIFIER, false);
			GameObject counter = (GameObject)Resources.Load("Battle/Prefabs/BattleCounterChanceBoss");
			GameObject tap = (GameObject)typeof(BattleCounterChanceBoss).GetField("m_tap_prefab", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(counter.GetComponent<BattleCounterChanceBoss>());
			GameObject star_root = (GameObject)typeof(BattleCounterChanceTap).GetField("m_star_pos_root", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tap.GetComponent<BattleCounterChanceTap>());
			for (int i = star_root.transform.childCount; i < STAR_POS_NUM; i++)
			{
				new GameObject("StarPos" + i).AddComponent<RectTransform>().SetParent(star_root.transform, false);
			}
		}

		private void Update()
		{
			foreach (BattleCharacter chara in Object.FindObjectsOfType<BattleCharacter>())
			{
				Animator animator = chara.CharacterAnimator;
				if (animator == null)
				{
					continue;
				}
				addBulletData(chara);
				Track track;
				if (!m_tracks.TryGetValue(chara, out track))
				{
					track = new Track();
					m_tracks[chara] = track;
				}
				foreach (string[] transition in s_transitions)
				{
					if (animator.GetBool(transition[0]) && (transition[0] != "t_damage" || s_damage_from.Contains(track.state)))
					{
						animator.ResetTrigger(transition[0]);
						track.state = transition[0] == "t_passive" ? "Passive00" + (animator.GetInteger("passive_no") + 1) + "_00" : transition[1];
						animator.Play(track.state);
						track.time = 0f;
						track.event_done = false;
						break;
					}
				}
				track.time += Time.deltaTime;
				BattleAniEventReceptor receptor = animator.GetComponent<BattleAniEventReceptor>();
				if (!track.event_done && track.time >= CLIP_TIME / 2f)
				{
					track.event_done = true;
					if (receptor != null && track.state.StartsWith("Attack"))
					{
						receptor.CallBullet("ATTACK");
					}
					else if (receptor != null && track.state.StartsWith("Passive"))
					{
						receptor.CallBullet("PASSIVE");
					}
					else if (receptor != null && track.state.StartsWith("Active"))
					{
						receptor.CallActiveBullet("ACTIVE");
					}
				}
				if (!s_holding.Contains(track.state) && track.time >= CLIP_TIME)
				{
					if (receptor != null && track.state.StartsWith("Active"))
					{
						receptor.CallActiveActEnd(0);
					}
					animator.Play("Fw");
					track.state = "Fw";
				}
			}
			foreach (BattleBulletColliderReceptor bullet in Object.FindObjectsOfType<BattleBulletColliderReceptor>())
			{
				Collider bullet_collider = bullet.GetComponent<Collider>();
				if (bullet_collider == null || !bullet_collider.enabled)
				{
					continue;
				}
				foreach (BattleCharacterColliderReceptor body in Object.FindObjectsOfType<BattleCharacterColliderReceptor>())
				{
					Collider body_collider = body.GetComponent<Collider>();
					if (body_collider != null && body_collider.enabled && (bullet.transform.position - body.transform.position).magnitude <= HIT_DIST)
					{
						bullet.gameObject.SendMessage("OnTriggerStay", body_collider);
					}
				}
			}
		}

		private static void addBulletData(BattleCharacter chara)
		{
			BattleBulletSetting setting = chara.GetBulletCreateManager() != null ? chara.GetBulletCreateManager().GetBulletSetting() : null;
			if (setting == null || setting.IsBuilded())
			{
				return;
			}
			foreach (string name in new[] { "ATTACK", "ACTIVE", "PASSIVE" })
			{
				BattleBulletSetting.BulletSettingData data = new BattleBulletSetting.BulletSettingData();
				data.name = name;
				data.position_type = BattleBulletSetting.PositionType.TARGET_NODE_POS;
				data.collision_type = BattleBulletSetting.CollisionType.SINGLE;
				data.seq_type = BattleBulletSetting.SeqType.LIFE;
				data.seq_param = new BattleBulletSetting.SeqParam();
				data.seq_param.life = 0.3f;
				data.multi_hit_num = 1;
				data.multi_hit_by_target_num = 1;
				setting.AddData(data);
			}
			setting.DataBuild();
		}
	}
}
