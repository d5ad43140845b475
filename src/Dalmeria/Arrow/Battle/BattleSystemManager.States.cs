/*
 * Runs one battle scene from Unity's callbacks: Awake consumes the static scene settings and fills
 * the state table, and Start enters LOAD. After that, each Update ticks the story scene loop and
 * then the current state's update, unless the battle is paused. setState always runs the old
 * state's Exit, resets m_state_timer and then runs the new state's Enter. The battle/start data in
 * m_start_data feeds the parties for each wave or match. The death and damage tables, indexed by
 * wave and by PlayerNo, fill up during play, feed the end request built in sendBattleEnd, and then
 * feed the result screens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// The battle manager's own life: setup from the battle/start data, the state machine
	/// (LOAD → GAME ⇄ NEXT_WAVE → END → RESULT), the wave end and win/lose rules, battle/end and the result screen.
	/// </summary>
	public partial class BattleSystemManager : MonoBehaviour
	{
		// 状態
		public enum StateID
		{
			NONE,
			LOAD,					// パーティー作成・ロード待ち
			GAME,					// 戦闘中
			FINISH_BLOW,			// 止めの一撃（最後の敵が倒れる演出中）
			NEXT_WAVE,				// 次のウェーブへ（暗転あり）
			NEXT_WAVE_SEAMLESS,		// 次のウェーブへ（継ぎ目なし）
			END,					// 勝敗決定後の演出待ち
			RESULT,					// battle/end 送信と結果画面
		}

		// BGMの種類
		public enum BGM_TYPE
		{
			NORMAL,
			BOSS,
			OP_TUTORIAL,
		}

		/// <summary>
		/// One state of the manager: what it does on entry, each frame and on leaving.
		/// </summary>
		public class StateObj
		{
			public Action	Enter;
			public Action	Update;
			public Action	Exit;

			public StateObj( Action enter, Action update, Action exit )
			{
				Enter = enter;
				Update = update;
				Exit = exit;
			}
		}

		/// <summary>
		/// Story scenes played during the battle: waits start_delay, plays the scene on the manager's
		/// adventure manager with the battle paused until the scene's EndEvent, then goes to next_state_id
		/// (NONE: stays in the state it was in).
		/// </summary>
		public class AdventurePartLoop
		{
			/// <summary>
			/// The manager whose pause flag, adventure manager and state this loop drives.
			/// </summary>
			private BattleSystemManager	m_manager;
			private bool				m_playing		= false;
			private bool				m_started		= false;
			private bool				m_ended			= false;
			/// <summary>
			/// Makes sure the EndEvent listener is added only once per loop object, so calling
			/// AdvStart again doesn't stack listeners.
			/// </summary>
			private bool				m_listening		= false;
			private float				m_delay			= 0.0f;
			private string				m_demo_id;
			private string				m_sub_demo_id;
			private StateID				m_next_state_id	= StateID.NONE;
			private bool				m_end_hud_disp	= true;

			public AdventurePartLoop( BattleSystemManager manager )
			{
				m_manager = manager;
			}

			/// <summary>
			/// Only arms the loop; the delay countdown and the playback happen in Update, which the
			/// manager calls every frame, even while paused.
			/// </summary>
			public void AdvStart( string demo_id, string sub_demo_id, StateID next_state_id, float start_delay, bool is_on_end_hud_disp )
			{
				m_demo_id = demo_id;
				m_sub_demo_id = sub_demo_id;
				m_next_state_id = next_state_id;
				m_delay = start_delay;
				m_end_hud_disp = is_on_end_hud_disp;
				m_playing = true;
				m_started = false;
				m_ended = false;
			}

			public bool IsAdvPlaying()
			{
				return m_playing;
			}

			public void Update()
			{
				if( !m_playing ) {
					return;
				}
				if( !m_started ) {
					// The delay counts down by frame time; a delay of 0 starts the scene on the
					// first Update.
					m_delay -= Time.deltaTime;
					if( m_delay > 0.0f ) {
						return;
					}
					m_started = true;
					// Pauses the manager's state updates; the manager ticks this loop before its
					// pause check, so the loop keeps running.
					m_manager.SetADVPause( true );
					if( BattleHud.GetInstance() != null ) {
						BattleHud.GetInstance().SetLayoutDispWaveOnly();
					}
					AdventureManager adv = m_manager.adventure_manager;
					// With no adventure manager the scene counts as ended at once, and the next
					// Update unpauses the battle.
					if( adv == null ) {
						m_ended = true;
						return;
					}
					if( !m_listening ) {
						adv.EndEvent.AddListener( () => m_ended = true );
						m_listening = true;
					}
					// Returns after starting, and then waits for EndEvent to set m_ended.
					adv.StartPlay( m_demo_id, m_sub_demo_id );
					return;
				}
				if( !m_ended ) {
					return;
				}
				m_playing = false;
				m_manager.SetADVPause( false );
				if( m_end_hud_disp && BattleHud.GetInstance() != null ) {
					BattleHud.GetInstance().SetLayoutDispOn();
				}
				// NONE keeps the current state, so the battle goes on where it stopped.
				if( m_next_state_id != StateID.NONE ) {
					m_manager.setState( m_next_state_id );
				}
			}
		}

		// 止めの一撃の演出時間
		private const float FINISH_BLOW_TIME = 1.0f;

		// ステージ設定を待つ時間（秒）
		private const float STAGE_SETTING_WAIT_TIME = 1.0f;

		// オープニングチュートリアルの戦闘データ（battle/start の返答の形）
		private const string OPENING_TUTORIAL_DATA = "Battle/OpeningTutorial";

		/// <summary>
		/// Reset to 0 by setState; only the states that need a timer add frame time to it.
		/// </summary>
		private float	m_state_timer	= 0.0f;
		private bool	m_stage_setup_started	= false;
		private bool	m_wait_next_button		= false;
		/// <summary>
		/// Makes enterResult send the end request at most once.
		/// </summary>
		private bool	m_battle_end_sent	= false;
		/// <summary>
		/// Makes the second wave's end scene play only once, even though the FINISHED branch runs
		/// every frame.
		/// </summary>
		private bool	m_second_wave_end_adv	= false;
		private float	m_boss_start_timer	= 0.0f;
		private ApiArrowBattleStartReceive.JSONData	m_start_data	= null;
		// 次に読む Battle シーンの種類（NORMAL: シーンの設定のまま）
		private static SystemType	s_system_type	= SystemType.NORMAL;

		/// <summary>
		/// The kind of the next battle scene that the scene itself does not tell (raid, dig, challenge quest, crusade
		/// in the Battle scene).
		/// </summary>
		public static void SetSystemType( SystemType type )
		{
			s_system_type = type;
		}

		private void Awake()
		{
			s_instance = this;
			// The replay flag is taken from the static and then cleared, the same way as the
			// system type.
			m_replay = s_replay;
			s_replay = false;
			if( s_system_type != SystemType.NORMAL ) {
				system_type = s_system_type;
			}
			s_system_type = SystemType.NORMAL;
			if( system_setting == null ) {
				system_setting = GetComponent<BattleSystemSetting>() ?? gameObject.AddComponent<BattleSystemSetting>();
			}
			if( param_setting == null ) {
				param_setting = GetComponent<BattleParamSetting>() ?? gameObject.AddComponent<BattleParamSetting>();
			}
			// Replaces null entries so that later code can read every attack effect setting.
			for( int i = 0; i < param_setting.attack_effect_setting.Length; i++ ) {
				if( param_setting.attack_effect_setting[i] == null ) {
					param_setting.attack_effect_setting[i] = new BattleParamSetting.AttackEffectSetting();
				}
			}
			BattleObjectManager.CreateManager( gameObject );
			if( GetComponent<BattleColliderManager>() == null ) {
				gameObject.AddComponent<BattleColliderManager>();
			}
			m_adventure_loop = new AdventurePartLoop( this );
			m_state_obj_dic = new Dictionary<StateID, StateObj>();
			// NEXT_WAVE and NEXT_WAVE_SEAMLESS share handlers, and RESULT has only an Enter,
			// because the coroutine it starts does the rest.
			m_state_obj_dic[StateID.NONE] = new StateObj( null, null, null );
			m_state_obj_dic[StateID.LOAD] = new StateObj( enterLoad, updateLoad, null );
			m_state_obj_dic[StateID.GAME] = new StateObj( null, updateGame, null );
			m_state_obj_dic[StateID.FINISH_BLOW] = new StateObj( enterFinishBlow, updateFinishBlow, null );
			m_state_obj_dic[StateID.NEXT_WAVE] = new StateObj( enterNextWave, updateNextWave, null );
			m_state_obj_dic[StateID.NEXT_WAVE_SEAMLESS] = new StateObj( enterNextWave, updateNextWave, null );
			m_state_obj_dic[StateID.END] = new StateObj( enterEnd, updateEnd, null );
			m_state_obj_dic[StateID.RESULT] = new StateObj( enterResult, null, null );
			// Starting from NONE, whose handlers are all null, lets the first setState run without
			// an Exit.
			m_cur_state_id = StateID.NONE;
			m_cur_state_obj = m_state_obj_dic[StateID.NONE];
		}

		private void Start()
		{
			// LOAD is entered in Start rather than Awake, so that the other components' Awake
			// methods have already run.
			setState( StateID.LOAD );
		}

		private void OnDestroy()
		{
			// Clears the shared instance only if it is still this one, so a newer manager that has
			// already registered keeps it.
			if( s_instance == this ) {
				s_instance = null;
			}
			BattleTutorialManager.DestroyBattleTutorialManager();
			BattleObjectManager.DestroyManager();
		}

		private void Update()
		{
			m_adventure_loop.Update();
			// The flag set by playWaveStartAdv is cleared once the scene loop stops playing.
			if( m_wave_start_adv && !m_adventure_loop.IsAdvPlaying() ) {
				m_wave_start_adv = false;
			}
			// The story loop above still runs while paused, which is how a scene can end and lift
			// its own pause.
			if( IsMenuPause() || IsADVPause() ) {
				return;
			}
			if( m_cur_state_obj != null && m_cur_state_obj.Update != null ) {
				m_cur_state_obj.Update();
			}
		}

		private void LateUpdate()
		{
			if( BattleColliderManager.GetInstance() != null ) {
				// Colliders run after every Update of the frame, so they see the positions from
				// this frame.
				BattleColliderManager.GetInstance().Execute();
			}
		}

		// 状態の変更
		private void setState( StateID state_id )
		{
			if( m_cur_state_obj != null && m_cur_state_obj.Exit != null ) {
				m_cur_state_obj.Exit();
			}
			// The order is the old state's Exit, then the switch, then the timer reset, then the
			// new state's Enter.
			m_prev_state_id = m_cur_state_id;
			m_cur_state_id = state_id;
			m_cur_state_obj = m_state_obj_dic[state_id];
			m_state_timer = 0.0f;
			if( m_cur_state_obj.Enter != null ) {
				m_cur_state_obj.Enter();
			}
		}

		public StateID CurrentStateID
		{
			get { return m_cur_state_id; }
		}

		#region Load
		/// <summary>
		/// Reads the battle/start data (quest, waves, units, seed) and makes both parties of wave 0.
		/// </summary>
		private void enterLoad()
		{
			GameParameter param = GameParameter.GetInstance();
			// The opening tutorial reads its start data from a bundled text asset; missing start
			// data becomes an empty object, so every list below defaults to empty.
			m_start_data = IsOpeningTutorial() ? ApiArrowBattleStartReceive.ParseStringOne( ( (TextAsset)Resources.Load( OPENING_TUTORIAL_DATA ) ).text )
				: ( param.QuestInfo.BattleStartData ?? new ApiArrowBattleStartReceive.JSONData() );
			m_quest_id = param.QuestInfo.QuestId;
			m_stage_id = m_quest_id.ToString();
			// クエストは種別ごとの前回のオート設定で始める
			if( system_type == SystemType.ARCADE ) {
				// Only ARCADE reads the saved auto mode, keyed by the quest's stage id type.
				m_auto_mode = Dalmeria.Arrow.Utility.Miscellaneous.SaveData.GetInstance().GetBattleAutoModeDefault( GameParameter.GetStageIdType( m_quest_id ) );
			}
			// The seed is set before any party is created and is also sent with PvP ends.
			m_random_seed = readRandomSeed();
			SetRandomSeed( m_random_seed );

			// 戦闘BGM（通常、ボス、オープニングチュートリアル）
			m_bgm_normal_clip_name = "BGM_BATTLE_NORMAL";
			m_bgm_boss_clip_name = "BGM_BATTLE_BOSS";
			m_bgm_op_tutorial_clip_name = "BGM_BATTLE_OP_TUTORIAL";
			foreach( string clip_name in new[]{ m_bgm_normal_clip_name, m_bgm_boss_clip_name, m_bgm_op_tutorial_clip_name } ) {
				Utility.Audio.AudioManager.LoadClipBGM( clip_name );
			}

			List<ApiArrowBattleStartReceive.JSONDataWaves> waves = m_start_data.waves ?? new List<ApiArrowBattleStartReceive.JSONDataWaves>();
			// Without stage parameters, one wave entry is made per start data wave (at least 1, or
			// the match count in a grand arena); start data with three waves whose last has boss
			// set gives NORMAL, NORMAL, BOSS.
			if( stage_param == null || stage_param.wave_param_list == null || stage_param.wave_param_list.Length == 0 ) {
				stage_param = new BattleStageParam();
				stage_param.wave_param_list = new BattleStageParam.WaveParam[isGrandArena() ? GRAND_ARENA_MATCH_NUM : Mathf.Max( 1, waves.Count )];
				for( int i = 0; i < stage_param.wave_param_list.Length; i++ ) {
					stage_param.wave_param_list[i] = new BattleStageParam.WaveParam();
					stage_param.wave_param_list[i].wave_type = ( i < waves.Count && waves[i].boss != 0 ) ? BattleStageParam.WaveType.BOSS : BattleStageParam.WaveType.NORMAL;
				}
			}

			List<ApiArrowBattleStartReceive.JSONDataBattleUnits> units = m_start_data.battleUnits ?? new List<ApiArrowBattleStartReceive.JSONDataBattleUnits>();
			m_player_unit_id_list_tbl = new int[][]{ units.Select( x => x.id ).ToArray() };
			m_enemy_unit_id_list_tbl = new int[waves.Count][];
			for( int i = 0; i < waves.Count; i++ ) {
				m_enemy_unit_id_list_tbl[i] = ( waves[i].enemies ?? new List<ApiArrowBattleStartReceive.JSONDataWavesEnemies>() ).Select( x => x.id ).ToArray();
			}
			// One row per wave or match; a death time of -1 means alive, and deathTiming passes -1
			// on as it is.
			int wave_num = isGrandArena() ? GRAND_ARENA_MATCH_NUM : Mathf.Max( 1, StageWaveMax );
			m_player_death_timing = new float[wave_num][];
			m_enemy_death_timing = new float[wave_num][];
			m_player_give_damage = new float[wave_num][];
			m_enemy_give_damage = new float[wave_num][];
			for( int i = 0; i < wave_num; i++ ) {
				m_player_death_timing[i] = Enumerable.Repeat( -1.0f, PLAYER_MAX ).ToArray();
				m_enemy_death_timing[i] = Enumerable.Repeat( -1.0f, PLAYER_MAX ).ToArray();
				m_player_give_damage[i] = new float[PLAYER_MAX];
				m_enemy_give_damage[i] = new float[PLAYER_MAX];
			}
			// A replay loads its recorded death times over the -1 defaults before the battle
			// starts.
			if( m_replay ) {
				setReplayDeathTiming();
			}

			wave_no = 0;
			wave_time = StageSetTime;
			stage_timer = wave_time;
			m_wave_finished = WaveFinished.NONE;

			m_win_count = 0;
			m_lose_count = 0;
			// The player party is made first; createEnemyParty then links the two parties as each
			// other's opponent.
			createPlayerParty( 0 );
			createEnemyParty( 0 );

			// クエスト1-1の戦闘チュートリアル（未完了なら）
			BattleTutorialManager.CreateBattleTutorialManager( gameObject );

			// ステージ背景（設定バンドルにこのクエストのデータがあれば）
			if( stage_manager == null ) {
				stage_manager = BattleStageManager.CreateStageManager( gameObject );
			}
			BattleStageManager.LoadStartStageSetting();
			// Reset so that updateLoad starts the background setup once the stage settings have
			// loaded.
			m_stage_setup_started = false;
		}

		/// <summary>
		/// The player's party: the battle/start units, or in a grand arena the team of the match.
		/// </summary>
		private void createPlayerParty( int match )
		{
			// The old party's character game objects are destroyed before the new party replaces
			// them, which matters for each new grand arena match.
			destroyParty( m_party );
			BattleCharacter[] players;
			if( isGrandArena() ) {
				List<ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnitsTeamsUnits> units = grandArenaTeam( m_start_data.grandArenaBattleUnits, match );
				// At most PLAYER_MAX units are taken; the index i becomes PlayerNo, which the
				// damage and death tables use.
				players = new BattleCharacter[Mathf.Min( units.Count, PLAYER_MAX )];
				for( int i = 0; i < players.Length; i++ ) {
					ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnitsTeamsUnits u = units[i];
					// The skill lists go in the order attack, active, then the three passives, or
					// null when the unit has no skill params.
					List<int>[] skills = ( u.skillParams != null ) ? new[]{ u.skillParams.attack, u.skillParams.active, u.skillParams.passive0001, u.skillParams.passive0002, u.skillParams.passive0003 } : null;
					players[i] = BattleCharacter.CreateBattleCharacter( u.id, u.evolveLv, u.promoteLv, u.level, u.grownParams, u.hitPointRate, u.skillPoint, i, false, skills );
				}
			} else {
				List<ApiArrowBattleStartReceive.JSONDataBattleUnits> units = m_start_data.battleUnits ?? new List<ApiArrowBattleStartReceive.JSONDataBattleUnits>();
				players = new BattleCharacter[Mathf.Min( units.Count, PLAYER_MAX )];
				for( int i = 0; i < players.Length; i++ ) {
					ApiArrowBattleStartReceive.JSONDataBattleUnits u = units[i];
					List<int>[] skills = ( u.skillParams != null ) ? new[]{ u.skillParams.attack, u.skillParams.active, u.skillParams.passive0001, u.skillParams.passive0002, u.skillParams.passive0003 } : null;
					players[i] = BattleCharacter.CreateBattleCharacter( u.id, u.evolveLv, u.promoteLv, u.level, u.grownParams, u.hitPointRate, u.skillPoint, i, false, skills );
				}
			}
			m_party = new BattleParty( players, false );
			m_party.SetAutoMode( m_auto_mode );
			// On the first load the enemy party doesn't exist yet, so the link is left for
			// createEnemyParty.
			if( m_enemy_party != null ) {
				m_enemy_party.VSParty = m_party;
				m_party.VSParty = m_enemy_party;
			}
			if( BattleHud.GetInstance() != null ) {
				BattleHud.GetInstance().IconUseNum = players.Length;
				if( BattleHud.GetInstance().chara_state != null ) {
					BattleHud.GetInstance().chara_state.SetBattleCharacters( players );
				}
			}
		}

		private static void destroyParty( BattleParty party )
		{
			if( party == null ) {
				return;
			}
			// Null characters are skipped.
			foreach( BattleCharacter chara in party.GetCharacters() ) {
				if( chara != null ) {
					Destroy( chara.gameObject );
				}
			}
		}

		// グランドアリーナの指定試合のチーム（先鋒、中堅、大将）
		private static List<ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnitsTeamsUnits> grandArenaTeam( List<ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnits> units, int match )
		{
			// Only the first entry's teams are read; a match index past the teams, or any missing
			// list, gives an empty team.
			if( units == null || units.Count == 0 || units[0].teams == null || match >= units[0].teams.Count || units[0].teams[match].units == null ) {
				return new List<ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnitsTeamsUnits>();
			}
			return units[0].teams[match].units;
		}

		private static List<ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvpTeamsUnits> grandArenaRivalTeam( List<ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvp> waves, int match )
		{
			if( waves == null || waves.Count == 0 || waves[0].teams == null || match >= waves[0].teams.Count || waves[0].teams[match].units == null ) {
				return new List<ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvpTeamsUnits>();
			}
			return waves[0].teams[match].units;
		}

		private bool isGrandArena()
		{
			return system_type == SystemType.GRAND_ARENA;
		}

		// 指定ウェーブの敵パーティーを作る
		private void createEnemyParty( int wave )
		{
			destroyParty( m_enemy_party );
			BattleCharacter[] charas;
			if( isGrandArena() ) {
				// In a grand arena the wave number selects the rival team of that match.
				List<ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvpTeamsUnits> rivals = grandArenaRivalTeam( m_start_data.grandArenaWavesPvp, wave );
				charas = new BattleCharacter[Mathf.Min( rivals.Count, PLAYER_MAX )];
				for( int i = 0; i < charas.Length; i++ ) {
					ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvpTeamsUnits r = rivals[i];
					List<int>[] skills = ( r.skillParams != null ) ? new[]{ r.skillParams.attack, r.skillParams.active, r.skillParams.passive0001, r.skillParams.passive0002, r.skillParams.passive0003 } : null;
					charas[i] = BattleCharacter.CreateBattleCharacter( r.id, r.evolveLv, r.promoteLv, r.level, r.grownParams, r.hitPointRate, r.skillPoint, i, true, skills );
				}
			} else if( isPvp() ) {
				// 対人戦：相手のチーム
				List<ApiArrowBattleStartReceive.JSONDataWavesPvp> rivals = m_start_data.wavesPvp ?? new List<ApiArrowBattleStartReceive.JSONDataWavesPvp>();
				charas = new BattleCharacter[Mathf.Min( rivals.Count, PLAYER_MAX )];
				for( int i = 0; i < charas.Length; i++ ) {
					ApiArrowBattleStartReceive.JSONDataWavesPvp r = rivals[i];
					List<int>[] skills = ( r.skillParams != null ) ? new[]{ r.skillParams.attack, r.skillParams.active, r.skillParams.passive0001, r.skillParams.passive0002, r.skillParams.passive0003 } : null;
					charas[i] = BattleCharacter.CreateBattleCharacter( r.id, r.evolveLv, r.promoteLv, r.level, r.grownParams, r.hitPointRate, r.skillPoint, i, true, skills );
				}
			} else {
				// A wave past the start data's waves gives an enemy party with no members.
				List<ApiArrowBattleStartReceive.JSONDataWavesEnemies> enemies = ( m_start_data.waves != null && wave < m_start_data.waves.Count && m_start_data.waves[wave].enemies != null )
					? m_start_data.waves[wave].enemies : new List<ApiArrowBattleStartReceive.JSONDataWavesEnemies>();
				charas = new BattleCharacter[Mathf.Min( enemies.Count, PLAYER_MAX )];
				for( int i = 0; i < charas.Length; i++ ) {
					ApiArrowBattleStartReceive.JSONDataWavesEnemies e = enemies[i];
					List<int>[] skills = ( e.skillParams != null ) ? new[]{ e.skillParams.attack, e.skillParams.active, e.skillParams.passive0001, e.skillParams.passive0002, e.skillParams.passive0003 } : null;
					charas[i] = BattleCharacter.CreateBattleCharacter( e.id, e.evolveLv, e.promoteLv, e.level, e.grownParams, e.hitPointRate, e.skillPoint, i, true, skills );
				}
			}
			m_enemy_party = new BattleParty( charas, true );
			m_enemy_party.VSParty = m_party;
			m_party.VSParty = m_enemy_party;
		}

		// 対人戦（アリーナ・チャット対戦）か：相手は wavesPvp、結果は arena/end・chat/battleEnd
		private bool isPvp()
		{
			return system_type == SystemType.ARENA || system_type == SystemType.MOCK;
		}

		/// <summary>
		/// Records damage a character dealt, by side, wave and party member (sent with a PvP battle's end).
		/// </summary>
		public void AddGiveDamage( BattleCharacter attacker, float damage )
		{
			// The side is chosen by the attacker's IsEnemy.
			float[][] tbl = attacker.IsEnemy() ? m_enemy_give_damage : m_player_give_damage;
			if( tbl == null || attacker.PlayerNo >= PLAYER_MAX ) {
				return;
			}
			// The wave index is clamped to the last row: with 3 rows and wave_no 4, damage goes to
			// row 2.
			tbl[Mathf.Min( wave_no, tbl.Length - 1 )][attacker.PlayerNo] += damage;
		}

		private void updateLoad()
		{
			m_state_timer += Time.deltaTime;
			// Starts the background setup once the settings have loaded and this stage has a JSON;
			// it is tried every frame until then.
			if( !m_stage_setup_started && BattleStageManager.IsStageSettingLoaded() ) {
				TextAsset stage_json = BattleStageManager.GetStageJson( m_stage_id );
				if( stage_json != null ) {
					stage_manager.StartDataSetup( stage_json );
					m_stage_setup_started = true;
				}
			}
			// Both parties must finish loading before anything else is checked.
			if( !m_party.IsLoaded() || !m_enemy_party.IsLoaded() ) {
				return;
			}
			// 背景のデータ待ち（設定が来ないときは背景なしで始める）
			if( m_stage_setup_started && !stage_manager.IsLoaded() ) {
				return;
			}
			// With no background setup, the start is held until STAGE_SETTING_WAIT_TIME: settings
			// that load at 0.4 s with a stage JSON wait for the stage, and settings that never
			// load start the battle without a background at 1.0 s.
			if( !m_stage_setup_started && m_state_timer < STAGE_SETTING_WAIT_TIME ) {
				return;
			}
			// オープニングチュートリアルは導入（TutorialOpening）が終わってから
			if( IsOpeningTutorial() && !m_opening_tutorial_battle_start ) {
				return;
			}
			if( m_stage_setup_started && !stage_manager.IsStageStarted() ) {
				stage_manager.StageStart( IsBoss() ? BattleStageManager.StageType.BOSS : BattleStageManager.StageType.NORMAL );
			}
			// The boss entrance plays before the GAME state, except in the opening tutorial; LOAD
			// is left only once updateBossStartIn returns false.
			if( IsBoss() && !IsOpeningTutorial() && updateBossStartIn() ) {
				return;
			}
			m_setup_load_finished = true;
			PlayBGM( IsOpeningTutorial() ? BGM_TYPE.OP_TUTORIAL : ( IsBoss() ? BGM_TYPE.BOSS : BGM_TYPE.NORMAL ) );
			setState( StateID.GAME );
			BattleTutorialManager.StartSetup();
			// The stage start scene is queued after GAME is entered, and it pauses the battle
			// through the loop.
			playWaveStartAdv( AdventureSituation.TimingType.STAGE_START );
		}
		#endregion

		#region Game
		/// <summary>
		/// The wave runs: the timer counts down (a draw at 0 is a loss), an enemy side wiped out ends the wave
		/// (the last wave: win), the player side wiped out is a loss. In auto mode each player character uses
		/// its active skill when it can, no more often than AutoModeActiveSkillInt.
		/// </summary>
		private void updateGame()
		{
			// The wave timer stops while an active act is playing, and it is clamped at 0 so that
			// JudgeWave sees the time as up.
			if( m_timer_enable && !IsActiveAct() ) {
				stage_timer -= Time.deltaTime;
				if( stage_timer < 0.0f ) {
					stage_timer = 0.0f;
				}
			}
			if( m_auto_mode_active_skill_int_timer > 0.0f ) {
				m_auto_mode_active_skill_int_timer -= Time.deltaTime;
			}
			if( m_auto_mode_active_skill_int_timer_enemy > 0.0f ) {
				m_auto_mode_active_skill_int_timer_enemy -= Time.deltaTime;
			}
			endCounterChance();
			// In auto mode, at most one player character per frame switches to its active skill:
			// the first one able to.
			if( m_auto_mode && m_auto_mode_active_skill_int_timer <= 0.0f ) {
				foreach( BattleCharacter chara in m_party.GetLiveCharacters() ) {
					if( chara.IsChangeSequenceActiveSkill() ) {
						chara.ChangeSequenceActiveSkill();
						break;
					}
				}
			}
			// The enemy side always picks its active skills this way, with no auto switch.
			if( m_auto_mode_active_skill_int_timer_enemy <= 0.0f ) {
				foreach( BattleCharacter chara in m_enemy_party.GetLiveCharacters() ) {
					if( chara.IsChangeSequenceActiveSkill() ) {
						chara.ChangeSequenceActiveSkill();
						break;
					}
				}
			}

			// A grand arena counts every match as a last wave, so wiping out the rivals is a WIN
			// for that match.
			WaveFinished result = JudgeWave( m_party.IsWipeOut(), m_enemy_party.IsWipeOut(), stage_timer, IsLastWave() || isGrandArena() );
			if( isGrandArena() && result != WaveFinished.NONE ) {
				endGrandArenaMatch( result == WaveFinished.WIN );
				return;
			}
			switch( result ) {
			case WaveFinished.LOSE:
				m_wave_finished = WaveFinished.LOSE;
				setState( StateID.END );
				break;
			case WaveFinished.WIN:
				m_finish_blow = BattleTutorialManager.Is_Battle1_1_wave2_FinishBlow();
				setState( StateID.FINISH_BLOW );
				break;
			case WaveFinished.FINISHED:
				// 第二波の終わりのシナリオ（読み終えてから次へ）
				if( wave_no == 1 && !m_second_wave_end_adv ) {
					m_second_wave_end_adv = true;
					playWaveStartAdv( AdventureSituation.TimingType.SECOND_WAVE_END, system_setting.adv_b_and_d_start_delay_sec );
				}
				// Holds the next wave while a scene plays; this branch runs again on each frame of
				// the GAME state.
				if( IsAdvPlaying() ) {
					break;
				}
				// 自動なら次のウェーブへ、手動なら次へボタンを待つ
				if( m_auto_mode ) {
					SetNextWave();
				} else if( !m_wait_next_button ) {
					m_wait_next_button = true;
					if( BattleHud.GetInstance() != null ) {
						BattleHud.GetInstance().SetNextButton( true );
					}
					BattleTutorialManager.Start_Battle1_1_NextWaveButton();
				}
				break;
			}
		}

		/// <summary>
		/// The quest's story scene of this timing, when it has one still to be seen: played with the battle
		/// paused (characters hold their active skills while it plays).
		/// </summary>
		private void playWaveStartAdv( AdventureSituation.TimingType timing, float start_delay = 0.0f )
		{
			// Does nothing when there is no adventure manager or when this stage's scene for the
			// timing needs no play.
			if( adventure_manager == null || !adventure_manager.IsNeedPlay( m_stage_id, timing ) ) {
				return;
			}
			m_wave_start_adv = true;
			// With NONE as the next state the battle stays in its current state after the scene,
			// and the HUD is shown again at the end.
			PlayADV( m_stage_id, AdventureSituation.ToString( new AdventureSituation( timing, false ) ), StateID.NONE, start_delay, true );
		}

		/// <summary>
		/// The boss's entrance at the start of a boss wave: the camera's boss start, the boss walks in from
		/// behind its place and its name banner shows; true while it lasts (at least WaveMoveBalloonBossStartWaitTime).
		/// </summary>
		private bool updateBossStartIn()
		{
			BattleCharacter boss = m_enemy_party.GetCharacter( 0 );
			// With no boss in slot 0 there is no entrance.
			if( boss == null ) {
				return false;
			}
			// The setup runs on the first call of each entrance; the flag is cleared at the end,
			// so the next boss wave plays its entrance again.
			if( !m_boss_start_wait ) {
				m_boss_start_wait = true;
				m_boss_start_timer = 0.0f;
				if( m_start_in_name == null ) {
					m_start_in_name = BattleBossStartInName.Create( BattleHud.GetInstance().HudRootCanvas, new BattleBossStartInName.SetupData() );
				}
				battle_camera.SetCameraMode( BattleCamera.CAMERA_MODE.BOSS_START );
				// The boss starts BossStageStartInBasePosZ forward of its place and walks back to
				// it.
				boss.SetStartPosition( boss.GetPosition() + Vector3.forward * BossStageStartInBasePosZ, boss.GetPosition() );
				boss.ChangeSequenceStartIn();
				StartBossStartInName();
			}
			m_boss_start_timer += Time.deltaTime;
			// Both the minimum time and the walk must be done: with a wait of 2 s and a walk that
			// ends at 1.5 s, this returns true until 2 s.
			if( m_boss_start_timer < WaveMoveBalloonBossStartWaitTime || boss.IsStartIn() ) {
				return true;
			}
			battle_camera.SetCameraMode( BattleCamera.CAMERA_MODE.BOSS_BATTLE );
			m_boss_start_wait = false;
			return false;
		}

		/// <summary>
		/// A counter chance over (its acts ended): after a boss counter chance won, the player characters with a
		/// full gauge get the counter active skill; the counter chance is let go so the next can come.
		/// </summary>
		private void endCounterChance()
		{
			if( IsCounterChanceBossAct() && IsCounterChanceBossEnd() && !IsActiveAct( true ) ) {
				if( IsCounterChanceAttackSuccess() ) {
					foreach( BattleCharacter chara in m_party.GetLiveCharacters() ) {
						// Only living characters whose SP has reached SP_MAX get the counter
						// skill.
						if( chara.GetSP() >= BattleCharaParam.SP_MAX ) {
							chara.SetAvailableCounterChanceActiveSkill();
						}
					}
				}
				m_battle_counter_chance_boss.DeleteCounterChance();
				m_battle_counter_chance_boss = null;
			}
			if( IsCounterChancePlayerAct() && IsCounterChanceCutinEnd() && !IsActiveAct( false ) ) {
				m_battle_counter_chance_player.DeleteCounterChance();
				m_battle_counter_chance_player = null;
			}
		}

		/// <summary>
		/// A grand arena match ended: it is recorded (1 won, -1 lost); two wins or two losses, or the third
		/// match, end the battle, else the next match starts with both sides' next teams.
		/// </summary>
		private void endGrandArenaMatch( bool win )
		{
			// Indexed by the match number held in wave_no.
			m_wave_victory_or_defeat_list[wave_no] = win ? 1 : -1;
			if( win ) {
				m_win_count++;
			} else {
				m_lose_count++;
			}
			// リプレイは選んだ一試合だけ（GRANDARENA_REPLAY_WAVE_NUM）
			if( IsGrandArenaDecided( m_win_count, m_lose_count, wave_no ) || m_replay ) {
				// The counts can't tie here: the decision comes at two of a kind, after the last
				// match, or after one replayed match; 2 wins to 1 gives WIN.
				m_wave_finished = ( m_win_count > m_lose_count ) ? WaveFinished.WIN : WaveFinished.LOSE;
				setState( StateID.END );
			} else {
				setState( StateID.NEXT_WAVE );
			}
		}

		/// <summary>
		/// Whether a grand arena is decided after match match_no (0-based): two wins, two losses, or all matches played.
		/// </summary>
		public static bool IsGrandArenaDecided( int win_count, int lose_count, int match_no )
		{
			// Two wins after match 1 decide it; 1 win and 1 loss after match 1 decide it only if
			// match 1 is the last index.
			return win_count >= 2 || lose_count >= 2 || match_no >= GRAND_ARENA_MATCH_NUM - 1;
		}

		/// <summary>
		/// The rule at the end of a frame of play: the player side wiped out or the time up is LOSE; else the enemy
		/// side wiped out is WIN on the last wave and FINISHED (go on to the next wave) before it; else NONE.
		/// </summary>
		public static WaveFinished JudgeWave( bool player_wipe_out, bool enemy_wipe_out, float rest_time, bool last_wave )
		{
			// The player side is checked first, so when both sides fall in the same frame the
			// result is LOSE; a rest time of exactly 0 is also a loss.
			if( player_wipe_out || rest_time <= 0.0f ) {
				return WaveFinished.LOSE;
			}
			if( enemy_wipe_out ) {
				return last_wave ? WaveFinished.WIN : WaveFinished.FINISHED;
			}
			return WaveFinished.NONE;
		}

		private void enterFinishBlow()
		{
			// The screen quake is cleared when the final blow starts.
			QuakeClear();
		}

		private void updateFinishBlow()
		{
			// WIN is set only after FINISH_BLOW_TIME, and enterEnd reads it then.
			m_state_timer += Time.deltaTime;
			if( m_state_timer < FINISH_BLOW_TIME ) {
				return;
			}
			m_wave_finished = WaveFinished.WIN;
			setState( StateID.END );
		}
		#endregion

		#region NextWave
		// 次のウェーブの敵を出す
		private void enterNextWave()
		{
			m_wait_next_button = false;
			// wave_no is raised before the parties are made, so the new parties and the damage
			// rows use the new index.
			wave_no++;
			if( isGrandArena() ) {
				// In a grand arena both sides change teams for each match, while in other modes
				// only the enemies change.
				createPlayerParty( wave_no );
			}
			createEnemyParty( wave_no );
			BattleTutorialManager.NextWaveSetup();
			// Each wave starts with the full wave time again.
			stage_timer = wave_time;
			if( BattleHud.GetInstance() != null ) {
				BattleHud.GetInstance().SetNextButton( false );
			}
		}

		private void updateNextWave()
		{
			// Nothing happens until the new enemy party has loaded.
			if( !m_enemy_party.IsLoaded() ) {
				return;
			}
			// Runs once per boss entrance, because the first updateBossStartIn call sets
			// m_boss_start_wait.
			if( IsBoss() && !m_boss_start_wait ) {
				PlayBGM( BGM_TYPE.BOSS );
				if( m_stage_setup_started ) {
					stage_manager.StageStart( BattleStageManager.StageType.BOSS );
				}
			}
			if( IsBoss() && updateBossStartIn() ) {
				return;
			}
			setState( StateID.GAME );
			BattleTutorialManager.StartSetup();
			// wave_no 2 is the third wave, because waves count from 0.
			if( wave_no == 2 ) {
				playWaveStartAdv( AdventureSituation.TimingType.THIRD_WAVE_START );
			}
		}

		// ウェーブ移動時の回復（生きている者の状態異常を解き、移動の準備）
		private void characterRecoveryMoveWave()
		{
			// Only living player characters have their abnormal states cleared.
			foreach( BattleCharacter chara in m_party.GetLiveCharacters() ) {
				chara.ClearAbnormalState();
			}
		}
		#endregion

		#region End
		// 勝敗の演出
		private void enterEnd()
		{
			bool win = m_wave_finished == WaveFinished.WIN;
			// A grand arena has already written its per-match results in endGrandArenaMatch, so
			// only other modes record here, and only within the list's bounds.
			if( !isGrandArena() && wave_no < m_wave_victory_or_defeat_list.Length ) {
				m_wave_victory_or_defeat_list[wave_no] = win ? 1 : -1;
			}
			// A loss always gives 0 stars.
			m_stage_star = win ? StarOf( m_party.GetCharacters().Length, m_party.LiveCharaNum ) : 0;
			if( win ) {
				BattleTutorialManager.SetFinishBattleTutorialComplete();
				// Clearing the stage also marks the battle tutorial complete and queues the stage
				// cleared scene, which updateEnd waits for.
				playWaveStartAdv( AdventureSituation.TimingType.STAGE_CLEARED, system_setting.adv_b_and_d_start_delay_sec );
			}
			// The living characters on each side take the winning or the losing pose, according to
			// the result.
			foreach( BattleCharacter chara in m_party.GetLiveCharacters() ) {
				if( win ) {
					chara.ChangeSequenceWin( true );
				} else {
					chara.ChangeSequenceLose();
				}
			}
			foreach( BattleCharacter chara in m_enemy_party.GetLiveCharacters() ) {
				if( win ) {
					chara.ChangeSequenceLose();
				} else {
					chara.ChangeSequenceWin( true );
				}
			}
			StopBGM( 0.5f );
		}

		/// <summary>
		/// Stars for a won stage: 3 with nobody down, 2 with one down, else 1.
		/// </summary>
		public static int StarOf( int party_num, int live_num )
		{
			// Counts the fallen party members; a down count of 0 or less, such as 5 of 5 alive,
			// gives 3 stars, and 5 with 4 alive gives 2.
			int down = party_num - live_num;
			if( down <= 0 ) {
				return 3;
			}
			if( down == 1 ) {
				return 2;
			}
			return 1;
		}

		private void updateEnd()
		{
			// クリアのシナリオを読み終えるまで
			if( IsAdvPlaying() ) {
				return;
			}
			m_state_timer += Time.deltaTime;
			float wait = ( m_wave_finished == WaveFinished.WIN ) ? ResultWaitTime : LoseResultWaitTime;
			if( m_state_timer < wait ) {
				return;
			}
			// オープニングチュートリアルは結果を送らず、通過を記録して次へ（ダウンロード後の順と同じく 1-1 の戦闘チュートリアル）
			if( IsOpeningTutorial() ) {
				// The opening tutorial stops the battle, marks the tutorial step and moves to the
				// given battle without entering RESULT.
				SetForceSystemStop();
				Menu.Tutorial.TutorialManager.SendComplete( Menu.Tutorial.TutorialManager.Id.BEGINNERS_BATTLE1_A );
				Menu.Tutorial.TutorialUtility.GotoBattle( 100101 );
				return;
			}
			setState( StateID.RESULT );
		}
		#endregion

		#region Result
		// battle/end を送って結果画面へ
		private void enterResult()
		{
			// Guards against running twice, because this Enter can be reached again only through
			// setState.
			if( m_battle_end_sent ) {
				return;
			}
			m_battle_end_sent = true;
			// A replay changes scene straight away and sends nothing.
			if( m_replay ) {
				// リプレイは何も送らずホームへ（メニューが OpenHomeWindow で元の画面を開く）
				SceneManager.ChangeScene( "Home" );
				return;
			}
			StartCoroutine( sendBattleEnd() );
		}

		private System.Collections.IEnumerator sendBattleEnd()
		{
			bool win = m_wave_finished == WaveFinished.WIN;
			// The totals are stored before the request, so the result can take the difference from
			// the reply.
			keepResultBase();
			if( isGrandArena() ) {
				m_connection = HTTPConnection.Run( "grandArena/end", makeGrandArenaEnd(), new ApiArrowGrandArenaEndReceive.JSONData() );
			} else if( system_type == SystemType.ARENA ) {
				m_connection = HTTPConnection.Run( "arena/end", makeArenaEnd( win ), new ApiArrowArenaEndReceive.JSONData() );
			} else if( system_type == SystemType.MOCK ) {
				// A MOCK battle builds the arena body and copies it, field by field, into the chat
				// battle end shape, adding the opponent's user id.
				ApiArrowArenaEndSend.JSONData arena = makeArenaEnd( win );
				ApiArrowChatBattleEndSend.JSONData chat = new ApiArrowChatBattleEndSend.JSONData();
				chat.enemyUserId = GameParameter.GetInstance().QuestInfo.ChatStartSend.enemyUserId;
				chat.transactionId = arena.transactionId;
				chat.seed = arena.seed;
				chat.win = arena.win;
				chat.battleUnit = arena.battleUnit.Select( x => new ApiArrowChatBattleEndSend.JSONDataBattleUnit{ unitId = x.unitId, death = x.death, damage = x.damage } ).ToList();
				chat.wavesPvp = arena.wavesPvp.Select( x => new ApiArrowChatBattleEndSend.JSONDataWavesPvp{ unitId = x.unitId, death = x.death, damage = x.damage } ).ToList();
				m_connection = HTTPConnection.Run( "chat/battleEnd", chat, new ApiArrowChatBattleEndReceive.JSONData() );
			} else if( system_type == SystemType.RAID ) {
				ApiArrowRaidEndSend.JSONData raid = new ApiArrowRaidEndSend.JSONData();
				raid.transactionId = m_start_data.transactionId;
				raid.finishBlow = m_finish_blow ? 1 : 0;
				// A raid sends every enemy's remaining HP and SP, plus how many party members
				// fell.
				raid.resultEnemyUnits = m_enemy_party.GetCharacters().Select( x => new ApiArrowRaidEndSend.JSONDataResultEnemyUnits{ id = x.CharacterUnitID, hitPoint = (int)x.GetHP(), skillPoint = (int)x.GetSP() } ).ToList();
				raid.deadUnitNum = m_party.GetCharacters().Length - m_party.LiveCharaNum;
				raid.resetNum = GameParameter.GetInstance().QuestInfo.RaidAreaSelect.resetNum;
				m_connection = HTTPConnection.Run( "raid/end", raid, new ApiArrowRaidEndReceive.JSONData() );
			} else if( system_type == SystemType.CAVE ) {
				ApiArrowCaveOffenseEndSend.JSONData cave = new ApiArrowCaveOffenseEndSend.JSONData();
				cave.transactionId = m_start_data.transactionId;
				// Cave and crusade battles send each unit's remaining HP as a percentage from
				// hitPointRate.
				cave.resultUnits = m_party.GetCharacters().Select( x => new ApiArrowCaveOffenseEndSend.JSONDataResultUnits{ id = x.CharacterUnitID, hitPointRate = hitPointRate( x ), skillPoint = (int)x.GetSP() } ).ToList();
				cave.resultEnemyUnits = m_enemy_party.GetCharacters().Select( x => new ApiArrowCaveOffenseEndSend.JSONDataResultEnemyUnits{ id = x.CharacterUnitID, hitPointRate = hitPointRate( x ), skillPoint = (int)x.GetSP() } ).ToList();
				m_connection = HTTPConnection.Run( "cave/offenseEnd", cave, new ApiArrowCaveOffenseEndReceive.JSONData() );
			} else if( system_type == SystemType.CRUSADE ) {
				ApiArrowCrusadeEndSend.JSONData crusade = new ApiArrowCrusadeEndSend.JSONData();
				crusade.transactionId = m_start_data.transactionId;
				crusade.resultUnits = m_party.GetCharacters().Select( x => new ApiArrowCrusadeEndSend.JSONDataResultUnits{ id = x.CharacterUnitID, hitPointRate = hitPointRate( x ), skillPoint = (int)x.GetSP() } ).ToList();
				crusade.resultEnemyUnits = m_enemy_party.GetCharacters().Select( x => new ApiArrowCrusadeEndSend.JSONDataResultEnemyUnits{ id = x.CharacterUnitID, hitPointRate = hitPointRate( x ), skillPoint = (int)x.GetSP() } ).ToList();
				m_connection = HTTPConnection.Run( "crusade/end", crusade, new ApiArrowCrusadeEndReceive.JSONData() );
			} else if( system_type == SystemType.PORTAL ) {
				ApiArrowPortalEndSend.JSONData portal = new ApiArrowPortalEndSend.JSONData();
				portal.transactionId = m_start_data.transactionId;
				portal.finishBlow = m_finish_blow ? 1 : 0;
				portal.star = m_stage_star;
				m_connection = HTTPConnection.Run( "portal/end", portal, new ApiArrowPortalEndReceive.JSONData() );
			} else {
				ApiArrowBattleEndSend.JSONData send = new ApiArrowBattleEndSend.JSONData();
				send.transactionId = m_start_data.transactionId;
				send.star = m_stage_star;
				send.finishBlow = m_finish_blow ? 1 : 0;
				m_connection = HTTPConnection.Run( "battle/end", send, new ApiArrowBattleEndReceive.JSONData() );
			}
			// Polls once per frame until the connection completes.
			while( !m_connection.IsComplete ) {
				yield return null;
			}
			if( !m_connection.IsSuccess ) {
				// On failure the coroutine stops without opening a result screen;
				// m_battle_end_sent stays set, so enterResult won't send again.
				yield break;
			}
			// the quest map and the guild raid, which started it, reuse what they kept
			GameParameter.GetInstance().QuestInfo.IsReturnedBattle = system_type == SystemType.NORMAL || system_type == SystemType.RAID;
			if( system_type == SystemType.CAVE ) {
				// The cave reply is kept for the screens that come after the result.
				GameParameter.GetInstance().QuestInfo.CaveOffenseResult = (ApiArrowCaveOffenseEndReceive.JSONData)m_connection.Responce;
			}
			showResult( win );
		}

		// 残り体力の割合（%）
		private static int hitPointRate( BattleCharacter chara )
		{
			// Rounded up, so that a living unit never reports 0: 1 HP of 300 gives 0.33 %, which
			// becomes 1.
			return (int)Mathf.Ceil( chara.GetHP() * 100.0f / chara.GetMaxHP() );
		}

		/// <summary>
		/// A PvP battle's end: seed, win, and each side's units with their death time (ms of the battle, -1:
		/// alive) and damage dealt, so the battle can be replayed.
		/// </summary>
		private ApiArrowArenaEndSend.JSONData makeArenaEnd( bool win )
		{
			ApiArrowArenaEndSend.JSONData send = new ApiArrowArenaEndSend.JSONData();
			send.transactionId = m_start_data.transactionId;
			send.seed = m_random_seed;
			send.win = win ? 1 : 0;
			send.battleUnit = new List<ApiArrowArenaEndSend.JSONDataBattleUnit>();
			foreach( BattleCharacter chara in m_party.GetCharacters() ) {
				ApiArrowArenaEndSend.JSONDataBattleUnit unit = new ApiArrowArenaEndSend.JSONDataBattleUnit();
				unit.unitId = chara.CharacterUnitID;
				// PvP has a single wave, so only row 0 of the death and damage tables is read.
				unit.death = deathTiming( m_player_death_timing[0][chara.PlayerNo] );
				unit.damage = (int)m_player_give_damage[0][chara.PlayerNo];
				send.battleUnit.Add( unit );
			}
			send.wavesPvp = new List<ApiArrowArenaEndSend.JSONDataWavesPvp>();
			foreach( BattleCharacter chara in m_enemy_party.GetCharacters() ) {
				ApiArrowArenaEndSend.JSONDataWavesPvp unit = new ApiArrowArenaEndSend.JSONDataWavesPvp();
				unit.unitId = chara.CharacterUnitID;
				unit.death = deathTiming( m_enemy_death_timing[0][chara.PlayerNo] );
				unit.damage = (int)m_enemy_give_damage[0][chara.PlayerNo];
				send.wavesPvp.Add( unit );
			}
			return send;
		}

		/// <summary>
		/// A grand arena's end: seed, each match's result (1 won, 0 lost), and per match both teams' units with
		/// their death time (ms, -1: alive) and damage dealt.
		/// </summary>
		private ApiArrowGrandArenaEndSend.JSONData makeGrandArenaEnd()
		{
			ApiArrowGrandArenaEndSend.JSONData send = new ApiArrowGrandArenaEndSend.JSONData();
			send.transactionId = m_start_data.transactionId;
			send.seed = m_random_seed;
			// One entry per match played: a list of 1, -1, 1 becomes 1, 0, 1.
			send.win = m_wave_victory_or_defeat_list.Take( wave_no + 1 ).Select( x => x > 0 ? 1 : 0 ).ToList();
			ApiArrowGrandArenaEndSend.JSONDataBattleUnit mine = new ApiArrowGrandArenaEndSend.JSONDataBattleUnit();
			mine.teams = new List<ApiArrowGrandArenaEndSend.JSONDataBattleUnitTeams>();
			ApiArrowGrandArenaEndSend.JSONDataWavesPvp rival = new ApiArrowGrandArenaEndSend.JSONDataWavesPvp();
			rival.teams = new List<ApiArrowGrandArenaEndSend.JSONDataWavesPvpTeams>();
			for( int match = 0; match <= wave_no; match++ ) {
				ApiArrowGrandArenaEndSend.JSONDataBattleUnitTeams team = new ApiArrowGrandArenaEndSend.JSONDataBattleUnitTeams();
				team.units = new List<ApiArrowGrandArenaEndSend.JSONDataBattleUnitTeamsUnits>();
				List<ApiArrowBattleStartReceive.JSONDataGrandArenaBattleUnitsTeamsUnits> units = grandArenaTeam( m_start_data.grandArenaBattleUnits, match );
				// The position i matches the PlayerNo the character was given, so it indexes the
				// same table column.
				for( int i = 0; i < units.Count && i < PLAYER_MAX; i++ ) {
					ApiArrowGrandArenaEndSend.JSONDataBattleUnitTeamsUnits unit = new ApiArrowGrandArenaEndSend.JSONDataBattleUnitTeamsUnits();
					unit.unitId = units[i].id;
					unit.death = deathTiming( m_player_death_timing[match][i] );
					unit.damage = (int)m_player_give_damage[match][i];
					team.units.Add( unit );
				}
				mine.teams.Add( team );
				ApiArrowGrandArenaEndSend.JSONDataWavesPvpTeams rival_team = new ApiArrowGrandArenaEndSend.JSONDataWavesPvpTeams();
				rival_team.units = new List<ApiArrowGrandArenaEndSend.JSONDataWavesPvpTeamsUnits>();
				List<ApiArrowBattleStartReceive.JSONDataGrandArenaWavesPvpTeamsUnits> rivals = grandArenaRivalTeam( m_start_data.grandArenaWavesPvp, match );
				for( int i = 0; i < rivals.Count && i < PLAYER_MAX; i++ ) {
					ApiArrowGrandArenaEndSend.JSONDataWavesPvpTeamsUnits unit = new ApiArrowGrandArenaEndSend.JSONDataWavesPvpTeamsUnits();
					unit.unitId = rivals[i].id;
					unit.death = deathTiming( m_enemy_death_timing[match][i] );
					unit.damage = (int)m_enemy_give_damage[match][i];
					rival_team.units.Add( unit );
				}
				rival.teams.Add( rival_team );
			}
			send.battleUnit = new List<ApiArrowGrandArenaEndSend.JSONDataBattleUnit>{ mine };
			send.wavesPvp = new List<ApiArrowGrandArenaEndSend.JSONDataWavesPvp>{ rival };
			return send;
		}

		private static int deathTiming( float time )
		{
			// The alive marker -1 is passed on as it is; any other time is scaled by
			// DEATH_TIMING_PARAM_SCALE and truncated.
			return ( time < 0.0f ) ? -1 : (int)( time * DEATH_TIMING_PARAM_SCALE );
		}

		/// <summary>
		/// Opens the win or lose result screen (BattleSystemManager.Result.cs, built with the result screens).
		/// </summary>
		partial void showResult( bool win );
		#endregion

		/// <summary>
		/// An enemy fell: its wave's items (from the battle/start data) are counted as treasure got.
		/// </summary>
		public void AddDropItem( BattleCharacter chara )
		{
			int num = 0;
			if( m_start_data != null && m_start_data.waves != null && wave_no < m_start_data.waves.Count ) {
				List<ApiArrowBattleStartReceive.JSONDataWavesEnemies> enemies = m_start_data.waves[wave_no].enemies;
				// Counts the enemy's item entries, not their num: two entries of 3 each add 2.
				if( enemies != null && chara.PlayerNo < enemies.Count && enemies[chara.PlayerNo].items != null ) {
					num = enemies[chara.PlayerNo].items.Count;
				}
			}
			if( num <= 0 ) {
				return;
			}
			// The count goes to the HUD when there is one; otherwise it goes to TreasureNum.
			if( BattleHud.GetInstance() != null ) {
				BattleHud.GetInstance().AddGetItemNum( num );
			} else {
				TreasureNum += num;
			}
		}

		#region Ambient
		// キャラの環境色
		private void applyCharaAmbientColor()
		{
			// Nothing is applied while the character ambient colour is disabled.
			if( !m_chara_ambient_enable ) {
				return;
			}
			foreach( BattleCharacter chara in allCharacters() ) {
				chara.SetAmbientColor( m_chara_ambient_color );
			}
		}

		// ステージの環境色（ボス戦とそれ以外）
		private void applyStageAmbientColor()
		{
			if( stage_manager == null ) {
				return;
			}
			Color color = m_stage_ns_ambient_color;
			// A boss wave uses the boss colour and every other wave uses the normal one; nothing
			// changes without a stage manager.
			if( IsBoss() ) {
				color = m_stage_bs_ambient_color;
			}
			m_stage_ambient_color = color;
		}

		private IEnumerable<BattleCharacter> allCharacters()
		{
			// Yields the player characters and then the enemies, lazily, skipping a party that is
			// null.
			if( m_party != null ) {
				foreach( BattleCharacter chara in m_party.GetCharacters() ) {
					yield return chara;
				}
			}
			if( m_enemy_party != null ) {
				foreach( BattleCharacter chara in m_enemy_party.GetCharacters() ) {
					yield return chara;
				}
			}
		}
		#endregion
	}
}
