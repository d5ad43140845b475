/*
 * Drives the defeat result window: a static factory loads the prefab and hands it an Arg. init
 * then switches on the buttons, team rewards, tips panels or cup row that the battle's system type
 * calls for. Update plays the lose jingle once and steps a phase machine from OPEN through
 * OPEN_END and SUB to WAIT; OPEN only ends when OnOpenEnd is called from outside. In WAIT the
 * first accepted button press records a ResultFinishType and moves to CLOSE. The window reaches
 * FINISH and raises OnFinished either through OnCloseEnd or once the fading jingle has stopped,
 * and callers read the outcome through IsRetry, IsNext, IsTips1 and IsTips2.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Battle;

namespace Dalmeria.Arrow.Menu.Result
{
	public class MenuResultLoseManager : MonoBehaviour
	{
		#region = ENUM =
		
		/// <summary>
		/// Outcome chosen by the button pressed; it stays NONE until onButtonResultFinish accepts a
		/// press during WAIT.
		/// </summary>
		public enum ResultFinishType
		{
			RETRY = 0,
			NEXT,
			TIPS1,
			TIPS2,

			NONE = -1,
		}
		
		/// <summary>
		/// Phases advance OPEN, then OPEN_END (via OnOpenEnd), SUB (next Update), WAIT
		/// (subPhaseEnd), CLOSE (accepted button) and FINISH (OnCloseEnd or jingle stopped).
		/// </summary>
		private enum Phase
		{
			OPEN = 0,
			OPEN_END,
			SUB,
			WAIT,
			CLOSE,
			FINISH,

			NONE = -1,
		}

		private enum CommonSubPhase
		{
			NONE = -1,
		}	

		private enum SubPhase
		{
			SUB_END = 0,

			NONE = -1,
		}

		#endregion


		#region =[CLASS]=

		/// <summary>
		/// Settings passed to Instantiate; each setter returns the same Arg so calls can be
		/// chained, and init reads it right after Instantiate assigns it.
		/// </summary>
		public class Arg
		{
			/// <summary>
			/// Values 0 to 6 index s_tips_sprite_tbl and the three key tables, which have seven
			/// entries each, so NUM equals that count; NONE and NUM are not usable as tips indices.
			/// </summary>
			public enum TipsType
			{
				NONE = -1,
				DRINK_LEVEL_UP = 0,
				GACHA,
				TRAINING,
				EQUIP_STRENGTHENING,
				HARD_QUEST,
				ARENA_SHOP,
				CAVE,
				NUM,
			};

			public BattleSystemManager.SystemType system_type;

			/// <summary>
			/// When true, finishing plays the out animation and relies on OnCloseEnd; when false,
			/// finishing waits for the BGM fade to end.
			/// </summary>
			public bool enable_end_animation;
		
			private OnFinishedEvent m_on_finished = new OnFinishedEvent();
			public OnFinishedEvent OnFinished { get { return m_on_finished; } set { m_on_finished = value; } }

			/// <summary>
			/// Per-wave results for the grand arena: 1 and -1 draw win and lose cups, 0 draws
			/// nothing, and -1 entries are counted as losses; it must be non-null for GRAND_ARENA.
			/// </summary>
			public int[] wave_victory_or_defeat_list;

			public TipsType tips_type_1;
			public TipsType tips_type_2;

			public Arg SetType( BattleSystemManager.SystemType type )
			{
				this.system_type = type;
				return this;
			}

			public Arg SetTipsType( TipsType tips1 , TipsType tips2 )
			{
				this.tips_type_1 = tips1;
				this.tips_type_2 = tips2;
				return this;
			}

			public Arg SetEnableEndAnimation( bool enable )
			{
				this.enable_end_animation = enable;
				return this;
			}

			public Arg SetWaveVictoryOrDefeatList( int[] list )
			{
				this.wave_victory_or_defeat_list = list;
				return this;
			}

			public Arg AddOnFinished( UnityAction call )
			{
				this.OnFinished.AddListener( call );
				return this;
			}
		}

		public class OnFinishedEvent : UnityEvent
		{
		}

		#endregion


		#region =[SERIALIZED]=

		[SerializeField]
		private GameObject m_button_retry;

		[SerializeField]
		private GameObject m_button_next;

		[SerializeField]
		private GameObject m_button_statistics;

		[SerializeField]
		private LocalizeText m_button_next_text;

		[SerializeField]
		private MenuResultAvatar m_result_avatar;

		[SerializeField]
		private Text m_team_exp;
		
		[SerializeField]
		private Text m_team_money;

		[SerializeField]
		private GameObject m_panel_character;

		[SerializeField]
		private GameObject m_panel_tips_1;

		[SerializeField]
		private GameObject m_panel_tips_2;

		[SerializeField]
		private Image m_tips_image_1;

		[SerializeField]
		private Image m_tips_image_2;

		[SerializeField]
		private LocalizeText m_tips_title_1;

		[SerializeField]
		private LocalizeText m_tips_title_2;

		[SerializeField]
		private LocalizeText m_tips_text_1;

		[SerializeField]
		private LocalizeText m_tips_text_2;

		[SerializeField]
		private LocalizeText m_tips_button_text_1;

		[SerializeField]
		private LocalizeText m_tips_button_text_2;

		/// <summary>
		/// Indexed by TipsType, so its order must match that enum.
		/// </summary>
		[SerializeField]
		private Sprite[] m_tips_sprite_tbl;

		[SerializeField]
		private GameObject m_panel_grand_arena_cup;

		[SerializeField]
		private Animator m_animator;

		[SerializeField]
		private GameObject m_result_statistics_prefab;
		
		#endregion


		#region =[PARAMETER]=

		private const string PATH = "Menu/Result/MenuResultLoseWindow";

		/// <summary>
		/// Localization keys indexed by TipsType; the three tables must keep the same length and
		/// order.
		/// </summary>
		private static string[] s_tips_title_tbl = new string[]
		{
			"LOSE_TIPS_TITLE_A",
			"LOSE_TIPS_TITLE_B",
			"LOSE_TIPS_TITLE_C",
			"LOSE_TIPS_TITLE_D",
			"LOSE_TIPS_TITLE_E",
			"LOSE_TIPS_TITLE_F",
			"LOSE_TIPS_TITLE_G",
		};
		private static string[] s_tips_text_tbl = new string[]
		{
			"LOSE_TIPS_TEXT_A",
			"LOSE_TIPS_TEXT_B",
			"LOSE_TIPS_TEXT_C",
			"LOSE_TIPS_TEXT_D",
			"LOSE_TIPS_TEXT_E",
			"LOSE_TIPS_TEXT_F",
			"LOSE_TIPS_TEXT_G",
		};
		private static string[] s_tips_button_text_tbl = new string[]
		{
			"LOSE_TIPS_BUTTON_A",
			"LOSE_TIPS_BUTTON_B",
			"LOSE_TIPS_BUTTON_C",
			"LOSE_TIPS_BUTTON_D",
			"LOSE_TIPS_BUTTON_E",
			"LOSE_TIPS_BUTTON_F",
			"LOSE_TIPS_BUTTON_G",
		};


		/// <summary>
		/// Assigned by Instantiate before init; init, the SUB phase and the OnFinished property all
		/// read it.
		/// </summary>
		private Arg                            m_arg = null;
		private List<MenuResultCharaInfo>      m_chara_info_list = new List<MenuResultCharaInfo>();
		
		private Phase                          m_phase = Phase.NONE;
		private CommonSubPhase                 m_common_sub_phase = CommonSubPhase.NONE;
		private SubPhase                       m_sub_phase = SubPhase.NONE;

		private ResultFinishType               m_result_finish_type = ResultFinishType.NONE;
		
		private List<CharIcon> m_item_icon_list = null;
		
		/// <summary>
		/// m_play_bgm makes the jingle start only on the first Update; m_wait_stop_bgm is set when
		/// finishing without an end animation and is polled every frame.
		/// </summary>
		private bool m_play_bgm = false;
		private bool m_wait_stop_bgm = false;

		private bool m_update_item_enable = false;
		
		#endregion
		
		
		#region =[PROPERTY]=
		
		public ResultFinishType FinishType
		{
			get{ return m_result_finish_type; }
			private set{ m_result_finish_type = value; }
		}

		/// <summary>
		/// Forwards to the Arg's event, so listeners added here or through Arg.AddOnFinished land
		/// on the same event.
		/// </summary>
		public OnFinishedEvent OnFinished { get { return m_arg.OnFinished; } set { m_arg.OnFinished = value; } }
		
		#endregion


		#region =[METHOD]=
		
		/// <summary>
		/// Awake has already hidden the buttons and panels when init runs, so each init variant
		/// turns on only what it uses. Parenting with worldPositionStays false keeps the prefab's
		/// local layout under the front UI object, and without one the window stays at the root.
		/// m_arg must be set before init because init reads it.
		/// </summary>
		public static MenuResultLoseManager Instantiate( Arg arg )
		{
			MenuResultLoseManager menu_result = ( Instantiate( Resources.Load( PATH ) ) as GameObject ).GetComponent<MenuResultLoseManager>();
			GameObject parent = ResidentUI2D.GetFrontGameObject();
			if( parent )
			{
				menu_result.transform.SetParent( parent.transform , false );
			}
			
			menu_result.m_arg = arg;
			menu_result.init();
			return menu_result;
		}

		public bool IsNext()
		{
			return ( this.FinishType == ResultFinishType.NEXT );
		}

		public bool IsRetry()
		{
			return ( this.FinishType == ResultFinishType.RETRY );
		}

		public bool IsTips1()
		{
			return ( this.FinishType == ResultFinishType.TIPS1 );
		}

		public bool IsTips2()
		{
			return ( this.FinishType == ResultFinishType.TIPS2 );
		}

		public void OnRetryButton()
		{
			this.onButtonResultFinish( ResultFinishType.RETRY );
		}

		public void OnNextButton()
		{
			this.onButtonResultFinish( ResultFinishType.NEXT );
		}
		
		/// <summary>
		/// Uses the same WAIT and no-outcome gate as onButtonResultFinish but records nothing, so
		/// the statistics window can be opened repeatedly before a finishing button is pressed.
		/// </summary>
		public void OnStatisticsButton()
		{
			if( m_phase != MenuResultLoseManager.Phase.WAIT )
			{
				return;
			}
			if( this.FinishType != ResultFinishType.NONE )
			{
				return;
			}
			CommonSE.PlaySelect();

			MenuResultStatistics.Instantiate( new MenuResultStatistics.Arg( GameParameter.GetInstance().ResultInfo ) );
		}

		public void OnTipsButton1()
		{
			this.onButtonResultFinish( ResultFinishType.TIPS1 );
		}

		public void OnTipsButton2()
		{
			this.onButtonResultFinish( ResultFinishType.TIPS2 );
		}
		
		/// <summary>
		/// The only way out of OPEN; update moves OPEN_END on to SUB in the next frame.
		/// </summary>
		public void OnOpenEnd()
		{
			m_phase = Phase.OPEN_END;

		}
		
		/// <summary>
		/// Ends the enable_end_animation path; the other path reaches the same state from Update.
		/// </summary>
		public void OnCloseEnd()
		{
			m_phase = Phase.FINISH;
			this.OnFinished.Invoke();
		}

		private void Awake()
		{
			m_button_retry.SetActive( false );
			m_button_next.SetActive( false );
			m_button_statistics.SetActive( false );
			m_panel_tips_1.SetActive( false );
			m_panel_tips_2.SetActive( false );
			m_panel_grand_arena_cup.SetActive( false );
		}
		
		private void Start()
		{
			
		}
		
		/// <summary>
		/// The jingle check runs before the phase step, so the sound starts on the window's first
		/// frame. With m_wait_stop_bgm set, FINISH is entered and listeners run in the first frame
		/// where IsPlayingBGM is false after the StopBGM call made by onButtonResultFinish.
		/// </summary>
		private void Update()
		{
			if( !m_play_bgm )
			{
				AudioManager.LoadClipBGM( "JINGLE_RESULT_LOSE" );
				AudioManager.PlayBGM( "JINGLE_RESULT_LOSE" , 0.0f );
				m_play_bgm = true;
			}
			
			if (
				m_wait_stop_bgm &&
				!AudioManager.IsPlayingBGM()
			)
			{
				m_wait_stop_bgm = false;

				m_phase = MenuResultLoseManager.Phase.FINISH;
				this.OnFinished.Invoke();
			}

			this.update();
		}

		/// <summary>
		/// Stops and unloads the jingle however the window goes away, including when it is
		/// destroyed before finishing.
		/// </summary>
		private void OnDestroy()
		{
			AudioManager.StopBGM( 0.0f );
			AudioManager.ClearClipBGM( "JINGLE_RESULT_LOSE" );
		}

		/// <summary>
		/// Unlisted system types fall to default and get the NORMAL layout. OPEN is set last, so
		/// update does nothing until OnOpenEnd.
		/// </summary>
		private void init()
		{
			switch( m_arg.system_type )
			{
				default:
				case BattleSystemManager.SystemType.NORMAL:
					this.initNormal();
					break;
				case BattleSystemManager.SystemType.ARENA:
					this.initArena();
					break;
				case BattleSystemManager.SystemType.GRAND_ARENA:
					this.initGrandArena();
					break;
				case BattleSystemManager.SystemType.CRUSADE:
					this.initCrusade();
					break;
				case BattleSystemManager.SystemType.DUNGEON:
					this.initDungeon();
					break;
				case BattleSystemManager.SystemType.RAID:
					this.initRaid();
					break;
				case BattleSystemManager.SystemType.CAVE:
					this.initCave();
					break;
				case BattleSystemManager.SystemType.PORTAL:
					this.initPortal();
					break;
				case BattleSystemManager.SystemType.MOCK:
					this.initMock();
					break;
			}
			
			m_phase = Phase.OPEN;
		}
		
		/// <summary>
		/// Arena, crusade, dungeon, cave and portal reuse this layout: the next and statistics
		/// buttons, zero team rewards and both tips panels.
		/// </summary>
		private void initNormal()
		{
			m_button_next.SetActive( true );
			m_button_statistics.SetActive( true );
			this.initTeamInfo();
			this.initTips();
		}

		private void initArena()
		{
			this.initNormal();
		}

		/// <summary>
		/// Shows the character list and cup row instead of tips. necessary_lose_num is a strict
		/// majority of the waves. With 3 waves it is 3/2+1 = 2, so {1,-1,0} has one loss, 1 &lt; 2,
		/// and the next button text becomes GARENA_RESULT_NEXT; {-1,-1,1} keeps the prefab's text.
		/// </summary>
		private void initGrandArena()
		{
			m_button_next.SetActive( true );
			m_button_statistics.SetActive( true );
			this.initTeamInfo();
			this.initCharacterList( false );
			this.initCup( m_arg.wave_victory_or_defeat_list );

			int lose_num = 0;
			for( int i = 0; i < m_arg.wave_victory_or_defeat_list.Length; i++ )
			{
				if( m_arg.wave_victory_or_defeat_list[ i ] == -1 )
				{
					lose_num++;
				}				
			}
			int necessary_lose_num = ( m_arg.wave_victory_or_defeat_list.Length / 2 ) + 1;
			
			if( lose_num < necessary_lose_num )
			{
				m_button_next_text.text = "GARENA_RESULT_NEXT";
			}
		}

		private void initCrusade()
		{
			this.initNormal();
		}
		
		private void initDungeon()
		{
			this.initNormal();
		}

		/// <summary>
		/// Raid and mock set nothing up, so everything Awake hid stays hidden, including the retry,
		/// next and statistics buttons.
		/// </summary>
		private void initRaid()
		{
		}
		
		private void initCave()
		{
			this.initNormal();
		}

		private void initPortal()
		{
			this.initNormal();
		}

		private void initMock()
		{
		}

		/// <summary>
		/// Fills m_panel_character from the current result info and team level, then runs the unit
		/// status update as a coroutine on this object, so it stops if the window is destroyed.
		/// </summary>
		private void initCharacterList( bool gage )
		{
			GameParameter.ResultInfoType result_info = GameParameter.GetInstance().ResultInfo;
			List<int> addition_power_list = MenuResultCommon.SetCharaInfoList( m_panel_character.transform , m_chara_info_list , result_info , gage , GameParameter.GetInstance().UserInfo.TeamLevel );

			StartCoroutine( MenuResultCommon.UnitStatusUpdate( addition_power_list ) );
		}
		
		/// <summary>
		/// Both texts are formatted with 0, so a defeat shows no experience and no coins.
		/// </summary>
		private void initTeamInfo()
		{
			GameParameter.ResultInfoType result_info = GameParameter.GetInstance().ResultInfo;
			m_team_exp.text   = LocalizeTable.GetText( "QUEST_RESULT_ADD_EXP_POINTS" , 0 );
			m_team_money.text = LocalizeTable.GetText( "QUEST_RESULT_GET_COIN" , 0 );
		}

		/// <summary>
		/// Both tips types must be indices 0 to 6; one TipsType picks the sprite and the title,
		/// text and button keys, so it fills a whole panel.
		/// </summary>
		private void initTips()
		{
			m_panel_tips_1.SetActive( true );
			m_panel_tips_2.SetActive( true );
			m_tips_image_1.sprite = m_tips_sprite_tbl[ (int)m_arg.tips_type_1 ];
			m_tips_image_2.sprite = m_tips_sprite_tbl[ (int)m_arg.tips_type_2 ];
			m_tips_title_1.text = s_tips_title_tbl[ (int)m_arg.tips_type_1 ];
			m_tips_title_2.text = s_tips_title_tbl[ (int)m_arg.tips_type_2 ];
			m_tips_text_1.text = s_tips_text_tbl[ (int)m_arg.tips_type_1 ];
			m_tips_text_2.text = s_tips_text_tbl[ (int)m_arg.tips_type_2 ];
			m_tips_button_text_1.text = s_tips_button_text_tbl[ (int)m_arg.tips_type_1 ];
			m_tips_button_text_2.text = s_tips_button_text_tbl[ (int)m_arg.tips_type_2 ];
		}

		/// <summary>
		/// Walks the list in order and draws one cup per win or loss. A win that is last or
		/// followed by 0 becomes GET_WIN and stops the loop; other wins become WIN. For example,
		/// {1,1,-1} gives WIN, WIN, LOSE. {-1,1,0,1} gives LOSE, then GET_WIN at index 1, and the
		/// final 1 is never drawn.
		/// </summary>
		private void initCup( int[] vd_list )
		{
			m_panel_grand_arena_cup.SetActive( true );

			MenuResultArenaCup cup;
			for( int i = 0; i < vd_list.Length; i++ )
			{
				if( vd_list[ i ] == 1 )
				{
					// The end-of-list test comes first, so vd_list[i + 1] is never read past the
					// end.
					if(
						i >= vd_list.Length - 1 ||
						vd_list[ i + 1 ] == 0
					)
					{
						cup = MenuResultArenaCup.Instantiate( MenuResultArenaCup.CupType.GET_WIN );
						cup.transform.SetParent( m_panel_grand_arena_cup.transform , false );
						cup.Play();
						break;
					}
					else
					{
						cup = MenuResultArenaCup.Instantiate( MenuResultArenaCup.CupType.WIN );
						cup.transform.SetParent( m_panel_grand_arena_cup.transform , false );
						cup.Play();
					}
				}
				else if( vd_list[ i ] == -1 )
				{
					cup = MenuResultArenaCup.Instantiate( MenuResultArenaCup.CupType.LOSE );
					cup.transform.SetParent( m_panel_grand_arena_cup.transform , false );
					cup.Play();
				}
			}
		}

		/// <summary>
		/// Only OPEN_END and SUB change state here; the other phases wait for a callback or a
		/// button.
		/// </summary>
		private void update()
		{
			switch( m_phase )
			{
				case Phase.OPEN:
					{
					}
					break;
				
				case Phase.OPEN_END:
					{
						m_phase = Phase.SUB;
					}
					break;
				
				// Every per-type update calls subPhaseEnd, so SUB lasts one Update before WAIT.
				case Phase.SUB:
					{
						switch( m_arg.system_type )
						{
							default:
							case BattleSystemManager.SystemType.NORMAL:
								this.updateNormal();
								break;
							case BattleSystemManager.SystemType.ARENA:
								this.updateArena();
								break;
							case BattleSystemManager.SystemType.GRAND_ARENA:
								this.updateGrandArena();
								break;
							case BattleSystemManager.SystemType.CRUSADE:
								this.updateCrusade();
								break;
							case BattleSystemManager.SystemType.DUNGEON:
								this.updateDungeon();
								break;
							case BattleSystemManager.SystemType.RAID:
								this.updateRaid();
								break;
							case BattleSystemManager.SystemType.CAVE:
								this.updateCave();
								break;
							case BattleSystemManager.SystemType.PORTAL:
								this.updatePortal();
								break;
							case BattleSystemManager.SystemType.MOCK:
								this.updateMock();
								break;
						}
					}
					break;
				
				case Phase.WAIT:
					{
					}
					break;

				case Phase.CLOSE:
					{

					}
					break;
				
				case Phase.FINISH:
					{
					}
					break;

			}

		}

		private void updateNormal()
		{
			this.subPhaseEnd();
		}

		private void updateArena()
		{
			this.subPhaseEnd();
		}

		private void updateGrandArena()
		{
			this.subPhaseEnd();
		}

		private void updateCrusade()
		{
			this.subPhaseEnd();
		}
		
		private void updateDungeon()
		{
			this.subPhaseEnd();
		}

		private void updateRaid()
		{
			this.subPhaseEnd();
		}

		private void updateCave()
		{
			this.subPhaseEnd();
		}

		private void updatePortal()
		{
			this.subPhaseEnd();
		}

		private void updateMock()
		{
			this.subPhaseEnd();
		}

		private void subPhaseEnd()
		{
			m_phase = Phase.WAIT;
		}
		
		/// <summary>
		/// Does nothing and returns false unless the phase is WAIT and no outcome is recorded yet,
		/// so only the first press counts. Both branches fade the BGM. Only the non-animated branch
		/// sets m_wait_stop_bgm, so with enable_end_animation the window needs OnCloseEnd to reach
		/// FINISH.
		/// </summary>
		private bool onButtonResultFinish( ResultFinishType finish_type )
		{
			if( m_phase != MenuResultLoseManager.Phase.WAIT )
			{
				return false;
			}
			if( this.FinishType != ResultFinishType.NONE )
			{
				return false;
			}
			CommonSE.PlaySceneChange();
			this.FinishType = finish_type;

			if( m_arg.enable_end_animation )
			{
				m_animator.Play( "ResultLose_out" );
				AudioManager.StopBGM( 2.5f );
			}
			else
			{
				AudioManager.StopBGM( 2.5f );
				m_wait_stop_bgm = true;
			}

			m_phase = Phase.CLOSE;

			return true;
		}

		private void startEndAnimation()
		{
			m_animator.Play( "ResultWin_out" );
		}

		#endregion
	}
}
