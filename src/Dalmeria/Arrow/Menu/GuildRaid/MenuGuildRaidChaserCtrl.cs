/*
 * Runs the dialog for attacking a raid chaser group. Instantiate clones the prefab, stores the Arg
 * and boss name, and runs Initialize to draw the current count and damage poses. It then sends the
 * attack request at once. On the server's reply, RequestAttackAnimation counts the enemies down
 * with random hit effects, shows the result, and either reports COMPLETE or writes the new count
 * into the shared quest info. Only the first chaser entry is used, and closing goes through
 * OnCloseEnd, which destroys the dialog and reports CANCEL.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Menu.Guild;

namespace Dalmeria.Arrow.Menu.GuildRaid
{
	public class MenuGuildRaidChaserCtrl : MonoBehaviour
	{
		/// <summary>
		/// Creation parameters for Instantiate; Parent, ManagerClass and PrefabGo have private
		/// setters, so only the constructor fills them.
		/// </summary>
		[System.Serializable]
		public class Arg
		{
			[SerializeField]
			private RectTransform m_parent;
			[SerializeField]
			private MenuGuild m_manager_class;
			[SerializeField]
			private GameObject m_prefab;
			[SerializeField]
			private ApiArrowRaidStageReceive.JSONData m_stage_data;
			[SerializeField]
			private int m_raid_area;
			
			/// <summary>
			/// Created here because the constructor leaves it unset.
			/// </summary>
			[SerializeField]
			private OnFinishedEvent m_on_finished = new OnFinishedEvent();

			public Arg(RectTransform parent, GameObject prego, MenuGuild manClass, int raidArea, ApiArrowRaidStageReceive.JSONData data)
			{
				Parent = parent;
				ManagerClass = manClass;
				RaidAreaNo = raidArea;
				PrefabGo = prego;
				StageData = data;
			}

			public RectTransform Parent
			{
				get
				{
					return m_parent;
				}
				private set
				{
					m_parent = value;
				}
			}

			public MenuGuild ManagerClass
			{
				get
				{
					return m_manager_class;
				}
				private set
				{
					m_manager_class = value;
				}
			}

			public GameObject PrefabGo
			{
				get
				{
					return m_prefab;
				}
				private set
				{
					m_prefab = value;
				}
			}

			public OnFinishedEvent OnFinished
			{
				get
				{
					return m_on_finished;
				}

				set
				{
					m_on_finished = value;
				}
			}
			
			public int RaidAreaNo
			{
				get
				{
					return m_raid_area;
				}
				
				set
				{
					m_raid_area = value;
				}
			}
			
			public ApiArrowRaidStageReceive.JSONData StageData
			{
				get
				{
					return m_stage_data;
				}
				
				set
				{
					m_stage_data = value;
				}
			}
		}
		
		/// <summary>
		/// Only checked for null in Initialize; when set, the dialog goes under the resident UI's
		/// Middle child, not under this transform.
		/// </summary>
		public UnityEngine.RectTransform Parent
		{
			get
			{
				return m_arg.Parent; 
			}
			
		}

		public OnFinishedEvent OnFinished
		{
			get
			{
				return m_arg.OnFinished;
			}
			set
			{
				m_arg.OnFinished = value;
			}
		}
		
		public int SilverKind
		{
			get
			{
				return m_silver_kind;
			}
			private set
			{
				m_silver_kind = value;
			}
		}
		
		/// <summary>
		/// Length in seconds of the count-down animation; m_attack_repeat_timer is the gap between
		/// spawned hit effects.
		/// </summary>
		[SerializeField]
		float m_attack_timer = 2.0f;
		[SerializeField]
		float m_attack_repeat_timer = 0.1f;
		string m_boss_name = string.Empty;

		/// <summary>
		/// CANCEL comes from every OnCloseEnd, COMPLETE when the remaining count reaches 0, and
		/// UPDATE when the attack request fails.
		/// </summary>
		public enum ResultType
		{
			CANCEL,
			COMPLETE,
			UPDATE
		}

		[System.Serializable]
		public class OnFinishedEvent : UnityEvent<ResultType>{}

		/// <summary>
		/// setArg and the boss name must come before Initialize, which reads both. The attack
		/// request is sent immediately, so the dialog opens already attacking.
		/// </summary>
		public static MenuGuildRaidChaserCtrl Instantiate(Arg arg, string boss_name)
		{
			MenuGuildRaidChaserCtrl ctrl = ((GameObject)Instantiate((Object)arg.PrefabGo)).GetComponent<MenuGuildRaidChaserCtrl>();
			ctrl.setArg(arg);
			ctrl.m_boss_name = boss_name;
			ctrl.Initialize();
			ctrl.OnAttackButtonClicked();
			
			return ctrl;
		}
		
		// 読込開始時に実行
		public void Awake()
		{
			// Awake runs inside the Instantiate call before setArg, so the result panel stays
			// hidden until RequestAttackAnimation shows it.
			m_result_obj.SetActive(false);
		}
		
		public void OnOpenEnd()
		{
			m_animator_dialog.SetBool("GuildRaid_Repel_Chacer_in", false);
		}
		
		public void OnCloseEnd()
		{
			// Unity defers Destroy to the end of the frame, so the CANCEL invocation and the
			// caller's remaining code still run.
			Destroy(gameObject);
			OnFinished.Invoke(ResultType.CANCEL);
		}
		
		public void OnOK()
		{
			if (!m_arg.ManagerClass.SetButtonDelay())
			{
				return;
			}
			
			MenuGuild.PlayButtonSE_OK();
			
			OnCloseEnd();
			
			// Runs after CANCEL has been reported; when no enemies remain, the shared chaser list
			// is emptied.
			if(m_enemy_num <= 0)
			{
				GameParameter.QuestInfoType quest_info = GameParameter.GetInstance().QuestInfo;
				quest_info.RaidStageData.chasers.Clear();
			}
		}
		
		public void OnCloseButtonClicked()
		{
			if (!m_arg.ManagerClass.SetButtonDelay())
			{
				return;
			}
			
			MenuGuild.PlayButtonSE_Cancel();
			
			OnCloseEnd();
		}

		public void OnAttackButtonClicked()
		{
			MenuGuild.PlayButtonSE_OK();
			
			GameParameter.QuestInfoType quest_info = GameParameter.GetInstance().QuestInfo;
			int reset_num = quest_info.RaidAreaSelect.resetNum;
			int order_no = quest_info.RaidStageData.chasers[0].orderNo;
			
			m_arg.ManagerClass.StartGetRadeAttack(m_arg.RaidAreaNo, order_no, reset_num, (success, kill_num, before_num, reward) =>
			{
				if (success)
				{
					// before_num is the server's count before this attack. When it differs from
					// the local stage data, the local count is corrected and shown, a toast
					// appears, and the animation waits for the toast's display time.
					if(m_arg.StageData.chasers[0].num != before_num)
					{
						m_arg.StageData.chasers[0].num = before_num;
						m_enemy_now_count.text = LocalizeTable.GetText("GUILD_CHASE_REMAIN_ENEMY", before_num);
						Toast pre_toast = Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("GUILD_RAID_CHACER_UPDATE")));
						StartCoroutine(delayAnimation(reward, kill_num, before_num, pre_toast.DisplayTime));
					}
					else
					{
						OnRequestAttackAnimation(reward, kill_num, before_num);
					}
				}
				else
				{
					// On failure, listeners get UPDATE and then, through OnCloseEnd, CANCEL.
					OnFinished.Invoke(ResultType.UPDATE);
					OnCloseEnd();
				}
			});
		}

		public void OnRequestAttackAnimation(int reward, int result_num, int enemy_num)
		{
			m_reward_guild_medal = reward;
			m_enemy_result_num = result_num;
			m_enemy_num = enemy_num;

			StartCoroutine(RequestAttackAnimation());
		}

		IEnumerator RequestAttackAnimation()
		{
			GameObject effect_obj = null;
			// The kill count picks the effect: 149 uses the normal effect and animation, and 150
			// or more uses the critical ones.
			if(m_enemy_result_num < 150)
			{
				m_effect_parent.SetActive(true);
				effect_obj = m_effect_normal;
				m_animator_dialog.SetBool("GuildRaid_Repel_Chacer_act_normal", true);
			}
			else
			{
				m_effect_parent.SetActive(true);
				effect_obj = m_effect_critical;
				m_animator_dialog.SetBool("GuildRaid_Repel_Chacer_act_critical", true);
			}

			m_enemy_now_count.color = new Color(255.0f / 255.0f, 0.0f, 0.0f);
			m_enemy_now_count.transform.localScale = new Vector3(1.2f, 1.2f);

			// Example with max 1000, 600 remaining and 250 defeated: the count becomes 350,
			// now_damage is 400 and final_damage 650. Defeating 700 instead clamps the count to 0
			// and final_damage to 1000.
			float start_enemy_num = m_enemy_num;
			m_enemy_num -= m_enemy_result_num;
			
			if(m_enemy_num < 0)
			{
				m_enemy_num = 0;
			}
			
			float now_damage = m_enemy_max_num - start_enemy_num;
			float final_damage = now_damage + m_enemy_result_num;

			if(final_damage > m_enemy_max_num)
				final_damage = m_enemy_max_num;
			
			List<GameObject> effect_list = new List<GameObject>();
			
			float timer = m_attack_timer;
			float attack_repeat_timer = m_attack_repeat_timer;
			// rate falls from 1 to 0, so the lerp moves the damage from now_damage to final_damage
			// and the shown count down to the new value. The damage as a percentage of max drives
			// the poses.
			while (timer > 0.0f)
			{
				// The spawn timer starts full, so the first effect appears after one interval; the
				// defaults give about 20 effects over 2 seconds, depending on frame timing. Each
				// effect sits under a new wrapper placed within ±400 by ±240 local units.
				if (attack_repeat_timer < 0.0f)
				{
					attack_repeat_timer += m_attack_repeat_timer;
					
					GameObject parent_obj = new GameObject("effect_trans"); // effect
					parent_obj.transform.SetParent(m_effect_parent.transform, false);
					GameObject use_obj = (GameObject)Instantiate(effect_obj);
					RectTransform use_trans = use_obj.GetComponent<RectTransform>();
					use_trans.SetParent(parent_obj.transform, false);
					float x = Random.Range(-400.0f, 400.0f);
					float y = Random.Range(-240.0f, 240.0f);
					parent_obj.transform.localPosition = new Vector3(x, y);
					effect_list.Add(parent_obj);
				}
				
				float rate = timer / m_attack_timer;
				
				float rump = Mathf.Lerp(final_damage, now_damage, rate);
				
				int now_count = m_enemy_max_num - (int)rump;
				
				m_enemy_now_count.text = LocalizeTable.GetText("GUILD_CHASE_REMAIN_ENEMY", now_count);
				
				float compare = rump / m_enemy_max_num * 100;
				
				changeCharaDamage(compare);
				
				float delta = Time.deltaTime;
				timer -= delta;
				attack_repeat_timer -= delta;
				
				yield return null;
			}
			
			// The loop can end with rate slightly above 0, so the final damage and count are
			// applied exactly here.
			changeCharaDamage(final_damage / m_enemy_max_num * 100);
			m_enemy_now_count.text = LocalizeTable.GetText("GUILD_CHASE_REMAIN_ENEMY", m_enemy_num);
			
			foreach (GameObject eff in effect_list)
			{
				Destroy(eff);
			}
			
			effect_list.Clear();
			
			//アニメーション終了
			m_animator_dialog.SetBool("GuildRaid_Repel_Chacer_act_normal", false);
			m_animator_dialog.SetBool("GuildRaid_Repel_Chacer_act_critical", false);
			
			m_effect_parent.SetActive(false);

			m_enemy_now_count.color = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
			m_enemy_now_count.transform.localScale = new Vector3(1.0f, 1.0f);
			
			m_result_obj.SetActive(true);

			// A count of 0 plays the last result animation and reports COMPLETE; otherwise the
			// count is written into the first chaser of the shared quest info.
			if(m_enemy_num <= 0)
			{
				m_animator_result.SetBool("GuildRaid_Repel_Chacer_last", true);
				OnFinished.Invoke(ResultType.COMPLETE);
			}
			else
			{
				GameParameter.QuestInfoType quest_info = GameParameter.GetInstance().QuestInfo;
				quest_info.RaidStageData.chasers[0].num = m_enemy_num;
			}

			m_result_coin_num.text = m_reward_guild_medal.ToString();

			int kill = m_enemy_max_num;
			
			if(kill > (int)start_enemy_num)
			{
				kill = (int)start_enemy_num;
			}
			
			m_result_enemy_num.text = LocalizeTable.GetText("GUILD_CHASE_CRUSH_NUM", m_enemy_result_num);
		}

		// ===================================
		// Private メソッド
		// ===================================
		void setArg(Arg arg)
		{
			m_arg = arg;
		}
		
		/// <summary>
		/// Example: max 1000 with 600 remaining gives 400 damage, or 40 percent, for the opening
		/// poses. The background comes from the raid asset bundle list indexed by the raid area
		/// number.
		/// </summary>
		void Initialize()
		{
			if (null != Parent)
			{
				transform.SetParent(ResidentUI2D.GetMainGameObject().transform.FindChild("Middle"), false);
			}
			
			m_enemy_num = m_arg.StageData.chasers[0].num;
			m_enemy_now_count.text = LocalizeTable.GetText("GUILD_CHASE_REMAIN_ENEMY", m_enemy_num);
			m_enemy_max_num = m_arg.StageData.chasers[0].max;
			
			float rump = (float)(m_enemy_max_num-m_enemy_num);
			float compare = rump / m_enemy_max_num * 100;
			changeCharaDamageInit(compare);
			
			SilverKind = m_arg.StageData.chasers[0].kind;
			setBossImage();

			m_chara_object.GetComponent<MenuCharaFaceChange>().SetSubEnemyImage();
			
			var param = GameParameter.GetInstance();
			GameParameter.QuestInfoType quest_info = param.QuestInfo;
			int num = m_arg.RaidAreaNo;
			m_back_board.GetComponent<Image>().sprite = quest_info.GetRaidAssetBundleData[num].GetComponent<MenuGuildAssetBundleTexture>().RepelChaserDialogBG;
		}

		void setBossImage()
		{
			// An empty name keeps the prefab's sprite; otherwise the lowercased name plus _01 is
			// loaded from the Adventure/Images bundle.
			if (m_boss_name != string.Empty)
			{
				m_boss_image.sprite = AssetCacheManager.GetAssetBundleContent<Sprite>("Adventure/Images", m_boss_name.ToLower() + "_01");
			}
		}

		void startFadeout()
		{
			m_animator_dialog.SetBool("GuildRaid_Repel_Chacer_out", true);
		}

		/// <summary>
		/// Character i enters Damage at 8 + 16i percent and Death at 16 + 16i, e.g. character 2 at
		/// 40 and 48. The boss enters Damage at 88, Face at 96 and Death at 100. Characters hidden
		/// at setup are skipped, and the static Damaged and Faced bools are cleared first.
		/// </summary>
		void changeCharaDamage(float rate)
		{
			for(int i=0; i<m_animator_character.Length; i++)
			{
				if(!m_animator_character[i].gameObject.activeSelf)
				{
					continue;
				}

				m_animator_character[i].SetBool("Damaged", false);
				
				float num = 16 * i;
				
				if(rate >= 8.0f + num)
				{
					m_animator_character[i].SetBool("Damage", true);
				}
				
				if(rate >= 16.0f + num)
				{
					m_animator_character[i].SetBool("Death", true);
				}
			}
			
			m_animator_boss.SetBool("Damaged", false);
			m_animator_boss.SetBool("Faced", false);
			
			if(rate >= 88.0f)
			{
				m_animator_boss.SetBool("Damage", true);
			}
			
			if(rate >= 96.0f)
			{
				m_animator_boss.SetBool("Face", true);
			}
			
			if(rate >= 100.0f)
			{
				m_animator_boss.SetBool("Death", true);
			}
		}

		/// <summary>
		/// Sets the opening pose without transitions. At 40 percent, characters 0 and 1 are past
		/// their death thresholds and are hidden, while character 2 shows Damaged; the boss shows
		/// Faced from 96, else Damaged from 88.
		/// </summary>
		void changeCharaDamageInit(float rate)
		{
			for(int i=0; i<m_animator_character.Length; i++)
			{
				float num = 16 * i;
				
				if(rate >= 8.0f+num)
				{
					m_animator_character[i].SetBool("Damaged", true);
				}
				
				if(rate >= 16.0f+num)
				{
					m_animator_character[i].gameObject.SetActive(false);
				}
			}
			
			if(rate >= 96.0f)
			{
				m_animator_boss.SetBool("Faced", true);
			}
			else if(rate >= 88.0f)
			{
				m_animator_boss.SetBool("Damaged", true);
			}
		}

		IEnumerator delayAnimation(int reward, int kill_num, int before_num, float wait_time)
		{
			// Counts up m_timer each frame until wait_time seconds have passed, then starts the
			// attack animation.
			m_timer = 0.0f;
			while(wait_time > m_timer)
			{
				m_timer += Time.deltaTime;
				yield return null;
			}

			OnRequestAttackAnimation(reward, kill_num, before_num);
		}

		[SerializeField]
		Arg m_arg;
		[SerializeField]
		Animator m_animator_dialog;
		[SerializeField]
		Animator[] m_animator_character = null;
		[SerializeField]
		Animator m_animator_boss;
		[SerializeField]
		Animator m_animator_result;
		[SerializeField]
		Text m_attack_exp_text;
		[SerializeField]
		Text m_enemy_now_count;
		
		/// <summary>
		/// m_enemy_max_num is the divisor for every damage percentage; m_enemy_num is replaced by
		/// the server's pre-attack count and then reduced by the kill count.
		/// </summary>
		int m_enemy_max_num = 0;
		int m_enemy_num = 0;
		int m_reward_guild_medal = 0;
		int m_enemy_result_num = 0;
		float m_timer = 0;
		int m_silver_kind;
		
		[SerializeField]
		GameObject m_effect_normal;
		[SerializeField]
		GameObject m_effect_critical;
		[SerializeField]
		GameObject m_effect_parent;
		[SerializeField]
		GameObject m_result_obj;
		[SerializeField]
		Text m_result_coin_num;
		[SerializeField]
		Text m_result_enemy_num;

		[SerializeField]
		GameObject m_chara_object;
		[SerializeField]
		GameObject m_back_board;

		[SerializeField]
		Image m_boss_image = null;
	}
}
