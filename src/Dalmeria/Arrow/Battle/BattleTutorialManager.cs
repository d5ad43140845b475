/*
 * Runs the in-battle tutorial for one arcade quest through a single static instance, which is
 * created only when the quest is listed and one of its tutorial IDs is still incomplete. The
 * battle flow calls the static methods at setup, wave change and finish, and each method checks
 * the quest, wave and completion itself. In wave_no 1, Update weakens the player party,
 * strengthens enemies and keeps them alive until the first player's HP reaches its floor. At that
 * point it plays an ADV scene, then spotlights the first character's skill button and ends the
 * weakened phase. The per-frame flags on the instance carry the state between these steps.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Menu.Tutorial;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.UI;

namespace Dalmeria.Arrow.Battle
{
	public class BattleTutorialManager : MonoBehaviour
	{
		public enum TutorialType
		{
			BATTLE1_A_NEXT_WAVE_BUTTON,  // 1-1 初戦:次のウェーブへ移動ボタン
			BATTLE2_MORIBUND_BATTLE1,  // 3-1 時計塔機能解放：瀕死の大蜘蛛サリームゥ戦のチュートリアル
			BATTLE2_D_BATTLE2,  // 3-2 時計塔機能解放：2連戦２戦目
			NUM
		};

		private const TutorialManager.Id TUTORIAL_1_1_ID    = TutorialManager.Id.BEGINNERS_BATTLE2_D; 
		private const long TUTORIAL_1_1_QUEST_ID = 100101;

		private	int					m_quest_id_no = 0;

		private HTTPConnection m_connection = null;
		private TutorialManager	m_tutorial_mgr = null;
		private Button			m_next_button = null;		// 次のウェーブ前にアニメを消して、ボタンを出す
		private Button			m_active_skill_button = null;
		/// <summary>
		/// While true, Update rewrites the player and enemy parameters every frame;
		/// BATTLE2_MORIBUND_D_ExAdvAct2 clears it.
		/// </summary>
		private bool			m_character_param_ex = false;
		/// <summary>
		/// m_play_adv99000 stays true while the ADV started by start_Battle1_1_ExAdv plays, and
		/// m_adv99000_finish is set once it has ended, so the HP check in Update cannot start it a
		/// second time.
		/// </summary>
		private	bool			m_play_adv99000 = false;
		private	bool			m_adv99000_finish = false;
		/// <summary>
		/// These flags record whether BATTLE2_MORIBUND_D_ExAdvAct1 and ExAdvAct2 were called after
		/// the ADV began; when the ADV ends, Update performs whichever effects are missing.
		/// </summary>
		private	bool			m_ex_adv_act_1 = false;
		private	bool			m_ex_adv_act_2 = false;

		private static BattleTutorialManager s_instance = null;
		/// <summary>
		/// The two tables are parallel: entry n of s_battle_tutorial_id_list holds the tutorial IDs
		/// checked for quest n of s_quest_id, and m_quest_id_no stores that n.
		/// </summary>
		private static long[]	s_quest_id = new long[]{
		    TUTORIAL_1_1_QUEST_ID,
		};
		private static TutorialManager.Id[][] s_battle_tutorial_id_list = {
			new TutorialManager.Id[]{	// 1-1
			    TUTORIAL_1_1_ID,  
			},
		};


		public static BattleTutorialManager GetInstance()
		{
			return	s_instance;
		}

		/// <summary>
		/// In non-arcade battles, during the opening tutorial, for unlisted quests or when every
		/// listed tutorial is complete, nothing is added and s_instance is left unchanged.
		/// </summary>
		public static void CreateBattleTutorialManager(GameObject parent_obj)
		{
			BattleSystemManager battle_mgr = BattleSystemManager.GetInstance();
			if( battle_mgr == null || battle_mgr.BattleSystemType != BattleSystemManager.SystemType.ARCADE || battle_mgr.IsOpeningTutorial() == true ){
				return;
			}
			// クエストチェック
			if( GameParameter.GetInstance() == null || GameParameter.GetInstance().QuestInfo == null ){
				return;
			}
			int	quest_id_no = 0;
			// Linear search; quest_id_no ends equal to s_quest_id.Length when the current quest is
			// not listed.
			for( ; quest_id_no < s_quest_id.Length ; quest_id_no ++ ){
				if( s_quest_id[quest_id_no] == GameParameter.GetInstance().QuestInfo.QuestId ){
					break;
				}
			}
			if( quest_id_no >= s_quest_id.Length ){
				return;
			}
			// チュートリアルのチェック
			TutorialManager.Id[]	tutorial_id_list = s_battle_tutorial_id_list[quest_id_no];
			int	i = 0;
			// Stops at the first incomplete tutorial ID; if i reaches the list length, every
			// tutorial is complete.
			for( ; i < tutorial_id_list.Length ; i ++ ){
				if( TutorialManager.IsComplete( tutorial_id_list[i] ) == false ){
					break;
				}
			}
			if( i >= tutorial_id_list.Length ){
				return;
			}
			// 生成
			s_instance = parent_obj.AddComponent< BattleTutorialManager >();
			s_instance.m_quest_id_no = quest_id_no;
		}

		public static void DestroyBattleTutorialManager()
		{
			if( s_instance != null ){
				// Only the component is destroyed, not parent_obj.
				GameObject.Destroy( s_instance );
				s_instance = null;
			}
		}

		public static void BATTLE2_MORIBUND_D_ExAdvAct1()
		{
			// The 2-second BGM fade happens even when no instance exists; the flag stops Update
			// from cutting the BGM off itself.
			BattleSystemManager.GetInstance().StopBGM( 2.0f );
			if( s_instance != null ){
				s_instance.m_ex_adv_act_1 = true;
			}
		}

		public static void BATTLE2_MORIBUND_D_ExAdvAct2()
		{
			// Boss music starts even without an instance. The rest ends the weakened phase:
			// players lose their action speed change and get 100 SP, enemies drop to 0 SP and stop
			// gaining more, and both parties get SetCharaParamBaseUpStatus_post.
			BattleSystemManager.GetInstance().PlayBGM( BattleSystemManager.BGM_TYPE.BOSS );
			if( s_instance == null ){
				return;
			}
			s_instance.m_character_param_ex = false;
			BattleCharacter[] chara_list;
			chara_list = BattleSystemManager.GetInstance().GetParty( false ).GetLiveCharacters();
			for( int i = 0 ; i < chara_list.Length ; i ++ ){
				chara_list[i].ChangeActSpeedPower = 0.0f;
				chara_list[i].SetCharaParamBaseUpStatus_post();
				chara_list[i].AddSP( 100.0f );
			}
			chara_list = BattleSystemManager.GetInstance().GetParty( true ).GetLiveCharacters();
			for( int i = 0 ; i < chara_list.Length ; i ++ ){
				chara_list[i].SetCharaParamBaseUpStatus_post();
				chara_list[i].SetSP( 0.0f );
				chara_list[i].DemoNotAddSP = true;
			}

			if( s_instance != null ){
				s_instance.m_ex_adv_act_2 = true;
			}
		}

		public static void Start_Battle1_1_NextWaveButton()
		{
			if( s_instance == null || GameParameter.GetInstance().QuestInfo.QuestId != TUTORIAL_1_1_QUEST_ID || TutorialManager.IsComplete( TUTORIAL_1_1_ID ) == true ){
				return;
			}
			// onClickNext removes this listener and the prompt after the first press, so the
			// prompt is shown only once per call.
			s_instance.m_next_button = BattleHud.GetInstance().next.GetComponentInChildren< Button >();
			s_instance.m_next_button.onClick.AddListener( s_instance.onClickNext );
			TutorialManager.Arg arg = new TutorialManager.Arg();
			arg.SetTargetButton( s_instance.m_next_button, false ).SetDiableAllButton( true );
			s_instance.m_tutorial_mgr = TutorialManager.Instantiate( arg );
		}

		public static void StartSetup()
		{
			if( s_instance == null ){
				return;
			}
			// Each step filters on its own conditions, so in wave_no 0 only the player damage
			// floor is applied, and all three are applied in wave_no 1.
			s_instance.start_Battle1_1_wave2_PlayerWeak();
			s_instance.start_Battle1_1_PlayerNoDie();
			s_instance.start_Battle1_1_wave2_EnemyNoDie();
		}

		public static void NextWaveSetup()
		{
			if( s_instance == null ){
				return;
			}
			s_instance.next_wave_Battle1_1_wave2_SPClear();
		}

		public static bool Is_Battle1_1_wave2_FinishBlow()
		{
			// Does not need s_instance: this is true for every wave once the tutorial is complete,
			// and true only during wave_no 1 of the tutorial quest otherwise.
			if( TutorialManager.IsComplete( TUTORIAL_1_1_ID ) == true || ( GameParameter.GetInstance().QuestInfo.QuestId == TUTORIAL_1_1_QUEST_ID && BattleSystemManager.GetInstance().wave_no == 1 ) ){
				return	true;
			}
			return	false;
		}

		public static void SetFinishBattleTutorialComplete()
		{
			if( s_instance == null ){
				return;
			}
			s_instance.finish_Battle1_1_ExAdv();
		}

		public static bool Is_Battle1_1_ExBgm()
		{
			// True only while an instance exists for the current quest and TUTORIAL_1_1_ID is
			// still incomplete.
			if( s_instance == null || s_quest_id[s_instance.m_quest_id_no] != GameParameter.GetInstance().QuestInfo.QuestId || TutorialManager.IsComplete( TUTORIAL_1_1_ID ) == true ){
				return	false;
			}
			return	true;
		}

		public static bool IsBattleTutorial1_1_Finished()
		{
			return TutorialManager.IsComplete( TUTORIAL_1_1_ID ) == true;
		}

		private void Awake()
		{
		}

		private void Update()
		{
			// Because the parameters are rewritten every frame, changes made elsewhere during this
			// phase are overwritten.
			if( m_character_param_ex == true ){
				setCharacterParamEx();
			}

			if( m_play_adv99000 == true ){
				// ADV99000の再生待ち
				if( BattleSystemManager.GetInstance().IsAdvPlaying() == false ){
					// icons[0] is the first character's HUD icon; it is the only enabled button
					// until onClickActiveSkill closes the prompt.
					m_active_skill_button = BattleHud.GetInstance().chara_state.icons[0].chara_icon.GetComponent< Button >();
					m_active_skill_button.onClick.AddListener( s_instance.onClickActiveSkill );
					TutorialManager.Arg arg = new TutorialManager.Arg();
					arg.SetTargetButton( m_active_skill_button ).SetDiableAllButton( true );
					m_tutorial_mgr = TutorialManager.Instantiate( arg );

					m_play_adv99000 = false;
					m_adv99000_finish = true;
					// If ExAdvAct1 was not called during the ADV, BGM stops at once with no fade.
					// ExAdvAct2 is run here if it was not called, so the weakened phase ends
					// either way.
					if( m_ex_adv_act_1 == false ){
						BattleSystemManager.GetInstance().StopBGM( 0.0f );
					}
					if( m_ex_adv_act_2 == false ){
						BattleTutorialManager.BATTLE2_MORIBUND_D_ExAdvAct2();
					}
				}
			} else
			if( m_adv99000_finish == false && TutorialManager.IsComplete( TUTORIAL_1_1_ID ) == false && GameParameter.GetInstance().QuestInfo.QuestId == TUTORIAL_1_1_QUEST_ID && BattleSystemManager.GetInstance().wave_no == 1 ){
				// The first live player is checked against the floor set by
				// start_Battle1_1_PlayerNoDie, for example 200 HP for a 2000 max HP character;
				// reaching it starts the ADV, plays the finish hit sound and turns off the battle
				// timer.
				BattleCharacter				player				= BattleSystemManager.GetInstance().GetParty( false ).GetLiveCharacters()[0];
				if( player.hp <= player.DemoDamageLimitMinHP ){
					start_Battle1_1_ExAdv();
					BattleSystemManager.GetInstance().GetParty( false ).GetCharacter(0).PlaySECommon( "CMN_HIT_FINISH" );
					BattleSystemManager.GetInstance().TimerEnable = false;
				}
			}

			switch( GameParameter.GetInstance().QuestInfo.QuestId ){
			// Only the tutorial quest gets the per-wave SP handling.
			case TUTORIAL_1_1_QUEST_ID:
				update1_1();
				break;
			}
		}

		private void start_Battle1_1_wave2_PlayerWeak()
		{
			if( s_instance == null || GameParameter.GetInstance().QuestInfo.QuestId != TUTORIAL_1_1_QUEST_ID || BattleSystemManager.GetInstance().wave_no != 1 || TutorialManager.IsComplete( TUTORIAL_1_1_ID ) == true ){
				return;
			}
			// The weakening itself is applied by setCharacterParamEx from Update while this flag
			// stays set.
			s_instance.m_character_param_ex = true;
		}

		private void start_Battle1_1_PlayerNoDie()
		{
			if( s_instance == null || GameParameter.GetInstance().QuestInfo.QuestId != TUTORIAL_1_1_QUEST_ID || TutorialManager.IsComplete( TUTORIAL_1_1_ID ) == true ){
				return;
			}
			// This covers every party member, not only live ones, in every wave of the incomplete
			// tutorial quest; the floor is 10% of each character's max HP.
			BattleCharacter[]           player_list = BattleSystemManager.GetInstance().GetParty( false ).GetCharacters();
			for( int i = 0 ; i < player_list.Length ; i ++ ){
				player_list[i].DemoDamageLimit = true;
				player_list[i].DemoDamageLimitMinHP = player_list[i].GetMaxHP() * 0.10f;
			}
		}

		private void start_Battle1_1_wave2_EnemyNoDie()
		{
			if( s_instance == null || GameParameter.GetInstance().QuestInfo.QuestId != TUTORIAL_1_1_QUEST_ID || BattleSystemManager.GetInstance().wave_no != 1 || TutorialManager.IsComplete( TUTORIAL_1_1_ID ) == true ){
				return;
			}
			// Enemies get a floor of 1 HP in wave_no 1, along with the two active-skill
			// damage-limit flags.
			BattleCharacter[]           enemy_list = BattleSystemManager.GetInstance().GetParty( true ).GetCharacters();
			for( int i = 0 ; i < enemy_list.Length ; i ++ ){
				enemy_list[i].DemoDamageLimit = true;
				enemy_list[i].DemoDamageLimitMinHP = 1.0f;
				enemy_list[i].DemoDamageLimitActiveSkillThrough = true;
				enemy_list[i].DemoDamageLimitActiveSkillInstantDeathDamage = true;
			}
			// SP
			enemy_list[0].SetSP( BattleSystemManager.GetTutorial1_1BossSP() );
		}

		private void next_wave_Battle1_1_wave2_SPClear()
		{
			if( s_instance == null || GameParameter.GetInstance().QuestInfo.QuestId != TUTORIAL_1_1_QUEST_ID || BattleSystemManager.GetInstance().wave_no != 1 && TutorialManager.IsComplete( TUTORIAL_1_1_ID ) == true ){
				return;
			}
			BattleCharacter[]           player_list = BattleSystemManager.GetInstance().GetParty( false ).GetCharacters();
			for( int i = 0 ; i < player_list.Length ; i ++ ){
				player_list[i].SetSP( 0.0f );
			}
		}
		
		public void finish_Battle1_1_ExAdv()
		{
			// Completion is sent only while the tutorial quest is running and TUTORIAL_1_1_ID is
			// still reported incomplete.
			if( s_instance == null || TutorialManager.IsComplete( TUTORIAL_1_1_ID ) == true || GameParameter.GetInstance().QuestInfo.QuestId != TUTORIAL_1_1_QUEST_ID ){
				return;
			}
			TutorialManager.SendComplete( TUTORIAL_1_1_ID );
		}

		private void update1_1()
		{
			// Wave 0 is left alone; from wave_no 1 onward, the first player gains no SP until the
			// ADV starts, and may gain SP again once it is playing or finished.
			switch( BattleSystemManager.GetInstance().wave_no ){
			case 0:
				break;
			case 1:
			default:
				if( BattleSystemManager.GetInstance().GetParty( false ) != null ){
					BattleCharacter	player				= BattleSystemManager.GetInstance().GetParty( false ).GetCharacter(0);
					if( player != null ){
						if( s_instance.m_play_adv99000 == false && s_instance.m_adv99000_finish == false ){
							player.DemoNotAddSP = true;
						} else {
							player.DemoNotAddSP = false;
						}
					}
				}
				break;
			}
		}

		// 常に呼ばれます
		private void OnDestroy()
		{
			s_instance = null;
		}

		// Nextボタンを押下した場合に呼ばれます
		private void onClickNext()
		{
			// Removing the listener keeps this handler from running on later presses of the
			// next-wave button.
			TutorialManager.Destroy( m_tutorial_mgr );
			m_tutorial_mgr = null;
			m_next_button.onClick.RemoveListener( onClickNext );
			m_next_button = null;
		}

		// ActiveSkillボタンを押下した場合に呼ばれます
		private void onClickActiveSkill()
		{
			TutorialManager.Destroy( m_tutorial_mgr );
			m_tutorial_mgr = null;
			m_active_skill_button.onClick.RemoveListener( onClickActiveSkill );
			m_active_skill_button = null;
		}

		private static void start_Battle1_1_ExAdv()
		{
			// Both act flags are reset after PlayADV, so only ExAdvAct1 and ExAdvAct2 calls made
			// after this point count in Update.
			BattleSystemManager.GetInstance().PlayADV( "199000", "S", BattleSystemManager.StateID.NONE, 0.0f, true );
			s_instance.m_play_adv99000 = true;
			s_instance.m_ex_adv_act_1 = false;
			s_instance.m_ex_adv_act_2 = false;
		}

		/// <summary>
		/// Players get a fixed 1 for attack, defence and base stats, no pierce or critical chance,
		/// and an action speed change of -1. Enemies get five times their original values, so an
		/// original atk_physics of 40 becomes 200. Scaling from the original values keeps the
		/// per-frame repeat from compounding.
		/// </summary>
		private void setCharacterParamEx()
		{
			BattleCharacter[] chara_list;
			BattleCharaParam	param;
			chara_list = BattleSystemManager.GetInstance().GetParty( false ).GetLiveCharacters();
			for( int i = 0 ; i < chara_list.Length ; i ++ ){
				param = chara_list[i].GetBattleCharaParam();
				param.atk_physics = 1.0f;
				param.atk_pk = 1.0f;
				param.def_physics = 1.0f;
				param.def_pk = 1.0f;
				param.def_physics_through = 0.0f;
				param.def_pk_through = 0.0f;
				param.atk_physics_critical_per = 0.0f;
				param.atk_pk_critical_per = 0.0f;
				param.base_power = 1.0f;
				param.base_psy = 1.0f;
				param.base_speed = 1.0f;
				chara_list[i].UpdateBattleAtkDefParam();
				chara_list[i].ChangeActSpeedPower = -1.0f;
			}

			chara_list = BattleSystemManager.GetInstance().GetParty( true ).GetLiveCharacters();
			for( int i = 0 ; i < chara_list.Length ; i ++ ){
				param = chara_list[i].GetBattleCharaParam();
				BattleCharaParam	original_param = chara_list[i].GetOriginalBattleCharaParam();
				param.atk_physics = original_param.atk_physics * 5.0f;
				param.atk_pk = original_param.atk_pk * 5.0f;
				param.def_physics = original_param.def_physics * 5.0f;
				param.def_pk = original_param.def_pk * 5.0f;
				param.base_power = original_param.base_power * 5.0f;
				param.base_psy = original_param.base_psy * 5.0f;
				param.base_speed = original_param.base_speed * 5.0f;
				chara_list[i].UpdateBattleAtkDefParam();
			}
		}
	}
}
